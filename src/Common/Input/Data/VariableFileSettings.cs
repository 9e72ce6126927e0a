/*
 * Holds the options for reading a variable input file, such as encoding, format, separator, quote
 * handling and item and line counts, plus a nested column settings object. Every property setter
 * raises a change notification only when the value differs from the stored one. Clone copies each
 * scalar value through the setters and then replaces the copy's column settings with a clone of
 * this object's, or with null when this object has none.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>可変ファイル設定保持クラス</summary>
    [Serializable]
    public class VariableFileSettings : MLDataBase
    {
        #region フィールド
        /// <summary>
        /// Both enums start at their zero value, since no initializer is given.
        /// </summary>
        private EnumEncodingType m_eEncodingType;                                                                       // 文字コード
        private EnumVariableFileFormat m_eFileFormat;                                                                   // ファイル形式
        /// <summary>
        /// The separator starts empty and the quote mark starts as a double quote; quote removal
        /// stays off until IsRemoveQuateMark is set.
        /// </summary>
        private string m_sSeparator = string.Empty;                                                                     // 区切り文字
        private bool m_bIsSkipFirstLine = false;                                                                        // 先頭行をスキップするか否か
        private bool m_bIsRemoveQuateMark = false;                                                                      // 引用符を削除するか否か
        private string m_sQuateMark = "\"";                                                                             // 引用符
        private int m_nHeaderItemCount = 0;                                                                             // ヘッダ項目数
        private int m_nLineItemCount = 0;                                                                               // 行項目数
        private int m_nLineCount = 0;                                                                                   // 行数
        /// <summary>
        /// Starts true, unlike the other two flags, which start false.
        /// </summary>
        private Boolean m_bIsReadFieldEnd = true;                                                                       // 「このカラムから送る数値」を読み込んだか否か
        /// <summary>
        /// A new object always owns a fresh column settings instance, so the property is non-null
        /// until null is assigned.
        /// </summary>
        private VariableFieldSettings m_oVariableFieldSettings = new VariableFieldSettings();                                     // カラム詳細設定情報
        #endregion

        #region コンストラクタ

        /// <summary>コンストラクタ</summary>
        public VariableFileSettings()
        {
        }
        #endregion

        #region プロパティ

        /// <summary>文字コード</summary>
        public EnumEncodingType EncodingType
        {
            get { return m_eEncodingType; }
            set
            {
                if (value != m_eEncodingType)
                {
                    m_eEncodingType = value;
                    NotifyPropertyChanged("EncodingType");
                }
            }
        }
        /// <summary>ファイル形式</summary>
        public EnumVariableFileFormat FileFormat
        {
            get { return m_eFileFormat; }
            set
            {
                if (value != m_eFileFormat)
                {
                    m_eFileFormat = value;
                    NotifyPropertyChanged("FileFormat");
                }
            }
        }
        /// <summary>区切り文字</summary>
        public string Separator
        {
            get { return m_sSeparator; }
            set
            {
                // Strings are compared by value, so assigning an equal string raises nothing.
                if (value != m_sSeparator)
                {
                    m_sSeparator = value;
                    NotifyPropertyChanged("Separator");
                }
            }
        }
        /// <summary>先頭行をスキップするか否か</summary>
        public bool IsSkipFirstLine
        {
            get { return m_bIsSkipFirstLine; }
            set
            {
                if (value != m_bIsSkipFirstLine)
                {
                    m_bIsSkipFirstLine = value;
                    NotifyPropertyChanged("IsSkipFirstLine");
                }
            }
        }
        /// <summary>引用符を削除するか否か</summary>
        public bool IsRemoveQuateMark
        {
            get { return m_bIsRemoveQuateMark; }
            set
            {
                if (value != m_bIsRemoveQuateMark)
                {
                    m_bIsRemoveQuateMark = value;
                    NotifyPropertyChanged("IsRemoveQuateMark");
                }
            }
        }
        /// <summary>引用符</summary>
        public string QuateMark
        {
            get { return m_sQuateMark; }
            set
            {
                if (value != m_sQuateMark)
                {
                    m_sQuateMark = value;
                    NotifyPropertyChanged("QuateMark");
                }
            }
        }
        /// <summary>ヘッダ項目数</summary>
        public int HeaderItemCount
        {
            get { return m_nHeaderItemCount; }
            set
            {
                if (value != m_nHeaderItemCount)
                {
                    m_nHeaderItemCount = value;
                    NotifyPropertyChanged("HeaderItemCount");
                }
            }
        }
        /// <summary>行項目数</summary>
        public int LineItemCount
        {
            get { return m_nLineItemCount; }
            set
            {
                if (value != m_nLineItemCount)
                {
                    m_nLineItemCount = value;
                    NotifyPropertyChanged("LineItemCount");
                }
            }
        }
        /// <summary>行数</summary>
        public int LineCount
        {
            get { return m_nLineCount; }
            set
            {
                if (value != m_nLineCount)
                {
                    m_nLineCount = value;
                    NotifyPropertyChanged("LineCount");
                }
            }
        }
        /// <summary>「このカラムから送る数値」を読み込んだか否か</summary>
        public Boolean IsReadFieldEnd
        {
            get { return m_bIsReadFieldEnd; }
            set
            {
                if (value != m_bIsReadFieldEnd)
                {
                    m_bIsReadFieldEnd = value;
                    NotifyPropertyChanged("IsReadFieldEnd");
                }
            }
        }
        /// <summary>カラム詳細設定情報</summary>
        public VariableFieldSettings VariableFieldSettings
        {
            get { return m_oVariableFieldSettings; }
            set
            {
                // Replacing the column settings object notifies; changes inside the existing
                // object are not seen here.
                if (value != m_oVariableFieldSettings)
                {
                    m_oVariableFieldSettings = value;
                    NotifyPropertyChanged("VariableFieldSettings");
                }
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// クローンを作る
        /// </summary>
        /// <returns>
        /// ・戻り値 型：object
        ///		クローン
        ///      【返却引数】
        ///	</returns>
        public override object Clone()
        {
            // The new object starts with its own defaults, so each setter below notifies only
            // where this object's value differs from them.
            VariableFileSettings oClone = new VariableFileSettings();

            // The order of these copies does not matter, since each setter touches only its own
            // field.
            oClone.EncodingType = EncodingType;
            oClone.FileFormat = FileFormat;
            oClone.Separator = Separator;
            oClone.IsSkipFirstLine = IsSkipFirstLine;
            oClone.IsRemoveQuateMark = IsRemoveQuateMark;
            oClone.QuateMark = QuateMark;
            oClone.HeaderItemCount = HeaderItemCount;
            oClone.LineItemCount = LineItemCount;
            oClone.LineCount = LineCount;
            oClone.IsReadFieldEnd = IsReadFieldEnd;

            // The nested settings are cloned, not shared; the as cast gives null if Clone returns
            // another type, and a null source replaces the clone's default instance with null.
            if (this.VariableFieldSettings != null)
            {
                oClone.VariableFieldSettings = this.VariableFieldSettings.Clone() as VariableFieldSettings;
            }
            else
            {
                oClone.VariableFieldSettings = null;
            }

            return oClone;
        }

        #endregion  メソッド
    }
}
