/*
 * Holds the settings for adding characters: whether the feature is enabled, the position, and the
 * text to add. Each setter raises change notification only when the value changes, and Clone
 * copies the three values into a new instance.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 文字付加設定
    /// </summary>
    [Serializable]
    public class AddCharacterSettings : MLDataBase
    {
        
        #region メンバー
        //有効無効
        private bool m_bIsEnabled;
        //位置
        private EnumAddCharPosition m_ePosition;
        //付加文字
        private string m_sAddChar = string.Empty;
        #endregion
        #region プロパティ
        /// <summary>
        /// 有効無効
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // No initializer is given, so a new instance is disabled and its position is the
                // enum's zero value.
                return m_bIsEnabled;
            }
            set
            {
                if (value != m_bIsEnabled)
                {
                    m_bIsEnabled = value;
                    NotifyPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public EnumAddCharPosition Position
        {
            get
            {
                return m_ePosition;
            }
            set
            {
                if (value != m_ePosition)
                {
                    m_ePosition = value;
                    NotifyPropertyChanged("Position");
                }
            }
        }

        /// <summary>
        /// 付加文字
        /// </summary>
        public string AddChar
        {
            get
            {
                // AddChar starts as an empty string, not null.
                return m_sAddChar;
            }
            set
            {
                if (value != m_sAddChar)
                {
                    m_sAddChar = value;
                    NotifyPropertyChanged("AddChar");
                }
            }
        }

        #endregion

        #region IMLData メンバ

        /// <summary>
        /// 自身のDeepCopyを返す
        /// </summary>
        /// <returns>コピー</returns>
        public override object Clone()
        {
            // Strings cannot be changed in place, so copying the reference is enough for a full
            // copy. Only values that differ from the defaults raise notifications on the new
            // object.
            AddCharacterSettings obj = new AddCharacterSettings();
            obj.AddChar = this.AddChar;
            obj.IsEnabled = this.IsEnabled;
            obj.Position = this.Position;
            return obj;
        }
        #endregion
    }
}
