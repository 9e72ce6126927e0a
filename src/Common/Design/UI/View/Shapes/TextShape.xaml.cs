/*
 * Displays one text object of a label design as a WPF shape and builds a standalone copy of it for
 * printing. Show is the central render step: it copies font parameters from the object's font
 * settings into ctlCustomText, sizes border1, canvas1 and cnvBackGround, sets the rotation, picks
 * the colors, builds the brush through TextShapeDrawing.GetBrush and redraws the overlays.
 * OnRefresh, OnPlaced, OnPrinterChanged, the Loaded event and the two property-change handlers all
 * lead into Show. m_bCanShowPropertyChanged is cleared around each DotSize assignment so that size
 * changes made inside Show do not start another Show. GetPrintUIElement renders a temporary shape
 * and, for bitmap printing, rasterizes it to an image at the requested DPI.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Controls;
using System.Windows.Markup;
using System.Windows.Documents;
using System.IO;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes {
  /// <summary>
  /// テキストシェイプ
  /// </summary>
  public partial class TextShape : AreaShapeBase, IDisposable {
    /// <summary>
    /// Passed to ClearRenderErrorStatus and ShowRenderErrorStatus on every render, so it decides
    /// how the render error state is shown.
    /// </summary>
    public bool IsEditing = false;
    /// <summary>
    /// Foreground color found by the last color step in Show. It is the base text color in
    /// CreateBrush, the "on" color of the reverse overlay, and the color reported by
    /// GetIntersectReverse.
    /// </summary>
    private Color m_oColor;
    /// <summary>
    /// Background color found by the same step in Show. It is the "off" color of the reverse
    /// overlay and the brush background for devices other than the one tested in CreateBrush.
    /// </summary>
    private Color m_oOffColor;
    /// <summary>
    /// Keeps bIsAvailableBackGround from the previous Show. Show passes (current OR previous) to
    /// ShowOverlay, so the back-object overlay is drawn once more on the render where the
    /// background goes away. TextShape_Loaded also reads it to decide whether a full refresh is
    /// needed.
    /// </summary>
    private bool m_bReverse = false;

    /// <summary>
    /// Cleared only while DotSize is assigned, so that the change notifications this raises are
    /// ignored by both handlers and cannot re-enter Show.
    /// </summary>
    [NonSerialized]
    protected bool m_bCanShowPropertyChanged = true;

    /// <summary>
    /// The font-settings object whose PropertyChanged is currently hooked. It is kept so the
    /// handler can be detached when the settings object is replaced or the control unloads.
    /// </summary>
    private MLDataBase m_oFontTypeSettings = null;
    /// <summary>
    /// Result of the last CreateBrush. It is set to null by SetRenderErrorStatus, so
    /// GetAreaShapeBrush returns null until a later render succeeds.
    /// </summary>
    private Brush m_oBrush = null;
    /// <summary>
    /// Foreground and background that m_oBrush was built with. CreateBrush compares against these
    /// to skip a rebuild when only the overlay needs refreshing.
    /// </summary>
    private Color m_oBrushColor;
    private Color m_oBrushOffColor;
    /// <summary>
    /// Static, so the one lock is shared by every TextShape instance, and InitializeComponent runs
    /// for only one instance at a time.
    /// </summary>
    private static object m_oLockObject = new object();
    /// <summary>
    /// Set only by GetPrintUIElement. It makes Show rethrow render exceptions to the print caller
    /// instead of switching to the on-screen error state.
    /// </summary>
    protected bool m_bIsPrintUIElement = false;
    /// <summary>
    /// TextShapeオブジェクトを初期化します
    /// </summary>
    public TextShape()
      : base(EnumShapeType.Text, null, null, EnumEffectType.None) {
    }

    /// <summary>
    /// TextShapeオブジェクトを初期化します
    /// </summary>
    /// <param name="oTextViewModel"></param>
    /// <param name="oViewModel"></param>
    /// <param name="oEffectType"></param>
    public TextShape(TextViewModelBase oTextViewModel, DesignViewModelBase oViewModel, EnumEffectType oEffectType = EnumEffectType.None)
      : base(EnumShapeType.Text, oTextViewModel, oViewModel, oEffectType) {
      // 初期化は排他制御して行う
      lock (m_oLockObject) {
        // The lock wraps only InitializeComponent. The model fix-ups below run outside it.
        InitializeComponent();
      }
      // フォントタイプがプリンタフォントかつカラープリンターの場合、
      // Windowsフォント(TrueType)へ強制的に切り替える
      if (oTextViewModel.MyData.FontType == EnumFontType.Printer && oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter) {
        oTextViewModel.MyData.FontType = EnumFontType.Windows;
        // FontType and FontTypeSettings are replaced together. Show chooses its parameter setter
        // by the runtime type of FontTypeSettings, while IsVerticalLine goes by FontType, so the
        // two must agree.
        oTextViewModel.MyData.FontTypeSettings = WindowsFontSettings.CreateDefaultDataInstance();
      }

      m_bReverse = false;
      m_oColor = Colors.Black;
      // Capability flags for the base shape: a text shape accepts dropped variables and can be
      // moved on X and rotated.
      CanDropVariable = true;
      CanMoveX = true;
      CanRotate = true;
      // Missing color settings are filled with defaults (black text, transparent line and
      // background). OnPlaced and TextShape_Loaded subscribe to the PropertyChanged of all three,
      // and Show reads their PrintColor, with no null checks.
      if (oTextViewModel.MyData.ForeGroundColor == null) {
        oTextViewModel.MyData.ForeGroundColor = new ObjectColorSettings(Colors.Black);
      }
      if (oTextViewModel.MyData.LineColor == null) {
        oTextViewModel.MyData.LineColor = new ObjectColorSettings(Colors.Transparent);
      }
      if (oTextViewModel.MyData.BackGroundColor == null) {
        oTextViewModel.MyData.BackGroundColor = new ObjectColorSettings(Colors.Transparent);
      }
    }

    /// <summary>
    /// ＶＭの参照を取得します
    /// </summary>
    public TextViewModelBase ViewModel {
      // Null when DataContext is not a TextViewModelBase. Most members here dereference it without
      // a check.
      get { return DataContext as TextViewModelBase; }
    }

    /// <summary>
    /// オブジェクトを有効にするかを判定します
    /// </summary>
    /// <remarks>
    /// 編集モードの時は常に有効
    /// </remarks>
    public override bool IsEnableObject {
      // In edit mode the object is always enabled. In preview it depends on CanPreview. This gates
      // the reverse overlay, border visibility, the background and GetAreaShapeBrush.
      get { return ViewModel.IsEditMode || ViewModel.MyData.CanPreview; }
    }

    public bool CanEditText {
      // Read-only pass-through to the model's CanEditText flag.
      get { return ViewModel.MyData.CanEditText; }
    }

    public string EditText {
      // EditText reads and writes the model's PasteText directly, with no local copy.
      get { return ViewModel.MyData.PasteText; }
      set { ViewModel.MyData.PasteText = value; }
    }

    /// <summary>
    /// プリンタフォント幅を取得します
    /// </summary>
    public int PrinterVerticalWidth {
      // Returns 0 in each of these cases: no view model or printer, a font type other than
      // Printer, no printer font whose model matches FontName, or settings that are not
      // PrinterFontSettings. Otherwise the width comes from the settings for the matched font.
      get {
        int nWidth = 0;
        if (m_oViewModel == null || m_oViewModel.Printer == null) {
          return nWidth;
        }

        if (ViewModel.MyData.FontType == EnumFontType.Printer) {
          Font[] oFonts = this.m_oViewModel.Printer.PrinterInfo.Fonts;
          // The first printer font whose FontBasic.Model equals the font name is used. Later
          // duplicates are ignored.
          Font oTargetFont = oFonts.Where(oFont => oFont.FontBasic.Model == ViewModel.MyData.FontName.ToString()).FirstOrDefault();

          if (oTargetFont != null) {
            // 選択したフォント
            PrinterFontSettings oSettings = ViewModel.MyData.FontTypeSettings as PrinterFontSettings;
            if (oSettings == null) {
              return nWidth;
            }

            // ラスタ縦横比と等倍縦の倍率から縦フォント幅を求める
            nWidth = oSettings.GetVerticalFontRealWidth(oTargetFont);
          }
        }

        return nWidth;
      }
    }

    /// <summary>
    /// X座標を取得します
    /// </summary>
    public override int DotX {
      // Only for a printer font laid out as a single vertical line. At 0° DotXOffset is subtracted
      // and at 180° it is added; 90° and 270° are left to DotY. Example: AreaShapeWidth 100 and a
      // vertical font width of 40 give an offset of 60, so at 0° DotX becomes base.DotX − 60.
      get {
        int nResult = base.DotX;
        if(ViewModel.MyData.FontType == EnumFontType.Printer && IsVerticalLine()) {
          int nXOffsetValue = DotXOffset;
          // 0度や180度回転した場合は調整をする。
          if(Rotation == EnumRotation.Rotation0) {
            nResult = base.DotX - nXOffsetValue;
          }
          else if(Rotation == EnumRotation.Rotation180) {
            nResult = base.DotX + nXOffsetValue;
          }
        }
        return nResult;

      }
    }
    /// <summary>
    /// 縦一行の場合の座標オフセットを取得します
    /// </summary>
    public override int DotXOffset {
      // The area width minus the real width of the vertical printer font, that is, the unused
      // horizontal space. Example: 100 − 40 = 60. It is 0 unless the font is a vertical printer
      // font.
      get {
        if(ViewModel.MyData.FontType == EnumFontType.Printer && IsVerticalLine()) {
          return ViewModel.MyData.AreaShapeWidth - this.PrinterVerticalWidth;
        }
        return 0;
      }
    }

    /// <summary>
    /// Y座標を取得します
    /// </summary>
    public override int DotY {
      get {
        int nResult = base.DotY;
        if(ViewModel.MyData.FontType == EnumFontType.Printer && IsVerticalLine()) {
          // The same horizontal offset is applied on the Y axis here. It is added at 90° and
          // subtracted at 270°, so each of the four rotations shifts exactly one axis.
          int nYOffsetValue = DotXOffset;
          // 90や270度回転した場合は調整をする。
          if(Rotation == EnumRotation.Rotation90) {
            nResult = base.DotY + nYOffsetValue;
          }
          else if(Rotation == EnumRotation.Rotation270) {
            nResult = base.DotY - nYOffsetValue;
          }
        }
        return nResult;
      }
    }

    /// <summary>
    /// プレビュー時の変換
    /// </summary>
    private bool IsRenderedDisplayResolution  // DisplayResolution Rendering
    {
      // True for printer-font settings or a color-printer device. Show then uses a text scale of
      // exactly 1, and the value is also passed to the Windows-font parameter builders.
      get {
        if (this.ViewModel.MyData.FontTypeSettings is PrinterFontSettings) {
          return true;
        }

        if (this.m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter) {
          return true;
        }

        return false;
      }
    }

    /// <summary>
    /// 印刷用の出力オブジェクトを生成する
    /// </summary>
    /// <param name="oDesignViewModel">デザインビューモデル</param>
    /// <param name="bIsSheetRotated"></param>
    /// <param name="bIsMirrorRotated"></param>
    /// <param name="ObjectData">オブジェクトデータ</param>
    /// <param name="dDpi"></param>
    /// <param name="eWindowsFontPrintType">Windowsフォント印字種別</param>
    /// <param name="oUI">出力オブジェクト</param>
    /// <param name="oRelativeShapePlace">相対位置座標</param>
    public static void GetPrintUIElement(DesignViewModelBase oDesignViewModel, bool bIsSheetRotated, bool bIsMirrorRotated, Text ObjectData, double dDpi, EnumWindowsFontPrintType eWindowsFontPrintType, out UIElement oUI,
      out IntPoint oRelativeShapePlace) {
      // A temporary shape is built over a fresh view model for ObjectData and disposed at the end
      // of the using block. Only its background and border elements are moved into the returned
      // element.
      using (TextShape target = new TextShape(new TextViewModelBase(ObjectData), oDesignViewModel)) {
        //「Sheetの向きを変更する」設定で180度回転した出力結果に対応するため
        //Windowsフォント印字方式：ビットマップ（ビットマップ出力）の際の文字サイズと位置を正しく決定するため
        bool bIsWindowsFontBitmapPrint = eWindowsFontPrintType == EnumWindowsFontPrintType.Bitmap;
        // Set before Place and OnRefresh, so an exception inside Show reaches the caller of
        // GetPrintUIElement instead of becoming an error display.
        target.m_bIsPrintUIElement = true;

        // Placed at the origin with the object's own area rectangle and rotation, and then
        // rendered once through OnRefresh at the view model's Dpm.
        target.Place(new Point(), ObjectData.AreaShapeRect, ObjectData.Rotation);
        target.OnRefresh();

        // The relative place is taken from the placed shape before its contents are detached
        // below.
        oRelativeShapePlace = target.GetPrintUIElementPlace(bIsSheetRotated, bIsMirrorRotated);
        Grid grdParent = new Grid() { Height = target.Height, Width = target.Width };
        grdParent.BeginInit();
        // ShapeContents is cleared before cnvBackGround and border1 are added to grdParent, since
        // a WPF element can have only one parent at a time.
        target.ShapeContents.Clear();
        grdParent.Children.Add(target.cnvBackGround);
        grdParent.Children.Add(target.border1);
        // The shape's own transforms are wrapped in new groups so that the sheet and mirror
        // transforms can be appended. A TransformGroup applies its children in order, so the 180°
        // turn and the horizontal flip act after the shape's own rotation.
        TransformGroup LayoutTransform = new TransformGroup();
        if (target.LayoutTransform != null) {
          LayoutTransform.Children.Add(target.LayoutTransform);
        }
        TransformGroup RenderTransform = new TransformGroup();
        if (target.RenderTransform != null) {
          RenderTransform.Children.Add(target.RenderTransform);
        }
        if (bIsSheetRotated) {
          RenderTransform.Children.Add(new RotateTransform(180));
        }
        if (bIsMirrorRotated) {
          RenderTransform.Children.Add(new ScaleTransform(-1, 1));
        }

        //ビットマップ印刷の場合、回転処理はここでは行わない
        if (bIsWindowsFontBitmapPrint == false) {
          // Only the vector path gets the transforms on grdParent. The bitmap path rasterizes the
          // element untransformed and applies the same groups to the image grid further down.
          grdParent.LayoutTransform = LayoutTransform;
          grdParent.RenderTransform = RenderTransform;
        }
        grdParent.EndInit();
        //シート180回転対応
        if (bIsWindowsFontBitmapPrint) {
          // For bitmap printing the grid is put on a canvas filled with the shape's background
          // color. The canvas is then measured and arranged by hand, because it is not in a visual
          // tree and RenderTargetBitmap needs a laid-out element.
          var container = grdParent;
          // This cast assumes Show left a SolidColorBrush on cnvBackGround.
          var actualBackgroundColor = (SolidColorBrush)target.cnvBackGround.Background;
          var tmpBackground = new Canvas {
            Background = actualBackgroundColor,
            Height = container.Height,
            MaxHeight = container.Height,
            Width = container.Width,
            MaxWidth = container.Width
          };
          tmpBackground.BeginInit();
          Canvas.SetTop(container, 0);
          Canvas.SetLeft(container, 0);
          tmpBackground.Children.Add(container);
          tmpBackground.EndInit();

          Size desiredSize = new Size(tmpBackground.Width, tmpBackground.Height);
          tmpBackground.Measure(desiredSize);
          tmpBackground.Arrange(new Rect(desiredSize));

          // WPF sizes are in 1/96 inch, so the pixel size is the size times dDpi/96. Example: at
          // 300 dpi a width of 100 gives 100 × 3.125 = 312.5, which rounds away from zero to 313
          // pixels.
          double dScale = dDpi / 96;
          int nWidth = (int)Math.Round(container.Width * dScale, 0, MidpointRounding.AwayFromZero);
          int nHeight = (int)Math.Round(container.Height * dScale, 0, MidpointRounding.AwayFromZero);
          // The bitmap carries the print DPI in its metadata, so its size in WPF units stays equal
          // to the container's size.
          var rtb = new RenderTargetBitmap(nWidth, nHeight, dDpi, dDpi, global::System.Windows.Media.PixelFormats.Pbgra32);
          rtb.Render(tmpBackground);

          // The render is encoded as PNG into memory and loaded as a System.Drawing.Bitmap. It is
          // then saved as PNG again and decoded back into a WPF frame.
          using (MemoryStream ms = new MemoryStream()) {
            BitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(rtb));
            encoder.Save(ms);
            ms.Seek(0, SeekOrigin.Begin);

            using (var drawBmp = new global::System.Drawing.Bitmap(ms)) {
              var oCanvas = new Grid() { Height = container.Height, Width = container.Width };
              oCanvas.BeginInit();

              // The image size is rounded to whole units in the same way as the pixel size above.
              var source = new System.Windows.Controls.Image() { Height = Math.Round(container.Height, 0, MidpointRounding.AwayFromZero), Width = Math.Round(container.Width, 0, MidpointRounding.AwayFromZero) };
              BitmapSource bs = null;
              using (var stream = new MemoryStream()) {
                drawBmp.Save(stream, global::System.Drawing.Imaging.ImageFormat.Png);
                stream.Seek(0, global::System.IO.SeekOrigin.Begin);
                // BitmapCacheOption.OnLoad decodes the whole image at creation, so the frame stays
                // usable after the using block disposes the stream.
                bs = BitmapFrame.Create(
                  stream,
                  BitmapCreateOptions.None,
                  BitmapCacheOption.OnLoad);
              }
              BitmapFrame frame = BitmapFrame.Create(bs);
              source.Source = frame;
              oCanvas.Children.Add(source);
              // The sheet, mirror and shape transforms are applied to the finished image instead
              // of to the text before rasterizing.
              oCanvas.LayoutTransform = LayoutTransform;
              oCanvas.RenderTransform = RenderTransform;
              oCanvas.EndInit();

              // Both branches assign oUI before the temporary shape is disposed.
              oUI = oCanvas;
            }
          }
        }
        else {
          oUI = grdParent;
        }
      }      //TextShapeを生成して、出力オブジェクトを生成後、廃棄する
    }
    /// <summary>
    /// オーバーレイを表示する
    /// </summary>
    /// <param name="bBack"></param>
    /// <param name="bFrontReverse"></param>
    public override void ShowOverlay(bool bBack, bool bFrontReverse) {
      // Clip and both red overlays are reset first, so every call rebuilds the overlay state from
      // the clips that GetOverlayClip returns.
      this.Clip = null;
      HideRedOverlay();
      HideRedErrorOverlay();
      Geometry oClip;
      Geometry oRedClip;
      Geometry oRedErrorClip;
      Geometry oSumClip;
      Geometry oEditClip;
      GetOverlayClip(out oClip, out oEditClip, out oRedClip, out oRedErrorClip, out oSumClip);

      // For reverse print the shape gets no clip of its own. The reverse overlay paints the text
      // area with m_oColor and m_oOffColor inside the edit clip, and border1 is hidden because the
      // overlay replaces it. When the object is disabled, nothing is drawn for reverse print.
      if (ObjectData.PrintColor == EnumPrintColor.Reverse) {
        // 印字対象のオブジェクトならオーバーレイ表示を行う
        // ※表示されないオブジェクトの場合はオーバーレイ表示を行わない
        if (this.IsEnableObject) {
          ShowReverseOverlay(bBack, bFrontReverse, m_oColor, m_oOffColor, oEditClip);
          border1.Visibility = Visibility.Hidden;
        }
      }
      else {
        this.Clip = oClip;
      }

      // Red overlays are drawn only when the shape's own effect is not Red. When both the shape
      // clip and a red clip exist, their intersection is used, so the red area stays inside the
      // visible part of the shape.
      if (m_oEffectType != EnumEffectType.Red) {
        if (oRedClip == null) {
          HideRedOverlay();
        }
        else if (oClip == null) {
          ShowRedOverlay(oRedClip);
        }
        else {
          PathGeometry oPath = Geometry.Combine(oClip, oRedClip, GeometryCombineMode.Intersect, null);
          ShowRedOverlay(oPath);
        }

        if (oRedErrorClip == null) {
          HideRedErrorOverlay();
        }
        else if (oClip == null) {
          ShowRedErrorOverlay(oRedErrorClip);
        }
        else {
          PathGeometry oPath = Geometry.Combine(oClip, oRedErrorClip, GeometryCombineMode.Intersect, null);
          ShowRedErrorOverlay(oPath);
        }
      }

      // カラー印刷機のプレビュー時は合算したクリップを使用する
      if (false == this.ObjectViewModel.IsEditMode) {
        if (m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter) {
          this.Clip = oSumClip;
        }
      }

      // The back-object and front-reverse overlays are drawn last, after the clips are final.
      if (bBack) {
        ShowBackObjectsOverlay();
      }
      if (bFrontReverse) {
        ShowFrontReverseObjects();
      }
    }

    /// <summary>
    /// シェイプの色を取得します
    /// </summary>
    /// <returns>シェイプの色</returns>
    public override Brush GetAreaShapeBrush() {
      // A disabled object contributes no brush, even if m_oBrush holds one from an earlier render.
      if (!this.IsEnableObject) {
        return null;
      }
      return m_oBrush;
    }

    /// <summary>
    /// テキストの描画を取得します
    /// </summary>
    /// <param name="oDrawingBorder">枠線の描画</param>
    /// <returns>テキスト描画のブラシ</returns>
    public DrawingGroup GetTextDrawingWithoutBorder(out DrawingGroup oDrawingBorder) {
      // The border drawing is returned separately, taken from border1's rendered content.
      oDrawingBorder = VisualTreeHelper.GetDrawing(this.border1);
      Brush oBrush = GetAreaShapeBrush();
      // Returns null unless the current brush is a DrawingBrush whose Drawing is a DrawingGroup.
      DrawingBrush oDrawingBrush = oBrush as DrawingBrush;
      if (oDrawingBrush == null) {
        return null;
      }
      DrawingGroup oDrawingGroup = oDrawingBrush.Drawing as DrawingGroup;
      if (oDrawingGroup == null) {
        return null;
      }
      Drawing oDrawingTemp = null;
      // Only the first GeometryDrawing with a pen is removed from the group that is returned.
      // Other pen-bearing drawings stay in it.
      foreach (Drawing d in oDrawingGroup.Children) {
        if ((d is GeometryDrawing) && (((GeometryDrawing)d).Pen != null)) {
          oDrawingTemp = d;
          break;
        }
      }
      if (oDrawingTemp != null) {
        oDrawingGroup.Children.Remove(oDrawingTemp);
      }

      return oDrawingGroup;
    }

    /// <summary>
    /// 表示解像度を更新
    /// </summary>
    public override void OnRefresh() {
      // A refresh never counts as a size change, so it does not refit the font size.
      Show(false, false, this.m_oViewModel.Dpm);
    }

    /// <summary>
    /// プリンタオブジェクトが変更された時
    /// </summary>
    protected override void OnPrinterChanged() {
      // Re-renders only when a printer is set, and then lets the base class react to the printer
      // change.
      if ((m_oViewModel != null) && (m_oViewModel.Printer != null)) {
        Show(false, false, this.m_oViewModel.Dpm);
      }
      base.OnPrinterChanged();
    }

    /// <summary>
    /// The handlers are detached while Show runs, so the change notifications raised during this
    /// render do not start nested Show calls. Removing before adding also keeps each handler
    /// subscribed at most once.
    /// </summary>
    protected override void OnPlaced(bool bCreatingNew) {
      ViewModel.MyData.PropertyChanged -= TextData_PropertyChanged;
      ViewModel.MyData.ForeGroundColor.PropertyChanged -= TextColor_PropertyChanged;
      ViewModel.MyData.BackGroundColor.PropertyChanged -= TextColor_PropertyChanged;
      ViewModel.MyData.LineColor.PropertyChanged -= TextColor_PropertyChanged;
      Show(false, false, this.m_oViewModel.Dpm);
      ViewModel.MyData.PropertyChanged += TextData_PropertyChanged;
      ViewModel.MyData.ForeGroundColor.PropertyChanged += TextColor_PropertyChanged;
      ViewModel.MyData.BackGroundColor.PropertyChanged += TextColor_PropertyChanged;
      ViewModel.MyData.LineColor.PropertyChanged += TextColor_PropertyChanged;
    }

    /// <summary>
    /// oColor is always set, even when the method returns false. A shape that is not
    /// reverse-printed reports an empty rectangle. Otherwise it returns true only if its dot
    /// rectangle overlaps oBaseRect.
    /// </summary>
    public override bool GetIntersectReverse(IntRect oBaseRect, out IntRect oIntersectRect, out Color oColor) {
      oColor = m_oColor;
      if (ViewModel.MyData.PrintColor != EnumPrintColor.Reverse) {
        oIntersectRect = IntRect.Empty;
        return false;
      }
      oIntersectRect = IntRect.Intersect(oBaseRect, this.DotRect);
      return !oIntersectRect.IsEmpty;
    }

    /// <summary>
    /// テキストシェイプを廃棄
    /// </summary>
    public override void Dispose() {
      base.Dispose();
    }

    /// <summary>
    /// シェイプをリフレッシュする必要があるか判定する
    /// </summary>
    /// <param name="sPropertyName">プロパティ名称</param>
    /// <param name="bIsRefreshShape">シェイプのリフレッシュの必要性を格納するリファレンス</param>
    /// <param name="bIsRefreshOverlay">オーバーレイのリフレッシュの必要性を格納するリファレンス</param>
    protected override void IsRefreshSape(string sPropertyName, out bool bIsRefreshShape, out bool bIsRefreshOverlay) {
      // The base decides first, and then the three color properties override that decision. For
      // these, only the overlay is refreshed and the text layout is kept. TextData_PropertyChanged
      // uses this to choose which Show arguments to pass.
      base.IsRefreshSape(sPropertyName, out bIsRefreshShape, out bIsRefreshOverlay);
      switch (sPropertyName) {
        // シェイプカラー変更の場合はシェイプはリフレッシュせずオーバーレイをリフレッシュ必須
        case "ForeGroundColor":
        case "BackGroundColor":
        case "LineColor":
          bIsRefreshShape = false;
          bIsRefreshOverlay = true;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// 表示エラーステータスをクリア
    /// </summary>
    protected override void ClearRenderErrorStatus(Boolean bIsEditing) {
      base.ClearRenderErrorStatus(bIsEditing);
      // Undoes the collapse done in SetRenderErrorStatus, so the text shows again after a
      // successful render.
      ctlCustomText.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// 表示エラーステータスを設定
    /// </summary>
    protected override void SetRenderErrorStatus(Exception oException) {
      base.SetRenderErrorStatus(oException);
      // Both blocks swallow their own exceptions. This method is called from Show's catch, and a
      // failure here must not escape from it.
      ctlCustomText.Visibility = Visibility.Collapsed;
      try {
        Text oText = ViewModel.MyData;
        // Only free-size text, which has no area definition, is resized here, to a
        // default-constructed IntSize. The notification flag is cleared around the DotSize change
        // for the same reason as in Show.
        if (!oText.HasAreaDefinition) {
          IntSize oSize = new IntSize();
          canvas1.Height = oSize.Height;
          canvas1.Width = oSize.Width;
          border1.Height = oSize.Height;
          border1.Width = oSize.Width;
          cnvBackGround.Height = oSize.Height;
          cnvBackGround.Width = oSize.Width;
          m_bCanShowPropertyChanged = false;
          this.DotSize = oSize;
          m_bCanShowPropertyChanged = true;
        }
      } catch {
      }

      try {
        // Dropping the brush makes GetAreaShapeBrush return null while the error state lasts. The
        // overlays are then redrawn without it.
        m_oBrush = null;
        this.ShowOverlay(true, true);
      } catch {
      }
    }

    /// <summary>
    /// Called at the end of Show, after the font settings and DotSize are final, because DotXOffset
    /// depends on the area width and the real vertical font width.
    /// </summary>
    private void UpdateVerticalLinePrintPosition() {
      UpdateDotX();
      UpdateDotY();
    }

    /// <summary>
    /// Windowsフォントのパラメーターを設定
    /// </summary>
    /// <param name="oText"></param>
    /// <param name="oPrinter"></param>
    private void SetWindowsFontParameter(Text oText, Printer.Printer oPrinter) {
      // An empty font name returns early and leaves ctlCustomText with its earlier font settings.
      if (String.IsNullOrEmpty(ViewModel.MyData.FontName)) {
        return;
      }
      String sLeftText, sRightText;
      FontFamily oFontFamily;
      // If the display data cannot be parsed, the design typeface from WindowsFontTypeFaces is
      // used instead of the object's font name.
      if (ViewModel.TryParseDisplayData(out sLeftText, out sRightText)) {
        oFontFamily = new FontFamily(ViewModel.MyData.FontName);
      }
      else {
        TypeFaceItem oTypeFaceItem = WindowsFontTypeFaces.GetInstance().DesignTypeface;
        oFontFamily = new FontFamily(oTypeFaceItem.FontFamilyName);
      }

      TextDrawingParam trParam = new TextDrawingParam();
      trParam.IsHandleException = false;
      // TextShapeDrawing fills trParam, and every field is then copied to ctlCustomText. Unlike
      // the printer-font setter, this copies FontStretch. IsDrawGDI and the compatibility flag are
      // always false on this path.
      TextShapeDrawing.SetWindowsFontParameter(oFontFamily, oText, oPrinter, trParam, IsRenderedDisplayResolution);

      ctlCustomText.IsPrinterFont = trParam.IsPrinterFont;
      ctlCustomText.IsMultiBytePrinterFont = trParam.IsMultiBytePrinterFont;
      ctlCustomText.FontFamilySource = trParam.FontFamilySource;
      ctlCustomText.Win32FamilyName = trParam.Win32FamilyName;
      ctlCustomText.FontFamily = trParam.FontFamily;
      ctlCustomText.FontStyle = trParam.FontStyle;
      ctlCustomText.FontWeight = trParam.FontWeight;
      ctlCustomText.FontStretch = trParam.FontStretch;
      ctlCustomText.FontSize = trParam.FontSize;
      ctlCustomText.FontWidth = trParam.FontWidth;
      ctlCustomText.FontWidthMultiple = trParam.FontWidthMultiple;
      ctlCustomText.FontHeightMultiple = trParam.FontHeightMultiple;
      ctlCustomText.IsFontSizeFixed = trParam.IsFontSizeFixed;
      ctlCustomText.IsSideway = trParam.IsSideway;
      ctlCustomText.UnderlineSpecified = trParam.UnderlineSpecified;
      ctlCustomText.StrikeThroughSpecified = trParam.StrikeThroughSpecified;
      ctlCustomText.IsBreakLine = trParam.IsBreakLine;
      ctlCustomText.IsSharp = trParam.IsSharp;
      ctlCustomText.IsLigature = trParam.IsLigature;
      ctlCustomText.IsRightToLeft = trParam.IsRightToLeft;
      ctlCustomText.IsDpiAwareness = trParam.IsDpiAwareness;
      ctlCustomText.GdiCharSet = trParam.GdiCharSet;
      ctlCustomText.CharPitch = trParam.CharPitch;
      ctlCustomText.LinePitch = trParam.LinePitch;
      ctlCustomText.LineBreakWidth = trParam.LineBreakWidth;
      ctlCustomText.LineBreakCharCount = trParam.LineBreakCharCount;
      ctlCustomText.LineBreakChar = trParam.LineBreakChar;
      ctlCustomText.LineBreakableChar = trParam.LineBreakableChar;
      ctlCustomText.IsUseDataAsTags = trParam.IsUseDataAsTags;
      ctlCustomText.IsDrawGDI = false;
      ctlCustomText.MLPROCompatible = false;
    }

    /// <summary>
    /// プリンタフォントのパラメーターを設定
    /// </summary>
    /// <param name="oText"></param>
    /// <param name="oPrinter"></param>
    /// <param name="sPitchData"></param>
    private void SetPrinterFontParameter(Text oText, Printer.Printer oPrinter, ref String sPitchData) {
      TextDrawingParam trParam = new TextDrawingParam();
      trParam.IsHandleException = false;
      // TextShapeDrawing calls back into this shape for the font family, the text and its byte
      // length. This keeps the edit-mode rules of GetPrinterFontFamily and the parsed display text
      // in the calculation.
      Func<bool, Font, FontFamily> fncGetPrinterFontFamily = (bIsProportional, oFont) => {
        return this.GetPrinterFontFamily(bIsProportional, oFont);
      };
      Func<String> fncGetTextData = () => {
        return this.GetTextData();
      };
      Func<int> fncGetVariableLength = () => {
        return this.GetVariableLength();
      };
      // sPitchData is filled by this call and returned to Show through ref, where it can replace
      // the displayed text.
      TextShapeDrawing.SetPrinterFontParameter(oText, oPrinter, fncGetPrinterFontFamily, fncGetTextData, fncGetVariableLength, trParam, ref sPitchData);

      // This path copies no FontStretch. Like the Windows-font path, it clears IsDrawGDI and the
      // compatibility flag.
      ctlCustomText.IsPrinterFont = trParam.IsPrinterFont;
      ctlCustomText.IsMultiBytePrinterFont = trParam.IsMultiBytePrinterFont;
      ctlCustomText.FontFamilySource = trParam.FontFamilySource;
      ctlCustomText.Win32FamilyName = trParam.Win32FamilyName;
      ctlCustomText.FontFamily = trParam.FontFamily;
      ctlCustomText.FontStyle = trParam.FontStyle;
      ctlCustomText.FontWeight = trParam.FontWeight;
      ctlCustomText.FontSize = trParam.FontSize;
      ctlCustomText.FontWidth = trParam.FontWidth;
      ctlCustomText.FontWidthMultiple = trParam.FontWidthMultiple;
      ctlCustomText.FontHeightMultiple = trParam.FontHeightMultiple;
      ctlCustomText.IsFontSizeFixed = trParam.IsFontSizeFixed;
      ctlCustomText.IsSideway = trParam.IsSideway;
      ctlCustomText.UnderlineSpecified = trParam.UnderlineSpecified;
      ctlCustomText.StrikeThroughSpecified = trParam.StrikeThroughSpecified;
      ctlCustomText.IsBreakLine = trParam.IsBreakLine;
      ctlCustomText.IsSharp = trParam.IsSharp;
      ctlCustomText.IsLigature = trParam.IsLigature;
      ctlCustomText.IsRightToLeft = trParam.IsRightToLeft;
      ctlCustomText.IsDpiAwareness = trParam.IsDpiAwareness;
      ctlCustomText.GdiCharSet = trParam.GdiCharSet;
      ctlCustomText.CharPitch = trParam.CharPitch;
      ctlCustomText.LinePitch = trParam.LinePitch;
      ctlCustomText.LineBreakWidth = trParam.LineBreakWidth;
      ctlCustomText.LineBreakCharCount = trParam.LineBreakCharCount;
      ctlCustomText.LineBreakChar = trParam.LineBreakChar;
      ctlCustomText.LineBreakableChar = trParam.LineBreakableChar;
      ctlCustomText.IsUseDataAsTags = trParam.IsUseDataAsTags;
      ctlCustomText.IsDrawGDI = false;
      ctlCustomText.MLPROCompatible = false;
    }

    /// <summary>
    /// WindowsGDIフォントのパラメーターを設定
    /// </summary>
    /// <param name="oText"></param>
    /// <param name="oPrinter"></param>
    /// <param name="bMLPROCompatible"></param>
    private void SetWindowsFontGDIParameter(Text oText, Printer.Printer oPrinter, bool bMLPROCompatible) {
      if (String.IsNullOrEmpty(ViewModel.MyData.FontName)) {
        return;
      }
      TextDrawingParam trParam = new TextDrawingParam();
      // A fresh LOGFONT is supplied so TextShapeDrawing can fill it. It is handed to ctlCustomText
      // below.
      trParam.GdiLogfont = new Win32APIs.GDI32.LOGFONT();
      trParam.IsHandleException = false;
      TextShapeDrawing.SetWindowsFontGDIParameter(ViewModel.MyData.FontName, oText, oPrinter, trParam, IsRenderedDisplayResolution);

      ctlCustomText.IsPrinterFont = trParam.IsPrinterFont;
      ctlCustomText.IsMultiBytePrinterFont = trParam.IsMultiBytePrinterFont;
      ctlCustomText.FontFamilySource = trParam.FontFamilySource;
      ctlCustomText.FontFamily = trParam.FontFamily;
      ctlCustomText.FontStyle = trParam.FontStyle;
      ctlCustomText.FontWeight = trParam.FontWeight;
      ctlCustomText.FontStretch = trParam.FontStretch;
      ctlCustomText.FontSize = trParam.FontSize;
      ctlCustomText.FontWidth = trParam.FontWidth;
      ctlCustomText.FontWidthMultiple = trParam.FontWidthMultiple;
      ctlCustomText.FontHeightMultiple = trParam.FontHeightMultiple;
      ctlCustomText.IsFontSizeFixed = trParam.IsFontSizeFixed;
      ctlCustomText.IsSideway = trParam.IsSideway;
      ctlCustomText.UnderlineSpecified = trParam.UnderlineSpecified;
      ctlCustomText.StrikeThroughSpecified = trParam.StrikeThroughSpecified;
      ctlCustomText.IsBreakLine = trParam.IsBreakLine;
      ctlCustomText.IsSharp = trParam.IsSharp;
      ctlCustomText.IsLigature = trParam.IsLigature;
      ctlCustomText.IsRightToLeft = trParam.IsRightToLeft;
      ctlCustomText.IsDpiAwareness = trParam.IsDpiAwareness;
      ctlCustomText.GdiCharSet = trParam.GdiCharSet;
      ctlCustomText.CharPitch = trParam.CharPitch;
      ctlCustomText.LinePitch = trParam.LinePitch;
      ctlCustomText.LineBreakWidth = trParam.LineBreakWidth;
      ctlCustomText.LineBreakCharCount = trParam.LineBreakCharCount;
      ctlCustomText.LineBreakChar = trParam.LineBreakChar;
      ctlCustomText.LineBreakableChar = trParam.LineBreakableChar;
      ctlCustomText.IsUseDataAsTags = trParam.IsUseDataAsTags;
      // This is the only path that turns on GDI drawing. It also passes the angle, the LOGFONT,
      // the base font size, the compatibility flag and the printer's device Dpm, so it needs a
      // non-null printer.
      ctlCustomText.IsDrawGDI = true;
      ctlCustomText.FontAngle = trParam.FontAngle;
      ctlCustomText.GdiLogfont = trParam.GdiLogfont;
      ctlCustomText.BaseFontHeight = trParam.BaseFontHeight;
      ctlCustomText.BaseFontWidth = trParam.BaseFontWidth;
      ctlCustomText.MLPROCompatible = bMLPROCompatible;
      ctlCustomText.PrinterDeviceDpm = oPrinter.PrinterInfo.Device.Dpm;
    }

    /// <summary>
    /// プリンタフォントファミリーを取得
    /// </summary>
    /// <param name="bIsProportional">プロポーショナルフォントか否か</param>
    /// <param name="oFont">フォント</param>
    /// <returns>フォントファミリー</returns>
    private FontFamily GetPrinterFontFamily(bool bIsProportional, Font oFont) {
      // In edit mode the font family is the printer font's proportional or fixed face name, or the
      // design typeface when the display data cannot be parsed. In preview the choice is left to
      // TextShapeDrawing.GetPrinterFontFamilyPrint.
      if (ViewModel.IsEditMode) {
        String sLeftText, sRightText;
        if (ViewModel.TryParseDisplayData(out sLeftText, out sRightText)) {
          if (bIsProportional) {
            return new FontFamily(oFont.LogFont.FaceNameProportional);
          }
          return new FontFamily(oFont.LogFont.FaceName);
        }
        else {
          TypeFaceItem oTypeFaceItem = WindowsFontTypeFaces.GetInstance().DesignTypeface;
          return new FontFamily(oTypeFaceItem.FontFamilyName);
        }
      }
      else {
        return TextShapeDrawing.GetPrinterFontFamilyPrint(bIsProportional, oFont);
      }
    }

    /// <summary>
    /// 文字データを取得
    /// </summary>
    /// <returns>文字データ</returns>
    private String GetTextData() {
      // The success flag is ignored, so the returned text is whatever the parse left in sLeftText.
      String sLeftText, sRightText;
      ViewModel.TryParseDisplayData(out sLeftText, out sRightText);
      return sLeftText;
    }

    /// <summary>
    /// 可変長を取得
    /// </summary>
    /// <returns>可変長</returns>
    private int GetVariableLength() {
      String sLeftText, sRightText;
      ViewModel.TryParseDisplayData(out sLeftText, out sRightText);
      // The length is counted in bytes of the printer's code page, not in characters. For example,
      // "ABC" in a single-byte code page gives 3.
      return Encoding.GetEncoding(this.m_oViewModel.Printer.BasicInfo.Codepage).GetByteCount(sLeftText);
    }

    /// <summary>
    /// 表示
    /// </summary>
    /// <param name="bHeightChanged"></param>
    /// <param name="bWidthChanged"></param>
    /// <param name="nPrintingDpm"></param>
    /// <param name="bIsRefreshShape"></param>
    /// <param name="bIsRefreshOverlay"></param>
    private void Show(bool bHeightChanged, bool bWidthChanged, double nPrintingDpm, bool bIsRefreshShape = true, bool bIsRefreshOverlay = true) {
      // Returns before the try block, so ShowRenderErrorStatus does not run in this case. The
      // early returns below are inside the try, so they still reach the finally block.
      if (this.IsInitialized == false) {
        return;
      }

      try {
        Text oText = ViewModel.MyData;
        // Nothing is drawn while the model is in batch initialization.
        if (oText.IsBeginingInit) {
          return;
        }

        if (!bIsRefreshShape && !bIsRefreshOverlay) {
          return;
        }

        // フォントサイズは表示設定に、描画情報は印刷設定にあわせる場合は、拡大率を固定で1.0とする
        double dWindowsFontScale = this.IsRenderedDisplayResolution ? 1 : 3.7795276158179276 / this.m_oViewModel.Dpm;
        this.trfTextScale.ScaleX = dWindowsFontScale;
        this.trfTextScale.ScaleY = dWindowsFontScale;

        if (bIsRefreshShape) {
          this.ClearRenderErrorStatus(IsEditing);
          if (oText.HasAreaDefinition) {
            this.border1.DashStyle = TextShapeDrawing.ConvertLineStyle(oText.BorderLineType);
            this.border1.BorderBrush = Brushes.Black;
            this.border1.CornerRadius = new CornerRadius(0, 0, 0, 0);
            // With an area, the border stroke is the object's line style. Its width is
            // BorderThickness dots converted to pixels at the current Dpm, or 0 for the None line
            // type.
            if (oText.BorderLineType == EnumBorderLineType.None) {
              this.border1.Thickness = new Thickness(0.0);
            }
            else {
              double dWidth = Library.DotToPixel(m_oViewModel.Dpm, oText.BorderThickness, LibImage.DpiX);
              this.border1.Thickness = new Thickness(dWidth);
            }
          }
          else {
            this.border1.DashStyle = null;
            this.border1.BorderBrush = null;
            this.border1.CornerRadius = new CornerRadius(0, 0, 0, 0);
            this.border1.Thickness = new Thickness(0.0);
          }
          // The text canvas sits inside the border stroke. The background is inset by half of the
          // top thickness only.
          this.canvas1.Margin = this.border1.Thickness;
          this.cnvBackGround.Margin = new Thickness(this.border1.Thickness.Top / 2);

          //フォント情報項目があるか判定
          Object oSettings = oText.FontTypeSettings;
          //回転の取得方法（マイナスで代入しているのは編集前の仕様を後方互換のため仕様を踏襲している）
          //Windowsフォントのときは文字列回転を取得
          //プリンタフォント、WindowsフォントGDIのときは０度
          // フォント情報を設定する
          bool bFixSizeVerticalPrinterFont = false;
          String sPitchData = String.Empty;
          double dTextAngle;
          // The parameter setter is chosen by the runtime type of the settings, not by FontType.
          // For any other settings type Show returns here: the finally block still runs, but the
          // colors, brush and overlays are not updated.
          if (oSettings is WindowsFontSettings) {
            WindowsFontSettings oWindowsFontSettings = oText.FontTypeSettings as WindowsFontSettings;
            this.SetWindowsFontParameter(ViewModel.MyData, m_oViewModel.Printer);
            if (oText.HasAreaDefinition) {
              dTextAngle = 0;
            }
            else {
              // A Windows font rotates its text only in free-size mode. The stored angle is
              // negated before it is added to the shape angle.
              dTextAngle = -oWindowsFontSettings.Angle;
            }
          }
          else if (oSettings is PrinterFontSettings) {
            this.SetPrinterFontParameter(ViewModel.MyData, m_oViewModel.Printer, ref sPitchData);
            dTextAngle = 0;
            PrinterFontSettings oPrinterFontSettings = oText.FontTypeSettings as PrinterFontSettings;

            //均等ピッチでピッチデータ取得する場合は、表示用の文字コードデータではなく印字用の文字コードデータを使用する。
            //※等幅フォント固定の文字数指定・指定文字数分割の場合は、等間隔指定に置き換える事ができる
            if (oPrinterFontSettings.CharPitchType == EnumCharPitchType.Uniform) {
              if (this.ctlCustomText.CharPitch > 0 || !String.IsNullOrEmpty(sPitchData)) {
                bFixSizeVerticalPrinterFont = true;
              }
            }
          }
          else if (oSettings is WindowsFontGDISettings) {
            WindowsFontGDISettings oWindowsFontGDISettings = oText.FontTypeSettings as WindowsFontGDISettings;
            this.SetWindowsFontGDIParameter(ViewModel.MyData, m_oViewModel.Printer, oWindowsFontGDISettings.IsCompatibility);

            dTextAngle = 0;
          }
          else {
            return;
          }

          // シーケンスを親と見て、表示用のエンコードを取得する
          //（シーケンスより子供のラベルの時に元の文字コードが表示される問題対応）
          try {
            // Any failure to get the printer's code page, including an unknown code page, falls
            // back to Encoding.Default.
            this.ctlCustomText.Encoding = System.Text.Encoding.GetEncoding(m_oViewModel.Printer.BasicInfo.Codepage);
          }
          catch {
            this.ctlCustomText.Encoding = System.Text.Encoding.Default;
          }
          String sLeftText, sRightText;
          // If parsing succeeds, the text is the pitch data, the left text trimmed, or the left
          // text as it is, in that order of choice. If parsing fails, the text is cleared only for
          // devices other than the one tested here. For that device the previous text stays.
          if (ViewModel.TryParseDisplayData(out sLeftText, out sRightText)) {
            if (bFixSizeVerticalPrinterFont) {
              if (!String.IsNullOrEmpty(sPitchData)) {
                this.ctlCustomText.UserText = sPitchData.TrimEnd();
              }
              else {
                this.ctlCustomText.UserText = sLeftText.TrimEnd();
              }
            }
            else {
              this.ctlCustomText.UserText = sLeftText;
            }
          }
          else if (m_oViewModel.Settings.DeviceType != EnumDeviceType.TelriviaPrinter) {
            this.ctlCustomText.UserText = string.Empty;
          }

          Size oUnlimitedSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

          // Sideways text adds a fixed 90° to the text angle. The radian value is negated.
          // Example: sideways with text angle −30 gives a total of 60° and a radian of −60π/180.
          double dShapeAngle;
          if (ctlCustomText.IsSideway) {
            dShapeAngle = 90;
          }
          else {
            dShapeAngle = 0;
          }
          double dTotalAngle = dShapeAngle + dTextAngle;
          double dRadian = -dTotalAngle / 180 * Math.PI;

          // With an area, the text is aligned inside it. For sideways text the area's vertical
          // alignment drives the horizontal text alignment and the reverse, because the text runs
          // at 90° to the area.
          if (oText.HasAreaDefinition) {
            //テキストの中央/中央基準を導入
            canvas1.VerticalAlignment = TextShapeDrawing.ConvertToVerticalAlignment(oText.AreaVerticalAlignment);
            canvas1.HorizontalAlignment = TextShapeDrawing.ConvertToHorizontalAlignment(oText.AreaHorizontalAlignment);
            if (ctlCustomText.IsSideway) {
              ctlCustomText.HorizontalTextAlignment = TextShapeDrawing.ConvertToHorizontalAlignment(oText.AreaVerticalAlignment);
              ctlCustomText.VerticalTextAlignment = TextShapeDrawing.ConvertToVerticalAlignment(oText.AreaHorizontalAlignment);
            }
            else {
              ctlCustomText.HorizontalTextAlignment = TextShapeDrawing.ConvertToHorizontalAlignment(oText.AreaHorizontalAlignment);
              ctlCustomText.VerticalTextAlignment = TextShapeDrawing.ConvertToVerticalAlignment(oText.AreaVerticalAlignment);
            }
            // CharControl sets at most one of the four fitting modes. Any other value leaves all
            // four off.
            ctlCustomText.CharacterWrap = (oText.CharControl == EnumCharControl.Wrap);
            ctlCustomText.ScaleToFit = (oText.CharControl == EnumCharControl.Area);
            ctlCustomText.ShrinkToFit = (oText.CharControl == EnumCharControl.Shrink);
            ctlCustomText.ShrinkWidthToFit = (oText.CharControl == EnumCharControl.ShrinkWidth);

            int nShapeHeight = Library.PixelToDot(m_oViewModel.Dpm, this.Height, LibImage.DpiX);
            int nShapeWidth = Library.PixelToDot(m_oViewModel.Dpm, this.Width, LibImage.DpiX);

            // An area of 2 dots or less on both axes counts as not yet sized. The text is measured
            // without bounds, and the shape is set to the rotated bounding box plus one dot.
            // Example: desired 100×20 px at a total of 90° gives a height of 100 px and a width of
            // 20 px before conversion to dots.
            if (nShapeHeight <= 2 && nShapeWidth <= 2) {
              ctlCustomText.SpecifiedSize = Size.Empty;
              ctlCustomText.Measure(oUnlimitedSize);
              Size oSize = ctlCustomText.DesiredSize;
              double dLength1 = Math.Abs(oSize.Width * Math.Sin(dRadian)) + Math.Abs(oSize.Height * Math.Cos(dRadian));
              double dLength2 = Math.Abs(oSize.Width * Math.Cos(dRadian)) + Math.Abs(oSize.Height * Math.Sin(dRadian));
              int nHeight = Library.PixelToDot(m_oViewModel.Dpm, dLength1, LibImage.DpiX);
              int nWidth = Library.PixelToDot(m_oViewModel.Dpm, dLength2, LibImage.DpiX);
              m_bCanShowPropertyChanged = false;
              this.DotSize = new IntSize(nWidth + 1, nHeight + 1);
              m_bCanShowPropertyChanged = true;
            }

            border1.Height = this.Height;
            border1.Width = this.Width;

            // The inner area is the border size minus the stroke on both sides, clamped at 0 and
            // divided by the text scale. Example: height 50, stroke 1 and scale 0.5 give (50 − 2)
            // / 0.5 = 96.
            double dShapeHeight = Math.Max(0, border1.Height - border1.Thickness.Top - border1.Thickness.Bottom) / dWindowsFontScale;
            double dShapeWidth = Math.Max(0, border1.Width - border1.Thickness.Left - border1.Thickness.Right) / dWindowsFontScale;

            // Sideways text gets the area with width and height swapped, because it is laid out
            // before the 90° turn.
            if (ctlCustomText.IsSideway) {
              ctlCustomText.SpecifiedSize = new Size(dShapeHeight, dShapeWidth);
            }
            else {
              ctlCustomText.SpecifiedSize = new Size(dShapeWidth, dShapeHeight);
            }
            ctlCustomText.Measure(oUnlimitedSize);
            Size oActualSize = ctlCustomText.DesiredSize;
            canvas1.Height = oActualSize.Height;
            canvas1.Width = oActualSize.Width;
            cnvBackGround.Height = border1.Height - border1.Thickness.Bottom;
            cnvBackGround.Width = border1.Width - border1.Thickness.Right;
          }
          else {
            // Without an area, the text sits at the top left with every fitting mode off. The
            // shape then takes its size from the text.
            ctlCustomText.SpecifiedSize = Size.Empty;
            canvas1.VerticalAlignment = VerticalAlignment.Top;
            canvas1.HorizontalAlignment = HorizontalAlignment.Left;
            ctlCustomText.VerticalTextAlignment = VerticalAlignment.Top;
            ctlCustomText.HorizontalTextAlignment = HorizontalAlignment.Left;
            ctlCustomText.CharacterWrap = false;
            ctlCustomText.ScaleToFit = false;
            ctlCustomText.ShrinkToFit = false;
            ctlCustomText.ShrinkWidthToFit = false;

            // 文字列を回転しない場合のみ、サイズ変更に合わせてフォントサイズを調整する
            if (bHeightChanged || bWidthChanged) {
              if (dTextAngle == 0) {
                ctlCustomText.Measure(oUnlimitedSize);
                Size oCurrentDesiredSize = ctlCustomText.DesiredSize;
                if (oSettings is WindowsFontSettings) {
                  WindowsFontSettings oWindowsFontSettings = oText.FontTypeSettings as WindowsFontSettings;
                  this.FitWindowsFontSize(oWindowsFontSettings, bHeightChanged, bWidthChanged, oCurrentDesiredSize);
                  this.SetWindowsFontParameter(ViewModel.MyData, m_oViewModel.Printer);
                }
                else if (oSettings is PrinterFontSettings) {
                  PrinterFontSettings oPrinterFontSettings = oText.FontTypeSettings as PrinterFontSettings;
                  this.FitPrinterFontSize(oPrinterFontSettings, bHeightChanged, bWidthChanged, oCurrentDesiredSize);
                  this.SetPrinterFontParameter(ViewModel.MyData, m_oViewModel.Printer, ref sPitchData);
                }
                else if (oSettings is WindowsFontGDISettings) {
                  WindowsFontGDISettings oWindowsFontGDISettings = oText.FontTypeSettings as WindowsFontGDISettings;
                  this.FitWindowsFontGDISize(oWindowsFontGDISettings, bHeightChanged, bWidthChanged, oCurrentDesiredSize);
                  this.SetWindowsFontGDIParameter(ViewModel.MyData, m_oViewModel.Printer, oWindowsFontGDISettings.IsCompatibility);
                }
              }
            }
            ctlCustomText.Measure(oUnlimitedSize);
            Size oDesiredSize = ctlCustomText.DesiredSize;
            // 算出したサイズを使って、縦横を保ったまま回転する場合の幅と高さを逆算（点の表示上の大きさが変わらないようにする）
            double nTotalLength1 = Math.Abs(oDesiredSize.Width * Math.Cos(dRadian)) + Math.Abs(oDesiredSize.Height * Math.Sin(dRadian));
            double nTotalLength2 = Math.Abs(oDesiredSize.Width * Math.Sin(dRadian)) + Math.Abs(oDesiredSize.Height * Math.Cos(dRadian));
            canvas1.Height = oDesiredSize.Height;
            canvas1.Width = oDesiredSize.Width;
            border1.Height = nTotalLength2;
            border1.Width = nTotalLength1;
            cnvBackGround.Height = nTotalLength2;
            cnvBackGround.Width = nTotalLength1;
            // DotSize follows the border's pixel size converted to dots at the current Dpm. The
            // flag keeps the notification from re-entering Show.
            int nWidthOfDot = Library.PixelToDot(m_oViewModel.Dpm, border1.Width, LibImage.DpiX);
            int nHeightOfDot = Library.PixelToDot(m_oViewModel.Dpm, border1.Height, LibImage.DpiX);
            m_bCanShowPropertyChanged = false;
            this.DotSize = new IntSize(nWidthOfDot, nHeightOfDot);
            m_bCanShowPropertyChanged = true;
          }
          // The rotation is set only when the shape is refreshed. Color-only renders keep the
          // previous angle.
          this.trfRotate.Angle = dTotalAngle;
        }

        // bInvert is never set to true in this method, so both color lookups get false.
        bool bInvert = false;
        Color cForeColor;
        Color cBackColor;
        Color cControlColor;
        Color cLineColor;
        Color cTextColor;

        bool bIsAvailableBackGround = false;

        // For any device other than the one tested here, the colors come from the object's color
        // settings: the line color for the border and control, the background for line and back,
        // and the foreground for the text. The background canvas is painted with it. For that
        // device, GetColor supplies the colors and whether a background is present, and the text
        // uses the foreground color.
        if (this.m_oViewModel.Settings.DeviceType != EnumDeviceType.TelriviaPrinter) {
          //カラー印刷機の場合GetAttributeにより色情報を取得する
          GetObjectAttribute(bInvert, ViewModel.MyData.HasGlobalInfoReference);
          cForeColor = ViewModel.MyData.LineColor.PrintColor;
          cControlColor = ViewModel.MyData.LineColor.PrintColor;
          cLineColor = ViewModel.MyData.BackGroundColor.PrintColor;
          cBackColor = ViewModel.MyData.BackGroundColor.PrintColor;
          cTextColor = ViewModel.MyData.ForeGroundColor.PrintColor;

          this.cnvBackGround.Background = new SolidColorBrush(cBackColor);
        }
        else {
          GetColor(bInvert, oText.HasGlobalDataReference, out cForeColor, out cBackColor, out cControlColor, out cLineColor, out bIsAvailableBackGround);
          cTextColor = cForeColor;
        }

        // These two values are stored before CreateBrush and ShowOverlay, which read them.
        this.m_oColor = cForeColor;
        this.m_oOffColor = cBackColor;
        this.canvas1.Background = null;
        if (IsEnableObject) {
          this.border1.Visibility = Visibility.Visible;
        }
        else {
          // A disabled object shows neither its border nor its background.
          this.border1.Visibility = Visibility.Hidden;
          this.cnvBackGround.Background = null;
        }
        // For non-reverse print any leftover reverse shape is removed, and the text and border
        // take their colors. For reverse print the text foreground is left as it was, because the
        // overlay paints the reversed area.
        if (ViewModel.ObjectData.PrintColor != EnumPrintColor.Reverse) {
          // 反転表示用シェイプを解除
          if (this.m_oReverseShape != null) {
            this.ShapeContents.Remove(this.m_oReverseShape);
            this.m_oReverseShape = null;
          }
          this.ctlCustomText.Foreground = new SolidColorBrush(cTextColor);
          this.border1.BorderBrush = new SolidColorBrush(cForeColor);
        }
        this.CreateBrush(bIsRefreshShape);
        // The overlay gets the previous background state ORed with the current one before
        // m_bReverse is updated, so a background that just disappeared is cleared on this pass.
        this.ShowOverlay((bIsAvailableBackGround || m_bReverse), true);
        m_bReverse = bIsAvailableBackGround;

        // 縦一行固定の位置調整を行う
        this.UpdateVerticalLinePrintPosition();

        this.ctlCustomText.InvalidateVisual();
        this.border1.InvalidateVisual();
      }
      catch (Exception ex) {
        // A print element must not render silently in an error state, so the exception is
        // rethrown. On screen the error state is shown instead.
        if (m_bIsPrintUIElement) {
          throw;
        }
        SetRenderErrorStatus(ex);
      }
      finally {
        ShowRenderErrorStatus(IsEditing);
      }
    }

    /// <summary>
    /// Windowsフォントのサイズを調整
    /// </summary>
    /// <param name="oWindowsFontSettings">Windowsフォント情報</param>
    /// <param name="bHeightChanged">高さ変更フラグ</param>
    /// <param name="bWidthChanged">幅変更フラグ</param>
    /// <param name="oCurrentDesiredSize">現在の縦横サイズ</param>
    private void FitWindowsFontSize(WindowsFontSettings oWindowsFontSettings, bool bHeightChanged, bool bWidthChanged, Size oCurrentDesiredSize) {
      // For vertical text, a width change scales the font height by the new width over the
      // measured height. A height change scales the font width, and only when the width is not
      // automatic. Example: FontHeight 20, Width 60 and a measured height of 40 give 20 × 1.5 =
      // 30. Results are rounded away from zero and clamped to 1..1638.
      if (oWindowsFontSettings.IsVertical) {
        if (bWidthChanged) {
          double dHeightScale = this.Width / oCurrentDesiredSize.Height;
          double nChangeHeight = oWindowsFontSettings.FontHeight * dHeightScale;
          int nFontHeight = (int)Math.Round(nChangeHeight, 0, MidpointRounding.AwayFromZero);
          nFontHeight = Math.Max(nFontHeight, 1);
          nFontHeight = Math.Min(nFontHeight, 1638);
          oWindowsFontSettings.FontHeight = nFontHeight;
        }

        if (bHeightChanged && oWindowsFontSettings.IsAutoFontWidth == false) {
          double dWidthScale = this.Height / oCurrentDesiredSize.Width;
          double nChangeWidth = oWindowsFontSettings.FontWidth * dWidthScale;
          int nFontWidth = (int)Math.Round(nChangeWidth, 0, MidpointRounding.AwayFromZero);
          nFontWidth = Math.Max(nFontWidth, 1);
          nFontWidth = Math.Min(nFontWidth, 1638);
          oWindowsFontSettings.FontWidth = nFontWidth;
        }
      }
      else {
        // Horizontal text scales along matching axes: height by height and width by width, with
        // the same rounding and clamp.
        if (bHeightChanged) {
          double dHeightScale = this.Height / oCurrentDesiredSize.Height;
          double nChangeHeight = oWindowsFontSettings.FontHeight * dHeightScale;
          int nFontHeight = (int)Math.Round(nChangeHeight, 0, MidpointRounding.AwayFromZero);
          nFontHeight = Math.Max(nFontHeight, 1);
          nFontHeight = Math.Min(nFontHeight, 1638);
          oWindowsFontSettings.FontHeight = nFontHeight;
        }

        if (bWidthChanged && oWindowsFontSettings.IsAutoFontWidth == false) {
          double dWidthScale = this.Width / oCurrentDesiredSize.Width;
          double nChangeWidth = oWindowsFontSettings.FontWidth * dWidthScale;
          int nFontWidth = (int)Math.Round(nChangeWidth, 0, MidpointRounding.AwayFromZero);
          nFontWidth = Math.Max(nFontWidth, 1);
          nFontWidth = Math.Min(nFontWidth, 1638);
          oWindowsFontSettings.FontWidth = nFontWidth;
        }
      }
    }

    /// <summary>
    /// プリンタフォントのサイズを調整
    /// </summary>
    /// <param name="oPrinterFontSettings">プリンタフォント情報</param>
    /// <param name="bHeightChanged">高さ変更フラグ</param>
    /// <param name="bWidthChanged">幅変更フラグ</param>
    /// <param name="oCurrentDesiredSize">現在の縦横サイズ</param>
    private void FitPrinterFontSize(PrinterFontSettings oPrinterFontSettings, bool bHeightChanged, bool bWidthChanged, Size oCurrentDesiredSize) {
      PrinterInfo oPrinterInfo = m_oViewModel.Printer.PrinterInfo;
      Font oTargetFont = null;
      // Only the first printer font whose model equals the setting's font name is used. If no font
      // matches, the settings are left unchanged.
      foreach (Font oFont in oPrinterInfo.Fonts) {
        if (oFont.FontBasic.Model == oPrinterFontSettings.FontName) {
          oTargetFont = oFont;
          break;
        }
      }
      if (oTargetFont != null) {
        bool bCanVertical = oPrinterInfo.CanVertical(oTargetFont.FontBasic.Model);
        // The text is treated as vertical only if the printer allows vertical printing for this
        // font model. Vertical text scales the height by the measured width and the width by the
        // measured height.
        bool bIsVertical = bCanVertical && oPrinterFontSettings.IsVertical;
        if (oTargetFont.IsPrinterFont) {
          int nMinHeight = 1;
          // Printer fonts keep both height and width within 1 and the printer's zoom maximum.
          int nMaxHeight = oPrinterInfo.FontCommand.ZoomMax;
          if (bHeightChanged) {
            double dHeightScale;
            if (bIsVertical) {
              dHeightScale = this.Height / oCurrentDesiredSize.Width;
            }
            else {
              dHeightScale = this.Height / oCurrentDesiredSize.Height;
            }
            double nChangeHeight = oPrinterFontSettings.FontHeight * dHeightScale;
            int nHeight = (int)Math.Round(nChangeHeight, 0, MidpointRounding.AwayFromZero);
            nHeight = Math.Max(nHeight, nMinHeight);
            nHeight = Math.Min(nHeight, nMaxHeight);
            oPrinterFontSettings.FontHeight = nHeight;
          }

          if (bWidthChanged) {
            double dWidthScale;
            if (bIsVertical) {
              dWidthScale = this.Width / oCurrentDesiredSize.Height;
            }
            else {
              dWidthScale = this.Width / oCurrentDesiredSize.Width;
            }
            double nChangeWidth = oPrinterFontSettings.FontWidth * dWidthScale;
            int nWidth = (int)Math.Round(nChangeWidth, 0, MidpointRounding.AwayFromZero);
            nWidth = Math.Max(nWidth, nMinHeight);
            nWidth = Math.Min(nWidth, nMaxHeight);
            oPrinterFontSettings.FontWidth = nWidth;
          }
        }
        else if (oTargetFont.IsOutlineFont) {
          if (bHeightChanged) {
            double dHeightScale;
            if (bIsVertical) {
              dHeightScale = this.Height / oCurrentDesiredSize.Width;
            }
            else {
              dHeightScale = this.Height / oCurrentDesiredSize.Height;
            }
            // Outline fonts scale the separate outline size fields and clamp them to 24..999. A
            // font that is neither kind is left unchanged.
            double nChangeHeight = oPrinterFontSettings.FontOutlineHeight * dHeightScale;
            int nHeight = (int)Math.Round(nChangeHeight, 0, MidpointRounding.AwayFromZero);
            nHeight = Math.Max(nHeight, 24);
            nHeight = Math.Min(nHeight, 999);
            oPrinterFontSettings.FontOutlineHeight = nHeight;
          }

          if (bWidthChanged) {
            double dWidthScale;
            if (bIsVertical) {
              dWidthScale = this.Width / oCurrentDesiredSize.Height;
            }
            else {
              dWidthScale = this.Width / oCurrentDesiredSize.Width;
            }
            double nChangeWidth = oPrinterFontSettings.FontOutlineWidth * dWidthScale;
            int nWidth = (int)Math.Round(nChangeWidth, 0, MidpointRounding.AwayFromZero);
            nWidth = Math.Max(nWidth, 24);
            nWidth = Math.Min(nWidth, 999);
            oPrinterFontSettings.FontOutlineWidth = nWidth;
          }
        }
      }
    }

    /// <summary>
    /// WindowsGDIフォントのサイズを調整
    /// </summary>
    /// <param name="oWindowsFontSettings">WindowsGDIフォント情報</param>
    /// <param name="bHeightChanged">高さ変更フラグ</param>
    /// <param name="bWidthChanged">幅変更フラグ</param>
    /// <param name="oCurrentDesiredSize">現在の縦横サイズ</param>
    private void FitWindowsFontGDISize(WindowsFontGDISettings oWindowsFontSettings, bool bHeightChanged, bool bWidthChanged, Size oCurrentDesiredSize) {
      if (bHeightChanged) {
        double dHeightScale = this.Height / oCurrentDesiredSize.Height;
        double nChangeHeight = oWindowsFontSettings.FontHeight * dHeightScale;
        int nFontHeight = (int)Math.Round(nChangeHeight, 0, MidpointRounding.AwayFromZero);
        nFontHeight = Math.Max(nFontHeight, 1);
        nFontHeight = Math.Min(nFontHeight, 1638);
        // The LOGFONT height is stored negative, which in Win32 selects the character height
        // instead of the cell height. Adding 0.5 before the truncating cast rounds the positive
        // dot value to the nearest whole number.
        oWindowsFontSettings.LFHeight = (int)((FontService.ToDotGDI(nFontHeight, true) + 0.5) * -1);
        oWindowsFontSettings.FontHeight = nFontHeight;
      }

      if (bWidthChanged && oWindowsFontSettings.IsAutoFontWidth == false) {
        double dWidthScale = this.Width / oCurrentDesiredSize.Width;
        double nChangeWidth = oWindowsFontSettings.FontWidth * dWidthScale;
        int nFontWidth = (int)Math.Round(nChangeWidth, 0, MidpointRounding.AwayFromZero);
        nFontWidth = Math.Max(nFontWidth, 1);
        nFontWidth = Math.Min(nFontWidth, 1638);
        // The LOGFONT width stays positive. It is updated only when the font width is not
        // automatic, as is FontWidth.
        oWindowsFontSettings.LFWidth = (int)(FontService.ToDotGDI(nFontWidth, true) + 0.5);
        oWindowsFontSettings.FontWidth = nFontWidth;
      }
    }

    /// <summary>
    /// 縦幅を作る場合のオフセット用計算用判定
    /// </summary>
    private bool IsVerticalLine() {
      // フォント装飾確認
      if (this.ViewModel.MyData.FontType == EnumFontType.Windows) {
        // Windows fonts take their flag from the settings. The GDI font type never counts as
        // vertical.
        return (this.ViewModel.MyData.FontTypeSettings as WindowsFontSettings).IsVertical;
      }
      else if (this.ViewModel.MyData.FontType == EnumFontType.WindowsGDI) {
        // WindowsGDIの場合は未対応
        return false;
      }
      else { // EnumFontType.Printer
        // For printer fonts, all four must hold: a printer is present, the named font exists, the
        // settings ask for vertical text, and the font's attributes allow it.
        if (this.m_oViewModel == null || this.m_oViewModel.Printer == null) {
          return false;
        }

        Font[] oFonts = this.m_oViewModel.Printer.PrinterInfo.Fonts;
        Font oTargetFont = oFonts.Where(oFont => oFont.FontBasic.Model == ViewModel.MyData.FontName.ToString()).FirstOrDefault();

        if (oTargetFont != null && (ViewModel.MyData.FontTypeSettings as PrinterFontSettings).IsVertical) {
          if (oTargetFont.Attribute.Vertical == true) {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// ブラシを作成
    /// </summary>
    /// <param name="bIsRefreshShape">シェイプを更新するか</param>
    private void CreateBrush(bool bIsRefreshShape) {
      double dPrintWidth, dPrintHeight;
      String sText, sLeftText, sRightText;

      Color oForeColor = m_oColor;
      Color oBackColor;
      //カラー印刷機以外の場合、背景色は透過でブラシを生成
      if (this.m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter) {
        // For the device tested here the brush background is transparent. For other devices it is
        // the stored background color.
        oBackColor = Colors.Transparent;
      }
      else {
        oBackColor = this.m_oOffColor;
      }

      // Orange marks text whose display data cannot be parsed, or that fails the compatibility
      // check. The reverse-print rule below still overrides it.
      if (ViewModel.TryParseDisplayData(out sLeftText, out sRightText) == false) {
        // データ取得エラー
        oForeColor = Colors.Orange;
      }
      else if (ViewModel.CheckDisableMLPROCompatibility(out sText) == false) {
        // MLPRO拡張モードが無効になるメッセージあり
        oForeColor = Colors.Orange;
      }
      // 反転印字の場合は文字色を切り替える
      if (ViewModel.MyData.PrintColor == EnumPrintColor.Reverse) {
        // For reverse print in edit mode the text takes the background color, or black when the
        // background is black. In preview it is always black.
        if (ViewModel.IsEditMode) {
          if (this.m_oOffColor != Colors.Black) {
            oForeColor = this.m_oOffColor;
          }
          else {
            oForeColor = Colors.Black;
          }
        }
        else {
          oForeColor = Colors.Black;
        }
      }

      // シェイプの更新がなく色に変更がない場合はスキップ
      if ((bIsRefreshShape == false) &&
          (this.m_oBrushColor == oForeColor) &&
          (this.m_oBrushOffColor == oBackColor)) {
        return;
      }

      this.m_oBrushColor = oForeColor;
      this.m_oBrushOffColor = oBackColor;

      List<TextDrawingTraceData> oTextDrawingTraceDataList;
      List<BitmapSource> oBitmapSourceList;

      bool bIsFinishedFontCreate = false;
      int imageIndex = 0;
      bool createImageFile = false;

      bool optBool;
      // The text passed is the parsed left text even when parsing failed. The print size, trace
      // data, bitmap list and last out value are not used here.
      this.m_oBrush = TextShapeDrawing.GetBrush(ViewModel.MyData, m_oViewModel.Printer, sLeftText, out dPrintWidth, out dPrintHeight, oForeColor, oBackColor, false, out oTextDrawingTraceDataList, out oBitmapSourceList, bIsFinishedFontCreate, imageIndex, createImageFile, out optBool);
    }

    /// <summary>
    /// ロード時
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TextShape_Loaded(object sender, RoutedEventArgs e) {
      // Every handler is removed before it is added, so a repeated Loaded event does not
      // double-subscribe. The current font settings object is hooked to the same data handler.
      if (m_oFontTypeSettings != null) {
        m_oFontTypeSettings.PropertyChanged -= TextData_PropertyChanged;
      }
      ViewModel.MyData.PropertyChanged -= TextData_PropertyChanged;
      ViewModel.MyData.ForeGroundColor.PropertyChanged -= TextColor_PropertyChanged;
      ViewModel.MyData.BackGroundColor.PropertyChanged -= TextColor_PropertyChanged;
      ViewModel.MyData.LineColor.PropertyChanged -= TextColor_PropertyChanged;
      ViewModel.MyData.ForeGroundColor.PropertyChanged += TextColor_PropertyChanged;
      ViewModel.MyData.BackGroundColor.PropertyChanged += TextColor_PropertyChanged;
      ViewModel.MyData.LineColor.PropertyChanged += TextColor_PropertyChanged;
      ViewModel.MyData.PropertyChanged += TextData_PropertyChanged;
      m_oFontTypeSettings = ViewModel.MyData.FontTypeSettings as MLDataBase;
      if (m_oFontTypeSettings != null) {
        m_oFontTypeSettings.PropertyChanged += TextData_PropertyChanged;
      }
      // A full render on load happens only in edit mode or when the last render had a background.
      // Otherwise only the error status is redrawn.
      if (m_bReverse || ViewModel.IsEditMode) {
        this.OnRefresh();
      }
      else {
        ShowRenderErrorStatus(IsEditing);
      }
    }

    /// <summary>
    /// アンロード時
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TextShape_Unloaded(object sender, RoutedEventArgs e) {
      // Detaches everything that TextShape_Loaded attached and forgets the settings object, so the
      // model does not keep calling this shape while it is unloaded.
      if (m_oFontTypeSettings != null) {
        m_oFontTypeSettings.PropertyChanged -= TextData_PropertyChanged;
      }
      m_oFontTypeSettings = null;
      ViewModel.MyData.PropertyChanged -= TextData_PropertyChanged;
      ViewModel.MyData.ForeGroundColor.PropertyChanged -= TextColor_PropertyChanged;
      ViewModel.MyData.BackGroundColor.PropertyChanged -= TextColor_PropertyChanged;
      ViewModel.MyData.LineColor.PropertyChanged -= TextColor_PropertyChanged;
    }

    /// <summary>
    /// プロパティ変更時イベント処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TextData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
      // Changes are ignored while the shape is unloaded, while Show is setting DotSize, or while
      // the model suppresses change notifications.
      if (!this.IsLoaded) {
        return;
      }
      if (!m_bCanShowPropertyChanged) {
        return;
      }
      if ((ViewModel == null) || (ViewModel.MyData == null) || !ViewModel.MyData.CanShowPropertyChanged) {
        return;
      }
      // A change of FontType alone does not re-render.
      if (e.PropertyName == "FontType") {
        // フォント種別が変更された場合は無視する
        return;
      }
      switch (e.PropertyName) {
        // Height and width changes are passed to Show as separate flags. In free-size mode these
        // drive the font refit.
        case "AreaShapeHeight":
          Show(true, false, m_oViewModel.Dpm);
          break;
        case "AreaShapeWidth":
          Show(false, true, m_oViewModel.Dpm);
          break;
        case "FontTypeSettings":
          // The old settings object is unhooked before Show and the new one is hooked after it.
          // This handler also receives that object's own change events, and their names go to the
          // default branch.
          if (m_oFontTypeSettings != null) {
            m_oFontTypeSettings.PropertyChanged -= TextData_PropertyChanged;
          }
          Show(false, false, m_oViewModel.Dpm);
          m_oFontTypeSettings = ViewModel.MyData.FontTypeSettings as MLDataBase;
          if (m_oFontTypeSettings != null) {
            m_oFontTypeSettings.PropertyChanged += TextData_PropertyChanged;
          }
          break;
        default:
          bool bIsRefreshShape;
          bool bIsRefreshOverlay;
          // Other properties, including the color names, go through IsRefreshSape, which decides
          // whether the layout, the overlay or both are redone.
          IsRefreshSape(e.PropertyName, out bIsRefreshShape, out bIsRefreshOverlay);
          Show(false, false, m_oViewModel.Dpm, bIsRefreshShape, bIsRefreshOverlay);
          break;
      }
    }

    /// <summary>
    /// 色変更時イベント処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TextColor_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
      if (!this.IsLoaded) {
        return;
      }
      if (!m_bCanShowPropertyChanged) {
        return;
      }
      if ((ViewModel == null) || (ViewModel.MyData == null) || !ViewModel.MyData.CanShowPropertyChanged) {
        return;
      }
      // Color changes never redo the layout. With the shape flag false, CreateBrush rebuilds the
      // brush only if the resulting colors differ from those it was built with.
      Show(false, false, m_oViewModel.Dpm, false);
    }
  }
}
