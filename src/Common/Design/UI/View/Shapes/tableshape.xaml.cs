/*
 * A WPF view for a table shape that draws its content through ctlBaseContent and adds selection,
 * reverse and red overlays. The constructor fills missing line and background colour settings and
 * calls Show. Show returns early until the shape is placed and data initialisation has finished,
 * so real drawing starts from OnPlaced. Show chooses colours by device type and by reverse print
 * colour, draws the base content, then calls ShowOverlay. Changes to the colour settings reach
 * Show through Data_PropertyChanged. That handler is attached in OnPlaced and Loaded, always
 * removing it first, and detached in Unloaded and Dispose. GetPrintUIElement builds a temporary
 * shape and moves its canvas into a new Grid that carries the shape's transforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    /// <summary>
    /// TableShape.xaml の相互作用ロジック
    /// </summary>
    public partial class TableShape : AreaShapeBase, IDisposable
    {
        public class Const
        {
            public static Color SelectedColor = Colors.Magenta;
        }

        /// <summary>
        /// The line and background colours chosen by the last Show, read later by ShowOverlay and
        /// GetIntersectReverse.
        /// </summary>
        private Color m_oColor;
        private Color m_oOffColor;
        /// <summary>
        /// The reverse-overlay flag from the previous Show, combined with the current one when
        /// overlays are redrawn.
        /// </summary>
        private bool m_bReverse = false;

        /// <summary>
        /// Captured once in the constructor. Show and ShowOverlay read
        /// m_oViewModel.Settings.DeviceType directly instead.
        /// </summary>
        private EnumDeviceType m_oDeviceType;

        int m_oMovingChildIndex = -1;

        // 移動が可能なMAX値とMIN値

        private double m_nMoveMinLocation = -1;

        private double m_nMoveMaxLocation = -1;

        private bool m_oIsLineMove;
        private EnumEditStatus m_oEditStatus = EnumEditStatus.None;

        private enum EnumEditStatus
        {
            None,
            Ready,       // 直線にカーソルがある
            EditWaiting, // 直線上左クリック押下中
            Editing,     // 直線移動中
        }
        private enum EnumEditMode
        {
            None,         // 分割、結合操作中でない
            LineMove,     // 直線上カーソル中
            UnionOrCombine, // 結合操作中
        }
        private enum EnumMoveLineMode
        {
            None,       // 操作中でない
            Vertical,   // 水平のラインを操作している
            Horizontal, // 垂直のラインを操作している
        }
        private EnumMoveLineMode m_eMoveLineMode = EnumMoveLineMode.None;
 

        /// <summary>
        /// 表オブジェクトのViewModel
        /// </summary>
        public TableViewModelBase ViewModel
        {
            // Null when DataContext is not a TableViewModelBase. Members below use it without a
            // null check.
            get
            {
                return this.DataContext as TableViewModelBase;
            }
        }

        /// <summary>
        /// 現在選択されているかの判断
        /// </summary>
        private bool m_bHasCursorOnThisObject = false;

        /// <summary>
        /// 印刷可能な内容を含んでいるか？
        /// </summary>
        public override bool IsEnableObject
        {
            // True in edit mode, or when the table data allows preview.
            get
            {
                return this.ViewModel.IsEditMode || this.ViewModel.MyData.CanPreview;
            }
        }

        /// <summary>
        /// Static, so InitializeComponent runs for only one table at a time across all instances.
        /// </summary>
        private static object m_oLockObject = new object();

        public static RoutedCommand CellChangeCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();
        public static RoutedCommand ConfirmCommand = new RoutedCommand();
        public static RoutedCommand SplitCommand = new RoutedCommand();
        public static RoutedCommand CombineCommand = new RoutedCommand();

        /// <summary>
        /// デバイスタイプ の取得・設定
        /// </summary>
        public EnumDeviceType DeviceType
        {
            get
            {
                return m_oDeviceType;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TableShape(TableViewModelBase oTableViewModel, DesignViewModelBase oViewModel)
            : base(EnumShapeType.Table, oTableViewModel, oViewModel, EnumEffectType.None)
        {
            // Component loading is serialised on the shared lock object.
            lock (m_oLockObject)
            {
                InitializeComponent();
            }
            m_oDeviceType = oViewModel.Settings.DeviceType;
            m_bReverse = false;
            m_oViewModel = oViewModel;
            this.CanDropVariable = false;
            this.CanMoveX = true;
            this.CanRotate = true;

            // Missing settings are written back into the data object as black lines and a
            // transparent background. Show and the PropertyChanged subscriptions rely on both
            // being non-null.
            if (oTableViewModel.MyData.LineColor == null)
            {
                oTableViewModel.MyData.LineColor = new Data.ObjectColorSettings(Colors.Black);
            }
            if (oTableViewModel.MyData.BackGroundColor == null)
            {
                oTableViewModel.MyData.BackGroundColor = new Data.ObjectColorSettings(Colors.Transparent);
            }

            // At construction the shape is usually not placed yet, so this call can return without
            // drawing.
            Show();
        }

        /// <summary>
        /// レンダリングされた図形をイメージとして取得する
        /// </summary>
        /// <param name="oDesignViewModel"></param>
        /// <param name="oObjectSettings"></param>
        /// <returns></returns>
        public static void GetPrintUIElement(DesignViewModelBase oDesignViewModel, bool bIsSheetRotated, bool bIsMirrorRotated, Data.Table ObjectData, out UIElement oUI, out IntPoint oRelativeShapePlace)
        {
            // Disposing the temporary shape at the end of the block detaches its colour handlers.
            // canvas1 has already been moved into the returned grid.
            using (TableShape oTableShape = new TableShape(new TableViewModelBase(ObjectData), oDesignViewModel))
            {
                // The shape is placed at the origin with its stored area and rotation, so
                // OnRefresh can draw.
                oTableShape.Place(new Point(0, 0), ObjectData.AreaShapeRect, ObjectData.Rotation);

                oTableShape.OnRefresh();

                // The relative place is taken before the shape contents are cleared.
                oRelativeShapePlace = oTableShape.GetPrintUIElementPlace(bIsSheetRotated, bIsMirrorRotated);

                Grid oGrid = new Grid();
                oGrid.Height = oTableShape.Height;
                oGrid.Width = oTableShape.Width;

                oGrid.BeginInit();

                // The contents are cleared before canvas1 is added to the new grid.
                oTableShape.ShapeContents.Clear();
                oGrid.Children.Add(oTableShape.canvas1);

                TransformGroup oLT = new TransformGroup();

                if (oTableShape.LayoutTransform != null)
                {
                    oLT.Children.Add(oTableShape.LayoutTransform);
                }

                oGrid.LayoutTransform = oLT;
                
                // TransformGroup applies its children in order: the shape's own render transform,
                // then a 180-degree turn for a rotated sheet, then a horizontal mirror.
                TransformGroup oTG = new TransformGroup();
                if (oTableShape.RenderTransform != null)
                {
                    oTG.Children.Add(oTableShape.RenderTransform);
                }
                if (bIsSheetRotated)
                {
                    oTG.Children.Add(new RotateTransform(180));
                }

                if (bIsMirrorRotated)
                {
                    oTG.Children.Add(new ScaleTransform(-1, 1));
                }

                oGrid.RenderTransform = oTG;

                oGrid.EndInit();

                // The grid now owns canvas1, so the drawing outlives the disposed shape.
                oUI = (UIElement)oGrid;
            }
        }

        #region IShape メンバ

        /// <summary>
        /// 描画先キャンバス
        /// </summary>
        private void Show()
        {
            // No drawing happens while data initialisation is in progress or before placement.
            if (ViewModel.MyData.IsBeginingInit) return;
            if (!IsPlaced) return;

            this.Visibility = Visibility.Visible;

            // A table that cannot be printed and has never been drawn returns here and stays
            // visible. One that has been drawn is collapsed, but its content is still recomputed.
            if (this.IsEnableObject == false)
            {
                if (ctlBaseContent.DrawGroup == null)
                {
                    return;
                }
                this.Visibility = Visibility.Collapsed;
            }

            // This local is always false, so colours are chosen as if the cursor were not on the
            // table.
            Boolean bHasCursorOnThisObject = false;

            Boolean bIsEdit = this.ViewModel.IsEditMode;

            Color oLineColor;
            Color oOffColor;
            Color oBackGroundColor;
            Color oColor;
            bool bShowReverseProcessOverlay;

            // Only the Telrivia device type uses the colour path. Every other device uses the print
            // colours of the line and background settings directly.
            if (m_oViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter)
            {
                // ColorMode
                this.GetColor(bHasCursorOnThisObject, this.ViewModel.MyData.HasGlobalDataReference ,out oLineColor, out oOffColor, out oColor, out oBackGroundColor, out bShowReverseProcessOverlay);
            }
            else
            {
                // MonoMode
                bShowReverseProcessOverlay = false;
                // Called for its effect on the shape; nothing it returns is used here.
                this.GetObjectAttribute(bHasCursorOnThisObject, this.ViewModel.MyData.HasGlobalInfoReference);

                // Print colours are used directly: the line colour serves as both line and current
                // colour, and the background as the off colour.
                oLineColor = this.ViewModel.MyData.LineColor.PrintColor;
                oColor = this.ViewModel.MyData.LineColor.PrintColor;
                oOffColor = this.ViewModel.MyData.BackGroundColor.PrintColor;
                oBackGroundColor = this.ViewModel.MyData.BackGroundColor.PrintColor;
            }

            // Kept for ShowOverlay and GetIntersectReverse.
            m_oColor = oLineColor;
            m_oOffColor = oOffColor;

            // 線の座標を計算
            if (this.ViewModel.MyData.HasVerticalLocation == false) this.ViewModel.MyData.CalcVerticalLocation();
            // Line positions are computed only when the data reports that they are not yet known.
            if (this.ViewModel.MyData.HasHorizontalLocation == false) this.ViewModel.MyData.CalcHorizontalLocation();

            Color oCurrentColor;
            Color oReverseOffColor;

            // In reverse, the base content is hidden and the colours swap. The line colour becomes
            // the off colour, and the foreground is the background colour in edit mode or black
            // otherwise.
            if (this.ViewModel.ObjectData.PrintColor == EnumPrintColor.Reverse)
            {
                this.ctlBaseContent.Visibility = System.Windows.Visibility.Collapsed;
                oReverseOffColor = oLineColor;
                if (this.ViewModel.IsEditMode)
                    oCurrentColor = oOffColor;
                else
                    oCurrentColor = Colors.Black;
            }
            else
            {
                this.ctlBaseContent.Visibility = System.Windows.Visibility.Visible;

                // Outside reverse, any reverse shape left from an earlier reverse render is
                // removed.
                if (m_oReverseShape != null)
                {
                    this.ShapeContents.Remove(m_oReverseShape);
                    m_oReverseShape = null;
                }

                oCurrentColor = oLineColor;
                oReverseOffColor = oOffColor;
            }

            // Draws the base content with the colours chosen above.
            this.ctlBaseContent.Show(this, this.PixelSize, this.ViewModel.MyData, oCurrentColor, oReverseOffColor);

            // 編集／選択オーバーレイ表示
            this.ShowOverlay(bShowReverseProcessOverlay || m_bReverse, true);
            
            // The overlay call used the previous flag as well. So the pass in which the reverse
            // flag drops still asks for the back-object overlay once more.
            m_bReverse = bShowReverseProcessOverlay;


            // The canvas matches the pixel size of the shape and is anchored at the top left.
            this.canvas1.Width = this.PixelWidth;
            this.canvas1.Height = this.PixelHeight;

            this.canvas1.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            this.canvas1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
        }
        /// <summary>
        /// オーバーレイを描画する
        /// </summary>
        /// <param name="bBack"></param>
        /// <param name="bFrontReverse"></param>
        public override void ShowOverlay(bool bBack, bool bFrontReverse)
        {
            // The clip and both red overlays are reset first, so a stale overlay is not left
            // behind when a geometry comes back null.
            this.ctlBaseContent.Clip = null;

            this.HideRedOverlay();
            this.HideRedErrorOverlay();

            Geometry oSelectedOverlayClip; // 選択オーバーレイ図形
            System.Windows.Media.Geometry oReverseOverlayClip; // 反転オーバーレイ図形
            Geometry oRedOverlayClip; // 禁則エリアオーバーレイ図形
            Geometry oRedErrorOverlayClip; // 重複エラーオーバーレイ図形
            Geometry oClip; // クリッピング図形
            // All five geometries come from one call.
            this.GetOverlayClip(out oSelectedOverlayClip, out oReverseOverlayClip, out oRedOverlayClip, out oRedErrorOverlayClip, out oClip);

            // 画面描画
            if (this.ObjectData.PrintColor == EnumPrintColor.Reverse)
            {
                // 反転オブジェクト
                if (this.IsEnableObject)
                {
                    // The reverse overlay uses the colours stored by the last Show.
                    ShowReverseOverlay(bBack, bFrontReverse, this.m_oColor, this.m_oOffColor, oReverseOverlayClip);
                }
                else
                {
                    // A reverse table that cannot be printed hides its reverse shape instead.
                    if (m_oReverseShape != null) m_oReverseShape.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {                
                // For a normal table, the selection geometry clips the base content.
                this.ctlBaseContent.Clip = oSelectedOverlayClip;
            }

            // Each red overlay is shown only when its geometry is non-null.
            if( oRedOverlayClip != null )
            {
                ShowRedOverlay(oRedOverlayClip);
            }

            if (oRedErrorOverlayClip != null)
            {
                ShowRedErrorOverlay(oRedErrorOverlayClip);
            }

            // The clip on the whole shape is set only outside edit mode and only on ColorPrinter.
            if (!this.ObjectViewModel.IsEditMode && this.m_oViewModel.Settings.DeviceType == EnumDeviceType.ColorPrinter)
            {
                this.Clip = oClip;
            }

            // The back-object overlay is drawn before the front reverse objects.
            if (bBack == true)
            {
                ShowBackObjectsOverlay();
            }

            if (bFrontReverse == true)
            {
                ShowFrontReverseObjects();
            }
        }


        /// <summary>
        /// 背景色オーバーレイ用 ブラシを取得する
        /// </summary>
        /// <returns></returns>
        public override System.Windows.Media.Brush GetAreaShapeBrush()
        {
            // A table that cannot be printed gives no background brush.
            if (this.IsEnableObject == false)
            {
                return null;
            }

            return new DrawingBrush(this.DrawGroup);
        }

        /// <summary>
        /// 描画
        /// </summary>
        public override DrawingGroup DrawGroup
        {
            // The drawing is owned by the base content control.
            get { return this.ctlBaseContent.DrawGroup; }
        }


        #region IDisposable メンバ

        /// <summary>
        /// 後始末
        /// </summary>
        public override void Dispose()
        {
            // Handlers are detached before base disposal while ViewModel is still reachable.
            this.ViewModel.MyData.LineColor.PropertyChanged -= this.Data_PropertyChanged;
            this.ViewModel.MyData.BackGroundColor.PropertyChanged -= this.Data_PropertyChanged;
            base.Dispose();
        }

        #endregion

        #endregion


        public override void OnRefresh()
        {
            // A refresh is a full Show.
            this.Show();
        }

        protected override void OnPlaced(bool bCreatingNew)
        {
            // Removing before adding leaves exactly one subscription, even if OnPlaced runs again.
            // Show runs while detached, so colour-setting changes during Show do not re-enter it.
            this.ViewModel.MyData.LineColor.PropertyChanged -= this.Data_PropertyChanged;
            this.ViewModel.MyData.BackGroundColor.PropertyChanged -= this.Data_PropertyChanged;
            this.Show();
            this.ViewModel.MyData.LineColor.PropertyChanged += this.Data_PropertyChanged;
            this.ViewModel.MyData.BackGroundColor.PropertyChanged += this.Data_PropertyChanged;
        }

        /// <summary>
        /// プリンター設定変更
        /// </summary>
        protected override void OnPrinterChanged()
        {
            // Redraws only when a printer is set.
            if (m_oViewModel != null && m_oViewModel.Printer != null)
            {
                this.Show();
            }

            base.OnPrinterChanged();
        }

        public override bool GetIntersectReverse(IntRect oBaseRect, out IntRect oIntersectRect, out Color oColor)
        {
            // The colour is assigned even when the method returns false.
            oColor = this.m_oColor;
            // Only reverse tables report an overlap. The result is true only when the intersection
            // with DotRect is non-empty.
            if (this.ViewModel.MyData.PrintColor != EnumPrintColor.Reverse)
            {
                oIntersectRect = IntRect.Empty;
                return false;
            }

            oIntersectRect = IntRect.Intersect(oBaseRect, this.DotRect);
            return !oIntersectRect.IsEmpty;
        }


        #region Component > Event Handler

        /// <summary>
        /// 確認ボタン　命令実行声明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfirmCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        ///  確認ボタン　確認可能か？
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfirmCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {

        }

        /// <summary>
        /// キャンセルボタン　命令実行声明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        ///  キャンセルボタン　確認可能か？
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        /// <summary>
        /// セル変更ボタン　命令実行声明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CellChangeCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// セル変更ボタン　可能か
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CellChangeCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        /// <summary>
        /// 分割ボタン　命令実行声明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SplitCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// 分割ボタン　可能か
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SplitCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        /// <summary>
        /// 結合ボタン　命令実行声明
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CombineCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// 結合ボタン　可能か
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CombineCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// ロード時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TableShape_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing first keeps repeated Loaded events from stacking handlers.
            this.ViewModel.MyData.LineColor.PropertyChanged -= this.Data_PropertyChanged;
            this.ViewModel.MyData.BackGroundColor.PropertyChanged -= this.Data_PropertyChanged;
            this.ViewModel.MyData.LineColor.PropertyChanged += this.Data_PropertyChanged;
            this.ViewModel.MyData.BackGroundColor.PropertyChanged += this.Data_PropertyChanged;
        }

        /// <summary>
        /// アンロード時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TableShape_Unloaded(object sender, RoutedEventArgs e)
        {
            // Both colour-setting handlers are detached when the view unloads.
            this.ViewModel.MyData.LineColor.PropertyChanged -= this.Data_PropertyChanged;
            this.ViewModel.MyData.BackGroundColor.PropertyChanged -= this.Data_PropertyChanged;
        }
        protected override void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Base handling runs first for every property.
            base.Data_PropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                // A change to either of these two property names does not redraw.
                case "CanMouseOperation": // マウス操作不可属性変更
                case "TypeString": // マウス操作不可属性変更
                    return;
                default:
                    break;
            }
            // プロパティ変更→更新
            this.ctlBaseContent.UpdateData(this.ViewModel.MyData);
            // The content data is refreshed before Show redraws with it.
            this.Show();
        }
    }
}
