/*
 * Serializable list of ConditionItem extraction conditions whose Clone builds a new list holding
 * each item's own Clone result, in the original order.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 外部ファイルの抽出条件のリストです。
    /// </summary>
    [Serializable]
    public class ArrayOfConditionItem : MLDataCollectionBase<ConditionItem>
    {
        /// <summary>
        /// 複製を作成します。
        /// </summary>
        /// <returns>複製された配列</returns>
        public override object Clone()
        {
            ArrayOfConditionItem oClone = new ArrayOfConditionItem();
            foreach (ConditionItem oItem in this)
            {
                oClone.Add(oItem.Clone() as ConditionItem);
            }
            return oClone;
        }
    }
}
