/*
 * Serializable list of booleans whose Clone builds a new ArrayOfBool and adds each element in
 * order.
 */
using System;

namespace TELRIVIA.MLV5.Common
{
    [Serializable]
    public class ArrayOfBool : MLDataCollectionBase<bool>
    {
        public override object Clone()
        {
            ArrayOfBool oItem = new ArrayOfBool();
            foreach (bool item in this)
            {
                oItem.Add(item);
            }
            return oItem;
        }
    }
}
