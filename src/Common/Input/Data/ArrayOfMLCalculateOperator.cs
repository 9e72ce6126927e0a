/*
 * Deep-copies a collection of MLCalculateOperator items by cloning each element into a new
 * collection, keeping the order and carrying null entries over as null.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    [Serializable]
    public class ArrayOfMLCalculateOperator : MLDataCollectionBase<MLCalculateOperator>
    {
        #region IClone メンバ

        public override object Clone()
        {
            var oNew = new ArrayOfMLCalculateOperator();
            foreach (var oItem in this)
            {
                if (oItem == null)
                {
                    oNew.Add(null);
                }
                else
                {
                    // The as cast stores null if an item's Clone returns another type.
                    oNew.Add(oItem.Clone() as MLCalculateOperator);
                }
            }
            return oNew;
        }

        #endregion
    }
}
