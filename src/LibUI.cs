using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Win32APIs;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace TELRIVIA.MLV5
{
    /// <summary>ユーザーインターフェースに関連するメソッドを集にたクラス</summary>
    public sealed class LibUI
    {
        /// <summary>
        /// Nests the resource key strings in structs so a key is written as
        /// Const.ResourceKeys.Group.Name; each value is its struct name and member name joined by a
        /// dot.
        /// </summary>
        private class Const
        {
            public struct ResourceKeys
            {
                public struct ApplicationFile
                {
                    public const string Filter = "ApplicationFile.Filter";
                    public const string AllowExtension = "ApplicationFile.AllowExtension";
                }

                public struct LoadImageFile
                {
                    public const string Filter = "LoadImageFile.Filter";
                    public const string AllowExtension = "LoadImageFile.AllowExtension";
                }

                public struct MessageBoxText
                {
                    public const string NotSupprImageFile = "MessageBoxText.NotSupprImageFile";
                    public const string NotSupprApplicationFile = "MessageBoxText.NotSupprApplicationFile";
                    public const string ValidatePathMaxLengthError = "MessageBoxText.ValidatePathMaxLengthError";
                    public const string ValidateStringMinLengthError = "MessageBoxText.ValidateStringMinLengthError";
                    public const string ValidateStringMaxLengthError = "MessageBoxText.ValidateStringMaxLengthError";
                    public const string ValidateEmpty = "MessageBoxText.ValidateEmpty";
                    public const string ValidateMinLengthError = "MessageBoxText.ValidateMinLengthError";
                    public const string ValidateMaxLengthError = "MessageBoxText.ValidateMaxLengthError";
                    public const string ValidateLengthError = "MessageBoxText.ValidateLengthError";
                    public const string ValidateLength2Error = "MessageBoxText.ValidateLength2Error";
                    public const string ValidateEvenLengthError = "MessageBoxText.ValidateEvenLengthError";
                    public const string ValidateEvenLengthWithCheckDigitError = "MessageBoxText.ValidateEvenLengthWithCheckDigitError";
                    public const string ValidateNumberError = "MessageBoxText.ValidateNumberError";
                    public const string ValidateDataError = "MessageBoxText.ValidateDataError";
                    public const string ValidateTypeError = "MessageBoxText.ValidateTypeError";
                    public const string ValidateMinValueError = "MessageBoxText.ValidateMinValueError";
                    public const string ValidateMaxValueError = "MessageBoxText.ValidateMaxValueError";
                    public const string OutOfDigitsAfterDecimalPoint = "MessageBoxText.OutOfDigitsAfterDecimalPoint";
                    public const string ValidateNoExist = "MessageBoxText.ValidateNoExist";
                }

                public struct SaveImageFile
                {
                    public const string Filter = "SaveImageFile.Filter";
                    public const string AllowExtension = "SaveImageFile.AllowExtension";
                }
            }
        }

        #region #Method
        //----------------------------------------------------------------------
        /// <summary>
        /// bValue の値が true の場合、sTureKeyName 設定された文字列リソースを返す。
        /// false の場合、sFalseKeyName 設定された文字列リソースを返す。
        /// </summary>
        /// <returns>文字列リソース</returns>
        public static string GetStringBoolResource(System.Windows.FrameworkElement oFrameworkElement, bool bValue, string sTureKeyName, string sFalseKeyName)
        {
            // FindResource searches the element's resource tree and then the application
            // resources, and throws if the key is found nowhere; the as cast yields null when the
            // entry exists but is not a string. Only the key picked by bValue is looked up, so the
            // other key may be missing without any error.
            return (bValue == true) ? (oFrameworkElement.FindResource(sTureKeyName) as string) : (oFrameworkElement.FindResource(sFalseKeyName) as string);
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// バーコードデータの再チェック.
        /// </summary>
        /// <remarks>
        /// ｴﾝｺｰﾃﾞｨﾝｸﾞ前なので、ｲﾝｻｰﾄされているｺﾏﾝﾄﾞ文字も文字列に入っている可能性あり
        /// </remarks>
        /// <param name="data">ﾃﾞｰﾀ</param>
        /// <param name="itemName">項目名</param>
        /// <param name="barcode">ﾊﾞｰｺｰﾄﾞ</param>
        /// <param name="encoding">ｴﾝｺｰﾃﾞｨﾝｸﾞ</param>
        /// <param name="bIsEditMode">編集中か？</param>
        public static void ValidateSymbolData(byte[] data, string itemName, TELRIVIA.MLV5.Common.Design.Data.Barcode barcode,
                    System.Text.Encoding encoding, bool bIsEditMode)
        {
            // A null array is treated as empty, so every length test below runs on zero; types
            // with a minimum length then throw, and digit-only types with no lower bound, such as
            // the non-expanded GS1 DataBar group, fail on the digit test instead.
            if (data == null)
            {
                data = new byte[0];
            }

            // All length limits in this method count encoded bytes, not characters, so with a
            // multi-byte encoding one character can count as more than one unit.
            int nDataLength = data.Length;

            // bCheckChar ends true only when the decoded string is non-empty and every character
            // passes Char.IsNumber; an empty string leaves it false, so digit-only types reject
            // empty data even where no length test would. Char.IsNumber accepts any Unicode number
            // category, such as full-width digits, not only ASCII 0 to 9.
            System.Boolean bCheckChar = false;
            // The string is decoded once here and reused by every case that has a digit test; it
            // plays no part in the length tests.
            String sNewString = encoding.GetString(data);
            foreach (char c in sNewString)
            {
                if (Char.IsNumber(c))
                {
                    bCheckChar = true;
                }
                else
                {
                    bCheckChar = false;
                    // Stops at the first non-numeric character, so a later digit cannot set the
                    // flag back to true.
                    break;
                }
            }

            // Each case tests only the rules for its own symbol type, and a type with no case here
            // passes without any check.
            switch (barcode.BarcodeType)
            {
                // EAN13/JAN13
                case EnumSymbolTypes.JanEan13:

                    // チェックデジットが無しの場合には値はfalseであり、if分は実行しません。
                    // チェックデジット有りの場合には、編集状態は（デザイン入力中）、
                    // 入力（XXX文字）時、XXX=13-1（最後の文字はチェックデジットのため）、判断し、if分は実行しません。
                    // オブジェクトを選択するときは表示し、システム初期値の13文字で判断します。。
                    int nLengthWith = 13;
                    // With a check digit type set and bIsEditMode true, the user types the data
                    // without its final check digit, so the required length drops from 13 to 12;
                    // outside edit mode, or with no check digit, exactly 13 bytes are required.
                    // Example: 12 digits pass in edit mode with a check digit, and the same 12
                    // digits fail when the object is only selected.
                    if (barcode.CheckDigitType != EnumCheckDigitType.None)
                    {
                        if (bIsEditMode)
                        {
                            nLengthWith -= 1;
                        }
                    }

                    if (nDataLength != nLengthWith)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }

                    break;

                // EAN8/JAN8
                case EnumSymbolTypes.JanEan8:

                    // チェックデジットが無しの場合には値はfalseであり、if分は実行しません。
                    // チェックデジット有りの場合には、編集状態は（デザイン入力中）、
                    // 入力（XXX文字）時、XXX=8-1（最後の文字はチェックデジットのため）、判断し、if分は実行しません。
                    // オブジェクトを選択するときは表示し、システム初期値の8文字で判断します。。
                    int nLengthWith_2 = 8;
                    // Same rule as EAN13 with a base of 8: 7 bytes in edit mode with a check digit
                    // set, otherwise exactly 8, and digits only in both states.
                    if (barcode.CheckDigitType != EnumCheckDigitType.None)
                    {
                        if (bIsEditMode)
                        {
                            nLengthWith_2 -= 1;
                        }
                    }

                    if (nDataLength != nLengthWith_2)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }

                    break;

                // Codabar/NW7
                // TELRIVIA Codabar/TELRIVIA NW7
                // Short Codabar/Short NW7
                // KA15以上: TELRIVIA Codabarは2文字以上ないと印字されない為
                // KA15以上: Codabar属性でスタート文字を設定した時に必ずCDが表示されるには最低でも5文字必要になる為
                case EnumSymbolTypes.Codabar:
                case EnumSymbolTypes.ShortCodabar:
                // The three Codabar types share one test of at least one byte; no digit test is
                // made here, so letters and symbols pass.
                case EnumSymbolTypes.SatocCodabar:

                    int nMinLength = 1;
                    if (nDataLength < nMinLength)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // Code39
                case EnumSymbolTypes.Code39:

                    // Code39 also needs only one byte and accepts any characters.
                    int nMinLength_2 = 1;
                    if (nDataLength < nMinLength_2)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // Itf
                case EnumSymbolTypes.Itf:

                    // チェックデジットが無しの場合には値はfalseであり、if分は実行しません。
                    // チェックデジット有りの場合には、編集状態は（デザイン入力中）、
                    // 入力（XXX文字）時、XXX=2-1（最後の文字はチェックデジットのため）、nEvenNumberLength = 1を指定し、判断、nEvenNumberLength == 0 判断は実行しません。
                    // オブジェクトを選択するときは表示し、システム初期値の2文字、nEvenNumberLength = 0と判断します。
                    int nMinLengthITF = 2;
                    // ITF checks the parity of the length as well as its minimum: normally the
                    // length must be even and at least 2, while in edit mode with a check digit
                    // the typed data lacks the digit, so it must be odd and at least 1. Example: 5
                    // digits pass in edit mode with a check digit (5 % 2 == 1) but fail on
                    // selection, where an even count such as 6 is needed.
                    int nEvenNumberLength = 0;
                    if (barcode.CheckDigitType != EnumCheckDigitType.None)
                    {
                        if (bIsEditMode)
                        {
                            nMinLengthITF = 1;
                            nEvenNumberLength = 1;
                        }
                    }

                    if (nDataLength < nMinLengthITF)
                    {
                        throw new ArgumentException();
                    }
                    if ((nDataLength % 2) != nEvenNumberLength)
                    {
                        throw new ArgumentException();
                    }

                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // Industrial 2 of 5
                case EnumSymbolTypes.Industrial2of5:

                // Matrix 2 of 5
                case EnumSymbolTypes.Matrix2of5:
                    // Industrial and Matrix 2 of 5 share this case through fall-through: at least
                    // one byte, digits only.
                    int nMinLength_3 = 1;
                    if (nDataLength < nMinLength_3)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // Code93
                case EnumSymbolTypes.Code93:

                    // チェックデジットが無しの場合には値はfalseであり、if分は実行しません。
                    // チェックデジット有りの場合には、編集状態は（デザイン入力中）、
                    // 入力（XXX文字）時、XXX=1-1（最後の文字はチェックデジットのため）、nEvenNumberLength = 0を指定し、判断、nEvenNumberLength == 0 判断は実行しません。
                    // オブジェクトを選択するときは表示し、システム初期値の1文字、nEvenNumberLength = 0と判断します。
                    int nMinLength_4 = 1;
                    // Code93 allows 1 to 99 bytes; in edit mode with a check digit both bounds
                    // drop by one, to 0 and 98, so empty data passes the length test there. No
                    // digit test is made for Code93.
                    int nMaxLength = 99;
                    if (barcode.CheckDigitType != EnumCheckDigitType.None)
                    {
                        if (bIsEditMode)
                        {
                            nMinLength_4 = nMinLength_4 - 1;
                            nMaxLength = nMaxLength - 1;
                        }
                    }
                    if (nDataLength < nMinLength_4)
                    {
                        throw new ArgumentException();
                    }
                    if (nDataLength > nMaxLength)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // Code128
                case EnumSymbolTypes.Code128:

                    // For code set C the data must be an even number of bytes, at least 2, with no
                    // digit test here; code sets A and B need only one byte. Neither the check
                    // digit type nor edit mode changes these limits.
                    if (barcode.CharSet == EnumCharSet.CodeC)
                    {
                        // コードセットCの場合
                        int nMinLength_5 = 2;
                        int nEvenNumberLength_2 = 0;
                        if (nDataLength < nMinLength_5)
                        {
                            throw new ArgumentException();
                        }
                        if ((nDataLength % 2) != nEvenNumberLength_2)
                        {
                            throw new ArgumentException();
                        }
                    }
                    else
                    {
                        // コードセットA,Bの場合
                        int nMinLength_6 = 1;
                        if (nDataLength < nMinLength_6)
                        {
                            throw new ArgumentException();
                        }
                    }

                    break;

                // カスタマバーコード
                case EnumSymbolTypes.CustomerBarcode:

                    // Customer barcode data must be 1 to 13 bytes of any characters.
                    int nMinLength_7 = 1;
                    int nMaxLength_2 = 13;
                    if (nDataLength < nMinLength_7)
                    {
                        throw new ArgumentException();
                    }
                    if (nDataLength > nMaxLength_2)
                    {
                        throw new ArgumentException();
                    }

                    break;

                case EnumSymbolTypes.Gs1_128:
                    // GS1-128 needs only one byte here and takes any characters.
                    int nMinLength_8 = 1;
                    if (nDataLength < nMinLength_8)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // UPC-E
                case EnumSymbolTypes.UpcE:
                    // UPC-E needs exactly 6 digits, with no adjustment for edit mode or check
                    // digit type.
                    int nUPCELength = 6;

                    if (nDataLength != nUPCELength)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }

                    break;

                // ｱﾄﾞｵﾝ
                case EnumSymbolTypes.UpcAddon:

                    // Add-on data must be exactly 2 or 5 digits; 3 or 4 digits fail the first
                    // test.
                    int nLength_UPCE_2 = 2;
                    int nLength_UPCE_5 = 5;

                    if ((nDataLength != nLength_UPCE_2) && (nDataLength != nLength_UPCE_5))
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }

                    break;

                case EnumSymbolTypes.StdCartonId_Gs1_128: // UPC-AのSSCC

                    // StdCartonIDは、SSCC（17桁）しか設定できない仕様。
                    // 上記以外の長さの文字列 が pasteされた場合は、印刷エラーにする。
                    int nLength = 17 ;

                    // StdCartonId data must be exactly 17 digits regardless of edit mode or check
                    // digit type.
                    if (nDataLength != nLength)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // UPC-A
                case EnumSymbolTypes.UpcA_Printer:

                    // チェックデジットが無しの場合には値はfalseであり、if分は実行しません。
                    // チェックデジット有りの場合には、編集状態は（デザイン入力中）、
                    // 入力（XXX文字）時、XXX=11-1（最後の文字はチェックデジットのため）、判断し、if分は実行しません。
                    // オブジェクトを選択するときは表示し、システム初期値の11文字で判断します。
                    int nLength_UPCA_Printer_11 = 11;
                    // UPC-A for the printer accepts a range rather than one length: 11 to 13
                    // bytes, or 10 to 12 in edit mode with a check digit, where both ends drop by
                    // one. Example: 12 digits pass in either state, while 10 digits pass only
                    // while editing with a check digit set.
                    int nLength_UPCA_Printer_13 = 13;

                    if (barcode.CheckDigitType != EnumCheckDigitType.None)
                    {
                        if (bIsEditMode) // ML05単独：UPC-Aの場合、チェックディジットを入力しそこなう修正
                        {
                            nLength_UPCA_Printer_11 = nLength_UPCA_Printer_11 - 1;
                            nLength_UPCA_Printer_13 = nLength_UPCA_Printer_13 - 1;
                        }
                    }

                    if ((nDataLength < nLength_UPCA_Printer_11) || (nDataLength > nLength_UPCA_Printer_13))
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }

                    break;

                // UPC-A
                case EnumSymbolTypes.UpcA:

                    // チェックデジットが無しの場合には値はfalseであり、if分は実行しません。
                    // チェックデジット有りの場合には、編集状態は（デザイン入力中）、
                    // 入力（XXX文字）時、XXX=12-1（最後の文字はチェックデジットのため）、判断し、if分は実行しません。
                    // オブジェクトを選択するときは表示し、システム初期値の12文字で判断します。
                    int nLength_UPCA = 12;
                    // Plain UPC-A needs exactly 12 digits, or 11 while editing with a check digit
                    // set.
                    if (barcode.CheckDigitType != EnumCheckDigitType.None)
                    {
                        if (bIsEditMode)    // ML05単独：UPC-Aの場合、チェックディジットを入力しそこなう修正
                        {
                            nLength_UPCA -= 1;
                        }
                    }

                    if (nDataLength != nLength_UPCA)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // GS1DataBars
                case EnumSymbolTypes.Gs1DataBar_Omnidirectional:
                case EnumSymbolTypes.Gs1DataBar_Truncated:
                case EnumSymbolTypes.Gs1DataBar_Stacked:
                case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional:
                case EnumSymbolTypes.Gs1DataBar_Limited:

                    // The five non-expanded GS1 DataBar types have only an upper bound of 13
                    // bytes; the digit test supplies the lower bound, since empty data leaves
                    // bCheckChar false.
                    int nMaxLength_MLEdit = 13;
                    if (nDataLength > nMaxLength_MLEdit)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }
                    break;

                case EnumSymbolTypes.Gs1DataBar_Expanded: // GS1 Databar Expandedのとき
                case EnumSymbolTypes.Gs1DataBar_ExpandedStacked:

                    // The expanded DataBar types take 16 to 74 bytes of any characters, with no
                    // edit-mode adjustment.
                    int nMinLength_MLEdit = 16;
                    int nMaxLength_MLEdit_2 = 74;

                    if (nDataLength < nMinLength_MLEdit)
                    {
                        throw new ArgumentException();
                    }
                    if (nDataLength > nMaxLength_MLEdit_2)
                    {
                        throw new ArgumentException();
                    }
                    break;
            }
        }

        /// <summary>データの文字数から文字を削除するか? ２次元コードは不要 </summary>
        /// <param name="barcode">バーコード</param>
        public static bool IsRemoveLastByte(TELRIVIA.MLV5.Common.Design.Data.Barcode barcode)
        {
            // Returns true only for the five non-expanded GS1 DataBar types, and false for null
            // and for every other type, including the expanded DataBar types.
            if (null == barcode)
            {
                return false;
            }

            bool bRemoveLastByte = false;

            switch (barcode.BarcodeType)
            {
                case TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_Omnidirectional:
                case TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_Truncated:
                case TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_Stacked:
                case TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_StackedOmnidirectional:
                case TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_Limited:
                    bRemoveLastByte = true;
                    break;
                default:
                    bRemoveLastByte = false;
                    break;
            }

            return bRemoveLastByte;
        }

        /// <summary>データの文字数から文字を削除するか? ２次元コードは不要 </summary>
        /// <param name="compSymbol">組合シンボル</param>
        public static bool IsRemoveLastByte(TELRIVIA.MLV5.Common.Design.Data.CompositeSymbol compSymbol)
        {
            // Composite counterpart of the overload above: it switches on CompositeType instead of
            // BarcodeType, returns true for the five non-expanded DataBar composite forms, and
            // keeps the same null-to-false rule.
            if (null == compSymbol)
            {
                return false;
            }

            bool bRemoveLastByte = false;

            switch (compSymbol.CompositeType)
            {
                case TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite:
                case TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_TruncatedComposite:
                case TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_StackedComposite:
                case TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite:
                case TELRIVIA.MLV5.Common.Printer.EnumSymbolTypes.Gs1DataBar_LimitedComposite:
                    bRemoveLastByte = true;
                    break;
                default:
                    bRemoveLastByte = false;
                    break;
            }

            return bRemoveLastByte;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// 組合せバーコードデータの再チェック.
        /// </summary>
        /// <remarks>
        /// ｴﾝｺｰﾃﾞｨﾝｸﾞ前なので、ｲﾝｻｰﾄされているｺﾏﾝﾄﾞ文字も文字列に入っている可能性あり
        /// </remarks>
        /// <param name="data1">ﾃﾞｰﾀ1</param>
        /// <param name="data2">ﾃﾞｰﾀ2</param>
        /// <param name="itemName1">項目名1(ｼﾝﾎﾞﾙ文字部)</param>
        /// <param name="itemName2">項目名2(ｺﾝﾎﾟｼﾞｯﾄ部)</param>
        /// <param name="compositeSymbol">組合せｼﾝﾎﾞﾙ</param>
        /// <param name="encoding">ｴﾝｺｰﾃﾞｨﾝｸﾞ</param>
        public static void ValidateSymbolData(byte[] data1,
                                              byte[] data2,
                                              string itemName1,
                                              string itemName2,
                                              TELRIVIA.MLV5.Common.Design.Data.CompositeSymbol compositeSymbol,
                                              System.Text.Encoding encoding)
        {
            // Both parts are changed from null to empty and checked separately: data1 against the
            // type's linear limits and digit rule, data2 against a single upper bound on the
            // composite part.
            if (data1 == null)
            {
                data1 = new byte[0];
            }

            if (data2 == null)
            {
                data2 = new byte[0];
            }

            int nLength1 = data1.Length;
            int nLength2 = data2.Length;

            // Only data1 is scanned for digits; data2 is never tested for content, only for
            // length.
            System.Boolean bCheckChar = false;
            String sNewString = encoding.GetString(data1);
            foreach (char c in sNewString)
            {
                if (Char.IsNumber(c))
                {
                    bCheckChar = true;
                }
                else
                {
                    bCheckChar = false;
                    break;
                }
            }

            // ﾃﾞｰﾀ1のﾁｪｯｸ

            int nMinLength = 1;

            // Unlike the single-barcode overload, data1 must hold at least one byte for every
            // composite type before the type-specific checks run, so types without a case below
            // pass data1 on this minimum alone.
            if (nLength1 < nMinLength)
            {
                throw new ArgumentException();
            }

            switch (compositeSymbol.CompositeType)
            {
                // GS1DataBars
                case EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite:
                case EnumSymbolTypes.Gs1DataBar_TruncatedComposite:
                case EnumSymbolTypes.Gs1DataBar_StackedComposite:
                case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite:
                case EnumSymbolTypes.Gs1DataBar_LimitedComposite:

                    // Non-expanded DataBar composites allow data1 up to 13 digits.
                    int nMaxLength = 13;
                    if (nLength1 > nMaxLength)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }
                    break;

                case EnumSymbolTypes.Gs1DataBar_ExpandedComposite:        // Expanded対応
                case EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite: // Expanded対応

                    // Expanded DataBar composites allow 16 to 74 bytes of any characters, the same
                    // bounds as the plain expanded barcodes.
                    int nMinLength_2 = 16;
                    int nMaxLength_2 = 74;

                    if (nLength1 < nMinLength_2)
                    {
                        throw new ArgumentException();
                    }
                    if (nLength1 > nMaxLength_2)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // UPC-A
                case EnumSymbolTypes.UpcA_Composite:

                    // UPC-A(Composite)の場合のチェック処理を追加
                    int nMaxLength_4 = 11;
                    // UPC-A composite allows data1 up to 11 digits.
                    if (nLength1 > nMaxLength_4)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // UPC-E
                case EnumSymbolTypes.UpcE_Composite:

                    // UPC-E(Composite)の場合のチェック処理を追加
                    int nMaxLength_5 = 10;
                    // UPC-E composite allows data1 up to 10 digits.
                    if (nLength1 > nMaxLength_5)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }
                    // Beyond the length and digit tests, the decoded string must have at least 7
                    // characters, and characters 2 to 6 (zero-based) must all be '0'; the Length
                    // test runs first so Substring cannot throw. Example: "0100000123" passes
                    // because characters 2 to 6 are "00000", while "0123456" fails.
                    if (sNewString.Length < 7 || sNewString.Substring(2, 5) != "00000")
                    {
                        throw new ArgumentException();
                    }
                    break;

                // EAN13
                case EnumSymbolTypes.Ean13_Composite:

                    // EAN-13(Composite)の場合のチェック処理を追加
                    int nMaxLength_6 = 12;
                    // EAN-13 composite allows data1 up to 12 digits.
                    if (nLength1 > nMaxLength_6)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // EAN8
                case EnumSymbolTypes.Ean8_Composite:

                    // EAN-8(Composite)の場合のチェック処理を追加
                    int nMaxLength_7 = 7;
                    // EAN-8 composite allows data1 up to 7 digits.
                    if (nLength1 > nMaxLength_7)
                    {
                        throw new ArgumentException();
                    }
                    if (bCheckChar == false)
                    {
                        throw new ArgumentException();
                    }
                    break;

                // EAN128
                case EnumSymbolTypes.Gs1_128_CompositeCCAB:
                case EnumSymbolTypes.Gs1_128_CompositeCCC:

                    int nMaxLength_3 = 48;

                    // Both GS1-128 composite forms allow data1 up to 48 bytes of any characters.
                    if (nLength1 > nMaxLength_3)
                    {
                        throw new ArgumentException();
                    }
                    break;
            }

            // ﾃﾞｰﾀ2のﾁｪｯｸ
            switch (compositeSymbol.CompositeType)
            {
                // GS1DataBars
                case EnumSymbolTypes.Gs1DataBar_OmnidirectionalComposite:
                // Every composite type except GS1-128 CCC shares the 338-byte limit on data2, and
                // CCC alone allows up to 2361 bytes. A type missing from both lists leaves data2
                // unchecked, and an empty data2 passes for all types.
                case EnumSymbolTypes.Gs1DataBar_TruncatedComposite:
                case EnumSymbolTypes.Gs1DataBar_StackedComposite:
                case EnumSymbolTypes.Gs1DataBar_StackedOmnidirectionalComposite:
                case EnumSymbolTypes.Gs1DataBar_LimitedComposite:

                case EnumSymbolTypes.Gs1DataBar_ExpandedComposite:
                case EnumSymbolTypes.Gs1DataBar_ExpandedStackedComposite:

                case EnumSymbolTypes.UpcA_Composite:    // UPC-A
                case EnumSymbolTypes.UpcE_Composite:    // UPC-E
                case EnumSymbolTypes.Ean13_Composite:   // EAN-13
                case EnumSymbolTypes.Ean8_Composite:    // EAN-8
                case EnumSymbolTypes.Gs1_128_CompositeCCAB: // EAN-128
                    {
                        // GS1DataBarは2次元部は全てCCAB固定
                        int nMax_CCAB = 338; // 仕様書より
                        if (nLength2 > nMax_CCAB)
                        {
                            throw new ArgumentException();
                        }
                        break;
                    }
                case EnumSymbolTypes.Gs1_128_CompositeCCC:
                    {
                        int nMaxLength2 = 2361;
                        if (nLength2 > nMaxLength2)
                        {
                            throw new ArgumentException();
                        }
                        break;
                    }
            }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// 二次元ﾊﾞｰｺｰﾄﾞデータの再チェック
        /// </summary>
        /// <remarks>
        /// ｴﾝｺｰﾃﾞｨﾝｸﾞ前なので、ｲﾝｻｰﾄされているｺﾏﾝﾄﾞ文字も文字列に入っている可能性あり
        /// </remarks>
        public static void ValidateSymbolData(byte[] data,
                                              string itemName,
                                              TELRIVIA.MLV5.Common.Design.Data.TwoDimensionCode twoDimensionCode,
                                              System.Text.Encoding encoding)
        {
            // Only the byte length is tested for two-dimensional codes and the content is never
            // scanned; types with no case below pass unchecked. Every listed type needs at least
            // one byte, so null or empty data is rejected for each of them.
            if (data == null)
            {
                data = new byte[0];
            }

            int nDataLength = data.Length;

            switch (twoDimensionCode.TwoDimensionCodeType)
            {
                // PDF417
                case EnumSymbolTypes.Pdf417:

                    int nMinLength = 1;
                    // PDF417 accepts 1 to 2681 bytes; the cases below follow the same two-test
                    // shape with their own bounds.
                    int nMaxLength = 2681;

                    if (nDataLength < nMinLength)
                    {
                        throw new ArgumentException();
                    }

                    if (nDataLength > nMaxLength)
                    {
                        throw new ArgumentException();
                    }

                    break;

                // MicroPDF417
                case EnumSymbolTypes.MicroPdf:

                    int nMinLength_2 = 1;
                    // MicroPDF417 accepts 1 to 366 bytes.
                    int nMaxLength_2 = 366;

                    if (nDataLength < nMinLength_2)
                    {
                        throw new ArgumentException();
                    }

                    if (nDataLength > nMaxLength_2)
                    {
                        throw new ArgumentException();
                    }

                    break;

                // DataMatrix
                case EnumSymbolTypes.DataMatrix:
                // DataMatrix and GS1 DataMatrix share the range 1 to 3116 bytes.
                case EnumSymbolTypes.Gs1_DataMatrix:

                    int nMinLength_3 = 1;
                    int nMaxLength_3 = 3116;

                    if (nDataLength < nMinLength_3)
                    {
                        throw new ArgumentException();
                    }

                    if (nDataLength > nMaxLength_3)
                    {
                        throw new ArgumentException();
                    }

                    break;

                // QRCODE
                case EnumSymbolTypes.QrCode_Model1:

                    int nMinLength_4 = 1;
                    // QR Code Model 1 accepts 1 to 1167 bytes.
                    int nMaxLength_4 = 1167;

                    if (nDataLength < nMinLength_4)
                    {
                        throw new ArgumentException();
                    }

                    if (nDataLength > nMaxLength_4)
                    {
                        throw new ArgumentException();
                    }

                    break;

                // QRCODE
                case EnumSymbolTypes.QrCode_Model2:
                // QR Code Model 2 and SecurityQr share the range 1 to 7089 bytes, and GS1 QR in
                // the next case stops two bytes lower, at 7087.
                case EnumSymbolTypes.SecurityQr:

                    int nMinLength_5 = 1;
                    int nMaxLength_5 = 7089;

                    if (nDataLength < nMinLength_5)
                    {
                        throw new ArgumentException();
                    }

                    if (nDataLength > nMaxLength_5)
                    {
                        throw new ArgumentException();
                    }

                    break;

                // GSI-QRCODE
                case EnumSymbolTypes.Gs1_QrCode:
                    {
                        int nMinLength_6 = 1;
                        int nMaxLength_6 = 7087;

                        if (nDataLength < nMinLength_6)
                        {
                            throw new ArgumentException();
                        }

                        if (nDataLength > nMaxLength_6)
                        {
                            throw new ArgumentException();
                        }
                        break;
                    }
                // Micro QR Code
                case EnumSymbolTypes.MicroQr:
                    {
                        int nMinLength_7 = 1;
                        // Micro QR accepts 1 to 35 bytes.
                        int nMaxLength_7 = 35;

                        if (nDataLength < nMinLength_7)
                        {
                            throw new ArgumentException();
                        }

                        if (nDataLength > nMaxLength_7)
                        {
                            throw new ArgumentException();
                        }
                        break;
                    }
                // MAXICode
                case EnumSymbolTypes.MaxiCode:
                    {
                        int nMinLength_8 = 1;
                        // MaxiCode starts with no upper bound, and settings that are absent or not
                        // MAXICodeSettings keep int.MaxValue, so only the one-byte minimum
                        // applies. Example: in a Delivery mode 123 bytes pass and 124 fail, while
                        // Standard, Reader or any other mode allows up to 138.
                        int nMaxLength_8 = int.MaxValue;

                        // 配送：数字
                        // 配送：英数
                        // 標準
                        // リーダー
                        MAXICodeSettings maxiCodeSettings = twoDimensionCode.TwoDimensionCodeSettings as MAXICodeSettings;

                        if (maxiCodeSettings == null)
                        {
                            nMaxLength_8 = int.MaxValue;
                        }
                        else
                        {
                            switch (maxiCodeSettings.Mode)
                            {
                                case EnumMAXICodeMode.Delivery_Numeric:     // 配送数字
                                case EnumMAXICodeMode.Delivery_AlphaNumeric:// 配送英数
                                    nMaxLength_8 = 123;
                                    break;
                                case EnumMAXICodeMode.Standard:             // 標準
                                case EnumMAXICodeMode.Reader:               // リーダー
                                default:
                                    nMaxLength_8 = 138;
                                    break;
                            }
                        }

                        if (nDataLength < nMinLength_8)
                        {
                            throw new ArgumentException();
                        }

                        if (nDataLength > nMaxLength_8)
                        {
                            throw new ArgumentException();
                        }

                        break;
                    }
            }
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// ピクセルからポイントに変換する.
        /// </summary>
        /// <param name="nPixels"></param>
        /// <returns></returns>
        public static double PixelsToPoints(double nPixels)
        {
            // Scales by 72 points per inch over 96 pixels per inch, the WPF device-independent
            // unit. Example: 96 pixels give 72.0 points and 10 pixels give 7.5.
            return nPixels * 72 / 96;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Windows ﾌｫﾝﾄ名称を取得する
        /// </summary>
        /// <param name="sFontNameCaluture">Culture名</param>
        /// <param name="sFontNameSetting">Windowsに設定されたフォント名</param>
        /// <returns>フォント名</returns>
        public static string GetWindowsFontName(string sFontNameCaluture, string sFontNameSetting)
        {
            // Delegates to the font name lookup object from GetInstance, passing the setting name
            // first and the culture name second, the reverse of this method's own parameter order.
            WindowsFontTypeFaces oWindowsFontTypeFaces = WindowsFontTypeFaces.GetInstance();

            return oWindowsFontTypeFaces.GetWindowsFontName(sFontNameSetting, sFontNameCaluture);
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// MicrosoftGDIフォント名を取得する
        /// </summary>
        /// <param name="sWin32FamilyName">フォントファミリー名</param>
        /// <param name="eLogfontCharset">LogFontCharset</param>
        /// <returns></returns>
        public static string GetWindowsGDIFontName(string sWin32FamilyName, GDI32.LogFontCharSet eLogfontCharset)
        {
            try
            {
                // Loads the system font data on first use, when the shared data is null or empty,
                // then returns the given family name unchanged if IsInstallFontData reports it and
                // an empty string otherwise. Any exception, including one raised while loading,
                // also yields an empty string, so callers cannot tell a missing font from a failed
                // lookup.
                WindowsFontGDIFontData oFontGDIFontData = WindowsFontGDIFontData.GetInstance();

                if (((null == oFontGDIFontData.FontData) || (0 == oFontGDIFontData.FontData.Count)))
                {
                    oFontGDIFontData.LoadSystemFontData();
                }

                if (oFontGDIFontData.IsInstallFontData(sWin32FamilyName))
                {
                    return sWin32FamilyName;
                }

                return string.Empty;
            }
            catch
            {
            }

            return string.Empty;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// 登録データチェックデジット生成 (引数で受け取るモデルでエンコーディングを取得し処理を実行する)
        /// </summary>
        /// <param name="sEncodingName">エンコーディング名</param>
        /// <param name="eCheckDigitType">チェックデジットタイプ</param>
        /// <param name="oCdAutomaticSettings">チェックデジット固定値</param>
        /// <param name="sBuffer">元データ、チェックDG付与後データ。</param>
        /// <returns>成功時、以外は失敗.</returns>
        public static bool AddCheckDigit(string sEncodingName,
                                         EnumCheckDigitType eCheckDigitType,
                                         CdAutomaticSettings oCdAutomaticSettings,
                                         ref string sBuffer)
        {
            try
            {

                // Builds a new MLEncoding and MLEdit from the same encoding name and a fresh
                // StringBuilder for each call, then defers to the full overload. Any exception
                // from construction or calculation returns false; because sBuffer is passed by
                // ref, it keeps whatever the inner method had already assigned, for example the
                // trimmed data, when the exception occurred.
                return AddCheckDigit(new MLEncoding(sEncodingName), new MLEdit(sEncodingName), new System.Text.StringBuilder(),
                    eCheckDigitType, oCdAutomaticSettings, ref sBuffer);
            }
            catch (System.Exception oEx)    // 最上位例外処理
            {
            }

            return false;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// 登録データチェックデジット生成
        /// </summary>
        /// <param name="oPrinterEncoding">エンコーディングモデル</param>
        /// <param name="oMLEdit">編集モデル</param>
        /// <param name="oStringBuilder">StringBuilder</param>
        /// <param name="eCheckDigitType">チェックデジットタイプ</param>
        /// <param name="oCdAutomaticSettings">チェックデジット固定値</param>
        /// <param name="sBuffer">元データ、チェックDG付与後データ。</param>
        /// <returns>成功時、以外は失敗.</returns>
        public static bool AddCheckDigit(MLEncoding oPrinterEncoding,
                                         MLEdit oMLEdit,
                                         System.Text.StringBuilder oStringBuilder,
                                         EnumCheckDigitType eCheckDigitType,
                                         CdAutomaticSettings oCdAutomaticSettings,
                                         ref string sBuffer)
        {
            // nLengthString is the encoded byte count of the original buffer, and it is used as
            // the trim length for either trim below.
            int nLengthString = oPrinterEncoding.Encoding.GetByteCount(sBuffer);

            // The six Codabar and Code39 check digit types listed here treat the first and last
            // parts of the buffer as start and stop characters that are set aside and put back
            // around the data and its check digit.
            bool bCheckDG_CDInstart_CDStop = false;
            switch (eCheckDigitType)
            {
                case EnumCheckDigitType.CODABAR_NW7_MOD16:
                case EnumCheckDigitType.CODE39_MOD43:
                case EnumCheckDigitType.CODABAR_NW7_7DR:
                case EnumCheckDigitType.CODABAR_NW7_7DSR:
                case EnumCheckDigitType.CODABAR_NW7_9DR:
                case EnumCheckDigitType.CODABAR_NW7_9DSR:
                    bCheckDG_CDInstart_CDStop = true;
                    break;
            }

            // Start and stop default to empty, so for all other check digit types the Append calls
            // below add nothing around the data.
            string sCdInStart = string.Empty;
            string sCdInStop = string.Empty;
            if (bCheckDG_CDInstart_CDStop == true)
            {
                // Data with a start and stop needs at least 3 bytes, one each for start, data and
                // stop; shorter data returns false and leaves sBuffer unchanged.
                if (nLengthString < 3)
                {
                    return false;
                }

                // The start and stop parts are taken by LeftB and RightB with a count of 1, before
                // any trimming changes the buffer.
                sCdInStart = oPrinterEncoding.LeftB(sBuffer, 1);
                sCdInStop = oPrinterEncoding.RightB(sBuffer, 1);

                // MOD16 以外の場合、CDStart、CDStop を削除
                if (eCheckDigitType != EnumCheckDigitType.CODABAR_NW7_MOD16)
                {
                    // Trim
                    sBuffer = oPrinterEncoding.MidB(sBuffer, 2, nLengthString - 2);
                }

            }

            string sCheckDigit = string.Empty;
            // The order around this call decides what the check digit covers. For
            // CODABAR_NW7_MOD16 the buffer still holds start and stop here, so they take part in
            // the calculation and are trimmed afterwards; for the other five types they were
            // trimmed before. Types outside the list reach this call with the buffer as given.
            sCheckDigit = oMLEdit.CalculateCheckDigit(sBuffer, string.Empty, string.Empty, eCheckDigitType, oCdAutomaticSettings);

            if (bCheckDG_CDInstart_CDStop == true)
            {
                if (eCheckDigitType == EnumCheckDigitType.CODABAR_NW7_MOD16)  // Trim
                {
                    // The MOD16 trim happens after the calculation, using the original byte count,
                    // which still fits because sBuffer has not been shortened yet.
                    sBuffer = oPrinterEncoding.MidB(sBuffer, 2, nLengthString - 2);
                }
            }

            // The caller's StringBuilder is cleared and reused, so any earlier content is lost.
            // The result is assembled as start, data, check digit, stop; for example, with MOD43
            // and a buffer of start letter, "1234" and stop letter, the output is the start
            // letter, "1234", the digit, then the stop letter.
            oStringBuilder.Length = 0;

            oStringBuilder.Append(sCdInStart);      // CDStart
            oStringBuilder.Append(sBuffer);         // 元データ
            oStringBuilder.Append(sCheckDigit);     // チェックデジット
            oStringBuilder.Append(sCdInStop);       // CDStop

            // sBuffer is rewritten before the success test, so even when false is returned because
            // no check digit was produced, the caller's string has already been rebuilt through
            // the trim and reassembly.
            sBuffer = oStringBuilder.ToString();

            // Success means only that CalculateCheckDigit returned a non-empty string.
            if (string.IsNullOrEmpty(sCheckDigit) == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>文字オブジェクトのデータ長を返します</summary>
        public static int GetTextObjectDataLength(Text oText, int nVariableLength, System.Text.Encoding oEncoding)
        {
            // The object-length methods sum encoded byte counts. Paste objects count their stored
            // text, while Variable and any other data type count the caller's nVariableLength plus
            // the bytes of a non-empty prefix and suffix. Example: nVariableLength 10 with prefix
            // "AB" and suffix "C" in a single-byte encoding gives 13.
            int nTextObjectLength = 0;

            switch (oText.DataType)
            {
                // data type : paste
                case EnumDataType.Paste:
                    {
                        nTextObjectLength = nTextObjectLength + oEncoding.GetByteCount(oText.PasteText);
                        break;
                    }
                // data type : variable
                case EnumDataType.Variable:
                default:
                    {
                        nTextObjectLength = nTextObjectLength + nVariableLength;
                        if (!string.IsNullOrEmpty(oText.VariablePrefix))
                        {
                            nTextObjectLength = nTextObjectLength + oEncoding.GetByteCount(oText.VariablePrefix);
                        }
                        if (!string.IsNullOrEmpty(oText.VariableSuffix))
                        {
                            nTextObjectLength = nTextObjectLength + oEncoding.GetByteCount(oText.VariableSuffix);
                        }
                        break;
                    }
            }

            // CD start character and CD stop character
            nTextObjectLength += oText.GetCdStartStopLength(oEncoding);

            // The total already includes GetCdStartStopLength, added for pasted and variable data
            // alike; the two-dimensional code, composite, command and RFID versions have no such
            // term.
            return nTextObjectLength;
        }

        /// <summary>バーコードオブジェクトのデータ長を返します</summary>
        public static int GetBarcodeObjectDataLength(Barcode oBarcode, int nVariableLength, System.Text.Encoding oEncoding)
        {
            // Same sum as for text objects, using the barcode's PasteData, prefix, suffix and its
            // own start/stop length.
            int nBarcodeObjectLength = 0;

            switch (oBarcode.DataType)
            {
                // data type : paste
                case EnumDataType.Paste:
                    {
                        nBarcodeObjectLength = nBarcodeObjectLength + oEncoding.GetByteCount(oBarcode.PasteData);
                        break;
                    }
                // data type : variable
                case EnumDataType.Variable:
                default:
                    {
                        nBarcodeObjectLength = nBarcodeObjectLength + nVariableLength;
                        if (!string.IsNullOrEmpty(oBarcode.VariablePrefix))
                        {
                            nBarcodeObjectLength = nBarcodeObjectLength + oEncoding.GetByteCount(oBarcode.VariablePrefix);
                        }
                        if (!string.IsNullOrEmpty(oBarcode.VariableSuffix))
                        {
                            nBarcodeObjectLength = nBarcodeObjectLength + oEncoding.GetByteCount(oBarcode.VariableSuffix);
                        }
                        break;
                    }
            }

            // CD start character and CD stop character
            nBarcodeObjectLength += oBarcode.GetCdStartStopLength(oEncoding);

            return nBarcodeObjectLength;
        }

        /// <summary>二次元コードオブジェクトのデータ長を返します</summary>
        public static int GetTwoDimensionCodeObjectDataLength(TwoDimensionCode oTwoDimensionCode, int nVariableLength, System.Text.Encoding oEncoding)
        {
            // Same paste-or-variable sum as the text version, without any start/stop term.
            int nTwoDimensionCodeObjectLength = 0;

            switch (oTwoDimensionCode.DataType)
            {
                // data type : paste
                case EnumDataType.Paste:
                    {
                        nTwoDimensionCodeObjectLength = nTwoDimensionCodeObjectLength + oEncoding.GetByteCount(oTwoDimensionCode.PasteData);
                        break;
                    }
                // data type : variable
                case EnumDataType.Variable:
                default:
                    {
                        nTwoDimensionCodeObjectLength = nTwoDimensionCodeObjectLength + nVariableLength;
                        if (!string.IsNullOrEmpty(oTwoDimensionCode.VariablePrefix))
                        {
                            nTwoDimensionCodeObjectLength = nTwoDimensionCodeObjectLength + oEncoding.GetByteCount(oTwoDimensionCode.VariablePrefix);
                        }
                        if (!string.IsNullOrEmpty(oTwoDimensionCode.VariableSuffix))
                        {
                            nTwoDimensionCodeObjectLength = nTwoDimensionCodeObjectLength + oEncoding.GetByteCount(oTwoDimensionCode.VariableSuffix);
                        }
                        break;
                    }
            }

            return nTwoDimensionCodeObjectLength;
        }

        /// <summary>組合せシンボルオブジェクトのデータ長を返します</summary>
        public static int GetCompositeSymbolObjectDataLength(CompositeSymbol oCompositeSymbol, int nVariableLength1, int nVariableLength2, System.Text.Encoding oEncoding)
        {
            // Pasted composites add the byte counts of both data parts; variable ones add the two
            // caller lengths with no prefix or suffix, so oEncoding is used only on the paste
            // path.
            int nCompositeSymbolObjectLength = 0;

            switch (oCompositeSymbol.DataType)
            {
                // data type : paste
                case EnumDataType.Paste:
                    {
                        nCompositeSymbolObjectLength = nCompositeSymbolObjectLength + oEncoding.GetByteCount(oCompositeSymbol.PasteData1);
                        nCompositeSymbolObjectLength = nCompositeSymbolObjectLength + oEncoding.GetByteCount(oCompositeSymbol.PasteData2);
                        break;
                    }
                // data type : variable
                case EnumDataType.Variable:
                default:
                    {
                        nCompositeSymbolObjectLength = nCompositeSymbolObjectLength + nVariableLength1;
                        nCompositeSymbolObjectLength = nCompositeSymbolObjectLength + nVariableLength2;
                        break;
                    }
            }

            return nCompositeSymbolObjectLength;
        }

        /// <summary>ダウンロードオブジェクトのデータ長を返します</summary>
        public static int GetCommandObjectDataLength(Command oCommand, int nVariableLength, System.Text.Encoding oEncoding)
        {
            // Command objects have three data types and no default case, so a type outside Paste,
            // Variable and File leaves the length at 0.
            int nCommandObjectLength = 0;

            switch (oCommand.CommandDataType)
            {
                // data type : paste
                case EnumCommandDataType.Paste:
                    {
                        nCommandObjectLength = nCommandObjectLength + oEncoding.GetByteCount(oCommand.PasteCommand);
                        break;
                    }
                // data type : variable
                case EnumCommandDataType.Variable:
                    {
                        nCommandObjectLength = nCommandObjectLength + nVariableLength;
                        if (!string.IsNullOrEmpty(oCommand.VariablePrefix))
                        {
                            nCommandObjectLength = nCommandObjectLength + oEncoding.GetByteCount(oCommand.VariablePrefix);
                        }
                        if (!string.IsNullOrEmpty(oCommand.VariableSuffix))
                        {
                            nCommandObjectLength = nCommandObjectLength + oEncoding.GetByteCount(oCommand.VariableSuffix);
                        }
                        break;
                    }
                // data type : file
                case EnumCommandDataType.File:
                    {
                        // File data counts the raw array length, with null counted as 0, and needs
                        // no encoding.
                        int nLengthFileData = oCommand.FileData != null ? oCommand.FileData.Length : 0;

                        nCommandObjectLength = nCommandObjectLength + nLengthFileData;
                        break;
                    }
            }

            return nCommandObjectLength;
        }

        /// <summary>RFIDオブジェクトのデータ長を返します</summary>
        public static int GetRfidObjectDataLength(Rfid oRfid, int nVariableLength, System.Text.Encoding oEncoding)
        {
            // RFID length follows the text pattern without a start/stop term.
            int nRfidObjectLength = 0;

            switch (oRfid.DataType)
            {
                // data type : paste
                case EnumDataType.Paste:
                    {
                        nRfidObjectLength = nRfidObjectLength + oEncoding.GetByteCount(oRfid.PasteData);
                        break;
                    }
                // data type : variable
                case EnumDataType.Variable:
                default:
                    {
                        nRfidObjectLength = nRfidObjectLength + nVariableLength;
                        if (!string.IsNullOrEmpty(oRfid.VariablePrefix))
                        {
                            nRfidObjectLength = nRfidObjectLength + oEncoding.GetByteCount(oRfid.VariablePrefix);
                        }
                        if (!string.IsNullOrEmpty(oRfid.VariableSuffix))
                        {
                            nRfidObjectLength = nRfidObjectLength + oEncoding.GetByteCount(oRfid.VariableSuffix);
                        }
                        break;
                    }
            }

            return nRfidObjectLength;
        }

        /// <summary>
        /// 表示オブジェクトのプロポーショナルピッチ値を返します<br />
        /// ※NOTE : 下記の条件の場合、呼出し元では固定ピッチで取得を行って下さい
        /// ・オブジェクトのポイントがFont_Basic_Structに定義されるPitchsに存在しない場合 
        ///   ２０１１/１２/２０
        /// ・オブジェクトの文字列に%が含まれている場合
        ///   ２０１１/１２/２０
        /// ・タイプがＡＮＫ（８Ｘ１６，１６Ｘ２９，２０Ｘ３８）
        ///   ２０１１/１２/１２
        /// ・タイプがＯＣＲ
        ///   ２０１１/１２/２０
        /// 
        /// ※NOTE : 以下、呼出し元側でのプロポーショナルピッチ算出を行う為の情報です。参照して下さい。
        /// プロポーショナルピッチの算出に必要なフォント情報は、オブジェクト情報に格納している
        /// フォント情報に加え、Font_Basic_Structの内容を使います。
        /// 使用前にFont_Basic_Structの読込みが必要です。
        /// 
        /// 小フォント
        /// （ＡＮＫ、８Ｘ１６、１６Ｘ２９、２０Ｘ３８、ＯＣＲＡ、ＯＣＲＢ）プロポーショナル
        ///       文字間＝（全体の文字列長－１文字列長）×ピッチ数}／（文字列長－１）
        /// 
        /// 漢字
        ///       文字間＝｛（全体の文字列長－１文字列長）×ピッチ数｝／ ｝２文字列長／２－１）
        /// 
        /// アウトラインＸ　ｘボールド
        ///       文字間＝（全体の文字列長－１文字列長）×１４０フォント幅／２５６（文字列長－１）
        /// 
        ///       （Font_BasicのNumFixOutlineOfXがセットされている場合は、その値をフォント幅に使用する）
        /// 
        /// アウトラインＸ漢字
        ///       文字間＝（全体の文字列長－１文字列長）×フォント幅／（文字列長／２－１）
        /// 
        ///       （Font_BasicのNumFixOutlineOfXがセットされている場合は、その値をフォント幅に使用する）
        ///
        /// </summary>
        /// <param name="oFont">対象Font</param>
        /// <param name="sDesignObjectData">対象データ</param>
        /// <param name="nPitchMax">PitchMax（Font_Basic_StrucのPitchsMax値）</param>
        /// <param name="sPitchMax">結果値（対象文字列からPictchになり得ない文字を除去した文字列）</param>
        /// <param name="nOutlineX">Font_Basic_StrucのNumFixOutlineOfX</param>
        /// <param name="oEncoding">エンコード</param>
        /// <returns></returns>
        public static int GetProportionalPitch(Font oFont, string sDesignObjectData, int nPitchMax, ref string sPitchMax, int nOutlineX, System.Text.Encoding oEncoding)
        {
            // 初期化
            sPitchMax = string.Empty;

            // nDataLength counts the untrimmed data, while nByteCount below counts the trimmed
            // text, so their difference is the bytes of leading and trailing white space that the
            // pitch spreads between characters.
            int nDataLength = oEncoding.GetByteCount(sDesignObjectData);
            sDesignObjectData = sDesignObjectData.Trim();
            //文字列から前後の空白を除去する
            if (sDesignObjectData.Length < 2)
            {
                // Fewer than two characters after trimming leaves no gap between characters, so 0
                // is returned before any division by the count minus one.
                return 0;
            }

            int nByteCount = oEncoding.GetByteCount(sDesignObjectData);
            // nScaleW is the printer font width when oFont.Item is a PrinterFont and otherwise
            // stays 0, which makes the ANK and Kanji formulas yield 0; the outline types replace
            // it with a value from nOutlineX.
            int nScaleW = 0;		// プロポーショナルで使用する倍率(アウトラインタイプ以外はポイント値を倍率値として使用)

            // bIgnoreMin is a local set to false and never changed, so each bIgnoreMin test below
            // is decided by its other condition.
            bool bIgnoreMin = false; // FontBasicStruc.bNotInPitchMin;

            // PrinterFontの場合
            Common.Printer.PrinterFont printerFont = oFont.Item as Common.Printer.PrinterFont;
            if (printerFont != null)
            {
                nScaleW = printerFont.Width;
            }

            switch (oFont.FontBasic.Type)
            {
                // ＡＮＫ
                case EnumFontTypes.Ank:
                case EnumFontTypes.OcrA:
                case EnumFontTypes.OcrB:
                    {
                        // プロポーショナル値を算出(整数部分のみ)
                        int nPitch = (int)((double)((nDataLength - nByteCount) * nScaleW) / (double)(nByteCount - 1) + 0.5);

                        // オーバーフロー値かのチェック
                        if (nPitch >= System.Int32.MaxValue || nPitch <= System.Int32.MinValue || nPitch < 0)
                        {
                            // オーバーフロー値の場合は、算出無効値として0を返す
                            nPitch = 0;
                        }
                        // For ANK and OCR, the pitch is the gap bytes times the width divided by
                        // the number of gaps, rounded by adding 0.5 before truncation, and any
                        // negative result becomes 0. Example: "ABC" with three trailing spaces and
                        // width 2 gives (6 - 3) * 2 / 2 + 0.5 = 3.5, returned as 3 if nPitchMax is
                        // at least 3.
                        if (nPitch > nPitchMax)
                        {
                            // Above nPitchMax, a pitch smaller than one character width is clamped
                            // to nPitchMax; otherwise whole spaces are inserted between the
                            // characters, returned through sPitchMax, and the pitch is
                            // recalculated for the rest of the gap.
                            if (nPitch < nScaleW || bIgnoreMin)
                            {
                                nPitch = nPitchMax;
                            }
                            else
                            {
                                // Example: "ABC" padded to 12 bytes with width 2 and nPitchMax 2
                                // gives pitch 9, so 9 / 2 = 4 spaces go between each pair,
                                // sPitchMax becomes "A    B    C" (11 bytes), and the new pitch is
                                // (12 - 11) * 2 / 10 + 0.5 = 0.7, truncated to 0.
                                string sPitch = new string(' ', nPitch / nScaleW);
                                // The loop takes characters by index up to the trimmed byte count
                                // and appends the spacer after every character but the last.
                                for (int i = 0; i < nByteCount; i++)
                                {
                                    sPitchMax += sDesignObjectData[i];
                                    if (i < nByteCount - 1)
                                    {
                                        sPitchMax += sPitch;
                                    }
                                }

                                nByteCount = oEncoding.GetByteCount(sPitchMax);
                                nPitch = (int)((double)((nDataLength - nByteCount) * nScaleW) / (double)(nByteCount - 1) + 0.5);

                            }
                        }

                        // sPitchMax is non-empty only in the space-insertion case, which tells the
                        // caller which of the three results it got: the direct pitch, nPitchMax,
                        // or the remainder pitch.
                        return nPitch;
                    }

                // ＫＡＮＪＩ
                case EnumFontTypes.Kanji:
                    {
                        //プロポーショナル値を算出(整数部分のみ)
                        int nPitch = (int)((double)((nDataLength - nByteCount) * nScaleW / 2) / (double)(nByteCount / 2 - 1) + 0.5);

                        // オーバーフロー値かのチェック
                        if (nPitch >= System.Int32.MaxValue || nPitch <= System.Int32.MinValue || nPitch < 0)
                        {
                            // オーバーフロー値の場合は、算出無効値として0を返す
                            nPitch = 0;
                        }
                        // Kanji counts two bytes per character: the byte gap times half the width
                        // is divided by nByteCount / 2 - 1, with integer arithmetic before the
                        // conversion to double. Example: 4 two-byte characters (8 bytes) in 12
                        // bytes with width 24 give (4 * 24 / 2) / (4 - 1) + 0.5 = 16.5, returned
                        // as 16; a pitch above nPitchMax is simply clamped, with no space
                        // insertion.
                        if (nPitch > nPitchMax)
                        {
                            nPitch = nPitchMax;
                        }

                        return nPitch;
                    }

                // アウトライン
                case EnumFontTypes.Outline:
                    // With bIgnoreMin false, the outline width is nOutlineX scaled by 140/256 and
                    // truncated. Example: 256 gives 140 and 100 gives 54.
                    if (bIgnoreMin)
                    {
                        nScaleW = nOutlineX;
                    }
                    else
                    {
                        nScaleW = (int)(nOutlineX * 140.0 / 256.0);
                    }

                    //プロポーショナル値を算出(整数部分のみ)
                    {
                        int nPitch = (int)((double)((nDataLength - nByteCount) * nScaleW) / (double)(nByteCount - 1) + 0.5);

                        // オーバーフロー値かのチェック
                        if (nPitch >= System.Int32.MaxValue || nPitch <= System.Int32.MinValue || nPitch < 0)
                        {
                            // オーバーフロー値の場合は、算出無効値として0を返す
                            nPitch = 0;
                        }
                        // From here the outline case repeats the ANK rounding, zero check, clamp
                        // and space insertion with the scaled width.
                        if (nPitch > nPitchMax)
                        {
                            if (nPitch < nScaleW || bIgnoreMin)
                            {
                                nPitch = nPitchMax;
                            }
                            else
                            {
                                string sPitch = new string(' ', nPitch / nScaleW);
                                for (int i = 0; i < nByteCount; i++)
                                {
                                    sPitchMax += sDesignObjectData[i];
                                    if (i < nByteCount - 1)
                                    {
                                        sPitchMax += sPitch;
                                    }
                                }

                                nByteCount = oEncoding.GetByteCount(sPitchMax);
                                nPitch = (int)((double)((nDataLength - nByteCount) * nScaleW) / (double)(nByteCount - 1) + 0.5);
                            }
                        }
                        return nPitch;
                    }

                // アウトラインＫＡＮＪＩ
                case EnumFontTypes.OutlineKanji:
                    {

                        // Outline Kanji uses nOutlineX unscaled in the Kanji formula and clamps to
                        // nPitchMax the same way as Kanji.
                        nScaleW = nOutlineX;
                        //プロポーショナル値を算出(整数部分のみ)
                        int nPitch = (int)((double)((nDataLength - nByteCount) * nScaleW / 2) / (double)(nByteCount / 2 - 1) + 0.5);

                        // オーバーフロー値かのチェック
                        if (nPitch >= System.Int32.MaxValue || nPitch <= System.Int32.MinValue || nPitch < 0)
                        {
                            // オーバーフロー値の場合は、算出無効値として0を返す
                            nPitch = 0;
                        }
                        if (nPitch > nPitchMax)
                        {
                            nPitch = nPitchMax;
                        }

                        return nPitch;
                    }

                default:
                    // Font types other than the six handled above give 0 and leave sPitchMax
                    // empty.
                    return 0;
            }

        }

        #endregion
    }
}
