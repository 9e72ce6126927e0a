/*
 * Renders a line shape, with optional circle or triangle end markers, into a DrawingGroup that
 * OnRender replays. The instance Show builds the drawing from a LineShape, stores it with a clip
 * and invalidates the control. The static GetBrush does the work and also takes a print flag and
 * returns a brush. For free-angle lines, GetFreeStartPoint and GetFreeEndPoint place both ends
 * relative to a start at the origin and pull an end inward when a triangle sits there.
 * GetTriangleSize and GetEllipseSize scale the markers from the stroke thickness.
 */
using System;
using System.Windows.Media;
using TELRIVIA.MLV5.Common.Design.Data;
using System.Windows;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    public class LineShapeContent : ShapeContentBase
    {
        /// <summary>
        /// Marker sizes in pixels: a stroke thinner than 2 gets a fixed triangle size of 8 and an
        /// ellipse radius of 4, and thicker strokes scale instead, as GetTriangleSize and
        /// GetEllipseSize show.
        /// </summary>
        private class Const
        {
            internal const double TrianleStrokeThicknessLimit = 2.0;
            internal const double TrianleStrokeThicknessLimitValue = 8.0;
            internal const double EllipseStrokeThicknessLimit = 2.0;
            internal const double EllipseStrokeThicknessLimitValue = 4.0;
        }

        /// <summary>
        /// Rebuilds the drawing into a fresh group and stores that group and the clip, then
        /// invalidates so OnRender replays DrawGroup. If GetBrush throws, the clip comes back null.
        /// </summary>
        public void Show(LineShape oShape, Color oOnColor, Color oOffColor, bool bReverse)
        {
            Geometry oClipGeometry;
            DrawingGroup oGroup = new DrawingGroup();
            // The shape's GetPixel is the conversion from stored units to pixels used for every
            // size and position below.
            Show(oShape.ViewModel.MyData, oShape.PixelSize, oOnColor, oOffColor, bReverse, oShape.GetPixel, out oClipGeometry, oGroup);
            this.DrawGroup = oGroup;
            this.Clip = oClipGeometry;
            this.InvalidateVisual();
        }
        /// <summary>
        /// Drawing-only entry: it passes print = false to GetBrush and discards the returned brush,
        /// so the caller gets the result through oGroup and the clip.
        /// </summary>
        public static void Show(Line oLine, Size oPixelSize, Color oOnColor, Color oOffColor, bool bReverse, Func<int, double> fGetPixel, out Geometry oClipGeometry, DrawingGroup oGroup = null)
        {
            // This value is overwritten by GetBrush, which sets the clip to null before doing
            // anything else.
            oClipGeometry = new RectangleGeometry();
            GetBrush(oLine, oPixelSize, oOnColor, oOffColor, bReverse, fGetPixel, false, out oClipGeometry, oGroup);
        }
        /// <summary>
        /// Records the line into oGroup, creating a group if null, and returns a DrawingBrush over
        /// it. On screen with a fully transparent on-colour it instead returns the off brush with a
        /// clip that cuts the line out. Any exception is swallowed and yields null, and the clip
        /// then stays null.
        /// </summary>
        public static Brush GetBrush(Line oLine, Size oPixelSize, Color oOnColor, Color oOffColor, bool bReverse, Func<int, double> fGetPixel, bool bPrint, out Geometry oClipGeometry, DrawingGroup oGroup = null)
        {
            oClipGeometry = null;

            try
            {
                if (oGroup == null) oGroup = new DrawingGroup();
                // The on-colour alpha is split off as a group opacity and the brush is made
                // opaque, so the line and its markers are blended once as a layer where they
                // overlap instead of darkening each other.
                double nOpacity = oOnColor.A / 255.0;
                SolidColorBrush oOnBrush = new SolidColorBrush(new Color() { A = 0xFF, R = oOnColor.R, G = oOnColor.G, B = oOnColor.B });
                SolidColorBrush oOffBrush = new SolidColorBrush(oOffColor);
                // Rectangle at the origin covering the whole shape, used for the reversed
                // background and for the exclusion clip.
                Rect oPrintRect = new Rect(oPixelSize);
                double nThickness = fGetPixel(oLine.StrokeThickness);
                double nLength = fGetPixel(oLine.LineLength);

                Point oP1, oP2;
                EllipseGeometry oStartEllipse = null;
                EllipseGeometry oEndEllipse = null;
                PathGeometry oStartTriangle = new PathGeometry();
                PathGeometry oEndTriangle = new PathGeometry();
                Point oStartBase;
                Point oEndBase = new Point();

                switch (oLine.Direction)
                {
                    case EnumDirection.Horizontal:
                        {
                            // Horizontal and vertical lines sit half a stroke in from the edge.
                            // With thickness 4 the line runs at y = 2 and its stroke covers 0 to
                            // 4. No marker figures are built in these two modes.
                            oP1 = new Point(0, nThickness / 2);
                            oP2 = new Point(nLength, nThickness / 2);
                        }
                        break;
                    case EnumDirection.Vertical:
                        {
                            oP1 = new Point(nThickness / 2, 0);
                            oP2 = new Point(nThickness / 2, nLength);
                        }
                        break;
                    // Any other direction is drawn as a free line from the start coordinates to
                    // the end coordinates.
                    default:
                        {
                            // Each marker size is computed only when at least one end uses that
                            // marker, and both ends share the same size.
                            double nTriangleSize = 0;
                            if (oLine.StartPointType == EnumStartPointType.Triangle ||
                                oLine.EndPointType == EnumEndPointType.Triangle)
                            {
                                nTriangleSize = GetTriangleSize(nThickness);
                            }
                            // The start is at or near the origin and the end is offset from it.
                            // oEndBase receives the unshortened end, which is used later to place
                            // the end triangle.
                            oP1 = GetFreeStartPoint(oLine, fGetPixel, nTriangleSize, out oStartBase);
                            oP2 = GetFreeEndPoint(oLine, fGetPixel, nTriangleSize, out oEndBase);

                            double nEllipseSize = 0;
                            if (oLine.StartPointType == EnumStartPointType.Circle ||
                                oLine.EndPointType == EnumEndPointType.Circle)
                            {
                                nEllipseSize = GetEllipseSize(nThickness);
                            }

                            switch (oLine.StartPointType)
                            {
                                case EnumStartPointType.Circle:
                                    // nEllipseSize is passed as both radii. Thickness 4 therefore
                                    // gives radius 6, a 12-pixel circle centred on the endpoint.
                                    oStartEllipse = new EllipseGeometry(oP1, nEllipseSize, nEllipseSize);
                                    break;
                                case EnumStartPointType.Triangle:
                                    // Triangle with its tip at the origin and a base of width
                                    // nTriangleSize lying nTriangleSize along +X. Size 12 gives
                                    // (0,0), (12,-6) and (12,6). It is rotated into place when
                                    // drawn.
                                    var oPathFigure1 = new PathFigure();
                                    oPathFigure1.IsClosed = true;
                                    oPathFigure1.StartPoint = new Point(0, 0);
                                    oPathFigure1.Segments.Add(new LineSegment(new Point(nTriangleSize, nTriangleSize / 2 * -1), true));
                                    oPathFigure1.Segments.Add(new LineSegment(new Point(nTriangleSize, nTriangleSize / 2), true));
                                    oStartTriangle.Figures.Add(oPathFigure1);
                                    break;
                            }

                            switch (oLine.EndPointType)
                            {
                                case EnumEndPointType.Circle:
                                    oEndEllipse = new EllipseGeometry(oP2, nEllipseSize, nEllipseSize);
                                    break;
                                case EnumEndPointType.Triangle:
                                    var oPathFigure = new PathFigure();
                                    oPathFigure.IsClosed = true;
                                    oPathFigure.StartPoint = new Point(0, 0);
                                    oPathFigure.Segments.Add(new LineSegment(new Point(nTriangleSize, nTriangleSize / 2 * -1), true));
                                    oPathFigure.Segments.Add(new LineSegment(new Point(nTriangleSize, nTriangleSize / 2), true));
                                    oEndTriangle.Figures.Add(oPathFigure);
                                    break;
                            }
                        }
                        break;
                }

                // On screen with a fully transparent on-colour nothing is drawn. The off brush is
                // returned with a clip equal to the shape rectangle minus the widened, dashed
                // line, so the line shows as a gap in the off colour.
                if (bPrint == false && oOnColor.A == 0)
                {
                    LineGeometry oLine2 = new LineGeometry(oP1, oP2);
                    Pen oPen = new Pen(oOnBrush, nThickness);
                    oPen.DashStyle = Library.GetDashStyle(oLine.LineType);
                    PathGeometry oPathGeometry = oLine2.GetWidenedPathGeometry(oPen);
                    oClipGeometry = Geometry.Combine(new RectangleGeometry(oPrintRect), oPathGeometry, GeometryCombineMode.Exclude, null);
                    return oOffBrush;
                }

                // Everything drawn between Open and Dispose is recorded into oGroup. Disposing in
                // finally commits the recording even if a draw call throws.
                DrawingContext oContext = oGroup.Open();
                try
                {
                    // The reversed background is drawn before the opacity push, so it keeps the
                    // off colour at full strength.
                    if (bReverse)
                    {
                        oContext.DrawRectangle(oOffBrush, null, oPrintRect);
                    }
                    // Matched by the Pop after the end markers.
                    oContext.PushOpacity(nOpacity);
                    Pen oPen = new Pen(oOnBrush, nThickness);
                    oPen.DashStyle = Library.GetDashStyle(oLine.LineType);
                    oContext.DrawLine(oPen, oP1, oP2);

                    if (oStartEllipse != null)
                    {
                        oContext.DrawGeometry(oOnBrush, null, oStartEllipse);
                    }
                    // The start triangle is only rotated about the origin, which is where its tip
                    // meets the nominal line start.
                    if (oStartTriangle != null)
                    {
                        oContext.PushTransform(new RotateTransform(oLine.StartPointAngle));
                        oContext.DrawGeometry(oOnBrush, null, oStartTriangle);
                        oContext.Pop();
                    }

                    if (oEndEllipse != null)
                    {
                        oContext.DrawGeometry(oOnBrush, null, oEndEllipse);
                    }
                    if (oEndTriangle != null)
                    {
                        // Rotation comes before translation, so the triangle turns about its tip
                        // and is then moved to the true line end held in oEndBase.
                        var oGroupTransform = new TransformGroup();
                        var oRotateTransform = new RotateTransform(oLine.EndPointAngle);
                        var oMoveTransform = new TranslateTransform(oEndBase.X, oEndBase.Y);

                        oGroupTransform.Children.Add(oRotateTransform);
                        oGroupTransform.Children.Add(oMoveTransform);

                        oContext.PushTransform(oGroupTransform);
                        oContext.DrawGeometry(oOnBrush, null, oEndTriangle);
                        oContext.Pop();
                    }

                    oContext.Pop();
                }
                finally
                {
                    // Closing the context finishes the recording into oGroup before the brush
                    // wraps it.
                    if (oContext != null) ((IDisposable)oContext).Dispose();
                }
                return new DrawingBrush(oGroup);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>線の座標（終了地点）を取得</summary>
        /// <param name="oLine"></param>
        /// <returns></returns>
        public static IntPoint GetEndPoint(Line oLine)
        {
            // Takes the absolute offsets between start and end and signs them by
            // FreeLineDirection: NWSE (+,+), SWNE (+,-), NESW (-,+) and SENW (-,-). Any other
            // value returns the default-constructed IntPoint. Example: X=10, EndX=4, Y=0, EndY=6
            // with SWNE gives (6,-6).
            IntPoint oSize = new IntPoint();
            int nWidth = 0;
            int nHeight = 0;
            // Every rotation value takes the same branch, so rotation does not change the result.
            switch (oLine.Rotation)
            {
                case EnumRotation.Rotation0:
                case EnumRotation.Rotation180:
                default:
                    nWidth = Math.Abs(oLine.EndX - oLine.X);
                    nHeight = Math.Abs(oLine.EndY - oLine.Y);
                    break;
            }
            switch (oLine.FreeLineDirection)
            {
                case EnumFreeDirection.NWSE:
                    oSize = new IntPoint(nWidth, nHeight);
                    break;
                case EnumFreeDirection.SWNE:
                    oSize = new IntPoint(nWidth, -nHeight);
                    break;
                case EnumFreeDirection.NESW:
                    oSize = new IntPoint(-nWidth, nHeight);
                    break;
                case EnumFreeDirection.SENW:
                    oSize = new IntPoint(-nWidth, -nHeight);
                    break;
            }
            return oSize;
        }
        #region Private
        /// <summary>
        /// Returns (0,0) unless the start is a triangle. In that case the start moves (size - 1)
        /// along the line into the triangle, with X and Y signed by the line's horizontal and
        /// vertical direction. Example: size 12 at angle 0, left to right, gives (11, 0).
        /// oBasePoint is the origin in every case.
        /// </summary>
        private static Point GetFreeStartPoint(Line oLine, Func<int, double> fGetPixel, double nTriangleSize, out Point oBasePoint)
        {
            oBasePoint = new Point(0, 0);
            Point oTraianglePoint = oBasePoint;

            if (oLine.StartPointType == EnumStartPointType.Triangle)
            {
                // Using one less than the marker size stops the stroke 1 pixel short of the
                // triangle's base, inside the marker.
                nTriangleSize = nTriangleSize - 1;
                // The conversion below treats the angle as degrees.
                double nAngle = TELRIVIA.MLV5.Common.InputSetting.Library.GetAngle(oLine.X, oLine.Y, oLine.EndX, oLine.EndY);
                double nCos = Math.Abs(Math.Cos(nAngle / 180 * Math.PI)) % 90;
                double nSin = Math.Abs(Math.Sin(nAngle / 180 * Math.PI)) % 90;

                switch (oLine.LineHorizontalDirection)
                {
                    case EnumLineHorizontalDirection.LeftToRight:
                        oTraianglePoint.X = nCos * nTriangleSize;
                        break;
                    case EnumLineHorizontalDirection.RightToLeft:
                        oTraianglePoint.X = -(nCos * nTriangleSize);
                        break;
                    default:
                        oTraianglePoint.X = 0;
                        break;
                }

                switch (oLine.LineVerticalDirection)
                {
                    case EnumLineVerticalDirection.TopToBottom:
                        oTraianglePoint.Y = nSin * nTriangleSize;
                        break;
                    case EnumLineVerticalDirection.BottomToTop:
                        oTraianglePoint.Y = -(nSin * nTriangleSize);
                        break;
                    default:
                        oTraianglePoint.Y = 0;
                        break;
                }
            }

            return oTraianglePoint;
        }

        /// <summary>
        /// oBasePoint is the end in pixels relative to the start, signed by where the end lies. X
        /// 10 to EndX 4 with Y 0 to EndY 6 gives (-px(6), +px(6)). The returned point is that base,
        /// pulled back toward the start by (size - 1) when the end is a triangle.
        /// </summary>
        private static Point GetFreeEndPoint(Line oLine, Func<int, double> fGetPixel, double nTriangleSize, out Point oBasePoint)
        {
            int nWidth = Math.Abs(oLine.EndX - oLine.X);
            int nHeight = Math.Abs(oLine.EndY - oLine.Y);
            oBasePoint = new Point(fGetPixel(nWidth), fGetPixel(nHeight));

            if (oLine.X <= oLine.EndX)
            {
                if (oLine.Y <= oLine.EndY)
                {
                    oBasePoint = new Point(+fGetPixel(nWidth), +fGetPixel(nHeight));
                }
                else
                {
                    oBasePoint = new Point(+fGetPixel(nWidth), -fGetPixel(nHeight));
                }
            }
            else
            {
                if (oLine.Y <= oLine.EndY)
                {
                    oBasePoint = new Point(-fGetPixel(nWidth), +fGetPixel(nHeight));
                }
                else
                {
                    oBasePoint = new Point(-fGetPixel(nWidth), -fGetPixel(nHeight));
                }
            }

            Point oTraianglePoint = oBasePoint;

            if (oLine.EndPointType == EnumEndPointType.Triangle)
            {
                // Same 1-pixel shortening as the start point.
                nTriangleSize = nTriangleSize - 1;
                double nAngle = TELRIVIA.MLV5.Common.InputSetting.Library.GetAngle(oLine.X, oLine.Y, oLine.EndX, oLine.EndY);
                double nCos = Math.Abs(Math.Cos(nAngle / 180 * Math.PI)) % 90;
                double nSin = Math.Abs(Math.Sin(nAngle / 180 * Math.PI)) % 90;


                switch (oLine.LineHorizontalDirection)
                {
                    case EnumLineHorizontalDirection.LeftToRight:
                        oTraianglePoint.X = oBasePoint.X - nCos * nTriangleSize;
                        break;
                    case EnumLineHorizontalDirection.RightToLeft:
                        oTraianglePoint.X = oBasePoint.X + nCos * nTriangleSize;
                        break;
                    default:
                        oTraianglePoint.X = oBasePoint.X;
                        break;
                }

                switch (oLine.LineVerticalDirection)
                {
                    case EnumLineVerticalDirection.TopToBottom:
                        oTraianglePoint.Y = oBasePoint.Y - nSin * nTriangleSize;
                        break;
                    case EnumLineVerticalDirection.BottomToTop:
                        oTraianglePoint.Y = oBasePoint.Y + nSin * nTriangleSize;
                        break;
                    default:
                        oTraianglePoint.Y = oBasePoint.Y;
                        break;
                }
            }

            return oTraianglePoint;

        }

        /// <summary>
        /// Thickness 1.5 gives 8, and thickness 4 gives 12.
        /// </summary>
        private static double GetTriangleSize(double nThickness)
        {
            double nTriangleSize = 0;
            if (nThickness < Const.TrianleStrokeThicknessLimit)
            {
                nTriangleSize = Const.TrianleStrokeThicknessLimitValue;
            }
            else
            {
                nTriangleSize = nThickness * 3;
            }
            return nTriangleSize;
        }
        /// <summary>
        /// Returns a radius: thickness 1.5 gives 4, and thickness 4 gives 6.
        /// </summary>
        private static double GetEllipseSize(double nThickness)
        {
            double nEllipseSize = 0;
            if (nThickness < Const.EllipseStrokeThicknessLimit)
            {
                nEllipseSize = Const.EllipseStrokeThicknessLimitValue;
            }
            else
            {
                nEllipseSize = nThickness * 1.50;
            }
            return nEllipseSize;
        }

        /// <summary>
        /// Replays each drawing recorded by Show. Until Show has run, DrawGroup is null and only
        /// the base rendering happens.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (this.DrawGroup != null)
            {
                foreach (var oDrawing in this.DrawGroup.Children)
                {
                    drawingContext.DrawDrawing(oDrawing);
                }
            }

            base.OnRender(drawingContext);
        }
        #endregion
    }
}
