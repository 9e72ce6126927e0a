/*
 * Provides a collection of TableItem whose Clone returns a new collection. Each element is cloned
 * through its own Clone method, and the original order is kept.
 */
using System;

namespace TELRIVIA.MLV5.Common.Table.Data
{
    /// <summary>
    /// テーブル情報コレクションクラス
    /// </summary>
    [Serializable]
    public class ArrayOfTableItem : MLDataCollectionBase<TableItem>
    {
        /// <summary>
        /// 複製する
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            ArrayOfTableItem oCollection = new ArrayOfTableItem();

            foreach (TableItem oItem in this)
            {
                // The "as" cast means that if an element's Clone does not return a TableItem, null
                // is added at that position instead.
                oCollection.Add(oItem.Clone() as TableItem);
            }

            return oCollection;
        }
    }
}
