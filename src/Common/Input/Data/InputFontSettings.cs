/*
 * Extends the Windows font settings with five style flags (bold, italic, underline, strikethrough,
 * vertical) and turns the stored font into WPF drawing parameters. GetFontSetting resolves a
 * typeface through the shared WindowsFontTypeFaces instance, first by family, style, weight and
 * stretch, then by Win32 family name, and falls back to normal values if neither lookup succeeds.
 * It then maps the family through the EUDC settings and builds the text decorations. SetFont runs
 * the base setter and can then derive bold and italic from the chosen typeface. Clone and IsEqual
 * extend the base versions with the five flags.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// フォント設定情報クラス
    /// </summary>
    [Serializable]
    public class InputFontSettings : WindowsFontSettings
    {

        #region ***** Consts *****

        /// <summary>
        /// Fixed default values, reached as InputFontSettings.Const members. As const fields they
        /// cannot change at run time.
        /// </summary>
        public class Const
        {
            /// <summary>
            /// シャープ制御
            /// </summary>
            public const bool IsSharp = false;

            /// <summary>
            /// 連字制御（合字）
            /// </summary>
            public const bool IsLigature = false;

            /// <summary>
            /// 右から左へ
            /// </summary>
            public const bool IsRightToLeft = false;

            /// <summary>
            /// DPI対応(0:オフ/1:オン)
            /// </summary>
            public const bool IsDpiAwareness = false;

            /// <summary>
            /// GDIキャラクタセットタイプ
            /// </summary>
            public const TELRIVIA.MLV5.Common.Design.EnumFontCharSetTypes GdiCharSet = TELRIVIA.MLV5.Common.Design.EnumFontCharSetTypes.Default;

            /// <summary>
            /// データをタグとして使う
            /// </summary>
            public const bool IsUseDataAsTags = false;

        }

        #endregion --- Consts ---

        #region ***** プロパティ宣言 *****.

        /// <summary>
        /// 太字
        /// </summary>
        public Boolean IsBold
        {
            get
            {
                return m_bIsBold;
            }
            set
            {
                // IsBold and IsItalic are not read by GetFontSetting, which takes weight and style
                // from the base Weight and FontStyle. GetWin32FamilyCurrentUICultureName is what
                // uses them.
                if (value != this.m_bIsBold)
                {
                    this.m_bIsBold = value;
                    NotifyPropertyChanged("IsBold");
                }
            }
        }
            
        /// <summary>
        /// イタリック
        /// </summary>
        public Boolean IsItalic
        {
            get
            {
                return m_bIsItalic;
            }
            set
            {
                if (value != this.m_bIsItalic)
                {
                    this.m_bIsItalic = value;
                    NotifyPropertyChanged("IsItalic");
                }
            }
        }
            
        /// <summary>
        /// 下線
        /// </summary>
        public Boolean IsUnderLine
        {
            get
            {
                return m_bIsUnderLine;
            }
            set
            {
                // GetFontSetting reads IsUnderLine and IsStrikethrough to add the matching text
                // decorations.
                if (value != this.m_bIsUnderLine)
                {
                    this.m_bIsUnderLine = value;
                    NotifyPropertyChanged("IsUnderLine");
                }
            }
        }

        /// <summary>
        /// 取消し線
        /// </summary>
        public Boolean IsStrikethrough
        {
            get
            {
                return m_bIsStrikethrough;
            }
            set
            {
                if (value != this.m_bIsStrikethrough)
                {
                    this.m_bIsStrikethrough = value;
                    NotifyPropertyChanged("IsStrikethrough");
                }
            }
        }
            
        /// <summary>
        /// 縦表示
        /// </summary>
        public bool IsVertical
        {
            get
            {
                return m_bIsVertical;
            }
            set
            {
                // IsVertical is stored, cloned and compared here, but it plays no part in
                // GetFontSetting.
                if (value != this.m_bIsVertical)
                {
                    this.m_bIsVertical = value;
                    NotifyPropertyChanged("IsVertical");
                }
            }
        }

        #endregion --- プロパティ宣言 ---.

        #region ***** 格納変数宣言 *****

        /// <summary>
        /// ① 太字
        /// </summary>
        private Boolean m_bIsBold;

        /// <summary>
        /// ① イタリック
        /// </summary>
        private Boolean m_bIsItalic;

        /// <summary>
        /// ① 下線
        /// </summary>
        private Boolean m_bIsUnderLine;

        /// <summary>
        /// ① 取消し線
        /// </summary>
        private Boolean m_bIsStrikethrough;

        /// <summary>
        /// ① 縦表示
        /// </summary>
        private bool m_bIsVertical;

        #endregion --- 格納変数宣言 ---.

        /// <summary>
        /// 複製
        /// </summary>
        public override object Clone()
        {
            // Starts from the base clone, which must return an InputFontSettings or the cast
            // throws, then copies the five flags declared in this class.
            InputFontSettings oClone = (InputFontSettings)base.Clone();
            oClone.IsBold = this.IsBold;
            oClone.IsItalic = this.IsItalic;
            oClone.IsUnderLine = this.IsUnderLine;
            oClone.IsStrikethrough = this.IsStrikethrough;
            oClone.IsVertical = this.IsVertical;
            return oClone;
        }

        /// <summary>
        /// 等価
        /// </summary>
        public bool IsEqual(object Data)
        {
            // Returns false for null or for any object that is not an InputFontSettings. It then
            // defers to the base comparison before checking the five local flags, and the first
            // difference ends the check.
            InputFontSettings oObject = Data as InputFontSettings;
            if (oObject == null)
            {
                return false;
            }
            if (!(base.IsEqual(oObject)))
            {
                return false;
            }

            if (IsBold != oObject.IsBold)
            {
                return false;
            }
            if (IsItalic != oObject.IsItalic)
            {
                return false;
            }
            if (IsUnderLine != oObject.IsUnderLine)
            {
                return false;
            }
            if (IsStrikethrough != oObject.IsStrikethrough)
            {
                return false;
            }
            if (IsVertical != oObject.IsVertical)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// フォントサイズ(Pixel)を取得する
        /// </summary>
        /// <returns></returns>
        public double GetPixelFontSize()
        {
            System.Windows.FontSizeConverter oFontSizeConverter = new System.Windows.FontSizeConverter();
            // The size is written as points and converted by FontSizeConverter to
            // device-independent pixels at 96 per inch. For example, FontSize 12 gives "12pt" and
            // then 16.0 (12 × 96 / 72).
            return (double)oFontSizeConverter.ConvertFromString(string.Format("{0}pt", this.FontSize));
        }

        /// <summary>
        /// FontFamilyで使用するフォント設定を取得する
        /// </summary>
        /// <param name="oFontFamily">FontFamily</param>
        /// <param name="nFontSize">フォントサイズFont-Size</param>
        /// <param name="oFontStyle">フォントスタイルFont-Style</param>
        /// <param name="oFontWeight">フォントウェイトFont-Weight</param>
        /// <param name="oFontStretch">ストレッチ幅FontStretch</param>
        /// <param name="oTextDecorationCollection">下線/取消線等 制御符のコレクション</param>
        public void GetFontSetting(out System.Windows.Media.FontFamily oFontFamily,
            out double nFontSize,
            out System.Windows.FontStyle oFontStyle,
            out System.Windows.FontWeight oFontWeight,
            out System.Windows.FontStretch oFontStretch,
            out System.Windows.TextDecorationCollection oTextDecorationCollection
            )
        {
            // フォントファミリーを取得する
            oFontFamily = new System.Windows.Media.FontFamily(this.FontName);

            // フォントサイズを取得する
            nFontSize = GetPixelFontSize();

            // 描画用フォントタイプを取得する
            System.Windows.Media.Typeface oDrawTypeFace = TELRIVIA.MLV5.Common.App.Data.WindowsFontTypeFaces.GetInstance().GetDrawingTypeFaceName(oFontFamily, this.FontStyle, this.Weight, this.Stretch);
            // A null result means no typeface matched the family, style, weight and stretch. A
            // second lookup by Win32 family name and its culture is tried before giving up.
            if (oDrawTypeFace == null)
            {
                // 指定フォントが見つからなかった場合、フォントシステム名を元に再取得する
                oDrawTypeFace = TELRIVIA.MLV5.Common.App.Data.WindowsFontTypeFaces.GetInstance().GetSystemTypeFace(this.FontName, this.Win32FamilyName, this.Win32FamilyNameCulture);
                // In this early return, oFontFamily keeps the family built from FontName and
                // nFontSize keeps the pixel size. The EUDC mapping is skipped, and the decoration
                // collection is null rather than empty, so callers must allow null.
                if (oDrawTypeFace == null)
                {
                    // システムフォント情報でも見つからない場合、標準フォントを設定する
                    oFontStyle = FontStyles.Normal;
                    oFontWeight = FontWeights.Normal;
                    oFontStretch = FontStretches.Normal;
                    oTextDecorationCollection = null;
                    return;
                }

                // The family of the typeface found by Win32 name replaces the one built from
                // FontName before the EUDC mapping below.
                oFontFamily = oDrawTypeFace.FontFamily;
            }

            // EUDC情報からEUDCがあるかどうかを確認
            oFontFamily = new FontFamily(TELRIVIA.MLV5.Common.App.Data.WindowsEudcSettings.GetInstance().GetFontFamilyName(oFontFamily.Source));

            // フォント設定
            oFontStretch = FontStretch.FromOpenTypeStretch(this.Stretch);
            // Weight and Stretch are treated as OpenType values: weight runs 1 to 999 (400 normal,
            // 700 bold) and stretch runs 1 to 9 (5 normal). Values outside those ranges make the
            // WPF factory methods throw.
            oFontWeight = FontWeight.FromOpenTypeWeight(this.Weight);
            oFontStyle = this.FontStyle;

            // 文字制御
            oTextDecorationCollection = new TextDecorationCollection();
            // Decorations are added in order, underline then strikethrough. With neither flag set,
            // the collection is empty, not null.
            if (IsUnderLine)
            {
                // アンダーライン
                oTextDecorationCollection.Add(TextDecorations.Underline);
            }

            if (IsStrikethrough)
            {
                // 取消線
                oTextDecorationCollection.Add(TextDecorations.Strikethrough);
            }

        }

        /// <summary>
        /// フォント情報を設定する
        /// </summary>
        /// <param name="sFontName">フォント表記名</param>
        /// <param name="sFontNameCulture">フォントの言語情報</param>
        /// <param name="oStyle">System.Windows.FontStyle</param>
        /// <param name="nWeight">ウェイト</param>
        /// <param name="nStretch">ストレッチ</param>
        /// <param name="sWin32FamilyName">Win32フォントファミリー名</param>
        /// <param name="sWin32FamilyNameCulture">Win32フォントファミリー名の言語情報</param>
        public override void SetFont(
            string sFontName, string sFontNameCulture,
            FontStyle oStyle,
            int nWeight, int nStretch,
            string sWin32FamilyName, string sWin32FamilyNameCulture,
            bool bUpdateBoldItalic = true)
        {
            // 基底処理を実行する
            base.SetFont(sFontName, sFontNameCulture, oStyle, nWeight, nStretch, sWin32FamilyName, sWin32FamilyNameCulture, true);

                    // The base call always receives true for its last argument, whatever this
                    // method was given. bUpdateBoldItalic only decides whether IsBold and IsItalic
                    // are recomputed here from the font name, style, weight and stretch.
                    if (bUpdateBoldItalic)
            {
                // 太字を設定する
                this.IsBold = TELRIVIA.MLV5.Common.App.Data.WindowsFontTypeFaces.GetInstance().IsBold(sFontName, oStyle, nWeight, nStretch);
                // イタリックを設定する
                this.IsItalic = TELRIVIA.MLV5.Common.App.Data.WindowsFontTypeFaces.GetInstance().IsItalic(sFontName, oStyle, nWeight, nStretch);
            }

        }

        /// <summary>
        /// Win32FamilyName_CurrentUICultureを返す
        /// </summary>
        /// <returns></returns>
        public string GetWin32FamilyCurrentUICultureName()
        {
            // Looks up the typeface by the stored Win32 family name together with IsBold and
            // IsItalic, passing false for the last option. It returns that typeface's UI name, or
            // an empty string when none is found.
            TELRIVIA.MLV5.Common.App.Data.TypeFaceItem oTypeFace = TELRIVIA.MLV5.Common.App.Data.WindowsFontTypeFaces.GetInstance().GetTypeFaceFromWin32Family(this.Win32FamilyName, this.IsBold, this.IsItalic, false);
            if (oTypeFace != null)
            {
                return oTypeFace.Win32FamilyUIName;
            }
            return string.Empty;
        }

    }
}
