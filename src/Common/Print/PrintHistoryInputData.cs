namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 印刷履歴の保存用データ。
    /// </summary>
    public class PrintHistoryInputData
    {
        /// <summary>
        /// 値を取得または設定します。
        /// </summary>
        public string Value { get; set; }
    }
}
