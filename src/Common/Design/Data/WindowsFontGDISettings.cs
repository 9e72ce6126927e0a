/*
 * Stores a Windows GDI font description in two layers: user-facing values (name, height and width
 * in points, style flags, line-feed and pitch values in dots, and angle) plus the raw fields of a
 * LOGFONT structure. Each setter stores the value and calls NotifyPropertyChanged only when it
 * differs, while Clone and CreateDefaultDataInstance write fields directly, so building a new
 * instance raises no notifications. CreateDefaultDataInstance takes the name, weight and height
 * from the design typeface. ChangeNameLogFont and ExchangeDpm update groups of properties through
 * their setters, so each changed value notifies.
 */
using System;
using System.Windows;
using TELRIVIA.MLV5.Common.App.Data;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// Windowsフォント（GDI 互換）の設定。高さ・幅は [pt]、LF で始まる値は論理フォント（LOGFONT）の値。
	/// </summary>
	[Serializable]
	public class WindowsFontGDISettings : MLDataBase
	{
		#region フィールド

		/// <summary>
		/// FontName and LFFaceName are separate; SetFont sets only FontName and ChangeNameLogFont
		/// only LFFaceName, so the two can differ.
		/// </summary>
		private string m_sFontName = string.Empty;
		private double m_nFontHeight;
		private double m_nFontWidth;
		/// <summary>
		/// Width starts in automatic mode, so a fresh instance has IsAutoFontWidth true and
		/// FontWidth 0.
		/// </summary>
		private bool m_bIsAutoFontWidth = true;
		private bool m_bIsBold;
		private bool m_bIsItalic;
		private bool m_bIsUnderLine;
		private bool m_bIsStrikethrough;
		private bool m_bIsLineFeed;
		/// <summary>
		/// FixedPitch, LineFeedPitch and LineFeedCharLength are the dot-based values, and the only
		/// ones ExchangeDpm rescales.
		/// </summary>
		private int m_nFixedPitch;
		private int m_nLineFeedPitch;
		private int m_nLineFeedCharLength;
		private int m_nAngle;
		private bool m_bIsCompatibility;
		private string m_sLFFaceName = string.Empty;
		/// <summary>
		/// Set to a negative dot height by CreateDefaultDataInstance; otherwise 0 until assigned.
		/// </summary>
		private int m_nLFHeight;
		private int m_nLFWidth;
		private int m_nLFEscapement;
		private int m_nLFOrientation;
		private int m_nLFWeight;
		private byte m_nLFItalic;
		private byte m_nLFUnderline;
		private byte m_nLFStrikeOut;
		/// <summary>
		/// These four LOGFONT fields start at nonzero values rather than 0; Clone copies them and
		/// ChangeNameLogFont overwrites all four.
		/// </summary>
		private byte m_nLFCharSet = 1;
		private byte m_nLFOutPrecision = 3;
		private byte m_nLFClipPrecision = 2;
		private byte m_nLFQuality = 1;
		private byte m_nLFPitchAndFamily;

		#endregion

		#region プロパティ

		/// <summary>フォント名</summary>
		public string FontName
		{
			get { return m_sFontName; }
			set
			{
				// Same pattern in every setter below: strings and numbers are compared by value,
				// so re-assigning the current value raises no notification.
				if (value != m_sFontName)
				{
					m_sFontName = value;
					NotifyPropertyChanged("FontName");
				}
			}
		}

		/// <summary>高さ[pt]</summary>
		public double FontHeight
		{
			get { return m_nFontHeight; }
			set
			{
				// Doubles are compared exactly, so any difference, however small, notifies.
				if (value != m_nFontHeight)
				{
					m_nFontHeight = value;
					NotifyPropertyChanged("FontHeight");
				}
			}
		}

		/// <summary>幅[pt]（自動のときは 0）</summary>
		public double FontWidth
		{
			get { return m_nFontWidth; }
			set
			{
				if (value != m_nFontWidth)
				{
					m_nFontWidth = value;
					NotifyPropertyChanged("FontWidth");
				}
			}
		}

		/// <summary>幅を自動にする</summary>
		public bool IsAutoFontWidth
		{
			get { return m_bIsAutoFontWidth; }
			set
			{
				if (value != m_bIsAutoFontWidth)
				{
					m_bIsAutoFontWidth = value;
					NotifyPropertyChanged("IsAutoFontWidth");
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

		/// <summary>斜体</summary>
		public bool IsItalic
		{
			get { return m_bIsItalic; }
			set
			{
				if (value != m_bIsItalic)
				{
					m_bIsItalic = value;
					NotifyPropertyChanged("IsItalic");
				}
			}
		}

		/// <summary>下線</summary>
		public bool IsUnderLine
		{
			get { return m_bIsUnderLine; }
			set
			{
				if (value != m_bIsUnderLine)
				{
					m_bIsUnderLine = value;
					NotifyPropertyChanged("IsUnderLine");
				}
			}
		}

		/// <summary>取り消し線</summary>
		public bool IsStrikethrough
		{
			get { return m_bIsStrikethrough; }
			set
			{
				if (value != m_bIsStrikethrough)
				{
					m_bIsStrikethrough = value;
					NotifyPropertyChanged("IsStrikethrough");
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

		/// <summary>角度[度]</summary>
		public int Angle
		{
			get { return m_nAngle; }
			set
			{
				if (value != m_nAngle)
				{
					// Stored as given; no range check or normalization is done here.
					m_nAngle = value;
					NotifyPropertyChanged("Angle");
				}
			}
		}

		/// <summary>旧形式と互換の描画をする</summary>
		public bool IsCompatibility
		{
			get { return m_bIsCompatibility; }
			set
			{
				if (value != m_bIsCompatibility)
				{
					m_bIsCompatibility = value;
					NotifyPropertyChanged("IsCompatibility");
				}
			}
		}

		/// <summary>lfFaceName</summary>
		public string LFFaceName
		{
			get { return m_sLFFaceName; }
			set
			{
				if (value != m_sLFFaceName)
				{
					m_sLFFaceName = value;
					NotifyPropertyChanged("LFFaceName");
				}
			}
		}

		/// <summary>lfHeight</summary>
		public int LFHeight
		{
			get { return m_nLFHeight; }
			set
			{
				// Setting FontHeight does not update LFHeight, and setting LFHeight does not
				// update FontHeight.
				if (value != m_nLFHeight)
				{
					m_nLFHeight = value;
					NotifyPropertyChanged("LFHeight");
				}
			}
		}

		/// <summary>lfWidth</summary>
		public int LFWidth
		{
			get { return m_nLFWidth; }
			set
			{
				if (value != m_nLFWidth)
				{
					m_nLFWidth = value;
					NotifyPropertyChanged("LFWidth");
				}
			}
		}

		/// <summary>lfEscapement</summary>
		public int LFEscapement
		{
			get { return m_nLFEscapement; }
			set
			{
				// LFEscapement and LFOrientation are independent of Angle in this class; changing
				// one does not change the others.
				if (value != m_nLFEscapement)
				{
					m_nLFEscapement = value;
					NotifyPropertyChanged("LFEscapement");
				}
			}
		}

		/// <summary>lfOrientation</summary>
		public int LFOrientation
		{
			get { return m_nLFOrientation; }
			set
			{
				if (value != m_nLFOrientation)
				{
					m_nLFOrientation = value;
					NotifyPropertyChanged("LFOrientation");
				}
			}
		}

		/// <summary>lfWeight</summary>
		public int LFWeight
		{
			get { return m_nLFWeight; }
			set
			{
				if (value != m_nLFWeight)
				{
					m_nLFWeight = value;
					NotifyPropertyChanged("LFWeight");
				}
			}
		}

		/// <summary>lfItalic</summary>
		public byte LFItalic
		{
			get { return m_nLFItalic; }
			set
			{
				if (value != m_nLFItalic)
				{
					m_nLFItalic = value;
					NotifyPropertyChanged("LFItalic");
				}
			}
		}

		/// <summary>lfUnderline</summary>
		public byte LFUnderline
		{
			get { return m_nLFUnderline; }
			set
			{
				if (value != m_nLFUnderline)
				{
					m_nLFUnderline = value;
					NotifyPropertyChanged("LFUnderline");
				}
			}
		}

		/// <summary>lfStrikeOut</summary>
		public byte LFStrikeOut
		{
			get { return m_nLFStrikeOut; }
			set
			{
				if (value != m_nLFStrikeOut)
				{
					m_nLFStrikeOut = value;
					NotifyPropertyChanged("LFStrikeOut");
				}
			}
		}

		/// <summary>lfCharSet</summary>
		public byte LFCharSet
		{
			get { return m_nLFCharSet; }
			set
			{
				if (value != m_nLFCharSet)
				{
					m_nLFCharSet = value;
					NotifyPropertyChanged("LFCharSet");
				}
			}
		}

		/// <summary>lfOutPrecision</summary>
		public byte LFOutPrecision
		{
			get { return m_nLFOutPrecision; }
			set
			{
				if (value != m_nLFOutPrecision)
				{
					m_nLFOutPrecision = value;
					NotifyPropertyChanged("LFOutPrecision");
				}
			}
		}

		/// <summary>lfClipPrecision</summary>
		public byte LFClipPrecision
		{
			get { return m_nLFClipPrecision; }
			set
			{
				if (value != m_nLFClipPrecision)
				{
					m_nLFClipPrecision = value;
					NotifyPropertyChanged("LFClipPrecision");
				}
			}
		}

		/// <summary>lfQuality</summary>
		public byte LFQuality
		{
			get { return m_nLFQuality; }
			set
			{
				if (value != m_nLFQuality)
				{
					m_nLFQuality = value;
					NotifyPropertyChanged("LFQuality");
				}
			}
		}

		/// <summary>lfPitchAndFamily</summary>
		public byte LFPitchAndFamily
		{
			get { return m_nLFPitchAndFamily; }
			set
			{
				if (value != m_nLFPitchAndFamily)
				{
					m_nLFPitchAndFamily = value;
					NotifyPropertyChanged("LFPitchAndFamily");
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
			// A new instance is built and filled through fields, so no notifications fire; each of
			// the 28 fields of this class is copied, and all are value types or strings, so
			// nothing that can be changed in place is shared.
			WindowsFontGDISettings oClone = new WindowsFontGDISettings();
			oClone.m_sFontName = this.FontName;
			oClone.m_nFontHeight = this.FontHeight;
			oClone.m_nFontWidth = this.FontWidth;
			oClone.m_bIsAutoFontWidth = this.IsAutoFontWidth;
			oClone.m_bIsBold = this.IsBold;
			oClone.m_bIsItalic = this.IsItalic;
			oClone.m_bIsUnderLine = this.IsUnderLine;
			oClone.m_bIsStrikethrough = this.IsStrikethrough;
			oClone.m_bIsLineFeed = this.IsLineFeed;
			oClone.m_nFixedPitch = this.FixedPitch;
			oClone.m_nLineFeedPitch = this.LineFeedPitch;
			oClone.m_nLineFeedCharLength = this.LineFeedCharLength;
			oClone.m_nAngle = this.Angle;
			oClone.m_bIsCompatibility = this.IsCompatibility;
			oClone.m_sLFFaceName = this.LFFaceName;
			oClone.m_nLFHeight = this.LFHeight;
			oClone.m_nLFWidth = this.LFWidth;
			oClone.m_nLFEscapement = this.LFEscapement;
			oClone.m_nLFOrientation = this.LFOrientation;
			oClone.m_nLFWeight = this.LFWeight;
			oClone.m_nLFItalic = this.LFItalic;
			oClone.m_nLFUnderline = this.LFUnderline;
			oClone.m_nLFStrikeOut = this.LFStrikeOut;
			oClone.m_nLFCharSet = this.LFCharSet;
			oClone.m_nLFOutPrecision = this.LFOutPrecision;
			oClone.m_nLFClipPrecision = this.LFClipPrecision;
			oClone.m_nLFQuality = this.LFQuality;
			oClone.m_nLFPitchAndFamily = this.LFPitchAndFamily;
			return oClone;
		}

		/// <summary>
		/// デザイン用の書体と大きさを初期値にしたインスタンスを作成します。
		/// </summary>
		public static WindowsFontGDISettings CreateDefaultDataInstance()
		{
			WindowsFontGDISettings oData = new WindowsFontGDISettings();
			// Typeface and size come from WindowsFontTypeFaces; when no design typeface is
			// available the name fields stay empty and LFWeight stays 0.
			WindowsFontTypeFaces oTypeFaces = WindowsFontTypeFaces.GetInstance();
			TypeFaceItem oWT = oTypeFaces.DesignTypeface;
			if (oWT != null)
			{
				oData.m_sFontName = oWT.FontFamilyName;
				oData.m_sLFFaceName = oWT.FontFamilyName;
				oData.m_nLFWeight = oWT.FontWeight;
			}
			// The height is set whether or not a typeface was found.
			oData.m_nFontHeight = oTypeFaces.DesignFontSize;
			oData.m_nLFHeight = (int)(Math.Round(FontService.ToDotGDI(oData.m_nFontHeight), 0, MidpointRounding.AwayFromZero) * -1);
			return oData;
		}

		/// <summary>
		/// フォント名を設定します。
		/// </summary>
		/// <param name="sFontName">フォント名</param>
		/// <param name="sFontNameCulture">フォント名のカルチャ</param>
		/// <param name="oStyle">スタイル</param>
		/// <param name="nWeight">太さ</param>
		public void SetFont(string sFontName, string sFontNameCulture, FontStyle oStyle, int nWeight)
		{
			// Only the name is stored, through the setter, so a notification fires when it
			// differs; FontName is not copied into LFFaceName here.
			FontName = sFontName;
		}

		/// <summary>
		/// 論理フォントの名前と属性を設定します。
		/// </summary>
		public void ChangeNameLogFont(string sFaceName, byte nCharSet, byte nClipPrecision, byte nOutPrecision,
			byte nPitchAndFamily, byte nQuality, int nEscapement, int nOrientation)
		{
			// Each assignment goes through its setter, so one call can raise up to eight
			// notifications, one per changed value. Height, width, weight and the italic,
			// underline and strike-out bytes are left as they are. The parameter order puts clip
			// precision before out precision.
			LFFaceName = sFaceName;
			LFCharSet = nCharSet;
			LFClipPrecision = nClipPrecision;
			LFOutPrecision = nOutPrecision;
			LFPitchAndFamily = nPitchAndFamily;
			LFQuality = nQuality;
			LFEscapement = nEscapement;
			LFOrientation = nOrientation;
		}

		/// <summary>
		/// [dot] の値を変更後の解像度の値にします。
		/// </summary>
		public void ExchangeDpm(double nOldDpm, double nNewDpm)
		{
			// Only these three dot-based values are converted; FontHeight and FontWidth are in
			// points and Angle in degrees, so they are left unchanged. Each result goes through
			// its setter and notifies when it changes.
			FixedPitch = Library.ExchangeDpm(FixedPitch, nOldDpm, nNewDpm);
			LineFeedPitch = Library.ExchangeDpm(LineFeedPitch, nOldDpm, nNewDpm);
			LineFeedCharLength = Library.ExchangeDpm(LineFeedCharLength, nOldDpm, nNewDpm);
		}

		#endregion
	}
}
