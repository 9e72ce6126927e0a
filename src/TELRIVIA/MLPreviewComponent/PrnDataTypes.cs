using System.Runtime.InteropServices;
namespace TELRIVIA.MLPreviewComponent
{
    /// <summary>
    /// 印字データタイプ指定
    /// 
    /// @since 5.2.0.0.4
    /// </summary>
    [ComVisible(true)]
    public enum PrnDataTypes
    {
        /// <summary>
        /// TSV：タブ区切り文字
        /// </summary>
        Tsv,
        /// <summary>
        /// CSV：カンマ区切り文字
        /// </summary>
        Csv,
        /// <summary>
        /// PRN：改行区切り文字
        /// </summary>
        Prn,
    }
}
