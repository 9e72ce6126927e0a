/*
 * Shows a single Line design object on the design canvas and builds its print element. Show picks
 * on and off colours, using GetColor on Telrivia printers and the line's own print colour on
 * transparent for colour printers, swaps them for reverse printing, and hands them to the base
 * content before calling ShowOverlay. ShowOverlay applies the reverse, red and red-error overlay
 * clips and can redraw back objects and front reverse objects. Show runs on placement, refresh, a
 * resolved printer change and most data property changes. GetPrintUIElement places and draws a
 * temporary shape, moves its canvas into a Grid and carries over rotation, view scaling, sheet
 * rotation and mirroring as transforms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// 直線
    /// </summary>
    public partial class LineShape : AreaShapeBase, IDisposable
    {
        /// <summary>
        /// Line colour from the last Show(). It is returned by GetIntersectReverse and passed to
        /// the reverse overlay.
        /// </summary>
        Color m_oColor = new Color();
        /// <summary>
        /// Off colour from the last Show(); passed to the reverse overlay.
        /// </summary>
        Color m_oOffColor = new Color();
        /// <summary>
        /// Whether the previous Show() was a reverse drawing, so the back objects overlay is
        /// redrawn once more after it is switched off.
        /// </summary>
        bool m_bReverse;

        //--------------------------------------------------------------------
        // スレッドセーフ
        //--------------------------------------------------------------------
        private static object m_oLockObject = new object();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LineShape(LineViewModelBase oLineViewModel, DesignViewModelBase oViewModel)
            : base(EnumShapeType.Line, oLineViewModel, oViewModel, EnumEffectType.None)
        {
            // The lock is static, so InitializeComponent runs for only one LineShape at a time
            // across all instances.
            lock (m_oLockObject)
            {
                this.InitializeComponent();
            }
            m_bReverse = false;

            // A missing colour gets the default black line, so Show() and the PropertyChanged
            // subscriptions in OnPlaced never hit null.
            if (oLineViewModel.MyData.LineColor == null)
            {
                oLineViewModel.MyData.LineColor = new ObjectColorSettings(Colors.Black);
            }
            // Lines refuse dropped variables but can be moved horizontally and rotated.
            CanDropVariable = false;
            CanMoveX = true;
            CanRotate = true;
        }

        public LineViewModelBase ViewModel
        {
            get { return this.DataContext as LineViewModelBase; }
        }

        public override bool IsEnableObject
        {
            // Outside edit mode the line is only active when its data allows preview. This gates
            // Show, ShowOverlay and GetAreaShapeBrush.
            get { return ViewModel.IsEditMode || ViewModel.MyData.CanPreview; }
        }

        /// <summary>
        /// 直線オブジェクトの印刷用UIを作成します。
        /// </summary>
        public static void GetPrintUIElement(DesignViewModelBase oDesignViewModel, bool bIsSheetRotated, bool bIsMirrorRotated, Line ObjectData, out UIElement oUI, out IntPoint oRelativeShapePlace)
        {
            // The temporary shape is disposed when the using block ends, after its canvas has been
            // moved into the returned Grid.
            using (LineShape oShape = new LineShape(new LineViewModelBase(ObjectData), oDesignViewModel))
            {
                //図形を配置する
                oShape.Place(new Point(0, 0), ObjectData.AreaShapeRect, ObjectData.Rotation);
                // OnRefresh runs Show, so the content is drawn with current colours before the
                // canvas is taken out of it.
                oShape.OnRefresh();
                // The placement offset is taken before the shape's transforms are copied onto the
                // Grid.
                oRelativeShapePlace = oShape.GetPrintUIElementPlace(bIsSheetRotated, bIsMirrorRotated);

                Grid oUIElement = new Grid()
                {
                    Height = oShape.Height,
                    Width = oShape.Width
                };
                // BeginInit and EndInit bracket the Grid's setup, so its children and transforms
                // are all set together.
                oUIElement.BeginInit();

                // The canvas leaves the shape's content before it joins the print Grid, because an
                // element can have only one visual parent.
                oShape.ShapeContents.Clear();
                oUIElement.Children.Add(oShape.canvas1);

                TransformGroup oTransformGroup = new TransformGroup();
                // The rotation goes into LayoutTransform, so it changes the Grid's laid-out size.
                // The other transforms below only affect rendering.
                if (oShape.LayoutTransform != null) //回転
                { oTransformGroup.Children.Add(oShape.LayoutTransform); }
                oUIElement.LayoutTransform = oTransformGroup;

                TransformGroup oViewModelTransformGroup = new TransformGroup();
                if (oShape.RenderTransform != null) //ビュー連動の拡大縮小
                { oViewModelTransformGroup.Children.Add(oShape.RenderTransform); }
                // Render transforms apply in list order: view scaling, then the 180 degree sheet
                // rotation, then the horizontal mirror.
                if (bIsSheetRotated) //ページを180度回転する
                { oViewModelTransformGroup.Children.Add(new RotateTransform(180)); }
                if (bIsMirrorRotated) //ミラー回転する
                { oViewModelTransformGroup.Children.Add(new ScaleTransform(-1, 1)); }
                oUIElement.RenderTransform = oViewModelTransformGroup;

                oUIElement.EndInit();
                oUI = oUIElement;
            }
        }

        public override void ShowOverlay(bool bBack, bool bFrontReverse)
        {
            //以下差し替え時にクリアされないのでここで初期化
            ctlBaseContent.Clip = null;
            HideRedOverlay();
            HideRedErrorOverlay();

            Geometry oClipGeometry, oReverseClip, oRedClip, oRedErrorClip, oClip;
            // GetOverlayClip yields separate clips for the base content, reverse overlay, red
            // area, red error area and the whole control.
            GetOverlayClip(out oClipGeometry, out oReverseClip, out oRedClip, out oRedErrorClip, out oClip);

            // In reverse printing the base content is hidden by Show(), so only the reverse
            // overlay is drawn.
            if (ObjectData.PrintColor == EnumPrintColor.Reverse)
            {
                if (IsEnableObject)
                {
                    // This uses the colours saved by the last Show(). Show stores them before
                    // calling ShowOverlay, so they are current here.
                    ShowReverseOverlay(bBack, bFrontReverse, m_oColor, m_oOffColor, oReverseClip);
                }
                else if (m_oReverseShape != null)
                {
                    m_oReverseShape.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // Only non-reverse lines clip the base content.
                ctlBaseContent.Clip = oClipGeometry;
            }

            if (oRedClip != null) ShowRedOverlay(oRedClip);
            if (oRedErrorClip != null) ShowRedErrorOverlay(oRedErrorClip);

            // The whole control is clipped only in preview or print on colour printers.
            if ((!ObjectViewModel.IsEditMode) && (m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter))
            {
                this.Clip = oClip;
            }

            if (bBack)
            {
                // bBack is true when this or the previous draw was reverse, so the objects behind
                // are redrawn once more after reverse is switched off.
                ShowBackObjectsOverlay();
            }

            if (bFrontReverse)
            {
                ShowFrontReverseObjects();
            }
        }

        public override Brush GetAreaShapeBrush()
        {
            //プレビューONでない場合は抜ける
            if (!IsEnableObject) { return null; }

            // The brush wraps the base content's drawing group directly.
            return new DrawingBrush(DrawGroup);
        }

        public override DrawingGroup DrawGroup
        {
            get { return ctlBaseContent.DrawGroup; }
        }

        protected override void OnPlaced(bool bCreatingNew)
        {
            // Unsubscribe before Show() and subscribe again after it, so handlers are never
            // added twice.
            ViewModel.MyData.LineColor.PropertyChanged -= Data_PropertyChanged;
            Show();
            ViewModel.MyData.LineColor.PropertyChanged += Data_PropertyChanged;
        }

        public override void OnRefresh()
        {
            Show();
        }

        protected override void OnPrinterChanged()
        {
            // The redraw is skipped while the settings' model has no printer. The base handler
            // always runs.
            if ((m_oViewModel != null) && (m_oViewModel.Printer != null))
            {
                Show();
            }
            base.OnPrinterChanged();
        }

        public override bool GetIntersectReverse(IntRect oBaseRect, out IntRect oIntersectRect, out Color oColor)
        {
            // The colour is assigned even when returning false.
            oColor = m_oColor;
            if (ViewModel.MyData.PrintColor != EnumPrintColor.Reverse)
            {
                oIntersectRect = IntRect.Empty;
                return false;
            }

            // Example: base (0,0,100,100) and line area (90,40,30,10) give (90,40,10,10) and true.
            // Non-touching rects give Empty and false.
            oIntersectRect = IntRect.Intersect(oBaseRect, DotRectEx);
            return (!oIntersectRect.IsEmpty);
        }

        private void Show()
        {
            try
            {
                // Skipped while the data is still initialising or before the shape is placed.
                // Later refreshes draw it once both hold.
                if (this.ViewModel.MyData.IsBeginingInit) { return; }
                if (!this.IsPlaced) { return; }

                this.Visibility = Visibility.Visible;

                if (!IsEnableObject)
                {
                    // With preview off and nothing drawn yet, Show returns and leaves the shape
                    // Visible with no content. Otherwise it is collapsed but drawn, so its drawing
                    // group stays current.
                    if (ctlBaseContent.DrawGroup == null)
                    {
                        return;
                    }
                    else
                    {
                        this.Visibility = Visibility.Collapsed;
                    }
                }

                bool bIsEditMode = this.ViewModel.IsEditMode;

                Color oLineColor;
                Color oLineHitColor;
                Color oBackColor;
                Color oBackHitColor;
                bool bIsReverse;
                // Only Telrivia printers get colours and the reverse flag from GetColor. On colour
                // printers the line keeps its own print colour on transparent and is never
                // reverse.
                if (m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    GetColor(false, ViewModel.MyData.HasGlobalDataReference,
                        out oLineColor, out oBackColor, out oLineHitColor, out oBackHitColor, out bIsReverse);
                }
                else //カラープリンタ
                {
                    bIsReverse = false;
                    GetObjectAttribute(false, ViewModel.MyData.HasGlobalInfoReference);

                    //カラーオブジェクトは色変換動作しない
                    oLineColor = ViewModel.MyData.LineColor.PrintColor;
                    oBackColor = Colors.Transparent;
                }

                // Stored before ShowOverlay below, which passes them to the reverse overlay.
                m_oColor = oLineColor;
                m_oOffColor = oBackColor;

                Color oOnColor = oLineColor;
                Color oOffColor = oBackColor;
                // For reverse, the off colour becomes the line colour. The on colour becomes the
                // background colour in edit mode and black otherwise, and the base content is
                // hidden so the reverse overlay shows instead.
                if (this.ViewModel.ObjectData.PrintColor == EnumPrintColor.Reverse)
                {
                    this.ctlBaseContent.Visibility = Visibility.Collapsed;
                    oOffColor = oLineColor;
                    oOnColor = bIsEditMode ? oBackColor : Colors.Black;
                }
                else
                {
                    this.ctlBaseContent.Visibility = Visibility.Visible;

                    //反転表示色の除去
                    if (m_oReverseShape != null)
                    {
                        // A line switched from reverse to another print colour drops its leftover
                        // reverse shape.
                        ShapeContents.Remove(m_oReverseShape);
                        m_oReverseShape = null;
                    }
                }

                ctlBaseContent.Show(this, oOnColor, oOffColor, bIsReverse);
                ShowOverlay(bIsReverse || m_bReverse, true);
                // Updated after ShowOverlay, so the call above still sees whether the previous
                // draw was reverse.
                m_bReverse = bIsReverse;

                // The canvas is sized to the shape's pixel size and anchored top-left.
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

        protected override void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Data_PropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                case "CanMouseOperation": //マウスオペレーションは反映しない
                case "Height":  //イベント直後に編集中はWidthとHeightが逆になるので、この変更通知は除外
                case "Width":   //Heightと同様
                    return;
            }
            // Every other property, including LineColor changes wired up in OnPlaced, triggers a
            // full redraw.
            Show();
        }
        #endregion
    }
}
