/*
 * Holds a collection of assignment items. The collection can be cloned element by element and
 * searched by either of two identifiers, one on the layout side (ObjectID) and one on the sort
 * side (SortObjectID).
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Sort.Data
{
    [Serializable]
    public class ArrayOfAssignmentItem : MLDataCollectionBase<AssignmentItem>
    {
        #region 実装 [ICloneable] - メソッド - Clone

        /// <summary>
        /// <para>ICloneableの実装</para>
        /// </summary>
        /// <returns>クローン</returns>
        /// <history>
        /// <para>(1) 2010.08.19 : 実装 [ICloneable]</para>
        /// <para>　　新規作成</para>
        /// </history>
        public override object Clone()
        {
            ArrayOfAssignmentItem clone = new ArrayOfAssignmentItem();
            foreach (AssignmentItem item in this)
            {
                clone.Add(item.Clone() as AssignmentItem);
            }
            return clone;
        }
        #endregion

        #region メソッド - 公開 - アイテムの取得
        public AssignmentItem GetItemFromLayout(string sObjectID)
        {
            // Returns the first item whose ObjectID equals the argument by ordinal string
            // comparison, or null when none does; later items with the same ID are never returned.
            return this.Where(oItem => oItem.ObjectID.Equals(sObjectID)).FirstOrDefault();
        }

        public AssignmentItem GetItemFromSort(string sObjectID)
        {
            // Same first-match-or-null lookup as GetItemFromLayout, but keyed on SortObjectID
            // instead of ObjectID.
            return this.Where(oItem => oItem.SortObjectID.Equals(sObjectID)).FirstOrDefault();
        }
        #endregion
    }
}
