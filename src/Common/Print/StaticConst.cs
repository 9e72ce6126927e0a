/*
 * Shared constants for the print code: control characters and marker strings used as delimiters in
 * data strings, prefixes for graphic folder settings, and nested structs of integer constants that
 * give slot and column positions with their counts. DesignObjectData has one struct per design
 * object type, each holding DataCount and a DataIndex struct whose values run from 0 to DataCount
 * minus 1. LayoutType, PrintInputData, PrintVariableData and SortCutType give numbered values for
 * layouts, header columns and cut settings in the same way. A nested struct named DataIndex sits
 * beside the int constant DataIndex, so callers use the full path, such as
 * DesignObjectData.Text.DataIndex.ForeGroundColor.
 */
namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 定数を定義するクラス
    /// </summary>
    public class StaticConst
    {
        /// <summary>
        /// バイナリ開始
        /// </summary>
        public const char BinaryBegin = (char)0x04;
        /// <summary>
        /// バイナリ終了
        /// </summary>
        public const char BinaryEnd = (char)0x05;
        /// <summary>
        /// デリミタ
        /// </summary>
        public const char ItemDiv = (char)0x06;
        /// <summary>
        /// グラフィック共通フォルダ指定用
        /// </summary>
        public const string PrefixGraphicPath = "Path=";
        /// <summary>
        /// 明示的にレイアウト単位を指定する時に使用するプレフィックス
        /// </summary>
        public const string PrefixGraphicLocal = "Local=";
        /// <summary>
        /// 明示的に共通単位を指定する時に使用するプレフィックス
        /// </summary>
        public const string PrefixGraphicGlobal = "Global=";
        /// <summary>
        /// 要素分割文字
        /// </summary>
        public const char CompositDiv = '|';
        /// <summary>
        /// 特殊アイテムデリミタ
        /// </summary>
        public const string AIDelimiter = "<-->";
        /// <summary>
        /// アイテムインジケータの開始文字
        /// </summary>
        public const char AiIndicatorStart = '\u0007';
        /// <summary>
        /// アイテムインジケータの終了文字
        /// </summary>
        public const char AiIndicatorEnd = '\u0008';

        /// <summary>
        /// 印刷しない項目を表す文字列。
        /// </summary>
        public const string NotPrintItem = "@NOT_PRINT_ITEM@";

        /// <summary>
        /// ファンクション定義用
        /// </summary>
        public const string Function1 = ">F";
        /// <summary>
        /// 展開された文字列のファンクション定義用
        /// </summary>
        public const string Function1Expanded = "#";

        /// <summary>
        /// GS1QRのファンクション定義用
        /// </summary>
        public const string Function1GS1QRCode = "@1";


        /// <summary>
        /// ESC文字
        /// </summary>
        public const char EscCharacter = '\x1b';


        /// <summary>
        /// デザインオブジェクトのデータを表す定数を格納
        /// </summary>
        public struct DesignObjectData
        {
            /// <summary>
            /// データ部開始インデックス
            /// </summary>
            public const int DataIndex = 0;

            /// <summary>
            /// オートシェイプ
            /// </summary>
            public struct AutoShape
            {
                /// <summary>
                /// An auto shape has a single data slot, so the only valid index is DataIndex.Data,
                /// which is 0.
                /// </summary>
                public const int DataCount = 1;

                /// <summary>
                /// Inside this struct the name DataIndex means this nested struct and hides the
                /// outer int constant of the same name.
                /// </summary>
                public struct DataIndex
                {
                    public const int Data = 0;
                }
            }

            /// <summary>
            /// バーコード
            /// </summary>
            public struct Barcode
            {
                /// <summary>
                /// A barcode keeps one slot, just like AutoShape.
                /// </summary>
                public const int DataCount = 1;

                public struct DataIndex
                {
                    public const int Data = 0;
                }
            }

            /// <summary>
            /// 円
            /// </summary>
            public struct Circle
            {
                /// <summary>
                /// A circle has three slots: the data at 0, foreground colour at 1 and background
                /// colour at 2.
                /// </summary>
                public const int DataCount = 3;

                public struct DataIndex
                {
                    public const int Data = 0;
                    /// <summary>
                    /// Colour slots follow the data slot. Foreground 1 and background 2 are the
                    /// same positions in Rectangle, Table, Triangle and Text.
                    /// </summary>
                    public const int ForeGroundColor = 1;
                    public const int BackGroundColor = 2;
                }
            }

            /// <summary>
            /// コマンド
            /// </summary>
            public struct Command
            {
                /// <summary>
                /// A command carries only its data slot.
                /// </summary>
                public const int DataCount = 1;

                public struct DataIndex
                {
                    public const int Data = 0;
                }
            }

            /// <summary>
            /// 複合シンボル
            /// </summary>
            public struct CompositeSymbol
            {
                /// <summary>
                /// A composite symbol carries only its data slot.
                /// </summary>
                public const int DataCount = 1;

                public struct DataIndex
                {
                    public const int Data = 0;
                }
            }

            /// <summary>
            /// フォーマット項目
            /// </summary>
            public struct Format
            {
                /// <summary>
                /// 列項目を区切る文字
                /// </summary>
                public const char DelimitedChar = ',';
                /// <summary>
                /// 項目を囲う文字
                /// </summary>
                public const char QuotedChar = '\"';
                /// <summary>
                /// 引用符で囲まれたフィールドを許容するかどうか
                /// </summary>
                public const bool HasFieldsEnclosedInQuotes = true;
                /// <summary>
                /// フィールドを引用符で囲むかどうかのフラグ
                /// </summary>
                /// <remarks>true:常に全フィールドを囲む,false:デリミタ、改行、引用符文字、
                /// またはスペースが含まれたフィールドだけ囲む</remarks>
                public const bool AddQuateMarkAllField = true;
                /// <summary>
                /// 前後の空白・タブを除去するかどうか
                /// </summary>
                public const bool IsTrimSpaceTab = false;
            }

            /// <summary>
            /// グラフィック
            /// </summary>
            public struct Graphic
            {
                /// <summary>
                /// A graphic carries only its data slot.
                /// </summary>
                public const int DataCount = 1;

                public struct DataIndex
                {
                    public const int Data = 0;
                }
            }

            /// <summary>
            /// 線
            /// </summary>
            public struct Line
            {
                /// <summary>
                /// A line has a foreground colour but no background, so it has two slots rather
                /// than three.
                /// </summary>
                public const int DataCount = 2;

                public struct DataIndex
                {
                    public const int Data = 0;
                    public const int ForeGroundColor = 1;
                }
            }

            /// <summary>
            /// 四角
            /// </summary>
            public struct Rectangle
            {
                /// <summary>
                /// A rectangle uses the three-slot layout of Circle.
                /// </summary>
                public const int DataCount = 3;

                public struct DataIndex
                {
                    public const int Data = 0;
                    public const int ForeGroundColor = 1;
                    public const int BackGroundColor = 2;
                }
            }

            /// <summary>
            /// 領域
            /// </summary>
            public struct RedArea
            {
                /// <summary>
                /// RedArea carries only its data slot.
                /// </summary>
                public const int DataCount = 1;

                public struct DataIndex
                {
                    public const int Data = 0;
                }
            }

            /// <summary>
            /// 反転
            /// </summary>
            public struct Reverse
            {
                /// <summary>
                /// Reverse carries only its data slot.
                /// </summary>
                public const int DataCount = 1;

                public struct DataIndex
                {
                    public const int Data = 0;
                }
            }

            /// <summary>
            /// RFID
            /// </summary>
            public struct Rfid
            {
                /// <summary>
                /// Rfid carries only its data slot.
                /// </summary>
                public const int DataCount = 1;

                public struct DataIndex
                {
                    public const int Data = 0;
                }
            }

            /// <summary>
            /// 罫線付きテーブル
            /// </summary>
            public struct Table
            {
                /// <summary>
                /// A table uses the same three-slot layout as Circle and Rectangle.
                /// </summary>
                public const int DataCount = 3;

                public struct DataIndex
                {
                    public const int Data = 0;
                    public const int ForeGroundColor = 1;
                    public const int BackGroundColor = 2;
                }
            }

            /// <summary>
            /// Text has the most slots, four. It has the same data, foreground and background
            /// positions as the filled shapes and adds LineGroundColor at 3.
            /// </summary>
            public struct Text
            {
                public const int DataCount = 4;

                public struct DataIndex
                {
                    public const int Data = 0;
                    public const int ForeGroundColor = 1;
                    public const int BackGroundColor = 2;
                    /// <summary>
                    /// The highest slot index of any object type; DataCount 4 is one more than it.
                    /// </summary>
                    public const int LineGroundColor = 3;
                }
            }
            /// <summary>
            /// 三角
            /// </summary>
            public struct Triangle
            {
                /// <summary>
                /// A triangle uses the three-slot colour layout as well.
                /// </summary>
                public const int DataCount = 3;

                public struct DataIndex
                {
                    public const int Data = 0;
                    public const int ForeGroundColor = 1;
                    public const int BackGroundColor = 2;
                }
            }

            /// <summary>
            /// 2次元コード
            /// </summary>
            public struct TwoDimensionCode
            {
                /// <summary>
                /// A two-dimension code carries only its data slot.
                /// </summary>
                public const int DataCount = 1;

                public struct DataIndex
                {
                    public const int Data = 0;
                }
            }
        }
        /// <summary>
        /// レイアウトの種類を表す定数を格納
        /// </summary>
        public struct LayoutType
        {
            /// <summary>
            /// 本体
            /// </summary>
            public const int Main = 0;
            /// <summary>
            /// 先頭
            /// </summary>
            public const int Head = 1;
            /// <summary>
            /// 終端
            /// </summary>
            public const int Tail = 2;

        }


        /// <summary>
        /// Groups the name of the preview data file.
        /// </summary>
        public struct PreviewData
        {
            /// <summary>
            /// Holds only a file name with a .csv extension and no folder part.
            /// </summary>
            public const string FileName = "PreviewData.csv";

        }


        /// <summary>
        /// 印刷入力用データファイルのヘッダー項目を表す定数を格納
        /// </summary>
        public struct PrintInputData
        {
            /// <summary>
            /// ヘッダー項目数
            /// </summary>
            public const int HeaderItemCount = 4;

            /// <summary>
            /// ヘッダー項目名
            /// </summary>
            public struct HeaderItemIndex
            {
                /// <summary>
                /// ページ番号
                /// </summary>
                public const int PageNum = 0;
                /// <summary>
                /// 行番号
                /// </summary>
                public const int LineNum = 1;
                /// <summary>
                /// Print quantity is column 2 of the four-column input header, after page number
                /// and line number.
                /// </summary>
                public const int PrintQty = 2;
                /// <summary>
                /// SortCut is the last column, index 3, so it matches HeaderItemCount 4 minus one.
                /// </summary>
                public const int SortCut = 3;
            }
        }

        /// <summary>
        /// 印刷時変数値ファイルのヘッダー項目名を表す定数を格納
        /// </summary>
        public struct PrintVariableData
        {
            /// <summary>
            /// ヘッダー項目数
            /// </summary>
            public const int HeaderItemCount = 13;

            /// <summary>
            /// ヘッダー項目名
            /// </summary>
            public struct HeaderItemIndex
            {
                /// <summary>
                /// レコード番号
                /// </summary>
                public const int RecordNum = 0;
                /// <summary>
                /// 印刷枚数
                /// </summary>
                public const int PrintQty = 1;
                /// <summary>
                /// 総印刷枚数
                /// </summary>
                public const int TotalPrintQty = 2;

                /// <summary>
                /// カット枚数
                /// </summary>
                public const int CutQty = 3;
                /// <summary>
                /// ソート
                /// </summary>
                public const int SortType = 4;
                /// <summary>
                /// カットタイプ
                /// </summary>
                public const int CutType = 5;

                /// <summary>
                /// 先頭ラベル
                /// </summary>
                public const int HeadLayout = 6;
                /// <summary>
                /// 終端ラベル
                /// </summary>
                public const int TailLayout = 7;
                /// <summary>
                /// 関係ラベル
                /// </summary>
                public const int RelationalLayout = 8;
                /// <summary>
                /// レイアウトファイルパス
                /// </summary>
                public const int LayoutFilePath = 9;
                /// <summary>
                /// 共通フォルダパス
                /// </summary>
                public const int GlobalFilePath = 10;
                /// <summary>
                /// 複数設定
                /// </summary>
                public const int IsMultiSetting = 11;
                /// <summary>
                /// 複数枚数
                /// </summary>
                public const int MultiSheetNumber = 12;
            }
        }

        /// <summary>
        /// Length constants, one per tag type name given as the constant's name.
        /// </summary>
        public struct RfidLength
        {
            /// <summary>
            /// The two values differ, so code choosing a length must select by tag type.
            /// </summary>
            public const int I_CODE_SLI = 112;
            public const int TAG_IT_HF_I = 256;
        }


        /// <summary>
        /// カットタイプを表す定数を格納
        /// </summary>
        public struct SortCutType
        {
            /// <summary>
            /// ON
            /// </summary>
            public const int On = 1;
            /// <summary>
            /// OFF
            /// </summary>
            public const int Off = 0;
            /// <summary>
            /// 依存
            /// </summary>
            public const int None = 2;
        }

    }
}
