/*
 * Holds printer capability and command data that is read from XML in the PrinterInfoSchema
 * namespace: the line, reverse, graphic, arc and triangle classes each pair an Exist flag with
 * size limits in dots, the red area and RFID classes carry a single flag, and further classes hold
 * old font and symbol number lists, the base command table and ML component extras. Every class
 * sets its defaults in Initialize, which is called both from the constructor and from an
 * OnDeserializing callback, so formatter-based deserialization, which skips constructors, starts
 * from the same values. The shape classes' In* methods report whether a requested size fits, and
 * they return false whenever Exist is false. TitleText and ParameterText build a matching header
 * row and value row for an Excel export. BaseCommands.GetCommand filters the BaseCommand table by
 * command type and profile conditions and totals the selected entries' blocks.
 */
namespace TELRIVIA.MLV5.Common.Printer
{
 using System;
 using System.Collections.Generic;
 using System.Linq;
 using TELRIVIA.MLV5.Common.Print;
 using TELRIVIA.MLV5.Common.File;


 /// <summary>
 /// <para>罫線コマンドサポートクラス</para>
 /// </summary>
 [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
 public class LineCommand
 {
  #region フィールド
  /// <summary>罫線コマンドサポート</summary>
  private bool m_bExist;
  /// <summary>罫線長（縦）下限</summary>
  private int m_nVerticalMin;
  /// <summary>罫線長（縦）上限</summary>
  private int m_nVerticalMax;
  /// <summary>罫線長（横）下限</summary>
  private int m_nHorizontalMin;
  /// <summary>罫線長（横）上限</summary>
  private int m_nHorizontalMax;
  /// <summary>罫線幅下限</summary>
  private double m_nWidthMin;
  /// <summary>罫線幅上限</summary>
  private double m_nWidthMax;
  #endregion

  #region コンストラクタ
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.LineCommand"/>クラスのコンストラクタ。</para>
  /// </summary>
  public LineCommand()
  {
   // The constructor defers to Initialize so that new instances and instances restored through
   // OnDeserializing start from identical defaults. Any field added later must also be reset there
   // to keep the two paths in step.
   Initialize();
  }
  #endregion

  #region プロパティ
  /// <summary>
  /// <para>罫線コマンドサポートプロパティ</para>
  /// <para>※罫線コマンドサポートプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool Exist
  {
   get
   {
    // Exist gates every check in this class. While it is false, InVerticalLength,
    // InHorizontalLength, InWidth and the methods built on them return false, whatever the limits
    // are.
    return this.m_bExist;
   }
   set
   {
    this.m_bExist = value;
   }
  }

  /// <summary>
  /// <para>罫線長（縦）下限プロパティ</para>
  /// <para>※罫線長（縦）下限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int VerticalMin
  {
   get
   {
    // VerticalMin and VerticalMax form an inclusive range that InVerticalLength tests. The setters
    // accept any value, and if Min is greater than Max, no length can satisfy both comparisons.
    return this.m_nVerticalMin;
   }
   set
   {
    this.m_nVerticalMin = value;
   }
  }
  /// <summary>
  /// <para>罫線長（縦）上限プロパティ</para>
  /// <para>※罫線長（縦）上限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int VerticalMax
  {
   get
   {
    return this.m_nVerticalMax;
   }
   set
   {
    this.m_nVerticalMax = value;
   }
  }
  /// <summary>
  /// <para>罫線長（横）下限プロパティ</para>
  /// <para>※罫線長（横）下限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int HorizontalMin
  {
   get
   {
    // The horizontal limits work like the vertical ones and are tested only by InHorizontalLength
    // and the methods that call it.
    return this.m_nHorizontalMin;
   }
   set
   {
    this.m_nHorizontalMin = value;
   }
  }
  /// <summary>
  /// <para>罫線長（横）上限プロパティ</para>
  /// <para>※罫線長（横）上限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int HorizontalMax
  {
   get
   {
    return this.m_nHorizontalMax;
   }
   set
   {
    this.m_nHorizontalMax = value;
   }
  }
  /// <summary>
  /// <para>罫線幅下限プロパティ</para>
  /// <para>※罫線幅下限プロパティの取得／設定を行います。</para>
  /// </summary>
  public double WidthMin
  {
   get
   {
    // The width limits are doubles, while InWidth takes an int, so the int is widened to double
    // for the comparison. With the defaults of 2 and 99, InWidth(1) is false, and InWidth(2) and
    // InWidth(99) are true.
    return this.m_nWidthMin;
   }
   set
   {
    this.m_nWidthMin = value;
   }
  }
  /// <summary>
  /// <para>罫線幅上限プロパティ</para>
  /// <para>※罫線幅上限プロパティの取得／設定を行います。</para>
  /// </summary>
  public double WidthMax
  {
   get
   {
    return this.m_nWidthMax;
   }
   set
   {
    this.m_nWidthMax = value;
   }
  }
  /// <summary>
  /// <para>Excel出力用タイトルプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string TitleText
  {
   get
   {
    // Seven quoted, tab-separated column headers, in the same order as the values that
    // ParameterText emits, so the two strings form a header row and a data row.
    return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
    "罫線コマンドサポート",
    "罫線長(縦)下限(dot)",
    "罫線長(縦)上限(dot)",
    "罫線長(横)下限(dot)",
    "罫線長(横)上限(dot)",
    "罫線幅下限(dot)",
    "罫線幅上限(dot)");
   }
  }
  /// <summary>
  /// <para>Excel出力用パラメータテキストプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string ParameterText
  {
   get
   {
    // Values are quoted and tab-separated in TitleText order. The bool renders as True or False,
    // and the double widths use the current culture's number format, so a width of 2.5 may appear
    // as 2,5 under some cultures.
    return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
    this.m_bExist,
    this.m_nVerticalMin,
    this.m_nVerticalMax,
    this.m_nHorizontalMin,
    this.m_nHorizontalMax,
    this.m_nWidthMin,
    this.m_nWidthMax);
   }
  }
  #endregion

