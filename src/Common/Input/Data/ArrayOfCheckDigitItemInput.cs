/*
 * Copies a collection of check-digit input items into a new collection, cloning each element so
 * the copy shares no item objects with the source, while null entries stay null at the same
 * positions.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    [Serializable]
    public class ArrayOfCheckDigitItemInput : MLDataCollectionBase<CheckDigitItemInput>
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
            ArrayOfCheckDigitItemInput clone = new ArrayOfCheckDigitItemInput();
            foreach (CheckDigitItemInput item in this)
            {
                // A null slot is carried over instead of skipped, so each index in the clone still
                // lines up with the same index in the source.
                if (item == null)
                {
                    clone.Add(null);
                    continue;
                }
                clone.Add(item.Clone() as CheckDigitItemInput);
            }
            return clone;
        }
        #endregion


    }
}
