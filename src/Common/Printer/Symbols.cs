/*
 * Holds a symbol list that is read from or written to a file through StreamIO, nested as Symbols,
 * Symbol, SymbolBasic and three range classes. Symbols looks up the first enabled entry of a type,
 * localizes its strings once per instance, and writes parameter files. Each Symbol derives
 * capability flags from the type and group in its SymbolBasic, and checks input bytes against one
 * of three range tables, picked by the Code128 subset for Code128 symbols. Parameter text is built
 * bottom-up: each range renders as hex, ranges join with commas, and Symbol places those lists
 * after SymbolBasic's four quoted columns, separated by tabs.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Linq;

using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.File;

namespace TELRIVIA.MLV5.Common.Printer
{
    // シンボルクラス
    [Serializable()]
    [XmlRoot(Namespace = "http://www.telrivia.example/MLV5/SymbolListSchema", IsNullable = false)]
    public class Symbols
    {
        // プライベート変数
        History[] m_arrayHistory;
        Symbol[] m_arraySymbol;
        /// <summary>
        /// Not carried by runtime serialization; a freshly loaded list therefore always starts
        /// unlocalized and is marked only by Localize.
        /// </summary>
        [NonSerialized] bool m_bLocalized = false;

        // コンストラクタ
        public Symbols()
        {
            Initialize();
        }

        // デシリアライズ時処理
        [System.Runtime.Serialization.OnDeserializing()]
        protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            // Called before a runtime serializer fills fields, so the arrays and flag start from
            // the same state as after the constructor.
            Initialize();
        }

        // 初期化処理
        protected void Initialize()
        {
            m_arrayHistory = null;
            m_arraySymbol = null;
            m_bLocalized = false;
        }

        //===============================================================
        //  プロパティ設定
        //===============================================================
        [XmlElement("Historys")]
        public History[] Historys
        {
            // Each History becomes a repeated Historys element directly under the root element;
            // there is no enclosing list element.
            get { return m_arrayHistory; }
            set { m_arrayHistory = value; }
        }
        [XmlElement("Symbol")]
        public Symbol[] Symbol
        {
            get { return m_arraySymbol; }
            set { m_arraySymbol = value; }
        }
        [XmlIgnore()]
        public Symbol this[string sName]
        {
            get
            {
                EnumSymbolTypes eType;
                // Enum.TryParse matches member names case-sensitively and also accepts numeric
                // strings; a failed parse returns null rather than throwing. E.g. "Code128"
                // resolves to EnumSymbolTypes.Code128 and then goes through the type indexer.
                if (!Enum.TryParse(sName, out eType)) return null;

                return this[eType];
            }
        }
        [XmlIgnore()]
        public Symbol this[EnumSymbolTypes eType]
        {
            get
            {
                 // Disabled entries are skipped and the first enabled match in array order wins,
                 // so duplicate types resolve to the earliest entry; no match gives null.
                 // m_arraySymbol must be non-null and each entry needs a SymbolBasic, or the query
                 // throws.
                 var result = from symbol in m_arraySymbol
                              where ((symbol.SymbolBasic.Type == eType) && symbol.SymbolBasic.Enable)
                              select symbol;

                 return result.FirstOrDefault();
            }
        }

        /// <summary>
        /// ファイルの読み込みと、メモリへの展開
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="format">ファイル形式</param>
        /// <returns></returns>
        static public Symbols Load(string path, FileFormat format)
        {
            Symbols instance = null;
            // FileMode.Open fails on a missing file; FileShare.Read lets other readers share it
            // during the load.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                StreamIO streamIo = new StreamIO(fs, typeof(Symbols), format);
                // A result of another type becomes null through the as cast instead of raising an
                // exception.
                instance = streamIo.Deserialize() as Symbols;
            }
            return instance;
        }

        /// <summary>
        /// ファイルへの保存
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="format">ファイル形式</param>
        public void Save(string path, FileFormat format, bool overwrite = true)
        {
            // Create truncates an existing file, while CreateNew throws IOException when the file
            // is already there.
            FileMode mode = overwrite ? FileMode.Create : FileMode.CreateNew;
            using (FileStream fs = new FileStream(path, mode, FileAccess.Write, FileShare.None))
            {
                StreamIO streamIo = new StreamIO(fs, this.GetType(), format);
                streamIo.Serialize(this);
            }
        }

        /// <summary>
        /// GSセット用グループ名取得
        /// </summary>
        /// <param name="eType"></param>
        /// <returns></returns>
        public EnumSymbolGroup GetGroup(EnumSymbolTypes eType)
        {
            // Goes through the type indexer, so a type present only as disabled entries also
            // reports Unknown.
            var symbol = this[eType];
            if (symbol == null)
            {
                return EnumSymbolGroup.Unknown;
            }

            return symbol.SymbolBasic.Group;
        }

        #region ローカライズ処理
        internal Symbols Localize(LocalizeStrings localizeStrings)
        {
            // Once applied, the table is not run over the same strings again; the instance is
            // returned as is.
            if (m_bLocalized)
            {
                return this;
            }

            // With null input the flag stays false, so a later call can still localize.
            if (localizeStrings != null)
            {
                if (m_arrayHistory != null)
                {
                    foreach (History history in m_arrayHistory)
                    {
                        localizeStrings.Localize(history.Title);
                        localizeStrings.Localize(history.Person);
                        localizeStrings.Localize(history.Comment);
                    }
                }

                if (m_arraySymbol != null)
                {
                    foreach (Symbol symbol in m_arraySymbol)
                    {
                        // Every Symbol must carry a SymbolBasic, or this line throws
                        // NullReferenceException.
                        localizeStrings.Localize(symbol.SymbolBasic.Name);
                    }
                }

                m_bLocalized = true;
            }

            return this;
        }
        #endregion

        // パラメータファイル作成
        #region パラメータファイル作成
        [XmlIgnore()]
        public string TitleText
        {
            get
            {
                // string.Format with no arguments returns the literal unchanged, the fixed quoted
                // history heading.
                return string.Format("\"変更履歴\"");
            }
        }
        [XmlIgnore()]
        private string TitleHistoryText
        {
            get
            {
                if (Historys == null)
                {
                    return string.Empty;
                }

                string result = string.Empty;
                int historyNumber = 0;
                foreach (var item in Historys)
                {
                    // Separator only between entries: two histories give the heading text numbered
                    // 1 and 2, joined by one |.
                    if (result != string.Empty)
                    {
                        result += "|";
                    }
                    result += string.Format("変更履歴{0}", ++historyNumber);
                }

                return result;
            }
        }
        [XmlIgnore()]
        private string ParameterHistoryText
        {
            get
            {
                if (Historys == null)
                {
                    return string.Empty;
                }

                string result = string.Empty;
                if (Historys != null)
                    foreach (var item in Historys)
                    {
                        // Empty ParameterText entries before the first non-empty one add no
                        // separator, since result is still empty when they are appended.
                        if (result != string.Empty)
                        {
                            result += "|";
                        }
                        result += item.ParameterText;
                    }

                return result;
            }
        }
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // The joined history texts are wrapped in one pair of double quotes; no histories
                // give an empty quoted value.
                return string.Format("\"{0}\"", ParameterHistoryText);
            }
        }
        #endregion

        // パラメータファイルの作成
        public void CreateRootParamFile(string sParamFile, System.Text.Encoding Encoding)
        {
            // Opens without append, so any previous file is replaced by the heading line and the
            // quoted history line.
            using (StreamWriter sw = new StreamWriter(sParamFile, false, Encoding))
            {
                // ルートファイル タイトル作成
                System.Text.StringBuilder strTitle = new System.Text.StringBuilder();
                System.Text.StringBuilder strValue = new System.Text.StringBuilder();

                strTitle.Append(TitleText);
                sw.WriteLine(strTitle);

                strValue.Append(ParameterText);
                sw.WriteLine(strValue);
            }
        }

        // パラメータファイルの作成
        public void CreateParamFile(string sParamFile, System.Text.Encoding Encoding)
        {
            using (StreamWriter sw = new StreamWriter(sParamFile, false, Encoding))
            {
                // パラメータファイル タイトル作成
                System.Text.StringBuilder strTitle = new System.Text.StringBuilder();
                System.Text.StringBuilder strValue = new System.Text.StringBuilder();

                // m_arraySymbol must be non-null or foreach throws; an empty array produces an
                // empty file.
                foreach (Symbol symbol in m_arraySymbol)
                {
                    if (strTitle.Length == 0)
                    {
                        // Taken from the first Symbol only, unless its TitleText is empty, in
                        // which case the next symbol is tried.
                        strTitle.Append(symbol.TitleText);
                        sw.WriteLine(strTitle);
                    }

                    // パラメータファイル 値作成
                    strValue.Clear();
                    strValue.Append(symbol.ParameterText);
                    sw.WriteLine(strValue);
                }
            }
        }
    }

    // シンボルクラス
    [Serializable()]
    [XmlType(Namespace = "http://www.telrivia.example/MLV5/SymbolListSchema")]
    public class Symbol
    {
        // プライベート変数
        SymbolBasic m_oSymbolBasic;
        /// <summary>
        /// Three range tables: the Code128 overload of InCharRange picks one by subset, while every
        /// other symbol type uses only the first.
        /// </summary>
        SymbolCode[] m_arraySymbolCode;
        SymbolCode2[] m_arraySymbolCode2;
        SymbolCode3[] m_arraySymbolCode3;

        // コンストラクタ
        public Symbol()
        {
            Initialize();
        }

        // デシリアライズ時処理
        [System.Runtime.Serialization.OnDeserializing()]
        protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            Initialize();
        }

        // 初期化処理
        protected void Initialize()
        {
            m_oSymbolBasic = null;
            m_arraySymbolCode = null;
            m_arraySymbolCode2 = null;
            m_arraySymbolCode3 = null;
        }

        //===============================================================
        //  プロパティ設定
        //===============================================================
        public SymbolBasic SymbolBasic
        {
            get { return m_oSymbolBasic; }
            set { m_oSymbolBasic = value; }
        }
        [XmlElement("SymbolCode")]
        public SymbolCode[] SymbolCode
        {
            get { return m_arraySymbolCode; }
            set { m_arraySymbolCode = value; }
        }
        [XmlElement("SymbolCode2")]
        public SymbolCode2[] SymbolCode2
        {
            get { return m_arraySymbolCode2; }
            set { m_arraySymbolCode2 = value; }
        }
        [XmlElement("SymbolCode3")]
        public SymbolCode3[] SymbolCode3
        {
            get { return m_arraySymbolCode3; }
            set { m_arraySymbolCode3 = value; }
        }
        [XmlIgnore()]
        public bool GuardbarAndDescriptionSupport
        {
            get
            {
                // SymbolBasic must be set; true only for JanEan13, JanEan8, UpcA and UpcA_Printer.
                EnumSymbolTypes eType = this.SymbolBasic.Type;

                return ((eType == EnumSymbolTypes.JanEan13)
                    || (eType == EnumSymbolTypes.JanEan8)
                    || (eType == EnumSymbolTypes.UpcA)
                    || (eType == EnumSymbolTypes.UpcA_Printer));
            }
        }
        [XmlIgnore()]
        public bool RatioSupport
        {
            get
            {
                // Also feeds VariableLength, which treats each of these five types as variable
                // length.
                EnumSymbolTypes eType = this.SymbolBasic.Type;

                return ((eType == EnumSymbolTypes.Codabar)
                    || (eType == EnumSymbolTypes.Code39)
                    || (eType == EnumSymbolTypes.Itf)
                    || (eType == EnumSymbolTypes.Industrial2of5)
                    || (eType == EnumSymbolTypes.Matrix2of5));
            }
        }
        [XmlIgnore()]
        public bool GS1DataBar
        {
            get
            {
                // Matches the seven Gs1DataBar types; HeightSupport and ZoomSupport both return
                // false for them.
                EnumSymbolTypes eType = this.SymbolBasic.Type;

                return ((eType == EnumSymbolTypes.Gs1DataBar_Omnidirectional)
                    || (eType == EnumSymbolTypes.Gs1DataBar_Truncated)
                    || (eType == EnumSymbolTypes.Gs1DataBar_Stacked)
                    || (eType == EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional)
                    || (eType == EnumSymbolTypes.Gs1DataBar_Limited)
                    || (eType == EnumSymbolTypes.Gs1DataBar_Expanded)
                    || (eType == EnumSymbolTypes.Gs1DataBar_ExpandedStacked));
            }
        }
        [XmlIgnore()]
        public bool HeightSupport
        {
            get
            {
                // Barcode group gives true unless the type is a Gs1DataBar one, e.g. Code39 true
                // and Gs1DataBar_Limited false; Composition gives true only for the two Gs1_128
                // composite types; Dimension and any other group give false.
                EnumSymbolGroup eGroup = this.SymbolBasic.Group;

                switch (eGroup)
                {
                    case EnumSymbolGroup.Barcode:
                        {
                            return !GS1DataBar;
                        }
                    case EnumSymbolGroup.Composition:
                        {
                            EnumSymbolTypes eType = this.SymbolBasic.Type;

                            switch (eType)
                            {
                                case EnumSymbolTypes.Gs1_128_CompositeCCAB:
                                case EnumSymbolTypes.Gs1_128_CompositeCCC: return true;
                                default: return false;
                            }
                        }
                    case EnumSymbolGroup.Dimension:
                    default:
                        return false;
                }
            }
        }
        [XmlIgnore()]
        public bool ZoomSupport
        {
            // Depends only on the type, not the group, so it is false for the seven Gs1DataBar
            // types and true for everything else.
            get { return !GS1DataBar; }
        }
        [XmlIgnore()]
        public bool VariableLength
        {
            get
            {
                // Every Dimension or Composition symbol counts as variable length, whatever its
                // type.
                EnumSymbolGroup eGroup = this.SymbolBasic.Group;

                if ((eGroup == EnumSymbolGroup.Dimension)
                    || (eGroup == EnumSymbolGroup.Composition))
                {
                    return true;
                }

                // The five ratio types are variable length in any group.
                if (RatioSupport)
                {
                    return true;
                }

                EnumSymbolTypes eType = this.SymbolBasic.Type;

                if ((eType == EnumSymbolTypes.ShortCodabar)
                    || (eType == EnumSymbolTypes.SatocCodabar)
                    || (eType == EnumSymbolTypes.Code93)
                    || (eType == EnumSymbolTypes.Code128))
                {
                    return true;
                }

                // Remaining fixed-length cases, e.g. JanEan13 in the Barcode group.
                return false;
            }
        }


        public override string ToString()
        {
            // Needs both SymbolBasic and its Name to be non-null, or this throws
            // NullReferenceException.
            return this.SymbolBasic.Name.ToString();
        }

        #region 文字列判別処理
        private bool InCharRange(byte[] chars)
        {
            // An absent or empty table means no restriction, so every byte passes.
            if ((m_arraySymbolCode == null) || (m_arraySymbolCode.Length == 0))
            {
                return true;    // 全文字使用可能
            }

            foreach (byte c in chars)
            {
                // Only element 0 of CodeMin and CodeMax is compared, as an inclusive range, and a
                // byte must fall in at least one range. E.g. ranges 30–39 and 41–5A accept 0x31
                // and 0x41 but reject 0x61 and return false at that byte; empty input returns
                // true.
                var result = from fc in m_arraySymbolCode
                             where ((fc.CodeMin[0] <= c) && (c <= fc.CodeMax[0]))
                             select fc;

                if ((result == null) || (result.Count() == 0))
                {
                    return false;   // 以外
                }
            }

            return true;
        }
        /// <summary>
        /// 使用可能文字チェック処理
        /// </summary>
        /// <param name="chars"></param>
        /// <returns></returns>
        public bool InCharRange2(byte[] chars)
        {
            // Unlike the first and third checks this one is public, so callers can test the second
            // table directly regardless of symbol type.
            if ((m_arraySymbolCode2 == null) || (m_arraySymbolCode2.Length == 0))
            {
                return true;    // 全文字使用可能
            }

            foreach (byte c in chars)
            {
                // Same inclusive first-byte comparison as the first table, here against the second
                // table's ranges.
                var result = from fc in m_arraySymbolCode2
                             where ((fc.CodeMin[0] <= c) && (c <= fc.CodeMax[0]))
                             select fc;

                if ((result == null) || (result.Count() == 0))
                {
                    return false;   // 以外
                }
            }

            return true;
        }
        private bool InCharRange3(byte[] chars)
        {
            // Third table; same rules as the first, with a missing or empty table accepting every
            // byte.
            if ((m_arraySymbolCode3 == null) || (m_arraySymbolCode3.Length == 0))
            {
                return true;    // 全文字使用可能
            }

            foreach (byte c in chars)
            {
                var result = from fc in m_arraySymbolCode3
                             where ((fc.CodeMin[0] <= c) && (c <= fc.CodeMax[0]))
                             select fc;

                if ((result == null) || (result.Count() == 0))
                {
                    return false;   // 以外
                }
            }

            return true;
        }

        // 文字列判別
        public bool InCharRange(byte[] chars, EnumCode128Types code128Type)
        {
            // Every non-Code128 symbol is checked against the first table, whatever code128Type
            // says.
            if (m_oSymbolBasic.Type != EnumSymbolTypes.Code128)
            {
                return InCharRange(chars);   // CODE128系以外
            }
            else
            {
                // CodeC uses the third table, CodeA the first, and any other subset value falls
                // through to the second.
                switch (code128Type)
                {
                    case EnumCode128Types.CodeC:
                        return InCharRange3(chars);
                    case EnumCode128Types.CodeA:
                        return InCharRange(chars);
                    default:
                        return InCharRange2(chars);
                }
            }
        }
        #endregion

        // パラメータファイル作成
        #region パラメータファイル作成
        [XmlIgnore()]
        private string ParameterSymbolCodeText
        {
            get
            {
                // A null table gives an empty column rather than an error; each range still needs
                // non-null bounds for its own ParameterText.
                if (m_arraySymbolCode == null)
                {
                    return string.Empty;
                }

                string result = string.Empty;
                if (m_arraySymbolCode != null)
                    foreach (var item in m_arraySymbolCode)
                    {
                        // Ranges are joined with commas, e.g. 30–39 and a single 2D give 30_39,2d.
                        if (result != string.Empty)
                        {
                            result += ",";
                        }
                        result += item.ParameterText;
                    }

                return result;
            }
        }
        [XmlIgnore()]
        private string ParameterSymbolCode2Text
        {
            get
            {
                // Same comma-joined list, built from the second table.
                if (m_arraySymbolCode2 == null)
                {
                    return string.Empty;
                }

                string result = string.Empty;
                if (m_arraySymbolCode2 != null)
                    foreach (var item in m_arraySymbolCode2)
                    {
                        if (result != string.Empty)
                        {
                            result += ",";
                        }
                        result += item.ParameterText;
                    }

                return result;
            }
        }
        [XmlIgnore()]
        private string ParameterSymbolCode3Text
        {
            get
            {
                // Same comma-joined list, built from the third table.
                if (m_arraySymbolCode3 == null)
                {
                    return string.Empty;
                }

                string result = string.Empty;
                if (m_arraySymbolCode3 != null)
                    foreach (var item in m_arraySymbolCode3)
                    {
                        if (result != string.Empty)
                        {
                            result += ",";
                        }
                        result += item.ParameterText;
                    }

                return result;
            }
        }
        [XmlIgnore()]
        public string TitleText
        {
            get
            {
                // Seven tab-separated columns: SymbolBasic's four quoted headings, then three
                // unquoted headings for the three range tables, in the same order as
                // ParameterText.
                return string.Format("{0}\t{1}\t{2}\t{3}",
                    m_oSymbolBasic.TitleText,
                    "印字可能フォント",
                    "印字可能フォント2",
                    "印字可能フォント3");
            }
        }
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // Same seven columns as TitleText; an absent table leaves its column empty, so
                // every data line keeps the same number of tabs.
                return string.Format("{0}\t{1}\t{2}\t{3}",
                    m_oSymbolBasic.ParameterText,
                    ParameterSymbolCodeText,
                    ParameterSymbolCode2Text,
                    ParameterSymbolCode3Text);
            }
        }
        #endregion
    }

    // シンボル情報クラス
    [Serializable()]
    [XmlType(Namespace = "http://www.telrivia.example/MLV5/SymbolListSchema")]
    public class SymbolBasic
    {
        // プライベート変数
        EnumSymbolGroup m_eGroup;
        EnumSymbolTypes m_eType;
        LocalizeString m_lsName;
        bool m_bEnable;

        // コンストラクタ
        public SymbolBasic()
        {
            Initialize();
        }

        // デシリアライズ時処理
        [System.Runtime.Serialization.OnDeserializing()]
        protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            // Resets both enums to Unknown before a runtime serializer fills the fields.
            Initialize();
        }

        [System.Runtime.Serialization.OnDeserialized()]
        protected void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // Runs after the runtime serializer has filled the fields, so the enum values read
            // from the stream, not the Unknown defaults, are passed to EnumValidation.
            EnumValidation.DoValidateDefinedEnumValue(m_eGroup);
            EnumValidation.DoValidateDefinedEnumValue(m_eType);
        }

        // 初期化処理
        protected void Initialize()
        {
            m_eGroup = EnumSymbolGroup.Unknown;
            m_eType = EnumSymbolTypes.Unknown;
            m_lsName = null;
            m_bEnable = default(bool);
        }

        //===============================================================
        //  プロパティ設定
        //===============================================================
        public EnumSymbolGroup Group
        {
            get { return m_eGroup; }
            set { m_eGroup = value; }
        }
        public EnumSymbolTypes Type
        {
            get { return m_eType; }
            set { m_eType = value; }
        }
        public LocalizeString Name
        {
            get { return m_lsName; }
            set { m_lsName = value; }
        }
        public bool Enable
        {
            get { return m_bEnable; }
            set { m_bEnable = value; }
        }

        #region パラメータファイル作成
        [XmlIgnore()]
        public string TitleText
        {
            get
            {
                return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"",
                    "シンボルグループ", "シンボルタイプ", "シンボル名", "有効/無効");
            }
        }
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // Enums print as member names, the bool as True or False, and the name through its
                // ToString; a null name becomes empty between its quotes. E.g. group Barcode, type
                // Code39, enabled gives "Barcode", "Code39", the name and "True", separated by
                // tabs.
                return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"", m_eGroup, m_eType, m_lsName, m_bEnable);
            }
        }
        #endregion
    }

    // シンボルコード
    [Serializable()]
    [XmlType(Namespace = "http://www.telrivia.example/MLV5/SymbolListSchema")]
    public class SymbolCode
    {
        // プライベート変数
        byte[] m_arrayCodeMin;
        /// <summary>
        /// Inclusive range bounds; the range checks and ParameterText read only element 0 of each
        /// array.
        /// </summary>
        byte[] m_arrayCodeMax;

        // コンストラクタ
        public SymbolCode()
        {
            Initialize();
        }

        // デシリアライズ時処理
        [System.Runtime.Serialization.OnDeserializing()]
        protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            Initialize();
        }

        // 初期化処理
        protected void Initialize()
        {
            m_arrayCodeMin = null;
            m_arrayCodeMax = null;
        }

        //===============================================================
        //  プロパティ設定
        //===============================================================
        [XmlElement(DataType = "hexBinary")]
        public byte[] CodeMin
        {
            // hexBinary makes XmlSerializer read and write the bytes as a string of hex digits.
            get { return m_arrayCodeMin; }
            set { m_arrayCodeMin = value; }
        }
        [XmlElement(DataType = "hexBinary")]
        public byte[] CodeMax
        {
            get { return m_arrayCodeMax; }
            set { m_arrayCodeMax = value; }
        }

        // パラメータファイル作成
        #region パラメータファイル作成
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // Both arrays must be non-null here; an empty bound yields an empty entry in the
                // comma list.
                if ((m_arrayCodeMin.Length == 0) || (m_arrayCodeMax.Length == 0))
                {
                    return string.Empty;
                }
                else if (m_arrayCodeMin[0] == m_arrayCodeMax[0])
                {
                    // Alignment 0 adds no padding and x2 gives two lower-case hex digits, so min
                    // and max both 0x20 give 20.
                    return string.Format("{0,0:x2}", m_arrayCodeMin[0]);
                }
                else
                {
                    // Distinct bounds are joined by an underscore, e.g. 0x41 and 0x5A give 41_5a.
                    return string.Format("{0,0:x2}_{1,0:x2}", m_arrayCodeMin[0], m_arrayCodeMax[0]);
                }
            }
        }
        #endregion
    }

    // シンボルコード
    [Serializable()]
    [XmlType(Namespace = "http://www.telrivia.example/MLV5/SymbolListSchema")]
    public class SymbolCode2
    {
        // プライベート変数
        byte[] m_arrayCodeMin;
        /// <summary>
        /// Same shape as SymbolCode, kept as its own type so the SymbolCode2 elements fill the
        /// second range table.
        /// </summary>
        byte[] m_arrayCodeMax;

        // コンストラクタ
        public SymbolCode2()
        {
            Initialize();
        }

        // デシリアライズ時処理
        [System.Runtime.Serialization.OnDeserializing()]
        protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            Initialize();
        }

        // 初期化処理
        protected void Initialize()
        {
            m_arrayCodeMin = null;
            m_arrayCodeMax = null;
        }

        //===============================================================
        //  プロパティ設定
        //===============================================================
        [XmlElement(DataType = "hexBinary")]
        public byte[] CodeMin
        {
            get { return m_arrayCodeMin; }
            set { m_arrayCodeMin = value; }
        }
        [XmlElement(DataType = "hexBinary")]
        public byte[] CodeMax
        {
            get { return m_arrayCodeMax; }
            set { m_arrayCodeMax = value; }
        }

        // パラメータファイル作成
        #region パラメータファイル作成
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // Needs non-null bounds; an empty one gives an empty entry.
                if ((m_arrayCodeMin.Length == 0) || (m_arrayCodeMax.Length == 0))
                {
                    return string.Empty;
                }
                else if (m_arrayCodeMin[0] == m_arrayCodeMax[0])
                {
                    return string.Format("{0,0:x2}", m_arrayCodeMin[0]);
                }
                else
                {
                    // Formats exactly as SymbolCode does, e.g. 0x30 and 0x39 give 30_39.
                    return string.Format("{0,0:x2}_{1,0:x2}", m_arrayCodeMin[0], m_arrayCodeMax[0]);
                }
            }
        }
        #endregion
    }
    // シンボルコード
    [Serializable()]
    [XmlType(Namespace = "http://www.telrivia.example/MLV5/SymbolListSchema")]
    public class SymbolCode3
    {
        // プライベート変数
        byte[] m_arrayCodeMin;
        /// <summary>
        /// Same shape again, kept separate so the SymbolCode3 elements fill the third range table,
        /// which the CodeC subset uses.
        /// </summary>
        byte[] m_arrayCodeMax;

        // コンストラクタ
        public SymbolCode3()
        {
            Initialize();
        }

        // デシリアライズ時処理
        [System.Runtime.Serialization.OnDeserializing()]
        protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            Initialize();
        }

        // 初期化処理
        protected void Initialize()
        {
            m_arrayCodeMin = null;
            m_arrayCodeMax = null;
        }

        //===============================================================
        //  プロパティ設定
        //===============================================================
        [XmlElement(DataType = "hexBinary")]
        public byte[] CodeMin
        {
            get { return m_arrayCodeMin; }
            set { m_arrayCodeMin = value; }
        }
        [XmlElement(DataType = "hexBinary")]
        public byte[] CodeMax
        {
            get { return m_arrayCodeMax; }
            set { m_arrayCodeMax = value; }
        }

        // パラメータファイル作成
        #region パラメータファイル作成
        [XmlIgnore()]
        public string ParameterText
        {
            get
            {
                // Null bounds throw here; an empty one yields an empty entry.
                if ((m_arrayCodeMin.Length == 0) || (m_arrayCodeMax.Length == 0))
                {
                    return string.Empty;
                }
                else if (m_arrayCodeMin[0] == m_arrayCodeMax[0])
                {
                    // Equal bounds print once, as two lower-case hex digits.
                    return string.Format("{0,0:x2}", m_arrayCodeMin[0]);
                }
                else
                {
                    return string.Format("{0,0:x2}_{1,0:x2}", m_arrayCodeMin[0], m_arrayCodeMax[0]);
                }
            }
        }
        #endregion
    }
}
