/*
 * Groups the variable field settings: a collection of field items, a target selection, a condition
 * type that defaults to AND, and a collection of condition items. Setters notify only on change,
 * and they compare the collections by reference. Clone copies the two enum values and deep-copies
 * both collections through their own Clone, keeping null as null.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 変数フィールド設定を提供
    /// </summary>
    [Serializable]
    public class VariableFieldSettings : MLDataBase
    {

        /// <summary>
        /// Both collections start as new empty instances, so they stay non-null unless a caller
        /// assigns null.
        /// </summary>
        private ArrayOfVariableFieldItem m_oFieldItems = new ArrayOfVariableFieldItem();
        private EnumExternalFileTargetSelection m_eTargetSelection;
        private EnumExternalFileConditionType m_eConditionType = EnumExternalFileConditionType.AND;
        private ArrayOfConditionItem m_oConditionItems = new ArrayOfConditionItem();

        /// <summary>
        /// 抽出配置設定セル情報を取得・設定する
        /// </summary>
        public ArrayOfVariableFieldItem FieldItems
        {
            get { return m_oFieldItems; }
            set
            {
                // Only replacing the whole collection raises FieldItems. Adding or removing items
                // inside the current collection does not pass through this setter.
                if (value != m_oFieldItems)
                {
                    m_oFieldItems = value;
                    NotifyPropertyChanged("FieldItems");
                }
            }
        }

        /// <summary>
        /// 抽出対象を取得・設定する
        /// </summary>
        public EnumExternalFileTargetSelection TargetSelection
        {
            get { return m_eTargetSelection; }
            set
            {
                if (value != m_eTargetSelection)
                {
                    m_eTargetSelection = value;
                    NotifyPropertyChanged("TargetSelection");
                }
            }
        }

        /// <summary>
        /// 検索条件設定を取得・設定する
        /// </summary>
        public EnumExternalFileConditionType ConditionType
        {
            get { return m_eConditionType; }
            set
            {
                if (value != m_eConditionType)
                {
                    m_eConditionType = value;
                    NotifyPropertyChanged("ConditionType");
                }
            }
        }
        /// <summary>
        /// 詳細検索条件設定を取得・設定する
        /// </summary>
        public ArrayOfConditionItem ConditionItems
        {
            get { return m_oConditionItems; }
            set
            {
                // The same reference rule applies here: edits to the existing ConditionItems
                // collection raise no notification on this object.
                if (value != m_oConditionItems)
                {
                    m_oConditionItems = value;
                    NotifyPropertyChanged("ConditionItems");
                }
            }
        }

        /// <summary>
        /// コピーを作成する
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            VariableFieldSettings oClone = new VariableFieldSettings();
            oClone.TargetSelection = TargetSelection;
            oClone.ConditionType = ConditionType;

            if (FieldItems != null)
            {
                // The `as` casts make a Clone result of an unexpected type become null instead of
                // throwing. Each copied collection is independent of this instance's collection at
                // the top level.
                oClone.FieldItems = FieldItems.Clone() as ArrayOfVariableFieldItem;
            }
            else
            {
                oClone.FieldItems = null;
            }
            if (ConditionItems != null)
            {
                oClone.ConditionItems = ConditionItems.Clone() as ArrayOfConditionItem;
            }
            else
            {
                oClone.ConditionItems = null;
            }

            return oClone;
        }
    }
}
