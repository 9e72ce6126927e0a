/*
 * Keeps a list of integer group IDs; because ints are values, Clone's copied list is fully
 * independent of the source.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    #region ArrayOfGroupItem
    /// <summary>
    /// グループリスト
    /// </summary>
    [Serializable]
    public class ArrayOfGroupItem : MLDataCollectionBase<int>
    {
        public override object Clone()
        {
            ArrayOfGroupItem oData = new ArrayOfGroupItem();
            foreach (int nGroupID in this)
            {
                oData.Add(nGroupID);
            }

            return oData;
        }

    }
    #endregion
}
