/*
 * Defines the program's error and warning codes as string constants, grouped by nesting empty
 * structs under ErrorItemFactory.Code so that a caller names a code by its full path, such as
 * Code.Print.EditItem.Calculate.CD.E_CDCalculate. The structs hold no instance data and run no
 * code; they serve only as named scopes, and the shown constructor does nothing. Every constant
 * whose name starts with E_ holds a value beginning with "Err", and every W_ constant a value
 * beginning with "Wrn"; in most groups that have both forms, the error and its warning share the
 * same eight digits. Inside EditItem and the types nested in it, an unqualified DateTime names the
 * nested struct rather than System.DateTime, and inside DesignObjectDataFile an unqualified Common
 * names the nested struct rather than the Common namespace. The values are const, so C# copies
 * them into each assembly that uses them at compile time, and a changed value reaches other
 * assemblies only after they are rebuilt.
 */
using System;

namespace TELRIVIA.MLV5.Common.Error
{
    /// <summary>
    /// エラー情報生成クラス
    /// </summary>
    public class ErrorItemFactory
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ErrorItemFactory()
        {
        }
        #endregion

        #region クラス
        /// <summary>
        /// エラーコード
        /// </summary>
        public struct Code
        {
            #region ファイル(個別情報)
            /// <summary>
            /// ファイル(個別情報)
            /// </summary>
            public struct File
            {
                #region 参照ファイル情報
                /// <summary>
                /// 参照ファイル情報
                /// </summary>
                public struct ReferFile
                {
                    /// <summary>W_バージョン情報不整合エラー</summary>
                    public const string W_VersionUnmatch = "Wrn00000001";
                }
                #endregion
            }
            #endregion

            #region 印刷
            /// <summary>
            /// 印刷
            /// </summary>
            public struct Print
            {
                #region 印刷後画面情報
                /// <summary>
                /// 印刷後画面情報
                /// </summary>
                public struct AfterPrintInfo
                {
                    /// <summary>W_設定脱色印刷フラグ異常</summary>
                    public const string W_SetPrintFlag = "Wrn13000001";
                    /// <summary>W_設定脱色印刷フラグ異常</summary>
                    public const string W_SetPrintFlagOutputHistory = "Wrn13000002";
                }
                #endregion
                #region 印刷実績データ
                /// <summary>
                /// 印刷実績データ
                /// </summary>
                public struct CounterHistory
                {
                    /// <summary>W_印刷実績追加書込みエラー</summary>
                    public const string W_AppendCounterHistory = "Wrn11000001";
                }
                #endregion
                #region データファイル
                /// <summary>
                /// データファイル
                /// </summary>
                public struct DataFile
                {
                    /// <summary>E_データファイル作成エラー</summary>
                    public const string E_CreateVariableDataFile = "Err05010001";
                }
                #endregion
                #region 描画対象オブジェクトデータファイル
                /// <summary>
                /// 描画対象オブジェクトデータファイル
                /// </summary>
                public struct DesignObjectDataFile
                {
                    #region バーコード
                    /// <summary>
                    /// Barcode codes for the design object data file all carry the digits 0703
                    /// right after the Err or Wrn prefix, next to 0702 for Text, 0704 for
                    /// TwoDimensionCode, 0705 for CompositeSymbol and 0706 for Graphic.
                    /// </summary>
                    public struct Barcode
                    {
                        /// <summary>
                        /// The same identifier exists in CompositeSymbol (Err07050101) and
                        /// TwoDimensionCode (Err07040101) with different values, so the enclosing
                        /// struct in the caller's path decides which code is reported.
                        /// </summary>
                        public const string E_NotFoundSymbolList = "Err07030101";
                        /// <summary>
                        /// This is the error form of W_CalucurateCheckDigit below, and both share
                        /// the digits 07030102. Text declares a separate pair with the same
                        /// identifiers and the digits 07020102, so the two pairs must not be
                        /// swapped.
                        /// </summary>
                        public const string E_CalucurateCheckDigit = "Err07030102";
                        /// <summary>
                        /// This is the warning form of the check-digit code above, differing only
                        /// in the Wrn prefix. The caller chooses between the two; nothing in this
                        /// file picks one.
                        /// </summary>
                        public const string W_CalucurateCheckDigit = "Wrn07030102";
                    }
                    #endregion
                    #region 共通
                    /// <summary>
                    /// 共通
                    /// </summary>
                    public struct Common
                    {

