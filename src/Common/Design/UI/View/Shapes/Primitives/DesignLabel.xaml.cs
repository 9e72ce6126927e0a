/*
 * Code-behind for a sheet preview control. It styles the border, background image, centre hole,
 * area fill, perforation line and centre guide lines from DesignSettings for the front or the back
 * side. The constructor records the side, dot density and edit mode, and subscribes to that side's
 * display settings. Size changes rerun RefreshDisplay, while ItemSettings changes rerun only
 * RefreshCenterLine. Dot and millimetre positions are converted to pixels at the screen DPI, and
 * line thicknesses are divided by the zoom scale so they keep their on-screen width.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.InputSetting;
using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes.Primitives
{
    /// <summary>
    /// DesignLabel.xaml の相互作用ロジック
    /// </summary>
    public partial class DesignLabel : UserControl
    {
        private const double BorderThicknessPx = 1.0;
        private const double LabelCornerRadiusPx = 8.0;
        private const double BorderCenterLineThicknessPx = 2.0;
        /// <summary>
        /// Creates the lock shared by every instance's constructor.
        /// </summary>
        static DesignLabel() { m_oLockObject = new object(); }
        public DesignLabel(string sDesignFileFullPath, DesignSettings oSettings, bool bIsBackSheet, double nDotDensity, bool bIsEditMode)
        {
            // InitializeComponent runs under a lock shared by all instances, so only one instance
            // loads its XAML at a time.
            lock (m_oLockObject)
            {
                this.InitializeComponent();
            }
            this.m_sDesignFileFullPath = sDesignFileFullPath;
            this.m_oSettings = oSettings;
            this.m_bIsBackSheet = bIsBackSheet;
            this.m_nDotDensity = nDotDensity;
            this.m_bIsEditMode = bIsEditMode;
            if (bIsBackSheet)
            {
                // Removing the handler before adding it keeps one instance from being subscribed
                // twice. Only the settings of the side being shown are watched.
                m_oSettings.BackDisplaySettings.PropertyChanged -= new PropertyChangedEventHandler(this.DisplaySettings_PropertyChanged);
                m_oSettings.BackDisplaySettings.PropertyChanged += new PropertyChangedEventHandler(this.DisplaySettings_PropertyChanged);
            }
            else
            {
                m_oSettings.FrontDisplaySettings.PropertyChanged -= new PropertyChangedEventHandler(this.DisplaySettings_PropertyChanged);
                m_oSettings.FrontDisplaySettings.PropertyChanged += new PropertyChangedEventHandler(this.DisplaySettings_PropertyChanged);
            }
        }
        #region 変数定義
        private bool m_bIsBackSheet;
        private DesignSettings m_oSettings;
        private double m_nDotDensity;
        private bool m_bIsEditMode;
        private static object m_oLockObject;
        /// <summary>
        /// The folder of this path is the base for relative background image paths. When it is
        /// empty, image paths are used as given.
        /// </summary>
        private string m_sDesignFileFullPath = string.Empty;
        #endregion
        #region 表示処理
        // 表示更新
        private void RefreshDisplay()
        { // ラベルの状態表示
            if (m_oSettings == null) return;
            float nDpiX = LibImage.DpiX;
            float nDpiY = LibImage.DpiY;
            double nZoomScale = m_oSettings.GetDisplaySettings(m_bIsBackSheet).ZoomScale;
            // Border線の太さ
            double nBorderThickness = 0;
            // Only the label printer (TelriviaPrinter) gets a border; the colour printer uses thickness 0.
            if (m_oSettings.DeviceType == EnumDeviceType.TelriviaPrinter) nBorderThickness = BorderThicknessPx;
            // The border is divided by the zoom so it stays 1 pixel on screen after scaling; zoom
            // 2 gives 0.5. A zoom of 0 or less keeps the unscaled value.
            if (nZoomScale > 0) nBorderThickness /= nZoomScale;
            this.brdLabel.BorderThickness = new Thickness(nBorderThickness);
            // シートタイプ(符号付ラベルの場合は形状は四角)
            switch (m_oSettings.SheetSettings.SheetType)
            {
                case EnumSheetType.Label:
                    if (m_oSettings.DeviceType == EnumDeviceType.TelriviaPrinter)
                    {
                        // The area fill rounds only its top corners, matching the label's top
                        // edge.
                        this.brdLabel.CornerRadius = new CornerRadius(LabelCornerRadiusPx);
                        this.brdAreaFill.CornerRadius = new CornerRadius(LabelCornerRadiusPx, LabelCornerRadiusPx, 0, 0);
                    }
                    else
                    {
                        this.brdLabel.CornerRadius = new CornerRadius(0);
                        this.brdAreaFill.CornerRadius = new CornerRadius(0);
                    }
                    break;
                default:
                    // デフォルト
                    this.brdLabel.CornerRadius = new CornerRadius(0);
                    this.brdAreaFill.CornerRadius = new CornerRadius(0);
                    break;
            }
            // Front and back sheets read their own print detail settings for the background.
            bool bHasImage = m_bIsBackSheet ? m_oSettings.BackPrintDetailSettings.HasBackgroundImage : m_oSettings.PrintDetailSettings.HasBackgroundImage;
            if (bHasImage == false)
                // 背景なしの場合は白背景
                this.brdLabel.Background = Brushes.White;
            else
            {
                switch (m_bIsBackSheet ? m_oSettings.BackPrintDetailSettings.ImageEntryMethod : m_oSettings.PrintDetailSettings.ImageEntryMethod)
                {
                    case EnumImageEntryMethod.Path:
                        // パス指定ファイル
                        {
                            string sFileName = m_bIsBackSheet ? m_oSettings.BackPrintDetailSettings.ImageFileName : m_oSettings.PrintDetailSettings.ImageFileName;
                            BitmapSource oBitmapSource = null;
                            try
                            {
                                string sImageFullPath = string.Empty;
                                // An absolute image path, or a missing design file path, is used
                                // as is. A relative path is resolved against the design file's
                                // folder.
                                if (string.IsNullOrEmpty(m_sDesignFileFullPath) == true || System.IO.Path.IsPathRooted(sFileName) == true)
                                {
                                    sImageFullPath = sFileName;
                                }
                                else
                                {
                                    sImageFullPath = LibString.GetRootedPathFromBaseFolder(System.IO.Path.GetDirectoryName(m_sDesignFileFullPath), sFileName);
                                }

                                // A missing file or any load error leaves the bitmap null, which
                                // falls back to white below.
                                if (System.IO.File.Exists(sImageFullPath) == true)
                                {
                                    oBitmapSource = LibImage.GetBitmapSource(sImageFullPath);
                                }
                            }
                            catch (Exception)
                            {
                                oBitmapSource = null;
                            }

                            if (oBitmapSource == null)
                            {
                                // 読込失敗の場合は、白背景にする
                                this.brdLabel.Background = Brushes.White;
                            }
                            else
                            {
                                this.brdLabel.Background = new ImageBrush(oBitmapSource);
                            }
                        }
                        break;
                    case EnumImageEntryMethod.Capture:
                        // キャプチャ画像
                        BitmapSource oCaptureImage = m_bIsBackSheet ? m_oSettings.BackPrintDetailSettings.ImageCaptureBitmap : m_oSettings.PrintDetailSettings.ImageCaptureBitmap;
                        if (oCaptureImage == null)
                        {
                            // キャプチャ画像がない場合は、白背景にする
                            this.brdLabel.Background = Brushes.White;
                        }
                        else
                        {
                            this.brdLabel.Background = new ImageBrush(oCaptureImage);
                        }
                        break;
                    default:
                        // それ以外は白背景にする
                        this.brdLabel.Background = Brushes.White;
                        break;
                }
            }

            // センタホール表示
            if (m_oSettings.SheetSettings.SensorType == EnumSensorTypes.CenterHoleTag &&
                m_oSettings.PrintDetailSettings.CutPos > 0)
            {
                // The hole is 2.5 mm across (1.25 mm per axis on each side). Its top margin is
                // CutPos, converted from dots to pixels, minus that radius, so the hole's centre
                // sits on the cut position.
                int nCenterX = m_oSettings.PrintDetailSettings.CutPos;
                double nWidthPix = Library.MmToPixel(1.25, nDpiX);
                double nHeightPix = Library.MmToPixel(1.25, nDpiY);
                this.shpCenterHall.Width = 2 * nWidthPix;
                this.shpCenterHall.Height = 2 * nHeightPix;
                this.shpCenterHall.Margin = new Thickness(0, Library.DotToPixel(m_nDotDensity, nCenterX, nDpiY) - nHeightPix, 0, 0);
                this.shpCenterHall.Visibility = System.Windows.Visibility.Visible;
            }
            else
                this.shpCenterHall.Visibility = System.Windows.Visibility.Hidden;

            // エリア表示
            bool bHasArea = m_oSettings.PrintDetailSettings.HasAreaFillDisplay;
            if (bHasArea == false)
                this.brdAreaFill.Visibility = Visibility.Hidden;
            else
            {
                // AreaFillTopRange is in dots and becomes the fill height in pixels.
                int nRange = m_oSettings.PrintDetailSettings.AreaFillTopRange;

                this.brdAreaFill.Height = Library.DotToPixel(m_nDotDensity, nRange, nDpiY);
                this.brdAreaFill.Visibility = System.Windows.Visibility.Visible;
            }

            // 目隠し線表示
            bool bHasBorderLine = m_oSettings.PrintDetailSettings.HasPerforatedLineDisplay;
            if (bHasBorderLine == false)
                this.shpPerforatedLine.Visibility = Visibility.Hidden;
            else
            {
                int nLineYOnDot = m_oSettings.PrintDetailSettings.PerforatedLinePos;
                // The line position in dots is converted to a pixel Y, and the line spans the
                // current rendered width.
                double nLineYPix = Library.DotToPixel(m_nDotDensity, nLineYOnDot, nDpiY);

                this.shpPerforatedLine.X1 = 0;
                this.shpPerforatedLine.X2 = this.ActualWidth;
                this.shpPerforatedLine.Y1 = nLineYPix;
                this.shpPerforatedLine.Y2 = nLineYPix;
                this.shpPerforatedLine.Visibility = Visibility.Visible;
            }
            // 注）ActualWidth を使っているのは、UserControlが
            //   Width=AutoSize、Height=AutoSizeを指定しているため。

            // 枠角丸対応
            if (brdLabel.CornerRadius.BottomLeft > 0)
            {
                // Clips the whole control to a rounded rectangle using the bottom-left radius, so
                // the background and overlays do not spill past rounded corners. With square
                // corners the clip is removed.
                this.Clip = new RectangleGeometry(new Rect(0, 0, this.ActualWidth, this.ActualHeight), brdLabel.CornerRadius.BottomLeft, brdLabel.CornerRadius.BottomLeft);
            }
            else
            {
                this.Clip = null;
            }

            // Centre lines and layout are refreshed last, after the sizes above are set.
            this.RefreshCenterLine();
            this.UpdateLayout();
        }

        /// <summary>
        /// Shows the horizontal and vertical centre guide lines only in edit mode, and only when
        /// the shown side's ItemSettings enables them.
        /// </summary>
        private void RefreshCenterLine()
        {
            var zoomScale = m_oSettings.GetDisplaySettings(m_bIsBackSheet).ZoomScale;

            var centerPositionVisibility = false;
            if (m_bIsEditMode)
            {
                centerPositionVisibility = m_bIsBackSheet ?
                    this.m_oSettings.BackDisplaySettings.ItemSettings.CenterPositionVisibility :
                    this.m_oSettings.FrontDisplaySettings.ItemSettings.CenterPositionVisibility;
            }

            if (centerPositionVisibility)
            {
                // 表示倍率を加味した線の太さを算出する
                var thicknessPx = DesignLabel.BorderCenterLineThicknessPx;
                // Same zoom adjustment as the border: 2 pixels at zoom 2 becomes 1.
                if (zoomScale > 0) thicknessPx /= zoomScale;

                // Before layout, ActualWidth and ActualHeight are 0. The lines are then left as
                // they were, to be sized by a later refresh once the size is known.
                if (this.ActualWidth > 0)
                {
                    // シートが表示済みなので、長さが取得出来上がっている場合は水平方向、垂直方向で反映する。
                    this.shpHorzCenterLine.StrokeThickness = thicknessPx;
                    this.shpHorzCenterLine.X2 = this.ActualWidth;
                    this.shpHorzCenterLine.Visibility = System.Windows.Visibility.Visible;
                }

                if (this.ActualHeight > 0)
                {
                    // シートが表示済みなので、長さが取得出来上がっている場合は水平方向、垂直方向で反映する。
                    this.shpVerzCenterLine.StrokeThickness = thicknessPx;
                    this.shpVerzCenterLine.Y2 = this.ActualHeight;
                    this.shpVerzCenterLine.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                // 中心位置設定を無効にする
                this.shpHorzCenterLine.Visibility = System.Windows.Visibility.Hidden;
                this.shpVerzCenterLine.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        #region イベント
        // サイズ変更(表示更新)
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The refresh runs between BeginInit and EndInit. Any exception is written to debug
            // output and does not escape the size-changed event.
            try
            {
                // 一時的に描画を抑制
                this.BeginInit();
                try
                {
                    // 再描画
                    this.RefreshDisplay();
                }
                finally
                {
                    // 描画状態復帰
                    this.EndInit();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
        }

        /// <summary>シートの表示状態が変更した時に呼び出されます。</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ItemSettings changes are handled, and they refresh only the centre lines. Other
            // property names are ignored here.
            switch (e.PropertyName)
            {
                case "ItemSettings":
                    this.RefreshCenterLine();
                    break;
            }
        }
        #endregion
        #endregion
    }
}
