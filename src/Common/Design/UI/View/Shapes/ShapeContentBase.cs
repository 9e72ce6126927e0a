using System.Windows.Controls;
using System.Windows.Media;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// 入力オブジェクトのコンテンツです。
    /// </summary>
    public class ShapeContentBase : Grid
    {
        // プロパティ
        // ---------------------------------------
        /// <summary>
        /// グループドロー
        /// </summary>
        public DrawingGroup DrawGroup { get; set; }

        /// <summary>
        /// クリップ用のジオメトリ
        /// </summary>
        protected Geometry ClipGeometry { get; set; }

        // オーバライド
        // ---------------------------------------
        /// <summary>
        /// 描画に呼ばれるコールバックです。
        /// </summary>
        /// <param name="dc">ドローコンテキスト</param>
        protected override void OnRender(DrawingContext dc)
        {
            // Only forwards to Grid's rendering; DrawGroup and ClipGeometry are not drawn here.
            base.OnRender(dc);
        }
    }
}
