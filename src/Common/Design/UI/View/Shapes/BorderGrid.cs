/*
 * A Grid that strokes a rounded outline inside its own arranged area after the normal Grid
 * rendering. The four properties only store values in plain fields and do not call
 * InvalidateVisual, so a new value shows on the next render pass. The pen width, inset, size and
 * corner radii are all taken from these fields.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
    public class BorderGrid : Grid
    {
        /// <summary>
        /// Defaults give a solid black outline one unit wide with a corner radius of one.
        /// </summary>
        Brush m_oBorderBrush = Brushes.Black;
        Thickness m_oThickness = new Thickness(1);
        DashStyle m_oDashStyle = DashStyles.Solid;
        CornerRadius m_oCornerRadius = new CornerRadius(1);

        /// <summary>
        /// 枠線の背景色
        /// </summary>
        public Brush BorderBrush
        {
            get
            {
                return this.m_oBorderBrush;
            }
            set
            {
                this.m_oBorderBrush = value;
            }
        }

        /// <summary>
        /// 枠線の太さ
        /// </summary>
        public Thickness Thickness
        {
            get
            {
                return this.m_oThickness;
            }
            set
            {
                this.m_oThickness = value;
            }
        }

        /// <summary>
        /// 点線スタイル
        /// </summary>
        public DashStyle DashStyle
        {
            get
            {
                return this.m_oDashStyle;
            }
            set
            {
                this.m_oDashStyle = value;
            }
        }

        /// <summary>
        /// 角丸
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return this.m_oCornerRadius;
            }
            set
            {
                this.m_oCornerRadius = value;
            }
        }

        /// <summary>
        /// 描画関数
        /// </summary>
        /// <param name="oDrawingContext"></param>
        protected override void OnRender(DrawingContext oDrawingContext)
        {
            base.OnRender(oDrawingContext);

            // RenderSize is the arranged size, so the outline follows the rendered panel.
            Size oSize = this.RenderSize;

            // Only Thickness.Top sets the pen width; the other sides only change the inset and
            // size below.
            Pen oPen = new Pen(this.m_oBorderBrush, this.m_oThickness.Top);

            oPen.DashStyle = this.m_oDashStyle;

            // Width shrinks by half the sum of Top and Bottom, and height by half the sum of Left
            // and Right, clamped at zero. For example, a RenderSize of 100x50 with Thickness 2 on
            // all sides gives a 98x48 rectangle placed at (1,1).
            double nWidth = Math.Max(oSize.Width - (this.m_oThickness.Top + this.m_oThickness.Bottom) / 2, 0);
            double nHeight = Math.Max(oSize.Height - (this.m_oThickness.Left + this.m_oThickness.Right) / 2, 0);

            // No fill brush is passed. CornerRadius.TopLeft is the X radius and TopRight the Y
            // radius; the other two corners are not read.
            oDrawingContext.DrawRoundedRectangle(
                null,
                oPen,
                new Rect(this.m_oThickness.Top / 2, this.m_oThickness.Left / 2, nWidth, nHeight),
                this.m_oCornerRadius.TopLeft,
                this.m_oCornerRadius.TopRight);
        }

    }
}
