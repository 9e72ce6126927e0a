/*
 * Builds the inverted overlay shown over one shape, the self shape, wherever shapes that precede
 * it in a list overlap it. Show walks the list, intersects each eligible shape's drawing rectangle
 * with the self rectangle, and records each hit as an IntersectObjectInfo in the self shape's
 * local pixel frame. Overlapping Reverse-type shapes become rectangles in the GeometryGroup handed
 * back to the caller. Other shapes are redrawn as children of this canvas, either as a ReverseGrid
 * or as the shape's black-and-white copy, positioned with GetObjectClipRect. The canvas is then
 * sized and rotated to sit over the self shape, and everything on it is drawn through the
 * inverting effect.
 */
namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using TELRIVIA.MLV5.Common.Design.Data;

    public class ReverseShapeContent : Canvas
    {
        /// <summary>
        /// The effect is set once on the canvas, so it applies to every child Show adds, on top of
        /// any effect a child carries itself.
        /// </summary>
        public ReverseShapeContent()
        {
            // 表示エフェクトを反転表示用にしておく
            Effect = new TELRIVIA.MLV5.Effects.InvertBlackWhiteEffect();
        }

        /// <summary>
        /// oReverseShapes is scanned in order and bBack hides the other shapes' overlays. oOnColor
        /// and oOffColor only decide the background, and nVectorX/nVectorY only shift the final
        /// placement. oReverseGroup always receives a new group, which stays empty when no
        /// Reverse-type shape other than self overlaps.
        /// </summary>
        public void Show(AreaShapeBase oMySelfShape, ArrayOfAreaShape oReverseShapes, bool bBack, Color oOnColor, Color oOffColor, int nVectorX, int nVectorY, out GeometryGroup oReverseGroup, bool bContainMyShape = false)
        {
            IntRect oClickRect = oMySelfShape.DotRect;
            oReverseGroup = new GeometryGroup();

            // Any other colour pair leaves Background untouched, so a value set by an earlier call
            // persists.
            if (oOnColor == Colors.Black && oOffColor == Colors.Transparent)
            {
                // 黒背景だったらBackのあたり判定を一致させるため、透明で下地を埋める
                Background = Brushes.Transparent;
            }
            var oIntersecIndexList = new List<IntersectObjectInfo>();
            // bFind records that the self shape has been reached in the list.
            bool bFind = false;
            foreach (AreaShapeBase oAreaShape in oReverseShapes)
            {

                // With bContainMyShape the self shape is tested and the loop stops on the next
                // item; without it the loop stops before the self shape. Either way shapes after
                // the self shape are never tested. For example, with the list [A, Self, B], false
                // tests A only and true tests A and Self.
                if (bContainMyShape)
                {
                    if (bFind == true) { break; }
                }

                if (oAreaShape == oMySelfShape)
                {
                    bFind = true;
                    if (bContainMyShape == false)
                    {
                        // クリック、あるいは作成中だった場合自分自身が後ろにいてもおかしくないので抜ける
                        break;
                    }
                }

                if (oAreaShape.ShapeType != EnumShapeType.RedArea)
                {
                    // 赤枠エリアは反転判定させない
                    if (oAreaShape.IsEnableObject)
                    {
                        if (bBack && oAreaShape != oMySelfShape)
                        {
                            // 裏だった場合自分以外の反転オーバーレイ消去
                            oAreaShape.ShowOverlay(false, false);
                        }

                        if (oAreaShape.ObjectViewModel.IsEditMode || (oAreaShape.ObjectData.CanPreview && oAreaShape.ObjectData.PrintMode != EnumPrintMode.NotPrint))
                        {
                            // プレビュー可能、もしくは印字非印字指定が印字以外かつ非印字指定が非印字以外ならあたり判定
                            IntRect oTestRect = oMySelfShape.DotRect;
                            IntRect oReverseShapeRect = oAreaShape.DotRect;
                            // The other shape's hit area starts at its DotRect location shifted by
                            // DrawingRect's X and Y and takes DrawingRect's width and height, so
                            // it follows the drawn extent. The self side uses its plain DotRect.
                            IntRect oIntersectTestRect = new IntRect(oReverseShapeRect.Location, oAreaShape.DotRect.Size);
                            oIntersectTestRect.X += oAreaShape.DrawingRect.X;
                            oIntersectTestRect.Y += oAreaShape.DrawingRect.Y;
                            oIntersectTestRect.Width = oAreaShape.DrawingRect.Width;
                            oIntersectTestRect.Height = oAreaShape.DrawingRect.Height;

                            IntRect oIntersect = IntRect.Intersect(oIntersectTestRect, oTestRect);

                            if (oIntersect.IsEmpty == false)
                            {
                                // 交差している
                                oAreaShape.NotifyIntersectFrontReverseObjects(oMySelfShape);

                                // A null brush is handled later by showing the shape's
                                // BlackWhiteShape instead of a ReverseGrid.
                                Brush oIntersectBrush = oAreaShape.GetAreaShapeBrush();

                                Rect oIntersectRect = Rect.Empty;
                                // Converts the overlap into pixel offsets inside the self shape's
                                // frame, measuring from a different clickRect edge per rotation;
                                // 90 and 270 swap width and height. Take clickRect Left 10, Top
                                // 20, Right 110, Bottom 70 and an overlap of Left 30, Top 40,
                                // Right 50, Bottom 50, Width 20, Height 10. Rotation0 gives dots
                                // (20, 20, 20, 10), Rotation90 gives (70-50, 30-10, 10, 20) and
                                // Rotation180 gives (110-50, 70-50, 20, 10), before pixel scaling.
                                // An unlisted rotation leaves Rect.Empty.
                                switch (oMySelfShape.Rotation)
                                {
                                    case EnumRotation.Rotation0:
                                        oIntersectRect = new Rect(
                                            oMySelfShape.GetPixelX(oIntersect.Left - oClickRect.Left),
                                            oMySelfShape.GetPixelY(oIntersect.Top - oClickRect.Top),
                                            oMySelfShape.GetPixelX(oIntersect.Width),
                                            oMySelfShape.GetPixelY(oIntersect.Height));
                                        break;
                                    case EnumRotation.Rotation90:
                                        oIntersectRect = new Rect(
                                            oMySelfShape.GetPixelX(oClickRect.Bottom - oIntersect.Bottom),
                                            oMySelfShape.GetPixelY(oIntersect.Left - oClickRect.Left),
                                            oMySelfShape.GetPixelX(oIntersect.Height),
                                            oMySelfShape.GetPixelY(oIntersect.Width));
                                        break;
                                    case EnumRotation.Rotation180:
                                        oIntersectRect = new Rect(
                                            oMySelfShape.GetPixelX(oClickRect.Right - oIntersect.Right),
                                            oMySelfShape.GetPixelY(oClickRect.Bottom - oIntersect.Bottom),
                                            oMySelfShape.GetPixelX(oIntersect.Width),
                                            oMySelfShape.GetPixelY(oIntersect.Height));
                                        break;
                                    case EnumRotation.Rotation270:
                                        oIntersectRect = new Rect(
                                            oMySelfShape.GetPixelX(oIntersect.Top - oClickRect.Top),
                                            oMySelfShape.GetPixelY(oClickRect.Right - oIntersect.Right),
                                            oMySelfShape.GetPixelX(oIntersect.Height),
                                            oMySelfShape.GetPixelY(oIntersect.Width));
                                        break;

                                }
                                // BaseRect is the other shape's DotRect without the DrawingRect
                                // adjustment, and ReverseRect is the self DotRect;
                                // GetObjectClipRect later compares the two.
                                oIntersecIndexList.Add(new IntersectObjectInfo()
                                {
                                    BaseRect = oAreaShape.DotRect,
                                    ReverseRect = oClickRect,
                                    IntersectRect = oIntersectRect,
                                    IntersectBrush = oIntersectBrush,
                                    AreaShape = oAreaShape
                                });
                            }
                        }
                    }
                }
            }

            // Children from an earlier call are dropped before rebuilding, which also lets the
            // same BlackWhiteShape be added again, since a WPF element can have only one parent.
            Children.Clear();
            if (oIntersecIndexList.Count > 0)
            {
                // 反転クリップはあるか : 反転される方が後ろ


                // Nonzeroで塗りにしておく
                oReverseGroup.FillRule = FillRule.Nonzero;
                // Under the Nonzero rule set above, overlapping rectangles added here fill as one
                // union instead of cancelling as they could under EvenOdd.
                foreach (IntersectObjectInfo oReverseInfo in oIntersecIndexList)
                {
                    // The self shape never goes into the geometry group even if it has Reverse
                    // type; with bContainMyShape it takes the ReverseGrid path instead.
                    if (oReverseInfo.AreaShape != oMySelfShape && oReverseInfo.AreaShape.ShapeType == EnumShapeType.Reverse)
                    {
                        // 後ろが反転要素:後ろが反転要素だったら反転のみクリップか鉛筆で塗られる
                        oReverseGroup.Children.Add(new RectangleGeometry(oReverseInfo.IntersectRect));
                    }
                    else
                    {
                        // 他要素
                        ReverseGrid oReverseGrid = new ReverseGrid();
                        oReverseGrid.AreaShape = oReverseInfo.AreaShape;
                        oReverseGrid.ReverseBrush = oReverseInfo.IntersectBrush;
                        // ObjectSize is the other shape's unrotated size in pixels; ReverseGrid
                        // draws into this rectangle inside the pushed transform.
                        oReverseGrid.ObjectSize = new Size(
                            oReverseInfo.AreaShape.GetPixelX(oReverseInfo.AreaShape.DotWidth),
                            oReverseInfo.AreaShape.GetPixelY(oReverseInfo.AreaShape.DotHeight));
                        // The translate is added before the rotate, so the drawing is shifted in
                        // its own unrotated frame first and then rotated about the origin. The
                        // shift is none for 0, minus the width for 90, minus width and height for
                        // 180, and minus the height for 270.
                        TransformGroup oTransformGroup = new TransformGroup();
                        TranslateTransform oPosTransform = new TranslateTransform();
                        RotateTransform oAreaShapeRotateTransform = new RotateTransform(Library.GetRotationAngle(oReverseInfo.AreaShape.Rotation));
                        oTransformGroup.Children.Add(oPosTransform);
                        oTransformGroup.Children.Add(oAreaShapeRotateTransform);
                        Rect oClipRect = Rect.Empty;
                        int nClippOffSetX = 0, nClippOffSetY = 0;
                        // Every case makes the same GetObjectClipRect call; only the pre-rotation
                        // shift differs.
                        switch (oReverseInfo.AreaShape.Rotation)
                        {
                            case EnumRotation.Rotation0:
                                oClipRect = GetObjectClipRect(oMySelfShape, oReverseInfo.BaseRect, oReverseInfo.ReverseRect, oReverseInfo.AreaShape.Rotation, out nClippOffSetX, out nClippOffSetY);
                                break;
                            case EnumRotation.Rotation90:
                                oPosTransform.X = -oReverseInfo.AreaShape.GetPixelX(oReverseInfo.AreaShape.DotWidth);
                                oPosTransform.Y = 0;
                                oClipRect = GetObjectClipRect(oMySelfShape, oReverseInfo.BaseRect, oReverseInfo.ReverseRect, oReverseInfo.AreaShape.Rotation, out nClippOffSetX, out nClippOffSetY);
                                break;
                            case EnumRotation.Rotation180:
                                oPosTransform.X = -oReverseInfo.AreaShape.GetPixelX(oReverseInfo.AreaShape.DotWidth);
                                oPosTransform.Y = -oReverseInfo.AreaShape.GetPixelY(oReverseInfo.AreaShape.DotHeight);
                                oClipRect = GetObjectClipRect(oMySelfShape, oReverseInfo.BaseRect, oReverseInfo.ReverseRect, oReverseInfo.AreaShape.Rotation, out nClippOffSetX, out nClippOffSetY);
                                break;
                            case EnumRotation.Rotation270:
                                oPosTransform.X = 0;
                                oPosTransform.Y = -oReverseInfo.AreaShape.GetPixelY(oReverseInfo.AreaShape.DotHeight);
                                oClipRect = GetObjectClipRect(oMySelfShape, oReverseInfo.BaseRect, oReverseInfo.ReverseRect, oReverseInfo.AreaShape.Rotation, out nClippOffSetX, out nClippOffSetY);
                                break;
                        }

                        // Without a brush, the BlackWhiteShape gets the transform, the clip rect
                        // and the offsets, and the ReverseGrid built above is not added. If
                        // BlackWhiteShape is also null, nothing is shown for this overlap.
                        if (oReverseInfo.IntersectBrush == null)
                        {
                            AreaShapeBase oBlackWhite = oReverseInfo.AreaShape.BlackWhiteShape;
                            if (oBlackWhite != null)
                            {
                                oBlackWhite.RenderTransform = oTransformGroup;
                                oBlackWhite.Clip = new RectangleGeometry(oClipRect);
                                // The offsets are dot values scaled with the other shape's
                                // GetPixelX/GetPixelY, while the clip rect was scaled with the
                                // self shape's.
                                SetTop(oBlackWhite, oReverseInfo.AreaShape.GetPixelY(nClippOffSetY));
                                SetLeft(oBlackWhite, oReverseInfo.AreaShape.GetPixelX(nClippOffSetX));
                                this.Children.Add(oBlackWhite);
                            }
                        }
                        else
                        {
                            // 反転するシェイプがブラシ情報を持っていたら反転グリッドを表示
                            oReverseGrid.ReverseTransForm = oTransformGroup;
                            // This per-grid effect stacks with the canvas-wide one; the self shape
                            // never receives it.
                            if (oReverseInfo.AreaShape != oMySelfShape && oReverseInfo.AreaShape.ObjectData.PrintColor == EnumPrintColor.Reverse)
                            {
                                // ターゲット反転要素だったら黒白反転エフェクトをかける(反転要素でもエフェクトをかける)
                                oReverseGrid.Effect = new TELRIVIA.MLV5.Effects.InvertBlackWhiteEffect();
                            }
                            SetTop(oReverseGrid, oReverseInfo.AreaShape.GetPixelY(nClippOffSetY));
                            SetLeft(oReverseGrid, oReverseInfo.AreaShape.GetPixelX(nClippOffSetX));
                            Children.Add(oReverseGrid);
                        }
                        oReverseGrid.InvalidateVisual();
                    }                   
                }

            }

            // 自身はTransformGroupで配置する。ただしWidthの長さだけCanvasの幅と高さは変更する必要がある
            Width = oMySelfShape.GetPixelX(oMySelfShape.DotRect.Width);
            Height = oMySelfShape.GetPixelX(oMySelfShape.DotRect.Height);

            // Self placement also translates first and rotates second. In WPF positive angles turn
            // clockwise, so -270 draws like +90, -90 like +270, and -180 like 180.
            TransformGroup oPositionTransFormGroup = new TransformGroup();
            TranslateTransform oPositionSetTransform = new TranslateTransform();
            RotateTransform oSelfRotatetransform = new RotateTransform();
            switch (oMySelfShape.Rotation)
            {
                case EnumRotation.Rotation0:
                    oPositionSetTransform.X = oMySelfShape.GetPixelX(nVectorX);
                    oPositionSetTransform.Y = oMySelfShape.GetPixelY(nVectorY);
                    oSelfRotatetransform.Angle = 0;
                    break;
                case EnumRotation.Rotation90:
                    // The sign of nVectorY decides where the vector goes: a negative value is
                    // folded into Y, otherwise Y is minus the pixel height and the vector moves X.
                    // With a pixel height of 40 and GetPixelY(nVectorY) = -10, this gives Y = -40
                    // + 10 = -30 and X = 0; with +10 it gives Y = -40 and X = -10.
                    if (nVectorY < 0)
                    {
                        // マイナス
                        oPositionSetTransform.Y = -oMySelfShape.GetPixelY(oMySelfShape.DotRect.Height) - oMySelfShape.GetPixelY(nVectorY);
                    }
                    else
                    {
                        // プラス
                        oPositionSetTransform.Y = -oMySelfShape.GetPixelY(oMySelfShape.DotRect.Height);
                        oPositionSetTransform.X = -oMySelfShape.GetPixelY(nVectorY);
                    }

                    oSelfRotatetransform.Angle = -270;
                    break;
                case EnumRotation.Rotation180:
                    oPositionSetTransform.X = -oMySelfShape.GetPixelX(nVectorX);
                    oPositionSetTransform.Y = -oMySelfShape.GetPixelY(nVectorY);
                    oSelfRotatetransform.Angle = -180;
                    break;
                case EnumRotation.Rotation270:
                    // Mirrors the Rotation90 case using nVectorX and the pixel width: a negative
                    // vector is folded into X, otherwise X is minus the width and the vector moves
                    // Y.
                    if (nVectorX < 0)
                    {
                        // マイナス
                        oPositionSetTransform.X = -oMySelfShape.GetPixelX(oMySelfShape.DotRect.Width) - oMySelfShape.GetPixelX(nVectorX);
                    }
                    else
                    {
                        // プラス
                        oPositionSetTransform.X = -oMySelfShape.GetPixelX(oMySelfShape.DotRect.Width);
                        oPositionSetTransform.Y = -oMySelfShape.GetPixelX(nVectorX);
                    }
                    oSelfRotatetransform.Angle = -90;
                    break;

            }
            oPositionTransFormGroup.Children.Add(oPositionSetTransform);
            oPositionTransFormGroup.Children.Add(oSelfRotatetransform);
            this.RenderTransform = oPositionTransFormGroup;
            this.InvalidateVisual();
        }


        /// <summary>
        /// 交差情報用
        /// </summary>
        private class IntersectObjectInfo
        {
            /// <summary>
            /// The other shape's DotRect as recorded by Show.
            /// </summary>
            public IntRect BaseRect { get; set; }

            /// <summary>
            /// The self shape's DotRect at the time of the hit.
            /// </summary>
            public IntRect ReverseRect { get; set; }

            /// <summary>
            /// Overlap in the self shape's local pixel frame; Show reads it only for Reverse-type
            /// shapes' geometry.
            /// </summary>
            public Rect IntersectRect { get; set; }

            public AreaShapeBase AreaShape { get; set; }

            /// <summary>
            /// Null selects the BlackWhiteShape path in Show.
            /// </summary>
            public Brush IntersectBrush { get; set; }
        }

        // V5.0.0.2 ターゲット反転要素切りだし
        Rect GetObjectClipRect(AreaShapeBase oMySelfShape, IntRect oBaseRect, IntRect oReverseRect, EnumRotation eRotation, out int nX, out int nY)
        {
            // Works in dots. nX/nY are the base rect's offset from the self rect and go back to
            // the caller for positioning. When the self rect lies at or before the base on an
            // axis, the clip starts at 0 and spans the self extent. Otherwise it starts at the
            // negative offset and spans the base extent plus that offset. The result is scaled
            // with the self shape's GetPixelX/GetPixelY.
            Rect oReturn = Rect.Empty;
            nX = 0;
            nY = 0;
            int nWidth = 0;
            int nHeight = 0;
            int nClipX = 0;
            int nClipY = 0;

            // A rotation outside the four cases leaves every dot value at 0.
            switch (eRotation)
            {
                case EnumRotation.Rotation0:
                case EnumRotation.Rotation180:
                    // 非右回転オブジェクト
                    if (oReverseRect.X <= oBaseRect.X)
                    {
                        // 反転オブジェクトがX方向に小さい
                        nX = oBaseRect.Left - oReverseRect.Left;
                        // For example, with base Left 50 and self Left 30, nX = 20 and the clip
                        // starts at 0, as wide as the self rect.
                        nClipX = 0;
                        nWidth = oReverseRect.Right - oReverseRect.Left;
                    }
                    else
                    {
                        nX = oBaseRect.Left - oReverseRect.Left;
                        nClipX = nX;
                        // For example, with base Left 30 and self Left 50, nX = -20 and the clip
                        // starts at -20, base.Width + 20 wide.
                        nWidth = oBaseRect.Width + Math.Abs(nX);
                    }

                    if(oReverseRect.Y <= oBaseRect.Y)
                    {
                        // 反転オブジェクトがY方向に小さい
                        nY = oBaseRect.Top - oReverseRect.Top;
                        nClipY = 0;
                        nHeight = oReverseRect.Bottom - oReverseRect.Top;
                    }
                    else
                    {
                        nY = oBaseRect.Top - oReverseRect.Top;
                        nClipY = nY;
                        nHeight = oBaseRect.Height + Math.Abs(nY);
                    }
                    break;
                case EnumRotation.Rotation90:
                case EnumRotation.Rotation270:
                    // 右回転オブジェクト
                    if (oReverseRect.X <= oBaseRect.X)
                    {
                        // 反転オブジェクトがX方向に小さい
                        nX = oBaseRect.Left - oReverseRect.Left;
                        nClipX = 0;
                        nWidth = oReverseRect.Right - oReverseRect.Left;
                    }
                    else
                    {
                        nX = oBaseRect.Left - oReverseRect.Left;
                        nClipX = nX;
                        // A base rotated by 90 or 270 uses its Height for the horizontal extent
                        // and, below, its Width for the vertical one.
                        nWidth = oBaseRect.Height + Math.Abs(nX);
                    }

                    if (oReverseRect.Y <= oBaseRect.Y)
                    {
                        // 反転オブジェクトがY方向に小さい
                        nY = oBaseRect.Top - oReverseRect.Top;
                        nClipY = 0;
                        nHeight = oReverseRect.Bottom - oReverseRect.Top;
                    }
                    else
                    {
                        nY = oBaseRect.Top - oReverseRect.Top;
                        nClipY = nY;
                        nHeight = oBaseRect.Width + Math.Abs(nY);
                    }
                    break;
                default: break;

            }
            oReturn = new Rect(oMySelfShape.GetPixelX(nClipX), oMySelfShape.GetPixelY(nClipY), oMySelfShape.GetPixelX(nWidth), oMySelfShape.GetPixelY(nHeight));

            return oReturn;
        }


        /// <summary>
        /// Show sets all four properties before adding an instance to the canvas; OnRender
        /// dereferences AreaShape without a null check.
        /// </summary>
        public class ReverseGrid : Grid
        {

            public AreaShapeBase AreaShape { get; set; }

            public Transform ReverseTransForm { get; set; }

            public Brush ReverseBrush { get; set; }

            public Size ObjectSize { get; set; }

            /// <summary>
            /// Everything drawn between PushTransform and Pop goes through ReverseTransForm, so
            /// ObjectSize is laid out in the shape's unrotated frame.
            /// </summary>
            protected override void OnRender(DrawingContext oDrawingContext)
            {
                // 共通トランスフォーム
 
                oDrawingContext.PushTransform(ReverseTransForm);

                    // A Text object that is not a TextShape draws nothing.
                    if (AreaShape.ObjectData.ObjectType == EnumObjectType.Text)
                    {
                        // 文字だったら透過モードかつ文字はドキュメントを描画
                        TextShape oTextShape = AreaShape as TextShape;
                        if (oTextShape != null)
                        {
                            DrawingGroup oBorderDrawing = null;
                            // The text is stretched into the ObjectSize rectangle through a
                            // DrawingBrush, whose default Stretch is Fill. The border drawing is
                            // drawn at its own coordinates on top.
                            DrawingGroup oTextDrawing = oTextShape.GetTextDrawingWithoutBorder(out oBorderDrawing);

                            Geometry oBorderTestGeometry = new RectangleGeometry(new Rect(ObjectSize));
                            oDrawingContext.DrawGeometry(new DrawingBrush(oTextDrawing), null, oBorderTestGeometry);


                            if (oBorderDrawing != null)
                            {
                                oDrawingContext.DrawDrawing(oBorderDrawing);
                            }
                        }
                    }
                    else
                    {
                        // DrawGroup takes priority over ReverseBrush; when both are null nothing
                        // is drawn.
                        if (AreaShape.DrawGroup != null)
                        {
                            // DrawGroupが用意されたらそれを使用
                            foreach (Drawing oDrawGroup in AreaShape.DrawGroup.Children)
                            {
                                oDrawingContext.DrawDrawing(oDrawGroup);
                            }
                        }
                        else if (ReverseBrush != null)
                        {
                            // オブジェクトを描画する代わりにBrushを背景と合体させたものを描画敷いて見せる。
                            Geometry oTestGeometry = new RectangleGeometry(new Rect(ObjectSize));

                            oDrawingContext.DrawGeometry(ReverseBrush, null, oTestGeometry);
                        }

                    }
                // Pop undoes the single push above and is reached on every path.
                oDrawingContext.Pop();


            }
        }
    }
}
