/*
 * Enumerations for check tables: which of five data sets, which column kind, which of fifteen
 * columns, whether the local or global table is meant, and whether the comparison is equal or not
 * equal.
 */
namespace TELRIVIA.MLV5.Common.CheckTable
{
    /// <summary>
    /// チェックテーブルデータの組(配列の添字)
    /// </summary>
    public enum EnumArrayOfCheckTableDataItemIndex
    {
        /// <summary>
        /// Set1 to Set5 take the values 0 to 4 and serve as indexes into an array.
        /// </summary>
        Set1,
        Set2,
        Set3,
        Set4,
        Set5
    }

    /// <summary>
    /// チェックテーブルデータの列の種類
    /// </summary>
    public enum EnumCheckTableDataColumnType
    {
        Value,
        Range,
        Condition
    }

    /// <summary>
    /// チェックテーブルデータの列
    /// </summary>
    public enum EnumCheckTableDataColumn
    {
        /// <summary>
        /// The columns are ordered Value, Range, Condition for each set. Their value therefore
        /// equals the set index times 3 plus the column type, for example Set2 (1) with Range (1)
        /// gives 4, which is Range2. Reordering either enum breaks this match.
        /// </summary>
        Value1,
        Range1,
        Condition1,
        Value2,
        Range2,
        Condition2,
        Value3,
        Range3,
        Condition3,
        Value4,
        Range4,
        Condition4,
        Value5,
        Range5,
        Condition5
    }

    /// <summary>
    /// チェックテーブルの参照先
    /// </summary>
    public enum EnumCheckTableReference
    {
        Local,
        Global
    }

    /// <summary>
    /// チェックテーブルの比較条件
    /// </summary>
    public enum EnumCheckTableCondition
    {
        Equal,
        NotEqual
    }
}
