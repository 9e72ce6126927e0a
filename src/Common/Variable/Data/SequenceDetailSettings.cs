/*
 * Holds the detail settings of a sequence: the increment condition, how many prints each value
 * gets, a linked variable ID, the save behaviour, when the initial value is used, and the
 * judge-value settings. Each setter raises change notification only when the value differs. Clone
 * copies the enums and the count, and deep-copies the two nested objects, keeping nulls as null.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// シーケンスの詳細設定
    /// </summary>
    [Serializable]
    public class SequenceDetailSettings : MLDataBase
    {
        //インクリメントの条件
        private EnumIncrementsCondition m_eIncrementsCondition;
        //値印字枚数
        private int m_nPrintNumber = 1;
        //連動設定
        private VariableNumber m_oLinkVariable = new VariableNumber();
        //保存時の動作
        private EnumSequenceSaveMethod m_eSaveMethod;
        /// <summary>
        /// 初期値使用
        /// </summary>
        private EnumSequenceInitialValueTiming m_eInitialValueTiming;
        /// <summary>
        /// 判定値設定
        /// </summary>
        private JudgeValueSettings m_oJudgeValueSettings = new JudgeValueSettings();

        /// <summary>
        /// インクリメントの条件
        /// </summary>
        public EnumIncrementsCondition IncrementsCondition
        {
            get
            {
                // IncrementsCondition, SaveMethod and InitialValueTiming have no initializer, so
                // each starts at its enum's zero value.
                return m_eIncrementsCondition;
            }
            set
            {
                if (value != m_eIncrementsCondition)
                {
                    m_eIncrementsCondition = value;
                    NotifyPropertyChanged("IncrementsCondition");
                }
            }
        }

        /// <summary>
        /// 値印字枚数
        /// </summary>
        public int PrintNumber
        {
            get
            {
                // PrintNumber starts at 1. The setter accepts any int, including 0 and negative
                // values, without a check.
                return m_nPrintNumber;
            }
            set
            {
                if (value != m_nPrintNumber)
                {
                    m_nPrintNumber = value;
                    NotifyPropertyChanged("PrintNumber");
                }
            }
        }

        /// <summary>
        /// 連動設定
        /// </summary>
        public VariableNumber LinkVariable
        {
            get
            {
                // LinkVariable starts as a new, empty VariableNumber rather than null, and stays
                // non-null unless null is assigned.
                return m_oLinkVariable;
            }
            set
            {
                if (value != m_oLinkVariable)
                {
                    m_oLinkVariable = value;
                    NotifyPropertyChanged("LinkVariable");
                }
            }
        }

        /// <summary>
        /// 保存時の動作
        /// </summary>
        public EnumSequenceSaveMethod SaveMethod
        {
            get
            {
                return m_eSaveMethod;
            }
            set
            {
                if (value != m_eSaveMethod)
                {
                    m_eSaveMethod = value;
                    NotifyPropertyChanged("SaveMethod");
                }
            }
        }

        /// <summary>
        /// 初期値使用
        /// </summary>
        public EnumSequenceInitialValueTiming InitialValueTiming
        {
            get
            {
                return m_eInitialValueTiming;
            }
            set
            {
                if (value != m_eInitialValueTiming)
                {
                    m_eInitialValueTiming = value;
                    NotifyPropertyChanged("InitialValueTiming");
                }
            }
        }

        /// <summary>
        /// 判定値設定
        /// </summary>
        public JudgeValueSettings JudgeValueSettings
        {
            get 
            { 
                // JudgeValueSettings likewise starts as a new instance, not null.
                return m_oJudgeValueSettings; 
            }
            set
            {
                if (value != m_oJudgeValueSettings)
                {
                    m_oJudgeValueSettings = value;
                    NotifyPropertyChanged("JudgeValueSettings");
                }
            }
        }
        #region IMLData メンバ

        /// <summary>
        /// 自身のDeepCopyを返す
        /// </summary>
        /// <returns>コピー</returns>
        public override object Clone()
        {
            // The new instance already holds its own LinkVariable and JudgeValueSettings. Both are
            // replaced below with clones or with null to match the source.
            SequenceDetailSettings obj = new SequenceDetailSettings();
            obj.IncrementsCondition = this.IncrementsCondition;
            obj.InitialValueTiming = this.InitialValueTiming;
            obj.PrintNumber = this.PrintNumber;
            if (this.LinkVariable != null)
            {
                // Cloning keeps the linked ID independent, so changing the copy's link does not
                // change the original.
                obj.LinkVariable = this.LinkVariable.Clone() as VariableNumber;
            }
            else
            {
                obj.LinkVariable = null;
            }
            obj.SaveMethod = this.SaveMethod;
            if (this.JudgeValueSettings != null)
            {
                obj.JudgeValueSettings = this.JudgeValueSettings.Clone() as JudgeValueSettings;
            }
            else
            {
                obj.JudgeValueSettings = null;
            }
            return obj;
        }
        #endregion


    }
}