                        /// <summary>E_データファイル作成エラー</summary>
                        public const string E_CreateDesignObjectDataFile = "Err07010001";
                        /// <summary>W_未定義変数エラー</summary>
                        public const string W_NotFoundVariable = "Wrn07010101";
                        /// <summary>E_未定義変数エラー</summary>
                        public const string E_NotFoundVariable = "Err07010101";
                        /// <summary>W_AI番号変換エラー</summary>
                        public const string W_ConvertAIData = "Wrn07010102";
                        /// <summary>E_変数型不正エラー</summary>
                        public const string E_NotSupportVariable = "Err07010103";
                        /// <summary>E_印刷対象物判定エラー</summary>
                        public const string E_JudgePrintOutObject = "Err07010104";

                    }
                    #endregion
                    #region 合成シンボル
                    /// <summary>
                    /// The composite symbol group holds a single code, numbered with 0705 in the
                    /// place where Barcode uses 0703.
                    /// </summary>
                    public struct CompositeSymbol
                    {
                        /// <summary>
                        /// The value is Err07050101. It is distinct from the same-named constants
                        /// in Barcode and TwoDimensionCode, so a qualified path or a using alias is
                        /// needed to pick this one.
                        /// </summary>
                        public const string E_NotFoundSymbolList = "Err07050101";
                    }
                    #endregion
                    #region 画像
                    /// <summary>
                    /// Every Graphic code comes in a pair. Each of the three last-digit numbers
                    /// 0101, 0102 and 0103 has an E_ constant with Err and a W_ constant with Wrn,
                    /// and the two hold the same digits.
                    /// </summary>
                    public struct Graphic
                    {
                        /// <summary>W_未定義画像ファイルエラー</summary>
                        public const string W_NotFoundGraphicFile = "Wrn07060101";
                        /// <summary>E_未定義画像ファイルエラー</summary>
                        public const string E_NotFoundGraphicFile = "Err07060101";
                        /// <summary>W_非互換画像ファイルエラー</summary>
                        public const string W_IncommensurateGraphic = "Wrn07060102";
                        /// <summary>E_非互換画像ファイルエラー</summary>
                        public const string E_IncommensurateGraphic = "Err07060102";
                        /// <summary>W_未定義画像オブジェクトエラー</summary>
                        public const string W_NotFoundGraphicObject = "Wrn07060103";
                        /// <summary>E_未定義画像オブジェクトエラー</summary>
                        public const string E_NotFoundGraphicObject = "Err07060103";
                    }
                    #endregion
                    #region 文字列(表示)
                    /// <summary>
                    /// All Text codes use 0702 after the prefix. Only the check-digit code has a
                    /// warning form; the font-list code and the four data-tag codes exist only as
                    /// errors.
                    /// </summary>
                    public struct Text
                    {
                        /// <summary>
                        /// This code has no W_ counterpart, so it can only be reported at error
                        /// level.
                        /// </summary>
                        public const string E_NotFoundFontList = "Err07020101";
                        /// <summary>
                        /// It shares its identifier with Barcode.E_CalucurateCheckDigit but holds
                        /// Err07020102, so code that imports one struct's members gets a different
                        /// value than code that uses the other.
                        /// </summary>
                        public const string E_CalucurateCheckDigit = "Err07020102";
                        /// <summary>
                        /// This is the warning counterpart of the constant above: the same digits
                        /// with the Wrn prefix.
                        /// </summary>
                        public const string W_CalucurateCheckDigit = "Wrn07020102";
                        /// <summary>
                        /// This is the first of four data-tag codes, numbered one after another as
                        /// 103 through 106 in their last digits.
                        /// </summary>
                        public const string E_InvalidFormatDataTag = "Err07020103";
                        public const string E_NotAvailableVariableAsDataTag = "Err07020104";
                        public const string E_NotAvailableCdWithDataTag = "Err07020105";
                        /// <summary>
                        /// This closes the Text sequence at Err07020106. Like the other data-tag
                        /// codes, it has no Wrn form.
                        /// </summary>
                        public const string E_NotAvailableFontWidthDataTag = "Err07020106";
                    }
                    #endregion
                    #region 2次元コード
                    /// <summary>
                    /// The two-dimensional code group is numbered with 0704. Its only entry has the
                    /// same identifier as the symbol-list codes in Barcode and CompositeSymbol.
                    /// </summary>
                    public struct TwoDimensionCode
                    {
                        /// <summary>
                        /// The value is Err07040101, different from the other symbol groups'
                        /// constants with this name.
                        /// </summary>
                        public const string E_NotFoundSymbolList = "Err07040101";
                    }
                    #endregion
                }
                #endregion
                #region 印刷編集処理
                /// <summary>
                /// 印刷編集処理
                /// </summary>
                public struct EditItem
                {
                    #region 計算編集
                    /// <summary>
                    /// 計算編集
                    /// </summary>
                    public struct Calculate
                    {
                        #region CD引用
                        /// <summary>
                        /// The calculation edit groups split their range by the fifth and sixth
                        /// digits: PriceRound 060401, Expression 060402, PriceCD 060403 and this CD
                        /// group 060404. Here the error and warning conversion codes share
                        /// 06040402.
                        /// </summary>
                        public struct CD
                        {
                            /// <summary>E_対象変数未定義エラー</summary>
                            public const string E_NotFoundCalculatedVariable = "Err06040401";
                            /// <summary>E_CD変換エラー</summary>
                            public const string E_CDCalculate = "Err06040402";
                            /// <summary>W_CD変換エラー</summary>
                            public const string W_CDCalculate = "Wrn06040402";
                        }
                        #endregion
                        #region 計算式
                        /// <summary>
                        /// The Expression group uses 060402. Its E_ value ends in 01 and its W_
                        /// value in 02, unlike the other calculation groups, whose error and
                        /// warning pairs end alike.
                        /// </summary>
                        public struct Expression
                        {
                            /// <summary>E_演算式変換エラー</summary>
                            public const string E_ExpressionCalculate = "Err06040201";
                            /// <summary>W_演算式変換エラー</summary>
                            public const string W_ExpressionCalculate = "Wrn06040202";
                        }
                        #endregion
                        #region 価格CD
                        /// <summary>
                        /// PriceCD uses 060403. Its E_NotFoundCalculatedVariable repeats the
                        /// identifier used in CD but holds Err06040301, not Err06040401, so the two
                        /// are not interchangeable.
                        /// </summary>
                        public struct PriceCD
                        {
                            /// <summary>E_対象変数未定義エラー</summary>
                            public const string E_NotFoundCalculatedVariable = "Err06040301";
                            /// <summary>E_価格CD変換エラー</summary>
                            public const string E_PriceCDCalculate = "Err06040302";
                            /// <summary>W_価格CD変換エラー</summary>
                            public const string W_PriceCDCalculate = "Wrn06040302";
                        }
                        #endregion
                        #region 価格端数
                        /// <summary>
                        /// PriceRound has the lowest calculation number, 060401. Its variable code
                        /// is named E_NotFoundRoundedVariable, whereas CD and PriceCD use
                        /// E_NotFoundCalculatedVariable, so a search by that name misses it.
                        /// </summary>
                        public struct PriceRound
                        {
                            /// <summary>E_対象変数未定義エラー</summary>
                            public const string E_NotFoundRoundedVariable = "Err06040101";
                            /// <summary>E_丸め変換エラー</summary>
                            public const string E_RoundCalculate = "Err06040102";
                            /// <summary>W_丸め変換エラー</summary>
                            public const string W_RoundCalculate = "Wrn06040102";
                        }                        
                        #endregion
                    }
                    #endregion
                    #region 条件編集
                    /// <summary>
                    /// 条件編集
                    /// </summary>
                    public struct Condition
                    {
                        /// <summary>
                        /// This Calculate is nested in Condition and is a different type from
                        /// EditItem.Calculate. Within Condition, the short name Calculate resolves
                        /// to this struct. Its error and warning share the digits 06060101.
                        /// </summary>
                        public struct Calculate
                        {
                            /// <summary>E_条件変換エラー</summary>
                            public const string E_ConditionCalculate = "Err06060101";
                            /// <summary>W_条件変換エラー</summary>
                            public const string W_ConditionCalculate = "Wrn06060101";

                        }
                        /// <summary>
                        /// This group holds one error code, Err06060202, in the 0606 condition
                        /// range, and defines no warning form.
                        /// </summary>
                        public struct ResultType
                        {
                            /// <summary>E_対象変数未定義エラー</summary>
                            public const string E_NotFoundResultVariable = "Err06060202";
                        }
                    }
                    #endregion
                    #region 複写
                    /// <summary>
                    /// 複写
                    /// </summary>
                    public struct Copy
                    {
                        /// <summary>
                        /// 編集後
                        /// </summary>
                        public struct AfterEdit
                        {
                            /// <summary>E_複写対象変数未定義エラー</summary>
                            public const string E_NotFoundCopiedVariable = "Err06030201";
                        }
                        /// <summary>
                        /// 編集前
                        /// </summary>
                        public struct BeforeEdit
                        {
                            /// <summary>E_複写対象変数未定義エラー</summary>
                            public const string E_NotFoundCopiedVariable = "Err06030101";
                        }
                    }
                    #endregion
                    #region 日時
                    /// <summary>
                    /// 日時
                    /// </summary>
                    public struct DateTime
                    {
                        #region 日付指定

