using System.Runtime.InteropServices;

namespace TELRIVIA.MLPreviewComponent
{
    /// <summary>
    /// プロトコル
    /// </summary>
    [ComVisible(true)]
    public enum Protocols
    {
        /// <summary>
        /// ステータス3
        /// </summary>
        Status3,

        /// <summary>
        /// ステータス4
        /// </summary>
        Status4,
    };
}
