/*
 * Pairs a target object ID with a notifying target type, and each setter raises
 * NotifyPropertyChanged only on a real change. Clone rebuilds the object from its two current
 * values through the constructor.
 */
using System.Xaml;
namespace TELRIVIA.MLV5.Common.Input.Data.InputData
{
    /// <summary>
    /// NotifyingInfo
    /// </summary>
    public class NotifyingInfo : MLDataBase
    {
        #region メンバー変数
        /// <summary>
        /// TargetType
        /// </summary>
        EnumNotifyingTargetType m_eTargetType = EnumNotifyingTargetType.EditDisplay;

        /// <summary>
        /// TargetObjectID
        /// </summary>
        string m_sTargetObjectID = string.Empty;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="TargetObjectID"></param>
        /// <param name="TargetType"></param>
        public NotifyingInfo(string TargetObjectID, EnumNotifyingTargetType TargetType)
        {
            // Assigned through the properties, so the equality guards apply. An empty ID or the
            // EditDisplay type matches the defaults and raises no notification, while a null ID
            // differs from empty and is stored.
            this.TargetObjectID = TargetObjectID;
            this.TargetType = TargetType;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// TargetType
        /// </summary>
        public EnumNotifyingTargetType TargetType
        {
            get { return m_eTargetType; }
            set
            {
                // Returning early on an equal value keeps listeners from seeing no-op changes.
                if (m_eTargetType == value)
                {
                    return;
                }
                m_eTargetType = value;
                NotifyPropertyChanged("TargetType");
            }
        }

        /// <summary>
        /// TargetObjectID
        /// </summary>
        public string TargetObjectID
        {
            get { return m_sTargetObjectID; }
            set
            {
                // String == compares text, so an equal string from another instance counts as no
                // change.
                if (m_sTargetObjectID == value)
                {
                    return;
                }
                m_sTargetObjectID = value;
                NotifyPropertyChanged("TargetObjectID");
            }
        }

        #endregion

        #region ICloneableメンバー

        /// <summary>
        /// ICloneableを実装するClone関数
        /// </summary>
        /// <returns>複製されたオブジェクト。</returns>
        public override object Clone()
        {
            //設定値の複製
            NotifyingInfo obj = new NotifyingInfo(this.TargetObjectID, this.TargetType);

            // Both values are immutable, a string and an enum, so the copy shares nothing mutable
            // with this instance.
            return obj;
        }
        #endregion

    }

}
