/*
 * Edits print field text for one code page. The edits cover padding, removing characters, line
 * breaking, alignment, replacement, comma and currency formatting, tax and price rounding, check
 * digits, table lookups and date formatting. The constructor creates one MLEncoding from the code
 * page name, and every byte length, byte padding, full-width conversion and QR byte sequence goes
 * through it, so the same text can measure differently under another code page. Many edits return
 * a bool and pass the text out. SupplyStringComma's zero flag is meant to feed
 * SupplyStringPriceSymbol. Both public check digit overloads reduce their settings to one private
 * routine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Table;
using TELRIVIA.MLV5.Common.Table.Data;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// 印刷データの編集機能 (桁揃え、文字詰め、改行、チェックデジット、税・カンマ・金額記号編集、日付編集など)。
    /// 長さはすべてコードページのバイト数で数えます。
    /// </summary>
    public class MLEdit
    {
        #region 定数

        /// <summary>
        /// Shared literals. In the two character tables, each character's position is its check
        /// digit value.
        /// </summary>
        private static class Const
        {
            /// <summary>半角スペース</summary>
            public const char Space = ' ';
            /// <summary>全角スペース</summary>
            public const char WideSpace = '　';
            /// <summary>改行(印刷データ内の改行はCR)</summary>
            public const string NewLine = "\r";
            /// <summary>CODE39 モジュラス43 の文字の値(並び順が値)</summary>
            public const string Code39Characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
            /// <summary>NW-7 モジュラス16 の文字の値(並び順が値、A～D はスタート/ストップ)</summary>
            public const string CodabarCharacters = "0123456789-$:/.+ABCD";
            /// <summary>アウトラインフォントの半角文字幅の比率(幅 * 140 / 256)</summary>
            public const int OutlineHalfWidthRatio = 140;
            /// <summary>
            /// Denominator paired with OutlineHalfWidthRatio in GetOutFontSize.
            /// </summary>
            public const int OutlineWidthBase = 256;
        }

        #endregion

        #region 基本

        /// <summary>文字列ライブラリ</summary>
        private MLEncoding m_oMLEncoding;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sCodePageName">コードページの名前</param>
        public MLEdit(string sCodePageName)
        {
            // The encoding is fixed for the object's lifetime, and every byte measurement below
            // uses it.
            this.m_oMLEncoding = new MLEncoding(sCodePageName);
        }

        /// <summary>
        /// 文字列ライブラリを取得する
        /// </summary>
        public MLEncoding MLEncoding
        {
            get { return this.m_oMLEncoding; }
        }

        /// <summary>
        /// 指定バイト数の文字列にする。長い場合は左から切り取り(2バイト文字は分断しない)、短い場合は右に半角スペースを補う。
        /// </summary>
        /// <param name="sValue">文字列</param>
        /// <param name="nLength">バイト数</param>
        /// <returns>指定バイト数の文字列</returns>
        public string GetLengthString(string sValue, int nLength)
        {
            return this.m_oMLEncoding.PadRightB(sValue, nLength);
        }

        #endregion

        #region 文字詰め・改行

        /// <summary>
        /// 指定文字を取り除いて詰める。取り除いたバイト数分の半角スペースを、左詰めなら右に、右詰めなら左に補い、バイト長を保つ。
        /// </summary>
        /// <param name="sSource">文字列</param>
        /// <param name="sPackChar">取り除く文字</param>
        /// <param name="bIsLeft">true:左詰め / false:右詰め</param>
        /// <param name="sDestination">詰めた文字列</param>
        /// <returns>成功した場合はtrue</returns>
        public bool PackString(string sSource, string sPackChar, bool bIsLeft, out string sDestination)
        {
            // A null source becomes an empty result, and an empty pack string leaves the text
            // unchanged. Every path returns true.
            sDestination = sSource ?? string.Empty;
            if (string.IsNullOrEmpty(sSource) || string.IsNullOrEmpty(sPackChar))
            {
                return true;
            }

            // Every occurrence is removed. For example, "A-B-C" packed left without "-" is "ABC"
            // followed by as many spaces as LenB says the removed text took.
            sDestination = this.Pack(sSource, sSource.Replace(sPackChar, string.Empty), bIsLeft);
            return true;
        }

        /// <summary>
        /// 改行(CR、LF、CRLF)を取り除いて詰める。補い方は PackString と同じ。
        /// </summary>
        /// <param name="sSource">文字列</param>
        /// <param name="bIsLeft">true:左詰め / false:右詰め</param>
        /// <returns>改行を詰めた文字列</returns>
        public string PackNewLine(string sSource, bool bIsLeft)
        {
            if (string.IsNullOrEmpty(sSource))
            {
                return sSource ?? string.Empty;
            }
            // CR and LF are removed separately, so a CRLF pair frees the bytes of both characters.
            return this.Pack(sSource, sSource.Replace("\r", string.Empty).Replace("\n", string.Empty), bIsLeft);
        }

        /// <summary>
        /// 取り除いた後の文字列に、元とのバイト数の差だけ半角スペースを補う。
        /// </summary>
        private string Pack(string sSource, string sPacked, bool bIsLeft)
        {
            int nSpace = this.m_oMLEncoding.LenB(sSource) - this.m_oMLEncoding.LenB(sPacked);
            // Math.Max keeps the pad count from going negative if LenB reports the packed text as
            // the longer one.
            string sSpace = new string(Const.Space, Math.Max(0, nSpace));
            return bIsLeft ? sPacked + sSpace : sSpace + sPacked;
        }

        /// <summary>
        /// 指定の文字数(bIsByteCount が true ならバイト数)ごとに改行(CR)を挿入する。既存の改行で数え直す。
        /// </summary>
        /// <param name="sSource">文字列</param>
        /// <param name="nCharNumber">1行の文字数</param>
        /// <param name="bIsByteCount">バイト数で数えるか(全角は2)</param>
        /// <returns>改行を挿入した文字列</returns>
        public string InsertNewline(string sSource, int nCharNumber, bool bIsByteCount)
        {
            if (string.IsNullOrEmpty(sSource) || nCharNumber < 1)
            {
                // A line length below 1 leaves the text returned as is instead of breaking before
                // every character.
                return sSource ?? string.Empty;
            }

            var oBuilder = new StringBuilder();
            int nCount = 0;
            foreach (char cValue in sSource)
            {
                if (cValue == '\r' || cValue == '\n')
                {
                    oBuilder.Append(cValue);
                    // An existing CR or LF restarts the count, so a CRLF pair simply resets it
                    // twice.
                    nCount = 0;
                    continue;
                }

                int nCharLength = bIsByteCount ? this.m_oMLEncoding.LenB(cValue.ToString()) : 1;
                // 行頭の1文字は必ず置くので、1文字で行を超える場合も改行だけの行は作らない
                if (0 < nCount && nCharNumber < nCount + nCharLength)
                {
                    // Counting characters with nCharNumber 2, "ABCDE" becomes "AB\rCD\rE".
                    // Counting bytes with nCharNumber 3, "A" plus a two-byte character fills the
                    // line exactly, so the break comes before the next character.
                    oBuilder.Append(Const.NewLine);
                    nCount = 0;
                }
                oBuilder.Append(cValue);
                nCount += nCharLength;
            }
            return oBuilder.ToString();
        }

        /// <summary>
        /// 指定の長さ(ドット)ごとに改行(CR)を挿入する。文字幅はフォント種別ごとの文字幅、文字間に文字間隔を加える。
        /// </summary>
        /// <param name="sSource">文字列</param>
        /// <param name="nLineLength">1行の長さ(ドット)</param>
        /// <param name="nFontWidth">文字幅(ドット)</param>
        /// <param name="nFixedPitch">文字間隔(ドット)</param>
        /// <param name="nOutlineWidth">アウトラインフォントの幅(ドット)</param>
        /// <param name="oFont">プリンタフォント</param>
        /// <returns>改行を挿入した文字列</returns>
        public string InsertNewlineLength(string sSource, double nLineLength, double nFontWidth, double nFixedPitch, double nOutlineWidth, TELRIVIA.MLV5.Common.Printer.Font oFont)
        {
            if (string.IsNullOrEmpty(sSource) || nLineLength <= 0)
            {
                // Empty text or a non-positive line length is returned unchanged.
                return sSource ?? string.Empty;
            }

            // Without a font object, bitmap widths are used.
            bool bIsOutline = (oFont != null) && oFont.IsOutlineFont;
            var oBuilder = new StringBuilder();
            double nWidth = 0;
            bool bIsLineHead = true;
            foreach (char cValue in sSource)
            {
                if (cValue == '\r' || cValue == '\n')
                {
                    oBuilder.Append(cValue);
                    nWidth = 0;
                    bIsLineHead = true;
                    continue;
                }

                string sChar = cValue.ToString();
                // The width arguments are cast to int before measuring, so fractional dot widths
                // are truncated.
                double nCharWidth = bIsOutline ? this.GetOutFontSize(sChar, (int)nOutlineWidth) : this.GetXxxFontSize(sChar, (int)nFontWidth);
                // 文字間隔は行頭の文字の前には付けない
                double nAddWidth = bIsLineHead ? nCharWidth : nFixedPitch + nCharWidth;
                // Example with bitmap width 10, pitch 2 and line length 50: A, B, C and D bring
                // the width to 10, 22, 34 and 46. E would make 58, so "ABCDE" becomes "ABCD\rE".
                if (!bIsLineHead && nLineLength < nWidth + nAddWidth)
                {
                    oBuilder.Append(Const.NewLine);
                    nWidth = 0;
                    // The first character of the new line is counted without the pitch.
                    nAddWidth = nCharWidth;
                }
                oBuilder.Append(cValue);
                nWidth += nAddWidth;
                // A character wider than the whole line is still placed at a line head, so no
                // empty lines are produced.
                bIsLineHead = false;
            }
            return oBuilder.ToString();
        }

        /// <summary>
        /// 漢字(ビットマップ)フォントの1文字の幅。1バイト文字は半角幅、2バイト以上の文字は全角幅(半角幅の2倍)。
        /// </summary>
        /// <param name="sChar">文字</param>
        /// <param name="nHalfWidth">半角幅(ドット)</param>
        /// <returns>文字幅(ドット)</returns>
        public int GetXxxFontSize(string sChar, int nHalfWidth)
        {
            // A LenB of 0 or 1 counts as half width. With a half width of 12, a two-byte character
            // takes 24 dots.
            return (this.m_oMLEncoding.LenB(sChar) <= 1) ? nHalfWidth : nHalfWidth * 2;
        }

        /// <summary>
        /// アウトラインフォントの1文字の幅。1バイト文字は幅の 140/256、2バイト以上の文字は幅そのもの。
        /// </summary>
        /// <param name="sChar">文字</param>
        /// <param name="nWidth">アウトラインフォントの幅(ドット)</param>
        /// <returns>文字幅(ドット)</returns>
        public int GetOutFontSize(string sChar, int nWidth)
        {
            if (this.m_oMLEncoding.LenB(sChar) <= 1)
            {
                // With a 24-dot width, a one-byte character is 24 * 140 / 256 = 13.125, truncated
                // to 13 dots.
                return (int)(((double)nWidth * Const.OutlineHalfWidthRatio) / Const.OutlineWidthBase);
            }
            return nWidth;
        }

        #endregion

        #region 揃え・付加・置換

        /// <summary>
        /// 前揃え: 前後の半角スペースを取り、同じバイト長になるよう右に半角スペースを補う。
        /// </summary>
        public bool JustifyStringLeft(string sSource, out string sDestination)
        {
            return this.Justify(sSource, EnumAlignmentEdit.Left, out sDestination);
        }

        /// <summary>
        /// 中寄せ: 前後の半角スペースを取り、同じバイト長になるよう左右に半角スペースを補う(奇数の余りは右)。
        /// </summary>
        public bool JustifyStringCenter(string sSource, out string sDestination)
        {
            return this.Justify(sSource, EnumAlignmentEdit.Center, out sDestination);
        }

        /// <summary>
        /// 後揃え: 前後の半角スペースを取り、同じバイト長になるよう左に半角スペースを補う。
        /// </summary>
        public bool JustifyStringRight(string sSource, out string sDestination)
        {
            return this.Justify(sSource, EnumAlignmentEdit.Right, out sDestination);
        }

        /// <summary>
        /// 位置調整(None は変更なし)。
        /// </summary>
        public bool JustifyString(string sSource, EnumAlignmentEdit eAlignment, out string sDestination)
        {
            if (eAlignment == EnumAlignmentEdit.None)
            {
                // None returns the text untouched, surrounding spaces included.
                sDestination = sSource ?? string.Empty;
                return true;
            }
            return this.Justify(sSource, eAlignment, out sDestination);
        }

        /// <summary>
        /// Shared by the three alignment methods and JustifyString. Empty or null input gives an
        /// empty result and true.
        /// </summary>
        private bool Justify(string sSource, EnumAlignmentEdit eAlignment, out string sDestination)
        {
            sDestination = sSource ?? string.Empty;
            if (string.IsNullOrEmpty(sSource))
            {
                return true;
            }

            // Only half-width spaces are trimmed; full-width spaces at either end stay part of the
            // body.
            string sBody = sSource.Trim(Const.Space);
            int nSpace = this.m_oMLEncoding.LenB(sSource) - this.m_oMLEncoding.LenB(sBody);
            int nLeft = 0;
            switch (eAlignment)
            {
                case EnumAlignmentEdit.Center:
                    // The body's byte length is unchanged, so the output keeps the input's byte
                    // length.
                    nLeft = nSpace / 2;
                    break;
                case EnumAlignmentEdit.Right:
                    nLeft = nSpace;
                    break;
            }
            // " AB   " has one leading and three trailing spaces, so nSpace is 4. Center puts two
            // on each side, and Right puts all four on the left. With nSpace 3, Center puts 1 on
            // the left and 2 on the right.
            sDestination = new string(Const.Space, nLeft) + sBody + new string(Const.Space, nSpace - nLeft);
            return true;
        }

        /// <summary>
        /// 文字付加: 先頭なら前の半角スペースを取って前に、末尾なら後ろの半角スペースを取って後ろに付加する。
        /// </summary>
        public bool SupplyString(string sSource, string sAddChar, EnumAddCharPosition ePosition, out string sDestination)
        {
            string sValue = sSource ?? string.Empty;
            string sAdd = sAddChar ?? string.Empty;
            if (ePosition == EnumAddCharPosition.Head)
            {
                // Only half-width spaces on the joining side are removed: "  12" with prefix "#"
                // becomes "#12". This method always returns true.
                sDestination = sAdd + sValue.TrimStart(Const.Space);
            }
            else
            {
                sDestination = sValue.TrimEnd(Const.Space) + sAdd;
            }
            return true;
        }

        /// <summary>
        /// 置き換え。項目を順に適用する。二重置換無効のときは、置き換えで入った文字を後の項目で置き換えない。
        /// 方向が後方のときは末尾から探す(重なる一致でのみ結果が変わる)。
        /// </summary>
        public bool ReplaceString(string sSource, ReplaceSettings oSettings, out string sDestination)
        {
            sDestination = sSource ?? string.Empty;
            if (oSettings == null || oSettings.Items == null || string.IsNullOrEmpty(sSource))
            {
                return true;
            }

            string sValue = sSource;
            // 置き換えで入った文字の印(二重置換無効のときに使う)
            var oReplaced = new List<bool>(new bool[sValue.Length]);
            foreach (ReplaceItem oItem in oSettings.Items)
            {
                if (oItem == null || string.IsNullOrEmpty(oItem.BeforeChar))
                {
                    // An empty search string would match at every index without advancing the
                    // scan, so such items are skipped.
                    continue;
                }
                string sBefore = oItem.BeforeChar;
                string sAfter = oItem.AfterChar ?? string.Empty;
                bool bIsBackward = oItem.Direction == EnumReplaceDirection.Backward;

                // 一致位置を重ならないように、方向の端から集める
                var oPositions = new List<int>();
                int nStep = bIsBackward ? -1 : 1;
                // A backward scan starts at the last index where the search string still fits.
                int nIndex = bIsBackward ? sValue.Length - sBefore.Length : 0;
                while (0 <= nIndex && nIndex <= sValue.Length - sBefore.Length)
                {
                    // With DoubleSubstitutionInvalidity, a match overlapping any flagged character
                    // is skipped. Items "A"→"B" then "B"→"C" therefore turn "AB" into "BC" instead
                    // of "CC".
                    if (string.CompareOrdinal(sValue, nIndex, sBefore, 0, sBefore.Length) == 0
                        && !(oSettings.DoubleSubstitutionInvalidity && oReplaced.GetRange(nIndex, sBefore.Length).Contains(true)))
                    {
                        oPositions.Add(nIndex);
                        // After a match the scan jumps over the whole search string, so matches
                        // never overlap. Replacing "aa" in "aaa" gives "Xa" forward and "aX"
                        // backward.
                        nIndex += nStep * sBefore.Length;
                    }
                    else
                    {
                        nIndex += nStep;
                    }
                }

                // 後ろから置き換えて位置をずらさない
                foreach (int nPos in oPositions.OrderByDescending(n => n))
                {
                    // Replacing from the highest position first keeps the lower positions valid.
                    sValue = sValue.Substring(0, nPos) + sAfter + sValue.Substring(nPos + sBefore.Length);
                    oReplaced.RemoveRange(nPos, sBefore.Length);
                    // The replaced span's flags give way to true flags of the new length, keeping
                    // the list aligned with sValue for the next item.
                    oReplaced.InsertRange(nPos, Enumerable.Repeat(true, sAfter.Length));
                }
            }

            sDestination = sValue;
            return true;
        }

        /// <summary>
        /// 空白ゼロ埋め: 半角スペースを "0"、全角スペースを "０" にする(バイト長は変わらない)。
        /// </summary>
        public bool SpaceToZero(string sSource, out string sDestination)
        {
            sDestination = (sSource ?? string.Empty).Replace(Const.Space, '0').Replace(Const.WideSpace, '０');
            return true;
        }

        #endregion

        #region 金額編集

        /// <summary>
        /// カンマ編集: 整数部を3桁ごとにカンマで区切る(先頭の0は取る)。全角指定では数字・記号を全角にする。
        /// 空の値は空のまま成功、数値でない値は失敗。
        /// </summary>
        /// <param name="sSource">数値文字列(前後の空白可、符号・小数可)</param>
        /// <param name="bIsHalf">true:半角 / false:全角</param>
        /// <param name="sDestination">編集後の文字列</param>
        /// <param name="bIsZero">値が0だったか(金額記号編集の「0の場合ブランク」に使う)</param>
        /// <returns>成功した場合はtrue</returns>
        public bool SupplyStringComma(string sSource, bool bIsHalf, out string sDestination, out bool bIsZero)
        {
            sDestination = string.Empty;
            bIsZero = false;

            // Full-width spaces are trimmed here too. Text that is empty after trimming succeeds
            // with an empty result and bIsZero false.
            string sValue = (sSource ?? string.Empty).Trim(Const.Space, Const.WideSpace);
            if (sValue.Length == 0)
            {
                return true;
            }

            string sSign = string.Empty;
            if (sValue[0] == '-' || sValue[0] == '+')
            {
                // A '+' sign is dropped, and a '-' is kept until the zero check.
                sSign = (sValue[0] == '-') ? "-" : string.Empty;
                sValue = sValue.Substring(1);
            }

            string sInteger = sValue;
            string sDecimal = null;
            int nPoint = sValue.IndexOf('.');
            if (0 <= nPoint)
            {
                sInteger = sValue.Substring(0, nPoint);
                sDecimal = sValue.Substring(nPoint + 1);
            }
            // Fails on "-", ".", a second '.' or any non-ASCII digit. ".5" and "5." pass because
            // one side of the point may be empty.
            if ((sInteger.Length == 0 && string.IsNullOrEmpty(sDecimal)) || !IsAsciiDigits(sInteger) || (sDecimal != null && !IsAsciiDigits(sDecimal)))
            {
                return false;
            }

            sInteger = sInteger.TrimStart('0');
            if (sInteger.Length == 0)
            {
                // "007" becomes "7", and an empty or all-zero integer part becomes "0", so ".5"
                // prints as "0.5".
                sInteger = "0";
            }
            bIsZero = (sInteger == "0") && (sDecimal == null || sDecimal.Trim('0').Length == 0);
            if (bIsZero)
            {
                // A zero value loses its sign, so "-0.00" becomes "0.00".
                sSign = string.Empty;
            }

            var oBuilder = new StringBuilder(sSign);
            for (int i = 0; i < sInteger.Length; i++)
            {
                if (0 < i && (sInteger.Length - i) % 3 == 0)
                {
                    // A comma goes before each digit that leaves a multiple of three digits after
                    // it. "1234567" gets commas before indexes 1 and 4, giving "1,234,567".
                    oBuilder.Append(',');
                }
                oBuilder.Append(sInteger[i]);
            }
            if (sDecimal != null)
            {
                // Decimal digits are kept as written, trailing zeros included, and "5." keeps its
                // point as "5.".
                oBuilder.Append('.').Append(sDecimal);
            }

            sDestination = oBuilder.ToString();
            if (!bIsHalf)
            {
                // Any half-width comma, period or minus still present after ConvertWideString is
                // turned into its full-width form.
                sDestination = this.m_oMLEncoding.ConvertWideString(sDestination).Replace(',', '，').Replace('.', '．').Replace('-', '－');
            }
            return true;
        }

        /// <summary>
        /// 金額記号編集: 値の前の空白を取り、金額記号を前に付ける。0の値で「0の場合ブランク」なら空にする。
        /// </summary>
        /// <param name="bIsZero">カンマ編集で値が0だったか</param>
        /// <param name="sSource">文字列</param>
        /// <param name="sPriceSymbol">金額記号</param>
        /// <param name="bIsZeroToEmpty">0の場合ブランクにするか</param>
        /// <param name="sDestination">編集後の文字列</param>
        /// <returns>成功した場合はtrue</returns>
        public bool SupplyStringPriceSymbol(bool bIsZero, string sSource, string sPriceSymbol, bool bIsZeroToEmpty, out string sDestination)
        {
            // bIsZero is the flag SupplyStringComma reported for the same value. The result is
            // blanked only when it and bIsZeroToEmpty are both true.
            if (bIsZero && bIsZeroToEmpty)
            {
                sDestination = string.Empty;
                return true;
            }
            // Half-width spaces at both ends of the value are removed before the symbol is
            // prefixed.
            sDestination = (sPriceSymbol ?? string.Empty) + (sSource ?? string.Empty).Trim(Const.Space);
            return true;
        }

        /// <summary>
        /// 税編集: 外税は税込価格 (価格 * (100 + 税率) / 100)、内税は税抜価格 (価格 * 100 / (100 + 税率)) を求め、
        /// 端数処理位置で端数処理する。数値でない値は失敗。
        /// </summary>
        /// <param name="sSource">価格</param>
        /// <param name="dcRate">税率(%)</param>
        /// <param name="eType">税区分</param>
        /// <param name="eRoundType">端数処理(切り捨て・四捨五入・切り上げ。0から遠ざける向きを上げとする)</param>
        /// <param name="eRoundPoint">端数処理位置(小数点第1位で処理し、整数にする)</param>
        /// <param name="sDestination">編集後の文字列</param>
        /// <returns>成功した場合はtrue</returns>
        public bool GetTaxString(string sSource, decimal dcRate, EnumTaxType eType, EnumTaxRoundType eRoundType, EnumTaxRoundPoint eRoundPoint, out string sDestination)
        {
            sDestination = string.Empty;
            decimal dcValue;
            // Only a leading sign and a decimal point are allowed, under the invariant culture, so
            // comma-edited text such as "1,000" fails.
            if (!decimal.TryParse((sSource ?? string.Empty).Trim(Const.Space, Const.WideSpace),
                    NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dcValue))
            {
                return false;
            }

            decimal dcResult;
            try
            {
                if (eType == EnumTaxType.InTax)
                {
                    // At rate 8, an in-tax price of 1080 gives 1080 * 100 / 108 = 1000.
                    dcResult = dcValue * 100m / (100m + dcRate);
                }
                else
                {
                    // At rate 8, a price of 999 gives 999 * 108 / 100 = 1078.92.
                    dcResult = dcValue * (100m + dcRate) / 100m;
                }
            }
            catch (ArithmeticException)
            {
                // A rate of -100 divides by zero in the in-tax branch. That and decimal overflow
                // both end here as failure.
                return false;
            }

            // 小数点第1位で端数処理して整数にする
            switch (eRoundType)
            {
                case EnumTaxRoundType.Round:
                    // Halves go away from zero: 1078.5 becomes 1079 and -1078.5 becomes -1079.
                    dcResult = Math.Round(dcResult, 0, MidpointRounding.AwayFromZero);
                    break;
                case EnumTaxRoundType.Ceiling:
                    // Rounds away from zero for both signs: 1078.92 gives 1079 and -1078.92 gives
                    // -1079.
                    dcResult = (0 <= dcResult) ? Math.Ceiling(dcResult) : Math.Floor(dcResult);
                    break;
                default:
                    // Any other round type truncates toward zero: 1078.92 gives 1078 and -1078.92
                    // gives -1078.
                    dcResult = Math.Truncate(dcResult);
                    break;
            }

            // The "0" format writes a whole number with its sign and no separators.
            sDestination = dcResult.ToString("0", CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// プライスチェックコード(価格チェックデジット)を求める。4桁の価格はウエイト 2-,2-,3,5- の積和の3倍の一の位、
        /// 5桁の価格はウエイト 5+,2-,5-,5+,2- の積和を10から引いた値を 5- の積に持つ数字。それ以外の桁数と数字以外は失敗。
        /// </summary>
        /// <param name="sSource">価格(4桁または5桁)</param>
        /// <param name="sCheckDigit">チェックコード</param>
        /// <returns>成功した場合はtrue</returns>
        public bool CalculatePriceCd(string sSource, out string sCheckDigit)
        {
            sCheckDigit = string.Empty;
            // An empty string passes IsAsciiDigits but then matches neither length and fails at
            // the end.
            if (sSource == null || !IsAsciiDigits(sSource))
            {
                return false;
            }

            int nSum = 0;
            if (sSource.Length == 4)
            {
                char[] aWeights = new char[] { 'M', 'M', '3', 'N' };
                for (int i = 0; i < 4; i++)
                {
                    nSum += GetPriceWeightProduct(aWeights[i], sSource[i] - '0');
                }
                // Example "1234": the products 2, 4, 9 and 8 sum to 23, and 23 * 3 = 69 gives
                // check code "9".
                sCheckDigit = ((nSum * 3) % 10).ToString(CultureInfo.InvariantCulture);
                return true;
            }
            if (sSource.Length == 5)
            {
                char[] aWeights = new char[] { 'P', 'M', 'N', 'P', 'M' };
                for (int i = 0; i < 5; i++)
                {
                    nSum += GetPriceWeightProduct(aWeights[i], sSource[i] - '0');
                }
                // nTarget is the value the check digit's 5- product must add to make the total a
                // multiple of 10.
                int nTarget = (10 - nSum % 10) % 10;
                for (int nDigit = 0; nDigit <= 9; nDigit++)
                {
                    // The 5- product maps the digits 0 to 9 to 0, 5, 9, 4, 8, 3, 7, 2, 6 and 1,
                    // each once, so this search always finds a digit. For "12345" the products 5,
                    // 4, 4, 2 and 9 sum to 24, nTarget is 6, and digit 8 gives 6.
                    if (GetPriceWeightProduct('N', nDigit) == nTarget)
                    {
                        sCheckDigit = nDigit.ToString(CultureInfo.InvariantCulture);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 価格チェックデジットのウエイト積。'M':2-(2倍の一の位-十の位)、'3':3倍の一の位、
        /// 'P':5+(5倍の一の位+十の位)、'N':5-(5倍の一の位-十の位)。負は10を足す。
        /// </summary>
        private static int GetPriceWeightProduct(char cWeight, int nDigit)
        {
            int nProduct;
            switch (cWeight)
            {
                case 'M':
                    nProduct = nDigit * 2;
                    // The +10 keeps the difference non-negative: digit 5 doubles to 10, so 0 - 1 +
                    // 10 = 9.
                    return ((nProduct % 10) - (nProduct / 10) + 10) % 10;
                case '3':
                    return (nDigit * 3) % 10;
                case 'P':
                    nProduct = nDigit * 5;
                    // Digit 9 gives 45, so 5 + 4 = 9.
                    return ((nProduct % 10) + (nProduct / 10)) % 10;
                default:
                    nProduct = nDigit * 5;
                    // Any weight character other than 'M', '3' and 'P' takes this 5- rule.
                    return ((nProduct % 10) - (nProduct / 10) + 10) % 10;
            }
        }

        /// <summary>
        /// 価格丸め: 価格を「整数部(Length 桁) × 10 の指数乗」で表し、整数部 Length 桁と指数部1桁の文字列にする。
        /// 指数部は ExponentPos の位(一の位・十の位・百の位)に置き、逆配置なら先頭から数えた位置に置く。
        /// 桁が余る場合は丸め種別で丸める。数字以外・指数が9を超える場合は失敗。
        /// </summary>
        /// <param name="sSource">価格(前後の空白可)</param>
        /// <param name="nLength">整数部の桁数</param>
        /// <param name="eRoundType">丸め種別</param>
        /// <param name="bIsReverse">指数部の逆配置</param>
        /// <param name="eExponentPos">指数部の配置</param>
        /// <param name="sDestination">丸めた文字列(Length + 1 桁)</param>
        /// <returns>成功した場合はtrue</returns>
        public bool CalculateMarume(string sSource, int nLength, EnumRoundType eRoundType, bool bIsReverse, EnumExponentPos eExponentPos, out string sDestination)
        {
            sDestination = string.Empty;
            string sValue = (sSource ?? string.Empty).Trim(Const.Space);
            // Only half-width spaces are trimmed, and an nLength below 1 fails.
            if (nLength < 1 || sValue.Length == 0 || !IsAsciiDigits(sValue))
            {
                return false;
            }

            sValue = sValue.TrimStart('0');
            // All-zero input becomes "0" with exponent 0.
            string sMantissa = (sValue.Length == 0) ? "0" : sValue;
            int nExponent = 0;
            if (nLength < sMantissa.Length)
            {
                // Each digit beyond nLength raises the exponent by one: "12345" with length 3 has
                // head 123, rest "45" and exponent 2.
                nExponent = sMantissa.Length - nLength;
                decimal dcHead = decimal.Parse(sMantissa.Substring(0, nLength), CultureInfo.InvariantCulture);
                string sRest = sMantissa.Substring(nLength);
                bool bHasRest = sRest.Trim('0').Length != 0;
                switch (eRoundType)
                {
                    case EnumRoundType.Round:
                        // Round looks only at the first dropped digit: rest "45" keeps 123, while
                        // rest "50" gives 124.
                        if ('5' <= sRest[0]) dcHead++;
                        break;
                    case EnumRoundType.Ceiling:
                        // Ceiling raises the head when any dropped digit is nonzero. Any other
                        // type simply drops the rest.
                        if (bHasRest) dcHead++;
                        break;
                }
                sMantissa = dcHead.ToString(CultureInfo.InvariantCulture);
                // 丸めで桁が増えた場合は指数を1つ上げる(例: 999 → 1000 は 100 × 10)
                if (nLength < sMantissa.Length)
                {
                    // Example "9996" with length 3: head 999 rounds up to 1000, which is cut to
                    // "100" with exponent 2.
                    sMantissa = sMantissa.Substring(0, nLength);
                    nExponent++;
                }
            }
            // The exponent is written as a single digit, so more than nine dropped digits fails,
            // for example a 13-digit price with length 3.
            if (9 < nExponent)
            {
                return false;
            }

            sMantissa = sMantissa.PadLeft(nLength, '0');
            // The exponent's offset is the enum's integer value capped at nLength. With an offset
            // of 0, mantissa "123" and exponent 2 give "1232" in the normal layout and "2123"
            // reversed.
            int nPosition = Math.Min((int)eExponentPos, nLength);
            int nInsertIndex = bIsReverse ? nPosition : sMantissa.Length - nPosition;
            sDestination = sMantissa.Insert(nInsertIndex, nExponent.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        #endregion

        #region チェックデジット

        /// <summary>
        /// チェックデジットを求める(バーコード・文字オブジェクトの自動CD設定)。
        /// NW-7 モジュラス16 のみスタート・ストップ文字も計算に含める。求められない場合は空文字列。
        /// </summary>
        /// <param name="sData">データ</param>
        /// <param name="sStartCharacter">スタート文字</param>
        /// <param name="sStopCharacter">ストップ文字</param>
        /// <param name="eCheckDigitType">チェックデジットの種類</param>
        /// <param name="oCdAutomaticSettings">CD自動設定</param>
        /// <returns>チェックデジット(失敗時は空文字列)</returns>
        public string CalculateCheckDigit(string sData, string sStartCharacter, string sStopCharacter, EnumCheckDigitType eCheckDigitType, CdAutomaticSettings oCdAutomaticSettings)
        {
            if (oCdAutomaticSettings == null)
            {
                // A null settings object gives an empty check digit.
                return string.Empty;
            }

            EnumCheckDigitAddType eAddType;
            EnumCheckDigitReplaceType eReplaceType;
            // 設計データの列挙型は名前で対応づける
            if (!Enum.TryParse(oCdAutomaticSettings.AddType.ToString(), out eAddType)
                || !Enum.TryParse(oCdAutomaticSettings.Replace.ToString(), out eReplaceType))
            {
                // The design enums map by member name. A value with no same-named member in the
                // edit enums gives an empty result.
                return string.Empty;
            }

            string sTarget = sData;
            if (eCheckDigitType == EnumCheckDigitType.CODABAR_NW7_MOD16)
            {
                // Only NW-7 modulus 16 sums the start and stop characters with the data; a null
                // start or stop adds nothing.
                sTarget = (sStartCharacter ?? string.Empty) + sData + (sStopCharacter ?? string.Empty);
            }

            string sCheckDigit;
            this.CalculateCheckDigit(sTarget, eCheckDigitType, eAddType, oCdAutomaticSettings.Modulus, oCdAutomaticSettings.IsComplement,
                eReplaceType, oCdAutomaticSettings.Weight, oCdAutomaticSettings.IsRepeat, out sCheckDigit);
            // The bool result is not needed here, because every failing path leaves sCheckDigit
            // empty.
            return sCheckDigit;
        }

        /// <summary>
        /// チェックデジットを求める(入力・計算変数のチェックデジット設定)。
        /// </summary>
        /// <param name="sData">データ</param>
        /// <param name="oSettings">チェックデジット設定</param>
        /// <param name="sCheckDigit">チェックデジット</param>
        /// <returns>求められた場合はtrue</returns>
        public bool CalculateCheckDigit(string sData, CheckDigitSettingsBase oSettings, out string sCheckDigit)
        {
            sCheckDigit = string.Empty;
            if (oSettings == null)
            {
                return false;
            }
            return this.CalculateCheckDigit(sData, oSettings.CheckDigitType, oSettings.AddType, oSettings.Modulus, oSettings.IsComplement,
                oSettings.ReplaceType, oSettings.Weight, oSettings.IsRepeat, out sCheckDigit);
        }

        /// <summary>
        /// チェックデジットの計算本体。
        /// CODE39 モジュラス43 と NW-7 モジュラス16 は文字の値の和を、QRパリティは全バイトの排他的論理和(16進2桁)を使う。
        /// それ以外は数字だけのデータについて、加算方式で値を求めて剰余(補数指定なら 剰余数 - 剰余)をとる。
        /// ウエイトは右端の桁にウエイトの最後の数字が合うように右から当て、繰り返し指定がなければ残りの桁のウエイトは1。
        /// 加算方式: 一括=各桁とウエイトの積の和、分割=積の各桁の和、数値=データ全体を1つの数とする。
        /// 結果が10以上なら、置換方式が 10・11 を 0 にする場合の 10・11 だけを 0 とし、他は失敗。
        /// </summary>
        private bool CalculateCheckDigit(string sData, EnumCheckDigitType eType, EnumCheckDigitAddType eAddType, int nModulus, bool bIsComplement,
            EnumCheckDigitReplaceType eReplaceType, string sWeight, bool bIsRepeat, out string sCheckDigit)
        {
            sCheckDigit = string.Empty;
            if (string.IsNullOrEmpty(sData) || eType == EnumCheckDigitType.None)
            {
                // Empty data and type None fail before any calculation.
                return false;
            }

            switch (eType)
            {
                case EnumCheckDigitType.QRParity:
                    {
                        int nParity = 0;
                        foreach (byte nByte in this.m_oMLEncoding.Encoding.GetBytes(sData))
                        {
                            nParity ^= nByte;
                        }
                        // XOR of bytes stays below 256, so the result is always two uppercase hex
                        // digits: bytes 0x41 and 0x42 give "03".
                        sCheckDigit = nParity.ToString("X2", CultureInfo.InvariantCulture);
                        return true;
                    }
                case EnumCheckDigitType.CODE39_MOD43:
                    // Data is uppercased before lookup, so "ab" is valued like "AB".
                    return CalculateCharacterCheckDigit(sData.ToUpperInvariant(), Const.Code39Characters, 43, false, out sCheckDigit);
                case EnumCheckDigitType.CODABAR_NW7_MOD16:
                    return CalculateCharacterCheckDigit(sData.ToUpperInvariant(), Const.CodabarCharacters, 16, true, out sCheckDigit);
            }

            if (nModulus < 1 || !IsAsciiDigits(sData))
            {
                // For every remaining type, a modulus below 1 fails before any division by it, and
                // so does any non-ASCII digit.
                return false;
            }

            int nRemainder = 0;
            if (eAddType == EnumCheckDigitAddType.Numeric)
            {
                foreach (char cDigit in sData)
                {
                    // The remainder is reduced digit by digit, so data too long for an int still
                    // works: "1234" mod 7 goes 1, 5, 4, 2.
                    nRemainder = (nRemainder * 10 + (cDigit - '0')) % nModulus;
                }
            }
            else
            {
                // Missing weights mean weight 1. Each weight is a single ASCII digit.
                string sWeights = string.IsNullOrEmpty(sWeight) ? "1" : sWeight;
                if (!IsAsciiDigits(sWeights))
                {
                    return false;
                }

                long nSum = 0;
                for (int k = 0; k < sData.Length; k++)
                {
                    int nDigit = sData[sData.Length - 1 - k] - '0';
                    int nWeight = 1;
                    if (k < sWeights.Length || bIsRepeat)
                    {
                        // k counts from the rightmost data digit, which is matched with the last
                        // weight digit.
                        nWeight = sWeights[sWeights.Length - 1 - (k % sWeights.Length)] - '0';
                    }
                    int nProduct = nDigit * nWeight;
                    // Data "4971" with weights "31" and repeat on gives, from the right, 1*1, 7*3,
                    // 9*1 and 4*3, totalling 43. Division adds the digits of each product instead:
                    // 1 + 3 + 9 + 3 = 16. Without repeat, digits past the weight string get weight
                    // 1.
                    nSum += (eAddType == EnumCheckDigitAddType.Division) ? (nProduct / 10 + nProduct % 10) : nProduct;
                }
                nRemainder = (int)(nSum % nModulus);
            }

            // With modulus 10 and complement, a sum of 43 gives 10 - 3 = 7, while a remainder of 0
            // gives 10.
            int nCheckDigit = bIsComplement ? nModulus - nRemainder : nRemainder;
            if (10 <= nCheckDigit)
            {
                // Under the ten-and-eleven rule, 10 and 11 become 0. Any result of 12 or more
                // always fails, as does 10 or more under other rules.
                if (eReplaceType == EnumCheckDigitReplaceType.TenAndElevenToZero && nCheckDigit <= 11)
                {
                    nCheckDigit = 0;
                }
                else
                {
                    return false;
                }
            }
            sCheckDigit = nCheckDigit.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// 文字の値の和の剰余(補数指定なら 剰余数 - 剰余、剰余数と同じ値は0)を表の文字で返す。表にない文字は失敗。
        /// </summary>
        private static bool CalculateCharacterCheckDigit(string sData, string sTable, int nModulus, bool bIsComplement, out string sCheckDigit)
        {
            sCheckDigit = string.Empty;
            int nSum = 0;
            foreach (char cValue in sData)
            {
                // Any character missing from the table fails the whole calculation.
                int nValue = sTable.IndexOf(cValue);
                if (nValue < 0)
                {
                    return false;
                }
                nSum += nValue;
            }
            int nRemainder = nSum % nModulus;
            // The final % turns a zero remainder into 0 instead of nModulus. The index therefore
            // stays below the modulus, which fits both tables (43 and 20 characters).
            int nCheckDigit = bIsComplement ? (nModulus - nRemainder) % nModulus : nRemainder;
            // Code39 "AB" sums to 10 + 11 = 21, giving check character 'L'. NW-7 "A12B" sums to 16
            // + 1 + 2 + 17 = 36, with remainder 4 and complement 12, giving ':'.
            sCheckDigit = sTable[nCheckDigit].ToString();
            return true;
        }

        #endregion

        #region テーブル変換

        /// <summary>
        /// テーブル変換: テーブルからキーに合う値を取得する。
        /// </summary>
        public EnumSearchResult GetTableValue(string sKeyData, string sTableFileFullPath, string sTableName, ArrayOfTable oTables, EnumTableCell eTableCell, out string sValue)
        {
            sValue = string.Empty;
            if (oTables == null)
            {
                // Without a table collection the result is NotExistTable and sValue stays empty.
                // Otherwise ArrayOfTable does the search using this object's encoding.
                return EnumSearchResult.NotExistTable;
            }
            return oTables.SearchTable(sTableFileFullPath, sTableName, eTableCell, sKeyData, this.m_oMLEncoding, out sValue);
        }

        #endregion

        #region 日付編集

        /// <summary>
        /// 経過時間に変数の値を使うか(経過時間を加算し、種別が固定値でない場合)。
        /// </summary>
        public bool IsNeedPassDateTimeVariableForVariable(DateTimeSettings oSettings)
        {
            if (oSettings == null || oSettings.PassTimeSettings == null)
            {
                return false;
            }
            // True only when pass time is on and its type is not Normal.
            return oSettings.PassTimeSettings.IsPassTime && oSettings.PassTimeSettings.Type != EnumPassTimeType.Normal;
        }

        /// <summary>
        /// 入力日付の編集: 入力(連動変数を含む)から求めた日時を書式で文字列にする。
        /// </summary>
        /// <exception cref="DateTimeEditException">書式で編集できない場合</exception>
        public void DateEditForInput(string sInputData, DateTime dtDateTime, string sFormat, out string sOutputData)
        {
            // The date comes from dtDateTime as passed in and is formatted without full-width
            // conversion.
            sOutputData = GetDateTimeValue(sFormat, dtDateTime, false);
        }

        /// <summary>
        /// 曜日だけの入力日付の編集: 入力の曜日に経過日数を加え、書式で文字列にする。
        /// </summary>
        /// <exception cref="DateTimeEditInputValueException">入力から曜日が得られない場合</exception>
        public void DateEditForInputWeek(string sInputData, DateTimeSettings oSettings, string sPassYear, string sPassMonth, string sPassDay,
            string sPassHour, string sPassMinute, out string sOutputData)
        {
            string sFormat = oSettings.DateTimeFormatSettings.Format;
            InputTime oInputTime = InputTime.GetInputTime(sInputData, sFormat);
            if (oInputTime == null || !oInputTime.HasWeek || oInputTime.Week == null)
            {
                // Throws unless the input, read with the same format, yields a day of the week.
                throw new DateTimeEditInputValueException();
            }

            DayOfWeek eWeek = oSettings.PassTimeSettings.AddPassTimeToWeek(oInputTime.Week.Value, sPassYear, sPassMonth, sPassDay, sPassHour, sPassMinute);
            sOutputData = DateTimeFormat.GetInputWeekValue(sFormat, eWeek);
        }

        /// <summary>
        /// 入力しない日付の編集: 生成基準時間に経過時間を加え、書式で文字列にする。文字種が数字以外なら全角にする。
        /// </summary>
        /// <exception cref="DateTimeEditException">範囲外・書式で編集できない場合</exception>
        public void DateEditForNonInput(DateTimeSettings oSettings, string sPassYear, string sPassMonth, string sPassDay, string sPassHour,
            string sPassMinute, DateTime dtBaseTime, DateTime dtSystemTime, out string sOutputData)
        {
            if (oSettings == null || oSettings.DateTimeFormatSettings == null)
            {
                // Missing settings or format settings throw before any date work.
                throw new DateTimeEditVariableSettingsException();
            }
            DateTime dtDateTime = dtBaseTime;
            if (oSettings.PassTimeSettings != null)
            {
                // Without pass time settings, the base time is formatted as is.
                dtDateTime = oSettings.PassTimeSettings.AddPassTimeToDateTime(dtDateTime, sPassYear, sPassMonth, sPassDay, sPassHour, sPassMinute);
            }
            // Any char type other than Numeric turns on full-width conversion.
            sOutputData = GetDateTimeValue(oSettings.DateTimeFormatSettings.Format, dtDateTime, oSettings.CharType != EnumCharType.Numeric);
        }

        private string GetDateTimeValue(string sFormat, DateTime dtDateTime, bool bIsConvertWide)
        {
            try
            {
                return DateTimeFormat.GetValue(sFormat, dtDateTime, this.m_oMLEncoding, bIsConvertWide);
            }
            catch (ArgumentException oException)
            {
                // ArgumentException and subclasses such as ArgumentOutOfRangeException are
                // rewrapped as an out-of-range edit error; other exceptions pass through.
                throw new DateTimeEditOutOfRangeException(oException);
            }
        }

        #endregion

        /// <summary>
        /// Only '0' to '9' count, so full-width digits fail. An empty string returns true, and each
        /// caller here handles the empty case on its own.
        /// </summary>
        private static bool IsAsciiDigits(string sValue)
        {
            foreach (char cValue in sValue)
            {
                if (cValue < '0' || '9' < cValue)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
