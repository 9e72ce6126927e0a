/*
 * Two result enums: one grades a parameter check, OK through Unknown; the other places a date-time
 * as equal, past or future.
 */
namespace TELRIVIA.MLV5
{
    /// <summary>
    /// CheckUtilで返す結果
    /// </summary>
    public enum EnumCheckParamResult
    {
        OK,
        Empty,
        Format,
        OutOfRange,
        NotExist,
        Unknown,
    }

    /// <summary>
    /// 日時比較の結果
    /// </summary>
    public enum EnumDateTimeCompareResult
    {
        Equal,
        Past,
        Future,
    }
}
