/*
 * Wraps a WPF Typeface and resolves its names in two cultures: the application default culture,
 * for the plain name fields, and a UI culture passed to the constructor, for the UIName fields.
 * Both sets come from GetFontFamilyName, which walks a fallback chain over the family's localized
 * names and the GlyphTypeface's Win32 family names, and also reports which culture each name was
 * actually found in. The constructor then marks whether the default-culture Win32 name belongs to
 * a PUD hinban M or R font. Instances are read-only after construction, and the shared cultures
 * are fixed once by the static constructor.
 */
using System;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>
	/// アプリが使用するTypeFaceのFamilyNameおよびWin32FamilyNameを拡張して、
	/// ローカライズ_DB<---(対象言語指定)-->PrintDeviceを行えるようにした。
	/// </summary>
	public class TypeFaceItem
	{
		#region パブリック変数

		#region 列挙型


		/// <summary>
		/// Kind of PUD hinban font detected from the Win32 family name; None for every other font.
		/// </summary>
		public enum EnumPUDHinbanType
		{
			None,
			M,
			R
		}

		#endregion

		#endregion

		//TypeFace Typeface(string sFamilyName, FontStyle style, FontWeight weight, FontStretch stretch)で必ず、
		//FamilyNameに日本語フォントが渡されるため、
		//CultureInfo.FontFamilyNames.Englishでは、日本のフォントファミリ名は取得できない。
		//FontFamilyはLanguage.GetLanguage(Thread.CurrentThread.CurrentCulture.Name))をキーとして
		//FontFamilyの値を取得する。
		//Defaultは、en-USであり、SHOPPING6が日本で使われる場合は、日本語になる。
		//
		//MLVのプロパティからたどれるTypeFaceクラスは、ShoppingMxのDBでTypeFaceクラスを表現しているが、
		//FontFamilyNameをそのまま使用すると、英語の場合、日本語の場合に文字化けする。
		private static System.Globalization.CultureInfo m_oTypeFaceJaJPCulture;
		/// <summary>
		/// en-US culture and language are the second fallback in GetFontFamilyName, for family
		/// names and Win32 names alike.
		/// </summary>
		private static System.Globalization.CultureInfo m_oTypeFaceEnUSCulture;
		private static System.Windows.Markup.XmlLanguage m_oTypeFaceEnUSLanguage;
		
		/// <summary>
		/// Family names are matched as substrings in both Japanese and English form, so detection
		/// works whichever culture the Win32 name was resolved in.
		/// </summary>
		internal struct PUDHinban
		{
			public const string M_Win32FamilyNameJaJP = "■ＰＵＤ品番用 M";
			public const string M_Win32FamilyNameEnUS = "PUDHinban M";
			public const string R_Win32FamilyNameJaJP = "■ＰＵＤ品番用 R";
			public const string R_Win32FamilyNameEnUS = "PUDHinban R";
		}

		//システムに登録してある書体名。システム(Reflex)使用言語によって言語依存
		private System.Windows.Media.Typeface m_oTypeFace;
		//既存の言語(ja-JP)に登録されているか否か。TrueはShoppingMxで使用しているOpenTypeFontと一致
		private bool m_bIsDefined;
		//登録名(ja-JP)
		private string m_sFontFamilyName;
		/// <summary>
		/// Each Culture field holds the tag or culture name where the matching name was really
		/// found, which can differ from the requested culture after a fallback.
		/// </summary>
		private string m_sFontFamilyNameCulture;
		//登録名(en-USで上書き)
		private string m_sFontFamilyUIName;
		private string m_sFontFamilyUINameCulture;
		//登録名(ja-JP)
		private string m_sWin32FamilyName;
		private string m_sWin32FamilyNameCulture;
		//登録名(en-USで上書き)
		private string m_sWin32FamilyUIName;
		private string m_sWin32FamilyUINameCulture;

		//追加したのはローカライズは非公開のため、ここに記入
		private string[] m_oWin32FamilyNames;
		//追加したのはローカライズは非公開のため、ここに記入
		private EnumPUDHinbanType m_ePUDHinbanType;

		public System.Windows.Media.Typeface Typeface
		{
			get { return this.m_oTypeFace; }
		}
		public bool IsDefined
		{
			get { return this.m_bIsDefined; }
		}
		public string FontFamilyName
		{
			get { return this.m_sFontFamilyName; }
		}
		public string FontFamilyNameCulture
		{
			get { return this.m_sFontFamilyNameCulture; }
		}
		public string FontFamilyUIName
		{
			get { return this.m_sFontFamilyUIName; }
		}
		public string FontFamilyUINameCulture
		{
			get { return this.m_sFontFamilyUINameCulture; }
		}
		public System.Windows.FontStyle FontStyle
		{
			get { return this.m_oTypeFace.Style; }
		}
		public int FontWeight
		{
			// OpenType numeric weight, e.g. 400 for normal and 700 for bold.
			get { return this.m_oTypeFace.Weight.ToOpenTypeWeight(); }
		}
		public int FontStretch
		{
			// OpenType stretch class number, e.g. 5 for normal width.
			get { return this.m_oTypeFace.Stretch.ToOpenTypeStretch(); }
		}
		public string Win32FamilyName
		{
			get { return this.m_sWin32FamilyName; }
		}
		public string Win32FamilyNameCulture
		{
			get { return this.m_sWin32FamilyNameCulture; }
		}
		public string Win32FamilyUIName
		{
			get { return this.m_sWin32FamilyUIName; }
		}
		public string Win32FamilyUINameCulture
		{
			get { return this.m_sWin32FamilyUINameCulture; }
		}
		public string [] Win32FamilyNames
		{
			get { return this.m_oWin32FamilyNames; }
		}
		public EnumPUDHinbanType PUDHinbanType
		{
			get { return this.m_ePUDHinbanType; }
		}

		/// <summary>
		/// Runs once before first use; the default culture comes from
		/// LibCulture.GetMLDefaultCulture.
		/// </summary>
		static TypeFaceItem()
		{
			// 3だと、en-US.MLに書式区切り文字が日本語になる（.Nameをつける）
			TypeFaceItem.m_oTypeFaceJaJPCulture = LibCulture.GetMLDefaultCulture();
			TypeFaceItem.m_oTypeFaceEnUSCulture = new System.Globalization.CultureInfo("en-US");
			TypeFaceItem.m_oTypeFaceEnUSLanguage = System.Windows.Markup.XmlLanguage.GetLanguage(TypeFaceItem.m_oTypeFaceEnUSCulture.Name);
		}

		public TypeFaceItem(System.Globalization.CultureInfo oTypeFaceUICulture, System.Windows.Media.Typeface oTypeface, bool bIsDefined=true)
		{
			System.Windows.Markup.XmlLanguage oTypeFaceUILanguage = System.Windows.Markup.XmlLanguage.GetLanguage(oTypeFaceUICulture.Name);
			//
			this.m_oTypeFace = oTypeface;
			this.m_bIsDefined = bIsDefined;
			//
			TypeFaceItem.GetFontFamilyName(oTypeface, TypeFaceItem.m_oTypeFaceJaJPCulture, out this.m_sFontFamilyName, out this.m_sFontFamilyNameCulture, out this.m_sWin32FamilyName, out this.m_sWin32FamilyNameCulture, out this.m_oWin32FamilyNames);
			// Both calls write m_oWin32FamilyNames and the second one wins, but the list is the
			// same either way because it is built from all names regardless of culture.
			TypeFaceItem.GetFontFamilyName(oTypeface, oTypeFaceUICulture, out this.m_sFontFamilyUIName, out this.m_sFontFamilyUINameCulture, out this.m_sWin32FamilyUIName, out this.m_sWin32FamilyUINameCulture, out this.m_oWin32FamilyNames);
			
			// ■ＰＵＤ品番文字追加
			if (this.m_sWin32FamilyName.Contains(PUDHinban.M_Win32FamilyNameJaJP) || this.m_sWin32FamilyName.Contains(PUDHinban.M_Win32FamilyNameEnUS))
			{
				// Checked against the default-culture Win32 name; M is tested before R, so a name
				// holding both markers counts as M.
				this.m_ePUDHinbanType = EnumPUDHinbanType.M;
			}
			else if (this.m_sWin32FamilyName.Contains(PUDHinban.R_Win32FamilyNameJaJP) || this.m_sWin32FamilyName.Contains(PUDHinban.R_Win32FamilyNameEnUS))
			{
				this.m_ePUDHinbanType = EnumPUDHinbanType.R;
			}
			else
			{
				this.m_ePUDHinbanType = EnumPUDHinbanType.None;
			}
		}

		/// <summary>
		/// Family name fallback order: the requested language, then any localized name equal to
		/// FontFamily.Source, then en-US, then the first entry; a family with no names makes that
		/// last step throw InvalidOperationException from First().
		/// </summary>
		private static void GetFontFamilyName(System.Windows.Media.Typeface oTypeface, System.Globalization.CultureInfo oTypeFaceCulture, out string sFontFamilyName, out string sFontFamilyNameCulture, out string sWin32FamilyName, out string sWin32FamilyNameCulture, out string[] oWin32FamilyNames)
		{
			System.Windows.Markup.XmlLanguage language = System.Windows.Markup.XmlLanguage.GetLanguage(oTypeFaceCulture.Name);
			//
			sFontFamilyName = string.Empty;
			sFontFamilyNameCulture = string.Empty;
			sWin32FamilyName = string.Empty;
			sWin32FamilyNameCulture = string.Empty;
			oWin32FamilyNames = new string[] { };
			//ja-JP
			bool bIsDefined = false;
			if (oTypeface.FontFamily.FamilyNames.TryGetValue(language, out sFontFamilyName))
			{
				sFontFamilyNameCulture = language.IetfLanguageTag;
				bIsDefined = true;
			}
			if (!bIsDefined)
			{
				var familyResults = oTypeface.FontFamily.FamilyNames.Where(itm => itm.Value == oTypeface.FontFamily.Source);
				if (familyResults != null && familyResults.Count() >= 1)
				{
					sFontFamilyNameCulture = familyResults.First().Key.IetfLanguageTag;
					sFontFamilyName = familyResults.First().Value;
					bIsDefined = true;
				}
			}
			//en-US
			if (!bIsDefined)
			{
				if (oTypeface.FontFamily.FamilyNames.TryGetValue(TypeFaceItem.m_oTypeFaceEnUSLanguage, out sFontFamilyName))
				{
					sFontFamilyNameCulture = TypeFaceItem.m_oTypeFaceEnUSLanguage.IetfLanguageTag;
					bIsDefined = true;
				}
			}
			if (!bIsDefined)
			{
                sFontFamilyNameCulture = (from dic in oTypeface.FontFamily.FamilyNames
                                          select dic.Key.IetfLanguageTag).First();
                sFontFamilyName = (from dic in oTypeface.FontFamily.FamilyNames
                                   select dic.Value).First();
				bIsDefined = true;
			}
			//
			bool result = false;
			System.Windows.Media.GlyphTypeface oGlyphTypeface;
			// Win32 names need a GlyphTypeface: the lookup tries the requested culture, then
			// en-US, then the first stored entry, and then records every distinct Win32 name.
			if (oTypeface.TryGetGlyphTypeface(out oGlyphTypeface))
			{
				if (oGlyphTypeface.Win32FamilyNames.TryGetValue(oTypeFaceCulture, out sWin32FamilyName))
				{
					sWin32FamilyNameCulture = oTypeFaceCulture.Name;
					result = true;
				}
				if (!result)
				{
					if (oGlyphTypeface.Win32FamilyNames.TryGetValue(TypeFaceItem.m_oTypeFaceEnUSCulture, out sWin32FamilyName))
					{
						sWin32FamilyNameCulture = TypeFaceItem.m_oTypeFaceEnUSCulture.Name;
						result = true;
					}
				}
				if (!result)
				{
					sWin32FamilyName = oGlyphTypeface.Win32FamilyNames.FirstOrDefault().Value;
					sWin32FamilyNameCulture = oGlyphTypeface.Win32FamilyNames.FirstOrDefault().Key.Name;
					result = true;
				}
				if (result)
				{
					oWin32FamilyNames = oGlyphTypeface.Win32FamilyNames.Values.Distinct().ToArray();
				}
			}
			// Without a GlyphTypeface, the Win32 name and culture fall back to the family name
			// chosen above, and the list to all distinct localized family names.
			if (!result)
			{
				sWin32FamilyName = sFontFamilyName;
				sWin32FamilyNameCulture = sFontFamilyNameCulture;
				oWin32FamilyNames = oTypeface.FontFamily.FamilyNames.Values.Distinct().ToArray();
			}
		}
	}
}
