/*
 * Describes a printer's built-in font as a serializable object: its dot width and height, the zoom
 * limits for smoothing and bold printing, and the command used for barcode annotation text. The
 * constructor and the OnDeserializing callback share Initialize, so the defaults hold however the
 * object is made. TitleText and ParameterText give matching five-column, tab-separated rows.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Printer
{
    /// <summary>
    /// プリンタ内蔵フォント
    /// </summary>
    [Serializable]
    [XmlTypeAttribute(Namespace = "http://www.telrivia.co.jp/MLV5/FontListSchema")]
    public class PrinterFont
    {
        // 文字幅[dot]
        private int m_nWidth;
        // 文字高さ[dot]
        private int m_nHeight;
        // スムージング可能な拡大率下限(0:スムージング不可)
        private int m_nSmoothingZoomMin;
        // 太字可能な拡大率上限(0:太字不可)
        private int m_nBoldZoomMax;
        // 解説文字(バーコード注釈)用コマンド
        private string m_sDescriptionCommand;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PrinterFont()
        {
            this.Initialize();
        }

        /// <summary>
        /// 逆シリアル化前に呼ばれる関数
        /// </summary>
        /// <param name="context">コンテキスト</param>
        [OnDeserializing()]
        protected void OnDeserializing(StreamingContext context)
        {
            // Runtime deserialization skips constructors, so the defaults are restored here before
            // stored values are applied; fields missing from the stream keep them.
            this.Initialize();
        }

        /// <summary>
        /// インスタンス変数の初期化
        /// </summary>
        protected void Initialize()
        {
            // All numbers start at zero, so a font with no stored limits counts as neither
            // smoothable nor boldable.
            this.m_nWidth = 0;
            this.m_nHeight = 0;
            this.m_nSmoothingZoomMin = 0;
            this.m_nBoldZoomMax = 0;
            // An empty rather than null command keeps the last data column as an empty quoted
            // value.
            this.m_sDescriptionCommand = string.Empty;
        }

        /// <summary>
        /// 文字幅[dot]
        /// </summary>
        public int Width
        {
            get { return this.m_nWidth; }
            set { this.m_nWidth = value; }
        }

        /// <summary>
        /// 文字高さ[dot]
        /// </summary>
        public int Height
        {
            get { return this.m_nHeight; }
            set { this.m_nHeight = value; }
        }

        /// <summary>
        /// スムージング可能な拡大率下限
        /// </summary>
        public int SmoothingZoomMin
        {
            get { return this.m_nSmoothingZoomMin; }
            set { this.m_nSmoothingZoomMin = value; }
        }

        /// <summary>
        /// 太字可能な拡大率上限
        /// </summary>
        public int BoldZoomMax
        {
            get { return this.m_nBoldZoomMax; }
            set { this.m_nBoldZoomMax = value; }
        }

        /// <summary>
        /// 解説文字用コマンド
        /// </summary>
        public string DescriptionCommand
        {
            get { return this.m_sDescriptionCommand; }
            set { this.m_sDescriptionCommand = value; }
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
                // OutlineFont と同じ5列(OutlineFont は2列と空の3列)
                return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
                    "文字幅(dot)",
                    "文字高さ(dot)",
                    "スムージング拡大率下限",
                    "太字拡大率上限",
                    "解説文字コマンド");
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
                // Values appear in the same order as TitleText, with no escaping; a fresh instance
                // gives "0", "0", "0", "0" and "" separated by tabs.
                return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
                    this.m_nWidth,
                    this.m_nHeight,
                    this.m_nSmoothingZoomMin,
                    this.m_nBoldZoomMax,
                    this.m_sDescriptionCommand);
            }
        }
        #endregion
    }
}
