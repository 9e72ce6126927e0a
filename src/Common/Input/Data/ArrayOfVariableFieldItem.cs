/*
 * A collection of VariableFieldItem with an element-wise Clone and conversions to and from
 * List<VariableFieldItem>; the conversions share item references rather than cloning the items.
 */
using System;
using System.Collections.Generic;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// ユーザー定義情報をListに持ったクラスです。
    /// </summary>
    [Serializable]
    public class ArrayOfVariableFieldItem : MLDataCollectionBase<VariableFieldItem>
    {
        /// <summary>
        /// 複製を作成します。
        /// </summary>
        /// <returns>複製された配列</returns>
        public override object Clone()
        {
            // Each element is replaced by its own Clone result, so adding to or removing from the
            // copy does not change this collection.
            ArrayOfVariableFieldItem oCloneObject = new ArrayOfVariableFieldItem();

            foreach (VariableFieldItem item in this)
            {
                oCloneObject.Add(item.Clone() as VariableFieldItem);
            }

            return oCloneObject;
        }

        /// <summary>
        /// ArrayOfVariableFieldItem　からList<VariableFieldItem>　を作成する
        /// </summary>
        /// <returns></returns>
        public List<VariableFieldItem> ToListFromArray()
        {
            // Always returns a new list, empty when the collection is empty; it holds the same
            // item objects.
            List<VariableFieldItem> oListItem = new List<VariableFieldItem>();

            if (this != null || this.Count > 0)
            {
                foreach (VariableFieldItem item in this)
                {
                    oListItem.Add(item);
                }
            }

            return oListItem;
        }

        /// <summary>
        /// List<VariableFieldItem>　からArrayOfVariableFieldItem　を作成する
        /// </summary>
        /// <returns></returns>
        public void ToArrayFromList(List<VariableFieldItem> oVariableFieldItem)
        {
            // Existing items are cleared first, so a null or empty argument leaves the collection
            // empty rather than unchanged.
            this.Clear();
            if (oVariableFieldItem != null && oVariableFieldItem.Count > 0)
            {
                foreach (var item in oVariableFieldItem)
                {
                    this.Add(item);
                }
            }
        }
    }
}
