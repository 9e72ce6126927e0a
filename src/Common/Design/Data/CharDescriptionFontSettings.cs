/*
 * Holds the font settings for description text as serializable data. It keeps two parallel font
 * setups, a Windows font and a printer font, plus shared layout values (vertical interval,
 * alignment, horizontal offset, character pitch). FontType picks which bold flag IsSummarizedBold
 * reads and writes. Most setters raise a change notification only when the value actually changes.
 * Windows family names are resolved to UI names through the WindowsFontTypeFaces singleton.
 * CreateDefaultDataInstance seeds a new object from the design typeface and the dot density,
 * ExchangeDpm rescales the dot-based values, and Clone copies every field one by one.
 */
using System;
using System.Windows;

using FONT_STYLE = System.Windows.FontStyle;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// 説明文フォント設定情報
	/// </summary>
	[Serializable]
	public class CharDescriptionFontSettings : MLDataBase
	{
		#region Constantes
		private class Const
		{
			public struct VerticalInterval
			{
				internal const decimal Default = 1.25M;
			}
		}
		#endregion

		#region Variables.
		/// <summary>
		/// Decides which of the two font setups IsSummarizedBold uses. Any value other than
		/// EnumFontType.Windows falls to the printer fields.
		/// </summary>
		private EnumFontType m_eFontType;
		/// <summary>
		/// Kept paired with m_sWindowsFontNameCaluture below, because GetWindowsFontName needs both
		/// the name and its culture to produce WindowsFontName.
		/// </summary>
		private string m_sWindowsFontName;
		private string m_sWindowsFontNameCaluture;
		private string m_sWindowsFontUIName;
		private string m_sWindowsFontUINameCulture;
		/// <summary>
		/// This 12 stands only for objects built by the parameterless constructor, such as during
		/// deserialization. The default-data constructor overwrites it with DesignFontSize.
		/// </summary>
		private double m_nWindowsFontHeight = 12;
		private int m_nWindowsWeight;
		/// <summary>
		/// The style is stored as its string name so it serializes. WindowsFontStyle, which is
		/// XML-ignored, converts between this string and a FontStyle.
		/// </summary>
		private string m_sWindowsStyle;
		private int m_nWindowsStretch;
		private string m_sWin32FamilyName;
		private string m_sWin32FamilyNameCulture;
		private string m_sWin32FamilyUIName;
		private string m_sWin32FamilyUINameCulture;
		private double m_nWindowsFontWidth;
		private bool m_bIsWindowsFontBold;
		private bool m_bIsWindowsFontItalic;
		private bool m_bIsWindowsFontUnderLine;
		private bool m_bIsWindowsFontStrikethrough;

		/// <summary>
		/// Printer defaults: an empty name, height and width of 1, and outline size of 50. Only the
		/// outline size and the fields in the Summarized group are rescaled by ExchangeDpm.
		/// </summary>
		private string m_sPrinterFontName = string.Empty;
		private int m_nPrinterFontHeight = 1;
		private int m_nPrinterFontWidth = 1;
		private int m_nPrinterFontOutlineHeight = 50;
		private int m_nPrinterFontOutlineWidth = 50;
		private bool m_bIsPrinterFontBold;
		private bool m_bIsPrinterFontSmoothing;
		private bool m_bIsPrinterFontProportional;
		private EnumPrinterFontOutlineShape m_ePrinterFontOutlineShape;

		/// <summary>
		/// Measured in the same units as the dot density. The default is 1.25 times the density,
		/// and ExchangeDpm rescales it.
		/// </summary>
		private int m_nVerticalInterval;
		private EnumAreaHorizontalAlignment m_eAreaHorizontalAlignment;

		/// <summary>
		/// HorizontalOffset and FontCharPitch are likewise rescaled by ExchangeDpm when the density
		/// changes.
		/// </summary>
		private int m_nHorizontalOffset;
		private int m_nFontCharPitch;
		#endregion

		#region Constructor

		/// <summary>
		/// デフォルトコンストラクタ
		/// XMLシリアライズに必要
		/// </summary>
		public CharDescriptionFontSettings()
		{
		}

		/// <summary>
		/// 初期値設定コンストラクタ
		/// </summary>
		public static CharDescriptionFontSettings CreateDefaultDataInstance(double nDotDensity)
		{
			// Passes true so that the private constructor fills in defaults. The public
			// parameterless constructor leaves every field at its initializer value.
			return new CharDescriptionFontSettings(true, nDotDensity);
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CharDescriptionFontSettings(bool bSetInitialData = false, double nDotDensity = 8)
		{
			// The vertical interval is truncated to an int. For example, density 8 gives 1.25*8 =
			// 10, and density 6 gives 7.5, which becomes 7. When the singleton has no design
			// typeface, every name and style field stays null, but the font height is still taken
			// from DesignFontSize.
			if (bSetInitialData)
			{
				// デフォルトイニシャルデータはDPIとフォントから算出

				// スタック行間
				m_nVerticalInterval = (int)(1.25 * nDotDensity);
				

				// フォントファミリー情報
				App.Data.TypeFaceItem oTypefaceItem = App.Data.WindowsFontTypeFaces.GetInstance().DesignTypeface;

				// フォント情報
				if (oTypefaceItem != null)
				{
					// フォントファミリー
					m_sWindowsFontName = oTypefaceItem.FontFamilyName;
					// The culture travels with the family name, so that GetWindowsFontName can
					// later resolve the name.
					m_sWindowsFontNameCaluture = oTypefaceItem.FontFamilyNameCulture;

					// フォントファミリーUI
					m_sWindowsFontUIName = oTypefaceItem.FontFamilyUIName;
					// Here the UI name and culture are copied straight from the typeface item. In
					// SetWindowsFontName they are instead looked up with TryGetFontFamilyUIName.
					m_sWindowsFontUINameCulture = oTypefaceItem.FontFamilyUINameCulture;

					// フォントスタイル
					WindowsFontStyle = oTypefaceItem.Typeface.Style;

					// フォントの太さ
					m_nWindowsWeight = oTypefaceItem.FontWeight;

					// フォント横揃え
					m_nWindowsStretch = oTypefaceItem.FontStretch;

					// Win32 ファミリー名
					m_sWin32FamilyName = oTypefaceItem.Win32FamilyName;
					m_sWin32FamilyNameCulture = oTypefaceItem.Win32FamilyNameCulture;

					// Win32 UIファミリー名
					m_sWin32FamilyUIName = oTypefaceItem.Win32FamilyUIName;
					m_sWin32FamilyUINameCulture = oTypefaceItem.Win32FamilyUINameCulture;
				}

				// コンテンツフォントサイズ
				m_nWindowsFontHeight = App.Data.WindowsFontTypeFaces.GetInstance().DesignFontSize;
			}
		}
		
		#endregion
		
		#region Properties	
		/// <summary>
		/// フォントの種類
		/// </summary>
		public EnumFontType FontType
		{
			get { return m_eFontType; }
			// IsSummarizedBold is also notified, because its getter branches on the font type and
			// may now return the other bold flag.
			set
			{
				// 値確認
				if (m_eFontType != value)
				{
					m_eFontType = value;
					NotifyPropertyChanged("FontType");
					NotifyPropertyChanged("IsSummarizedBold");
				}
			}
		}
		#endregion

		#region WindowsFont
		/// <summary>
		/// Microsoftフォント ファミリー名
		/// </summary>
		public string WindowsFontName
		{
			get
			{
				// Returns the result of LibUI.GetWindowsFontName for the stored culture and family
				// name, not m_sWindowsFontName directly.
				return this.GetWindowsFontName();
			}

			set
			{
				// A null culture keeps the existing m_sWindowsFontNameCaluture. The UI name fields
				// may also change through the lookup, but only WindowsFontName is notified, and it
				// is notified even when nothing changed.
				this.SetWindowsFontName(value, null);
				NotifyPropertyChanged("WindowsFontName");
			}
		}

		/// <summary>
		/// Microsoftフォント ファミリー名言語名
		/// </summary>
		public string WindowsFontNameCaluture
		{
			get { return m_sWindowsFontNameCaluture; }
			set
			{
				if (value != m_sWindowsFontNameCaluture)
				{
					m_sWindowsFontNameCaluture = value;
					NotifyPropertyChanged("WindowsFontNameCaluture");
				}
			}
		}

		/// <summary>
		/// Microsoftフォント ファミリーUI
		/// </summary>
		public string WindowsFontUIName
		{
			get { return m_sWindowsFontUIName; }
			set
			{
				if (value != m_sWindowsFontUIName)
				{
					m_sWindowsFontUIName = value;
					NotifyPropertyChanged("WindowsFontUIName");
				}
			}
		}

		/// <summary>
		/// Microsoftフォント ファミリーUI言語名
		/// </summary>
		public string WindowsFontUINameCulture
		{
			get { return m_sWindowsFontUINameCulture; }
			set
			{
				if (value != m_sWindowsFontUINameCulture)
				{
					m_sWindowsFontUINameCulture = value;
					NotifyPropertyChanged("WindowsFontUINameCulture");
				}
			}
		}

		/// <summary>
		/// フォントの太さ
		/// </summary>
		public int WindowsWeight
		{
			get { return m_nWindowsWeight; }
			set
			{
				if (value != m_nWindowsWeight)
				{
					m_nWindowsWeight = value;
					NotifyPropertyChanged("Weight");
				}
			}
		}

		/// <summary>
		/// フォントスタイル
		/// </summary>
		public string WindowsStyle
		{
			get { return m_sWindowsStyle; }
			set
			{
				if (value != m_sWindowsStyle)
				{
					m_sWindowsStyle = value;
					NotifyPropertyChanged("Style");
				}
			}
		}

		/// <summary>
		/// フォントスタイル
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public FONT_STYLE WindowsFontStyle
		{
			// The string is mapped back by comparing it with the names of the Italic and Oblique
			// styles. Any other string, including null or "Normal", yields FontStyles.Normal.
			get 
			{
				FONT_STYLE oRetStyle = FontStyles.Normal;
				if(FontStyles.Italic.ToString().Equals(m_sWindowsStyle))
				{
					oRetStyle = FontStyles.Italic;
				}
				else if(FontStyles.Oblique.ToString().Equals(m_sWindowsStyle))
				{
					oRetStyle = FontStyles.Oblique;
				}
				return oRetStyle;
			}
			// Stores the style's string name, so a round trip such as Oblique → "Oblique" →
			// Oblique keeps the value. This setter raises no notification.
			set { m_sWindowsStyle = value.ToString(); }
		}

		/// <summary>
		/// フォントの横揃え
		/// </summary>
		public int WindowsStretch
		{
			get { return m_nWindowsStretch; }
			set
			{
				if (value != m_nWindowsStretch)
				{
					m_nWindowsStretch = value;
					NotifyPropertyChanged("Stretch");
				}
			}
		}

		/// <summary>
		/// Win32 ファミリー名
		/// </summary>
		public string Win32FamilyName
		{
			get { return m_sWin32FamilyName; }
			set
			{
				if (value != m_sWin32FamilyName)
				{
					m_sWin32FamilyName = value;
					NotifyPropertyChanged("Win32FamilyName");
				}
			}
		}


		/// <summary>
		/// Win32 ファミリー名
		/// </summary>
		public string Win32FamilyNameCulture
		{
			get { return m_sWin32FamilyNameCulture; }
			set
			{
				if (value != m_sWin32FamilyNameCulture)
				{
					m_sWin32FamilyNameCulture = value;
					NotifyPropertyChanged("Win32FamilyNameCulture");
				}
			}
		}

		/// <summary>
		/// Win32 UIファミリー名
		/// </summary>
		public string Win32FamilyUIName
		{
			get { return m_sWin32FamilyUIName; }
			set
			{
				if (value != m_sWin32FamilyUIName)
				{
					m_sWin32FamilyUIName = value;
					NotifyPropertyChanged("Win32FamilyUIName");
				}
			}
		}

		/// <summary>
		/// Win32 UIファミリー名言語名
		/// </summary>
		public string Win32FamilyUINameCulture
		{
			get { return m_sWin32FamilyUINameCulture; }
			set
			{
				if (value != m_sWin32FamilyUINameCulture)
				{
					m_sWin32FamilyUINameCulture = value;
					NotifyPropertyChanged("Win32FamilyUINameCulture");
				}
			}
		}

		public double WindowsFontHeight
		{
			get { return m_nWindowsFontHeight; }
			set
			{
				if (value != m_nWindowsFontHeight)
				{
					m_nWindowsFontHeight = value;
					NotifyPropertyChanged("WindowsFontHeight");
				}
			}
		}

		public double WindowsFontWidth
		{
			get { return m_nWindowsFontWidth; }
			set
			{
				if (value != m_nWindowsFontWidth)
				{
					m_nWindowsFontWidth = value;
					NotifyPropertyChanged("WindowsFontWidth");
				}
			}
		}

		public bool IsWindowsFontBold
		{
			get { return m_bIsWindowsFontBold; }
			set
			{
				if (value != m_bIsWindowsFontBold)
				{
					m_bIsWindowsFontBold = value;
					NotifyPropertyChanged("IsWindowsFontBold");
				}
			}
		}

		public bool IsWindowsFontItalic
		{
			get { return m_bIsWindowsFontItalic; }
			set
			{
				if (value != m_bIsWindowsFontItalic)
				{
					m_bIsWindowsFontItalic = value;
					NotifyPropertyChanged("IsWindowsFontItalic");
				}
			}
		}

		public bool IsWindowsFontUnderLine
		{
			get { return m_bIsWindowsFontUnderLine; }
			set
			{
				if (value != m_bIsWindowsFontUnderLine)
				{
					m_bIsWindowsFontUnderLine = value;
					NotifyPropertyChanged("IsWindowsFontUnderLine");
				}
			}
		}

		public bool IsWindowsFontStrikethrough
		{
			get { return m_bIsWindowsFontStrikethrough; }
			set
			{
				if (value != m_bIsWindowsFontStrikethrough)
				{
					m_bIsWindowsFontStrikethrough = value;
					NotifyPropertyChanged("IsWindowsFontStrikethrough");
				}
			}
		}

		#endregion

		#region PrinterFont
		public string PrinterFontName
		{
			get { return m_sPrinterFontName; }
			set
			{
				if (value != m_sPrinterFontName)
				{
					m_sPrinterFontName = value;
					NotifyPropertyChanged("PrinterFontName");
				}
			}
		}

		public int PrinterFontHeight
		{
			get { return m_nPrinterFontHeight; }
			set
			{
				if (value != m_nPrinterFontHeight)
				{
					m_nPrinterFontHeight = value;
					NotifyPropertyChanged("PrinterFontHeight");
				}
			}
		}

		public int PrinterFontWidth
		{
			get { return m_nPrinterFontWidth; }
			set
			{
				if (value != m_nPrinterFontWidth)
				{
					m_nPrinterFontWidth = value;
					NotifyPropertyChanged("PrinterFontWidth");
				}
			}
		}

		/// <summary>
		/// Outline height and width are rescaled by ExchangeDpm. PrinterFontHeight and
		/// PrinterFontWidth are not.
		/// </summary>
		public int PrinterFontOutlineHeight
		{
			get { return m_nPrinterFontOutlineHeight; }
			set
			{
				if (value != m_nPrinterFontOutlineHeight)
				{
					m_nPrinterFontOutlineHeight = value;
					NotifyPropertyChanged("PrinterFontOutlineHeight");
				}
			}
		}

		public int PrinterFontOutlineWidth
		{
			get { return m_nPrinterFontOutlineWidth; }
			set
			{
				if (value != m_nPrinterFontOutlineWidth)
				{
					m_nPrinterFontOutlineWidth = value;
					NotifyPropertyChanged("PrinterFontOutlineWidth");
				}
			}
		}

		public bool IsPrinterFontBold
		{
			get { return m_bIsPrinterFontBold; }
			set
			{
				if (value != m_bIsPrinterFontBold)
				{
					m_bIsPrinterFontBold = value;
					NotifyPropertyChanged("IsPrinterFontBold");
				}
			}
		}

		public bool IsPrinterFontSmoothing
		{
			get { return m_bIsPrinterFontSmoothing; }
			set
			{
				if (value != m_bIsPrinterFontSmoothing)
				{
					m_bIsPrinterFontSmoothing = value;
					NotifyPropertyChanged("IsPrinterFontSmoothing");
				}
			}
		}

		public bool IsPrinterFontProportional
		{
			get { return m_bIsPrinterFontProportional; }
			set
			{
				if (value != m_bIsPrinterFontProportional)
				{
					m_bIsPrinterFontProportional = value;
					NotifyPropertyChanged("IsPrinterFontProportional");
				}
			}
		}

		public EnumPrinterFontOutlineShape PrinterFontOutlineShape
		{
			get { return m_ePrinterFontOutlineShape; }
			set
			{
				if (value != m_ePrinterFontOutlineShape)
				{
					m_ePrinterFontOutlineShape = value;
					NotifyPropertyChanged("PrinterFontOutlineShape");
				}
			}
		}
		#endregion

		#region Summarized
		/// <summary>
		/// Changed directly by ExchangeDpm through this setter, so a rescale that alters the value
		/// raises VerticalInterval.
		/// </summary>
		public int VerticalInterval
		{
			get { return m_nVerticalInterval; }
			set
			{
				if (value != m_nVerticalInterval)
				{
					m_nVerticalInterval = value;
					NotifyPropertyChanged("VerticalInterval");
				}
			}
		}

		public EnumAreaHorizontalAlignment AreaHorizontalAlignment
		{
			get { return m_eAreaHorizontalAlignment; }
			set
			{
				if (value != m_eAreaHorizontalAlignment)
				{
					m_eAreaHorizontalAlignment = value;
					NotifyPropertyChanged("AreaHorizontalAlignment");
				}
			}
		}

		public int HorizontalOffset
		{
			get { return m_nHorizontalOffset; }
			set
			{
				if (value != m_nHorizontalOffset)
				{
					m_nHorizontalOffset = value;
					NotifyPropertyChanged("HorizontalOffset");
				}
			}
		}
		public int FontCharPitch
		{
			get { return m_nFontCharPitch; }
			set
			{
				if (value != m_nFontCharPitch)
				{
					m_nFontCharPitch = value;
					NotifyPropertyChanged("FontCharPitch");
				}
			}
		}

		/// <summary>
		/// This is a derived view with no field of its own, so it is left out of XML and rebuilt
		/// from FontType and the two bold flags.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public bool IsSummarizedBold
		{
			get
			{
				// Any font type other than Windows reads the printer bold flag.
				if (m_eFontType == EnumFontType.Windows)
				{
					return m_bIsWindowsFontBold;
				}
				else
				{
					return m_bIsPrinterFontBold;
				}
			}
			set
			{
				if (m_eFontType == EnumFontType.Windows)
				{
					// The value goes through the property setter, so IsWindowsFontBold or
					// IsPrinterFontBold is notified on change. IsSummarizedBold is then notified
					// regardless of whether anything changed.
					this.IsWindowsFontBold = value;
				}
				else
				{
					this.IsPrinterFontBold = value;
				}
				NotifyPropertyChanged("IsSummarizedBold");
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// フォントを設定する
		/// </summary>
		/// <param name="sFontName"></param>
		/// <param name="oStyle"></param>
		/// <param name="nWeight"></param>
		/// <param name="nStretch"></param>
		public void SetFont(string sFontName, string sFontNameCulture, System.Windows.FontStyle oStyle, int nWeight, int nStretch, string sWin32FamilyName, string sWin32FamilyNameCulture, bool bUpdateBoldItalic = true)
		{
			// フォント名
			this.SetWindowsFontName(sFontName, sFontNameCulture);

			// フォントタイプ
			this.SetWindowsTypeFaceName(oStyle, nWeight, nStretch, sWin32FamilyName, sWin32FamilyNameCulture);

			// 太字・斜体の設定を、強制的に変更する場合、反映する
			if (bUpdateBoldItalic)
			{
				// Bold and italic are derived by the singleton from the chosen family, style,
				// weight and stretch. When bUpdateBoldItalic is false, the current flags are kept
				// as they are.
				this.IsWindowsFontBold = MLV5.Common.App.Data.WindowsFontTypeFaces.GetInstance().IsBold(sFontName, oStyle, nWeight, nStretch);
				this.IsWindowsFontItalic = MLV5.Common.App.Data.WindowsFontTypeFaces.GetInstance().IsItalic(sFontName, oStyle, nWeight, nStretch);
			}

			// The private helpers write fields directly without notifying, so this one
			// notification covers the whole change, including weight, style, stretch and the Win32
			// names.
			NotifyPropertyChanged("WindowsFontName");
		}

		/// <summary>
		/// クローン化機能
		/// </summary>
		public override object Clone()
		{
			// Uses the parameterless constructor, so no typeface lookup runs. Fields are then
			// assigned directly, so the clone raises no notifications.
			CharDescriptionFontSettings oClone = new CharDescriptionFontSettings();

			#region Content font
			oClone.m_eFontType = m_eFontType;
			// Copies the WindowsFontName getter's result, which passes through LibUI, rather than
			// the raw m_sWindowsFontName field.
			oClone.m_sWindowsFontName = WindowsFontName;
			oClone.m_sWindowsFontNameCaluture = WindowsFontNameCaluture;
			oClone.m_sWindowsFontUIName = WindowsFontUIName;
			oClone.m_sWindowsFontUINameCulture = WindowsFontUINameCulture;
			oClone.m_nWindowsWeight = this.WindowsWeight;
			oClone.m_sWindowsStyle = this.WindowsStyle;
			oClone.m_nWindowsStretch = this.WindowsStretch;
			oClone.m_sWin32FamilyName = this.Win32FamilyName;
			oClone.m_sWin32FamilyNameCulture = this.Win32FamilyNameCulture;
			oClone.m_sWin32FamilyUIName = this.Win32FamilyUIName;
			oClone.m_sWin32FamilyUINameCulture = this.Win32FamilyUINameCulture;
			oClone.m_nWindowsFontHeight = this.WindowsFontHeight;
			oClone.m_nWindowsFontWidth = this.WindowsFontWidth;
			oClone.m_bIsWindowsFontBold = this.IsWindowsFontBold;
			oClone.m_bIsWindowsFontItalic = this.IsWindowsFontItalic;
			oClone.m_bIsWindowsFontUnderLine = this.IsWindowsFontUnderLine;
			oClone.m_bIsWindowsFontStrikethrough = m_bIsWindowsFontStrikethrough;
			#endregion

			#region Printer font
			oClone.m_sPrinterFontName = this.PrinterFontName;
			oClone.m_nPrinterFontHeight = this.PrinterFontHeight;
			oClone.m_nPrinterFontWidth = this.PrinterFontWidth;
			oClone.m_nPrinterFontOutlineHeight = this.PrinterFontOutlineHeight;
			oClone.m_nPrinterFontOutlineWidth = this.PrinterFontOutlineWidth;
			oClone.m_bIsPrinterFontBold = this.IsPrinterFontBold;
			oClone.m_bIsPrinterFontSmoothing = this.IsPrinterFontSmoothing;
			oClone.m_bIsPrinterFontProportional = this.IsPrinterFontProportional;
			oClone.m_ePrinterFontOutlineShape = this.PrinterFontOutlineShape;
			#endregion

			#region Compound setting
			oClone.m_nVerticalInterval = this.VerticalInterval;
			oClone.m_eAreaHorizontalAlignment = this.AreaHorizontalAlignment;
			oClone.m_nHorizontalOffset = this.HorizontalOffset;
			oClone.m_nFontCharPitch = this.FontCharPitch;
			#endregion

			return oClone;
		}

		/// <summary>
		/// 印字密度変更対応
		/// </summary>
		/// <param name="nOldDpm"></param>
		/// <param name="nNewDpm"></param>
		public void ExchangeDpm(double nOldDpm, double nNewDpm)
		{
			#region フォント-プリンター
			// Each value is converted by Library.ExchangeDpm from the old density to the new one.
			// The results are assigned through the setters, so only values that actually change
			// raise notifications.
			PrinterFontOutlineHeight = Library.ExchangeDpm(PrinterFontOutlineHeight, nOldDpm,nNewDpm);
			PrinterFontOutlineWidth = Library.ExchangeDpm(PrinterFontOutlineWidth, nOldDpm,nNewDpm);
			#endregion
			#region 複合設定
			// The shared layout values are rescaled along with the printer outline. The Windows
			// font sizes and the printer font height and width stay as they are.
			VerticalInterval = Library.ExchangeDpm(VerticalInterval, nOldDpm,nNewDpm);
			HorizontalOffset =Library.ExchangeDpm(HorizontalOffset, nOldDpm,nNewDpm);
			FontCharPitch = Library.ExchangeDpm(FontCharPitch, nOldDpm,nNewDpm);
			#endregion
		}


		/// <summary>
		/// 古いデータに対するUI-Culture互換処理
		/// </summary>
		public void ExecuteUICultureBackwardCompatible()
		{
			// UI情報に、入力された情報を複製する
			m_sWindowsFontUIName = m_sWindowsFontName;
			// Overwrites the UI names and cultures unconditionally with the entered names,
			// discarding any UI names already present. No notifications are raised, so this suits
			// data that was just loaded.
			m_sWindowsFontUINameCulture = m_sWindowsFontNameCaluture;

			// UI情報に、入力された情報を複製する
			m_sWin32FamilyUIName = m_sWin32FamilyName;
			// The Win32 UI names are copied the same way from the Win32 family name and culture.
			m_sWin32FamilyUINameCulture = m_sWin32FamilyNameCulture;
		}
		#endregion

		#region Private functions

		/// <summary>
		/// フォント名を取得
		/// </summary>
		private string GetWindowsFontName()
		{
			// The culture is passed first and the family name second. Both come straight from the
			// stored fields.
			return LibUI.GetWindowsFontName(m_sWindowsFontNameCaluture, m_sWindowsFontName);
		}


		/// <summary>
		/// フォント名を設定する。
		/// </summary>
		/// <param name="sValue">ファミリー名、もしくはファミリーUI名。ファミリー名を入力するとファミリーUI名の検索も行い、データが見つかれば同時に設定する。</param>
		/// <param name="sCulture"></param>
		private void SetWindowsFontName(string sValue, string sCulture)
		{
			// Fontのファミリー名
			m_sWindowsFontName = sValue;

			// A null or empty culture leaves the previous culture in place. The lookup below then
			// pairs the new name with that old culture.
			if (string.IsNullOrEmpty(sCulture) == false)
			{
				// ファミリー名の言語名
				m_sWindowsFontNameCaluture = sCulture;
			}

			// フォントのUIファミリー名を取得
			string sFontFamilyUIName = string.Empty;
			string sFontFamilyUINameCulture = string.Empty;
			// When the lookup fails, m_sWindowsFontUIName and its culture keep their previous
			// values, which may belong to an earlier font.
			if (App.Data.WindowsFontTypeFaces.GetInstance().TryGetFontFamilyUIName(m_sWindowsFontName, m_sWindowsFontNameCaluture, out sFontFamilyUIName, out sFontFamilyUINameCulture))
			{
				// 見つかったら設定
				m_sWindowsFontUIName = sFontFamilyUIName;
				m_sWindowsFontUINameCulture = sFontFamilyUINameCulture;
			}
		}


		/// <summary>
		/// Windowsフォント設定
		/// </summary>
		private void SetWindowsTypeFaceName(System.Windows.FontStyle oStyle, int nWeight, int nStretch, string sWin32FamilyName, string sWin32FamilyNameCulture)
		{
			// 太さ
			m_nWindowsWeight = nWeight;

			// フォントスタイル
			WindowsFontStyle = oStyle;

			// フォントの横揃え
			m_nWindowsStretch = nStretch;

			// Win32 フォントファミリー名を保存
			m_sWin32FamilyName = sWin32FamilyName;
			// Unlike SetWindowsFontName, the culture here is stored as given, even when it is null
			// or empty.
			m_sWin32FamilyNameCulture = sWin32FamilyNameCulture;

			// Win32 UIフォントファミリー名を取得
			string sWin32FamilyUIName = string.Empty;
			string sWin32FamilyUINameCulture = string.Empty;
			// As with the family name, a failed lookup leaves the earlier Win32 UI name and
			// culture unchanged.
			if (App.Data.WindowsFontTypeFaces.GetInstance().TryGetWin32FamilyUIName(m_sWin32FamilyName, m_sWin32FamilyNameCulture, out sWin32FamilyUIName, out sWin32FamilyUINameCulture))
			{
				// 見つかったら設定
				m_sWin32FamilyUIName = sWin32FamilyUIName;
				m_sWin32FamilyUINameCulture = sWin32FamilyUINameCulture;
			}
		}
		#endregion
	}
}