                        /// <summary>
                        /// 日付指定
                        /// </summary>
                        public struct InputDate
                        {
                            /// <summary>E_書式指定エラー</summary>
                            public const string E_InvalidFormat = "Err06020301";
                            /// <summary>W_書式指定エラー</summary>
                            public const string W_InvalidFormat = "Wrn06020301";
                            /// <summary>E_入力値指定エラー</summary>
                            public const string E_InvalidInputValue = "Err06020302";
                            /// <summary>W_入力値指定エラー</summary>
                            public const string W_InvalidInputValue = "Wrn06020302";
                            /// <summary>E_日付引用変数未定義</summary>
                            public const string E_NotFoundDateTimeVariable = "Err06020303";
                            /// <summary>E_経過日数引用変数未定義</summary>
                            public const string E_NotFoundPassTimeVariable = "Err06020304";
                            /// <summary>E_経過日数加算エラー</summary>
                            public const string E_AddPassTime = "Err06020305";
                            /// <summary>E_増加日時引用変数未定義</summary>
                            public const string E_NotFoundIncreasedVariable = "Err06020306";
                            /// <summary>E_増加日時加算エラー</summary>
                            public const string E_AddIncreasedDateTime = "Err06020307";
                            /// <summary>E_日時編集エラー</summary>
                            public const string E_DateTimeEdit = "Err06020308";
                        }
                        #endregion
                        #region 曜日指定

