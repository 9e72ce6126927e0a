/*
 * Preview-screen controller that connects the base PreviewController to one view and one model.
 * The front and back canvases come from the view, which is cast to PreviewView. Scale, auto-zoom
 * and zoom ratio are read from the model, and the zoom ratio is also written back to it.
 * GetAdjustZoom works out the fit-to-window zoom percentage from the sheet sizes, margins and
 * front sheet rotation. UpdateRotate turns a rotation in degrees, taken from the model or from
 * LayoutRotation, into the front sheet rotation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.UI.View.Controls;

namespace TELRIVIA.MLPreviewComponent.Preview
{
    /// <summary>
    /// プレビュー画面Controllerクラス
    /// </summary>
    class PreviewViewController : TELRIVIA.MLV5.Common.Print.PreviewController
    {


        /// <summary>
        /// 親Viewクラスを取得/設定
        /// </summary>
        private IPreviewView m_oPreviewView;

        /// <summary>
        /// プレビュー画面Modelクラス
        /// </summary>
        private PreviewModel m_oPreviewModel;

        /// <summary>
        /// Layoutの回転に合わせたズームをするかどうか
        /// </summary>
        public bool IsLayoutRotation { set; get; }
        /// <summary>
        /// Read in degrees (0, 90, 180, 270) by UpdateRotate, and used instead of the model's
        /// rotation only when IsLayoutRotation is true.
        /// </summary>
        public int LayoutRotation { set; get; }

        /// <summary>
        /// プレビュー画面Modelクラスを取得
        /// </summary>
        private PreviewModel MyData
        {
            get { return m_oPreviewModel; }
        }

        /// <summary>
        /// Viewを取得
        /// </summary>
        /// <returns>Viewクラス</returns>
        protected override UIElement Parent
        {
            // Casts the interface to the concrete PreviewView. Any other IPreviewView throws
            // InvalidCastException here, in the canvas getters and in GetAdjustZoom.
            get { return (PreviewView)m_oPreviewView; }
        }

        /// <summary>
        /// 表面キャンバスを取得
        /// </summary>
        protected override ScrollViewer ScrollViewerCanvas
        {
            get 
            {
                // Overridden only to defer to the base.
                return base.ScrollViewerCanvas; 
            }
        }

        /// <summary>
        /// 表面キャンバスを取得
        /// </summary>
        protected override CanvasArea CanvasAreaF
        {
            get { return ((PreviewView)m_oPreviewView).cnvFront; }
        }

        /// <summary>
        /// 裏面キャンバスを取得
        /// </summary>
        protected override CanvasArea CanvasAreaB
        {
            get { return ((PreviewView)m_oPreviewView).cnvBack; }
        }

        /// <summary>
        /// 拡大率を取得
        /// </summary>
        protected override double Scale
        {
            get { return MyData.Scale; }
        }

        /// <summary>
        /// 自動拡大・縮小するか否か
        /// </summary>
        protected override bool IsAutoZoom
        {
            get { return MyData.IsAutoZoom; }
        }


        /// <summary>
        /// 現在の倍率を取得/設定
        /// </summary>
        protected override double ZoomRatio
        {
            get
            {
                return MyData.ZoomRatio;
            }
            set
            {
                MyData.ZoomRatio = value;
            }
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="oPreviewView">Viewクラス</param>
        /// <param name="oPreviewModel">Modelクラス</param>
        /// <param name="oPrinterManager">印刷管理クラス</param>
        internal PreviewViewController(IPreviewView oPreviewView, PreviewModel oPreviewModel, TELRIVIA.MLV5.Common.Component.PrinterManager oPrinterManager)
        {
            // The view, model and printer manager are stored before Initialize. This way the
            // overridden properties backed by them already return values if Initialize reads them.
            m_oPreviewView = oPreviewView;
            m_oPreviewModel = oPreviewModel;
            this.PrinterManager = oPrinterManager;

            Initialize();
        }

        /// <summary>
        /// 自動拡大・縮小した時の拡大率を返却
        /// </summary>
        /// <returns>自動拡大・縮小した時の拡大率</returns>
        protected override System.Double GetAdjustZoom()
        {
            // 総用紙サイズ算出（余白含む）
            System.Windows.Rect oRect1 = new System.Windows.Rect(CanvasAreaF.ViewModel.Sheet.SheetSize);
            double nSizeW1 = 0;
            double nSizeH1 = 0;
            double nSizeW2 = 0;
            double nSizeH2 = 0;
            // For a TelriviaPrinter, each sheet's size includes a margin on both sides. Other
            // devices use the bare sheet size. The back sheet counts only when its preview is
            // enabled; otherwise its sizes stay 0.
            if (CanvasAreaF.ViewModel.Settings.DeviceType == EnumDeviceType.TelriviaPrinter)
            {
                nSizeW1 = 2 * CanvasAreaF.ViewModel.MarginPixelX + oRect1.Width;
                nSizeH1 = 2 * CanvasAreaF.ViewModel.MarginPixelY + oRect1.Height;
                nSizeW2 = 0;
                nSizeH2 = 0;
                if (CanvasAreaB.ViewModel.EnablePrintPreview == true)
                {
                    // 総用紙サイズ算出（余白含む）
                    System.Windows.Rect oRect2 = new System.Windows.Rect(CanvasAreaB.ViewModel.Sheet.SheetSize);
                    nSizeW2 = 2 * CanvasAreaB.ViewModel.MarginPixelX + oRect2.Width;
                    nSizeH2 = 2 * CanvasAreaB.ViewModel.MarginPixelY + oRect2.Height;
                }
            }
            else
            {
                nSizeW1 = oRect1.Width;
                nSizeH1 = oRect1.Height;
                if (CanvasAreaB.ViewModel.EnablePrintPreview == true)
                {
                    // 総用紙サイズ算出（余白含む）
                    System.Windows.Rect oRect2 = new System.Windows.Rect(CanvasAreaB.ViewModel.Sheet.SheetSize);
                    nSizeW2 = oRect2.Width;
                    nSizeH2 = oRect2.Height;
                }
            }

            // Viewの横ズーム比を求める
            double nRatioW = 0;
            double nRatioH = 0;
            switch (CanvasAreaF.ViewModel.Settings.FrontDisplaySettings.SheetRotation)
            {
                case EnumRotation.Rotation0:
                case EnumRotation.Rotation180:
                    // At rotation 0 or 180, the view width must hold both sheets side by side,
                    // while the height only has to hold the front sheet. Example: view 1000x600,
                    // front and back 400x300 with margins of 10, giving 420x320 each. The width
                    // ratio is 1000/840 = 1.19 and the height ratio is 600/320 = 1.875.
                    nRatioW = ((PreviewView)m_oPreviewView).ActualWidth / (nSizeW1 + nSizeW2);
                    nRatioH = ((PreviewView)m_oPreviewView).ActualHeight / (nSizeH1);
                    break;
                case EnumRotation.Rotation90:
                case EnumRotation.Rotation270:
                    // At rotation 90 or 270, the view height is compared with the front width, and
                    // the view width with the summed heights.
                    nRatioW = ((PreviewView)m_oPreviewView).ActualHeight / (nSizeW1);
                    nRatioH = ((PreviewView)m_oPreviewView).ActualWidth / (nSizeH1 + nSizeH2);
                    break;
            }

            // The smaller ratio is returned as a percentage with one decimal; the example above
            // gives 119.0. Any rotation outside the four cases leaves both ratios at 0, so the
            // result is 0.
            return System.Math.Round(System.Math.Min(nRatioW, nRatioH) * 100, 1);
        }

        /// <summary>
        /// 回転方向が変更されたら、プレビュー画面のデータを入れ替える
        /// </summary>
        internal void UpdateRotate()
        {
            // Without settings, nothing is changed.
            if (CanvasAreaF.ViewModel.Settings != null)
            {
                var nPrintDirection = MyData.Rotate;
                if (IsLayoutRotation == true)
                {
                    nPrintDirection = LayoutRotation;
                }

                // Degrees map to the enum crosswise: 90 sets Rotation270 and 270 sets Rotation90,
                // while 0 and 180 map directly. Any other value leaves the rotation unchanged, and
                // each case assigns only when the value differs.
                switch (nPrintDirection)
                {
                    //0度回転
                    case 0:
                        if (CanvasAreaF.ViewModel.Settings.FrontDisplaySettings.SheetRotation != EnumRotation.Rotation0)
                        {
                            CanvasAreaF.ViewModel.Settings.FrontDisplaySettings.SheetRotation = EnumRotation.Rotation0;
                        }
                        break;
                    //270度回転
                    case 90:
                        if (CanvasAreaF.ViewModel.Settings.FrontDisplaySettings.SheetRotation != EnumRotation.Rotation270)
                        {
                            CanvasAreaF.ViewModel.Settings.FrontDisplaySettings.SheetRotation = EnumRotation.Rotation270;
                        }
                        break;
                    //180度回転
                    case 180:
                        if (CanvasAreaF.ViewModel.Settings.FrontDisplaySettings.SheetRotation != EnumRotation.Rotation180)
                        {
                            CanvasAreaF.ViewModel.Settings.FrontDisplaySettings.SheetRotation = EnumRotation.Rotation180;
                        }
                        break;
                    //90度回転
                    case 270:
                        if (CanvasAreaF.ViewModel.Settings.FrontDisplaySettings.SheetRotation != EnumRotation.Rotation90)
                        {
                            CanvasAreaF.ViewModel.Settings.FrontDisplaySettings.SheetRotation = EnumRotation.Rotation90;
                        }
                        break;
                }
            }
        }

    }
}
