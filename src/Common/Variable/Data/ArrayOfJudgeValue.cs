/*
 * A list of JudgeValue items whose Clone builds a new list and adds each item's own clone, so the
 * copy shares no items with the original.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 判別値のリストです。
    /// </summary>
    [Serializable]
    public class ArrayOfJudgeValue : MLDataCollectionBase<JudgeValue>
    {
        /// <summary>
        /// 複製を作成します。
        /// </summary>
        /// <returns>複製された配列</returns>
        public override object Clone()
        {
            ArrayOfJudgeValue oClone = new ArrayOfJudgeValue();
            foreach (JudgeValue oItem in this)
            {
                oClone.Add(oItem.Clone() as JudgeValue);
            }
            return oClone;
        }
    }
}
