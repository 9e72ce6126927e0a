using System;

using TELRIVIA.MLV5.Common.App;

namespace TELRIVIA.MLV5.Common.File.Data
{
    /// <summary>
    /// Each instance is one save-history entry. Every property setter raises a change notification
    /// only when the new value differs from the stored one, so assigning the same value again is
    /// silent.
    /// </summary>
    [Serializable]
    public class UpdateHistoryItem : MLDataBase
    {
        /// <summary>
        /// The string fields start as string.Empty rather than null, so a fresh entry returns empty
        /// text until a value is set. A setter can still store null, because the != check lets null
        /// through when the current value is empty.
        /// </summary>
        private string m_sTitle = string.Empty;
        private string m_sComment = string.Empty;
        private string m_sUserName = string.Empty;
        private string m_sComputerName = string.Empty;
        private string m_sOS = string.Empty;
        private string m_sOSVersion = string.Empty;
        private string m_sApplicationName = string.Empty;
        private string m_sApplicationEdition = string.Empty;
        private string m_sApplicationVersion = string.Empty;
        /// <summary>
        /// No initializer, so a fresh entry holds DateTime.MinValue, and the enum and flag fields
        /// below hold their default values until they are set.
        /// </summary>
        private DateTime m_oUpdateTime;
        private EnumOperationMode m_eOperationMode;
        private bool m_bIsTrial;
        private bool m_bIsCompact;
        private bool m_bIsAutoSave;

        /// <summary>
        /// return the time this item was updated
        /// </summary>
        public DateTime UpdateTime
        {
            get
            {
                return m_oUpdateTime;
            }
            set
            {
                // DateTime equality compares ticks only, not Kind, so assigning the same moment
                // with a different Kind neither updates the field nor raises a notification.
                if (value != m_oUpdateTime)
                {
                    m_oUpdateTime = value;
                    // The name passed here must match the property name exactly, or listeners
                    // bound to "UpdateTime" will not see the change. The same rule holds for every
                    // setter below.
                    NotifyPropertyChanged("UpdateTime");
                }
            }
        }

        /// <summary>
        /// return the title when storing an update
        /// </summary>
        public string Title
        {
            get
            {
                return m_sTitle;
            }
            set
            {
                // String != compares by value and is ordinal and case-sensitive, so "Draft"
                // replacing "draft" counts as a change and notifies, while an equal string in a
                // new instance does not.
                if (value != m_sTitle)
                {
                    m_sTitle = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// return the comment when storing an update
        /// </summary>
        public string Comment
        {
            get
            {
                return m_sComment;
            }
            set
            {
                if (value != m_sComment)
                {
                    m_sComment = value;
                    NotifyPropertyChanged("Comment");
                }
            }
        }

        /// <summary>
        /// return the user name the history item was saved on
        /// </summary>
        public string UserName
        {
            get
            {
                return m_sUserName;
            }
            set
            {
                if (value != m_sUserName)
                {
                    m_sUserName = value;
                    NotifyPropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// return the computer name the history item was saved on
        /// </summary>
        public string ComputerName
        {
            get
            {
                return m_sComputerName;
            }
            set
            {
                if (value != m_sComputerName)
                {
                    m_sComputerName = value;
                    NotifyPropertyChanged("ComputerName");
                }
            }
        }

        /// <summary>
        /// return the OS the history item was saved on
        /// </summary>
        public string OS
        {
            get
            {
                return m_sOS;
            }
            set
            {
                if (value != m_sOS)
                {
                    m_sOS = value;
                    NotifyPropertyChanged("OS");
                }
            }
        }

        /// <summary>
        /// return the OSVersion the history item was saved on
        /// </summary>
        public string OSVersion
        {
            get
            {
                return m_sOSVersion;
            }
            set
            {
                if (value != m_sOSVersion)
                {
                    m_sOSVersion = value;
                    NotifyPropertyChanged("OSVersion");
                }
            }
        }

        /// <summary>
        /// return the ApplicationName the history item was saved with
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return m_sApplicationName;
            }
            set
            {
                if (value != m_sApplicationName)
                {
                    m_sApplicationName = value;
                    NotifyPropertyChanged("ApplicationName");
                }
            }
        }

        /// <summary>
        /// return the ApplicationEdition the history item was saved with
        /// </summary>
        public string ApplicationEdition
        {
            get
            {
                return m_sApplicationEdition;
            }
            set
            {
                if (value != m_sApplicationEdition)
                {
                    m_sApplicationEdition = value;
                    NotifyPropertyChanged("ApplicationEdition");
                }
            }
        }

        /// <summary>
        /// return the ApplicationVersion the history item was saved with
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                return m_sApplicationVersion;
            }
            set
            {
                if (value != m_sApplicationVersion)
                {
                    m_sApplicationVersion = value;
                    NotifyPropertyChanged("ApplicationVersion");
                }
            }
        }

        /// <summary>
        /// return the OperationMode of the project when the history item was saved
        /// </summary>
        public EnumOperationMode OperationMode
        {
            get
            {
                return m_eOperationMode;
            }
            set
            {
                if (value != m_eOperationMode)
                {
                    m_eOperationMode = value;
                    NotifyPropertyChanged("OperationMode");
                }
            }
        }

        /// <summary>
        /// return if the project was saved in trial mode 
        /// when the history item was saved
        /// </summary>
        public bool IsTrial
        {
            get
            {
                return m_bIsTrial;
            }
            set
            {
                if (value != m_bIsTrial)
                {
                    m_bIsTrial = value;
                    NotifyPropertyChanged("IsTrial");
                }
            }
        }

        /// <summary>
        /// return if the project was saved in compact
        /// when the history item was saved
        /// </summary>
        public bool IsCompact
        {
            get
            {
                return m_bIsCompact;
            }
            set
            {
                if (value != m_bIsCompact)
                {
                    m_bIsCompact = value;
                    NotifyPropertyChanged("IsCompact");
                }
            }
        }

        /// <summary>
        /// return if the project was saved as autosave
        /// when the history item was saved
        /// </summary>
        public bool IsAutoSave
        {
            get
            {
                return m_bIsAutoSave;
            }
            set
            {
                if (value != m_bIsAutoSave)
                {
                    m_bIsAutoSave = value;
                    NotifyPropertyChanged("IsAutoSave");
                }
            }
        }

        #region MLDataBase Members

       /// <summary>
       /// return a copy of this item
       /// </summary>
        public override object Clone()
        {
            // The copy is built through the public setters, so a change notification may be raised
            // on the new item before the caller receives it, once for each value that differs from
            // its default. For example, copying an entry whose Title is "v2" and whose IsTrial is
            // true raises at least "Title" and "IsTrial". Listeners cannot be attached yet at that
            // point.
            UpdateHistoryItem oItem = new UpdateHistoryItem
            {
                UpdateTime = this.UpdateTime,
                Title = this.Title,
                Comment = this.Comment,
                UserName = this.UserName,
                ComputerName = this.ComputerName,
                OS = this.OS,
                OSVersion = this.OSVersion,
                ApplicationName = this.ApplicationName,
                ApplicationEdition = this.ApplicationEdition,
                ApplicationVersion = this.ApplicationVersion,
                OperationMode = this.OperationMode,
                IsTrial = this.IsTrial,
                IsCompact = this.IsCompact,
                IsAutoSave = this.IsAutoSave
            };

            // Strings are immutable and the other members are value types, so this copy shares no
            // state with the source that could change later. Only the members declared in this
            // class are copied. Anything MLDataBase holds is left at its constructor defaults.
            return oItem;
        }
        #endregion
    }
}