                        /// <summary>
                        /// 曜日指定
                        /// </summary>
                        public struct InputWeek
                        {
                            /// <summary>E_書式指定エラー</summary>
                            public const string E_InvalidFormat = "Err06020201";
                            /// <summary>W_書式指定エラー</summary>
                            public const string W_InvalidFormat = "Wrn06020201";
                            /// <summary>E_入力値指定エラー</summary>
                            public const string E_InvalidInputValue = "Err06020202";
                            /// <summary>W_入力値指定エラー</summary>
                            public const string W_InvalidInputValue = "Wrn06020202";
                            /// <summary>E_経過日数引用変数未定義</summary>
                            public const string E_NotFoundPassTimeVariable = "Err06020203";
                            /// <summary>E_日時編集エラー</summary>
                            public const string E_DateTimeEdit = "Err06020204";
                            /// <summary>W_日時編集エラー</summary>
                            public const string W_DateTimeEdit = "Wrn06020204";
                        }
                        #endregion
                        #region 指定なし
                        /// <summary>
                        /// 指定なし
                        /// </summary>
                        public struct NonInput
                        {
                            /// <summary>E_書式指定エラー</summary>
                            public const string E_InvalidFormat = "Err06020101";
                            /// <summary>W_書式指定エラー</summary>
                            public const string W_InvalidFormat = "Wrn06020101";
                            /// <summary>E_経過日数引用変数未定義</summary>
                            public const string E_NotFoundPassTimeVariable = "Err06020102";
                            /// <summary>E_日時編集エラー</summary>
                            public const string E_DateTimeEdit = "Err06020103";
                            /// <summary>W_日時編集エラー</summary>
                            public const string W_DateTimeEdit = "Wrn06020103";
                        }
                        #endregion
                    }
                    #endregion
                    #region 編集版融合
                    /// <summary>
                    /// 編集版融合
                    /// </summary>
                    public struct EditParameter
                    {
                        #region カンマ区切り文字列編集
                        /// <summary>
                        /// The edit-parameter groups all use digits starting 0601, and the next two
                        /// digits give the edit kind: 05 for this group. The groups are listed in
                        /// alphabetical order, not code order, and their kinds run from 01
                        /// (TableConvert) to 11 (SpecialEdit). The error and warning here share
                        /// 06010501.
                        /// </summary>
                        public struct CommaString
                        {
                            /// <summary>E_カンマ区切り文字列編集エラー</summary>
                            public const string E_CommaString = "Err06010501";
                            /// <summary>W_カンマ区切り文字列編集エラー</summary>
                            public const string W_CommaString = "Wrn06010501";
                        }
                        #endregion
                        #region 文字寄せ編集
                        /// <summary>
                        /// Error only, kind 08. Join also declares a JustifyString struct with the
                        /// same member name, but its value is Err06050501, so the full path
                        /// matters.
                        /// </summary>
                        public struct JustifyString
                        {
                            /// <summary>E_文字寄せ編集エラー</summary>
                            public const string E_JustifyString = "Err06010801";
                        }
                        #endregion 
                        #region 改行ありパック編集
                        /// <summary>
                        /// Kind 02 in the 0601 range, with an error code only.
                        /// </summary>
                        public struct PackNewLine
                        {
                            /// <summary>E_改行ありパック編集エラー</summary>
                            public const string E_PackNewLine = "Err06010201";
                        }
                        #endregion 
                        #region 改行なしパック編集
                        /// <summary>
                        /// Kind 03, error only. Join.PackString is a separate type whose
                        /// E_PackString holds Err06050301, not this value.
                        /// </summary>
                        public struct PackString
                        {
                            /// <summary>E_改行なしパック編集エラー</summary>
                            public const string E_PackString = "Err06010301";
                        }
                        #endregion 
                        #region 単価フォーマット編集
                        /// <summary>
                        /// Kind 06, with an error and warning pair sharing the digits 06010601.
                        /// </summary>
                        public struct PriceSymbol
                        {
                            /// <summary>E_単価フォーマット編集エラー</summary>
                            public const string E_PriceSymbol = "Err06010601";
                            /// <summary>W_単価フォーマット編集エラー</summary>
                            public const string W_PriceSymbol = "Wrn06010601";
                        }
                        #endregion 
                        #region 文字列置換変換編集
                        /// <summary>
                        /// Kind 09, with no warning form.
                        /// </summary>
                        public struct ReplaceString
                        {
                            /// <summary>E_文字列置換変換編集エラー</summary>
                            public const string E_ReplaceString = "Err06010901";
                        }
                        #endregion 
                        #region 空白→0変換編集
                        /// <summary>
                        /// Kind 10, error only. The identifier is plain ASCII, although its doc
                        /// comment label contains an arrow.
                        /// </summary>
                        public struct SpaceToZero
                        {
                            /// <summary>E_空白→0変換編集エラー</summary>
                            public const string E_SpaceToZero = "Err06011001";
                        }
                        #endregion 
                        #region 特殊編集
                        /// <summary>
                        /// Kind 11, the highest edit-parameter kind declared here, with an error
                        /// code only.
                        /// </summary>
                        public struct SpecialEdit
                        {
                            /// <summary>E_特殊編集エラー</summary>
                            public const string E_SpecialEdit = "Err06011101";
                        }
                        #endregion 
                        #region 文字列補完編集
                        /// <summary>
                        /// Kind 07, with an error and warning pair sharing 06010701.
                        /// </summary>
                        public struct SupplyString
                        {
                            /// <summary>E_文字列補完編集エラー</summary>
                            public const string E_SupplyString = "Err06010701";
                            /// <summary>W_文字列補完編集エラー</summary>
                            public const string W_SupplyString = "Wrn06010701";
                        }
                        #endregion 
                        #region テーブル変換編集
                        /// <summary>
                        /// Kind 01 and the largest group. The key code (last digits 101) exists
                        /// only as an error, while the table-missing, data-mismatch, ODBC and
                        /// other-conversion cases (102 to 105) each have an Err and a Wrn value
                        /// with the same digits.
                        /// </summary>
                        public struct TableConvert
                        {
                            /// <summary>E_テーブル変換編集エラー(変換対象変数未定義)</summary>
                            public const string E_NotFoundConvertKey = "Err06010101";
                            /// <summary>E_テーブル変換編集エラー(テーブル未定義)</summary>
                            public const string E_NotFoundTable = "Err06010102";
                            /// <summary>W_テーブル変換編集エラー(テーブル未定義)</summary>
                            public const string W_NotFoundTable = "Wrn06010102";
                            /// <summary>E_テーブル変換編集エラー(テーブルーデータ内容）</summary>
                            public const string E_UnmatchTableData = "Err06010103";
                            /// <summary>W_テーブル変換編集エラー(テーブルーデータ内容）</summary>
                            public const string W_UnmatchTableData = "Wrn06010103";
                            /// <summary>E_テーブル変換編集エラー(ODBC変換エラー)</summary>
                            public const string E_ODBCTableConvert = "Err06010104";
                            /// <summary>W_テーブル変換編集エラー(ODBC変換エラー)</summary>
                            public const string W_ODBCTableConvert = "Wrn06010104";
                            /// <summary>E_テーブル変換編集エラー(その他変換エラー)</summary>
                            public const string E_TableConvert = "Err06010105";
                            /// <summary>W_テーブル変換編集エラー(その他変換エラー)</summary>
                            public const string W_TableConvert = "Wrn06010105";
                        }
                        #endregion 
                        #region 税編集
                        /// <summary>
                        /// Kind 04, with an error and warning pair sharing 06010401.
                        /// </summary>
                        public struct TaxString
                        {
                            /// <summary>E_税編集エラー</summary>
                            public const string E_TaxString = "Err06010401";
                            /// <summary>W_税編集エラー</summary>
                            public const string W_TaxString = "Wrn06010401";
                        }
                        #endregion
                    }
                    #endregion
                    #region 結合編集
                    /// <summary>
                    /// 結合編集
                    /// </summary>
                    public struct Join
                    {
                        #region 子変数データ転送編集
                        /// <summary>
                        /// The join groups use digits starting 0605, with ChildDataTransfer at 01.
                        /// Every join group declares error codes only, no warnings. This one
                        /// numbers its three codes 101 to 103.
                        /// </summary>
                        public struct ChildDataTransfer
                        {
                            /// <summary>E_連結変数未定義エラー(上流変数)</summary>
                            public const string E_NotFoundParentVariable = "Err06050101";
                            /// <summary>E_連結変数未定義エラー(連結変数)</summary>
                            public const string E_NotFoundBrotherVariable = "Err06050102";
                            /// <summary>E_設定不正エラー</summary>
                            public const string E_InvalidSettings = "Err06050103";
                        }
                        #endregion
                        #region 交差チェック編集
                        /// <summary>
                        /// Kind 02 in the join range. Its three codes run 201 to 203 in their last
                        /// digits.
                        /// </summary>
                        public struct CrossCheck
                        {
                            /// <summary>E_子変数未定義エラー</summary>
                            public const string E_NotFoundChildVariable = "Err06050201";
                            /// <summary>E_2値単位エラー</summary>
                            public const string E_HasBinary = "Err06050202";
                            /// <summary>E_交差チェック対象変数未定義エラー</summary>
                            public const string E_NotFoundCrossCheckedVariable = "Err06050203";
                        }
                        #endregion
                        #region 文字寄せ編集
                        /// <summary>
                        /// Kind 05 in the join range. It is a separate type from
                        /// EditParameter.JustifyString, which holds Err06010801 under the same
                        /// member name.
                        /// </summary>
                        public struct JustifyString
                        {
                            /// <summary>E_文字寄せ編集エラー</summary>
                            public const string E_JustifyString = "Err06050501";
                        }
                        #endregion
                        #region マージ編集
                        /// <summary>
                        /// Kind 06 in the join range. Symbol.Marge below has the same struct name
                        /// and member name but holds Err06070101.
                        /// </summary>
                        public struct Marge
                        {
                            /// <summary>E_子変数未定義エラー</summary>
                            public const string E_NotFoundChildVariable = "Err06050601";
                        }
                        #endregion
                        #region スペース追加編集
                        /// <summary>
                        /// Kind 04 in the join range, with a single error code.
                        /// </summary>
                        public struct PackSpace
                        {
                            /// <summary>E_スペース追加編集エラー</summary>
                            public const string E_PackSpace = "Err06050401";
                        }
                        #endregion
                        #region 文字列追加編集
                        /// <summary>
                        /// Kind 03 in the join range. It is distinct from EditParameter.PackString,
                        /// whose same-named constant holds Err06010301.
                        /// </summary>
                        public struct PackString
                        {
                            /// <summary>E_文字列追加編集エラー</summary>
                            public const string E_PackString = "Err06050301";                            
                        }
                        #endregion
                    }
                    #endregion
                    #region シンボル編集
                    /// <summary>
                    /// シンボル編集
                    /// </summary>
                    public struct Symbol
                    {
                        #region マージ編集
                        /// <summary>
                        /// This is the only group in the symbol edit range 0607. It shares both the
                        /// struct name and the member name of Join.Marge but not its value,
                        /// Err06050601.
                        /// </summary>
                        public struct Marge
                        {
                            /// <summary>E_子変数未定義エラー</summary>
                            public const string E_NotFoundChildVariable = "Err06070101";
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion

