namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プレビュー用データで参照するファイルと、その一時保存ファイルとの関係
    /// </summary>
    public class PreviewFileRelation
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sFilePath">元のファイルパス（プレビュー用データに記録されるパス）</param>
        /// <param name="sTempFilePath">一時保存ファイルのパス</param>
        /// <param name="sBodyLayoutFilePath">本体レイアウトのファイルパス</param>
        /// <param name="sBodyLayoutCodePage">本体レイアウトのコードページ</param>
        public PreviewFileRelation(string sFilePath, string sTempFilePath, string sBodyLayoutFilePath, string sBodyLayoutCodePage)
        {
            this.FilePath = sFilePath;
            this.TempFilePath = sTempFilePath;
            this.BodyLayoutFilePath = sBodyLayoutFilePath;
            this.BodyLayoutCodePage = sBodyLayoutCodePage;
        }

        /// <summary>
        /// 元のファイルパス
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// 一時保存ファイルのパス
        /// </summary>
        public string TempFilePath { get; private set; }

        /// <summary>
        /// 本体レイアウトのファイルパス
        /// </summary>
        public string BodyLayoutFilePath { get; private set; }

        /// <summary>
        /// 本体レイアウトのコードページ
        /// </summary>
        public string BodyLayoutCodePage { get; private set; }
    }
}
