/*
 * Design-view control for a rectangle-type object. It normalises the object's color data on
 * construction and picks display colors from the device type and the print-color mode. It then
 * hands those colors to its ctlBaseContent child for drawing and lays reverse, red, error and
 * back/front-object overlays on top. Every redraw goes through the private Show, triggered by
 * placement, refresh, printer change and property changes of the data and its two color objects.
 * The colors chosen in Show are kept in fields that ShowOverlay and GetIntersectReverse read
 * later. A static helper builds a standalone, transformed copy for printing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    public partial class RectangleShape : AreaShapeBase, IDisposable
    {
        /// <summary>
        /// Line and background colors chosen by the last Show, before any reverse swap; they hold
        /// the default Color value until the first Show.
        /// </summary>
        Color m_oColor = new Color();
        Color m_oOffColor = new Color();
        /// <summary>
        /// Background flag from the previous Show, so the back-objects overlay is also refreshed on
        /// the redraw right after the background is switched off.
        /// </summary>
        bool m_bReverse;

        EnumDeviceType m_oDeviceType;
        public EnumDeviceType DeviceType { get { return m_oDeviceType; } }

        //--------------------------------------------------------------------
        // スレッドセーフ
        //--------------------------------------------------------------------
        private static object m_oLockObject = new object();
        
        /// <summary>
        /// Besides building the view, this changes the passed data. On a color printer IsBackground
        /// is cleared, and missing colors default to black lines and a transparent background, so
        /// later subscriptions and Show find both color objects set.
        /// </summary>
        public RectangleShape(RectangleViewModelBase oRectangleViewModel, DesignViewModelBase oViewModel)
            : base(EnumShapeType.Rectangle, oRectangleViewModel, oViewModel, EnumEffectType.None)
        {
            // The lock is static, so InitializeComponent runs for only one RectangleShape at a
            // time across all instances.
            lock (m_oLockObject)
            {
                this.InitializeComponent();
            }
            m_oDeviceType = oViewModel.Settings.DeviceType;
            m_bReverse = false;

            if (oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter)
            {
                //カラープリンタで四角関連オブジェクトだったら、背景色を使用不可
                oRectangleViewModel.MyData.IsBackground = false;
            }

            if (oRectangleViewModel.MyData.LineColor == null)
            {
                oRectangleViewModel.MyData.LineColor = new ObjectColorSettings(Colors.Black);
            }

            if (oRectangleViewModel.MyData.BackGroundColor == null)
            {
                oRectangleViewModel.MyData.BackGroundColor = new ObjectColorSettings(Colors.Transparent);
            }
            CanDropVariable = false;
            CanMoveX = true;
            CanRotate = true;
        }

        public RectangleViewModelBase ViewModel
        {
            get { return this.DataContext as RectangleViewModelBase; }
        }

        /// <summary>
        /// The object counts as enabled in edit mode, or when its data allows preview.
        /// </summary>
        public override bool IsEnableObject
        {
            get { return ViewModel.IsEditMode || ViewModel.MyData.CanPreview; }
        }

        /// <summary>
        /// 四角関連オブジェクトの印刷用UIを作成します。
        /// </summary>
        public static void GetPrintUIElement(DesignViewModelBase oDesignViewModel, bool bIsSheetRotated, bool bIsMirrorRotated, TELRIVIA.MLV5.Common.Design.Data.Rectangle ObjectData, out UIElement oUI, out IntPoint oRelativeShapePlace)
        {
            // Builds a throwaway shape from ObjectData, places it at the origin and redraws it.
            // The shape is disposed on leaving this block, while its canvas1 lives on inside the
            // returned grid.
            using (RectangleShape oShape = new RectangleShape(new RectangleViewModelBase(ObjectData), oDesignViewModel))
            {
                //図形を配置する
                oShape.Place(new Point(0, 0), ObjectData.AreaShapeRect, ObjectData.Rotation);
                oShape.OnRefresh();
                // The relative place is taken while canvas1 still belongs to the shape, before it
                // is moved into the grid.
                oRelativeShapePlace = oShape.GetPrintUIElementPlace(bIsSheetRotated, bIsMirrorRotated);

                Grid oUIElement = new Grid()
                {
                    Height = oShape.Height,
                    Width = oShape.Width
                };
                oUIElement.BeginInit();

                // ShapeContents is cleared before canvas1 is moved into the new grid.
                oShape.ShapeContents.Clear();
                oUIElement.Children.Add(oShape.canvas1);

                // The shape's layout transform moves to the grid's LayoutTransform. Its render
                // transform is followed by an optional 180-degree turn and then a horizontal
                // mirror, because a TransformGroup applies its children in order.
                TransformGroup oTransformGroup = new TransformGroup();
                if (oShape.LayoutTransform != null) //回転
                { oTransformGroup.Children.Add(oShape.LayoutTransform); }
                oUIElement.LayoutTransform = oTransformGroup;

                TransformGroup oViewModelTransformGroup = new TransformGroup();
                if (oShape.RenderTransform != null) //ビュー連動の拡大縮小
                { oViewModelTransformGroup.Children.Add(oShape.RenderTransform); }
                if (bIsSheetRotated) //ページを180度回転する
                { oViewModelTransformGroup.Children.Add(new RotateTransform(180)); }
                if (bIsMirrorRotated) //ミラー回転する
                { oViewModelTransformGroup.Children.Add(new ScaleTransform(-1, 1)); }
                oUIElement.RenderTransform = oViewModelTransformGroup;

                oUIElement.EndInit();
                oUI = oUIElement;
            }
        }

        /// <summary>
        /// Rebuilds every overlay from the clips returned by GetOverlayClip. A reverse-print object
        /// gets a reverse overlay in the colors saved by Show, or has its existing reverse shape
        /// collapsed when it is not enabled. Other objects clip ctlBaseContent instead.
        /// </summary>
        public override void ShowOverlay(bool bBack, bool bFrontReverse)
        {
            //以下差し替え時にクリアされないのでここで初期化
            ctlBaseContent.Clip = null;
            HideRedOverlay();
            HideRedErrorOverlay();

            Geometry oClipGeometry, oReverseClip, oRedClip, oRedErrorClip, oClip;
            GetOverlayClip(out oClipGeometry, out oReverseClip, out oRedClip, out oRedErrorClip, out oClip);

            if (ObjectData.PrintColor == EnumPrintColor.Reverse)
            {
                if (IsEnableObject)
                {
                    ShowReverseOverlay(bBack, bFrontReverse, m_oColor, m_oOffColor, oReverseClip);
                }
                else if (m_oReverseShape != null)
                {
                    m_oReverseShape.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                ctlBaseContent.Clip = oClipGeometry;
            }

            //reverse -> redの順で表示しないと、
            //編集中に再印刷済みのオブジェクトの内側について枠線ダブリ表示してしまいます。
            if (oRedClip != null) ShowRedOverlay(oRedClip);
            if (oRedErrorClip != null) ShowRedErrorOverlay(oRedErrorClip);

            // Outside edit mode on a color printer, the whole control is clipped as well.
            if ((!ObjectViewModel.IsEditMode) && (m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter))
            {
                this.Clip = oClip;
            }

            if (bBack)
            {
                ShowBackObjectsOverlay();
            }

            if (bFrontReverse)
            {
                ShowFrontReverseObjects();
            }
        }

        /// <summary>
        /// 四角領域に囲まれる文字列を反転で表示する描画オブジェクトを返す
        /// </summary>
        public override Brush GetAreaShapeBrush()
        {          
            //プレビューONでない場合は抜ける
            if (!IsEnableObject) { return null; }

            // Wraps the drawing group of ctlBaseContent as it was last drawn by Show.
            return new DrawingBrush(DrawGroup);
        }

        public override DrawingGroup DrawGroup
        {
            get { return ctlBaseContent.DrawGroup; }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// The handlers are detached while Show runs, so change notifications raised during Show
        /// don't re-enter it. Removing before adding keeps a single subscription after repeated
        /// placement.
        /// </summary>
        protected override void OnPlaced(bool bCreatingNew)
        {
            ViewModel.MyData.LineColor.PropertyChanged -= Data_PropertyChanged;
            ViewModel.MyData.BackGroundColor.PropertyChanged -= Data_PropertyChanged;
            Show();
            ViewModel.MyData.LineColor.PropertyChanged += Data_PropertyChanged;
            ViewModel.MyData.BackGroundColor.PropertyChanged += Data_PropertyChanged;
        }    

        public override void OnRefresh()
        {
            Show();
        }

        protected override void OnPrinterChanged()
        {
            // Redraws only once a view model and a printer exist; the base handler runs in either
            // case.
            if ((m_oViewModel != null) && (m_oViewModel.Printer != null))
            {
                Show();
            }
            base.OnPrinterChanged();
        }

        public override bool GetIntersectReverse(IntRect oBaseRect, out IntRect oIntersectRect, out Color oColor)
        {
            // oColor is the line color from the last Show even when false is returned.
            oColor = m_oColor;
            if (ViewModel.MyData.PrintColor != EnumPrintColor.Reverse)
            {
                oIntersectRect = IntRect.Empty;
                return false;
            }

            // Only reverse-print objects report an overlap: the intersection of oBaseRect with
            // DotRect, which returns true when it is not empty.
            oIntersectRect = IntRect.Intersect(oBaseRect, DotRect);
            return (!oIntersectRect.IsEmpty);
        }

        /// <summary>
        /// Central redraw: chooses colors, draws through ctlBaseContent, refreshes overlays and
        /// sizes canvas1. It is skipped while the data is initialising or before placement, and any
        /// exception ends it without being passed on.
        /// </summary>
        private void Show()
        {
            try
            {
                if (this.ViewModel.MyData.IsBeginingInit) { return; }
                if (!this.IsPlaced) { return; }

                this.Visibility = Visibility.Visible;

                // A disabled object that has never been drawn stays undrawn; one that was drawn
                // before is hidden but still redrawn below.
                if (!IsEnableObject)
                {
                    if (ctlBaseContent.DrawGroup == null)
                    {
                        return;
                    }
                    else
                    {
                        this.Visibility = Visibility.Collapsed;
                    }
                }

                // Colors are chosen for on-screen display, not for printing.
                bool bIsPrint = false;

                bool bIsEditMode = this.ViewModel.IsEditMode;

                Color oLineColor;
                Color oLineHitColor;
                Color oBackColor;
                Color oBackHitColor;
                bool bIsBackground;
                // On the Telrivia printer GetColor derives the colors and also decides
                // bIsBackground. On a color printer background use is off, and the data's
                // PrintColor values are used unchanged.
                if (m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    GetColor(bIsPrint, ViewModel.MyData.HasGlobalDataReference, 
                        out oLineColor, out oBackColor, out oLineHitColor, out oBackHitColor, out bIsBackground);
                }
                else //カラープリンタ
                {
                    bIsBackground = false;
                    GetObjectAttribute(bIsPrint, ViewModel.MyData.HasGlobalInfoReference);

                    //カラーオブジェクトは色変換動作しない
                    oLineColor = ViewModel.MyData.LineColor.PrintColor;
                    oLineHitColor = ViewModel.MyData.LineColor.PrintColor;
                    oBackColor = ViewModel.MyData.BackGroundColor.PrintColor;
                    oBackHitColor = ViewModel.MyData.BackGroundColor.PrintColor;
                }

                // Saved before the reverse swap below, so overlays and GetIntersectReverse see the
                // unswapped line and background colors.
                m_oColor = oLineColor;
                m_oOffColor = oBackColor;

                Color oOnColor = oLineColor;
                Color oOffColor = oBackColor;
                // Reverse printing hides ctlBaseContent and swaps roles: off takes the line color,
                // and on takes the background color in edit mode or black otherwise. For example,
                // a black line on white in edit mode draws with on = white and off = black.
                if (this.ViewModel.ObjectData.PrintColor == EnumPrintColor.Reverse)
                {
                    this.ctlBaseContent.Visibility = Visibility.Collapsed;
                    oOffColor = oLineColor;
                    if (bIsEditMode)
                    {
                        oOnColor = oBackColor;
                    }
                    else
                    {
                        oOnColor = Colors.Black;
                    }
                }
                else
                {
                    this.ctlBaseContent.Visibility = Visibility.Visible;

                    //反転表示色の除去
                    if (m_oReverseShape != null) 
                    {
                        ShapeContents.Remove(m_oReverseShape);
                        m_oReverseShape = null;
                    }
                }

                ctlBaseContent.Show(this, oOnColor, oOffColor); 
                // The previous background flag is passed too, and only then is the current one
                // recorded, so turning the background off still triggers one back-objects refresh.
                ShowOverlay(bIsBackground || m_bReverse, true); 
                m_bReverse = bIsBackground;

                // canvas1 is sized to the shape's pixel size and pinned to the top-left corner.
                canvas1.Width = this.PixelWidth;
                canvas1.Height = this.PixelHeight;
                canvas1.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                canvas1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }
            catch
            {
            }
        }

        #region イベントハンドラ/コールバック

        private void RectangleShape_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first keeps a single subscription when Loaded fires more than once, or
            // after OnPlaced has already attached the handlers.
            ViewModel.MyData.LineColor.PropertyChanged -= Data_PropertyChanged;
            ViewModel.MyData.BackGroundColor.PropertyChanged -= Data_PropertyChanged;
            ViewModel.MyData.LineColor.PropertyChanged += Data_PropertyChanged;
            ViewModel.MyData.BackGroundColor.PropertyChanged += Data_PropertyChanged;
        }

        private void RectangleShape_Unloaded(object sender, RoutedEventArgs e)
        {
            // Handlers come off on unload; Loaded or OnPlaced attach them again.
            ViewModel.MyData.LineColor.PropertyChanged -= Data_PropertyChanged;
            ViewModel.MyData.BackGroundColor.PropertyChanged -= Data_PropertyChanged;
        }

        protected override void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Base handling runs first. The listed property names return early, and every other
            // name, including changes from either color object, triggers a redraw.
            base.Data_PropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                case "CanMouseOperation": //マウスオペレーションは反映しない
                case "Height":  //イベント直後に編集中はWidthとHeightが逆になるので、この変更通知は除外
                case "Width":   //Heightと同様
                    return;
            }            
            Show();
        }
        #endregion
    }
}
