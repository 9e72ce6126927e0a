namespace TELRIVIA.MLV5.Common.Graphic.Data
{
    /// <summary>
    /// グラフィックの表示形式
    /// </summary>
    public enum EnumGraphicDisplayForm
    {
        None
    }

    /// <summary>
    /// グラフィックのグループ。Number の千の位（グループ 0 は 1～999、1 は 1001～1999、2 は 2001～2999）。
    /// </summary>
    public enum EnumGroup
    {
        Group0,
        Group1,
        Group2
    }
}
