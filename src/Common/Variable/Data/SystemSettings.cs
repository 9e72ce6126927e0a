/*
 * Holds a single system type value. The setter raises change notification only when the value
 * differs, and Clone copies the value into a new instance.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// システム設定用クラス
    /// </summary>
    [Serializable]
    public class SystemSettings : MLDataBase 
    {
        //システムタイプ
        private EnumSystemType m_SystemType;
        /// <summary>
        /// システムタイプ
        /// </summary>
        public EnumSystemType SystemType
        {
            get
            {
                // Starts at the enum's zero value until it is set.
                return m_SystemType;
            }
            set
            {
                if (value != m_SystemType)
                {
                    m_SystemType = value;
                    NotifyPropertyChanged("SystemType");
                }
            }
        }

        #region IMLData メンバ

        /// <summary>
        /// 自身のDeepCopyを返す
        /// </summary>
        /// <returns>コピー</returns>
        public override object Clone()
        {
            // The only state is an enum, so copying it makes a full copy.
            SystemSettings obj = new SystemSettings();
            obj.SystemType = this.SystemType;
            return obj;
        }
        #endregion
    }
}
