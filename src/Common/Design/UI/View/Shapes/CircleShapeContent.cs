/*
 * Renders a circle or ellipse, a quarter arc or a half arc into a WPF DrawingGroup sized to the
 * shape's pixel box, and optionally builds a clip geometry. The instance Show gathers the shape's
 * data, pixel size, pixel-conversion function and device type. It lets the static GetBrush draw
 * into a fresh DrawingGroup, stores that group and the clip on the control, and invalidates it so
 * OnRender replays the group's drawings. GetBrush also returns a DrawingBrush over the same group,
 * so callers can use the drawing as a fill. The arc type selects both the path that is drawn and
 * the rectangles that are cut away when a clip is built.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// Control whose DrawGroup and Clip are replaced on every instance Show call and painted in
    /// OnRender.
    /// </summary>
    public class CircleShapeContent : ShapeContentBase
    {
        /// <summary>
        /// Redraws from scratch: each call makes a new DrawingGroup, so nothing from an earlier
        /// call survives. The resulting Clip is null unless the on color is fully transparent, and
        /// also when drawing throws.
        /// </summary>
        public void Show(CircleShape oShape, Color oOnColor, Color oOffColor)
        {
            Geometry oClipGeometry;

            DrawingGroup oDrawGroup = new DrawingGroup();

            // The drawing lands in oDrawGroup because that group is passed in, and the clip comes
            // back through the out parameter; oShape.GetPixel converts the border thickness to
            // pixels.
            Show(oShape.ViewModel.MyData, oShape.PixelSize, oOnColor, oOffColor, oShape.GetPixel, out oClipGeometry, oShape.DeviceType, oDrawGroup);

            this.DrawGroup = oDrawGroup;
            this.Clip = oClipGeometry;

            // Invalidation makes WPF call OnRender, which is where DrawGroup is actually painted.
            this.InvalidateVisual();
        }

        /// <summary>
        /// 楕円
        /// </summary>
        public static void Show(Circle oCircle, Size oPixelSize, Color oOnColor, Color oOffColor, Func<int, double> fGetPixel, out Geometry oClipGeometry, EnumDeviceType oDeviceType, DrawingGroup oGroup = null)
        {
            // GetBrush assigns oClipGeometry before doing anything else, so the caller always
            // receives GetBrush's value, not this one.
            oClipGeometry = new RectangleGeometry();
            // The returned brush is not kept; results reach the caller only through oGroup and
            // oClipGeometry.
            GetBrush(oCircle, oPixelSize, oOnColor, oOffColor, fGetPixel, false, out oClipGeometry, oDeviceType, oGroup);

            return;
        }

        /// <summary>
        /// Draws into oGroup, or into a new group when it is null, and returns a DrawingBrush over
        /// it; any exception is swallowed and yields null. oOnColor is the line or fill color, and
        /// its alpha becomes an opacity layer. oOffColor fills the inside of an outlined shape on
        /// non-Telrivia devices, or the whole box on the Telrivia printer.
        /// </summary>
        public static Brush GetBrush(Circle oCircle, Size oPixelSize, Color oOnColor, Color oOffColor, Func<int, double> fGetPixel, bool bPrint, 
            out Geometry oClipGeometry, EnumDeviceType oDeviceType = EnumDeviceType.TelriviaPrinter, DrawingGroup oGroup = null)
        {
            oClipGeometry = null;
            try
            {
                if (oGroup == null) { oGroup = new DrawingGroup(); }
                // The on color's alpha is split off: the brushes below use the color fully opaque,
                // and the alpha is reapplied through PushOpacity. For example, A = 128 gives an
                // opacity of about 0.502.
                double fAlpha = oOnColor.A / 255.0;

                SolidColorBrush oOnSolidColorBrush = new SolidColorBrush(
                new Color()
                {
                    A = 255,
                    R = oOnColor.R,
                    G = oOnColor.G,
                    B = oOnColor.B
                });
                SolidColorBrush oOffSolidColorBrush = new SolidColorBrush(oOffColor);
                // A fully transparent on color is the only case that builds a clip geometry at the
                // end.
                bool bIsBackTransparency = oOnColor.A == 0;

                // The box starts at the origin, so the centre coordinates are also the ellipse
                // radii; a 100 x 60 pixel box gives centre (50, 30).
                Rect oRect = new Rect(oPixelSize);
                Point oCenter = new Point(oRect.Width / 2.0, oRect.Height / 2.0);
                double fThickness = fGetPixel(oCircle.BorderThickness);

                bool bBackGround = oCircle.IsBackground;
                // A border at least as thick as either radius would leave no inner area, so the
                // shape is drawn filled instead. For example, a 40 x 20 box with thickness 10
                // reaches the Y radius of 10 and becomes a fill.
                if ((fThickness >= oCenter.X) ||
                    (fThickness >= oCenter.Y))
                {
                    bBackGround = true;
                }
                // Filled shapes draw no stroke, and a thickness of zero also cancels the
                // half-thickness insets used below.
                if (bBackGround) { fThickness = 0; }

                Brush oBrush;
                // On the Telrivia printer an outlined shape gets no inner fill, because the whole
                // box is painted with the off color first. Other devices fill the inside with the
                // off color instead.
                if (oDeviceType == EnumDeviceType.TelriviaPrinter)
                { 
                    oBrush = bBackGround ? oOnSolidColorBrush : null; 
                }
                else
                {
                    oBrush = bBackGround ? oOnSolidColorBrush : oOffSolidColorBrush;
                }

                Pen oPen = new Pen(oOnSolidColorBrush, fThickness);
                oPen.DashStyle = Library.GetDashStyle(oCircle.LineType);
                // The radii shrink by half the pen width so that the stroke, which is centred on
                // the geometry, stays inside the box. For example, 100 x 60 with thickness 4 gives
                // radii 48 and 28, and the outer edge of the stroke reaches 50 and 30.
                EllipseGeometry oEllipseGeometry = new EllipseGeometry(oCenter, oCenter.X - (fThickness / 2), oCenter.Y - (fThickness / 2));

                PathFigure oPathFigure = new PathFigure();
                // The figure stays open so the pen never draws a closing edge; WPF still fills an
                // open figure as if it were closed.
                oPathFigure.IsClosed = false;
                Size oSize = new Size(oCenter.X - (fThickness / 2), oCenter.Y - (fThickness / 2));
                // Every arc runs clockwise with the same inset size. For the quadrants, the last
                // two segments are unstroked lines back to the centre, so the fill covers the
                // whole wedge while only the curved edge gets a line.
                switch (oCircle.Arc)
                {
                    case EnumArc.UpperRightQuadrant: //4:1/4(上右)
                        oPathFigure.StartPoint = new Point(oCenter.X, 0 + (fThickness / 2));
                        // The arc ends half a thickness above the centre line, and the first
                        // unstroked line continues from there to (width - t/2, centre Y).
                        oPathFigure.Segments.Add(new ArcSegment(new Point(oRect.Width - (fThickness / 2), oCenter.Y - (fThickness / 2)), oSize, 0, false, SweepDirection.Clockwise, true));
                        oPathFigure.Segments.Add(new LineSegment(new Point(oRect.Width - (fThickness / 2), oCenter.Y), false));
                        oPathFigure.Segments.Add(new LineSegment(new Point(oCenter.X, oCenter.Y), false));
                        break;
                    case EnumArc.LowerRightQuadrant: //5:1/4(下右)
                        oPathFigure.StartPoint = new Point(oRect.Width - (fThickness / 2), oCenter.Y);
                        oPathFigure.Segments.Add(new ArcSegment(new Point(oCenter.X + (fThickness / 2), oRect.Height - (fThickness / 2)), oSize, 0, false, SweepDirection.Clockwise, true));
                        oPathFigure.Segments.Add(new LineSegment(new Point(oCenter.X, oRect.Height - (fThickness / 2)), false));
                        oPathFigure.Segments.Add(new LineSegment(new Point(oCenter.X, oCenter.Y), false));
                        break;
                    case EnumArc.LowerLeftQuadrant: //6:1/4(下左)
                        oPathFigure.StartPoint = new Point(oCenter.X, oRect.Height - (fThickness / 2));
                        oPathFigure.Segments.Add(new ArcSegment(new Point(0 + (fThickness / 2), oCenter.Y + (fThickness / 2)), oSize, 0, false, SweepDirection.Clockwise, true));
                        oPathFigure.Segments.Add(new LineSegment(new Point(0 + (fThickness / 2), oCenter.Y), false));
                        oPathFigure.Segments.Add(new LineSegment(new Point(oCenter.X, oCenter.Y), false));
                        break;
                    case EnumArc.UpperLeftQuadrant: //7:1/4(上左)
                        oPathFigure.StartPoint = new Point(0 + (fThickness / 2), oCenter.Y);
                        oPathFigure.Segments.Add(new ArcSegment(new Point(oCenter.X - (fThickness / 2), 0 + (fThickness / 2)), oSize, 0, false, SweepDirection.Clockwise, true));
                        oPathFigure.Segments.Add(new LineSegment(new Point(oCenter.X, 0 + (fThickness / 2)), false));
                        oPathFigure.Segments.Add(new LineSegment(new Point(oCenter.X, oCenter.Y), false));
                        break;
                    // A semicircle is two quarter arcs through the midpoint of its curved side,
                    // with no line back. The fill closes along the diameter, but the diameter
                    // itself is not stroked.
                    case EnumArc.RightSemicircle: //半円：右
                        oPathFigure.StartPoint = new Point(oCenter.X, 0 + (fThickness / 2));
                        oPathFigure.Segments.Add(new ArcSegment(new Point(oRect.Width - (fThickness / 2), oCenter.Y), oSize, 0, false, SweepDirection.Clockwise, true));
                        oPathFigure.Segments.Add(new ArcSegment(new Point(oCenter.X, oRect.Height - (fThickness / 2)), oSize, 0, false, SweepDirection.Clockwise, true));
                        break;
                    case EnumArc.LowerSemicircle: //半円：下
                        oPathFigure.StartPoint = new Point(oRect.Width - (fThickness / 2), oCenter.Y);
                        oPathFigure.Segments.Add(new ArcSegment(new Point(oCenter.X, oRect.Height - (fThickness / 2)), oSize, 0, false, SweepDirection.Clockwise, true));
                        oPathFigure.Segments.Add(new ArcSegment(new Point(0 + (fThickness / 2), oCenter.Y), oSize, 0, false, SweepDirection.Clockwise, true));
                        break;
                    case EnumArc.LeftSemicircle: //半円：左
                        oPathFigure.StartPoint = new Point(oCenter.X, oRect.Height - (fThickness / 2));
                        oPathFigure.Segments.Add(new ArcSegment(new Point(0 + (fThickness / 2), oCenter.Y), oSize, 0, false, SweepDirection.Clockwise, true));
                        oPathFigure.Segments.Add(new ArcSegment(new Point(oCenter.X, 0 + (fThickness / 2)), oSize, 0, false, SweepDirection.Clockwise, true));
                        break;
                    case EnumArc.UpperSemicircle: //半円：上
                        oPathFigure.StartPoint = new Point(0 + (fThickness / 2), oCenter.Y);
                        oPathFigure.Segments.Add(new ArcSegment(new Point(oCenter.X, 0 + (fThickness / 2)), oSize, 0, false, SweepDirection.Clockwise, true));
                        oPathFigure.Segments.Add(new ArcSegment(new Point(oRect.Width - (fThickness / 2), oCenter.Y), oSize, 0, false, SweepDirection.Clockwise, true));
                        break;
                    // A full circle, or any unhandled arc value, leaves the figure null, which
                    // selects the plain ellipse below.
                    case EnumArc.FullCircle: //1:円,2:2/4(右), 3:3/4(下)
                    default:
                        oPathFigure = null;
                        break;
                }

                // Open discards whatever the group held before, so a reused group ends up holding
                // only this drawing.
                using (DrawingContext oDC = oGroup.Open())
                {
                    if (oDeviceType == EnumDeviceType.TelriviaPrinter)
                    {
                        // The Telrivia printer paints the whole box with the off color underneath
                        // the shape.
                        oDC.DrawRectangle(oOffSolidColorBrush, null, oRect);
                    }
                    else
                    {
                        // Neither a brush nor a pen is given, so nothing is painted for the box on
                        // other devices.
                        oDC.DrawRectangle(null, null, oRect);
                    }

                    // Each of the four branches below pushes opacity exactly once, which the
                    // single Pop afterwards balances.
                    if (oPathFigure == null)
                    {
                        if (bBackGround)
                        {
                            oDC.PushOpacity(fAlpha);
                            oDC.DrawGeometry(oBrush, null, oEllipseGeometry);
                        }
                        else
                        {
                            // The inner fill is drawn before the opacity push, so only the stroke
                            // is faded by the on color's alpha; in the filled branches the fill
                            // itself is faded.
                            oDC.DrawGeometry(oBrush, null, oEllipseGeometry);
                            oDC.PushOpacity(fAlpha);
                            oDC.DrawGeometry(null, oPen, oEllipseGeometry);
                        }
                    }
                    else
                    {
                        PathGeometry oPathGeometry = new PathGeometry();
                        oPathGeometry.Figures.Add(oPathFigure);

                        if (bBackGround)
                        {
                            oDC.PushOpacity(fAlpha);
                            oDC.DrawGeometry(oBrush, null, oPathGeometry);
                        }
                        else
                        {
                            oDC.DrawGeometry(oBrush, null, oPathGeometry);
                            oDC.PushOpacity(fAlpha);
                            oDC.DrawGeometry(null, oPen, oPathGeometry);
                        }
                    }
                    oDC.Pop();
                }

                // Collects the parts of the box outside the drawn arc; for UpperRightQuadrant
                // these are the left half plus the bottom half. Nonzero makes overlapping
                // rectangles act as their union, and the group stays empty for a full circle or an
                // unhandled value.
                GeometryGroup oGeometryGroup = new GeometryGroup(); //エリア除去部分だけ長方形 - 図形
                oGeometryGroup.FillRule = FillRule.Nonzero;
                switch (oCircle.Arc)
                {
                    case EnumArc.UpperRightQuadrant:
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(0, 0, oCenter.X, oRect.Height)));
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(0, oCenter.Y, oRect.Width, oCenter.Y)));
                        break;
                    case EnumArc.LowerRightQuadrant:
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(0, 0, oCenter.X, oRect.Height)));
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(0, 0, oRect.Width, oCenter.Y)));
                        break;
                    case EnumArc.LowerLeftQuadrant:
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(oCenter.X, 0, oCenter.X, oRect.Height)));
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(0, 0, oRect.Width, oCenter.Y)));
                        break;
                    case EnumArc.UpperLeftQuadrant:
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(oCenter.X, 0, oCenter.X, oRect.Height)));
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(0, oCenter.Y, oRect.Width, oCenter.Y)));
                        break;
                    case EnumArc.RightSemicircle:
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(0, 0, oCenter.X, oRect.Height)));
                        break;
                    case EnumArc.LowerSemicircle:
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(0, 0, oRect.Width, oCenter.Y)));
                        break;
                    case EnumArc.LeftSemicircle:
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(oCenter.X, 0, oCenter.X, oRect.Height)));
                        break;
                    case EnumArc.UpperSemicircle:
                        oGeometryGroup.Children.Add(new RectangleGeometry(new Rect(0, oCenter.Y, oRect.Width, oCenter.Y)));
                        break;
                }

                // Applies only when the on color is fully transparent. The widened outline of the
                // stroke, minus the rectangles outside the arc, is cut out of the full box, so the
                // clip covers everything except the visible stroke area.
                if (bIsBackTransparency)
                {
                    EllipseGeometry oCircleLineGeometry = new EllipseGeometry(oCenter, oCenter.X - (fThickness / 2), oCenter.Y - (fThickness / 2));
                    PathGeometry oPathGeometry = Geometry.Combine(oCircleLineGeometry.GetWidenedPathGeometry(oPen), oGeometryGroup, GeometryCombineMode.Exclude, null);
                    oClipGeometry = Geometry.Combine(new RectangleGeometry(oRect), oPathGeometry, GeometryCombineMode.Exclude, null);
                }

                // The brush wraps the same group that was just drawn into.
                return new DrawingBrush(oGroup);
            }
            catch
            { 
            }

            return null;
        }

        /// <summary>
        /// Replays each drawing stored by the instance Show; nothing of the shape is drawn while
        /// DrawGroup is null.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            if (DrawGroup != null)
            {
                foreach (var oDrawing in DrawGroup.Children)
                {
                    dc.DrawDrawing(oDrawing);
                }
            }
            base.OnRender(dc);
        }
    }
}
