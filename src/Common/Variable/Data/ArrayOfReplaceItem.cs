/*
 * Keeps the replacement definitions, and Clone makes a deep copy by cloning each item into a new
 * list in the same order.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 置換定義の配列クラス
    /// </summary>
    [Serializable]
    public class ArrayOfReplaceItem : MLDataCollectionBase<ReplaceItem>
    {
        /// <summary>
        /// 内容をコピーしたインスタンスを返します。
        /// </summary>
        /// <returns>
        /// このインスタンスのコピー
        /// </returns>
        public override object Clone()
        {
            ArrayOfReplaceItem oNewObject = new ArrayOfReplaceItem();

            foreach (ReplaceItem item in this)
            {
                // Null entries are not handled here; calling Clone on one throws
                // NullReferenceException.
                oNewObject.Add(item.Clone() as ReplaceItem);
            }

            return oNewObject;
        }

    }
}
