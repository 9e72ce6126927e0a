/*
 * Serializable settings for an initial value: a text value, a base date and a date offset, each
 * raising a property-change notification when changed. Clone copies the scalar values and
 * deep-clones DateOffset, keeping null as null.
 */
using System;
namespace TELRIVIA.MLV5.Common.Input.Data
{
    [Serializable]
    public class InitialValueSettings : MLDataBase
    {
        string m_sInitialValue = string.Empty;
        EnumBaseDate m_eBaseDate;
        /// <summary>
        /// Starts as a new instance, but the setter accepts null.
        /// </summary>
        DateOffsetSettings m_oDateOffset = new DateOffsetSettings();
        public string InitialValue
        {
            get { return this.m_sInitialValue; }
            set {
                if (value != this.m_sInitialValue)
                {
                    this.m_sInitialValue = value;
                    base.NotifyPropertyChanged("InitialValue");
                }}
        }
        public EnumBaseDate BaseDate
        {
            get { return this.m_eBaseDate; }
            set {
                if (value != this.m_eBaseDate)
                {
                    this.m_eBaseDate = value;
                    base.NotifyPropertyChanged("BaseDate");
                }
            }
        }
        public DateOffsetSettings DateOffset
        {
            get { return this.m_oDateOffset; }
            set {
                // Compared by reference, so assigning an equal but separate object still notifies.
                if (value != this.m_oDateOffset)
                {
                    this.m_oDateOffset = value;
                    base.NotifyPropertyChanged("DateOffset");
                }
            }
        }
        public override object Clone()
        {
            InitialValueSettings oClone = new InitialValueSettings()
            {
                InitialValue = this.InitialValue,
                BaseDate = this.BaseDate
            };
            if (this.DateOffset != null)
            {
                // The clone gets its own DateOffset, so edits to it do not reach the original.
                oClone.DateOffset = this.DateOffset.Clone() as DateOffsetSettings;
            }
            else
            {
                oClone.DateOffset = null;
            }
            return oClone;
        }
    }
}
