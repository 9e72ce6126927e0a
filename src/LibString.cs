/*
 * Parses text into typed values with EnumCheckParamResult status codes, formats numbers as hex or
 * other bases, splits and builds CSV and delimited text, checks names, paths and IPv4 addresses,
 * converts page lists, and compares strings against masks where '*' spans any run and '?' one
 * position. Most TryParse overloads share one pattern: empty text gives Empty, unparsable text
 * gives Format, a parsed value outside the bounds gives OutOfRange, and every failure hands back
 * the caller's default. Mask matching splits the pattern on '*' and passes each literal piece to
 * CompareStringQuestion and FindStringQuestion, in a char form and in a byte form working on text
 * encoded through MLEncoding. No state is kept, so calls need no order.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Linq;

namespace TELRIVIA.MLV5
{
    /// <summary>汎用的なテキスト文字列操作のためのライブラリ関数集です。</summary>
    public sealed class LibString
    {
        #region UI定数
        /// <summary>
        /// Holds the literal markers and limits the helpers below read; PrefixHex is the marker
        /// ToHexString puts in front of every hex result.
        /// </summary>
        private class Const
        {
            public const string PrefixHex = "$";
            public const string PrefixFloat = "%";
            public const string PrefixString = "\"";
            public const string MinFloatString = "-3.4E+38";
            public const string MaxFloatString = "+3.4E+38";

            /// <summary>
            /// Period splits the octets, Num is the octet count, Min and Max bound each octet
            /// inclusively, and Default is the fallback that TryParseIPAddress passes to each octet
            /// parse.
            /// </summary>
            public class IPAddress
            {
                internal const char Period = '.';

                internal const int Num = 4;

                internal const int Default = 0;
                internal const int Min = 0;
                internal const int Max = 255;
            }

            /// <summary>
            /// CR, LF and tab are the characters GetSuppotedControlCode returns, and a field
            /// containing any of them is always quoted by MakeSeparatorText when quoting is
            /// enabled; SpaceCode is not part of that list.
            /// </summary>
            public struct ControlCharacter
            {
                public const char CRCode = (char)0x0D;
                public const char LFCode = (char)0x0A;
                public const char TabCode = (char)0x09;
                public const char SpaceCode = (char)0x20;
            }
        }
        #endregion

        #region Win32 API

        /// <summary>
        /// Winsock's inet_addr parses dotted IPv4 text into a 32-bit value in network byte order,
        /// so on a little-endian host the first octet lands in the lowest byte, which is the byte
        /// GetClassIP extracts first.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi)]
        private static extern uint inet_addr(string sIPAddress);

        #endregion

        #region テキスト文字列のチェック

        /// <summary>テキスト文字列がnullもしくは空文字列であるかどうかを返します。</summary>
        /// <param name="sText">確認するテキスト文字列を格納する変数。</param>
        /// <returns>テキスト文字列がnullもしくは空文字列であればtrue、そうでなければfalse。</returns>
        public static bool IsEmpty(string sText)
        {
            // Whitespace-only text is not empty here, so parsers that gate on this check send such
            // text on to their real parse, where it usually ends as Format.
            return String.IsNullOrEmpty(sText);
        }

        /// <summary>テキスト文字列の長さを返します。</summary>
        /// <param name="sText">長さを調べるテキスト文字列を格納する変数。</param>
        /// <returns>テキスト文字列の長さ。</returns>
        public static int GetLength(string sText)
        {
            // Null maps to length 0, so the length checks below treat null exactly like an empty
            // string.
            return (null != sText) ? sText.Length : 0;
        }

        /// <summary>テキスト文字列の長さが指定範囲以内であるかを返します。</summary>
        /// <param name="sText">確認するテキスト文字列を格納する変数。</param>
        /// <param name="iMin">指定する最小文字列長を格納する変数。</param>
        /// <param name="iMax">指定する最大文字列長を格納する変数。</param>
        /// <returns>テキスト文字列の長さが指定範囲以内であればtrue、そうでなければfalse。</returns>
        public static bool IsLength(string sText, int iMin, int iMax)
        {
            // A null string counts as length 0, so IsLength(null, 0, 5) is decided only by whether
            // 0 lies within the range that LibNumber.IsWithin applies.
            return LibNumber<int>.IsWithin(GetLength(sText), iMin, iMax);
        }

        /// <summary>テキスト文字列の長さが指定最小値以上であるかを返します。</summary>
        /// <param name="sText">確認するテキスト文字列を格納する変数。</param>
        /// <param name="iMin">指定する最小文字列長を格納する変数。</param>
        /// <returns>テキスト文字列の長さが指定最小値以上であればtrue、そうでなければfalse。</returns>
        public static bool IsMinLength(string sText, int iMin)
        {
            // Int32.MaxValue as the upper bound leaves only the minimum in effect, since no string
            // length can exceed it.
            return IsLength(sText, iMin, Int32.MaxValue);
        }

        /// <summary>テキスト文字列の長さが指定最大値以下であるかを返します。</summary>
        /// <param name="sText">確認するテキスト文字列を格納する変数。</param>
        /// <param name="iMax">指定する最大文字列長を格納する変数。</param>
        /// <returns>テキスト文字列の長さが指定最大値以下であればtrue、そうでなければfalse。</returns>
        public static bool IsMaxLength(string sText, int iMax)
        {
            // A lower bound of 0 leaves only the maximum in effect, since lengths are never
            // negative.
            return IsLength(sText, 0, iMax);
        }

        #endregion

        #region テキスト文字列の生成

        /// <summary>テキスト文字列の左端から指定文字数を取得して返します。</summary>
        /// <param name="sTarget">文字列一部を取得するテキスト文字列を格納する変数。</param>
        /// <param name="nLength">取得する文字数を格納する変数。</param>
        /// <returns>取得したテキスト文字列。</returns>
        public static String Left(String sTarget, int nLength)
        {
            // Null passes straight through as null instead of being treated as empty text.
            if (null == sTarget)
            {
                return null;
            }
            else if (sTarget.Length <= nLength)
            {
                // A requested length at or beyond the end returns the string itself instead of
                // letting Substring throw; e.g. Left("abc", 5) gives "abc".
                return sTarget;
            }
            else
            {
                // Only a non-negative nLength reaches a valid Substring call; a negative value
                // makes Substring throw ArgumentOutOfRangeException.
                return sTarget.Substring(0, nLength);
            }
        }

        #endregion

        #region テキスト文字列の基本型値への変換

        /// <summary>テキスト文字列をブール値へ変換を試み、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="bDefault">デフォルト値を格納する変数。</param>
        /// <param name="bResult">試みた変換の結果を格納する変数。</param>
        /// <returns>変換を試みたテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            Boolean bDefault,
            out Boolean bResult)
        {
            // Empty is checked before parsing so the caller can tell a blank setting from a
            // malformed one, even though both return bDefault.
            if (IsEmpty(sText))
            {
                bResult = bDefault;
                return EnumCheckParamResult.Empty;
            }

            Boolean fReturnValue;
            // Boolean.TryParse accepts only "True" or "False" in any letter case, with surrounding
            // whitespace allowed; text such as "1" or "yes" ends as Format with bDefault.
            if (!Boolean.TryParse(sText, out fReturnValue))
            {
                bResult = bDefault;
                return EnumCheckParamResult.Format;
            }

            bResult = fReturnValue;
            return EnumCheckParamResult.OK;
        }

        /// <summary>テキスト文字列を32ビット整数値へ変換を試み、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="nDefault">デフォルト値を格納する変数。</param>
        /// <param name="nResult">試みた変換の結果を格納する変数。</param>
        /// <returns>変換を試みたテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            Int32 nDefault,
            out Int32 nResult)
        {
            // Null and "" both report Empty, since IsEmpty covers both.
            if (IsEmpty(sText))
            {
                nResult = nDefault;
                return EnumCheckParamResult.Empty;
            }

            Int32 nReturnValue;
            // Int32.TryParse uses the current culture with integer style, so "12" and " -3 "
            // succeed while "1.5" fails; a value beyond Int32 such as "99999999999" also fails and
            // is reported as Format, not as a range error.
            if (!Int32.TryParse(sText, out nReturnValue))
            {
                nResult = nDefault;
                return EnumCheckParamResult.Format;
            }

            nResult = nReturnValue;
            return EnumCheckParamResult.OK;
        }

        /// <summary>テキスト文字列を符号なし32ビット整数値へ変換を試み、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="nDefault">デフォルト値を格納する変数。</param>
        /// <param name="nResult">試みた変換の結果を格納する変数。</param>
        /// <returns>変換を試みたテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            UInt32 nDefault,
            out UInt32 nResult)
        {
            // Same flow as the Int32 overload, for unsigned text.
            if (IsEmpty(sText))
            {
                nResult = nDefault;
                return EnumCheckParamResult.Empty;
            }

            UInt32 nReturnValue;
            // A leading minus as in "-1" fails UInt32.TryParse and is reported as Format, since
            // this overload has no range stage.
            if (!UInt32.TryParse(sText, out nReturnValue))
            {
                nResult = nDefault;
                return EnumCheckParamResult.Format;
            }

            nResult = nReturnValue;
            return EnumCheckParamResult.OK;
        }

        /// <summary>テキスト文字列を浮動小数値へ変換を試み、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="nDefault">デフォルト値を格納する変数。</param>
        /// <param name="nResult">試みた変換の結果を格納する変数。</param>
        /// <returns>変換を試みたテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            Single nDefault,
            out Single nResult)
        {
            // Same flow as the integer overloads, for single-precision text.
            if (IsEmpty(sText))
            {
                nResult = nDefault;
                return EnumCheckParamResult.Empty;
            }

            Single nReturnValue;
            // Single.TryParse follows the current culture, so the decimal separator depends on the
            // thread's culture; "1.5" can fail where the culture expects a comma.
            if (!Single.TryParse(sText, out nReturnValue))
            {
                nResult = nDefault;
                return EnumCheckParamResult.Format;
            }

            nResult = nReturnValue;
            return EnumCheckParamResult.OK;
        }
        #endregion

        #region テキスト文字列の他の型値への変換

        /// <summary>テキスト文字列へ変換して、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="sDefault">デフォルト値を格納する変数。</param>
        /// <param name="iMinSize">最小文字列長を格納する変数。</param>
        /// <param name="iMaxSize">最大文字列長を格納する変数。</param>
        /// <param name="sResult">変換結果を格納する変数。</param>
        /// <returns>変換したテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            String sDefault,
            int iMinSize,
            int iMaxSize,
            out String sResult)
        {
            // Null or empty text returns Empty before any length test; a negative iMinSize or
            // iMaxSize switches that bound off, so -1 and -1 accept any non-empty text.
            if (IsEmpty(sText))
            {
                sResult = sDefault;
                return EnumCheckParamResult.Empty;
            }

            //最小文字列長の確認
            if ((0 <= iMinSize)&&(sText.Length < iMinSize))
            {
                if (sText.Length == 0)
                {
                    sResult = sDefault;
                    return EnumCheckParamResult.Empty;
                }

                // Text shorter than iMinSize is Format with sDefault in the result; e.g. "ab" with
                // iMinSize 3.
                sResult = sDefault;
                return EnumCheckParamResult.Format;
            }

            //最大文字列長の確認
            if ((0<=iMaxSize)&&(iMaxSize < sText.Length))
            {
                // Text longer than iMaxSize is also Format and is replaced by sDefault rather than
                // truncated; the three-argument overload below truncates instead.
                sResult = sDefault;
                return EnumCheckParamResult.Format;
            }

            // Text within both bounds is returned unchanged, including any surrounding whitespace.
            sResult = sText;
            return EnumCheckParamResult.OK;
        }

        /// <summary>変換したテキスト文字列を指定の最大文字列長で切り取り、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="iMaxSize">最大文字列長を格納する変数。</param>
        /// <param name="sResult">変換結果を格納する変数。</param>
        /// <returns>変換したテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            int iMaxSize,
            out String sResult)
        {
            // Unlike the other TryParse overloads, null or empty text is OK here and yields an
            // empty string rather than Empty.
            sResult = "";

            if (IsEmpty(sText))
                return EnumCheckParamResult.OK;

            // GetLength is safe here because empty and null text have already returned.
            if (iMaxSize < GetLength(sText))
            {
                // Over-long text is cut to its first iMaxSize chars and flagged OutOfRange while
                // still returning the cut text; e.g. "abcdef" with 4 gives "abcd". A negative
                // iMaxSize makes Substring throw.
                sResult = sText.Substring(0, iMaxSize);
                return EnumCheckParamResult.OutOfRange;
            }
            else
            {
                sResult = sText;
                return EnumCheckParamResult.OK;
            }
        }

        /// <summary>16ビット整数値へ変換してテキスト文字列に対する判定結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="nDefault">デフォルト値を格納する変数。</param>
        /// <param name="nMinValue">最小値を格納する変数。</param>
        /// <param name="nMaxValue">最大値を格納する変数。</param>
        /// <param name="nResult">変換結果を格納する変数。</param>
        /// <returns>変換したテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            Int16 nDefault,
            Int16 nMinValue,
            Int16 nMaxValue,
            out Int16 nResult)
        {
            // Three stages with the bounds inclusive: empty gives Empty, text that is not an Int16
            // gives Format, a value outside nMinValue..nMaxValue gives OutOfRange; each failure
            // returns nDefault.
            if (IsEmpty(sText))
            {
                nResult = nDefault;
                return EnumCheckParamResult.Empty;
            }

            Int16 nValue;
            // Values beyond the Int16 range such as "40000" fail here and therefore report Format,
            // not OutOfRange.
            if (!Int16.TryParse(sText, out nValue))
            {
                nResult = nDefault;
                return EnumCheckParamResult.Format;
            }

            // Both bounds are inclusive; with 1 and 10, "10" is OK and "11" is OutOfRange.
            if (nValue < nMinValue || nMaxValue < nValue)
            {
                nResult = nDefault;
                return EnumCheckParamResult.OutOfRange;
            }

            nResult = nValue;
            return EnumCheckParamResult.OK;
        }

        /// <summary>32ビット整数値へ変換して、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="iDefault">デフォルト値を格納する変数。</param>
        /// <param name="iMinValue">最小数を格納する変数。</param>
        /// <param name="iMaxValue">最大数を格納する変数。</param>
        /// <param name="iResult">変換結果を格納する変数。</param>
        /// <returns>変換したテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            Int32 iDefault,
            Int32 iMinValue,
            Int32 iMaxValue,
            out Int32 iResult)
        {
            // Same three stages for Int32; TryParseIPAddress calls this overload with 0 and 255,
            // so an octet "256" ends as OutOfRange and "x" as Format.
            if (IsEmpty(sText))
            {
                iResult = iDefault;
                return EnumCheckParamResult.Empty;
            }

            Int32 iValue;
            if (!Int32.TryParse(sText, out iValue))
            {
                iResult = iDefault;
                return EnumCheckParamResult.Format;
            }

            // Inclusive bounds; with iMinValue 0 and iMaxValue 255, "255" passes and "-1" is
            // OutOfRange.
            if (iValue < iMinValue || iMaxValue < iValue)
            {
                iResult = iDefault;
                return EnumCheckParamResult.OutOfRange;
            }

            iResult = iValue;
            return EnumCheckParamResult.OK;
        }

        /// <summary>符号なし32ビット整数値へ変換して、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="iDefault">デフォルト値を格納する変数。</param>
        /// <param name="iMinValue">最小数を格納する変数。</param>
        /// <param name="iMaxValue">最大数を格納する変数。</param>
        /// <param name="iResult">変換結果を格納する変数。</param>
        /// <returns>変換したテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            UInt32 iDefault,
            UInt32 iMinValue,
            UInt32 iMaxValue,
            out UInt32 iResult)
        {
            // Same three stages for UInt32.
            if (IsEmpty(sText))
            {
                iResult = iDefault;
                return EnumCheckParamResult.Empty;
            }

            UInt32 iValue;
            // A negative text fails parsing here, so it reports Format even when the range stage
            // would also reject it.
            if (!UInt32.TryParse(sText, out iValue))
            {
                iResult = iDefault;
                return EnumCheckParamResult.Format;
            }

            if (iValue < iMinValue || iMaxValue < iValue)
            {
                iResult = iDefault;
                return EnumCheckParamResult.OutOfRange;
            }

            iResult = iValue;
            return EnumCheckParamResult.OK;
        }

        /// <summary>浮動小数値へ変換して、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="fDefault">デフォルト値を格納する変数。</param>
        /// <param name="fMinValue">最小数を格納する変数。</param>
        /// <param name="fMaxValue">最大数を格納する変数。</param>
        /// <param name="fResult">変換結果を格納する変数。</param>
        /// <returns>変換したテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            Single fDefault,
            Single fMinValue,
            Single fMaxValue,
            out Single fResult)
        {
            // Same three stages for Single, parsed under the current culture.
            if (IsEmpty(sText))
            {
                fResult = fDefault;
                return EnumCheckParamResult.Empty;
            }

            Single fValue;
            if (!Single.TryParse(sText, out fValue))
            {
                fResult = fDefault;
                return EnumCheckParamResult.Format;
            }

            // Bounds are inclusive; with 0 and 1, "1" is OK and "1.01" is OutOfRange.
            if (fValue < fMinValue || fMaxValue < fValue)
            {
                fResult = fDefault;
                return EnumCheckParamResult.OutOfRange;
            }

            fResult = fValue;
            return EnumCheckParamResult.OK;
        }

        /// <summary>Systemの色へ変換して、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="oDefault">デフォルト値を格納する変数。</param>
        /// <param name="oResult">変換結果を格納する変数。</param>
        /// <returns>変換したテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            System.Drawing.Color oDefault,
            out System.Drawing.Color oResult)
        {
            // Tries a known color name first and falls back to a hex ARGB number.
            if (IsEmpty(sText))
            {
                oResult = oDefault;
                return EnumCheckParamResult.Empty;
            }

            // Color.FromName does not fail on an unknown name; it returns a color whose ARGB value
            // is 0, and the next test uses that zero to detect a miss.
            System.Drawing.Color oReturnValue = System.Drawing.Color.FromName(sText);
            // A known name such as "Red" has a non-zero ARGB value and is accepted here.
            if (0 != oReturnValue.ToArgb())
            {
                oResult = oReturnValue;
                return EnumCheckParamResult.OK;
            }

            try
            {
                // The hex fallback takes up to eight digits, with an optional 0x prefix, as a
                // two's complement Int32: "FF0000FF" gives alpha FF and blue FF.
                int nIntValue = Convert.ToInt32(sText, 16);
                // A six-digit value such as "FF0000" leaves the alpha byte 0, so the resulting
                // color is fully transparent.
                oResult = System.Drawing.Color.FromArgb(nIntValue);
                return EnumCheckParamResult.OK;
            }
            catch
            {
                // Any exception from the hex parse, such as non-hex digits or more than eight
                // digits, maps to Format with oDefault.
                oResult = oDefault;
                return EnumCheckParamResult.Format;
            }
        }


        ////////////////////////////////////////////////////////////////
        /// <summary>日付へ変換して、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="oDefault">デフォルト値を格納する変数。</param>
        /// <param name="oResult">変換結果を格納する変数。</param>
        /// <returns>変換したテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            System.DateTime oDefault,
            out System.DateTime oResult)
        {
            // Empty text is reported before DateTime parsing so it can be told apart from
            // malformed text.
            if (IsEmpty(sText))
            {
                oResult = oDefault;
                return EnumCheckParamResult.Empty;
            }

            // DateTime.TryParse uses the current culture, so accepted day and month orders depend
            // on the thread's culture.
            if (System.DateTime.TryParse(sText, out oResult))
            {
                return EnumCheckParamResult.OK;
            }
            else
            {
                // A failed DateTime.TryParse has already set oResult to DateTime.MinValue, so the
                // default must be written back here.
                oResult = oDefault;
                return EnumCheckParamResult.Format;
            }
        }


        ////////////////////////////////////////////////////////////////
        /// <summary>列挙型へ変換を試み、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="eType">変換後の値の型を表すオブジェクトを格納する変数。</param>
        /// <param name="oDefault">デフォルト値を格納する変数。</param>
        /// <param name="oResult">変換結果を格納する変数。</param>
        /// <returns>変換したテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParse(
            String sText,
            System.Type eType,
            object oDefault,
            out object oResult)
        {
            //文字列が空ならば、何もせず戻る
            if (IsEmpty(sText))
            {
                // Empty text yields oDefault as given, without checking that it belongs to eType.
                oResult = oDefault;
                return EnumCheckParamResult.Empty;
            }

            try
            {
                // Enum.Parse in this overload is case-sensitive and also accepts numeric text and
                // comma-joined flag names, e.g. "3" or "A, B"; a number with no matching member
                // still parses.
                oResult = System.Enum.Parse(eType, sText);
                return EnumCheckParamResult.OK;
            }
            catch
            {
                //変換できない場合はデフォルト値を返す
                oResult = oDefault;
                // Any exception, including a name that is not a member, a null eType or an eType
                // that is not an enum, ends here as Format with oDefault.
                return EnumCheckParamResult.Format;
            }
        }

        #endregion

        #region 基本型値からテキスト文字列への変換処理
        /// <summary>オブジェクトを16進数文字列へ変換して返します。</summary>
        /// <param name="oValue">参照するオブジェクトを格納する変数。</param>
        /// <returns>変換した文字列。</returns>
        public static String ToHexString(Object oValue)
        {
            //BYTE？
            if (oValue is Byte)
            {
                // Dispatch goes by the exact boxed runtime type, so only Byte, Int16 and Int32 are
                // formatted; a boxed long, sbyte or null falls through to String.Empty.
                return ToHexString((byte)oValue);
            }

            //SHORT？
            if (oValue is Int16)
            {
                return ToHexString((short)oValue);
            }

            //INT？
            if (oValue is Int32)
            {
                return ToHexString((int)oValue);
            }

            //その他
            return String.Empty;
        }

        /// <summary>バイト値を16進数文字列へ変換して返します。</summary>
        /// <param name="nValue">参照するバイト値を格納する変数。</param>
        /// <returns>変換したテキスト文字列。</returns>
        public static String ToHexString(Byte nValue)
        {
            // ToString("X") gives uppercase hex without leading zeros, so PadLeft restores two
            // digits before the $ prefix is added: 10 gives "$0A".
            string sStringValue = nValue.ToString("X");
            //2桁未満の場合、足りないケタは０（ゼロ）で埋める
            return Const.PrefixHex + sStringValue.PadLeft(2, '0');
        }

        /// <summary>16ビット整数値を16進数文字列へ変換して返します。</summary>
        /// <param name="nValue">参照する16ビット整数値を格納する変数。</param>
        /// <returns>変換したテキスト文字列。</returns>
        public static String ToHexString(Int16 nValue)
        {
            // Negative values render as their two's complement bits in four digits: -1 gives
            // "$FFFF", and 255 gives "$00FF".
            string sStringValue = nValue.ToString("X");
            //4桁未満の場合、足りないケタは０（ゼロ）で埋める
            return Const.PrefixHex + sStringValue.PadLeft(4, '0');
        }

        /// <summary>32ビット整数値を16進数文字列へ変換して返します。</summary>
        /// <param name="nValue">参照する32ビット整数値を格納する変数。</param>
        /// <returns>変換したテキスト文字列。</returns>
        public static String ToHexString(Int32 nValue)
        {
            // Eight-digit form; -1 gives "$FFFFFFFF" and 4096 gives "$00001000".
            string sStringValue = nValue.ToString("X");
            //8桁未満の場合、足りないケタは０（ゼロ）で埋める
            return Const.PrefixHex + sStringValue.PadLeft(8, '0');
        }

        /// <summary>オブジェクトを浮動小数値文字列へ変換して返します。</summary>
        /// <param name="oValue">参照するオブジェクトを格納する変数。</param>
        /// <returns>変換した文字列。</returns>
        public static String ToFloatString(Object oValue)
        {
            //INT？
            if (oValue is Int32)
            {
                return ToFloatString((Int32)oValue);
            }

            //その他
            return String.Empty;
        }

        /// <summary>オブジェクトを文字列へ変換して返します。</summary>
        /// <param name="oValue">参照するオブジェクトを格納する変数。</param>
        /// <returns>変換した文字列。</returns>
        public static String ToString(Object oValue)
        {
            //BYTE？
            if (oValue is Byte)
            {
                return ToString((Byte)oValue);
            }

            //SHORT？
            if (oValue is Int16)
            {
                return ToString((Int16)oValue);
            }

            //INT？
            if (oValue is Int32)
            {
                return ToString((Int32)oValue);
            }

            //その他
            return String.Empty;
        }

        /// <summary>指定の制御コードと置き換えて、文字列を返します。</summary>
        /// <param name="sText">参照する文字列を格納する変数。</param>
        /// <param name="cReplaceChar">置き換える文字を格納する変数。</param>
        /// <returns>置き換えた文字列。</returns>
        public static string ReplaceControlChar(string sText, char cReplaceChar)
        {
            // Builds a copy in which every char that char.IsControl flags, such as CR, LF or tab,
            // becomes cReplaceChar; e.g. "a<tab>b" with '_' gives "a_b".
            StringBuilder sbResult = new StringBuilder();
            bool fReplace = false;
            // sText must not be null, since its Length is read at once.
            for (int index = 0; index < sText.Length; index++)
            {
                // The string-and-index form of IsControl tests the single UTF-16 unit at that
                // position.
                if (char.IsControl(sText, index))
                {
                    fReplace = true;
                    sbResult.Append(cReplaceChar);
                }
                else
                {
                    sbResult.Append(sText.Substring(index, 1));
                }
            }

            // When nothing was replaced the original instance is returned, not the rebuilt copy.
            if (fReplace)
            {
                sText = sbResult.ToString();
            }
            return sText;
        }
        #endregion

        #region 基本型へのパース

        /// <summary>Shortへのパース</summary>
        /// <param name="sText">Textデータ</param>
        /// <param name="nDefault">変換できない時に返すデフォルト値。 </param>
        /// <returns>変換後の値</returns>
        public static short ToShort(string sText, short nDefault)
        {
            // short.TryParse does not throw on null or bad text, so nDefault comes back through
            // its failed branch; e.g. "40000" overflows Int16 and returns nDefault.
            try
            {
                short nValue;
                if (!short.TryParse(sText, out nValue))
                {
                    return nDefault;
                }
                return nValue;
            }
            catch
            {
                return nDefault;
            }
        }

        /// <summary>Int32へのパース</summary>
        /// <param name="sText">Textデータ</param>
        /// <param name="iDefault">変換できない時に返すデフォルト値。 </param>
        /// <returns>変換後の値</returns>
        public static int ToInt(string sText, int iDefault)
        {
            // Same contract as ToShort for Int32: null, blank, non-numeric or out-of-range text
            // all give iDefault.
            try
            {
                int iValue;
                if (!int.TryParse(sText, out iValue))
                {
                    return iDefault;
                }
                return iValue;
            }
            catch
            {
                return iDefault;
            }
        }

        /// <summary>Longへのパース</summary>
        /// <param name="sText">Textデータ</param>
        /// <param name="lDefault">変換できない時に返すデフォルト値。 </param>
        /// <returns>変換後の値</returns>
        public static long ToLong(string sText, long lDefault)
        {
            // Same contract as ToShort for Int64.
            try
            {
                long lValue;
                if (!long.TryParse(sText, out lValue))
                {
                    return lDefault;
                }
                return lValue;
            }
            catch
            {
                return lDefault;
            }
        }
        #endregion

        #region テキスト文字列の制約チェック
        /// <summary>数値判断</summary>
        /// <param name="sText">テキスト</param>
        /// <returns>true：数値</returns>
        public static bool IsNumeric(string sText)
        {
            // Empty is rejected first, so null and "" are not numeric.
            if (IsEmpty(sText))
            {
                return false;
            }

            double fValue;
            // double.TryParse under the current culture accepts signs, decimals, exponents and
            // group separators, so "1e5" and "-3.2" count as numeric while "0x10" does not.
            return double.TryParse(sText, out fValue);
        }

        /// <summary>数値(10進数)の判断</summary>
        /// <param name="sText">テキスト</param>
        /// <returns>true：数値(10進数)</returns>
        public static bool IsDecimal(string sText)
        {
            // Null and "" are not treated as decimal numbers.
            if (IsEmpty(sText))
            {
                return false;
            }

            Int64 nValue;
            // Int64.TryParse rejects fractions and values beyond Int64, so "12" and " -7 " pass
            // while "1.0" and a twenty-digit number fail.
            return Int64.TryParse(sText, out nValue);
        }

        /// <summary>数値or?(10進数)の判断</summary>
        /// <param name="sText">テキスト</param>
        /// <returns>true：数値or?(10進数)</returns>
        public static bool IsMaskedDecimal(string sText)
        {
            if (IsEmpty(sText))
            {
                return false;
            }

            // Collects every char that is neither a digit 0 to 9 nor '?'; the text qualifies only
            // when none are left, so "12?4" is true while "12a", "-1" and "1.5" are false.
            IEnumerable<char> eResult = from sChar
                                        in sText
                                        where sChar != '1' && sChar != '2' && sChar != '3' && sChar != '4' && sChar != '5' && sChar != '6' && sChar != '7' && sChar != '8' && sChar != '9' && sChar != '0' && sChar != '?'
                                        select sChar;
            if (eResult == null || eResult.Count() < 1)
            {
                return true; //10進数、?以外は入力されていない
            }
            return false;
        }

        /// <summary>数値(16進数)の判断</summary>
        /// <param name="sText">テキスト</param>
        /// <returns>true：数値(16進数)</returns>
        public static bool IsHex(string sText)
        {
            // Null and "" are not hex.
            if (IsEmpty(sText))
            {
                return false;
            }
            try
            {
                // Convert.ToUInt64 with base 16 accepts an optional 0x prefix and up to sixteen
                // hex digits; longer values, signs or other chars throw, which the catch turns
                // into false.
                Convert.ToUInt64(sText, 16);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>IPアドレスをバイト配列に分解する</summary>
        /// <param name="sTextIP">IPアドレス文字列</param>
        /// <returns>クラスデータ</returns>
        public static Byte[] GetClassIP(string sTextIP)
        {
            // Parses through inet_addr and splits the result into bytes; empty text becomes 0 and
            // therefore four zero bytes.
            return LibString.GetClassIP(LibString.GetLongIP(sTextIP));
        }
        /// <summary>IPアドレスをバイト配列に分解する</summary>
        /// <param name="nLongIP">IPアドレス数値</param>
        /// <returns>クラスデータ</returns>
        public static Byte[] GetClassIP(uint nLongIP)
        {
            //２５６で割って、１バイトずつ取り出す
            Byte[] nClass = new Byte[Const.IPAddress.Num];
            for (int nIndex = 0; nIndex < Const.IPAddress.Num; nIndex++)
            {
                nClass[nIndex] = (Byte)(nLongIP % 256);
                nLongIP = nLongIP / 256;
            }
            return nClass;
        }
        /// <summary>IPアドレスを数値で返す</summary>
        /// <param name="sTextIP">IPアドレス</param>
        /// <returns>IPアドレス数値</returns>
        public static uint GetLongIP(string sTextIP)
        {
            // Empty text short-circuits to 0 without calling Winsock.
            if (LibString.IsEmpty(sTextIP))
            {
                return 0;
            }
            // For text it cannot parse inet_addr returns INADDR_NONE, all bits set, which
            // GetClassIP then splits into four 255 bytes.
            return inet_addr(sTextIP);
        }
        /// <summary>IPアドレスを文字列で返す</summary>
        /// <param name="nLongIP">IPアドレス数値</param>
        /// <returns>IPアドレス文字列</returns>
        public static string GetTextIP(uint nLongIP)
        {
            // Goes through GetClassIP, so the byte order matches what inet_addr produced, and
            // GetTextIP(GetLongIP(s)) gives the dotted form back.
            return LibString.GetTextIP(LibString.GetClassIP(nLongIP));
        }
        /// <summary>IPアドレスを文字列で返す</summary>
        /// <param name="nClass">IPアドレスbyte配列</param>
        /// <returns>IPアドレス文字列</returns>
        public static string GetTextIP(Byte[] nClass)
        {
            StringBuilder sbTextIP = new StringBuilder();
            for (int nIndex = 0; nIndex < nClass.Length; nIndex++)
            {
                if (nIndex != 0)
                {
                    sbTextIP.Append(".");
                }
                sbTextIP.Append(nClass[nIndex]);
            }
            return sbTextIP.ToString();
        }

        /// <summary>ＩＰアドレスとして変換を試み、その結果を表すチェック結果と変換結果を返します。</summary>
        /// <param name="sText">変換するテキスト文字列を格納する変数。</param>
        /// <param name="sDefault">デフォルト値を格納する変数。</param>
        /// <param name="sResult">変換結果を格納する変数。</param>
        /// <returns>変換したテキスト文字列に対するチェック結果。</returns>
        public static EnumCheckParamResult TryParseIPAddress(
            String sText,
            String sDefault,
            out String sResult)
        {
            int[] nIPAddress = new int[Const.IPAddress.Num];

            #region ウォーミングアップ
            // nHead is where the next octet starts and nTail the period that ends it.
            int nHead = 0;
            int nTail = 0;
            #endregion

            //文字列が空ならば、何もせず戻る
            if (IsEmpty(sText))
            {
                sResult = sDefault;
                return EnumCheckParamResult.Empty;
            }

            #region 「.」ピリオドごとに判定する
            // The first three passes search for the next period from nHead; the fourth pass takes
            // the rest of the text, so extra periods there leave an unparsable last piece and give
            // Format.
            for (int nIndex = 1; nIndex <= Const.IPAddress.Num; nIndex++)
            {
                //４つ目以外はピリオドまでを取り出す
                string sTextOfIndex;
                if (nIndex != Const.IPAddress.Num)
                {
                    // IndexOf starts at nHead, so each search only sees text after the previous
                    // period.
                    nTail = sText.IndexOf(Const.IPAddress.Period, nHead);
                    // -1 means a missing period; 0 occurs only on the first pass when the text
                    // starts with a period; both are Format.
                    if (nTail <= 0)
                    {
                        sResult = sDefault;
                        return EnumCheckParamResult.Format;
                    }

                    //文字列取り出し
                    sTextOfIndex = sText.Substring(nHead, nTail - nHead);
                }
                else
                {
                    // The last octet runs to the end of the text, past the third period.
                    sTextOfIndex = sText.Substring(nHead);
                }

                //数字に変換して、０～２５５で判定
                sTextOfIndex.Trim();
                // Int32.TryParse tolerates surrounding whitespace by itself, so an octet such as "
                // 1" is accepted.
                EnumCheckParamResult nResult = TryParse(
                    sTextOfIndex,
                    Const.IPAddress.Default,
                    Const.IPAddress.Min,
                    Const.IPAddress.Max,
                    out nIPAddress[nIndex - 1]);
                if (nResult != EnumCheckParamResult.OK)
                {
                    sResult = sDefault;
                    return nResult;
                }

                // Moves past the period just found; after the fourth pass the value is no longer
                // read.
                nHead = nTail + 1;
            }
            #endregion

            #region 一応戻り値の文字列も作成
            // The result is rebuilt from the parsed integers, so leading zeros and whitespace in
            // the input are dropped.
            sResult = String.Empty;
            for (int nIndex = 1; nIndex <= Const.IPAddress.Num; nIndex++)
            {
                sResult += nIPAddress[nIndex - 1].ToString();
                if (nIndex != Const.IPAddress.Num)
                {
                    sResult += Const.IPAddress.Period;
                }
            }
            #endregion

            //問題なしのOKを返します
            return EnumCheckParamResult.OK;
        }

        /// <summary>ファイル名かどうかを判定します。</summary>
        /// <param name="sFileName">ファイル名</param>
        /// <returns>ファイル名に対するチェック結果</returns>
        /// <remarks>ファイル名に使用できない文字を含むとエラーになります。</remarks>
        public static EnumCheckParamResult IsFileName(string sFileName)
        {
            //空文字列はNG
            if (IsEmpty(sFileName))
            {
                // Null and "" are Empty, before any trimming.
                return EnumCheckParamResult.Empty;
            }

            //余分な空白を取り除いて、空文字列でないか確認する
            String sTemp = sFileName.Trim();
            // A name made only of whitespace also counts as Empty, while the invalid-char test
            // below still runs on the untrimmed name, so surrounding spaces are allowed.
            if (IsEmpty(sTemp))
            {
                return EnumCheckParamResult.Empty;
            }

            //文字列の中に使用できない文字はないか？
            char[] chrInvalid = Path.GetInvalidFileNameChars();
            // Path.GetInvalidFileNameChars includes the path separators, so "report.txt" is OK
            // while "a\b.txt" or "a:b" is Format.
            if (sFileName.IndexOfAny(chrInvalid) < 0)
            {
                return EnumCheckParamResult.OK;
            }
            else
            {
                return EnumCheckParamResult.Format;
            }
        }

        /// <summary>ファイルパスかどうかを判定します。</summary>
        /// <param name="sFilePath">ファイルパス</param>
        /// <param name="bExist">実際にファイルが存在するか。true は存在することが必要</param>
        /// <returns>ファイルパスに対するチェック結果</returns>
        public static EnumCheckParamResult IsFilePath(string sFilePath, bool bExist)
        {
            //空文字列はNG
            if (IsEmpty(sFilePath))
            {
                // Null and "" are Empty regardless of bExist.
                return EnumCheckParamResult.Empty;
            }

            //実際にファイルが存在するか調べる時は、
            //使用できない文字がないか調べなくてもいい
            if (bExist)
            {
                // With bExist set only File.Exists decides; it returns false for malformed paths
                // and for directories, so both give NotExist rather than Format.
                if (File.Exists(sFilePath))
                {
                    return EnumCheckParamResult.OK;
                }
                else
                {
                    return EnumCheckParamResult.NotExist;
                }
            }

            //文字列の中に使用できない文字はないか？
            char[] chrInvalid = Path.GetInvalidPathChars();
            // The raw string is screened with the path character set first, then resolved with
            // GetFullPath, and the final name component is screened with the stricter file-name
            // set.
            if (sFilePath.IndexOfAny(chrInvalid) < 0)
            {
                // GetFullPath may throw for syntax or length problems, and each catch below maps
                // its exception to its own status.
                try
                {
                    //フルパスで戻してみて使用できない文字はないか
                    string strFullpath = Path.GetFullPath(sFilePath);
                    char[] chrInvalidFileName = Path.GetInvalidFileNameChars();
                    // Only the last component of the resolved path is tested; a path ending in a
                    // separator has an empty last component.
                    if (Path.GetFileName(strFullpath).IndexOfAny(chrInvalidFileName) >= 0)
                    {
                        return EnumCheckParamResult.Format;
                    }

                    //無事にファイル名が取得できたなら問題なし
                    return EnumCheckParamResult.OK;
                }
                catch (ArgumentException)
                {
                    // Malformed path syntax surfaces from GetFullPath as ArgumentException and is
                    // Format.
                    return EnumCheckParamResult.Format;
                }
                catch (PathTooLongException)
                {
                    // Over-long paths map to OutOfRange, keeping length failures apart from syntax
                    // failures.
                    return EnumCheckParamResult.OutOfRange;
                }
                catch
                {
                    // Any other exception, such as NotSupportedException for a colon in the wrong
                    // place, becomes Unknown.
                    return EnumCheckParamResult.Unknown; //その他のエラー
                }
            }
            else
            {
                // A char from GetInvalidPathChars anywhere in the raw string is Format without
                // resolving the path.
                return EnumCheckParamResult.Format;
            }
        }

        /// <summary>フォルダーかどうかを判定します。</summary>
        /// <param name="sFolder">フォルダーパス</param>
        /// <param name="bExist">実際にフォルダーが存在するか。true は存在することが必要</param>
        /// <returns>フォルダーに対するチェック結果</returns>
        public static EnumCheckParamResult IsFolder(string sFolder, bool bExist)
        {
            //空文字列はNG
            if (IsEmpty(sFolder))
            {
                // Without bExist the folder is screened exactly like a file path by IsFilePath, so
                // its last component must be a valid file name.
                return EnumCheckParamResult.Empty;
            }

            //実際にフォルダーが存在するか調べる時は、
            //使用できない文字がないか調べなくてもいい
            if (bExist)
            {
                // With bExist set only Directory.Exists decides, so a path that names a file gives
                // NotExist.
                if (Directory.Exists(sFolder))
                {
                    return EnumCheckParamResult.OK;
                }
                else
                {
                    return EnumCheckParamResult.NotExist;
                }
            }

            //ファイルパスと同様に調べる
            return IsFilePath(sFolder, bExist);
        }
        #endregion

        #region パス文字列の操作

        /// <summary>基準パスと相対パスから作成したルート付きパスを取得する</summary>
        /// <param name="sBasePath">基準となるパス</param>
        /// <param name="sRelativePath">基準からの相対パス</param>
        /// <returns>基準パスと相対パスから作成したルート付きパス</returns>
        /// <remarks>読み込みだけなので％エンコーディングはしない</remarks>
        public static String GetRootedPathFromBasePath(string sBasePath, string sRelativePath)
        {
            // Uri construction throws on relative or malformed input; the catch below turns that
            // into null.
            try
            {
                // The base must be absolute, such as "C:\data\a.txt", for the Uri constructor to
                // accept it.
                System.Uri oUriBase = new Uri(sBasePath);
                System.Uri oUriFile = new Uri(oUriBase, sRelativePath);

                // Combining follows URI rules: the last segment of the base is replaced unless the
                // base ends with a separator, so "C:\data\a.txt" with "b.txt" gives C:\data\b.txt
                // while "C:\data" with "b.txt" gives C:\b.txt.
                return oUriFile.LocalPath;
            }
            catch
            {
                //何もしない
            }
            // Reached only after an exception, such as a relative or empty base, so failure is
            // reported as null rather than thrown.
            return null;
        }

        /// <summary>基準フォルダと相対パスから作成したルート付きパスを取得する</summary>
        /// <param name="sBaseFolder">基準となるフォルダ</param>
        /// <param name="sRelativePath">基準からの相対パス</param>
        /// <returns>基準フォルダと相対パスから作成したルート付きパス</returns>
        /// <remarks>読み込みだけなので％エンコーディングはしない</remarks>
        public static String GetRootedPathFromBaseFolder(string sBaseFolder, string sRelativePath)
        {
            // A null folder throws inside AddFolderMark and is caught, returning null.
            try
            {
                //基準フォルダの末尾に\を付与
                sBaseFolder = AddFolderMark(sBaseFolder);

                // The trailing mark keeps the last folder name during the URI combine; "C:\data"
                // with "b.txt" then resolves to C:\data\b.txt instead of C:\b.txt.
                return LibString.GetRootedPathFromBasePath(sBaseFolder, sRelativePath);
            }
            catch
            {
                //何もしない
            }
            return null;
        }

        /// <summary>相対パスを求める</summary>
        /// <param name="sBasePath">基準パス</param>
        /// <param name="sRootedPath">任意のパス</param>
        public static string GetRelativePathFromBasePath(string sBasePath, string sRootedPath)
        {
            // Null on either side gives null.
            if ((sBasePath == null) || (sRootedPath == null))
            {
                return null;
            }
            // Both paths are split on the platform separator; element 0 is the drive, and the last
            // element of each is treated as a file name that never takes part in the match.
            char[] separator = new char[] { Path.DirectorySeparatorChar }; //ディレクトリセパレータの文字配列
            string[] BaseArray = sBasePath.Split(separator); //基準パスを分割
            string[] PathArray = sRootedPath.Split(separator);
            // Fewer than two elements means no separator at all, as in "file.txt", and gives null.
            if ((BaseArray.Length < 2) || (PathArray.Length < 2))//ドライブ名を含まないパスの場合
            {
                return null;
            }
            // Drive names are compared case-insensitively; a different drive cannot be reached
            // relatively, so the rooted path is returned unchanged.
            if (BaseArray[0].ToLower() != PathArray[0].ToLower())//ドライブが異なる場合
            { return sRootedPath; }
            // MatchLen and PathLen count the folders between the drive and the last element;
            // "C:\a\b\x.txt" has MatchLen 2, for a and b.
            int MatchLen = BaseArray.Length - 2;//共通部分
            int PathLen = PathArray.Length - 2;
            int i = 0;
            // i counts how many leading folders match case-insensitively, stopping at the first
            // difference or at the end of the shorter folder list.
            for (int k = (MatchLen > PathLen) ? PathLen : MatchLen, j = 1; j <= k; j++)
            {
                if (BaseArray[j].ToLower() != PathArray[j].ToLower())
                {
                    break;
                }
                i++;
            }
            // The result is assembled as climb-ups, then the target's remaining folders, then its
            // last element.
            StringBuilder RelativePath = new StringBuilder();
            // One ".." per unmatched base folder climbs out to the common ancestor.
            for (int k = MatchLen - i, j = 0; j < k; j++)
            {
                RelativePath.Append("..");//基準パスの共通部分から親ディレクトリへ移動
                RelativePath.Append(separator[0]);
            }
            // Appends the target's folders that lie past the common part, each followed by a
            // separator.
            for (int k = i + 1, j = k; j <= PathLen; j++)
            {
                RelativePath.Append(PathArray[j]);//比較パスの共通部分より先の名前リストを出力
                RelativePath.Append(separator[0]);
            }
            // Trace: base "C:\a\b\x.txt" and target "C:\a\c\y.txt" give MatchLen 2, PathLen 2 and
            // i 1, hence "..\" then "c\" then "y.txt", which is ..\c\y.txt.
            RelativePath.Append(PathArray[PathArray.Length - 1]);//比較パスの最後尾（ファイル名）を出力
            return RelativePath.ToString();
        }

        /// <summary>相対パスを求める</summary>
        /// <param name="sBaseFolder">基準フォルダ</param>
        /// <param name="sRootedPath">任意のパス</param>
        public static string GetRelativePathFromBaseFolder(string sBaseFolder, string sRootedPath)
        {
            // A null folder throws inside AddFolderMark and is caught, returning null.
            try
            {
                //基準フォルダの末尾に\を付与
                sBaseFolder = AddFolderMark(sBaseFolder);

                // With the mark added the base's last element is empty, so every real folder of
                // sBaseFolder takes part: "C:\a\b" and "C:\a\c\y.txt" give ..\c\y.txt, while the
                // unmarked base would be read as folder a plus file b and give c\y.txt.
                return LibString.GetRelativePathFromBasePath(sBaseFolder, sRootedPath);
            }
            catch
            {
                //何もしない
            }
            return null;
        }

        /// <summary>指定のフォルダー名の末尾に\を付与する</summary>
        /// <param name="sFolder">フォルダ</param>
        /// <returns>\を付与したフォルダ</returns>
        public static string AddFolderMark(string sFolder)
        {
            // sFolder must not be null; EndsWith is called on it directly.
            string sMarkedFolder = sFolder;
            // A backslash is appended only when one is not already last, so "C:\data" and
            // "C:\data\" both give "C:\data\" and repeated calls add nothing more.
            if (!sMarkedFolder.EndsWith("\\"))
            {
                sMarkedFolder += @"\";
            }

            return sMarkedFolder;
        }

        #endregion

        #region 文字列コレクションの操作

        /// <summary>文字列コレクションの結合を試みます</summary>
        /// <param name="oBase">結合先の文字列コレクション</param>
        /// <param name="oAdd">追加する文字列コレクション</param>
        public static void JointStringCollection(
            StringCollection oBase,
            StringCollection oAdd)
        {
            //どちらかが存在しなければ何もしない
            if (null == oBase || null == oAdd)
            {
                // Null on either side makes this a no-op rather than an error.
                return;
            }

            //要素を順に追加する
            foreach (String sItem in oAdd)
            {
                // Items are appended in order and duplicates are kept; oBase and oAdd must be
                // different collections, since adding to the one being enumerated makes the
                // enumerator throw.
                oBase.Add(sItem);
            }
        }

        /// <summary>文字列コレクションのクローンを取得します</summary>
        /// <param name="oBase">クローン元の文字列コレクション</param>
        public static StringCollection NewStringCollection(StringCollection oBase)
        {
            //クローンコレクションの取得
            if (null == oBase)
            {
                return null;
            }
            // A fresh collection receives the same string references, so later adds or removes on
            // either collection do not affect the other.
            StringCollection oResult = new StringCollection();
            LibString.JointStringCollection(oResult, oBase);

            return oResult;
        }

        #endregion

        #region 文字列の整形
        /// <summary>テキストをMenuItem文字列へ変換する</summary>
        /// <param name="sTarget">変換するテキスト文字列を格納する変数。</param>
        /// <returns>「&」→「&&」文字列へ変換を試みた結果</returns>
        public static string ConvertMnemonic(string sTarget)
        {
            // Null and "" both give "", so callers always receive a non-null string.
            if (IsEmpty(sTarget))
            {
                return "";
            }
            else
            {
                // Each & is doubled so that menu text shows a literal ampersand instead of marking
                // the next letter as an access key; "Save & Exit" becomes "Save && Exit".
                return sTarget.Replace("&", "&&");
            }
        }

        /// <summary>CSVをStringCollectionへ変換する</summary>
        /// <param name="sCsvText">CSV値文字列</param>
        /// <returns>CSV文字列を分割した要素</returns>
        public static StringCollection AnalyzeCsvText(string sCsvText)
        {
            // Fields are split on commas outside double quotes; e.g. a,"b,c",d gives a, b,c and d.
            StringCollection oItem = new StringCollection();

            //補助フラグ
            bool fUseDoubleQuatation = false;

            //補助変数
            String sTemp = String.Empty;

            // Null text skips the loop, but the final add after it still runs, so null and "" both
            // yield one empty item.
            if (null != sCsvText)
            {
                // Quote chars only toggle the quoted state and are dropped, so a field written as
                // "x""y" comes out as xy.
                foreach (char sChar in sCsvText)
                {
                    //カンマごと(二重引用符の外であれば)に要素を区切る
                    //つまり「"」は、一度使用したら二回目までカンマ入りとみなす
                    if (',' == sChar)
                    {
                        // Inside quotes a comma is kept as data.
                        if (fUseDoubleQuatation)
                        {
                            sTemp += sChar;
                        }
                        else
                        {
                            // Outside quotes a comma closes the field; empty fields are kept, so
                            // "a,,b" gives three items.
                            oItem.Add(sTemp);
                            sTemp = "";
                        }
                    }
                    else if ('"' == sChar)
                    {
                        //二重引用符の内外を反転する
                        fUseDoubleQuatation = fUseDoubleQuatation.Equals(false);
                    }
                    else
                    {
                        // Every other char, whitespace included, is kept as is, with no trimming.
                        sTemp += sChar;
                    }
                }
            }

            //値が入っていようと入っていまいと必ず挿入する
            oItem.Add(sTemp);

            // The item count is always one more than the number of commas found outside quotes.
            return oItem;
        }

        /// <summary>区切り文字の文字列を分解する</summary>
        /// <param name="sTextData"></param>
        /// <param name="sDelimitedChar"></param>
        /// <param name="sQuotedChar"></param>
        /// <param name="bHasFieldsEnclosedInQuotes"></param>
        /// <param name="oSplitedData"></param>
        /// <returns>分解できた場合はtrue</returns>
        public static bool AnalyzeDelimitedText(
            string sTextData,
            char sDelimitedChar,
            char sQuotedChar,
            bool bHasFieldsEnclosedInQuotes,
            bool bIsTrimSpaceTab,
            out string[] oSplitedData)
        {
            // Stays null when a quoted field has no closing quote; otherwise it receives every
            // field in order.
            oSplitedData = null;

            List<string> oItem = new List<string>();

            // sTextData must not be null; an empty string yields one empty field.
            int nEnd = sTextData.Length;
            int nStart = 0;
            int nIndex = 0;
            String sData = String.Empty;
            // Each pass yields one field and then moves nStart to the char after the delimiter
            // that ended it.
            while (true)
            {
                // With trimming on, leading spaces and tabs are skipped only when that char is not
                // itself the delimiter or quote, so tab-delimited data keeps its empty fields.
                if (bIsTrimSpaceTab)
                {
                    while (nStart < nEnd)
                    {
                        if ((' ' != sDelimitedChar && ' ' != sQuotedChar) && ' ' == sTextData[nStart])
                        {
                            nStart++;
                        }
                        else if (('\t' != sDelimitedChar && '\t' != sQuotedChar) && '\t' == sTextData[nStart])
                        {
                            nStart++;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // A field is read as quoted only when quoting is enabled and its first char after
                // trimming is the quote char.
                if ((nStart < nEnd) && (sQuotedChar == sTextData[nStart]) && (true == bHasFieldsEnclosedInQuotes))
                {
                    nIndex = nStart;
                    int nQuoted = 0;
                    while (true)
                    {
                        // A quote followed directly by another quote is an escaped pair, so the
                        // search resumes after the pair.
                        nQuoted = sTextData.IndexOf(sQuotedChar, nIndex + 1);
                        if (0 > nQuoted)
                        {
                            // An unterminated quote fails the whole parse and leaves oSplitedData
                            // null.
                            return false;
                        }
                        // A quote at the very end of the text, or followed by anything but another
                        // quote, closes the field.
                        if (nQuoted + 1 == nEnd || sTextData[nQuoted + 1] != sQuotedChar)
                        {
                            break;
                        }
                        nIndex = nQuoted + 1;
                    }

                    // Cuts the field including both enclosing quotes.
                    sData = sTextData.Substring(nStart, nQuoted - nStart + 1);
                    // Strips the enclosing quotes and collapses each doubled quote to one; the raw
                    // field "a""b" becomes a"b.
                    sData = sData.Substring(1, sData.Length - 2).Replace(new String(sQuotedChar, 2), new String(sQuotedChar, 1));

                    // nIndex now points just past the closing quote, where the delimiter is
                    // expected.
                    nIndex = nQuoted + 1;

                    // Spaces and tabs between the closing quote and the delimiter are skipped
                    // under the same char rules as at the field start.
                    if (bIsTrimSpaceTab)
                    {
                        while (nIndex < nEnd)
                        {
                            if ((' ' != sDelimitedChar && ' ' != sQuotedChar) && ' ' == sTextData[nIndex])
                            {
                                nIndex++;
                            }
                            else if (('\t' != sDelimitedChar && '\t' != sQuotedChar) && '\t' == sTextData[nIndex])
                            {
                                nIndex++;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Unquoted fields run to the next delimiter or the end of the text; quote
                    // chars inside them are kept literally.
                    nIndex = nStart;
                    while (nIndex < nEnd && sTextData[nIndex] != sDelimitedChar)
                    {
                        nIndex++;
                    }
                    // nIndex is left on the delimiter, or at the end of the text.
                    sData = sTextData.Substring(nStart, nIndex - nStart);

                    // With trimming on, TrimEnd removes trailing whitespace of any kind from the
                    // unquoted field whenever space or tab is free to be trimmed; the delimiter is
                    // never part of sData.
                    if (bIsTrimSpaceTab)
                    {
                        if ((' ' != sDelimitedChar && ' ' != sQuotedChar) && (nIndex >= nEnd || ' ' != sTextData[nIndex]))
                        {
                            sData = sData.TrimEnd();
                        }
                        else if (('\t' != sDelimitedChar && '\t' != sQuotedChar) && (nIndex >= nEnd || '\t' != sTextData[nIndex]))
                        {
                            sData = sData.TrimEnd();
                        }
                    }
                }

                // Every field is added, empty ones included, so "a,,b" gives a, an empty field and
                // b.
                oItem.Add(sData);

                // Only reaching the end of the text stops the loop, so a delimiter at the very end
                // yields one more empty field: "a," gives a and an empty item.
                if (!(nIndex < nEnd && sTextData[nIndex] != '\n'))
                {
                    if (!(nIndex < nEnd))
                    {
                        break;
                    }
                }
                // Skips the single char at nIndex, normally the delimiter that ended the field.
                nStart = nIndex + 1;
            }
            // The fields are copied out only after the whole text has been read without an
            // unterminated quote.
            oSplitedData = oItem.ToArray();
            return true;
        }

        /// <summary>StringCollectionの値をCSV文字列へ変換する</summary>
        /// <param name="oItem">StringCollection</param>
        /// <returns>CSV文字列</returns>
        public static String MakeCsvText(StringCollection oItem)
        {
            // Items must not be null, since Contains is called on each.
            StringBuilder oText = new StringBuilder();

            if (null != oItem)
            {
                foreach (string sTextData in oItem)
                {
                    if (0 != oText.Length)
                    {
                        oText.Append(',');
                    }

                    // Only fields containing a comma are wrapped in double quotes, and quotes
                    // already inside a field are written as they are.
                    if (sTextData.Contains(","))
                    {
                        oText.Append(SurroundDoubleQuatation(sTextData));
                    }
                    else
                    {
                        oText.Append(sTextData);
                    }
                }
            }

            return oText.ToString();
        }

        /// <summary>ListをCSV文字列へ変換する</summary>
        /// <param name="oItemList">変換する要素のリスト</param>
        /// <returns>CSV文字列</returns>
        public static String MakeCsvText<T>(List<T> oItemList)
        {
            // Joins the items' ToString values with commas and no quoting at all, unlike the
            // StringCollection overload.
            return MakeSeparatorText<T>(oItemList, ",");
        }

        /// <summary>StringCollectionの値を引用符なしのCSV文字列へ変換する</summary>
        /// <param name="oItem">StringCollection</param>
        /// <returns>CSV文字列</returns>
        public static String MakeCsvTextNoQuot(StringCollection oItem)
        {
            // Joins the items with commas exactly as they are, without the quoting MakeCsvText
            // adds for fields containing a comma.
            StringBuilder oText = new StringBuilder();

            if (null != oItem)
            {
                foreach (string sTextData in oItem)
                {
                    if (0 != oText.Length)
                    {
                        oText.Append(',');
                    }
                    oText.Append(sTextData);
                }
            }

            return oText.ToString();
        }

        /// <summary>セパレータ文字列を作る</summary>
        /// <param name="oItemList">文字列を作りたい要素を格納するジェネリックリスト</param>
        /// <param name="sSeparator">区切り文字列</param>
        public static String MakeSeparatorText<T>(
            IList<T> oItemList,
            String sSeparator)
        {
            // A null list yields an empty string.
            StringBuilder sbTextData = new StringBuilder();
            if (oItemList != null)
            {
                foreach (T oTextData in oItemList)
                {
                    if (0 != sbTextData.Length)
                    {
                        sbTextData.Append(sSeparator);
                    }
                    sbTextData.Append(oTextData.ToString());
                }
            }
            return sbTextData.ToString();
        }

        /// <summary>Delimited形式の文字列を作る</summary>
        /// <param name="oItemList">文字列を作りたい要素を格納するジェネリックリスト</param>
        /// <param name="sDelimitedChar">Delimitedとして使う区切り文字</param>
        /// <param name="sQuotedChar">Quotedとして使う囲む文字</param>
        /// <param name="bHasFieldsEnclosedInQuotes">囲む文字列を使うと指定するブール値</param>
        /// <param name="bAddQuateMarkAllField">囲む文字列化を強制させるブール値</param>
        public static String MakeSeparatorText<T>(
            IList<T> oItemList,
            Char sDelimitedChar,
            Char sQuotedChar,
            bool bHasFieldsEnclosedInQuotes,
            bool bAddQuateMarkAllField)
        {
            // Wraps the two chars as one-char strings so that both overloads share the same
            // quoting rules.
            return MakeSeparatorText<T>(
                oItemList,
                new String(sDelimitedChar, 1),
                new String(sQuotedChar, 1),
                bHasFieldsEnclosedInQuotes,
                bAddQuateMarkAllField);
        }

        /// <summary>Delimited形式の文字列を作る</summary>
        /// <param name="oItemList">文字列を作りたい要素を格納するジェネリックリスト</param>
        /// <param name="sDelimitedChar">Delimitedとして使う区切り文字</param>
        /// <param name="sQuotedChar">Quotedとして使う囲む文字</param>
        /// <param name="bHasFieldsEnclosedInQuotes">囲む文字列を使うと指定するブール値</param>
        /// <param name="bAddQuateMarkAllField">囲む文字列化を強制させるブール値</param>
        /// <returns>指定したDelimitedとQuotedを使用した文字列</returns>
        public static String MakeSeparatorText<T>(
            IList<T> oItemList,
            String sDelimitedChar,
            String sQuotedChar,
            bool bHasFieldsEnclosedInQuotes,
            bool bAddQuateMarkAllField)
        {
            // A null list yields an empty string.
            StringBuilder sbTextData = new StringBuilder();
            if (oItemList != null)
            {
                //コントロールコード一覧
                List<char> oSeplatorControlCord = GetSuppotedControlCode();

                #region 作成するメイン部分
                // Each item becomes one field in list order.
                for (int nIndex = 0; nIndex < oItemList.Count; nIndex++)
                {
                    // The delimiter goes before every item after the first, empty ones included,
                    // so field positions are preserved.
                    if (nIndex != 0)//先頭以外は区切り文字を付ける
                    {
                        sbTextData.Append(sDelimitedChar);
                    }
                    String sTextData = String.Empty;
                    // Null items become empty fields.
                    if (null != oItemList[nIndex])
                    {
                        sTextData = oItemList[nIndex].ToString();
                    }

                    //囲む文字を使う?
                    bool bEncloseInQuateMark = false;
                    // Quoting is decided per field: forced for all fields by
                    // bAddQuateMarkAllField, otherwise only for text containing the delimiter, the
                    // quote, CR, LF or tab; with bHasFieldsEnclosedInQuotes false nothing is
                    // quoted or escaped.
                    if (bHasFieldsEnclosedInQuotes)
                    {
                        //囲む文字を強制するか
                        bEncloseInQuateMark = bAddQuateMarkAllField;

                        //コントロールコードが含まれる文字列には、囲む文字が必要
                        int nContainsCount = oSeplatorControlCord.Where(oCode => sTextData.Contains(oCode)).Count();

                        //区切り文字や囲む文字が含まれる文字列には、常に囲む文字が必要
                        if (sTextData.Contains(sDelimitedChar) || sTextData.Contains(sQuotedChar) || (0 < nContainsCount))
                        {
                            // Fields holding the delimiter, the quote or a control code must be
                            // quoted so that AnalyzeDelimitedText can split them back correctly.
                            bEncloseInQuateMark = true;
                        }
                    }

                    if (false == String.IsNullOrEmpty(sTextData))
                    {
                        //囲む場合は、文字列中の囲む文字を二重にする
                        if (bEncloseInQuateMark)
                        {
                            if (sTextData.Contains(sQuotedChar))
                            {
                                // Inside a quoted field each quote is doubled first; with ',' and
                                // '"' the text a"b is written as "a""b".
                                sTextData = sTextData.Replace(sQuotedChar, sQuotedChar + sQuotedChar);
                            }
                        }
                    }

                    if (bEncloseInQuateMark)
                    {
                        // An empty field that must be quoted, as under bAddQuateMarkAllField,
                        // becomes just the two quote chars.
                        sTextData = SurroundDoubleQuatation(sTextData, sQuotedChar);
                    }

                    sbTextData.Append(sTextData);
                }
                #endregion
            }
            return sbTextData.ToString();
        }

        /// <summary>テキスト文字列をダブルクォーテーション文字で囲んで返します。</summary>
        /// <param name="sText">ダブルクォーテーション文字で囲むテキスト文字列を格納する変数。</param>
        /// <returns>ダブルクォーテーション文字で囲んだテキスト文字列。</returns>
        public static String SurroundDoubleQuatation(String sText)
        {
            // Wraps without escaping, so quotes already in sText stay single.
            StringBuilder oStringBuilder = new StringBuilder("\"");
            oStringBuilder.Append(sText);
            oStringBuilder.Append("\"");
            return oStringBuilder.ToString();
        }

        /// <summary>テキスト文字列を引用符で囲んで返します。</summary>
        /// <param name="sText">引用符で囲むテキスト文字列を格納する変数。</param>
        /// <param name="sQuateMark">引用符に使う文字列</param>
        /// <returns>引用符で囲んだテキスト文字列。</returns>
        public static String SurroundDoubleQuatation(String sText, String sQuateMark)
        {
            // sQuateMark is used as given, so a multi-char mark wraps both ends with the whole
            // string.
            StringBuilder oStringBuilder = new StringBuilder(sQuateMark);
            oStringBuilder.Append(sText);
            oStringBuilder.Append(sQuateMark);
            return oStringBuilder.ToString();
        }

        /// <summary>エスケープシーケンスを置き換えて返します。</summary>
        /// <param name="sText">エスケープシーケンスを置き換えるテキスト文字列を格納する変数。</param>
        /// <returns>エスケープシーケンスを置き換えたテキスト文字列。</returns>
        public static String ConvertEscapeSequence(String sText)
        {
            if (String.IsNullOrEmpty(sText))
            {
                return String.Empty;
            }

            // Null and "" both give String.Empty.
            StringBuilder oStringBuilder = new StringBuilder(sText);
            // Only the two-char sequence backslash plus n becomes Environment.NewLine; other
            // sequences such as backslash plus t stay literal.
            oStringBuilder.Replace(@"\n", Environment.NewLine);
            return oStringBuilder.ToString();
        }
        #endregion

        #region Nullのチェック
        //ファイルやレジストリから得られた値に
        //NULLが入るケースがある場合、このメソッドで置き換える

        /// <summary>null値の場合は空文字列を返します。</summary>
        /// <param name="sText">確認するテキスト文字列を格納する変数。</param>
        /// <returns>nullを空文字列に置き換えたテキスト文字列。</returns>
        public static string ConvertNull(string sText)
        {
            // Non-null input is returned as the same instance.
            if (null == sText)
            {
                return "";
            }
            else
            {
                return sText;
            }
        }
        #endregion

        #region コンボボックスリストの取得
        /// <summary>StringCollectionから区切り文字が'|'のコンボリスト作成</summary>
        /// <param name="oList">StringCollectionType</param>
        /// <returns>コンボリスト対応文字列</returns>
        public static string GetComboList(StringCollection oList)
        {
            if (null == oList)
            {
                return "";
            }
            // OfType<string> drops null entries before the array overload joins the rest.
            return GetComboList(oList.OfType<string>().ToArray());
        }

        /// <summary>StringArrayから区切り文字が'|'のコンボリスト作成</summary>
        /// <param name="oList">StringArrayType</param>
        /// <returns>コンボリスト対応文字列</returns>
        public static string GetComboList(String[] oList)
        {
            if (null == oList || oList.Length < 1)
            {
                return "";
            }

            StringBuilder oStringBuilder = new StringBuilder();
            // bHoldFirst puts a pipe before every item except the first, so empty and null items
            // still take a slot: {"a", "", "b"} gives a||b.
            bool bHoldFirst = false;
            foreach (string sItem in oList)
            {
                if (bHoldFirst)
                {
                    oStringBuilder.Append("|");
                }
                oStringBuilder.Append(sItem);
                bHoldFirst = true;
            }

            return oStringBuilder.ToString();
        }
        #endregion

        #region 文字入力判定
        /// <summary>ファイルパスが基準フォルダ以下にあるかどうかを判定する</summary>
        /// <param name="sBaseFolder"></param>
        /// <param name="sFilePath"></param>
        /// <returns>基準フォルダ以下にあればＴｒｕｅ、そうでなければＦａｌｓｅ</returns>
        public static bool HasPath(String sBaseFolder, String sFilePath)
        {
            try
            {
                // Null or "" on either side is false.
                if (IsEmpty(sBaseFolder) || IsEmpty(sFilePath))
                {
                    return false;
                }

                // Both sides are upper-cased so the comparison ignores letter case.
                string sBaseFixedFolder = sBaseFolder.ToUpper();
                string sTargetFolder = sFilePath.ToUpper();
                // Walks up the target with GetDirectoryName until it equals the base; base
                // "C:\DATA" and file "C:\Data\x\y.txt" match at C:\DATA. sBaseFolder must lack a
                // trailing separator, in the form GetDirectoryName returns.
                while (sTargetFolder.Length != 0)
                {
                    if (sBaseFixedFolder == sTargetFolder)
                    {
                        return true;
                    }
                    // A relative path ends with "" and leaves the loop; past a root
                    // GetDirectoryName returns null, and the catch below turns the following
                    // failure into false.
                    sTargetFolder = Path.GetDirectoryName(sTargetFolder);
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region タイトル作成

        /// <summary>テキスト文字列とテキスト文字列を結合する</summary>
        /// <param name="sTitle">最初に結合するテキスト文字列を格納する変数。</param>
        /// <param name="sName">後から結合するテキスト文字列を格納する変数。</param>
        /// <returns>タイトルテキスト文字列を取得する。</returns>
        public static String GetFormTitle(String sTitle, String sName)
        {
            // An empty name returns sTitle alone, without the separator; otherwise "Editor" and
            // "a.txt" give "Editor - a.txt".
            if (IsEmpty(sName))
            {
                return sTitle;
            }

            StringBuilder strBuilder = new StringBuilder(sTitle);
            strBuilder.Append(" - ");
            strBuilder.Append(sName);

            return strBuilder.ToString();
        }

        #endregion

        #region 文字列の削除

        /// <summary>テキスト文字列の余分なスペース、タブ文字を削除する処理を行います</summary>
        /// <param name="sText">テキスト文字列を格納する変数。</param>
        /// <returns>余分なスペース、タブ文字を削除した文字列</returns>
        public static String TrimSpaceTab(String sText)
        {
            // sText must not be null. String.Trim removes leading and trailing whitespace of every
            // kind, tabs included.
            String sTemp = sText.Trim();
            sTemp = sTemp.TrimStart('\u0009');
            return sTemp.TrimEnd('\u0009');
        }

        /// <summary>テキスト文字列の余分なMnemonicを削除する処理を行います</summary>
        /// <param name="sText">テキスト文字列を格納する変数。</param>
        /// <returns>Mnemonicを削除した文字列</returns>
        public static String TrimMnemonic(String sText)
        {
            // Works back from the last '&', moving kept text into the front of strBuilder; e.g.
            // "&File" gives File, "E&xit" gives Exit, "Save && Exit" gives Save & Exit and
            // "Save(&S)" gives Save. sText must not be null.
            String sTemp = sText;

            // ・ 「&&」で来た場合は、「&」として残す
            // ・「"(&A)"」で来た場合は、括弧ごと取り除く
            
            StringBuilder strBuilder = new StringBuilder();
            while (true)
            {
                // Searching from the end lets each '&' be judged by the char just before it.
                int index = sTemp.LastIndexOf(@"&");
                // No '&' left: the rest of the text is kept as is and the result is complete.
                if (0 > index)
                {
                    strBuilder.Insert(0, sTemp);
                    break;
                }
                else if (0 == index)
                {
                    // A '&' at the very start is dropped and the text after it is kept.
                    strBuilder.Insert(0, sTemp.Substring(index + 1));
                    break;
                }

                // index is at least 1 here, so the preceding char always exists.
                String searchChar = sTemp.Substring(index - 1, 1);
                if (searchChar == "&")
                {
                    // A doubled "&&" keeps one '&' together with the text after it, and the cut
                    // skips the pair so neither '&' is examined again.
                    strBuilder.Insert(0, sTemp.Substring(index));
                    sTemp = sTemp.Substring(0, index - 1);
                    continue;
                }
                else if (searchChar == "(")
                {
                    // For "(&" the text after the '&' is checked for a closing ')'.
                    String findChar = sTemp.Substring(index + 1);
                    if (-1 == findChar.IndexOf(@")"))
                    {
                        strBuilder.Insert(0, findChar);
                        sTemp = sTemp.Substring(0, index);
                        continue;
                    }
                    // With a ')' present, the whole "(&" group is cut from sTemp, so "Save(&S)"
                    // leaves Save.
                    sTemp = sTemp.Substring(0, index - 1);
                    continue;
                }
                else
                {
                    // A lone '&' elsewhere is dropped and the text after it is kept.
                    strBuilder.Insert(0, sTemp.Substring(index + 1));
                    sTemp = sTemp.Substring(0, index);
                }
            }

            return strBuilder.ToString();
        }

        /// <summary>テキスト文字列の改行を削除する。(DataGridView関連のため。)</summary>
        /// <param name="sText">テキスト文字列を格納する変数。</param>
        /// <returns>改行を削除した文字列</returns>
        public static String TrimNewLine(String sText)
        {
            // Null stays null rather than becoming "".
            if (null == sText)
            {
                return null;
            }
            else
            {
                // Removes only the exact Environment.NewLine sequence; where that is CR LF, a lone
                // LF or CR stays in the text.
                return sText.Replace(Environment.NewLine, "");
            }
        }
        #endregion

        #region 16進数表現文字列からバイト値配列への変換処理
        /// <summary>16進数の表現文字列をバイト値配列に変換する</summary>
        /// <param name="sText">16進数の表現文字列を格納するテキスト文字列型の変数</param>
        /// <returns>変換したバイト値配列</returns>
        public static Byte[] ToBytesFromHexString(String sText)
        {
            // Reads pairs of hex digits; an odd trailing digit is ignored, so "0A1" gives {0x0A}.
            int nLength = sText.Length / 2;
            byte[] b = new byte[nLength];
            int nHex = 0;
            for (int i = 0; i < nLength; i++)
            {
                // Convert.ToByte with base 16 throws FormatException for a pair that is not hex,
                // and a null sText throws on its Length.
                b[i] = Convert.ToByte(sText.Substring(nHex, 2), 16);
                nHex = nHex + 2;
            }
            return b;
        }

        /// <summary>バイト値配列から16進数表現文字列への変換処理</summary>
        /// <param name="oBytes">変換するバイト値を格納する配列型の変数</param>
        /// <returns>byteから変換した文字列型の16進数表現文字列</returns>
        public static string ToHexStringFromBytes(byte[] oBytes)
        {
            StringBuilder builder = new StringBuilder();
            for (int nIndex = 0; nIndex < oBytes.Length; nIndex++)
            {
                // Two uppercase digits per byte with no prefix or separator, so the output feeds
                // back into ToBytesFromHexString: {10, 255} gives "0AFF".
                builder.Append(oBytes[nIndex].ToString("X").PadLeft(2, '0'));
            }
            return builder.ToString();
        }
        #endregion

        /// <summary>データを貼り付ける名前を作成する</summary>
        /// <param name="oNames">データ名一覧</param>
        /// <param name="sHead">データ名ヘッダー</param>
        /// <param name="nMaxLength">データ名長最大値</param>
        /// <param name="sPasteName">作成した貼り付けデータ名</param>
        /// <returns>作成した場合は真、作成できなかった場合は偽</returns>
        public static bool GetPasteName(List<string> oNames, string sHead, int nMaxLength, out string sPasteName)
        {
            // Delegates with an empty prefix and suffix.
            return GetPasteName(oNames, sHead, String.Empty, String.Empty, nMaxLength, out sPasteName);
        }
        
        /// <summary>データを貼り付ける名前を作成する</summary>
        /// <param name="oNames">データ名一覧</param>
        /// <param name="sHead">データ名ヘッダー</param>
        /// <param name="sPrefix">接頭辞</param>
        /// <param name="sSuffix">接尾辞</param>
        /// <param name="nMaxLength">データ名長最大値</param>
        /// <param name="sPasteName">作成した貼り付けデータ名</param>
        /// <returns>作成した場合は真、作成できなかった場合は偽</returns>
        public static bool GetPasteName(List<string> oNames, string sHead, string sPrefix, string sSuffix, int nMaxLength, out string sPasteName)
        {
            // sPasteName is always assigned, even on failure.
            sPasteName = String.Empty;

            if (null == oNames)
            {
                return false;
            }

            if (null == sPrefix)
            {
                sPrefix = String.Empty;
            }

            if (null == sSuffix)
            {
                sSuffix = String.Empty;
            }

            // Tries numbers from 2 upward and returns the first candidate not already in oNames;
            // with "Data (2)" taken, head "Data" gives "Data (3)".
            for (int nI = 2; nI <= Int32.MaxValue; nI++)
            {
                // Candidates take the form prefix, head, suffix, a space and the number in
                // parentheses.
                string sTemp = string.Format("{0}{1}{2} ({3})", sPrefix, sHead, sSuffix, nI.ToString());
                // Only sHead is shortened to fit nMaxLength; prefix, suffix and number stay whole.
                if (sTemp.Length > nMaxLength)
                {
                    try
                    {
                        // With nMaxLength 8, "Dataset (2)" is 11 chars, so three chars are cut
                        // from the head, giving "Data (2)".
                        sTemp = string.Format("{0}{1}{2} ({3})", sPrefix, sHead.Substring(0, sHead.Length - (sTemp.Length - nMaxLength)), sSuffix, nI.ToString());
                    }
                    catch
                    {
                        // When the head is too short to absorb the excess, Substring throws and
                        // the method gives up with false.
                        return false;
                    }
                }

                // List.Contains compares exactly and case-sensitively.
                if (!oNames.Contains(sTemp))
                {
                    sPasteName = sTemp;
                    return true;
                }
            }

            return false;
        }

        /// <summary>string型の値がHex文字列かどうか判定を行う</summary>
        /// <param name="sText"></param>
        /// <returns>判定の結果</returns>
        public static bool IsHexString(String sText)
        {
            // Uri.IsHexDigit accepts 0 to 9, a to f and A to F; an empty string returns true, and
            // null throws.
            foreach (char sChar in sText)
            {
                if (!Uri.IsHexDigit(sChar))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Decodes pairs of hex digits just like ToBytesFromHexString: an odd trailing digit is
        /// dropped and a non-hex pair throws FormatException.
        /// </summary>
        public static byte[] FromHexString(string sText)
        {
            int nLength = sText.Length / 2;
            byte[] oBytes = new byte[nLength];
            int nHex = 0;
            for (int nIndex = 0; nIndex < nLength; nIndex++)
            {
                oBytes[nIndex] = Convert.ToByte(sText.Substring(nHex, 2), 16);
                //次の２文字へ進める
                nHex += 2;
            }
            return oBytes;
        }

        #region 文字列の測定
        public static System.Windows.Size MeasureString(String sText, System.Windows.Media.FontFamily oFontFamily, double nFontSize, System.Windows.FontStyle oFontStyle, System.Windows.FontWeight oFontWeight, System.Windows.FontStretch oFontStretch)
        {
            // The typeface combines family, style, weight and stretch exactly as given.
            System.Windows.Media.Typeface oTypeface = new System.Windows.Media.Typeface(
                oFontFamily,
                oFontStyle,
                oFontWeight,
                oFontStretch);

            // FormattedText lays the text out with the current culture, left-to-right flow and a
            // black brush; the brush does not affect size, and nFontSize is in device-independent
            // units.
            System.Windows.Media.FormattedText oText = new System.Windows.Media.FormattedText(
                sText,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                oTypeface,
                nFontSize,
                System.Windows.Media.Brushes.Black);

            // FormattedText.Width excludes trailing whitespace, so "ab " measures as wide as "ab".
            System.Windows.Size oSize = new System.Windows.Size(oText.Width, oText.Height);
            return oSize;
        }
        #endregion

        #region 文字列の比較

        /// <summary>文字列1と文字列2が等しいかどうかを示す値を返します</summary>
        /// <param name="sBuffer1">文字列1</param>
        /// <param name="sBuffer2">文字列2</param>
        /// <param name="bMask">ワイルドカード文字を使用するかどうかを指定する値</param>
        /// <returns>指定した文字列が等しい場合はtrue。それ以外の場合はfalse。</returns>
        public static bool CompareStringEqual(string sBuffer1, string sBuffer2, bool bMask)
        {
            // Neither string may be null, since their lengths are read directly.
            if (!bMask) //ワイルドカードを使用しない
            {
                // Without masks, equality needs string.Compare under the current culture,
                // case-sensitive, plus equal lengths, so culturally equal strings of different
                // length do not count as equal.
                return sBuffer1.Length == sBuffer2.Length && string.Compare(sBuffer1, sBuffer2) == 0;
            }

            // Splits the mask into literal pieces and "*" markers; "ab*c?d*" becomes "ab", "*",
            // "c?d", "*", "".
            string sMask = sBuffer2;
            StringCollection oMaskCollection = new StringCollection();

            int index;
            while (true)
            {
                // Ordinal search for '*', so only that exact char starts a wildcard run.
                index = sMask.IndexOf("*");
                if (0 > index)
                {
                    oMaskCollection.Add(sMask);
                    break;
                }
                oMaskCollection.Add(sMask.Substring(0, index));
                oMaskCollection.Add("*");
                sMask = sMask.Substring(index + 1);
            }

            string sString = sBuffer1;
            bool bWildCard = false;
            // Consumes sString piece by piece: a literal with no star before it must match at the
            // front, a literal after a star is searched for, and a final literal after a star must
            // match the tail.
            for (int i = 0; i < oMaskCollection.Count; i++)
            {
                // Empty pieces, from leading, trailing or adjacent stars, are skipped.
                if (String.IsNullOrEmpty(oMaskCollection[i])) //"*"が連続する場合は１つにまとめる
                {
                    //何もしない
                }
                else if (0 == oMaskCollection[i].CompareTo("*"))
                {
                    // The star itself consumes nothing; the next literal decides how much it
                    // absorbs.
                    bWildCard = true;
                }
                else if (bWildCard)
                {
                    // Being the last piece, the literal must match the end of the text, so "*.txt"
                    // requires a ".txt" ending, with '?' matching any char.
                    if ((i + 1) >= oMaskCollection.Count)
                    {
                        // Text shorter than the last literal cannot end with it.
                        if (sString.Length < oMaskCollection[i].Length)
                        {
                            return false;
                        }

                        // Compares the tail of the same length as the literal, then cuts that tail
                        // off.
                        if (false == CompareStringQuestion(sString.Substring(sString.Length - oMaskCollection[i].Length), oMaskCollection[i]))
                        {
                            return false;
                        }

                        sString = sString.Substring(0, sString.Length - oMaskCollection[i].Length);
                    }
                    else
                    {
                        // A middle literal takes the earliest position where it matches, and the
                        // text before it is what the star absorbed; "a*b*c" against "axbyc" finds
                        // b at offset 1 and leaves "yc".
                        int iIndex = FindStringQuestion(sString, oMaskCollection[i]);
                        if (iIndex < 0)
                        {
                            return false;
                        }
                        else
                        {
                            // The text after the matched literal remains, or "" when nothing
                            // follows it.
                            if (sString.Length - (iIndex + oMaskCollection[i].Length) > 0)
                            {
                                sString = sString.Substring(iIndex + oMaskCollection[i].Length);
                            }
                            else
                            {
                                sString = String.Empty;
                            }

                            bWildCard = false;
                        }
                    }
                }
                else
                {
                    // A literal with no star before it must match the leading chars of equal
                    // length; mask "ab?" against "abcd" matches "abc" and leaves "d", which then
                    // fails the final test.
                    if (!CompareStringQuestion(Left(sString, oMaskCollection[i].Length), oMaskCollection[i]))
                    {
                        return false;
                    }

                    // The matched front is removed, or the text becomes "" when nothing is left.
                    if ((sString.Length - oMaskCollection[i].Length) > 0)
                    {
                        sString = sString.Substring(oMaskCollection[i].Length);
                    }
                    else
                    {
                        sString = String.Empty;
                    }
                }
            }

            // A star still open at the end absorbs whatever remains, so "a*c" against "abbc" is
            // true.
            if (bWildCard)
            {
                return true;
            }

            // Without an open star the whole text must have been consumed.
            if (String.IsNullOrEmpty(sString))
            {
                return true;
            }

            return false;
        }

        /// <summary>文字列1と文字列2が等しいかどうかを示す値を返します</summary>
        /// <param name="sBuffer1">文字列1</param>
        /// <param name="sBuffer2">文字列2</param>
        /// <param name="bMask" >ワイルドカード文字を使用するかどうかを指定する値</param>
        /// <param name="oByteEncoding" >指定した文字列エンコードを使用する</param>
        /// <returns>指定した文字列が等しい場合はtrue。それ以外の場合はfalse。</returns>
        public static bool CompareStringEqual(string sBuffer1, string sBuffer2, bool bMask,MLEncoding oByteEncoding)
        {
            // Compares encoded bytes instead of chars, so a '?' in the mask covers as many bytes
            // of the text as '?' itself occupies in oByteEncoding.Encoding.
            if (null == oByteEncoding)
            {
                return false;
            }

            if (!bMask) //ワイルドカードを使用しない
            {
                // Without masks, equality needs equal LenB values and a zero string.Compare
                // result.
                return (oByteEncoding.LenB(sBuffer1) == oByteEncoding.LenB(sBuffer2)) && string.Compare(sBuffer1, sBuffer2) == 0;
            }

            //?のみの場合は、バイト数で比較する
            if (IsQuestionCharacterOnly(sBuffer2))
            {
                // An all-'?' mask compares only LenB values, so "???" accepts any text whose LenB
                // equals that of "???".
                return oByteEncoding.LenB(sBuffer1) == oByteEncoding.LenB(sBuffer2);
            }

            // The mask is split on '*' exactly as in the char overload.
            string sMask = sBuffer2;
            StringCollection oMaskCollection = new StringCollection();

            int index;
            //マスク文字列を解析
            while (true)
            {
                index = sMask.IndexOf("*");
                if (0 > index)
                {
                    oMaskCollection.Add(sMask);
                    break;
                }
                oMaskCollection.Add(sMask.Substring(0, index));
                oMaskCollection.Add("*");
                sMask = sMask.Substring(index + 1);
            }

            //比較元文字列をバイト配列化
            byte[] aByteString = oByteEncoding.Encoding.GetBytes(sBuffer1);
            // aByteString holds the text bytes not yet consumed; null and a zero-length array both
            // mean nothing is left.
            bool bWildCard = false;
            for (int i = 0; i < oMaskCollection.Count; i++)
            {
                if (String.IsNullOrEmpty(oMaskCollection[i])) //"*"が連続する場合は１つにまとめる
                {
                    //何もしない
                }
                else if (0 == oMaskCollection[i].CompareTo("*"))
                {
                    bWildCard = true;
                }
                else if (bWildCard)
                {
                    // Final literal after a star: its bytes are matched against the last bytes of
                    // the remaining text, which are cut off on success.
                    if ((i + 1) >= oMaskCollection.Count)
                    {
                        // Pieces reaching this branch are non-empty, since empty ones were skipped
                        // earlier, so the mask bytes always exist here.
                        byte[] aByteMask = String.IsNullOrEmpty(oMaskCollection[i]) ? null : oByteEncoding.Encoding.GetBytes(oMaskCollection[i]);
                        bool bStringLengthIsZero = !(aByteString != null && 0 < aByteString.Length);
                        bool bMaskStringLengthIsZero = !(aByteMask != null && 0 < aByteMask.Length);
                        //文字列もマスク文字も残っていない状態＝一致
                        if (!(bStringLengthIsZero && bMaskStringLengthIsZero))
                        {
                            //どちらか一方のみ残っている状態＝一致ではない
                            if (bStringLengthIsZero ^ bMaskStringLengthIsZero)
                            {
                                return false;
                            }

                            if (null == aByteString || null == aByteMask)
                            {
                                return false;
                            }


                            // Remaining text shorter than the literal cannot end with it.
                            if ((aByteString.Length - aByteMask.Length) < 0)
                            {
                                return false;
                            }
                            byte[] aTempByte = new byte[aByteMask.Length];
                            // Copies the tail of the same byte length as the literal for the
                            // '?'-aware comparison.
                            Array.Copy(aByteString, (aByteString.Length - aTempByte.Length), aTempByte, 0, aTempByte.Length);

                            if (!CompareStringQuestion(aTempByte, aByteMask, oByteEncoding))
                            {
                                return false;
                            }

                            // Keeps the bytes before the matched tail, which are what the star
                            // absorbed.
                            byte[] aByteReamine = new byte[aByteString.Length - aTempByte.Length];
                            Array.Copy(aByteString, 0, aByteReamine, 0, aByteReamine.Length);

                            aByteString = aByteReamine;
                        }
                       
                    }
                    else
                    {
                        // Middle literal after a star: searched for in the remaining bytes.
                        byte[] aByteMask = String.IsNullOrEmpty(oMaskCollection[i]) ? null : oByteEncoding.Encoding.GetBytes(oMaskCollection[i]);
                        bool bStringLengthIsZero = !(aByteString != null && 0 < aByteString.Length);
                        bool bMaskStringLengthIsZero = !(aByteMask != null && 0 < aByteMask.Length);
                        // Text already consumed while a literal remains cannot match.
                        if (bStringLengthIsZero)
                        {
                            if (bMaskStringLengthIsZero)
                            {
							    return false; //不一致
                            }
                        }

                        if (bStringLengthIsZero ^ bMaskStringLengthIsZero)
                        {
                            return false;
                        }

                        if (null == aByteString || null == aByteMask)
                        {
                            return false;
                        }

                        // Searches for the first byte offset in the remaining text where the
                        // literal matches.
                        int nFoundIndex = FindStringQuestion(aByteString, aByteMask, oByteEncoding);
                        if (0 > nFoundIndex)
                        {
                            return false;
                        }
                        else
                        {
                            // Bytes after the match become the remaining text; with nothing after
                            // it the remainder becomes null.
                            if ((aByteString.Length - (nFoundIndex + aByteMask.Length)) > 0)
                            {
                                byte[] aTempByte = new byte[aByteString.Length - (nFoundIndex + aByteMask.Length)];
                                Array.Copy(aByteString, (nFoundIndex + aByteMask.Length), aTempByte, 0, aTempByte.Length);

                                aByteString = aTempByte;
                            }
                            else
                            {
                                // Null marks the text as used up, and the checks above treat it
                                // like an empty array.
                                aByteString = null;
                            }

                            bWildCard = false;
                        }
                    }
                }
                else
                {
                    // Literal with no star before it: it must match the leading bytes.
                    byte[] aByteMask = String.IsNullOrEmpty(oMaskCollection[i]) ? null : oByteEncoding.Encoding.GetBytes(oMaskCollection[i]);
                    bool bStringLengthIsZero = !(aByteString != null && 0 < aByteString.Length);
                    bool bMaskStringLengthIsZero = !(aByteMask != null && 0 < aByteMask.Length);
                    // Runs only when text or literal bytes remain; both empty already count as a
                    // match.
                    if (!bStringLengthIsZero || !bMaskStringLengthIsZero)
                    {
                        if (bStringLengthIsZero ^ bMaskStringLengthIsZero)
                        {
                            return false;
                        }
                        if (null == aByteString || null == aByteMask)
                        {
                            return false;
                        }

                        // Remaining text shorter than the literal cannot start with it.
                        if ((aByteString.Length - aByteMask.Length) < 0)
                        {
                            return false;
                        }
                        // Copies the leading bytes of the same length as the literal for the
                        // '?'-aware comparison.
                        byte[] aTempByte = new byte[aByteMask.Length];
                        Array.Copy(aByteString, 0, aTempByte, 0, aTempByte.Length);


                        if (!CompareStringQuestion(aTempByte, aByteMask, oByteEncoding))
                        {
                            return false;
                        }

                        // Drops the matched leading bytes and keeps the rest for the next piece.
                        byte[] aByteReamine = new byte[aByteString.Length - aTempByte.Length];
                        Array.Copy(aByteString, aTempByte.Length, aByteReamine, 0, aByteReamine.Length);

                        aByteString = aByteReamine;
                    }
                }
            }

            // A star still open at the end absorbs any remaining bytes.
            if (bWildCard)
            {
                return true;
            }

            // Without an open star, every text byte must have been consumed.
            if (null == aByteString || aByteString.Length < 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>文字列が等しいどうかを返す</summary>
        /// <param name="sBuffer1">比較文字列１</param>
        /// <param name="sBuffer2">比較文字列２</param>
        /// <returns>文字列が等しいどうかの値</returns>
        public static bool CompareStringQuestion(string sBuffer1, string sBuffer2)
        {
            // Passing no length forces a full comparison in which both strings must be equally
            // long.
            return CompareStringQuestion(sBuffer1, sBuffer2, null);
        }

        /// <summary>バイト配列の文字列が等しいどうかを返す</summary>
        /// <param name="oBuffer1">比較文字列１</param>
        /// <param name="oBuffer2">比較文字列２</param>
        /// <param name="oByteEncoding">使用する文字列エンコード</param>
        /// <returns>文字列が等しいどうかの値</returns>
        public static bool CompareStringQuestion(byte[] oBuffer1, byte[] oBuffer2, MLEncoding oByteEncoding)
        {
            // Passing no length forces a full comparison in which both arrays must be equally
            // long.
            return CompareStringQuestion(oBuffer1, oBuffer2, null, oByteEncoding);
        }

        /// <summary>
        /// 文字列1と文字列2が等しいかどうかを示す値を返します
        /// </summary>
        /// <param name="sBuffer1">文字列1</param>
        /// <param name="sBuffer2">文字列2</param>
        /// <param name="nLength">比較する文字列数</param>
        /// <returns>文字列1と文字列2が等しい値になるかどうか</returns>
        public static bool CompareStringQuestion(string sBuffer1, string sBuffer2, int? nLength)
        {
            // Null and "" count alike: both empty match, and exactly one empty fails.
            bool aOneIsEmpty = String.IsNullOrEmpty(sBuffer1);
            bool aTwoIsEmpty = String.IsNullOrEmpty(sBuffer2);
            if (aOneIsEmpty)
            {
                if (aTwoIsEmpty)
                {
                    return true;
                }
            }

            if(aOneIsEmpty ^ aTwoIsEmpty)
            {
                return false;
            }

            // With no length the strings must be equally long; with nLength both must be at least
            // that long and only the first nLength chars are compared.
            if (!nLength.HasValue)
            {
                if(sBuffer1.Length!= sBuffer2.Length)
                {
                    return false;
                }
            }
            else
            {
                if ((sBuffer1.Length < nLength) || (sBuffer2.Length < nLength))
                {
                    return false;
                }
            }



            // Walks sBuffer1 position by position against the same position in sBuffer2.
            for (int i = 0; i < sBuffer1.Length; i++)
            {
                // Once the first nLength chars have matched, the rest is ignored.
                if (nLength.HasValue && (i >= nLength))
                {
                    return true;
                }

                // Only a '?' in sBuffer2 is a wildcard; a '?' in sBuffer1 is a plain char, so
                // "abc" against "a?c" is true and "a?c" against "abc" is false. Other chars
                // compare ordinally and case-sensitively.
                if (!sBuffer2.Substring(i, 1).Equals("?"))
                {
                    if (!sBuffer1.Substring(i, 1).Equals(sBuffer2.Substring(i, 1)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// バイト配列の文字列1と文字列2が等しいかどうかを示す値を返します
        /// </summary>
        /// <param name="oBuffer1">文字列1</param>
        /// <param name="oBuffer2">文字列2</param>
        /// <param name="nByteLength">比較するバイト数</param>
        /// <param name="oByteEncoding">使用する文字列エンコード</param>
        /// <returns>文字列1と文字列2が等しい値になるかどうか</returns>
        public static bool CompareStringQuestion(byte[] oBuffer1, byte[] oBuffer2, int? nByteLength, MLEncoding oByteEncoding)
        {
            // Without an encoding there are no '?' bytes to compare against, so the result is
            // false.
            if (null == oByteEncoding)
            {
                return false;
            }

            // Encodes '?' once; its byte count sets how many bytes each mask position covers, e.g.
            // one in UTF-8 and two in UTF-16.
            byte[] aQuestionByte = oByteEncoding.Encoding.GetBytes("?");
            if (null == aQuestionByte)
            {
                return false;
            }

            // Null and zero-length arrays count alike: both empty match, and exactly one empty
            // fails.
            bool aOneIsEmpty = !(oBuffer1 != null && 0 < oBuffer1.Length);
            bool aTwoIsEmpty = !(oBuffer2 != null && 0 < oBuffer2.Length);
            if (aOneIsEmpty)
            {
                if (aTwoIsEmpty)
                {
                    return true;
                }
            }

            if (aOneIsEmpty ^ aTwoIsEmpty)
            {
                return false;
            }

            if (oBuffer1 == null || oBuffer2 == null)
            {
                return false;
            }



            // With no length the arrays must be equally long; with nByteLength both must hold at
            // least that many bytes.
            if (!nByteLength.HasValue)
            {
                if (oBuffer1.Length != oBuffer2.Length)
                {
                    return false;
                }
            }
            else
            {
                if ((oBuffer1.Length < nByteLength) || (oBuffer2.Length < nByteLength))
                {
                    return false;
                }
            }



            // At each offset, mask bytes equal to the encoded '?' skip that whole span; otherwise
            // the same span of text and mask must be byte-equal.
            for (int ib1Index = 0; ib1Index < oBuffer1.Length; ib1Index++)
            {
                bool bIsNextByte = false;
                int n1ByteCodeLength = 0;
                try
                {
                    // Compares the mask bytes from the current index with the bytes of the encoded
                    // '?', one for one; the spot is masked only when all of them match.
                    // n1ByteCodeLength ends as the number of extra bytes beyond the first, unless the
                    // mask runs out first.
                    for (int i1ByteCodeLength = 0; i1ByteCodeLength < aQuestionByte.Length; i1ByteCodeLength++)
                    {
                        if (ib1Index >= oBuffer2.Length)
                        {
                            bIsNextByte = false;
                            break;
                        }
                        bIsNextByte = (i1ByteCodeLength == 0 || bIsNextByte) && ((ib1Index + i1ByteCodeLength) < oBuffer2.Length) && (oBuffer2[ib1Index + i1ByteCodeLength] == aQuestionByte[i1ByteCodeLength]);

                        if (1 <= i1ByteCodeLength)
                        {
                            n1ByteCodeLength++;
                        }

                    }

                    // Once the compared span reaches nByteLength the prefix is accepted without
                    // looking further.
                    if (nByteLength.HasValue && ((ib1Index + n1ByteCodeLength) >= nByteLength.Value))
                    {
                        return true;
                    }

                    // A '?' span in the mask accepts any text bytes at that position.
                    if (bIsNextByte)
                    {
                        continue;
                    }

                    // Compares the span byte by byte; running past the end of either buffer gives
                    // false.
                    for (int i1ByteCodeLength = 0; i1ByteCodeLength < (n1ByteCodeLength + 1); i1ByteCodeLength++)
                    {
                        if ((ib1Index + i1ByteCodeLength) >= oBuffer1.Length)
                        {
                            return false;
                        }

                        if ((ib1Index + i1ByteCodeLength) >= oBuffer2.Length)
                        {
                            return false;
                        }

                        if (oBuffer1[ib1Index + i1ByteCodeLength] != oBuffer2[ib1Index + i1ByteCodeLength])
                        {
                            return false;
                        }
                    }
                }
                finally
                {
                    // Runs on every exit from the try, including continue, so the index also skips
                    // the extra bytes of the span on top of the loop's own increment.
                    ib1Index += n1ByteCodeLength;
                }
            }

            return true;
        }
        
        
        /// <summary>指定した文字列中で最初に出現する文字列2の位置を報告します</summary>
        /// <param name="sBuffer1">文字列1</param>
        /// <param name="sBuffer2">文字列2</param>
        /// <returns>文字列1の先頭から文字列2が出現する最初の位置。文字列2が文字列1に出現しない場合は-1。</returns>
        public static int FindStringQuestion(string sBuffer1, string sBuffer2)
        {
            // Both strings must be non-null, since their lengths are read directly.
            int iCount = sBuffer2.Length;
            for (int i = 0; i < sBuffer1.Length; i++)
            {
                // Tries each start offset in turn and compares only sBuffer2.Length chars from
                // there; "xxab" with "a?" returns 2.
                if (CompareStringQuestion(sBuffer1.Substring(i), sBuffer2, iCount))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>指定したバイト配列中で最初に出現する文字列2のバイト配列の位置を報告します</summary>
        /// <param name="oBuffer1">文字列1のバイト配列</param>
        /// <param name="oBuffer2">文字列2のバイト配列</param>
        /// <param name="oByteEncoding">使用する文字列エンコード</param>
        /// <returns>文字列1のバイト配列の先頭から文字列2のバイト配列が出現する最初の位置。出現しない場合は-1。</returns>
        public static int FindStringQuestion(byte[] oBuffer1, byte[] oBuffer2, MLEncoding oByteEncoding)
        {
            if (null == oByteEncoding)
            {
                return -1;
            }

            if (oBuffer1 == null || oBuffer2 == null)
            {
                return -1;
            }

            // Copies each suffix of oBuffer1 and tests whether oBuffer2 matches at its front over
            // oBuffer2.Length bytes; the first such byte offset is returned.
            for (int i1ByteCodeIndex = 0; i1ByteCodeIndex < oBuffer1.Length; i1ByteCodeIndex++)
            {
                byte[] aTempBuffer1 = new byte[oBuffer1.Length - i1ByteCodeIndex];
                Array.Copy(oBuffer1, i1ByteCodeIndex, aTempBuffer1, 0, aTempBuffer1.Length);

                // Passing oBuffer2.Length as the byte length lets a suffix longer than the pattern
                // still match.
                if (CompareStringQuestion(aTempBuffer1, oBuffer2, oBuffer2.Length, oByteEncoding))
                {
                    return i1ByteCodeIndex;
                }
            }

            return -1;
        }



        /// <summary>
        /// 文字列が範囲内に収まるかどうかを示す値を返します
        /// </summary>
        /// <param name="sBuffer"></param>
        /// <param name="sMinBuffer"></param>
        /// <param name="sMaxBuffer"></param>
        /// <param name="bMask"></param>
        /// <param name="oByteEncoding"></param>
        public static bool CompareStringWithinRange(string sBuffer, string sMinBuffer, string sMaxBuffer, bool bMask, MLEncoding oByteEncoding)
        {
            int nByteCount;
            int nMinByteCount;
            int nMaxByteCount;
            // With masking on and both bounds made only of '?', only LenB matters; the masks' own
            // LenB values give an inclusive range.
            if ((bMask) && IsQuestionCharacterOnly(sMinBuffer) && IsQuestionCharacterOnly(sMaxBuffer))
            {
                nByteCount = oByteEncoding.LenB(sBuffer);
                nMinByteCount = oByteEncoding.LenB(sMinBuffer);
                nMaxByteCount = oByteEncoding.LenB(sMaxBuffer);

                // E.g. bounds "??" and "????" accept text whose LenB lies between those of the two
                // masks, inclusive.
                return ((nMinByteCount <= nByteCount) && (nByteCount <= nMaxByteCount));
            }

            string szBuf1 = sBuffer;

            //マスク文字を比較元の文字で置き換える
            string szBuf2 = string.Empty;
            string szBuf3 = string.Empty;
            if (bMask)
            {
                // Each '?' in a bound is replaced by the text's own bytes at that position, so
                // masked positions never decide the comparison.
                szBuf2 = ConvertQuestionMaskedString(sMinBuffer, szBuf1, oByteEncoding);
                szBuf3 = ConvertQuestionMaskedString(sMaxBuffer, szBuf1, oByteEncoding);
            }
            else
            {
                szBuf2 = sMinBuffer;
                szBuf3 = sMaxBuffer;
            }

            // Ordinal comparison, inclusive at both ends: bounds "A?" and "C?" with text "B7"
            // become "A7" and "C7", and "B7" lies between them.
            return (string.CompareOrdinal(szBuf1, szBuf2) >= 0) && (string.CompareOrdinal(szBuf1, szBuf3) <= 0);
        }

        /// <summary>
        /// ２つの文字列を比較します
        /// </summary>
        /// <param name="sBuffer1"></param>
        /// <param name="sBuffer2"></param>
        /// <param name="bMask"></param>
        /// <returns>
        /// 文字列1が文字列2よりも大きいときは、つまり先に昇順に並べたときに文字列2が来る場合は「+」(プラス)の値。
        /// 文字列1が文字列2よりも小さいときは、つまり同じく先に昇順に並べたときに文字列1が来る場合は「-」(マイナス)の値。
        /// 文字列1と文字列2が等しいときは、「0」
        /// </returns>
        public static int CompareStringRelative(string sBuffer1, string sBuffer2, bool bMask, MLEncoding oByteEncoding)
        {
            //マスク文字を比較元の文字で置き換える
            string szBuf2 = string.Empty;
            // oByteEncoding is needed only when bMask is set, for filling the masked positions.
            if (bMask)
            {
                szBuf2 = ConvertQuestionMaskedString(sBuffer2, sBuffer1, oByteEncoding);
            }
            else
            {
                szBuf2 = sBuffer2;
            }

            // Masked positions of sBuffer2 were filled from sBuffer1, so "ab" against "a?"
            // compares "ab" with "ab" and gives 0; string.Compare uses the current culture.
            return string.Compare(sBuffer1, szBuf2);
        }

        /// <summary>
        /// 数字文字列が一致するかどうかを示す値を返します
        /// </summary>
        /// <param name="sBuffer1"></param>
        /// <param name="sBuffer2"></param>
        /// <param name="oByteEncoding"></param>
        /// <param name="bIsTrimStartEnd"></param>
        /// <param name="bIsDigitSpaceCheck"></param>
        public static bool CompareNumberEqual(string sBuffer1, string sBuffer2, MLEncoding oByteEncoding, bool bIsTrimStartEnd, bool bIsDigitSpaceCheck)
        {
            // Without an encoding the digit check cannot run, so the result is false.
            if (null == oByteEncoding)
            {
                return false;
            }

            // Null becomes "", which later counts as the number 0.
            string aString = string.IsNullOrEmpty(sBuffer1) ? string.Empty : sBuffer1;
            if (bIsTrimStartEnd)
            {
                // Trims spaces only; tabs stay.
                aString = aString.Trim(' ');
            }

            if (bIsDigitSpaceCheck)
            {
                if (false == oByteEncoding.IsDigit(aString, true))
                {
                    return false;
                }
            }

            // The mask becomes a range: '?' as 0 gives the lowest value and as 9 the highest, so
            // "1??" spans 100 to 199. sBuffer2 must not be null, since Replace is called on it
            // outside any try.
            string aMinString = sBuffer2.Replace('?', '0');
            string aMaxString = sBuffer2.Replace('?', '9');

            long nMin;
            try
            {
                // An Int64 overflow sets the lower bound to Int64.MinValue; any other parse
                // failure returns false.
                nMin = long.Parse(aMinString);
            }
            catch (OverflowException)
            {
                nMin = long.MinValue;
            }
            catch
            {
                return false;
            }

            long nMax;
            try
            {
                nMax = long.Parse(aMaxString);

            }
            catch (OverflowException)
            {
                nMax = long.MaxValue;
            }
            catch
            {
                return false;
            }

            long nStringResult;
            try
            {
                // Only the leading digits of the text count, so "123abc" is 123 and text starting
                // with no digit is 0; a leading minus is not part of the number.
                string aTempString = LibString.SpanIncluding(aString, "01234567890");
                if (string.IsNullOrEmpty(aTempString))
                {
                    nStringResult = 0;
                }
                else
                {
                    nStringResult = long.Parse(aTempString);
                }
            }
            catch (OverflowException)
            {
                // Digits beyond Int64 count as Int64.MaxValue.
                nStringResult = long.MaxValue;
            }
            catch
            {
                return false;
            }

            // Inclusive at both ends: with mask "1??", text "150" is true and "200" is false.
            if (nMin <= nStringResult)
            {
                return nMax >= nStringResult;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 文字列が範囲内に収まるかどうかを示す値を返します
        /// </summary>
        /// <param name="sBuffer"></param>
        /// <param name="sMinBuffer"></param>
        /// <param name="sMaxBuffer"></param>
        /// <param name="oByteEncoding"></param>
        public static bool CompareNumberWithinRange(string sBuffer, string sMinBuffer, string sMaxBuffer, MLEncoding oByteEncoding, bool bIsTrimStartEnd, bool bIsDigitSpaceCheck)
        {
            // Same stages as CompareNumberEqual, with separate masks for the lower and upper
            // bound.
            if (null == oByteEncoding)
            {
                return false;
            }

            string aString = string.IsNullOrEmpty(sBuffer) ? string.Empty : sBuffer;
            if (bIsTrimStartEnd)
            {
                aString = aString.Trim(' ');
            }

            if (bIsDigitSpaceCheck)
            {
                if (false == oByteEncoding.IsDigit(aString, true))
                {
                    return false;
                }
            }

            // The lower bound fills '?' with 0 and the upper bound fills '?' with 9, so "1?" and
            // "3?" span 10 to 39.
            string aMinString = sMinBuffer.Replace('?', '0');
            string aMaxString = sMaxBuffer.Replace('?', '9');

            long nMin;
            try
            {
                // An Int64 overflow sets the lower bound to Int64.MinValue; any other parse
                // failure returns false.
                nMin = long.Parse(aMinString);
            }
            catch (OverflowException)
            {
                nMin = long.MinValue;
            }
            catch
            {
                return false;
            }

            long nMax;
            try
            {
                nMax = long.Parse(aMaxString);
            }
            catch (OverflowException)
            {
                nMax = long.MaxValue;
            }
            catch
            {
                return false;
            }

            long nStringResult;
            try
            {
                string aTempString = LibString.SpanIncluding(aString, "01234567890");
                if (string.IsNullOrEmpty(aTempString))
                {
                    nStringResult = 0;
                }
                else
                {
                    nStringResult = long.Parse(aTempString);
                }
            }
            catch (OverflowException)
            {
                // Digits beyond Int64 count as Int64.MaxValue.
                nStringResult = long.MaxValue;
            }
            catch
            {
                return false;
            }

            // Inclusive at both ends: with "1?" and "3?", text "25" is true and "40" is false.
            if (nMin <= nStringResult)
            {
                return nMax >= nStringResult;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// ２つの数字文字列を比較します
        /// </summary>
        /// <param name="sBuffer1"></param>
        /// <param name="sBuffer2"></param>
        /// <returns>数字文字列1が数字文字列2よりも大きいときは「+」(プラス)の値。数字文字列1が数字文字列2よりも小さいときは「-」(マイナス)の値。数字文字列1と数字文字列2が等しいときは、「0」</returns>
        public static bool CompareNumberRelative(string sBuffer1, string sBuffer2, MLEncoding oByteEncoding, bool bIsTrimStartEnd, bool bIsDigitSpaceCheck, out int nResult)
        {
            // The return value says whether the comparison could run; the order itself comes back
            // in nResult.
            nResult = 0;
            if (null == oByteEncoding)
            {
                return false;
            }

            string aString = string.IsNullOrEmpty(sBuffer1) ? string.Empty : sBuffer1;
            if (bIsTrimStartEnd)
            {
                aString = aString.Trim(' ');
            }

            if (bIsDigitSpaceCheck)
            {
                if (false == oByteEncoding.IsDigit(aString, true))
                {
                    return false;
                }
            }

            // One mask gives both ends of a span: '?' as 0 for its lowest value and '?' as 9 for
            // its highest.
            string aMinString = sBuffer2.Replace('?', '0');
            string aMaxString = sBuffer2.Replace('?', '9');

            long nMin;
            try
            {
                nMin = long.Parse(aMinString);
            }
            catch (OverflowException)
            {
                nMin = Int64.MinValue;
            }
            catch
            {
                return false;
            }

            long nMax;
            try
            {
                nMax = long.Parse(aMaxString);
            }
            catch (OverflowException)
            {
                nMax = Int64.MaxValue;
            }
            catch
            {
                return false;
            }

            long nStringResult;
            try
            {
                string aTempString = LibString.SpanIncluding(aString, "01234567890");
                if (string.IsNullOrEmpty(aTempString))
                {
                    nStringResult = 0;
                }
                else
                {
                    nStringResult = long.Parse(aTempString);
                }
            }
            catch (OverflowException)
            {
                nStringResult = long.MaxValue;
            }
            catch
            {
                return false;
            }

            // -1 below the mask's lowest value, 0 anywhere within its span, 1 above it; mask "1?"
            // gives -1 for 9, 0 for 15 and 1 for 20.
            if (nMin > nStringResult)
            {
                nResult = -1;
                return true;
            }
            else if (nMin <= nStringResult && nMax >= nStringResult)
            {
                // Any value inside the span counts as equal to the mask.
                nResult = 0;
                return true;
            }
            else
            {
                // Only values above the span's highest value reach here.
                nResult = 1;
                return true;
            }
        }
        #endregion

        #region ページ文字列の処理

        /// <summary>印刷ページ数の出力文字列を作成して返します</summary>
        /// <param name="nNumbers">ページ要素のコレクション</param>
        /// <returns>作成したページ数文字列</returns>
        public static string GetPageString(int[] nNumbers)
        {
            // Null or empty input gives an empty string.
            if (null == nNumbers || 0 == nNumbers.Length)
            {
                return String.Empty;
            }

            // Trace: {5, 1, 2, 3, 3, 7} sorts to 1, 2, 3, 3, 5, 7 and gives "1 - 3, 5, 7".
            bool bIsStart = true;
            int iFirstPage = 0;
            int iPrevPage = 0;
            StringBuilder oResult = new StringBuilder();

            // Sorting first makes the input order irrelevant.
            IOrderedEnumerable<int> oPages = from nPageNumber
                                             in nNumbers
                                             orderby nPageNumber ascending
                                             select nPageNumber;
            foreach (int nPageNumber in oPages)
            {
                if (bIsStart)
                {
                    bIsStart = false;
                    iFirstPage = nPageNumber;
                }
                else
                {
                    // After sorting, duplicates sit next to each other and are skipped.
                    if (nPageNumber == iPrevPage)
                    {
                        continue;
                    }

                    // A gap closes the current run: a single page is written alone, a longer run
                    // as first and last joined by " - ".
                    if (iPrevPage + 1 != nPageNumber)
                    {
                        if (iFirstPage == iPrevPage)
                        {
                            if (0 < oResult.Length)
                            {
                                oResult.Append(", ");
                            }

                            oResult.Append(iFirstPage.ToString());
                        }
                        else
                        {
                            if (0 < oResult.Length)
                            {
                                oResult.Append(", ");
                            }
                            oResult.Append(string.Format("{0} - {1}", iFirstPage, iPrevPage));
                        }

                        // The page after the gap opens the next run.
                        iFirstPage = nPageNumber;
                    }
                }

                iPrevPage = nPageNumber;
            }

            // The last run is still open after the loop and is written here.
            if (!bIsStart)
            {
                if (iFirstPage == iPrevPage)
                {
                    if (0 < oResult.Length)
                    {
                        oResult.Append(", ");
                    }

                    oResult.Append(iFirstPage.ToString());
                }
                else
                {
                    if (0 < oResult.Length)
                    {
                        oResult.Append(", ");
                    }
                    oResult.Append(string.Format("{0} - {1}", iFirstPage, iPrevPage));
                }
            }

            return oResult.ToString();
        }

        /// <summary>入力されたページ数出力文字列を解析して返します</summary>
        /// <param name="sPageString">ページ番号文字列</param>
        /// <returns>解析したページ数配列</returns>
        public static int[] ParsePageString(string sPageString)
        {
            // Null or "" gives null, as does any malformed or duplicated entry.
            if (String.IsNullOrEmpty(sPageString))
            {
                return null;
            }

            int iStart;
            int iEnd;
            List<int> oPageList = new List<int>();
            // Splits on commas, then each piece on '-'; int.TryParse tolerates the spaces
            // GetPageString writes, so "1 - 3, 5" parses back to {1, 2, 3, 5}.
            foreach (string sPage in sPageString.Split(','))
            {
                // A negative page such as "-1" splits into an empty start that fails to parse.
                string[] aPageRange = sPage.Split('-');
                if (1 == aPageRange.Length)
                {
                    if (!int.TryParse(aPageRange[0], out iStart))
                    {
                        return null;
                    }

                    // A page listed twice, as in "1-3,2", makes the whole input invalid.
                    if (oPageList.Contains(iStart))
                    {
                        //重複はエラー
                        return null;
                    }

                    oPageList.Add(iStart);
                }
                else if (2 == aPageRange.Length)
                {
                    if (!int.TryParse(aPageRange[0], out iStart))
                    {
                        return null;
                    }

                    if (!int.TryParse(aPageRange[1], out iEnd))
                    {
                        return null;
                    }

                    // A reversed range such as "5-3" adds no pages and is not reported as an
                    // error.
                    if (iStart <= iEnd)
                    {
                        for (int iIndex = iStart; iIndex <= iEnd; iIndex++)
                        {
                            if (oPageList.Contains(iIndex))
                            {
                                //重複はエラー
                                return null;
                            }

                            oPageList.Add(iIndex);
                        }
                    }
                }
                else
                {
                    // More than one '-' in a piece, as in "1-2-3", is malformed.
                    return null;
                }
            }

            // Pages come back sorted ascending, whatever order the text gave them in.
            return (from nPageNumber
                    in oPageList
                    orderby nPageNumber ascending
                    select nPageNumber).ToArray();
        }

        #endregion

        #region {数値、N進数}表記変換

        /// <summary>int値からN進数表記への変換処理</summary>
        /// <param name="nValue">変換するint値を格納する変数</param>
        /// <param name="sp">変換先の進数</param>
        /// <returns>N進数表記</returns>
        public static String IntToN(int nValue, int sp)
        {
            // Bases 2, 8, 10 and 16 use Convert.ToString; other bases go through ByteToN, and sp
            // must be at least 2 for its digit loop to end.
            switch (sp)
            {
                case 16:
                    // Convert.ToString writes negative values as two's complement for base 16, so
                    // -1 gives FFFFFFFF after upper-casing.
                    return Convert.ToString(nValue, sp).ToUpper();
                case 10:
                    // Base 10 keeps the sign: -1 gives "-1".
                    return Convert.ToString(nValue, sp);
                case  8:
                case  2:
                    return Convert.ToString(nValue, sp).ToUpper();
                default:
                    break;
            }

            // For other bases the Int32 bits are reread as unsigned, so a negative value is
            // written as its unsigned 32-bit equivalent.
            return ByteToN(BitConverter.GetBytes(nValue), sp);
        }

        /// <summary>N進数表記からint変換処理</summary>
        /// <param name="s">変換するN進数表記の値を格納する変数</param>
        /// <param name="sp">変換元の進数</param>
        /// <returns>変換したint値</returns>
        public static Int32 NToInt(String s, int sp)
        {
            // Each standard base trims the text first and parses with Convert.ToInt32.
            switch (sp)
            {
                case 16:
                    // Convert.ToInt32 with base 16 takes up to 32 bits as two's complement, so
                    // "FFFFFFFF" gives -1.
                    return Convert.ToInt32(s.Trim().ToUpper(), sp);
                case 10:
                    // Base 10 uses normal signed parsing, so "-5" gives -5.
                    return Convert.ToInt32(s.Trim().ToUpper(), sp);
                case  8:
                case  2:
                    return Convert.ToInt32(s.Trim().ToUpper(), sp);
                default:
                    break;
            }

            // Other bases are decoded to an unsigned 32-bit pattern by NToByte and reread as
            // Int32, mirroring IntToN.
            return BitConverter.ToInt32(NToByte(s, sp), 0);
        }
        #endregion

        #region 文字列の切り出し
        /// <summary>先頭から指定の文字が続く部分を取り出す</summary>
        /// <param name="sTarget">探索取り出し文字列</param>
        /// <param name="sChars">探索文字列</param>
        /// <returns>取り出した文字列</returns>
        public static String SpanIncluding(String sTarget, String sChars)
        {
            // Returns the longest prefix made only of chars in sChars: "123abc" with the digit set
            // gives "123", "abc" gives "", and an all-matching string is returned whole.
            for (int nIndex = 0; nIndex < sTarget.Length; nIndex++)
            {
                if (-1 == sChars.IndexOf(sTarget[nIndex]))
                {
                    if (nIndex == 0)
                    {
                        return String.Empty;
                    }
                    else
                    {
                        return sTarget.Substring(0, nIndex);
                    }
                }
            }

            return sTarget;
        }
        #endregion

        #region 文字列の切り出しにByteEncodingで、文字コードを使用する

        /// <summary>指定された文字エンコーディングを取得</summary>
        /// <param name="eEncodingType">エンコード種別を格納する変数</param>
        /// <returns>System.Text.Encodingを取得する</returns>
        public static Encoding GetEncoding(EnumEncodingType eEncodingType)
        {
            // Enum values not listed fall back to Encoding.Default, the same result as ANSI.
            Encoding oEncoding = Encoding.Default;
            switch (eEncodingType)
            {
                    //UTF-16LE
                case EnumEncodingType.Unicode:
                    oEncoding = Encoding.Unicode;
                    break;
                    //UTF-8
                case EnumEncodingType.UTF_8:
                    oEncoding = Encoding.UTF8;
                    break;
                    //システムの既定Windowsコードページに対応するEncodingを取得する。
                case EnumEncodingType.ANSI:
                    oEncoding = Encoding.Default;
                    break;
            }

            return oEncoding;
        }

        /// <summary>
        /// 一つの文字を一つのバイトとしてカウントするのではなく、
        /// バイト数でカウントしてStartIndexから末尾までを切り出す関数(左から数える)
        /// </summary>
        /// <param name="Data">切り出す文字列</param>
        /// <param name="StartIndex">取り出す最初の文字の位置</param>
        /// <param name="ByteEncoding">対象文字列のエンコード</param>
        public static String SubString(String Data, int StartIndex, Encoding ByteEncoding)
        {
            // The length is the byte count left after StartIndex, so everything from that byte
            // position to the end is taken.
            return SubString(Data, StartIndex, ByteEncoding.GetByteCount(Data) - StartIndex, ByteEncoding);
        }

        /// <summary>
        /// 一つの文字を一つのバイトとしてカウントするのではなく、バイト数でカウントしてStartIndexからLengthだけを切り出す関数(左から数える)
        /// </summary>
        /// <param name="Data">切り出す文字列</param>
        /// <param name="StartIndex">取り出す最初の文字の位置</param>
        /// <param name="Length">切り出す長さ</param>
        /// <param name="ByteEncoding">対象文字列のエンコード</param>
        public static String SubString(String Data, int StartIndex, int Length, Encoding ByteEncoding)
        {
            // Byte positions come from ByteEncoding.GetByteCount per char, and no character is
            // ever split.
            StringBuilder sb = new StringBuilder();

            //nullか空ならそのまま""を返す
            if (String.IsNullOrEmpty(Data))
            {
                return String.Empty;
            }

            // retLen counts bytes charged against Length, nowByteLen is the byte offset of the
            // current char.
            int retLen = 0;
            int nowByteLen = 0;
            foreach (char cData in Data)
            {
                //すでに返す文字列の長さが取得したい長さに達していた場合は終了
                if (retLen >= Length)
                {
                    break;
                }

                //文字のバイト数を取得する
                int byteLen = String.IsNullOrEmpty(cData.ToString()) ? 0 : ByteEncoding.GetByteCount(cData.ToString());

                //文字位置が取得開始位置よりも前なら次の文字に移る
                if (nowByteLen + byteLen - 1 < StartIndex)
                {
                    // Chars ending before StartIndex are skipped, only advancing the byte offset.
                    nowByteLen += byteLen;
                }
                //文字位置が取得開始位置以降ならそのまま文字を代入
                else
                {
                    // Single-byte chars are taken as they come; Length is checked again at the top
                    // of the next pass.
                    if (byteLen < 2)
                    {
                        sb.Append(cData);
                        retLen += byteLen;
                        nowByteLen += byteLen;
                    }
                    //バイト数が2以上の文字を途中から取得させない調整を行う
                    else
                    {
                        // A multi-byte char straddling StartIndex is dropped, and retLen is
                        // charged the gap from its start to StartIndex; in UTF-16, "AB" with
                        // StartIndex 1 and Length 4 skips A, charges 1 byte and returns "B".
                        if (nowByteLen < StartIndex)
                        {
                            retLen += StartIndex - nowByteLen;
                            nowByteLen += byteLen;
                        }
                        else
                        {
                            // A multi-byte char that would push past Length is left out and the
                            // scan stops.
                            if (retLen + byteLen > Length)
                            {
                                break;
                            }
                            else
                            {
                                sb.Append(cData);
                                retLen += byteLen;
                                nowByteLen += byteLen;
                            }
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>コントロールコード文字のみ抽出する</summary>
        /// <returns>コントロールコード文字一覧</returns>
        private static List<char> GetSuppotedControlCode()
        {
            // A new list is built on every call, so callers may change it freely.
            return new List<char>(new char[] { 
                Const.ControlCharacter.CRCode,
                Const.ControlCharacter.LFCode,
                Const.ControlCharacter.TabCode
            });
            //空白だけはコントロールコードに含めない。
        }
        #endregion

        #region 基本型値への変換補助処理
        /// <summary>指定した文字列が?のみで構成されているかどうかを示す値を返します</summary>
        /// <param name="sMaskedString">ワイルドカード文字を使用できる文字列を格納する変数</param>
        /// <returns>?のみで構成されている場合はｔｒｕｅ。それ以外の場合はｆａｌｓｅ</returns>
        private static bool IsQuestionCharacterOnly(string sMaskedString)
        {
            // Null or "" is not all-'?', so an empty mask goes through the full matching paths of
            // the callers.
            if (string.IsNullOrEmpty(sMaskedString))
            {
                return false;
            }

            foreach (char cResult in sMaskedString)
            {
                if (!cResult.Equals('?'))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>指定した文字列中の?を基本文字列の同じ位置の文字で置き換えて返します</summary>
        /// <param name="sMaskedString">ワイルドカード文字を使用できる文字列を格納する変数</param>
        /// <param name="sBaseString">基本文字列を格納する変数</param>
        /// <returns>置き換えた文字列</returns>
        private static String ConvertQuestionMaskedString(String sMaskedString, String sBaseString, MLEncoding oByteEncoding)
        {
            // Works on encoded bytes: each '?'-sized span in the mask takes the base's bytes at
            // the same offset, and the result is decoded with the same encoding.
            byte[] aResultByte = null;
            byte[] aMaskedByte = oByteEncoding.Encoding.GetBytes(sMaskedString);
            byte[] aBaseByte = oByteEncoding.Encoding.GetBytes(sBaseString);
            byte[] aQuestionByte = oByteEncoding.Encoding.GetBytes("?");
            if (aMaskedByte == null || aBaseByte == null || aQuestionByte == null)
            {
                return String.Empty;
            }

            // Each pass covers one span, either one '?' or the same number of ordinary mask bytes.
            for (int i1ByteCodeIndex = 0; i1ByteCodeIndex < aMaskedByte.Length; i1ByteCodeIndex++)
            {
                bool bIsNextByte = false;
                int n1ByteCodeLength = 0;
                try
                {
                    for (int i1ByteCodeLength = 0; i1ByteCodeLength < aQuestionByte.Length; i1ByteCodeLength++)
                    {
                        if (i1ByteCodeIndex >= aMaskedByte.Length)
                        {
                            bIsNextByte = false;
                            break;
                        }
                        bIsNextByte = (i1ByteCodeLength == 0 || bIsNextByte) && ((i1ByteCodeIndex + i1ByteCodeLength) < aMaskedByte.Length) && (aMaskedByte[i1ByteCodeIndex + i1ByteCodeLength] == aQuestionByte[i1ByteCodeLength]);

                        if (1 <= i1ByteCodeLength)
                        {
                            n1ByteCodeLength++;
                        }
                    }

                    byte[] aTempByte;
                    // A base too short to supply the span leaves the mask bytes in place; in a
                    // one-byte encoding, mask "A??" over base "BC" gives "AC?".
                    if (bIsNextByte && ((i1ByteCodeIndex + n1ByteCodeLength) < aBaseByte.Length))
                    {
                        aTempByte = new byte[1 + n1ByteCodeLength];
                        Buffer.BlockCopy(aBaseByte, i1ByteCodeIndex, aTempByte, 0, 1 + n1ByteCodeLength);
                    }
                    else
                    {
                        // Non-'?' spans copy the mask's own bytes unchanged.
                        aTempByte = new byte[1 + n1ByteCodeLength];
                        Buffer.BlockCopy(aMaskedByte, i1ByteCodeIndex, aTempByte, 0, 1 + n1ByteCodeLength);
                    }

                    // The first span starts the result; later spans are appended with Concat.
                    if (null == aResultByte)
                    {
                        aResultByte = aTempByte;
                    }
                    else
                    {
                        aResultByte = aResultByte.Concat(aTempByte).ToArray();
                    }
                }
                finally
                {
                    // Runs on every exit from the try, so the index always skips the extra bytes
                    // of the span.
                    i1ByteCodeIndex += n1ByteCodeLength;
                }
            }

            if (null != aResultByte)
            {
                // Decoding with the same encoding turns the spliced bytes back into text.
                return oByteEncoding.Encoding.GetString(aResultByte);
            }
            else
            {
                return String.Empty;
            }
        }
        #endregion

        #region NToByte~ByteToN
        /// <summary>byte値からN進数表記への変換処理</summary>
        /// <param name="bValue">bytetype</param>
        /// <param name="sp">変換先の進数</param>
        /// <returns>stringtype</returns>
        private static String ByteToN(Byte[] bValue, int sp)
        {
            // The four bytes are read as UInt32 into a long, so the value is never negative here.
            long nValue = BitConverter.ToUInt32(bValue, 0);

            char[] sp_char = getChar(sp);
            String s = string.Empty;

            while (true)
            {
                // A value below the base is its own last digit, so 0 yields "0".
                if (nValue < sp)
                {
                    s = sp_char[nValue] + s;
                    break;
                }
                // Digits come out least significant first and are prepended: 10 in base 3 gives 1,
                // then 0, then 1, which is "101".
                long nDigit = nValue % sp;
                nValue /= sp;
                s = sp_char[nDigit] + s;
            }

            return s;
        }

        /// <summary>N進数表記からbyte値に変換処理</summary>
        /// <param name="s">stringtype</param>
        /// <param name="sp">変換元の進数</param>
        private static Byte[] NToByte(String s, int sp)
        {
            // Accepts lowercase digits by upper-casing after trimming.
            s = s.Trim();
            s = s.ToUpper();
            char[] sp_char = getChar(sp);
            long nResult = 0;
            int j = s.Length;
            int nIndex = 0;
            int i;
            for (i = j - 1; 0 <= i; i--)
            {
                //桁の位置から倍数値算出
                nIndex = j - i - 1;
                char c = s[i];
                // The digit's value is its index in the alphabet from getChar.
                int x = Array.IndexOf(sp_char, c);
                if (x < 0)
                {
                    // A char outside the base's alphabet throws IndexOutOfRangeException.
                    throw new System.IndexOutOfRangeException();
                }

                // Adds digit times sp raised to its position from the right: "101" in base 3 gives
                // 1*9 + 0*3 + 1 = 10.
                nResult += x * (long)Math.Pow(sp, nIndex);
            }

            //32ビットを超える場合はオーバーフロー
            if ((nResult & ~(long)uint.MaxValue) != 0)
            {
                // Any bit above the low 32 means the value does not fit UInt32, and
                // OverflowException is thrown.
                throw new System.OverflowException();
            }

            UInt32 nValue = (UInt32)(nResult & uint.MaxValue);
            // Bytes come out in BitConverter's host order, which BitConverter.ToInt32 in NToInt
            // reads back the same way.
            Byte[] b = BitConverter.GetBytes(nValue);

            return b;
        }

        /// <summary>NToByteとByteToN変換に使用する桁文字の配列を作成する</summary>
        /// <param name="nCount">進数</param>
        /// <returns>桁文字配列</returns>
        private static char[] getChar(int nCount)
        {
            // Builds the digit alphabet for base nCount: characters 0 to 9 for the first ten
            // positions, then A, B and so on, so base 12 gives 0 to 9, A and B.
            char[] c = new char[nCount];
            for (int i = 0; i < 10 && i < nCount; i++)
            {
                c[i] = (char)(48 + (char)i);
            }
            // Letters are added only for bases above ten.
            if (nCount > 10)
            {
                for (int i = 0; i < nCount - 10; i++)
                {
                    c[i + 10] = (char)(65 + (char)i);
                }
            }
            return c;
        }
        #endregion
    }
}
