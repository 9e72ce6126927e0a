/*
 * Holds the settings for an external text file: its name, its type, an auto-update flag and nested
 * VariableFileSettings and FixedFileSettings objects. Each setter raises NotifyPropertyChanged
 * only when the stored value actually changes. Clone builds a copy that owns its own copies of
 * both nested objects.
 */
using System.Xml.Serialization;
using System.Xaml;
namespace TELRIVIA.MLV5.Common.Input.Data
{
    [System.Serializable]
    public class ExternalFileSettings : MLDataBase    // V5.1.0.3
    {
        // 外部テキストファイル設定系        

        /// <summary>
        /// FileNameプロパティ
        /// </summary>
        private string m_sFileName = string.Empty;

        /// <summary>
        /// FileNameプロパティ
        /// </summary>
        public string FileName
        {
            get { return m_sFileName; }
            set
            {
                // String comparison is by value, so assigning equal text raises no notification;
                // null is stored like any other value.
                if (value != m_sFileName)
                {
                    m_sFileName = value;
                    NotifyPropertyChanged("FileName");
                }
            }
        }

        /// <summary>
        /// FileTypeプロパティ
        /// </summary>
        private EnumExternalFileType m_eFileType;

        /// <summary>
        /// FileTypeプロパティ
        /// </summary>
        public EnumExternalFileType FileType
        {
            // Until set, this returns the enum's zero value, because the field has no initializer.
            get { return m_eFileType; }
            set
            {
                if (value != m_eFileType)
                {
                    m_eFileType = value;
                    NotifyPropertyChanged("FileType");
                }
            }
        }

        /// <summary>
        /// IsAutoプロパティ:データ自動更新
        /// </summary>
        private bool m_bIsAuto = true;

        /// <summary>
        /// IsAutoプロパティ:データ自動更新
        /// </summary>
        public bool IsAuto
        {
            get { return m_bIsAuto; }
            set
            {
                if (value != m_bIsAuto)
                {
                    m_bIsAuto = value;
                    NotifyPropertyChanged("IsAuto");
                }
            }
        }

        /// <summary>
        /// VariableFileSettingsプロパティ
        /// </summary>
        private VariableFileSettings m_oVariableFileSettings = new VariableFileSettings();

        /// <summary>
        /// VariableFileSettingsプロパティ
        /// </summary>
        public VariableFileSettings VariableFileSettings
        {
            // Created eagerly, so it is non-null unless a caller assigns null.
            get { return m_oVariableFileSettings; }
            set
            {
                // Casting to object forces a reference comparison, so a distinct but equal
                // instance still replaces the old one and notifies.
                if ((object)value != (object)m_oVariableFileSettings)
                {
                    m_oVariableFileSettings = value;
                    NotifyPropertyChanged("VariableFileSettings");
                }
            }
        }

        /// <summary>
        /// FixedFileSettingsプロパティ
        /// </summary>
        private FixedFileSettings m_oFixedFileSettings = new FixedFileSettings();

        /// <summary>
        /// FixedFileSettingsプロパティ
        /// </summary>
        public FixedFileSettings FixedFileSettings
        {
            get { return m_oFixedFileSettings; }
            set
            {
                if ((object)value != (object)m_oFixedFileSettings)
                {
                    m_oFixedFileSettings = value;
                    NotifyPropertyChanged("FixedFileSettings");
                }
            }
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The initializer goes through the setters, so on the new object they notify only for
            // values that differ from the field defaults.
            ExternalFileSettings obj = new ExternalFileSettings
            {
                FileName = this.FileName,
                FileType = this.FileType,
                IsAuto = this.IsAuto
            };

            // Nested settings are cloned rather than shared, so edits to the copy don't reach this
            // instance. A null stays null, and a Clone result of another type also becomes null
            // through as.
            if (this.VariableFileSettings != null)
                obj.VariableFileSettings = this.VariableFileSettings.Clone() as VariableFileSettings;
            else
                obj.VariableFileSettings = null;

            if (this.FixedFileSettings != null)
                obj.FixedFileSettings = this.FixedFileSettings.Clone() as FixedFileSettings;
            else
                obj.FixedFileSettings = null;
            return obj;
        }
    }
}
