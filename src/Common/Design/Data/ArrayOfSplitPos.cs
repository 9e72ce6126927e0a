/*
 * Deep-copies a collection of SplitPos print coordinates: a new collection is built and a clone of
 * each element is added in the same order, so edits to the copy do not reach the source items.
 */
using System;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    /// <summary>
    /// 印刷用座標位置のコレクション
    /// </summary>
    /// <remarks>
    /// </remarks>
    [Serializable]
    public class ArrayOfSplitPos : MLDataCollectionBase<SplitPos>
    {
        #region パブリックメソッド

        /// <summary>
        /// オブジェクトのクローンを作る(DeepCopy)
        /// </summary>
        /// <returns>複製オブジェクト</returns>
        /// <remarks>
        /// </remarks>
        public override object Clone()
        {
            // DeepCopyで印刷座標を複製
            ArrayOfSplitPos oSplitPos = new ArrayOfSplitPos();

            foreach (var oPos in this)
            {
                // How deep each element is copied is decided by that element's own Clone.
                oSplitPos.Add(oPos.Clone() as SplitPos);
            }
            return oSplitPos;
        }
        #endregion
    }
}