  #region メソッド
  /// <summary>
  /// <para>内のデータを初期値に設定する</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserializing()]
  protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
  {
   // A formatter that honours serialization callbacks calls this before it applies the stored
   // field values. The object therefore starts from the same defaults as a constructed one,
   // because such formatters do not run the constructor.
   Initialize();
  }
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.LineCommand"/>クラスの各要素を初期化</para>
  /// </summary>
  protected void Initialize()
  {
   // The defaults mark the command as unsupported, pin each length range to exactly 1 and allow
   // widths from 2 to 99. Because Exist starts false, every In* check returns false until a loaded
   // profile or a caller sets it to true.
   this.m_bExist = false;
   this.m_nVerticalMin = 1;
   this.m_nVerticalMax = 1;
   this.m_nHorizontalMin = 1;
   this.m_nHorizontalMax = 1;
   this.m_nWidthMin = 2;
   this.m_nWidthMax = 99;
  }
  /// <summary>
  /// <para>罫線コマンドサポート可否を取得する。</para>
  /// </summary>
  /// <param name="nVerticalLength">縦罫線長</param>
  /// <returns>サポート可否</returns>
  public bool InVerticalLength(int nVerticalLength)
  {
   // The test is inclusive at both ends and short-circuits on Exist. For example, with VerticalMin
   // 1, VerticalMax 200 and Exist true, a length of 200 passes while 201 and 0 fail. With the
   // defaults, only a length of 1 can pass.
   return (this.Exist && 
          (this.VerticalMin <= nVerticalLength) && 
          (nVerticalLength <= this.VerticalMax));
  }
  /// <summary>
  /// <para>罫線コマンドサポート可否を取得する。</para>
  /// </summary>
  /// <param name="nHorizontalLength">横罫線長</param>
  /// <returns>サポート可否</returns>
  public bool InHorizontalLength(int nHorizontalLength)
  {
   // This is the horizontal counterpart of InVerticalLength, with the same inclusive bounds and
   // the same Exist gate, applied to HorizontalMin and HorizontalMax.
   return (this.Exist && 
          (this.HorizontalMin <= nHorizontalLength) && 
          (nHorizontalLength <= this.HorizontalMax));
  }
  /// <summary>
  /// <para>罫線コマンドサポート可否を取得する。</para>
  /// </summary>
  /// <param name="nWidth">罫線幅</param>
  /// <returns>サポート可否</returns>
  public bool InWidth(int nWidth)
  {
   // The same inclusive pattern applies to the line width. Because the limits are doubles, a
   // fractional limit such as a WidthMin of 2.5 admits 3 but not 2.
   return (this.Exist && 
          (this.WidthMin <= nWidth) && 
          (nWidth <= this.WidthMax));
  }
  /// <summary>
  /// <para>罫線コマンドサポート可否を取得する。</para>
  /// </summary>
  /// <param name="nVerticalLength">縦罫線長</param>
  /// <param name="nWidth">罫線幅</param>
  /// <returns>サポート可否</returns>
  public bool InVertical(int nVerticalLength, int nWidth)
  {
   // A vertical rule is supported only when both its length and its width fit. Each helper tests
   // Exist, so a false Exist returns false on the first call and InWidth is never evaluated.
   return (InVerticalLength(nVerticalLength) && InWidth(nWidth));
  }
  /// <summary>
  /// <para>罫線コマンドサポート可否を取得する。</para>
  /// </summary>
  /// <param name="nHorizontalLength">横罫線長</param>
  /// <param name="nWidth">罫線幅</param>
  /// <returns>サポート可否</returns>
  public bool InHorizontal(int nHorizontalLength, int nWidth)
  {
   // This mirrors InVertical for horizontal rules. The class has only one width range, so both
   // directions share the same width limits.
   return (InHorizontalLength(nHorizontalLength) && InWidth(nWidth));
  }
  /// <summary>
  /// <para>罫線コマンドサポート可否を取得する。</para>
  /// </summary>
  /// <param name="nVerticalLength">縦罫線長</param>
  /// <param name="nVerticalWidth">縦罫線幅</param>
  /// <param name="nHorizontalLength">横罫線長</param>
  /// <param name="nHorizontalWidth">横罫線幅</param>
  /// <returns>サポート可否</returns>
  public bool InRectangle(int nVerticalLength, int nVerticalWidth, int nHorizontalLength, int nHorizontalWidth)
  {
   // A rectangle passes only if its vertical sides and its horizontal sides each fit, each with
   // its own width. For example, with lengths 1 to 100, widths 2 to 99 and Exist true,
   // InRectangle(50, 3, 80, 2) is true, while InRectangle(50, 1, 80, 2) fails on the vertical
   // width of 1.
   return (InVertical(nVerticalLength, nVerticalWidth) && InHorizontal(nHorizontalLength, nHorizontalWidth));
  }
  #endregion
 }
 /// <summary>
 /// <para>反転コマンドサポートクラス</para>
 /// </summary>
 [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
 public class ReverseCommand
 {
  #region フィールド
  /// <summary>反転コマンドサポート</summary>
  private bool m_bExist;
  /// <summary>反転長（縦）下限</summary>
  private int m_nVerticalMin;
  /// <summary>反転長（縦）上限</summary>
  private int m_nVerticalMax;
  /// <summary>反転長（横）下限</summary>
  private int m_nHorizontalMin;
  /// <summary>反転長（横）上限</summary>
  private int m_nHorizontalMax;
  #endregion

  #region コンストラクタ
  /// <summary>
  /// <para>
  /// <see cref="TELRIVIA.MLV5.Common.Printer.ReverseCommand"/>クラスのコンストラクタ。
  /// </para>
  /// </summary>
  public ReverseCommand()
  {
   // Defaults come from Initialize, the same method the OnDeserializing callback calls, so both
   // creation paths agree.
   Initialize();
  }
  #endregion

  #region プロパティ
  /// <summary>
  /// <para>反転コマンドサポートプロパティ</para>
  /// <para>※反転コマンドサポートプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool Exist
  {
   get
   {
    // InBounds tests Exist first, so a false value rejects every size without looking at the
    // ranges.
    return this.m_bExist;
   }
   set
   {
    this.m_bExist = value;
   }
  }
  /// <summary>
  /// <para>反転長（縦）下限プロパティ</para>
  /// <para>※反転長（縦）下限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int VerticalMin
  {
   get
   {
    // The vertical limits are inclusive bounds, and InBounds reads them through the backing fields
    // rather than these properties. The values are the same either way.
    return this.m_nVerticalMin;
   }
   set
   {
    this.m_nVerticalMin = value;
   }
  }
  /// <summary>
  /// <para>反転長（縦）上限プロパティ</para>
  /// <para>※反転長（縦）上限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int VerticalMax
  {
   get
   {
    return this.m_nVerticalMax;
   }
   set
   {
    this.m_nVerticalMax = value;
   }
  }
  /// <summary>
  /// <para>反転長（横）下限プロパティ</para>
  /// <para>※反転長（横）下限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int HorizontalMin
  {
   get
   {
    return this.m_nHorizontalMin;
   }
   set
   {
    this.m_nHorizontalMin = value;
   }
  }
  /// <summary>
  /// <para>反転長（横）上限プロパティ</para>
  /// <para>※反転長（横）上限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int HorizontalMax
  {
   get
   {
    return this.m_nHorizontalMax;
   }
   set
   {
    this.m_nHorizontalMax = value;
   }
  }
  /// <summary>
  /// <para>Excel出力用タイトルプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string TitleText
  {
   get
   {
    // Five quoted, tab-separated headers, whose order matches the values in ParameterText.
    return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
    "反転コマンドサポート",
    "反転長(縦)下限(dot)",
    "反転長(縦)上限(dot)",
    "反転長(横)下限(dot)",
    "反転長(横)上限(dot)");
   }
  }
  /// <summary>
  /// <para>Excel出力用パラメータテキストプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string ParameterText
  {
   get
   {
    // Values appear in TitleText order. The bool renders as True or False, and the ints use the
    // current culture's format.
    return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
    this.m_bExist,
    this.m_nVerticalMin,
    this.m_nVerticalMax,
    this.m_nHorizontalMin,
    this.m_nHorizontalMax);
   }
  }
  #endregion

  #region メソッド
  /// <summary>
  /// <para>内のデータを初期値に設定する</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserializing()]
  protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
  {
   // This resets every field to its Initialize default before the stored values are applied,
   // matching the constructor's starting state.
   Initialize();
  }
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.ReverseCommand"/>クラスの各要素を初期化</para>
  /// </summary>
  protected void Initialize()
  {
   // The defaults mark the command as unsupported and pin both dimensions to exactly 1.
   this.m_bExist = false;
   this.m_nVerticalMin = 1;
   this.m_nVerticalMax = 1;
   this.m_nHorizontalMin = 1;
   this.m_nHorizontalMax = 1;
  }
  /// <summary>
  /// <para>反転コマンドサポート可否を取得する。</para>
  /// </summary>
  /// <param name="nVertical">反転長（縦）</param>
  /// <param name="nHorizontal">反転長（横）</param>
  /// <returns>サポート可否</returns>
  public bool InBounds(int nVertical, int nHorizontal)
  {
   // Both dimensions must fall inside their inclusive ranges, and Exist must be true. For example,
   // with vertical 1 to 500, horizontal 1 to 300 and Exist true, InBounds(500, 300) is true and
   // InBounds(500, 301) is false.
   return (this.Exist && 
           (this.m_nVerticalMin <= nVertical) && 
           (nVertical <= this.m_nVerticalMax) && 
           (this.m_nHorizontalMin <= nHorizontal) && 
           (nHorizontal <= this.m_nHorizontalMax));
  }
  #endregion
 }
 /// <summary>
 /// <para>グラフィックコマンドサポートクラス</para>
 /// </summary>
 [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
 public class GraphicCommand
 {
  #region フィールド
  /// <summary>グラフィックコマンドサポート</summary>
  private bool m_bExist;
  /// <summary>グラフィック長（縦）下限</summary>
  private int m_nVerticalMin;
  /// <summary>グラフィック長（縦）上限</summary>
  private int m_nVerticalMax;
  /// <summary>グラフィック長（横）下限</summary>
  private int m_nHorizontalMin;
  /// <summary>グラフィック長（横）上限</summary>
  private int m_nHorizontalMax;
  #endregion

  #region コンストラクタ
  /// <summary>
  /// <para>
  /// <see cref="TELRIVIA.MLV5.Common.Printer.GraphicCommand"/>クラスのコンストラクタ。
  /// </para>
  /// </summary>
  public GraphicCommand()
  {
   // The constructor runs Initialize, which gives this class its own default size, unlike the line
   // and reverse classes.
   Initialize();
  }
  #endregion

  #region プロパティ
  /// <summary>
  /// <para>グラフィックコマンドサポートプロパティ</para>
  /// <para>※グラフィックコマンドサポートプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool Exist
  {
   get
   {
    // InBounds returns false while this flag is false, regardless of the size limits.
    return this.m_bExist;
   }
   set
   {
    this.m_bExist = value;
   }
  }
  /// <summary>
  /// <para>グラフィック長（縦）下限プロパティ</para>
  /// <para>※グラフィック長（縦）下限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int VerticalMin
  {
   get
   {
    // Vertical and horizontal limits are inclusive int bounds, and InBounds compares them through
    // these properties.
    return this.m_nVerticalMin;
   }
   set
   {
    this.m_nVerticalMin = value;
   }
  }
  /// <summary>
  /// <para>グラフィック長（縦）上限プロパティ</para>
  /// <para>※グラフィック長（縦）上限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int VerticalMax
  {
   get
   {
    return this.m_nVerticalMax;
   }
   set
   {
    this.m_nVerticalMax = value;
   }
  }
  /// <summary>
  /// <para>グラフィック長（横）下限プロパティ</para>
  /// <para>※グラフィック長（横）下限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int HorizontalMin
  {
   get
   {
    return this.m_nHorizontalMin;
   }
   set
   {
    this.m_nHorizontalMin = value;
   }
  }
  /// <summary>
  /// <para>グラフィック長（横）上限プロパティ</para>
  /// <para>※グラフィック長（横）上限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int HorizontalMax
  {
   get
   {
    return this.m_nHorizontalMax;
   }
   set
   {
    this.m_nHorizontalMax = value;
   }
  }
  /// <summary>
  /// <para>Excel出力用タイトルプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string TitleText
  {
   get
   {
    // Five quoted, tab-separated headers, in the same order as ParameterText.
    return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
    "グラフィックコマンドサポート",
    "グラフィック長(縦)下限(dot)",
    "グラフィック長(縦)上限(dot)",
    "グラフィック長(横)下限(dot)",
    "グラフィック長(横)上限(dot)");
   }
  }
  /// <summary>
  /// <para>Excel出力用パラメータテキストプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string ParameterText
  {
   get
   {
    // Values appear in TitleText order. Exist renders as True or False.
    return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
    this.m_bExist,
    this.m_nVerticalMin,
    this.m_nVerticalMax,
    this.m_nHorizontalMin,
    this.m_nHorizontalMax);
   }
  }
  #endregion

  #region メソッド
  /// <summary>
  /// <para>内のデータを初期値に設定する</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserializing()]
  protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
  {
   // This restores the Initialize defaults before the stored values are applied, so a restored
   // object matches a constructed one.
   Initialize();
  }
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.GraphicCommand"/>クラスの各要素を初期化</para>
  /// </summary>
  protected void Initialize()
  {
   // The defaults pin both dimensions to exactly 8, not the 1 used by LineCommand and
   // ReverseCommand, and leave Exist false.
   this.m_bExist = false;
   this.m_nVerticalMin = 8;
   this.m_nVerticalMax = 8;
   this.m_nHorizontalMin = 8;
   this.m_nHorizontalMax = 8;
  }
  /// <summary>
  /// <para>グラフィックコマンドサポート可否を取得する。</para>
  /// </summary>
  /// <param name="nVertical">グラフィック長（縦）</param>
  /// <param name="nHorizontal">グラフィック長（横）</param>
  /// <returns>サポート可否</returns>
  public bool InBounds(int nVertical, int nHorizontal)
  {
   // The check runs horizontal before vertical. All the comparisons are inclusive and have no side
   // effects, so the order does not change the result. With the defaults and Exist true, only an 8
   // by 8 graphic passes.
   return (this.Exist && 
           (this.HorizontalMin <= nHorizontal) && 
           (nHorizontal <= this.HorizontalMax) && 
           (this.VerticalMin <= nVertical) && 
           (nVertical <= this.VerticalMax));
  }
  #endregion
 }
 /// <summary>
 /// 円コマンドサポートクラス
 /// </summary>
 [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
 public class ArcCommand
 {
  #region フィールド
  /// <summary>円コマンドサポート</summary>
  private bool m_bExist;
  /// <summary>半径下限</summary>
  private int m_nRadiusMin;
  /// <summary>半径上限</summary>
  private int m_nRadiusMax;
  /// <summary>線幅下限</summary>
  private double m_nWidthMin;
  /// <summary>線幅上限</summary>
  private double m_nWidthMax;
  #endregion

  #region コンストラクタ
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.ArcCommand"/>クラスのコンストラクタ。</para>
  /// </summary>
  public ArcCommand()
  {
   // The constructor sets the radius and width defaults through Initialize, as the deserialization
   // callback does.
   Initialize();
  }
  #endregion

  #region プロパティ
  /// <summary>
  /// <para>円コマンドサポートプロパティ</para>
  /// <para>※円コマンドサポートプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool Exist
  {
   get
   {
    // Both InBounds overloads require this flag to be true before any size is compared.
    return this.m_bExist;
   }
   set
   {
    this.m_bExist = value;
   }
  }
  /// <summary>
  /// <para>半径下限プロパティ</para>
  /// <para>※半径下限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int RadiusMin
  {
   get
   {
    // Radius limits are ints. The three-argument InBounds doubles them to compare against a box
    // size, while the two-argument overload compares them directly.
    return this.m_nRadiusMin;
   }
   set
   {
    this.m_nRadiusMin = value;
   }
  }
  /// <summary>
  /// <para>半径上限プロパティ</para>
  /// <para>※半径上限プロパティの取得／設定を行います。</para>
  /// </summary>
  public int RadiusMax
  {
   get
   {
    return this.m_nRadiusMax;
   }
   set
   {
    this.m_nRadiusMax = value;
   }
  }
  /// <summary>
  /// <para>線幅下限プロパティ</para>
  /// <para>※線幅下限プロパティの取得／設定を行います。</para>
  /// </summary>
  public double WidthMin
  {
   get
   {
    // Width limits are doubles, so the int width passed to InBounds is widened for the comparison.
    return this.m_nWidthMin;
   }
   set
   {
    this.m_nWidthMin = value;
   }
  }
  /// <summary>
  /// <para>線幅上限プロパティ</para>
  /// <para>※線幅上限プロパティの取得／設定を行います。</para>
  /// </summary>
  public double WidthMax
  {
   get
   {
    return this.m_nWidthMax;
   }
   set
   {
    this.m_nWidthMax = value;
   }
  }
  /// <summary>
  /// <para>Excel出力用タイトルプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string TitleText
  {
   get
   {
    // Five quoted, tab-separated headers, in the same order as ParameterText.
    return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
    "円コマンドサポート",
    "半径下限(dot)",
    "半径上限(dot)",
    "線幅下限(dot)",
    "線幅上限(dot)");
   }
  }
  /// <summary>
  /// <para>Excel出力用パラメータテキストプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string ParameterText
  {
   get
   {
    // Values appear in TitleText order. The double widths use the current culture's number format.
    return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
      this.m_bExist,
      this.m_nRadiusMin,
      this.m_nRadiusMax,
      this.m_nWidthMin,
      this.m_nWidthMax);
   }
  }
  #endregion

  #region メソッド
  /// <summary>
  /// <para>内のデータを初期値に設定する</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserializing()]
  protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
  {
   // This resets the fields to their Initialize defaults before the stored values are applied.
   Initialize();
  }
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.ArcCommand"/>クラスの各要素を初期化</para>
  /// </summary>
  protected void Initialize()
  {
   // The defaults allow a single size: a radius of exactly 5 dots and a line width of exactly 1,
   // with support off.
   this.m_bExist = false;
   this.m_nRadiusMin = 5;
   this.m_nRadiusMax = 5;
   this.m_nWidthMin = 1;
   this.m_nWidthMax = 1;
  }
  /// <summary>
  /// <para>円コマンドサポート可否を取得する。</para>
  /// </summary>
  /// <param name="nVertical">縦</param>
  /// <param name="nHorizontal">横</param>
  /// <param name="nWidth">線幅</param>
  /// <returns>サポート可否</returns>
  public bool InBounds(int nVertical, int nHorizontal, int nWidth)
  {
   // This overload takes a bounding box rather than a radius. It accepts only a square box, where
   // vertical equals horizontal, whose side lies between twice RadiusMin and twice RadiusMax, plus
   // a width in range. With the defaults and Exist true, InBounds(10, 10, 1) is true, InBounds(10,
   // 12, 1) fails the equality test, and InBounds(8, 8, 1) fails the lower bound of 10.
   return (this.Exist &&
            (nVertical == nHorizontal) &&
            ((this.m_nRadiusMin*2) <= nVertical) &&
            (nVertical <= (this.m_nRadiusMax*2)) &&
            ((this.m_nRadiusMin * 2) <= nHorizontal) &&
            (nHorizontal <= (this.m_nRadiusMax * 2)) &&
            (this.WidthMin <= nWidth) &&
            (nWidth <= this.WidthMax));
  }
  /// <summary>
  /// <para>円コマンドサポート可否を取得する。</para>
  /// </summary>
  /// <param name="nRadius">半径</param>
  /// <param name="nWidth">線幅</param>
  /// <returns>サポート可否</returns>
  public bool InBounds(int nRadius, int nWidth)
  {
   // The radius overload compares the radius directly with RadiusMin and RadiusMax, with no
   // doubling. With the defaults and Exist true, InBounds(5, 1) is true and InBounds(10, 1) is
   // false, even though the three-argument overload accepts a 10 by 10 box.
   return (this.Exist &&
            (this.m_nRadiusMin <= nRadius) &&
            (nRadius <= this.m_nRadiusMax) &&
            (this.WidthMin <= nWidth) &&
            (nWidth <= this.WidthMax));
  }
  #endregion
 }
    /// <summary>
    /// 三角コマンドサポートクラス
    /// </summary>
    [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
    public class TriangleCommand
    {
        #region フィールド
        /// <summary>三角コマンドサポート</summary>
        private bool m_bExist;
        /// <summary>辺長下限</summary>
        private double m_nSideMin;
        /// <summary>辺長上限</summary>
        private double m_nSideMax;
        /// <summary>底辺長下限</summary>
        private double m_nBaseMin;
        /// <summary>底辺長上限</summary>
        private double m_nBaseMax;
        /// <summary>線幅下限</summary>
        private double m_nWidthMin;
        /// <summary>線幅上限</summary>
        private double m_nWidthMax;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// <para><see cref="TELRIVIA.MLV5.Common.Printer.TriangleCommand"/>クラスのコンストラクタ。</para>
        /// </summary>
        public TriangleCommand()
        {
            // The constructor takes its defaults from Initialize, so a new triangle describes one
            // size until the limits are set.
            Initialize();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// <para>三角コマンドサポートプロパティ</para>
        /// <para>※三角コマンドサポートプロパティの取得／設定を行います。</para>
        /// </summary>
        public bool Exist
        {
            get
            {
                // InBounds returns false while this flag is false.
                return this.m_bExist;
            }
            set
            {
                this.m_bExist = value;
            }
        }
        /// <summary>
        /// <para>辺長下限プロパティ</para>
        /// <para>※辺長下限プロパティの取得／設定を行います。</para>
        /// </summary>
        public double SideMin
        {
            get
            {
                // Side limits are doubles. InBounds passes SideMin with BaseMin, and SideMax with
                // BaseMax, to Vertical to derive the allowed height range.
                return this.m_nSideMin;
            }
            set
            {
                this.m_nSideMin = value;
            }
        }
        /// <summary>
        /// <para>辺長上限プロパティ</para>
        /// <para>※辺長上限プロパティの取得／設定を行います。</para>
        /// </summary>
        public double SideMax
        {
            get
            {
                return this.m_nSideMax;
            }
            set
            {
                this.m_nSideMax = value;
            }
        }
        /// <summary>
        /// <para>底辺長下限プロパティ</para>
        /// <para>※底辺長下限プロパティの取得／設定を行います。</para>
        /// </summary>
        public double BaseMin
        {
            get
            {
                // Base limits play two roles in InBounds. They bound the horizontal size directly,
                // and they feed Vertical for the height bounds.
                return this.m_nBaseMin;
            }
            set
            {
                this.m_nBaseMin = value;
            }
        }
        /// <summary>
        /// <para>底辺長上限プロパティ</para>
        /// <para>※底辺長上限プロパティの取得／設定を行います。</para>
        /// </summary>
        public double BaseMax
        {
            get
            {
                return this.m_nBaseMax;
            }
            set
            {
                this.m_nBaseMax = value;
            }
        }
        /// <summary>
        /// <para>線幅下限プロパティ</para>
        /// <para>※線幅下限プロパティの取得／設定を行います。</para>
        /// </summary>
        public double WidthMin
        {
            get
            {
                // Width limits are doubles compared against the int width passed to InBounds.
                return this.m_nWidthMin;
            }
            set
            {
                this.m_nWidthMin = value;
            }
        }
        /// <summary>
        /// <para>線幅上限プロパティ</para>
        /// <para>※線幅上限プロパティの取得／設定を行います。</para>
        /// </summary>
        public double WidthMax
        {
            get
            {
                return this.m_nWidthMax;
            }
            set
            {
                this.m_nWidthMax = value;
            }
        }
        /// <summary>
        /// <para>Excel出力用タイトルプロパティ</para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string TitleText
        {
            get
            {
                // Seven quoted, tab-separated headers, matching the value order of ParameterText.
                return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
                    "三角コマンドサポート",
                    "辺長下限(dot)",
                    "辺長上限(dot)",
                    "底辺長下限(dot)",
                    "底辺長上限(dot)",
                    "線幅下限(dot)",
                    "線幅上限(dot)");
            }
        }
        /// <summary>
        /// <para>Excel出力用パラメータテキストプロパティ</para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ParameterText
        {
            get
            {
                // Values appear in TitleText order. Side, base and width are doubles and use the
                // current culture's number format.
                return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"",
                    this.m_bExist,
                    this.m_nSideMin,
                    this.m_nSideMax,
                    this.m_nBaseMin,
                    this.m_nBaseMax,
                    this.m_nWidthMin,
                    this.m_nWidthMax);
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// <para>内のデータを初期値に設定する</para>
        /// </summary>
        /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
        [System.Runtime.Serialization.OnDeserializing()]
        protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            // This resets the fields to the Initialize defaults before the stored values are
            // applied.
            Initialize();
        }
        /// <summary>
        /// <para><see cref="TELRIVIA.MLV5.Common.Printer.TriangleCommand"/>クラスの各要素を初期化</para>
        /// </summary>
        protected void Initialize()
        {
            // The defaults describe a single size, with sides and base of 10 dots and a width of
            // 1. Through Vertical this gives a height of 9, and Exist starts false.
            this.m_bExist = false;
            this.m_nSideMin = 10;
            this.m_nSideMax = 10;
            this.m_nBaseMin = 10;
            this.m_nBaseMax = 10;
            this.m_nWidthMin = 1;
            this.m_nWidthMax = 1;
        }
        /// <summary>
        /// <para>三角形の高さを取得する。</para>
        /// </summary>
        /// <param name="nBase">底辺長</param>
        /// <param name="nSide">辺長</param>
        /// <returns>高さ（切り上げ）</returns>
        public static int Vertical(double nBase, double nSide)
        {
            double nVertical = 0;

            // The height of an isosceles triangle comes from its equal sides and its base by
            // Pythagoras: the square root of side squared minus half the base squared. For
            // example, with base 10 and side 10, sqrt(100 − 25) = sqrt(75) ≈ 8.66.
            nVertical = Math.Sqrt(Math.Pow(nSide, 2) - Math.Pow((nBase/2), 2));

            // The height is rounded up to a whole dot, so the example height of 8.66 becomes 9. An
            // exact height stays as it is: base 6 and side 5 give sqrt(25 − 9) = 4, which returns
            // 4.
            return (int)Math.Ceiling(nVertical);
        }
        /// <summary>
        /// <para>三角コマンドサポート可否を取得する。</para>
        /// </summary>
        /// <param name="nVertical">縦</param>
        /// <param name="nHorizontal">横</param>
        /// <param name="nWidth">線幅</param>
        /// <returns>サポート可否</returns>
        public bool InBounds(int nVertical, int nHorizontal, int nWidth)
        {
            // The allowed height range comes from Vertical applied to (BaseMin, SideMin) and to
            // (BaseMax, SideMax), while the horizontal size is compared with the base range
            // itself. With the defaults and Exist true, InBounds(9, 10, 1) is true, and
            // InBounds(8, 10, 1) fails because the minimum height is 9.
            return (this.Exist &&
                     (Vertical(m_nBaseMin, m_nSideMin) <= nVertical) &&
                     (nVertical <= Vertical(m_nBaseMax, m_nSideMax)) &&
                     (this.m_nBaseMin <= nHorizontal) &&
                     (nHorizontal <= this.m_nBaseMax) &&
                     (this.WidthMin <= nWidth) &&
                     (nWidth <= this.WidthMax));
        }
        #endregion
    }
    /// <summary>
    /// <para>赤色領域コマンドサポートクラス</para>
    /// </summary>
    [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
    public class RedAreaCommand
    {
        #region フィールド
        /// <summary>赤領域</summary>
        private bool m_bExist;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// <para><see cref="TELRIVIA.MLV5.Common.Printer.RedAreaCommand"/>クラスのコンストラクタ。</para>
        /// </summary>
        public RedAreaCommand()
        {
            // The constructor calls Initialize, which leaves red area support off.
            Initialize();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// <para>赤領域コマンドサポートプロパティ</para>
        /// <para>※赤領域コマンドサポートプロパティの取得／設定を行います。</para>
        /// </summary>
        public bool Exist
        {
            get
            {
                // This class has no size limits and no In* method, so Exist is its only capability
                // data.
                return this.m_bExist;
            }
            set
            {
                this.m_bExist = value;
            }
        }

        /// <summary>
        /// <para>Excel出力用タイトルプロパティ</para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string TitleText
        {
            get
            {
                // A single quoted header cell, matching the single value in ParameterText.
                return String.Format("\"{0}\"",
                "赤色領域コマンドサポート");
            }
        }

        /// <summary>
        /// <para>Excel出力用パラメータテキストプロパティ</para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ParameterText
        {
            get
            {
                // One quoted cell holding True or False.
                return String.Format("\"{0}\"",
                this.m_bExist);
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// <para>内のデータを初期値に設定する</para>
        /// </summary>
        /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
        [System.Runtime.Serialization.OnDeserializing()]
        protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            // This clears the flag before the stored value is applied, as the constructor does.
            Initialize();
        }
        /// <summary>
        /// <para><see cref="TELRIVIA.MLV5.Common.Printer.RedAreaCommand"/>クラスの各要素を初期化</para>
        /// </summary>
        protected void Initialize()
        {
            // Red area support defaults to off.
            this.m_bExist = false;
        }
        #endregion
    }
    /// <summary>
    /// <para>RFIDコマンドサポートクラス</para>
    /// </summary>
    [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
    public class RfidCommand
    {
        #region フィールド
        /// <summary>RFID領域</summary>
        private bool m_bExist;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// <para><see cref="TELRIVIA.MLV5.Common.Printer.RfidCommand"/>クラスのコンストラクタ。</para>
        /// </summary>
        public RfidCommand()
        {
            // The constructor calls Initialize, so RFID support starts off.
            Initialize();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// <para>RFIDコマンドサポートプロパティ</para>
        /// <para>※RFIDコマンドサポートプロパティの取得／設定を行います。</para>
        /// </summary>
        public bool Exist
        {
            get
            {
                // As with RedAreaCommand, this flag is the only capability data, and no size check
                // exists.
                return this.m_bExist;
            }
            set
            {
                this.m_bExist = value;
            }
        }

        /// <summary>
        /// <para>Excel出力用タイトルプロパティ</para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string TitleText
        {
            get
            {
                // A single quoted header cell that pairs with ParameterText.
                return String.Format("\"{0}\"",
                "RFIDコマンドサポート");
            }
        }

        /// <summary>
        /// <para>Excel出力用パラメータテキストプロパティ</para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ParameterText
        {
            get
            {
                // One quoted cell holding True or False.
                return String.Format("\"{0}\"",
                this.m_bExist);
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// <para>内のデータを初期値に設定する</para>
        /// </summary>
        /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
        [System.Runtime.Serialization.OnDeserializing()]
        protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            // This resets the flag to its default before the stored value is applied.
            Initialize();
        }
        /// <summary>
        /// <para><see cref="TELRIVIA.MLV5.Common.Printer.RfidCommand"/>クラスの各要素を初期化</para>
        /// </summary>
        protected void Initialize()
        {
            // RFID support defaults to off.
            this.m_bExist = false;
        }
        #endregion
    }
 /// <summary>
 /// <para>従来型フォントNo.クラス</para>
 /// </summary>
 [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
 public class SupportFonts
 {
  #region フィールド
  /// <summary>プリンタモデル名</summary>
  private string m_sModel;
  /// <summary>フォント番号配列</summary>
  private int[] m_arrayOldFontNo;
  #endregion

  #region コンストラクタ
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.SupportFonts"/>クラスのコンストラクタ。</para>
  /// </summary>
  public SupportFonts()
  {
   // The constructor sets Model to empty and leaves the number array null through Initialize.
   Initialize();
  }
  #endregion

  #region プロパティ
  /// <summary>
  /// <para>プリンタモデル名プロパティ</para>
  /// <para>※プリンタモデル名プロパティの取得／設定を行います。</para>
  /// </summary>
  public string Model
  {
   get
   {
    // Model is a plain string that defaults to empty rather than null.
    return this.m_sModel;
   }
   set
   {
    this.m_sModel = value;
   }
  }
  /// <summary>
  /// <para>フォント番号配列プロパティ</para>
  /// <para>※フォント番号配列プロパティの取得／設定を行います。</para>
  /// </summary>
  [System.Xml.Serialization.XmlElement("OldFontNo")]
  public int[] OldFontNo
  {
   get
   {
    // Because of the XmlElement attribute, XmlSerializer writes each number as its own OldFontNo
    // element with no wrapping array element. A null array writes no elements at all and is the
    // default.
    return this.m_arrayOldFontNo;
   }
   set
   {
    this.m_arrayOldFontNo = value;
   }
  }
  #endregion

  #region メソッド
  /// <summary>
  /// <para>内のデータを初期値に設定する</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserializing()]
  protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
  {
   // This resets Model and the array before the stored values are applied.
   Initialize();
  }
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.SupportFonts"/>クラスの各要素を初期化</para>
  /// </summary>
  protected void Initialize()
  {
   // Model starts as an empty string and the font list as null, not an empty array, so readers of
   // OldFontNo must allow for null.
   this.m_sModel = string.Empty;
   this.m_arrayOldFontNo = null;
  }
  #endregion
 }
 /// <summary>
 /// <para>シンボルクラス</para>
 /// </summary>
 [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
 public class SupportSymbols
 {
  #region フィールド
  /// <summary>シンボルタイプ</summary>
  private EnumSymbolTypes m_eType;
  /// <summary>シンボル番号配列</summary>
  private int[] m_arrayOldSymbolNo;
  #endregion

  #region コンストラクタ
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.SupportSymbols"/>クラスのコンストラクタ。</para>
  /// </summary>
  public SupportSymbols()
  {
   // The constructor calls Initialize, which sets Type to Unknown and the number array to null.
   Initialize();
  }
  #endregion

  #region プロパティ
  /// <summary>
  /// <para>シンボルタイププロパティ</para>
  /// <para>※シンボルタイププロパティの取得／設定を行います。</para>
  /// </summary>
  public EnumSymbolTypes Type
  {
   get
   {
    // Type is checked by OnDeserialized after a load, using EnumValidation.
    return this.m_eType;
   }
   set
   {
    this.m_eType = value;
   }
  }
  /// <summary>
  /// <para>シンボル番号配列プロパティ</para>
  /// <para>※シンボル番号配列プロパティの取得／設定を行います。</para>
  /// </summary>
  [System.Xml.Serialization.XmlElement("OldSymbolNo")]
  public int[] OldSymbolNo
  {
   get
   {
    // As with OldFontNo, the XmlElement attribute writes each number as a repeated OldSymbolNo
    // element, and the default is null.
    return this.m_arrayOldSymbolNo;
   }
   set
   {
    this.m_arrayOldSymbolNo = value;
   }
  }
  #endregion

  #region メソッド
  /// <summary>
  /// <para>内のデータを初期値に設定する</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserializing()]
  protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
  {
   // This runs before the stored values are applied and sets Type and the array to their
   // Initialize defaults.
   Initialize();
  }
  /// <summary>
  /// <para>データを検証する。</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserialized()]
  protected void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
  {
   // This callback runs after all fields have been filled in, so it passes the restored Type, not
   // the default, to EnumValidation.DoValidateDefinedEnumValue.
   EnumValidation.DoValidateDefinedEnumValue(this.m_eType);
  }
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.SupportSymbols"/>クラスの各要素を初期化</para>
  /// </summary>
  protected void Initialize()
  {
   // Type starts as Unknown and the symbol list as null.
   this.m_eType = EnumSymbolTypes.Unknown;
   this.m_arrayOldSymbolNo = null;
  }
  #endregion
 }
 /// <summary>
 /// <para>基本コマンドクラス</para>
 /// </summary>
 [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
 public class BaseCommand
 {
  #region フィールド
  /// <summary>通常使用コマンドフラグ</summary>
  private bool m_bStandard;
  /// <summary>帳票登録ロードコマンドフラグ</summary>
  private bool m_bFormoverlayLoad;
  /// <summary>帳票登録セーブコマンドフラグ</summary>
  private bool m_bFormoverlaySave;
  /// <summary>特殊使用コマンドフラグ</summary>
  private bool m_bExpanded;
  /// <summary>特殊使用ロードコマンドフラグ</summary>
  private bool m_bExpandedLoad;
  /// <summary>特殊使用セーブコマンドフラグ</summary>
  private bool m_bExpandedSave;
  /// <summary>表面コマンドフラグ</summary>
  private bool m_bFrontSide;
  /// <summary>裏面コマンドフラグ</summary>
  private bool m_bBackSide;
  /// <summary>条件名</summary>
  private EnumCaseCommands m_eCase;
  /// <summary>条件数</summary>
  private int m_nBlock;
  /// <summary>コマンド</summary>
  private string m_sCommand;
  /// <summary>詳細説明</summary>
  private LocalizeString m_sDescription;
  /// <summary>コメント</summary>
  private LocalizeString m_sComment;
  #endregion

  #region コンストラクタ
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.BaseCommand"/>クラスのコンストラクタ。</para>
  /// </summary>
  public BaseCommand()
  {
   // The constructor calls Initialize, which clears every flag, sets Case to Required and Block to
   // 0, and leaves the text members empty or null.
   Initialize();
  }
  #endregion

  #region プロパティ
  /// <summary>
  /// <para>通常使用コマンドフラグプロパティ</para>
  /// <para>※通常使用コマンドフラグプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool Standard
  {
   get
   {
    // Standard and the seven flags after it each mark a command type this entry belongs to.
    // BaseCommands.GetCommand keeps an entry for a requested type only when the matching flag is
    // true, and one entry may set several flags.
    return this.m_bStandard;
   }
   set
   {
    this.m_bStandard = value;
   }
  }
  /// <summary>
  /// <para>帳票登録ロードコマンドフラグプロパティ</para>
  /// <para>※帳票登録ロードコマンドフラグプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool FormoverlayLoad
  {
   get
   {
    return this.m_bFormoverlayLoad;
   }
   set
   {
    this.m_bFormoverlayLoad = value;
   }
  }
  /// <summary>
  /// <para>帳票登録セーブコマンドフラグプロパティ</para>
  /// <para>※帳票登録セーブコマンドフラグプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool FormoverlaySave
  {
   get
   {
    return this.m_bFormoverlaySave;
   }
   set
   {
    this.m_bFormoverlaySave = value;
   }
  }
  /// <summary>
  /// <para>特殊使用コマンドフラグプロパティ</para>
  /// <para>※特殊使用コマンドフラグプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool Expanded
  {
   get
   {
    return this.m_bExpanded;
   }
   set
   {
    this.m_bExpanded = value;
   }
  }
  /// <summary>
  /// <para>特殊使用ロードコマンドフラグプロパティ</para>
  /// <para>※特殊使用ロードコマンドフラグプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool ExpandedLoad
  {
   get
   {
    return this.m_bExpandedLoad;
   }
   set
   {
    this.m_bExpandedLoad = value;
   }
  }
  /// <summary>
  /// <para>特殊使用セーブコマンドフラグプロパティ</para>
  /// <para>※特殊使用セーブコマンドフラグプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool ExpandedSave
  {
   get
   {
    return this.m_bExpandedSave;
   }
   set
   {
    this.m_bExpandedSave = value;
   }
  }
  /// <summary>
  /// <para>表面コマンドフラグプロパティ</para>
  /// <para>※表面コマンドフラグプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool FrontSide
  {
   get
   {
    return this.m_bFrontSide;
   }
   set
   {
    this.m_bFrontSide = value;
   }
  }
  /// <summary>
  /// <para>裏面コマンドフラグプロパティ</para>
  /// <para>※裏面コマンドフラグプロパティの取得／設定を行います。</para>
  /// </summary>
  public bool BackSide
  {
   get
   {
    return this.m_bBackSide;
   }
   set
   {
    this.m_bBackSide = value;
   }
  }
  /// <summary>
  /// <para>条件名プロパティ</para>
  /// <para>※条件名プロパティの取得／設定を行います。</para>
  /// </summary>
  public EnumCaseCommands Case
  {
   get
   {
    // Case names the profile condition under which the entry is selected.
    // BaseCommands.IsNeedCaseCommands maps each value to one profile flag, and Required is always
    // included.
    return this.m_eCase;
   }
   set
   {
    this.m_eCase = value;
   }
  }
  /// <summary>
  /// <para>条件数プロパティ</para>
  /// <para>※条件数プロパティの取得／設定を行います。</para>
  /// </summary>
  public int Block
  {
   get
   {
    // GetCommand sums Block across the selected entries to produce BlockCount. It defaults to 0,
    // so an entry that never sets it adds nothing to the total.
    return this.m_nBlock;
   }
   set
   {
    this.m_nBlock = value;
   }
  }
  /// <summary>
  /// <para>コマンドプロパティ</para>
  /// <para>※コマンドプロパティの取得／設定を行います。</para>
  /// </summary>
  public string Command
  {
   get
   {
    // The command text defaults to an empty string, and ParameterText writes it unquoted between
    // commas.
    return this.m_sCommand;
   }
   set
   {
    this.m_sCommand = value;
   }
  }

  /// <summary>
  /// <para>詳細説明プロパティ</para>
  /// <para>※詳細説明プロパティの取得／設定を行います。</para>
  /// </summary>
  public LocalizeString Description
  {
   get
   {
    // Description and Comment are LocalizeString objects that default to null. ParameterText
    // formats them through String.Format, which writes a null argument as an empty slot.
    return this.m_sDescription;
   }
   set
   {
    this.m_sDescription = value;
   }
  }
  /// <summary>
  /// <para>コメントプロパティ</para>
  /// <para>※コメントプロパティの取得／設定を行います。</para>
  /// </summary>
  public LocalizeString Comment
  {
   get
   {
    return this.m_sComment;
   }
   set
   {
    this.m_sComment = value;
   }
  }
  /// <summary>
  /// <para>Excel出力用タイトルプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string TitleText
  {
   get
   {
    // Thirteen empty strings joined by commas give a header of twelve commas with no text, one
    // slot for each value in ParameterText.
    return String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}",
    "",
    "",
    "",
    "",
    "",
    "",
    "",
    "",
    "",
    "",
    "",
    "",
    "");
   }
  }
  /// <summary>
  /// <para>Excel出力用パラメータテキストプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string ParameterText
  {
   get
   {
    // This row is comma-separated and unquoted, unlike the tab-separated rows of the capability
    // classes. The flags render as True or False, and Case appears by its enum name.
    return String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12}",
    this.m_bStandard,
    this.m_bFormoverlayLoad,
    this.m_bFormoverlaySave,
    this.m_bExpanded,
    this.m_bExpandedLoad,
    this.m_bExpandedSave,
    this.m_bFrontSide,
    this.m_bBackSide,
    this.m_eCase,
    this.m_nBlock,
    this.m_sCommand,
    this.m_sDescription,
    this.m_sComment);
   }
  }
  #endregion

  #region メソッド
  /// <summary>
  /// <para>内のデータを初期値に設定する</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserializing()]
  protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
  {
   // This resets every field to its Initialize default before the stored values are applied.
   Initialize();
  }
  /// <summary>
  /// <para>データを検証する。</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserialized()]
  protected void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
  {
   // This callback runs after all fields are restored and passes the loaded Case to
   // EnumValidation.DoValidateDefinedEnumValue.
   EnumValidation.DoValidateDefinedEnumValue(this.m_eCase);
  }
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.BaseCommand"/>クラスの各要素を初期化</para>
  /// </summary>
  protected void Initialize()
  {
   // All eight type flags start false, so a fresh entry matches no specific command type in
   // GetCommand until one is set.
   this.m_bStandard = false;
   this.m_bFormoverlayLoad = false;
   this.m_bFormoverlaySave = false;
   this.m_bExpanded = false;
   this.m_bExpandedLoad = false;
   this.m_bExpandedSave = false;
   this.m_bFrontSide = false;
   this.m_bBackSide = false;
   // Case defaults to Required, so an entry without a condition is selected by GetCommand for any
   // of its command types, whatever the profile flags.
   this.m_eCase = EnumCaseCommands.Required;
   this.m_nBlock = 0;
   this.m_sCommand = string.Empty;
   this.m_sDescription = null;
   this.m_sComment = null;
  }
  #endregion
 }
 /// <summary>
 /// <para>基本コマンドクラス</para>
 /// </summary>
 [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
 public class BaseCommands
 {
  #region フィールド
  /// <summary>コマンド配列</summary>
  private BaseCommand[] m_arrayCommand;
  #endregion

  #region コンストラクタ
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.BaseCommands"/>クラスのコンストラクタ。</para>
  /// </summary>
  public BaseCommands()
  {
   // The constructor leaves the command table null through Initialize. GetCommand, TitleText and
   // ParameterText all treat a null table as having no entries.
   Initialize();
  }
  #endregion
  #region プロパティ
  /// <summary>
  /// <para>コマンド配列プロパティ</para>
  /// <para>※コマンド配列プロパティの取得／設定を行います。</para>
  /// </summary>
  [System.Xml.Serialization.XmlElement("Command")]
  public BaseCommand[] Command
  {
   get
   {
    // With the XmlElement attribute, each BaseCommand is serialized as a repeated Command element
    // with no wrapper element.
    return this.m_arrayCommand;
   }
   set
   {
    this.m_arrayCommand = value;
   }
  }
  #endregion

  #region メソッド
  /// <summary>
  /// <para>内のデータを初期値に設定する</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserializing()]
  protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
  {
   Initialize();
  }
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.BaseCommands"/>クラスの各要素を初期化</para>
  /// </summary>
  protected void Initialize()
  {
   // The table starts as null rather than an empty array.
   this.m_arrayCommand = null;
  }
  /// <summary>
  /// 基本コマンド情報を取得する。
  /// </summary>
  /// <param name="eType">基本コマンドタイプ</param>
  /// <param name="HasSpeed">ＭＬプロファイルの<see cref="PrintExe._HAS_SPEED"/></param>
  /// <param name="HasDepth">ＭＬプロファイルの<see cref="PrintExe._HAS_DEPTH"/></param>
  /// <param name="IsSheetCut">ＭＬプロファイルの<see cref="PrintExe._IS_SHEETCUT"/></param>
  /// <param name="IsSizeReset">ＭＬプロファイルの<see cref="PrintExe._IS_SIZERESET"/></param>
  /// <param name="IsMillarRotation">ＭＬプロファイルの<see cref="PrintExe._IS_MILLAR_ROTATION"/></param>
  /// <param name="IsEject">ＭＬプロファイルの<see cref="PrintExe._IS_EJECT"/></param>
  /// <param name="HasPreSendCommand">ＭＬプロファイルの<see cref="PrintExe._HAS_PRE_SEND_COMMAND"/></param>
  /// <param name="HasPostSendCommand">ＭＬプロファイルの<see cref="PrintExe._HAS_POST_SEND_COMMAND"/></param>
  /// <param name="JisToSJis">ＭＬプロファイルの<see cref="PrintExe._IS_JIS_TO_SJIS"/></param>
  /// <param name="Command">基本コマンド<see cref="BaseCommand"/>配列</param>
  /// <param name="BlockCount">ブロック数</param>
  public void GetCommand(EnumBaseCommandType eType, bool HasSpeed, bool HasDepth, bool IsSheetCut, bool IsSizeReset, bool IsMillarRotation, bool IsEject, bool HasPreSendCommand, bool HasPostSendCommand, bool JisToSJis, out BaseCommand[] Command, out int BlockCount)
  {
   // Both out values are assigned first, so every early return leaves Command null and BlockCount
   // 0. When nothing matches, callers receive null rather than an empty array.
   Command = null;
   BlockCount = 0;
   IEnumerable<BaseCommand> arrayCommand;

   // With no table loaded there is nothing to select, and the defaults set above are returned.
   if (this.m_arrayCommand == null)
   {
    return;
   }

   // In the first Where, each clause (eType != X || flag) is false only when eType is X and the
   // entry's flag for X is false, so only the requested type's flag is tested. An eType equal to
   // none of the eight lets every entry through. The second Where keeps entries whose Case the
   // profile flags call for. For example, with eType Standard and HasSpeed false, an entry with
   // Standard true and Case Required is kept, while one with Case Speed is dropped.
   arrayCommand = this.m_arrayCommand.Where((BaseCommand oItem) => (eType != EnumBaseCommandType.Standard || oItem.Standard) && (eType != EnumBaseCommandType.FormoverlayLoad || oItem.FormoverlayLoad) && (eType != EnumBaseCommandType.FormoverlaySave || oItem.FormoverlaySave) && (eType != EnumBaseCommandType.Expanded || oItem.Expanded) && (eType != EnumBaseCommandType.ExpandedLoad || oItem.ExpandedLoad) && (eType != EnumBaseCommandType.ExpandedSave || oItem.ExpandedSave) && (eType != EnumBaseCommandType.FrontSide || oItem.FrontSide) && (eType != EnumBaseCommandType.BackSide || oItem.BackSide)).Where((BaseCommand oItem) => IsNeedCaseCommands(oItem.Case, HasSpeed, HasDepth, IsSheetCut, IsSizeReset, IsMillarRotation, IsEject, HasPreSendCommand, HasPostSendCommand, JisToSJis));

   // The query is deferred, so Count, ToArray and Sum each run both filters again. An unhandled
   // Case value therefore throws ArgumentException from IsNeedCaseCommands here at Count, before
   // any result is assigned.
   if ((arrayCommand != null) && (arrayCommand.Count() > 0))
   {
    // Selected entries keep their order from the table, because Where preserves source order.
    Command = arrayCommand.ToArray();
    // This totals the blocks of the chosen entries. For example, two selected entries with Block 2
    // and Block 3 give a BlockCount of 5.
    BlockCount = arrayCommand.Sum((BaseCommand oItem) => oItem.Block);
   }
  }
  /// <summary>
  /// <para>条件コマンドフラグを取得する</para>
  /// </summary>
  /// <param name="eCommandParam">条件コマンド</param>
  /// <param name="HasSpeed">ＭＬプロファイルの<see cref="PrintExe._HAS_SPEED"/></param>
  /// <param name="HasDepth">ＭＬプロファイルの<see cref="PrintExe._HAS_DEPTH"/></param>
  /// <param name="IsSheetCut">ＭＬプロファイルの<see cref="PrintExe._IS_SHEETCUT"/></param>
  /// <param name="IsSizeReset">ＭＬプロファイルの<see cref="PrintExe._IS_SIZERESET"/></param>
  /// <param name="IsMillarRotation">ＭＬプロファイルの<see cref="PrintExe._IS_MILLAR_ROTATION"/></param>
  /// <param name="IsEject">ＭＬプロファイルの<see cref="PrintExe._IS_EJECT"/></param>
  /// <param name="HasPreSendCommand">ＭＬプロファイルの<see cref="PrintExe._HAS_PRE_SEND_COMMAND"/></param>
  /// <param name="HasPostSendCommand">ＭＬプロファイルの<see cref="PrintExe._HAS_POST_SEND_COMMAND"/></param>
  /// <param name="JisTiSJis">ＭＬプロファイルの<see cref="PrintExe._IS_JIS_TO_SJIS"/></param>
  /// <returns>条件コマンドフラグ</returns>
  private bool IsNeedCaseCommands(
   EnumCaseCommands eCommandParam,
   bool HasSpeed,
   bool HasDepth,
   bool IsSheetCut,
   bool IsSizeReset,
   bool IsMillarRotation,
   bool IsEject,
   bool HasPreSendCommand,
   bool HasPostSendCommand,
   bool JisTiSJis)
  {
   // Each condition maps to exactly one profile flag. Darkness reads HasDepth and Miller reads
   // IsMillarRotation, and the other conditions read the flag of the matching name.
   switch (eCommandParam)
   {
    case EnumCaseCommands.Required:
     // Required entries are selected regardless of the profile.
     return true;
    case EnumCaseCommands.Speed:
     return HasSpeed;
    case EnumCaseCommands.Darkness:
     return HasDepth;
    case EnumCaseCommands.SheetCut:
     return IsSheetCut;
    case EnumCaseCommands.SizeReset:
     return IsSizeReset;
    case EnumCaseCommands.Miller:
     return IsMillarRotation;
    case EnumCaseCommands.Eject:
     return IsEject;
    case EnumCaseCommands.PreSend:
     return HasPreSendCommand;
    case EnumCaseCommands.PostSend:
     return HasPostSendCommand;
    case EnumCaseCommands.JisToSJis:
     return JisTiSJis;
    default:
     // A Case value outside the ten handled ones throws an ArgumentException with no message, and
     // it propagates out of GetCommand while the filters run.
     throw new ArgumentException();
   }
  }
  /// <summary>
  /// <para>Excel出力用タイトルプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string TitleText
  {
   get
   {
    // A null table yields an empty string rather than an empty quoted cell. An empty but non-null
    // array skips the loop and yields two quote characters.
    if (this.Command == null)
    {
     return string.Empty;
    }

    string sText = string.Empty;
    int nCount = 0;

    // Only the number of entries matters here. Each one adds a numbered header regardless of its
    // contents.
    foreach (BaseCommand oItem in this.Command)
    {
     if (sText != string.Empty)
     {
      sText += "|";
     }
     // Headers are numbered from 1 in array order and joined with '|'. For example, three commands
     // give コマンド1|コマンド2|コマンド3 inside one pair of quotes.
     sText += String.Format("コマンド{0}", ++nCount);
    }
    // The whole list is wrapped in a single pair of quotes, so it occupies one cell of the export.
    return "\"" + sText + "\"";
   }
  }
  /// <summary>
  /// <para>Excel出力用パラメータテキストプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string ParameterText
  {
   get
   {
    // This mirrors TitleText. A null table returns an empty string, and an empty array returns two
    // quote characters.
    if (this.Command == null)
    {
     return string.Empty;
    }
    string sText = string.Empty;
    foreach (BaseCommand oItem in this.Command)
    {
     if (sText != string.Empty)
     {
      sText += "|";
     }
     // Each entry's comma-separated row is appended with '|' between entries, so the parts line up
     // with the TitleText numbering. The separator test works because every BaseCommand row
     // contains twelve commas and is never empty.
     sText += oItem.ParameterText;
    }
    // As in TitleText, all entries end up in one quoted cell.
    return "\"" + sText + "\"";
   }
  }
  #endregion
 }
 /// <summary>
 /// <para>MLコンポーネント独自拡張クラス</para>
 /// </summary>
 [Serializable(), System.Xml.Serialization.XmlType(Namespace = "http://schemas.example/MLV5/PrinterInfoSchema")]
 public class MLComponent
 {
  #region フィールド
  /// <summary>カットコマンド</summary>
  private string m_sCutCommand;
  /// <summary>USBベンダID</summary>
  private string m_sUSBVendorID;
  /// <summary>USBプロダクトID</summary>
  private string m_sUSBProductID;
  #endregion

  #region コンストラクタ
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.MLComponent"/>クラスのコンストラクタ。</para>
  /// </summary>
  public MLComponent()
  {
   // The constructor calls Initialize, so all three strings start empty.
   Initialize();
  }
  #endregion

  #region プロパティ
  /// <summary>
  /// <para>カットコマンドプロパティ</para>
  /// <para>※カットコマンドプロパティの取得／設定を行います。</para>
  /// </summary>
  public string CutCommand
  {
   get
   {
    // The cut command is a plain string with no validation or parsing in this class.
    return this.m_sCutCommand;
   }
   set
   {
    this.m_sCutCommand = value;
   }
  }
  /// <summary>
  /// <para>USBベンダIDプロパティ</para>
  /// <para>※USBベンダIDプロパティの取得／設定を行います。</para>
  /// </summary>
  public string USBVendorID
  {
   get
   {
    // The vendor and product IDs are stored as strings exactly as given. Nothing here converts or
    // checks them.
    return this.m_sUSBVendorID;
   }
   set
   {
    this.m_sUSBVendorID = value;
   }
  }
  /// <summary>
  /// <para>USBプロダクトIDプロパティ</para>
  /// <para>※USBプロダクトIDプロパティの取得／設定を行います。</para>
  /// </summary>
  public string USBProductID
  {
   get
   {
    return this.m_sUSBProductID;
   }
   set
   {
    this.m_sUSBProductID = value;
   }
  }
  /// <summary>
  /// <para>Excel出力用タイトルプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string TitleText
  {
   get
   {
    // Three quoted, tab-separated headers, in the same order as ParameterText.
    return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"",
    "カットコマンド",
    "USBのベンダーID",
    "USBのプロダクトID");
   }
  }
  /// <summary>
  /// <para>Excel出力用パラメータテキストプロパティ</para>
  /// </summary>
  [System.Xml.Serialization.XmlIgnore]
  public string ParameterText
  {
   get
   {
    // The three strings are written inside quotes as they are, in TitleText order.
    return String.Format("\"{0}\"\t\"{1}\"\t\"{2}\"",
    this.m_sCutCommand,
    this.m_sUSBVendorID,
    this.m_sUSBProductID);
   }
  }
  #endregion

  #region メソッド
  /// <summary>
  /// <para>内のデータを初期値に設定する</para>
  /// </summary>
  /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/></param>
  [System.Runtime.Serialization.OnDeserializing()]
  protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
  {
   // This resets the strings to empty before the stored values are applied.
   Initialize();
  }
  /// <summary>
  /// <para><see cref="TELRIVIA.MLV5.Common.Printer.MLComponent"/>クラスの各要素を初期化</para>
  /// </summary>
  protected void Initialize()
  {
   // All three strings default to empty rather than null, so ParameterText shows empty quoted
   // cells for an unconfigured component.
   this.m_sCutCommand = string.Empty;
   this.m_sUSBVendorID = string.Empty;
   this.m_sUSBProductID = string.Empty;
  }
  #endregion
 }
}
