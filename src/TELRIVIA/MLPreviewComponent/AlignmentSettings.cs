using System.Runtime.InteropServices;
namespace TELRIVIA.MLPreviewComponent
{
    /// <summary>
    /// 配置設定
    /// 
    /// 物理レイアウトの配置先を設定します。    
    /// 
    /// @since 5.2.0.0.4
    /// </summary>
    [ComVisible(true)]
    public enum AlignmentSettings
    {

        /// <summary>
        /// 物理レイアウトの配置が前面左上
        /// </summary>
        mlprvAlignLeftTop,


        /// <summary>
        /// 物理レイアウトの配置が前面左中央
        /// </summary>
        mlprvAlignLeftCenter,


        /// <summary>
        /// 物理レイアウトの配置が前面左下
        /// </summary>
        mlprvAlignLeftBottom,


        /// <summary>
        /// 物理レイアウトの配置が前面中央上
        /// </summary>
        mlprvAlignCenterTop,


        /// <summary>
        /// 物理レイアウトの配置が前面中央
        /// </summary>
        mlprvAlignCenterCenter,


        /// <summary>
        /// 物理レイアウトの配置が前面中央下
        /// </summary>
        mlprvAlignCenterBottom,


        /// <summary>
        /// 物理レイアウトの配置が前面右上
        /// </summary>
        mlprvAlignRightTop,


        /// <summary>
        /// 物理レイアウトの配置が前面右中央
        /// </summary>
        mlprvAlignRightCenter,


        /// <summary>
        /// 物理レイアウトの配置が前面右下
        /// </summary>
        mlprvAlignRightBottom,
    };
}
