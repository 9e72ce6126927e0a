/*
 * Holds the settings of a value-fetch pseudo-variable used for cross-checking: an on/off flag, two
 * conversion counts, the variable to compare against and a runtime-only flag. ConvertPos starts at
 * 1, ConvertChar at 0 and CompareVariable at a new instance. Every setter raises a change
 * notification only when the value actually changes. IsChangedExecuted is excluded from XML by
 * XmlIgnore, so it does not survive a save and load.
 */
namespace TELRIVIA.MLV5.Common.Variable.Data
{
  using System;
  using System.Xml.Serialization;

  /// <summary>
  /// 値取得疑似変数(クロスチェック用)を表すデータを保持するクラス
  /// </summary>
  [Serializable()]
  public class CrossCheckSettings : MLDataBase
  {
    /// <summary>判定を行うかどうか</summary>
    private bool m_bIsEnabled = false;

    /// <summary>変換する文字数　通常は1で使用　ユーザー設定可とする</summary>
    private int m_nConvertPos = 1;

    /// <summary>変換する字数</summary>
    private int m_nConvertChar;

    /// <summary>比較する変数の情報</summary>
    private VariableNumber m_oCompareVariable = new VariableNumber();

    /// <summary>コードの変換設定実行</summary>
    private bool m_bIsChangedExecuted;

    /// <summary>
    /// 判定を行うかどうか
    /// </summary>
    public bool IsEnabled
    {
      get
      {
        return this.m_bIsEnabled;
      }
      set
      {
        if (value != this.m_bIsEnabled)
        {
          this.m_bIsEnabled = value;
          NotifyPropertyChanged("IsEnabled");
        }
      }
    }

    /// <summary>
    /// 変換する文字数　通常は1で使用　ユーザー設定可とする
    /// </summary>
    public int ConvertPos
    {
      get
      {
        return this.m_nConvertPos;
      }
      set
      {
        if (value != this.m_nConvertPos)
        {
          this.m_nConvertPos = value;
          NotifyPropertyChanged("ConvertPos");
        }
      }
    }

    /// <summary>
    /// 変換する字数　通常は1で使用　ユーザー設定可とする
    /// </summary>
    public int ConvertChar
    {
      get
      {
        return this.m_nConvertChar;
      }
      set
      {
        if (value != this.m_nConvertChar)
        {
          this.m_nConvertChar = value;
          NotifyPropertyChanged("ConvertChar");
        }
      }
    }

    /// <summary>
    /// 比較する変数の情報
    /// </summary>
    public VariableNumber CompareVariable
    {
      get
      {
        return this.m_oCompareVariable;
      }
      set
      {
        if (value != this.m_oCompareVariable)
        {
          this.m_oCompareVariable = value;
          NotifyPropertyChanged("CompareVariable");
        }
      }
    }

    /// <summary>
    /// コードの変換設定実行
    /// </summary>
    [XmlIgnore]
    public bool IsChangedExecuted
    {
      get
      {
        return this.m_bIsChangedExecuted;
      }
      set
      {
        // Clone does not copy this flag either, so a copy always starts with it false.
        if (value != this.m_bIsChangedExecuted)
        {
          this.m_bIsChangedExecuted = value;
          NotifyPropertyChanged("IsChangedExecuted");
        }
      }
    }

    /// <summary>
    /// クローン
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      // The initializer goes through the setters, so the copy raises notifications only for values
      // that differ from its defaults; for example, ConvertPos 3 notifies but ConvertPos 1 does
      // not.
      CrossCheckSettings oResult = new CrossCheckSettings()
      {
        IsEnabled = this.IsEnabled,
        ConvertChar = this.ConvertChar,
        ConvertPos = this.ConvertPos
      };

      // CompareVariable is copied with its own Clone; when the source holds null, the copy's
      // default instance is replaced with null.
      if (this.CompareVariable != null)
      {
        oResult.CompareVariable = this.CompareVariable.Clone() as VariableNumber;
      }
      else
      {
        oResult.CompareVariable = null;
      }

      return oResult;
    }
  }
}
