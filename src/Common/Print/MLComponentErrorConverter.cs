/*
 * Turns a printing error code string into the integer code the component layer uses. A code that
 * starts with "Cmp" carries its number directly, and that number is parsed from the digits after
 * the prefix. Any other code is looked up in a fixed table, and a code missing from the table
 * comes back as 202. Every Const.Error string has the "Cmp" form, so each one goes through the
 * parsing branch and never reaches the table.
 */
using TELRIVIA.MLV5.Common.Print;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 印刷エラーコードをコンポーネントのエラーコードに変換する
    /// </summary>
    internal sealed class MLComponentErrorConverter
    {
        #region 固定値
        /// <summary>固定値</summary>
        public class Const
        {
            /// <summary>エラーメッセージ</summary>
            public struct Error
            {
                /// <summary>ローカル変数が見つかりません</summary>
                public const string FindLocalVariable = "Cmp00000320";
                /// <summary>グローバル変数が見つかりません</summary>
                public const string FindGlobalVariable = "Cmp00000321";
                /// <summary>シーケンス異常</summary>
                public const string InvalidSequence = "Cmp00000800";
                /// <summary>枚数単位印刷でないコマンドを異常です。</summary>
                public const string MultiSheetQty = "Cmp00000801";
                /// <summary>
                /// Like the other constants here, this code has the Cmp prefix, so
                /// ConvertPrintError parses its digits and returns 803.
                /// </summary>
                public const string Formoverlay = "Cmp00000803";
                /// <summary>グローバル定義のファイルバージョンが上位互換がありません。</summary>
                public const string InvalidGlobalFileVersion = "Cmp00000062";
                /// <summary>本紙データのファイルバージョンが上位互換がありません。</summary>
                public const string InvalidHeadFileVersion = "Cmp00000063";
                /// <summary>後紙データのファイルバージョンが上位互換がありません。</summary>
                public const string InvalidTailFileVersion = "Cmp00000064";
                /// <summary>メイン変数データのファイルバージョンが上位互換がありません。</summary>
                public const string InvalidTableFileVersion = "Cmp00000065";
                /// <summary>チェック変数データのファイルバージョンが上位互換がありません。</summary>
                public const string InvalidCheckTableFileVersion = "Cmp00000066";
            }
        }
        #endregion

        /// <summary>
        ///　エラーコードをMLcomponentが理解するエラーコードに変換する
        /// </summary>
        /// <param name="sError"></param>
        /// <returns></returns>
        public static int ConvertPrintError(string sError)
        {
            // Requiring more than three characters keeps Substring(0, 3) in range and leaves
            // digits to parse. "Cmp" alone, an empty string and a lower-case "cmp00000800" all
            // fail this ordinal, case-sensitive test, fall to the table and yield 202. A null
            // argument throws on the Length access.
            if (sError.Length > 3 && sError.Substring(0, 3) == "Cmp")
            {
                // Everything after the prefix must be an integer that int.Parse accepts, or a
                // FormatException or OverflowException escapes to the caller. Leading zeros are
                // dropped, so "Cmp00000320" gives 320 and "Cmp00000062" gives 62.
                return int.Parse(sError.Substring(3));
            }
            // Codes must match the full string exactly, with case. Many codes share a suffix under
            // a "Wrn" and an "Err" prefix and map to the same number; for example "Wrn06010102"
            // and "Err06010102" both give 403. Changing one entry of such a pair without its
            // partner makes the two diverge.
            switch (sError)
            {

                case @"Wrn00000001": return 202;
                case @"Err01000001": return 202;
                case @"Err02000001": return 202;
                case @"Wrn02000002": return 202;
                // C# has no octal literals, so 051 here is plain decimal 51, the same value as in
                // the next case.
                case @"Wrn02000003": return 051;
                case @"Err02000004": return 051;
                // Err02000104 differs from Err02000004 in one digit yet maps to 151 instead of 51,
                // so entries are told apart only by the whole string.
                case @"Err02000104": return 151;
                case @"Err02000201": return 202;
                case @"Err03010001": return 101;
                case @"Err03010101": return 152;
                case @"Err03020001": return 102;
                case @"Err03020101": return 153;
                case @"Err04010101": return 100;
                case @"Err04010102": return 103;
                case @"Err04010103": return 100;
                case @"Err05010001": return 202;
                case @"Err06010101": return 303;
                case @"Err06010102": return 403;
                case @"Wrn06010102": return 403;
                case @"Err06010103": return 403;
                case @"Wrn06010103": return 403;
                case @"Err06010104": return 404;
                case @"Wrn06010104": return 404;
                case @"Err06010105": return 403;
                case @"Wrn06010105": return 403;
                case @"Err06010201": return 202;
                case @"Err06010301": return 202;
                case @"Err06010401": return 413;
                case @"Wrn06010401": return 413;
                case @"Err06010501": return 408;
                case @"Wrn06010501": return 408;
                case @"Err06010601": return 408;
                case @"Wrn06010601": return 408;
                case @"Err06010701": return 409;
                case @"Wrn06010701": return 409;
                case @"Err06010801": return 202;
                case @"Err06010901": return 202;
                case @"Err06011001": return 202;
                case @"Err06011101": return 411;
                case @"Err06020101": return 400;
                case @"Wrn06020101": return 400;
                case @"Err06020102": return 400;
                case @"Err06020103": return 400;
                case @"Wrn06020103": return 400;
                case @"Err06020201": return 400;
                case @"Wrn06020201": return 400;
                case @"Err06020202": return 400;
                case @"Wrn06020202": return 400;
                case @"Err06020203": return 300;
                case @"Err06020204": return 400;
                case @"Wrn06020204": return 400;
                case @"Err06020301": return 400;
                case @"Wrn06020301": return 400;
                case @"Err06020302": return 400;
                case @"Wrn06020302": return 400;
                case @"Err06020303": return 400;
                case @"Err06020304": return 400;
                case @"Err06020305": return 400;
                case @"Err06020306": return 302;
                case @"Err06020307": return 400;
                case @"Err06020308": return 400;
                case @"Err06030101": return 301;
                case @"Err06030201": return 308;
                case @"Err06040101": return 304;
                case @"Err06040102": return 405;
                case @"Wrn06040102": return 405;
                case @"Err06040201": return 406;
                case @"Wrn06040202": return 406;
                case @"Err06040301": return 306;
                case @"Err06040302": return 407;
                case @"Wrn06040302": return 407;
                case @"Err06040401": return 410;
                case @"Err06040402": return 410;
                case @"Wrn06040402": return 410;
                case @"Err06050101": return 310;
                case @"Err06050102": return 309;
                case @"Err06050103": return 310;
                case @"Err06050201": return 309;
                case @"Err06050202": return 309;
                case @"Err06050203": return 307;
                case @"Err06050301": return 202;
                case @"Err06050401": return 202;
                case @"Err06050501": return 202;
                case @"Err06050601": return 309;
                case @"Err06060101": return 430;
                case @"Wrn06060101": return 430;
                case @"Err06060202": return 431;
                case @"Err06070101": return 432;
                case @"Err07010001": return 202;
                case @"Wrn07010101": return 320;
                case @"Err07010101": return 320;
                case @"Wrn07010102": return 414;
                case @"Err07010103": return 154;
                case @"Err07010104": return 450;
                // Results are not unique per code: 600 comes from both Err07020101 and
                // Err09020003, and 601 from Err07030101, Err07040101 and Err07050101. A result
                // therefore cannot be mapped back to a single source code.
                case @"Err07020101": return 600;
                case @"Err07020102": return 410;
                case @"Wrn07020102": return 410;
                case @"Err07020103": return 470;
                case @"Err07020104": return 471;
                case @"Err07020105": return 472;
                case @"Err07020106": return 473;
                case @"Err07030101": return 601;
                case @"Err07030102": return 410;
                case @"Wrn07030102": return 410;
                case @"Err07040101": return 601;
                case @"Err07050101": return 601;
                case @"Wrn07060101": return 330;
                case @"Err07060101": return 330;
                case @"Wrn07060102": return 333;
                case @"Err07060102": return 333;
                case @"Wrn07060103": return 332;
                case @"Err07060103": return 332;
                case @"Err08000001": return 806;
                case @"Err09010001": return 202;
                case @"Err09010099": return 202;
                case @"Err09020001": return 202;
                case @"Err09020002": return 202;
                case @"Err09020003": return 600;
                case @"Err09020004": return 202;
                case @"Err09020005": return 202;
                case @"Err09020006": return 333;
                case @"Wrn09020007": return 333;
                case @"Err09020008": return 333;
                case @"Err09020009": return 610;
                case @"Wrn09020010": return 610;
                case @"Err09020011": return 202;
                case @"Wrn09020012": return 611;
                case @"Err09020099": return 202;
                case @"Err09030001": return 202;
                case @"Err09030099": return 202;
                case @"Err09040001": return 202;
                case @"Err10000001": return 202;
                case @"Wrn11000001": return 202;
                case @"Wrn12010001": return 110;
                case @"Wrn12020001": return 111;
                case @"Wrn13000001": return 202;
                case @"Wrn13000002": return 202;
                case @"Wrn99000001": return 202;

                // Unlisted codes return 202, the same value many listed codes map to, so the
                // result alone cannot tell an unknown code from those.
                default:
                    return 202;
            }

        }
    }
}