                #region グローバル情報
                /// <summary>
                /// グローバル情報
                /// </summary>
                public struct GlobalInfo
                {
                    /// <summary>E_グローバル設定エラー</summary>
                    public const string E_GlobalSetting = "Err04010101";
                    /// <summary>E_グローバル設定不整合エラー</summary>
                    public const string E_GlobalMismatch = "Err04010102";
                    /// <summary>E_グローバル設定読み込みエラー</summary>
                    public const string E_LoadGlobal = "Err04010103";
                }
                #endregion

                #region ヘッダー・テール情報
                /// <summary>
                /// ヘッダー・テール情報
                /// </summary>
                public struct HeaderTail
                {
                    #region ヘッダー
                    /// <summary>
                    /// ヘッダー
                    /// </summary>
                    public struct Header
                    {
                        /// <summary>E_ヘッダー情報読込みエラー</summary>
                        public const string E_LoadHead = "Err03010001";
                        /// <summary>E_ヘッダープリンター機種不一致エラー</summary>
                        public const string E_UnmatchPrinterType = "Err03010101";
                    }
                    #endregion
                    #region テール
                    /// <summary>
                    /// テール
                    /// </summary>
                    public struct Tail
                    {
                        /// <summary>E_テール情報読込みエラー</summary>
                        public const string E_LoadTail = "Err03020001";
                        /// <summary>E_テールプリンター機種不一致エラー</summary>
                        public const string E_UnmatchPrinterType = "Err03020101";
                    }
                    #endregion
                }
                #endregion

