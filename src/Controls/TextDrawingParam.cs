/*
 * Gathers every setting needed to lay out and draw one piece of text, and derives WPF drawing
 * inputs from them. CreateFormattedText combines the formatting mode, flow direction, typeface and
 * scaled size into a FormattedText, and adds underline or strikethrough when requested. The static
 * helpers chain together: GetScalingFontSize depends on IsSharpDpiAwareness, which depends on
 * GetTextFormattingMode, which depends on IsEnableSharpFontSize. The instance overloads feed the
 * object's own values into those helpers. SetTextFormat returns an adjusted copy for bold, italic
 * or underline runs, leaving the original unchanged. ReplaceWhiteSpace and the shrink-to-fit
 * helpers prepare text and scaling before drawing.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Win32APIs;

namespace TELRIVIA.MLV5.Controls
{
    /// <summary>
    /// テキスト描画に必要なパラメータをまとめたクラス
    /// </summary>
    public class TextDrawingParam
    {
        #region 定数

        /// <summary>
        /// The threshold is compared against the font size only after dividing it by
        /// DpiResolver.DpiScaling, so the effective cut-off moves with display scaling.
        /// </summary>
        private static class Const
        {
            /// <summary>
            /// フォントサイズがこの値未満であるならテキスト出力品質を強制的に向上（Display | Sharp）させる
            /// </summary>
            public const double IsEnableSharpEmSizeThreshold = 100d;
        }
        #endregion

        /// <summary>
        /// This backing field is returned by Win32FamilyName only when IsDrawGDI is false.
        /// </summary>
        private string _win32FamilyName = string.Empty;
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TextDrawingParam()
        {
            // By default exception handling is on and the pre-flight size fitting is off. Every
            // other property starts at its type's default.
            this.IsHandleException = true;
            this.PreProcessTextSize = false;
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 文字列が入力規制外であるか確認
        /// </summary>
        public bool IsHandleException { get; set; }

        /// <summary>
        /// テキスト出力をトレースするか
        /// </summary>
        public bool IsTraceRendering { get; set; }

        /// <summary>
        /// プリンタフォントを使用するか
        /// </summary>
        public bool IsPrinterFont { get; set; }

        /// <summary>
        /// プリンタフォントは多バイト文字用か
        /// </summary>
        public bool IsMultiBytePrinterFont { get; set; }
        
        /// <summary>
        /// フォントファミリを取得・設定します
        /// </summary>
        public FontFamily FontFamily { get; set; }

        /// <summary>
        /// フォントファミリのソース(ファイル名相当)を取得・設定します
        /// </summary>
        public string FontFamilySource { get; set; }

        /// <summary>
        /// Win32FamilyName を取得・設定します。
        /// プリンターフォントの場合GDIライブラリによるレンダリング＆WindowsのFontFamilyの表記揺れが原因のエラーが発生しやすいので対策を入れる....
        /// </summary>
        public string Win32FamilyName
        {
            get
            {
                // In GDI drawing the stored family name is ignored and FontFamilySource is
                // returned instead. Setting Win32FamilyName therefore has no visible effect while
                // IsDrawGDI is true.
                if (IsDrawGDI) return this.FontFamilySource;
                return _win32FamilyName; 
            }
            set { _win32FamilyName = value; }
        }

        /// <summary>
        /// フォントスタイルを取得・設定します
        /// </summary>
        public FontStyle FontStyle { get; set; }

        /// <summary>
        /// フォントウェイトを取得・設定します
        /// </summary>
        public FontWeight FontWeight { get; set; }

        /// <summary>
        /// フォントストレッチを取得・設定します
        /// </summary>
        public FontStretch FontStretch { get; set; }

        /// <summary>
        /// フォントサイズを取得・設定します
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// 描画ブラシを取得・設定します
        /// </summary>
        public Brush Foreground { get; set; }

        /// <summary>
        /// 描画文字列を取得・設定します
        /// </summary>
        public string UserText { get; set; }

        /// <summary>
        /// フォールバックフォントを取得・設定します
        /// </summary>
        public FontFamily FallbackFont { get; set; }

        /// <summary>
        /// フォント幅を取得・設定します
        /// 　旧機種LOGO専用
        /// </summary>
        public double FontWidth { get; set; }

        /// <summary>
        /// 標準フォント幅を取得・設定します
        /// 　旧機種LOGO専用
        /// </summary>
        public double BaseFontWidth { get; set; }

        /// <summary>
        /// 標準フォント高さを取得・設定します
        /// 　旧機種LOGO専用
        /// </summary>
        public double BaseFontHeight { get; set; }

        /// <summary>
        /// フォント幅比率を取得・設定します
        /// 　旧機種LOGO専用
        /// </summary>
        public double FontProp { get; set; }

        /// <summary>
        /// フォント幅倍率を取得・設定します
        /// 　旧機種LOGO専用
        /// </summary>
        public double FontWidthMultiple { get; set; }

        /// <summary>
        /// フォント高さ倍率を取得・設定します
        /// 　旧機種LOGO専用
        /// </summary>
        public double FontHeightMultiple { get; set; }

        /// <summary>
        /// フォント高さが、枠の高さにフィットしているか取得・設定します。（旧機種LOGO専用）
        /// </summary>
        public bool IsFontSizeFixed { get; set; }

        /// <summary>
        /// 縦組み回転用
        /// </summary>
        public bool IsSideway { get; set; }

        /// <summary>
        /// 下線指定あり?
        /// </summary>
        public bool UnderlineSpecified { get; set; }

        /// <summary>
        /// 取消線指定あり?
        /// </summary>
        public bool StrikeThroughSpecified { get; set; }

        /// <summary>
        /// 指定した文字数以上で改行するかを取得・設定します。
        /// 　旧機種LOGO専用
        /// </summary>
        public bool IsBreakLine { get; set; }

        /// <summary>
        /// シャープ描画を行うか取得・設定します
        /// </summary>
        public bool IsSharp { get; set; }

        /// <summary>
        /// 文字の結合を行うかを取得・設定します。
        /// 　旧機種LOGO専用
        /// </summary>
        public bool IsLigature { get; set; }
        
        /// <summary>
        /// アラビア語や ﬦﬧﬨ‎◌ﬞ つといった特殊な記号を行う言語において、文字を並べる方向を逆順にするか取得・設定を行います
        /// </summary>
        public bool IsRightToLeft { get; set; }

        /// <summary>
        /// DPI自動調整の指定がされているか
        /// </summary>
        public bool IsDpiAwareness { get; set; }

        /// <summary>
        /// GDI+で使われるCharSetを取得・設定する
        /// </summary>
        public GDI32.LogFontCharSet GdiCharSet { get; set; }

        /// <summary>
        /// 文字の折り返しを行うか
        /// </summary>
        public bool CharacterWrap { get; set; }

        /// <summary>
        /// 枠内に文字をフィットさせるか
        /// </summary>
        public bool ScaleToFit { get; set; }
        
        /// <summary>
        /// 枠内に文字をフィットさせるか（縦横比維持）
        /// </summary>
        public bool ShrinkToFit { get; set; }
        
        /// <summary>
        /// 枠内に文字をフィットさせるか（横幅のみ）
        /// </summary>
        public bool ShrinkWidthToFit { get; set; }

        /// <summary>
        /// 文字ピッチを設定します
        /// </summary>
        public double CharPitch { get; set; }

        /// <summary>
        /// 行ピッチを設定します
        /// </summary>
        public double LinePitch { get; set; }

        /// <summary>
        /// 行の折り返し文字数を設定します(LOGO)
        /// </summary>
        public double LineBreakWidth { get; set; }

        /// <summary>
        /// 指定された文字幅以下の標準文字で折り返しを行います
        /// </summary>
        public int LineBreakCharCount { get; set; }

        /// <summary>
        /// 指定された文字以下の標準文字で折り返しを行います
        /// </summary>
        public string LineBreakChar { get; set; }

        /// <summary>
        /// 指定された文字にはさまれたテキストに対してのみ折り返しを行います
        /// </summary>
        public string LineBreakableChar { get; set; }

        /// <summary>
        /// テキストの左右配置を取得・設定します
        /// </summary>
        public HorizontalAlignment HorizontalTextAlignment { get; set; }

        /// <summary>
        /// テキストの上下配置を取得・設定します
        /// </summary>
        public VerticalAlignment VerticalTextAlignment { get; set; }

        /// <summary>
        /// オブジェクトの指定サイズを取得・設定します
        /// </summary>
        public Size SpecifiedSize { get; set; }

        /// <summary>
        /// 区切り文字リスト（Char）系のデータをタグではなく、テキストに含まれるデータを区切り文字リストとして扱うか
        /// </summary>
        public bool IsUseDataAsTags { get; set; }

        /// <summary>
        /// テキストのエンコードを取得・設定します
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// GDI+で描画するか設定します
        /// </summary>
        public bool IsDrawGDI { get; set; }

        /// <summary>
        /// GDI+で描画する場合のLOGFONTオブジェクトを取得・設定します
        /// </summary>
        public GDI32.LOGFONT GdiLogfont { get; set; }

        /// <summary>
        /// 文字列を表示する事が可能な最大幅サイズを取得・設定します
        /// GDI+レンダリング時に使用
        /// </summary>
        public GDI32.tagSIZE GdiMaxLineSize { get; set; }

        /// <summary>
        /// 主に（CS-I5xx・AMZ-I10系列機種）レンダリングを行う場合の考慮が必要であるならtrue
        /// </summary>
        public bool MLPROCompatible { get; set; }

        /// <summary>
        /// 主に（CS-I5xx・AMZ-I10系列機種）1mmから何ドットで換算して描画すればよいか設定する
        /// </summary>
        public double PrinterDeviceDpm { get; set; }

        /// <summary>
        /// フォントの回転角度を取得・設定します
        /// </summary>
        public double FontAngle { get; set; }

        /// <summary>
        /// プリント時か
        /// </summary>
        public bool IsPrint { get; set; }

        /// <summary>
        /// プリフライトで一定の条件に従って領域を収める作業を行う...
        /// </summary>
        public bool PreProcessTextSize { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// クローンを作成
        /// </summary>
        /// <returns></returns>
        public TextDrawingParam Clone()
        {
            // MemberwiseClone is shallow. Value-type settings are copied, but reference-type
            // properties are shared with the original: FontFamily, Foreground, FallbackFont and
            // Encoding.
            return this.MemberwiseClone() as TextDrawingParam;
        }

        /// <summary>
        /// テキストに設定情報を設定しているformattedTextを作成します
        /// </summary>
        /// <param name="sText"></param>
        /// <returns></returns>
        public FormattedText CreateFormattedText(string sText)
        {
            // Null or empty text is replaced by a single line break, so the FormattedText is
            // always built from at least one character.
            if (string.IsNullOrEmpty(sText)) sText = "\n";

            NumberSubstitution oSubstitution = new NumberSubstitution();
            // The formatting mode and the scaled font size both depend on IsSharp, FontSize and
            // IsDrawGDI. The size also depends on IsDpiAwareness. This keeps the mode and the size
            // consistent with each other.
            TextFormattingMode oTextFormattingMode = this.GetTextFormattingMode(); // 文字描画品質を取得
            FlowDirection eFlowDirection = this.GetFlowDirection();
            // FallbackFont is passed to the Typeface, so glyphs missing from FontFamily are looked
            // up there.
            Typeface oTypeface = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch, this.FallbackFont);
            double fltFontSize = this.GetScalingFontSize(); // 描画時のフォントサイズを取得

            // The current UI culture is used for culture-dependent shaping and number
            // substitution.
            FormattedText oFormattedText = new FormattedText(sText, System.Globalization.CultureInfo.CurrentUICulture, eFlowDirection, 
                oTypeface, fltFontSize, this.Foreground, oSubstitution, oTextFormattingMode);

            // Underline and strikethrough can both be applied to the same text. Each uses a null
            // pen and a zero offset, and takes its position and thickness from the font's
            // recommended values.
            if (this.UnderlineSpecified || this.StrikeThroughSpecified)
            {
                bool hasExistDecoration = false;
                TextDecorationCollection oDecorations = new TextDecorationCollection();

                if (this.UnderlineSpecified)
                {
                    TextDecoration oDecoration = new TextDecoration(TextDecorationLocation.Underline, null, 0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended);
                    oDecorations.Add(oDecoration);
                    hasExistDecoration = true;
                }
                if (this.StrikeThroughSpecified)
                {
                    TextDecoration oDecoration = new TextDecoration(TextDecorationLocation.Strikethrough, null, 0, TextDecorationUnit.FontRecommended, TextDecorationUnit.FontRecommended);
                    oDecorations.Add(oDecoration);
                    hasExistDecoration = true;
                }
                if (hasExistDecoration) oFormattedText.SetTextDecorations(oDecorations);
            }

            return oFormattedText;
        }

        /// <summary>
        /// テキスト書式を適用したパラメータを作成する
        /// </summary>
        /// <param name="oTextFormat"></param>
        /// <returns></returns>
        public TextDrawingParam SetTextFormat(TextFormat oTextFormat)
        {
            // All changes are made to a clone, so the caller's parameter object is never modified.
            var oParam = this.Clone();

            if (oTextFormat.IsBold || oTextFormat.IsItalic)
            {
                /// すでに太字であるか
                bool hasExistBold = oParam.FontWeight.ToOpenTypeWeight() > 400;

                /// すでにイタリックであるか
                bool hasExistItalic = oParam.FontStyle != System.Windows.FontStyles.Normal;

                // 現在のフォントがすでに太字であるか、太字を適用するデータであるなら同フォント
                bool hasBold = hasExistBold || oTextFormat.IsBold;

                // 現在のフォントがすでにイタリックであるか、イタリックを適用するデータであるなら同フォント
                bool hasItalic = hasExistItalic || oTextFormat.IsItalic;

                WindowsFontTypeFaces oFonts = WindowsFontTypeFaces.GetInstance();
                // The typeface is looked up by Win32FamilyName, which is FontFamilySource when
                // IsDrawGDI is true. This picks the family variant that best matches the combined
                // bold and italic request.
                TypeFaceItem oItem = oFonts.GetTypeFaceFromWin32Family(oParam.Win32FamilyName, hasBold, hasItalic, false);

                // When no typeface is found, the family, weight, style and stretch stay exactly as
                // cloned. Only the underline flag can still change.
                if (oItem != null)
                {
                    /// Typefaceより取得出来た情報で設定する。 
                    /// Typefaceは太字またはイタリックを自動で設定する様、FontFamily Source / Win32 family nameを最初に検索できた基本フォントに設定する
                    oParam.FontFamilySource = oItem.Typeface.FontFamily.Source;
                    // The FontFamily is rebuilt from the typeface's source name through the EUDC
                    // settings, which supply the family name with its fallback font.
                    oParam.FontFamily = new System.Windows.Media.FontFamily(WindowsEudcSettings.GetInstance().GetFontFamilyNameWithFallbackFont(oParam.FontFamilySource));
                    oParam.FontStretch = FontStretch.FromOpenTypeStretch(oItem.FontStretch);

                    // The weight is replaced only when bold is newly requested. An existing
                    // heavier weight is kept as it is.
                    if (!hasExistBold && oTextFormat.IsBold)
                    {
                        oParam.FontWeight = FontWeight.FromOpenTypeWeight(oItem.FontWeight);
                    }

                    // The same rule applies to style: italic is taken from the typeface only when
                    // the current style is Normal.
                    if (!hasExistItalic && oTextFormat.IsItalic)
                    {
                        oParam.FontStyle = oItem.FontStyle;
                    }
                }
            }

            // Formatting can only switch underline on. A TextFormat without underline never clears
            // an existing UnderlineSpecified.
            if (oTextFormat.IsUnderLine) oParam.UnderlineSpecified = true;

            // あとのコードで使うためにパラメータをキープしておかないとだめ
            oParam.GdiLogfont = this.GdiLogfont;
            oParam.MLPROCompatible = this.MLPROCompatible;
            oParam.PrinterDeviceDpm = this.PrinterDeviceDpm;

            return oParam;
        }

        /// <summary>
        /// 文字を構成する列に対して空白文字の置き換えを実施するか....デバイス不具合回避措置...
        /// </summary>
        /// <returns></returns>
        public bool IsNeedReplaceWhiteSpace()
        {
            // Whitespace replacement is needed only for screen fonts drawn through WPF. Both
            // printer fonts and GDI drawing return false.
            if (this.IsPrinterFont) return false; // プリンターフォントの場合は必要ないはず..

            // DrawGDIが描画されているのであれば必要ないはず
            if (this.IsDrawGDI) return false;

            return true;
        }

        /// <summary>
        /// 半角スペースをノーブレークスペースに置き換える
        /// </summary>
        /// <param name="RawValue"></param>
        /// <param name="SkipReplace"></param>
        /// <returns></returns>
        public string ReplaceWhiteSpace(string RawValue, bool SkipReplace = false)
        {
            // Null or empty input, or a case where replacement is not needed, returns RawValue
            // unchanged.
            if (string.IsNullOrEmpty(RawValue)) return RawValue;
            if (this.IsNeedReplaceWhiteSpace() == false) return RawValue;

            string sText = RawValue.Replace(" ", "\u00A0");

            // For right-to-left text with Sharp or Ligature on, the full replacement above is
            // discarded for every font except the four listed names. The result is rebuilt from
            // RawValue, with only the leading and trailing runs of spaces replaced. For example, "
            // A B " keeps its inner space and gets no-break spaces at both ends.
            if (IsRightToLeft)
            {
                if (this.IsSharp || this.IsLigature)
                {
                    if (!SkipReplace)
                    {
                        // PUD新ゴシック表示-M , PUD新ゴシック表示-R 以外では先頭および末尾の半角スペースのみをノーブレークスペースに置き換え。
                        if (this.FontFamilySource != "PUDGoDpMt" && this.FontFamilySource != "PUD新ゴシック表示-M" && this.FontFamilySource != "PUDGoDpRt" && this.FontFamilySource != "PUD新ゴシック表示-R")
                        {
                            char[] Texts = RawValue.ToCharArray();

                            for (int i = 0; i < Texts.Length; i++)
                            {
                                char ch = Texts[i];

                                // The scan stops at the first non-space character, so only the
                                // leading run of spaces is converted.
                                if (!ch.Equals(' ')) break;

                                Texts[i] = '\u00A0';
                            }

                            // This scans from the end for the trailing run. If the text was all
                            // spaces, the first loop has already converted every character, and
                            // this loop stops at once.
                            for (int i = Texts.Length - 1; i >= 0; i--)
                            {
                                char ch = Texts[i];

                                if (!ch.Equals(' ')) break;

                                Texts[i] = '\u00A0';
                            }
                            sText = new string(Texts);
                        }
                    }
                }
            }
            // When SkipReplace is true for right-to-left text with Sharp or Ligature, the result
            // is RawValue unchanged, with no spaces replaced at all.
            if (IsRightToLeft)
            {
                if (this.IsSharp || this.IsLigature)
                {
                    if (SkipReplace)
                    {
                        char[] Texts = RawValue.ToCharArray();
                        sText = new string(Texts);
                    }
                }
            }
            // Left-to-right text, or right-to-left text without Sharp or Ligature, is returned
            // with every space replaced.
            return sText;
        }

        /// <summary>
        /// このフォントの形が文字間隔によって変化するフォントか..
        /// </summary>
        /// <returns></returns>
        public static bool CanChangeLigatureSettings(bool? IsSharp)
        {
            // 文字の描画設定がされていない場合、文字の表示設定が変わる可能性があるので、
            // この状態では変更を拒（処理出来ない）...
            if (IsSharp == null) return false;

            // アラビア語の様に文字の結合 および 非表示.等幅でない...
            return (IsSharp.Value == false);
        }

        /// <summary>
        /// この状態なら正規化を有効にしても問題ない...
        /// </summary>
        /// <returns></returns>
        public bool IsEnabaleAlignGlyphSettings()
        {
            return IsEnabaleAlignGlyphSettings(this.IsSharp, this.IsLigature);
        }

        /// <summary>
        /// この状態なら正規化を有効にしても問題ない...
        /// </summary>
        /// <returns></returns>
        public static bool IsEnabaleAlignGlyphSettings(bool? IsSharp, bool? IsLigature)
        {
            // This returns true only when both flags are explicitly false. A null value or a true
            // value in either flag returns false.
            if (IsSharp == null || IsLigature == null) return false;
            if (IsSharp == true) return false;
            if (IsLigature == true) return false;

            return true;
        }

        /// <summary>
        /// フォントサイズが、特定の大きさを下回っていた場合...
        /// </summary>
        /// <returns></returns>
        public bool IsEnableSharpFontSize()
        {
            return IsEnableSharpFontSize(this.FontSize);
        }

        /// <summary>
        /// フォントサイズが、特定の大きさを下回っていた場合...
        /// </summary>
        /// <returns></returns>
        public static bool IsEnableSharpFontSize(double EmSize)
        {
            // フォントサイズが設定値より下回っていたらシャープを有効化...
            if (EmSize < Const.IsEnableSharpEmSizeThreshold / DpiResolver.DpiScaling) return true;

            // そうでない場合は描画品質を改善させない
            return false;
        }

        /// <summary>
        /// 文字描画品質を取得
        /// </summary>
        /// <returns></returns>
        public TextFormattingMode GetTextFormattingMode()
        {
            return GetTextFormattingMode(this.IsSharp, this.FontSize, this.IsDrawGDI);
        }

        /// <summary>
        /// 文字描画品質を取得
        /// </summary>
        /// <returns></returns>
        public static TextFormattingMode GetTextFormattingMode(bool IsSharp, double EmSize, bool IsDrawGDI)
        {
            // GDI+という事は印刷という事なので...
            if (IsDrawGDI) return TextFormattingMode.Display;

            // シャープをつけない場合はIdeal
            if (!IsSharp) return TextFormattingMode.Ideal;

            // フォントサイズがある一定を超えていた場合もIdeal
            if (!IsEnableSharpFontSize(EmSize)) return TextFormattingMode.Ideal;

            return TextFormattingMode.Display;
        }

        /// <summary>
        /// このデータの値から、描画の移動を考慮すべきDPIの自動調整が必要であるかそうでないか
        /// </summary>
        public bool IsSharpDpiAwareness()
        {
            /// GDI+ または fontSize > 100pointの場合は、シャープをYにしても、このゾーン以上の大きさのテキストである場合は強制的にIDEALとなる
            return IsSharpDpiAwareness(this.IsSharp, this.FontSize, this.IsDpiAwareness, this.IsDrawGDI);
        }

        /// <summary>
        /// このデータの値から、描画の移動を考慮すべきDPIの自動調整が必要であるかそうでないか
        /// </summary>
        public static bool IsSharpDpiAwareness(bool IsSharp, double EmSize, bool IsDpiAwareness, bool IsDrawGDI)
        {
            /// GDI+ または fontSize > 100pointの場合は、シャープをYにしても、このゾーン以上の大きさのテキストである場合は強制的にIDEALとなる
            if (GetTextFormattingMode(IsSharp,EmSize,IsDrawGDI) != TextFormattingMode.Display) return false;

            return IsDpiAwareness;
        }

        /// <summary>
        /// 文字描画時のサイズを取得する
        /// </summary>
        /// <returns></returns>
        public double GetScalingFontSize()
        {
            return GetScalingFontSize(this.IsSharp, this.FontSize, this.IsDpiAwareness, this.IsDrawGDI);
        }

        /// <summary>
        /// 文字描画時のサイズを取得する
        /// </summary>
        /// <returns></returns>
        public static double GetScalingFontSize(bool IsSharp, double EmSize, bool IsDpiAwareness, bool IsDrawGDI)
        {
            double fltFontSize = EmSize;

            // For example, with IsSharp on, a size of 40, DpiScaling 1.25 and DPI awareness on,
            // the drawn size becomes 32. In Ideal mode the size stays 40.
            if (IsSharpDpiAwareness(IsSharp, fltFontSize, IsDpiAwareness, IsDrawGDI))
            {
                /// DPIスケーリング分を補正する
                fltFontSize /= DpiResolver.DpiScaling;
            }

            return fltFontSize;
        }

        /// <summary>
        /// 進行方向を設定するための値を取得する
        /// </summary>
        /// <returns></returns>
        public FlowDirection GetFlowDirection()
        {
            /// WPFのおかしなところ、FlowDirection.RightToLeft 指定時に IsSharp 及び IsLigatureの組（AND）がfalse一致時に、
            /// 草. .. .. みたいな事が起きる件の回避対応....
            if (this.IsEnabaleAlignGlyphSettings()) return FlowDirection.LeftToRight;
 
            if (this.IsRightToLeft) return FlowDirection.RightToLeft;

            return FlowDirection.LeftToRight; 
        }

        /// <summary>
        /// このオブジェクトが枠内に縮めて表示するフィットモードであるか
        /// </summary>
        /// <returns></returns>
        public bool IsShrinkToFit()
        {
            // A zero or negative specified width disables shrinking. A caller that checks this
            // first never reaches the division below with a non-positive width.
            if (SpecifiedSize.Width <= 0) return false;
            return (ShrinkToFit || ShrinkWidthToFit);
        }

        /// <summary>
        /// 縮めて表示するモードに使う、ScaleTransformのパラメータを取得
        /// </summary>
        /// <returns></returns>
        public ScaleTransform GetShrinkScaleTransform(Rect oBounds)
        {
            // The scale is the specified width divided by the measured width. For example, 100
            // divided by 200 gives 0.5. A zero-width bounds gives an infinite scale, following
            // double division.
            double fltScaling = (SpecifiedSize.Width / oBounds.Width);
            
            // ShrinkToFit takes priority when both flags are set, and scales both axes equally.
            // ShrinkWidthToFit scales only X.
            if(ShrinkToFit) return new ScaleTransform(fltScaling, fltScaling);
            if(ShrinkWidthToFit) return new ScaleTransform(fltScaling, 1); // 横幅強制フィット

            // おかしな事になったらここまでくる...
            throw new InvalidOperationException();
        }
        #endregion
    }
}
