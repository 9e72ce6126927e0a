/*
 * Holds a list of extraction items and deep-copies it: Clone builds a new list and adds a clone of
 * every element, in order, so the copy shares no items with the source.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 文字列抽出データ情報クラス 配列形式
    /// </summary>
    [Serializable]
    public class ArrayOfExtractionItem : MLDataCollectionBase<ExtractionItem>
    {
        /// <summary>
        /// クローン（配列形式コピー）
        /// </summary>
        public override object Clone()
        {
            // 基本情報クラスインスタンス
            ArrayOfExtractionItem oObject = new ArrayOfExtractionItem();

            // ディープコピー
            foreach (ExtractionItem oItem in this)
            {
                // If an element's Clone does not return an ExtractionItem, the as cast adds null
                // in its place.
                oObject.Add(oItem.Clone() as ExtractionItem);
            }

            return oObject;
        }
    }
}
