/*
 * Holds the settings of a printer-side sequence number: the numeric base, a range, a start value
 * kept as text in that base, the step, and how many prints share one value. Each setter notifies
 * only on change. Static DoValidateStartValue checks a start value string against the base's digit
 * set and the fixed limits 0 to 99999999, and returns the parsed number. When older label data is
 * read, ExecuteBackwardCompatible keeps a saved value only if it lies inside the range and
 * otherwise picks a range end. It always finishes with ExecuteForwardCompatible, which collapses
 * StartRange and EndRange onto the validated start value.
 */
namespace TELRIVIA.MLV5.Common.Variable.Data
{
  using System;

  /// <summary>
  /// プリンタ連番疑似変数に保持させるデータクラス
  /// 
  /// Memo ：プリンタが印字のたびに値を変更するデータ
  /// </summary>
  [Serializable()]
  public class SequencePrinterSettings : MLDataBase
  {
    /// <summary>基数種類</summary>
    private EnumSequenceBaseType m_eBaseType;

    /// <summary>開始値</summary>
    private int m_nStartRange = 1;

    /// <summary>終了値</summary>
    private int m_nEndRange = 99;

    /// <summary>開始値　初期設定 otherの終了と開始の真ん中　＞　このプロパティは設定のプロパティの切り替えと同時に更新されるので、コンストラクタに初期化設定をしてしまうと、切り替えの初期化しか使われない</summary>
    private string m_sStartValue = "1";

    /// <summary>増加値　V4 × JSCH03 1～999999</summary>
    private int m_nIncrements = 1;

    /// <summary>印字の切り替わる間隔　V4 × JSCH03 1～999999</summary>
    private int m_nSameValuePrintNumber = 1;

    /// <summary>
    /// 基数種類
    /// </summary>
    public EnumSequenceBaseType BaseType
    {
      get { return m_eBaseType; }
      set
      {
        if (value != m_eBaseType)
        {
          m_eBaseType = value;
          NotifyPropertyChanged("BaseType");
        }
      }
    }

    /// <summary>
    /// 開始値
    /// </summary>
    public int StartRange
    {
      get { return m_nStartRange; }
      set
      {
        if (value != m_nStartRange)
        {
          m_nStartRange = value;
          NotifyPropertyChanged("StartRange");
        }
      }
    }

    /// <summary>
    /// 終了値
    /// </summary>
    public int EndRange
    {
      get { return m_nEndRange; }
      set
      {
        if (value != m_nEndRange)
        {
          m_nEndRange = value;
          NotifyPropertyChanged("EndRange");
        }
      }
    }

    /// <summary>
    /// 開始値
    /// </summary>
    public string StartValue
    {
      get { return m_sStartValue; }
      set
      {
        if (value != m_sStartValue)
        {
          m_sStartValue = value;
          NotifyPropertyChanged("StartValue");
        }
      }
    }

    /// <summary>
    /// 増加値
    /// </summary>
    public int Increments
    {
      get { return m_nIncrements; }
      set
      {
        if (value != m_nIncrements)
        {
          m_nIncrements = value;
          NotifyPropertyChanged("Increments");
        }
      }
    }

    /// <summary>
    /// 印字の切り替わる間隔
    /// </summary>
    public int SameValuePrintNumber
    {
      get { return m_nSameValuePrintNumber; }
      set
      {
        if (value != m_nSameValuePrintNumber)
        {
          m_nSameValuePrintNumber = value;
          NotifyPropertyChanged("SameValuePrintNumber");
        }
      }
    }

    /// <summary>
    /// クローン
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      // Every field is a value type or a string, so a flat copy through the setters is enough.
      SequencePrinterSettings oResult = new SequencePrinterSettings()
      {
        BaseType = this.BaseType,
        EndRange = this.EndRange,
        StartValue = this.StartValue,
        Increments = this.Increments,
        SameValuePrintNumber = this.SameValuePrintNumber,
        StartRange = this.StartRange
      };

      return oResult;
    }

    /// <summary>
    /// プリンタ連番疑似変数　開始値の設定可能な上限の値を取得します
    /// Memo ： Base10前提 wgm.dllのエラーコードから
    /// 
    /// </summary>
    /// <returns>設定可能な開始値の上限値 </returns>
    public static int GetUpperLimitValue()
    {
      // Base10前提 wgm.dllのエラーコードから
      return 99999999;
    }

    /// <summary>
    /// プリンタ連番疑似変数　開始値の設定可能な下限の値を取得します
    /// Memo ： Base10前提
    /// </summary>
    /// <returns>設定可能な開始値の下限値 </returns>
    public static int GetLowerLimitValue()
    {
      // 仕様上の最低値
      return 0;
    }

