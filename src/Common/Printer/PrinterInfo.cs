/*
 * Holds one printer's capability description, reads it from a file and writes it back through
 * StreamIO (Load and Save), and answers capability questions for that printer. Single settings
 * objects and lists such as templates, speeds, depths and supported fonts and symbols are stored
 * as deserialized, and most list properties hand back empty arrays instead of null. Fonts and
 * Symbols are built on first read by filtering the shared catalogs in ManagerBase against the
 * device resolution and the supported-model lists. The results are cached in fields that nothing
 * here resets except Initialize. The Can* checks and ChangeFont all work from that cached font
 * list, and TitleText and ParameterText flatten the object into matching tab-separated header and
 * value rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Design;

namespace TELRIVIA.MLV5.Common.Printer
{
  /// <summary>
  /// Pairs a catalog symbol with the SupportSymbols entry it was joined to; Symbols uses it as the
  /// intermediate row of its join and then keeps only the symbol.
  /// </summary>
  internal struct SymbolPair<T, T1> 
  {
    public T symbol;
    public T1 supportSymbol;
    public SymbolPair(T symbol, T1 supportSymbol)
    {
      this.symbol = symbol;
      this.supportSymbol = supportSymbol;
    }
  }

	/// <summary>クラス：PrinterInfo クラス</summary>
	[Serializable]
	[XmlRoot(Namespace = "http://schema.example/MLV5/PrinterInfoSchema", IsNullable = false)]
	public class PrinterInfo
	{
		#region フィールド

		/// <summary>変更履歴配列インスタンス</summary>
		private History[] m_arrayHistory;

		/// <summary>プリンタ設定インスタンス</summary>
		private Device m_oDevice;

		/// <summary>印字エリアインスタンス</summary>
		private Area m_oArea;

		/// <summary>センサ設定インスタンス</summary>
		private Sensor m_oSensor;

		/// <summary>テンプレート配列インスタンス</summary>
		private Templates[] m_arrayTemplates;

		/// <summary>用紙設定インスタンス</summary>
		private Design m_oDesign;

		/// <summary>印字速度配列インスタンス</summary>
		private Speeds[] m_arraySpeeds;

		/// <summary>濃度配列インスタンス</summary>
		private Depths[] m_arrayDepths;

		/// <summary>濃度レンジ配列インスタンス</summary>
		private DepthRanges[] m_arrayDepthRanges;

		/// <summary>印字領域情報インスタンス</summary>
		private Print m_oPrint;

		/// <summary>共通コマンドインスタンス</summary>
		private ObjectCommon m_oObjectCommon;

		/// <summary>文字コマンドインスタンス</summary>
		private FontCommand m_oFontCommand;

		/// <summary>シンボルコマンドインスタンス</summary>
		private SymbolCommand m_oSymbolCommand;

		/// <summary>線コマンドインスタンス</summary>
		private LineCommand m_oLineCommand;

		/// <summary>反転コマンドインスタンス</summary>
		private ReverseCommand m_oReverseCommand;

		/// <summary>グラフィックコマンドインスタンス</summary>
		private GraphicCommand m_oGraphicCommand;

		/// <summary>円コマンドインスタンス</summary>
		private ArcCommand m_oArcCommand;

		/// <summary>三角コマンドインスタンス</summary>
		private TriangleCommand m_oTriangleCommand;

		/// <summary>赤処理コマンドインスタンス</summary>
		private RedAreaCommand m_oRedAreaCommand;

		/// <summary>RFIDコマンドインスタンス</summary>
		private RfidCommand m_oRfidCommand;

		/// <summary>サポートフォント配列インスタンス</summary>
		private SupportFonts[] m_arraySupportFonts;

		/// <summary>サポートシンボル配列インスタンス</summary>
		private SupportSymbols[] m_arraySupportSymbols;

		/// <summary>ヘッダコマンドインスタンス</summary>
		private BaseCommands m_oHeaderCommands;

		/// <summary>フッタコマンドインスタンス</summary>
		private BaseCommands m_oFooterCommands;

    /// <summary>ML位置補正インスタンス</summary>
    private MLComponent m_oMLComponent;

    /// <summary>プリンタ情報ローカライズ済み判定フィールド</summary>
    [NonSerialized]
    private bool m_bLocalized;

    /// <summary>
    /// Cache behind Fonts: null means not yet computed; once set, even to an empty array, it is
    /// returned on every later read until Initialize clears it, so changing Device or SupportFonts
    /// afterwards does not change Fonts.
    /// </summary>
    [NonSerialized]
    private Font[] m_arrayFonts;

    /// <summary>
    /// Cache behind Symbols, filled on first read and reused the same way until Initialize clears
    /// it.
    /// </summary>
    [NonSerialized]
    private Symbol[] m_arraySymbols;

		#endregion

		/// <summary>コンストラクタ</summary>
		public PrinterInfo()
		{
			/////////////////////////////
			// フィールドの初期化
			/////////////////////////////
			this.Initialize();
		}

    /// <summary>逆シリアル化イベント ハンドラ</summary>
    [System.Runtime.Serialization.OnDeserializing]
    protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
    {
      //フィールドの初期化
      this.Initialize();
      return;
    }

    /// <summary>フィールド値を初期化します。</summary>
    protected void Initialize()
    {
      /////////////////////////////
      // フィールドの初期化
      /////////////////////////////
      // 変更履歴配列
      this.m_arrayHistory = null;
      // プリンタ設定
      this.m_oDevice = null;
      // 印字エリア
      this.m_oArea = null;
      // センサ設定
      this.m_oSensor = null;
      // テンプレート配列
      this.m_arrayTemplates = null;
      // 用紙設定
      this.m_oDesign = null;
      // 印字速度配列
      this.m_arraySpeeds = null;
      // 濃度配列
      this.m_arrayDepths = null;
      // 濃度レンジ配列
      this.m_arrayDepthRanges = null;
      // 印字領域情報
      this.m_oPrint = null;
      // 共通コマンド
      this.m_oObjectCommon = null;
      // 文字コマンド
      this.m_oFontCommand = null;

      // シンボルコマンド
      this.m_oSymbolCommand = null;
      // 線コマンド
      this.m_oLineCommand = null;

      // 反転コマンド
      this.m_oReverseCommand = null;
      // グラフィックコマンド
      this.m_oGraphicCommand = null;
      // 円コマンド
      this.m_oArcCommand = null;

      // 三角コマンド
      this.m_oTriangleCommand = null;
      // 赤処理コマンド
      this.m_oRedAreaCommand = null;

      // RFIDコマンド
      this.m_oRfidCommand = null;
      // サポートフォント配列
      this.m_arraySupportFonts = null;

      // サポートシンボル配列
      this.m_arraySupportSymbols = null;
      // ヘッダコマンド
      this.m_oHeaderCommands = null;

      // フッタコマンド
      this.m_oFooterCommands = null;

      this.m_oMLComponent = null;

      // Cleared so that a newly built or deserialized object is localized again on its first
      // Localize call that supplies strings.
      this.m_bLocalized = false;

      // Null caches make Fonts and Symbols recompute from the current catalogs on their next read.
      this.m_arrayFonts = null;
      this.m_arraySymbols = null;
    }

		#region プロパティ

		/// <summary>プロパティ：変更履歴配列プロパティ</summary>
		/// <value>変更履歴配列</value>
		[XmlElement("Historys")]
		public History[] Historys
		{
			set
			{
				// 変数へ退避
				this.m_arrayHistory = value;
			}
			get
			{
				return this.m_arrayHistory;
			}
		}

		/// <summary>プロパティ：プリンタ設定プロパティ</summary>
		/// <value>プリンタ設定</value>
		public Device Device
		{
			set
			{
				// 変数へ退避
				this.m_oDevice = value;
			}
			get
			{
				return this.m_oDevice;
			}
		}

		/// <summary>プロパティ：印字エリアプロパティ</summary>
		/// <value>印字エリア</value>
		public Area Area
		{
			set
			{
				// 変数へ退避
				this.m_oArea = value;
			}
			get
			{
				return this.m_oArea;
			}
		}

		/// <summary>プロパティ：センサ設定プロパティ</summary>
		/// <value>センサ設定</value>
		public Sensor Sensor
		{
			set
			{
				// 変数へ退避
				this.m_oSensor = value;
			}
			get
			{
				return this.m_oSensor;
			}
		}

		/// <summary>プロパティ：テンプレート配列プロパティ</summary>
		/// <value>テンプレート配列</value>
		[XmlElement("Templates")]
		public Templates[] Templates
		{
			set
			{
				// 変数へ退避
				this.m_arrayTemplates = value;
			}
			get
			{
				// Returns a new empty array when the field is null, so callers can loop without a
				// null check; the field itself stays null, and Localize reads the field directly.
				if (this.m_arrayTemplates == null)
					return new Templates[0];
				return this.m_arrayTemplates;
			}
		}

		/// <summary>プロパティ：用紙設定プロパティ</summary>
		/// <value>用紙設定</value>
		public Design Design
		{
			set
			{
				// 変数へ退避
				this.m_oDesign = value;
			}
			get
			{
				return this.m_oDesign;
			}
		}

		/// <summary>プロパティ：印字速度配列プロパティ</summary>
		/// <value>印字速度配列</value>
		[XmlElement("Speeds")]
		public Speeds[] Speeds
		{
			set
			{
				// 変数へ退避
				this.m_arraySpeeds = value;
			}
			get
			{
				// Same empty-array substitution as Templates; SpeedSupport reads the field
				// instead, so an unset list and an empty list both give false there.
				if (this.m_arraySpeeds == null)
					return new Speeds[0];
				return this.m_arraySpeeds;
			}
		}

		/// <summary>プロパティ：濃度配列プロパティ</summary>
		/// <value>濃度配列</value>
		[XmlElement("Depths")]
		public Depths[] Depths
		{
			set
			{
				// 変数へ退避
				this.m_arrayDepths = value;
			}
			get
			{
				if (this.m_arrayDepths == null)
					return new Depths[0];
				return this.m_arrayDepths;
			}
		}

		/// <summary>プロパティ：濃度レンジ配列プロパティ</summary>
		/// <value>濃度レンジ配列</value>
		[XmlElement("DepthRanges")]
		public DepthRanges[] DepthRanges
		{
			set
			{
				// 変数へ退避
				this.m_arrayDepthRanges = value;
			}
			get
			{
				if (this.m_arrayDepthRanges == null)
					return new DepthRanges[0];
				return this.m_arrayDepthRanges;
			}
		}

		/// <summary>プロパティ：印字領域情報プロパティ</summary>
		/// <value>印字領域情報</value>
		public Print Print
		{
			set
			{
				// 変数へ退避
				this.m_oPrint = value;
			}
			get
			{
				return this.m_oPrint;
			}
		}

		/// <summary>プロパティ：共通コマンドプロパティ</summary>
		/// <value>共通コマンド</value>
		public ObjectCommon ObjectCommon
		{
			set
			{
				// 変数へ退避
				this.m_oObjectCommon = value;
			}
			get
			{
				return this.m_oObjectCommon;
			}
		}

		/// <summary>プロパティ：文字コマンドプロパティ</summary>
		/// <value>文字コマンド</value>
		public FontCommand FontCommand
		{
			set
			{
				// 変数へ退避
				this.m_oFontCommand = value;
			}
			get
			{
				return this.m_oFontCommand;
			}
		}

		/// <summary>プロパティ：シンボルコマンドプロパティ</summary>
		/// <value>シンボルコマンド</value>
		public SymbolCommand SymbolCommand
		{
			set
			{
				// 変数へ退避
				this.m_oSymbolCommand = value;
			}
			get
			{
				return this.m_oSymbolCommand;
			}
		}

		/// <summary>プロパティ：線コマンドプロパティ</summary>
		/// <value>線コマンド</value>
		public LineCommand LineCommand
		{
			set
			{
				// 変数へ退避
				this.m_oLineCommand = value;
			}
			get
			{
				return this.m_oLineCommand;
			}
		}

		/// <summary>プロパティ：反転コマンドプロパティ</summary>
		/// <value>反転コマンド</value>
		public ReverseCommand ReverseCommand
		{
			set
			{
				// 変数へ退避
				this.m_oReverseCommand = value;
			}
			get
			{
				return this.m_oReverseCommand;
			}
		}

		/// <summary>プロパティ：グラフィックコマンドプロパティ</summary>
		/// <value>グラフィックコマンド</value>
		public GraphicCommand GraphicCommand
		{
			set
			{
				// 変数へ退避
				this.m_oGraphicCommand = value;
			}
			get
			{
				return this.m_oGraphicCommand;
			}
		}

		/// <summary>プロパティ：円コマンドプロパティ</summary>
		/// <value>円コマンド</value>
		public ArcCommand ArcCommand
		{
			set
			{
				// 変数へ退避
				this.m_oArcCommand = value;
			}
			get
			{
				return this.m_oArcCommand;
			}
		}

		/// <summary>プロパティ：三角コマンドプロパティ</summary>
		/// <value>三角コマンド</value>
		public TriangleCommand TriangleCommand
		{
			set
			{
				// 変数へ退避
				this.m_oTriangleCommand = value;
			}
			get
			{
				return this.m_oTriangleCommand;
			}
		}

		/// <summary>プロパティ：赤処理コマンドプロパティ</summary>
		/// <value>赤処理コマンド</value>
		public RedAreaCommand RedAreaCommand
		{
			set
			{
				// 変数へ退避
				this.m_oRedAreaCommand = value;
			}
			get
			{
				return this.m_oRedAreaCommand;
			}
		}

		/// <summary>プロパティ：RFIDコマンドプロパティ</summary>
		/// <value>RFIDコマンド</value>
		public RfidCommand RfidCommand
		{
			set
			{
				// 変数へ退避
				this.m_oRfidCommand = value;
			}
			get
			{
				return this.m_oRfidCommand;
			}
		}

		/// <summary>プロパティ：サポートフォント配列プロパティ</summary>
		/// <value>サポートフォント配列</value>
		[XmlElement("SupportFonts")]
		public SupportFonts[] SupportFonts
		{
			set
			{
        this.m_arraySupportFonts = value;
			}
			get
			{
				// Fonts reads m_arraySupportFonts directly rather than this property, so an unset
				// list and an empty list both end up as no fonts.
				if (this.m_arraySupportFonts == null)
					return new SupportFonts[0];
				return this.m_arraySupportFonts;
			}
		}

		/// <summary>プロパティ：サポートシンボル配列プロパティ</summary>
		/// <value>サポートシンボル配列</value>
		[XmlElement("SupportSymbols")]
		public SupportSymbols[] SupportSymbols
		{
			set
			{        
        this.m_arraySupportSymbols = value;
			}
			get
			{
				if (this.m_arraySupportSymbols == null)
					return new SupportSymbols[0];
				return this.m_arraySupportSymbols;
			}
		}

		/// <summary>プロパティ：ヘッダコマンドプロパティ</summary>
		/// <value>ヘッダコマンド</value>
		public BaseCommands HeaderCommands
		{
			set
			{
				// ヘッダコマンドの場合は、無条件で退避

				// 変数へ退避
				this.m_oHeaderCommands = value;
			}
			get
			{
				return this.m_oHeaderCommands;
			}
		}

		/// <summary>プロパティ：フッタコマンドプロパティ</summary>
		/// <value>フッタコマンド</value>
		public BaseCommands FooterCommands
		{
			set
			{
				// フッタコマンドの場合は、無条件で退避

				// 変数へ退避
				this.m_oFooterCommands = value;
			}
			get
			{
				return this.m_oFooterCommands;
			}
		}

		/// <summary>プロパティ：ML位置補正プロパティ</summary>
		/// <value>ML位置補正</value>
    public MLComponent MLComponent
    {
      set
      {
        // とくに処理は不要
        this.m_oMLComponent = value;
      }
      get
      {
        return this.m_oMLComponent;
      }
    }

    /// <summary>
    /// True only when at least one speed entry is loaded; it reads the field, so a null list counts
    /// as unsupported.
    /// </summary>
    [XmlIgnore]
    public bool SpeedSupport
    {
      get
      {
        if (this.m_arraySpeeds == null)
          return false;
        return this.m_arraySpeeds.Count() > 0;
      }
    }

    /// <summary>
    /// Same rule as SpeedSupport, applied to the depth list.
    /// </summary>
    [XmlIgnore]
    public bool DepthSupport
    {
      get
      {
        if (this.m_arrayDepths == null)
          return false;
        return this.m_arrayDepths.Count() > 0;
      }
    }

    /// <summary>
    /// Same rule as SpeedSupport, applied to the depth-range list.
    /// </summary>
    [XmlIgnore]
    public bool DepthRangeSupport
    {
      get
      {
        if (this.m_arrayDepthRanges == null)
          return false;
        return this.m_arrayDepthRanges.Count() > 0;
      }
    }

    [XmlIgnore]
    public Font[] Fonts
    {
      get
      {
        // Once computed, the cached array is returned as is, including an empty one.
        if (this.m_arrayFonts != null)
          return this.m_arrayFonts;

        // Keeps enabled catalog fonts whose Dpm equals the device's Dpm or is 0, so an entry with
        // 0 passes for any device; Device must be set before the first read.
        var query = from font in ManagerBase.m_oFonts.Font
                    where (font.FontBasic.Dpm == this.Device.Dpm || font.FontBasic.Dpm == 0) && font.FontBasic.Enable == true
                    select font;

        // When no font passes the filter or SupportFonts is unset, an empty array is cached, so
        // later reads return empty without querying again.
        if (query.Count() > 0 && this.m_arraySupportFonts != null)
        {
          // The inner join on Model keeps catalog order and drops fonts whose model is not listed;
          // a model listed twice in SupportFonts yields that font twice.
          var query2 = from font in query
                       join supportFont in this.m_arraySupportFonts on font.FontBasic.Model equals supportFont.Model
                       select font;

          this.m_arrayFonts = query2.ToArray();                           
        }
        else
          this.m_arrayFonts = new Font[0];

        return this.m_arrayFonts;
      }
    }

    [XmlIgnore]
    public Font[] DescriptionFonts
    {
      get
      {
        // Recomputed on every read from the cached Fonts; the && makes the PrinterFont cast happen
        // only for printer fonts, and fonts whose DescriptionCommand is empty are left out.
        var query = from font in Fonts
                    where font.IsPrinterFont && (font.Item as PrinterFont).DescriptionCommand != string.Empty
                    select font;

        return query.ToArray();
      }
    }

    [XmlIgnore]
    public Symbol[] Symbols
    {
      get
      {
        // Later reads return this cache, so changes to SupportSymbols after the first read are not
        // seen; unlike Fonts, no resolution filter applies to symbols.
        if (this.m_arraySymbols != null)
          return this.m_arraySymbols;

        // Keeps the enabled symbols whose Type is listed in SupportSymbols and caches the result
        // after the first call. This reads through the SupportSymbols property, which
        // substitutes an empty array.
        var query = from symbol in ManagerBase.m_oSymbols.Symbol
                    join supportSymbol in this.SupportSymbols on symbol.SymbolBasic.Type equals supportSymbol.Type
                    select new SymbolPair<Symbol, SupportSymbols>(symbol, supportSymbol) into a
                    where a.symbol.SymbolBasic.Enable == true
                    select a.symbol;

        this.m_arraySymbols = query.ToArray();

        return this.m_arraySymbols;
      }
    }

		#endregion //プロパティ

		/// <summary>プロパティ：タイトル文字列プロパティ</summary>
		/// <value>タイトル文字列</value>
		[XmlIgnore]
		public string TitleText
		{
      // Builds 27 tab-separated column headers in the same order as ParameterText, so each header
      // lines up with its value; list columns use fixed labels, and every single-object property
      // read here must be non-null or reading its TitleText throws.
      get
      {
			// タイトル文字列作成
        return string.Format(
          "{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}\t{12}\t{13}\t{14}\t{15}\t{16}\t{17}\t{18}\t{19}\t{20}\t{21}\t{22}\t{23}\t{24}\t{25}\t{26}",
          "変更履歴",
          this.Device.TitleText,
          this.Area.TitleText,
          this.Sensor.TitleText,
          "テンプレート",
          this.Design.TitleText,
          "印字速度",
          "印字速度解説",
          "印字濃度",
          "印字濃度解説",
          "印字濃度レンジ",
          this.Print.TitleText,
          this.ObjectCommon.TitleText,
          this.FontCommand.TitleText,
          this.SymbolCommand.TitleText,
          this.LineCommand.TitleText,
          this.ReverseCommand.TitleText,
          this.GraphicCommand.TitleText,
          this.ArcCommand.TitleText,
          this.TriangleCommand.TitleText,
          this.RedAreaCommand.TitleText,
          this.RfidCommand.TitleText,
          "サポートフォント",
          "サポートシンボル",
          "ヘッダコマンド",
          "フッタコマンド",
          this.MLComponent.TitleText
        );
      }
		}

		/// <summary>プロパティ：変更履歴タイトル文字列プロパティ</summary>
		/// <value>変更履歴タイトル文字列</value>
		[XmlIgnore]
		private string TitleHistoryText
		{
			// Only a null Historys gives an empty string, because this getter does not substitute
			// an empty array; an empty array gives just a pair of quotes.
			get
			{
				// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// 履歴が設定されていない場合は空文字
				if (this.Historys == null)
					return "";

				// 履歴タイトル文字列作成
				string strResult = "";
				int i = 0;
				foreach (History oHistory in this.Historys)
				{
					if (strResult != "")
						strResult += "|";
					// Pre-increment numbers the labels from 1, so three entries give the three
					// numbered labels joined by '|' inside one pair of quotes.
					strResult += string.Format("変更履歴{0}", ++i);
				}
				return "\"" + strResult + "\"";
			}
		}

		/// <summary>プロパティ：変更履歴パラメータ文字列プロパティ</summary>
		/// <value>変更履歴パラメータ文字列</value>
		[XmlIgnore]
		private string ParameterHistoryText
		{
			// Joins each history's ParameterText with '|' inside one pair of quotes, in the same
			// order as the labels from TitleHistoryText; an entry with empty text, added while
			// strResult is still empty, adds no separator.
			get
			{
				// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// 履歴が設定されていない場合は空文字
				if (this.Historys == null)
					return "";

				// 履歴パラメータ文字列作成
				string strResult = "";
				foreach (History oHistory in this.Historys)
				{
					if (strResult != "")
						strResult += "|";
					strResult += oHistory.ParameterText;
				}
				return "\"" + strResult + "\"";
			}
		}

		/// <summary>プロパティ：テンプレートタイトル文字列プロパティ</summary>
		/// <value>テンプレートタイトル文字列</value>
		[XmlIgnore]
		private string TitleTemplatesText
		{
			// Templates never returns null, so this check does not fire, and an unset list yields
			// a pair of quotes; otherwise this works like TitleHistoryText.
			get
			{	// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// テンプレートが設定されていない場合は空文字
				if (this.Templates == null)
					return "";

				// テンプレートタイトル文字列作成
				string strResult = "";
				int i = 0;
				foreach (Templates oTemplates in this.Templates)
				{
					if (strResult != "")
						strResult += "|";
					strResult += string.Format("テンプレート{0}", ++i);
				}
				return "\"" + strResult + "\"";
			}
		}

		/// <summary>プロパティ：テンプレートパラメータ文字列プロパティ</summary>
		/// <value>テンプレートパラメータ文字列</value>
		[XmlIgnore]
		private string ParameterTemplatesText
		{
			// Joins each template's ParameterText with '|' and quotes the result, in the order of
			// TitleTemplatesText.
			get
			{
				// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// テンプレートが設定されていない場合は空文字
				if (this.Templates == null)
					return "";

				// テンプレートパラメータ文字列作成
				string strResult = "";
				foreach (Templates oTemplates in this.Templates)
				{
					if (strResult != "")
						strResult += "|";
					strResult += oTemplates.ParameterText;
				}
				return "\"" + strResult + "\"";
			}
		}

		/// <summary>プロパティ：印字速度パラメータ文字列プロパティ</summary>
		/// <value>印字速度パラメータ文字列</value>
		[XmlIgnore]
		private string ParameterSpeedText
		{
			// Comma-joined and unquoted, unlike the history and template columns; speeds whose
			// values print as 2, 3 and 4 give 2,3,4, and an unset list gives an empty string
			// through the substituted empty array.
			get
			{
				// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// 印字速度が設定されていない場合は空文字
				if (this.Speeds == null)
					return "";

				// 印字速度パラメータ文字列作成
				string strResult = "";
				foreach (Speeds oTelriVia in this.Speeds)
				{
					if (strResult != "")
						strResult += ",";
					strResult += oTelriVia.Speed;
				}
				return strResult;
			}
		}

		/// <summary>プロパティ：印字速度解説パラメータ文字列プロパティ</summary>
		/// <value>印字速度解説パラメータ文字列</value>
		[XmlIgnore]
		private string ParameterSpeedDescription
		{
			// Descriptions follow the order of ParameterSpeedText, so the n-th description belongs
			// to the n-th speed.
			get
			{
				// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// 印字速度が設定されていない場合は空文字
				if (this.Speeds == null)
					return "";

				// 印字速度解説パラメータ文字列作成
				string strResult = "";
				foreach (Speeds oTelriviaDescription in this.Speeds)
				{
					if (strResult != "")
						strResult += ",";
					strResult += oTelriviaDescription.Description;
				}
				return strResult;
			}
		}

		/// <summary>プロパティ：濃度パラメータ文字列プロパティ</summary>
		/// <value>濃度パラメータ文字列</value>
		[XmlIgnore]
		private string ParameterDepthText
		{
			// Comma-joined depth values, built the same way as the speed column.
			get
			{
				// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// 印字濃度が設定されていない場合は空文字
				if (this.Depths == null)
					return "";

				// 印字濃度パラメータ文字列作成
				string strResult = "";
				foreach (Depths oDarkness in this.Depths)
				{
					if (strResult != "")
						strResult += ",";
					strResult += oDarkness.Depth;
				}
				return strResult;
			}
		}

		/// <summary>プロパティ：印字濃度解説パラメータ文字列プロパティ</summary>
		/// <value>印字濃度解説パラメータ文字列</value>
		[XmlIgnore]
		private string ParameterDepthDescription
		{
			// Depth descriptions in the same order as ParameterDepthText.
			get
			{
				// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// 印字濃度が設定されていない場合は空文字
				if (this.Depths == null)
					return "";

				// 印字濃度解説パラメータ文字列作成
				string strResult = "";
				foreach (Depths oDarknessDescription in this.Depths)
				{
					if (strResult != "")
						strResult += ",";
					strResult += oDarknessDescription.Description;
				}
				return strResult;
			}
		}

		/// <summary>プロパティ：印字濃度レンジパラメータ文字列プロパティ</summary>
		/// <value>印字濃度レンジパラメータ文字列</value>
		[XmlIgnore]
		private string ParameterDepthRangeText
		{
			// Comma-joined depth ranges; an unset list gives an empty string.
			get
			{
				// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// 印字濃度レンジが設定されていない場合は空文字
				if (this.DepthRanges == null)
					return "";

				// 印字濃度レンジパラメータ文字列作成
				string strResult = "";
				foreach (DepthRanges oDarknessRange in this.DepthRanges)
				{
					if (strResult != "")
						strResult += ",";
					strResult += oDarknessRange.Range;
				}
				return strResult;
			}
		}

		/// <summary>プロパティ：サポートフォントパラメータ文字列プロパティ</summary>
		/// <value>サポートフォントパラメータ文字列</value>
		[XmlIgnore]
		private string ParameterSupportFontText
		{
			// Lists the supported font models, comma-separated; these are the models that Fonts
			// joins on.
			get
			{
				// 入力チェック
				// ライブラリ情報の場合は、入力チェック不要

				// サポートフォントが設定されていない場合は空文字
				if (this.SupportFonts == null)
					return "";

				// サポートフォントパラメータ文字列作成
				string strResult = "";
				foreach (SupportFonts oSupportFont in this.SupportFonts)
				{
					if (strResult != "")
						strResult += ",";
					strResult += oSupportFont.Model;
				}
				return strResult;
			}
		}

		/// <summary>プロパティ：サポートシンボルパラメータ文字列プロパティ</summary>
		/// <value>サポートシンボルパラメータ文字列</value>
		[XmlIgnore]
		private string ParameterSupportSymbolText
		{
			// Lists the supported symbol types, comma-separated; these are the keys that Symbols
			// joins on.
			get
			{
				// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// サポートシンボルが設定されていない場合は空文字
				if (this.SupportSymbols == null)
					return "";

				// サポートシンボルパラメータ文字列作成
				string strResult = "";
				foreach (SupportSymbols oSupportSymbol in this.SupportSymbols)
				{
					if (strResult != "")
						strResult += ",";
					strResult += oSupportSymbol.Type;
				}
				return strResult;
			}
		}

		/// <summary>プロパティ：パラメータ文字列プロパティ</summary>
		/// <value>パラメータ文字列</value>
		[XmlIgnore]
		public string ParameterText
		{
			// Emits 27 tab-separated values in the column order of TitleText; the header and
			// footer columns here come from HeaderCommands and FooterCommands, whose titles are
			// fixed labels, so those two must also be set before this is read.
			get
			{
				// プリンタ情報の処理なので、プロパティ値のチェックは行わない

				// パラメータ文字列作成
        return string.Format(
          "{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}\t{12}\t{13}\t{14}\t{15}\t{16}\t{17}\t{18}\t{19}\t{20}\t{21}\t{22}\t{23}\t{24}\t{25}\t{26}",
          this.ParameterHistoryText,
          this.Device.ParameterText,
          this.Area.ParameterText,
          this.Sensor.ParameterText,
          this.ParameterTemplatesText,
          this.Design.ParameterText,
          this.ParameterSpeedText,
          this.ParameterSpeedDescription,
          this.ParameterDepthText,
          this.ParameterDepthDescription,
          this.ParameterDepthRangeText,
          this.Print.ParameterText,
          this.ObjectCommon.ParameterText,
          this.FontCommand.ParameterText,
          this.SymbolCommand.ParameterText,
          this.LineCommand.ParameterText,
          this.ReverseCommand.ParameterText,
          this.GraphicCommand.ParameterText,
          this.ArcCommand.ParameterText,
          this.TriangleCommand.ParameterText,
          this.RedAreaCommand.ParameterText,
          this.RfidCommand.ParameterText,
          this.ParameterSupportFontText,
          this.ParameterSupportSymbolText,
          this.HeaderCommands.ParameterText,
          this.FooterCommands.ParameterText,
          this.MLComponent.ParameterText
          );
			}
		}

    /// <summary>プリンタ情報ファイルからプリンタ情報を読み込みます。</summary>
    /// <param name="path">プリンタ情報ファイルのパス</param>
    /// <param name="format">プリンタ情報ファイルフォーマット</param>
    /// <returns>プリンタ情報</returns>
    public static PrinterInfo Load(string path, TELRIVIA.MLV5.Common.File.FileFormat format)
    {
      // Stays null if the deserialized object is not a PrinterInfo, because the result is cast
      // with as.
      PrinterInfo info = null;
      // Opens the file read-only and lets other readers share it; with FileMode.Open, a missing
      // file makes the FileStream constructor throw.
      using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
      {
        TELRIVIA.MLV5.Common.File.StreamIO file = new TELRIVIA.MLV5.Common.File.StreamIO(fs, typeof(PrinterInfo), format);
        // Load does not localize the result; Localize is a separate step.
        info = file.Deserialize() as PrinterInfo;
      }
      return info;
    }

    /// <summary>
    /// プリンタ情報オブジェクトの内容をXML形式形式で指定したファイルに保存します。指定したファイルが存在する場合は上書きします。
    /// </summary>
    /// <param name="path">保存先のファイル名</param>
    /// <param name="format">保存先のフォーマット</param>
    /// <param name="overwrite">上書きを許可する場合に true（初期値）</param>
    public void Save(string path, TELRIVIA.MLV5.Common.File.FileFormat format, bool overwrite = true)
    {
      // Create truncates an existing file; CreateNew makes the FileStream constructor throw an
      // IOException when the file already exists.
      System.IO.FileMode mode = overwrite ? System.IO.FileMode.Create : System.IO.FileMode.CreateNew;
      // FileShare.None blocks any other access to the file until the using block disposes the
      // stream.
      using (System.IO.FileStream fs = new System.IO.FileStream(path, mode, System.IO.FileAccess.Write, System.IO.FileShare.None))
      {
        // GetType lets an instance of a derived class serialize as its own type.
        TELRIVIA.MLV5.Common.File.StreamIO file = new TELRIVIA.MLV5.Common.File.StreamIO(fs, this.GetType(), format);
        file.Serialize(this);
      }
    }

    /// <summary>
    /// Returns the first template with the given Id in list order, or null when none matches or no
    /// templates are loaded.
    /// </summary>
    public Templates GetTemplate(int nTemplateId)
    {
      var query = from Templates oTemplate in this.Templates
                  where oTemplate.Id == nTemplateId
                  select oTemplate;

      return query.FirstOrDefault();
    }

    /// <summary>
    /// Filters the cached Symbols by group, keeping their order, and returns a new array on each
    /// call.
    /// </summary>
    public Symbol[] GetSymbols(EnumSymbolGroup symbolGroup)
    {
      var query = from symbol in this.Symbols
                  where symbol.SymbolBasic.Group == symbolGroup
                  select symbol;

      return query.ToArray();
    }

    /// <summary>
    /// Localizes the visible texts of histories, templates, speeds and depths once per instance and
    /// returns this for chaining; it reads the fields directly, so unset lists are skipped.
    /// </summary>
    internal PrinterInfo Localize(LocalizeStrings localizeStrings)
    {
      if (this.m_bLocalized)
        return this;

      // The flag is set only inside this branch, so a call with null leaves the object unlocalized
      // and a later call with strings still runs.
      if (localizeStrings != null)
      {
        if (this.m_arrayHistory != null)
        {
          foreach (History history in this.m_arrayHistory)
          {
            // Nothing is assigned back to the history here; the outcome depends wholly on
            // localizeStrings.Localize.
            localizeStrings.Localize(history.Title);
            localizeStrings.Localize(history.Person);
            localizeStrings.Localize(history.Comment);
          }
        }

        if (this.m_arrayTemplates != null)
        {
          foreach (Templates templates in this.m_arrayTemplates)
          {
            localizeStrings.Localize(templates.Name);
          }
        }

        if (this.m_arraySpeeds != null)
        {
          foreach (Speeds speed in this.m_arraySpeeds)
          {
            localizeStrings.Localize(speed.Description);
          }
        }

        if (this.m_arrayDepths != null)
        {
          foreach (Depths depth in this.m_arrayDepths)
          {
            localizeStrings.Localize(depth.Description);
          }
        }

        this.m_bLocalized = true;
      }

      return this;
    }

    /// <summary>指定したフォントがスムージングをサポートしているか判定します。</summary>
    /// <param name="sModel">フォントモデル名</param>
    /// <param name="nZoomX">X方向の拡大率</param>
    /// <param name="nZoomY">Y方向の拡大率</param>
    public bool CanSmoothing(string sModel, int nZoomX, int nZoomY)
    {
      // Smoothing needs the printer-wide FontCommand flag, a known printer font and a nonzero
      // SmoothingZoomMin.
      if (this.FontCommand.Smoothing == false)
        return false;

      var font = this.GetFont(sModel);
      if (font == null)
        return false;

      // プリンタフォントのみスムージングをサポート
      if (font.IsPrinterFont == false)
        return false;

      PrinterFont pf = font.Item as PrinterFont;

      // A SmoothingZoomMin of 0 marks a font without smoothing.
      if (pf.SmoothingZoomMin == 0)
        return false;

      // Both zoom factors must reach the minimum: with SmoothingZoomMin 2, a 2×3 zoom passes and a
      // 1×3 zoom fails.
      return (pf.SmoothingZoomMin <= nZoomX && pf.SmoothingZoomMin <= nZoomY);
    }

    /// <summary>指定したフォントが太字をサポートしているか判定します。</summary>
    /// <param name="sModel">フォントモデル名</param>
    /// <param name="nZoomX">X方向の拡大率</param>
    /// <param name="nZoomY">Y方向の拡大率</param>
    public bool CanBold(string sModel, int nZoomX, int nZoomY)
    {
      if (this.FontCommand.Bold == false)
        return false;

      var font = this.GetFont(sModel);
      if (font == null)
        return false;

      // プリンタフォントのみ太字をサポート
      if (font.IsPrinterFont == false)
        return false;

      PrinterFont pf = font.Item as PrinterFont;

      // A BoldZoomMax of 0 marks a font without bold.
      if (pf.BoldZoomMax == 0)
        return false;

      // Neither axis may exceed the maximum: with BoldZoomMax 2, a 2×2 zoom passes and a 2×3 zoom
      // fails.
      return (pf.BoldZoomMax >= nZoomX && pf.BoldZoomMax >= nZoomY);
    }

    /// <summary>指定したフォントがプロポーショナルをサポートしているか判定します。</summary>
    /// <param name="sModel">フォントモデル名</param>
    public bool CanProportional(string sModel)
    {
      // Proportional needs both the printer's FontCommand.Proportional flag and the font's own
      // attribute.
      if (this.FontCommand.Proportional == false)
        return false;

      var font = this.GetFont(sModel);
      if (font == null)
        return false;

      return font.Attribute.Proportional;
    }

    /// <summary>指定したフォントが縦倍角をサポートしているか判定します。</summary>
    /// <param name="sModel">フォントモデル名</param>
    public bool CanVertical(string sModel)
    {
      // Unlike the other checks, no FontCommand flag gates vertical; only the font's attribute
      // decides.
      var font = this.GetFont(sModel);
      if (font == null)
        return false;

      return font.Attribute.Vertical;
    }

    /// <summary>
    /// False for a model not found in Fonts; otherwise the result is the font's own CanCounter.
    /// </summary>
    public bool CanCounter(string sModel)
    {
      var font = this.GetFont(sModel);
      if (font == null)
        return false;

      return font.FontBasic.CanCounter;
    }

    /// <summary>
    /// Reading Fonts first fills m_arrayFonts, which the query then reads directly; this order
    /// matters because the field is null before the first read. Returns the first font with the
    /// model, or null.
    /// </summary>
    private Font GetFont(string sModel)
    {
      if (this.Fonts == null)
        return null;

      var query = from font in this.m_arrayFonts
                  where font.FontBasic.Model == sModel
                  select font;

      if (query.Count() == 0)
        return null;

      return query.First();
    }

    /// <summary>
    /// Picks, from Fonts, the font closest in printed size to oldFont when the resolution changes
    /// from oldDpm to newDpm.
    /// </summary>
    public Font ChangeFont(Font oldFont, double oldDpm, double newDpm)
    {
      Font[] fonts = this.Fonts;
      return ChangeFont(fonts, oldFont, oldDpm, newDpm);
    }

    /// <summary>
    /// Same selection as ChangeFont, restricted to DescriptionFonts.
    /// </summary>
    public Font ChangeDescriptionFont(Font oldFont, double oldDpm, double newDpm)
    {
      Font[] fonts = this.DescriptionFonts;
      return ChangeFont(fonts, oldFont, oldDpm, newDpm);
    }

    private Font ChangeFont(Font[] arrayFonts, Font oldFont, double oldDpm, double newDpm)
    {
      // double.MaxValue plus double.MaxValue overflows to +Infinity, so the first same-type font
      // always beats the starting sum.
      double height = double.MaxValue;
      double width = double.MaxValue;

      List<Font> fonts = new List<Font>();

      foreach (Font font in arrayFonts)
      {
        // Only fonts of the old font's type are candidates; if none exists, the result is null.
        if (font.FontBasic.Type != oldFont.FontBasic.Type)
          continue;

        // For OCR and outline types, the first font of that type is returned at once, with no size
        // comparison.
        if (font.FontBasic.Type == EnumFontTypes.OcrA ||
            font.FontBasic.Type == EnumFontTypes.OcrB ||
            font.FontBasic.Type == EnumFontTypes.Outline || 
            font.FontBasic.Type == EnumFontTypes.OutlineKanji)
        {
          return font;
        }

        var printerFont = font.Item as PrinterFont;
        var oldPrinterFont = oldFont.Item as PrinterFont;
        // For example, a new height of 24 dots at 8 dpm is 3 mm; against an old height of 24 dots
        // at 12 dpm, which is 2 mm, the difference is +1 mm.
        var eheight = Library.DotToMm(newDpm, printerFont.Height) - Library.DotToMm(oldDpm, oldPrinterFont.Height);
        var ewidth = Library.DotToMm(newDpm, printerFont.Width) - Library.DotToMm(oldDpm, oldPrinterFont.Width);

        // Candidates are ranked by the signed sum of the height and width differences in mm, so +1
        // mm height with -1 mm width sums to 0 and ranks the same as an exact match; an equal
        // signed sum adds a tie.
        if (Math.Abs(height + width) > Math.Abs(eheight + ewidth))
        {
          height = eheight;
          width = ewidth;
          fonts.Clear();
          fonts.Add(font);
        }
        else if (height + width == eheight + ewidth)
        {
          fonts.Add(font);
        }
      }

      if (fonts.Count == 0)
        return null;

      if (fonts.Count == 1)
        return fonts.First();

      // The tied candidates replace arrayFonts, and width is reset so the second pass starts from
      // +Infinity. Only the Width-based difference is compared here.
      arrayFonts = fonts.ToArray();
      fonts.Clear();
      width = double.MaxValue;

      foreach (Font font in arrayFonts)
      {
        var printerFont = font.Item as PrinterFont;
        var oldPrinterFont = oldFont.Item as PrinterFont;
        var ewidth = Library.DotToMm(newDpm, printerFont.Width) - Library.DotToMm(oldDpm, oldPrinterFont.Width);

        // Ties are narrowed by width difference alone: ranked by absolute value, with equal signed
        // values kept together.
        if (Math.Abs(width) > Math.Abs(ewidth))
        {
          width = ewidth;
          fonts.Clear();
          fonts.Add(font);
        }
        else if (width == ewidth)
        {
          fonts.Add(font);
        }
      }

      if (fonts.Count == 1)
        return fonts.First();

      // Among the remaining ties, a font with the old font's model wins; otherwise the first one
      // in Fonts order is returned.
      foreach (Font font in fonts)
      {
        if (font.FontBasic.Model == oldFont.FontBasic.Model)
          return font;
      }

      return fonts.First();
    }

  }  // クラス：PrinterInfo クラスの 終わり
} // TELRIVIA.MLV5.Common.Printer 名前空間の終わり
