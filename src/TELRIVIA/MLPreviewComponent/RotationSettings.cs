using System.Runtime.InteropServices;

namespace TELRIVIA.MLPreviewComponent
{
    /// <summary>
    /// 画面回転設定
    /// </summary>
    [ComVisible(true)]
    public enum RotationSettings
    {
        /// <summary>
        /// 回転なし
        /// </summary>
        mlprvRotation0,

        /// <summary>
        /// 90度回転
        /// </summary>
        mlprvRotation90,

        /// <summary>
        /// 180度回転
        /// </summary>
        mlprvRotation180,

        /// <summary>
        /// 270度回転
        /// </summary>
        mlprvRotation270,

        /// <summary>
        /// レイアウトの設定に従う
        /// </summary>
        mlprvRotationLayout,
    };
}
