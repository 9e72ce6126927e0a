/*
 * Keeps a list of design file name strings, with a Clone that copies every entry into a new list
 * in the same order.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    #region ArrayOfDesignItem
    /// <summary>
    /// デザインファイル名リスト
    /// </summary>
    [Serializable]
    public class ArrayOfDesignItem : MLDataCollectionBase<string>
    {
        #region Clone

        /// <summary>
        /// オブジェクトのコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            ArrayOfDesignItem oData = new ArrayOfDesignItem();

            foreach (string sDesignName in this)
            {
                // String.Clone returns the same instance, so both lists share the immutable
                // strings; a null entry would throw here.
                oData.Add((string)sDesignName.Clone());
            }

            return oData;
        }

        #endregion
    }
    #endregion
}
