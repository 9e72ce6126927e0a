/*
 * Holds one assignment definition: an object ID, the object ID of a sort item, and a start and an
 * end position. Each setter stores the value and raises property-change notification only when it
 * differs from the current value. Clone copies all four values into a new instance through those
 * setters.
 */
using System;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.File;

namespace TELRIVIA.MLV5.Common.Sort.Data
{
    /// <summary>
    /// 代入項目定義クラス
    /// </summary>
    [Serializable]
    public class AssignmentItem : MLDataBase
    {
        #region メンバー
        // ｵﾌﾞｼﾞｪｸﾄID
        private string m_sObjectID = string.Empty;
        // ｿｰﾄ項目ｵﾌﾞｼﾞｪｸﾄID
        private string m_sSortObjectID = string.Empty;
        // 開始位置
        private int m_nStartPos = 1;
        // 終了位置
        private int m_nEndPos = 1;
        #endregion

        #region プロパティ
        /// <summary>
        /// ｵﾌﾞｼﾞｪｸﾄID
        /// </summary>
        public string ObjectID
        {
            get
            {
                // Both IDs default to an empty string rather than null.
                return m_sObjectID;
            }
            set
            {
                // Strings are compared by value, so assigning an equal string raises no
                // notification.
                if (value != m_sObjectID)
                {
                    m_sObjectID = value;
                    NotifyPropertyChanged("ObjectID");
                }
            }
        }

        /// <summary>
        /// ｿｰﾄ項目ｵﾌﾞｼﾞｪｸﾄID
        /// </summary>
        public string SortObjectID
        {
            get
            {
                return m_sSortObjectID;
            }
            set
            {
                if (value != m_sSortObjectID)
                {
                    m_sSortObjectID = value;
                    NotifyPropertyChanged("SortObjectID");
                }
            }
        }

        /// <summary>
        /// 開始位置
        /// </summary>
        public int StartPos
        {
            get
            {
                // Both positions start at 1. The setters accept any int and do not check the start
                // against the end.
                return m_nStartPos;
            }
            set
            {
                if (value != m_nStartPos)
                {
                    m_nStartPos = value;
                    NotifyPropertyChanged("StartPos");
                }
            }
        }

        /// <summary>
        /// 終了位置
        /// </summary>
        public int EndPos
        {
            get
            {
                return m_nEndPos;
            }
            set
            {
                if (value != m_nEndPos)
                {
                    m_nEndPos = value;
                    NotifyPropertyChanged("EndPos");
                }
            }
        }
        #endregion

        #region Clone
        /// <summary>
        /// インスタンスのコピーを生成する
        /// </summary>
        /// <returns>生成されたコピー</returns>
        public override object Clone()
        {
            // The copy is built through the setters, so a notification fires only for values that
            // differ from the defaults (for example StartPos 3 notifies, StartPos 1 does not).
            // Nothing can be subscribed to the new instance yet.
            AssignmentItem obj = new AssignmentItem();
            obj.ObjectID = this.ObjectID;
            obj.SortObjectID = this.SortObjectID;
            obj.StartPos = this.StartPos;
            obj.EndPos = this.EndPos;

            return obj;
        }
        #endregion
    }
}
