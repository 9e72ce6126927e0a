/*
 * Holds two display flags for a column-selection item, true by default, and raises a
 * property-change notification only when a flag actually changes. The condition flag is not stored
 * or serialized and just returns the value flag; Clone copies both stored flags into a new item.
 */
using System;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.CheckTable.Data
{
    /// <summary>
    /// 列選択データ項目クラス
    /// </summary>
    [Serializable]
    public class ColumnSelectionItem : MLDataBase
    {

        /// <summary>
        /// 値の表示・非表示フラグ
        /// </summary>
        private bool m_bIsValueVisibility = true;

        /// <summary>
        /// 範囲の表示・非表示フラグ
        /// </summary>
        private bool m_bIsRangeVisibility = true;

        /// <summary>
        /// 値の表示・非表示フラグ
        /// </summary>
        public bool IsValueVisibility
        {
            get { return m_bIsValueVisibility; }
            set 
            {
                // The comparison means that setting the current value again raises no
                // notification.
                if (value != m_bIsValueVisibility)
                {
                    m_bIsValueVisibility = value;
                    NotifyPropertyChanged("IsValueVisibility");
                }
            }
        }

        /// <summary>
        /// 範囲の表示・非表示フラグ
        /// </summary>
        public bool IsRangeVisibility
        {
            get { return m_bIsRangeVisibility; }
            set 
            {
                if (value != m_bIsRangeVisibility)
                {
                    m_bIsRangeVisibility = value;
                    NotifyPropertyChanged("IsRangeVisibility");
                }
            }
        }

        /// <summary>
        /// 条件の表示・非表示フラグ
        /// </summary>
        [XmlIgnore]
        public bool IsConditionVIsibility
        {
            // Read-only, and it follows only the value flag, so changing IsRangeVisibility never
            // affects it. It raises no notification of its own.
            get { return IsValueVisibility; }
        }

        /// <summary>
        /// Both flags are assigned through their setters. Because a new item starts with both flags
        /// true, a notification fires only for a flag that is false in the source.
        /// </summary>
        public override object Clone()
        {
            ColumnSelectionItem oCloneObject = new ColumnSelectionItem()
            {
                IsValueVisibility = this.IsValueVisibility,
                IsRangeVisibility = this.IsRangeVisibility,
            };

            return oCloneObject;
        }
    }
}