                #region 増殖印刷情報
                /// <summary>
                /// 増殖印刷情報
                /// </summary>
                public struct Multiple
                {
                    /// <summary>E_描画対象オブジェクトデータファイル置き換えエラー</summary>
                    public const string E_ReplaceDesignObjectDataFile = "Err08000001";
                }
                #endregion

                #region プレビュー情報
                /// <summary>
                /// プレビュー情報
                /// </summary>
                public struct Preview
                {
                    /// <summary>E_プレビューデータファイル作成エラー</summary>
                    public const string E_CreatePreviewDataFile = "Err10000001";
                }
                #endregion

                #region 印刷画面情報
                /// <summary>
                /// 印刷画面情報
                /// </summary>
                public struct PrintFile
                {
                    /// <summary>E_印刷画面作成エラー</summary>
                    public const string E_CreatePrintFile = "Err02000001";
                    /// <summary>W_レイアウト判定エラー</summary>
                    public const string W_JudgeLayout = "Wrn02000002";
                    /// <summary>W_レイアウト未定義エラー</summary>
                    public const string W_NotFoundLayout = "Wrn02000003";
                    /// <summary>E_レイアウト読込みエラー</summary>
                    public const string E_OpenLayoutFile = "Err02000004";
                    /// <summary>E_印刷画面プリンター機種不一致エラー</summary>
                    public const string E_UnmatchPrinterType = "Err02000104";
                    /// <summary>E_プリンター設定エラー</summary>
                    public const string E_InvalidPrinter = "Err02000201";
                }
                #endregion

