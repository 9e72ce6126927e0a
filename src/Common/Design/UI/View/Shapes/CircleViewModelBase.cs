/*
 * Wraps a Circle in the shared shape view model base and reads it back as a typed Circle through
 * MyData, which is null when the stored object is not a Circle.
 */
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.InputSetting;
using System.Windows;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// 楕円、楕円リングのViewModelの基底
    /// </summary>
    public class CircleViewModelBase : ShapesViewModelBase
    {
        public CircleViewModelBase(Circle oObjectData)
            : base(oObjectData)
        {
        }

        #region プロパティ
        public Circle MyData => this.ObjectData as Circle;
        #endregion


    }
}
