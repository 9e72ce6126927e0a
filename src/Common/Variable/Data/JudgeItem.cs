/*
 * Describes one comparison slot for judgment values: whether it is enabled, the variable that
 * supplies the value, and the match condition. Setters notify only on change, and Clone copies the
 * flag and condition and deep-copies the variable number.
 */
using System;
using TELRIVIA.MLV5.Common.Design.Data;


namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 判別値の比較アイテムクラス
    /// </summary>
    [Serializable]
    public class JudgeItem : MLDataBase
    {
        /// <summary>
        /// 有効な比較アイテムか判定する
        /// </summary>
        public bool IsEnabled
        {
            get { return m_bIsEnabled; }
            set
            {
                if (value != m_bIsEnabled)
                {
                    m_bIsEnabled = value;
                    NotifyPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// 判別値を取得する変数
        /// </summary>
        public VariableNumber Variable
        {
            get { return m_oVariable; }
            set
            {
                if (value != m_oVariable)
                {
                    m_oVariable = value;
                    NotifyPropertyChanged("Variable");
                }
            }
        }

        /// <summary>
        /// 判別の条件
        /// </summary>
        public EnumJudgeCondition Condition
        {
            get { return m_eCondition; }
            set
            {
                if (value != m_eCondition)
                {
                    m_eCondition = value;
                    NotifyPropertyChanged("Condition");
                }
            }
        }

        /// <summary>
        /// Starts as a new VariableNumber, so a fresh item always has a variable to refer to.
        /// </summary>
        private VariableNumber m_oVariable = new VariableNumber();//判別値を取得する変数
        private bool m_bIsEnabled;//有効な比較アイテムか判定フラグ
        private EnumJudgeCondition m_eCondition;//判別の条件

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public JudgeItem()
        {
        }

        #endregion /コンストラクタ

        #region 変数クラスメソッド

        /// <summary>
        /// 変数をコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The condition and the enabled flag are value types and are copied directly.
            JudgeItem JudgeItem = new JudgeItem()
            {
                Condition = this.Condition,
                IsEnabled = this.IsEnabled,
            };
            // The variable is cloned so that editing the copy's variable leaves the original
            // untouched. A null source stays null instead of keeping the default new
            // VariableNumber.
            if (this.Variable != null)
            {
                JudgeItem.Variable = this.Variable.Clone() as VariableNumber;
            }
            else
            {
                JudgeItem.Variable = null;
            }
            return JudgeItem;
        }

        #endregion 変数クラスメソッド
    }
}