                #region プリンタ・コマンド
                /// <summary>
                /// プリンタ・コマンド
                /// </summary>
                public struct PrinterCommand
                {
                    #region 本文コマンド作成
                    /// <summary>
                    /// 本文コマンド作成
                    /// </summary>
                    public struct BodyCommandBuilder
                    {
                        /// <summary>E_対象外オブジェクトエラー</summary>
                        public const string E_NotSupportCommand = "Err09020001";
                        /// <summary>E_コマンド取得エラー</summary>
                        public const string E_GetCommand = "Err09020002";
                        /// <summary>E_フォント取得エラー</summary>
                        public const string E_GetFont = "Err09020003";
                        /// <summary>E_未対応シンボルエラー</summary>
                        public const string E_NotSupportSymbol = "Err09020004";
                        /// <summary>E_変数取得エラー</summary>
                        public const string E_GetVariable = "Err09020005";
                        /// <summary>E_図形入力エラー</summary>
                        public const string E_InputGraphic = "Err09020006";
                        /// <summary>W_図形入力エラー</summary>
                        public const string W_InputGraphic = "Wrn09020007";
                        /// <summary>E_図形変換エラー</summary>
                        public const string E_ConvertGraphic = "Err09020008";
                        /// <summary>E_用紙外オブジェクトエラー</summary>
                        public const string E_OutsidePaper = "Err09020009";
                        /// <summary>W_用紙外オブジェクトエラー</summary>
                        public const string W_OutsidePaper = "Wrn09020010";
                        /// <summary>E_本文情報置き換えエラー</summary>
                        public const string E_ReplaceBodyParm = "Err09020011";
                        /// <summary>W_対象外オブジェクトエラー</summary>
                        public const string W_InvalidMultipleObject = "Wrn09020012";
                        /// <summary>E_不正ビットマップ検出</summary>
                        public const string E_BadBitmapDetected = "Err09020013";
                        /// <summary>E_本文印刷コマンド予期せぬエラー</summary>
                        public const string E_Exception = "Err09020099";
                    }
                    #endregion

