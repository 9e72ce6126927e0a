/*
 * Builds the drawing for a rectangle shape and replays it when the control renders. The instance
 * Show takes data, pixel sizes and pixel converters from a RectangleShape and calls the static
 * Show. The static Show calls GetBrush with bPrint set to true. GetBrush draws either one rounded
 * rectangle, when both border thicknesses match, or four separate lines, with a background fill
 * that differs by device type. On the TelriviaPrinter device, a fully transparent line colour
 * becomes holes in a clip geometry. The instance Show stores the group and clip, and OnRender
 * pushes the clip and draws each child drawing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media;
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// コンテンツベースクラス
    /// </summary>
    public class RectangleShapeContent : ShapeContentBase
    {
        #region Method
        /// <summary>
        /// デザイン回帰
        /// </summary>
        /// <param name="oShape"></param>
        /// <param name="oOnColor"></param>
        /// <param name="oOffColor"></param>
        public void Show(RectangleShape oShape, Color oOnColor, Color oOffColor)
        {
            // The group is passed in so that GetBrush draws into it rather than into a private
            // group. This object then keeps it as DrawGroup.
            DrawingGroup oGroup = new DrawingGroup();
            // Replaced by the out parameter of the static Show.
            Geometry oClipGeometry = null;

            Show(
                oShape.ViewModel.MyData,
                oShape.PixelSize, 
                oShape.PixelHeight, 
                oShape.PixelWidth, 
                oOnColor, 
                oOffColor,
                oShape.GetPixel,
                oShape.GetPixelX,
                oShape.GetPixelY,
                out oClipGeometry,
                oShape.DeviceType,
                oGroup);

            // The drawing and clip are stored before InvalidateVisual, so the next OnRender uses
            // both.
            this.DrawGroup = oGroup;
            this.ClipGeometry = oClipGeometry;
            this.InvalidateVisual();
        }



        /// <summary>
        /// Drawing描画
        /// </summary>
        /// <param name="oRectangle"></param>
        /// <param name="oPixelSize"></param>
        /// <param name="nPixelHeight"></param>
        /// <param name="nPixelWidth"></param>
        /// <param name="oOnColor"></param>
        /// <param name="oOffColor"></param>
        /// <param name="fGetPixel"></param>
        /// <param name="fGetPixelX"></param>
        /// <param name="fGetPixelY"></param>
        /// <param name="oClipGeometry"></param>
        /// <param name="oDeviceType"></param>
        /// <param name="oGroup"></param>
        public static void Show(Rectangle oRectangle, Size oPixelSize, double nPixelHeight, double nPixelWidth, Color oOnColor, Color oOffColor,
            Func<int, double> fGetPixel, Func<int, double> fGetPixelX, Func<int, double> fGetPixelY,
            out Geometry oClipGeometry,
             EnumDeviceType oDeviceType, DrawingGroup oGroup = null)
        {
            oClipGeometry = new RectangleGeometry();
            // bPrint is true here, so a fill-only shape is drawn into the group and not just
            // returned as a brush. The returned brush is dropped; only the group and the clip are
            // used by callers of Show.
            GetBrush(oRectangle, oPixelSize, nPixelHeight, nPixelWidth,
                oOnColor, oOffColor,
                fGetPixel, fGetPixelX, fGetPixelY,
                true,
                 out oClipGeometry,
                oDeviceType,
                oGroup);
        }

        /// <summary>
        /// ブラシ取得
        /// </summary>
        /// <param name="oRectangle"></param>
        /// <param name="oPixelSize"></param>
        /// <param name="nPixelHeight"></param>
        /// <param name="nPixelWidth"></param>
        /// <param name="oOnColor"></param>
        /// <param name="oOffColor"></param>
        /// <param name="fGetPixel"></param>
        /// <param name="fGetPixelX"></param>
        /// <param name="fGetPixelY"></param>
        /// <param name="oClipGeometry"></param>
        /// <param name="oDeviceType"></param>
        /// <param name="oGroup"></param>
        /// <returns></returns>
        public static Brush GetBrush(Rectangle oRectangle, Size oPixelSize, double nPixelHeight, double nPixelWidth, Color oOnColor, Color oOffColor,
            Func<int, double> fGetPixel, Func<int, double> fGetPixelX, Func<int, double> fGetPixelY,
            bool bPrint,
            out Geometry oClipGeometry,
            EnumDeviceType oDeviceType = EnumDeviceType.TelriviaPrinter, DrawingGroup oGroup = null)
        {
            // Draws the rectangle into oGroup and returns a brush for it. When a fill-only shape
            // is not being printed, a plain SolidColorBrush is returned. The clip is only non-null
            // when the line colour is fully transparent on the Telrivia device. Any exception
            // returns null, with the clip left null.
            oClipGeometry = null;
            try
            {
                // Without a caller group, the drawing is reachable only through the returned
                // DrawingBrush.
                if (oGroup == null)
                {
                    oGroup = new DrawingGroup();
                }
                // The alpha of the line colour is split off: the brush is made opaque, and the
                // alpha is applied once through PushOpacity over the pushed drawings. For example,
                // A = 128 gives an opacity of about 0.502 with a fully opaque brush.
                double nOpacity = oOnColor.A / 255d;
                SolidColorBrush oForeBrush = new SolidColorBrush(new Color { A = 255, R = oOnColor.R, G = oOnColor.G, B = oOnColor.B });
                // The background brush keeps its own alpha. In the outline paths it is drawn
                // before PushOpacity, so the line opacity does not affect it.
                SolidColorBrush oBackBrush = new SolidColorBrush(oOffColor);
                // On the Telrivia device, fully transparent lines are not drawn. They are added to
                // the clip as holes instead.
                bool bTransparent = oOnColor.A == 0;

                // The rectangle starts at the origin and has the pixel size of the shape.
                Rect oRect = new Rect(oPixelSize);

                // With equal thicknesses, one pen strokes a rounded rectangle. Otherwise four
                // straight lines are drawn, each with its own thickness.
                if (oRectangle.BorderThicknessH == oRectangle.BorderThicknessV)
                {
                    // The single converter handles both the pen width and the corner radius. The
                    // unequal path below uses separate X and Y converters instead.
                    double nPenThick = fGetPixel(oRectangle.BorderThicknessH);
                    bool bIsFill = oRectangle.IsBackground;

                    if (bIsFill)
                    {
                        // When printing, the fill goes into the group at line opacity. Otherwise
                        // the opaque foreground brush is returned and oGroup is left untouched.
                        if (bPrint)
                        {
                            // 印刷時、背景塗りつぶしの場合は、描画関数を使って描画
                            using (DrawingContext oDrawingContext = oGroup.Open())
                            {
                                oDrawingContext.PushOpacity(nOpacity);
                                oDrawingContext.DrawRectangle(oForeBrush, null, oRect);
                                oDrawingContext.Pop();
                            }
                            return new DrawingBrush(oGroup);
                        }
                        return oForeBrush;
                    }

                    double nRadius = fGetPixel(oRectangle.CornerRadius);

                    Pen oPen = new Pen(oForeBrush, nPenThick);
                    oPen.DashStyle = Library.GetDashStyle(oRectangle.LineType);

                    // Nonzero fill makes overlapping widened outlines join into one hole region.
                    GeometryGroup oClip = new GeometryGroup();
                    oClip.FillRule = FillRule.Nonzero;

                    using (DrawingContext oDrawingContext = oGroup.Open())
                    {
                        // A pen this wide would meet itself in the middle. Its width is clamped to
                        // half the smaller side, and the shape is treated as filled. For example,
                        // a 40x20 shape with a 12-pixel pen has 12 >= 10, so the pen becomes 10.
                        // The inset rectangle below is then (5,5,30,10), and the stroke covers the
                        // whole area.
                        if (nPenThick >= nPixelHeight / 2 || nPenThick >= nPixelWidth / 2)
                        {
                            // フォントの長さが最大幅を超えるときBackgroundと判断する。
                            if (nPixelHeight > nPixelWidth)
                            {
                                nPenThick = nPixelWidth / 2;
                            }
                            else
                            {
                                nPenThick = nPixelHeight / 2;
                            }
                            // The replacement pen has the clamped width and the default solid dash
                            // style.
                            oPen = new Pen(oForeBrush, nPenThick);
                            bIsFill = true;
                        }

                        // 線の幅だけ小さくしないと枠が付かない
                        Rect oRadiusRect = new Rect(nPenThick / 2, nPenThick / 2, oRect.Width - nPenThick, oRect.Height - nPenThick);
                        // The geometry is inset by half the pen width, so the outer edge of the
                        // stroke lies on the shape bounds. For example, a 4-pixel pen on 100x50
                        // gives (2,2,96,46). The same geometry is both stroked and widened into
                        // the clip, with nRadius used for both axes.
                        RectangleGeometry oClipRect = new RectangleGeometry(oRadiusRect, nRadius, nRadius);
                        // On TelriviaPrinter, the background covers the whole rectangle. A
                        // transparent line is not drawn; its area is collected as a hole in the
                        // clip.
                        if (oDeviceType == EnumDeviceType.TelriviaPrinter)
                        {
                            // 処理内容
                            // バックを背景色で塗りつぶしして、オレンジのクリッピングを生成
                            if (!bIsFill)
                            {
                                oDrawingContext.DrawRectangle(oBackBrush, null, oRect);
                            }

                            // Opacity is pushed after the background, so only the outline is
                            // faded.
                            oDrawingContext.PushOpacity(nOpacity);
                            if (bTransparent)
                            {
                                // The widened geometry is the area the pen would paint, including
                                // the effect of its dash style.
                                oClip.Children.Add(oClipRect.GetWidenedPathGeometry(oPen));
                            }
                            else
                            {
                                oDrawingContext.DrawGeometry(null, oPen, oClipRect);
                            }
                        }
                        else
                        {
                            // 処理内容
                            // フォア色で角丸矩形を描き、バック色で塗りつぶししてクリッピングを生成する
                            if (!bIsFill)
                            {
                                // On other devices, the background fills only the rounded
                                // geometry, up to the centre of the stroke, so the corners outside
                                // the radius stay empty.
                                oDrawingContext.DrawGeometry(oBackBrush, null, oClipRect);
                            }

                            oDrawingContext.PushOpacity(nOpacity);
                            // On these devices a transparent line is still stroked, at opacity
                            // zero, and no clip is built.
                            oDrawingContext.DrawGeometry(null, oPen, oClipRect);
                        }

                        // This Pop matches the single PushOpacity made in either branch.
                        oDrawingContext.Pop();
                    }
                    if (bTransparent && oDeviceType == EnumDeviceType.TelriviaPrinter)
                    {
                        // The clip is the full rectangle minus the line area. When OnRender pushes
                        // it, the background under the transparent lines is cut away.
                        oClipGeometry = Geometry.Combine(new RectangleGeometry(oRect), oClip, GeometryCombineMode.Exclude, null);
                    }

                    return new DrawingBrush(oGroup);
                }

                // The H thickness goes through the X converter and the V thickness through the Y
                // converter. Each is used as the width of its own pen below.
                double nLinePixelH = fGetPixelX(oRectangle.BorderThicknessH);
                double nLinePixelV = fGetPixelY(oRectangle.BorderThicknessV);

                bool bIsBackground = oRectangle.IsBackground;

                // Here a too-thick line switches straight to a fill, with no clamping. For
                // example, a height of 20 with an H thickness of 10 meets 10 >= 10.
                if (nLinePixelH >= nPixelHeight / 2 || nLinePixelV >= nPixelWidth / 2)
                    bIsBackground = true;

                if (bIsBackground)
                {
                    if (bPrint)
                    {
                        // 印刷時、背景塗りつぶしの場合は、描画関数を使って描画
                        using (DrawingContext oDrawingContext = oGroup.Open())
                        {
                            oDrawingContext.PushOpacity(nOpacity);
                            oDrawingContext.DrawRectangle(oForeBrush, null, oRect);
                            oDrawingContext.Pop();
                        }
                        return new DrawingBrush(oGroup);
                    }
                    return oForeBrush;
                }

                // This pen strokes the two horizontal lines with the H thickness.
                Pen oForePen = new Pen(oForeBrush, nLinePixelH);
                oForePen.DashStyle = Library.GetDashStyle(oRectangle.LineType);

                GeometryGroup oClipGeometryGroup = new GeometryGroup();
                oClipGeometryGroup.FillRule = FillRule.Nonzero;

                using (DrawingContext oDrawingContext = oGroup.Open())
                {                    
                    // The Telrivia device fills the whole rectangle under the lines. Other devices
                    // fill only up to the centre of each line.
                    if (oDeviceType == EnumDeviceType.TelriviaPrinter)
                    {
                        // 処理内容
                        // バックを背景色で塗りつぶし、オレンジのクリッピングを生成する
                        oDrawingContext.DrawRectangle(oBackBrush, null, oRect);
                    }
                    else
                    {
                        // The fill is inset by half of each line width: V horizontally and H
                        // vertically. For example, 100x50 with V = 4 and H = 2 gives (2,1,96,48).
                        Rect oFillRect = new Rect(nLinePixelV / 2, nLinePixelH / 2, oRect.Width - nLinePixelV, oRect.Height - nLinePixelH);
                        oDrawingContext.DrawRectangle(oBackBrush, null, oFillRect);
                    }

                    oDrawingContext.PushOpacity(nOpacity);
                    // Each line is centred half its width in from an edge, so its outer edge lies
                    // on the bound. The horizontal lines span the full width, so they overlap the
                    // vertical lines at the corners.
                    double nLinePos = nLinePixelH / 2;
                    LineGeometry oClipLineH1 = new LineGeometry(new Point(0, nLinePos), new Point(oRect.Width, nLinePos));
                    if (bTransparent)
                    {
                        oClipGeometryGroup.Children.Add(oClipLineH1.GetWidenedPathGeometry(oForePen));
                    }
                    else
                    {
                        oDrawingContext.DrawGeometry(null, oForePen, oClipLineH1);
                    }

                    // Mirrors the first line's offset from the bottom edge.
                    nLinePos = oRect.Height - nLinePos;
                    LineGeometry oClipLineH2 = new LineGeometry(new Point(0, nLinePos), new Point(oRect.Width, nLinePos));
                    if (bTransparent)
                    {
                        oClipGeometryGroup.Children.Add(oClipLineH2.GetWidenedPathGeometry(oForePen));
                    }
                    else
                    {
                        oDrawingContext.DrawGeometry(null, oForePen, oClipLineH2);
                    }

                    // A new pen with the V thickness and the same dash style strokes the vertical
                    // lines.
                    oForePen = new Pen(oForeBrush, nLinePixelV);
                    oForePen.DashStyle = Library.GetDashStyle(oRectangle.LineType);
                    nLinePos = nLinePixelV / 2;
                    LineGeometry oClipLineV1 = new LineGeometry(new Point(nLinePos, 0), new Point(nLinePos, oRect.Height));
                    if (bTransparent)
                    {
                        oClipGeometryGroup.Children.Add(oClipLineV1.GetWidenedPathGeometry(oForePen));
                    }
                    else
                    {
                        oDrawingContext.DrawGeometry(null, oForePen, oClipLineV1);
                    }

                    // Mirrors the first vertical line's offset from the right edge.
                    nLinePos = oRect.Width - nLinePos;
                    LineGeometry oClipLineV2 = new LineGeometry(new Point(nLinePos, 0), new Point(nLinePos, oRect.Height));
                    if (bTransparent)
                    {
                        oClipGeometryGroup.Children.Add(oClipLineV2.GetWidenedPathGeometry(oForePen));
                    }
                    else
                    {
                        oDrawingContext.DrawGeometry(null, oForePen, oClipLineV2);
                    }

                    oDrawingContext.Pop();
                }

                if (bTransparent && oDeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    // This builds the same rectangle-minus-lines clip as the equal-thickness path.
                    oClipGeometry = Geometry.Combine(new RectangleGeometry(oRect), oClipGeometryGroup, GeometryCombineMode.Exclude, null);
                }

                return new DrawingBrush(oGroup);
            }
            catch
            {

            }

            // Reached only after an exception is caught; oClipGeometry is still null.
            return null;
        }

        
        /// <summary>
        /// 描画コンテキスト
        /// </summary>
        /// <param name="dc"></param>
        protected override void OnRender(DrawingContext dc)
        {
            // A control that is not visible draws nothing, and base rendering is skipped too.
            if (this.Visibility != System.Windows.Visibility.Visible)
            {
                return;
            }
            // The Pop below matches this push whether or not a drawing group exists.
            dc.PushClip(this.ClipGeometry);
            if (this.DrawGroup != null)
            {
                // Each child drawing is replayed in order under the pushed clip.
                foreach (Drawing oDrawing in this.DrawGroup.Children)
                {
                    dc.DrawDrawing(oDrawing);
                }
            }
            dc.Pop();

            // Base rendering runs after the replay, so whatever it draws lands on top.
            base.OnRender(dc);
        }

        #endregion
    }

}
