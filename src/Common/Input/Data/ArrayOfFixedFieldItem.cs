/*
 * A serializable collection of FixedFieldItem values that can deep-copy itself and move its items
 * to and from a plain List. Clone copies each item, while the two list conversions pass the same
 * item references across without copying them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 固定値項目 : ArrayOfFixedFieldItem
    /// </summary>
    /// <remarks>
    /// @class      ArrayOfFixedFieldItem
    /// @brief      固定値項目
    /// 
    /// @date        2014/04/04
    /// </remarks>
    [Serializable]
    public class ArrayOfFixedFieldItem : MLDataCollectionBase<FixedFieldItem>
    {
        /// <summary>
        /// コピー
        /// </summary>
        /// <returns>設定</returns>
        public override object Clone()
        {
            ArrayOfFixedFieldItem fixedItemArray = new ArrayOfFixedFieldItem();
            foreach (FixedFieldItem fixedField in this)
            {
                // Each element is cloned, so editing the copy leaves the originals unchanged; a
                // Clone result that is not a FixedFieldItem is added as null by the as cast.
                fixedItemArray.Add(fixedField.Clone() as FixedFieldItem);
            }
            return fixedItemArray;
        }

        //配列からList
        public List<FixedFieldItem> ToListFromArray()
        {
            // A new list is returned on each call, but it holds the same item references as this
            // collection.
            List<FixedFieldItem> ListFixedFieldItem = new List<FixedFieldItem>();

            if (this != null || this.Count > 0)
            {
                foreach (FixedFieldItem oItem in this)
                {
                    ListFixedFieldItem.Add(oItem);
                }
            }

            return ListFixedFieldItem;
        }

        //ListからArray
        public void ToArrayFromList(List<FixedFieldItem> oFixedFieldItem)
        {
            // Clearing first means a null or empty argument leaves this collection empty rather
            // than unchanged.
            this.Clear();

            if (oFixedFieldItem != null && oFixedFieldItem.Count > 0)
            {
                foreach (FixedFieldItem oItem in oFixedFieldItem)
                {
                    this.Add(oItem);
                }
            }
        }

    }
}
