using System.Runtime.InteropServices;

namespace TELRIVIA.MLPreviewComponent
{
    /// <summary>
    /// カット設定情報
    /// </summary>
    [ComVisible(true)]
    public enum OutCutTypes
    {
        /// <summary>
        /// オフ
        /// </summary>
        Off,

        /// <summary>
        /// オン
        /// </summary>
        On,

        /// <summary>
        /// 設定無し
        /// </summary>
        None,
    };
}
