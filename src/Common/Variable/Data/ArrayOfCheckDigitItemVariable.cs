/*
 * Provides a collection of CheckDigitItemVariable whose Clone copies each element through that
 * element's own Clone. Null entries are kept as null in the same positions.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// チェックデジット項目コレクション
    /// </summary>
    [Serializable]
    public class ArrayOfCheckDigitItemVariable : MLDataCollectionBase<CheckDigitItemVariable>
    {
        /// <summary>
        /// 複製する
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            ArrayOfCheckDigitItemVariable oItem = new ArrayOfCheckDigitItemVariable();

            foreach (CheckDigitItemVariable oSrc in this)
            {
                // Null entries are added as null rather than skipped, so the copy keeps the same
                // count and indexes. For example, [A, null, B] becomes [A', null, B'].
                if (oSrc == null)
                {
                    // 事前条件nullが入っているため、強制的に追加する。
                    oItem.Add(null);
                    continue;
                }
                // Non-null elements are deep-copied through their own Clone, and the "as" cast
                // turns any result of another type into null.
                oItem.Add(oSrc.Clone() as CheckDigitItemVariable);
            }

            return oItem;
        }
    }
}
