/*
 * Builds a WPF drawing of an isosceles triangle sized to a cell, with its apex at the top centre
 * and its base along the bottom, either filled or outlined in an on colour, and returns it as a
 * DrawingBrush with an optional clip geometry. The static GetBrush does all the work and draws
 * into the DrawingGroup it is given. The static Show wraps GetBrush for callers that only need the
 * group and the clip. The instance Show feeds the shape's data into that path with a fresh group,
 * stores the group and clip on the element, and invalidates it so OnRender replays the group's
 * drawings.
 */
using System.Windows;
using System.Windows.Media;
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// 三角形表示クラス
    /// </summary>
    public class TriangleShapeContent : ShapeContentBase
    {


        #region 公開メソッド

        /// <summary>
        ///  三角形を表示する
        /// </summary>
        /// <param name="oShape"></param>
        /// <param name="oOnColor"></param>
        /// <param name="oOffColor"></param>
        /// <param name="bReverse"></param>
        public void Show(TriangleShape oShape, System.Windows.Media.Color oOnColor, System.Windows.Media.Color oOffColor, bool bReverse)
        {
            Geometry oClip;

            DrawingGroup dg = new DrawingGroup();
            // The returned brush is not kept here; the result comes back through dg, which
            // GetBrush draws into, and through oClip.
            Show(oShape.ViewModel.MyData, oShape.PixelSize, oOnColor, oOffColor, bReverse,
                oShape.GetPixel,
                out oClip,
                oShape.DeviceType,
                dg);


            // Both are assigned before InvalidateVisual, because OnRender reads DrawGroup the next
            // time the element renders.
            this.DrawGroup = dg;
            this.Clip = oClip;

            this.InvalidateVisual();
        }


        /// <summary>
        /// 三角形を表示する
        /// </summary>
        /// <param name="oTriangle"></param>
        /// <param name="oPixelSize"></param>
        /// <param name="oOnColor"></param>
        /// <param name="oOffColor"></param>
        /// <param name="bReverse"></param>
        /// <param name="oClip"></param>
        /// <param name="oDeviceType"></param>
        public static void Show(Triangle oTriangle, Size oPixelSize,
            System.Windows.Media.Color oOnColor, System.Windows.Media.Color oOffColor, bool bReverse,
            System.Func<int, double> fGetPixel,
            out Geometry oClip, EnumDeviceType oDeviceType, DrawingGroup oGroup = null)
        {
            // GetBrush assigns its own out parameter again, so callers get null here unless the
            // transparent-colour branch in GetBrush runs.
            oClip = new RectangleGeometry();

            // The caller's group receives the drawing; with a null group, GetBrush draws into a
            // new group that only the discarded brush refers to.
            GetBrush(oTriangle, oPixelSize, oOnColor, oOffColor, bReverse, fGetPixel, false, out oClip, oDeviceType, oGroup);


        }

        /// <summary>
        /// ブラシ作成
        /// </summary>
        /// <param name="oTriangle"></param>
        /// <param name="oPixelSize"></param>
        /// <param name="oOnColor"></param>
        /// <param name="oOffColor"></param>
        /// <param name="bReverse"></param>
        /// <param name="fGetPixel"></param>
        /// <param name="bPrint"></param>
        /// <param name="oClipGeometry"></param>
        /// <param name="oGroup"></param>
        /// <returns></returns>
        public static Brush GetBrush(Triangle oTriangle, Size oPixelSize,
            Color oOnColor, Color oOffColor, bool bReverse, System.Func<int, double> fGetPixel, bool bPrint, out Geometry oClipGeometry, EnumDeviceType oDeviceType = EnumDeviceType.TelriviaPrinter, DrawingGroup oGroup = null)
        {
            // Stays null unless the clip branch near the end completes, including when an
            // exception sends control to the catch.
            oClipGeometry = null;

            try
            {
                // 描画オブジェクトがnullはインスタンス化する
                if (oGroup == null) oGroup = new DrawingGroup();

                var pixelSize = oPixelSize;

                // 不透明度
                double Opacity = ((double)oOnColor.A / 255);

                // The fill colour is forced opaque, and the on colour's alpha is applied later
                // through PushOpacity instead; for example A = 128 gives an opacity of 128/255,
                // about 0.50.
                SolidColorBrush Foreground = new SolidColorBrush(new Color() { A = 255, R = oOnColor.R, G = oOnColor.G, B = oOnColor.B });
                SolidColorBrush Background = new SolidColorBrush(oOffColor);

                // This flag decides whether a clip geometry is produced at the end, and it is read
                // from the on colour's alpha, so an on colour with A = 0 yields a clip.
                bool IsOffColorTransparent = oOnColor.A == 0;


                // 要素の描画範囲
                var elementRect = new Rect(pixelSize);

                // 中央点
                var centerPoint = new Point(elementRect.Width / 2, elementRect.Height / 2);

                // 線幅
                double borderThickness = fGetPixel(oTriangle.BorderThickness);

                // 塗り潰し
                bool isBackground = oTriangle.IsBackground;

                // （線幅が大きすぎる時）
                if (borderThickness >= centerPoint.X || borderThickness >= centerPoint.Y)
                {
                    // 塗りつぶしフラグをONにする
                    isBackground = true;
                }

                //（塗りつぶしの時）
                if (isBackground)
                {
                    // 線幅をゼロにする
                    borderThickness = 0.0;
                }

                // 描画ブラシ
                Brush brush;
                // Before this point, a border of at least half the width or half the height turns
                // the shape into a fill with zero border: in a 100 × 80 cell the centre is (50,
                // 40), so a 40 px border forces a fill while 39 px still draws an outline. For an
                // outline, the TelriviaPrinter type leaves the interior unpainted with a null
                // brush, while other device types paint it with the off colour.
                switch (oDeviceType)
                {

                    // SATOプリンタプレビュー時
                    case EnumDeviceType.TelriviaPrinter:
                        brush = isBackground ? Foreground : null;
                        break;

                    default:
                        brush = isBackground ? Foreground : Background;
                        break;
                }


                // The pen always uses the opaque on colour; in the fill case its width is 0, so it
                // adds nothing to the bounds measured below.
                System.Windows.Media.Pen pen = new System.Windows.Media.Pen(Foreground, borderThickness);
                pen.DashStyle = Library.GetDashStyle(oTriangle.LineType);


                // This first triangle spans the cell exactly, with the apex at (w/2, 0) and
                // corners at (0, h) and (w, h). It is used only to measure how far the pen's
                // stroke reaches past the cell.
                var folHight = new PathFigure();
                folHight.IsClosed = true;

                folHight.StartPoint = new Point(centerPoint.X, 0);
                folHight.Segments.Add(new LineSegment(new Point(0, elementRect.Bottom), true));
                folHight.Segments.Add(new LineSegment(new Point(elementRect.Right, elementRect.Bottom), true));

                //------ 矩形領域取得に使用する描画領域演算用Geometry
                var figureGeometry = new PathGeometry() { Figures = { folHight } };

                //------ 矩形領域取得に使用するPenオブジェクト
                var elementPen = pen;

                //------ 矩形領域の取得
                var visableRect = figureGeometry.GetRenderBounds(elementPen);


                //---- 線幅を基に高さ・幅をセットし、描画座標を加工
                //ジオメトリを順方向回転させても描画位置が基点位置（セル左上）と異なるため、描画位置を演算調整する
                double adjustmentHeight = visableRect.Size.Height - elementRect.Height;
                // These adjustments are how much the stroked bounds exceed the cell. They are 0
                // when the border is 0 and grow with the border width and the miter at the apex.
                double adjustmentWidth = visableRect.Size.Width - elementRect.Width;


                // The drawn corners are moved inward by the measured overflow. With a zero border,
                // visableRect is (0, 0, w, h), so these points are (0, h), (w, h) and (w/2, 0),
                // the same triangle as folHight.
                var baseLiftBottom = new Point(-visableRect.X, elementRect.Height - (borderThickness / 2));
                var baseRightBottom = new Point(elementRect.Width - adjustmentWidth / 2, elementRect.Height - borderThickness / 2);
                var baseHeigth = new Point(centerPoint.X, adjustmentHeight - borderThickness / 2);




                //---- 描画幾何図形生成
                var fol = new PathFigure();
                // Closing the figure makes the base-to-apex side part of the stroke and joins it
                // at the apex.
                fol.IsClosed = true;
                fol.StartPoint = new Point(baseHeigth.X, baseHeigth.Y);

                fol.Segments.Add(new LineSegment(new Point(baseLiftBottom.X, baseLiftBottom.Y), true));
                fol.Segments.Add(new LineSegment(new Point(baseRightBottom.X, baseRightBottom.Y), true));



                //------ 矩形領域取得に使用する描画領域演算用Geometry
                var figureGeometryNew = new PathGeometry();
                figureGeometryNew.Figures.Add(fol);



                //------ 矩形領域の取得
                var visableRectNew = figureGeometryNew.GetRenderBounds(elementPen);





                // 描画
                using (DrawingContext dc = oGroup.Open())
                {
                    // The rectangle makes the drawing's bounds match visableRectNew for every
                    // device type, so the DrawingBrush maps the same area whether that rectangle
                    // is painted with the off colour (printer type) or is transparent.
                    if (oDeviceType == EnumDeviceType.TelriviaPrinter)
                    {
                        //-- 背景を描画
                        dc.DrawRectangle(Background,
                            null,
                            visableRectNew);
                    }
                    else
                    {
                        //-- 背景を描画
                        dc.DrawRectangle(new SolidColorBrush(System.Windows.Media.Colors.Transparent),
                            null,
                            visableRectNew);
                    }


                    //------ 塗りつぶしフラグがONの時
                    if (isBackground)
                    {
                        // In the fill branch the opacity applies to the fill itself.
                        dc.PushOpacity(Opacity);

                        // 塗りつぶしブラシで描画する
                        dc.DrawGeometry(brush, null, figureGeometryNew);

                    }
                    else
                    {
                        // 塗りつぶしブラシで描画する
                        dc.DrawGeometry(brush, null, figureGeometryNew);

                        // In the outline branch the opacity is pushed after the interior is drawn,
                        // so only the outline is faded and the interior keeps full strength.
                        dc.PushOpacity(Opacity);

                        // ペンで三角形描画する
                        dc.DrawGeometry(null, pen, figureGeometryNew);

                    }


                    // Each branch pushes exactly one opacity, so this single Pop balances it
                    // before the context closes.
                    dc.Pop();
                }

                // 透明色なら、要素外部を切り抜く
                if (IsOffColorTransparent)
                {
                    // The clip is the bounding rectangle minus the outline stroke, so the
                    // outline is cut out and the objects behind it show through.
                    oClipGeometry = Geometry.Combine(
                        new RectangleGeometry(visableRectNew),
                        figureGeometryNew.GetWidenedPathGeometry(elementPen),
                        GeometryCombineMode.Exclude,
                        null);
                }


                // ブラシを作成
                var brsh = new DrawingBrush(oGroup);

                // The brush wraps the same group the caller passed, so later changes to that group
                // also change what the brush paints.
                return brsh;

            }
            catch
            {
                // Any exception yields a null brush; the group may already hold part of the
                // drawing, and oClipGeometry keeps whatever was assigned before the failure.
                return null;
            }



        }

        #endregion

        #region オーバーライド

        /// <summary>
        /// 描画します。
        /// </summary>
        /// <param name="dc"></param>
        protected override void OnRender(DrawingContext dc)
        {

            if (this.DrawGroup != null)
            {
                // The children are the drawings GetBrush recorded, replayed in order so later
                // ones, such as the outline, paint over earlier ones.
                foreach (Drawing item in this.DrawGroup.Children)
                {
                    dc.DrawDrawing(item);
                }
            }

            base.OnRender(dc);
        }
        #endregion
    }
}
