/*
 * Renders a print preview of a front sheet and, for double-sided printing, a back sheet, each on
 * its own canvas inside its own grid, and positions the two by writing the X and Y of a translate
 * transform on each grid. The model arrives through MyData or the DataContext. MyData hands the
 * front and back design models to the canvases, and DataContextChanged subscribes to the model's
 * PropertyChanged. Rotation and zoom changes are copied straight onto the canvases, while
 * alignment changes run UpdateView. UpdateView refreshes both canvases, computes offsets in
 * AlignmentSheet from alignment, rotation, scale and the margins around each sheet, then clips the
 * canvases in double-sided auto-zoom mode. Several steps force a synchronous layout pass, because
 * the margin helpers read the canvases' ActualWidth and ActualHeight; GetDataURL separately turns
 * a bitmap into a base64 data URL.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TELRIVIA.MLV5.Common.Design.UI.View;

namespace TELRIVIA.MLPreviewComponent.Preview
{
    /// <summary>
    /// PreviewView.xaml 的互動邏輯
    /// </summary>
    internal partial class PreviewView : UserControl, TELRIVIA.MLPreviewComponent.Preview.IPreviewView
    {
        #region 資料區
        /// <summary>
        /// 表裡圖分別的位移量
        /// </summary>
        TranslateTransform m_oFrontTransOrigin;
        /// <summary>
        /// These translates are the only children of the TransformGroups built in the constructor,
        /// and AlignmentSheet rewrites their X and Y on every UpdateView, so moving a side means
        /// changing these values rather than the grid's layout properties.
        /// </summary>
        TranslateTransform m_oBackTransOrigin;
        
        /// <summary>
        /// 共用的鎖定物件
        /// </summary>
        private static object m_oLockObject = new object();

        #endregion

        #region 初始化資料
        /// <summary>
        /// 本方法負責初始化所有實体物件
        /// </summary>
        public PreviewView()
        {
            //初始化輔助Canvas
            lock (m_oLockObject) { InitializeComponent(); }

            // Init Front
            TransformGroup oFrontTrans = new TransformGroup();
            // Each grid receives a new TransformGroup holding just this translate, replacing any
            // RenderTransform it had. The field keeps the reference so later offsets can be
            // changed in place without rebuilding the group.
            m_oFrontTransOrigin = new TranslateTransform();
            oFrontTrans.Children.Add(m_oFrontTransOrigin);
            grdFront.RenderTransform = oFrontTrans;

            // Init Back
            TransformGroup oBackTrans = new TransformGroup();
            m_oBackTransOrigin = new TranslateTransform();
            oBackTrans.Children.Add(this.m_oBackTransOrigin);
            grdBack.RenderTransform = oBackTrans;
        }

        #endregion

        /// <summary>
        /// 更新Front/Back Grid 顯示與否
        /// </summary>
        /// <param name="bShowFront">前面圖層是否顯示</param>
        /// <param name="bShowBack">背面圖層是否顯示</param>
        public void UpdatePreviewVisible(bool bShowFront, bool bShowBack)
        {
            // bShowFront only influences the outer grdPreview, which is shown when either side is
            // requested and Hidden (keeping its space) when neither is; grdFront itself is not
            // toggled here.
            if (bShowFront || bShowBack)
            {
                grdPreview.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                grdPreview.Visibility = System.Windows.Visibility.Hidden;
            }

            // The back grid is Collapsed rather than Hidden, so a single-sided preview gives up
            // the space the back side would take.
            if (bShowBack)
            {
                grdBack.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                grdBack.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Encodes oSource as a data URL: nType 0 gives BMP, 1 JPEG with the encoder's defaults, 2
        /// PNG, each preceded by its MIME prefix such as "data:image/png;base64,". Any other nType
        /// runs no encoder, so the method returns an empty string rather than throwing or returning
        /// a bare prefix.
        /// </summary>
        public string GetDataURL(int nType, BitmapSource oSource)
        {
            StringBuilder oValue = new StringBuilder();
            // One frame is created up front and shared by whichever encoder is chosen below; it is
            // built even when nType selects no encoder.
            BitmapFrame oBitMapFrame = BitmapFrame.Create(oSource);

            String sPrefix = string.Empty;
            string sResult = string.Empty;
            using (MemoryStream oMemoryStream = new MemoryStream())
            {
                if (nType == 0)
                {
                    BmpBitmapEncoder oEncoder = new BmpBitmapEncoder();
                    oEncoder.Frames.Add(oBitMapFrame);
                    oEncoder.Save(oMemoryStream);
                    sPrefix = "data:image/bmp;base64,";
                }
                else if (nType == 1)
                {
                    JpegBitmapEncoder oEncoder = new JpegBitmapEncoder();
                    oEncoder.Frames.Add(oBitMapFrame);
                    oEncoder.Save(oMemoryStream);
                    sPrefix = "data:image/jpeg;base64,";
                }
                else if (nType == 2)
                {
                    PngBitmapEncoder oEncoder = new PngBitmapEncoder();
                    oEncoder.Frames.Add(oBitMapFrame);
                    oEncoder.Save(oMemoryStream);
                    sPrefix = "data:image/png;base64,";
                }

                // The stream is empty only when no encoder ran, which is how an unknown nType
                // yields an empty result.
                if (oMemoryStream.Length > 0)
                {
                    byte[] arrInByte = oMemoryStream.ToArray();
                    // ToArray copies exactly the bytes written, so the base64 text covers the
                    // whole encoded image and nothing more.
                    sResult = Convert.ToBase64String(arrInByte);
                    oValue.Append(sPrefix);
                    oValue.Append(sResult);
                }
            }

            return oValue.ToString();
        }

        /// <summary>
        /// Reports the control's rendered size, which stays 0 by 0 until the control has been
        /// through its first layout pass.
        /// </summary>
        public System.Windows.Size GetDisplaySize()
        {
            return new System.Windows.Size(ActualWidth, ActualHeight);
        }

        /// <summary>
        /// 更新 PreviewView
        /// </summary>
        public void UpdateView()
        {
            // Update Canvas
            cnvFront.UpdateCanvas();
            // Both canvases are refreshed before AlignmentSheet, because the margin helpers it
            // calls read each canvas's rendered size and its design model's shape bounds.
            cnvBack.UpdateCanvas();

            // Alignment Sheet
            AlignmentSheet();

            // Measure & Arrange & UpdateLayout 刷画面位置Form(讓Canvas刷新）
            Measure(RenderSize);
            // Forcing measure, arrange and UpdateLayout with the current RenderSize applies the
            // new offsets and clips at once instead of waiting for the dispatcher's next layout
            // pass.
            Arrange(new Rect(new System.Windows.Point(), RenderSize));
            UpdateLayout();
        }

        /// <summary>
        /// Alignment Sheet
        /// </summary>
        private void AlignmentSheet()
        {
            // Reads the current PreviewModel. When the front design model or its Settings is
            // missing the method returns before touching anything, so the previous offsets, canvas
            // sizes and clips stay as they were.
            PreviewModel oModel = this.DataContext as PreviewModel;

            if (oModel.FrontViewModel == null || oModel.FrontViewModel.Settings == null)
            {
                return;
            }
            // In double-sided mode each canvas is first sized to its side's full extent, the sheet
            // merged with its shapes (see FrontRect and BackRect), and then one dimension is made
            // equal on both canvases, taking the larger of the two.
            if (oModel.FrontViewModel.Settings.PrinterBothSide)
            {
                cnvFront.Width = this.FrontRect.Width;
                cnvFront.Height = this.FrontRect.Height;
                cnvBack.Width = this.BackRect.Width;
                cnvBack.Height = this.BackRect.Height;

                // Rotate 90 or 270 matches widths, 0 or 180 matches heights, and any other angle
                // matches neither. Example: front 800x600 and back 820x590 at Rotate 0 gives
                // heights 600 and 600 with widths 800 and 820; at Rotate 90 both widths become 820
                // and heights stay 600 and 590.
                if (oModel.Rotate == 90 || oModel.Rotate == 270)
                {
                    if (cnvFront.Width > cnvBack.Width)
                    {
                        cnvBack.Width = cnvFront.Width;
                    }
                    else
                    {
                        cnvFront.Width = cnvBack.Width;
                    }
                }
                if (oModel.Rotate == 0 || oModel.Rotate == 180)
                {
                    if (cnvFront.Height > cnvBack.Height)
                    {
                        cnvBack.Height = cnvFront.Height;
                    }
                    else
                    {
                        cnvFront.Height = cnvBack.Height;
                    }
                }

                // Measure & Arrange & UpdateLayout 刷画面位置Form(讓Canvas刷新）
                Measure(RenderSize);
                // This layout pass lets the canvases' ActualWidth and ActualHeight take the sizes
                // just set before GetBottomMargin and GetRightMargin read them below.
                Arrange(new Rect(new System.Windows.Point(), RenderSize));
                UpdateLayout();
            }
            #region
            
            // The mirror flags make GetLeftMargin and GetRightMargin swap sides. The back flag is
            // read only for double-sided printing, so BackViewModel is not consulted when there is
            // no back.
            bool bIsMillarRotationFront = oModel.FrontViewModel.Settings.PrintDetailSettings.IsMillarRotation;
            bool bIsMillarRotationBack = false;
            if (oModel.FrontViewModel.Settings.PrinterBothSide)
            {
                bIsMillarRotationBack = oModel.BackViewModel.Settings.PrintDetailSettings.IsMillarRotation;
            }                       

            // Offsets start from zero so that an alignment value not handled below, such as
            // Stretch, leaves both sides at their layout position, and a back offset from an
            // earlier double-sided pass does not linger.
            m_oFrontTransOrigin.X = 0;
            m_oFrontTransOrigin.Y = 0;
            m_oBackTransOrigin.X = 0;
            m_oBackTransOrigin.Y = 0;

            // Horizontal pass: each Rotate case uses the margin that the rotation puts on the
            // leading edge (90 uses bottom, 180 right, 270 top, and any other value is treated
            // like 0 and uses left). The sheet dimension follows the same swap: heights at 90 and
            // 270, widths otherwise. Right and Center below keep this convention.
            if (oModel.HorizontalAlignment == System.Windows.HorizontalAlignment.Left)
            {
                if (oModel.Rotate == 90)
                {
                    // Left alignment pulls the front left by its scaled leading margin, the space
                    // on that edge of the canvas outside the sheet.
                    m_oFrontTransOrigin.X = -(GetBottomMargin(true) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        double dTemp = 0;
                        if (oModel.IsAutoZoom)
                        {
                            dTemp = GetTopMargin(true) + GetBottomMargin(false);
                        }

                        // The back takes the same shift; with auto zoom it is pulled further left
                        // by the front's trailing margin plus the back's own leading margin, all
                        // multiplied by Scale. Without auto zoom dTemp stays 0 and the back shares
                        // the front's X.
                        m_oBackTransOrigin.X = -((GetBottomMargin(true) * oModel.Scale)) - dTemp * oModel.Scale;
                    }
                }
                else if (oModel.Rotate == 180)
                {
                    m_oFrontTransOrigin.X = -(GetRightMargin(true, bIsMillarRotationFront) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        double dTemp = 0;
                        if (oModel.IsAutoZoom)
                        {
                            dTemp = GetLeftMargin(true, bIsMillarRotationFront) + GetRightMargin(false, bIsMillarRotationBack);
                        }

                        m_oBackTransOrigin.X = -((GetRightMargin(true, bIsMillarRotationFront) * oModel.Scale)) - dTemp * oModel.Scale;
                    }                   
                }
                else if (oModel.Rotate == 270)
                {
                    m_oFrontTransOrigin.X = -(GetTopMargin(true) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        double dTemp = 0;
                        if (oModel.IsAutoZoom)
                        {
                            dTemp = (GetBottomMargin(true) + GetTopMargin(false));
                        }

                        m_oBackTransOrigin.X = -((GetTopMargin(true) * oModel.Scale)) - dTemp * oModel.Scale;
                    }
                }
                else
                {
                    m_oFrontTransOrigin.X = -(GetLeftMargin(true, bIsMillarRotationFront) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        double dTemp = 0;
                        if (oModel.IsAutoZoom)
                        {
                            dTemp = GetRightMargin(true, bIsMillarRotationFront) + GetLeftMargin(false, bIsMillarRotationBack);
                        }
                        // Example at Rotate 0, Scale 0.5, front left 20, front right 10, back left
                        // 30 with auto zoom: front X = -20 * 0.5 = -10, back X = -10 - (10 + 30) *
                        // 0.5 = -30.
                        m_oBackTransOrigin.X = -((GetLeftMargin(true, bIsMillarRotationFront) * oModel.Scale)) - dTemp * oModel.Scale;
                    }
                    
                }
            }
            else if (oModel.HorizontalAlignment == System.Windows.HorizontalAlignment.Right)
            {
                // Right alignment measures back from ActualWidth. In double-sided auto zoom only
                // the bare sheet sizes of both sides and the front's leading margin are
                // subtracted, and the back is then pulled left by the front's trailing margin plus
                // the back's leading margin, the same gap as in the Left case.
                if (oModel.Rotate == 90)
                {
                    if (oModel.IsAutoZoom && oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        var dHeightFront = oModel.FrontViewModel.Sheet.SheetPixelSize.Height;
                        var dHeightBack = oModel.BackViewModel.Sheet.SheetPixelSize.Height;

                        m_oFrontTransOrigin.X = this.ActualWidth - (dHeightBack * oModel.Scale) - (dHeightFront * oModel.Scale) - (GetBottomMargin(true) * oModel.Scale);

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X - (GetTopMargin(true) * oModel.Scale) - (GetBottomMargin(false) * oModel.Scale);
                        }
                    }
                    else
                    {
                        // Without auto zoom, double-sided uses the full FrontRect extent and the
                        // BackRect extent minus the back's trailing margin; single-sided uses the
                        // sheet plus the front's leading margin, with the back extent left at 0.
                        // In both cases the back then shares the front's X.
                        double dFrontHeight = 0;
                        double dBackHeight = 0;

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            dFrontHeight = this.FrontRect.Height;
                            dBackHeight = this.BackRect.Height - GetTopMargin(false);
                        }
                        else
                        {
                            dFrontHeight = oModel.FrontViewModel.Sheet.SheetPixelSize.Height + GetBottomMargin(true);
                        }

                        m_oFrontTransOrigin.X = this.ActualWidth - (dBackHeight * oModel.Scale) - (dFrontHeight * oModel.Scale);

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X;
                        }
                    }
                }
                else if (oModel.Rotate == 180)
                {
                    if (oModel.IsAutoZoom && oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        var dWidthFront = oModel.FrontViewModel.Sheet.SheetPixelSize.Width;
                        var dWidthBack = oModel.BackViewModel.Sheet.SheetPixelSize.Width;

                        m_oFrontTransOrigin.X = this.ActualWidth - (dWidthBack * oModel.Scale) - (dWidthFront * oModel.Scale) - (GetRightMargin(true, bIsMillarRotationFront) * oModel.Scale);

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X - (GetLeftMargin(true, bIsMillarRotationFront) * oModel.Scale) - (GetRightMargin(false, bIsMillarRotationBack) * oModel.Scale);
                        }
                    }
                    else
                    {
                        double dFrontWidth = 0;
                        double dBackWidth = 0;

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            dFrontWidth = this.FrontRect.Width;
                            dBackWidth = this.BackRect.Width - GetLeftMargin(false, bIsMillarRotationBack);
                        }
                        else
                        {
                            dFrontWidth = oModel.FrontViewModel.Sheet.SheetPixelSize.Width + GetRightMargin(true, bIsMillarRotationFront);
                        }

                        m_oFrontTransOrigin.X = this.ActualWidth - (dBackWidth * oModel.Scale) - (dFrontWidth * oModel.Scale);

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X;
                        }
                    }
                }
                else if (oModel.Rotate == 270)
                {
                    if (oModel.IsAutoZoom && oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        var dHeightFront = oModel.FrontViewModel.Sheet.SheetPixelSize.Height;
                        var dHeightBack = oModel.BackViewModel.Sheet.SheetPixelSize.Height;

                        m_oFrontTransOrigin.X = this.ActualWidth - (dHeightBack * oModel.Scale) - (dHeightFront * oModel.Scale) - (GetTopMargin(true) * oModel.Scale);

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X - (GetBottomMargin(true) * oModel.Scale) - (GetTopMargin(false) * oModel.Scale);
                        }
                    }
                    else
                    {
                        double dFrontHeight = 0;
                        double dBackHeight = 0;

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            dFrontHeight = this.FrontRect.Height;
                            dBackHeight = this.BackRect.Height - GetBottomMargin(false);
                        }
                        else
                        {
                            dFrontHeight = oModel.FrontViewModel.Sheet.SheetPixelSize.Height + GetTopMargin(true);
                        }

                        m_oFrontTransOrigin.X = this.ActualWidth - (dBackHeight * oModel.Scale) - (dFrontHeight * oModel.Scale);

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X;
                        }
                    }
                }
                else
                {
                    if (oModel.IsAutoZoom && oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        var dWidthFront = oModel.FrontViewModel.Sheet.SheetPixelSize.Width;
                        var dWidthBack = oModel.BackViewModel.Sheet.SheetPixelSize.Width;

                        // Example at Rotate 0 with auto zoom: ActualWidth 1000, Scale 0.5, front
                        // sheet width 800, back 820, front left margin 20 gives X = 1000 - 410 -
                        // 400 - 10 = 180; with front right 10 and back left 30 the back lands at
                        // 180 - 20 = 160.
                        m_oFrontTransOrigin.X = this.ActualWidth - (dWidthBack * oModel.Scale) - (dWidthFront * oModel.Scale) - (GetLeftMargin(true, bIsMillarRotationFront) * oModel.Scale);

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X - (GetRightMargin(true, bIsMillarRotationFront) * oModel.Scale) - (GetLeftMargin(false, bIsMillarRotationBack) * oModel.Scale);
                        }
                    }
                    else
                    {
                        double dFrontWidth = 0;
                        double dBackWidth = 0;

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            dFrontWidth = this.FrontRect.Width;
                            dBackWidth = this.BackRect.Width - GetRightMargin(false, bIsMillarRotationBack);
                        }
                        else
                        {
                            dFrontWidth = oModel.FrontViewModel.Sheet.SheetPixelSize.Width + GetLeftMargin(true, bIsMillarRotationFront);
                        }
                        // Example, single-sided at Rotate 0: ActualWidth 1000, Scale 0.5, sheet
                        // width 800, left margin 40 gives dFrontWidth 840 and X = 1000 - 0 - 420 =
                        // 580.
                        m_oFrontTransOrigin.X = this.ActualWidth - (dBackWidth * oModel.Scale) - (dFrontWidth * oModel.Scale);

                        if (oModel.FrontViewModel.Settings.PrinterBothSide)
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X;
                        }
                        
                    }
                }
            }
            else if (oModel.HorizontalAlignment == System.Windows.HorizontalAlignment.Center)
            {
                // Center alignment centres the front sheet, plus the back's scaled extent when
                // double-sided (the bare sheet under auto zoom, the full BackRect otherwise),
                // inside ActualWidth, then subtracts the front's scaled leading margin.
                if (oModel.Rotate == 90)
                {
                    double dTemp = 0;
                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        if (oModel.IsAutoZoom)
                        {
                            dTemp = (oModel.BackViewModel.Sheet.SheetPixelSize.Height) * oModel.Scale;
                        }
                        else
                        {
                            dTemp = BackRect.Height * oModel.Scale;
                        }
                    }

                    m_oFrontTransOrigin.X = (this.ActualWidth - (dTemp) - (oModel.FrontViewModel.Sheet.SheetPixelSize.Height * oModel.Scale)) / 2 - ((GetBottomMargin(true) * oModel.Scale));

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        if (oModel.IsAutoZoom)
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X - (GetTopMargin(true) * oModel.Scale) - (GetBottomMargin(false) * oModel.Scale);
                        }
                        else
                        {
                            // Without auto zoom at 90 degrees the back is moved right by its own
                            // scaled top margin. At 270, and at 0 or 180 where dTemp2 stays 0, the
                            // back simply shares the front's X in this mode.
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X + (GetTopMargin(false) * oModel.Scale);
                        }
                    }
                }
                else if (oModel.Rotate == 180)
                {
                    double dTemp = 0;
                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        if (oModel.IsAutoZoom)
                        {
                            dTemp = (oModel.BackViewModel.Sheet.SheetPixelSize.Width) * oModel.Scale;
                        }
                        else
                        {
                            dTemp = BackRect.Width * oModel.Scale;
                        }
                    }

                    m_oFrontTransOrigin.X = (this.ActualWidth - (dTemp) - (oModel.FrontViewModel.Sheet.SheetPixelSize.Width * oModel.Scale)) / 2 - (GetRightMargin(true, bIsMillarRotationFront) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        double dTemp2 = 0;
                        if (oModel.FrontViewModel.Settings.PrinterBothSide && oModel.IsAutoZoom)
                        {
                            dTemp2 = GetLeftMargin(true, bIsMillarRotationFront) + GetRightMargin(false, bIsMillarRotationBack);
                        }

                        m_oBackTransOrigin.X = m_oFrontTransOrigin.X - (dTemp2 * oModel.Scale);
                    }
                }
                else if (oModel.Rotate == 270)
                {
                    double dTemp = 0;
                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        if (oModel.IsAutoZoom)
                        {
                            dTemp = (oModel.BackViewModel.Sheet.SheetPixelSize.Height) * oModel.Scale;
                        }
                        else
                        {
                            dTemp = BackRect.Height * oModel.Scale;
                        }
                    }
                    m_oFrontTransOrigin.X = ((this.ActualWidth - dTemp) - (oModel.FrontViewModel.Sheet.SheetPixelSize.Height * oModel.Scale)) / 2 - ((GetTopMargin(true) * oModel.Scale));

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        if (oModel.IsAutoZoom)
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X -
                                (GetBottomMargin(true) * oModel.Scale) - (GetTopMargin(false) * oModel.Scale);
                        }
                        else
                        {
                            m_oBackTransOrigin.X = m_oFrontTransOrigin.X;
                        }
                    }
                }
                else
                {
                    double dTemp = 0;
                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        if (oModel.IsAutoZoom)
                        {
                            dTemp = (oModel.BackViewModel.Sheet.SheetPixelSize.Width) * oModel.Scale;
                        }
                        else
                        {
                            dTemp = BackRect.Width * oModel.Scale;
                        }
                    }

                    // Example, single-sided at Rotate 0: ActualWidth 1000, Scale 0.5, sheet width
                    // 800, left margin 20 gives (1000 - 0 - 400) / 2 - 10 = 290.
                    m_oFrontTransOrigin.X = ((this.ActualWidth - dTemp) - (oModel.FrontViewModel.Sheet.SheetPixelSize.Width * oModel.Scale)) / 2 - ((GetLeftMargin(true, bIsMillarRotationFront) * oModel.Scale));

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        double dTemp2 = 0;
                        if (oModel.IsAutoZoom)
                        {
                            dTemp2 = GetRightMargin(true, bIsMillarRotationFront) + GetLeftMargin(false, bIsMillarRotationBack);
                        }

                        m_oBackTransOrigin.X = m_oFrontTransOrigin.X - (dTemp2 * oModel.Scale);
                    }                    
                }
            }
            #endregion

            #region
            // Vertical pass: each side is placed from its own margins and sheet size, with no gap
            // arithmetic between front and back. The margin on top after rotation is left at 90,
            // bottom at 180, right at 270 and top otherwise, and at 90 and 270 the sheet width
            // gives the vertical extent.
            if (oModel.VerticalAlignment == System.Windows.VerticalAlignment.Top)
            {
                if (oModel.Rotate == 90)
                {
                    // Top alignment pulls each side up by its own scaled top-edge margin, the same
                    // idea as the Left case but without chaining the back to the front.
                    m_oFrontTransOrigin.Y = -(GetLeftMargin(true, bIsMillarRotationFront) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        m_oBackTransOrigin.Y = -(GetLeftMargin(false, bIsMillarRotationBack) * oModel.Scale);
                    }
                }
                else if (oModel.Rotate == 180)
                {
                    m_oFrontTransOrigin.Y = -(GetBottomMargin(true) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        m_oBackTransOrigin.Y = -(GetBottomMargin(false) * oModel.Scale);
                    }
                }
                else if (oModel.Rotate == 270)
                {
                    m_oFrontTransOrigin.Y = -(GetRightMargin(true, bIsMillarRotationFront) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        m_oBackTransOrigin.Y = -(GetRightMargin(false, bIsMillarRotationBack) * oModel.Scale);
                    }
                }
                else
                {
                    m_oFrontTransOrigin.Y = -(GetTopMargin(true) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        m_oBackTransOrigin.Y = -((GetTopMargin(false) * oModel.Scale));
                    }
                }
            }
            else if (oModel.VerticalAlignment == System.Windows.VerticalAlignment.Bottom)
            {
                if (oModel.Rotate == 90)
                {
                    // Bottom alignment sets Y = ActualHeight - scaled margin - scaled sheet
                    // extent. Example at Rotate 0: ActualHeight 700, Scale 0.5, sheet height 600,
                    // top margin 20 gives 700 - 10 - 300 = 390.
                    m_oFrontTransOrigin.Y = (this.ActualHeight - (GetLeftMargin(true, bIsMillarRotationFront) * oModel.Scale)) - (oModel.FrontViewModel.Sheet.SheetPixelSize.Width * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        m_oBackTransOrigin.Y =
                            (this.ActualHeight - (GetLeftMargin(false, bIsMillarRotationBack) * oModel.Scale)) - (oModel.BackViewModel.Sheet.SheetPixelSize.Width * oModel.Scale);
                    }
                }
                else if (oModel.Rotate == 180)
                {
                    m_oFrontTransOrigin.Y = (this.ActualHeight - (GetBottomMargin(true) * oModel.Scale)) - (oModel.FrontViewModel.Sheet.SheetPixelSize.Height * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                         m_oBackTransOrigin.Y =
                               (this.ActualHeight - (GetBottomMargin(false) * oModel.Scale)) - (oModel.BackViewModel.Sheet.SheetPixelSize.Height * oModel.Scale);
                    }
                }
                else if (oModel.Rotate == 270)
                {
                    m_oFrontTransOrigin.Y = (this.ActualHeight - (GetRightMargin(true, bIsMillarRotationFront) * oModel.Scale)) - (oModel.FrontViewModel.Sheet.SheetPixelSize.Width * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        m_oBackTransOrigin.Y = (this.ActualHeight - (GetRightMargin(false, bIsMillarRotationBack) * oModel.Scale)) - (oModel.BackViewModel.Sheet.SheetPixelSize.Width * oModel.Scale);
                    }
                }
                else
                {
                    m_oFrontTransOrigin.Y = (this.ActualHeight - (GetTopMargin(true) * oModel.Scale)) - (oModel.FrontViewModel.Sheet.SheetPixelSize.Height * oModel.Scale);
                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        m_oBackTransOrigin.Y = (this.ActualHeight - (GetTopMargin(false) * oModel.Scale)) - (oModel.BackViewModel.Sheet.SheetPixelSize.Height * oModel.Scale);
                    }
                }
            }
            else if (oModel.VerticalAlignment == System.Windows.VerticalAlignment.Center)
            {
                if (oModel.Rotate == 90)
                {
                    // Center alignment halves the space left after the scaled sheet, then
                    // subtracts the scaled margin. Example at Rotate 0: ActualHeight 700, Scale
                    // 0.5, sheet height 600, top margin 20 gives (700 - 300) / 2 - 10 = 190.
                    m_oFrontTransOrigin.Y = (this.ActualHeight - (oModel.FrontViewModel.Sheet.SheetPixelSize.Width * oModel.Scale)) / 2 - (GetLeftMargin(true, bIsMillarRotationFront) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        m_oBackTransOrigin.Y = (this.ActualHeight - (oModel.BackViewModel.Sheet.SheetPixelSize.Width * oModel.Scale)) / 2 - (GetLeftMargin(false, bIsMillarRotationBack) * oModel.Scale);
                    }
                }
                else if (oModel.Rotate == 180)
                {
                    m_oFrontTransOrigin.Y = (this.ActualHeight - (oModel.FrontViewModel.Sheet.SheetPixelSize.Height * oModel.Scale)) / 2 - (GetBottomMargin(true) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                            m_oBackTransOrigin.Y = (this.ActualHeight - (oModel.BackViewModel.Sheet.SheetPixelSize.Height * oModel.Scale)) / 2 - (GetBottomMargin(false) * oModel.Scale);
                    }
                }
                else if (oModel.Rotate == 270)
                {
                    m_oFrontTransOrigin.Y = (this.ActualHeight - (oModel.FrontViewModel.Sheet.SheetPixelSize.Width * oModel.Scale)) / 2 - (GetRightMargin(true, bIsMillarRotationFront) * oModel.Scale);

                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        m_oBackTransOrigin.Y = (this.ActualHeight - (oModel.BackViewModel.Sheet.SheetPixelSize.Width * oModel.Scale)) / 2 - (GetRightMargin(false, bIsMillarRotationBack) * oModel.Scale);
                    }
                }
                else
                {
                    m_oFrontTransOrigin.Y = (this.ActualHeight - (oModel.FrontViewModel.Sheet.SheetPixelSize.Height * oModel.Scale)) / 2 - (GetTopMargin(true) * oModel.Scale);
                    if (oModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        m_oBackTransOrigin.Y = (this.ActualHeight - (oModel.BackViewModel.Sheet.SheetPixelSize.Height * oModel.Scale)) / 2 - (GetTopMargin(false) * oModel.Scale);
                    }
                }
            }
            #endregion

            // Clipping is re-evaluated on every alignment pass, which also removes an earlier clip
            // once double-sided auto zoom no longer applies.
            ClipAutoZoom();
        }

        /// <summary>
        /// Clips each canvas to its sheet area, but only for double-sided auto zoom; in any other
        /// mode both clips are cleared so the canvases show everything.
        /// </summary>
        private void ClipAutoZoom()
        {
            System.Windows.Rect rectFront = new Rect();
            System.Windows.Rect rectBack = new Rect();

            if (this.PreviewModel.FrontViewModel.Settings.PrinterBothSide && this.PreviewModel.IsAutoZoom)
            {
                // Layout is forced first so ActualHeight reflects the canvas sizes AlignmentSheet
                // has just set.
                this.Measure(this.RenderSize);
                this.Arrange(new Rect(new System.Windows.Point(), this.RenderSize));
                this.UpdateLayout();

                // Each of these values is the shape bounds' offset when negative and 0 otherwise,
                // so Math.Abs below gives how far shapes reach past the sheet's left or top edge;
                // for example PixelRect.X = -30 starts the clip at x = 30.
                var dLeftFront = this.PreviewModel.FrontViewModel.AreaShapes.PixelRect.X < 0 ?
                    this.PreviewModel.FrontViewModel.AreaShapes.PixelRect.X : 0;

                var dTopFront = this.PreviewModel.FrontViewModel.AreaShapes.PixelRect.Y < 0 ?
                     this.PreviewModel.FrontViewModel.AreaShapes.PixelRect.Y : 0;

                var dLeftBack = this.PreviewModel.BackViewModel.AreaShapes.PixelRect.X < 0 ?
                    this.PreviewModel.BackViewModel.AreaShapes.PixelRect.X : 0;

                var dTopBack = this.PreviewModel.BackViewModel.AreaShapes.PixelRect.Y < 0 ?
                    this.PreviewModel.BackViewModel.AreaShapes.PixelRect.Y : 0;

                // At 0 or 180 the clip starts after the left overflow, is one unscaled sheet width
                // wide and spans the control's full ActualHeight, so only content beside the sheet
                // is cut off.
                if (this.PreviewModel.Rotate == 0 || this.PreviewModel.Rotate == 180)
                {
                    rectFront.X = Math.Abs(dLeftFront);
                    rectFront.Y = 0;
                    rectFront.Width = this.PreviewModel.FrontViewModel.Sheet.SheetPixelSize.Width;
                    rectFront.Height = this.ActualHeight;

                    if (this.PreviewModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        rectBack.X = Math.Abs(dLeftBack);
                        rectBack.Y = 0;
                        rectBack.Width = this.PreviewModel.BackViewModel.Sheet.SheetPixelSize.Width;
                        rectBack.Height = this.ActualHeight;
                    }
                }
                else
                {
                    // Any other Rotate value uses both the left and top overflow, takes the
                    // control's ActualHeight as the width and the sheet height times Scale as the
                    // height.
                    rectFront.X = Math.Abs(dLeftFront);
                    rectFront.Y = Math.Abs(dTopFront);
                    rectFront.Width = this.ActualHeight;
                    rectFront.Height = this.PreviewModel.FrontViewModel.Sheet.SheetPixelSize.Height * this.PreviewModel.Scale;

                    if (this.PreviewModel.FrontViewModel.Settings.PrinterBothSide)
                    {
                        rectBack.X = Math.Abs(dLeftBack);
                        rectBack.Y = Math.Abs(dTopBack);
                        rectBack.Width = this.ActualHeight;
                        rectBack.Height = this.PreviewModel.BackViewModel.Sheet.SheetPixelSize.Height * this.PreviewModel.Scale;
                    }
                }

                var geometryFront = new RectangleGeometry(rectFront);
                this.cnvFront.Clip = geometryFront;

                var geometryBack = new RectangleGeometry(rectBack);
                this.cnvBack.Clip = geometryBack;

                // A second layout pass makes the new clips take effect at once.
                this.Measure(this.RenderSize);
                this.Arrange(new Rect(new System.Windows.Point(), this.RenderSize));
                this.UpdateLayout();
            }
            else
            {
                this.cnvFront.Clip = null;
                this.cnvBack.Clip = null;
            }
        }

        /// <summary>
        /// 取得設定頁邊界
        /// </summary>
        /// <param name="bIsFront"></param>
        /// <returns></returns>
        private double GetTopMargin(bool bIsFront)
        {
            // Asking for the back margin when printing is single-sided returns 0, so BackViewModel
            // is never read then; every margin helper opens with this same guard.
            if (bIsFront == false && this.PreviewModel.FrontViewModel.Settings.PrinterBothSide == false)
            {
                return 0;
            }

            var oDesignViewBase = bIsFront ? this.PreviewModel.FrontViewModel : this.PreviewModel.BackViewModel;
            var rectShape = oDesignViewBase.AreaShapes.PixelRect;
            // The top margin is how far the shapes' bounding rect reaches above the sheet:
            // PixelRect.Y = -25 gives 25, while any Y of 0 or more gives 0.
            if (rectShape.Y < 0)
            {
                return Math.Abs(oDesignViewBase.AreaShapes.PixelRect.Y);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        ///  取得設定頁邊界
        /// </summary>
        /// <param name="bIsFront"></param>
        /// <returns></returns>
        private double GetLeftMargin(bool bIsFront, bool bIsMirror)
        {
            if (bIsFront == false && this.PreviewModel.FrontViewModel.Settings.PrinterBothSide == false)
            {
                return 0;
            }

            var oDesignViewBase = bIsFront ? this.PreviewModel.FrontViewModel : this.PreviewModel.BackViewModel;
            // A mirrored side swaps edges and returns the unmirrored right margin. Passing false
            // keeps GetRightMargin from calling back into this method, so the pair recurses at
            // most once.
            if (bIsMirror)
            {
                return GetRightMargin(bIsFront, false);
            }

            var rectShape = oDesignViewBase.AreaShapes.PixelRect;
            // Same rule as the top margin on the X axis: PixelRect.X = -30 gives 30, and 0 or more
            // gives 0.
            if (rectShape.X < 0)
            {
                return Math.Abs(oDesignViewBase.AreaShapes.PixelRect.X);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 取得設定頁邊界
        /// </summary>
        /// <param name="bIsFront"></param>
        /// <returns></returns>
        private double GetBottomMargin(bool bIsFront)
        {
            if (bIsFront == false && this.PreviewModel.FrontViewModel.Settings.PrinterBothSide == false)
            {
                return 0;
            }

            var oDesignViewBase = bIsFront ? this.PreviewModel.FrontViewModel : this.PreviewModel.BackViewModel;
            // The bottom margin is derived rather than read: rendered canvas height minus top
            // overflow minus sheet height, e.g. 660 - 25 - 600 = 35. It depends on the last layout
            // pass; before any layout ActualHeight is 0 and the result is negative.
            var dPreViewHeight = bIsFront ? this.cnvFront.ActualHeight : this.cnvBack.ActualHeight;
            var rectShape = oDesignViewBase.AreaShapes.PixelRect;
            var dTopMargin = GetTopMargin(bIsFront);
            var dSheetHeight = oDesignViewBase.Sheet.SheetPixelSize.Height;

            // 頁面顯示高度 - 上邊界 - 紙張高度
            return dPreViewHeight - dTopMargin - dSheetHeight;
        }

        /// <summary>
        /// 取得設定頁邊界
        /// </summary>
        /// <param name="bIsFront"></param>
        /// <returns></returns>
        private double GetRightMargin(bool bIsFront, bool bIsMirror)
        {
            if (bIsFront == false && this.PreviewModel.FrontViewModel.Settings.PrinterBothSide == false)
            {
                return 0;
            }

            var oDesignViewBase = bIsFront ? this.PreviewModel.FrontViewModel : this.PreviewModel.BackViewModel;
            var dPreViewWidth = bIsFront ? this.cnvFront.ActualWidth : this.cnvBack.ActualWidth;
            // Mirrored, the right margin is the unmirrored left overflow of the same side.
            if (bIsMirror)
            {
                return GetLeftMargin(bIsFront, false);
            }

            var rectShape = oDesignViewBase.AreaShapes.PixelRect;
            // Like the bottom margin, this comes from the rendered canvas width, e.g. 880 - 30 -
            // 800 = 50. The left margin is taken unmirrored so the mirror swap is applied only
            // once.
            var dLeftMargin = GetLeftMargin(bIsFront, false);
            var dSheetWidth = oDesignViewBase.Sheet.SheetPixelSize.Width;

            // 頁面顯示寬度 - 左邊界 - 紙張寬度
            return dPreViewWidth - dLeftMargin - dSheetWidth;
        }

        #region 事件處理

        /// <summary>
        /// 設定PreviewModelData
        /// </summary>
        public object MyData
        {
            get
            {
                return this.DataContext;
            }
            set
            {
                // Setting DataContext raises DataContextChanged, which subscribes to the model's
                // PropertyChanged, and the design models are then handed to the canvases. A value
                // that is not a PreviewModel still becomes the DataContext but leaves the
                // canvases' view models as they were.
                this.DataContext = value;
                PreviewModel oModel = this.DataContext as PreviewModel;
                if (oModel != null)
                {
                    // Set Front/Back View Model
                    cnvFront.ViewModel = oModel.FrontViewModel;
                    cnvBack.ViewModel = oModel.BackViewModel;
                }
            }
        }

        /// <summary>
        /// 目前系統PreviewModel值
        /// </summary>
        private PreviewModel PreviewModel
        {
            get
            {
                // Gives null when the DataContext is not a PreviewModel.
                return this.DataContext as PreviewModel;
            }
        }

        /// <summary>
        /// Front 物件的 全部物件"預覽"實際大小值
        /// </summary>
        private Rect FrontRect
        {
            get
            {
                // Both rects start at the origin, so the union is just the larger width by the
                // larger height: a sheet of 800x600 with shapes of 850x580 gives 850x600. The
                // shapes' X and Y offsets play no part here.
                Rect oRect = new Rect(0, 0, this.PreviewModel.FrontViewModel.Sheet.SheetPixelSize.Width, this.PreviewModel.FrontViewModel.Sheet.SheetPixelSize.Height);
                oRect.Union(new Rect(0, 0, PreviewModel.FrontViewModel.AreaShapes.PixelRect.Width, PreviewModel.FrontViewModel.AreaShapes.PixelRect.Height));
                return oRect;
            }
        }

        /// <summary>
        /// Back 物件的 全部物件"預覽"實際大小值
        /// </summary>
        private Rect BackRect
        {
            get
            {
                // Single-sided gives a zero-size rect at the origin without reading BackViewModel.
                if (this.PreviewModel.FrontViewModel.Settings.PrinterBothSide)
                {
                    Rect oRect = new Rect(0, 0, this.PreviewModel.BackViewModel.Sheet.SheetPixelSize.Width, this.PreviewModel.BackViewModel.Sheet.SheetPixelSize.Height);
                    oRect.Union(new Rect(0, 0, PreviewModel.BackViewModel.AreaShapes.PixelRect.Width, PreviewModel.BackViewModel.AreaShapes.PixelRect.Height));
                    return oRect;
                }
                else
                {
                    return new Rect();
                }
            }
        }

        #region Event
        /// <summary>
        /// 監看DataContextChanged事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Removing the handler before adding it keeps exactly one subscription when the same
            // model instance is assigned again. A DataContext that is not a PreviewModel
            // subscribes nothing.
            if (this.DataContext is PreviewModel)
            {
                // 監看DataContext PropertyChanged事件
                (this.DataContext as PreviewModel).PropertyChanged -= new PropertyChangedEventHandler(PreviewView_PropertyChanged);
                (this.DataContext as PreviewModel).PropertyChanged += new PropertyChangedEventHandler(PreviewView_PropertyChanged);
            }
        }

        /// <summary>
        /// Preview Model Property Changed 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreviewView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler reads the current DataContext rather than the sender, and ignores events
            // while no PreviewModel is set.
            PreviewModel oModel = this.MyData as PreviewModel;
            if (oModel == null)
            {
                return;
            }
            switch (e.PropertyName)
            {
                // Rotation and zoom only update the canvases' own transforms; the translate
                // offsets are recalculated only when an alignment property changes or UpdateView
                // is called from outside.
                case "Rotate":
                    {
                        this.cnvFront.Rotate.Angle = oModel.Rotate;
                        this.cnvBack.Rotate.Angle = oModel.Rotate;
                        break;
                    }
                case "ZoomRatio":
                    {
                        // ZoomRatio is copied to each canvas, while both axes of each scale
                        // transform take the model's Scale, so the canvases keep their aspect
                        // ratio.
                        this.cnvFront.ZoomRatio = oModel.ZoomRatio;
                        this.cnvBack.ZoomRatio = oModel.ZoomRatio;
                        this.cnvFront.Scale.ScaleX = oModel.Scale;
                        this.cnvFront.Scale.ScaleY = oModel.Scale;
                        this.cnvBack.Scale.ScaleX = oModel.Scale;
                        this.cnvBack.Scale.ScaleY = oModel.Scale;
                        break;
                    }
                // Either alignment change runs the full UpdateView, which recomputes both axes at
                // once.
                case "HorizontalAlignment":
                case "VerticalAlignment":
                    {
                        this.UpdateView();
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion
        #endregion
    }
}
