namespace TELRIVIA.MLV5.Common.Sort.Data
{
    /// <summary>
    /// 判定値の条件
    /// </summary>
    public enum EnumCondition
    {
        Non,
        Equal,
        NotEqual
    }

    /// <summary>
    /// 判別項目の比較の型
    /// </summary>
    public enum EnumItemType
    {
        Char,
        Numeric
    }
}
