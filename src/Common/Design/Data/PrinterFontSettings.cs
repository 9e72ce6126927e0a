/*
 * Describes how text is printed with one of the printer's built-in fonts: which font, raster
 * multipliers or outline size in dots, style flags, character pitch and line-wrap rules.
 * Properties raise change notifications only on real changes. ExchangeDpm rescales the dot
 * measures after a resolution change. GetVerticalFontRealWidth combines these settings with a
 * printer Font to give the width one character takes in vertical text, choosing the rule by the
 * font's type.
 */
using System;
using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// プリンタ内蔵フォントの設定（大きさ・ピッチは [dot]、幅・高さは倍率）
	/// </summary>
	[Serializable]
	public class PrinterFontSettings : MLDataBase
	{
		#region フィールド

		private string m_sFontName = string.Empty;
		/// <summary>
		/// FontWidth and FontHeight are multipliers that start at 1, so a fresh setting prints at
		/// native size. The outline width and height are separate dot sizes that start at 0.
		/// </summary>
		private int m_nFontWidth = 1;
		private int m_nFontHeight = 1;
		private int m_nFontOutlineWidth;
		private int m_nFontOutlineHeight;
		/// <summary>
		/// The style flags are independent booleans; nothing here keeps, for example,
		/// IsProportional and CharPitchType consistent with each other.
		/// </summary>
		private bool m_bIsBold;
		private bool m_bIsSmoothing;
		private bool m_bIsProportional;
		private bool m_bIsVertical;
		private EnumOutlineShape m_eOutlineShape;
		private EnumCharPitchType m_eCharPitchType;
		private int m_nFixedPitch;
		private bool m_bIsLineFeed;
		private int m_nLineFeedPitch;
		/// <summary>
		/// LineFeedCharLength is a length in dots, while LineFeedCharNumber is a count of
		/// characters; the two wrap limits are stored side by side.
		/// </summary>
		private int m_nLineFeedCharLength;
		private int m_nLineFeedCharNumber;
		/// <summary>
		/// LineFeedString is held as text, and neither ExchangeDpm nor any calculation here changes
		/// it.
		/// </summary>
		private string m_sLineFeedString = string.Empty;

		#endregion

		#region プロパティ

		/// <summary>フォント（プリンタのフォントのモデル名）</summary>
		public string FontName
		{
			get { return m_sFontName; }
			set
			{
				// Strings compare by content, so setting the same font name again raises no
				// notification.
				if (value != m_sFontName)
				{
					m_sFontName = value;
					NotifyPropertyChanged("FontName");
				}
			}
		}

		/// <summary>横倍率</summary>
		public int FontWidth
		{
			get { return m_nFontWidth; }
			set
			{
				// The setter stores any int. A multiplier of 0 makes GetVerticalFontRealWidth
				// return 0 for raster fonts.
				if (value != m_nFontWidth)
				{
					m_nFontWidth = value;
					NotifyPropertyChanged("FontWidth");
				}
			}
		}

		/// <summary>縦倍率</summary>
		public int FontHeight
		{
			get { return m_nFontHeight; }
			set
			{
				if (value != m_nFontHeight)
				{
					m_nFontHeight = value;
					NotifyPropertyChanged("FontHeight");
				}
			}
		}

		/// <summary>アウトラインフォントの幅[dot]</summary>
		public int FontOutlineWidth
		{
			get { return m_nFontOutlineWidth; }
			set
			{
				if (value != m_nFontOutlineWidth)
				{
					m_nFontOutlineWidth = value;
					NotifyPropertyChanged("FontOutlineWidth");
				}
			}
		}

		/// <summary>アウトラインフォントの高さ[dot]</summary>
		public int FontOutlineHeight
		{
			get { return m_nFontOutlineHeight; }
			set
			{
				if (value != m_nFontOutlineHeight)
				{
					m_nFontOutlineHeight = value;
					NotifyPropertyChanged("FontOutlineHeight");
				}
			}
		}

		/// <summary>太字</summary>
		public bool IsBold
		{
			get { return m_bIsBold; }
			set
			{
				if (value != m_bIsBold)
				{
					m_bIsBold = value;
					NotifyPropertyChanged("IsBold");
				}
			}
		}

		/// <summary>スムージング</summary>
		public bool IsSmoothing
		{
			get { return m_bIsSmoothing; }
			set
			{
				if (value != m_bIsSmoothing)
				{
					m_bIsSmoothing = value;
					NotifyPropertyChanged("IsSmoothing");
				}
			}
		}

		/// <summary>プロポーショナル</summary>
		public bool IsProportional
		{
			get { return m_bIsProportional; }
			set
			{
				if (value != m_bIsProportional)
				{
					m_bIsProportional = value;
					NotifyPropertyChanged("IsProportional");
				}
			}
		}

		/// <summary>縦書き</summary>
		public bool IsVertical
		{
			get { return m_bIsVertical; }
			set
			{
				if (value != m_bIsVertical)
				{
					m_bIsVertical = value;
					NotifyPropertyChanged("IsVertical");
				}
			}
		}

		/// <summary>字形</summary>
		public EnumOutlineShape OutlineShape
		{
			get { return m_eOutlineShape; }
			set
			{
				if (value != m_eOutlineShape)
				{
					m_eOutlineShape = value;
					NotifyPropertyChanged("OutlineShape");
				}
			}
		}

		/// <summary>文字ピッチの種類</summary>
		public EnumCharPitchType CharPitchType
		{
			get { return m_eCharPitchType; }
			set
			{
				if (value != m_eCharPitchType)
				{
					m_eCharPitchType = value;
					NotifyPropertyChanged("CharPitchType");
				}
			}
		}

		/// <summary>固定ピッチ[dot]</summary>
		public int FixedPitch
		{
			get { return m_nFixedPitch; }
			set
			{
				if (value != m_nFixedPitch)
				{
					m_nFixedPitch = value;
					NotifyPropertyChanged("FixedPitch");
				}
			}
		}

		/// <summary>改行する</summary>
		public bool IsLineFeed
		{
			get { return m_bIsLineFeed; }
			set
			{
				if (value != m_bIsLineFeed)
				{
					m_bIsLineFeed = value;
					NotifyPropertyChanged("IsLineFeed");
				}
			}
		}

		/// <summary>行間[dot]</summary>
		public int LineFeedPitch
		{
			get { return m_nLineFeedPitch; }
			set
			{
				if (value != m_nLineFeedPitch)
				{
					m_nLineFeedPitch = value;
					NotifyPropertyChanged("LineFeedPitch");
				}
			}
		}

		/// <summary>改行する長さ[dot]</summary>
		public int LineFeedCharLength
		{
			get { return m_nLineFeedCharLength; }
			set
			{
				if (value != m_nLineFeedCharLength)
				{
					m_nLineFeedCharLength = value;
					NotifyPropertyChanged("LineFeedCharLength");
				}
			}
		}

		/// <summary>改行する文字数</summary>
		public int LineFeedCharNumber
		{
			get { return m_nLineFeedCharNumber; }
			set
			{
				if (value != m_nLineFeedCharNumber)
				{
					m_nLineFeedCharNumber = value;
					NotifyPropertyChanged("LineFeedCharNumber");
				}
			}
		}

		/// <summary>改行文字</summary>
		public string LineFeedString
		{
			get { return m_sLineFeedString; }
			set
			{
				if (value != m_sLineFeedString)
				{
					m_sLineFeedString = value;
					NotifyPropertyChanged("LineFeedString");
				}
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 値が同じコピーを作成します（変更通知は発生しません）。
		/// </summary>
		public override object Clone()
		{
			// The copy's fields are written directly. Every field is a value type or an immutable
			// string, so nothing is shared in a way that later edits could affect.
			PrinterFontSettings oClone = new PrinterFontSettings();
			oClone.m_sFontName = this.FontName;
			oClone.m_nFontWidth = this.FontWidth;
			oClone.m_nFontHeight = this.FontHeight;
			oClone.m_nFontOutlineWidth = this.FontOutlineWidth;
			oClone.m_nFontOutlineHeight = this.FontOutlineHeight;
			oClone.m_bIsBold = this.IsBold;
			oClone.m_bIsSmoothing = this.IsSmoothing;
			oClone.m_bIsProportional = this.IsProportional;
			oClone.m_bIsVertical = this.IsVertical;
			oClone.m_eOutlineShape = this.OutlineShape;
			oClone.m_eCharPitchType = this.CharPitchType;
			oClone.m_nFixedPitch = this.FixedPitch;
			oClone.m_bIsLineFeed = this.IsLineFeed;
			oClone.m_nLineFeedPitch = this.LineFeedPitch;
			oClone.m_nLineFeedCharLength = this.LineFeedCharLength;
			oClone.m_nLineFeedCharNumber = this.LineFeedCharNumber;
			oClone.m_sLineFeedString = this.LineFeedString;
			return oClone;
		}

		/// <summary>
		/// [dot] の値を変更後の解像度の値にします（倍率は変えません）。
		/// </summary>
		/// <param name="nOldDpm">変更前の解像度[dot/mm]</param>
		/// <param name="nNewDpm">変更後の解像度[dot/mm]</param>
		public void ExchangeDpm(double nOldDpm, double nNewDpm)
		{
			// Each setter raises a notification when the rescaled value differs. FontWidth,
			// FontHeight and LineFeedCharNumber are multipliers or counts and are left unchanged.
			FontOutlineWidth = Library.ExchangeDpm(FontOutlineWidth, nOldDpm, nNewDpm);
			FontOutlineHeight = Library.ExchangeDpm(FontOutlineHeight, nOldDpm, nNewDpm);
			FixedPitch = Library.ExchangeDpm(FixedPitch, nOldDpm, nNewDpm);
			LineFeedPitch = Library.ExchangeDpm(LineFeedPitch, nOldDpm, nNewDpm);
			LineFeedCharLength = Library.ExchangeDpm(LineFeedCharLength, nOldDpm, nNewDpm);
		}

		/// <summary>
		/// 縦書きの時の文字の幅[dot]を取得します。ラスタフォントは文字幅×横倍率、アウトラインフォントは幅の設定値。
		/// </summary>
		/// <param name="oFont">プリンタのフォント</param>
		public int GetVerticalFontRealWidth(Font oFont)
		{
			// The font's basic type decides the rule. The four raster types listed below use the
			// printer font's cell width, and every other type uses the outline width setting.
			switch (oFont.FontBasic.Type)
			{
				case EnumFontTypes.Ank:
				case EnumFontTypes.OcrA:
				case EnumFontTypes.OcrB:
				case EnumFontTypes.Kanji:
					// If oFont.Item is not a PrinterFont, the as cast yields null.
					PrinterFont oPrinterFont = oFont.Item as PrinterFont;
					// Raster width is the font's dot width scaled by the horizontal multiplier:
					// width 12 with FontWidth 2 gives 24. A missing PrinterFont gives 0.
					return oPrinterFont == null ? 0 : oPrinterFont.Width * FontWidth;
				default:
					// Outline fonts already have their size in dots, so FontOutlineWidth is
					// returned without any multiplier.
					return FontOutlineWidth;
			}
		}

		#endregion
	}
}
