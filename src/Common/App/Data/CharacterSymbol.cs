/*
 * Holds one symbol entry: a class, a character, data, a note, an input flag, a hex character code,
 * and three localized strings. The string and bool setters raise a property-change notification
 * only when the value really changes, while the localized-string properties never notify.
 * Initialize gives the fields their defaults, both from the constructor and from the hook that
 * runs before deserialization. Clone builds a separate copy, and OutputParam writes the entry as
 * nine tab-separated lines.
 */
using System;
using System.Xml.Serialization;
using System.IO;



namespace TELRIVIA.MLV5.Common.App.Data
{
  /// <summary>
  /// [paramdata.stx_simulator.symbol.list[n-1]]
  /// </summary>
  [Serializable]
  public class CharacterSymbol : MLDataBase
  {
    // 分類
    private string m_sClass;
    // 分類ローカライズ用。
    private LocalizeString m_oLocalizeClass;
    // キャラクタ
    private string m_sChar;
    // キャラクタローカライズ用。
    private LocalizeString m_oLocalizeChar;
    // データ
    private string m_sData;
    // 補足
    private string m_sNote;
    // 補足ローカライズ用。
    private LocalizeString m_oLocalizeNote;
    // 入力有無
    private bool m_bIsInput;
    // 16進文字コード
    private string m_sHexCode;

    /// <summary>
    /// 分類。
    /// </summary>
    public string Class
    {
      get { return this.m_sClass; }
      set
      {
        // String != compares contents, so assigning equal text leaves the field alone and raises
        // no notification, even when it is a different string instance.
        if (value != this.m_sClass)
        {
          this.m_sClass = value;
          this.NotifyPropertyChanged("Class");
        }
      }
    }

    /// <summary>
    /// 分類ローカライズ用。
    /// </summary>
    public LocalizeString LocalizeClass
    {
      get { return this.m_oLocalizeClass; }
      // Plain field assignment, so no change notification is raised for the localized values,
      // unlike the string properties.
      set { this.m_oLocalizeClass = value; }
    }

    /// <summary>
    /// キャラクタ。
    /// </summary>
    public string Char
    {
      get { return this.m_sChar; }
      set
      {
        if (value != this.m_sChar)
        {
          this.m_sChar = value;
          this.NotifyPropertyChanged("Char");
        }
      }
    }

    /// <summary>
    /// キャラクタローカライズ用。
    /// </summary>
    public LocalizeString LocalizeChar
    {
      get { return this.m_oLocalizeChar; }
      set { this.m_oLocalizeChar = value; }
    }

    /// <summary>
    /// データ。
    /// </summary>
    public string Data
    {
      get { return this.m_sData; }
      set
      {
        if (value != this.m_sData)
        {
          this.m_sData = value;
          this.NotifyPropertyChanged("Data");
        }
      }
    }

    /// <summary>
    /// 補足。
    /// </summary>
    public string Note
    {
      get { return this.m_sNote; }
      set
      {
        if (value != this.m_sNote)
        {
          this.m_sNote = value;
          this.NotifyPropertyChanged("Note");
        }
      }
    }

    /// <summary>
    /// 補足ローカライズ用。
    /// </summary>
    public LocalizeString LocalizeNote
    {
      get { return this.m_oLocalizeNote; }
      set { this.m_oLocalizeNote = value; }
    }

    /// <summary>
    /// 入力有無。
    /// </summary>
    public bool IsInput
    {
      get { return this.m_bIsInput; }
      set
      {
        if (value != this.m_bIsInput)
        {
          this.m_bIsInput = value;
          this.NotifyPropertyChanged("IsInput");
        }
      }
    }

    /// <summary>
    /// 16進文字コード。
    /// </summary>
    public string HexCode
    {
      get { return this.m_sHexCode; }
      set
      {
        if (value != this.m_sHexCode)
        {
          this.m_sHexCode = value;
          this.NotifyPropertyChanged("HexCode");
        }
      }
    }

    /// <summary>
    /// バイナリデータ。
    /// </summary>
    public byte[] Values
    {
      // Computed from HexCode on every read, so it always follows the current HexCode. It has no
      // field of its own and raises no notification when HexCode changes.
      get { return LibString.ToBytesFromHexString(this.m_sHexCode); }
    }

    /// <summary>
    /// デシリアライズ開始イベント。
    /// </summary>
    /// <param name="context">StreamingContextオブジェクト。</param>
    [System.Runtime.Serialization.OnDeserializing()]
    protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
    {
      // Formatter-based deserialization does not run the constructor. Calling Initialize here
      // gives fields missing from the stream their empty defaults instead of null, before the
      // stored values are applied.
      this.Initialize();
    }

    /// <summary>
    /// プロパティを初期化する。
    /// </summary>
    protected void Initialize()
    {
      // Writes the fields directly, so no change notifications fire. The three localized fields
      // are not touched and keep their current value, which is null on a new object.
      m_sClass = string.Empty;
      m_sChar = string.Empty;
      m_sData = string.Empty;
      m_sNote = string.Empty;
      m_bIsInput = false;
      m_sHexCode = string.Empty;
    }

    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public CharacterSymbol()
    {
      this.Initialize();
    }

    /// <summary>
    /// クローンを作る。
    /// </summary>
    /// <returns>クローン。</returns>
    public override object Clone()
    {
      // Copies Class, Char, Data, Note, IsInput and HexCode through their setters, and
      // LocalizeClass, LocalizeChar and LocalizeNote into their own instances.
      CharacterSymbol retObj = new CharacterSymbol();

      retObj.Class = this.Class;
      // A null localized value stays null in the copy instead of being cloned.
      retObj.LocalizeClass = this.LocalizeClass == null ? null : this.LocalizeClass.Clone();
      retObj.Char = this.Char;
      retObj.LocalizeChar = this.LocalizeChar == null ? null : this.LocalizeChar.Clone();
      retObj.Data = this.Data;
      retObj.Note = this.Note;
      retObj.LocalizeNote = this.LocalizeNote == null ? null : this.LocalizeNote.Clone();
      retObj.IsInput = this.IsInput;
      retObj.HexCode = this.HexCode;

      return retObj;
    }

    /// <summary>
    /// パラメータの出力。
    /// </summary>
    /// <param name="stream">StreamWriterオブジェクト。</param>
    public void OutputParam(StreamWriter stream)
    {
      // Each line is a quoted label, a tab and the quoted value; for example Class "A" gives
      // "分類"<tab>"A". A null localized value formats as empty quotes, and IsInput prints as True
      // or False.
      stream.WriteLine("\"分類\"\t\"{0}\"",                              this.Class);
      stream.WriteLine("\"分類(ローカライズ用)\"\t\"{0}\"",              this.LocalizeClass);
      stream.WriteLine("\"キャラクタ\"\t\"{0}\"",                        this.Char);
      stream.WriteLine("\"キャラクタ(ローカライズ用)\"\t\"{0}\"",        this.LocalizeChar);
      stream.WriteLine("\"データ\"\t\"{0}\"",                            this.Data);
      stream.WriteLine("\"補足\"\t\"{0}\"",                              this.Note);
      stream.WriteLine("\"補足(ローカライズ用)\"\t\"{0}\"",              this.LocalizeNote);
      stream.WriteLine("\"入力有無\"\t\"{0}\"",                          this.IsInput);
      stream.WriteLine("\"16進文字コード\"\t\"{0}\"",                    this.HexCode);
    }
  }
}
