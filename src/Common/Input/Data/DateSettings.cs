/*
 * Holds the settings for a date value: which date to use, whether to add to it, what to add and
 * how much, plus a nested date/time format object. Each setter raises a change notification only
 * when the value actually changes. Clone copies the four scalar settings and deep-copies the
 * format object, keeping null as null.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 日付の詳細設定情報.
    /// </summary>
    [Serializable]
    public class DateSettings:MLDataBase
    {
        /// <summary>
        /// 対象日付
        /// </summary>
        private EnumTargetDate m_eTargetDate;

        /// <summary>
        /// 日付加算設定
        /// </summary>
        private bool m_bIsAddDate;

        /// <summary>
        /// 加算対象
        /// </summary>
        private EnumAddTarget m_eAddTarget;

        /// <summary>
        /// 加算日数
        /// </summary>
        private EnumCalculateDate m_eCalculateDate;

        /// <summary>
        /// 日付・時刻編集
        /// </summary>
        private DateTimeFormatSettings m_oDateTimeFormatSettings=new DateTimeFormatSettings();

        /// <summary>
        /// 日付・時刻編集
        /// </summary>
        public DateTimeFormatSettings DateTimeFormatSettings
        {
            get
            {
                return m_oDateTimeFormatSettings;
            }
            set
            {
                // The check compares references. Assigning a different DateTimeFormatSettings
                // instance always notifies, while edits made inside the current instance raise
                // nothing here.
                if (value != this.m_oDateTimeFormatSettings)
                {
                    this.m_oDateTimeFormatSettings = value;
                    NotifyPropertyChanged("DateTimeFormatSettings");
                }
            }
        }

        /// <summary>
        /// 対象日付
        /// </summary>
        public EnumTargetDate TargetDate
        {
            get
            {
                return m_eTargetDate;
            }
            set
            {
                // Enum values are compared and stored as given, including numeric values that have
                // no named member.
                if (value != this.m_eTargetDate)
                {
                    this.m_eTargetDate = value;
                    NotifyPropertyChanged("TargetDate");
                }
            }
        }

        /// <summary>
        /// 日付加算設定
        /// </summary>
        public Boolean IsAddDate
        {
            get
            {
                return m_bIsAddDate;
            }
            set
            {
                // IsAddDate is stored independently of AddTarget and CalculateDate, and those two
                // keep their values when adding is switched off.
                if (value != this.m_bIsAddDate)
                {
                    this.m_bIsAddDate = value;
                    NotifyPropertyChanged("IsAddDate");
                }
            }
        }
        /// <summary>
        /// 加算対象
        /// </summary>
        public EnumAddTarget AddTarget
        {
            get
            {
                return m_eAddTarget;
            }
            set
            {
                if (value != this.m_eAddTarget)
                {
                    this.m_eAddTarget = value;
                    NotifyPropertyChanged("AddTarget");
                }
            }
        }
            
        /// <summary>
        /// 加算日数
        /// </summary>
        public EnumCalculateDate CalculateDate
        {
            get
            {
                return m_eCalculateDate;
            }
            set
            {
                if (value != this.m_eCalculateDate)
                {
                    this.m_eCalculateDate = value;
                    NotifyPropertyChanged("CalculateDate");
                }
            }
        }

        public override object Clone()
        {
            // The scalar settings go through the setters of a new instance. DateTimeFormatSettings
            // is handled below so that the copy gets its own object.
            DateSettings oObject = new DateSettings(){TargetDate = this.TargetDate,IsAddDate = this.IsAddDate,AddTarget = this.AddTarget,CalculateDate = this.CalculateDate};
            // When the source has no format object, the clone's default instance from the field
            // initializer is replaced with null, so both objects match.
            if (this.DateTimeFormatSettings != null)
            {
                oObject.DateTimeFormatSettings = this.DateTimeFormatSettings.Clone() as DateTimeFormatSettings;
            }
            else
            {
                oObject.DateTimeFormatSettings = null;
            }
            // Returned as object, so callers cast it back to DateSettings.
            return oObject;
        }

    }
}