                    #region フッター情報作成
                    /// <summary>
                    /// フッター情報作成
                    /// </summary>
                    public struct FooterCommandBuilder
                    {
                        /// <summary>E_フッター情報取得エラー</summary>
                        public const string E_GetCommand = "Err09030001";
                        /// <summary>E_フッター印刷コマンド予期せぬエラー</summary>
                        public const string E_Exception = "Err09030099";
                    }
                    #endregion

                    #region ヘッダー情報作成
                    /// <summary>
                    /// ヘッダー情報作成
                    /// </summary>
                    public struct HeaderCommandBuilder
                    {
                        /// <summary>E_ヘッダー情報取得エラー</summary>
                        public const string E_GetCommand = "Err09010001";
                        /// <summary>E_ヘッダー印刷コマンド予期せぬエラー</summary>
                        public const string E_Exception = "Err09010099";
                    }
                    #endregion

                    #region プリントコマンド出力
                    /// <summary>
                    /// プリントコマンド出力
                    /// </summary>
                    public struct Output
                    {
                        /// <summary>E_印刷データフォーマットエラー</summary>
                        public const string E_OutputCommand = "Err09040001";
                    }
                    #endregion
                }
                #endregion

                #region - ML情報ファイル保存 -
                /// <summary>
                /// ML情報ファイル保存
                /// </summary>
                public struct SaveMLFile
                {
                    /// <summary>
                    /// レイアウト情報の保存
                    /// </summary>
                    public struct Layout
                    {
                        /// <summary>W_レイアウト情報保存エラー</summary>
                        public const string W_SaveLayout = "Wrn12010001";
                    }

                    /// <summary>
                    /// グローバル情報の保存
                    /// </summary>
                    public struct GlobalInfo
                    {
                        /// <summary>W_グローバル設定情報保存エラー</summary>
                        public const string W_SaveGlobal = "Wrn12020001";
                    }
                }
                #endregion

                #region 一時資料
                /// <summary>
                /// 一時資料
                /// </summary>
                public struct Temp
                {
                    /// <summary>E_一時フォルダ作成エラー</summary>
                    public const string E_CreateTempFolder = "Err01000001";
                }
                #endregion

                #region ユーザー操作終了処理
                /// <summary>
                /// ユーザー操作終了処理
                /// </summary>
                public struct UserCancel
                {
                    /// <summary>W_ユーザー操作終了エラー</summary>
                    public const string W_UserCancel = "Wrn99000001";
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }
}
