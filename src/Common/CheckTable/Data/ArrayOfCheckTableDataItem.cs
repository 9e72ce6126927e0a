/*
 * Keeps a list of CheckTableDataItem entries. Clone builds a new list and adds a clone of each
 * item in iteration order. Create returns a list of exactly five freshly constructed items.
 */
using System;
using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.CheckTable.Data
{
    #region ArrayOfCheckTableDataItem
    /// <summary>
    /// [まとめ]
    /// ・比較対象リストを保持するクラス
    /// ・外部設定ファイルで設定できない場合はInitialize()で初期設定する
    /// </remarks>
    [Serializable]
    public class ArrayOfCheckTableDataItem : MLDataCollectionBase<CheckTableDataItem>
    {
        #region Clone

        /// <summary>
        /// オブジェクトのコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            ArrayOfCheckTableDataItem oData = new ArrayOfCheckTableDataItem();
            foreach (CheckTableDataItem item in this)
            {
                // The as cast yields null when an item's Clone returns a different type, so the
                // copy keeps the same count but may hold a null in that slot.
                oData.Add(item.Clone() as CheckTableDataItem);
            }
            return oData;
        }

        #endregion

        /// <summary>
        /// CheckTableDataItemを5個作成する
        /// </summary>
        /// <returns>ArrayOfCheckTableDataItem</returns>
        public static ArrayOfCheckTableDataItem Create()
        {
            // The count is fixed at five, and each entry is a separate new instance, so editing
            // one never affects another.
            ArrayOfCheckTableDataItem oData = new ArrayOfCheckTableDataItem();
            oData.Add(new CheckTableDataItem());
            oData.Add(new CheckTableDataItem());
            oData.Add(new CheckTableDataItem());
            oData.Add(new CheckTableDataItem());
            oData.Add(new CheckTableDataItem());
            return oData;
        }
    }
    #endregion
}
