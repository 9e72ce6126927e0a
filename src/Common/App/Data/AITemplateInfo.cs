/*
 * Serializable data object for an AI template: a configuration name, display name and description,
 * each paired with an optional LocalizeString, three permission flags and an ArrayOfAIInfo list.
 * The setters of the plain properties raise NotifyPropertyChanged only when the new value differs,
 * while the two localized properties set their field without notification. Initialize supplies the
 * defaults and runs from both the constructor and the OnDeserializing hook, because
 * deserialization does not call the constructor. Clone returns a deep copy, and OutputParam writes
 * every setting as a quoted, tab-separated name/value line.
 */
using System;
using System.Runtime.Serialization;

namespace TELRIVIA.MLV5.Common.App.Data
{
    [Serializable]
    public class AITemplateInfo : MLDataBase
    {
        private string m_sConfigurationName;
        private string m_sDisplayName;
        private LocalizeString m_oLocalizeDisplayName;
        private string m_sDescription;
        private LocalizeString m_oLocalizeDescription;
        private bool m_bCanChangeSelect;
        private bool b_bCanChangeOrder;
        /// <summary>
        /// The null set here is replaced by an empty list when the constructor calls Initialize,
        /// and during deserialization the OnDeserializing hook does the same.
        /// </summary>
        private ArrayOfAIInfo m_oAIInfos = null;
        private bool m_bCanCustomize = false;

        /// <summary>
        /// 構成名
        /// </summary>
        public string ConfigurationName
        {
            get { return m_sConfigurationName; }
            set
            {
                if (value != m_sConfigurationName)
                {
                    m_sConfigurationName = value;
                    NotifyPropertyChanged("ConfigurationName");
                }
            }
        }

        /// <summary>
        /// 構成名(表示用)
        /// </summary>
        public string DisplayName
        {
            get { return m_sDisplayName; }
            set
            {
                if (value != m_sDisplayName)
                {
                    m_sDisplayName = value;
                    NotifyPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// Initialize never assigns the LocalizeString fields, so a new instance has no localized
        /// name until one is set, and Clone and OutputParam both handle that null.
        /// </summary>
        public LocalizeString LocalizeDisplayName
        {
            get { return m_oLocalizeDisplayName; }
            set { m_oLocalizeDisplayName = value; }
        }

        /// <summary>
        /// 説明
        /// </summary>
        public string Description
        {
            get { return m_sDescription; }
            set
            {
                if (value != m_sDescription)
                {
                    m_sDescription = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Like LocalizeDisplayName, this starts null and is left untouched by Initialize.
        /// </summary>
        public LocalizeString LocalizeDescription
        {
            get { return m_oLocalizeDescription; }
            set { m_oLocalizeDescription = value; }
        }

        /// <summary>
        /// 閲覧切替可否
        /// </summary>
        public bool CanChangeSelect
        {
            get { return m_bCanChangeSelect; }
            set
            {
                if (value != m_bCanChangeSelect)
                {
                    m_bCanChangeSelect = value;
                    NotifyPropertyChanged("CanChangeSelect");
                }
            }
        }

        /// <summary>
        /// 順番切替可否
        /// </summary>
        public bool CanChangeOrder
        {
            get { return b_bCanChangeOrder; }
            set
            {
                if (value != b_bCanChangeOrder)
                {
                    b_bCanChangeOrder = value;
                    NotifyPropertyChanged("CanChangeOrder");
                }
            }
        }

        /// <summary>
        /// AIInfo
        /// </summary>
        public ArrayOfAIInfo AIInfos
        {
            get { return m_oAIInfos; }
            set
            {
                if (value != m_oAIInfos)
                {
                    m_oAIInfos = value;
                    NotifyPropertyChanged("AIInfos");
                }
            }
        }

        public bool CanCustomize
        {
            get { return this.m_bCanCustomize; }
            set
            {
                if (this.m_bCanCustomize != value)
                {
                    this.m_bCanCustomize = value;
                    this.NotifyPropertyChanged("CanCustomize");
                }
            }
        }

        /// <summary>
        /// デシリアライズ時に起動するコンストラクタ
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        protected void OnDeserializing(StreamingContext context)
        {
            // This hook runs before the stored members are restored, so the defaults fill only
            // those fields that the serialized data lacks, and stored values overwrite the rest.
            Initialize();
        }

        protected void Initialize()
        {
            m_sConfigurationName = string.Empty;
            m_sDisplayName = string.Empty;
            m_sDescription = string.Empty;
            m_bCanChangeSelect = false;
            b_bCanChangeOrder = false;
            m_oAIInfos = new ArrayOfAIInfo();
            m_bCanCustomize = false;
        }

        public AITemplateInfo()
        {
            Initialize();
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The new instance's constructor has already given it an empty AIInfos list, which the
            // steps below replace.
            AITemplateInfo oItem = new AITemplateInfo();

            // プロパティをコピー
            oItem.ConfigurationName = this.ConfigurationName;
            oItem.DisplayName = this.DisplayName;
            // LocalizeString.Clone is called only on a non-null source, so a null localized name
            // stays null in the copy.
            oItem.LocalizeDisplayName = this.LocalizeDisplayName == null ? null : this.LocalizeDisplayName.Clone();
            oItem.Description = this.Description;
            oItem.LocalizeDescription = this.LocalizeDescription == null ? null : this.LocalizeDescription.Clone();
            oItem.CanChangeSelect = this.CanChangeSelect;
            oItem.CanChangeOrder = this.CanChangeOrder;
            oItem.CanCustomize = this.CanCustomize;

            // AIInfo
            if (AIInfos != null)
            {
                // The as cast yields null if ArrayOfAIInfo.Clone returns an object of any other
                // type.
                oItem.AIInfos = this.AIInfos.Clone() as ArrayOfAIInfo;
            }
            else
            {
                // A source whose list is null produces a copy whose AIInfos is also null, not an
                // empty list.
                oItem.AIInfos = null;
            }

            return oItem;
        }

        /// <summary>
        /// Each line uses String.Format, so a null LocalizeString prints as empty quotes and the
        /// flags print as True or False. The AI list then appends its own lines, which needs
        /// AIInfos to be non-null.
        /// </summary>
        public void OutputParam(System.IO.StreamWriter stream)
        {
            stream.WriteLine("\"構成名\"\t\"{0}\"", ConfigurationName);
            stream.WriteLine("\"構成名(表示用)\"\t\"{0}\"", DisplayName);
            stream.WriteLine("\"構成名(表示用)(ローカライズ用)\"\t\"{0}\"", LocalizeDisplayName);
            stream.WriteLine("\"説明\"\t\"{0}\"", Description);
            stream.WriteLine("\"説明(ローカライズ用)\"\t\"{0}\"", LocalizeDescription);
            stream.WriteLine("\"選択切替可否\"\t\"{0}\"", CanChangeSelect);
            stream.WriteLine("\"順番切替可否\"\t\"{0}\"", CanChangeOrder);
            stream.WriteLine("\"カスタマイズ可否\"\t\"{0}\"", CanCustomize);
            AIInfos.OutputParam(stream);
        }
    }
}
