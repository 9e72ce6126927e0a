/*
 * Enumerations for the table feature: value cells A to J, data grid columns, ODBC field numbers,
 * the match condition and the table kind.
 */
namespace TELRIVIA.MLV5.Common.Table
{
    /// <summary>
    /// テーブルの値の列(配列の添字)
    /// </summary>
    public enum EnumTableCell
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J
    }

    /// <summary>
    /// テーブルデータの列
    /// </summary>
    public enum EnumTableDataColumn
    {
        ConversionValue,
        ConversionRange,
        Condition,
        /// <summary>
        /// Condition sits before the values here but not in EnumTableFieldNumber. As a result,
        /// ValueA is 3 in this enum and 2 there, while A is 0 in EnumTableCell, so converting
        /// between them needs these offsets.
        /// </summary>
        ValueA,
        ValueB,
        ValueC,
        ValueD,
        ValueE,
        ValueF,
        ValueG,
        ValueH,
        ValueI,
        ValueJ
    }

    /// <summary>
    /// ODBCテーブルのフィールド番号
    /// </summary>
    public enum EnumTableFieldNumber
    {
        ConversionValue,
        ConversionRange,
        ValueA,
        ValueB,
        ValueC,
        ValueD,
        ValueE,
        ValueF,
        ValueG,
        ValueH,
        ValueI,
        ValueJ
    }

    /// <summary>
    /// テーブルの変換条件
    /// </summary>
    public enum EnumTableCondition
    {
        Equal,
        NotEqual
    }

    /// <summary>
    /// テーブルの種類
    /// </summary>
    public enum EnumTableType
    {
        ML,
        Compatible,
        Comma,
        Tab,
        Odbc
    }
}
