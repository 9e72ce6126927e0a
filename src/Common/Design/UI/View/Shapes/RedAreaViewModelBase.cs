/*
 * View model base for a RedArea shape that exposes the wrapped object under its concrete type.
 */
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    public class RedAreaViewModelBase : ShapesViewModelBase
    {
        #region コンストラクタ
        public RedAreaViewModelBase(RedArea oObjectData) : base(oObjectData)
        {

        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 赤枠情報
        /// </summary>
        public RedArea MyData
        {
            // Non-null whenever a non-null RedArea was passed in, since only a RedArea can reach
            // the base constructor.
            get { return this.ObjectData as RedArea; }
        }
        #endregion
    }
}
