/*
 * Stores one calculation pseudo-variable: the calculation type, a calculation expression and three
 * optional sub-settings for check digit, check code and rounding. Each setter raises a
 * property-change notification only when the assigned value differs. Object-valued properties
 * compare by reference, so assigning the same instance is silent while a separate but equal
 * instance notifies. ExpressionSettings starts as an empty instance and the other three start as
 * null. Clone copies each non-null one through its own Clone and keeps null as null.
 */
namespace TELRIVIA.MLV5.Common.Variable.Data
{
  using System;
  using System.Xml.Serialization;
  using TELRIVIA.MLV5.Common.Input.Data;

  /// <summary>
  /// 計算疑似変数　を表すデータを保持するクラス
  /// </summary>
  [Serializable()]
  public class CalculateSettings : MLDataBase
  {
    #region プロパティ・宣言部
    /// <summary>
    /// 計算種類
    /// </summary>
    private EnumCalculateType m_eCalculateType;

    /// <summary>
    /// 計算式
    /// </summary>
    private ExpressionSettings m_oExpressionSettings = new ExpressionSettings();

    #region 外部プロパティ
    /// <summary>
    /// GUIの維持の事を考えると、各フィールドの関連情報の保持は必須と思いここで実装する事に
    /// 
    /// チェックデジット
    /// </summary>
    private CheckDigitSettingsVariable m_oCheckDigitSettings;

    /// <summary>
    /// GUIの維持の事を考えると、各フィールドの関連情報の保持は必須と思いここで実装する事に
    /// 
    /// チェックコード
    /// </summary>
    private PriceCheckCodeSettings m_oPriceCheckCodeSettings;

    /// <summary>
    /// GUIの維持の事を考えると、各フィールドの関連情報の保持は必須と思いここで実装する事に
    /// 
    /// 端数処理
    /// </summary>
    private PriceRoundSettings m_oPriceRoundSettings;
    #endregion

    #region プロパティ
    /// <summary>
    /// 計算種類
    /// </summary>
    public EnumCalculateType CalculateType
    {
      get { return this.m_eCalculateType; }
      set
      {
        // Enum comparison is by value, so setting the current type again raises nothing.
        if (value != this.m_eCalculateType)
        {
          this.m_eCalculateType = value;
          NotifyPropertyChanged("CalculateType");
        }
      }
    }

    /// <summary>
    /// 計算式
    /// </summary>
    [XmlElement(IsNullable = true)]
    public ExpressionSettings ExpressionSettings
    {
      get
      {
        return this.m_oExpressionSettings;
      }
      set
      {
        // With XmlElement IsNullable set, a null expression is written as an element marked
        // xsi:nil instead of being left out; the three properties below behave the same.
        if (value != this.m_oExpressionSettings)
        {
          this.m_oExpressionSettings = value;
          NotifyPropertyChanged("ExpressionSettings");
        }
      }
    }


    /// <summary>
    /// チェックデジット
    /// </summary>
    [XmlElement(IsNullable = true)]
    public CheckDigitSettingsVariable CheckDigitSettings
    {
      get
      {
        return m_oCheckDigitSettings;
      }
      set
      {
        if (value != m_oCheckDigitSettings)
        {
          m_oCheckDigitSettings = value;
          NotifyPropertyChanged("CheckDigitSettings");
        }
      }
    }

    /// <summary>
    /// コードチェック　＞　チェックコード疑似変数 、使われない事もあり
    /// </summary>
    [XmlElement(IsNullable = true)]
    public PriceCheckCodeSettings PriceCheckCodeSettings
    {
      get
      {
        return m_oPriceCheckCodeSettings;
      }
      set
      {
        if (value != m_oPriceCheckCodeSettings)
        {
          m_oPriceCheckCodeSettings = value;
          NotifyPropertyChanged("PriceCheckCodeSettings");
        }
      }
    }

    /// <summary>
    /// 端数処理
    /// </summary>
    [XmlElement(IsNullable = true)]
    public PriceRoundSettings PriceRoundSettings
    {
      get
      {
        return m_oPriceRoundSettings;
      }
      set
      {
        if (value != m_oPriceRoundSettings)
        {
          m_oPriceRoundSettings = value;
          NotifyPropertyChanged("PriceRoundSettings");
        }
      }
    }
    #endregion
    #endregion
    #region メソッド
    /// <summary>
    /// クローン
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      // CalculateType is set in the initializer through its setter, so the new object raises a
      // notification only when the type differs from its default.
      CalculateSettings oResult = new CalculateSettings()
      {
        CalculateType = this.CalculateType,
      };

      // Each sub-setting is copied with its own Clone and cast with as, so a Clone returning some
      // other type leaves null in the copy instead of throwing.
      if (this.ExpressionSettings != null)
      {
        oResult.ExpressionSettings = this.ExpressionSettings.Clone() as ExpressionSettings;
      }
      else
      {
        // Unlike the other three, ExpressionSettings starts as a new instance, so assigning null
        // here does change it and raises ExpressionSettings.
        oResult.ExpressionSettings = null;
      }

      // CheckDigitSettings starts as null in a new instance, so the else branch assigns the value
      // it already has and raises nothing; the same holds for the two below.
      if (this.CheckDigitSettings != null)
      {
        oResult.CheckDigitSettings = this.CheckDigitSettings.Clone() as CheckDigitSettingsVariable;
      }
      else
      {
        oResult.CheckDigitSettings = null;
      }

      if (this.PriceCheckCodeSettings != null)
      {
        oResult.PriceCheckCodeSettings = this.PriceCheckCodeSettings.Clone() as PriceCheckCodeSettings;
      }
      else
      {
        oResult.PriceCheckCodeSettings = null;
      }

      if (this.PriceRoundSettings != null)
      {
        oResult.PriceRoundSettings = this.PriceRoundSettings.Clone() as PriceRoundSettings;
      }
      else
      {
        oResult.PriceRoundSettings = null;
      }

      return oResult;
    }
    #endregion
  }
}
