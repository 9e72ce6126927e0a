/*
 * Works out after which sheet numbers a cut should be made, from record heads passed to Analyze in
 * order, and collects those sheet numbers in CutSheets. Between calls it keeps the previous sheet
 * number, which kinds of record (head, tail or layout) that sheet held, the previous record number
 * and a count of sheets since the last cut. Final must be called after the last record so that the
 * last sheet is closed. SetCutQty calls Final itself before switching to a new quantity.
 */
using TELRIVIA.MLV5.Common.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// クラス
    /// </summary>
    public class MultiSheetCutAnalyzer
    {

        #region メンバ変数

        /// <summary>
        /// SheetCutQuantity
        /// </summary>
        private int m_nCutQty;

        /// <summary>
        /// IsSplitSheetPerItem
        /// </summary>
        private bool m_bIsSplitSheetPerItem;

        /// <summary>
        /// IsHeaderTailAnotherSheet
        /// </summary>
        private bool m_bIsHeaderTailAnotherSheet;

        /// <summary>
        /// SheetCount
        /// </summary>
        private int m_nSheetCount;

        /// <summary>
        /// SheetNoOld
        /// </summary>
        private int m_nSheetNoOld;

        /// <summary>
        /// Head
        /// </summary>
        private bool m_bHead;

        /// <summary>
        /// Tail
        /// </summary>
        private bool m_bTail;

        /// <summary>
        /// Layout
        /// </summary>
        private bool m_bLayout;

        /// <summary>
        /// RecordNumOld
        /// </summary>
        private int m_nRecordNumOld;

        /// <summary>
        /// CutSheets
        /// </summary>
        private List<int> m_oCutSheets;

        #endregion

        /// <summary>コンストラクタ</summary>
        public MultiSheetCutAnalyzer(int nCutQty, bool bIsSplitSheetPerItem, bool bIsHeaderTailAnotherSheet)
        {
            m_nCutQty = nCutQty;
            m_bIsSplitSheetPerItem = bIsSplitSheetPerItem;
            m_bIsHeaderTailAnotherSheet = bIsHeaderTailAnotherSheet;

            m_nSheetCount = 0;
            // Sheet numbering is taken to start at 1, so the first record on sheet 1 is not seen
            // as a sheet change. A previous record number of -1 means that no record has been seen
            // yet.
            m_nSheetNoOld = 1;

            m_bHead = false;
            m_bTail = false;
            m_bLayout = false;

            m_nRecordNumOld = -1;

            m_oCutSheets = new List<int>();
        }

        /// <summary>
        /// CutQtyを取得する
        /// </summary>
        public List<int> CutSheets { get { return m_oCutSheets; } }

        /// <summary>
        /// カット設定
        /// </summary>
        public void SetCutQty(int nCutQty)
        {
            // The current run is closed first, which adds the current sheet as a cut under the old
            // quantity. The previous sheet and record numbers are kept, so numbering continues
            // across the change.
            Final();

            m_nCutQty = nCutQty;

            m_nSheetCount = 0;
            m_bHead = false;
            m_bTail = false;
            m_bLayout = false;
        }

        /// <summary>
        /// ヘッド情報/テール情報/埋め込みレイアウト情報解析
        /// </summary>
        public void Analyze(RecordHead oRecordHead)
        {
            // A cut quantity of 0 turns analysis off completely, and Final then does nothing as
            // well.
            if (m_nCutQty == 0)
            {
                return;
            }

            int nSheetNo = oRecordHead.MultiSheetNumber;

            // All the work happens on the first record of a new sheet. The sheet that just ended
            // is judged by the flags gathered from its records.
            if (nSheetNo != m_nSheetNoOld)
            {
                // When the sheet that ended held only head records, the cut goes after the sheet
                // before it. For example, with a head on sheet 3, starting sheet 4 adds 2.
                // Contains prevents a duplicate entry.
                if (m_bHead && !m_bLayout && !m_bTail)
                {
                    if (m_bIsHeaderTailAnotherSheet && m_nSheetNoOld > 1)
                    {
                        if (!m_oCutSheets.Contains(m_nSheetNoOld - 1))
                        {
                            m_oCutSheets.Add(m_nSheetNoOld - 1);
                            m_nSheetCount = 0;
                        }
                    }
                }
                else if (m_bTail && !m_bLayout && !m_bHead)
                {
                    // When the sheet that ended held only tail records and a cut sits just before
                    // it, that cut moves to after the tail sheet. For example, with cuts [4] and a
                    // tail on 5, starting sheet 6 leaves [5].
                    if (m_nSheetNoOld > 1 && m_oCutSheets.Contains(m_nSheetNoOld - 1))
                    {
                        m_oCutSheets.Remove(m_nSheetNoOld - 1);
                        m_oCutSheets.Add(m_nSheetNoOld);
                        m_nSheetCount = 0;
                    }
                }
                else if (m_bIsSplitSheetPerItem && m_nRecordNumOld != -1 && m_nRecordNumOld != oRecordHead.RecordNum)
                {
                    // With per-item splitting, a change of record number between the last record
                    // of the old sheet and the first of the new one cuts after the old sheet.
                    m_oCutSheets.Add(m_nSheetNoOld);
                    m_nSheetCount = 0;
                }
                else
                {
                    // This test looks at the new sheet's first record. A new sheet that starts
                    // with a head or tail layout is cut off from the sheets before it.
                    if (m_bIsHeaderTailAnotherSheet && (oRecordHead.HeadLayout > 0 || oRecordHead.TailLayout > 0))
                    {
                        m_oCutSheets.Add(m_nSheetNoOld);
                        m_nSheetCount = 0;
                    }
                    else
                    {
                        // Plain sheets are counted toward the quantity. With a quantity of 3, the
                        // moves to sheets 2, 3 and 4 count 1, 2 and 3, so sheet 3 is added and the
                        // count resets.
                        m_nSheetCount++;
                        if (m_nSheetCount >= m_nCutQty)
                        {
                            m_oCutSheets.Add(m_nSheetNoOld);
                            m_nSheetCount = 0;
                        }
                    }
                }

                m_bHead = false;
                m_bTail = false;
                m_bLayout = false;

                m_nSheetNoOld = nSheetNo;
            }

            // A record with both a head and a tail layout counts as head only, because the head
            // test comes first.
            if (oRecordHead.HeadLayout > 0)
            {
                m_bHead = true;
            }
            else if (oRecordHead.TailLayout > 0)
            {
                m_bTail = true;
            }
            else
            {
                m_bLayout = true;
            }

            m_nRecordNumOld = oRecordHead.RecordNum;

        }

        /// <summary>
        /// 解析終了
        /// </summary>
        public void Final()
        {
            if (m_nCutQty == 0)
            {
                return;
            }
            // If the last sheet held tail records but no layout records, the cut just before it is
            // removed so that the tail joins the group before it. Remove does nothing when that
            // sheet is not in the list. The last sheet is then always added.
            if (!m_bLayout && m_bTail)
            {
                m_oCutSheets.Remove(m_nSheetNoOld - 1);
            }
            m_oCutSheets.Add(m_nSheetNoOld);
        }
    }
}
