/*
 * Converts the fixed header fields at the start of a print-variable or preview record into typed
 * properties and back. One constructor parses an existing field list at the HeaderItemIndex
 * positions; the other starts a fresh header holding only a record number. SetField writes each of
 * the thirteen properties back into the same positions, so a read, modify and write round trip
 * keeps the record layout.
 */
using System.Collections.Generic;
using HeaderItemIndex = TELRIVIA.MLV5.Common.Print.StaticConst.PrintVariableData.HeaderItemIndex;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 印刷時変数値ファイル・プレビュー用データファイルのレコードヘッダー
    /// （先頭 StaticConst.PrintVariableData.HeaderItemCount 項目）
    /// </summary>
    public class RecordHead
    {
        /// <summary>
        /// レコード番号を指定して、他の項目が既定値のヘッダーを作成します。
        /// </summary>
        /// <param name="nRecordNum">レコード番号</param>
        public RecordHead(int nRecordNum)
        {
            // All other numbers stay 0 and IsMultiSetting stays false. The paths are set to empty
            // so SetField never writes null.
            this.RecordNum = nRecordNum;
            this.LayoutFilePath = string.Empty;
            this.GlobalFilePath = string.Empty;
        }

        /// <summary>
        /// レコードの項目からヘッダーを読み取ります。
        /// 空の数値項目は 0 として扱います。項目数が足りない場合は例外になります。
        /// </summary>
        /// <param name="oFields">レコードの項目</param>
        public RecordHead(IList<string> oFields)
        {
            // A field list shorter than the header throws on indexing. Non-numeric text, including
            // whitespace, makes ToInt throw a FormatException.
            this.RecordNum = ToInt(oFields[HeaderItemIndex.RecordNum]);
            this.PrintQty = ToInt(oFields[HeaderItemIndex.PrintQty]);
            this.TotalPrintQty = ToInt(oFields[HeaderItemIndex.TotalPrintQty]);
            this.CutQty = ToInt(oFields[HeaderItemIndex.CutQty]);
            this.SortType = ToInt(oFields[HeaderItemIndex.SortType]);
            this.CutType = ToInt(oFields[HeaderItemIndex.CutType]);
            this.HeadLayout = ToInt(oFields[HeaderItemIndex.HeadLayout]);
            this.TailLayout = ToInt(oFields[HeaderItemIndex.TailLayout]);
            this.RelationalLayout = ToInt(oFields[HeaderItemIndex.RelationalLayout]);
            // A null path field is read as empty text.
            this.LayoutFilePath = oFields[HeaderItemIndex.LayoutFilePath] ?? string.Empty;
            this.GlobalFilePath = oFields[HeaderItemIndex.GlobalFilePath] ?? string.Empty;
            // Any non-zero value counts as true, so "2" reads as true but is written back as "1".
            this.IsMultiSetting = ToInt(oFields[HeaderItemIndex.IsMultiSetting]) != 0;
            this.MultiSheetNumber = ToInt(oFields[HeaderItemIndex.MultiSheetNumber]);
        }

        /// <summary>
        /// レコード番号
        /// </summary>
        public int RecordNum { get; set; }

        /// <summary>
        /// 印刷枚数
        /// </summary>
        public int PrintQty { get; set; }

        /// <summary>
        /// 総印刷枚数
        /// </summary>
        public int TotalPrintQty { get; set; }

        /// <summary>
        /// カット枚数
        /// </summary>
        public int CutQty { get; set; }

        /// <summary>
        /// ソート（1:あり）
        /// </summary>
        public int SortType { get; set; }

        /// <summary>
        /// カットタイプ（1:あり）
        /// </summary>
        public int CutType { get; set; }

        /// <summary>
        /// 先頭ラベル（1以上で先頭ラベルのレコード）
        /// </summary>
        public int HeadLayout { get; set; }

        /// <summary>
        /// 終端ラベル（1以上で終端ラベルのレコード）
        /// </summary>
        public int TailLayout { get; set; }

        /// <summary>
        /// 関係ラベル
        /// </summary>
        public int RelationalLayout { get; set; }

        /// <summary>
        /// レイアウトファイルパス
        /// </summary>
        public string LayoutFilePath { get; set; }

        /// <summary>
        /// 共通ファイルパス
        /// </summary>
        public string GlobalFilePath { get; set; }

        /// <summary>
        /// 複数設定のレコードか
        /// </summary>
        public bool IsMultiSetting { get; set; }

        /// <summary>
        /// 複数枚数（複数設定での用紙の番号）
        /// </summary>
        public int MultiSheetNumber { get; set; }

        /// <summary>
        /// ヘッダーの値をレコードの項目へ書き戻します。
        /// </summary>
        /// <param name="oFields">レコードの項目</param>
        public void SetField(IList<string> oFields)
        {
            // oFields must already hold every header position. The indexer replaces existing
            // entries and does not append.
            oFields[HeaderItemIndex.RecordNum] = this.RecordNum.ToString();
            oFields[HeaderItemIndex.PrintQty] = this.PrintQty.ToString();
            oFields[HeaderItemIndex.TotalPrintQty] = this.TotalPrintQty.ToString();
            oFields[HeaderItemIndex.CutQty] = this.CutQty.ToString();
            oFields[HeaderItemIndex.SortType] = this.SortType.ToString();
            oFields[HeaderItemIndex.CutType] = this.CutType.ToString();
            oFields[HeaderItemIndex.HeadLayout] = this.HeadLayout.ToString();
            oFields[HeaderItemIndex.TailLayout] = this.TailLayout.ToString();
            oFields[HeaderItemIndex.RelationalLayout] = this.RelationalLayout.ToString();
            oFields[HeaderItemIndex.LayoutFilePath] = this.LayoutFilePath;
            oFields[HeaderItemIndex.GlobalFilePath] = this.GlobalFilePath;
            // Written as "1" or "0", the same form that the list constructor's non-zero test reads
            // back.
            oFields[HeaderItemIndex.IsMultiSetting] = this.IsMultiSetting ? "1" : "0";
            oFields[HeaderItemIndex.MultiSheetNumber] = this.MultiSheetNumber.ToString();
        }

        /// <summary>
        /// 数値項目を読み取ります。空の項目は 0 です。
        /// </summary>
        private static int ToInt(string sField)
        {
            // Only null or "" map to 0. Signed text such as "-1" parses, while other text throws
            // rather than defaulting.
            return string.IsNullOrEmpty(sField) ? 0 : int.Parse(sField);
        }
    }
}
