/*
 * Holds a variable's date/time settings: whether it is input, its output format, the calendar
 * date/time type, a fixed elapsed-time setting, the variable that drives the increase, and the
 * input character type. Each setter stores and notifies only when the new value differs, comparing
 * references for the class-typed settings. Clone builds a new instance and deep-copies the three
 * nested settings through their own Clone methods.
 */
using System;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Input.Data;


namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 日付・時間設定クラス
    /// </summary>
    [Serializable]
    public class DateTimeSettings : MLDataBase
    {
        /// <summary>
        /// 入力するか判定する
        /// </summary>
        public bool IsInput
        {
            get { return m_bIsInput; }
            set
            {
                if (value != m_bIsInput)
                {
                    m_bIsInput = value;
                    NotifyPropertyChanged("IsInput");
                }
            }
        }

        /// <summary>
        /// 日付・時間の出力書式
        /// </summary>
        public DateTimeFormatSettings DateTimeFormatSettings
        {
            get { return m_oDateTimeFormatSettings; }
            set
            {
                // Reference comparison: assigning another object with the same contents still
                // replaces the value and notifies.
                if (value != m_oDateTimeFormatSettings)
                {
                    m_oDateTimeFormatSettings = value;
                    NotifyPropertyChanged("DateTimeFormatSettings");
                }
            }
        }

        /// <summary>
        /// カレンダーで表示する日付・時間の種別
        /// </summary>
        public EnumDateTimeType DateTimeType
        {
            get { return m_eDateTimeType; }
            set
            {
                if (value != m_eDateTimeType)
                {
                    m_eDateTimeType = value;
                    NotifyPropertyChanged("DateTimeType");
                }
            }
        }

        /// <summary>
        /// 経過時間の固定設定
        /// </summary>
        public PassTimeSettings PassTimeSettings
        {
            get { return m_oPassTimeSettings; }
            set
            {
                if (value != m_oPassTimeSettings)
                {
                    m_oPassTimeSettings = value;
                    NotifyPropertyChanged("PassTimeSettings");
                }
            }
        }

        /// <summary>
        /// 増加させる変数
        /// </summary>
        public VariableNumber IncreaseVariable
        {
            get { return m_oIncreaseVariable; }
            set
            {
                if (value != m_oIncreaseVariable)
                {
                    m_oIncreaseVariable = value;
                    NotifyPropertyChanged("IncreaseVariable");
                }
            }
        }

        /// <summary>
        /// 入力文字種
        /// </summary>
        public EnumCharType CharType
        {
            get { return m_eCharType; }
            set
            {
                if (value != m_eCharType)
                {
                    m_eCharType = value;
                    NotifyPropertyChanged("CharType");
                }
            }
        }

        /// <summary>
        /// The nested settings start as fresh default instances, so on a new DateTimeSettings they
        /// are non-null until null is assigned.
        /// </summary>
        private DateTimeFormatSettings m_oDateTimeFormatSettings = new DateTimeFormatSettings();//日付・時間の出力書式
        private PassTimeSettings m_oPassTimeSettings = new PassTimeSettings();//経過時間の固定設定
        private VariableNumber m_oIncreaseVariable = new VariableNumber();//日付増加量の変数番号

        private bool m_bIsInput;//入力するか判定フラグ
        private EnumDateTimeType m_eDateTimeType;//履歴として表示する日付・時間の種別
        private EnumCharType m_eCharType;//入力文字種

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DateTimeSettings()
        {
        }

        #endregion /コンストラクタ

        #region 日付・時間設定クラスメソッド

        /// <summary>
        /// 日付・時間設定をコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Value-type fields are copied directly; the new instance's default nested objects are
            // replaced next.
            DateTimeSettings DateTimeSettings = new DateTimeSettings()
            {
                CharType = this.CharType,
                DateTimeType = this.DateTimeType,
                IsInput = this.IsInput
            };
            // Each nested object is cloned so that edits on the copy do not reach the original. A
            // null source stays null in the copy instead of keeping the constructor's default.
            if (this.DateTimeFormatSettings != null)
            {
                DateTimeSettings.DateTimeFormatSettings = this.DateTimeFormatSettings.Clone() as DateTimeFormatSettings;
            }
            else
            {
                DateTimeSettings.DateTimeFormatSettings = null;
            }
            if (this.PassTimeSettings != null)
            {
                DateTimeSettings.PassTimeSettings = this.PassTimeSettings.Clone() as PassTimeSettings;
            }
            else
            {
                DateTimeSettings.PassTimeSettings = null;
            }
            if (this.IncreaseVariable != null)
            {
                DateTimeSettings.IncreaseVariable = this.IncreaseVariable.Clone() as VariableNumber;
            }
            else
            {
                DateTimeSettings.IncreaseVariable = null;
            }
            return DateTimeSettings;
        }

        #endregion 日付・時間設定クラスメソッド
    }
}
