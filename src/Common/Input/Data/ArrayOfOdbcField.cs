/*
 * Keeps a list of ODBC column entries, with a Clone that puts a clone of each entry into a new
 * list in the same order.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    #region ArrayOfOdbcField
    /// <summary>
    /// ODBC列名情報リスト
    /// </summary>
    [Serializable()]
    public class ArrayOfOdbcField : MLDataCollectionBase<OdbcField>
    {
        #region Clone

        /// <summary>
        /// オブジェクトのコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            ArrayOfOdbcField oData = new ArrayOfOdbcField();
            foreach (OdbcField oOdbcField in this)
            {
                // The direct cast throws InvalidCastException if an item's Clone returns another
                // type, unlike the as casts in similar lists.
                oData.Add((OdbcField)oOdbcField.Clone());
            }
            return oData;
        }

        #endregion
    }
    #endregion
}
