/*
 * Displays a graphic (bitmap) object as a WPF design shape and builds its print element. The
 * constructor and Data_PropertyChanged load the bitmap through the view model, report its size
 * back, and then call Show. Show picks on and off colours for the printer type, recolours the
 * bitmap into a two-entry indexed image, rebuilds the fill brush, applies stretch and alignment,
 * and then calls ShowOverlay. Instance state passes between these calls: the loaded bitmap, the
 * last applied colours, a force-recolour flag and the previous reverse flag. The static print path
 * creates a temporary shape, copies its bitmap through GDI for rotation, and wraps the result in a
 * sized Grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    public partial class GraphicShape : AreaShapeBase
    {
        /// <summary>
        /// Error text written by the view model's UpdateBitmap; UpdateBitmap resets it to empty
        /// before each load.
        /// </summary>
        private string m_sBitmapError;
        /// <summary>
        /// Set by UpdateBitmap and cleared at the end of Show; while set, Show rebuilds the
        /// recoloured image even if the colours have not changed.
        /// </summary>
        private bool m_bChangeColor;
        /// <summary>
        /// Last on colour applied by Show; CreateBrush, GetIntersectReverse and the reverse overlay
        /// all read it.
        /// </summary>
        private Color m_oOnColor;
        /// <summary>
        /// Last off colour applied by Show; Show compares it with the new colour to decide whether
        /// to recolour, and CreateBrush uses it as a palette entry.
        /// </summary>
        private Color m_oOffColor;
        /// <summary>
        /// Reverse flag from the previous Show call; Show combines it with the new flag before
        /// calling ShowOverlay.
        /// </summary>
        private bool m_bReverse;
        /// <summary>
        /// Shared by every instance, so only one constructor at a time runs InitializeComponent.
        /// </summary>
        private static object m_oLockObject;
        /// <summary>
        /// Overlay error messages; CheckValidOverlayColorPrinter adds and removes entries here.
        /// </summary>
        private UniqueList<string> m_oErrorList = new UniqueList<string>();
        /// <summary>
        /// Source bitmap from the view model, before recolouring; null when nothing loaded or the
        /// load threw.
        /// </summary>
        private BitmapSource m_oBitmap;
        /// <summary>
        /// Drawing brush built by CreateBrush and returned by GetAreaShapeBrush; null until a
        /// bitmap exists.
        /// </summary>
        private Brush m_oBrush;

        static GraphicShape()
        {
            m_oLockObject = new object();
        }

        /// <summary>
        /// Base call registers the shape as a Graphic with no effect, then the shape enables
        /// variable, graphic and image drops, horizontal moves and rotation.
        /// </summary>
        public GraphicShape(
            GraphicViewModelBase oGraphicViewModel,
            DesignViewModelBase oViewModel) : base(EnumShapeType.Graphic, oGraphicViewModel, oViewModel, AreaShapeBase.EnumEffectType.None)
        {
            lock (m_oLockObject)
            {
                InitializeComponent();
            }

            // Must be set before UpdateBitmap, because the ViewModel property reads it back from
            // DataContext.
            this.DataContext = oGraphicViewModel;
            this.m_bReverse = false;
            this.CanDropVariable = true;
            this.CanDropGraphic = true;
            this.CanDropImage = true;
            this.CanMoveX = true;
            this.CanRotate = true;

            // Order matters: UpdateBitmap fills m_oBitmap and sets the force-recolour flag,
            // UpdateBitmapSize needs that bitmap, and Show then applies it. Show returns early if
            // the shape is not placed yet.
            this.UpdateBitmap();
            this.UpdateBitmapSize();
            this.Show();
        }

        public GraphicViewModelBase ViewModel
        {
            // Null if DataContext holds anything other than a GraphicViewModelBase.
            get { return this.DataContext as GraphicViewModelBase; }
        }

        public override bool IsEnableObject
        {
            // True in edit mode or when the data allows preview; otherwise Show hides the shape
            // and GetAreaShapeBrush returns null.
            get { return ViewModel.IsEditMode || this.ViewModel.MyData.CanPreview; }
        }

        public BitmapSource Bitmap
        {
            // Unrecoloured source bitmap; the print path copies from it.
            get { return this.m_oBitmap; }
        }

        /// <summary>
        /// 印刷用UI属性取得
        /// </summary>
        /// <param name="oDesignViewModel"></param>
        /// <param name="bIsSheetRotated"></param>
        /// <param name="bIsMirrorRotated"></param>
        /// <param name="ObjectData"></param>
        /// <param name="bIsRevision"></param>
        /// <param name="oUI"></param>
        /// <param name="oRelativeShapePlace"></param>
        public static void GetPrintUIElement(
            DesignViewModelBase oDesignViewModel,
            bool bIsSheetRotated,
            bool bIsMirrorRotated,
            Data.Graphic ObjectData,
            bool bIsRevision,
            out UIElement oUI,
            out IntPoint oRelativeShapePlace)
        {
            // The temporary shape lives only inside this using block. It is placed at the origin
            // with the data's rectangle and rotation, and OnRefresh runs Show so the bitmap and
            // brush are ready before anything is read.
            using (var shape = new GraphicShape(new GraphicViewModelBase(ObjectData), oDesignViewModel))
            {
                shape.Place(new Point(), ObjectData.AreaShapeRect, ObjectData.Rotation);
                shape.OnRefresh();
                // Taken before the revision adjustment below, so the reported place uses the
                // unreduced size.
                oRelativeShapePlace = shape.GetPrintUIElementPlace(bIsSheetRotated, bIsMirrorRotated);

                double dRevision = 0;
                // When a revision is requested, the width and height each shrink by the value
                // GetRevisionValue returns for the view model's Dpm.
                if (bIsRevision)
                {
                    dRevision = GetRevisionValue(oDesignViewModel.Dpm);
                    shape.Height -= dRevision;
                    shape.Width -= dRevision;
                }

                // The container takes the rotated pixel rectangle of the shape, so for 90 and 270
                // degrees its width and height follow the rotated layout.
                var oCanvas = new Grid()
                {
                    Height = shape.PixelRectWithRotation.Height,
                    Width = shape.PixelRectWithRotation.Width
                };
                oCanvas.BeginInit();

                // 画像回転
                var oBitmapSource = default(BitmapSource);
                // With no bitmap, oBitmapSource stays null and the Image below gets no source.
                if (shape.Bitmap != null)
                using (var ms = new System.IO.MemoryStream())
                {
                    // ビットマップ作成
                    var format = shape.Bitmap.Format == PixelFormats.BlackWhite ? System.Drawing.Imaging.PixelFormat.Format1bppIndexed : System.Drawing.Imaging.PixelFormat.Format24bppRgb;
                    // The GDI bitmap matches the source pixel size. A BlackWhite source becomes 1
                    // bit per pixel indexed, and any other format becomes 24-bit RGB.
                    using (var bmp = new System.Drawing.Bitmap(shape.Bitmap.PixelWidth, shape.Bitmap.PixelHeight, format))
                    {
                        // 画像出力
                        var data = bmp.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, format);
                        // Int32Rect.Empty copies the whole image, and the buffer size is rows
                        // times the GDI stride, so each source row starts on a GDI row boundary.
                        shape.Bitmap.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
                        // Unlocked before the library conversion, which receives the sheet
                        // rotation, mirror and object rotation flags along with the bitmap.
                        bmp.UnlockBits(data);
                        // GDI->BitmapSource変換
                        oBitmapSource = Library.GetBitmapSourceFromGDI(bIsSheetRotated, bIsMirrorRotated, ObjectData.Rotation, bmp);
                    }
                };

                // 入力画像
                Image oImage = null;
                // Printer output with the aspect ratio kept uses Uniform, placed by the
                // rotation-aware alignment; every other case uses Fill, which stretches the image
                // to the whole area.
                if (ObjectData.PrintMethod == EnumPrintMethod.Printer && ObjectData.IsFinenessRatio)
                {
                    // Placeholders only; the out parameters of GetPrintGraphicAlignment always
                    // overwrite them.
                    var verticalAlignment = VerticalAlignment.Top;
                    var horizontalAlignment = HorizontalAlignment.Left;

                    GetPrintGraphicAlignment(bIsSheetRotated, bIsMirrorRotated, ObjectData, out verticalAlignment, out horizontalAlignment);

                    oImage = new Image()
                    {
                        Height = oCanvas.Height,
                        Width = oCanvas.Width,
                        Stretch = System.Windows.Media.Stretch.Uniform,
                        Source = oBitmapSource,
                        VerticalAlignment = verticalAlignment,
                        HorizontalAlignment = horizontalAlignment,
                    };
                }
                else
                {
                    oImage = new Image()
                    {
                        Height = oCanvas.Height,
                        Width = oCanvas.Width,
                        Stretch = System.Windows.Media.Stretch.Fill,
                        Source = oBitmapSource,
                    };
                }
                oCanvas.Children.Add(oImage);

                // Closes the BeginInit batch before the Grid is handed out as the print element.
                oCanvas.EndInit();
                oUI = oCanvas;
            }
        }

        /// <summary>
        /// Converts the area alignment into WPF alignment on the printed page. For 90 and 270
        /// degrees the horizontal setting drives the vertical alignment and the vertical setting
        /// drives the horizontal one, then one axis is reversed. For example, if the conversions
        /// give Top and Left, Rotation180 yields Bottom and Right. Unknown rotations fall back to
        /// Top and Left.
        /// </summary>
        public static void GetPrintGraphicAlignment(
            bool bIsSheetRotated,
            bool bIsMirrorRotated,
            Data.Graphic ObjectData,
            out VerticalAlignment verticalAlignment,
            out HorizontalAlignment horizontalAlignment)
        {
            switch (ObjectData.Rotation)
            {
                case EnumRotation.Rotation0:
                    verticalAlignment = TextShapeDrawing.ConvertToVerticalAlignment(ObjectData.AreaVerticalAlignment);
                    horizontalAlignment = TextShapeDrawing.ConvertToHorizontalAlignment(ObjectData.AreaHorizontalAlignment);
                    break;
                case EnumRotation.Rotation90:
                    verticalAlignment = TextShapeDrawing.ConvertToVerticalAlignment(ObjectData.AreaHorizontalAlignment);
                    horizontalAlignment = TextShapeDrawing.ConvertToHorizontalAlignment(ObjectData.AreaVerticalAlignment);
                    verticalAlignment = ReverseVerticalAlignment(verticalAlignment);
                    break;
                case EnumRotation.Rotation180:
                    verticalAlignment = TextShapeDrawing.ConvertToVerticalAlignment(ObjectData.AreaVerticalAlignment);
                    horizontalAlignment = TextShapeDrawing.ConvertToHorizontalAlignment(ObjectData.AreaHorizontalAlignment);
                    verticalAlignment = ReverseVerticalAlignment(verticalAlignment);
                    horizontalAlignment = ReverseHorizontalAlignment(horizontalAlignment);
                    break;
                case EnumRotation.Rotation270:
                    verticalAlignment = TextShapeDrawing.ConvertToVerticalAlignment(ObjectData.AreaHorizontalAlignment);
                    horizontalAlignment = TextShapeDrawing.ConvertToHorizontalAlignment(ObjectData.AreaVerticalAlignment);
                    horizontalAlignment = ReverseHorizontalAlignment(horizontalAlignment);
                    break;
                default:
                    verticalAlignment = VerticalAlignment.Top;
                    horizontalAlignment = HorizontalAlignment.Left;
                    break;
            }

            // Sheet rotation alone reverses both axes, mirror alone reverses only the horizontal
            // axis, both together reverse only the vertical axis, and neither changes nothing. For
            // example, Rotation0 with Top and Left and both flags set ends as Bottom and Left.
            if (bIsSheetRotated && !bIsMirrorRotated)
            {
                // シート回転True ミラー回転 False
                verticalAlignment = ReverseVerticalAlignment(verticalAlignment);
                horizontalAlignment = ReverseHorizontalAlignment(horizontalAlignment);
            }
            else if (!bIsSheetRotated && bIsMirrorRotated)
            {
                // シート回転False ミラー回転 True
                horizontalAlignment = ReverseHorizontalAlignment(horizontalAlignment);
            }
            else if (bIsSheetRotated && bIsMirrorRotated)
            {
                // シート回転True ミラー回転 True
                verticalAlignment = ReverseVerticalAlignment(verticalAlignment);
            }
        }

        /// <summary>
        /// Vertical位置反転処理
        /// </summary>
        /// <param name="verticalAlignment"></param>
        /// <returns></returns>
        public static VerticalAlignment ReverseVerticalAlignment(VerticalAlignment verticalAlignment)
        {
            // Swaps Top and Bottom, keeps Center and Stretch, and maps any other value to Top.
            switch (verticalAlignment)
            {
                case VerticalAlignment.Top:
                    return VerticalAlignment.Bottom;
                case VerticalAlignment.Center:
                case VerticalAlignment.Stretch:
                    return verticalAlignment;
                case VerticalAlignment.Bottom:
                    return VerticalAlignment.Top;
                default:
                    return VerticalAlignment.Top;
            }
        }

        /// <summary>
        /// Horizontal位置反転処理
        /// </summary>
        /// <param name="horizontalAlignment"></param>
        /// <returns></returns>
        public static HorizontalAlignment ReverseHorizontalAlignment(HorizontalAlignment horizontalAlignment)
        {
            // Swaps Left and Right, keeps Center and Stretch, and maps any other value to Left.
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    return HorizontalAlignment.Right;
                case HorizontalAlignment.Center:
                case HorizontalAlignment.Stretch:
                    return horizontalAlignment;
                case HorizontalAlignment.Right:
                    return HorizontalAlignment.Left;
                default:
                    return HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Reverse印刷用表示枠取得
        /// </summary>
        /// <param name="oBaseRect"></param>
        /// <param name="oIntersectRect"></param>
        /// <param name="oColor"></param>
        /// <returns></returns>
        public override bool GetIntersectReverse(IntRect oBaseRect, out IntRect oIntersectRect, out Color oColor)
        {
            // The colour is assigned on both paths, so callers get the on colour even when the
            // result is false.
            oColor = this.m_oOnColor;

            // Only the Reverse print colour takes part. The result is the overlap of the base
            // rectangle and DotRect, and the method returns true only when that overlap is not
            // empty.
            if (ViewModel.MyData.PrintColor != EnumPrintColor.Reverse)
            {
                oIntersectRect = IntRect.Empty;
                return false;
            }
            else
            {
                oIntersectRect = IntRect.Intersect(oBaseRect, this.DotRect);

                return (!oIntersectRect.IsEmpty);
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        protected override void OnPlaced(bool bCreatingNew)
        {
            // Redraws after placement, because Show does nothing until the shape is placed.
            this.Show();
        }

        public override void OnRefresh()
        {
            this.Show();
        }

        protected override void OnPrinterChanged()
        {
            // Redraws only when a view model and printer exist, since Show reads the device type
            // from the view model settings; the base handler runs in either case.
            if ((this.m_oViewModel != null) && (this.m_oViewModel.Printer != null))
            {
                this.Show();
            }

            base.OnPrinterChanged();
        }

        private void Show()
        {
            // Every exception in this method is caught and dropped, so a failure partway through
            // leaves the fields and visuals as they were at that point.
            try
            {
                // Returns without changes while the data is in an init batch or before placement;
                // the later refresh or placement call redraws.
                if (ViewModel.MyData.IsBeginingInit)
                {
                    return;
                }

                if (!this.IsPlaced)
                {
                    return;
                }

                // Visible by default. When the object is not enabled and no image source exists
                // yet, the method returns at this point and the shape stays visible. Otherwise the
                // shape is hidden but the method continues, so colours and overlays stay up to
                // date.
                this.Visibility = Visibility.Visible;

                if (!this.IsEnableObject)
                {
                    if (imgBaseContent.Source == null)
                    {
                        return;
                    }

                    this.Visibility = Visibility.Hidden;
                }

                // Always false here, so GetColor and GetObjectAttribute are called for a single
                // print target.
                var bMultiplePrintTarget = false;
                var bEditMode = ViewModel.IsEditMode;

                Color oOnColor;
                Color oOffColor;
                Color oReverseOnColor;
                Color oReverseOffColor;
                bool bReverse;

                // A colour printer gets its colours and reverse flag from GetColor. A monochrome
                // printer refreshes the object attributes, draws in black, and never reverses.
                if (this.m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter)
                {
                    // カラープリンター
                    this.GetColor(
                        bMultiplePrintTarget,
                        ViewModel.MyData.HasGlobalDataReference,
                        out oOnColor,
                        out oOffColor,
                        out oReverseOnColor,
                        out oReverseOffColor,
                        out bReverse);
                }
                else
                {
                    // モノクロプリンター
                    bReverse = false;

                    this.GetObjectAttribute(bMultiplePrintTarget, ViewModel.MyData.HasGlobalInfoReference);
                    oOnColor = Colors.Black;
                    oReverseOnColor = Colors.Black;
                    // With simple (threshold) conversion the monochrome off colour is transparent, and
                    // otherwise it is white. This feeds the change check below.
                    oOffColor = (ViewModel.MyData.ActualConvertMethod == EnumConvertMethod.Simple)
                        ? Colors.Transparent : Colors.White;
                    oReverseOffColor = Colors.Transparent;
                }

                // Simple (threshold) images are shown as they are, without recolouring.
                if (ViewModel.MyData.ActualConvertMethod == EnumConvertMethod.Simple)
                {
                    // Simple conversion only stores the colours and shows the source bitmap
                    // directly, so the force-recolour flag is not checked on this path.
                    this.m_oOnColor = oOnColor;
                    this.m_oOffColor = oOffColor;
                    this.imgBaseContent.Source = this.m_oBitmap;
                }
                else
                {
                    // Other conversion methods rebuild the indexed image only when a new bitmap
                    // was loaded or either colour changed; otherwise the current source is kept.
                    if (this.m_bChangeColor || !oOnColor.Equals(this.m_oOnColor) || !oOffColor.Equals(this.m_oOffColor))
                    {
                        this.m_oOnColor = oOnColor;
                        this.m_oOffColor = oOffColor;
                        BitmapSource oBitmapSource = null;

                        if (this.m_oBitmap != null)
                        {
                            try
                            {
                                // A collection is forced before and after the conversion, around
                                // the temporary indexed image.
                                LibSystemResource.ExecuteGcCollectForced();
                                var oColors = new List<Color>();
                                // Palette index 0 holds the off colour and index 1 the on colour,
                                // and the conversion maps each pixel to one of these two entries.
                                oColors.Add(oOffColor);
                                oColors.Add(oOnColor);

                                var oPalette = new BitmapPalette(oColors);
                                oBitmapSource = new FormatConvertedBitmap(this.m_oBitmap, PixelFormats.Indexed1, oPalette, 0);
                                // Frozen when possible, so the image is read-only and can be
                                // shared by the renderer.
                                if (oBitmapSource.CanFreeze)
                                {
                                    oBitmapSource.Freeze();
                                }

                                LibSystemResource.ExecuteGcCollectForced();
                            }
                            catch (Exception)
                            {
                                // A failed conversion leaves no image source, so the shape draws
                                // nothing rather than a stale image.
                                oBitmapSource = null;
                            }
                        }

                        this.imgBaseContent.Source = oBitmapSource;
                        this.CreateBrush();
                    }
                }

                // Called on every Show, so the brush always reflects the current colours, edit
                // mode and area size.
                this.CreateBrush();

                // Cleared only after recolouring, so a new bitmap forces exactly one rebuild.
                this.m_bChangeColor = false;

                // With printer output and the aspect ratio kept, the image is scaled uniformly and
                // placed by the area alignment; enum values not listed leave the previous
                // alignment. Otherwise Fill stretches the image and the alignment is left as it
                // is.
                if (ViewModel.MyData.PrintMethod == EnumPrintMethod.Printer && ViewModel.MyData.IsFinenessRatio)
                {
                    this.imgBaseContent.Stretch = Stretch.Uniform;

                    switch (ViewModel.MyData.AreaVerticalAlignment)
                    {
                        case EnumAreaVerticalAlignment.Top:
                            this.imgBaseContent.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                            break;
                        case EnumAreaVerticalAlignment.Middle:
                            this.imgBaseContent.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            break;
                        case EnumAreaVerticalAlignment.Bottom:
                            this.imgBaseContent.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                            break;
                    }

                    switch (ViewModel.MyData.AreaHorizontalAlignment)
                    {
                        case EnumAreaHorizontalAlignment.Left:
                            this.imgBaseContent.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                            break;
                        case EnumAreaHorizontalAlignment.Center:
                            this.imgBaseContent.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                            break;
                        case EnumAreaHorizontalAlignment.Right:
                            this.imgBaseContent.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                            break;
                    }
                }
                else
                {
                    this.imgBaseContent.Stretch = Stretch.Fill;
                }

                // In Reverse print colour the normal image is hidden and ShowOverlay draws the
                // reversed form. In any other mode the image is shown and any earlier reverse
                // shape is removed from ShapeContents.
                if (ViewModel.ObjectData.PrintColor == EnumPrintColor.Reverse)
                {
                    // 反転する場合は通常表示を隠す
                    this.imgBaseContent.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.imgBaseContent.Visibility = Visibility.Visible;

                    if (this.m_oReverseShape != null)
                    {
                        this.ShapeContents.Remove(this.m_oReverseShape);
                        this.m_oReverseShape = null;
                    }
                }

                if (this.m_oBitmap != null)
                {
                    // Back objects are refreshed when either this call or the previous one
                    // reported reverse, so the call that turns reverse off still refreshes them
                    // once.
                    this.ShowOverlay((bReverse || this.m_bReverse), true);
                }

                // Stored for the next Show call, which combines it with its own flag.
                this.m_bReverse = bReverse;
            }
            catch
            {
            }
        }

        public override void ShowOverlay(bool bBack, bool bFrontReverse)
        {
            // Clips and red overlays are cleared first, so the geometries computed below replace
            // earlier ones instead of adding to them.
            this.imgBaseContent.Clip = null;
            this.HideRedOverlay();
            this.HideRedErrorOverlay();

            Geometry oClip, oReverseClip, oRedClip, oRedErrorClip, oThisClip;
            // Produces the clips for the normal image, the reverse overlay, the red and red-error
            // overlays, and the whole shape.
            this.GetOverlayClip(out oClip, out oReverseClip, out oRedClip, out oRedErrorClip, out oThisClip);

            // In Reverse mode the enabled object draws the reverse overlay in the stored on and
            // off colours, and a disabled one hides any existing reverse shape. In other modes the
            // normal image gets its clip.
            if (ObjectData.PrintColor == EnumPrintColor.Reverse)
            {
                // 反転する場合は通常表示を隠す
                if (this.IsEnableObject)
                {
                    this.ShowReverseOverlay(bBack, bFrontReverse, this.m_oOnColor, this.m_oOffColor, oReverseClip);
                }
                else if (this.m_oReverseShape != null)
                {
                    this.m_oReverseShape.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                this.imgBaseContent.Clip = null;
                this.HideRedOverlay();
                this.HideRedErrorOverlay();
                this.imgBaseContent.Clip = oClip;
            }

            // The red overlays are drawn only when their clip geometry exists.
            if (oRedClip != null)
            {
                this.ShowRedOverlay(oRedClip);
            }

            if (oRedErrorClip != null)
            {
                this.ShowRedErrorOverlay(oRedErrorClip);
            }

            //カラープリンターのときのみの処理
            Boolean isColorPrinter;
            // The checks below run only for colour printers: in edit mode overlay validity is
            // checked, and outside edit mode the whole shape is clipped.
            isColorPrinter = (m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter);
            if (this.ObjectViewModel.IsEditMode)
            {
                if (isColorPrinter)
                {
                    this.CheckValidOverlayColorPrinter();
                }
            }
            if (!this.ObjectViewModel.IsEditMode)
            {
                if (isColorPrinter)
                    this.Clip = oThisClip;
            }

            // The flags come from the caller; Show passes the combined reverse flag and true.
            if (bBack)
            {
                this.ShowBackObjectsOverlay();
            }

            if (bFrontReverse)
            {
                this.ShowFrontReverseObjects();
            }
        }

        public override Brush GetAreaShapeBrush()
        {
            // Null when the object is disabled or no bitmap has been loaded yet.
            if (!IsEnableObject)
            {
                return null;
            }
            else
            {
                return this.m_oBrush;
            }
        }

        public override void CheckValidOverlayColorPrinter()
        {
            bool bNotifyDataChange = false;
            bool bTempIsValidColorMulti = false;
            String sTempMessage;

            // Asks the overlay check for validity and, when invalid, for the message to record.
            bTempIsValidColorMulti = IsValidOverlayColorPrinter(out sTempMessage);

            // An existing overlay error is removed only once the check passes again.
            if (m_oErrorList.Count > 0)
            {
                // エラーリスト内の該当アイテム削除
                if (m_oErrorList.Contains(AreaShapeBase.ERROR_COLOR_OVERLAY))
                {
                    if (bTempIsValidColorMulti)
                    {
                        m_oErrorList.Remove(AreaShapeBase.ERROR_COLOR_OVERLAY);
                        bNotifyDataChange = true;
                    }
                }
            }

            // When the check fails, its message is added to the error list.
            if (!bTempIsValidColorMulti)
            {
                m_oErrorList.AddItem(sTempMessage);
                bNotifyDataChange = true;
            }
        }

        /// <summary>
        /// ビットマップ取得
        /// </summary>
        /// <returns></returns>
        private bool UpdateBitmap()
        {
            // Clears the previous bitmap and error first and sets the force-recolour flag, so Show
            // rebuilds even if the new bitmap fails to load.
            this.m_sBitmapError = string.Empty;
            this.m_oBitmap = null;
            this.m_bChangeColor = true;
            LibSystemResource.ExecuteGcCollectForced();
            var bResult = false;
            try
            {
                // The view model writes straight into the fields. If it throws, the bitmap is
                // cleared and the result stays false.
                bResult = this.ViewModel.UpdateBitmap(out this.m_oBitmap, out this.m_sBitmapError);
            }
            catch
            {
                this.m_oBitmap = null;
            }

            return bResult;
        }

        /// <summary>
        /// ビットマップサイズ更新
        /// </summary>
        private void UpdateBitmapSize(bool bResize = false)
        {
            // Skipped when there is no bitmap or the data is still being created. Otherwise the
            // pixel size goes to the view model, with bResize true from the alignment and
            // aspect-ratio handlers.
            try
            {
                if (this.m_oBitmap == null)
                {
                    return;
                }

                if (ViewModel.MyData.IsCreating)
                {
                    return;
                }

                var oSize = new IntSize(this.m_oBitmap.PixelWidth, this.m_oBitmap.PixelHeight);
                ViewModel.UpdateGraphicSize(oSize, bResize);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 印刷方式更新
        /// </summary>
        private void UpdatePrintMethod()
        {
            // Skipped when there is no bitmap. Printer output uses the data's default size, and
            // other methods use its explicit width and height.
            try
            {
                if (this.m_oBitmap == null)
                {
                    return;
                }

                var oSize = default(IntSize);
                if (ViewModel.MyData.PrintMethod == EnumPrintMethod.Printer)
                {
                    var oDefaultSize = ViewModel.MyData.DefaultSize;
                    oSize = new IntSize(oDefaultSize.Width, ViewModel.MyData.DefaultSize.Height);
                }
                else
                {
                    oSize = new IntSize(ViewModel.MyData.SizeWidth, ViewModel.MyData.SizeHeight);
                }

                ViewModel.UpdatePrintMethod(oSize);
            }
            catch
            {
            }
        }

        private void CreateBrush()
        {
            // Cleared first, so without a bitmap GetAreaShapeBrush returns null instead of an old
            // brush.
            this.m_oBrush = null;

            if (this.m_oBitmap == null)
            {
                return;
            }

            var oOnColor = this.m_oOnColor;
            var oOffColor = this.m_oOffColor;

            // Outside edit mode, any off colour that is not transparent is drawn as black in the
            // brush.
            if (!this.ViewModel.IsEditMode && oOffColor != Colors.Transparent)
            {
                oOffColor = Colors.Black;
            }

            LibSystemResource.ExecuteGcCollectForced();
            var oColors = new List<Color>();
            // In this palette the on colour is index 0 and the off colour is index 1.
            oColors.Add(oOnColor);
            oColors.Add(oOffColor);

            var oPalette = new BitmapPalette(oColors);
            var oBitmapSource = new FormatConvertedBitmap(this.m_oBitmap, PixelFormats.Indexed1, oPalette, 0);
            if (oBitmapSource.CanFreeze)
            {
                oBitmapSource.Freeze();
            }

            var oGraphicSize = this.ViewModel.MyData.AreaShapeSize;

            int iWidth;
            int iHeight;
            if (ViewModel.MyData.PrintMethod == EnumPrintMethod.Printer && ViewModel.MyData.IsFinenessRatio)
            {
                // Fit mode scales by the smaller ratio and rounds half away from zero. For
                // example, a 200×100 area and a 400×100 bitmap give min(0.5, 1.0) = 0.5, so the
                // image becomes 200×50.
                var dValue = Math.Min((double)oGraphicSize.Width / oBitmapSource.PixelWidth, (double)oGraphicSize.Height / oBitmapSource.PixelHeight);
                iWidth = (int)Math.Round(oBitmapSource.PixelWidth * dValue, 0, MidpointRounding.AwayFromZero);
                iHeight = (int)Math.Round(oBitmapSource.PixelHeight * dValue, 0, MidpointRounding.AwayFromZero);
            }
            else
            {
                iWidth = oGraphicSize.Width;
                iHeight = oGraphicSize.Height;
            }

            // The image is offset by the absolute base positions from the data, and its size comes
            // from the step above.
            var oRect = new Rect(Math.Abs(this.ViewModel.MyData.GetGraphicDataBasePosX(false)), Math.Abs(this.ViewModel.MyData.GetGraphicDataBasePosY(false)), iWidth, iHeight);

            var oDrawingGroup = new DrawingGroup();
            using (var dc = oDrawingGroup.Open())
            {
                // 背景を描画
                dc.DrawRectangle(Brushes.Transparent, null, new Rect(0, 0, oGraphicSize.Width, oGraphicSize.Height));

                // 画像を描画
                dc.DrawImage(oBitmapSource, oRect);
            }

            this.m_oBrush = new DrawingBrush(oDrawingGroup);
            // Forces a collection after the intermediate indexed image has been used.
            LibSystemResource.ExecuteGcCollectForced();
        }

        /// <summary>
        /// プロパティ変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The base runs first. Listed properties that do not affect drawing return without
            // redrawing. Bitmap, aspect-ratio and alignment changes reload and resize, while
            // UpdateShape, CanPreview and PrintGraphicData reload without resizing. PrintMethod
            // only recomputes the size. Any property not returned from here, including unlisted
            // ones, ends with Show.
            base.Data_PropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                case "CanMouseOperation":
                case "DataString":
                case "GraphicType":
                case "FileName":
                case "GraphicData":
                case "EntryMethod":
                case "CallType":
                case "CallName":
                case "VariableReference":
                case "VariableNumber":
                case "SizeHeight":
                case "SizeWidth":
                case "RatioHeight":
                case "RatioWidth":
                case "DefaultSize":
                    return;
                case "BitmapUpdated":
                case "IsFinenessRatio":
                case "AreaVerticalAlignment":
                case "AreaHorizontalAlignment":
                    this.UpdateBitmap();
                    this.UpdateBitmapSize(true);
                    break;
                case "UpdateShape":
                case "CanPreview":
                    this.UpdateBitmap();
                    this.UpdateBitmapSize();
                    break;
                case "PrintMethod":
                    this.UpdatePrintMethod();
                    break;
                case "PrintGraphicData":
                    this.UpdateBitmap();
                    this.UpdateBitmapSize();
                    break;
            }
            this.Show();
        }
    }
}
