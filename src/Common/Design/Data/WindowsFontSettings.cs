/*
 * Describes a Windows font for a text item, plus the printer settings for a color device.
 * WindowsFontSettings keeps parallel name sets: the stored family name and its culture, a UI
 * display name, and Win32 family names with their own UI forms. The display names are filled by
 * asking the WindowsFontTypeFaces singleton whenever SetFont or the FontName setter changes the
 * family. Most simple setters notify only on a real change, while the private helpers write fields
 * directly and leave SetFont to announce the result. Device-dependent rules decide which glyph
 * options may be edited and force some off for color printers.
 */
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Controls;
using System;
using System.Windows;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    [Serializable]
    public class WindowsFontSettings : MLDataBase
    {
        /// <summary>
        /// Stored family name; FontName does not return it directly but passes it with its culture
        /// through LibUI.GetWindowsFontName.
        /// </summary>
        private string m_sFontNameString = string.Empty;
        /// <summary>
        /// Has no initializer, so it is null until the default-data constructor, SetWindowsFontName
        /// or the setter assigns it; SetWindowsFontName never leaves it empty.
        /// </summary>
        private string m_sFontNameCaluture;
        /// <summary>
        /// Display-name pair filled from the typeface lookup in SetWindowsFontName, and left as it
        /// was when that lookup fails.
        /// </summary>
        private string m_sFontUIName = string.Empty;
        private string m_sFontUINameCulture;
        private int m_nWeight;
        /// <summary>
        /// Holds the string form of a FontStyle; the FontStyle property reads and writes through it
        /// and is itself marked XmlIgnore, so this string carries the style.
        /// </summary>
        private string m_sStyle;
        private int m_nStretch;
        /// <summary>
        /// フォントファミリー
        /// </summary>
        private string m_sWin32FamilyName;
        /// <summary>
        /// フォントファミリー名(Culture）
        /// </summary>
        private string m_sWin32FamilyNameCulture;
        /// <summary>
        /// Win32 display names, filled by SetWindowsTypeFace from the Win32 family lookup or copied
        /// from the Win32 family names by ExecuteUICultureBackwardCompatible.
        /// </summary>
        private string m_sWin32FamilyUIName;
        private string m_sWin32FamilyUINameCulture;
        /// <summary>
        /// フォントサイズ
        /// </summary>
        private double m_nFontHeight;
        /// <summary>
        /// フォント幅
        /// </summary>
        private double m_nFontWidth;
        /// <summary>
        /// フォント幅自動調整
        /// </summary>
        private bool m_bIsAutoFontWidth = true;
        /// <summary>
        /// 太字
        /// </summary>
        private bool m_bIsBold;
        /// <summary>
        /// 斜体
        /// </summary>
        private bool m_bIsItalic;
        /// <summary>
        /// 下線
        /// </summary>
        private bool m_bIsUnderLine;
        /// <summary>
        /// 取り消し線
        /// </summary>
        private bool m_bIsStrikethrough;
        /// <summary>
        /// 文字回転
        /// </summary>
        private bool m_bIsVertical;
        /// <summary>
        /// 禁則文字配置
        /// </summary>
        private bool m_bIsLineFeed;
        /// <summary>
        /// シャープ文字調整
        /// </summary>
        private bool m_bIsSharp;
        /// <summary>
        /// 合字配置
        /// </summary>
        private bool m_bIsLigature;
        /// <summary>
        /// 右→左文字
        /// </summary>
        private bool m_bIsRightToLeft;
        /// <summary>
        /// 文字間隔
        /// </summary>
        private int m_nFixedPitch;
        /// <summary>
        /// 改行間隔
        /// </summary>
        private int m_nLineFeedPitch;
        /// <summary>
        /// 回り込み長
        /// </summary>
        private int m_nLineFeedCharLength;
        /// <summary>
        /// DPIの影響を考慮するかどうか
        /// </summary>
        private bool m_bIsDpiAwareness = true;

        /// <summary>
        /// Reset to Default by SetWindowsFontName whenever the family name changes, so a charset
        /// picked for one font does not carry over to another.
        /// </summary>
        private EnumFontCharSetTypes m_eGdiCharSet = EnumFontCharSetTypes.Default;

        private string m_sLineFeedSymbol = string.Empty;
        private string m_sLineFeedableSymbol = string.Empty;
        private int m_nAngle;
        /// <summary>
        /// Default values and bounds for the settings; the setters in this class accept any value
        /// and do not clamp to these ranges.
        /// </summary>
        public class Const
        {
            /// <summary>
            /// シャープ文字調整
            /// </summary>
            public const bool IsSharp = false;
            /// <summary>
            /// 合字配置
            /// </summary>
            public const bool IsLigature = false;
            /// <summary>
            /// 右→左文字
            /// </summary>
            public const bool IsRightToLeft = false;
            /// <summary>
            /// DPIの影響を考慮するかどうか
            /// </summary>
            public const bool IsDpiAwareness = true;
            /// <summary>
            /// デフォルトのGdiCharSet.
            /// </summary>
            public const EnumFontCharSetTypes GdiCharSet = EnumFontCharSetTypes.Default;

            /// <summary>
            /// 文字間隔
            /// </summary>
            public struct FixedPitch
            {
                public const int Min = -100;
                public const int Max = 100;
            }

            /// <summary>
            /// 改行間隔
            /// </summary>
            public struct LineFeedPitch
            {
                public const int Min = -100;
                public const int Max = 100;
            }

            /// <summary>
            /// 回り込み長
            /// </summary>
            public struct LineFeedCharLength
            {
                public const int Min = 0;
                public const int Max = 1000;
            }

            /// <summary>
            /// フォント高さ
            /// </summary>
            public struct FontHeight
            {
                public const int Min = 1;
                public const int Max = 1638;
            }

            /// <summary>
            /// フォント幅
            /// </summary>
            public struct FontWidth
            {
                /// <summary>
                /// Auto, 0, lies below Min, so a width of 0 is distinct from every valid fixed
                /// width; the default-data constructor stores 0 together with IsAutoFontWidth true.
                /// </summary>
                public const int Min = 1;
                public const int Max = 1638;

                /// <summary>
                /// フォント幅自動調整ONのときの値
                /// </summary>
                public const int Auto = 0;
            }

            /// <summary>
            /// フォント幅自動調整
            /// </summary>
            internal struct IsAutoFontWidth
            {
                /// <summary>
                /// Matches the true initializer of m_bIsAutoFontWidth.
                /// </summary>
                internal const bool Default = true;
            }
        }

        /// <summary>
        /// 新規文字の初期値
        /// </summary>
        /// <remarks>デフォルトコンストラクタを消したらダメ。アプリ起動時にデータベースのデフォルト値を初期化で参照するため</remarks>
        public WindowsFontSettings()
        {
        }

        /// <summary>
        /// OK：
        /// </summary>
        /// <remarks>現状はOK。デフォルトの初期化処理を明示的に呼び出すルートだから</remarks>
        public static WindowsFontSettings CreateDefaultDataInstance()
        {
            // Passes true so the design typeface and size from the singleton are applied; the
            // public constructor applies none of them.
            WindowsFontSettings oData = new WindowsFontSettings(true);
            return oData;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bSetInitialData">true:デフォルトの初期値をセットする。</param>
        private WindowsFontSettings(bool bSetInitialData = false)
        {
            // Field initializers have already run here, so with false the object is the same as
            // one from the public constructor.
            if (bSetInitialData)
            {
                // Copies every name and typeface value from the singleton's design typeface. If
                // that typeface is null the names keep their initial empty or null values, but the
                // height below is still taken from the design size.
                TypeFaceItem oWT = WindowsFontTypeFaces.GetInstance().DesignTypeface;
                if (null != oWT)
                {
                    m_sFontNameString = oWT.FontFamilyName;
                    m_sFontNameCaluture = oWT.FontFamilyNameCulture;
                    m_sFontUIName = oWT.FontFamilyUIName;
                    m_sFontUINameCulture = oWT.FontFamilyUINameCulture;

                    // Goes through the FontStyle setter, which stores the string form in m_sStyle
                    // without notifying.
                    FontStyle = oWT.Typeface.Style;
                    m_nWeight = oWT.FontWeight;
                    m_nStretch = oWT.FontStretch;

                    m_sWin32FamilyName = oWT.Win32FamilyName;
                    m_sWin32FamilyNameCulture = oWT.Win32FamilyNameCulture;
                    m_sWin32FamilyUIName = oWT.Win32FamilyUIName;
                    m_sWin32FamilyUINameCulture = oWT.Win32FamilyUINameCulture;
                }
                m_nFontHeight = WindowsFontTypeFaces.GetInstance().DesignFontSize;

                m_bIsAutoFontWidth = true;
                // 0 is Const.FontWidth.Auto, consistent with the automatic width flag set just
                // above.
                m_nFontWidth = 0;
            }
        }

        #region Font

        public string FontName
        {
            // Returns a name resolved from the culture and the stored name, not the raw
            // m_sFontNameString.
            get { return this.GetWindowsFontName(); }
            // Passing null for the culture makes SetWindowsFontName fall back to ja-JP, and
            // FontName is notified even when the name is unchanged.
            set { this.SetWindowsFontName(value, null); this.NotifyPropertyChanged("FontName"); }
        }

        /// <summary>
        /// フォント指定:Culture
        /// </summary>
        public string FontNameCaluture
        {
            get { return m_sFontNameCaluture; }
            // Changing the culture can change what FontName resolves to, so FontName is notified
            // on every assignment, while FontNameCaluture is notified only on a real change. This
            // setter does not refresh the UI names the way SetWindowsFontName does.
            set { if (value != m_sFontNameCaluture) { m_sFontNameCaluture = value; this.NotifyPropertyChanged("FontNameCaluture"); } this.NotifyPropertyChanged("FontName"); }
        }

        /// <summary>
        /// フォント指定：UI表示用
        /// </summary>
        public string FontUIName
        {
            get { return m_sFontUIName; }
            set { if (value != m_sFontUIName) { m_sFontUIName = value; this.NotifyPropertyChanged("FontUIName"); } }
        }

        /// <summary>
        /// フォント指定:Culture
        /// </summary>
        public string FontUINameCulture
        {
            get { return m_sFontUINameCulture; }
            set { if (value != m_sFontUINameCulture) { m_sFontUINameCulture = value; this.NotifyPropertyChanged("FontUINameCulture"); } }
        }


        /// <summary>
        /// 太さ指定(280,400,700等)
        /// </summary>
        public int Weight
        {
            get { return m_nWeight; }
            set { if (value != m_nWeight) { m_nWeight = value; this.NotifyPropertyChanged("Weight"); } }
        }

        /// <summary>
        /// Normal,Oblique,Italic:FontStylesの文字列表現
        /// </summary>
        public string Style
        {
            get { return m_sStyle; }
            set { if (value != m_sStyle) { m_sStyle = value; this.NotifyPropertyChanged("Style"); } }
        }

        /// <summary>
        /// Style
        /// </summary>
        [XmlIgnore]
        public FontStyle FontStyle
        {
            get
            {
                // Maps the stored string back by comparing it with the string forms of Italic and
                // Oblique; any other text, including null, yields Normal. For example, m_sStyle
                // holding FontStyles.Italic.ToString() returns Italic.
                FontStyle eStyle = FontStyles.Normal;

                FontStyle fi = FontStyles.Italic;
                if (fi.ToString().Equals(this.m_sStyle)) { eStyle = FontStyles.Italic; }
                else if (FontStyles.Oblique.ToString().Equals(this.m_sStyle)) { eStyle = FontStyles.Oblique; }

                return eStyle;
            }
            set
            {
                // Writes the field directly, so no Style notification is raised when the style is
                // set this way.
                this.m_sStyle = value.ToString();
            }
        }

        /// <summary>
        /// 幅指定（初期値：５）
        /// </summary>
        public int Stretch
        {
            get { return m_nStretch; }
            set { if (value != m_nStretch) { m_nStretch = value; this.NotifyPropertyChanged("Stretch"); } }
        }

        /// <summary>
        /// フォントファミリー
        /// </summary>
        public string Win32FamilyName
        {
            get { return m_sWin32FamilyName; }
            set { if (value != m_sWin32FamilyName) { m_sWin32FamilyName = value; this.NotifyPropertyChanged("Win32FamilyName"); } }
        }

        /// <summary>
        /// フォントファミリー(Culutureあり）
        /// </summary>
        public string Win32FamilyNameCulture
        {
            get { return m_sWin32FamilyNameCulture; }
            set { if (value != m_sWin32FamilyNameCulture) { m_sWin32FamilyNameCulture = value; this.NotifyPropertyChanged("Win32FamilyNameCulture"); } }
        }

        /// <summary>
        /// フォントファミリークラス
        /// </summary>
        public string Win32FamilyUIName
        {
            get { return m_sWin32FamilyUIName; }
            set { if (value != m_sWin32FamilyUIName) { m_sWin32FamilyUIName = value; this.NotifyPropertyChanged("Win32FamilyUIName"); } }
        }

        /// <summary>
        /// フォントファミリークラス
        /// </summary>
        public string Win32FamilyUINameCulture
        {
            get { return m_sWin32FamilyUINameCulture; }
            set { if (value != m_sWin32FamilyUINameCulture) { m_sWin32FamilyUINameCulture = value; this.NotifyPropertyChanged("Win32FamilyUINameCulture"); } }
        }


        public double FontHeight
        {
            get { return m_nFontHeight; }
            set { if (value != m_nFontHeight) { m_nFontHeight = value; this.NotifyPropertyChanged("FontHeight"); } }
        }

        /// <summary>
        /// フォント幅(ドット単位)
        /// </summary>
        public double FontWidth
        {
            get { return m_nFontWidth; }
            set { if (value != m_nFontWidth) { m_nFontWidth = value; this.NotifyPropertyChanged("FontWidth"); } }
        }

        public bool IsAutoFontWidth
        {
            get { return this.m_bIsAutoFontWidth; }
            set { if (value != m_bIsAutoFontWidth) { m_bIsAutoFontWidth = value; this.NotifyPropertyChanged("IsAutoFontWidth"); } }
        }

        public bool IsBold
        {
            get { return m_bIsBold; }
            set { if (value != m_bIsBold) { m_bIsBold = value; this.NotifyPropertyChanged("IsBold"); } }
        }

        public bool IsItalic
        {
            get { return m_bIsItalic; }
            set { if (value != m_bIsItalic) { m_bIsItalic = value; this.NotifyPropertyChanged("IsItalic"); } }
        }

        public bool IsUnderLine
        {
            get { return m_bIsUnderLine; }
            set { if (value != m_bIsUnderLine) { m_bIsUnderLine = value; this.NotifyPropertyChanged("IsUnderLine"); } }
        }

        public bool IsStrikethrough
        {
            get { return m_bIsStrikethrough; }
            set { if (value != m_bIsStrikethrough) { m_bIsStrikethrough = value; this.NotifyPropertyChanged("IsStrikethrough"); } }
        }

        public bool IsVertical
        {
            get { return m_bIsVertical; }
            set { if (value != m_bIsVertical) { m_bIsVertical = value; this.NotifyPropertyChanged("IsVertical"); } }

        }

        public bool IsLineFeed
        {
            get { return m_bIsLineFeed; }
            set { if (value != m_bIsLineFeed) { m_bIsLineFeed = value; this.NotifyPropertyChanged("IsLineFeed"); } }
        }

        public bool IsSharp
        {
            get { return m_bIsSharp; }
            set { if (value != m_bIsSharp) { m_bIsSharp = value; this.NotifyPropertyChanged("IsSharp"); } }
        }


        public bool IsLigature
        {
            get { return m_bIsLigature; }
            set { if (value != m_bIsLigature) { m_bIsLigature = value; this.NotifyPropertyChanged("IsLigature"); } }
        }

        public bool IsRightToLeft
        {
            get { return m_bIsRightToLeft; }
            set { if (value != m_bIsRightToLeft) { m_bIsRightToLeft = value; this.NotifyPropertyChanged("IsRightToLeft"); } }
        }

        /// <summary>
        /// DPIの影響を考慮するかどうか
        /// </summary>
        public bool IsDpiAwareness
        {
            get { return this.m_bIsDpiAwareness; }
            set { if (value != this.m_bIsDpiAwareness) { this.m_bIsDpiAwareness = value; this.NotifyPropertyChanged("IsDpiAwareness"); } }
        }


        /// <summary>
        /// GDI charset.
        /// </summary>
        public EnumFontCharSetTypes GdiCharSet
        {
            get { return this.m_eGdiCharSet; }
            set { if (value != this.m_eGdiCharSet) { this.m_eGdiCharSet = value; this.NotifyPropertyChanged("GdiCharSet"); } }
        }

        /// <summary>
        /// 文字間隔
        /// </summary>
        public int FixedPitch
        {
            get { return m_nFixedPitch; }
            set { if (value != m_nFixedPitch) { m_nFixedPitch = value; this.NotifyPropertyChanged("FixedPitch"); } }
        }

        /// <summary>
        /// 改行間隔（ドット単位）
        /// </summary>
        public int LineFeedPitch
        {
            get { return m_nLineFeedPitch; }
            set { if (value != m_nLineFeedPitch) { m_nLineFeedPitch = value; this.NotifyPropertyChanged("LineFeedPitch"); } }
        }

        /// <summary>
        /// 回り込み長（ドット単位）
        /// </summary>
        public int LineFeedCharLength
        {
            get { return m_nLineFeedCharLength; }
            set { if (value != m_nLineFeedCharLength) { m_nLineFeedCharLength = value; this.NotifyPropertyChanged("LineFeedCharLength"); } }
        }

        /// <summary>
        /// 改行禁止文字
        /// </summary>
        public string LineFeedSymbol
        {
            get { return this.m_sLineFeedSymbol; }
            set { if (value != this.m_sLineFeedSymbol) { this.m_sLineFeedSymbol = value; this.NotifyPropertyChanged("LineFeedSymbol"); } }
        }

        /// <summary>
        /// 改行可能文字
        /// </summary>
        public string LineFeedableSymbol
        {
            get { return this.m_sLineFeedableSymbol; }
            set { if (value != this.m_sLineFeedableSymbol) { this.m_sLineFeedableSymbol = value; this.NotifyPropertyChanged("LineFeedableSymbol"); } }
        }

        public int Angle
        {
            get { return this.m_nAngle; }
            set { if (value != this.m_nAngle) { this.m_nAngle = value; this.NotifyPropertyChanged("Angle"); } }
        }

        #endregion

        /// <summary>
        /// Builds the copy with the public constructor and object-initializer field writes, so no
        /// notifications are raised and no typeface lookup runs. The name is read through FontName,
        /// which resolves via GetWindowsFontName, while every other value comes from its plain
        /// getter.
        /// </summary>
        public override object Clone()
        {
            WindowsFontSettings c = new WindowsFontSettings()
            {
                m_sFontNameString = this.FontName,
                m_sFontNameCaluture = this.FontNameCaluture,
                m_sFontUIName = this.FontUIName,
                m_sFontUINameCulture = this.FontUINameCulture,

                m_nWeight = this.Weight,
                m_sStyle = this.Style,
                m_nStretch = this.Stretch,

                m_sWin32FamilyName = this.Win32FamilyName,
                m_sWin32FamilyNameCulture = this.Win32FamilyNameCulture,
                m_sWin32FamilyUIName = this.Win32FamilyUIName,
                m_sWin32FamilyUINameCulture = this.Win32FamilyUINameCulture,

                m_nFontHeight = this.FontHeight,
                m_nFontWidth = this.FontWidth,

                m_bIsAutoFontWidth = this.IsAutoFontWidth,
                m_bIsBold = this.IsBold,
                m_bIsItalic = this.IsItalic,
                m_bIsUnderLine = this.IsUnderLine,
                m_bIsStrikethrough = this.IsStrikethrough,
                m_bIsVertical = this.IsVertical,
                m_bIsLineFeed = this.IsLineFeed,
                m_bIsSharp = this.IsSharp,
                m_bIsLigature = this.IsLigature,
                m_bIsRightToLeft = this.IsRightToLeft,
                m_bIsDpiAwareness = this.IsDpiAwareness,
                m_eGdiCharSet = this.GdiCharSet,

                m_nFixedPitch = this.FixedPitch,
                m_nLineFeedPitch = this.LineFeedPitch,
                m_nLineFeedCharLength = this.LineFeedCharLength,
                m_sLineFeedSymbol = this.LineFeedSymbol,
                m_sLineFeedableSymbol = this.LineFeedableSymbol,
                m_nAngle = this.Angle
            };
            return c;
        }

        /// <summary>
        /// DPM変換
        /// </summary>
        public void ExchangeDpm(double nOldDpm, double nNewDpm)
        {
            // Only the three dot-based spacing values are converted, each through
            // Library.ExchangeDpm with the old and new DPM. The setters raise a notification for
            // any value that changes.
            this.FixedPitch = Library.ExchangeDpm(this.FixedPitch, nOldDpm, nNewDpm);
            this.LineFeedPitch = Library.ExchangeDpm(this.LineFeedPitch, nOldDpm, nNewDpm);
            this.LineFeedCharLength = Library.ExchangeDpm(this.LineFeedCharLength, nOldDpm, nNewDpm);
        }

        #region Method


        public void SetFont(string sFontName, string sFontNameCulture, FontStyle oStyle, int nWeight, int nStretch, string sWin32FamilyName, string sWin32FamilyNameCulture, bool bUpdateBoldItalic = true)
        {
            // The family name is set first, which resolves its UI name and resets GdiCharSet if
            // the name changed. The typeface values follow. Bold and italic are then derived from
            // the singleton for the same name, style, weight and stretch, unless bUpdateBoldItalic
            // is false.
            this.SetWindowsFontName(sFontName, sFontNameCulture);
            this.SetWindowsTypeFace(oStyle, nWeight, nStretch, sWin32FamilyName, sWin32FamilyNameCulture);
            if (bUpdateBoldItalic)
            {
                this.IsBold = WindowsFontTypeFaces.GetInstance().IsBold(sFontName, oStyle, nWeight, nStretch);
                this.IsItalic = WindowsFontTypeFaces.GetInstance().IsItalic(sFontName, oStyle, nWeight, nStretch);
            }

            // The private helpers write fields without notifying, so the two name notifications
            // are raised here once both helpers have run; IsBold and IsItalic notify through their
            // own setters.
            this.NotifyPropertyChanged("FontName");
            this.NotifyPropertyChanged("Win32FamilyName");
        }

        /// <summary>
        /// 存在しないプロパティ＋旧バージョン対応
        /// </summary>
        public void ExecuteUICultureBackwardCompatible()
        {
            // Overwrites the four UI-name fields with the stored names and their cultures, raising
            // no notifications.
            this.m_sFontUIName = this.m_sFontNameString;
            this.m_sFontUINameCulture = this.m_sFontNameCaluture;
            this.m_sWin32FamilyUIName = this.m_sWin32FamilyName;
            this.m_sWin32FamilyUINameCulture = this.m_sWin32FamilyNameCulture;
        }

        public string GetWin32FamilyCurrentUICultureName()
        {
            // Looks up the typeface by Win32 family together with the current bold and italic
            // flags; when nothing matches, an empty string comes back rather than null.
            TypeFaceItem item = WindowsFontTypeFaces.GetInstance().GetTypeFaceFromWin32Family(this.Win32FamilyName, this.IsBold, this.IsItalic, false);
            if (item != null)
            {
                return item.Win32FamilyUIName;
            }
            return string.Empty;
        }

        /// <summary>
        /// ドット文字調整とスケーリングのチェックボックスが編集可能かどうか
        /// </summary>
        /// <param name="eDeviceType">装置タイプ</param>
        /// <returns></returns>
        public bool CanChangeLigatureSettings(EnumDeviceType eDeviceType)
        {
            // The instance form passes its own IsSharp to the static rule below.
            return CanChangeLigatureSettings(eDeviceType, this.IsSharp);
        }

        /// <summary>
        /// ドット文字調整とスケーリングのチェックボックスが編集可能かどうか
        /// </summary>
        /// <param name="eDeviceType">装置タイプ</param>
        /// <returns></returns>
        public static bool CanChangeLigatureSettings(EnumDeviceType eDeviceType, bool? IsSharp)
        {
            // 多色化対応 スケーリングは選択不可
            if (eDeviceType == EnumDeviceType.ColorPrinter)
            {
                // Color printers get false whatever IsSharp holds; other devices defer to
                // TextDrawingParam with the possibly null flag.
                return false;
            }

            // シャープ文字調整がODならスケーリング選択不可
            return TextDrawingParam.CanChangeLigatureSettings(IsSharp);
        }

        /// <summary>
        /// スケーリング欄を編集可能かどうか
        /// </summary>
        /// <param name="eDeviceType">装置タイプ</param>
        /// <returns></returns>
        public bool IsEnabaleAlignGlyphSettings(EnumDeviceType eDeviceType)
        {
            return IsEnabaleAlignGlyphSettings(eDeviceType, this.IsSharp, this.IsLigature);
        }

        /// <summary>
        /// スケーリング欄を編集可能かどうか
        /// </summary>
        /// <param name="eDeviceType">装置タイプ</param>
        /// <returns></returns>
        public static bool IsEnabaleAlignGlyphSettings(EnumDeviceType eDeviceType, bool? IsSharp, bool? IsLigature)
        {
            // This is the reverse of CanChangeLigatureSettings for color printers: here they
            // always get true, so the scaling area stays editable for them.
            if (eDeviceType == EnumDeviceType.ColorPrinter)
            {
                return true;
            }

            // シャープ文字調整とドット文字のどちらかがONならスケーリングは選択不可
            return TextDrawingParam.IsEnabaleAlignGlyphSettings(IsSharp, IsLigature);
        }

        /// <summary>
        /// アライメントを更新する。
        /// </summary>
        /// <param name="eDeviceType">装置タイプ</param>
        public void UpdateAlignGlyphSettings(EnumDeviceType eDeviceType)
        {
            // For a color printer the three options are forced off. IsEnabaleAlignGlyphSettings
            // then returns true for that device, so the method returns before touching IsVertical
            // and FixedPitch. For other devices, a false result from TextDrawingParam resets
            // IsVertical to false and FixedPitch to 0; for example, FixedPitch 20 becomes 0.
            if (eDeviceType == EnumDeviceType.ColorPrinter)
            {
                // 多色化対応 シャープ文字、ドット文字、テキスト方向変更はOFFに強制する
                this.IsSharp = false;
                this.IsLigature = false;
                this.IsRightToLeft = false;
            }

            if (this.IsEnabaleAlignGlyphSettings(eDeviceType))
            {
                return;
            }

            // スケーリング欄を編集できない場合はスケーリングはOFFにする
            this.IsVertical = false;
            // Reached only when editing is not allowed; each setter notifies only if its value
            // actually changes.
            this.FixedPitch = 0;
        }
        #endregion

        #region private method
        private string GetWindowsFontName()
        {
            // Passes the culture first, then the name; the culture may still be null on an object
            // built with the public constructor and never given a font.
            return LibUI.GetWindowsFontName(this.m_sFontNameCaluture, this.m_sFontNameString);
        }

        private void SetWindowsFontName(string sValue, string sCulture)
        {
            // The change flag is taken before the field is overwritten; taken afterwards it would
            // always be false and GdiCharSet would never reset.
            bool bFontFamilyNameChanged = this.m_sFontNameString != sValue;

            this.m_sFontNameString = sValue;
            if (string.IsNullOrEmpty(sCulture))
            {
                // A null or empty culture becomes ja-JP, so after this call the culture field is
                // never empty.
                m_sFontNameCaluture = "ja-JP";
            }
            else
            {
                m_sFontNameCaluture = sCulture;
            }

            // フォント適用名称取得
            string sFontUIName = string.Empty;
            string sFontUINameCuture = string.Empty;
            // When the lookup fails, the UI-name fields keep whatever they held before.
            bool bResult = WindowsFontTypeFaces.GetInstance().TryGetFontFamilyUIName(m_sFontNameString, m_sFontNameCaluture, out sFontUIName, out sFontUINameCuture);
            if (bResult)
            {
                this.m_sFontUIName = sFontUIName;
                this.m_sFontUINameCulture = sFontUINameCuture;
            }

            if (bFontFamilyNameChanged)
            {
                // Only a change of family name resets the charset; a change of culture alone keeps
                // it.
                this.m_eGdiCharSet = EnumFontCharSetTypes.Default;
            }
        }

        private void SetWindowsTypeFace(FontStyle oStyle, int nWeight, int nStretch, string sWin32FamilyName, string sWin32FamilyNameCulture)
        {
            this.m_nWeight = nWeight;
            // Goes through the FontStyle setter so the style is stored as its string form. Weight,
            // stretch and Win32 names are written straight to fields, and nothing here raises a
            // notification.
            this.FontStyle = oStyle;
            this.m_nStretch = nStretch;
            this.m_sWin32FamilyName = sWin32FamilyName;
            this.m_sWin32FamilyNameCulture = sWin32FamilyNameCulture;

            // フォント適用名称取得
            string sFontUIName = string.Empty;
            string sFontUINameCuture = string.Empty;
            // Resolves the Win32 display name from the family and culture just stored; on failure
            // the previous Win32 UI names remain.
            bool bResult = WindowsFontTypeFaces.GetInstance().TryGetWin32FamilyUIName(this.m_sWin32FamilyName, this.m_sWin32FamilyNameCulture, out sFontUIName, out sFontUINameCuture);
            if (bResult)
            {
                this.m_sWin32FamilyUIName = sFontUIName;
                this.m_sWin32FamilyUINameCulture = sFontUINameCuture;
            }
        }
        #endregion
    }

    /// <summary>
    /// Notifying record of the printer driver, paper size, paper source and orientation. A new
    /// instance has an empty driver name, the custom paper key, paper source 256 and portrait
    /// orientation.
    /// </summary>
    [Serializable]
    public class ColorPrinterSettings : MLDataBase
    {
        /// <summary>
        /// These constants hold the same text as the literals the setters below pass to
        /// NotifyPropertyChanged.
        /// </summary>
        public class PropertyName
        {
            public const string DriverName = "DriverName";
            public const string PaperKind = "PaperKind";
            public const string PaperSourceKind = "PaperSourceKind";
            public const string LandScape = "LandScape";
        }

        /// <summary>
        /// カスタムに設定するときの用紙サイズのキー値
        /// </summary>
        public const int CustomPaperKind = 999;

        
        private string m_sDriverName = string.Empty;
        /// <summary>
        /// Starts as CustomPaperKind, 999, so a new setting selects the custom paper size until
        /// PaperKind is assigned.
        /// </summary>
        private int m_nPaperKind = CustomPaperKind;
        private int m_nPaperSourceKind = 256; // 自動選択
        private bool m_bLandScape = false;

        /// <summary>
        /// 印刷ドライバ名
        /// </summary>
        public string DriverName
        {
            get { return m_sDriverName; }
            set { if (value != m_sDriverName) { m_sDriverName = value; NotifyPropertyChanged("DriverName"); } }
        }

        /// <summary>
        /// 用紙サイズ
        /// </summary>
        public int PaperKind
        {
            get { return m_nPaperKind; }
            set { if (value != m_nPaperKind) { m_nPaperKind = value; NotifyPropertyChanged("PaperKind"); } }
        }

        /// <summary>
        /// 給紙方法
        /// </summary>
        public int PaperSourceKind
        {
            get { return m_nPaperSourceKind; }
            set { if (value != m_nPaperSourceKind) { m_nPaperSourceKind = value; NotifyPropertyChanged("PaperSourceKind"); } }
        }


        /// <summary>
        /// 縦横方向
        /// </summary>
        public bool LandScape
        {
            get { return m_bLandScape; }
            set { if (value != m_bLandScape) { m_bLandScape = value; NotifyPropertyChanged("LandScape"); } }
        }

        /// <summary>
        /// 値の複製を行う。
        /// </summary>
        /// <returns>複製されたエレメント</returns>
        public override object Clone()
        {
            // Copies straight into fields, so the new object raises no notifications.
            ColorPrinterSettings c = new ColorPrinterSettings()
            {
                m_sDriverName = this.DriverName,
                m_nPaperKind = this.PaperKind,
                m_nPaperSourceKind = this.PaperSourceKind,
                m_bLandScape = this.LandScape,

            };
            return c;
        }
    }
}
