/*
 * Holds one date preset format string with four flags that say which selections are allowed for
 * it. Each setter raises a property-change notification only when the value differs. Initialize
 * sets empty or false defaults, both from the constructor and from the hook that runs before
 * deserialization. Clone copies all five values into a new instance, and OutputParam writes them
 * as five tab-separated lines.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
  /// <summary>
  /// [paramdata.common.xml.format.timestamp.atexport.entry[n-1].DatePreset]
  /// </summary>
  [Serializable]
  public class DatePresetFormatInfo : MLDataBase
  {
    // フォーマット
    private string m_sFormat;
    // 編集表示選択可否
    private bool m_bCanEditDisplay;
    // 日時(入力あり)選択可否
    private bool m_bCanVariableInput;
    // 日時(入力なし)選択可否
    private bool m_bCanVariableNoInput;
    // 初期値選択可否
    private bool m_bCanDefaultValue;

    /// <summary>
    /// フォーマット。
    /// </summary>
    public string Format
    {
      get { return this.m_sFormat; }
      set
      {
        // Strings are compared by value, so assigning equal text raises nothing, while changing
        // from the empty default to any other text notifies "Format".
        if (value != this.m_sFormat)
        {
          this.m_sFormat = value;
          this.NotifyPropertyChanged("Format");
        }
      }
    }

    /// <summary>
    /// 編集表示選択可否。
    /// </summary>
    public bool CanEditDisplay
    {
      get { return this.m_bCanEditDisplay; }
      set
      {
        if (value != this.m_bCanEditDisplay)
        {
          this.m_bCanEditDisplay = value;
          this.NotifyPropertyChanged("CanEditDisplay");
        }
      }
    }

    /// <summary>
    /// 日時(入力あり)選択可否。
    /// </summary>
    public bool CanVariableInput
    {
      get { return this.m_bCanVariableInput; }
      set
      {
        if (value != this.m_bCanVariableInput)
        {
          this.m_bCanVariableInput = value;
          this.NotifyPropertyChanged("CanVariableInput");
        }
      }
    }

    /// <summary>
    /// 日時(入力なし)選択可否。
    /// </summary>
    public bool CanVariableNoInput
    {
      get { return this.m_bCanVariableNoInput; }
      set
      {
        if (value != this.m_bCanVariableNoInput)
        {
          this.m_bCanVariableNoInput = value;
          this.NotifyPropertyChanged("CanVariableNoInput");
        }
      }
    }

    /// <summary>
    /// 初期選択可否。
    /// </summary>
    public bool CanDefaultValue
    {
      get { return this.m_bCanDefaultValue; }
      set
      {
        if (value != this.m_bCanDefaultValue)
        {
          this.m_bCanDefaultValue = value;
          this.NotifyPropertyChanged("CanDefaultValue");
        }
      }
    }

    /// <summary>
    /// デシリアライズ開始イベント。
    /// </summary>
    /// <param name="context">StreamingContextオブジェクト。</param>
    [System.Runtime.Serialization.OnDeserializing()]
    protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
    {
      // Formatter deserialization skips the constructor, so this call sets the empty and false
      // defaults before the stored values are written over them.
      this.Initialize();
    }

    /// <summary>
    /// プロパティを初期化する。
    /// </summary>
    protected void Initialize()
    {
      // Direct field writes, so no notifications fire during initialization, including when it
      // runs before deserialization.
      m_sFormat = string.Empty;
      m_bCanEditDisplay = false;
      m_bCanVariableInput = false;
      m_bCanVariableNoInput = false;
      m_bCanDefaultValue = false;
    }

    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public DatePresetFormatInfo()
    {
      this.Initialize();
    }

    /// <summary>
    /// クローンを作る。
    /// </summary>
    /// <returns>クローン。</returns>
    public override object Clone()
    {
      DatePresetFormatInfo retObj = new DatePresetFormatInfo();

      // The copies go through the setters. Because the new object starts from the defaults, only
      // values that differ from empty or false raise notifications on the copy.
      retObj.Format = this.Format;
      retObj.CanEditDisplay = this.CanEditDisplay;
      retObj.CanVariableInput = this.CanVariableInput;
      retObj.CanVariableNoInput = this.CanVariableNoInput;
      retObj.CanDefaultValue = this.CanDefaultValue;

      return retObj;
    }

    /// <summary>
    /// パラメータの出力。
    /// </summary>
    /// <param name="stream">StreamWriterオブジェクト。</param>
    public void OutputParam(StreamWriter stream)
    {
      // Each flag prints as True or False inside quotes; for example CanEditDisplay true gives
      // "編集表示選択可否"<tab>"True". The five lines always come in this order.
      stream.WriteLine("\"フォーマット\"\t\"{0}\"",              this.Format);
      stream.WriteLine("\"編集表示選択可否\"\t\"{0}\"",          this.CanEditDisplay);
      stream.WriteLine("\"日時(入力あり)選択可否\"\t\"{0}\"",    this.CanVariableInput);
      stream.WriteLine("\"日時(入力なし)選択可否\"\t\"{0}\"",    this.CanVariableNoInput);
      stream.WriteLine("\"初期値選択可否\"\t\"{0}\"",            this.CanDefaultValue);
    }
  }
}
