/*
 * Keeps check tables as a serializable collection and finds them by name. GetCheckTable returns
 * the first table whose Name equals the given string, and GetNames lists every name in collection
 * order. SearchCheckTable looks the table up by name and hands the column number, compare value
 * and encoding to that table's own search.
 */
using TELRIVIA.MLV5.Common; using System;
using System.Linq;

namespace TELRIVIA.MLV5.Common.CheckTable.Data
{
    #region ArrayOfCheckTable

    /// <summary>
    /// チェック表のコレクションクラス
    /// </summary>
    [Serializable]
    public class ArrayOfCheckTable : MLDataCollectionBase<CheckTable>
    {
        #region ICloneable メンバ

        /// <summary>
        /// 複製を頼む
        /// </summary>
        /// <returns>複製結果</returns>
        public override object Clone()
        {
            // 複製先を確保する
            ArrayOfCheckTable oClone = new ArrayOfCheckTable();

            // 複製する
            foreach (CheckTable oCheckTable in this)
            {
                oClone.Add(oCheckTable.Clone() as CheckTable);
            }

            // 複製先を返す
            return oClone;
        }

        #endregion

        #region GetCheckTable

        /// <summary>
        /// チェック表を名称から取得する
        /// </summary>
        /// <param name="sCheckTableName">名称</param>
        /// <returns>チェック表</returns>
        public CheckTable GetCheckTable(String sCheckTableName)
        {
            // 名称から取得
            CheckTable oCheckTable = this.Where(oItem => oItem.Name == sCheckTableName).FirstOrDefault();
            // Null when no table matches or the collection is empty; with duplicate names the
            // earliest table in the collection wins.
            return oCheckTable;
        }

        /// <summary>
        /// チェック表の名称一覧を取得する
        /// </summary>
        /// <returns>名称一覧</returns>
        public System.Collections.Generic.List<String> GetNames()
        {
            // 名称一覧を取得
            var oNames = this.Select(oItem => oItem.Name);
            // One entry per table in collection order, so duplicate or null names appear as they
            // are.
            return oNames.ToList();
        }

        #endregion

        #region SearchCheckTable

        /// <summary>
        /// 検索
        /// </summary>
        /// <param name="sCheckTableName">チェック表の名称</param>
        /// <param name="nConditionNumber">条件名称の列番号</param>
        /// <param name="sCompareValue">検索対象値</param>
        /// <param name="oByteEncoding">エンコーディング情報</param>
        /// <returns>検索結果</returns>
        public EnumSearchResult SearchCheckTable(String sCheckTableName, Int32 nConditionNumber, String sCompareValue, MLEncoding oByteEncoding)
        {
            // チェック表取得
            CheckTable oCheckTable = this.GetCheckTable(sCheckTableName);
            if (oCheckTable == null)
            {
                // An unknown name ends here as EnumSearchResult.Error without any table being
                // searched.
                return EnumSearchResult.Error;
            }

            // The result comes entirely from CheckTable.SearchCheckTable; this collection adds no
            // checks of its own on the column number, value or encoding.
            return oCheckTable.SearchCheckTable(nConditionNumber, sCompareValue, oByteEncoding);
        }

        #endregion

    }
    #endregion

}
