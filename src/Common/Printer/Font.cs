/*
 * Describes a font as an XML-serializable object graph and turns it into tab-separated rows. Font
 * is the aggregate: it holds a FontBasic, an OutlineFont or PrinterFont in Item, an Attribute, a
 * FontCode range array, a PrivateFont and a LogFont. Every class resets its fields in Initialize,
 * which runs from both the constructor and the [OnDeserializing] callback, so each instance starts
 * from the same defaults. Font.InCharRange decides whether a string can be printed with the font
 * under a given Encoding, using the MultiByte attribute or the FontCode byte ranges. Each part's
 * TitleText and ParameterText give a header row and a data row, and Font concatenates them in one
 * fixed order so the columns line up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace TELRIVIA.MLV5.Common.Printer
{
    /// <summary>
    /// フォント
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(Namespace = "http://www.telrivia.co.jp/MLV5/FontListSchema")]
    public class Font
    {
        /// <summary>
        /// 基本情報
        /// </summary>
        private FontBasic m_oFontBasic;
        /// <summary>
        /// アウトラインorプリンタ内蔵
        /// </summary>
        private object m_oItem;
        /// <summary>
        /// 属性
        /// </summary>
        private Attribute m_oAttribute;
        /// <summary>
        /// フォントコード
        /// </summary>
        private FontCode[] m_arrayFontCode;
        /// <summary>
        /// プライベートフォント
        /// </summary>
        private PrivateFont m_oPrivateFont;
        /// <summary>
        /// 論理フォント
        /// </summary>
        private LogFont m_oLogFont;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        public Font()
        {
            // After construction every part is null. FontBasic, Item, Attribute, PrivateFont and
            // LogFont must be assigned before ToString, IsOutlineFont, TitleText or ParameterText
            // are read, because those members dereference the parts without null checks.
            this.Initialize();
        }

        /// <summary>
        /// 逆シリアル化前に呼ばれる関数
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        [OnDeserializing()]
        protected void OnDeserializing(StreamingContext context)
        {
            // Serializers that honour [OnDeserializing] skip the constructor, so this call gives
            // the fields the same starting values before the stored data is applied.
            this.Initialize();
        }

        /// <summary>
        /// インスタンス変数の初期化
        /// </summary>
        protected void Initialize()
        {
            this.m_oFontBasic = null;
            this.m_oItem = null;
            this.m_oAttribute = null;
            // A null code array means InCharRange treats every character as printable, and the
            // font-code column comes out empty.
            this.m_arrayFontCode = null;
            this.m_oPrivateFont = null;
            this.m_oLogFont = null;
        }

        /// <summary>
        /// 基本情報
        /// </summary>
        public FontBasic FontBasic
        {
            get { return this.m_oFontBasic; }
            set { this.m_oFontBasic = value; }
        }

        /// <summary>
        /// アウトラインorプリンタ内蔵
        /// </summary>
        [XmlElement("OutlineFont", typeof(OutlineFont))]
        [XmlElement("PrinterFont", typeof(PrinterFont))]
        public object Item
        {
            // The two XmlElement attributes map the element name to the runtime type, so only an
            // OutlineFont or a PrinterFont should be stored here; TitleText and ParameterText rely
            // on that.
            get { return this.m_oItem; }
            set { this.m_oItem = value; }
        }

        /// <summary>
        /// 属性
        /// </summary>
        public Attribute Attribute
        {
            get { return this.m_oAttribute; }
            set { this.m_oAttribute = value; }
        }

        /// <summary>
        /// フォントコード
        /// </summary>
        [XmlElement("FontCode")]
        public FontCode[] FontCode
        {
            get { return this.m_arrayFontCode; }
            set { this.m_arrayFontCode = value; }
        }

        /// <summary>
        /// プライベートフォント
        /// </summary>
        public PrivateFont PrivateFont
        {
            get { return this.m_oPrivateFont; }
            set { this.m_oPrivateFont = value; }
        }

        /// <summary>
        /// 論理フォント
        /// </summary>
        public LogFont LogFont
        {
            get { return this.m_oLogFont; }
            set { this.m_oLogFont = value; }
        }

        /// <summary>
        /// プリンタ内蔵フォントか
        /// </summary>
        [XmlIgnore()]
        public bool IsPrinterFont
        {
            get
            {
                // This is the plain negation of IsOutlineFont, so every font type other than
                // Outline and OutlineKanji counts as a printer font, whatever object Item holds.
                return !IsOutlineFont;
            }
        }

        /// <summary>
        /// アウトラインフォントか
        /// </summary>
        [XmlIgnore()]
        public bool IsOutlineFont
        {
            get
            {
                // The decision comes from FontBasic.Type, not from the runtime type of Item, so
                // the two can disagree if they are set inconsistently.
                return FontBasic.Type == EnumFontTypes.Outline
                    || FontBasic.Type == EnumFontTypes.OutlineKanji;
            }
        }

        /// <summary>
        /// ToString用文字列
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // FontBasic and its Name must both be non-null, otherwise this throws.
            return this.FontBasic.Name.ToString();
        }

        /// <summary>
        /// 使用可能文字範囲内の文字か？
        /// </summary>
        /// <param name="str"></param>
        /// <param name="enc"></param>
        /// <returns></returns>
        public bool InCharRange(string str, Encoding enc)
        {
            // For double-byte fonts the range table is not consulted; the only test is whether the
            // encoded byte count equals two bytes per character.
            if (this.Attribute.MultiByte)
            {
                //CR、LFは対象文字から除く
                str = str.Replace("\r", "").Replace("\n", "");
                // Line breaks are stripped first so they never fail the check. Example: two
                // characters that each encode to 2 bytes give 4 == 2*2, which is true; one 1-byte
                // and one 2-byte character give 3 != 4, which is false. An empty or CR/LF-only
                // string gives 0 == 0, which is true.
                return enc.GetByteCount(str) == str.Length * 2;
            }

            // With no ranges defined the font is unrestricted, so any string passes.
            if (this.m_arrayFontCode == null || this.m_arrayFontCode.Length == 0)
            {
                return true;
            }

            //CR、LFは対象文字から除く
            str = str.Replace("\r", "").Replace("\n", "");

            // The whole string is encoded at once and each byte is checked on its own, so every
            // byte of a multi-byte character must fall in some range.
            byte[] byteArrayStr = enc.GetBytes(str);

            foreach (byte bCh in byteArrayStr)
            {
                // Only the first byte of CodeMin and CodeMax is compared, and both bounds are
                // inclusive, so each FontCode needs at least one byte in each array. Example: with
                // ranges 20..7e and a1..df, byte 0x41 matches the first range, while byte 0x80
                // matches neither.
                IEnumerable<FontCode> query = this.m_arrayFontCode.Where(fc => ((fc.CodeMin[0] <= bCh) && (bCh <= fc.CodeMax[0])));
                // The method stops at the first byte that no range covers.
                if (query == null || query.Count() == 0)
                {
                    return false;
                }
            }

            // Reached only when every byte lies in some range, which includes an empty string
            // after CR/LF removal.
            return true;
        }

        #region Parameter

        /// <summary>
        /// フォントコードのパラメータ用文字列
        /// </summary>
        [XmlIgnore()]
        private string ParameterFontCodeText
        {
            get
            {
                if (this.m_arrayFontCode == null)
                {
                    // A null array becomes an empty column in ParameterText, not an exception.
                    return string.Empty;
                }
                // Each range's text is joined with commas, and a comma is added only once
                // something is already in the result. Example: ranges 20..7e and 0a..0a give
                // "20_7e,0a".
                string strResult = string.Empty;
                foreach (FontCode item in this.m_arrayFontCode)
                {
                    if (strResult != string.Empty)
                    {
                        strResult += ",";
                    }
                    strResult += item.ParameterText;
                }
                return strResult;
            }
        }

        /// <summary>
        /// タイトル行
        /// </summary>
        [XmlIgnore()]
        public string TitleText
        {
            get
            {
                // Anything that is not an OutlineFont is cast to PrinterFont. A null Item, or an
                // object of another type, gives a null reference here and the property throws.
                string item = this.m_oItem is OutlineFont ?
                    (this.m_oItem as OutlineFont).TitleText
                    : (this.m_oItem as PrinterFont).TitleText;
                // Six fields, tab-separated, in the same order as ParameterText so that header and
                // data columns match. The fourth column has no part object behind it, so a literal
                // label is used here, while ParameterText fills that column with the comma-joined
                // font codes.
                return string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                    this.m_oFontBasic.TitleText,
                    item,
                    this.m_oAttribute.TitleText,
                    "印字可能フォント",
                    this.m_oPrivateFont.TitleText,
                    this.m_oLogFont.TitleText);
            }

        }

        /// <summary>
        /// データ行
        /// </summary>
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // Same OutlineFont-or-PrinterFont selection as TitleText, with the same
                // requirement on Item.
                string item = this.m_oItem is OutlineFont ?
                    (this.m_oItem as OutlineFont).ParameterText
                    : (this.m_oItem as PrinterFont).ParameterText;
                // The order of the fields must stay identical to TitleText. Each part adds its own
                // number of tab-separated fields, so changing one part's field count shifts every
                // column after it.
                return string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                    this.m_oFontBasic.ParameterText,
                    item,
                    this.m_oAttribute.ParameterText,
                    this.ParameterFontCodeText,
                    this.m_oPrivateFont.ParameterText,
                    this.m_oLogFont.ParameterText);
            }
        }

        #endregion
    }

    /// <summary>
    /// フォント基本情報
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(Namespace = "http://www.telrivia.co.jp/MLV5/FontListSchema")]
    public class FontBasic
    {
        /// <summary>
        /// フォントモデル
        /// </summary>
        private string m_sModel;
        /// <summary>
        /// ドット密度
        /// </summary>
        private int m_nDpm;
        /// <summary>
        /// フォント名
        /// </summary>
        private LocalizeString m_lsName;
        /// <summary>
        /// フォントタイプ
        /// </summary>
        private EnumFontTypes m_eType;
        /// <summary>
        /// 使用可能か
        /// </summary>
        private bool m_bEnable;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        public FontBasic()
        {
            // The defaults are an empty model, Dpm 8, no name, type Ank and disabled.
            this.Initialize();
        }

        /// <summary>
        /// 逆シリアル化前に呼ばれる関数
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        [OnDeserializing()]
        protected void OnDeserializing(StreamingContext context)
        {
            // Restores the same defaults before deserialized data is applied, because the
            // constructor is bypassed in that path.
            this.Initialize();
        }

        /// <summary>
        /// 逆シリアル化後に呼ばれる関数
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <remarks>
        /// 列挙値の検証を行います
        /// </remarks>
        [OnDeserialized()]
        protected void OnDeserialized(StreamingContext context)
        {
            // Runs after the fields are restored and passes the deserialized Type to
            // EnumValidation.DoValidateDefinedEnumValue, so an integer not defined in
            // EnumFontTypes reaches that check. Only serializers that honour [OnDeserialized]
            // trigger it.
            TELRIVIA.MLV5.Common.File.EnumValidation.DoValidateDefinedEnumValue(this.m_eType);
        }

        /// <summary>
        /// インスタンス変数の初期化
        /// </summary>
        protected void Initialize()
        {
            this.m_sModel = string.Empty;
            this.m_nDpm = 8;
            this.m_lsName = null;
            this.m_eType = EnumFontTypes.Ank;
            this.m_bEnable = false;
        }

        /// <summary>
        /// フォントモデル
        /// </summary>
        public string Model
        {
            get { return this.m_sModel; }
            set { this.m_sModel = value; }
        }

        /// <summary>
        /// ドット密度
        /// </summary>
        public int Dpm
        {
            get { return this.m_nDpm; }
            set { this.m_nDpm = value; }
        }

        /// <summary>
        /// フォント名
        /// </summary>
        public LocalizeString Name
        {
            get { return this.m_lsName; }
            set { this.m_lsName = value; }
        }

        /// <summary>
        /// フォントタイプ
        /// </summary>
        public EnumFontTypes Type
        {
            get { return this.m_eType; }
            set { this.m_eType = value; }
        }

        /// <summary>
        /// 使用可能か
        /// </summary>
        public bool Enable
        {
            get { return this.m_bEnable; }
            set { this.m_bEnable = value; }
        }

        /// <summary>
        /// カウンター使用可能か
        /// </summary>
        [XmlIgnore()]
        public bool CanCounter
        {
            get
            {
                // Ank, OcrA, OcrB and Outline qualify. OutlineKanji does not, although
                // IsOutlineFont counts it as an outline font.
                return this.Type == EnumFontTypes.Ank
                    || this.Type == EnumFontTypes.OcrA
                    || this.Type == EnumFontTypes.OcrB
                    || this.Type == EnumFontTypes.Outline;
            }
        }

        #region Parameter

        /// <summary>
        /// タイトル行
        /// </summary>
        [XmlIgnore()]
        public string TitleText
        {
            get
            {
                // Five quoted header labels, tab-separated, in the same order as the values in
                // ParameterText.
                return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
                    "フォントモデル",
                    "ヘッド密度",
                    "フォント名",
                    "フォントタイプ",
                    "有効/無効");
            }

        }

        /// <summary>
        /// データ行
        /// </summary>
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // Each value is wrapped in double quotes. A null Name formats as an empty string,
                // the bool as True or False, and the enum as its member name.
                return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
                     this.m_sModel,
                     this.m_nDpm,
                     this.m_lsName,
                     this.m_eType,
                     this.m_bEnable);
            }
        }
        #endregion
    }

    /// <summary>
    /// アウトラインフォント
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(Namespace = "http://www.telrivia.co.jp/MLV5/FontListSchema")]
    public class OutlineFont
    {
        // フォントサイズ下限
        private int m_nSizeMin;
        // フォントサイズ上限
        private int m_nSizeMax;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        public OutlineFont()
        {
            // Both size bounds start at zero.
            this.Initialize();
        }

        /// <summary>
        /// 逆シリアル化前に呼ばれる関数
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        [OnDeserializing()]
        protected void OnDeserializing(StreamingContext context)
        {
            // Gives the same zeroed bounds before deserialized values are applied.
            this.Initialize();
        }

        /// <summary>
        /// インスタンス変数の初期化
        /// </summary>
        protected void Initialize()
        {
            this.m_nSizeMin = 0;
            this.m_nSizeMax = 0;
        }

        /// <summary>
        /// フォントサイズ下限
        /// </summary>
        public int SizeMin
        {
            get { return this.m_nSizeMin; }
            set { this.m_nSizeMin = value; }
        }

        /// <summary>
        /// フォントサイズ上限
        /// </summary>
        public int SizeMax
        {
            get { return this.m_nSizeMax; }
            set { this.m_nSizeMax = value; }
        }

        #region Parameter

        /// <summary>
        /// タイトル行
        /// </summary>
        [XmlIgnore()]
        public string TitleText
        {
            get
            {
                // Two quoted labels are followed by three extra tabs, so this section spans five
                // tab-separated fields and the last three are empty. ParameterText uses the same
                // layout so the columns stay aligned.
                return string.Format("\"{0}\"\t\"{1}\"\t\t\t",
                    "フォントサイズ下限(dot)",
                    "フォントサイズ上限(dot)");
            }

        }

        /// <summary>
        /// データ行
        /// </summary>
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // The sizes go into the same two quoted columns, followed by the same three empty
                // fields as the header.
                return string.Format("\"{0}\"\t\"{1}\"\t\t\t",
                     this.m_nSizeMin,
                     this.m_nSizeMax);

            }
        }
        #endregion
    }

    /// <summary>
    /// 属性
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(Namespace = "http://www.telrivia.co.jp/MLV5/FontListSchema")]
    public class Attribute
    {
        // 縦書きサポート
        private bool m_bVertical;
        // プロポーショナルサポート
        private bool m_bProportional;
        // 全角文字フォント
        private bool m_bMultiByte;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        public Attribute()
        {
            // All three flags start false, so a new Attribute is horizontal-only, non-proportional
            // and single-byte. That last setting sends InCharRange down the range-table path.
            this.Initialize();
        }

        /// <summary>
        /// 逆シリアル化前に呼ばれる関数
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        [OnDeserializing()]
        protected void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// インスタンス変数の初期化
        /// </summary>
        protected void Initialize()
        {
            // Called from both the constructor and the pre-deserialization callback so the flags
            // have a known value even if the stored data omits them.
            this.m_bVertical = false;
            this.m_bProportional = false;
            this.m_bMultiByte = false;
        }

        /// <summary>
        /// 縦書きサポート
        /// </summary>
        public bool Vertical
        {
            get { return this.m_bVertical; }
            set { this.m_bVertical = value; }
        }

        /// <summary>
        /// プロポーショナルサポート
        /// </summary>
        public bool Proportional
        {
            get { return this.m_bProportional; }
            set { this.m_bProportional = value; }
        }

        /// <summary>
        /// 全角文字フォント
        /// </summary>
        public bool MultiByte
        {
            get { return this.m_bMultiByte; }
            set { this.m_bMultiByte = value; }
        }

        #region Parameter

        /// <summary>
        /// タイトル行
        /// </summary>
        [XmlIgnore()]
        public string TitleText
        {
            get
            {
                // Three quoted labels in the same order as the flag values in ParameterText.
                return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"",
                    "縦書きサポート",
                    "プロポーショナルサポート",
                    "全角文字フォント");
            }

        }

        /// <summary>
        /// データ行
        /// </summary>
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // The booleans format as True or False inside quotes.
                return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"",
                     this.m_bVertical,
                     this.m_bProportional,
                     this.m_bMultiByte);
            }
        }
        #endregion

    }

    /// <summary>
    /// フォントコード
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(Namespace = "http://www.telrivia.co.jp/MLV5/FontListSchema")]
    public class FontCode
    {
        /// <summary>
        /// 文字コード下限
        /// </summary>
        private byte[] m_arrayCodeMin;
        /// <summary>
        /// 文字コード上限
        /// </summary>
        private byte[] m_arrayCodeMax;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        public FontCode()
        {
            // Both bounds start null. ParameterText dereferences them without a null check, and
            // InCharRange indexes them, so both must be set to arrays before use.
            this.Initialize();
        }

        /// <summary>
        /// 逆シリアル化前に呼ばれる関数
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        [OnDeserializing()]
        protected void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// インスタンス変数の初期化
        /// </summary>
        protected void Initialize()
        {
            this.m_arrayCodeMin = null;
            this.m_arrayCodeMax = null;
        }

        /// <summary>
        /// 文字コード下限
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] CodeMin
        {
            get { return this.m_arrayCodeMin; }
            set { this.m_arrayCodeMin = value; }
        }

        /// <summary>
        /// 文字コード上限
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] CodeMax
        {
            get { return this.m_arrayCodeMax; }
            set { this.m_arrayCodeMax = value; }
        }
        #region Parameter

        /// <summary>
        /// データ行
        /// </summary>
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // Empty bound arrays give an empty string instead of failing on the [0] index
                // below.
                if (this.m_arrayCodeMin.Length == 0
                    || this.m_arrayCodeMax.Length == 0)
                {
                    return string.Empty;
                }
                // As in InCharRange, only the first byte of each bound is used. Equal bounds
                // collapse to a single code.
                if (this.m_arrayCodeMin[0] == this.m_arrayCodeMax[0])
                {
                    // Printed as two lowercase hex digits. Example: byte 0x0a gives "0a". The
                    // alignment 0 in the format item adds no padding.
                    return string.Format("{0,0:x2}", this.m_arrayCodeMin[0]);
                }
                // Different bounds give "min_max" in hex. Example: 0x20 and 0x7e give "20_7e".
                return string.Format("{0,0:x2}_{1,0:x2}",
                    this.m_arrayCodeMin[0],
                    this.m_arrayCodeMax[0]);
            }
        }
        #endregion
    }

    /// <summary>
    /// プライベートフォント
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(Namespace = "http://www.telrivia.co.jp/MLV5/FontListSchema")]
    public class PrivateFont
    {
        // プライベートフォントファイル
        private string m_sFontFile;
        // プライベートフォントファイル(プロポーショナル用)
        private string m_sFontFileProportional;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        public PrivateFont()
        {
            // Both file names start empty rather than null.
            this.Initialize();
        }

        /// <summary>
        /// 逆シリアル化前に呼ばれる関数
        /// </summary>
        /// <param name="context">コンテキスト</param>
        /// <remarks>
        /// 変数の初期化を行います
        /// </remarks>
        [OnDeserializing()]
        protected void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// インスタンス変数の初期化
        /// </summary>
        protected void Initialize()
        {
            // Empty strings keep ParameterText from needing null handling, although a null
            // assigned through the setters still formats as an empty value.
            this.m_sFontFile = string.Empty;
            this.m_sFontFileProportional = string.Empty;
        }

        /// <summary>
        /// プライベートフォントファイル
        /// </summary>
        public string FontFile
        {
            get { return this.m_sFontFile; }
            set { this.m_sFontFile = value; }
        }

        /// <summary>
        /// プライベートフォントファイル(プロポーショナル用)
        /// </summary>
        public string FontFileProportional
        {
            get { return this.m_sFontFileProportional; }
            set { this.m_sFontFileProportional = value; }
        }
        #region Parameter

        /// <summary>
        /// タイトル行
        /// </summary>
        [XmlIgnore()]
        public string TitleText
        {
            get
            {
                return string.Format("\"{0}\"\t\"{1}\"",
                    "プライベートフォントファイル",
                    "プライベートフォントファイル(プロポーショナル用)");
            }

        }

        /// <summary>
        /// データ行
        /// </summary>
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // The two file names go into two quoted, tab-separated columns that match the two
                // header labels in TitleText.
                return string.Format("\"{0}\"\t\"{1}\"",
                     this.m_sFontFile,
                     this.m_sFontFileProportional);
            }
        }
        #endregion
    }
}
