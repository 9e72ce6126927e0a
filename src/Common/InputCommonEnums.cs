namespace TELRIVIA.MLV5.Common
{
    /// <summary>
    /// 編集値の配置
    /// </summary>
    public enum EnumAlignmentEdit
    {
        None,
        Left,
        Center,
        Right
    }

    /// <summary>
    /// カンマ編集
    /// </summary>
    public enum EnumCommaEdit
    {
        None,
        Half,
        Full
    }

    /// <summary>
    /// テーブル・チェックテーブルの値の型
    /// </summary>
    public enum EnumInputType
    {
        Char,
        Numeric
    }

    /// <summary>
    /// テーブル・チェックテーブルの検索結果
    /// </summary>
    public enum EnumSearchResult
    {
        Match,

        /// <summary>
        /// 見つかった (Match と同じ値)
        /// </summary>
        Found = Match,

        Unmatch,
        NotExistTable,
        Error,
        ErrorODBC
    }
}
