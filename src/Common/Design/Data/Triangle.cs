/*
 * Triangle design object with a line type, border thickness, background flag, size, and two
 * ObjectColorSettings for the line and background colours. As in AutoShape, Width and Height are
 * mirrored both ways with the base area-shape size. Changes to the line type, thickness,
 * background flag or size also raise PrintingMode, because GetPrintingMode chooses printer-command
 * or graphic output from those values and the printer's triangle limits. ExchangeDpm rescales the
 * sizes and clamps them to ranges that depend on the device. The variable import, export and
 * listing methods extend the base versions to cover variables referenced by the two colour
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRIVIA.MLV5.Common.Variable.Data;
using System.Windows.Media;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Design.UI.View.Shapes;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    [Serializable]
    public class Triangle : DesignObject
    {
        EnumLineType m_eLineType;
        int m_nBorderThickness;
        bool m_bIsBackground;
        int m_nHeight;
        int m_nWidth;
        /// <summary>
        /// Either colour setting may be null. Clone and all the variable-related methods here check
        /// for null before using them.
        /// </summary>
        ObjectColorSettings m_oLineColor;
        ObjectColorSettings m_oBackGroundColor;

        public Triangle() : base(EnumObjectType.Triangle)
        {
        }

        [XmlIgnore]
        public override bool CanEditPos
        {
            // Position editing is always allowed, and DataString is always empty.
            get { return true; }
        }

        [XmlIgnore]
        public override string DataString
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// 線種別設定取得/設定
        /// </summary>
        public EnumLineType LineType
        {
            get { return m_eLineType; }
            set
            {
                if (value != m_eLineType)
                {
                    m_eLineType = value;
                    NotifyPropertyChanged("LineType");
                    // Line type affects GetPrintingMode, so PrintingMode is raised together with
                    // it.
                    NotifyPropertyChanged("PrintingMode");
                }
            }
        }

        /// <summary>
        /// 線幅サイズ(3角形の枠線部分の幅)取得/設定
        /// </summary>
        public int BorderThickness
        {
            get { return m_nBorderThickness; }
            set
            {
                if (value != m_nBorderThickness)
                {
                    m_nBorderThickness = value;
                    NotifyPropertyChanged("BorderThickness");
                    // Thickness is one of the values passed to the printer's triangle limits, so
                    // PrintingMode is raised too.
                    NotifyPropertyChanged("PrintingMode");
                }
            }
        }

        /// <summary>
        /// 背景指定(透明か)状態取得/設定
        /// </summary>
        public bool IsBackground
        {
            get { return m_bIsBackground; }
            set
            {
                if (value != m_bIsBackground)
                {
                    m_bIsBackground = value;
                    NotifyPropertyChanged("IsBackground");
                    // A triangle with a background is always printed as graphic, so PrintingMode
                    // is raised too.
                    NotifyPropertyChanged("PrintingMode");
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
                if (value != m_nHeight)
                {
                    m_nHeight = value;
                    NotifyPropertyChanged("Height");
                    NotifyPropertyChanged("PrintingMode");
                    // Here the notifications fire before the base area is updated. Listeners of
                    // "Height" therefore still see the old base height, which is the opposite
                    // order from AutoShape.
                    UpdateAreaShapeRect();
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
                    NotifyPropertyChanged("Width");
                    NotifyPropertyChanged("PrintingMode");
                    UpdateAreaShapeRect();
                }
            }
        }

        /// <summary>
        /// 線色取得/設定
        /// </summary>
        public ObjectColorSettings LineColor
        {
            get { return m_oLineColor; }
            set
            {
                if (value != m_oLineColor)
                {
                    m_oLineColor = value;
                    // Only the reference is compared. Changing the contents of the same
                    // ObjectColorSettings instance raises nothing here.
                    NotifyPropertyChanged("LineColor");
                }
            }
        }

        /// <summary>
        /// 背景色取得/設定
        /// </summary>
        public ObjectColorSettings BackGroundColor
        {
            get { return m_oBackGroundColor; }
            set
            {
                if (value != m_oBackGroundColor)
                {
                    m_oBackGroundColor = value;
                    NotifyPropertyChanged("BackGroundColor");
                }
            }
        }

        /// <summary>
        /// シンプルモードを使用できるか
        /// </summary>
        [XmlIgnore]
        public override bool CanCompactSetting
        {
            // Compact and basic settings are always available for a triangle.
            get { return true; }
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
                // Location is applied first, then the size through Width and Height.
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
                // Overlay is reported as possible only in Print mode.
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
            // Scalar values are copied through setters, which also update the clone's base area
            // whenever a value differs. The colour settings are cloned straight into the fields,
            // so no LineColor or BackGroundColor notification fires.
            var otherComponent = (Triangle)base.Clone();
            otherComponent.LineType = this.LineType;
            otherComponent.BorderThickness = this.BorderThickness;
            otherComponent.IsBackground = this.IsBackground;
            otherComponent.Height = this.Height;
            otherComponent.Width = this.Width;
            if (this.LineColor != null)
            {
                otherComponent.m_oLineColor = this.LineColor.Clone() as ObjectColorSettings;
            }
            else
            {
                otherComponent.m_oLineColor = null;
            }
            if (this.BackGroundColor != null)
            {
                otherComponent.m_oBackGroundColor = this.BackGroundColor.Clone() as ObjectColorSettings;
            }
            else
            {
                otherComponent.m_oBackGroundColor = null;
            }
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
            // Each value is first rescaled from the old DPM to the new one and then clamped. For a
            // TelriviaPrinter, thickness is clamped to 1..99. For other devices, it is clamped
            // from 1 up to Library.MmToDot(new DPM, 100).
            this.BorderThickness = Library.ExchangeDpm(this.BorderThickness, nOldDpm, nNewDpm);
            if (oDeviceType == EnumDeviceType.TelriviaPrinter)
            {
                this.BorderThickness = Library.RoundRange(this.BorderThickness, Const.BorderThickness.Min, Const.BorderThickness.Max);
            }
            else
            {
                var nMaxValue = Library.MmToDot(nNewDpm, Const.BorderThickness.MmMax);
                this.BorderThickness = Library.RoundRange(this.BorderThickness, Const.BorderThickness.Min, nMaxValue);
            }
            this.Height = Library.ExchangeDpm(this.Height, nOldDpm, nNewDpm);
            if (oDeviceType == EnumDeviceType.TelriviaPrinter)
            {
                // For a TelriviaPrinter, height is limited to 8 up to the new printer's printable
                // area height. Other devices use 8 up to MmToDot(new DPM, 1456).
                this.Height = Library.RoundRange(this.Height, Const.Height.Min, oNewPrinterInfo.Area.Height);
            }
            else
            {
                var nMaxValue = Library.MmToDot(nNewDpm, Const.Height.Max);
                this.Height = Library.RoundRange(this.Height, Const.Height.Min, nMaxValue);
            }

            this.Width = Library.ExchangeDpm(this.Width, nOldDpm, nNewDpm);
            if (oDeviceType == EnumDeviceType.TelriviaPrinter)
            {
                // Width is capped at the printable area width of the new printer.
                this.Width = Library.RoundRange(this.Width, Const.Width.Min, oNewPrinterInfo.Area.Width);
            }
            else
            {
                // For devices other than TelriviaPrinter, width uses the same limits as height:
                // minimum 8, maximum MmToDot(new DPM, 1456).
                var nMaxValue = Library.MmToDot(nNewDpm, Const.Width.Max);
                this.Width = Library.RoundRange(this.Width, Const.Width.Min, nMaxValue);
            }
        }

        /// <summary>
        /// プリンターによるオブジェクトの表現可否を取得する
        /// </summary>
        /// <param name="oPrinterInfo">プリンター情報</param>
        /// <returns></returns>
        public override EnumPrintingMode GetPrintingMode(TELRIVIA.MLV5.Common.Printer.PrinterInfo oPrinterInfo)
        {
            // Command output is chosen only for a solid line with no background, and only when the
            // printer's triangle command accepts the height, width and thickness, passed in that
            // order. Any other case falls back to graphic rendering.
            if (m_eLineType == EnumLineType.Solid && m_bIsBackground == false && oPrinterInfo.TriangleCommand.InBounds(m_nHeight, m_nWidth, m_nBorderThickness))
            {
                return EnumPrintingMode.Command;
            }
            else
            {
                return EnumPrintingMode.Graphic;
            }
        }

        /// <summary>
        /// オンカラーのビットマップデータを取得する
        /// </summary>
        /// <param name="bDebugSaveFile">閲覧用画像を保存するかどうか</param>
        /// <param name="nPixelWidth">横ピクセル数</param>
        /// <param name="nPixelHeight">縦ピクセル数</param>
        /// <returns>ビットマップデータ</returns>
        public override byte[] GetGraphicData(bool bDebugSaveFile, out int nPixelWidth, out int nPixelHeight)
        {
            var oOnColor = GetOnColor();
            // The off colour is opaque white.
            var oOffColor = Color.FromArgb(255, 255, 255, 255);
            // Identity conversion, so dot sizes go to the brush unscaled.
            Func<int, double> ConvertFunc = (int nDot) =>
            {
                return nDot;
            };
            Geometry oObjectGemotry;
            // The brush is always built for TelriviaPrinter, whatever the current device. The
            // geometry out value is not used afterwards.
            var oBrush = TriangleShapeContent.GetBrush(
                this, new System.Windows.Size(m_nWidth, m_nHeight), oOnColor, oOffColor, false, ConvertFunc, true, out oObjectGemotry, EnumDeviceType.TelriviaPrinter, null);
            // The brush is rasterised at Width by Height using halftone conversion.
            return CreateGraphicDataCore(oBrush, EnumConvertMethod.HalfTone, bDebugSaveFile, m_nWidth, m_nHeight, out nPixelWidth, out nPixelHeight);
        }

        /// <summary>
        /// 三角形の斜辺の長さを取得
        /// プリンタへの出力のみに利用
        /// </summary>
        /// <returns>斜辺の長さ</returns>
        public int GetSideLength()
        {
            //斜辺の長さを算出
            double dTemp = Math.Sqrt(Math.Pow(Height, 2) + Math.Pow(Width / 2, 2));
            // Width / 2 is integer division, so an odd width loses its half. Example: Height 30
            // and Width 40 or 41 both give half-width 20, then sqrt(900 + 400) = 36.06, which
            // floors to 36.
            return (int)(Math.Floor(dTemp));
        }

        /// <summary>
        /// Command出力時の座標を返す
        /// </summary>
        public IntPoint GetCommandLocate()
        {
            //Command出力時の座標を返す
            if (Rotation == EnumRotation.Rotation90)
            {
                return new IntPoint(X, Y - (Height / 2));
            }
            else if (Rotation == EnumRotation.Rotation180)
            {
                return new IntPoint(X - (Width / 2), Y);
            }
            else if (Rotation == EnumRotation.Rotation270)
            {
                return new IntPoint(X, Y + (Height / 2));
            }
            else
            {
                return new IntPoint(X + (Width / 2), Y);
            }
        }

        /// <summary>
        /// グローバル変数の設定を行う。
        /// </summary>
        /// <param name="oGlobalVariableNumber">グローバル変数の基づくローカル変数番号</param>
        /// <param name="oLocalVariableNumber">グローバル変数と変換するローカル変数番号</param>
        public override void ImportVariable(VariableNumber oGlobalVariableNumber, VariableNumber oLocalVariableNumber)
        {
            // After the base import, each colour that is a Variable with a Global reference whose
            // number equals the given global number is switched to Local. It receives a clone of
            // the local number, so it does not share the caller's object.
            base.ImportVariable(oGlobalVariableNumber, oLocalVariableNumber);
            // 線の色の色変数の設定を行う
            if (m_oLineColor != null)
            {
                if (m_oLineColor.DataType == EnumDataType.Variable &&
                    m_oLineColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global &&
                    m_oLineColor.VariableNumber != null && m_oLineColor.VariableNumber.Equals(oGlobalVariableNumber))
                {
                    m_oLineColor.VariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Local;
                    m_oLineColor.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
                }
            }
            // 背景色の色変数の設定を行う
            if (m_oBackGroundColor != null)
            {
                if (m_oBackGroundColor.DataType == EnumDataType.Variable &&
                   m_oBackGroundColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global &&
                   m_oBackGroundColor.VariableNumber != null && m_oBackGroundColor.VariableNumber.Equals(oGlobalVariableNumber))
                {
                    m_oBackGroundColor.VariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Local;
                    m_oBackGroundColor.VariableNumber = oLocalVariableNumber.Clone() as VariableNumber;
                }
            }
        }

        /// <summary>
        /// ローカル変数の設定を行う。
        /// </summary>
        /// <param name="oLocalVariableNumber">ローカル変数の基づくグローバル変数番号</param>
        /// <param name="oGlobalVariableNumber">ローカル変数と変換するグローバル変数番号</param>
        public override void ExportVariable(VariableNumber oLocalVariableNumber, VariableNumber oGlobalVariableNumber)
        {
            // This is the reverse of ImportVariable: a matching Local colour becomes Global. The
            // global number is assigned as given, not cloned, so the colour shares that instance
            // with the caller.
            base.ExportVariable(oLocalVariableNumber, oGlobalVariableNumber);
            // 線の色の色変数の設定を行う
            if (m_oLineColor != null)
            {
                if (m_oLineColor.DataType == EnumDataType.Variable &&
                    m_oLineColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Local &&
                    m_oLineColor.VariableNumber != null && m_oLineColor.VariableNumber.Equals(oLocalVariableNumber))
                {
                    m_oLineColor.VariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global;
                    m_oLineColor.VariableNumber = oGlobalVariableNumber;
                }
            }
            // 背景色の色変数の設定を行う
            if (m_oBackGroundColor != null)
            {
                if (m_oBackGroundColor.DataType == EnumDataType.Variable &&
                   m_oBackGroundColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Local &&
                   m_oBackGroundColor.VariableNumber != null && m_oBackGroundColor.VariableNumber.Equals(oLocalVariableNumber))
                {
                    m_oBackGroundColor.VariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global;
                    m_oBackGroundColor.VariableNumber = oGlobalVariableNumber;
                }
            }
        }

        /// <summary>
        /// 参照するグローバル変数の変数番号一覧を取得する。
        /// </summary>
        /// <returns>グローバル変数の変数番号一覧</returns>
        public override System.Collections.Generic.List<VariableNumber> GetGlobalVariableNumbers()
        {
            // Appends each colour's number when it is a Variable with a Global reference and the
            // number is non-null and valid. Duplicates are not checked here, so both colours can
            // add the same number.
            System.Collections.Generic.List<VariableNumber> oResult = base.GetGlobalVariableNumbers();

            if (m_oLineColor != null)
            {
                if (m_oLineColor.DataType == EnumDataType.Variable && m_oLineColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global &&
                    m_oLineColor.VariableNumber != null && m_oLineColor.VariableNumber.IsValid)
                {
                    oResult.Add(m_oLineColor.VariableNumber);
                }
            }

            if (m_oBackGroundColor != null)
            {
                if (m_oBackGroundColor.DataType == EnumDataType.Variable && m_oBackGroundColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global &&
                     m_oBackGroundColor.VariableNumber != null && m_oBackGroundColor.VariableNumber.IsValid)
                {
                    oResult.Add(m_oBackGroundColor.VariableNumber);
                }
            }
            return oResult;
        }

        /// <summary>
        /// 参照するローカル変数の変数番号一覧を取得する。
        /// </summary>
        /// <returns>ローカル変数の変数番号一覧</returns>
        public override System.Collections.Generic.List<VariableNumber> GetLocalVariableNumbers()
        {
            // Same checks as the global list, but for Local references; again, duplicates are not
            // removed here.
            System.Collections.Generic.List<VariableNumber> oResult = base.GetLocalVariableNumbers();

            if (m_oLineColor != null)
            {
                if (m_oLineColor.DataType == EnumDataType.Variable && m_oLineColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Local &&
                    m_oLineColor.VariableNumber != null && m_oLineColor.VariableNumber.IsValid)
                {
                    oResult.Add(m_oLineColor.VariableNumber);
                }
            }

            if (m_oBackGroundColor != null)
            {
                if (m_oBackGroundColor.DataType == EnumDataType.Variable && m_oBackGroundColor.VariableReference == TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Local &&
                    m_oBackGroundColor.VariableNumber != null && m_oBackGroundColor.VariableNumber.IsValid)
                {
                    oResult.Add(m_oBackGroundColor.VariableNumber);
                }
            }
            return oResult;
        }

        /// <summary>
        /// Calls the base setters explicitly, so the AreaShape overrides in this class, which route
        /// into Width and Height, are not entered again.
        /// </summary>
        private void UpdateAreaShapeRect()
        {
            //自分の値を変えた場合、親の値も変更する処理
            base.AreaShapeWidth = Width;
            base.AreaShapeHeight = Height;
        }

        /// <summary>
        /// Width is set before Height. For a moment the base area therefore holds the new width
        /// with the old height.
        /// </summary>
        private void FitToAreaShapeSize(int nNewWidth, int nNewHeight)
        {
            //親の値を変えたので、サイズを親に合わせる処理
            this.Width = nNewWidth;
            this.Height = nNewHeight;
        }


        /// <summary>
        /// Size and setting limits. Height reuses Width's values so the two stay identical: default
        /// 10, minimum 8, maximum 1456. BorderThickness.Max is used as-is for TelriviaPrinter,
        /// while MmMax is converted through MmToDot for other devices.
        /// </summary>
        public class Const
        {
            public struct Height
            {
                internal const double Default = Width.Default;
                public const int Min = (int)Width.Min;
                public const decimal Max = Width.Max;
            }
            public struct Width
            {
                internal const double Default = 10;
                public const int Min = 8;
                public const decimal Max = 1456;
            }
            public struct BorderThickness
            {
                internal const int Default = 2;
                public const int Max = 99;
                public const double MmMax = 100;
                public const int Min = 1;
            }
            public struct DataType
            {
                /// <summary>
                /// The default data type is Variable while the default IsVariable is false. These
                /// are two separate settings.
                /// </summary>
                public const EnumDataType Default = EnumDataType.Variable;
            }
            public struct IsVariable
            {
                public const bool Default = false;
            }
            internal struct LineType
            {
                internal const EnumLineType Default = EnumLineType.Solid;
            }
            internal struct IsBackground
            {
                internal const bool Default = false;
            }
        }
    }
}
