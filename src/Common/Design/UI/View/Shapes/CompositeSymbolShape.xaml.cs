/*
 * Renders a GS1 composite barcode, a linear symbol with a 2D component, as an image shape on the
 * design surface. Show builds a GS1CompositeSymbol from the two data parts and falls back to
 * zero-filled default data when validation throws. The Show(symbol, error) overload draws the
 * symbol into a GDI bitmap, recolours it, and hands it to baseSymbolImage as a BitmapSource. It
 * then writes the drawn size back to the area size and refreshes the overlays. OptimizeSymbolSize
 * runs before Show when the type or size changes, turning the area size into Magnification and
 * CompositeHeight. m_oDrawingSymbol serves as a busy flag so that nested calls from
 * Data_PropertyChanged return early.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Design.Data;
using LanbeVo.Designer.Drawing;
using Size = System.Drawing.Size;
using Point = System.Windows.Point;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;
using Rectangle = System.Drawing.Rectangle;
using Brush = System.Windows.Media.Brush;


 
namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes {

    /// <summary>
    /// CompositeSymbolShape.xaml の相互作用ロジック
    /// </summary>
    public partial class CompositeSymbolShape : AreaShapeBase, IDisposable {

        /// <summary>
        /// Busy flag and working symbol. It is non-null only while Show or OptimizeSymbolSize
        /// builds and draws a symbol, and both reset it to null in a finally block. Any call to
        /// either method made while it is set returns at once, which stops recursion when drawing
        /// writes AreaShapeWidth or AreaShapeHeight.
        /// </summary>
        private object m_oDrawingSymbol = null;
        /// <summary>
        /// GDI bitmap of the last drawn symbol, already recoloured. This shape owns it:
        /// Show(symbol, error) disposes the previous one before replacing it, and Dispose releases
        /// the current one. GetPrintUIElement reads it to build the print image.
        /// </summary>
        private Bitmap m_oSymbolBitmap = null;
        /// <summary>
        /// Records whether the previous draw used overlay colours. ShowOverlay therefore still
        /// refreshes the back objects on the first draw after the overlay is switched off.
        /// </summary>
        private bool m_bReverse = false;
        /// <summary>
        /// Shared by all instances so that only one InitializeComponent runs at a time.
        /// </summary>
        private static object m_oLockObject;
        
        /// <summary>
        /// Error messages from the last symbol build. CreateSymbolWithErrorCheck clears it at the
        /// start, and CheckValidOverlayColorPrinter adds or removes the colour overlay entry.
        /// </summary>
        private UniqueList<string> m_oErrorList = new UniqueList<string>();

        /// <summary>
        /// Releases the HBITMAP that Bitmap.GetHbitmap returns. That handle is a separate GDI
        /// object and has to be deleted after the BitmapSource has been copied from it.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);  
        

        static CompositeSymbolShape() {
            // Runs once per type, before any instance is built, so the lock object exists before
            // the first constructor locks on it.
            m_oLockObject = new object();
        }

        public CompositeSymbolShape(CompositeSymbolViewModelBase oCompositeSymbolViewModel, DesignViewModelBase oViewModel)
            : base(EnumShapeType.CompositeSymbol, oCompositeSymbolViewModel, oViewModel, EnumEffectType.None) {
            // Throws InvalidOperationException when the symbol library cannot create objects, so
            // no shape exists without a drawing backend.
            if (!Library.CanCreateSymbolObject()) {
                throw new InvalidOperationException();
            }
            lock (CompositeSymbolShape.m_oLockObject) {
                InitializeComponent();
            }
            // DataContext is what the ViewModel property casts back. The flags below allow
            // dropping variables, moving along X and rotating.
            DataContext = oCompositeSymbolViewModel;
            m_oDrawingSymbol = null;
            m_bReverse = false;
            CanDropVariable = true;
            CanMoveX = true;
            CanRotate = true;
        }

        /// <summary>
        /// Returns null if DataContext is later replaced with something other than
        /// CompositeSymbolViewModelBase. Nearly every method here dereferences it without a check.
        /// </summary>
        public CompositeSymbolViewModelBase ViewModel {
            get {
                return DataContext as CompositeSymbolViewModelBase;
            }
        }

        /// <summary>
        /// Enabled in edit mode, or in preview when the data can be previewed. When it is false,
        /// Show collapses the control and GetAreaShapeBrush returns null.
        /// </summary>
        public override bool IsEnableObject {
            get {
                return (ViewModel.IsEditMode || ViewModel.MyData.CanPreview);
            }
        }

        /// <summary>
        /// The setter is private: only Show(symbol, error) and Dispose replace the bitmap, and each
        /// disposes the old one first.
        /// </summary>
        public Bitmap SymbolBitmap {
            get {
                return m_oSymbolBitmap;
            }
            private set {
                m_oSymbolBitmap = value;
            }
        }

        /// <summary>
        /// Produces a printable element for a composite symbol. It builds a throwaway shape over a
        /// new view model, places it at the origin, lets OnRefresh render SymbolBitmap, and wraps
        /// the rotated or mirrored bitmap in a Grid with a stretched Image. The shape is disposed
        /// when the using block ends. oRelativeShapePlace gives the offset at which the caller
        /// should put the element.
        /// </summary>
        public static void GetPrintUIElement(DesignViewModelBase oDesignViewModel, Boolean bIsSheetRotated, bool bIsMirrorRotated, CompositeSymbol ObjectData, out UIElement oUI, out IntPoint oRelativeShapePlace) {
            using (CompositeSymbolShape oShape = new CompositeSymbolShape(new CompositeSymbolViewModelBase(ObjectData), oDesignViewModel)) {
                byte[] bData1 = ObjectData.PreviewDataByte1;
                // Only variable data that LibUI.IsRemoveLastByte marks for trimming gets the GTIN
                // adjustment below. Paste data and other variable data pass through unchanged.
                bool bRemoveLastByte = LibUI.IsRemoveLastByte(ObjectData);
                if ((bRemoveLastByte) && (ObjectData.DataType == EnumDataType.Variable)) {
                    // 2D は最終バイトを削除する
                    // 古い変数データの取込エラーになる可能性があるので、最終バイト削除前に、２次元取込データを確認して
                    // 最終バイト削除する必要があるかを判断する。
                    Encoding oEncoding;
                    try { 
                        // Uses the printer code page when a printer is known. It falls back to
                        // Encoding.Default when there is no printer or GetEncoding throws for the
                        // code page.
                        if (oDesignViewModel == null || oDesignViewModel.Printer == null) {
                            oEncoding = Encoding.Default;
                        } else {
                            oEncoding = Encoding.GetEncoding(oDesignViewModel.Printer.BasicInfo.Codepage);
                        }
                    }
                    catch {
                        oEncoding = Encoding.Default;
                    }
                    // Reads the first byte, which throws IndexOutOfRangeException if
                    // PreviewDataByte1 is an empty array.
                    byte c1st = bData1[0];
                    string sData1 = oEncoding.GetString(bData1);
                    if (!String.IsNullOrEmpty(sData1)) {
                        // A 16-character value starting with "01" is treated as an AI plus 14
                        // digits. Bytes 2 through 14 are kept, dropping the "01" and the last
                        // digit. For example "01" followed by "12345678901231" becomes
                        // "1234567890123". The copy works on byte offsets, so it lines up with the
                        // character check only when each character takes one byte.
                        if ((sData1.Length == 16) && (sData1.StartsWith("01"))) {
                            // sDat1 = (0x01)+17桁 の形式の場合は、最初の2バイトを削除したデータとする
                            byte[] newData1 = new byte[13];
                            Array.Copy(bData1, 2, newData1, 0, newData1.Length);
                            bData1 = newData1;
                        }
                    }
                }
                // Validates the trimmed first part against the untrimmed second part, using the
                // object name as the category for both.
                LibUI.ValidateSymbolData(bData1, ObjectData.PreviewDataByte2, ObjectData.Name, ObjectData.Name, ObjectData, ObjectData.PreviewDataEncoding);

                // Placing at the origin keeps the element position relative;
                // GetPrintUIElementPlace returns the real offset. OnRefresh must run before the
                // bitmap is read, because it is what fills SymbolBitmap.
                oShape.Place(new Point(), ObjectData.AreaShapeRect, ObjectData.Rotation);
                oShape.OnRefresh();
                oRelativeShapePlace = oShape.GetPrintUIElementPlace(bIsSheetRotated, bIsMirrorRotated);
                // The grid takes the bounding size of the rotated rectangle, so a shape at 90
                // degrees gets its width and height swapped.
                Grid oBaseGrid = new Grid() {Height = oShape.PixelRectWithRotation.Height, Width = oShape.PixelRectWithRotation.Width};
                oBaseGrid.BeginInit();
                // Rotation and mirroring are applied to the bitmap itself. The Image then only
                // stretches it to fill the grid.
                BitmapSource oBitmapsource = Library.GetBitmapSourceFromGDI(bIsSheetRotated, bIsMirrorRotated, ObjectData.Rotation, oShape.SymbolBitmap);
                Image oImage = new Image() { Height = oBaseGrid.Height, Width = oBaseGrid.Width, Stretch = Stretch.Fill, Source = oBitmapsource };
                oBaseGrid.Children.Add(oImage);
                oBaseGrid.EndInit();
                oUI = oBaseGrid;
            }
        }

        public override void ShowOverlay(bool bBack, bool bFrontReverse) {

            // Clears the previous clip and both red overlays first, so that nothing stale survives
            // when GetOverlayClip now returns null for them.
            this.baseSymbolImage.Clip = null;
            this.HideRedOverlay();
            this.HideRedErrorOverlay(); // Add-2013/0725

            Geometry oClip;
            Geometry oClipControl;
            Geometry oClipControlBounds;
            Geometry oClipRedOverlay;
            Geometry oClipErrorRedOverlay;

            // Produces the clip for the symbol image, the control clips and the two red overlay
            // clips. A null red clip means that overlay is not shown.
            this.GetOverlayClip(out oClip, out oClipControl, out oClipControlBounds, out oClipRedOverlay, out oClipErrorRedOverlay);

            this.baseSymbolImage.Clip = oClip;
            if (oClipRedOverlay != null) {
                ShowRedOverlay(oClipRedOverlay);
            }
            if (oClipErrorRedOverlay != null) {
                ShowRedErrorOverlay(oClipErrorRedOverlay);            
            }

            // Colour-printer handling differs by mode. Edit mode re-checks overlay validity so the
            // error list stays current. Preview clips the whole control to the overlay bounds
            // instead.
            bool bColor = (this.m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter);
            if (this.ObjectViewModel.IsEditMode) {
                if (bColor) {
                    CheckValidOverlayColorPrinter();
                }
            }
            else {
                if (bColor) {
                    this.Clip = oClipControlBounds;
                }
            }

            // bBack refreshes the objects behind this one, and bFrontReverse refreshes the front
            // objects drawn in reverse. Show(symbol, error) passes true for bFrontReverse on every
            // redraw.
            if (bBack) {
                this.ShowBackObjectsOverlay();
            }
            if (bFrontReverse) {
                this.ShowFrontReverseObjects();
            }
        }

        /// <summary>
        /// Returns a brush over the current symbol image, or null while the object is disabled. The
        /// brush carries a null source if nothing has been drawn yet.
        /// </summary>
        public override Brush GetAreaShapeBrush() {
            if (!IsEnableObject) {
                return null;
            }
            return new ImageBrush(this.baseSymbolImage.Source);
        }

        public override void CheckValidOverlayColorPrinter() {
            bool bChanged = false;
            bool bOverlay = false;
            string sOverlay;

            //----データなしでもエラーメッセージを出す2012/04/16

                bOverlay = IsValidOverlayColorPrinter(out sOverlay);
                if (m_oErrorList.Count > 0 && m_oErrorList.Contains(ERROR_COLOR_OVERLAY)) {
                    if (bOverlay) {
                        m_oErrorList.Remove(ERROR_COLOR_OVERLAY);
                        bChanged = true;
                    }
                }
                if (!bOverlay) {
                    this.m_oErrorList.AddItem(sOverlay);
                    bChanged = true;
                }

        }

        public override void Dispose() {
            // Releases the GDI bitmap before the base disposal. The property is nulled so a second
            // Dispose does not dispose it twice.
            if (this.SymbolBitmap != null) {
                this.SymbolBitmap.Dispose();
            }
            this.SymbolBitmap = null;
            base.Dispose();
        }

        /// <summary>Initializes the symbol data and size when the shape is placed.</summary>
        /// <param name="bCreatingNew">Flag that means this is after inserting new. (true:Creation of New Object, False:Not)</param>
        protected override void OnPlaced(bool bCreatingNew) {
            // Initial setup runs only for a newly inserted object. It happens between BeginInit
            // and EndInit, so Show and the drawing overload return early while
            // MyData.IsBeginingInit is set, and only sizes and magnification are computed.
            if (bCreatingNew) {
                ViewModel.MyData.BeginInit();
                try {
                    bool sizeSet = true;
                    // A missing width or height means the object was inserted without a size,
                    // which later decides how Magnification is seeded.
                    if (ViewModel.MyData.AreaShapeHeight <= 0 || ViewModel.MyData.AreaShapeWidth <= 0) {
                        sizeSet = false;
                    }
                    // New paste objects get placeholder content: zero-filled strings from
                    // GetDefaultValue, decoded with the printer code page. This gives the symbol
                    // something valid to encode.
                    if (ViewModel.MyData.DataType == EnumDataType.Paste) {
                        //Paste Input Data Set 

                        Encoding oEncoding;
                        try {
                            if (this.m_oViewModel == null || this.m_oViewModel.Printer == null) {
                                oEncoding = Encoding.Default;
                            } else {
                                oEncoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
                            }
                        }
                        catch {
                            oEncoding = Encoding.Default;
                        }
                        byte[][] bSymbolData = this.GetDefaultValue();
                        ViewModel.MyData.PasteData1 = oEncoding.GetString(bSymbolData[0]);
                        ViewModel.MyData.PasteData2 = oEncoding.GetString(bSymbolData[1]);
                    }
                        // Derives Magnification and CompositeHeight from the placeholder symbol.
                        // It does nothing if IsPlaced is still false at this point.
                        OptimizeSymbolSize(true, true);
                        //MagnificationをGS1Payloadの幅の倍率に合わせる
                        if (!sizeSet) {
                            if (this.m_oViewModel != null && this.m_oViewModel.Printer != null) {
                                // Without a size, Magnification is raised to at least a quarter
                                // millimetre in dots, rounded half away from zero. For example Dpm
                                // 8 gives 2 and Dpm 12 gives 3. With a size, it only has to be at
                                // least 1.
                                double dDpm = this.m_oViewModel.Dpm;
                                int iVal = (int)Math.Round((dDpm * 0.25), 0, MidpointRounding.AwayFromZero);
                                this.ViewModel.MyData.Magnification = Math.Max(this.ViewModel.MyData.Magnification, iVal);
                            }
                        } else {
                            this.ViewModel.MyData.Magnification = Math.Max(this.ViewModel.MyData.Magnification, 1);
                        }

                } finally {
                    // EndInit runs even if setup throws, so the data object never stays stuck in
                    // its init state.
                    ViewModel.MyData.EndInit();
                }
            }
            // This Show does the real first draw now that initialisation is over.
            Show();

            base.OnPlaced(bCreatingNew);
        }

        /// <summary>Redraws the symbol when the printer changes.</summary>
        protected override void OnPrinterChanged() {
            // Redraws only when a printer is present, because colours, code page and limits all
            // come from it.
            if (this.m_oViewModel != null && this.m_oViewModel.Printer != null) {
                Show();
            }

            base.OnPrinterChanged();
        }

        public override void OnRefresh() {
            // Refreshing is a full redraw. GetPrintUIElement depends on this to fill SymbolBitmap.
            Show();
        }

        /// <summary>
        /// Fits the symbol to the current area size and writes back the resulting Magnification
        /// (optimizeWidth) and CompositeHeight (optimizeHeight). It then draws the symbol. The
        /// method is skipped before placement, during another draw, or without a printer. The outer
        /// catch swallows every failure.
        /// </summary>
        private void OptimizeSymbolSize(bool optimizeWidth, bool optimizeHeight) {
            try {
                if (!IsPlaced) {
                    // 初期化中
                    return;
                } else {
                    if (this.m_oDrawingSymbol != null) {
                        return;
                    }
                    if (this.m_oViewModel == null || this.m_oViewModel.Printer == null) {
                        return;
                    }
                    byte[][] datas = this.GetSymbolData();
                    this.m_oDrawingSymbol = this.GetSymbol(datas[0], datas[1], 0);
                    try {

                        try {
                            // A failed validation is replaced by default data with a minimum
                            // segment of 4, so a size can still be derived from some symbol.
                            this.m_oDrawingSymbol = this.CreateSymbolWithErrorCheck();
                        } catch {
                            byte[][] defaultDatas = this.GetDefaultValue();
                            this.m_oDrawingSymbol = this.GetSymbol(defaultDatas[0], defaultDatas[1], 4);
                        }

                        int Width = this.ViewModel.MyData.AreaShapeWidth;
                        int Height = this.ViewModel.MyData.AreaShapeHeight;
                        Size size = new Size(Width, Height);

                        if (this.m_oDrawingSymbol is GS1CompositeSymbol) {
                            GS1CompositeSymbol gs1 = this.m_oDrawingSymbol as GS1CompositeSymbol;
                            SymbolCommand command = this.m_oViewModel.Printer.PrinterInfo.SymbolCommand;
                            // OptimizeSize works out BarWidth and BarHeight that fit the current
                            // area width and height.
                            gs1.OptimizeSize(size);
                            if (optimizeWidth && this.ViewModel.MyData.Magnification != gs1.BarWidth) {
                                // Magnification follows the fitted bar width, capped by the
                                // printer's BarcodeZoomMax. On colour printers the DataBar
                                // composite types are capped at 12 instead.
                                int max = command.BarcodeZoomMax;
                                //Color Printer時、GS1 DataBar系は１ドット幅の上限を12として扱う
                                if (this.m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter) {
                                    switch (this.ViewModel.MyData.CompositeType) {
                                        case EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite:
                                        case EnumSymbolTypes.Gs1DataBar_TruncatedComposite:
                                        case EnumSymbolTypes.Gs1DataBar_StackedComposite:
                                        case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite:
                                        case EnumSymbolTypes.Gs1DataBar_LimitedComposite:
                                        case EnumSymbolTypes.Gs1DataBar_ExpandedComposite:
                                        case EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite:
                                            max = 12;
                                            break;

                                        default:
                                            break;
                                    }
                                }
                                this.ViewModel.MyData.Magnification = Math.Min(gs1.BarWidth, max);
                            }
                            // GS1-128 composites keep their bar height in dots as it is. Every
                            // other type stores module height times Magnification, for example
                            // BarHeight 33 at Magnification 3 gives 99. The result is capped by
                            // CompositeHeightMax.
                            int barHeight = 1;
                            switch (gs1.SymbolType) {
                                case GS1CompositeSymbol.SymbolTypes.GS1128CCAB:
                                case GS1CompositeSymbol.SymbolTypes.GS1128CCC: {
                                        barHeight = gs1.BarHeight;
                                        break;
                                    }
                                default: {
                                        barHeight = gs1.BarHeight * this.ViewModel.MyData.Magnification;
                                        break;
                                    }
                            }
                            if (optimizeHeight && this.ViewModel.MyData.CompositeHeight != barHeight) {
                                this.ViewModel.MyData.CompositeHeight = Math.Min(barHeight, command.CompositeHeightMax);
                            }
                        }
                        // Draws with the data error state as it stands now. Drawing can resize the
                        // area, which feeds back through Data_PropertyChanged.
                        bool bIsError = this.ViewModel.IsDataError;
                        this.Show(this.m_oDrawingSymbol, bIsError);

                    } finally {
                        // Clearing the busy flag in finally keeps later Show calls from being
                        // blocked after an exception.
                        this.m_oDrawingSymbol = null;
                    }
                }
            } catch {
            }
        }

        /// <summary>
        /// Builds and draws the symbol from current data. It returns early during init, before
        /// placement, or while another draw holds m_oDrawingSymbol. Validation failures fall back
        /// to default data with a minimum segment of 4, and all exceptions are swallowed.
        /// </summary>
        private void Show() {
            try {
                if (this.ViewModel.MyData.IsBeginingInit) {
                    return;
                }
                if (!IsPlaced) {
                    // confignisを読み終わってないときは処理しない
                    return;
                }
                if (this.m_oDrawingSymbol != null) {
                    return;
                } else {
                    // A disabled object with no image yet stays visible and is not drawn. A
                    // disabled object that already has an image is collapsed but still redrawn, so
                    // its image stays current.
                    this.Visibility = System.Windows.Visibility.Visible;
                    if (!this.IsEnableObject) {
                        if (this.baseSymbolImage.Source == null) {
                            return;
                        }
                        this.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    try {

                        bool bIsOverlayChanged;

                        try {
                            this.m_oDrawingSymbol = this.CreateSymbolWithErrorCheck();
                            bIsOverlayChanged = false;
                        } catch {
                            byte[][] defaultDatas = this.GetDefaultValue();
                            this.m_oDrawingSymbol = this.GetSymbol(defaultDatas[0], defaultDatas[1], 4);
                            // Marks that the default data was drawn, so the size-change re-check
                            // below is skipped.
                            bIsOverlayChanged = true;
                        }

                        // The area size is captured before drawing, because Show(symbol, error)
                        // may overwrite it with the drawn size.
                        IntSize oTmpSize = this.ViewModel.MyData.AreaShapeSize;

                        if (!this.ViewModel.IsEditMode) {
                            //Preview表示時はツールチップにデータを表示

                            this.ViewModel.ToolTip = string.Format("1D:{0}\r\n2D:{1}", this.ViewModel.MyData.PreviewDataText1, this.ViewModel.MyData.PreviewDataText2);
                        }

                        bool bIsError = this.ViewModel.IsDataError;
                        this.Show(this.m_oDrawingSymbol, bIsError);

                        if (!bIsOverlayChanged) {
                            IntSize TmpSize = this.ViewModel.MyData.AreaShapeSize;
                            // If drawing changed the area size, the symbol is validated again,
                            // since the size-dependent checks in ErrorCheckVariable may now give a
                            // different result. It is redrawn only when the error state actually
                            // flipped.
                            if ((oTmpSize.Width != TmpSize.Width) || (oTmpSize.Height != TmpSize.Height)) {
                                this.m_oDrawingSymbol = this.CreateSymbolWithErrorCheck();

                                bool Rebuild_bIsError = this.ViewModel.IsDataError;

                                if (bIsError != Rebuild_bIsError) {
                                    this.Show(this.m_oDrawingSymbol, Rebuild_bIsError);
                                }

                            }
                        }

                    } finally {
                        this.m_oDrawingSymbol = null;
                    }
                }
            } catch {
            }
        }

        /// <summary>
        /// Draws the symbol into SymbolBitmap and baseSymbolImage and syncs the area size to the
        /// drawn size. It returns early during init. A non-GS1 or empty-size symbol leaves no
        /// bitmap and a null image source.
        /// </summary>
        private void Show(object symbol, bool error) {

            if (this.ViewModel.MyData.IsBeginingInit) {
                return;
            }
            Color cliteral1, cliteral2, cliteral3, cliteral4;
            bool bUsedOverlay;
            // Colour printers get their colours and overlay use from GetColor. Otherwise the
            // symbol is black on white and only the object attributes are updated.
            if (this.m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter) {
                this.GetColor(error, this.ViewModel.MyData.HasGlobalDataReference, out cliteral1, out cliteral2, out cliteral3, out cliteral4, out bUsedOverlay);
            } else {
                bUsedOverlay = false;
                //白黒用
                this.GetObjectAttribute(error, this.ViewModel.MyData.HasGlobalInfoReference);
                cliteral1 = Colors.Black;
                cliteral3 = Colors.Black;
                cliteral2 = Colors.White;
                cliteral4 = Colors.White;
            }
            System.Drawing.Color char_color, back_color, edge_color, fore_color;
            // Converts the WPF colours to GDI colours for the remap. Only char_color and
            // back_color are used in the remap below.
            char_color = System.Drawing.Color.FromArgb(cliteral1.A, cliteral1.R, cliteral1.G, cliteral1.B);
            back_color = System.Drawing.Color.FromArgb(cliteral2.A, cliteral2.R, cliteral2.G, cliteral2.B);
            edge_color = System.Drawing.Color.FromArgb(cliteral3.A, cliteral3.R, cliteral3.G, cliteral3.B);
            fore_color = System.Drawing.Color.FromArgb(cliteral4.A, cliteral4.R, cliteral4.G, cliteral4.B);

            Bitmap bitmap;
            if (symbol is GS1CompositeSymbol) {
                GS1CompositeSymbol gs1 = symbol as GS1CompositeSymbol;
                int zoom = this.ViewModel.MyData.Magnification;
                // Reverses the height stored by OptimizeSymbolSize, except for GS1-128 types,
                // which use CompositeHeight directly. Integer division is floored at 1:
                // CompositeHeight 100 at Magnification 3 gives 33, and 2 at Magnification 3 gives
                // 1.
                int barHeight = 1;
                switch (gs1.SymbolType) {
                    case GS1CompositeSymbol.SymbolTypes.GS1128CCAB:
                    case GS1CompositeSymbol.SymbolTypes.GS1128CCC: {
                            barHeight = Math.Max(this.ViewModel.MyData.CompositeHeight, 1);
                            break;
                        }
                    default: {
                            barHeight = Math.Max(this.ViewModel.MyData.CompositeHeight / this.ViewModel.MyData.Magnification, 1);
                            break;
                        }
                }
                Size size = gs1.GetDrawingSize(zoom, barHeight);
                if (size.IsEmpty) {
                    bitmap = null;
                } else {
                    // The area is resized to the drawn size. These writes can raise AreaShapeWidth
                    // or AreaShapeHeight changes, which the busy flag keeps from recursing into
                    // Show.
                    if (size.Width > 0 && this.ViewModel.MyData.AreaShapeWidth != size.Width) {
                        this.ViewModel.MyData.AreaShapeWidth = size.Width;
                    }
                    if (size.Height > 0 && this.ViewModel.MyData.AreaShapeHeight != size.Height) {
                        this.ViewModel.MyData.AreaShapeHeight = size.Height;
                    }
                    
                    bitmap = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                    using (Graphics graphics = Graphics.FromImage(bitmap)) {
                        using (System.Drawing.Brush brush = new SolidBrush(System.Drawing.Color.White)) {
                            // The symbol is first drawn black on white. The remap below depends on
                            // exactly these two colours.
                            graphics.FillRectangle(brush, 0, 0, bitmap.Width, bitmap.Height);
                        }
                        gs1.Draw(zoom, barHeight, graphics, System.Drawing.Color.Black);
                    }
                }
            } else {
                bitmap = null;
            }

            // The old bitmap is freed before any replacement, so a null bitmap also clears the
            // stored one.
            if (this.SymbolBitmap != null) {
                this.SymbolBitmap.Dispose();
            }
            this.SymbolBitmap = null;
            BitmapSource oSymbolSource;
            if (bitmap == null) {
                oSymbolSource = null;
            } else {
                this.SymbolBitmap = new System.Drawing.Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (Graphics g2 = Graphics.FromImage(this.SymbolBitmap)) {
                    ImageAttributes attributes = new ImageAttributes();

                    // ColorMap の配列を作る
                    System.Drawing.Imaging.ColorMap map1 = new System.Drawing.Imaging.ColorMap();
                    // Swaps white for the background colour and black for the character colour in
                    // one DrawImage pass. Pixels of any other colour are copied unchanged.
                    map1.OldColor = System.Drawing.Color.White;
                    map1.NewColor = back_color;
                    System.Drawing.Imaging.ColorMap map2 = new System.Drawing.Imaging.ColorMap();
                    map2.OldColor = System.Drawing.Color.Black;
                    map2.NewColor = char_color;
                    System.Drawing.Imaging.ColorMap[] mymap = new System.Drawing.Imaging.ColorMap[] { map1, map2 };

                    //ColorMap 配列から RemapTable を 作る
                    attributes.SetRemapTable(mymap, System.Drawing.Imaging.ColorAdjustType.Bitmap);

                    Rectangle destRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                    g2.DrawImage(bitmap, destRect, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
                }
                bitmap.Dispose();

                IntPtr hBitmap = IntPtr.Zero;
                try {
                    // GetHbitmap creates a GDI handle, and CreateBitmapSourceFromHBitmap copies
                    // from it. The handle is deleted in finally even if the conversion throws.
                    hBitmap = this.SymbolBitmap.GetHbitmap();
                    oSymbolSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                } finally {
                    DeleteObject(hBitmap);
                }
            }
            this.baseSymbolImage.Source = oSymbolSource;

            // Back objects are refreshed when overlay colours are used now or were used on the
            // last draw. Switching the overlay off therefore also repaints what was behind it
            // once.
            this.ShowOverlay(bUsedOverlay || this.m_bReverse, true);
            this.m_bReverse = bUsedOverlay;
        }

        /// <summary>
        /// Builds the symbol for the current data and collects validation errors in m_oErrorList.
        /// It rethrows only when no symbol could be built or its drawing size is empty. Otherwise
        /// the message is recorded and the symbol is still returned, so a drawable but invalid
        /// symbol is shown rather than replaced.
        /// </summary>
        private object CreateSymbolWithErrorCheck() {
            Encoding oEncoding;
            object drawingSymbol = null;
            Size SymbolSize = Size.Empty;
            m_oErrorList.Clear();
            try {
                if (this.m_oViewModel == null || this.m_oViewModel.Printer == null) {
                    oEncoding = Encoding.Default;
                } else {
                    oEncoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
                }
            } catch {
                oEncoding = Encoding.Default;
            }
            try {
                byte[][] datas = this.GetSymbolData();
                switch (this.ViewModel.MyData.DataType) {
                    case EnumDataType.Variable: {
                        bool bRemoveLastByte = LibUI.IsRemoveLastByte(this.ViewModel.MyData);
                        // Applies the same GTIN trim to the first part as GetPrintUIElement. Edit
                        // mode takes the prefix bytes from IsAIGTINData and copies 13 bytes from
                        // offset 2.
                        if (bRemoveLastByte) {
                            // 2D は最終バイトを削除する
                            if (this.ViewModel.IsEditMode) {
                                byte[] prefixDatas;
                                string[] values;
                                bool isGtin = this.ViewModel.IsAIGTINData(out prefixDatas, out values);
                                if (isGtin) {
                                    byte[] newData1 = new byte[13];
                                    Array.Copy(prefixDatas, 2, newData1, 0, newData1.Length);
                                    datas[0] = newData1;
                                }
                            } else{
                                if (datas[0] != null) {
                                    // sDat1 = (0x01)+17桁 の形式の場合は、最初の2バイトを削除したデータとする
                                    string sData1 = oEncoding.GetString(datas[0]);
                                    if (!String.IsNullOrEmpty(sData1)) {
                                        // Substring(0, 15) drops the last digit and Substring(2,
                                        // 13) drops the "01". For example "0112345678901231"
                                        // becomes "1234567890123".
                                        if ((sData1.Length == 16) && (sData1.StartsWith("01"))) {
                                            sData1 = sData1.Substring(0, 15);
                                            sData1 = sData1.Substring(2, 13);
                                            datas[0] = oEncoding.GetBytes(sData1);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
                // A minimum segment of 0 leaves MyData.Segment unchanged. A null result from
                // GetSymbol keeps SymbolSize empty, which makes the catch below rethrow.
                drawingSymbol = this.GetSymbol(datas[0], datas[1], 0);
                if (drawingSymbol is GS1CompositeSymbol) {
                    GS1CompositeSymbol gs1 = drawingSymbol as GS1CompositeSymbol;
                    int zoom = this.ViewModel.MyData.Magnification;
                    int barHeight = 1;
                    switch (gs1.SymbolType) {
                        case GS1CompositeSymbol.SymbolTypes.GS1128CCAB:
                        case GS1CompositeSymbol.SymbolTypes.GS1128CCC: {
                                barHeight = Math.Max(this.ViewModel.MyData.CompositeHeight, 1);
                                break;
                            }
                        default: {
                                barHeight = Math.Max(this.ViewModel.MyData.CompositeHeight / this.ViewModel.MyData.Magnification, 1);
                                break;
                            }
                    }
                    SymbolSize = gs1.GetDrawingSize(zoom, barHeight);
                } else {
                    SymbolSize = Size.Empty;
                }

                // Validation rereads the untrimmed symbol data and applies its own trim,
                // independent of the data used to build the symbol.
                switch (this.ViewModel.MyData.DataType) {
                    case EnumDataType.Paste: {
                        string category1 = "Paste Data1";
                        string category2 = "Paste Data2";
                        byte[][] DebugDatas = this.GetSymbolData();
                        LibUI.ValidateSymbolData(DebugDatas[0], DebugDatas[1], category1, category2, this.ViewModel.MyData, oEncoding);

                        if (SymbolSize.IsEmpty) {
                            throw new InvalidOperationException("Invalid Paste Data");
                        }
                        // Paste data is rejected either when no drawable size results or when
                        // CheckPasteData fails. Both throw the same message.
                        if (!this.ViewModel.CheckPasteData(oEncoding, DebugDatas[0], DebugDatas[1])) {
                            throw new InvalidOperationException("Invalid Paste Data");
                        }
                        break;
                    }
                    case EnumDataType.Variable: {
                        // Checks variable data against the computed symbol size before the data
                        // itself is validated.
                        this.ViewModel.ErrorCheckVariable(SymbolSize, oEncoding);
                        string category1 = "Variable Data1";
                        string category2 = "Variable Data2";

                        byte[][] DebugDatas = this.GetSymbolData();

                        bool bRemoveLastByte = LibUI.IsRemoveLastByte(this.ViewModel.MyData);
                        if (bRemoveLastByte) {
                            if (this.ViewModel.IsEditMode) {
                                // In edit mode only a 16-byte first part is checked. It must be a
                                // GTIN, or every value IsAIGTINData returns must be "01",
                                // otherwise the data is rejected.
                                if (DebugDatas[0] != null && DebugDatas[0].Length == 16) {
                                    byte[] prefixDatas;
                                    string[] values;
                                    bool isGtin = this.ViewModel.IsAIGTINData(out prefixDatas, out values);
                                    if (isGtin) {
                                        byte[] newData1 = new byte[13];
                                        Array.Copy(prefixDatas, 2, newData1, 0, newData1.Length);
                                        DebugDatas[0] = newData1;
                                    } else if (values != null) {
                                        foreach (string value in values) {
                                            if (!value.Equals("01")) {
                                                throw new InvalidOperationException("Invalid Variable Data");
                                            }
                                        }
                                    }
                                }
                            } else {
                                string sPreviewText = this.ViewModel.MyData.GetPreviewDataText(false);
                                if (!string.IsNullOrEmpty(sPreviewText)) {
                                    // Preview text holds both parts separated by '|'. The first
                                    // part must be "01" plus 14 characters and is trimmed as
                                    // above. An empty first part is treated as null, and any other
                                    // form is rejected.
                                    string[] arrData = sPreviewText.Split('|');
                                    if (arrData != null && !string.IsNullOrEmpty(arrData[0])) {
                                        if (arrData[0].StartsWith("01") && arrData[0].Length == 16) {
                                            // (01)+GTIN の形式の場合は、先頭2桁と最終桁を削除したデータとする
                                            arrData[0] = arrData[0].Remove(15, 1);
                                            arrData[0] = arrData[0].Remove(0, 2);
                                            DebugDatas[0] = oEncoding.GetBytes(arrData[0]);
                                        } else {
                                            throw new InvalidOperationException("Invalid Variable Data");
                                        }
                                    } else {
                                        DebugDatas[0] = null;
                                    }
                                }
                            }
                        }
                        LibUI.ValidateSymbolData(DebugDatas[0], DebugDatas[1], category1, category2, this.ViewModel.MyData, oEncoding);

                        if (SymbolSize.IsEmpty) {
                            throw new InvalidOperationException("Invalid Variable Data");
                        }

                        break;
                    }
                }
            } catch (Exception e) {
                // Every failure is recorded. It propagates only when there is nothing to draw,
                // which sends Show and OptimizeSymbolSize to their default-data fallback.
                m_oErrorList.AddItem(e.Message);
                if (drawingSymbol == null || SymbolSize.IsEmpty) {
                    throw;
                }
            }

            return drawingSymbol;
        }
        
        /// <summary>
        /// Builds a GS1CompositeSymbol from both parts joined by the encoded "|" separator. Null
        /// parts become empty arrays. Segment is at least minSegment. InvalidOperationException,
        /// including an unknown composite type, yields null; other exceptions propagate.
        /// </summary>
        private object GetSymbol(byte[] data1, byte[] data2, int minSegment) {
            if (data1 == null) {
                data1 = new byte[0];
            }
            if (data2 == null) {
                data2 = new byte[0];
            }
            object gs1 = null;
            //データエラーでもimgは表示する
                if (gs1 == null) {
                    try {
                        Encoding oEncoding;
                        try {
                            if (this.m_oViewModel == null || this.m_oViewModel.Printer == null) {
                                oEncoding = Encoding.Default;
                            } else {
                                oEncoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
                            }
                        }
                        catch {
                            oEncoding = Encoding.Default;
                        }
                        GS1CompositeSymbol.SymbolTypes gs1Type = GetGS1CompositeSymbolType();
                        int segment = Math.Max(this.ViewModel.MyData.Segment, minSegment);
                        byte[] sepDatas = oEncoding.GetBytes("|");
                        // The buffer always reserves room for the separator. The separator and
                        // data2 are copied only when data2 is non-empty.
                        byte[] datas = new byte[data1.Length + sepDatas.Length + data2.Length];
                        if (data1.Length > 0) {
                            Array.Copy(data1, 0, datas, 0, data1.Length);
                        }
                        if (data2.Length > 0) {
                            if (sepDatas.Length > 0) {
                                Array.Copy(sepDatas, 0, datas, data1.Length, sepDatas.Length);
                            }
                            Array.Copy(data2, 0, datas, data1.Length + sepDatas.Length, data2.Length);
                        }
                        gs1 = new GS1CompositeSymbol(gs1Type, segment, datas);
                    } catch (InvalidOperationException) {
                        //CSP_I_00_358 へ修正
                    }

                }
            return gs1;
        }

        /// <summary>コンポジットシンボルフォーマットタイプをGS1CompositeSymbol.SymbolTypesへ変換</summary>
        private GS1CompositeSymbol.SymbolTypes GetGS1CompositeSymbolType() {
            // Translates the stored composite type to the library's symbol type. Any type not
            // listed throws InvalidOperationException, which GetSymbol turns into a null symbol.
            GS1CompositeSymbol.SymbolTypes oSymbolType;

            switch (this.ViewModel.MyData.CompositeType) {
                case EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarOmnidirectional;
                        break;
                    }
                case EnumSymbolTypes.Gs1DataBar_TruncatedComposite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarTruncated;
                        break;
                    }
                case EnumSymbolTypes.Gs1DataBar_StackedComposite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarStacked;
                        break;
                    }
                case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarStackedOmnidirectional;
                        break;
                    }
                case EnumSymbolTypes.Gs1DataBar_LimitedComposite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarLimited;
                        break;
                    }
                case EnumSymbolTypes.Gs1DataBar_ExpandedComposite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarExpanded;
                        break;
                    }
                case EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.GS1DatabarExpandedStacked;
                        break;
                    }

                case EnumSymbolTypes.UpcA_Composite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.UpcA;
                        break;
                    }
                case EnumSymbolTypes.UpcE_Composite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.UpcE;
                        break;
                    }
                case EnumSymbolTypes.Ean13_Composite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.Ean13;
                        break;
                    }
                case EnumSymbolTypes.Ean8_Composite: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.Ean8;
                        break;
                    }

                case EnumSymbolTypes.Gs1_128_CompositeCCAB: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.GS1128CCAB;
                        break;
                    }
                case EnumSymbolTypes.Gs1_128_CompositeCCC: {
                        oSymbolType = GS1CompositeSymbol.SymbolTypes.GS1128CCC;
                        break;
                    }
                default: {
                        throw new InvalidOperationException();
                    }
            }

            return oSymbolType;
        }
        
        /// <summary>Returns symbol datas.</summary>
        private byte[][] GetSymbolData() {

            Encoding oEncoding;
            try {
                if (this.m_oViewModel == null || this.m_oViewModel.Printer == null) {
                    oEncoding = Encoding.Default;
                }
                else {
                    oEncoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
                }
            }
            catch {
                oEncoding = Encoding.Default;
            }
            byte[] data1;
            byte[] data2;
            // Edit mode has no concrete values, so both parts are null and become empty arrays in
            // GetSymbol. Preview uses the preview bytes.
            if (this.ViewModel.IsEditMode) {
                data1 = null;
                data2 = null;
            } else {
                data1 = this.ViewModel.MyData.PreviewDataByte1;
                data2 = this.ViewModel.MyData.PreviewDataByte2;
            }
            return new byte[][] { data1, data2 };
        }
        
        /// <summary>
        /// Builds zero-filled placeholder data sized like the real data and clamped to each
        /// composite type's limits. It is used to seed paste data and as the fallback when
        /// validation fails.
        /// </summary>
        private byte[][] GetDefaultValue() {

            Encoding oEncoding;
            try {
                if (this.m_oViewModel == null || this.m_oViewModel.Printer == null) {
                    oEncoding = Encoding.Default;
                }
                else {
                    oEncoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
                }
            }
            catch {
                oEncoding = Encoding.Default;
            }
            int fixedLength1;
            int fixedLength2;
            //初期化エラーが起こるので１バイト以上確保する
            string prefix = string.Empty;
            string postfix = string.Empty;
            switch (this.ViewModel.MyData.DataType) {
                case EnumDataType.Paste: {
                        string data1 = this.ViewModel.MyData.PasteData1;
                        string data2 = this.ViewModel.MyData.PasteData2;
                        // For paste data, lengths are byte counts in the printer code page. An
                        // empty second part still counts as 1, so the 2D component gets at least
                        // one character.
                        if (string.IsNullOrEmpty(data1)) {
                            fixedLength1 = 0;
                        } else {
                            fixedLength1 = oEncoding.GetByteCount(data1);
                        }
                        if (string.IsNullOrEmpty(data2)) {
                            fixedLength2 = 1;
                        } else {
                            fixedLength2 = oEncoding.GetByteCount(data2);
                        }
                        break;
                    }
                case EnumDataType.Variable: {
                        byte[] d1 = new byte[0];
                        // For variable data, lengths come from the design values; a null value
                        // counts as zero length.
                        this.ViewModel.GetDesignBarcodeValue1(out d1);
                        if (d1 == null) {
                            fixedLength1 = 0;
                        } else {
                            fixedLength1 = d1.Length;
                        }

                        byte[] d2 = new byte[0];
                        this.ViewModel.GetDesignBarcodeValue2(out d2);
                        if (d2 == null) {
                            fixedLength2 = 0;
                        } else {
                            fixedLength2 = d2.Length;
                        }
                        break;
                    }
                default: {
                        fixedLength1 = 0;
                        fixedLength2 = 0;
                        break;
                    }
            }
            switch (this.ViewModel.MyData.CompositeType) {
                case EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite:
                case EnumSymbolTypes.Gs1DataBar_TruncatedComposite: {
                        // DataBar and UPC/EAN types use a fixed-length zero prefix for the linear
                        // part: 13, 11, 10, 12 or 7 digits. The 2D part is zeros of the data
                        // length capped at 338, 219 or 95.
                        prefix = new string('0', 13);
                        int sLen2Data = Math.Min(fixedLength2, 338);
                        postfix = new string('0', sLen2Data);
                        break;
                    }
                case EnumSymbolTypes.Gs1DataBar_StackedComposite:
                case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite: {
                        prefix = new string('0', 13);
                        int sLen2Data = Math.Min(fixedLength2, 95);
                        postfix = new string('0', sLen2Data);
                        break;
                    }
                case EnumSymbolTypes.Gs1DataBar_LimitedComposite: {
                        prefix = new string('0', 13);
                        int sLen2Data = Math.Min(fixedLength2, 219);
                        postfix = new string('0', sLen2Data);
                        break;
                    }
                case EnumSymbolTypes.Gs1DataBar_ExpandedComposite:
                case EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite: {
                        // Expanded types need an AI prefix. The first part is "01" padded with
                        // zeros to the data length clamped to 16 through 74, so a 10-byte value
                        // becomes "01" plus 14 zeros.
                        int sLen1Data = fixedLength1;
                        sLen1Data = Math.Max(sLen1Data, 16);
                        sLen1Data = Math.Min(sLen1Data, 74);
                        prefix = "01";
                        prefix += new string('0', sLen1Data - prefix.Length);
                        int sLen2Data = Math.Min(fixedLength2, 338);
                        postfix = new string('0', sLen2Data);
                        break;
                    }
                case EnumSymbolTypes.UpcA_Composite: {
                        prefix = new string('0', 11);
                        int sLen2Data = Math.Min(fixedLength2, 338);
                        postfix = new string('0', sLen2Data);
                        break;
                    }
                case EnumSymbolTypes.UpcE_Composite: {
                        prefix = new string('0', 10);
                        int sLen2Data = Math.Min(fixedLength2, 95);
                        postfix = new string('0', sLen2Data);
                        break;
                    }
                case EnumSymbolTypes.Ean13_Composite: {
                        prefix = new string('0', 12);
                        int sLen2Data = Math.Min(fixedLength2, 338);
                        postfix = new string('0', sLen2Data);
                        break;
                    }
                case EnumSymbolTypes.Ean8_Composite: {
                        prefix = new string('0', 7);
                        int sLen2Data = Math.Min(fixedLength2, 219);
                        postfix = new string('0', sLen2Data);
                        break;
                    }
                case EnumSymbolTypes.Gs1_128_CompositeCCAB: {
                        // GS1-128 types use zeros of the first-part length clamped to 7 through
                        // 48. CCC allows up to 436 zeros in the 2D part, CCAB up to 338.
                        int sLen1Data = fixedLength1;
                        sLen1Data = Math.Max(sLen1Data, 7);
                        sLen1Data = Math.Min(sLen1Data, 48);
                        prefix = new string('0', sLen1Data);
                        int sLen2Data = Math.Min(fixedLength2, 338);
                        postfix = new string('0', sLen2Data);
                        break;
                    }
                case EnumSymbolTypes.Gs1_128_CompositeCCC: {
                        int sLen1Data = fixedLength1;
                        sLen1Data = Math.Max(sLen1Data, 7);
                        sLen1Data = Math.Min(sLen1Data, 48);
                        prefix = new string('0', sLen1Data);
                        int sLen2Data = Math.Min(fixedLength2, 436);
                        postfix = new string('0', sLen2Data);
                        break;
                    }
            }

            // An unlisted composite type leaves both strings empty, giving two empty arrays.
            byte[] prefix1 = oEncoding.GetBytes(prefix);
            byte[] prefix2 = oEncoding.GetBytes(postfix);
            return new byte[][] { prefix1, prefix2 };
        }

        protected override void Data_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // The base handles the change first. Then the symbol is re-fitted or redrawn depending
            // on which property changed.
            base.Data_PropertyChanged(sender, e);
            switch (e.PropertyName) {
                case "CanMouseOperation": {
                        break; 
                    }
                case "CompositeType": {
                        // A type change re-derives both Magnification and CompositeHeight. The
                        // Show that follows draws with whatever that produced.
                        this.OptimizeSymbolSize(true, true);
                        this.Show();
                        break;
                    }
                case "AreaShapeWidth": {
                        // A width change re-derives only Magnification, and a height change only
                        // CompositeHeight. This way a resize on one axis leaves the other setting
                        // alone.
                        this.OptimizeSymbolSize(true, false);
                        this.Show();
                        break;
                    }
                case "AreaShapeHeight": {
                        this.OptimizeSymbolSize(false, true);
                        this.Show();
                        break;
                    }
                default: {
                        // Any other property change only redraws; CanMouseOperation changes are
                        // ignored.
                        this.Show();
                        break;
                    }
            }
        }

    }
}
