/*
 * Presents a straight line's data to the view through the shared shape view model base. It adds
 * only a typed accessor over the object data.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;



using UI = TELRIVIA.MLV5.Common.Design.UI;
using DESIGN = TELRIVIA.MLV5.Common.Design.Data;
using COMMON = TELRIVIA.MLV5.Common;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// 直線（ViewModelbase）
    /// </summary>
    public class LineViewModelBase : ShapesViewModelBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="oObjectData"></param>
        public LineViewModelBase(DESIGN.Line oObjectData)
            : base(oObjectData)
        {
        }

        /// <summary>
        /// StaticDataプロパティ
        /// </summary>
        public DESIGN.Line MyData
        {
            // Because it uses "as", this returns null if the wrapped object data is not a Line.
            get { return (ObjectData as DESIGN.Line); }
        }
    }
}
