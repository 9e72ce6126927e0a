using TELRIVIA.MLV5.Common.File.Data;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プレビュー用の印刷情報（プレビュー用データファイルの1レコードと、その参照するファイル）
    /// </summary>
    public class PreviewWorkInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sFields">レコードの項目（先頭はレコードヘッダー、13項目目からデザインオブジェクトのデータ）</param>
        /// <param name="oLayout">レコードのレイアウト（本体・先頭・終端）</param>
        /// <param name="oGlobal">共通ファイル</param>
        /// <param name="sBodyLayoutFilePath">本体レイアウトのファイルパス</param>
        /// <param name="sBodyLayoutCodePage">本体レイアウトのコードページ</param>
        public PreviewWorkInfo(string[] sFields, MLFile oLayout, MLFile oGlobal, string sBodyLayoutFilePath, string sBodyLayoutCodePage)
        {
            this.Fields = sFields;
            this.Layout = oLayout;
            this.Global = oGlobal;
            this.BodyLayoutFilePath = sBodyLayoutFilePath;
            this.BodyLayoutCodePage = sBodyLayoutCodePage;
        }

        /// <summary>
        /// レコードの項目
        /// </summary>
        public string[] Fields { get; private set; }

        /// <summary>
        /// レコードのレイアウト
        /// </summary>
        public MLFile Layout { get; private set; }

        /// <summary>
        /// 共通ファイル
        /// </summary>
        public MLFile Global { get; private set; }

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
