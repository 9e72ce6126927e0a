/*
 * Holds a file name and a list of judgment values used when an output instruction is test-printed
 * or previewed. It turns any change inside the list into a change notification for the whole
 * Values property. The constructor called with true fills five entries and hooks each entry's
 * PropertyChanged. The Values setter moves that hook from the old list's entries to the new ones,
 * so only current entries report here. Clone builds its copy through the parameterless constructor
 * and then the Values setter, which hooks the cloned entries.
 */
namespace TELRIVIA.MLV5.Common.Sort.Data
{
  using System;
  using System.Xml.Serialization;

  /// <summary>
  /// 出力指令で試し印刷やプレビューを行う際に使用する判定結果のデータ
  /// </summary>
  [Serializable()]
  public class LayoutJudgeValue : MLDataBase
  {
    #region プロパティ・宣言部
    /// <summary>
    /// ファイル名称
    /// </summary>
    private string m_sFileName = string.Empty;

    /// <summary>
    /// 判定値
    /// </summary>
    private ArrayOfJudgValue m_oValues = new ArrayOfJudgValue();
    #endregion

    #region コンストラクタ
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="bIsCreateInitData">初期データ生成フラグ</param>
    public LayoutJudgeValue(bool bIsCreateInitData)
    {
      // Five entries are created so judge numbers 1 to 5 map to indexes 0 to 4; the parameterless
      // constructor leaves the list empty and hooks nothing.
      if (bIsCreateInitData)
      {
        this.m_oValues.Add(new JudgeValue());
        this.m_oValues.Add(new JudgeValue());
        this.m_oValues.Add(new JudgeValue());
        this.m_oValues.Add(new JudgeValue());
        this.m_oValues.Add(new JudgeValue());

        foreach (JudgeValue oJudgeValue in this.Values)
        {
          oJudgeValue.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.oJudgeValue_PropertyChanged);
        }
      }
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public LayoutJudgeValue()
    {
    }
    #endregion

    #region プロパティ
    /// <summary>
    /// ファイル名称
    /// </summary>
    public string FileName
    {
      get
      {
        return this.m_sFileName;
      }
      set
      {
        if (value != this.m_sFileName)
        {
          this.m_sFileName = value;
          NotifyPropertyChanged("FileName");
        }
      }
    }

    /// <summary>
    /// 判定情報
    /// </summary>
    public ArrayOfJudgValue Values
    {
      get
      {
        return this.m_oValues;
      }
      set
      {
        if (value != this.m_oValues)
        {
          // Unhooking the old entries first stops them from raising Values notifications on this
          // object after they are replaced; removing with a new delegate works because delegates
          // compare by target and method.
          foreach (JudgeValue oJudgeValue in this.m_oValues)
          {
            oJudgeValue.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.oJudgeValue_PropertyChanged);
          }

          this.m_oValues = value;

          foreach (JudgeValue oJudgeValue in this.m_oValues)
          {
            oJudgeValue.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.oJudgeValue_PropertyChanged);
          }
          
          NotifyPropertyChanged("Values");
        }
      }
    }
    #endregion

    #region メソッド
    /// <summary>
    /// クローン
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      LayoutJudgeValue oResult = new LayoutJudgeValue()
      {
        FileName = this.FileName,
      };

      if (this.Values != null)
      {
        oResult.Values = this.Values.Clone() as ArrayOfJudgValue;
      }
      else
      {
        oResult.Values = null;
      }

      return oResult;
    }

    /// <summary>
    /// 判定値の情報をクリアする
    /// </summary>
    /// <param name="nJudgeNo"></param>
    public void Clear(int nJudgeNo)
    {
      //  判定NOは 1～5 なので判定値の配列サイズ以内であることを確認し、クリアする
      if (1 <= nJudgeNo && nJudgeNo <= this.Values.Count)
      {
        // Judge number to index: nJudgeNo 3 clears Values[2], while 0, or 6 with five entries,
        // does nothing.
        this.Values[nJudgeNo - 1].Clear();
      }
    }

    /// <summary>
    /// プロパティ変更時のコールバック
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void oJudgeValue_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Any entry change is reported as a change of Values, so a listener on this object sees
      // edits inside the list without hooking each entry.
      this.NotifyPropertyChanged("Values");
    }
    #endregion
  }
}
