/*
 * Groups the settings of one fixed field: a list of field value items, a fixed-or-external target
 * selection, an AND/OR combination mode and a list of conditions. The combination mode is applied
 * to the condition list. Clone copies both lists through their own Clone methods and keeps a null
 * list as null.
 */
using System;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.InputSetting;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 固定帳票設定クラスです。
    /// </summary>
    [Serializable]
    public class FixedFieldSettings : MLDataBase
    {
        /// <summary>
        /// Both lists are created up front, so a new instance never has null lists; only a setter
        /// can make them null.
        /// </summary>
        private ArrayOfFixedFieldItem m_oFieldItems = new ArrayOfFixedFieldItem();
        private EnumExternalFileTargetSelection m_eTargetSelection; // 値を設定するかどうか 固定/外部
        /// <summary>
        /// Conditions are combined with AND unless the mode is changed.
        /// </summary>
        private EnumExternalFileConditionType m_eConditionType = EnumExternalFileConditionType.AND; // 条件結合方法
        private ArrayOfConditionItem m_oConditionItems = new ArrayOfConditionItem(); // 条件リスト

        /// <summary>
        /// 値設定リスト
        /// </summary>
        public ArrayOfFixedFieldItem FieldItems
        {
            get { return m_oFieldItems; }
            set
            {
                // The list setters compare references. Assigning the same list raises nothing, and
                // changes made inside a list raise no notification from this class.
                if (value == m_oFieldItems) return;
                m_oFieldItems = value;
                NotifyPropertyChanged("FieldItems");
            }
        }

        /// <summary>
        /// 外部/固定
        /// </summary>
        public EnumExternalFileTargetSelection TargetSelection
        {
            get { return m_eTargetSelection; }
            set
            {
                if (value == m_eTargetSelection) return;
                m_eTargetSelection = value;
                NotifyPropertyChanged("TargetSelection");
            }
        }

        /// <summary>
        /// AND/OR
        /// </summary>
        public EnumExternalFileConditionType ConditionType
        {
            get { return m_eConditionType; }
            set
            {
                if (value == m_eConditionType) return;
                m_eConditionType = value;
                NotifyPropertyChanged("ConditionType");
            }
        }

        /// <summary>
        /// 条件式
        /// </summary>
        public ArrayOfConditionItem ConditionItems
        {
            get { return m_oConditionItems; }
            set
            {
                if (value == m_oConditionItems) return;
                m_oConditionItems = value;
                NotifyPropertyChanged("ConditionItems");
            }
        }

        #region Clone
        /// <summary>
        /// クローン
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            FixedFieldSettings oObj = new FixedFieldSettings();
            oObj.TargetSelection = this.TargetSelection;
            oObj.ConditionType = this.ConditionType;
            if (this.FieldItems != null)
            {
                // The as cast yields null if the list's Clone returns some other type.
                oObj.FieldItems = this.FieldItems.Clone() as ArrayOfFixedFieldItem;
            }
            else
            {
                // This keeps the null instead of the empty list that the new object was created
                // with.
                oObj.FieldItems = null;
            }
            if (this.ConditionItems != null)
            {
                oObj.ConditionItems = this.ConditionItems.Clone() as ArrayOfConditionItem;
            }
            else
            {
                oObj.ConditionItems = null;
            }


            return oObj;
        }
        #endregion // Clone
    }
}
