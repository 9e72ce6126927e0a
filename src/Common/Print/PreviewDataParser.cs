/*
 * Indexes the rows of PreviewData.csv in the preview data folder into navigation entries. Each
 * entry holds a page number, a line number within that page and the 1-based row numbers that
 * belong to it, and callers step through these entries. Parse must run first, because it builds
 * the list that the Can* properties, the Move* methods and GetPreviewData all use. Rows flagged as
 * multi-setting collapse into one entry per record number, while other rows get one entry each.
 * GetPreviewData rereads the file and returns only the rows of one entry.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELRIVIA.MLV5.Common.File;
using TELRIVIA.MLV5.Common.Printer;
using System.Text;


namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プレビュー用データファイルのデータ取得用クラス
    /// </summary>
    public class PreviewDataParser
    {
        /// <summary>
        /// ページ・行情報
        /// </summary>
        private class PageLineInfo
        {
            public int Page { get; set; }
            public int Line { get; set; }
            /// <summary>
            /// Row numbers count data rows in file order starting at 1, matching the counters in
            /// Parse and GetPreviewData.
            /// </summary>
            public List<long> Records { get; set; }
        }

        /// <summary>
        /// 現在のインデックス
        /// </summary>
        private int m_nCurrent;

        /// <summary>
        /// プレビュー表示用データ格納用クラス
        /// </summary>
        private PreviewDataFileInfo m_oPreviewDataFileInfo;

        /// <summary>
        /// ページ・行情報リスト
        /// </summary>
        private List<PageLineInfo> m_oPageLineInfos;

        /// <summary>
        /// プリンター管理クラスのプロパティ
        /// </summary>
        private ManagerBase PrinterManager { get; set; }

        /// <summary>
        /// 現在インデックス
        /// </summary>
        public int Current { get { return m_nCurrent; } }

        /// <summary>
        /// 最大のインデックス数
        /// </summary>
        public int MaxCount { get { return (m_oPageLineInfos != null) ? m_oPageLineInfos.Count : 0; } }

        /// <summary>
        /// 現在ページ番号
        /// </summary>
        public int Page { get { return (m_oPageLineInfos != null) ? m_oPageLineInfos[m_nCurrent].Page : 0; } }

        /// <summary>
        /// 最大ページ番号
        /// </summary>
        public int MaxPage { get { return (m_oPageLineInfos != null) ? m_oPageLineInfos.Last().Page : 0; } }

        /// <summary>
        /// プレビュー用データフォルダーパス
        /// </summary>
        public string PreviewDataFolder { get { return (m_oPreviewDataFileInfo != null) ? m_oPreviewDataFileInfo.PreviewDataFolder : string.Empty; } }

        /// <summary>
        /// 先頭に移動可能か
        /// </summary>
        public bool CanMoveTop
        {
            get
            {
                // Requires a current index past 0 on a page after page 1. For example, index 1 on
                // page 1 gives false, while any entry on page 2 or later gives true.
                if ((0 < MaxCount) && (0 < m_nCurrent) && (1 < m_oPageLineInfos[m_nCurrent].Page))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// 前のページに移動可能か
        /// </summary>
        public bool CanMovePrevPage
        {
            get
            {
                // Same condition as CanMoveTop, so a previous page is reachable only from page 2
                // or later.
                if ((0 < MaxCount) && (0 < m_nCurrent) && (1 < m_oPageLineInfos[m_nCurrent].Page))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// 前の行に移動可能か
        /// </summary>
        public bool CanMovePrevDetail
        {
            get
            {
                // True for any index after 0; the MaxCount test guards against an empty list.
                if ((0 < MaxCount) && (0 < m_nCurrent))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// 次の行に移動可能か
        /// </summary>
        public bool CanMoveNextDetail
        {
            get
            {
                // With 5 entries, indices 0 to 3 can advance and index 4 cannot.
                if ((0 < MaxCount) && (m_nCurrent < MaxCount - 1))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// 次のページに移動可能か
        /// </summary>
        public bool CanMoveNextPage
        {
            get
            {
                // Also requires the current page to be below the last entry's page, so every entry
                // already on the final page gives false.
                if ((0 < MaxCount) && (m_nCurrent < m_oPageLineInfos.Count - 1) && (m_oPageLineInfos[m_nCurrent].Page < m_oPageLineInfos.Last().Page))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// 最終行に移動可能か
        /// </summary>
        public bool CanMoveLast
        {
            get
            {
                // Same test as CanMoveNextPage: MoveLast targets the start of the last page, so it
                // is disabled once that page is current.
                if ((0 < MaxCount) && (m_nCurrent < m_oPageLineInfos.Count - 1) && (m_oPageLineInfos[m_nCurrent].Page < m_oPageLineInfos.Last().Page))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="oInfo"></param>
        public PreviewDataParser(PreviewDataFileInfo oInfo, ManagerBase oPrinterManager)
        {
            // Only stores references; nothing is read until Parse is called.
            this.m_oPreviewDataFileInfo = oInfo;
            this.PrinterManager = oPrinterManager;
        }

        #region 公開関数

        /// <summary>
        /// プレビュー用データファイルの解析
        /// </summary>
        /// <returns>プレビュー用データファイルの解析結果</returns>
        public bool Parse()
        {
            // Replaces any earlier result. If an exception occurs, the list keeps whatever entries
            // were added before it.
            this.m_oPageLineInfos = new List<PageLineInfo>();

            try
            {
                string sPath = Path.Combine(m_oPreviewDataFileInfo.PreviewDataFolder, "PreviewData.csv");

                using (CustomStreamReader oReader = new CustomStreamReader(sPath, System.Text.Encoding.UTF8))
                {
                    // Comma-separated, double-quoted fields with whitespace kept. GetPreviewData
                    // configures the reader the same way, so both methods number the rows
                    // identically.
                    oReader.DelimiteredCharacter = ',';
                    oReader.QuotedCharacter = '\"';
                    oReader.HasFieldsEnclosedInQuotes = true;
                    oReader.TrimWhiteSpace = false;
                    oReader.IsUseCrCodeNewLineOnReadFields = false;

                    int nPage = 0;
                    int nLine = 0;
                    // Starting at -1 makes the first row open page 1 unless its record number is
                    // itself -1.
                    int nBeforeRecordNum = -1;
                    int nRecordCount = 0;
                    string sBeforeLayoutPath = string.Empty;

                    while (!oReader.EndOfData)
                    {
                        // Incremented before reading, so the first row is numbered 1.
                        nRecordCount++;

                        string[] sReadFields = oReader.ReadFields();

                        // RecordHead supplies the record number, layout path and multi-setting
                        // flag compared below.
                        RecordHead oRecordHead = new RecordHead(sReadFields);
                        //複数印神か、各ページのデータか
                        if (oRecordHead.IsMultiSetting)
                        {
                            // A new record number starts a new page with one entry; later rows
                            // with the same number are appended to that entry's Records. For
                            // example, record numbers 1,1,2 give {page 1: rows 1,2} and {page 2:
                            // row 3}.
                            if (nBeforeRecordNum != oRecordHead.RecordNum)
                            {
                                nPage++;
                                nLine = 1;
                                this.m_oPageLineInfos.Add(new PageLineInfo { Page = nPage, Line = nLine, Records = new List<long> { nRecordCount } });
                            }
                            else
                                this.m_oPageLineInfos.Last().Records.Add(nRecordCount);
                        }
                        else
                        {
                            // A change of record number or layout file starts a new page;
                            // otherwise the row becomes the next line on the same page. For
                            // example, record numbers 1,1,2 with one layout give (1,1), (1,2),
                            // (2,1).
                            if ((nBeforeRecordNum != oRecordHead.RecordNum) || (Library.EqualsFilePath(oRecordHead.LayoutFilePath, sBeforeLayoutPath) == false))
                            {
                                nPage++;
                                nLine = 1;
                                this.m_oPageLineInfos.Add(new PageLineInfo { Page = nPage, Line = nLine, Records = new List<long> { nRecordCount } });
                            }
                            else
                            {
                                nLine++;
                                this.m_oPageLineInfos.Add(new PageLineInfo { Page = nPage, Line = nLine, Records = new List<long> { nRecordCount } });
                            }
                        }

                        // Both values are kept for comparison with the next row.
                        nBeforeRecordNum = oRecordHead.RecordNum;
                        sBeforeLayoutPath = oRecordHead.LayoutFilePath;
                    }
                }
                // Any exception, such as a missing file or unreadable row, is swallowed, and the
                // method reports false.
                return true;
            }
            catch (System.Exception) { }

            return false;
        }

        /// <summary>
        /// プレビュー用データを取得
        /// </summary>
        /// <returns></returns>
        public List<string[]> GetPreviewData()
        {
            // Reads the rows of the entry at the current index.
            return GetPreviewData(m_nCurrent);
        }

        /// <summary>
        /// プレビュー用データを取得
        /// </summary>
        /// <param name="nCurrent"></param>
        /// <returns></returns>
        public List<string[]> GetPreviewData(int nCurrent)
        {
            try
            {
                List<string[]> oDataList = new List<string[]>();

                string sPath = Path.Combine(m_oPreviewDataFileInfo.PreviewDataFolder, "PreviewData.csv");

                using (CustomStreamReader oReader = new CustomStreamReader(sPath, System.Text.Encoding.UTF8))
                {
                    oReader.DelimiteredCharacter = ',';
                    oReader.QuotedCharacter = '\"';
                    oReader.HasFieldsEnclosedInQuotes = true;
                    oReader.TrimWhiteSpace = false;
                    oReader.IsUseCrCodeNewLineOnReadFields = false;

                    int nCount = 0;
                    int nRecordCount = 0;

                    while (!oReader.EndOfData)
                    {
                        nRecordCount++;

                        // Rows outside the entry are still read so the counter stays aligned with
                        // the file. An index outside the list throws inside the try, and the
                        // method then returns null.
                        if (!m_oPageLineInfos[nCurrent].Records.Contains(nRecordCount))
                        {
                            oReader.ReadFields();
                            continue;
                        }

                        oDataList.Add(oReader.ReadFields());
                        nCount++;

                        // Stops once all rows of the entry are collected, so later rows are never
                        // read; rows come back in file order.
                        if (nCount >= m_oPageLineInfos[nCurrent].Records.Count)
                            break;
                    }
                }

                return oDataList;
            }
            catch (System.Exception) { }

            // Null on any failure, which is distinct from an empty list.
            return null;
        }

        /// <summary>
        /// 一時ML取得
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        public PreviewFileRelation GetTempFilePath(string sFilePath)
        {
            // Looks for the temp ML entry whose FilePath equals sFilePath using string equality.
            // It returns the first match, or null when there is no match or no temp file
            // information.
            if (m_oPreviewDataFileInfo != null && m_oPreviewDataFileInfo.TempMLFileInfo != null)
            {
                var oPreviewFileRelations = from oItem in m_oPreviewDataFileInfo.TempMLFileInfo
                                            where oItem.FilePath == sFilePath
                                            select oItem;
                if (oPreviewFileRelations != null && oPreviewFileRelations.Count() >= 1)
                {
                    return oPreviewFileRelations.First();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 先端に移動
        /// </summary>
        /// <returns></returns>
        public bool MoveTop()
        {
            if (CanMoveTop == false)
                return false;

            // Index 0 is the first entry Parse created.
            m_nCurrent = 0;

            return true;
        }

        /// <summary>
        /// 1つ前ページへ移動
        /// </summary>
        /// <returns></returns>
        public bool MovePrevPage()
        {
            if (CanMovePrevPage == false)
                return false;

            int nCurrentPage = m_oPageLineInfos[m_nCurrent].Page;

            for (int i = m_nCurrent; i >= 0; i--)
            {
                if (m_oPageLineInfos[i].Page < nCurrentPage && m_oPageLineInfos[i].Line == 1)
                {
                    m_nCurrent = i;
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// 1つ前行へ移動
        /// </summary>
        /// <returns></returns>
        public bool MovePrevDetail()
        {
            if (CanMovePrevDetail == false)
                return false;

            // CanMovePrevDetail ensured the index is above 0.
            m_nCurrent--;

            return true;
        }

        /// <summary>
        /// 1つ後行へ移動
        /// </summary>
        /// <returns></returns>
        public bool MoveNextDetail()
        {
            if (CanMoveNextDetail == false)
                return false;

            m_nCurrent++;

            return true;
        }

        /// <summary>
        /// 1つ後ページへ移動
        /// </summary>
        /// <returns></returns>
        public bool MoveNextPage()
        {
            if (CanMoveNextPage == false)
                return false;

            int nCurrentPage = m_oPageLineInfos[m_nCurrent].Page;

            for (int i = m_nCurrent; i < m_oPageLineInfos.Count; i++)
            {
                if (m_oPageLineInfos[i].Page > nCurrentPage && m_oPageLineInfos[i].Line == 1)
                {
                    m_nCurrent = i;
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// 最終行へ移動
        /// </summary>
        /// <returns></returns>
        public bool MoveLast()
        {
            if (CanMoveLast == false)
                return false;

            // Stops at the first entry on the last page, not at the final entry. With pages
            // [1,1,2,2] and index 0, it lands on index 2.
            for (int i = m_nCurrent; i < m_oPageLineInfos.Count; i++)
            {
                if (m_oPageLineInfos[i].Page >= m_oPageLineInfos.Last().Page)
                {
                    m_nCurrent = i;
                    break;
                }
            }

            return true;
        }
        #endregion
    }
}
