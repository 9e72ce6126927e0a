/*
 * Holds a printer model's capabilities as serializable data classes: device basics, printable
 * area, supported sensors, paper templates, design defaults, speed and depth choices, print and
 * cut limits, and font and symbol command limits. Each class sets its defaults in Initialize. Both
 * its public constructor and an OnDeserializing callback call Initialize, so a new object and a
 * deserialized one start from the same values before stored fields are applied. Classes with enum
 * fields re-check them in OnDeserialized through EnumValidation. Most classes also build a header
 * row and a matching value row as text. Device converts between dots, millimetres, inches and
 * pixels by passing its dot density to Library.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using TELRIVIA.MLV5.Common.File;
using TELRIVIA.MLV5.Common.Design;
using Library = TELRIVIA.MLV5.Common.Design.Library;

namespace TELRIVIA.MLV5.Common.Printer
{
    // プリンタ情報：機種情報
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class Device
    {
        /// <summary>
        /// Starts as the empty string, not null, so ParameterText writes an empty quoted first
        /// column for an unnamed device.
        /// </summary>
        private string m_sModel;            // 機種型名
        /// <summary>
        /// Every conversion method below passes this density to Library, so changing it rescales
        /// every dot, millimetre, inch and pixel result this instance returns.
        /// </summary>
        private double m_nDpm;             // ドット密度
        private EnumBasePointTypes m_eBasePoint;        // 基点
        private bool m_bA1Command;          // A1コマンドサポート
        private EnumIMarkSensorPosTypes m_eIMarkSensorPos;    // アイマークセンサー位置
        private bool m_bBothSide;           // 両面印刷サポート
        private bool m_bMirrorImage;        // ミラーイメージサポート
        private bool m_bRightFeed;          // 右流れサポート

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the object before it
        /// assigns the public read/write properties from XML. Properties marked XmlIgnore are
        /// neither written nor read.
        /// </summary>
        public Device()
        {
            Initialize();
        }

        /// <summary>
        /// Serializers that honour serialization callbacks, such as BinaryFormatter or
        /// DataContractSerializer, create the object without running the constructor. Calling
        /// Initialize here gives fields absent from the stream the same defaults the constructor
        /// would set.
        /// </summary>
        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Runs after all stored fields are filled in, so the checks see the incoming values rather
        /// than the defaults set in OnDeserializing. Only callback-aware serializers call it;
        /// XmlSerializer does not.
        /// </summary>
        [OnDeserialized]
        protected void OnDeserialized(StreamingContext context)
        {
            // 定義外の Enum 要素が設定されていたら例外
            EnumValidation.DoValidateDefinedEnumValue(m_eBasePoint);
            EnumValidation.DoValidateDefinedEnumValue(m_eIMarkSensorPos);
        }

        /// <summary>
        /// The one place that sets default values, used by both construction paths. A new field
        /// needs its default here, or an object built by a callback-aware serializer keeps the
        /// type's zero value for it.
        /// </summary>
        protected void Initialize()
        {
            // メンバ変数初期化
            m_sModel = string.Empty;
            // 8.0f is a float literal widened to double. 8.0 is exact in both types, so the stored
            // default is exactly 8.0.
            m_nDpm = 8.0f;
            m_eBasePoint = EnumBasePointTypes.Center;
            m_bA1Command = false;
            m_eIMarkSensorPos = EnumIMarkSensorPosTypes.Top;
            m_bBothSide = false;
            m_bMirrorImage = false;
            m_bRightFeed = false;
        }

        #region プロパティ
        /// <summary>
        /// 機種型名
        /// </summary>
        public string Model
        {
            get { return m_sModel; }
            set { m_sModel = value; }
        }
        /// <summary>
        /// ドット密度
        /// </summary>
        public double Dpm
        {
            get { return m_nDpm; }
            set { m_nDpm = value; }
        }
        /// <summary>
        /// 基点
        /// </summary>
        public EnumBasePointTypes BasePoint
        {
            get { return m_eBasePoint; }
            set { m_eBasePoint = value; }
        }
        /// <summary>
        /// A1コマンドサポート
        /// </summary>
        public bool A1Command
        {
            get { return m_bA1Command; }
            set { m_bA1Command = value; }
        }
        /// <summary>
        /// アイマークセンサー位置
        /// </summary>
        public EnumIMarkSensorPosTypes IMarkSensorPos
        {
            get { return m_eIMarkSensorPos; }
            set { m_eIMarkSensorPos = value; }
        }
        /// <summary>
        /// 両面印刷サポート
        /// </summary>
        public bool BothSide
        {
            get { return m_bBothSide; }
            set { m_bBothSide = value; }
        }
        /// <summary>
        /// ミラーイメージサポート
        /// </summary>
        public bool MirrorImage
        {
            get { return m_bMirrorImage; }
            set { m_bMirrorImage = value; }
        }
        /// <summary>
        /// 右流れサポート
        /// </summary>
        public bool RightFeed
        {
            get { return m_bRightFeed; }
            set { m_bRightFeed = value; }
        }
        #endregion

        /// <summary>
        /// Header row that matches ParameterText column for column: eight tab-separated fields,
        /// each in double quotes. A new field must go at the same position in both format strings
        /// and both argument lists, or headers and values no longer line up.
        /// </summary>
        [XmlIgnore]
        public string TitleText
        {
            get
            {
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"\t\"{7}\"",
                    "モデル名",
                    "ヘッド密度",
                    "基点",
                    "A1コマンドサポート",
                    "アイマークセンサー位置",
                    "両面印刷サポート",
                    "ミラーイメージサポート",
                    "右流れサポート");
            }
        }

        [XmlIgnore]
        public string ParameterText
        {
            get
            {
                // Values use the current culture's default formatting. With the defaults from
                // Initialize the row is "", "8", "Center", "False", "Top", "False", "False",
                // "False", joined by tabs. The density 8.0 prints as 8, bools as True or False,
                // and enums by member name.
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"\t\"{7}\"",
                    m_sModel,
                    m_nDpm,
                    m_eBasePoint,
                    m_bA1Command,
                    m_eIMarkSensorPos,
                    m_bBothSide,
                    m_bMirrorImage,
                    m_bRightFeed);
            }
        }

        /// <summary>
        /// ドットから mm へ単位変換
        /// </summary>
        /// <param name="nDot">ドット</param>
        public double Dot2MM(int nDot)
        {
            // Each conversion below delegates to Library with m_nDpm as the density, so results
            // follow whatever density this device was loaded with. The overloads differ only in
            // the numeric type passed in and returned.
            return Library.DotToMm(m_nDpm, nDot);
        }

        /// <summary>
        /// ドットから mm へ単位変換
        /// </summary>
        /// <param name="nDot">ドット</param>
        public decimal Dot2MM(decimal nDot)
        {
            // Templates keeps paper sizes as decimal values, so this overload lets callers convert
            // them without first casting to double.
            return Library.DotToMm(m_nDpm, nDot);
        }

        /// <summary>
        /// mm からドットへ単位変換
        /// </summary>
        /// <param name="nMM">mm単位の値</param>
        public int MM2Dot(double nMM)
        {
            // Returns a whole number of dots. How the fractional part is handled is decided inside
            // Library.MmToDot, not here.
            return Library.MmToDot(m_nDpm, nMM);
        }

        /// <summary>
        /// mm からドットへ単位変換
        /// </summary>
        /// <param name="nMM">mm単位の値</param>
        public int MM2Dot(decimal nMM)
        {
            return Library.MmToDot(m_nDpm, nMM);
        }

        /// <summary>
        /// mm からドットへ単位変換
        /// </summary>
        /// <param name="oMM">mm単位の値</param>
        public int MM2Dot(object oMM)
        {
            // Accepts an untyped value and leaves its interpretation, including any failure on a
            // value of the wrong type, to Library.MmToDot.
            return Library.MmToDot(m_nDpm, oMM);
        }

        /// <summary>
        /// mm から dotGDI（論理インチ単位）へ単位変換
        /// </summary>
        /// <param name="nMM">mm単位の値</param>
        public int MM2DotGDI(double nMM)
        {
            // Calls a separate Library routine from MM2Dot with the same density, so the two
            // methods are not interchangeable for the same millimetre value.
            return Library.MmToDotGDI(m_nDpm, nMM);
        }

        /// <summary>
        /// ドットから inch（インチ）へ単位変換
        /// </summary>
        /// <param name="nDot">ドット</param>
        public double Dot2Inch(int nDot)
        {
            // Direction is dots to inches; Inch2Dot below goes the other way and returns whole
            // dots.
            return Library.DotToInch(m_nDpm, nDot);
        }

        /// <summary>
        /// inch（インチ）からドットへ単位変換
        /// </summary>
        /// <param name="nInch">[inch]単位の値</param>
        public int Inch2Dot(double nInch)
        {
            return Library.InchToDot(m_nDpm, nInch);
        }
        /// <summary>
        /// ドットから pixel へ単位変換
        /// </summary>
        /// <param name="nDot">ドット</param>
        /// <param name="nDPI">解像度(DPI)</param>
        public double Dot2Pixel(int nDot, float nDPI)
        {
            // Needs two densities: this printer's m_nDpm and the caller's resolution in nDPI. Both
            // are forwarded unchanged to Library.DotToPixel.
            return Library.DotToPixel(m_nDpm, nDot, nDPI);
        }

        /// <summary>
        /// Reverse of Dot2Pixel with the same two densities, but it returns whole dots. A pixel
        /// value converted back may therefore not give the fractional value Dot2Pixel produced.
        /// </summary>
        public int Pixel2Dot(double nPixel, float nDPI)
        {
            return Library.PixelToDot(m_nDpm, nPixel, nDPI);
        }
    }

    // プリンタ情報：サイズ情報
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class Area
    {
        /// <summary>
        /// Every Area value is a whole number of dots. Initialize sets them all to zero, so an Area
        /// that was never filled reports a 0 by 0 print area and a sheet only as wide as its zero
        /// margins.
        /// </summary>
        private int m_nHeight;                    // 印字領域(高さ)[dot]
        private int m_nWidth;                     // 印字領域(横)[dot]
        /// <summary>
        /// Stored and exported as a column, but GetSheetSizeMax does not use it; only the left and
        /// right invalid widths widen the sheet.
        /// </summary>
        private int m_nInvalidHeight;             // 無効領域(高さ)[dot]
        private int m_nInvalidRight;              // 無効領域(右)[dot]
        private int m_nInvalidLeft;               // 無効領域(左)[dot]
        /// <summary>
        /// The expanded size counts only when both expand fields are above zero; see CanExpand.
        /// </summary>
        private int m_nExpandHeight;              // 拡張領域(高さ)[dot]
        private int m_nExpandWidth;               // 拡張領域(横)[dot]

        public Area()
        {
            Initialize();
        }

        /// <summary>
        /// Area has no enum fields, so it needs no OnDeserialized check; only the defaults are
        /// reset here.
        /// </summary>
        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_nHeight = 0;
            m_nWidth = 0;
            m_nInvalidHeight = 0;
            m_nInvalidRight = 0;
            m_nInvalidLeft = 0;
            m_nExpandHeight = 0;
            m_nExpandWidth = 0;
        }

        #region プロパティ
        /// <summary>
        /// 印字領域(高さ)[dot]
        /// </summary>
        public int Height
        {
            get { return m_nHeight; }
            set { m_nHeight = value; }
        }
        /// <summary>
        /// 印字領域(横)[dot]
        /// </summary>
        public int Width
        {
            get { return m_nWidth; }
            set { m_nWidth = value; }
        }
        /// <summary>
        /// 無効領域(高さ)[dot]
        /// </summary>
        public int InvalidHeight
        {
            get { return m_nInvalidHeight; }
            set { m_nInvalidHeight = value; }
        }
        /// <summary>
        /// 無効領域(右)[dot]
        /// </summary>
        public int InvalidRight
        {
            get { return m_nInvalidRight; }
            set { m_nInvalidRight = value; }
        }
        /// <summary>
        /// 無効領域(左)[dot]
        /// </summary>
        public int InvalidLeft
        {
            get { return m_nInvalidLeft; }
            set { m_nInvalidLeft = value; }
        }
        /// <summary>
        /// 拡張領域(高さ)[dot]
        /// </summary>
        public int ExpandHeight
        {
            get { return m_nExpandHeight; }
            set { m_nExpandHeight = value; }
        }
        /// <summary>
        /// 拡張領域(横)[dot]
        /// </summary>
        public int ExpandWidth
        {
            get { return m_nExpandWidth; }
            set { m_nExpandWidth = value; }
        }
        /// <summary>
        /// 拡張領域の有無
        /// </summary>
        [XmlIgnore]
        public bool CanExpand
        {
            // Both expanded dimensions must be positive. ExpandHeight 1500 with ExpandWidth 0
            // gives false, and the expand-aware methods below then fall back to the normal Width
            // and Height.
            get { return m_nExpandHeight > 0 && m_nExpandWidth > 0; }
        }
        #endregion

        /// <summary>
        /// Seven quoted, tab-separated headers in the same order as ParameterText: height, width,
        /// invalid height, invalid right, invalid left, expand height, expand width.
        /// </summary>
        [XmlIgnore]
        public string TitleText
        {
            get
            {
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
                    "印字領域(縦)(dot)",
                    "印字領域(横)(dot)",
                    "無効領域(縦)(dot)",
                    "無効領域(右)(dot)",
                    "無効領域(左)(dot)",
                    "拡張領域(縦)(dot)",
                    "拡張領域(横)(dot)");
            }
        }

        [XmlIgnore]
        public string ParameterText
        {
            get
            {
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
                    m_nHeight,
                    m_nWidth,
                    m_nInvalidHeight,
                    m_nInvalidRight,
                    m_nInvalidLeft,
                    m_nExpandHeight,
                    m_nExpandWidth);
            }
        }

        /// <summary>
        /// プリント領域の最大サイズを取得
        /// </summary>
        public IntSize GetAreaSizeMax(bool bExpand)
        {
            // Uses the expanded size only when the caller asks for it and the device has one. If
            // bExpand is true but CanExpand is false, the normal Width and Height come back. Width
            // is passed first, height second.
            if (bExpand && CanExpand)
            {
                return new IntSize(m_nExpandWidth, m_nExpandHeight);
            }
            else
            {
                return new IntSize(m_nWidth, m_nHeight);
            }
        }

        /// <summary>
        /// シート（印刷可能範囲）の最大サイズを取得
        /// </summary>
        public IntSize GetSheetSizeMax(bool bExpand)
        {
            // The sheet is the print width plus both side margins; the height stays the print
            // height. For example, Width 800, InvalidRight 16, InvalidLeft 24 and Height 1200 give
            // a sheet of 840 by 1200.
            if (bExpand && CanExpand)
            {
                // The same side margins are added to the expanded width. ExpandWidth 1000 with the
                // margins above gives 1040 wide by ExpandHeight.
                return new IntSize(m_nExpandWidth + m_nInvalidRight + m_nInvalidLeft, m_nExpandHeight);
            }
            else
            {
                return new IntSize(m_nWidth + m_nInvalidRight + m_nInvalidLeft, m_nHeight);
            }
        }
    }

    // プリンタ情報：センサー情報
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class Sensor
    {
        /// <summary>
        /// Each flag records whether the model accepts one kind of label or tag. All start false,
        /// so a Sensor built without stored values reports no support for anything.
        /// </summary>
        private bool m_bIMarkLabel;         // アイマークラベルサポート
        private bool m_bGapLabel;           // ギャップラベルサポート
        private bool m_bCenterHoleTag;      // センターホールタグサポート
        private bool m_bSideHoleTag;        // 横ホールタグサポート
        private bool m_bRoundRectTag;       // 四角丸タグサポート
        private bool m_bIMarkTag;           // アイマークタグサポート

        public Sensor()
        {
            Initialize();
        }

        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_bIMarkLabel = false;
            m_bGapLabel = false;
            m_bCenterHoleTag = false;
            m_bSideHoleTag = false;
            m_bRoundRectTag = false;
            m_bIMarkTag = false;
        }

        #region プロパティ
        /// <summary>
        /// アイマークラベルサポート
        /// </summary>
        public bool IMarkLabel
        {
            get { return m_bIMarkLabel; }
            set { m_bIMarkLabel = value; }
        }
        /// <summary>
        /// ギャップラベルサポート
        /// </summary>
        public bool GapLabel
        {
            get { return m_bGapLabel; }
            set { m_bGapLabel = value; }
        }
        /// <summary>
        /// センターホールタグサポート
        /// </summary>
        public bool CenterHoleTag
        {
            get { return m_bCenterHoleTag; }
            set { m_bCenterHoleTag = value; }
        }
        /// <summary>
        /// 横ホールタグサポート
        /// </summary>
        public bool SideHoleTag
        {
            get { return m_bSideHoleTag; }
            set { m_bSideHoleTag = value; }
        }
        /// <summary>
        /// 四角丸タグサポート
        /// </summary>
        public bool RoundRectTag
        {
            get { return m_bRoundRectTag; }
            set { m_bRoundRectTag = value; }
        }
        /// <summary>
        /// アイマークタグサポート
        /// </summary>
        public bool IMarkTag
        {
            get { return m_bIMarkTag; }
            set { m_bIMarkTag = value; }
        }
        /// <summary>
        /// ラベルのサポート
        /// </summary>
        [XmlIgnore]
        public bool LabelSupport
        {
            // True when either label flag is set; the tag flags play no part.
            get { return m_bIMarkLabel || m_bGapLabel; }
        }
        /// <summary>
        /// タグのサポート
        /// </summary>
        [XmlIgnore]
        public bool TagSupport
        {
            get
            {
                // True when any of the four tag flags is set. IMarkTag counts here, IMarkLabel
                // does not; it belongs to LabelSupport.
                return m_bCenterHoleTag || m_bSideHoleTag || m_bRoundRectTag || m_bIMarkTag;
            }
        }
        #endregion

        /// <summary>
        /// Six quoted columns in the same order as ParameterText: the two label flags, then the
        /// four tag flags.
        /// </summary>
        [XmlIgnore]
        public string TitleText
        {
            get
            {
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"",
                    "アイマークラベルサポート",
                    "ギャップラベルサポート",
                    "センターホールタグサポート",
                    "横ホールタグサポート",
                    "角Rタグサポート",
                    "アイマークタグサポート");
            }
        }

        [XmlIgnore]
        public string ParameterText
        {
            get
            {
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"",
                    m_bIMarkLabel,
                    m_bGapLabel,
                    m_bCenterHoleTag,
                    m_bSideHoleTag,
                    m_bRoundRectTag,
                    m_bIMarkTag);
            }
        }

        /// <summary>
        /// Maps each sensor type to its flag, so callers can test a type held in a variable such as
        /// Templates.Type or Design.DefaultSensor. For example,
        /// IsSupport(EnumSensorTypes.RoundRectTag) returns m_bRoundRectTag. Any value without a
        /// case leaves bRtn false and reads as unsupported.
        /// </summary>
        public bool IsSupport(EnumSensorTypes eSensorType)
        {
            bool bRtn = false;
            switch (eSensorType)
            {
                case EnumSensorTypes.IMarkLabel:
                    bRtn = m_bIMarkLabel;
                    break;
                case EnumSensorTypes.GapLabel:
                    bRtn = m_bGapLabel;
                    break;
                case EnumSensorTypes.CenterHoleTag:
                    bRtn = m_bCenterHoleTag;
                    break;
                case EnumSensorTypes.SideHoleTag:
                    bRtn = m_bSideHoleTag;
                    break;
                case EnumSensorTypes.IMarkTag:
                    bRtn = m_bIMarkTag;
                    break;
                case EnumSensorTypes.RoundRectTag:
                    bRtn = m_bRoundRectTag;
                    break;
            }

            return bRtn;
        }
    }

    // プリンタ情報：テンプレート情報
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class Templates
    {
        /// <summary>
        /// Units are mixed in this class. Paper Height and Width are decimal millimetres. The gap,
        /// cut, hatching and perforation values are whole dots, as the TitleText headers mark them.
        /// Device's conversion methods move values between the two.
        /// </summary>
        private int m_nId;                  // テンプレートID
        /// <summary>
        /// Starts null; ParameterText and ToString both read it, with different results for null.
        /// </summary>
        private LocalizeString m_lsName;    // テンプレート名
        /// <summary>
        /// Defaults to GapLabel and is the only field range-checked in OnDeserialized.
        /// </summary>
        private EnumSensorTypes m_eType;    // テンプレートの対象センサー
        private decimal m_nHeight;          // 用紙サイズ(高さ、縦)
        private decimal m_nWidth;           // 用紙サイズ(横)
        private int m_nGapHeight;           // ラベルギャップ(高さ、縦)
        private int m_nGapRight;            // ラベルギャップ(右)
        private int m_nGapLeft;             // ラベルギャップ(左)
        private int m_nCutPos;              // カット位置(タグ)
        private int m_nHatching;            // 網掛け位置
        private int m_nPerforating;         // ミシン目位置

        public Templates()
        {
            Initialize();
        }

        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Only m_eType is checked. The numeric fields are kept as read, including zero or negative
        /// values.
        /// </summary>
        [OnDeserialized]
        protected void OnDeserialized(StreamingContext context)
        {
            // 定義外の Enum 要素が設定されていたら例外
            EnumValidation.DoValidateDefinedEnumValue(m_eType);
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_nId = 0;
            m_lsName = null;
            m_eType = EnumSensorTypes.GapLabel;
            m_nHeight = 0.0M;
            m_nWidth = 0.0M;
            m_nGapHeight = 0;
            m_nGapRight = 0;
            m_nGapLeft = 0;
            m_nCutPos = 0;
            m_nHatching = 0;
            m_nPerforating = 0;
        }

        #region プロパティ
        /// <summary>
        /// テンプレートID
        /// </summary>
        public int Id
        {
            get { return m_nId; }
            set { m_nId = value; }
        }
        /// <summary>
        /// テンプレート名
        /// </summary>
        public LocalizeString Name
        {
            get { return m_lsName; }
            set { m_lsName = value; }
        }
        /// <summary>
        /// テンプレートの対象センサー
        /// </summary>
        public EnumSensorTypes Type
        {
            get { return m_eType; }
            set { m_eType = value; }
        }
        /// <summary>
        /// 用紙サイズ(高さ)[mm]
        /// </summary>
        public decimal Height
        {
            get { return m_nHeight; }
            set { m_nHeight = value; }
        }
        /// <summary>
        /// 用紙サイズ(横)[mm]
        /// </summary>
        public decimal Width
        {
            get { return m_nWidth; }
            set { m_nWidth = value; }
        }
        /// <summary>
        /// ラベルギャップ(高さ)[dot]
        /// </summary>
        public int GapHeight
        {
            get { return m_nGapHeight; }
            set { m_nGapHeight = value; }
        }
        /// <summary>
        /// ラベルギャップ(右)[dot]
        /// </summary>
        public int GapRight
        {
            get { return m_nGapRight; }
            set { m_nGapRight = value; }
        }
        /// <summary>
        /// ラベルギャップ(左)[dot]
        /// </summary>
        public int GapLeft
        {
            get { return m_nGapLeft; }
            set { m_nGapLeft = value; }
        }
        /// <summary>
        /// カット位置(タグ)[dot]
        /// </summary>
        public int CutPos
        {
            get { return m_nCutPos; }
            set { m_nCutPos = value; }
        }
        /// <summary>
        /// 網掛け位置[dot]
        /// </summary>
        public int Hatching
        {
            get { return m_nHatching; }
            set { m_nHatching = value; }
        }
        /// <summary>
        /// ミシン目位置
        /// </summary>
        public int Perforating
        {
            get { return m_nPerforating; }
            set { m_nPerforating = value; }
        }
        #endregion

        /// <summary>
        /// Unlike the other classes, this uses eleven unquoted, comma-separated columns. The header
        /// and value rows list the fields in the same order.
        /// </summary>
        [XmlIgnore]
        public string TitleText
        {
            get
            {
                return
                    string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}",
                    "テンプレートID",
                    "テンプレート名",
                    "センサー種類",
                    "用紙サイズ(縦)(mm)",
                    "用紙サイズ(横)(mm)",
                    "ラベルギャップ(縦)(dot)",
                    "ラベルギャップ(右)(dot)",
                    "ラベルギャップ(左)(dot)",
                    "カット位置(タグ)(dot)",
                    "網掛け位置(dot)",
                    "ミシン目位置(dot)"
                    );
            }
        }

        [XmlIgnore]
        public string ParameterText
        {
            get
            {
                // A null Name becomes an empty column, because string.Format writes null arguments
                // as empty text; otherwise LocalizeString's own ToString supplies the text.
                // decimal keeps its scale, so the default 0.0M prints as 0.0 rather than 0.
                return
                    string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}",
                    m_nId,
                    m_lsName,
                    m_eType,
                    m_nHeight,
                    m_nWidth,
                    m_nGapHeight,
                    m_nGapRight,
                    m_nGapLeft,
                    m_nCutPos,
                    m_nHatching,
                    m_nPerforating
                    );
            }
        }

        public override string ToString()
        {
            // Requires Name to be set. Right after construction Name is null, and this call throws
            // NullReferenceException; when it is set, the text is whatever LocalizeString.ToString
            // returns.
            return Name.ToString();
        }
    }

    // プリンタ情報：デザイン情報
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class Design
    {
        /// <summary>
        /// Holds plain values only. DefaultTemplate and GridInterval start at 0, and nothing in
        /// this class checks their range.
        /// </summary>
        private int m_nDefaultTemplate;     // デフォルト規定用紙
        private EnumSensorTypes m_eDefaultSensor; // デフォルトセンサー種類
        private int m_nGridInterval;        // デザイン画面のグリッド表示間隔

        public Design()
        {
            Initialize();
        }

        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// m_eDefaultSensor is the only enum field here, so it is the only value checked after
        /// deserialization.
        /// </summary>
        [OnDeserialized]
        protected void OnDeserialized(StreamingContext context)
        {
            // 定義外の Enum 要素が設定されていたら例外
            EnumValidation.DoValidateDefinedEnumValue(m_eDefaultSensor);
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_nDefaultTemplate = 0;
            // Uses the same starting sensor type as Templates.Type, GapLabel.
            m_eDefaultSensor = EnumSensorTypes.GapLabel;
            m_nGridInterval = 0;
        }

        #region プロパティ
        /// <summary>
        /// デフォルト規定用紙
        /// </summary>
        public int DefaultTemplate
        {
            get { return m_nDefaultTemplate; }
            set { m_nDefaultTemplate = value; }
        }
        /// <summary>
        /// デフォルトセンサー種類
        /// </summary>
        public EnumSensorTypes DefaultSensor
        {
            get { return m_eDefaultSensor; }
            set { m_eDefaultSensor = value; }
        }
        /// <summary>
        /// デザイン画面のグリッド表示間隔
        /// </summary>
        public int GridInterval
        {
            get { return m_nGridInterval; }
            set { m_nGridInterval = value; }
        }
        #endregion

        [XmlIgnore]
        public string TitleText
        {
            get
            {
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"",
                    "デフォルト規定用紙",
                    "デフォルトセンサー種類",
                    "デザイン画面のグリッド表示間隔(dot)");
            }
        }

        [XmlIgnore]
        public string ParameterText
        {
            get
            {
                // Three quoted, tab-separated values. With the defaults from Initialize the row is
                // "0", "GapLabel", "0", with the enum printed by member name.
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"",
                    m_nDefaultTemplate,
                    m_eDefaultSensor,
                    m_nGridInterval);
            }
        }
    }

    // プリンタ情報：速度
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class Speeds
    {
        /// <summary>
        /// The speed is kept as text, not a number, so callers do any parsing or ordering.
        /// </summary>
        private string m_sSpeed;                // 速度
        /// <summary>
        /// Starts null. ToString does not read it, so a missing description never affects the
        /// displayed speed.
        /// </summary>
        private LocalizeString m_lsDescription; // 説明

        public Speeds()
        {
            Initialize();
        }

        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_sSpeed = string.Empty;
            m_lsDescription = null;
        }

        #region プロパティ
        /// <summary>
        /// 速度
        /// </summary>
        public string Speed
        {
            get { return m_sSpeed; }
            set { m_sSpeed = value; }
        }
        /// <summary>
        /// 説明
        /// </summary>
        public LocalizeString Description
        {
            get { return m_lsDescription; }
            set { m_lsDescription = value; }
        }
        #endregion

        public override string ToString()
        {
            // Returns Speed itself. After Initialize it is the empty string; the call throws only
            // when Speed has been set to null.
            return Speed.ToString();
        }
    }

    // プリンタ情報：濃淡
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class Depths
    {
        /// <summary>
        /// Same shape as Speeds: a text value plus an optional localized description that starts
        /// null.
        /// </summary>
        private string m_sDepth;                // 濃淡
        private LocalizeString m_lsDescription; // 説明

        public Depths()
        {
            Initialize();
        }

        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_sDepth = string.Empty;
            m_lsDescription = null;
        }

        #region プロパティ
        /// <summary>
        /// 濃淡
        /// </summary>
        public string Depth
        {
            get { return m_sDepth; }
            set { m_sDepth = value; }
        }
        /// <summary>
        /// 説明
        /// </summary>
        public LocalizeString Description
        {
            get { return m_lsDescription; }
            set { m_lsDescription = value; }
        }
        #endregion

        public override string ToString()
        {
            // Returns Depth as is: empty after Initialize, and a throw if Depth has been set to
            // null.
            return Depth.ToString();
        }
    }

    // プリンタ情報：濃淡範囲
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class DepthRanges
    {
        /// <summary>
        /// A single text value; nothing in this class parses or checks its format.
        /// </summary>
        private string m_sRange;    // 濃淡範囲

        public DepthRanges()
        {
            Initialize();
        }

        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_sRange = string.Empty;
        }

        #region プロパティ
        /// <summary>
        /// 濃淡範囲
        /// </summary>
        public string Range
        {
            get { return m_sRange; }
            set { m_sRange = value; }
        }
        #endregion

        public override string ToString()
        {
            // Returns Range unchanged, with the same null rule as the ToString methods of Speeds
            // and Depths.
            return Range.ToString();
        }
    }

    // プリンタ情報：プリント
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class Print
    {
        /// <summary>
        /// Print, ObjectCommon and FontCommand hold only bool and int fields. Unlike Device,
        /// Templates, Design and SymbolCommand, they have no enum to check, so they have no
        /// OnDeserialized method.
        /// </summary>
        private bool m_bFormOverlay;        // フォームオーバーレイサポート
        private bool m_bEjectCut;           // 排出カットサポート
        private bool m_bSortMark;           // 仕分けマークサポート
        /// <summary>
        /// This limit, m_nCutPosMax and m_nQuantityMax all start at 0, and nothing here treats 0
        /// specially; any meaning given to 0 is up to the caller.
        /// </summary>
        private int m_nSpecifiedQtyCut;     // 指定枚数カット上限
        private bool m_bPartialCut;         // パーシャルカットサポート
        private int m_nCutPosMax;           // カット位置絶対値上限
        private int m_nQuantityMax;         // 発行枚数上限

        public Print()
        {
            Initialize();
        }

        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_bFormOverlay = false;
            m_bEjectCut = false;
            m_bSortMark = false;
            m_nSpecifiedQtyCut = 0;
            m_bPartialCut = false;
            m_nCutPosMax = 0;
            m_nQuantityMax = 0;
        }

        #region プロパティ
        public bool FormOverlay
        {
            get { return m_bFormOverlay; }
            set { m_bFormOverlay = value; }
        }
        public bool EjectCut
        {
            get { return m_bEjectCut; }
            set { m_bEjectCut = value; }
        }
        public bool SortMark
        {
            get { return m_bSortMark; }
            set { m_bSortMark = value; }
        }
        public int SpecifiedQtyCut
        {
            get { return m_nSpecifiedQtyCut; }
            set { m_nSpecifiedQtyCut = value; }
        }
        public bool PartialCut
        {
            get { return m_bPartialCut; }
            set { m_bPartialCut = value; }
        }
        public int CutPosMax
        {
            get { return m_nCutPosMax; }
            set { m_nCutPosMax = value; }
        }
        public int QuantityMax
        {
            get { return m_nQuantityMax; }
            set { m_nQuantityMax = value; }
        }
        #endregion

        /// <summary>
        /// Seven quoted columns in the same order as ParameterText. Among them only the cut
        /// position limit is labelled in dots.
        /// </summary>
        [XmlIgnore]
        public string TitleText
        {
            get
            {
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
                    "フォームオーバーレイサポート",
                    "排出カットサポート",
                    "仕分けマークサポート",
                    "指定枚数カット上限",
                    "パーシャルカットサポート",
                    "カット位置絶対値(dot)",
                    "発行枚数上限");
            }
        }

        [XmlIgnore]
        public string ParameterText
        {
            get
            {
                // With the defaults from Initialize the row is "False", "False", "False", "0",
                // "False", "0", "0", joined by tabs.
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
                    m_bFormOverlay,
                    m_bEjectCut,
                    m_bSortMark,
                    m_nSpecifiedQtyCut,
                    m_bPartialCut,
                    m_nCutPosMax,
                    m_nQuantityMax);
            }
        }
    }


    // プリンタ情報：オブジェクト
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class ObjectCommon
    {
        /// <summary>
        /// The only setting here is the two-colour flag, so TitleText and ParameterText each
        /// produce a single quoted column.
        /// </summary>
        private bool m_bTwoColor;           // 2色印字サポート

        public ObjectCommon()
        {
            Initialize();
        }

        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_bTwoColor = false;
        }

        #region プロパティ
        public bool TwoColor
        {
            get { return m_bTwoColor; }
            set { m_bTwoColor = value; }
        }
        #endregion

        [XmlIgnore]
        public string TitleText
        {
            get
            {
                return
                    string.Format("\"{0}\"", "2色印字サポート");
            }
        }

        [XmlIgnore]
        public string ParameterText
        {
            get
            {
                // The default row is "False", since bool prints as True or False.
                return
                    string.Format("\"{0}\"", m_bTwoColor);
            }
        }
    }

    // プリンタ情報：フォントコマンド
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class FontCommand
    {
        /// <summary>
        /// Per the TitleText headers, the pitch limits are in dots and the zoom limit is a
        /// multiplier.
        /// </summary>
        private int m_nPitchMax;            // 文字間ピッチ上限
        private int m_nLinePitchMax;        // 行間ピッチ上限
        private int m_nZoomMax;             // 拡大率上限
        private bool m_bSmoothing;          // スムージングサポート
        private bool m_bBold;               // 強調印字サポート
        private bool m_bProportional;       // プロポーショナルサポート
        private bool m_bJisToShiftJis;      // JIS→シフトJIS変換対象プリンタ

        public FontCommand()
        {
            Initialize();
        }

        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_nPitchMax = 0;
            m_nLinePitchMax = 0;
            // Unlike the other limits in this class, this one starts at 1 rather than 0.
            m_nZoomMax = 1;                             // 初期表示値
            m_bSmoothing = false;
            m_bBold = false;
            m_bProportional = false;
            m_bJisToShiftJis = false;
        }

        #region プロパティ
        public int PitchMax
        {
            get { return m_nPitchMax; }
            set { m_nPitchMax = value; }
        }
        public int LinePitchMax
        {
            get { return m_nLinePitchMax; }
            set { m_nLinePitchMax = value; }
        }
        public int ZoomMax
        {
            get { return m_nZoomMax; }
            set { m_nZoomMax = value; }
        }
        public bool Smoothing
        {
            get { return m_bSmoothing; }
            set { m_bSmoothing = value; }
        }
        public bool Bold
        {
            get { return m_bBold; }
            set { m_bBold = value; }
        }
        public bool Proportional
        {
            get { return m_bProportional; }
            set { m_bProportional = value; }
        }
        public bool JisToShiftJis
        {
            get { return m_bJisToShiftJis; }
            set { m_bJisToShiftJis = value; }
        }
        #endregion

        [XmlIgnore]
        public string TitleText
        {
            get
            {
                // Seven quoted, tab-separated headers, kept in the same order as the arguments in
                // ParameterText.
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
                    "文字間ピッチ上限(dot)",
                    "行間ピッチ上限(dot)",
                    "拡大率上限(倍)",
                    "スムージングサポート",
                    "強調印字サポート",
                    "プロポーショナルサポート",
                    "JIS→シフトJIS変換対象プリンタ");
            }
        }

        [XmlIgnore]
        public string ParameterText
        {
            get
            {
                // With the defaults from Initialize the row is "0", "0", "1", "False", "False",
                // "False", "False", joined by tabs.
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
                    m_nPitchMax,
                    m_nLinePitchMax,
                    m_nZoomMax,
                    m_bSmoothing,
                    m_bBold,
                    m_bProportional,
                    m_bJisToShiftJis);
            }
        }
    }

    // プリンタ情報：シンボルコマンド
    [Serializable]
    [XmlType(Namespace = "http://www.telrivia.co.jp/MLV5/PrinterInfoSchema")]
    public class SymbolCommand
    {
        private int m_nBarcodeHeightMax;                // バーコード高さ上限
        private int m_nCompositeHeightMax;              // 合成シンボル高さ上限
        /// <summary>
        /// Defaults to Exclude and is the one field checked in OnDeserialized.
        /// </summary>
        private EnumGuardbarHeightTypes m_eGuardbarHeightType;      // ガードバータイプ
        private int m_nBarcodeZoomMax;                  // バーコード拡大率上限
        private int m_nRatioMax;                        // 比率指定上限
        private bool m_bDataMatrixCellSupport;          // データマトリックスのセルサイズサポート
        private bool m_bQRCodeVersionSupport;           // QRコードバージョン指定対象プリンタ

        public SymbolCommand()
        {
            Initialize();
        }

        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        [OnDeserialized]
        protected void OnDeserialized(StreamingContext context)
        {
            // 定義外の Enum 要素が設定されていたら例外
            EnumValidation.DoValidateDefinedEnumValue(m_eGuardbarHeightType);
        }

        protected void Initialize()
        {
            // メンバ変数初期化
            m_nBarcodeHeightMax = 0;
            m_nCompositeHeightMax = 0;
            m_eGuardbarHeightType = EnumGuardbarHeightTypes.Exclude;
            // Like FontCommand's zoom limit, starts at 1 while the other limits start at 0.
            m_nBarcodeZoomMax = 1;                  // 初期表示値
            m_nRatioMax = 0;
            m_bDataMatrixCellSupport = false;
            m_bQRCodeVersionSupport = false;
        }

        #region プロパティ
        public int BarcodeHeightMax
        {
            get { return m_nBarcodeHeightMax; }
            set { m_nBarcodeHeightMax = value; }
        }
        public int CompositeHeightMax
        {
            get { return m_nCompositeHeightMax; }
            set { m_nCompositeHeightMax = value; }
        }
        public EnumGuardbarHeightTypes GuardbarHeightType
        {
            get { return m_eGuardbarHeightType; }
            set { m_eGuardbarHeightType = value; }
        }
        public int BarcodeZoomMax
        {
            get { return m_nBarcodeZoomMax; }
            set { m_nBarcodeZoomMax = value; }
        }
        public int RatioMax
        {
            get { return m_nRatioMax; }
            set { m_nRatioMax = value; }
        }
        public bool DataMatrixCellSupport
        {
            get { return m_bDataMatrixCellSupport; }
            set { m_bDataMatrixCellSupport = value; }
        }
        public bool QRCodeVersionSupport
        {
            get { return m_bQRCodeVersionSupport; }
            set { m_bQRCodeVersionSupport = value; }
        }
        #endregion

        [XmlIgnore]
        public string TitleText
        {
            get
            {
                // Seven quoted headers; the height and ratio limits are labelled in dots, the zoom
                // limit is not.
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
                    "バーコード高さ上限(dot)",
                    "合成シンボル高さ上限(dot)",
                    "ガードバータイプ",
                    "バーコード拡大率上限",
                    "比率指定上限(dot)",
                    "データマトリックスのセルサイズサポート",
                    "QRコードバージョン指定対象プリンタ");
            }
        }

        [XmlIgnore]
        public string ParameterText
        {
            get
            {
                // With the defaults from Initialize the row is "0", "0", "Exclude", "1", "0",
                // "False", "False", joined by tabs, with the guard bar type printed by enum member
                // name.
                return
                    string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
                    m_nBarcodeHeightMax,
                    m_nCompositeHeightMax,
                    m_eGuardbarHeightType,
                    m_nBarcodeZoomMax,
                    m_nRatioMax,
                    m_bDataMatrixCellSupport,
                    m_bQRCodeVersionSupport);
            }
        }
    }
}
