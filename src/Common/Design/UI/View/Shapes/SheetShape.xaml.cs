/*
 * Draws one printable sheet, front or back, in a WPF design or preview view. It sizes itself from
 * sheet settings converted to pixels, offsets an outline border and a label grid by label gaps or
 * margins, fills the grid with one DesignLabel or a multi-up layout, and paints a dotted grid and
 * print-area lines as drawing brushes. The constructor hooks the view model's SettingsChanged and
 * PrinterChanged events, and the first Loaded event runs UpdateSettings to attach PropertyChanged
 * handlers to the settings objects. Each handler redraws only what a property affects, while
 * ShowAll redraws everything in a fixed order.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes.Primitives;
using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    using TELRIVIA.MLPreviewComponent.Preview;

    /// <summary>
    /// SheetShape.xaml の相互作用ロジック
    /// 
    /// [メモリーⅠ]
    /// NET.123(ML)対応機種 2019/06/17
    /// ・描画領域によるロール紙クリア枠表示機能対応
    /// 
    /// [メモリーⅠ]
    /// RFID:NET.88(ML)　2018/03/06
    /// ・ホルダー有効範囲制御機能対応
    /// 
    /// [メモリーⅠ]
    /// UI:Gr.ML.86(ML)ＳＳ－２２００対応　2018/02/21
    /// ・ロール設置センサー追加対応
    /// 
    /// [メモリーⅠ]
    /// 2017/10/13
    /// ・描画領域のRFID機構配置領域はタグ無指定でもプリンタセットアップの領域で表示する。
    /// 
    /// Rev.32 2016/02/04
    /// ・印字不可領域の表示位置修正。
    /// ・印字領域上が未印字の時の印字ビュー僅かに表示
    /// </summary>
    public partial class SheetShape : UserControl, IDisposable
    {
        #region 定数定義

        /// <summary>
        /// Default pixel thicknesses before zoom. Every draw step divides them by
        /// DisplaySettings.ZoomScale when that is above zero, so lines keep the same on-screen
        /// width at any zoom; for example, BorderThickness 1 at ZoomScale 2 becomes 0.5, and
        /// GridThickness 2 at ZoomScale 4 becomes 0.5.
        /// </summary>
        private class Const
        {
            /// <summary>
            /// ボーダーの太さをデフォルトにした時の太さ(ピクセル)
            /// </summary>
            public const double BorderThickness = 1;

            /// <summary>
            /// グリッドの線の太さをデフォルトにした時の太さ(ピクセル)
            /// </summary>
            public const double GridThickness = 2;

            /// <summary>
            /// 印字不可領域の線の太さをデフォルトにした時の太さ(ピクセル)
            /// </summary>
            public const double InvalidLineThickness = 1;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 台紙の有効範囲(ピクセル単位)
        /// </summary>
        public Size SheetMat
        {
            // ShowSheetType gives brdOutline negative margins, so subtracting them enlarges the
            // size: with Width 400 and an outline left margin of -10 the result width is 410.
            get
            {
                // Only the left and top margins are taken, so the right and bottom extensions of
                // the outline are not part of this size.
                return new Size(this.Width - this.brdOutline.Margin.Left, this.Height - this.brdOutline.Margin.Top);
            }
        }

        /// <summary>
        /// 作成済みシート書式識別子に割り当てられたシートサイズ(mm)を画像の解像度データ(ピクセル)へ変換したもの
        /// </summary>
        public Size SheetSize
        {
            get
            {
                // Bare sheet size with no margins or label gaps, using the horizontal DPI for the
                // width and the vertical DPI for the height.
                return new Size
                    (
                    Library.MmToPixel(m_oViewModel.Settings.SheetSettings.SheetWidth, LibImage.DpiX),
                    Library.MmToPixel(m_oViewModel.Settings.SheetSettings.SheetHeight, LibImage.DpiY)
                    );
            }
        }

        /// <summary>
        /// 作成済みシート書式識別子に割り当てられたシートサイズ(mm)を画像の解像度データ(ピクセル)へ変換したもの
        /// </summary>
        public Size SheetPixelSize
        {
            get
            {
                // Both values stay 0 only if neither branch assigns them; every path below assigns
                // both before the return.
                double nWidth = 0;
                double nHeight = 0;

                // For the device type tested here the sheet size is converted directly, and label
                // sheets additionally get their gaps added, so the result matches the full area
                // the outline covers in ShowSheetType.
                if (m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    nWidth = Library.MmToPixel(m_oViewModel.Settings.SheetSettings.SheetWidth, LibImage.DpiX);
                    nHeight = Library.MmToPixel(m_oViewModel.Settings.SheetSettings.SheetHeight, LibImage.DpiY);

                    // Gaps are stored in dots and converted with the view model's Dpm; for example
                    // a 400 px wide label with 10 px left and 6 px right gaps gives 416 px, and a
                    // 300 px height with an 8 px vertical gap gives 308 px.
                    if (m_oViewModel.Settings.SheetSettings.SheetType == EnumSheetType.Label)
                    {
                        // 横座標に、左右のギャップ幅を付加
                        nWidth += Library.DotToPixel(m_oViewModel.Dpm, m_oViewModel.Settings.PrintDetailSettings.LabelGapL, LibImage.DpiX);
                        // The left and right gaps are added in settings order here, without the
                        // swap ShowSheetType applies for the reverse sheet direction; only their
                        // sum matters for the width.
                        nWidth += Library.DotToPixel(m_oViewModel.Dpm, m_oViewModel.Settings.PrintDetailSettings.LabelGapR, LibImage.DpiX);

                        // 縦座標に、縦のギャップ幅を付加
                        nHeight += Library.DotToPixel(m_oViewModel.Dpm, m_oViewModel.Settings.PrintDetailSettings.LabelGapV, LibImage.DpiY);
                    }
                }
                else
                {
                    // Other device types use the bare sheet size; margins are not added because
                    // ShowInvalidArea draws against this size directly.
                    var oSheetSize = this.SheetSize;
                    nWidth = oSheetSize.Width;
                    nHeight = this.SheetSize.Height;
                }

                // Used by ShowInvalidArea as the bounds of the print-area drawing and as the range
                // a boundary line must fall in to be drawn.
                return new Size(nWidth, nHeight);
            }
        }

        /// <summary>
        /// 左右反転時の表示
        /// </summary>
        public bool IsMirrorRotation
        {
            // Reflects only the stored flag; ctlScale is brought in line by ShowMirrorRotate,
            // which ShowAll also runs.
            get
            {
                return this.m_bMirrorRotation;
            }
            set
            {
                // Assigning the current value again does nothing, so repeated assignments never
                // flip the scale twice.
                if (this.m_bMirrorRotation != value)
                {
                    this.m_bMirrorRotation = value;
                    // Applies the flip at once rather than waiting for the next ShowAll.
                    this.ShowMirrorRotate();
                }
            }
        }

        /// <summary>
        /// 編集モードを示す
        /// </summary>
        public bool IsEditMode
        {
            // Edit mode drives grid visibility in ShowGrid and is passed to every DesignLabel
            // created in ShowMultipleSheet.
            get
            {
                return this.m_bIsEditMode;
            }
            set
            {
                // Only a real change redraws; RefreshDisplaySettings redraws the grid and
                // print-area lines, and ShowMultipleSheet rebuilds the labels with the new mode.
                if (this.m_bIsEditMode != value)
                {
                    this.m_bIsEditMode = value;
                    this.RefreshDisplaySettings();
                    this.ShowMultipleSheet();
                }
            }
        }

        /// <summary>
        /// 描画領域
        /// </summary>
        public IntRect DesignAreaRect
        {
            get
            {
                // Result is in dots with its origin always at 0,0; only the width and height
                // depend on the settings.
                IntRect oReturn = IntRect.Empty;

                var oSettings = this.m_oViewModel.Settings;
                // Without settings there is nothing to measure, so a default-constructed IntRect
                // is returned.
                if (oSettings == null)
                {
                    // Returns a new default IntRect rather than the IntRect.Empty assigned above.
                    return new IntRect();
                }

                int nWidth;
                int nHeight;
                // In multi-up mode the MultipleSettings width and height are already in dots
                // (ShowMultipleSheet converts them from dots with DotToPixel), so they are used
                // unconverted.
                if (oSettings.MultipleSettings.IsMultiple)
                {
                    // 複数面
                    nWidth = oSettings.MultipleSettings.SheetWidth;
                    // The margins are ignored in multi-up mode; the area is one piece of the
                    // multi-up layout.
                    nHeight = oSettings.MultipleSettings.SheetHeight;

                    // ドット単位座標で
                    oReturn = new IntRect(
                        0,
                        0,
                        nWidth,
                        nHeight
                        );
                }
                else
                {
                    // 単面
                    nWidth = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.SheetSettings.SheetWidth);
                    // Single-sheet sizes come from millimetres and are converted to dots with the
                    // view model's Dpm.
                    nHeight = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.SheetSettings.SheetHeight);

                    // For the device type tested here the full sheet is the design area, matching
                    // RefreshWidthDisplay and RefreshHeightDisplay, which also size the control to
                    // the full sheet for this type.
                    if (oSettings.DeviceType == EnumDeviceType.TelriviaPrinter)
                    {
                        // RFID機構配置領域は有効を使用し機種規定の描画有効領域に統一
                        // ドット単位座標で
                        oReturn = new IntRect(0, 0, nWidth, nHeight);
                    }
                    else
                    {
                        // For other device types the four margins are converted to dots and
                        // subtracted; for example, if the width converts to 800 dots and the left
                        // and right margins to 40 dots each, the width is 720.
                        int nMarginTop = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.PrintDetailSettings.MarginTop);
                        int nMarginBottom = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.PrintDetailSettings.MarginBottom);
                        int nMarginLeft = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.PrintDetailSettings.MarginLeft);
                        int nMarginRight = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.PrintDetailSettings.MarginRight);

                        // ドット単位座標で
                        oReturn = new IntRect(
                            0,
                            0,
                            nWidth - nMarginLeft - nMarginRight,
                            nHeight - nMarginTop - nMarginBottom
                            );
                    }
                }

                // Either the multi-up size or the single-sheet size, always anchored at 0,0.
                return oReturn;
            }
        }

        /// <summary>
        /// 印刷範囲
        /// </summary>
        public IntRect PrintRect
        {
            // Same computation as the single-sheet branch of DesignAreaRect, but MultipleSettings
            // is not consulted, so in multi-up mode it still gives the whole sheet.
            get
            {
                var oSettings = this.m_oViewModel.Settings;
                if (oSettings == null)
                {
                    // Missing settings yield a default-constructed rectangle.
                    return new IntRect();
                }

                int nWidth = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.SheetSettings.SheetWidth);
                int nHeight = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.SheetSettings.SheetHeight);

                IntRect oReturn = IntRect.Empty;

                if (oSettings.DeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    // The device type tested here prints across the whole sheet, so no margins are
                    // removed.
                    oReturn = new IntRect(0, 0, nWidth, nHeight);
                }
                else
                {
                    // Other device types shrink the rectangle by the margins converted to dots;
                    // for instance 600 by 400 dots with 24-dot margins on every side gives 552 by
                    // 352.
                    int nMarginTop = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.PrintDetailSettings.MarginTop);
                    int nMarginBottom = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.PrintDetailSettings.MarginBottom);
                    int nMarginLeft = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.PrintDetailSettings.MarginLeft);
                    int nMarginRight = Library.MmToDot(this.m_oViewModel.Dpm, oSettings.PrintDetailSettings.MarginRight);

                    oReturn = new IntRect(0, 0, nWidth - nMarginLeft - nMarginRight, nHeight - nMarginTop - nMarginBottom);
                }

                // Always anchored at 0,0; the margins change only the size, not the position.
                return oReturn;
            }
        }

        /// <summary>
        /// 印字有効範囲
        /// </summary>
        public IntRect PrintEnableRect
        {
            // Horizontal span, in dots, that the printer can print on; ShowInvalidArea draws its
            // left and right edges as boundary lines.
            get
            {
                var oSettings = this.m_oViewModel.Settings;
                // Both settings and printer info are needed: the sheet comes from the settings,
                // the printable width and dead zones from the printer.
                var oPrinter = this.m_oViewModel.Printer.PrinterInfo;

                if (oSettings == null || oPrinter == null)
                {
                    return new IntRect();
                }

                int nWidth;
                // nWidth holds the sheet height and becomes the rectangle's height below, because
                // the printable span limits only the horizontal axis.
                if (oSettings.MultipleSettings.IsMultiple)
                {
                    // 加工複数面の場合は指定範囲を使用(印字エリア考慮しない)
                    nWidth = oSettings.MultipleSettings.SheetHeight;
                }
                else
                {
                    // Single sheets take their height from millimetres through the printer
                    // device's own MM2Dot conversion.
                    nWidth = oPrinter.Device.MM2Dot(oSettings.SheetSettings.SheetHeight);
                }

                int nPrintWidth;

                // The expanded width is used only when the setting asks for it and the printer's
                // area reports that it can expand; either one missing falls back to the normal
                // width.
                if (oSettings.PrintDetailSettings.IsPrintAreaExpansion && oPrinter.Area.CanExpand)
                {
                    nPrintWidth = oPrinter.Area.ExpandWidth;
                }
                else
                {
                    nPrintWidth = oPrinter.Area.Width;
                }

                // Sheet size in dots for the view model's Dpm, used for the centred and
                // right-aligned cases below.
                IntSize oSheetSize = oSettings.GetSheetSize(m_oViewModel.Dpm);

                int nLeft;
                int nRight;
                // Right flow needs both the setting and a printer that supports right feed; then
                // the span starts at InvalidRight, measured from the left edge, and BasePoint is
                // ignored.
                if (oSettings.PrintDetailSettings.IsRightFlow && oPrinter.Device.RightFeed)
                {
                    nLeft = oPrinter.Area.InvalidRight;
                    nRight = nLeft + nPrintWidth;
                }
                else
                {
                    // Otherwise the printer's base point decides the anchor; anything other than
                    // Left or Center falls through to the right-aligned case.
                    switch (oPrinter.Device.BasePoint)
                    {
                        case EnumBasePointTypes.Left:
                            {
                                // Left-based printers start after the left dead zone; for
                                // InvalidLeft 16 and print width 600 the span is 16 to 616.
                                nLeft = oPrinter.Area.InvalidLeft;
                                nRight = nLeft + nPrintWidth;
                            }
                            break;
                        case EnumBasePointTypes.Center:
                            {
                                // Centres the print width on the sheet and rounds up; for a sheet
                                // 801 dots wide and print width 600, (801 - 600) / 2 = 100.5
                                // rounds to 101, giving 101 to 701.
                                double nCenterPoint = Math.Ceiling(((double)oSheetSize.Width - (double)nPrintWidth) / 2);
                                // The rounded value is turned back into an int through its text
                                // form; when the parse fails, nLeft is set to 0.
                                int.TryParse(nCenterPoint.ToString(), out nLeft);
                                nRight = nLeft + nPrintWidth;
                            }
                            break;
                        case EnumBasePointTypes.Right:
                        default:
                            {
                                // Right-based printers end before the right dead zone; for sheet
                                // width 800, InvalidRight 16 and print width 600 the span is 184
                                // to 784.
                                nRight = oSheetSize.Width - oPrinter.Area.InvalidRight;
                                nLeft = nRight - nPrintWidth;
                            }
                            break;
                    }
                }

                // The sheet height from above becomes the rectangle height.
                int nHeight = nWidth;

                // Top is always 0 and the width is the print span, so only the left and right
                // edges vary with the printer.
                return new IntRect(nLeft, 0, nRight - nLeft, nHeight);
            }
        }

        /// <summary>
        /// ラベル縦間隔ピクセル数
        /// </summary>
        private double LabelGapVPixel
        {
            get
            {
                // Cached by ShowSheetType for the device type tested there; the value stays 0
                // until that branch has run at least once.
                return this.m_nLabelGapVPixel;
            }
        }

        /// <summary>
        /// ラベル横間隔左ピクセル数
        /// </summary>
        private double LabelGapLPixel
        {
            get
            {
                // Holds the right gap instead when the sheet direction is reversed, because
                // ShowSheetType swaps the two values.
                return this.m_nLabelGapLPixel;
            }
        }

        /// <summary>
        /// ラベル横間隔右ピクセル数
        /// </summary>
        private double LabelGapRPixel
        {
            get
            {
                // Counterpart of LabelGapLPixel, swapped the same way for the reverse direction.
                return this.m_nLabelGapRPixel;
            }
        }

        /// <summary>
        /// シート余白上ピクセル数
        /// </summary>
        private double MarginTopPixel
        {
            get
            {
                // Set only by ShowSheetType's branch for other device types, where top and bottom
                // are swapped for the reverse direction; RefreshHeightDisplay reads it, so
                // ShowSheetType must run first.
                return this.m_nMarginTopPixel;
            }
        }

        /// <summary>
        /// シート余白下ピクセル数
        /// </summary>
        private double MarginBottomPixel
        {
            get
            {
                // Read by RefreshHeightDisplay and ShowSheetType; it keeps its previous value when
                // ShowSheetType takes another branch.
                return this.m_nMarginBottomPixel;
            }
        }

        /// <summary>
        /// シート余白左ピクセル数
        /// </summary>
        private double MarginLeftPixel
        {
            get
            {
                // Read by RefreshWidthDisplay and ShowSheetType; swapped with the right margin for
                // the reverse direction.
                return this.m_nMarginLeftPixel;
            }
        }

        /// <summary>
        /// シート余白右ピクセル数
        /// </summary>
        private double MarginRightPixel
        {
            get
            {
                // Counterpart of MarginLeftPixel, read by RefreshWidthDisplay.
                return this.m_nMarginRightPixel;
            }
        }

        #endregion

        #region フィールド

        /// <summary>
        /// 回転処理等を行う為のトランスフォームインスタンス
        /// </summary>
        private TranslateTransform m_oTranslateOrigin;

        /// <summary>
        /// 裏面の配置かどうか
        /// </summary>
        private bool m_bIsBackSheet;

        /// <summary>
        /// 表現に用いるビューモデルベースクラスのインスタンス
        /// </summary>
        private DesignViewModelBase m_oViewModel;

        /// <summary>
        /// デザインシェット設定データ
        /// </summary>
        private DesignSettings m_oSettings;

        /// <summary>
        /// 表現設定データ
        /// </summary>
        private DisplaySettings m_oDisplaySettings;

        /// <summary>
        /// ラベル縦間隔のピクセル数
        /// </summary>
        private double m_nLabelGapVPixel;

        /// <summary>
        /// ラベル横間隔左のピクセル数
        /// </summary>
        private double m_nLabelGapLPixel;

        /// <summary>
        /// ラベル横間隔右のピクセル数
        /// </summary>
        private double m_nLabelGapRPixel;

        /// <summary>
        /// シート余白上のピクセル数
        /// </summary>
        private double m_nMarginTopPixel;

        /// <summary>
        /// シート余白下のピクセル数
        /// </summary>
        private double m_nMarginBottomPixel;

        /// <summary>
        /// シート余白左のピクセル数
        /// </summary>
        private double m_nMarginLeftPixel;

        /// <summary>
        /// シート余白右のピクセル数
        /// </summary>
        private double m_nMarginRightPixel;

        /// <summary>
        /// 左右反転時の表示識別詩
        /// </summary>
        private bool m_bMirrorRotation;

        /// <summary>
        /// ロード済フラグ
        /// </summary>
        private bool m_bIsLoaded;

        /// <summary>
        /// 編集モードフラグ
        /// </summary>
        private bool m_bIsEditMode;

        /// <summary>
        /// 排他制御用オブジェクト
        /// </summary>
        private static object m_oLockObject = new object();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bIsBackSheet">裏面の配置であるか</param>
        /// <param name="oViewModel">ビューモデル</param>
        public SheetShape(bool bIsBackSheet, DesignViewModelBase oViewModel)
        {
            // The lock object is static, so across every SheetShape instance only one
            // InitializeComponent runs at a time.
            lock (SheetShape.m_oLockObject)
            {
                this.InitializeComponent();
            }

            this.m_bIsBackSheet = bIsBackSheet;
            this.m_oViewModel = oViewModel;
            // The settings are only captured here; the PropertyChanged handlers are attached later
            // by UpdateSettings on the first Loaded event.
            this.m_oSettings = this.m_oViewModel.Settings;

            // The translate transform is installed as the RenderTransform so
            // AlignCanvasOriginPoint can move the whole control without touching its layout.
            this.m_oTranslateOrigin = new TranslateTransform();
            this.RenderTransform = this.m_oTranslateOrigin;

            // These two subscriptions are made once per instance, for the whole life of the
            // control; no member here removes them.
            this.m_oViewModel.SettingsChanged += new EventHandler(this.DesignViewModel_SettingsChanged);
            this.m_oViewModel.PrinterChanged += new EventHandler(this.DesignViewModel_PrinterChanged);
        }

        #endregion

        #region Public処理

        /// <summary>
        /// ジャーナル表示の原点変更処理
        /// </summary>
        /// <param name="oOriginPoint">変更原点座標(ピクセル単位)</param>
        public void AlignCanvasOriginPoint(Point oOriginPoint)
        {
            // Only the render offset changes, so the layout slot and size of the control stay
            // where they are; the values are in pixels.
            this.m_oTranslateOrigin.X = oOriginPoint.X;
            this.m_oTranslateOrigin.Y = oOriginPoint.Y;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// IDisposable.Dispose実装メソッド
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// 設定データを更新
        /// </summary>
        /// <param name="bLoaded">ロード済フラグ</param>
        private void UpdateSettings(bool bLoaded)
        {
            // This_Unloaded calls this with false, which returns at once, so the handlers attached
            // earlier stay in place.
            if (!bLoaded)
            {
                return;
            }

            // 変更イベント登録解除
            if (this.m_oSettings != null)
            {
                // The handlers are detached from the previous settings objects before attaching
                // again, so a repeated call never registers the same handler twice; a newly
                // created delegate is removed because delegates with the same target and method
                // compare equal.
                this.m_oSettings.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.Settings_PropertyChanged);
                this.m_oSettings.SheetSettings.PropertyChanged -= new PropertyChangedEventHandler(this.SheetSettings_PropertyChanged);
                this.m_oSettings.MultipleSettings.PropertyChanged -= new PropertyChangedEventHandler(this.MultipleSettings_PropertyChanged);
                // The back side listens to BackPrintDetailSettings and the front to
                // PrintDetailSettings, mirroring the attach branch below.
                if (this.m_bIsBackSheet)
                {
                    this.m_oSettings.BackPrintDetailSettings.PropertyChanged -= new PropertyChangedEventHandler(this.PrintDetailSettings_PropertyChanged);
                }
                else
                {
                    this.m_oSettings.PrintDetailSettings.PropertyChanged -= new PropertyChangedEventHandler(this.PrintDetailSettings_PropertyChanged);
                }
            }
            // The display settings handler is detached separately, since that object may exist
            // without the settings object it came from.
            if (this.m_oDisplaySettings != null)
            {
                this.m_oDisplaySettings.PropertyChanged -= new PropertyChangedEventHandler(this.DisplaySettings_PropertyChanged);
            }

            // The settings are read again from the view model, which may now hold a different
            // instance than the one just detached.
            this.m_oSettings = this.m_oViewModel.Settings;
            if (this.m_oSettings != null)
            {
                this.m_oSettings.PropertyChanged += new PropertyChangedEventHandler(this.Settings_PropertyChanged);
                this.m_oSettings.SheetSettings.PropertyChanged += new PropertyChangedEventHandler(this.SheetSettings_PropertyChanged);
                this.m_oSettings.MultipleSettings.PropertyChanged += new PropertyChangedEventHandler(this.MultipleSettings_PropertyChanged);
                if (this.m_bIsBackSheet)
                {
                    this.m_oSettings.BackPrintDetailSettings.PropertyChanged += new PropertyChangedEventHandler(this.PrintDetailSettings_PropertyChanged);
                }
                else
                {
                    this.m_oSettings.PrintDetailSettings.PropertyChanged += new PropertyChangedEventHandler(this.PrintDetailSettings_PropertyChanged);
                }

                // Each side has its own display settings, chosen by the back-sheet flag.
                this.m_oDisplaySettings = this.m_oSettings.GetDisplaySettings(this.m_bIsBackSheet);
                if (this.m_oDisplaySettings != null)
                {
                    this.m_oDisplaySettings.PropertyChanged += new PropertyChangedEventHandler(this.DisplaySettings_PropertyChanged);
                }

                // Redraws everything once all handlers are attached, so the drawing matches the
                // settings just taken over.
                this.ShowAll();
            }
        }

        #endregion

        #region イベント

        /// <summary>
        /// コントロールがロードされた時の処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">ここでは、EventArgs型</param>
        private void This_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once; the flag lets only the first one attach, until
            // Unloaded clears it.
            if (!this.m_bIsLoaded)
            {
                this.UpdateSettings(true);
                // Set after UpdateSettings, so the flag reports loaded only once the handlers are
                // in place.
                this.m_bIsLoaded = true;
            }
        }

        /// <summary>
        /// コントロールがアンロードされた時の処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">ここでは、EventArgs型</param>
        private void This_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the flag lets the next Loaded event attach and redraw again.
            this.UpdateSettings(false);
            this.m_bIsLoaded = false;
        }

        /// <summary>
        /// ビューモデルの設定が変更された時の処理
        /// </summary>
        private void DesignViewModel_SettingsChanged(object sender, EventArgs e)
        {
            // Runs whether or not the control has been loaded, so a settings change before Loaded
            // also attaches the handlers.
            if (this.m_oViewModel != null && this.m_oViewModel.Settings != null)
            {
                this.UpdateSettings(true);
            }

            // Checked again after UpdateSettings, and the brushes are chosen from the new
            // settings.
            if (this.m_oViewModel != null && this.m_oViewModel.Settings != null)
            {
                // 標準シートは台紙背景、その他(連続紙・ラベル紙)は白背景
                if (this.m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter &&
                    this.m_oViewModel.Settings.SheetSettings.SheetType == EnumSheetType.Label)
                {
                    // Label sheets on the device type tested here take their colours from
                    // bindings; IsDataBound keeps a repeated settings change from replacing a
                    // binding that is already there.
                    if (!BindingOperations.IsDataBound(this.brdOutline, Border.BackgroundProperty))
                    {
                        // The binding has no explicit source, so "MountColor" resolves against the
                        // control's DataContext.
                        BindingOperations.SetBinding(this.brdOutline, Border.BackgroundProperty, new Binding("MountColor"));
                    }
                    if (!BindingOperations.IsDataBound(this.brdOutline, Border.BorderBrushProperty))
                    {
                        BindingOperations.SetBinding(this.brdOutline, Border.BorderBrushProperty, new Binding("MountBorderColor"));
                    }
                    // shpInvalidArea gets its fill from PrintAreaBorder, the brush ShowInvalidArea
                    // stores on a PreviewModel DataContext.
                    if (!BindingOperations.IsDataBound(this.shpInvalidArea, Shape.FillProperty))
                    {
                        BindingOperations.SetBinding(this.shpInvalidArea, Shape.FillProperty, new Binding("PrintAreaBorder"));
                    }
                }
                else
                {
                    // Every other case clears the three bindings so the local values set below, or
                    // by ShowSheetType, apply.
                    if (BindingOperations.IsDataBound(this.brdOutline, Border.BackgroundProperty))
                    {
                        BindingOperations.ClearBinding(this.brdOutline, Border.BackgroundProperty);
                    }
                    if (BindingOperations.IsDataBound(this.brdOutline, Border.BorderBrushProperty))
                    {
                        BindingOperations.ClearBinding(this.brdOutline, Border.BorderBrushProperty);
                    }
                    if (BindingOperations.IsDataBound(this.shpInvalidArea, Shape.FillProperty))
                    {
                        BindingOperations.ClearBinding(this.shpInvalidArea, Shape.FillProperty);
                    }
                    // After the binding is cleared, the border gets a fixed black brush.
                    this.brdOutline.BorderBrush = Brushes.Black;
                    // For the device type tested here the background becomes transparent; other
                    // types keep whatever ShowSheetType set.
                    if (this.m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter)
                    {
                        this.brdOutline.Background = Brushes.Transparent;
                    }
                }
            }
        }

        /// <summary>
        /// ビューモデルのプリンタが変更された時の処理
        /// </summary>
        private void DesignViewModel_PrinterChanged(object sender, EventArgs e)
        {
            // A new printer changes the printable span in PrintEnableRect, so everything is
            // redrawn; nothing happens while the view model has no settings.
            if (this.m_oViewModel.Settings != null)
            {
                this.ShowAll();
            }
        }

        /// <summary>
        /// 設定データのプロパティ値が変更された時の処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">ここでは、PropertyChangedEventArgs型</param>
        private void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // While the settings are in batch initialisation every change is ignored; redrawing is
            // left to a later event.
            if (this.m_oSettings.IsBeginingInit)
            {
                return;
            }

            switch (e.PropertyName)
            {
                // When SheetSettings is replaced, the new object gets the handler attached so
                // later edits to it are seen, and then everything is redrawn; a null replacement
                // only triggers the redraw.
                case "SheetSettings":
                   if (this.m_oSettings.SheetSettings != null)
                    {
                        this.m_oSettings.SheetSettings.PropertyChanged += new PropertyChangedEventHandler(this.SheetSettings_PropertyChanged);
                    }
                    this.ShowAll();
                    break;
                // Same pattern for a replaced MultipleSettings object.
                case "MultipleSettings":
                    if (this.m_oSettings.MultipleSettings != null)
                    {
                        this.m_oSettings.MultipleSettings.PropertyChanged += new PropertyChangedEventHandler(this.MultipleSettings_PropertyChanged);
                    }
                    this.ShowAll();
                    break;
                // Attaches the handler to a new front-side print settings object and redraws; this
                // case does not check m_bIsBackSheet.
                case "PrintDetailSettings":
                    if (this.m_oSettings.PrintDetailSettings != null)
                    {
                        this.m_oSettings.PrintDetailSettings.PropertyChanged += new PropertyChangedEventHandler(this.PrintDetailSettings_PropertyChanged);
                    }
                    this.ShowAll();
                    break;
                case "BackPrintDetailSettings":
                    // Back-side print settings matter only to the back sheet; the front sheet
                    // ignores this notification entirely.
                    if (this.m_bIsBackSheet)
                    {
                        if (this.m_oSettings.BackPrintDetailSettings != null)
                        {
                            this.m_oSettings.BackPrintDetailSettings.PropertyChanged += new PropertyChangedEventHandler(this.PrintDetailSettings_PropertyChanged);
                        }

                        this.ShowAll();
                    }
                    break;
                // Only the matching side refreshes; RefreshDisplaySettings works on the
                // m_oDisplaySettings fetched in UpdateSettings.
                case "FrontDisplaySettings":
                    // 表示設定を更新
                    if (!this.m_bIsBackSheet)
                    {
                        this.RefreshDisplaySettings();
                    }
                    break;
                case "BackDisplaySettings":
                    // 表示設定を更新
                    if (this.m_bIsBackSheet)
                    {
                        this.RefreshDisplaySettings();
                    }
                    break;
                // An explicit redraw request with no settings object replaced.
                case "UpdateShape":
                    this.ShowAll();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 用紙設定データのプロパティ値が変更された時の処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">ここでは、PropertyChangedEventArgs型</param>
        private void SheetSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same batch-initialisation guard as Settings_PropertyChanged.
            if (this.m_oSettings.IsBeginingInit)
            {
                return;
            }

            // Only the sensor type and the sheet dimensions cause a redraw; other sheet properties
            // are ignored here.
            switch (e.PropertyName)
            {
                case "SensorType":
                case "SheetWidth":
                case "SheetHeight":
                    this.ShowAll();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 加工複数面設定データのプロパティ値が変更された時の処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">ここでは、PropertyChangedEventArgs型</param>
        private void MultipleSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ignored during batch initialisation, like the other handlers.
            if (this.m_oSettings.IsBeginingInit)
            {
                return;
            }
            // Any multi-up property rebuilds the label grid; the control's size is not
            // recalculated here.
            this.ShowMultipleSheet();
        }

        /// <summary>
        /// 印刷設定データのプロパティ値が変更された時の処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">ここでは、PropertyChangedEventArgs型</param>
        private void PrintDetailSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ignored during batch initialisation.
            if (this.m_oSettings.IsBeginingInit)
            {
                return;
            }
            // Only the four margins redraw; other print settings such as the sheet direction or
            // label gaps are not handled here.
            switch (e.PropertyName)
            {
                case "MarginTop":
                case "MarginBottom":
                case "MarginLeft":
                case "MarginRight":
                    // Margin changes rebuild the outline and print-area offsets and the control
                    // size.
                    this.ShowSheetType();
                    // These run after ShowSheetType because they read the margin pixel fields it
                    // has just recalculated.
                    this.RefreshHeightDisplay();
                    this.RefreshWidthDisplay();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 表示設定のプロパティ値が変更された時の処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">ここでは、PropertyChangedEventArgs型</param>
        private void DisplaySettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ignored during batch initialisation.
            if (this.m_oSettings.IsBeginingInit)
            {
                return;
            }
            switch (e.PropertyName)
            {
                // Zoom changes every zoom-scaled thickness, so the border, grid and print-area
                // lines are redrawn and the labels rebuilt.
                case "ZoomRatio":
                    {
                        // シートの配置枠を表現
                        this.RefreshDisplaySettings();
                        this.ShowSheetType();
                        this.ShowMultipleSheet();
                    }
                    break;
                // Grid settings affect only the grid brush.
                case "ItemSettings":
                    {
                        this.ShowGrid();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// SheetShape内に配置されている各図形に対して再描画を掛ける処理
        /// </summary>
        public void ShowAll()
        {
            // Without settings nothing is drawn. The steps below run in a fixed order:
            // ShowSheetType caches the margin fields before the width and height use them, the
            // size is set before the labels and the grid measure ActualWidth, and the print area
            // and mirroring are applied last.
            if (this.m_oSettings == null)
            {
                return;
            }

            // シートの配置枠を表現
            this.ShowSheetType();

            // 高さを更新
            this.RefreshHeightDisplay();

            // 幅を更新
            this.RefreshWidthDisplay();

            // 複数面で配置
            this.ShowMultipleSheet();

            // 目盛を更新
            this.ShowGrid();

            // 印字不可領域を表現
            this.ShowInvalidArea();

            // 鏡像表示
            this.ShowMirrorRotate();

            // レイアウトを更新
            this.UpdateLayout();
        }

        /// <summary>
        /// 幅をリフレッシュします。
        /// </summary>
        private void RefreshWidthDisplay()
        {
            // Exceptions from the sizing are caught and dropped here.
            try
            {
                // Without sheet settings the width keeps its previous value.
                if (this.m_oSettings == null || this.m_oSettings.SheetSettings == null)
                {
                    return;
                }
                // The device type tested here sizes the control to the full sheet width; the label
                // gaps extend only the outline, through its negative margins.
                if (this.m_oSettings.DeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    // 標準シートの場合は、ピッチ送り領域ではシート全面に対して印刷する
                    this.Width = Library.MmToPixel(this.m_oSettings.SheetSettings.SheetWidth, LibImage.DpiX);
                }
                else
                {
                    // nullも0とみなす場合、MAX(シート幅 - 左余白 - 右余白, 0)で判断し、0を越えた場合
                    // 左右の余白で挟まれた場所を矩形で描く；　以下同様
                    this.Width = Math.Max(Library.MmToPixel(this.m_oSettings.SheetSettings.SheetWidth, LibImage.DpiX) - this.MarginLeftPixel - this.MarginRightPixel, 0);
                }
                // Forces a layout pass so ActualWidth is current for later steps such as ShowGrid.
                this.UpdateLayout();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 高さをリフレッシュします。
        /// </summary>
        private void RefreshHeightDisplay()
        {
            // Exceptions here are caught and dropped, as in RefreshWidthDisplay.
            try
            {
                // Without sheet settings the height keeps its previous value.
                if (this.m_oSettings == null || this.m_oSettings.SheetSettings == null)
                {
                    return;
                }
                // The device type tested here uses the full sheet height; other types subtract the
                // cached top and bottom margins and clamp at 0, so a 300 px sheet with 20 and 30
                // px margins is 250 px high, while margins totalling 350 px give 0.
                if (this.m_oSettings.DeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    // 標準シートの場合は、ピッチ送り領域ではシート全面に対して印刷する
                    this.Height = Library.MmToPixel(this.m_oSettings.SheetSettings.SheetHeight, LibImage.DpiY);
                }
                else
                {
                    // nullも0とみなす場合、MAX(シート高さ - 上余白 - 下余白, 0)で判断し、0を越えた場合
                    // 上下の余白で挟まれた場所を矩形で描く；　以下同様
                    this.Height = Math.Max(
                        Library.MmToPixel(this.m_oSettings.SheetSettings.SheetHeight, LibImage.DpiY) 
                        - this.MarginTopPixel - this.MarginBottomPixel, 0);
                }
                // Forces a layout pass so ActualHeight is current for later steps.
                this.UpdateLayout();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// シートの配置を表現
        /// </summary>
        private void ShowSheetType()
        {
            try
            {
                // All four objects are read below, so any missing one leaves the current outline
                // as it is.
                if (this.m_oSettings == null || this.m_oSettings.SheetSettings == null || this.m_oSettings.PrintDetailSettings == null || this.m_oDisplaySettings == null)
                {
                    return;
                }
                double nDpm = this.m_oViewModel.Dpm;

                EnumSheetType enSheetType = this.m_oSettings.SheetSettings.SheetType;
                // An outline is drawn for label sheets and for every sheet on a colour printer;
                // any other combination goes to the final else branch, which hides it.
                if (enSheetType == EnumSheetType.Label || this.m_oSettings.DeviceType == EnumDeviceType.ColorPrinter)
                {
                    // 標準シート
                    // 枠の太さをズーム比で決める
                    double nThickness = Const.BorderThickness;
                    // A ZoomScale of zero or less leaves the default thickness, which also avoids
                    // dividing by zero.
                    if (this.m_oDisplaySettings.ZoomScale > 0)
                    {
                        nThickness /= this.m_oDisplaySettings.ZoomScale;
                    }

                    this.brdOutline.BorderThickness = new Thickness(nThickness);

                    // For the device type tested here the outline grows outward by the label gaps:
                    // vertically by half the vertical gap on each side, horizontally by the left
                    // and right gaps. With an 8 px vertical gap and a border of 1, the outline
                    // reaches 4 px beyond the control at the top and bottom, and grdLabelArea is
                    // inset by 4 - 1 = 3 px.
                    if (this.m_oSettings.DeviceType == EnumDeviceType.TelriviaPrinter)
                    {
                        // ラベル間隔縦
                        this.m_nLabelGapVPixel = Library.DotToPixel(nDpm, this.m_oSettings.PrintDetailSettings.LabelGapV, LibImage.DpiY);

                        // 排紙方向に応じて左右の余白間隔を入れ替える
                        if (this.m_oSettings.PrintDetailSettings.SheetDirection == EnumSheetDirection.Forward)
                        {
                            // 余白左
                            this.m_nLabelGapLPixel = Library.DotToPixel(nDpm, this.m_oSettings.PrintDetailSettings.LabelGapL, LibImage.DpiX);

                            // 余白右
                            this.m_nLabelGapRPixel = Library.DotToPixel(nDpm, this.m_oSettings.PrintDetailSettings.LabelGapR, LibImage.DpiX);
                        }
                        else
                        {
                            // In the reverse sheet direction the left and right gaps are swapped,
                            // so the outline and the label inset follow the direction the paper is
                            // fed out.
                            this.m_nLabelGapRPixel = Library.DotToPixel(nDpm, this.m_oSettings.PrintDetailSettings.LabelGapL, LibImage.DpiX);
                            this.m_nLabelGapLPixel = Library.DotToPixel(nDpm, this.m_oSettings.PrintDetailSettings.LabelGapR, LibImage.DpiX);
                        }

                        // 枠の座標を余白を付けた状態で描く
                        this.brdOutline.Margin = new Thickness(-this.LabelGapLPixel,
                                                               -this.LabelGapVPixel / 2,
                                                               -this.LabelGapRPixel,
                                                               -this.LabelGapVPixel / 2);

                        // 印字領域の座標を余白を付けた状態で描く
                        this.grdLabelArea.Margin = new Thickness(this.LabelGapLPixel - this.brdOutline.BorderThickness.Left,
                                                                 this.LabelGapVPixel / 2 - this.brdOutline.BorderThickness.Top,
                                                                 this.LabelGapRPixel - this.brdOutline.BorderThickness.Right,
                                                                 this.LabelGapVPixel / 2 - this.brdOutline.BorderThickness.Bottom);
                    }
                    else
                    {
                        // Other device types use the sheet margins instead of label gaps; in the
                        // reverse direction top and bottom, and left and right, are swapped before
                        // being cached in the margin fields.
                        if (this.m_oSettings.PrintDetailSettings.SheetDirection == EnumSheetDirection.Forward)
                        {
                            //for 排紙方向指定
                            this.m_nMarginTopPixel = Library.MmToPixel(this.m_oSettings.PrintDetailSettings.MarginTop, LibImage.DpiY);
                            this.m_nMarginBottomPixel = Library.MmToPixel(this.m_oSettings.PrintDetailSettings.MarginBottom, LibImage.DpiY);
                            this.m_nMarginLeftPixel = Library.MmToPixel(this.m_oSettings.PrintDetailSettings.MarginLeft, LibImage.DpiX);
                            this.m_nMarginRightPixel = Library.MmToPixel(this.m_oSettings.PrintDetailSettings.MarginRight, LibImage.DpiX);
                        }
                        else
                        {
                            // The swapped fields are also what RefreshWidthDisplay and
                            // RefreshHeightDisplay read, so the control size follows the same
                            // orientation.
                            this.m_nMarginTopPixel = Library.MmToPixel(this.m_oSettings.PrintDetailSettings.MarginBottom, LibImage.DpiY);
                            this.m_nMarginBottomPixel = Library.MmToPixel(this.m_oSettings.PrintDetailSettings.MarginTop, LibImage.DpiY);
                            this.m_nMarginRightPixel = Library.MmToPixel(this.m_oSettings.PrintDetailSettings.MarginLeft, LibImage.DpiX);
                            this.m_nMarginLeftPixel = Library.MmToPixel(this.m_oSettings.PrintDetailSettings.MarginRight, LibImage.DpiX);
                        }

                        // 用紙の高さ/幅を取得
                        double nSheetHeight = Library.MmToPixel(
                            this.m_oSettings.SheetSettings.SheetHeight, LibImage.DpiY);
                        double nSheetWidth = Library.MmToPixel(
                            this.m_oSettings.SheetSettings.SheetWidth, LibImage.DpiX);

                        // 余白上/下を取得
                        double nGridLocationY;
                        double nHeight;
                        // When the margins fit, the outline reaches the top margin above and the
                        // bottom margin below the control: a 300 px sheet with 20 and 30 px
                        // margins gives outline margins -20 and -30 around a 250 px control. When
                        // they do not fit, the control height is 0 and the outline extends the
                        // whole sheet height downward.
                        if (nSheetHeight >= this.MarginTopPixel + this.MarginBottomPixel) {
                            nGridLocationY = this.MarginTopPixel;
                            nHeight = this.MarginBottomPixel;
                        }
                        else
                        {
                            nGridLocationY = 0;
                            nHeight = nSheetHeight;
                        }
                        // 余白左/右を取得
                        double nGridLocationX;
                        double nWidth;
                        // Same rule horizontally: nGridLocationX is the left extension and nWidth
                        // the right one. Then grdLabelArea is inset by these extensions less the
                        // border thickness, each clamped at 0.
                        if (nSheetWidth >= this.MarginLeftPixel + this.MarginRightPixel)
                        {
                            nGridLocationX = this.MarginLeftPixel;
                            nWidth = this.MarginRightPixel;
                        }
                        else
                        {
                            nGridLocationX = 0;
                            nWidth = nSheetWidth;
                        }

                        // 枠の座標
                        this.brdOutline.Margin = new Thickness(-nGridLocationX,
                                                               -nGridLocationY,
                                                               -nWidth,
                                                               -nHeight);

                        // 印字領域の座標
                        this.grdLabelArea.Margin = new Thickness(Math.Max(nGridLocationX - this.brdOutline.BorderThickness.Left, 0),
                                                                 Math.Max(nGridLocationY - this.brdOutline.BorderThickness.Top, 0),
                                                                 Math.Max(nWidth - this.brdOutline.BorderThickness.Right, 0),
                                                                 Math.Max(nHeight - this.brdOutline.BorderThickness.Bottom, 0));

                        // 連続紙の編集時用にダミーのグレーシートを表現
                        if (!BindingOperations.IsDataBound(this.brdOutline, Border.BackgroundProperty))
                        {
                            // The background is set only when no binding owns it, so a bound
                            // colour from DesignViewModel_SettingsChanged takes precedence.
                            this.brdOutline.Background = new SolidColorBrush(Color.FromArgb(255, 176, 196, 222));
                        }

                    }

                }
                else
                {
                    //余白を描かない
                    this.brdOutline.BorderThickness = new Thickness(0);

                    // No border and no offsets: the outline and the label area both match the
                    // control's own bounds.
                    this.brdOutline.Margin = new Thickness(0);

                    // 印字領域の座標
                    this.grdLabelArea.Margin = new Thickness(0);
                }

                // Forces a layout pass so the new margins are applied before any size is measured.
                this.UpdateLayout();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 印字面を表現(複数面ガイド)
        /// </summary>
        private void ShowMultipleSheet()
        {
            try
            {
                // Clearing first also removes shpGridArea, which is added back at the end; an
                // early return below leaves the label area empty.
                this.grdLabelArea.Children.Clear();
                this.grdLabelArea.RowDefinitions.Clear();
                this.grdLabelArea.ColumnDefinitions.Clear();

                if (this.m_oSettings == null || this.m_oSettings.MultipleSettings == null)
                {
                    return;
                }
                double nDpm = this.m_oViewModel.Dpm;

                MultipleSettings oMultipleSettings = this.m_oSettings.MultipleSettings;

                // 複数面指定モードがtrueかどうか
                bool bIsMultiple = oMultipleSettings.IsMultiple;

                // 単面印刷
                if (!bIsMultiple)
                {
                    // A single sheet is one DesignLabel with no row or column definitions, so it
                    // fills the whole grid.
                    DesignLabel oLabel = new DesignLabel(this.m_oViewModel.BodyLayoutFullPath, m_oSettings, m_bIsBackSheet, nDpm, IsEditMode);
                    this.grdLabelArea.Children.Add(oLabel);
                }
                else
                {
                    // Multi-up sizes and gaps are stored in dots and converted to pixels with the
                    // view model's Dpm.
                    int nHeight = oMultipleSettings.SheetHeight;
                    int nWidth = oMultipleSettings.SheetWidth;

                    double nPixelHeight = Library.DotToPixel(nDpm, nHeight, LibImage.DpiY);
                    double nPixelLWidth = Library.DotToPixel(nDpm, nWidth, LibImage.DpiX);

                    // 複数面ガイドを生成
                    int nRowGap = oMultipleSettings.GapHeight;
                    int nColumnGap = oMultipleSettings.GapWidth;
                    double nPixelRowGap = Library.DotToPixel(nDpm, nRowGap, LibImage.DpiY);
                    double nPixelColumnGap = Library.DotToPixel(nDpm, nColumnGap, LibImage.DpiX);


                    int nHorPiece = oMultipleSettings.HorizontalNumber;
                    int nVerPiece = oMultipleSettings.VerticalNumber;

                    // Columns alternate between label and gap, with no gap after the last label: 3
                    // across yields label, gap, label, gap, label, which is 5 columns. A count of
                    // zero adds no columns here.
                    for (int nColCount = 1; nColCount <= nHorPiece; nColCount++)
                    {
                        ColumnDefinition oColumn = new ColumnDefinition();
                        oColumn.Width = new GridLength(nPixelLWidth);
                        this.grdLabelArea.ColumnDefinitions.Add(oColumn);
                        if (nColCount != nHorPiece)
                        {
                            ColumnDefinition oColumnGap = new ColumnDefinition();
                            oColumnGap.Width = new GridLength(nPixelColumnGap);
                            this.grdLabelArea.ColumnDefinitions.Add(oColumnGap);
                        }

                    }

                    // A trailing column with the default star width takes up any space left over
                    // after the fixed columns.
                    ColumnDefinition oLastColumn = new ColumnDefinition();

                    this.grdLabelArea.ColumnDefinitions.Add(oLastColumn);


                    // Rows are built the same way: label rows of nPixelHeight alternate with gap
                    // rows, followed by one trailing star row.
                    for (int nRowCount = 1; nRowCount <= nVerPiece; nRowCount++)
                    {
                        RowDefinition oRow = new RowDefinition();
                        oRow.Height = new GridLength(nPixelHeight);
                        this.grdLabelArea.RowDefinitions.Add(oRow);

                        if (nRowCount != nVerPiece)
                        {
                            RowDefinition oRowGap = new RowDefinition();
                            oRowGap.Height = new GridLength(nPixelRowGap);
                            this.grdLabelArea.RowDefinitions.Add(oRowGap);
                        }
                    }

                    System.Windows.Controls.RowDefinition oLastRow = new System.Windows.Controls.RowDefinition();

                    this.grdLabelArea.RowDefinitions.Add(oLastRow);

                    // Labels go only to even indices, skipping the gap tracks; the third label
                    // across sits in column 4.
                    for (int nCol = 0; nCol < nHorPiece; nCol++)
                    {
                        for (int nRow = 0; nRow < nVerPiece; nRow++)
                        {
                            DesignLabel oLabel = new DesignLabel(this.m_oViewModel.BodyLayoutFullPath, m_oSettings, m_bIsBackSheet, nDpm, IsEditMode);
                            this.grdLabelArea.Children.Add(oLabel);
                            System.Windows.Controls.Grid.SetColumn(oLabel, nCol * 2);
                            System.Windows.Controls.Grid.SetRow(oLabel, nRow * 2);
                        }
                    }
                }

                // Added after the labels, so the grid overlay is drawn on top of them.
                this.grdLabelArea.Children.Add(this.shpGridArea);

                // 行末の位置を取得して設定
                int nLastRow = this.grdLabelArea.RowDefinitions.Count;
                if (nLastRow > 0)
                {
                    Grid.SetRowSpan(this.shpGridArea, nLastRow);
                }

                // 列末の位置を取得して設定
                int nLastColumn = this.grdLabelArea.ColumnDefinitions.Count;
                if (nLastColumn > 0)
                {
                    Grid.SetColumnSpan(this.shpGridArea, nLastColumn);
                }

            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// シートの配置枠の表示設定を更新
        /// </summary>
        private void RefreshDisplaySettings()
        {
            // Exceptions here are caught and dropped.
            try
            {
                // 標準シートの場合のみ枠の太さをズーム比で決める
                if (this.m_oSettings != null &&
                    this.m_oSettings.SheetSettings.SheetType == EnumSheetType.Label &&
                    this.m_oDisplaySettings != null)
                {
                    double nThickness = Const.BorderThickness;

                    if (this.m_oDisplaySettings.ZoomScale > 0)
                    {
                        nThickness /= this.m_oDisplaySettings.ZoomScale;
                    }

                    this.brdOutline.BorderThickness = new Thickness(nThickness);
                }

                // The grid and the print-area lines use zoom-scaled thicknesses too, so they are
                // redrawn for every sheet type.
                this.ShowGrid();
                this.ShowInvalidArea();
                this.UpdateLayout();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 目盛を表現
        /// </summary>
        private void ShowGrid()
        {
            try
            {
                // The fill is cleared first, so every early return below leaves no grid shown.
                this.shpGridArea.Fill = null;

                if (this.m_oDisplaySettings == null || this.m_oDisplaySettings.ItemSettings == null)
                {
                    return;
                }
                double nDpm = this.m_oViewModel.Dpm;

                DisplayItemSettings oItemSettings = this.m_oDisplaySettings.ItemSettings;

                bool bGridVisibility = oItemSettings.GridVisibility;
                // The grid is shown only in edit mode, whatever the display setting says.
                if (!this.IsEditMode)
                {
                    bGridVisibility = false;
                }
                int nHInterval = oItemSettings.GridIntervalHorizontal;
                int nVInterval = oItemSettings.GridIntervalVertical;

                double nZoomScale = this.m_oDisplaySettings.ZoomScale;

                // Non-positive intervals are rejected, since a zero interval would make the line
                // loop below never advance.
                if (!bGridVisibility || nHInterval <= 0 || nVInterval <= 0)
                {
                    return;
                }

                // Brings ActualWidth and ActualHeight up to date before they are compared and
                // drawn against.
                this.shpGridArea.UpdateLayout();

                double nPixelHInterval = Library.DotToPixel(nDpm, nHInterval, LibImage.DpiX);
                double nPixelVInterval = Library.DotToPixel(nDpm, nVInterval, LibImage.DpiY);

                // An area smaller than one grid step in either direction gets no grid.
                if (this.shpGridArea.ActualWidth < nPixelHInterval || this.shpGridArea.ActualHeight < nPixelVInterval)
                {
                    return;
                }

                //グリッドの太さ指定
                // 目盛を書く
                double nGridThickness = Const.GridThickness;
                if (nZoomScale > 0)
                {
                    nGridThickness /= nZoomScale;
                }

                // WPF dash lengths are multiples of the pen thickness. With thickness 2/zoom, a
                // dash of 1 plus a gap of zoom*H/2 - 1 gives a period of exactly H pixels, so each
                // line draws one dot per horizontal interval. At zoom 1 and H = 20: a 2 px dot, an
                // 18 px gap.
                DoubleCollection oDashes = new DoubleCollection();
                oDashes.Add(1);
                oDashes.Add((nZoomScale * nPixelHInterval) / 2 - 1);

                double nWidth = this.shpGridArea.ActualWidth;

                Pen oPen = new Pen(System.Windows.Media.Brushes.Gray, nGridThickness);
                oPen.DashCap = PenLineCap.Flat;
                oPen.DashStyle = new DashStyle() { Dashes = oDashes };

                DrawingGroup oDrawingGroup = new DrawingGroup();

                using (DrawingContext DC = oDrawingGroup.Open())
                {
                    // A transparent rectangle over the whole area fixes the drawing's bounds, so
                    // the DrawingBrush does not stretch the lines to fill the shape.
                    DC.DrawRectangle(System.Windows.Media.Brushes.Transparent,
                       null,
                       new Rect(0, 0, this.shpGridArea.ActualWidth, this.shpGridArea.ActualHeight)
                       );
                    // One dotted horizontal line is drawn per vertical interval, starting one
                    // interval down and one interval in from the left, which places dots at the
                    // grid intersections.
                    for (double nVVisible = nPixelVInterval; nVVisible < this.shpGridArea.ActualHeight; nVVisible += nPixelVInterval)
                    {
                        DC.DrawLine(oPen, new Point(nPixelHInterval, nVVisible), new Point(nWidth, nVVisible));
                    }
                }

                // The finished drawing becomes the overlay's fill.
                this.shpGridArea.Fill = new DrawingBrush(oDrawingGroup);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 印字不可領域を表現
        /// </summary>
        private void ShowInvalidArea()
        {
            try
            {
                // Both objects are read below; without them the previous brush stays.
                if (this.m_oSettings == null || this.m_oDisplaySettings == null)
                {
                    return;
                }

                // Colour printers return before any lines are drawn or the rotation is set.
                if (this.m_oSettings.DeviceType == EnumDeviceType.ColorPrinter)
                {
                    // カラープリンタには印字不可領域はない
                    return;
                }
                // 印字有効範囲
                IntRect oPrintEnableRect = this.PrintEnableRect;

                double nZoomScale = this.m_oDisplaySettings.ZoomScale;

                // The boundary line keeps a one-pixel on-screen width whatever the zoom.
                double nLineThickness = Const.InvalidLineThickness;
                if (nZoomScale > 0)
                {
                    nLineThickness /= nZoomScale;
                }

                // Updates the layout before drawing, in the same way as ShowGrid.
                this.shpInvalidArea.UpdateLayout();

                Pen oPen = new Pen(System.Windows.Media.Brushes.Blue, nLineThickness);

                DrawingGroup oDrawingGroup = new DrawingGroup();

                using (DrawingContext DC = oDrawingGroup.Open())
                {
                    // The transparent rectangle fixes the brush bounds to the sheet's pixel size,
                    // so the line positions keep their scale when the brush fills the shape.
                    DC.DrawRectangle(System.Windows.Media.Brushes.Transparent,
                        null,
                       new Rect(0, 0, this.SheetPixelSize.Width, this.SheetPixelSize.Height)
                       );

                    // 左座標
                    double nLeft = Library.DotToPixel(this.m_oViewModel.Dpm, oPrintEnableRect.Left, LibImage.DpiX);
                    // The left edge of the printable span, converted from dots, is drawn only when
                    // LibNumber.IsWithin accepts it for the range 0 to the sheet's pixel width;
                    // the right edge below is tested the same way.
                    if (LibNumber<double>.IsWithin(nLeft, 0, this.SheetPixelSize.Width))
                    {
                        DC.DrawLine(oPen, new Point(nLeft, 0), new Point(nLeft, this.SheetPixelSize.Height));
                    }

                    // 右座標
                    double nRight = Library.DotToPixel(this.m_oViewModel.Dpm, oPrintEnableRect.Right, LibImage.DpiX);
                    if (LibNumber<double>.IsWithin(nRight, 0, this.SheetPixelSize.Width))
                    {
                        DC.DrawLine(oPen, new Point(nRight, 0), new Point(nRight, this.SheetPixelSize.Height));
                    }
                }

                // A reversed sheet direction turns ctlRotate by 180 degrees. The brush is then
                // stored in PrintAreaBorder only when the DataContext is a PreviewModel;
                // shpInvalidArea shows it through the binding set in
                // DesignViewModel_SettingsChanged, and any other DataContext leaves the drawing
                // unused.
                EnumSheetDirection enSheetDirection = this.m_oSettings.PrintDetailSettings.SheetDirection;

                if (enSheetDirection == EnumSheetDirection.Forward)
                {
                    this.ctlRotate.Angle = 0;
                }
                else
                {
                    this.ctlRotate.Angle = 180;
                }

                // 印字不可領域のみ値を変更する
                if (this.DataContext is PreviewModel)
                {
                    (this.DataContext as PreviewModel).PrintAreaBorder = new DrawingBrush(oDrawingGroup);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 鏡像表示
        /// </summary>
        private void ShowMirrorRotate()
        {
            // Only the sign of ScaleX is flipped and its magnitude kept, so 1.5 becomes -1.5;
            // calling again with the same flag changes nothing.
            if (this.m_bMirrorRotation == true && this.ctlScale.ScaleX > 0)
            {
                this.ctlScale.ScaleX = this.ctlScale.ScaleX * -1;
            }
            else if (this.m_bMirrorRotation == false && this.ctlScale.ScaleX < 0)
            {
                // Turning mirroring off restores the positive scale.
                this.ctlScale.ScaleX = this.ctlScale.ScaleX * -1;
            }
        }

        #endregion

    }
}
