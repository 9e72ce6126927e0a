/*
 * Wraps a Rectangle data object in the shared shapes view-model base by passing it to the base
 * constructor, and hands it back with its concrete type through MyData.
 */
using System.Windows.Controls;
using System.Windows;
using System.Printing;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// 四角形 ViewModel基底クラス
    /// </summary>
    public class RectangleViewModelBase : ShapesViewModelBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="oObjectData">基本情報</param>
        public RectangleViewModelBase(TELRIVIA.MLV5.Common.Design.Data.Rectangle oObjectData)
            : base(oObjectData)
        {
        }

        /// <summary>
        /// 四角形基本情報を取得する
        /// </summary>
        public TELRIVIA.MLV5.Common.Design.Data.Rectangle MyData
        {
            // The as cast gives null instead of throwing when ObjectData is not a Rectangle.
            get { return ObjectData as TELRIVIA.MLV5.Common.Design.Data.Rectangle; }
        }
    }
}
