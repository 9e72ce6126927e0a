using System.Collections.Generic;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プレビュー用データファイルの情報。
    /// プレビュー用データフォルダーには、レコードを追記していく PreviewData.csv と、
    /// レコードが参照するレイアウト等の一時保存ファイルが置かれます。
    /// </summary>
    public class PreviewDataFileInfo
    {
        /// <summary>
        /// 一時保存ファイルの一覧
        /// </summary>
        private List<PreviewFileRelation> m_oTempMLFileInfo = new List<PreviewFileRelation>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sPreviewDataFolder">プレビュー用データフォルダーパス</param>
        public PreviewDataFileInfo(string sPreviewDataFolder)
        {
            this.PreviewDataFolder = sPreviewDataFolder;
        }

        /// <summary>
        /// プレビュー用データフォルダーパス
        /// </summary>
        public string PreviewDataFolder { get; private set; }

        /// <summary>
        /// プレビュー用データファイルへ書き込んだ最後のレコード番号
        /// </summary>
        public int PreviewRecordCounter { get; set; }

        /// <summary>
        /// 一時保存ファイルの一覧
        /// </summary>
        public IEnumerable<PreviewFileRelation> TempMLFileInfo
        {
            get { return m_oTempMLFileInfo; }
        }

        /// <summary>
        /// 元のファイルパスの一時保存ファイルが登録済みか
        /// </summary>
        /// <param name="sFilePath">元のファイルパス</param>
        /// <returns>登録済みの場合はtrue</returns>
        public bool ContainsTempMLFileInfo(string sFilePath)
        {
            return m_oTempMLFileInfo.Any(oItem => oItem.FilePath == sFilePath);
        }

        /// <summary>
        /// 一時保存ファイルを登録(ファイル種別と並替ファイルは記録しません)
        /// </summary>
        /// <param name="eFileType">ファイル種別</param>
        /// <param name="sFilePath">元のファイルパス</param>
        /// <param name="sTempFilePath">一時保存ファイルのパス</param>
        /// <param name="sBodyLayoutFilePath">本体レイアウトのファイルパス</param>
        /// <param name="sBodyLayoutCodePage">本体レイアウトのコードページ</param>
        /// <param name="sSortFilePath">並替ファイルのパス</param>
        public void AddTempMLFileInfo(EnumFileType eFileType, string sFilePath, string sTempFilePath, string sBodyLayoutFilePath, string sBodyLayoutCodePage, string sSortFilePath)
        {
            m_oTempMLFileInfo.Add(new PreviewFileRelation(sFilePath, sTempFilePath, sBodyLayoutFilePath, sBodyLayoutCodePage));
        }
    }
}
