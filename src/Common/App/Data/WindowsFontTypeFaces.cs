/*
 * Builds a catalog of the installed WPF system typefaces once per process, on the first
 * GetInstance call. The catalog is indexed case-insensitively by every family name and every Win32
 * family name that each face carries. A lookup first resolves a name to the list of faces in that
 * family, preferring faces whose name in the given culture matches. It then picks one face:
 * GetTypeFace works from bold and italic flags and synthesizes a face when none is defined, and
 * FindTypeface works from exact style, weight and stretch with limited simulation. Construction
 * uses the same path to set the design and input default faces and to gather the PUD hinban family
 * names. After construction the name maps are only read, and every caller shares the one instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>
	/// Windowsにインストールされている書体（Fonts.SystemTypefaces）をTypeFaceItemの一覧として保持し、
	/// フォントファミリー名・Win32ファミリー名からの書体検索と、デザイン用・入力用の既定書体を提供する。
	/// </summary>
	/// <remarks>
	/// WPFの書体情報を使用するため、一覧は初回のGetInstanceで作成する（静的初期化では作成しない）。
	/// 太字は重さがNormal(400)より重いこと、斜体はスタイルがNormal以外であることで判定する（LOGFONTからの変換と同じ）。
	/// 書体の無い太字・斜体は、通常書体から模擬した書体（IsDefined=false）で返す。
	/// </remarks>
	public class WindowsFontTypeFaces
	{
		/// <summary>
		/// These Win32 family names feed GetDefaultTypeface. If no face with that name is
		/// installed, the message font family and then the first installed face are used instead.
		/// </summary>
		private static class Const
		{
			/// <summary>デザイン用の既定書体（Win32ファミリー名）</summary>
			public const string DesignDefaultWin32FamilyName = "MS Gothic";
			/// <summary>入力用の既定書体（Win32ファミリー名）</summary>
			public const string InputDefaultWin32FamilyName = "MS Gothic";
			/// <summary>デザイン用の既定サイズ(pt)</summary>
			public const double DesignDefaultFontSize = 12d;
			/// <summary>入力用の既定サイズ(pt)</summary>
			public const double InputDefaultFontSize = 12d;
		}

		/// <summary>
		/// Guards the lazy creation in GetInstance, so that concurrent first calls build the
		/// catalog only once.
		/// </summary>
		private static object m_oStaticLockObject = new object();
		private static WindowsFontTypeFaces m_oInstance = null;

		//UI名の取得に使用するカルチャ（インスタンス作成時のUIカルチャ）
		private CultureInfo m_oUICulture;
		//インストールされている全書体
		private List<TypeFaceItem> m_oItems;
		//フォントファミリー名（全言語）→書体
		private Dictionary<string, List<TypeFaceItem>> m_oFamilyNameItems;
		//Win32ファミリー名（全言語）→書体
		private Dictionary<string, List<TypeFaceItem>> m_oWin32FamilyNameItems;
		//品番フォントのファミリー名
		private List<string> m_oPUDHinbanFamilyNames;
		/// <summary>
		/// Both defaults are set once by the constructor and are null only when no typeface at all
		/// is installed.
		/// </summary>
		private TypeFaceItem m_oDesignTypeface;
		private TypeFaceItem m_oInputTypeface;

		/// <summary>
		/// デザイン用の既定書体（無い場合はnull）
		/// </summary>
		public TypeFaceItem DesignTypeface
		{
			get { return this.m_oDesignTypeface; }
		}

		/// <summary>
		/// デザイン用の既定フォントサイズ(pt)
		/// </summary>
		public double DesignFontSize
		{
			get { return Const.DesignDefaultFontSize; }
		}

		/// <summary>
		/// 入力用の既定書体（無い場合はnull）
		/// </summary>
		public TypeFaceItem InputTypeface
		{
			get { return this.m_oInputTypeface; }
		}

		/// <summary>
		/// 入力用の既定フォントサイズ(pt)
		/// </summary>
		public double InputFontSize
		{
			get { return Const.InputDefaultFontSize; }
		}

		/// <summary>
		/// EUDCの後にフォールバックフォントを付けるか（WindowsEudcSettingsが参照する）
		/// </summary>
		public bool IsEnableFallbackFont { get; set; }

		/// <summary>
		/// プライベートコンストラクタ：システムの書体一覧を作成する
		/// </summary>
		private WindowsFontTypeFaces()
		{
			// The culture is captured once here. Every TypeFaceItem made later, including the
			// simulated ones, uses the same culture for its UI names.
			this.m_oUICulture = CultureInfo.CurrentUICulture;
			this.m_oItems = new List<TypeFaceItem>();
			// Name lookups ignore case, so a family written with any capitalization finds the same
			// list.
			this.m_oFamilyNameItems = new Dictionary<string, List<TypeFaceItem>>(StringComparer.OrdinalIgnoreCase);
			this.m_oWin32FamilyNameItems = new Dictionary<string, List<TypeFaceItem>>(StringComparer.OrdinalIgnoreCase);

			foreach (Typeface oTypeface in Fonts.SystemTypefaces)
			{
				TypeFaceItem oItem;
				// A face whose names cannot be read is skipped entirely. It never appears in the
				// list or in either map.
				try
				{
					oItem = new TypeFaceItem(this.m_oUICulture, oTypeface);
				}
				catch (Exception)
				{
					//名前を読めない書体は一覧に入れない
					continue;
				}
				this.m_oItems.Add(oItem);
				// Each face is registered under all its localized family names, its Source and the
				// item's own family and UI names. Any of them can therefore find the whole family.
				AddItem(this.m_oFamilyNameItems, oTypeface.FontFamily.FamilyNames.Values.Concat(new string[] { oTypeface.FontFamily.Source, oItem.FontFamilyName, oItem.FontFamilyUIName }), oItem);
				// The Win32 map works the same way but uses the item's Win32 names. The same face
				// object is shared by both maps and the list.
				AddItem(this.m_oWin32FamilyNameItems, oItem.Win32FamilyNames.Concat(new string[] { oItem.Win32FamilyName, oItem.Win32FamilyUIName }), oItem);
			}

			// ■ＰＵＤ品番：既知のWin32ファミリー名と、インストールされている品番フォントのファミリー名
			this.m_oPUDHinbanFamilyNames = new List<string>
			{
				TypeFaceItem.PUDHinban.M_Win32FamilyNameJaJP,
				TypeFaceItem.PUDHinban.M_Win32FamilyNameEnUS,
				TypeFaceItem.PUDHinban.R_Win32FamilyNameJaJP,
				TypeFaceItem.PUDHinban.R_Win32FamilyNameEnUS
			};
			// The installed hinban faces add their own family and UI names after the four known
			// Win32 names.
			foreach (TypeFaceItem oItem in this.m_oItems.Where(itm => itm.PUDHinbanType != TypeFaceItem.EnumPUDHinbanType.None))
			{
				this.m_oPUDHinbanFamilyNames.Add(oItem.FontFamilyName);
				this.m_oPUDHinbanFamilyNames.Add(oItem.FontFamilyUIName);
			}
			// Empty names are removed. Duplicates are removed with a case-sensitive comparison, so
			// names that differ only in case both stay.
			this.m_oPUDHinbanFamilyNames = this.m_oPUDHinbanFamilyNames.Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();

			// This must run after the maps are filled, because GetDefaultTypeface looks names up
			// in them.
			this.m_oDesignTypeface = this.GetDefaultTypeface(Const.DesignDefaultWin32FamilyName);
			this.m_oInputTypeface = this.GetDefaultTypeface(Const.InputDefaultWin32FamilyName);
		}

		/// <summary>
		/// インスタンスを取得する（初回に書体一覧を作成する）
		/// </summary>
		public static WindowsFontTypeFaces GetInstance()
		{
			lock (m_oStaticLockObject)
			{
				// The check happens inside the lock, so only one thread builds the catalog. Later
				// calls return the same object.
				if (m_oInstance == null)
				{
					m_oInstance = new WindowsFontTypeFaces();
				}
				return m_oInstance;
			}
		}

		#region 検索

		/// <summary>
		/// フォントファミリー名から、太字・斜体に合う書体を取得する（無い太字・斜体は模擬した書体）
		/// </summary>
		/// <param name="sFontFamilyName">フォントファミリー名</param>
		/// <param name="sFontFamilyNameCulture">フォントファミリー名の言語</param>
		/// <param name="bIsBold">太字</param>
		/// <param name="bIsItalic">斜体</param>
		/// <returns>書体。ファミリーがインストールされていない場合はnull</returns>
		public TypeFaceItem GetTypeFaceFromFontFamily(string sFontFamilyName, string sFontFamilyNameCulture, bool bIsBold, bool bIsItalic)
		{
			List<TypeFaceItem> oItems = this.FindFamily(sFontFamilyName, sFontFamilyNameCulture);
			if (oItems == null)
			{
				return null;
			}
			// Passing false means a missing bold or italic face is synthesized, so a known family
			// always yields some face.
			return this.GetTypeFace(oItems, bIsBold, bIsItalic, false);
		}

		/// <summary>
		/// Win32ファミリー名から、太字・斜体に合う書体を取得する
		/// </summary>
		/// <param name="sWin32FamilyName">Win32ファミリー名</param>
		/// <param name="bIsBold">太字</param>
		/// <param name="bIsItalic">斜体</param>
		/// <param name="bIsDefinedOnly">true:登録されている書体だけを返す。false:無い太字・斜体は通常書体から模擬した書体を返す</param>
		/// <returns>書体。見つからない場合はnull</returns>
		public TypeFaceItem GetTypeFaceFromWin32Family(string sWin32FamilyName, bool bIsBold, bool bIsItalic, bool bIsDefinedOnly = false)
		{
			// No culture is given, so any face registered under this Win32 name is a candidate.
			List<TypeFaceItem> oItems = this.FindWin32Family(sWin32FamilyName, null);
			if (oItems == null)
			{
				return null;
			}
			return this.GetTypeFace(oItems, bIsBold, bIsItalic, bIsDefinedOnly);
		}

		/// <summary>
		/// 描画に使用する書体を取得する
		/// </summary>
		/// <param name="oFontFamily">フォントファミリー</param>
		/// <param name="oStyle">スタイル</param>
		/// <param name="nWeight">太さ(OpenType)</param>
		/// <param name="nStretch">幅(OpenType)</param>
		/// <returns>書体。ファミリーに無く、模擬もできない場合はnull</returns>
		public Typeface GetDrawingTypeFaceName(FontFamily oFontFamily, FontStyle oStyle, int nWeight, int nStretch)
		{
			// The family is looked up by its Source string. A null family gives null, just like an
			// unknown one.
			List<TypeFaceItem> oItems = (oFontFamily == null) ? null : this.FindFamily(oFontFamily.Source, null);
			if (oItems == null)
			{
				return null;
			}
			return FindTypeface(oItems, oStyle, nWeight, nStretch);
		}

		/// <summary>
		/// Win32ファミリー名（無ければフォント名）から、システムの通常書体を取得する
		/// </summary>
		/// <param name="sFontName">フォントファミリー名</param>
		/// <param name="sWin32FamilyName">Win32ファミリー名</param>
		/// <param name="sWin32FamilyNameCulture">Win32ファミリー名の言語</param>
		/// <returns>書体。見つからない場合はnull</returns>
		public Typeface GetSystemTypeFace(string sFontName, string sWin32FamilyName, string sWin32FamilyNameCulture)
		{
			// The Win32 name is tried first, and the font name is used only when that lookup gives
			// nothing.
			List<TypeFaceItem> oItems = this.FindWin32Family(sWin32FamilyName, sWin32FamilyNameCulture) ?? this.FindFamily(sFontName, null);
			if (oItems == null)
			{
				return null;
			}
			// With simulation allowed GetTypeFace always returns a face, because every list in the
			// maps holds at least one item. Calling Typeface on the result is therefore fine.
			return this.GetTypeFace(oItems, false, false, false).Typeface;
		}

		/// <summary>
		/// Windowsに登録されているフォント名を取得する
		/// </summary>
		/// <param name="sFontNameSetting">設定されたフォント名</param>
		/// <param name="sFontNameCulture">フォント名の言語</param>
		/// <returns>登録名。インストールされていない場合は設定されたフォント名</returns>
		public string GetWindowsFontName(string sFontNameSetting, string sFontNameCulture)
		{
			List<TypeFaceItem> oItems = this.FindFamily(sFontNameSetting, sFontNameCulture);
			if (oItems == null)
			{
				return sFontNameSetting;
			}
			// The first item is the first face of that family found in Fonts.SystemTypefaces
			// order, or the first one that matched the culture.
			return oItems[0].FontFamilyName;
		}

		/// <summary>
		/// フォントファミリーのUI表示名を取得する
		/// </summary>
		/// <returns>true:見つかった</returns>
		public bool TryGetFontFamilyUIName(string sFontFamilyName, string sFontFamilyNameCulture, out string sFontFamilyUIName, out string sFontFamilyUINameCulture)
		{
			sFontFamilyUIName = string.Empty;
			sFontFamilyUINameCulture = string.Empty;
			List<TypeFaceItem> oItems = this.FindFamily(sFontFamilyName, sFontFamilyNameCulture);
			if (oItems == null)
			{
				return false;
			}
			sFontFamilyUIName = oItems[0].FontFamilyUIName;
			sFontFamilyUINameCulture = oItems[0].FontFamilyUINameCulture;
			return true;
		}

		/// <summary>
		/// Win32ファミリーのUI表示名を取得する
		/// </summary>
		/// <returns>true:見つかった</returns>
		public bool TryGetWin32FamilyUIName(string sWin32FamilyName, string sWin32FamilyNameCulture, out string sWin32FamilyUIName, out string sWin32FamilyUINameCulture)
		{
			sWin32FamilyUIName = string.Empty;
			sWin32FamilyUINameCulture = string.Empty;
			List<TypeFaceItem> oItems = this.FindWin32Family(sWin32FamilyName, sWin32FamilyNameCulture);
			if (oItems == null)
			{
				return false;
			}
			sWin32FamilyUIName = oItems[0].Win32FamilyUIName;
			sWin32FamilyUINameCulture = oItems[0].Win32FamilyUINameCulture;
			return true;
		}

		#endregion

		#region 判定

		/// <summary>
		/// 太字か（重さがNormalより重い）
		/// </summary>
		public bool IsBold(string sFontName, FontStyle oStyle, int nWeight, int nStretch)
		{
			// Only the weight decides. Weight 500 counts as bold, weight 400 does not, and the
			// other arguments are ignored.
			return IsBoldWeight(nWeight);
		}

		/// <summary>
		/// 斜体か（スタイルがNormal以外）
		/// </summary>
		public bool IsItalic(string sFontName, FontStyle oStyle, int nWeight, int nStretch)
		{
			return IsItalicStyle(oStyle);
		}

		/// <summary>
		/// フォントが使用できるか（ファミリーがインストールされ、指定の書体があるか模擬できる）
		/// </summary>
		/// <param name="sFontName">フォントファミリー名</param>
		/// <param name="nWeight">太さ(OpenType)</param>
		/// <param name="nStretch">幅(OpenType)</param>
		/// <param name="sStyle">FontStylesの文字列表現</param>
		public bool IsEnableFont(string sFontName, int nWeight, int nStretch, string sStyle)
		{
			List<TypeFaceItem> oItems = this.FindFamily(sFontName, null);
			if (oItems == null)
			{
				return false;
			}
			FontStyle oStyle = FontStyles.Normal;
			// sStyle is compared ordinally and case-sensitively with the ToString text of
			// FontStyles.Italic and Oblique. Any other string, including null, means Normal.
			if (FontStyles.Italic.ToString().Equals(sStyle)) { oStyle = FontStyles.Italic; }
			else if (FontStyles.Oblique.ToString().Equals(sStyle)) { oStyle = FontStyles.Oblique; }
			// This returns true also when the face can only be simulated, as FindTypeface allows.
			return FindTypeface(oItems, oStyle, nWeight, nStretch) != null;
		}

		#endregion

		#region ■ＰＵＤ品番

		/// <summary>
		/// 品番フォントのファミリー名一覧を取得する
		/// </summary>
		public List<string> GetPUDHinbanFamilyName()
		{
			// Returns a copy, so callers cannot change the cached list.
			return new List<string>(this.m_oPUDHinbanFamilyNames);
		}

		/// <summary>
		/// 既定の品番フォントを取得する（太字はM、それ以外はR。書体は模擬しない）
		/// </summary>
		/// <returns>true:品番フォントがインストールされている</returns>
		public bool GetDefaultPUDHinban(bool bIsBold, bool bIsItalic, out TypeFaceItem oTypeFaceItem)
		{
			// Bold selects the M hinban type and anything else selects R. Faces are never
			// synthesized here.
			TypeFaceItem.EnumPUDHinbanType eType = bIsBold ? TypeFaceItem.EnumPUDHinbanType.M : TypeFaceItem.EnumPUDHinbanType.R;
			List<TypeFaceItem> oItems = this.m_oItems.Where(itm => itm.PUDHinbanType == eType).ToList();
			if (oItems.Count == 0)
			{
				// If none of the wanted type is installed, any hinban face is used.
				oItems = this.m_oItems.Where(itm => itm.PUDHinbanType != TypeFaceItem.EnumPUDHinbanType.None).ToList();
			}
			// Faces whose italic state matches come first, and among those the stretch closest to
			// Normal wins. An empty list gives null and a false result.
			oTypeFaceItem = oItems
				.OrderBy(itm => IsItalicStyle(itm.FontStyle) == bIsItalic ? 0 : 1)
				.ThenBy(itm => Math.Abs(itm.FontStretch - FontStretches.Normal.ToOpenTypeStretch()))
				.FirstOrDefault();
			return oTypeFaceItem != null;
		}

		#endregion

		#region 内部処理

		private static bool IsBoldWeight(int nWeight)
		{
			// The test is strictly greater than the OpenType weight of Normal.
			return nWeight > FontWeights.Normal.ToOpenTypeWeight();
		}

		private static bool IsItalicStyle(FontStyle oStyle)
		{
			// Oblique counts as italic here just as Italic does.
			return oStyle != FontStyles.Normal;
		}

		private static void AddItem(Dictionary<string, List<TypeFaceItem>> oMap, IEnumerable<string> oNames, TypeFaceItem oItem)
		{
			// Empty names are skipped and duplicates are removed ignoring case. This matches the
			// map's comparer, so one face is added at most once per key.
			foreach (string sName in oNames.Where(s => !string.IsNullOrEmpty(s)).Distinct(StringComparer.OrdinalIgnoreCase))
			{
				List<TypeFaceItem> oItems;
				if (!oMap.TryGetValue(sName, out oItems))
				{
					oItems = new List<TypeFaceItem>();
					oMap.Add(sName, oItems);
				}
				oItems.Add(oItem);
			}
		}

		/// <summary>
		/// フォントファミリー名の書体（言語の名前が一致するものを優先）
		/// </summary>
		private List<TypeFaceItem> FindFamily(string sName, string sCulture)
		{
			List<TypeFaceItem> oItems;
			// A null or empty name, or one that is not in the map, gives null. Callers treat null
			// as "not installed".
			if (string.IsNullOrEmpty(sName) || !this.m_oFamilyNameItems.TryGetValue(sName, out oItems))
			{
				return null;
			}
			if (!string.IsNullOrEmpty(sCulture))
			{
				// Only faces whose family name in this language equals the searched name are kept.
				// If none match, the full list is returned, so the culture narrows the result but
				// never causes a miss.
				XmlLanguage oLanguage = XmlLanguage.GetLanguage(sCulture);
				List<TypeFaceItem> oCultureItems = oItems.Where(itm =>
				{
					string sCultureName;
					return itm.Typeface.FontFamily.FamilyNames.TryGetValue(oLanguage, out sCultureName)
						&& string.Equals(sCultureName, sName, StringComparison.OrdinalIgnoreCase);
				}).ToList();
				if (oCultureItems.Count > 0)
				{
					return oCultureItems;
				}
			}
			return oItems;
		}

		/// <summary>
		/// Win32ファミリー名の書体（言語の名前が一致するものを優先）
		/// </summary>
		private List<TypeFaceItem> FindWin32Family(string sName, string sCulture)
		{
			List<TypeFaceItem> oItems;
			if (string.IsNullOrEmpty(sName) || !this.m_oWin32FamilyNameItems.TryGetValue(sName, out oItems))
			{
				return null;
			}
			if (!string.IsNullOrEmpty(sCulture))
			{
				// The culture must match the stored culture string exactly, while the name
				// comparison ignores case.
				List<TypeFaceItem> oCultureItems = oItems.Where(itm =>
					(itm.Win32FamilyNameCulture == sCulture && string.Equals(itm.Win32FamilyName, sName, StringComparison.OrdinalIgnoreCase))
					|| (itm.Win32FamilyUINameCulture == sCulture && string.Equals(itm.Win32FamilyUIName, sName, StringComparison.OrdinalIgnoreCase))).ToList();
				if (oCultureItems.Count > 0)
				{
					return oCultureItems;
				}
			}
			return oItems;
		}

		/// <summary>
		/// 太字・斜体が一致する書体（幅Normal、太さ400/700に近いものを優先）
		/// </summary>
		private static TypeFaceItem SelectTypeFace(IEnumerable<TypeFaceItem> oItems, bool bIsBold, bool bIsItalic)
		{
			int nTargetWeight = (bIsBold ? FontWeights.Bold : FontWeights.Normal).ToOpenTypeWeight();
			// Only faces with the requested bold and italic state are kept. Then the stretch
			// closest to Normal wins, then the weight closest to 700 or 400, and Italic beats
			// Oblique. For bold at normal stretch with weights 600, 700 and 900, the distances are
			// 100, 0 and 200, so 700 is chosen. A condensed 700 still loses to a normal-width 600.
			return oItems
				.Where(itm => IsBoldWeight(itm.FontWeight) == bIsBold && IsItalicStyle(itm.FontStyle) == bIsItalic)
				.OrderBy(itm => Math.Abs(itm.FontStretch - FontStretches.Normal.ToOpenTypeStretch()))
				.ThenBy(itm => Math.Abs(itm.FontWeight - nTargetWeight))
				.ThenBy(itm => itm.FontStyle == FontStyles.Oblique ? 1 : 0)
				.FirstOrDefault();
		}

		/// <summary>
		/// 書体を選ぶ。無い太字・斜体は、bIsDefinedOnlyがfalseなら最も近い書体から模擬する
		/// </summary>
		private TypeFaceItem GetTypeFace(List<TypeFaceItem> oItems, bool bIsBold, bool bIsItalic, bool bIsDefinedOnly)
		{
			TypeFaceItem oItem = SelectTypeFace(oItems, bIsBold, bIsItalic);
			// A defined match is returned as it is. With bIsDefinedOnly set, a missing match gives
			// null instead of a synthesized face.
			if (oItem != null || bIsDefinedOnly)
			{
				return oItem;
			}
			// The base face is tried in this order: keep bold and drop italic, keep italic and
			// drop bold, then regular, then the first face of the family.
			TypeFaceItem oBase = SelectTypeFace(oItems, bIsBold, false)
				?? SelectTypeFace(oItems, false, bIsItalic)
				?? SelectTypeFace(oItems, false, false)
				?? oItems[0];
			// Bold or italic is added only when the base face lacks it. For a family that has only
			// a 400 Normal face, a bold italic request gives a base of 400 Normal, which becomes
			// Bold and Italic.
			FontWeight oWeight = (bIsBold && !IsBoldWeight(oBase.FontWeight)) ? FontWeights.Bold : oBase.Typeface.Weight;
			FontStyle oStyle = (bIsItalic && !IsItalicStyle(oBase.FontStyle)) ? FontStyles.Italic : oBase.FontStyle;
			// If nothing needs to be added, the defined base face is returned and no new item is
			// created.
			if (oWeight == oBase.Typeface.Weight && oStyle == oBase.FontStyle)
			{
				return oBase;
			}
			return new TypeFaceItem(this.m_oUICulture, new Typeface(oBase.Typeface.FontFamily, oStyle, oWeight, oBase.Typeface.Stretch), false);
		}

		/// <summary>
		/// スタイル・太さ・幅が一致する書体。無ければ模擬できる書体（通常の太さからの太字、Normalからの斜体）
		/// </summary>
		private static Typeface FindTypeface(List<TypeFaceItem> oItems, FontStyle oStyle, int nWeight, int nStretch)
		{
			// The first choice is an exact match of style, OpenType weight and stretch.
			TypeFaceItem oItem = oItems.FirstOrDefault(itm => itm.FontStyle == oStyle && itm.FontWeight == nWeight && itm.FontStretch == nStretch);
			if (oItem != null)
			{
				return oItem.Typeface;
			}
			// Bold is simulated only when exactly 700 is requested. A request for 600 against a
			// family with only 400 finds nothing and returns null.
			bool bIsSimulatedBold = nWeight == FontWeights.Bold.ToOpenTypeWeight();
			// The stretch must match exactly. The weight may come from any non-bold face when bold
			// is simulated, and Italic may come from a Normal face, but Oblique needs an Oblique
			// face.
			oItem = oItems.FirstOrDefault(itm => itm.FontStretch == nStretch
				&& (itm.FontWeight == nWeight || (bIsSimulatedBold && !IsBoldWeight(itm.FontWeight)))
				&& (itm.FontStyle == oStyle || (oStyle == FontStyles.Italic && itm.FontStyle == FontStyles.Normal)));
			if (oItem == null)
			{
				return null;
			}
			// The typeface is built with the requested style and weight on the found face's family
			// and stretch, so WPF simulates whatever that face lacks.
			return new Typeface(oItem.Typeface.FontFamily, oStyle, FontWeight.FromOpenTypeWeight(nWeight), oItem.Typeface.Stretch);
		}

		/// <summary>
		/// 既定書体：指定のWin32ファミリー、無ければシステムのメッセージ用フォント、無ければ最初の書体の通常書体
		/// </summary>
		private TypeFaceItem GetDefaultTypeface(string sWin32FamilyName)
		{
			// An unknown default name falls back to the system message font family, then to the
			// whole list of installed faces. The result is null only when no face is installed.
			List<TypeFaceItem> oItems = this.FindWin32Family(sWin32FamilyName, null)
				?? this.FindFamily(SystemFonts.MessageFontFamily.Source, null)
				?? (this.m_oItems.Count > 0 ? this.m_oItems : null);
			if (oItems == null)
			{
				return null;
			}
			return this.GetTypeFace(oItems, false, false, false);
		}

		#endregion
	}
}
