/*
 * Serializable document metadata: title, comment, user name and path type. Each setter raises a
 * change notification only when its value actually changes. The strings start empty, and the user
 * name defaults to the current Windows account's name at construction. Clone builds a new instance
 * through the property setters.
 */
using TELRIVIA.MLV5.Common.App.Data;
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.File.Data
{
    /// <summary>
    /// ファイル情報設定
    /// </summary>
    [Serializable]
    public class FileInfoSettings : MLDataBase
    {
        #region メンバ変数

        private string m_sTitle = string.Empty;
        private string m_sComment = string.Empty;
        /// <summary>
        /// Read from Environment.UserName when the object is constructed; deserialized or cloned
        /// values then replace it.
        /// </summary>
        private string m_sUserName = global::System.Environment.UserName;
        /// <summary>
        /// Left at the enum's default (zero) value until set.
        /// </summary>
        private EnumPathType m_ePathType;

        #endregion


        #region パブリックプロパティ

        /// <summary>
        /// タイトル
        /// for document info and file manager
        /// </summary>
        [XmlElement(IsNullable = false)]
        public string Title
        {
            get
            {
                return m_sTitle;
            }
            set
            {
                // Strings compare by value, so assigning equal text raises no notification; the
                // same check guards every setter here.
                if (value != m_sTitle)
                {
                    m_sTitle = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// コメント
        /// for document info and file manager
        /// </summary>
        [XmlElement(IsNullable = false)]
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
        /// ユーザ名
        /// for document info and filemanager
        /// </summary>
        [XmlElement(IsNullable = false)]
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
        /// パスタイプ
        /// </summary>
        [XmlElement(IsNullable = false)]
        public EnumPathType PathType
        {
            get
            {
                return m_ePathType;
            }
            set
            {
                if (value != m_ePathType)
                {
                    m_ePathType = value;
                    NotifyPropertyChanged("PathType");
                }
            }
        }

        #endregion


        #region パブリックメソッド

        /// <summary>
        /// 自身を複製する
        /// </summary>
        /// <returns>複製オブジェクト</returns>
        /// <remarks>
        /// deep copy用
        /// </remarks>
        public override object Clone()
        {
            // Copies through the setters. Strings are immutable, so sharing them keeps the copy
            // independent. The new object's default user name is replaced by the source's.
            FileInfoSettings oFileInfoSettings = new FileInfoSettings()
            {
                Title = this.Title,
                Comment = this.Comment,
                UserName = this.UserName,
                PathType = this.PathType,
            };

            return oFileInfoSettings;
        }

        #endregion
    }
}
