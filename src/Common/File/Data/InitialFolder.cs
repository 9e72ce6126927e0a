/*
 * Stores a file dialog type together with a folder path string, and can copy itself. Both
 * properties raise a change notification only when the assigned value differs from the stored one.
 * The two-argument constructor writes the fields directly, so building an instance that way raises
 * no notifications. Clone creates a new instance and copies both values through the setters.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace TELRIVIA.MLV5.Common.File.Data
{
    /// <summary>
    /// フォルダ初期値 : InitialFolder
    /// </summary>
    /// <remarks>
    /// @class      InitialFolder
    /// @brief      フォルダ初期値
    /// 
    /// @date        2014/04/04
    /// </remarks>
    public class InitialFolder : MLDataBase
    {
        /// <summary>
        /// 対象とするファイルダイアログのタイプ。 
        /// </summary>
        private EnumFileDialogType m_eFileDialogType;
        public EnumFileDialogType FileDialogType
        {
            get
            {
                return m_eFileDialogType;
            }
            set
            {
                // Skipping equal values means listeners get no change event when the same dialog
                // type is assigned again.
                if (value != m_eFileDialogType)
                {
                    m_eFileDialogType = value;
                    NotifyPropertyChanged("FileDialogType");
                }
            }
        }

        /// <summary>
        /// 最後に開いたフォルダ。
        /// </summary>
        private String m_sLastFolder;
        public String LastFolder
        {
            get
            {
                return m_sLastFolder;
            }
            set
            {
                // String != compares contents, so assigning an equal path raises no LastFolder
                // notification.
                if (value != m_sLastFolder)
                {
                    m_sLastFolder = value;
                    NotifyPropertyChanged("LastFolder");
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InitialFolder(){
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eFileDialogType">ファイルダイアログの種類</param>
        /// <param name="sLastFolder">LastFolder</param>
        public InitialFolder(EnumFileDialogType eFileDialogType, string sLastFolder)
        {
            // Writes the fields rather than the properties, so construction raises no change
            // notifications.
            m_eFileDialogType = eFileDialogType;
            m_sLastFolder = sLastFolder;
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <returns>設定</returns>
        public override object Clone()
        {
            // The setters run on a fresh instance, so any copied value that differs from the
            // defaults (the enum's zero value and null) raises a notification on the copy, not on
            // this object.
            InitialFolder initialFolder = new InitialFolder() 
            {
                FileDialogType = this.FileDialogType,
                LastFolder = this.LastFolder
            };

            return initialFolder;
        }
    }
}
