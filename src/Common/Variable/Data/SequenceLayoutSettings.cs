/*
 * Holds the settings of a sequence variable: a base type, a numeric other base, a start and end of
 * range, a step and a loop flag. Each setter raises a change notification only when the value
 * changes, and Clone copies all six values into a new instance.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    [Serializable]
    public class SequenceLayoutSettings : MLDataBase
    {
        private EnumSequenceBaseType m_eBaseType;
        /// <summary>
        /// The defaults give a fresh instance an OtherBaseType of 2, a range of 1 to 99, a step of
        /// 1 and no looping.
        /// </summary>
        private int m_nOtherBaseType = 2;
        private int m_nStartRange = 1;
        private int m_nEndRange = 99;
        private int m_nIncrements = 1;
        private bool m_bIsLoop = false;

        public SequenceLayoutSettings()
        {
        }

        #region プロパティ

        public EnumSequenceBaseType BaseType
        {
            get { return m_eBaseType; }
            set
            {
                // The comparison is by value, so assigning the number already held raises nothing.
                if (value != m_eBaseType)
                {
                    m_eBaseType = value;
                    NotifyPropertyChanged("BaseType");
                }
            }
        }

        public int OtherBaseType
        {
            get { return m_nOtherBaseType; }
            set
            {
                if (value != m_nOtherBaseType)
                {
                    m_nOtherBaseType = value;
                    NotifyPropertyChanged("OtherBaseType");
                }
            }
        }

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

        public bool IsLoop
        {
            get { return m_bIsLoop; }
            set
            {
                if (value != m_bIsLoop)
                {
                    m_bIsLoop = value;
                    NotifyPropertyChanged("IsLoop");
                }
            }
        }

        #endregion

        #region live [ICloneable] - メソッド - Clone

        public override object Clone()
        {
            // The members are int, bool and enum-typed, so copying them through the initializer
            // yields a clone with nothing shared. The setters run on the new object, and only
            // values that differ from its defaults raise notifications there.
            SequenceLayoutSettings clone = new SequenceLayoutSettings
            {
                BaseType = this.BaseType,
                EndRange = this.EndRange,
                Increments = this.Increments,
                IsLoop = this.IsLoop,
                OtherBaseType = this.OtherBaseType,
                StartRange = this.StartRange,
            };
            return clone;
        }
        #endregion
    }
}
