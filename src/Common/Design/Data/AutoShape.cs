/*
 * Auto-shape design object whose own Width and Height are kept equal to the base class's
 * area-shape size in both directions. Setting Width or Height writes both values to the base area
 * through UpdateAreaShapeRect. Setting any AreaShape* override routes through FitToAreaShapeSize
 * into Width and Height, which then write back to the base. Clone and ExchangeDpm also go through
 * these setters, so the base area follows them. Arrow and MaxCount shapes refuse compact setting,
 * and form overlay is allowed only in print mode.
 */
using System;
using System.Linq;
using TELRIVIA.MLV5.Common.Variable.Data;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    [Serializable]
    public class AutoShape : DesignObject
    {
        /// <summary>
        /// Shape type plus the size fields that are mirrored into the base area shape by the Height
        /// and Width setters.
        /// </summary>
        EnumAutoShapeType m_eAutoShapeType;
        int m_nHeight;
        int m_nWidth;

        public AutoShape() : base(EnumObjectType.AutoShape)
        {
        }
        
        /// <summary>
        /// 図形種別取得/設定
        /// </summary>
        public EnumAutoShapeType AutoShapeType
        {
            get { return m_eAutoShapeType; }
            set 
            {
                if (value != m_eAutoShapeType)
                {
                    m_eAutoShapeType = value;
                    NotifyPropertyChanged("AutoShapeType");
                }
            }
        }

        /// <summary>
        /// 高さ取得/設定
        /// </summary>
        public int Height
        {
            get { return m_nHeight; }
            set 
            {
                // As in Triangle, the setter writes back to the base area shape
                // through UpdateAreaShapeRect.
                if (value != m_nHeight)
                {
                    m_nHeight = value;
                    // The base area is updated before "Height" is raised, so listeners already see
                    // the new base size. Triangle uses the opposite order.
                    UpdateAreaShapeRect();
                    NotifyPropertyChanged("Height");
                }
            }
        }

        /// <summary>
        /// 幅取得/設定
        /// </summary>
        public int Width
        {
            get { return m_nWidth; }
            set 
            {
                if (value != m_nWidth)
                {
                    m_nWidth = value;
                    UpdateAreaShapeRect();
                    NotifyPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// シンプルモードを使用できるか
        /// </summary>
        [XmlIgnore]
        public override bool CanCompactSetting
        {
            get 
            {
                // Only Arrow and MaxCount are excluded; every other shape type allows the compact
                // setting.
                if (AutoShapeType == EnumAutoShapeType.Arrow || AutoShapeType == EnumAutoShapeType.MaxCount)
                    return false;

                return true;
            }
        }

        [XmlIgnore]
        public override bool CanBasicSetting
        {
            get { return true; }
        }
        /// <summary>
        /// base.AreaShapeSize,AreaShapeRectプロパティのラッパー
        /// </summary>
        [XmlIgnore]
        public override int AreaShapeWidth
        {
            get { return base.AreaShapeWidth; }
            set
            {
                //親の値を編集した場合、 サイズをそれに合わせる
                FitToAreaShapeSize(value, AreaShapeHeight);
            }
        }
        [XmlIgnore]
        public override int AreaShapeHeight
        {
            get { return base.AreaShapeHeight; }
            set
            {
                //親の値を編集した場合、 サイズをそれに合わせる
                FitToAreaShapeSize(AreaShapeWidth, value);
            }
        }
        [XmlIgnore]
        public override IntSize AreaShapeSize
        {
            get { return base.AreaShapeSize; }
            set
            {
                //親の値を編集した場合、 サイズをそれに合わせる
                FitToAreaShapeSize(value.Width, value.Height);
            }
        }
        [XmlIgnore]
        public override IntRect AreaShapeRect
        {
            get { return base.AreaShapeRect; }
            set
            {
                // Location is taken from the rectangle first; its size is then applied through
                // Width and Height, which keeps the two sizes consistent.
                this.Location = value.Location;
                //親の値を編集した場合、 サイズをそれに合わせる
                FitToAreaShapeSize(value.Width, value.Height);
            }
        }

        [XmlIgnore]
        public override bool CanFormOverLay
        {
            get
            {
                // Overlay is reported as possible only when PrintMode is Print.
                if (PrintMode != EnumPrintMode.Print)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// オブジェクトを複写する
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The type and size are copied through their setters. Each setter updates the clone's
            // base area only when the value differs from what the clone already holds.
            var otherComponent = (AutoShape)base.Clone();
            otherComponent.AutoShapeType = this.AutoShapeType;
            otherComponent.Height = this.Height;
            otherComponent.Width = this.Width;
            return otherComponent;
        }

        /// <summary>
        /// DPM違いによる部品情報の更新
        /// </summary>
        /// <param name="nOldDpm">変更前のDPM</param>
        /// <param name="nNewDpm">変更後のDPM</param>
        /// <param name="oNewPrinterInfo">変更後のプリンター情報</param>
        /// <param name="oDeviceType">プリンタ</param>
        public override void ExchangeDpm(double nOldDpm, double nNewDpm, TELRIVIA.MLV5.Common.Printer.PrinterInfo oNewPrinterInfo, EnumDeviceType oDeviceType)
        {
            base.ExchangeDpm(nOldDpm, nNewDpm, oNewPrinterInfo, oDeviceType);
            // Height and Width are rescaled after the base call, and each setter writes the result
            // to the base area. Unlike Triangle, no clamping is applied here.
            this.Height = Library.ExchangeDpm(this.Height, nOldDpm, nNewDpm);
            this.Width = Library.ExchangeDpm(this.Width, nOldDpm, nNewDpm);
        }

        /// <summary>
        /// The setters are called explicitly on base. This keeps the overrides in this class, which
        /// route back into Width and Height, from being entered again.
        /// </summary>
        private void UpdateAreaShapeRect()
        {
            //自分の値を変えた場合、親の値も変更する処理
            base.AreaShapeWidth = Width;
            base.AreaShapeHeight = Height;
        }

        /// <summary>
        /// Width is set first. Its setter writes the old Height to the base height until the Height
        /// line below runs. The equality guards in the setters stop any repeat cycle.
        /// </summary>
        private void FitToAreaShapeSize(int nNewWidth, int nNewHeight)
        {
            //親の値を変えたので、サイズを親に合わせる処理
            this.Width = nNewWidth;
            this.Height = nNewHeight;
        }
    }
}
