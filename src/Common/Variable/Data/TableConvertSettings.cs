/*
 * Holds the settings that tie a variable to a table conversion: whether it is on, how the table is
 * referenced, a global table file, the table name, which cell supplies the converted value, and an
 * optional key variable. Each setter raises a change notification only when the value changes, and
 * GlobalTableFile also announces BindGlobalTableFile. Clone copies the plain values and clones the
 * key variable so the copy does not share it.
 */
using System;
using System.Xml.Serialization;

using TELRIVIA.MLV5.Common.Table;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    [Serializable]
    public class TableConvertSettings : MLDataBase
    {
        private bool m_bIsEnabled = false;
        private EnumTableReference m_eTableReference;
        private string m_sGlobalTableFile = string.Empty;
        private string m_sTableName = string.Empty;
        private EnumTableCell m_eTableCell;
        private bool m_bIsKeyItemEnabled = false;
        /// <summary>
        /// The key starts as a non-null VariableNumber with Number and Child both 0, so ConvertKey
        /// stays non-null unless null is assigned.
        /// </summary>
        private VariableNumber m_oConvertKey = new VariableNumber { Number = 0, Child = 0 };

        public TableConvertSettings()
        {
        }

        #region プロパティ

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

        public EnumTableReference TableReference
        {
            get { return m_eTableReference; }
            set
            {
                if (value != m_eTableReference)
                {
                    m_eTableReference = value;
                    NotifyPropertyChanged("TableReference");
                }
            }
        }

        public string GlobalTableFile
        {
            get { return m_sGlobalTableFile; }
            set
            {
                // String inequality compares contents, so reassigning the same text raises
                // nothing.
                if (value != m_sGlobalTableFile)
                {
                    m_sGlobalTableFile = value;
                    NotifyPropertyChanged("GlobalTableFile");
                    // A second notification under the name BindGlobalTableFile is raised with
                    // every change, so anything bound to that name refreshes as well.
                    NotifyPropertyChanged("BindGlobalTableFile");
                }
            }
        }

        public string TableName
        {
            get { return m_sTableName; }
            set
            {
                if (value != m_sTableName)
                {
                    m_sTableName = value;
                    NotifyPropertyChanged("TableName");
                }
            }
        }

        public EnumTableCell TableCell
        {
            get { return m_eTableCell; }
            set
            {
                if (value != m_eTableCell)
                {
                    m_eTableCell = value;
                    NotifyPropertyChanged("TableCell");
                }
            }
        }

        public bool IsKeyItemEnabled
        {
            get { return m_bIsKeyItemEnabled; }
            set
            {
                if (value != m_bIsKeyItemEnabled)
                {
                    m_bIsKeyItemEnabled = value;
                    NotifyPropertyChanged("IsKeyItemEnabled");
                }
            }
        }

        public VariableNumber ConvertKey
        {
            get { return m_oConvertKey; }
            set
            {
                // Unless VariableNumber overloads the operator, != here means reference
                // inequality, so a different object holding the same numbers still counts as a
                // change.
                if (value != m_oConvertKey)
                {
                    m_oConvertKey = value;
                    NotifyPropertyChanged("ConvertKey");
                }
            }
        }

        #endregion

        #region live [ICloneable] - メソッド - Clone

        /// <summary>
        /// <para>ICloneableの実装</para>
        /// </summary>
        /// <returns>クローン</returns>
        /// <history>
        /// <para>(1) 2010.08.19 : live [ICloneable]</para>
        /// <para>　　新規作成</para>
        /// </history>
        public override object Clone()
        {
            // The initializer runs the setters on the new instance, so a non-empty GlobalTableFile
            // raises both of its notifications on the clone.
            TableConvertSettings clone = new TableConvertSettings
            {
                GlobalTableFile = this.GlobalTableFile,
                IsEnabled = this.IsEnabled,
                IsKeyItemEnabled = this.IsKeyItemEnabled,
                TableCell = this.TableCell,
                TableName = this.TableName,
                TableReference = this.TableReference,
            };
            // ConvertKey is cloned instead of shared, and a null key stays null in the copy.
            if (this.ConvertKey != null)
            {
                clone.ConvertKey = this.ConvertKey.Clone() as VariableNumber;
            }
            else
            {
                clone.ConvertKey = null;
            }
            return clone;
        }
        #endregion

    }
}
