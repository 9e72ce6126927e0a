namespace TELRIVIA.MLV5.Common.Print
{
  /// <summary>
  /// DBに保存するためのデータ
  /// </summary>
  public class PrintHistoryDesignData
  {
    /// <summary>
    /// 値
    /// </summary>
    public string Value { get; set;}
  }
}
