/*
 * Holds the values of a Windows LOGFONT structure as a serializable object, plus a second face
 * name for proportional use, so a printer font can be shown with a screen font. The constructor
 * and the OnDeserializing callback both run Initialize, so every field starts from the same
 * defaults however the object is created. TitleText and ParameterText produce a header row and a
 * data row of fifteen tab-separated, double-quoted columns in the same field order. Both rows are
 * left out of XML serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Win32APIs;

namespace TELRIVIA.MLV5.Common.Printer
{
    /// <summary>
    /// 論理フォント(プリンタフォントを画面に表示するWindowsフォントの LOGFONT 値)
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(Namespace = "http://www.telrivia.co.jp/MLV5/FontListSchema")]
    public class LogFont
    {
        /// <summary>
        /// Every property stores and returns its value as given; nothing here checks a range or
        /// converts units, so any sign or size passes straight through.
        /// </summary>
        private int m_nHeight;
        private int m_nWidth;
        private int m_nEscapement;
        private int m_nOrientation;
        private GDI32.FontWeight m_eWeight;
        private bool m_bItalic;
        private bool m_bUnderline;
        private bool m_bStrikeOut;
        private GDI32.LogFontCharSet m_eCharSet;
        private GDI32.FontPrecision m_eOutPrecision;
        private GDI32.FontClipPrecision m_eClipPrecision;
        private GDI32.FontQuality m_eQuality;
        private GDI32.FontPitchAndFamily m_ePitchAndFamily;
        // 書体名
        private string m_sFaceName;
        // 書体名(プロポーショナル用)
        private string m_sFaceNameProportional;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LogFont()
        {
            // Initialize assigns every field, so a new instance never holds null face names; only
            // a setter can put null there.
            this.Initialize();
        }

        /// <summary>
        /// 逆シリアル化前に呼ばれる関数
        /// </summary>
        /// <param name="context">コンテキスト</param>
        [OnDeserializing()]
        protected void OnDeserializing(StreamingContext context)
        {
            // Runtime serialization does not run constructors, so this callback restores the
            // defaults before stored values are applied, and any field absent from the stream
            // keeps its default. XmlSerializer instead calls the public constructor.
            this.Initialize();
        }

        /// <summary>
        /// インスタンス変数の初期化
        /// </summary>
        protected void Initialize()
        {
            // LOGFONT treats a zero height or width as a request for the default size. Zero
            // escapement and orientation mean upright, unrotated text.
            this.m_nHeight = 0;
            this.m_nWidth = 0;
            this.m_nEscapement = 0;
            this.m_nOrientation = 0;
            // These enum defaults ask for normal weight and for the default charset, precision,
            // quality and pitch.
            this.m_eWeight = GDI32.FontWeight.FW_NORMAL;
            this.m_bItalic = false;
            this.m_bUnderline = false;
            this.m_bStrikeOut = false;
            this.m_eCharSet = GDI32.LogFontCharSet.DEFAULT_CHARSET;
            this.m_eOutPrecision = GDI32.FontPrecision.OUT_DEFAULT_PRECIS;
            this.m_eClipPrecision = GDI32.FontClipPrecision.CLIP_DEFAULT_PRECIS;
            this.m_eQuality = GDI32.FontQuality.DEFAULT_QUALITY;
            this.m_ePitchAndFamily = GDI32.FontPitchAndFamily.DEFAULT_PITCH;
            // Face names start empty rather than null, so ParameterText prints them as empty
            // quoted columns.
            this.m_sFaceName = string.Empty;
            this.m_sFaceNameProportional = string.Empty;
        }

        /// <summary>高さ[dot](負数は文字高さ指定)</summary>
        public int Height
        {
            get { return this.m_nHeight; }
            set { this.m_nHeight = value; }
        }

        /// <summary>幅[dot]</summary>
        public int Width
        {
            get { return this.m_nWidth; }
            set { this.m_nWidth = value; }
        }

        /// <summary>文字送り方向の角度</summary>
        public int Escapement
        {
            get { return this.m_nEscapement; }
            set { this.m_nEscapement = value; }
        }

        /// <summary>文字の角度</summary>
        public int Orientation
        {
            get { return this.m_nOrientation; }
            set { this.m_nOrientation = value; }
        }

        /// <summary>太さ</summary>
        public GDI32.FontWeight Weight
        {
            get { return this.m_eWeight; }
            set { this.m_eWeight = value; }
        }

        /// <summary>斜体</summary>
        public bool Italic
        {
            get { return this.m_bItalic; }
            set { this.m_bItalic = value; }
        }

        /// <summary>下線</summary>
        public bool Underline
        {
            get { return this.m_bUnderline; }
            set { this.m_bUnderline = value; }
        }

        /// <summary>取り消し線</summary>
        public bool StrikeOut
        {
            get { return this.m_bStrikeOut; }
            set { this.m_bStrikeOut = value; }
        }

        /// <summary>文字セット</summary>
        public GDI32.LogFontCharSet CharSet
        {
            get { return this.m_eCharSet; }
            set { this.m_eCharSet = value; }
        }

        /// <summary>出力精度</summary>
        public GDI32.FontPrecision OutPrecision
        {
            get { return this.m_eOutPrecision; }
            set { this.m_eOutPrecision = value; }
        }

        /// <summary>クリッピング精度</summary>
        public GDI32.FontClipPrecision ClipPrecision
        {
            get { return this.m_eClipPrecision; }
            set { this.m_eClipPrecision = value; }
        }

        /// <summary>出力品質</summary>
        public GDI32.FontQuality Quality
        {
            get { return this.m_eQuality; }
            set { this.m_eQuality = value; }
        }

        /// <summary>ピッチとファミリ</summary>
        public GDI32.FontPitchAndFamily PitchAndFamily
        {
            get { return this.m_ePitchAndFamily; }
            set { this.m_ePitchAndFamily = value; }
        }

        /// <summary>書体名</summary>
        public string FaceName
        {
            get { return this.m_sFaceName; }
            set { this.m_sFaceName = value; }
        }

        /// <summary>書体名(プロポーショナル用)</summary>
        public string FaceNameProportional
        {
            get { return this.m_sFaceNameProportional; }
            set { this.m_sFaceNameProportional = value; }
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
                // The order of these labels must stay aligned with the arguments of ParameterText,
                // because the two rows correspond only by column position.
                return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"\t\"{7}\"\t\"{8}\"\t\"{9}\"\t\"{10}\"\t\"{11}\"\t\"{12}\"\t\"{13}\"\t\"{14}\"",
                    "高さ(dot)", "幅(dot)", "Escapement", "Orientation", "太さ",
                    "斜体", "下線", "取り消し線", "文字セット", "出力精度",
                    "クリッピング精度", "出力品質", "ピッチとファミリ", "書体名", "書体名(プロポーショナル用)");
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
                // Each value is inserted in its default string form, with no escaping of quotes or
                // tabs: integers as digits, enums through ToString, booleans as True or False. For
                // a fresh instance the first four columns read "0" and the last two are "".
                return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"\t\"{7}\"\t\"{8}\"\t\"{9}\"\t\"{10}\"\t\"{11}\"\t\"{12}\"\t\"{13}\"\t\"{14}\"",
                    this.m_nHeight, this.m_nWidth, this.m_nEscapement, this.m_nOrientation, this.m_eWeight,
                    this.m_bItalic, this.m_bUnderline, this.m_bStrikeOut, this.m_eCharSet, this.m_eOutPrecision,
                    this.m_eClipPrecision, this.m_eQuality, this.m_ePitchAndFamily, this.m_sFaceName, this.m_sFaceNameProportional);
            }
        }
        #endregion
    }
}
