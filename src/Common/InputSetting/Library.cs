/*
 * Static helpers for input item settings: they classify variables and display positions, parse an
 * initial-value format string, map rotation values, and turn InputFontSettings into WPF styling
 * and measured text sizes. The methods share no state and read only their arguments.
 * CreateTextBlockStyle is the one method that changes an object it is given.
 * AnalyzeInitialValueFormat does the most work: it walks the format from one %...% token to the
 * next, counts the recognized date, time and counter tokens, and sums the longest text the format
 * can expand to.
 */
using System;
using System.Text;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using TELRIVIA.MLV5.Win32APIs;
using TELRIVIA.MLV5.Controls;
using LogFontCharSet = TELRIVIA.MLV5.Win32APIs.GDI32.LogFontCharSet;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TELRIVIA.MLV5.Common.InputSetting
{
    /// <summary>
    /// MLInputライブラリ : TELRIVIA.MLV5.Common.InputSetting.Library
    /// </summary>
    /// <remarks>
    /// @class      Library
    /// @brief      MLInputライブラリ
    /// 
    /// @date        2014/04/04
    /// </remarks>
    public class Library
    {
        /// <summary>
        /// 変数をダイレクト入力に設定設定するのに問題があるか
        /// </summary>
        /// <param name="oVariable">入力項目 変数情報</param>
        /// <returns>true : 可能 / false : 不可 </returns>
        public static Boolean CheckCanUseConvertKeyOnDirectTable(VariableItem oVariable)
        {
            // Starts false, so null, each type in the first case group, and any type not named in
            // the switch all give false.
            Boolean blRet = false;

            if (oVariable != null)
            {
                switch (oVariable.Type)
                { 
                    case EnumVariableType.Calculate:
                    case EnumVariableType.Condition:
                    case EnumVariableType.Symbol:
                    case EnumVariableType.System:
                    case EnumVariableType.Character:
                    case EnumVariableType.AI:
                        blRet = false;
                        break;
                    // DateTime and Sequence variables qualify only when their settings mark them
                    // as input; DateTimeSettings or SequenceSettings must be non-null here, or the
                    // property access throws.
                    case EnumVariableType.DateTime:
                        if (oVariable.DateTimeSettings.IsInput)
                        { 
                            blRet = true;
                        }
                        break;
                    // Plain input variables qualify without further checks.
                    case EnumVariableType.Input:
                        blRet = true;
                        break;
                    case EnumVariableType.Sequence:
                        if (oVariable.SequenceSettings.IsInput)
                        {
                            blRet = true;
                        }
                        break;
                }
            }

            return blRet;
        }
        /// <summary>
        /// 名称の表示ポジションと編集の表示ポジションが重なるかどうか
        /// </summary>
        /// <param name="eEnumNameDisplayPos">名称の表示ポジション</param>
        /// <param name="eEnumDisplayPos">編集と表示設定の表示ポジション</param>
        /// <returns>true : 重なる / false : 重ならない</returns>
        public static Boolean IsOverlapDisplayPositionOfNameAndEdit(EnumNameDisplayPos eEnumNameDisplayPos, EnumDisplayPos eEnumDisplayPos)
        {
            //Defaultは重ならない とする
            Boolean blRet = false;
            // Positions overlap only when both name the same side: Top with Top gives true, and
            // Top with Left gives false. A name position outside these four cases gives false.
            switch (eEnumNameDisplayPos)
            {
                case EnumNameDisplayPos.Top:
                    if (eEnumDisplayPos == EnumDisplayPos.Top)
                    {
                        blRet = true;
                    }
                    break;
                case EnumNameDisplayPos.Bottom:
                    if (eEnumDisplayPos == EnumDisplayPos.Bottom)
                    {
                        blRet = true;
                    }
                    break;
                case EnumNameDisplayPos.Left:
                    if (eEnumDisplayPos == EnumDisplayPos.Left)
                    {
                        blRet = true;
                    }
                    break;
                case EnumNameDisplayPos.Right:
                    if (eEnumDisplayPos == EnumDisplayPos.Right)
                    {
                        blRet = true;
                    }
                    break;
            }
            return blRet;
        }
        /// <summary>
        /// 初期値のフォーマット文字列解析
        /// </summary>
        /// <param name="sFormat">フォーマット文字列</param>
        /// <param name="bAllowSaveCounter">カウンタの保存を認めるか（実行前入力のとき、認める）</param>
        /// <param name="sCodePageName">コードページ名</param>
        /// <param name="nInputLength">入力項目の入力文字数</param>
        /// <param name="nCount">カウント</param>
        /// <param name="bYear">年 をカウントしたら true、そうでなければ false</param>
        /// <param name="bMonth">月 をカウントしたら true、そうでなければ false</param>
        /// <param name="bDay">日 をカウントしたら true、そうでなければ false</param>
        /// <param name="bHour">時 をカウントしたら true、そうでなければ false</param>
        /// <param name="bMinute">分 をカウントしたら true、そうでなければ false</param>
        /// <param name="bWeek">週 をカウントしたら true、そうでなければ false</param>
        /// <param name="bCounter">カウンタ をカウントしたら true、そうでなければ false</param>
        /// <param name="bOther">その他 をカウントしたら true、そうでなければ false</param>
        /// <param name="nMaxLength">変換した時の最大長</param>
        /// <returns>true: 成功 / false : 失敗</returns>
        public static Boolean AnalyzeInitialValueFormat(String sFormat, Boolean bAllowSaveCounter, String sCodePageName, int nInputLength, out int nCount, out bool bYear, out bool bMonth, out bool bDay, out bool bHour, out bool bMinute, out bool bWeek, out bool bCounter, out bool bOther, out int nMaxLength)
        {
            // Every out value is reset first, so callers get defined values even from the false
            // returns.
            nCount = 0;
            bYear = false;
            bMonth = false;
            bDay = false;
            bHour = false;
            bMinute = false;
            bWeek = false;
            bCounter = false;
            bOther = false;
            nMaxLength = 0;

            // Set by tokens that cannot be input; the scan still runs to the end, so nCount and
            // nMaxLength cover the whole format before the method returns false.
            Boolean blInputSpecial = false; //入力不可の特殊文字列が見つかりました

            // A null or empty format fails with every output left at its reset value.
            if (String.IsNullOrEmpty(sFormat))
            {
                return false;
            }

            int nInitialPos;
            int nFirstFirstUnderscore;
            int nSecondFirstUnderscore;
            String sExpression;
            MLEncoding enc = new MLEncoding(sCodePageName);
            // Each pass counts the literal text before the next %, then the token up to the
            // following %. For example, AB%YYYY%%MM% with a LenB of 2 for AB adds 2, then 4, then
            // 2, giving nMaxLength 8 and nCount 2, with bOther, bYear and bMonth true and a true
            // return.
            nInitialPos = 0; //初期位置

            //'%%'を探し、その文字数を数える
            while (true)
            {
                // 検索開始位置１
                nFirstFirstUnderscore = sFormat.IndexOf("%", nInitialPos);
                // No further % means the rest of the format is literal text; it is added to
                // nMaxLength as its LenB and sets bOther.
                if ((nFirstFirstUnderscore == -1) ||
                    (nFirstFirstUnderscore >= sFormat.Length))
                {
                    if ((sFormat.Length - nInitialPos) > 0)
                    {
                        bOther = true;
                        nMaxLength = nMaxLength + enc.LenB(sFormat.Substring(nInitialPos, sFormat.Length - nInitialPos));
                    }
                    break;
                }
                // Literal text between the previous token and this % is counted in the same way.
                if (nFirstFirstUnderscore > nInitialPos)
                {
                    bOther = true;
                    nMaxLength = nMaxLength + enc.LenB(sFormat.Substring(nInitialPos, nFirstFirstUnderscore - nInitialPos));
                }
                // 検索開始位置２
                nSecondFirstUnderscore = sFormat.IndexOf("%", nFirstFirstUnderscore + 1);
                // A % with no closing partner ends the scan, and the text from nInitialPos to the
                // end is counted as literal.
                if (nSecondFirstUnderscore == -1)
                {
                    if ((sFormat.Length - nInitialPos) > 0)
                    {
                        bOther = true;
                        nMaxLength = nMaxLength + enc.LenB(sFormat.Substring(nInitialPos, sFormat.Length - nInitialPos));
                    }
                    break;
                }
                // The token includes both % signs, so each switch case matches a whole token such
                // as %YYYY%.
                sExpression = sFormat.Substring(nFirstFirstUnderscore, nSecondFirstUnderscore - nFirstFirstUnderscore + 1);
                // Each recognized token adds one to nCount, sets its flag and adds a fixed width:
                // 4 for %YYYY%, 3 for %MMM% and %ww%, 1 for %Y%, and 2 for every other date and
                // time token.
                switch (sExpression)
                {
                    case "%YYYY%":
                        nCount = nCount + 1;
                        bYear = true;
                        nMaxLength = nMaxLength + 4;
                        break;
                    case "%YY%":
                    case "%_Y%":
                        nCount = nCount + 1;
                        bYear = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%Y%":
                        nCount = nCount + 1;
                        bYear = true;
                        nMaxLength = nMaxLength + 1;
                        break;
                    case "%MM%":
                        nCount = nCount + 1;
                        bMonth = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%0M%":
                    case "%_M%":
                        nCount = nCount + 1;
                        bMonth = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%MMM%":
                        nCount = nCount + 1;
                        bMonth = true;
                        nMaxLength = nMaxLength + 3;
                        break;
                    case "%DD%":
                        nCount = nCount + 1;
                        bDay = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%0D%":
                    case "%_D%":
                        nCount = nCount + 1;
                        bDay = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%WW%":
                        nCount = nCount + 1;
                        bWeek = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%ww%":
                        nCount = nCount + 1;
                        bWeek = true;
                        nMaxLength = nMaxLength + 3;
                        break;
                    case "%HH%":
                        nCount = nCount + 1;
                        bHour = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%0H%":
                    case "%_H%":
                        nCount = nCount + 1;
                        bHour = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%2H%":
                        nCount = nCount + 1;
                        bHour = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%02H%":
                    case "%_2H%":
                        nCount = nCount + 1;
                        bHour = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%FF%":
                        nCount = nCount + 1;
                        bMinute = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%0F%":
                    case "%_F%":
                        nCount = nCount + 1;
                        bMinute = true;
                        nMaxLength = nMaxLength + 2;
                        break;
                    case "%SS%":
                        // A counter token is accepted only when bAllowSaveCounter is true, and
                        // then adds nInputLength instead of a fixed width; otherwise it counts as
                        // literal text and makes the result false.
                        if (!bAllowSaveCounter)
                        {
                            //カウンタは入力不可
                            blInputSpecial = true;
                            bOther = true;
                            nMaxLength = nMaxLength + enc.LenB(sExpression);
                            break;
                        }
                        nCount = nCount + 1;
                        bCounter = true;
                        nMaxLength = nMaxLength + nInputLength;
                        break;
                    // Any other %...% pair, %% included, counts as literal text of its own LenB
                    // and makes the result false.
                    default:
                        //解析不能
                        blInputSpecial = true;
                        bOther = true;
                        nMaxLength = nMaxLength + enc.LenB(sExpression);
                        break;
                }
                // The next search starts after the closing %, so that sign is never read again as
                // an opening one.
                nInitialPos = nSecondFirstUnderscore + 1;
            }

            // Only this flag decides the return value; the counts and flags above are filled in
            // either way.
            if (blInputSpecial)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Input.EnumRotation を MLV5.Common.Design.EnumRotation へ変換
        /// </summary>
        /// <param name="e">Input.EnumRotation</param>
        /// <returns>MLV5.Common.Design.EnumRotation</returns>
        public static TELRIVIA.MLV5.Common.Design.EnumRotation ConvertRotation(TELRIVIA.MLV5.Common.Input.EnumRotation eRotation)
        {
            // Each rotation maps to the Design member with the same angle; a value outside the
            // four named members falls back to Rotation0.
            switch (eRotation)
            {
                case TELRIVIA.MLV5.Common.Input.EnumRotation.Rotation0:
                    return TELRIVIA.MLV5.Common.Design.EnumRotation.Rotation0;
                case TELRIVIA.MLV5.Common.Input.EnumRotation.Rotation90:
                    return TELRIVIA.MLV5.Common.Design.EnumRotation.Rotation90;
                case TELRIVIA.MLV5.Common.Input.EnumRotation.Rotation180:
                    return TELRIVIA.MLV5.Common.Design.EnumRotation.Rotation180;
                case TELRIVIA.MLV5.Common.Input.EnumRotation.Rotation270:
                    return TELRIVIA.MLV5.Common.Design.EnumRotation.Rotation270;
                default:
                    return TELRIVIA.MLV5.Common.Design.EnumRotation.Rotation0;
            }
        }

        /// <summary>
        /// TextBlockスタイルを作成して返します
        /// </summary>
        /// <param name="oBaseStyle">ベースとなるスタイル</param>
        /// <param name="oInputFontSettings">入力フォント設定</param>
        /// <param name="nScale">スケール</param>
        /// <returns>スタイル</returns>
        public static Style CreateTextBlockStyle(Style oBaseStyle, InputFontSettings oInputFontSettings, double nScale)
        {
            FontFamily oFontFamily;
            Double nFontSize;
            FontStyle oFontStyle;
            FontWeight oFontWeight;
            FontStretch oFontStretch;
            TextDecorationCollection oTextDecorations;

            // oInputFontSettings must be non-null, because all six font values come from its
            // GetFontSetting.
            oInputFontSettings.GetFontSetting(out oFontFamily, out nFontSize, out oFontStyle, out oFontWeight, out oFontStretch,out oTextDecorations);

            // Setters are added to the style passed in, which is also the return value; WPF
            // rejects changes to a Style that is already sealed, so this must run before the style
            // is in use.
            oBaseStyle.Setters.Add(new Setter(TextBlock.FontFamilyProperty, oFontFamily));
            // Only the font size is scaled: a size of 12 with nScale 1.5 gives 18.
            oBaseStyle.Setters.Add(new Setter(TextBlock.FontSizeProperty, nFontSize * nScale));
            oBaseStyle.Setters.Add(new Setter(TextBlock.FontWeightProperty, oFontWeight));
            oBaseStyle.Setters.Add(new Setter(TextBlock.FontStretchProperty, oFontStretch));
            oBaseStyle.Setters.Add(new Setter(TextBlock.FontStyleProperty, oFontStyle));
            oBaseStyle.Setters.Add(new Setter(TextBlock.TextDecorationsProperty, oTextDecorations));

            return oBaseStyle;
        }


        /// <summary>
        /// ２座標から、角度を求める
        /// </summary>
        /// <param name="nX1">開始座標X</param>
        /// <param name="nY1">開始座標Y</param>
        /// <param name="nX2">終了座標X</param>
        /// <param name="nY2">終了座標Y</param>
        /// <returns>角度</returns>
        public static double GetAngle(double nX1, double nY1, double nX2, double nY2)
        {
            //atan2を利用

            double width = nX2 - nX1;
            double height = nY2 - nY1;
            double radian = Math.Atan2(height, width);
            // Converts the Atan2 radians to degrees in the range -180 to 180, measured from the
            // positive X axis: (0,0) to (1,1) gives 45, and (0,0) to (-1,0) gives 180.
            return radian * 180 / Math.PI;

        }

        /// <summary>
        /// サイズを測定
        /// </summary>
        /// <param name="sText">文字列</param>
        /// <param name="oInputFontSettings">入力フォント設定</param>
        /// <param name="bCanVertical">縦書きにできる</param>
        /// <returns>サイズ</returns>
        public static System.Windows.Size MeasureText(string sText, InputFontSettings oInputFontSettings, Boolean bCanVertical, System.Text.Encoding oEncoding = null)
        {
            //フォント設定をTextBlockの設定に反映
            System.Windows.Media.FontFamily oFontFamily;
            Double nFontSize;
            FontStyle oFontStyle;
            FontWeight oFontWeight;
            FontStretch oFontStretch;
            TextDecorationCollection oTextDecorations;
            // Unlike CreateTextBlockStyle, this passes the font size on without any scale.
            oInputFontSettings.GetFontSetting(out oFontFamily, out nFontSize, out oFontStyle, out oFontWeight, out oFontStretch, out oTextDecorations);

            // With no encoding given, the system default encoding goes into the drawing
            // parameters. Apart from the font values and the text, every drawing option below is
            // fixed, including line breaking on, no fitting or shrinking, and left and top
            // alignment.
            if (oEncoding == null)
            {
                oEncoding = System.Text.Encoding.Default;
            }

            //テキスト描画情報の作成
            TextDrawingParam oTextDrawingParam = new TextDrawingParam
            {
                IsHandleException = true,
                FontFamilySource = oInputFontSettings.FontName,
                Win32FamilyName = oInputFontSettings.Win32FamilyName,

                FontFamily = oFontFamily,
                FontStyle = oFontStyle,
                FontWeight = oFontWeight,
                FontStretch = oFontStretch,
                FontSize = nFontSize,
                Foreground = System.Windows.Media.Brushes.Black,
                UserText = sText,

                FallbackFont = null,
                FontWidth = 0,
                FontProp = 0,
                FontWidthMultiple = 1.0,
                FontHeightMultiple = 1.0,
                IsFontSizeFixed = false,
                IsSideway = oInputFontSettings.IsVertical,
                UnderlineSpecified = oInputFontSettings.IsUnderLine,
                StrikeThroughSpecified = oInputFontSettings.IsStrikethrough,
                IsBreakLine = true,
                IsSharp = false,
                IsLigature = false,
                IsRightToLeft = false,
                IsDpiAwareness = false,
                GdiCharSet = LogFontCharSet.DEFAULT_CHARSET,

                CharacterWrap = false,

                ScaleToFit = false,
                ShrinkToFit = false,
                ShrinkWidthToFit = false,
                CharPitch = 0.0,
                LinePitch = 0.0,
                LineBreakWidth = 0.0,
                LineBreakCharCount = 0,
                LineBreakChar = "\\n",
                LineBreakableChar = string.Empty,
                HorizontalTextAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalTextAlignment = System.Windows.VerticalAlignment.Top,
                SpecifiedSize = System.Windows.Size.Empty,

                IsUseDataAsTags = false,
                Encoding = oEncoding,
            };

            // 描画領域のサイズを取得
            System.Windows.Size oSize = CustomTextControl.GetDrawingSize(oTextDrawingParam);
            // IsSideway always follows IsVertical, but width and height are swapped only when the
            // caller also passes bCanVertical. A measured size 100 wide and 20 high is then
            // returned as 20 wide and 100 high. With bCanVertical false, the measured size is
            // returned as is.
            if (bCanVertical && oInputFontSettings.IsVertical)
            { 
                //縦書き可能かつ縦書き指定の場合は幅、高さを入れ替える
                oSize = new System.Windows.Size(oSize.Height, oSize.Width);
            }

            return oSize;
        }

    }
}
