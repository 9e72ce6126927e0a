/*
 * Splits a check-table column identifier into two parts: which of five data sets it belongs to and
 * whether it is a value, range or condition column. The mapping is done by two independent
 * switches over the same fifteen identifiers, so adding a column kind or a sixth set means
 * extending both. Callers receive both results through out parameters.
 */
namespace TELRIVIA.MLV5.Common.CheckTable
{
    /// <summary>チェックテーブル用標準関数郡</summary>
    public static class Library
    {
        /// <summary>検査に使用する配列カラムインデックスより一意のインデックスの値を抽出する</summary>
        /// <remarks>作成後に形式種類が増えた場合にプログラムの修正箇所が多くならない様に関数を用意しておく</remarks>
        /// <param name="Column">検査に使用する配列カラムインデックス</param>
        /// <param name="Index">一意のインデックス格納先</param>
        /// <param name="ColumnType">該当する値カラムの値格納先</param>
        static public void GetColumnIndex(
                       EnumCheckTableDataColumn Column, 
                       out EnumArrayOfCheckTableDataItemIndex Index, 
                       out EnumCheckTableDataColumnType ColumnType)
        {
            // Both out parameters get a value before the switches; since every unhandled
            // identifier throws, a normal return always carries the values chosen below.
            Index = EnumArrayOfCheckTableDataItemIndex.Set1;
            ColumnType = EnumCheckTableDataColumnType.Value;

            // Picks the set by the trailing number: Value3, Range3 and Condition3 all map to Set3.
            switch (Column)
            {
                case EnumCheckTableDataColumn.Value1:
                case EnumCheckTableDataColumn.Range1:
                case EnumCheckTableDataColumn.Condition1:
                    Index = EnumArrayOfCheckTableDataItemIndex.Set1;
                    break;
                case EnumCheckTableDataColumn.Value2:
                case EnumCheckTableDataColumn.Range2:
                case EnumCheckTableDataColumn.Condition2:
                    Index = EnumArrayOfCheckTableDataItemIndex.Set2;
                    break;
                case EnumCheckTableDataColumn.Value3:
                case EnumCheckTableDataColumn.Range3:
                case EnumCheckTableDataColumn.Condition3:
                    Index = EnumArrayOfCheckTableDataItemIndex.Set3;
                    break;
                case EnumCheckTableDataColumn.Value4:
                case EnumCheckTableDataColumn.Range4:
                case EnumCheckTableDataColumn.Condition4:
                    Index = EnumArrayOfCheckTableDataItemIndex.Set4;
                    break;
                case EnumCheckTableDataColumn.Value5:
                case EnumCheckTableDataColumn.Range5:
                case EnumCheckTableDataColumn.Condition5:
                    Index = EnumArrayOfCheckTableDataItemIndex.Set5;
                    break;
                // Any identifier outside the fifteen listed ends here with
                // InvalidOperationException, so the second switch only sees known columns.
                default:
                    throw new System.InvalidOperationException();
            }

            // Picks the kind by prefix regardless of number; for example Range3 gets Set3 from the
            // first switch and Range here.
            switch (Column)
            {
                case EnumCheckTableDataColumn.Value1:
                case EnumCheckTableDataColumn.Value2:
                case EnumCheckTableDataColumn.Value3:
                case EnumCheckTableDataColumn.Value4:
                case EnumCheckTableDataColumn.Value5:
                    ColumnType = EnumCheckTableDataColumnType.Value;
                    break;
                case EnumCheckTableDataColumn.Range1:
                case EnumCheckTableDataColumn.Range2:
                case EnumCheckTableDataColumn.Range3:
                case EnumCheckTableDataColumn.Range4:
                case EnumCheckTableDataColumn.Range5:
                    ColumnType = EnumCheckTableDataColumnType.Range;
                    break;
                case EnumCheckTableDataColumn.Condition1:
                case EnumCheckTableDataColumn.Condition2:
                case EnumCheckTableDataColumn.Condition3:
                case EnumCheckTableDataColumn.Condition4:
                case EnumCheckTableDataColumn.Condition5:
                    ColumnType = EnumCheckTableDataColumnType.Condition;
                    break;
                // Not reached for inputs that passed the first switch, since both switches list
                // the same fifteen identifiers.
                default:
                    throw new System.InvalidOperationException();
            }
        }
    }
}
