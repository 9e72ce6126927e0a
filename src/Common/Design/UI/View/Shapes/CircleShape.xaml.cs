/*
 * Draws a circle on the design surface and keeps it redrawn as its data, colors or printer change.
 * Show is the central step: it picks the line and background colors by device type, draws them
 * through ctlBaseContent, and applies the clip and overlay geometries. The PropertyChanged
 * handlers on the two color objects are detached and reattached around placement, load and unload,
 * so that each color change triggers one Show. A static helper builds a throwaway shape to produce
 * a standalone, transformed element for printing.
 */
using System;

using System.ComponentModel;

using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;


using UI = TELRIVIA.MLV5.Common.Design.UI;
using DESIGN = TELRIVIA.MLV5.Common.Design.Data;
using COMMON = TELRIVIA.MLV5.Common;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// 円
    /// </summary>
    public partial class CircleShape : AreaShapeBase
    {
        /// <summary>
        /// Holds the reversal state from the previous Show, so the back-objects overlay is
        /// refreshed once more when reversal switches off.
        /// </summary>
        Boolean m_bReverse;
        /// <summary>
        /// The device type is captured once at construction and is not updated afterwards.
        /// </summary>
        EnumDeviceType m_oDeviceType;
        /// <summary>
        /// This lock object is static, so InitializeComponent calls are serialized across all
        /// CircleShape instances.
        /// </summary>
        static readonly object m_oLockObject = new object();
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CircleShape(CircleViewModelBase oCircleViewModel, UI.View.DesignViewModelBase oViewModel)
            : base(EnumShapeType.Circle, oCircleViewModel, oViewModel, AreaShapeBase.EnumEffectType.None)
        {
            lock (m_oLockObject)
            {
                InitializeComponent();
            }
            m_oDeviceType = oViewModel.Settings.DeviceType;
            this.DataContext = oCircleViewModel;
            m_bReverse = false;
            // On a color printer the background flag is switched off in the data object itself,
            // not only in this view.
            if (oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter)
            {
                oCircleViewModel.MyData.IsBackground = false;
            }
            // Missing colors are filled with black lines and a transparent background, because
            // Show and the handler wiring read both color objects without null checks.
            if (oCircleViewModel.MyData.LineColor == null)
            {
                oCircleViewModel.MyData.LineColor = new DESIGN.ObjectColorSettings(System.Windows.Media.Colors.Black);
            }
            if (oCircleViewModel.MyData.BackGroundColor == null)
            {
                oCircleViewModel.MyData.BackGroundColor = new DESIGN.ObjectColorSettings(System.Windows.Media.Colors.Transparent);
            }

            CanDropVariable = false;
            CanMoveX = true;
            CanRotate = true;
            // Show returns at once while the data is mid-initialization or the shape is unplaced,
            // so OnPlaced draws it again later.
            Show();
        }

        public CircleViewModelBase ViewModel
        {
            get { return (DataContext as CircleViewModelBase); }
        }

        /// <summary>
        /// オブジェクトが有効かどうか
        /// </summary>
        public override bool IsEnableObject
        {
            get
            {
                // In edit mode the shape is always enabled, and outside edit mode it depends on
                // the data's CanPreview flag.
                return (ViewModel.IsEditMode || ViewModel.MyData.CanPreview);
            }
        }
        /// <summary>
        /// デバイスタイプ
        /// </summary>
        public EnumDeviceType DeviceType
        {
            get { return m_oDeviceType; }
        }

        /// <summary>
        /// 図形の描画オブジェクト格納用のコレクション
        /// </summary>
        public override UIElementCollection ShapeContents
        {
            get { return base.ShapeContents; }
        }
        /// <summary>
        /// 印刷用のUIElementを取得する
        /// </summary>
        /// <param name="oDesignViewModel"></param>
        /// <param name="bIsSheetRotated"></param>
        /// <param name="bIsMirrorRotated"></param>
        /// <param name="ObjectData"></param>
        /// <returns></returns>
        public static void GetPrintUIElement(UI.View.DesignViewModelBase oDesignViewModel, Boolean bIsSheetRotated, Boolean bIsMirrorRotated, DESIGN.Circle ObjectData, out UIElement oUI, out IntPoint oRelativeShapePlace)
        {
            // The temporary shape is disposed when the using block ends, but canvas1 lives on as
            // the child of the returned Grid.
            using (CircleShape shape = new CircleShape(new CircleViewModelBase(ObjectData), oDesignViewModel))
            {
                // The shape is placed at the origin, so the returned oRelativeShapePlace carries
                // the real offset rather than the element's own position.
                shape.Place(new Point(0, 0), ObjectData.AreaShapeRect, ObjectData.Rotation);
                shape.OnRefresh();
                // The print offset is taken before canvas1 is moved into the new Grid.
                oRelativeShapePlace = shape.GetPrintUIElementPlace(bIsSheetRotated, bIsMirrorRotated);
                Grid parent = new Grid();
                parent.Height = shape.Height;
                parent.Width = shape.Width;
                parent.BeginInit();
                // The shape's contents are cleared before canvas1 is added to the new Grid, since
                // a WPF element can have only one parent at a time.
                shape.ShapeContents.Clear();
                parent.Children.Add(shape.canvas1);
                TransformGroup layoutgroup = new TransformGroup();
                if (shape.LayoutTransform != null)
                {
                    layoutgroup.Children.Add(shape.LayoutTransform);
                }
                parent.LayoutTransform = layoutgroup;
                // Render transforms apply in the order added: the shape's own transform first,
                // then the sheet rotation, then the mirror.
                TransformGroup renderGroup = new TransformGroup();
                if (shape.RenderTransform != null)
                {
                    renderGroup.Children.Add(shape.RenderTransform);
                }
                if (bIsSheetRotated)
                {
                    // With no center given, the 180 degree rotation turns around (0,0), so a point
                    // at (10,5) ends up at (-10,-5).
                    renderGroup.Children.Add(new RotateTransform(180));
                }
                if (bIsMirrorRotated)
                {
                    // Mirroring flips x around x=0, so after the rotation above (-10,-5) becomes
                    // (10,-5).
                    renderGroup.Children.Add(new ScaleTransform(-1, 1));
                }
                parent.RenderTransform = renderGroup;
                parent.EndInit();
                oUI = parent;
            }
        }

        /// <summary>
        /// 追加オブジェクトの表示を行う
        /// </summary>
        public override void ShowOverlay(bool bBack, bool bFrontReverse)
        {
            // The old clip and red overlays are removed first, so no stale geometry stays after
            // the shape changes.
            ctlBaseContent.Clip = null;
            HideRedOverlay();
            HideRedErrorOverlay();
            Geometry baseObject, otherOverlay, redOverlay, cutting, clipGeometry;
            GetOverlayClip(out baseObject, out otherOverlay, out redOverlay, out cutting, out clipGeometry);
            // baseObject limits the drawn content, redOverlay and cutting are shown as separate
            // red layers, and clipGeometry is only used below.
            ctlBaseContent.Clip = baseObject;
            if (redOverlay != null)
            {
                ShowRedOverlay(redOverlay);
            }
            if (cutting != null)
            {
                ShowRedErrorOverlay(cutting);
            }
            // The whole control is clipped only in preview mode on a color printer.
            if (!ObjectViewModel.IsEditMode &&
                m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter)
            {
                this.Clip = clipGeometry;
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
        /// 図形の描画時に使用するブラシを取得する
        /// </summary>
        /// <returns></returns>
        public override System.Windows.Media.Brush GetAreaShapeBrush()
        {
            // A disabled shape gives no brush, so callers must handle null.
            if (!IsEnableObject)
            {
                return null;
            }
            // The brush wraps the current DrawGroup of ctlBaseContent.
            return new DrawingBrush(DrawGroup);
        }

        /// <summary>
        /// Drawingオブジェクトを取得する
        /// </summary>
        public override System.Windows.Media.DrawingGroup DrawGroup
        {
            get
            {
                return ctlBaseContent.DrawGroup;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
        #region オーバーライド
        /// <summary>
        /// 描画終了時の処理
        /// </summary>
        protected override void OnPlaced(bool bCreatingNew)
        {
            // Detaching first keeps the handler from being attached twice, since removing a
            // delegate that was never added does nothing. Show also runs without these handlers,
            // so color notifications raised during it do not call Show again.
            ViewModel.MyData.LineColor.PropertyChanged -= new PropertyChangedEventHandler(this.Data_PropertyChanged);
            ViewModel.MyData.BackGroundColor.PropertyChanged -= new PropertyChangedEventHandler(this.Data_PropertyChanged);

            Show();

            ViewModel.MyData.LineColor.PropertyChanged += new PropertyChangedEventHandler(this.Data_PropertyChanged);
            ViewModel.MyData.BackGroundColor.PropertyChanged += new PropertyChangedEventHandler(this.Data_PropertyChanged);
        }
        /// <summary>
        /// 更新時
        /// </summary>
        public override void OnRefresh()
        {
            Show();
        }
        /// <summary>
        /// プリンタ変更時の処理
        /// </summary>
        protected override void OnPrinterChanged()
        {
            // Redrawing is skipped when there is no view model or printer, and the base handler
            // still runs.
            if (m_oViewModel != null && m_oViewModel.Printer != null)
            {
                Show();
            }
            base.OnPrinterChanged();
        }
        #endregion
        #region 内部関数

        // 円を表示する
        private void Show()
        {
            try
            {
                // While the data is mid-initialization or the shape is unplaced, nothing is drawn;
                // a later OnPlaced or property change redraws it.
                if (ViewModel.MyData.IsBeginingInit)
                {
                    return;
                }
                if (!IsPlaced)
                {
                    return;
                }
                this.Visibility = Visibility.Visible;
                // A disabled shape that has not been drawn yet returns here. If it has a drawing,
                // it is hidden, but the drawing below is still updated.
                if (!IsEnableObject)
                {
                    if (ctlBaseContent.DrawGroup == null)
                    {
                        return;
                    }
                    this.Visibility = Visibility.Hidden;
                }
                // bIsBack is always false here, so the colors are always taken for the front side.
                Boolean bIsBack = false;
                System.Windows.Media.Color BaseColor;
                System.Windows.Media.Color BackColor;
                System.Windows.Media.Color FinalBaseColor;
                System.Windows.Media.Color FinalBackColor;
                Boolean IsReverse;
                // Only the TelriviaPrinter path can report reversal, through GetColor; other
                // devices use the print colors stored in the data and never reverse.
                if (m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter)
                {
                    GetColor(bIsBack, ViewModel.MyData.HasGlobalDataReference, out BaseColor, out BackColor, out FinalBaseColor, out FinalBackColor, out IsReverse);
                }
                else
                {
                    IsReverse = false;
                    GetObjectAttribute(bIsBack, ViewModel.MyData.HasGlobalInfoReference);
                    BaseColor = ViewModel.MyData.LineColor.PrintColor;
                    FinalBaseColor = ViewModel.MyData.LineColor.PrintColor;
                    BackColor = ViewModel.MyData.BackGroundColor.PrintColor;
                    FinalBackColor = ViewModel.MyData.BackGroundColor.PrintColor;
                }

                ctlBaseContent.Show(this, BaseColor, BackColor);

                // For example, if the previous Show was reversed and this one is not, bBack is
                // true one last time, so the back objects are refreshed; on the next non-reversed
                // Show it is false. Front reverse objects are shown every time.
                ShowOverlay(IsReverse || this.m_bReverse, true);
                this.m_bReverse = IsReverse;

                // The canvas is sized to the shape's pixel size and pinned to the top-left corner.
                canvas1.Width = PixelWidth;
                canvas1.Height = PixelHeight;
                canvas1.VerticalAlignment = VerticalAlignment.Top;
                canvas1.HorizontalAlignment = HorizontalAlignment.Left;
            }
            catch
            {
            }
        }

        /// <summary>
        /// コントロールが読み込まれたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CircleShape_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Detaching and then attaching gives exactly one subscription per color object, even
            // when Loaded fires more than once.
            ViewModel.MyData.LineColor.PropertyChanged -= new PropertyChangedEventHandler(this.Data_PropertyChanged);
            ViewModel.MyData.BackGroundColor.PropertyChanged -= new PropertyChangedEventHandler(this.Data_PropertyChanged);

            ViewModel.MyData.LineColor.PropertyChanged += new PropertyChangedEventHandler(this.Data_PropertyChanged);
            ViewModel.MyData.BackGroundColor.PropertyChanged += new PropertyChangedEventHandler(this.Data_PropertyChanged);
        }
        /// <summary>
        /// Shapeコントロールアンロード
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CircleShape_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Detaching on unload stops the color objects from keeping this shape reachable
            // through their handler delegates.
            ViewModel.MyData.LineColor.PropertyChanged -= new PropertyChangedEventHandler(this.Data_PropertyChanged);
            ViewModel.MyData.BackGroundColor.PropertyChanged -= new PropertyChangedEventHandler(this.Data_PropertyChanged);
        }

        /// <summary>
        /// データプロパティ変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The base handler runs first, whatever the property is.
            base.Data_PropertyChanged(sender, e);
            switch (e.PropertyName)
            {
                // Property names listed here cause no redraw. Any other name, including a null or
                // empty name, calls Show.
                case "CanMouseOperation":
                case "Width":
                case "Height":
                case "AreaShapeWidth":
                case "AreaShapeHeight":
                    //更新不要項目はここに記載
                    break;
                default:
                    Show();
                    break;
            }
        }

        #endregion
    }
}
