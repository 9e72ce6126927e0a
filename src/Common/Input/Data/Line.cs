/*
 * Holds a straight line for the ruled-line view: start and end points, arrow types, color,
 * thickness and line type. Setting any endpoint recomputes the bounding box (X, Y, Width, Height)
 * through DoResize before the endpoint's own notification is raised. The box and the derived
 * values are marked XmlIgnore, so only the endpoints are persisted, and the box is rebuilt when
 * the endpoints are set again. Offsets relative to the box (BaseX1 to BaseY2) give the endpoint
 * positions inside it, and the two angles are derived from those offsets. The rotated-top and
 * rotated-left setters move both endpoints together.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 線クラスです。罫線Viewにデータバインドします。
    /// </summary>
    [Serializable]
    public class Line : InputObject
    {
        private EnumLineType m_LineType; // 罫線描画タイプ

        /// <summary>
        /// New lines are one unit thick.
        /// </summary>
        private int m_StrokeThickness = 1; 

        private int m_nStartPointY; // 開始座標Y

        private int m_nStartPointX; // 開始座標X

        private int m_nEndPointY; // 終了座標Y

        private int m_nEndPointX; // 終了座標X

        private EnumStartPointType m_eStartPointType; // 開始矢印タイプ

        private EnumEndPointType m_eEndPointType; // 終点矢印タイプ

        /// <summary>
        /// These back the bounding-box overrides and are written by DoResize.
        /// </summary>
        private int m_nX;
        private int m_nY;
        private int m_nWidth;
        private int m_nHeight;

        /// <summary>
        /// The color is stored as an MLColor, starts as black and is converted to a media Color on
        /// each read of LineColor.
        /// </summary>
        private MLColor m_oLineColorSerialize = new MLColor(System.Windows.Media.Colors.Black); // 線色


        /// <summary>
        /// initialize a new instance of Line
        /// </summary>
        public Line()
            : base()
        {
            // Marks this instance as a line in the inherited object-type field.
            this.m_eInputObjectType = InputSetting.EnumInputObjectType.Line;
        }

        /// <summary>
        /// 図形枠タイプ(罫線種類)
        /// </summary>
        public EnumLineType LineType
        {
            get { return m_LineType; }
            set
            {
                if (value == m_LineType) return;
                m_LineType = value;
                NotifyPropertyChanged("LineType");
            }
        }

        /// <summary>
        /// 線色
        /// </summary>
        [XmlIgnore]
        public System.Windows.Media.Color LineColor
        {
            get { return m_oLineColorSerialize.GetColor(); }
            set
            {
                // The new color is compared with the converted stored color, and on a change a new
                // MLColor replaces the stored one instead of altering it.
                System.Windows.Media.Color oColor = m_oLineColorSerialize.GetColor();
                if (value == oColor) return;
                m_oLineColorSerialize = new MLColor(value);
                NotifyPropertyChanged("LineColor");
            }
        }



        /// <summary>
        /// 線の幅
        /// </summary>
        public int StrokeThickness
        {
            get { return m_StrokeThickness; }
            set
            {
                if (value == m_StrokeThickness) return;
                m_StrokeThickness = value;
                NotifyPropertyChanged("StrokeThickness");
            }
        }

        /// <summary>
        /// 始点のY座標
        /// </summary>
        public int StartPointY
        {
            get { return m_nStartPointY; }
            set
            {
                if (value == m_nStartPointY) return;
                m_nStartPointY = value;
                // The box is recomputed before this notification, so X, Y, Width and Height are
                // already current, and notified, when StartPointY is reported. For example, a
                // start of (10,40) and an end of (30,20) give X=10, Y=20, Width=20, Height=20.
                this.DoResize();
                NotifyPropertyChanged("StartPointY");
            }
        }

        /// <summary>
        /// 始点のX座標
        /// </summary>
        public int StartPointX
        {
            get { return m_nStartPointX; }
            set
            {
                if (value == m_nStartPointX) return;
                m_nStartPointX = value;
                this.DoResize();
                NotifyPropertyChanged("StartPointX");
            }
        }

        /// <summary>
        /// 終点のY座標
        /// </summary>
        public int EndPointY
        {
            get { return m_nEndPointY; }
            set
            {
                if (value == m_nEndPointY) return;
                m_nEndPointY = value;
                this.DoResize();
                NotifyPropertyChanged("EndPointY");
            }
        }

        /// <summary>
        /// 終点のX座標
        /// </summary>
        public int EndPointX
        {
            get { return m_nEndPointX; }
            set
            {
                if (value == m_nEndPointX) return;
                m_nEndPointX = value;
                this.DoResize();
                NotifyPropertyChanged("EndPointX");
            }
        }

        /// <summary>
        /// 開始矢印タイプ
        /// </summary>
        public EnumStartPointType StartPointType
        {
            get { return m_eStartPointType; }
            set
            {
                if (value == m_eStartPointType) return;
                m_eStartPointType = value;
                NotifyPropertyChanged("StartPointType");
            }
        }

        /// <summary>
        /// 終点矢印タイプ
        /// </summary>
        public EnumEndPointType EndPointType
        {
            get { return m_eEndPointType; }
            set
            {
                if (value == m_eEndPointType) return;
                m_eEndPointType = value;
                NotifyPropertyChanged("EndPointType");
            }
        }


        /// <summary>
        ///  X座標
        /// </summary>
        [XmlIgnore]
        public override int X
        {
            get
            {
                return m_nX;
            }
            // Setting X directly moves neither endpoint, and the next endpoint change overwrites
            // it through DoResize.
            set
            {
                if (value == m_nX) return;
                m_nX = value;
                NotifyPropertyChanged("X");
            }
        }

        /// <summary>
        ///  Y座標
        /// </summary>
        [XmlIgnore]
        public override int Y
        {
            get
            {
                return m_nY;
            }
            set
            {
                if (value == m_nY) return;
                m_nY = value;
                NotifyPropertyChanged("Y");
            }
        }

        /// <summary>
        /// 図形枠の幅
        /// </summary>
        [XmlIgnore]
        public override int Width
        {
            get
            {
                return m_nWidth;
            }
            set
            {
                if (value == m_nWidth) return;
                m_nWidth = value;

                NotifyPropertyChanged("Width");
            }
        }

        /// <summary>
        /// 図形枠の高さ
        /// </summary>
        [XmlIgnore]
        public override int Height
        {
            get
            {
                return m_nHeight;
            }
            set
            {
                if (value == m_nHeight) return;
                m_nHeight = value;
                NotifyPropertyChanged("Height");
            }
        }

        
        /// <summary>
        /// Y方向
        /// </summary>
        [XmlIgnore]
        public EnumLineVerticalDirection LineVerticalDirection
        {
            get
            {
                // Equal start and end Y give None, which the Base properties treat the same as
                // TopToBottom or BottomToTop as needed.
                if (m_nStartPointY < m_nEndPointY)
                    return EnumLineVerticalDirection.TopToBottom;
                else if (m_nStartPointY > m_nEndPointY)
                    return EnumLineVerticalDirection.BottomToTop;
                else
                    return EnumLineVerticalDirection.None;
            }
        }

        /// <summary>
        /// X方向
        /// </summary>
        [XmlIgnore]
        public EnumLineHorizontalDirection LineHorizontalDirection
        {
            get
            {
                if (m_nStartPointX < m_nEndPointX)
                    return EnumLineHorizontalDirection.LeftToRight;
                else if (m_nStartPointX > m_nEndPointX)
                    return EnumLineHorizontalDirection.RightToLeft;
                else
                    return EnumLineHorizontalDirection.None;
            }
        }

        /// <summary>
        /// 起点のY座標
        /// </summary>
        [XmlIgnore]
        public int BaseY1
        {
            get
            {
                // BaseY1 is the start point's Y offset from the top of the box. It is 0 when the
                // start is at the top or the line is horizontal; otherwise it is start minus end.
                // For example, a start Y of 50 and an end Y of 20 give BaseY1 30 and BaseY2 0.
                if (this.LineVerticalDirection == EnumLineVerticalDirection.None
                    || this.LineVerticalDirection == EnumLineVerticalDirection.TopToBottom)
                    return 0;
                else
                    return m_nStartPointY - m_nEndPointY;
            }
        }

        /// <summary>
        /// 起点のX座標
        /// </summary>
        [XmlIgnore]
        public int BaseX1
        {
            get
            {
                // Likewise, BaseX1 is 0 unless the line runs right to left; then the start lies
                // StartX minus EndX from the left edge.
                if (this.LineHorizontalDirection == EnumLineHorizontalDirection.None
                    || this.LineHorizontalDirection == EnumLineHorizontalDirection.LeftToRight)
                    return 0;
                else
                    return m_nStartPointX - m_nEndPointX;
            }
        }

        /// <summary>
        /// 終点のY座標
        /// </summary>
        [XmlIgnore]
        public int BaseY2
        {
            get
            {
                if (this.LineVerticalDirection == EnumLineVerticalDirection.None
                    || this.LineVerticalDirection == EnumLineVerticalDirection.BottomToTop)
                    return 0;
                else
                    return m_nEndPointY - m_nStartPointY;
            }
        }

        /// <summary>
        /// 終点のX座標
        /// </summary>
        [XmlIgnore]
        public int BaseX2
        {
            get
            {
                if (this.LineHorizontalDirection == EnumLineHorizontalDirection.None
                    || this.LineHorizontalDirection == EnumLineHorizontalDirection.RightToLeft)
                    return 0;
                else
                    return m_nEndPointX - m_nStartPointX;
            }
        }

        /// <summary>
        /// 開始アンカーが外側に向けている角度
        /// </summary>
        [XmlIgnore]
        public double StartPointAngle
        {
            get
            {
                // Atan2 of the offset from the start point to the end point is converted to
                // degrees, and negative results are shifted into 0 to 360. For example, start
                // (0,0) and end (10,10) give 45. A right-to-left horizontal line gives 180, and a
                // zero-length line gives 0.
                double ret = Math.Atan2(this.BaseY2 - this.BaseY1, this.BaseX2 - this.BaseX1) * 180.0 / Math.PI % 360;
                if (ret < 0)
                    ret = 360.0 + ret;
                return ret;
            }
        }

        /// <summary>
        /// 終点アンカーが外側に向けている角度
        /// </summary>
        [XmlIgnore]
        public double EndPointAngle
        {
            get
            {
                // The end anchor points the opposite way; for example, 45 gives 225.
                return (this.StartPointAngle + 180.0) % 360.0;
            }
        }

        #region IRotation
        /// <summary>
        /// 回転後の図形枠の上
        /// </summary>
        [XmlIgnore]
        public override int RotatedTop
        {
            get
            {
                // The rotated top is simply the top of the box.
                return this.Y;
            }
            set
            {   // 回転しつつ始点Yを設定する
                // The endpoint with the smaller Y is moved to the new top, and the other is moved
                // by the same amount, so the height is kept. For example, with start 40, end 20
                // and a new top of 100: n = 20-100 = -80, end becomes 100 and start becomes 120.
                // When the two Y values are equal, the else branch runs. Each endpoint assignment
                // runs DoResize, so the box is briefly inconsistent between the two assignments.
                int n;
                if (this.StartPointY < this.EndPointY)
                {
                    n = this.StartPointY - value;
                    this.StartPointY = value;
                    this.EndPointY -= n;
                }
                else
                {
                    n = this.EndPointY - value;
                    this.EndPointY = value;
                    this.StartPointY -= n;
                }
            }
        }

        /// <summary>
        /// 回転後の図形枠の左
        /// </summary>
        [XmlIgnore]
        public override int RotatedLeft
        {
            get
            {
                return this.X;
            }
            set
            {   // 回転しつつ始点Xを設定する
                // This mirrors RotatedTop on the X axis; the endpoint with the smaller X becomes
                // the new left edge.
                int n;
                if (this.StartPointX < this.EndPointX)
                {
                    n = this.StartPointX - value;
                    this.StartPointX = value;
                    this.EndPointX -= n;
                }
                else
                {
                    n = this.EndPointX - value;
                    this.EndPointX = value;
                    this.StartPointX -= n;
                }
            }
        }

        /// <summary>
        /// 回転後の図形枠の幅
        /// </summary>
        [XmlIgnore]
        public override int RotatedWidth
        {
            get
            {
                return this.Width;
            }
            // The value is ignored; the width changes only by moving the endpoints.
            set
            { }
        }

        /// <summary>
        /// 回転後の図形枠の高さ
        /// </summary>
        [XmlIgnore]
        public override int RotatedHeight
        {
            get
            {
                return this.Height;
            }
            // The value is ignored; the height changes only by moving the endpoints.
            set
            { }
        }
        #endregion


        #region serialize

        /// <summary>
        /// 線色
        /// </summary>
        [XmlElement(ElementName = "LineColor")]
        public MLColor LineColorSerialize
        {
            // XmlSerializer reads and writes the color through this property under the element
            // name LineColor. Its setter raises no notification, so LineColor bindings are not
            // told about a change made here.
            get { return m_oLineColorSerialize; }
            set
            {
                if (value == m_oLineColorSerialize) return;

                m_oLineColorSerialize = value;
            }
        }

        #endregion
        /// <summary>
        /// X、Y、Width、Heightの属性を再計算する
        /// </summary>
        private void DoResize()
        {
            // The smaller coordinate becomes the box's left or top. On a tie, the end point's
            // value is used, which is the same number.
            if (m_nStartPointX < m_nEndPointX)
            {
                this.X = m_nStartPointX;
            }
            else
            {
                this.X = m_nEndPointX;
            }
            if (m_nStartPointY < m_nEndPointY)
            {
                this.Y = m_nStartPointY;
            }
            else
            {
                this.Y = m_nEndPointY;
            }

            // Width and height are absolute differences, so a vertical line has Width 0 and a
            // horizontal one has Height 0.
            this.Width = Math.Abs(m_nStartPointX - m_nEndPointX);
            this.Height = Math.Abs(m_nStartPointY - m_nEndPointY);
        }


        #region Clone
        /// <summary>
        /// クローン
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The cast requires base.Clone to return a Line; otherwise it throws
            // InvalidCastException.
            Line oObj  = (Line)base.Clone();
            oObj.LineType = this.LineType;
            oObj.StrokeThickness = this.StrokeThickness;
            // Each endpoint is assigned through its setter, which runs DoResize on the clone after
            // every step.
            oObj.StartPointX = this.StartPointX;
            oObj.EndPointX = this.EndPointX;
            oObj.StartPointY = this.StartPointY;
            oObj.EndPointY = this.EndPointY;
            oObj.StartPointType = this.StartPointType;
            oObj.EndPointType = this.EndPointType;
            // Copying the box after the endpoints gives the clone the source's box values, even
            // where those were set directly rather than derived.
            oObj.X = this.X;
            oObj.Y = this.Y;
            oObj.Width = this.Width;
            oObj.Height = this.Height;

            if (this.LineColorSerialize != null)
            {
                // The color gets its own MLColor instance, so the clone does not share it with the
                // source.
                oObj.LineColorSerialize = this.LineColorSerialize.Clone() as MLColor;
            }
            else
            {
                oObj.LineColorSerialize = null;
            }

            return oObj;
        }
        #endregion
    }
}