    /// <summary>
    /// 設定開始済みのプリンタ疑似変数プロパティを使用して開始値が適切なものかを検証する
    /// </summary>
    /// <param name="eBaseType">基数種類を表すProperty</param>
    /// <param name="sStartValue">開始値を表すProperty</param>
    /// <param name="nValue">検証結果内容</param>
    /// <returns>開始値が適切かどうかを戻り値で示す</returns>
    public static bool DoValidateStartValue(EnumSequenceBaseType eBaseType, string sStartValue, out int nValue)
    {
      // nValue is set before any early return, so callers get 0 whenever validation stops before
      // parsing.
      nValue = 0;
      // 開始値が無ければ処理できなので、処理できないフラグとして早々と抜ける
      if (string.IsNullOrEmpty(sStartValue))
      {
        return false;
      }

      // ToUpper lets lowercase letters match the uppercase digit sets below; a value made only of
      // spaces becomes empty and fails at the next check.
      string sValue = sStartValue.ToUpper().TrimStart();  // 文頭のスペースはxmlで保存されるので、webから入力された文がエラー扱いされる事がないように

      if (string.IsNullOrEmpty(sValue))
      {
        return false;
      }

      switch (eBaseType)
      {
        case EnumSequenceBaseType.Base10:
          // Each base passes its own set of allowed characters to LibString.SpanIncluding; Other
          // and any unknown base fail without parsing.
          sValue = LibString.SpanIncluding(sValue, "0123456789");
          break;

        case EnumSequenceBaseType.Base16:
          sValue = LibString.SpanIncluding(sValue, "0123456789ABCDEF");
          break;

        case EnumSequenceBaseType.Base36:
          sValue = LibString.SpanIncluding(sValue, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ");
          break;

        case EnumSequenceBaseType.Other:
        default:
          return false;
      }

      if (string.IsNullOrEmpty(sValue))
      {
        return false;
      }

      // Any exception from LibString.NToInt becomes a false return, with nValue left at 0.
      try
      {
        nValue = LibString.NToInt(sValue, GetBase(eBaseType));
      }
      catch
      {
        return false;
      }

      // 指定範囲以外の値はNG
      if (nValue < GetLowerLimitValue() || GetUpperLimitValue() < nValue)
      {
        // Bounds are inclusive, so nValue 99999999 passes and 100000000 fails, but the parsed
        // number stays in nValue even on this false return.
        return false;
      }

      return true;
    }

    /// <summary>
    /// The boolean result of validation is not used: StartRange and EndRange both receive nValue,
    /// which is 0 when validation stopped early and the parsed number otherwise, whether in range
    /// or not.
    /// </summary>
    public void ExecuteForwardCompatible()
    {
      int nValue = 0;

      DoValidateStartValue(BaseType, StartValue, out nValue);

      StartRange = nValue;
      EndRange = nValue;
    }

    /// <summary>
    /// 下位互換性を考慮了した処理
    /// </summary>
    /// <param name="sSaveValue"></param>
    public void ExecuteBackwardCompatible(string sSaveValue)
    {
      // The finally block makes ExecuteForwardCompatible run even when something below throws.
      try
      {
        if (this.IsInRangeForBackwardCompatible(sSaveValue))
        {
          this.StartValue = sSaveValue;
        }
        else
        {
          // Version3.2との互換性。
          // Version4.0で書き出されたラベルッファイルにあるStratValueの値が
          // 1～99の範囲外のとき1～99のどちらかの値で書き換える。
          int nValue = 0;

          // A value outside the range is replaced by the end that counting starts from: with
          // StartRange 10 and EndRange 5, Increments 1 picks 5 and Increments -1 picks 10.
          if (this.Increments >= 0)
          {
            if (this.StartRange <= this.EndRange)
            {
              nValue = this.StartRange;
            }
            else
            {
              nValue = this.EndRange;
            }
          }
          else
          {
            if (this.StartRange > this.EndRange)
            {
              nValue = this.StartRange;
            }
            else
            {
              nValue = this.EndRange;
            }
          }
          try
          {
            // The chosen end is written back as text in the current base; for BaseType Other,
            // GetBase throws and the empty catch leaves StartValue as it was.
            this.StartValue = LibString.IntToN(nValue, GetBase(this.BaseType));
          }
          catch { }
        }
      }
      finally
      {
        ExecuteForwardCompatible();
      }

    }

    /// <summary>
    /// ラベルファイルを下位互換性をふまえて読み込む際の処理です
    /// </summary>
    /// <param name="sSequenceValue"></param>
    /// <returns></returns>
    private bool IsInRangeForBackwardCompatible(string sSequenceValue)
    {
      if (string.IsNullOrEmpty(sSequenceValue))
      {
        return false;
      }

      int nValue = 0;

      try
      {
        // The saved value is always read as base 10, whatever BaseType is set.
        nValue = LibString.NToInt(sSequenceValue, 10);
      }
      catch
      {
        return false;
      }

      // The check is inclusive and does not depend on which end is larger: StartRange 99 and
      // EndRange 1 accept 50 and reject 0.
      if (Math.Max(StartRange, EndRange) >= nValue && Math.Min(StartRange, EndRange) <= nValue)
      {
        return true;
      }
      
      return false;
    }

    /// <summary>
    /// 基数種類から基数の値を返却
    /// Memo ：基数10進→10　  基数16進→16  基数36進→36
    /// </summary>
    /// <param name="eBaseType">基数種類</param>
    /// <returns></returns>
    private static int GetBase(EnumSequenceBaseType eBaseType)
    {
      // Base10, Base16 and Base36 map to 10, 16 and 36; for Other it throws
      // InvalidOperationException, and callers in this class either return before calling it with
      // Other or catch the exception.
      switch (eBaseType)
      {
        case EnumSequenceBaseType.Base10:
          return 10;

        case EnumSequenceBaseType.Base16:
          return 16;

        case EnumSequenceBaseType.Base36:
          return 36;

        default:
          throw new System.InvalidOperationException();
      }
    }
  }
}
