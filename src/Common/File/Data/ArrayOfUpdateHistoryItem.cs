/*
 * Gives the update-history collection a Clone that builds a new collection from clones of its
 * items.
 */
using System;

namespace TELRIVIA.MLV5.Common.File.Data
{
    /// <summary>
    /// 更新履歴情報クラス
    /// </summary>
    [Serializable]
    public class ArrayOfUpdateHistoryItem : MLDataCollectionBase<UpdateHistoryItem>
    {
        #region メソッド

        /// <summary>
        /// クローンメソッド
        /// </summary>
        /// <returns>クローン</returns>
        public override object Clone()
        {
            ArrayOfUpdateHistoryItem oUpdateHistory = new ArrayOfUpdateHistoryItem();

            foreach (UpdateHistoryItem oItem in this)
            {
                // Null entries are skipped, so the clone can hold fewer items than the source.
                if (oItem != null)
                {
                    oUpdateHistory.Add(oItem.Clone() as UpdateHistoryItem);
                }
            }

            return oUpdateHistory;
        }

        #endregion
    }
}
