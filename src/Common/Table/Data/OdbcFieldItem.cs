/*
 * Holds one table field's description (name, number, maximum length and SQL data type) as a
 * serializable, clonable data item whose setters report changes through NotifyPropertyChanged.
 */
namespace TELRIVIA.MLV5.Common.Table.Data
{
    using System;

    [Serializable]
    public class OdbcFieldItem : MLDataBase
    {
        /// <summary>
        /// Starts empty rather than null, so a new item's FieldName reads as "" until a value is
        /// assigned.
        /// </summary>
        private string m_sFieldName = string.Empty;
        private EnumTableFieldNumber m_eNumber;
        private int m_nMaxLength;
        private EnumSqlDataType m_eSqlDataType;

        public EnumTableFieldNumber Number
        {
            get { return m_eNumber; }
            set
            {
                // Only a real change is stored and reported, so assigning the current value raises
                // no notification.
                if (value != m_eNumber)
                {
                    m_eNumber = value;
                    NotifyPropertyChanged("Number");
                }
            }
        }

        public string FieldName
        {
            get { return m_sFieldName; }
            set
            {
                // String inequality here compares text, not references, so an equal but separate
                // string counts as no change.
                if (value != m_sFieldName)
                {
                    m_sFieldName = value;
                    NotifyPropertyChanged("FieldName");
                }
            }
        }

        public int MaxLength
        {
            get { return m_nMaxLength; }
            set
            {
                if (value != m_nMaxLength)
                {
                    m_nMaxLength = value;
                    NotifyPropertyChanged("MaxLength");
                }
            }
        }

        public EnumSqlDataType SqlDataType
        {
            get { return m_eSqlDataType; }
            set
            {
                if (value != m_eSqlDataType)
                {
                    m_eSqlDataType = value;
                    NotifyPropertyChanged("SqlDataType");
                }
            }
        }

        public override object Clone()
        {
            // The copy is filled through the setters, so it raises notifications only for values
            // differing from the defaults.
            OdbcFieldItem field = new OdbcFieldItem
            {
                FieldName = this.FieldName,
                MaxLength = this.MaxLength,
                Number = this.Number,
                SqlDataType = this.SqlDataType
            };
            return field;
        }
    }
}
