/*
 * Draws a two-dimensional barcode (QR variants, PDF417 and MicroPDF, DataMatrix, MaxiCode) as a
 * WPF image inside a designer area shape, and builds a print element from the same drawing.
 * Placement, refresh, printer changes and data or settings changes all end in Show, which builds a
 * symbol through CreateSymbolWithErrorCheck and falls back to placeholder data from
 * GetDefaultValue when that throws. Show(symbol, error) then draws the symbol black on white at
 * its native size, remaps the two colours into SymbolBitmap, converts it to a BitmapSource and
 * reapplies overlays. m_oDrawingSymbol is shared state: while it is set, Show and
 * OptimizeSymbolSize return early, so settings writes made during a build do not recurse. It is
 * cleared in finally blocks. Several methods repeat one encoding rule: the printer codepage,
 * replaced by DataEncoding for binary-mode or GS1 QR settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LanbeVo.Designer.Drawing;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.Data.Base;
using TELRIVIA.MLV5.Common.Printer;
using ShapeColor = System.Drawing.Color;
using SymbolColor = System.Windows.Media.Color;
using Size = System.Drawing.Size;
using Image = System.Windows.Controls.Image;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Rectangle = System.Drawing.Rectangle;

#nullable disable
namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
  /// <summary>
  /// TwoDimensionCodeShape.xaml の相互作用ロジック
  /// </summary>
  public partial class TwoDimensionCodeShape : AreaShapeBase, IDisposable
  {
    #region Constants

    /// <summary>
    /// MaxiCode drawing sizes are measured at this dots-per-mm and scaled to the view model's Dpm.
    /// For example, a native width of 240 at Dpm 12 becomes 240 * 12 / 8 = 360.
    /// </summary>
    private const int MaxiCodeDrawingDefaultDpm = 8;

    #endregion

    /// <summary>
    /// Symbol currently being built. While non-null it also acts as a re-entrancy guard for Show
    /// and OptimizeSymbolSize. Both methods reset it to null in their finally blocks.
    /// </summary>
    private object m_oDrawingSymbol;
    /// <summary>
    /// Reverse flag from the previous Show(symbol, error). It is OR-ed with the new flag, so the
    /// back-object overlay is shown whenever either the previous or the current draw was reversed.
    /// </summary>
    private bool m_bReverse;
    /// <summary>
    /// One lock shared by every instance. It only serializes InitializeComponent in the
    /// constructor.
    /// </summary>
    private static object m_oLockObject;
    /// <summary>
    /// Native drawing size of the last MaxiCode symbol drawn. It stays 0x0 until a MaxiCode is
    /// drawn, and until then GetMaxiCodeWidth and GetMaxiCodeHeight return 0.
    /// </summary>
    private Size m_oMaxiCodeDefaultSize = default(Size);
    /// <summary>
    /// Error messages for this shape. CreateSymbolWithErrorCheck clears the list at the start of
    /// each build and adds exception messages. CheckValidOverlayColorPrinter adds or removes the
    /// colour-overlay error.
    /// </summary>
    private UniqueList<string> m_oErrorList = new UniqueList<string>();

    /// <summary>
    /// Creates the shared lock once, before any instance can be constructed.
    /// </summary>
    static TwoDimensionCodeShape() => m_oLockObject = new object();

    /// <summary>
    /// Sets up the shape for a two-dimensional code view model. It subscribes to settings changes
    /// and, for QR settings without a chosen DataEncoding, derives one from the printer codepage.
    /// </summary>
    public TwoDimensionCodeShape(
      TwoDimensionCodeViewModelBase oTwoDimensionCodeViewModel,
      DesignViewModelBase oViewModel)
      : base(EnumShapeType.TwoDimensionCode, oTwoDimensionCodeViewModel,
        oViewModel, AreaShapeBase.EnumEffectType.None)
    {
      // Construction fails outright when the symbol library cannot create symbol objects, so no
      // shape exists without a working renderer.
      if (!Library.CanCreateSymbolObject())
        throw new InvalidOperationException();
      // XAML loading is serialized across all instances through the static lock.
      lock (TwoDimensionCodeShape.m_oLockObject)
        this.InitializeComponent();
      this.m_oDrawingSymbol = null;
      this.m_bReverse = false;
      // Only settings objects that implement INotifyPropertyChanged are watched. Each of their
      // changes re-runs Show. When the settings object is replaced, Data_PropertyChanged
      // subscribes to the new one.
      if (this.ViewModel.MyData.TwoDimensionCodeSettings is INotifyPropertyChanged twoDimensionCodeSettings)
        twoDimensionCodeSettings.PropertyChanged +=
          new PropertyChangedEventHandler(this.TwoDimensionCodeSettings_PropertyChanged);
      this.CanDropVariable = true;
      this.CanMoveX = true;
      this.CanRotate = true;
      // Encoding defaulting applies only when the printer reports a non-blank codepage and the
      // settings derive from BaseQRSettings. Otherwise construction ends here.
      if (oViewModel.Printer.BasicInfo == null || string.IsNullOrWhiteSpace(oViewModel.Printer.BasicInfo.Codepage) ||
          !(this.ViewModel.MyData.TwoDimensionCodeSettings is BaseQRSettings))
        return;
      BaseQRSettings baseQrSettings = this.ViewModel.MyData.TwoDimensionCodeSettings as BaseQRSettings;
      // Only an unset DataEncoding is filled in, so an existing choice is kept. The codepage is
      // compared after ToLowerInvariant. For example, "Shift_JIS" becomes "shift_jis" and maps to
      // ShiftJIS, and "IBM00858" maps to IBM00858. Any other codepage leaves DataEncoding null.
      if (!baseQrSettings.DataEncoding.HasValue)
      {
        string lower;
        if ((lower = oViewModel.Printer.BasicInfo.Codepage.ToLowerInvariant()) != null)
        {
          // "ibm00858" assigns and returns in the else branch. "shift_jis" falls through to the
          // assignment after this block. Every other value returns here.
          if (!(lower == "ibm00858"))
          {
            if (!(lower == "shift_jis"))
              return;
          }
          else
          {
            baseQrSettings.DataEncoding = new EnumDataEncoding?(EnumDataEncoding.IBM00858);
            return;
          }
        }
        else
          return;
        // Reached only when the lowered codepage is "shift_jis".
        baseQrSettings.DataEncoding = new EnumDataEncoding?(EnumDataEncoding.ShiftJIS);
      }
    }
    /// <summary>
    /// Native call that releases the GDI bitmap handle created by GetHbitmap in Show(symbol,
    /// error).
    /// </summary>
    [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
    public static extern bool DeleteObject(IntPtr hObject);

    /// <summary>
    /// The symbol is rendered in edit mode or when the data can be previewed. Otherwise Show
    /// collapses the shape and GetAreaShapeBrush returns null.
    /// </summary>
    public override bool IsEnableObject
    {
      get => this.ViewModel.IsEditMode || this.ViewModel.MyData.CanPreview;
    }

    /// <summary>
    /// Colour-remapped GDI+ bitmap from the latest draw. Each draw disposes and replaces it,
    /// Dispose releases it, and GetPrintUIElement reads it to build the print image.
    /// </summary>
    public Bitmap SymbolBitmap { get; private set; }

    /// <summary>
    /// Typed view of DataContext. It is null when DataContext is not a
    /// TwoDimensionCodeViewModelBase.
    /// </summary>
    private TwoDimensionCodeViewModelBase ViewModel
    {
      get => this.DataContext as TwoDimensionCodeViewModelBase;
    }

    /// <summary>
    /// Stored MaxiCode width times Dpm / 8, truncated to int. For example, 240 at Dpm 6 gives 180.
    /// It returns 0 while no MaxiCode size has been stored.
    /// </summary>
    private int GetMaxiCodeWidth
    {
      get
      {
        int maxiCodeWidth = 0;
        if (this.m_oMaxiCodeDefaultSize.Width > 0)
          maxiCodeWidth =
            (int) ((double) this.m_oMaxiCodeDefaultSize.Width *
                   ((double) this.m_oViewModel.Dpm / MaxiCodeDrawingDefaultDpm));
        return maxiCodeWidth;
      }
    }

    /// <summary>
    /// Same scaling as GetMaxiCodeWidth applied to the stored height. For example, a height of 230
    /// at Dpm 12 gives 345.
    /// </summary>
    private int GetMaxiCodeHeight
    {
      get
      {
        int maxiCodeHeight = 0;
        if (this.m_oMaxiCodeDefaultSize.Height > 0)
          maxiCodeHeight =
            (int) ((double) this.m_oMaxiCodeDefaultSize.Height *
                   ((double) this.m_oViewModel.Dpm / MaxiCodeDrawingDefaultDpm));
        return maxiCodeHeight;
      }
    }

    /// <summary>
    /// True for BaseQRSettings in Binary input mode, or for any GS1QRSettings. The
    /// encoding-selection blocks use it to decide whether DataEncoding replaces the printer
    /// codepage.
    /// </summary>
    public bool IsBinaryModeOrGs1QRCode
    {
      get
      {
        BaseQRSettings qrSettings = this.ViewModel.MyData.TwoDimensionCodeSettings as BaseQRSettings;
        return qrSettings != null && qrSettings.InputMode == EnumInputMode.Binary ||
               qrSettings is GS1QRSettings;
      }
    }

    /// <summary>
    /// Casts the settings with "as" and then reads the property, so settings that are not
    /// BaseQRSettings raise NullReferenceException. Every caller reads it inside a try whose catch
    /// falls back to a default encoding.
    /// </summary>
    public EnumDataEncoding? DataEncoding
    {
      get
      {
        return (this.ViewModel.MyData.TwoDimensionCodeSettings as BaseQRSettings).DataEncoding;
      }
    }

    /// <summary>
    /// Builds a throwaway shape for the object and draws it through OnRefresh. It returns a Grid
    /// holding the bitmap, rotated or mirrored for the sheet, and the place relative to the shape.
    /// The shape, and with it SymbolBitmap, is disposed when the using block ends, so the
    /// BitmapSource is created inside that block.
    /// </summary>
    public static void GetPrintUIElement(
      DesignViewModelBase oDesignViewModel,
      bool bIsSheetRotated,
      bool bIsMirrorRotated,
      TELRIVIA.MLV5.Common.Design.Data.TwoDimensionCode ObjectData,
      bool bIsRevision,
      out UIElement oUI,
      out IntPoint oRelativeShapePlace)
    {
      using (TwoDimensionCodeShape twoDimensionCodeShape =
             new TwoDimensionCodeShape(new TwoDimensionCodeViewModelBase(ObjectData), oDesignViewModel))
      {
        // Preview data is validated before drawing. Nothing here catches, so a validation
        // exception leaves the method after the using block disposes the shape.
        LibUI.ValidateSymbolData(ObjectData.GetPreviewDataByte(false), ObjectData.Name, ObjectData,
          ObjectData.PreviewDataEncoding);
        // Positions the shape at the origin with the stored rectangle and rotation. The printed
        // offset comes from GetPrintUIElementPlace below.
        twoDimensionCodeShape.Place(new System.Windows.Point(), ObjectData.AreaShapeRect, ObjectData.Rotation);
        // OnRefresh runs Show, which fills SymbolBitmap that is read below.
        twoDimensionCodeShape.OnRefresh();
        oRelativeShapePlace =
          twoDimensionCodeShape.GetPrintUIElementPlace(bIsSheetRotated, bIsMirrorRotated);
        double revisionValue = 0.0;
        // When revision is requested, the shape is reduced by the same Dpm-based value in both
        // height and width before the grid is sized.
        if (bIsRevision)
        {
          revisionValue = AreaShapeBase.GetRevisionValue(oDesignViewModel.Dpm);
          twoDimensionCodeShape.Height -= revisionValue;
          twoDimensionCodeShape.Width -= revisionValue;
        }

        // The grid takes the rotated pixel rectangle. The image uses Stretch.Fill, so the bitmap
        // is scaled to that box whatever its own pixel size.
        Grid grid = new Grid()
        {
          Height = twoDimensionCodeShape.PixelRectWithRotation.Height,
          Width = twoDimensionCodeShape.PixelRectWithRotation.Width
        };
        // The image is added between BeginInit and EndInit so the grid is initialized once with
        // its content.
        grid.BeginInit();
        BitmapSource bitmapSourceFromGda = Library.GetBitmapSourceFromGDI(bIsSheetRotated, bIsMirrorRotated,
          ObjectData.Rotation, twoDimensionCodeShape.SymbolBitmap);
        Image image = new Image()
        {
          Height = grid.Height,
          Width = grid.Width,
          Stretch = Stretch.Fill,
          Source = bitmapSourceFromGda
        };
        grid.Children.Add(image);
        grid.EndInit();
        oUI = grid;
      }
    }

    #region **** Overlay 表示 ****

    #region **** Overlay 表示実行 ****

    /// <summary>
    /// Overlayを表示する
    /// </summary>
    /// <param name="bBack">背面オブジェクトを表示かどうか</param>
    /// <param name="bFrontReverse">前面リレース部を表示かどうか</param>
    public override void ShowOverlay(bool bBack, bool bFrontReverse)
    {
      // Starts from a clean state: no clip on the image and both red overlays hidden. Only the
      // clips computed below are then applied.
      this.baseSymbolImage.Clip = null;
      this.HideRedOverlay();
      this.HideRedErrorOverlay();
      Geometry viewClip;
      Geometry redOverlayClip;
      Geometry redErrorOverlayClip;
      Geometry reverseOverlayClip;
      Geometry marginOverlayClip;
      // One call yields every clip. The reverse clip is not used in this method.
      this.GetOverlayClip(out viewClip, out reverseOverlayClip, out redOverlayClip, out redErrorOverlayClip,
        out marginOverlayClip);
      this.baseSymbolImage.Clip = viewClip;
      // A red overlay is shown only when GetOverlayClip produced a geometry for it.
      if (redOverlayClip != null)
        this.ShowRedOverlay(redOverlayClip);
      if (redErrorOverlayClip != null)
        this.ShowRedErrorOverlay(redErrorOverlayClip);
      // Colour-printer handling depends on the mode. Edit mode re-checks overlay validity and
      // updates the error list. Outside edit mode, the whole shape is clipped to the margin
      // geometry.
      bool isColorPrinter = this.m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter;
      if (this.ObjectViewModel.IsEditMode)
      {
        if (isColorPrinter)
          this.CheckValidOverlayColorPrinter();
      }
      if (!this.ObjectViewModel.IsEditMode && isColorPrinter)
        this.Clip = marginOverlayClip;
      // Back objects and front reverse objects are drawn only when the caller asks. Show(symbol,
      // error) passes true for front reverse and the combined reverse flag for back.
      if (bBack)
        this.ShowBackObjectsOverlay();
      if (!bFrontReverse)
        return;
      this.ShowFrontReverseObjects();
    }

    /// <summary>
    /// Wraps the current symbol image in a brush for other shapes to use. It gives null when the
    /// object is not enabled.
    /// </summary>
    public override System.Windows.Media.Brush GetAreaShapeBrush()
    {
      return !this.IsEnableObject ? null : new ImageBrush(this.baseSymbolImage.Source);
    }

    /// <summary>
    /// フルカラープリンタ重ね印刷の有効判定、判定結果により警告文字表示有無の編集
    /// </summary>
    public override void CheckValidOverlayColorPrinter()
    {
      // Keeps the colour-overlay error in step with the current check. A now-valid overlay removes
      // ERROR_COLOR_OVERLAY, and an invalid one adds the returned message. Because
      // CreateSymbolWithErrorCheck clears the list, the error lasts only until the next build,
      // unless a later ShowOverlay in edit mode adds it again.
      bool bErrorStatusChanged = false;
      string error;
      bool bValidOverlay = this.IsValidOverlayColorPrinter(out error);
      if (this.m_oErrorList.Count > 0 && this.m_oErrorList.Contains(AreaShapeBase.ERROR_COLOR_OVERLAY) &&
          bValidOverlay)
      {
        this.m_oErrorList.Remove(AreaShapeBase.ERROR_COLOR_OVERLAY);
        bErrorStatusChanged = true;
      }

      if (!bValidOverlay)
      {
        this.m_oErrorList.AddItem(error);
        bErrorStatusChanged = true;
      }
    }
    #endregion

    #endregion

    /// <summary>
    /// For a newly created shape, settings are prepared inside BeginInit/EndInit. During that time
    /// IsBeginingInit makes both Show overloads return, so OptimizeSymbolSize only adjusts settings
    /// and draws nothing. The single drawing happens in Show after EndInit.
    /// </summary>
    protected override void OnPlaced(bool bCreatingNew)
    {
      if (bCreatingNew)
      {
        this.ViewModel.MyData.BeginInit();
        try
        {
          // Paste data starts as a run of '0' characters. Its length is the current byte count,
          // clamped by GetDefaultValue, and it is decoded with the same encoding rule. Here a
          // failed codepage lookup falls back to Encoding.Default, whereas the two helpers fall
          // back to ASCII.
          if (this.ViewModel.MyData.DataType == EnumDataType.Paste)
          {
            Encoding encoding;
            try
            {
              // GetEncoding throws for an unknown codepage name. A missing BasicInfo also throws.
              // Both cases land in the catch.
              encoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
              if (this.IsBinaryModeOrGs1QRCode)
              {
                EnumDataEncoding? dataEncoding = this.DataEncoding;
                EnumDataEncoding enumDataEncoding = dataEncoding.GetValueOrDefault();
                if (dataEncoding.HasValue)
                {
                  switch (enumDataEncoding)
                  {
                    case EnumDataEncoding.UTF8:
                      encoding = Encoding.UTF8;
                      break;
                    case EnumDataEncoding.IBM00858:
                      encoding = Encoding.GetEncoding("IBM00858");
                      break;
                    case EnumDataEncoding.ShiftJIS:
                      encoding = Encoding.GetEncoding("shift_jis");
                      break;
                  }
                }
              }
            }
            catch
            {
              encoding = Encoding.Default;
            }

            int dataByteCount = this.GetInputDataByteCount();
            byte[] defaultValue = this.GetDefaultValue(dataByteCount);
            this.ViewModel.MyData.PasteData = encoding.GetString(defaultValue);
          }

          // The order matters. OptimizeSymbolSize may lower cell or module sizes to fit the area,
          // and the Math.Max calls below then raise them back to at least the minimum.
          double dpm = m_oViewModel.Dpm;
          this.OptimizeSymbolSize();
          // The minimum cell size is a quarter of the dots-per-mm, rounded half away from zero.
          // For example, Dpm 8 gives 2, Dpm 12 gives 3, Dpm 6 gives 1.5 and so 2, and Dpm 24 gives
          // 6.
          int minCellSize = (int) Math.Round(dpm * 0.25, 0, MidpointRounding.AwayFromZero);
          object twoDimensionCodeSettings = this.ViewModel.MyData.TwoDimensionCodeSettings;
          // The minimum is applied to QR model, Micro QR and Security QR cell size, to PDF417 and
          // MicroPDF module pitch and width, and to both DataMatrix cell dimensions. Other
          // settings types are left unchanged.
          if (twoDimensionCodeSettings is BaseQRModelSettings)
          {
            BaseQRModelSettings qrModelSettings = (BaseQRModelSettings) twoDimensionCodeSettings;
            qrModelSettings.CellSize = Math.Max(qrModelSettings.CellSize, minCellSize);
          }
          else if (twoDimensionCodeSettings is MicroQRSettings)
          {
            MicroQRSettings microQrSettings = (MicroQRSettings) twoDimensionCodeSettings;
            microQrSettings.CellSize = Math.Max(microQrSettings.CellSize, minCellSize);
          }
          else if (twoDimensionCodeSettings is SecurityQRSettings)
          {
            SecurityQRSettings securityQrSettings = (SecurityQRSettings) twoDimensionCodeSettings;
            securityQrSettings.CellSize = Math.Max(securityQrSettings.CellSize, minCellSize);
          }
          else if (twoDimensionCodeSettings is PDF417Settings)
          {
            PDF417Settings pdF417Settings = (PDF417Settings) twoDimensionCodeSettings;
            pdF417Settings.MinModulePitch = Math.Max(pdF417Settings.MinModulePitch, minCellSize);
            pdF417Settings.MinModuleWidth = Math.Max(pdF417Settings.MinModuleWidth, minCellSize);
          }
          else if (twoDimensionCodeSettings is MicroPDFSettings)
          {
            MicroPDFSettings microPdfSettings = (MicroPDFSettings) twoDimensionCodeSettings;
            microPdfSettings.MinModulePitch = Math.Max(microPdfSettings.MinModulePitch, minCellSize);
            microPdfSettings.MinModuleWidth = Math.Max(microPdfSettings.MinModuleWidth, minCellSize);
          }
          else if (twoDimensionCodeSettings is BaseDataMatrixSettings matrixSettings)
          {
            matrixSettings.CellSizeH = Math.Max(matrixSettings.CellSizeH, minCellSize);
            matrixSettings.CellSizeV = Math.Max(matrixSettings.CellSizeV, minCellSize);
          }
        }
        finally
        {
          // EndInit runs in finally, so the data leaves its init state even when preparation
          // throws.
          this.ViewModel.MyData.EndInit();
        }
      }

      // Draws with the final settings now that init has ended, then lets the base class finish
      // placement.
      this.Show();
      base.OnPlaced(bCreatingNew);
    }

    /// <summary>
    /// A refresh is just a redraw.
    /// </summary>
    public override void OnRefresh() => this.Show();

    /// <summary>
    /// On a printer change, a MaxiCode's area size is rescaled to the new Dpm from the stored
    /// native size before redrawing. If no MaxiCode has been drawn yet, both dimensions are set to
    /// 0.
    /// </summary>
    protected override void OnPrinterChanged()
    {
      if (this.m_oViewModel != null && this.m_oViewModel.Printer != null)
      {
        EnumSymbolTypes twoDimensionCodeType = this.ViewModel.MyData.TwoDimensionCodeType;
        if (twoDimensionCodeType == EnumSymbolTypes.MaxiCode)
        {
          this.ViewModel.MyData.AreaShapeWidth = this.GetMaxiCodeWidth;
          this.ViewModel.MyData.AreaShapeHeight = this.GetMaxiCodeHeight;
        }

        this.Show();
      }

      base.OnPrinterChanged();
    }

    /// <summary>
    /// Releases the GDI+ symbol bitmap and clears the reference before base disposal, so a later
    /// read sees null instead of a disposed bitmap.
    /// </summary>
    public override void Dispose()
    {
      if (this.SymbolBitmap != null)
        this.SymbolBitmap.Dispose();
      this.SymbolBitmap = null;
      base.Dispose();
    }

    /// <summary>
    /// Measures the current data as a byte count in the selected encoding, with ASCII as the
    /// fallback. OnPlaced uses it as the requested placeholder length.
    /// </summary>
    private int GetInputDataByteCount()
    {
      Encoding encoding;
      try
      {
        encoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
        if (this.IsBinaryModeOrGs1QRCode)
        {
          EnumDataEncoding? dataEncoding = this.DataEncoding;
          EnumDataEncoding enumDataEncoding = dataEncoding.GetValueOrDefault();
          if (dataEncoding.HasValue)
          {
            switch (enumDataEncoding)
            {
              case EnumDataEncoding.UTF8:
                encoding = Encoding.UTF8;
                break;
              case EnumDataEncoding.IBM00858:
                encoding = Encoding.GetEncoding("IBM00858");
                break;
              case EnumDataEncoding.ShiftJIS:
                encoding = Encoding.GetEncoding("shift_jis");
                break;
            }
          }
        }
      }
      catch
      {
        encoding = Encoding.ASCII;
      }

      return this.ViewModel.GetDataByteCount(encoding);
    }

    /// <summary>
    /// Builds placeholder data: a string of '0' whose length is dataByteCount clamped to at least 1
    /// and at most a cap that depends on symbol type and settings. The string is returned encoded.
    /// With the default argument the length is 1, except for MaxiCode Standard and Reader, which
    /// enforce 12. Symbol types not listed produce an empty array.
    /// </summary>
    private byte[] GetDefaultValue(int dataByteCount = 0)
    {
      Encoding encoding;
      try
      {
        encoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
        if (this.IsBinaryModeOrGs1QRCode)
        {
          EnumDataEncoding? dataEncoding = this.DataEncoding;
          EnumDataEncoding enumDataEncoding = dataEncoding.GetValueOrDefault();
          if (dataEncoding.HasValue)
          {
            switch (enumDataEncoding)
            {
              case EnumDataEncoding.UTF8:
                encoding = Encoding.UTF8;
                break;
              case EnumDataEncoding.IBM00858:
                encoding = Encoding.GetEncoding("IBM00858");
                break;
              case EnumDataEncoding.ShiftJIS:
                encoding = Encoding.GetEncoding("shift_jis");
                break;
            }
          }
        }
      }
      catch
      {
        encoding = Encoding.ASCII;
      }

      // Stays empty for symbol types without a case, so GetBytes returns zero bytes.
      string defaultText = string.Empty;
      int length;
      switch (this.ViewModel.MyData.TwoDimensionCodeType)
      {
        // PDF417, MicroPDF and both DataMatrix types only clamp to a fixed maximum, whatever the
        // settings. For example, a PDF417 request of 3000 becomes 2681.
        case EnumSymbolTypes.Pdf417:
          length = Math.Max(dataByteCount, 1);
          length = Math.Min(length, 2681);
          defaultText = new string('0', length);
          break;
        case EnumSymbolTypes.MicroPdf:
          length = Math.Max(dataByteCount, 1);
          length = Math.Min(length, 366);
          defaultText = new string('0', length);
          break;
        case EnumSymbolTypes.DataMatrix:
        case EnumSymbolTypes.Gs1_DataMatrix:
          length = Math.Max(dataByteCount, 1);
          length = Math.Min(length, 3116);
          defaultText = new string('0', length);
          break;
        // The QR Model 1 cap depends on error correction level and input mode, and Auto shares the
        // Numeric cap. For example, H_30 with Binary turns a request of 500 into 207. The settings
        // are read through "as", so settings of another type raise NullReferenceException.
        case EnumSymbolTypes.QrCode_Model1:
          length = Math.Max(dataByteCount, 1);
          QRModelOneSettings qrModelOneSettings =
            this.ViewModel.MyData.TwoDimensionCodeSettings as QRModelOneSettings;
          switch (qrModelOneSettings.ErrorCorrectionLevel)
          {
            case EnumErrorCorrectionLevel.L_7:
              switch (qrModelOneSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 1167);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 707);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 299);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 486);
                  break;
              }
              break;
            case EnumErrorCorrectionLevel.M_15:
              switch (qrModelOneSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 877);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 531);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 225);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 365);
                  break;
              }
              break;
            case EnumErrorCorrectionLevel.Q_25:
              switch (qrModelOneSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 738);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 447);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 189);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 307);
                  break;
              }
              break;
            case EnumErrorCorrectionLevel.H_30:
              switch (qrModelOneSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 498);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 302);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 127);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 207);
                  break;
              }
              break;
          }

          defaultText = new string('0', length);
          break;
        // QR Model 2 and Security QR share one cap table. Level and mode are read from whichever
        // settings class matches the type, and the L_7/Auto initial values are always overwritten.
        case EnumSymbolTypes.QrCode_Model2:
        case EnumSymbolTypes.SecurityQr:
          length = Math.Max(dataByteCount, 1);
          EnumErrorCorrectionLevel qrErrorCorrectionLevel = EnumErrorCorrectionLevel.L_7;
          EnumInputMode qrInputMode = EnumInputMode.Auto;
          if (this.ViewModel.MyData.TwoDimensionCodeType == EnumSymbolTypes.QrCode_Model2)
          {
            QRModelTwoSettings qrModelTwoSettings =
              this.ViewModel.MyData.TwoDimensionCodeSettings as QRModelTwoSettings;
            qrErrorCorrectionLevel = qrModelTwoSettings.ErrorCorrectionLevel;
            qrInputMode = qrModelTwoSettings.InputMode;
          }
          else
          {
            SecurityQRSettings securityQrSettings =
              this.ViewModel.MyData.TwoDimensionCodeSettings as SecurityQRSettings;
            qrErrorCorrectionLevel = securityQrSettings.ErrorCorrectionLevel;
            qrInputMode = securityQrSettings.InputMode;
          }

          switch (qrErrorCorrectionLevel)
          {
            // For example, M_15 with AlphaNumeric clamps a request of 5000 to 3391, and L_7 with
            // Auto or Numeric allows up to 7089.
            case EnumErrorCorrectionLevel.L_7:
              switch (qrInputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 7089);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 4296);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 1817);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 2953);
                  break;
              }
              break;
            case EnumErrorCorrectionLevel.M_15:
              switch (qrInputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 5596);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 3391);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 1435);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 2331);
                  break;
              }
              break;
            case EnumErrorCorrectionLevel.Q_25:
              switch (qrInputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 3993);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 2420);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 1024);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 1663);
                  break;
              }
              break;
            case EnumErrorCorrectionLevel.H_30:
              switch (qrInputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 3057);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 1852);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 784);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 1273);
                  break;
              }
              break;
          }

          defaultText = new string('0', length);
          break;
        // GS1 QR has its own table. Several entries are a little lower than Model 2's, such as
        // 7087 against 7089 for L_7 Numeric, so the Model 2 caps must not be reused here.
        case EnumSymbolTypes.Gs1_QrCode:
          length = Math.Max(dataByteCount, 1);
          GS1QRSettings gs1QrSettings = this.ViewModel.MyData.TwoDimensionCodeSettings as GS1QRSettings;
          switch (gs1QrSettings.ErrorCorrectionLevel)
          {
            case EnumErrorCorrectionLevel.L_7:
              switch (gs1QrSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 7087);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 4295);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 1817);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 2953);
                  break;
              }
              break;
            case EnumErrorCorrectionLevel.M_15:
              switch (gs1QrSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 5595);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 3391);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 1434);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 2331);
                  break;
              }
              break;
            case EnumErrorCorrectionLevel.Q_25:
              switch (gs1QrSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 3391);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 2419);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 1023);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 1663);
                  break;
              }
              break;
            case EnumErrorCorrectionLevel.H_30:
              switch (gs1QrSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 3055);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 1852);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 783);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 1273);
                  break;
              }
              break;
          }

          defaultText = new string('0', length);
          break;
        // Micro QR supports only L, M and Q levels, with caps of a few dozen characters. For
        // example, Q_25 with Multibyte clamps anything above 5 to 5.
        case EnumSymbolTypes.MicroQr:
          length = Math.Max(dataByteCount, 1);
          MicroQRSettings microQrSettings = this.ViewModel.MyData.TwoDimensionCodeSettings as MicroQRSettings;
          switch (microQrSettings.ErrorCorrectionLevel)
          {
            case EnumMicroQRErrorCorrectionLevel.L_7:
              switch (microQrSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 35);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 21);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 9);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 15);
                  break;
              }
              break;
            case EnumMicroQRErrorCorrectionLevel.M_15:
              switch (microQrSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 30);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 18);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 8);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 13);
                  break;
              }
              break;
            case EnumMicroQRErrorCorrectionLevel.Q_25:
              switch (microQrSettings.InputMode)
              {
                case EnumInputMode.Auto:
                case EnumInputMode.Numeric:
                  length = Math.Min(length, 21);
                  break;
                case EnumInputMode.AlphaNumeric:
                  length = Math.Min(length, 13);
                  break;
                case EnumInputMode.Multibyte:
                  length = Math.Min(length, 5);
                  break;
                case EnumInputMode.Binary:
                  length = Math.Min(length, 9);
                  break;
              }
              break;
          }

          defaultText = new string('0', length);
          break;
        // For MaxiCode, the Delivery modes cap at 123 characters. Standard and Reader clamp into
        // 12..138, so a zero request becomes 1 and then 12. Without MAXICodeSettings only the
        // minimum of 1 applies.
        case EnumSymbolTypes.MaxiCode:
          length = Math.Max(dataByteCount, 1);
          if (this.ViewModel.MyData.TwoDimensionCodeSettings is MAXICodeSettings maxiCodeSettings)
          {
            switch (maxiCodeSettings.Mode)
            {
              case EnumMAXICodeMode.Delivery_Numeric:
              case EnumMAXICodeMode.Delivery_AlphaNumeric:
                length = Math.Min(length, 123);
                break;
              case EnumMAXICodeMode.Standard:
              case EnumMAXICodeMode.Reader:
                length = Math.Min(length, 138);
                length = Math.Max(length, 12);
                break;
            }
          }

          defaultText = new string('0', length);
          break;
      }

      // Each '0' is one byte in the single-byte and multibyte encodings chosen above, so the byte
      // length normally equals the character length.
      return encoding.GetBytes(defaultText);
    }

    /// <summary>
    /// Fits the symbol to the current area. It builds the symbol, asks it to OptimizeSize for the
    /// area's width and height, copies the resulting cell or module sizes back into settings, then
    /// draws. It runs only when the shape is placed and no build is in progress. All exceptions are
    /// swallowed, so a failure leaves the settings as they were at that point.
    /// </summary>
    private void OptimizeSymbolSize()
    {
      try
      {
        if (!this.IsPlaced || this.m_oDrawingSymbol != null)
          return;
        byte[] symbolData = this.GetSymbolData();
        // This assignment sets the in-progress guard before any settings are written. Settings
        // writes fire PropertyChanged, and the resulting Show calls return early instead of
        // re-entering.
        this.m_oDrawingSymbol = this.GetSymbol(symbolData);
        try
        {
          try
          {
            // When the real data fails validation, a placeholder symbol built from GetDefaultValue
            // and default settings is optimized instead, so sizing still works for invalid data.
            this.m_oDrawingSymbol = this.CreateSymbolWithErrorCheck();
          }
          catch
          {
            this.m_oDrawingSymbol = this.GetSymbol(this.GetDefaultValue(), true);
          }

          // For QR symbols, the optimized cell size is copied into QR model, Micro QR or Security
          // QR settings. It is capped at each class's CellSize.Max and written only when it
          // differs.
          if (this.m_oDrawingSymbol is QRSymbol)
          {
            QRSymbol drawingSymbol = (QRSymbol) this.m_oDrawingSymbol;
            Size size = new Size(this.ViewModel.MyData.AreaShapeWidth,
              this.ViewModel.MyData.AreaShapeHeight);
            drawingSymbol.OptimizeSize(size);
            object twoDimensionCodeSettings = this.ViewModel.MyData.TwoDimensionCodeSettings;
            if (twoDimensionCodeSettings is BaseQRModelSettings)
            {
              BaseQRModelSettings qrModelSettings = (BaseQRModelSettings) twoDimensionCodeSettings;
              if (qrModelSettings.CellSize != drawingSymbol.CellSize)
                qrModelSettings.CellSize = Math.Min(drawingSymbol.CellSize, BaseQRModelSettings.Const.CellSize.Max);
            }
            else if (twoDimensionCodeSettings is MicroQRSettings)
            {
              MicroQRSettings microQrSettings = (MicroQRSettings) twoDimensionCodeSettings;
              if (microQrSettings.CellSize != drawingSymbol.CellSize)
                microQrSettings.CellSize = Math.Min(drawingSymbol.CellSize, MicroQRSettings.Const.CellSize.Max);
            }
            else if (twoDimensionCodeSettings is SecurityQRSettings)
            {
              SecurityQRSettings securityQrSettings = (SecurityQRSettings) twoDimensionCodeSettings;
              if (securityQrSettings.CellSize != drawingSymbol.CellSize)
                securityQrSettings.CellSize = Math.Min(drawingSymbol.CellSize, SecurityQRSettings.Const.CellSize.Max);
            }
          }
          else if (this.m_oDrawingSymbol is Pdf417Symbol)
          {
            Pdf417Symbol drawingSymbol = (Pdf417Symbol) this.m_oDrawingSymbol;
            Size size = new Size(this.ViewModel.MyData.AreaShapeWidth,
              this.ViewModel.MyData.AreaShapeHeight);
            drawingSymbol.OptimizeSize(size);
            object twoDimensionCodeSettings = this.ViewModel.MyData.TwoDimensionCodeSettings;
            if (twoDimensionCodeSettings is PDF417Settings)
            {
              PDF417Settings pdF417Settings = (PDF417Settings) twoDimensionCodeSettings;
              if (pdF417Settings.MinModuleWidth != drawingSymbol.MinModuleWidth)
                pdF417Settings.MinModuleWidth = Math.Min(drawingSymbol.MinModuleWidth, PDF417Settings.Const.MinModuleWidth.Max);
              if (pdF417Settings.MinModulePitch != drawingSymbol.MinModulePitch)
                pdF417Settings.MinModulePitch = Math.Min(drawingSymbol.MinModulePitch, PDF417Settings.Const.MinModulePitch.Max);
            }
            else if (twoDimensionCodeSettings is MicroPDFSettings)
            {
              MicroPDFSettings microPdfSettings = (MicroPDFSettings) twoDimensionCodeSettings;
              if (microPdfSettings.MinModuleWidth != drawingSymbol.MinModuleWidth)
                microPdfSettings.MinModuleWidth = Math.Min(drawingSymbol.MinModuleWidth, 9);
              if (microPdfSettings.MinModulePitch != drawingSymbol.MinModulePitch)
                microPdfSettings.MinModulePitch = Math.Min(drawingSymbol.MinModulePitch, 24);
            }
          }
          else if (this.m_oDrawingSymbol is DataMatrixSymbol)
          {
            DataMatrixSymbol drawingSymbol = (DataMatrixSymbol) this.m_oDrawingSymbol;
            Size size = new Size(this.ViewModel.MyData.AreaShapeWidth,
              this.ViewModel.MyData.AreaShapeHeight);
            drawingSymbol.OptimizeSize(size);
            object twoDimensionCodeSettings = this.ViewModel.MyData.TwoDimensionCodeSettings;
            if (!(twoDimensionCodeSettings is BaseDataMatrixSettings matrixSettings))
              return;
            if (matrixSettings.CellSizeH != drawingSymbol.HorizontalCellSize)
              matrixSettings.CellSizeH = Math.Min(drawingSymbol.HorizontalCellSize, 16);
            if (matrixSettings.CellSizeV != drawingSymbol.VerticalCellSize)
              matrixSettings.CellSizeV = Math.Min(drawingSymbol.VerticalCellSize, 16);
          }

          // The draw uses the view model's error state, not whether the fallback placeholder was
          // used.
          bool isDataError = this.ViewModel.IsDataError;
          this.Show(this.m_oDrawingSymbol, isDataError);
        }
        finally
        {
          // The guard is cleared on every path, so later Show calls are not blocked.
          this.m_oDrawingSymbol = null;
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Redraws the symbol from current data. It skips the work during data init, before placement,
    /// and while another build holds m_oDrawingSymbol. Any exception is swallowed, so a failed draw
    /// leaves the previous image in place.
    /// </summary>
    private void Show()
    {
      try
      {
        if (this.ViewModel.MyData.IsBeginingInit || !this.IsPlaced || this.m_oDrawingSymbol != null)
          return;
        this.Visibility = Visibility.Visible;
        // When the object is disabled and no image exists yet, nothing is drawn. When an image
        // exists, the shape is collapsed, but the build and draw below still run.
        if (!this.IsEnableObject)
        {
          if (this.baseSymbolImage.Source == null)
            return;
          this.Visibility = Visibility.Collapsed;
        }

        bool DATAERROR;
        try
        {
          IntSize size;
          try
          {
            // A build failure switches to placeholder data with default settings and marks
            // DATAERROR. That placeholder symbol is the one drawn.
            this.m_oDrawingSymbol = this.CreateSymbolWithErrorCheck();
            DATAERROR = false;
          }
          catch
          {
            this.m_oDrawingSymbol = this.GetSymbol(this.GetDefaultValue(), true);
            DATAERROR = true;
          }

          // The area size is captured before drawing because Show(symbol, error) rewrites
          // AreaShapeWidth and AreaShapeHeight from the symbol's drawing size.
          IntSize syabolSize = this.ViewModel.MyData.AreaShapeSize;
          // Outside edit mode the tooltip shows the data decoded as text. In edit mode
          // GetSymbolData gives null, so that call is skipped.
          if (!this.ViewModel.IsEditMode)
            this.ViewModel.ToolTip = this.GetSymbolDataString();
          bool isDataError = this.ViewModel.IsDataError;
          this.Show(this.m_oDrawingSymbol, isDataError);
          // With real data, a drawing that changed the area size triggers a rebuild against the
          // new size. The symbol is redrawn only if IsDataError flipped. For example, 100x100
          // becoming 120x120 with the same error state rebuilds but does not draw again.
          if (!DATAERROR)
          {
            size = this.ViewModel.MyData.AreaShapeSize;
            if (syabolSize.Width != size.Width || syabolSize.Height != size.Height)
            {
              this.m_oDrawingSymbol = this.CreateSymbolWithErrorCheck();
              bool isDataErrorAfterResize = this.ViewModel.IsDataError;
              if (isDataError != isDataErrorAfterResize)
                this.Show(this.m_oDrawingSymbol, isDataErrorAfterResize);
            }
          }
        }
        finally
        {
          // Releases the guard even when drawing throws, so the next Show is not blocked.
          this.m_oDrawingSymbol = null;
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Renders a built symbol into the image. It picks colours, draws the symbol black on white at
    /// its native drawing size, syncs the area size to that drawing, then remaps black and white to
    /// the chosen colours. It converts the result to a BitmapSource and reapplies overlays. During
    /// data init it does nothing.
    /// </summary>
    private void Show(object symbol, bool error)
    {
      if (this.ViewModel.MyData.IsBeginingInit)
        return;
      Bitmap blackWhiteBitmap;
      bool bReverse;
      SymbolColor foreColor;
      SymbolColor backColor;
      // For one device type, GetColor supplies foreground, background and the reverse flag, based
      // on the error state and global data reference. Every other device draws plain black on
      // white with no reversal.
      if (this.m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter)
      {
        this.GetColor(error, this.ViewModel.MyData.HasGlobalDataReference, out foreColor, out backColor, out SymbolColor _, out SymbolColor _, out bReverse);
      }
      else
      {
        bReverse = false;
        this.GetObjectAttribute(error, this.ViewModel.MyData.HasGlobalInfoReference);
        foreColor = System.Windows.Media.Colors.Black;
        backColor = System.Windows.Media.Colors.White;
      }

      ShapeColor shapeForeColor = ShapeColor.FromArgb(foreColor.A, foreColor.R, foreColor.G, foreColor.B);
      ShapeColor shapeBackColor = ShapeColor.FromArgb(backColor.A, backColor.R, backColor.G, backColor.B);
      int cellSize;
      int version;

      // For QR symbols, cell size and version come from the matching settings class. Unknown
      // settings fall back to cell size 1 and version 0.
      if (symbol is QRSymbol) {
        QRSymbol qrSymbol = (QRSymbol)symbol;
        object twoDimensionCodeSettings = ViewModel.MyData.TwoDimensionCodeSettings;
        if (twoDimensionCodeSettings is QRModelOneSettings) {
          cellSize = ((BaseQRModelSettings)twoDimensionCodeSettings).CellSize;
          version = (int)((QRModelOneSettings)twoDimensionCodeSettings).Version;
        }
        else if (twoDimensionCodeSettings is QRModelTwoSettings) {
          cellSize = ((BaseQRModelSettings)twoDimensionCodeSettings).CellSize;
          version = (int)((QRModelTwoSettings)twoDimensionCodeSettings).Version;
        }
        else if (twoDimensionCodeSettings is MicroQRSettings) {
          cellSize = ((MicroQRSettings)twoDimensionCodeSettings).CellSize;
          version = (int)((MicroQRSettings)twoDimensionCodeSettings).Version;
        }
        else if (twoDimensionCodeSettings is SecurityQRSettings) {
          cellSize = ((SecurityQRSettings)twoDimensionCodeSettings).CellSize;
          version = (int)((SecurityQRSettings)twoDimensionCodeSettings).Version;
        }
        else if (twoDimensionCodeSettings is GS1QRSettings) {
          cellSize = ((BaseQRModelSettings)twoDimensionCodeSettings).CellSize;
          version = (int)((GS1QRSettings)twoDimensionCodeSettings).Version;
        }
        else {
          cellSize = 1;
          version = 0;
        }
        Size drawingSize = qrSymbol.GetDrawingSize(cellSize, version);
        // An empty drawing size means the symbol cannot be drawn. The bitmap stays null and the
        // image source is cleared below.
        if (drawingSize.IsEmpty) {
          blackWhiteBitmap = null;
        }
        else {
          // The stored area size follows the drawing size. Each dimension is written only when it
          // is positive and differs from the stored value.
          if (drawingSize.Width > 0 && this.ViewModel.MyData.AreaShapeWidth != drawingSize.Width)
            this.ViewModel.MyData.AreaShapeWidth = drawingSize.Width;
          if (drawingSize.Height > 0 && this.ViewModel.MyData.AreaShapeHeight != drawingSize.Height)
            this.ViewModel.MyData.AreaShapeHeight = drawingSize.Height;
          // The symbol is drawn on a white-filled 32bpp bitmap in pure black. These two exact
          // colours are what the remap table below replaces.
          blackWhiteBitmap = new Bitmap(drawingSize.Width, drawingSize.Height, PixelFormat.Format32bppArgb);
          using (Graphics graphics = Graphics.FromImage(blackWhiteBitmap)) {
            using (System.Drawing.Brush brush = new SolidBrush(ShapeColor.White))
              graphics.FillRectangle(brush, 0, 0, blackWhiteBitmap.Width, blackWhiteBitmap.Height);
            qrSymbol.Draw(cellSize, graphics, ShapeColor.Black, version);
          }
        }
      }
      else if (symbol is Pdf417Symbol) {
        // For PDF417 and MicroPDF, minimum module width and pitch come from settings, or 1 and 1
        // for other settings types, and set both the drawing size and the draw.
        Pdf417Symbol pdf417Symbol = (Pdf417Symbol)symbol;
        object twoDimensionCodeSettings = ViewModel.MyData.TwoDimensionCodeSettings;
        int minModuleWidth;
        int minModulePitch;
        if (twoDimensionCodeSettings is PDF417Settings) {
          PDF417Settings pdF417Settings = (PDF417Settings)twoDimensionCodeSettings;
          minModuleWidth = pdF417Settings.MinModuleWidth;
          minModulePitch = pdF417Settings.MinModulePitch;
        }
        else if (twoDimensionCodeSettings is MicroPDFSettings) {
          MicroPDFSettings microPdfSettings = (MicroPDFSettings)twoDimensionCodeSettings;
          minModuleWidth = microPdfSettings.MinModuleWidth;
          minModulePitch = microPdfSettings.MinModulePitch;
        }
        else {
          minModuleWidth = 1;
          minModulePitch = 1;
        }
        Size drawingSize = pdf417Symbol.GetDrawingSize(minModuleWidth, minModulePitch);
        if (drawingSize.IsEmpty) {
          blackWhiteBitmap = null;
        }
        else {
          if (drawingSize.Width > 0 && ViewModel.MyData.AreaShapeWidth != drawingSize.Width)
            ViewModel.MyData.AreaShapeWidth = drawingSize.Width;
          if (drawingSize.Height > 0 && ViewModel.MyData.AreaShapeHeight != drawingSize.Height)
            ViewModel.MyData.AreaShapeHeight = drawingSize.Height;
          blackWhiteBitmap = new Bitmap(drawingSize.Width, drawingSize.Height, PixelFormat.Format32bppArgb);
          using (Graphics graphics = Graphics.FromImage(blackWhiteBitmap)) {
            using (System.Drawing.Brush brush = new SolidBrush(ShapeColor.White))
              graphics.FillRectangle(brush, 0, 0, blackWhiteBitmap.Width, blackWhiteBitmap.Height);
            pdf417Symbol.Draw(minModuleWidth, minModulePitch, graphics, ShapeColor.Black);
          }
        }
      }
      else if (symbol is DataMatrixSymbol) {
        // For DataMatrix, horizontal and vertical cell sizes come from settings, or 1 and 1 when
        // the settings are not BaseDataMatrixSettings.
        DataMatrixSymbol dataMatrixSymbol = (DataMatrixSymbol)symbol;
        BaseDataMatrixSettings twoDimensionCodeSettings = ViewModel.MyData.TwoDimensionCodeSettings as BaseDataMatrixSettings;
        int horizontal;
        int vertical;
        if (twoDimensionCodeSettings == null) {
          horizontal = 1;
          vertical = 1;
        }
        else {
          horizontal = twoDimensionCodeSettings.CellSizeH;
          vertical = twoDimensionCodeSettings.CellSizeV;
        }
        Size drawingSize = dataMatrixSymbol.GetDrawingSize(horizontal, vertical);
        if (drawingSize.IsEmpty) {
          blackWhiteBitmap = null;
        }
        else {
          if (drawingSize.Width > 0 && ViewModel.MyData.AreaShapeWidth != drawingSize.Width)
            ViewModel.MyData.AreaShapeWidth = drawingSize.Width;
          if (drawingSize.Height > 0 && ViewModel.MyData.AreaShapeHeight != drawingSize.Height)
            ViewModel.MyData.AreaShapeHeight = drawingSize.Height;
          blackWhiteBitmap = new Bitmap(drawingSize.Width, drawingSize.Height, PixelFormat.Format32bppArgb);
          using (Graphics graphics = Graphics.FromImage(blackWhiteBitmap)) {
            using (System.Drawing.Brush brush = new SolidBrush(ShapeColor.White))
              graphics.FillRectangle(brush, 0, 0, blackWhiteBitmap.Width, blackWhiteBitmap.Height);
            dataMatrixSymbol.Draw(horizontal, vertical, graphics, ShapeColor.Black);
          }
        }
      }
      else if (symbol is MaxiSymbol)
      {
        // MaxiCode has no size settings. The bitmap is drawn at the native size, while the area
        // size is set to the Dpm-scaled size from GetMaxiCodeWidth and GetMaxiCodeHeight.
        MaxiSymbol maxiSymbol = (MaxiSymbol) symbol;
        Size drawingSize = maxiSymbol.GetDrawingSize();
        if (drawingSize.IsEmpty)
        {
          blackWhiteBitmap = null;
        }
        else
        {
          // The native size must be stored before the scaled getters below are read, because they
          // compute from it.
          this.m_oMaxiCodeDefaultSize.Width = drawingSize.Width;
          this.m_oMaxiCodeDefaultSize.Height = drawingSize.Height;
          if (drawingSize.Width > 0 && this.ViewModel.MyData.AreaShapeWidth != this.GetMaxiCodeWidth)
            this.ViewModel.MyData.AreaShapeWidth = this.GetMaxiCodeWidth;
          if (drawingSize.Height > 0 && this.ViewModel.MyData.AreaShapeHeight != this.GetMaxiCodeHeight)
            this.ViewModel.MyData.AreaShapeHeight = this.GetMaxiCodeHeight;
          blackWhiteBitmap = new Bitmap(drawingSize.Width, drawingSize.Height, PixelFormat.Format32bppArgb);
          using (Graphics graphics = Graphics.FromImage(blackWhiteBitmap))
          {
            using (System.Drawing.Brush brush = new SolidBrush(ShapeColor.White))
              graphics.FillRectangle(brush, 0, 0, blackWhiteBitmap.Width, blackWhiteBitmap.Height);
            maxiSymbol.Draw(graphics, ShapeColor.Black);
          }
        }
      }
      else
        blackWhiteBitmap = null;
      // The previous symbol bitmap is disposed before replacement. When nothing was drawn,
      // SymbolBitmap stays null.
      if (this.SymbolBitmap != null)
        this.SymbolBitmap.Dispose();
      this.SymbolBitmap = null;
      BitmapSource bitmapSource;
      if (blackWhiteBitmap == null)
      {
        bitmapSource = null;
      }
      else
      {
        this.SymbolBitmap = new Bitmap(blackWhiteBitmap.Width, blackWhiteBitmap.Height, PixelFormat.Format32bppArgb);
        using (Graphics graphics = Graphics.FromImage(this.SymbolBitmap))
        {
          // Remaps exact white pixels to the background colour and exact black pixels to the
          // foreground colour while copying into SymbolBitmap. With the default black-on-white
          // colours the copy is unchanged.
          ImageAttributes imageAttributes = new ImageAttributes();
          ColorMap colorMap1 = new ColorMap();
          colorMap1.OldColor = ShapeColor.White;
          colorMap1.NewColor = shapeBackColor;
          ColorMap colorMap2 = new ColorMap();
          colorMap2.OldColor = ShapeColor.Black;
          colorMap2.NewColor = shapeForeColor;
          ColorMap[] map = new ColorMap[2]
          {
            colorMap1,
            colorMap2
          };
          imageAttributes.SetRemapTable(map, ColorAdjustType.Bitmap);
          Rectangle destRect = new Rectangle(0, 0, blackWhiteBitmap.Width, blackWhiteBitmap.Height);
          graphics.DrawImage(blackWhiteBitmap, destRect, 0, 0, blackWhiteBitmap.Width, blackWhiteBitmap.Height, GraphicsUnit.Pixel, imageAttributes);
        }
        // The intermediate black-and-white bitmap is no longer needed once it has been copied into
        // SymbolBitmap.
        blackWhiteBitmap.Dispose();

        // GetHbitmap creates a GDI handle that garbage collection does not free. DeleteObject in
        // finally releases it even if the BitmapSource conversion throws.
        IntPtr hbitmap = IntPtr.Zero;
        try
        {
          hbitmap = this.SymbolBitmap.GetHbitmap();
          bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hbitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
        finally
        {
          TwoDimensionCodeShape.DeleteObject(hbitmap);
        }
      }

      this.baseSymbolImage.Source = bitmapSource;
      // Passes the combined reverse state to ShowOverlay, then keeps the current flag for the next
      // draw.
      this.ShowOverlay(bReverse | this.m_bReverse, true);
      this.m_bReverse = bReverse;
    }

    /// <summary>
    /// Builds the symbol from live data and validates it. It clears the error list, creates the
    /// symbol, computes its drawing size, then checks according to the data type. Failures add
    /// their message to the error list. The exception is rethrown only when no symbol or no drawing
    /// size exists. Otherwise the symbol is still returned, so the real symbol is drawn while the
    /// error is recorded.
    /// </summary>
    private object CreateSymbolWithErrorCheck()
    {
      Encoding encoding;
      try
      {
        encoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
        if (this.IsBinaryModeOrGs1QRCode)
        {
          EnumDataEncoding? dataEncoding = this.DataEncoding;
          EnumDataEncoding enumDataEncoding = dataEncoding.GetValueOrDefault();
          if (dataEncoding.HasValue)
          {
            switch (enumDataEncoding)
            {
              case EnumDataEncoding.UTF8:
                encoding = Encoding.UTF8;
                break;
              case EnumDataEncoding.IBM00858:
                encoding = Encoding.GetEncoding("IBM00858");
                break;
              case EnumDataEncoding.ShiftJIS:
                encoding = Encoding.GetEncoding("shift_jis");
                break;
            }
          }
        }
      }
      catch
      {
        // When the codepage lookup fails, validation falls back to Encoding.Default.
        encoding = Encoding.Default;
      }

      object symbol = null;
      Size symbolSize = Size.Empty;
      this.m_oErrorList.Clear();
      bool isFixedVersion = false;
      int version = 0;
      try
      {
        // GetSymbolData throws when data cannot be previewed outside edit mode. Symbol is still
        // null then, so the catch below rethrows and Show falls back to placeholder data.
        byte[] symbolData = this.GetSymbolData();
        symbol = this.GetSymbol(symbolData);
        if (symbol is QRSymbol)
        {
          object twoDimensionCodeSettings = this.ViewModel.MyData.TwoDimensionCodeSettings;
          int cellSize;
          if (twoDimensionCodeSettings is QRModelOneSettings)
          {
            cellSize = ((BaseQRModelSettings) twoDimensionCodeSettings).CellSize;
            version = (int) ((QRModelOneSettings) twoDimensionCodeSettings).Version;
          }
          else if (twoDimensionCodeSettings is QRModelTwoSettings)
          {
            cellSize = ((BaseQRModelSettings) twoDimensionCodeSettings).CellSize;
            version = (int) ((QRModelTwoSettings) twoDimensionCodeSettings).Version;
          }
          else if (twoDimensionCodeSettings is MicroQRSettings)
          {
            cellSize = ((MicroQRSettings) twoDimensionCodeSettings).CellSize;
            version = (int) ((MicroQRSettings) twoDimensionCodeSettings).Version;
          }
          else if (twoDimensionCodeSettings is SecurityQRSettings)
          {
            cellSize = ((SecurityQRSettings) twoDimensionCodeSettings).CellSize;
            version = (int) ((SecurityQRSettings) twoDimensionCodeSettings).Version;
          }
          else
          {
            if (twoDimensionCodeSettings is GS1QRSettings)
            {
              cellSize = ((BaseQRModelSettings) twoDimensionCodeSettings).CellSize;
              version = (int) ((GS1QRSettings) twoDimensionCodeSettings).Version;
            }
            else
            {
              cellSize = 1;
              version = 0;
            }
          }

          // A positive version means the settings fix the QR version. The check later compares it
          // with the version the symbol actually chose. This flag is only ever set for QR symbols,
          // so the QRSymbol casts below run only for them.
          isFixedVersion = version > 0;
          symbolSize = ((QRSymbol) symbol).GetDrawingSize(cellSize, version);
        }
        else if (symbol is Pdf417Symbol)
        {
          object twoDimensionCodeSettings = this.ViewModel.MyData.TwoDimensionCodeSettings;
          int modulewidth;
          int modulePitch;
          if (twoDimensionCodeSettings is PDF417Settings)
          {
            PDF417Settings pdF417Settings = (PDF417Settings) twoDimensionCodeSettings;
            modulewidth = pdF417Settings.MinModuleWidth;
            modulePitch = pdF417Settings.MinModulePitch;
          }
          else if (twoDimensionCodeSettings is MicroPDFSettings)
          {
            MicroPDFSettings microPdfSettings = (MicroPDFSettings) twoDimensionCodeSettings;
            modulewidth = microPdfSettings.MinModuleWidth;
            modulePitch = microPdfSettings.MinModulePitch;
          }
          else
          {
            modulewidth = 1;
            modulePitch = 1;
          }

          symbolSize = ((Pdf417Symbol) symbol).GetDrawingSize(modulewidth, modulePitch);
        }
        else if (symbol is DataMatrixSymbol)
        {
          BaseDataMatrixSettings twoDimensionCodeSettings =
            this.ViewModel.MyData.TwoDimensionCodeSettings as BaseDataMatrixSettings;
          int cellSizeH;
          int cellSizeV;
          if (twoDimensionCodeSettings == null)
          {
            cellSizeH = 1;
            cellSizeV = 1;
          }
          else
          {
            cellSizeH = twoDimensionCodeSettings.CellSizeH;
            cellSizeV = twoDimensionCodeSettings.CellSizeV;
          }

          symbolSize = ((DataMatrixSymbol) symbol).GetDrawingSize(cellSizeH, cellSizeV);
        }
        else if (symbol is MaxiSymbol)
        {
          symbolSize = ((MaxiSymbol) symbol).GetDrawingSize();
        }
        else
          symbolSize = Size.Empty;

        // Data types other than Paste and Variable return the symbol without any validation.
        if (this.ViewModel.MyData.DataType != EnumDataType.Paste)
        {
          if (this.ViewModel.MyData.DataType == EnumDataType.Variable)
          {
            string dataName;
            if (!this.ViewModel.CheckVariable(out dataName))
            {
              // A failed variable check uses the returned data name as the error message.
              throw new InvalidOperationException(dataName);
            }
            else
            {
              // For example, a version fixed at 5 whose data makes the symbol choose version 7
              // fails with "Invalid Version Data". The symbol is still returned, because it and
              // its size exist.
              if (isFixedVersion && version != ((QRSymbol) symbol).Version)
                throw new InvalidOperationException("Invalid Version Data");
              dataName = "Variable Data";
              LibUI.ValidateSymbolData(this.GetSymbolData(), dataName, this.ViewModel.MyData, encoding);
              if (symbolSize.IsEmpty)
                throw new InvalidOperationException("Invalid Variable Data");
            }

            return symbol;
          }
          else
            return symbol;
        }
        // For Paste data, it validates the bytes, then the fixed version, then the drawing size,
        // and finally CheckPasteData with the selected encoding. Any of these can reject the data.
        string pasteDataName = "Paste Data";
        LibUI.ValidateSymbolData(this.GetSymbolData(), pasteDataName, this.ViewModel.MyData, encoding);
        if (isFixedVersion && version != ((QRSymbol) symbol).Version)
          throw new InvalidOperationException("Invalid Version Data");
        if (symbolSize.IsEmpty)
          throw new InvalidOperationException("Invalid Paste Data");
        if (this.ViewModel.CheckPasteData(encoding))
          return symbol;
        throw new InvalidOperationException("Invalid Paste Data");
      }
      catch (Exception ex)
      {
        // The message is recorded first. The rethrow happens only when nothing drawable was
        // produced, which is what makes Show switch to the placeholder.
        this.m_oErrorList.AddItem(ex.Message);
        if (symbol == null || symbolSize.IsEmpty)
          throw;
      }

      return symbol;
    }

    /// <summary>
    /// Creates a symbol object by trying each family in turn: QR, PDF417/MicroPDF, DataMatrix, then
    /// MaxiCode. The getters for a non-matching type throw InvalidOperationException, which is
    /// caught so the next family is tried, and null is returned when none matches. Other exception
    /// types propagate. With bDefaultSymbolData, the PDF, DataMatrix and MaxiCode families use
    /// default settings, while QR still reads the current settings.
    /// </summary>
    private object GetSymbol(byte[] data, bool bDefaultSymbolData = false)
    {
      Encoding encoding;
      try
      {
        encoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
        if (this.IsBinaryModeOrGs1QRCode)
        {
          EnumDataEncoding? dataEncoding = this.DataEncoding;
          EnumDataEncoding enumDataEncoding = dataEncoding.GetValueOrDefault();
          if (dataEncoding.HasValue)
          {
            switch (enumDataEncoding)
            {
              case EnumDataEncoding.UTF8:
                encoding = Encoding.UTF8;
                break;
              case EnumDataEncoding.IBM00858:
                encoding = Encoding.GetEncoding("IBM00858");
                break;
              case EnumDataEncoding.ShiftJIS:
                encoding = Encoding.GetEncoding("shift_jis");
                break;
            }
          }
        }
      }
      catch
      {
        // Encoding.Default is used when the codepage lookup fails. Only the MaxiCode postcode is
        // encoded here.
        encoding = Encoding.Default;
      }

      object symbol = null;
      if (symbol == null)
      {
        try
        {
          LanbeVo.Designer.Drawing.QRSymbol.SymbolTypes symbolType = this.GetQRSymbolType();
          LanbeVo.Designer.Drawing.QRSymbol.ErrorCorrectionLevelTypes correctionLevel =
            this.GetQRErrorCorrectionLevel();
          QRSymbol.ModeTypes mode = this.GetQRMode();
          // Security QR is created with the QR2 symbol type. Its error level and input mode still
          // come from SecurityQRSettings.
          if (symbolType == QRSymbol.SymbolTypes.SecurityQR)
            symbolType = QRSymbol.SymbolTypes.QR2;

          symbol = new QRSymbol(symbolType, correctionLevel, mode, data, null, null);
        }
        catch (InvalidOperationException)
        {
        }
      }

      if (symbol == null)
      {
        try
        {
          Pdf417Symbol.SymbolTypes pdf417SymbolType = this.GetPdf417SymbolType();
          object settings = null;
          // For placeholder drawing, default PDF417 or MicroPDF settings replace the user's, so
          // placeholder data is not rejected by user limits such as a fixed line count.
          if (bDefaultSymbolData)
          {
            switch (pdf417SymbolType)
            {
              case Pdf417Symbol.SymbolTypes.Pdf417:
                settings = PDF417Settings.GetDefaultData();
                break;
              case Pdf417Symbol.SymbolTypes.MicroPdf417:
                settings = MicroPDFSettings.GetDefaultData();
                break;
            }
          }
          else
            settings = this.ViewModel.MyData.TwoDimensionCodeSettings;
          // The five PDF parameters are read through helpers that accept only PDF417Settings or
          // MicroPDFSettings. Any other object throws and moves the search on to DataMatrix.
          int pdf417SecurityLevel = this.GetPdf417SecurityLevel(settings);
          int pdf417DataCodeWord = this.GetPdf417DataCodeWord(settings);
          int pdf417SymbolLineCount = this.GetPdf417SymbolLineCount(settings);
          bool pdf417Reduced = this.GetPdf417Reduced(settings);
          bool pdf417BinaryMode = this.GetPdf417BinaryMode(settings);
          symbol = new Pdf417Symbol(pdf417SymbolType, pdf417SecurityLevel, pdf417DataCodeWord,
            pdf417SymbolLineCount, pdf417Reduced, pdf417BinaryMode, data);
        }
        catch (InvalidOperationException)
        {
        }
      }

      if (symbol == null)
      {
        try
        {
          DataMatrixSymbol.SymbolTypes dataMatrixSymbolType = this.GetDataMatrixSymbolType();
          BaseDataMatrixSettings matrixSettings = null;
          if (bDefaultSymbolData)
            matrixSettings = BaseDataMatrixSettings.GetDefaultData();
          else
            matrixSettings = this.ViewModel.MyData.TwoDimensionCodeSettings as BaseDataMatrixSettings;
          // Settings of a non-DataMatrix type throw here, so the search moves on to MaxiCode.
          if (matrixSettings == null)
            throw new InvalidOperationException();
          symbol = new DataMatrixSymbol(dataMatrixSymbolType, matrixSettings.CellParLine,
            matrixSettings.LineCount, data, matrixSettings.AutoNullCount);
        }
        catch (InvalidOperationException)
        {
        }
      }

      if (symbol == null)
      {
        try
        {
          MaxiSymbol.ModeTypes maxiMode = this.GetMaxiMode();
          MAXICodeSettings maxiCodeSettings =
            !bDefaultSymbolData ? this.ViewModel.MyData.TwoDimensionCodeSettings as MAXICodeSettings : MAXICodeSettings.GetDefaultData();
          if (maxiCodeSettings == null)
            throw new InvalidOperationException();
          // The postcode text is turned into bytes with the selected encoding before being passed
          // to the MaxiCode constructor.
          byte[] postCode = encoding.GetBytes(maxiCodeSettings.PostCode);
          symbol = new MaxiSymbol(maxiMode, postCode, maxiCodeSettings.ServiceClass,
            maxiCodeSettings.CountryCode, data);
        }
        catch (InvalidOperationException)
        {
        }
      }

      return symbol;
    }

    /// <summary>
    /// Maps the designer symbol type to a QR symbol type. Non-QR types throw
    /// InvalidOperationException, which tells GetSymbol to try the next family.
    /// </summary>
    private QRSymbol.SymbolTypes GetQRSymbolType()
    {
      switch (this.ViewModel.MyData.TwoDimensionCodeType)
      {
        case EnumSymbolTypes.QrCode_Model1:
          return QRSymbol.SymbolTypes.QR1;
        case EnumSymbolTypes.QrCode_Model2:
          return QRSymbol.SymbolTypes.QR2;
        case EnumSymbolTypes.MicroQr:
          return QRSymbol.SymbolTypes.MicroQR;
        case EnumSymbolTypes.SecurityQr:
          return QRSymbol.SymbolTypes.SecurityQR;
        case EnumSymbolTypes.Gs1_QrCode:
          return QRSymbol.SymbolTypes.GS1QR;
        default:
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Maps error correction levels to the library's types. QR model and Security QR settings use
    /// the four-level enum, Micro QR uses its own three-level enum, and anything else throws.
    /// </summary>
    private QRSymbol.ErrorCorrectionLevelTypes GetQRErrorCorrectionLevel()
    {
      object twoDimensionCodeSettings = this.ViewModel.MyData.TwoDimensionCodeSettings;
      if (twoDimensionCodeSettings is BaseQRModelSettings || twoDimensionCodeSettings is SecurityQRSettings)
      {
        EnumErrorCorrectionLevel errorCorrectionLevel;
        if (twoDimensionCodeSettings is BaseQRModelSettings)
          errorCorrectionLevel = ((BaseQRModelSettings) twoDimensionCodeSettings).ErrorCorrectionLevel;
        else if (twoDimensionCodeSettings is SecurityQRSettings)
          errorCorrectionLevel = ((SecurityQRSettings) twoDimensionCodeSettings).ErrorCorrectionLevel;
        else
          throw new InvalidOperationException();
        switch (errorCorrectionLevel)
        {
          case EnumErrorCorrectionLevel.L_7:
            return QRSymbol.ErrorCorrectionLevelTypes.L7;
          case EnumErrorCorrectionLevel.M_15:
            return QRSymbol.ErrorCorrectionLevelTypes.M15;
          case EnumErrorCorrectionLevel.Q_25:
            return QRSymbol.ErrorCorrectionLevelTypes.Q25;
          case EnumErrorCorrectionLevel.H_30:
            return QRSymbol.ErrorCorrectionLevelTypes.H30;
          default:
            throw new InvalidOperationException();
        }
      }
      else if (twoDimensionCodeSettings is MicroQRSettings)
      {
        EnumMicroQRErrorCorrectionLevel errorCorrectionLevel = ((MicroQRSettings) twoDimensionCodeSettings).ErrorCorrectionLevel;
        switch (errorCorrectionLevel)
        {
          case EnumMicroQRErrorCorrectionLevel.L_7:
            return QRSymbol.ErrorCorrectionLevelTypes.L7;
          case EnumMicroQRErrorCorrectionLevel.M_15:
            return QRSymbol.ErrorCorrectionLevelTypes.M15;
          case EnumMicroQRErrorCorrectionLevel.Q_25:
            return QRSymbol.ErrorCorrectionLevelTypes.Q25;
          default:
            throw new InvalidOperationException();
        }
      }
      else
        throw new InvalidOperationException();
    }

    /// <summary>
    /// Maps the input mode of QR model, Security QR or Micro QR settings one-to-one to the
    /// library's mode types. Other settings, or an unlisted mode, throw.
    /// </summary>
    private QRSymbol.ModeTypes GetQRMode()
    {
      object twoDimensionCodeSettings = this.ViewModel.MyData.TwoDimensionCodeSettings;
      EnumInputMode inputMode;
      if (twoDimensionCodeSettings is BaseQRModelSettings)
        inputMode = ((BaseQRModelSettings)twoDimensionCodeSettings).InputMode;
      else if (twoDimensionCodeSettings is SecurityQRSettings)
        inputMode = ((SecurityQRSettings)twoDimensionCodeSettings).InputMode;
      else if (twoDimensionCodeSettings is MicroQRSettings)
        inputMode = ((MicroQRSettings)twoDimensionCodeSettings).InputMode;
      else
        throw new InvalidOperationException();
      switch (inputMode)
      {
        case EnumInputMode.Auto:
          return QRSymbol.ModeTypes.Auto;
        case EnumInputMode.Numeric:
          return QRSymbol.ModeTypes.Numeric;
        case EnumInputMode.AlphaNumeric:
          return QRSymbol.ModeTypes.AlphaNumeric;
        case EnumInputMode.Multibyte:
          return QRSymbol.ModeTypes.Multibyte;
        case EnumInputMode.Binary:
          return QRSymbol.ModeTypes.Binary;
        default:
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Only PDF417 and MicroPDF map to PDF symbol types. Other types throw so GetSymbol continues.
    /// </summary>
    private Pdf417Symbol.SymbolTypes GetPdf417SymbolType()
    {
      switch (this.ViewModel.MyData.TwoDimensionCodeType)
      {
        case EnumSymbolTypes.Pdf417:
          return Pdf417Symbol.SymbolTypes.Pdf417;
        case EnumSymbolTypes.MicroPdf:
          return Pdf417Symbol.SymbolTypes.MicroPdf417;
        default:
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// MicroPDF always passes security level 0. PDF417 passes its configured level.
    /// </summary>
    private int GetPdf417SecurityLevel(object twoDimensionCodeSettings)
    {
      int pdf417SecurityLevel;
      if (twoDimensionCodeSettings is PDF417Settings)
        pdf417SecurityLevel = ((PDF417Settings)twoDimensionCodeSettings).SecurityLevel;
      else if (twoDimensionCodeSettings is MicroPDFSettings)
        pdf417SecurityLevel = 0;
      else
        throw new InvalidOperationException();
      return pdf417SecurityLevel;
    }

    /// <summary>
    /// For PDF417, automatic data codewords are passed as 0. MicroPDF passes its stored value
    /// unchanged.
    /// </summary>
    private int GetPdf417DataCodeWord(object twoDimensionCodeSettings)
    {
      int pdf417DataCodeWord;
      if (twoDimensionCodeSettings is PDF417Settings)
      {
        PDF417Settings pdF417Settings = twoDimensionCodeSettings as PDF417Settings;
        pdf417DataCodeWord = pdF417Settings.IsAutoDataCodeWord ? 0 : pdF417Settings.DataCodeWord;
      }
      else if (twoDimensionCodeSettings is MicroPDFSettings)
        pdf417DataCodeWord = ((MicroPDFSettings)twoDimensionCodeSettings).DataCodeWord;
      else
        throw new InvalidOperationException();
      return pdf417DataCodeWord;
    }

    /// <summary>
    /// For PDF417, an automatic line count is passed as 0. MicroPDF passes its stored count
    /// unchanged.
    /// </summary>
    private int GetPdf417SymbolLineCount(object twoDimensionCodeSettings)
    {
      int pdf417SymbolLineCount;
      if (twoDimensionCodeSettings is PDF417Settings)
      {
        PDF417Settings pdF417Settings = (PDF417Settings) twoDimensionCodeSettings;
        pdf417SymbolLineCount = pdF417Settings.IsAutoSymbolLineCount ? 0 : pdF417Settings.SymbolLineCount;
      }
      else if (twoDimensionCodeSettings is MicroPDFSettings)
        pdf417SymbolLineCount = ((MicroPDFSettings) twoDimensionCodeSettings).SymbolLineCount;
      else
        throw new InvalidOperationException();
      return pdf417SymbolLineCount;
    }

    /// <summary>
    /// The reduced flag comes from PDF417's truncation setting. MicroPDF always passes false.
    /// </summary>
    private bool GetPdf417Reduced(object twoDimensionCodeSettings)
    {
      bool pdf417Reduced;
      if (twoDimensionCodeSettings is PDF417Settings)
        pdf417Reduced = ((PDF417Settings) twoDimensionCodeSettings).IsTruncationPrint;
      else if (twoDimensionCodeSettings is MicroPDFSettings)
        pdf417Reduced = false;
      else
        throw new InvalidOperationException();
      return pdf417Reduced;
    }

    /// <summary>
    /// Binary mode is passed only for MicroPDF in Binary mode. PDF417 always passes false.
    /// </summary>
    private bool GetPdf417BinaryMode(object twoDimensionCodeSettings)
    {
      bool pdf417BinaryMode;
      if (twoDimensionCodeSettings is PDF417Settings)
        pdf417BinaryMode = false;
      else if (twoDimensionCodeSettings is MicroPDFSettings)
        pdf417BinaryMode = ((MicroPDFSettings) twoDimensionCodeSettings).Mode == EnumMicroPDFMode.Binary;
      else
        throw new InvalidOperationException();
      return pdf417BinaryMode;
    }

    /// <summary>
    /// Plain and GS1 DataMatrix map to their symbol types. Other types throw so GetSymbol moves on
    /// to MaxiCode.
    /// </summary>
    private DataMatrixSymbol.SymbolTypes GetDataMatrixSymbolType()
    {
      switch (this.ViewModel.MyData.TwoDimensionCodeType)
      {
        case EnumSymbolTypes.DataMatrix:
          return DataMatrixSymbol.SymbolTypes.DataMatrixECC200;
        case EnumSymbolTypes.Gs1_DataMatrix:
          return DataMatrixSymbol.SymbolTypes.GS1DataMatrix;
        default:
          throw new InvalidOperationException();
      }
    }

    /// <summary>
    /// Maps the four MaxiCode modes to the library's modes. Non-MaxiCode settings or an unlisted
    /// mode throw.
    /// </summary>
    private MaxiSymbol.ModeTypes GetMaxiMode()
    {
      MaxiSymbol.ModeTypes maxiMode;
      if (!(this.ViewModel.MyData.TwoDimensionCodeSettings is MAXICodeSettings twoDimensionCodeSettings))
        throw new InvalidOperationException();
      switch (twoDimensionCodeSettings.Mode)
      {
        case EnumMAXICodeMode.Delivery_Numeric:
          maxiMode = MaxiSymbol.ModeTypes.DeliveryNumeric;
          break;
        case EnumMAXICodeMode.Delivery_AlphaNumeric:
          maxiMode = MaxiSymbol.ModeTypes.DeliveryAlphaNumeric;
          break;
        case EnumMAXICodeMode.Standard:
          maxiMode = MaxiSymbol.ModeTypes.Standard;
          break;
        case EnumMAXICodeMode.Reader:
          maxiMode = MaxiSymbol.ModeTypes.Reader;
          break;
        default:
          throw new InvalidOperationException();
      }

      return maxiMode;
    }

    /// <summary>
    /// Returns null in edit mode, preview bytes when CanPreview is true, and throws
    /// InvalidOperationException otherwise. That exception is what pushes
    /// CreateSymbolWithErrorCheck and Show onto the placeholder path.
    /// </summary>
    private byte[] GetSymbolData()
    {
      if (this.ViewModel.IsEditMode)
        return null;
      if (this.ViewModel.MyData.CanPreview)
        return this.ViewModel.MyData.GetPreviewDataByte(false);
      throw new InvalidOperationException();
    }

    /// <summary>
    /// Decodes the symbol bytes for the tooltip with the same encoding rule and an Encoding.Default
    /// fallback. Show calls it only outside edit mode, where GetSymbolData does not return null.
    /// </summary>
    public string GetSymbolDataString()
    {
      byte[] symbolData = this.GetSymbolData();
      Encoding encoding;
      try
      {
        encoding = Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage);
        if (this.IsBinaryModeOrGs1QRCode)
        {
          EnumDataEncoding? dataEncoding = this.DataEncoding;
          EnumDataEncoding enumDataEncoding = dataEncoding.GetValueOrDefault();
          if (dataEncoding.HasValue)
          {
            switch (enumDataEncoding)
            {
              case EnumDataEncoding.UTF8:
                encoding = Encoding.UTF8;
                break;
              case EnumDataEncoding.IBM00858:
                encoding = Encoding.GetEncoding("IBM00858");
                break;
              case EnumDataEncoding.ShiftJIS:
                encoding = Encoding.GetEncoding("shift_jis");
                break;
            }
          }
        }
      }
      catch
      {
        encoding = Encoding.Default;
      }

      return encoding.GetString(symbolData);
    }

    /// <summary>
    /// Reacts to data property changes after the base handler. A replaced settings object is
    /// subscribed and triggers re-optimization and a redraw. Area size or type changes also
    /// re-optimize. Width, height and mouse-operation changes are ignored, and every other change
    /// only redraws.
    /// </summary>
    protected override void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      base.Data_PropertyChanged(sender, e);
      switch (e.PropertyName)
      {
        case "TwoDimensionCodeSettings":
          if (this.ViewModel.MyData.TwoDimensionCodeSettings is INotifyPropertyChanged twoDimensionCodeSettings)
            twoDimensionCodeSettings.PropertyChanged +=
              new PropertyChangedEventHandler(this.TwoDimensionCodeSettings_PropertyChanged);
          this.OptimizeSymbolSize();
          this.Show();
          break;
        // Show and OptimizeSymbolSize themselves write AreaShapeWidth and AreaShapeHeight, so
        // ignoring these names keeps a draw from triggering another one.
        case "CanMouseOperation":
        case "AreaShapeWidth":
        case "AreaShapeHeight":
          break;
        case "AreaShapeSize":
        case "TwoDimensionCodeType":
          this.OptimizeSymbolSize();
          this.Show();
          break;
        default:
          this.Show();
          break;
      }
    }

    /// <summary>
    /// Any change inside the settings object triggers a redraw. During a build or data init, Show
    /// returns early because of its guards.
    /// </summary>
    private void TwoDimensionCodeSettings_PropertyChanged(
      object sender,
      PropertyChangedEventArgs e)
    {
      this.Show();
    }

  }
}
