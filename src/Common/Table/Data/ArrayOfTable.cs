/*
 * Keeps the replacement-string tables and makes a deep copy of them one by one. It can find a
 * table by name, list every name, and pass a display-value search on to the named table.
 * SearchTable first resolves the table through GetTable. When no table has that name, it returns
 * NotExistTable without touching the table file; otherwise the table's own SearchTable does the
 * lookup with the given path, column, value and encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Table.Data
{
    /// <summary>
    /// 代替文字列テーブル配列クラス
    /// </summary>
    [Serializable]
    public class ArrayOfTable : MLDataCollectionBase<Table>
    {
        /// <summary>
        /// インスタンスのコピーを生成する
        /// </summary>
        /// <returns>生成されたコピー</returns>
        public override object Clone()
        {
            ArrayOfTable obj = new ArrayOfTable();
            foreach (Table oTable in this)
            {
                obj.Add(oTable.Clone() as Table);
            }
            return obj;
        }

        /// <summary>
        /// テーブルを取得する
        /// </summary>
        /// <param name="sTableName">テーブル名</param>
        /// <returns>テーブル</returns>
        public Table GetTable(string sTableName)
        {
            // The == comparison is exact and case-sensitive, and a null name matches a table whose
            // Name is null. If names repeat, the first match in list order is returned.
            var res = from oItem in this
                      where oItem.Name == sTableName
                      select oItem;


            Table oTable = res.FirstOrDefault();
            return oTable;
            
        }

        /// <summary>
        /// テーブル名称一覧を取得する
        /// </summary>
        /// <returns>テーブル名称一覧</returns>
        public System.Collections.Generic.List<string> GetNames()
        {
            System.Collections.Generic.IEnumerable<string> Result =
                from oItem in this
                select oItem.Name;

            // The names come back in list order as a new list, including any duplicates or nulls.
            return Result.ToList();
        }

        /// <summary>
        /// テーブルを検索して表示値を取得する
        /// </summary>
        /// <param name="sTableFileFullPath">テーブルファイル名（フルパス）</param>
        /// <param name="sTableName">テーブル名</param>
        /// <param name="eTableCell">テーブルの列情報</param>
        /// <param name="sCompareValue">検索比較値</param>
        /// <param name="oMLEncoding">取得用エンコード</param>
        /// <param name="sValue">表示用文字列</param>
        /// <returns>エラー結果</returns>
        public EnumSearchResult SearchTable(string sTableFileFullPath, string sTableName, EnumTableCell eTableCell, string sCompareValue, MLEncoding oMLEncoding, out string sValue)
        {
            // The out value is cleared first so that it is defined on the NotExistTable path too.
            sValue = string.Empty;

            // 検索対象のテーブル情報を抽出
            Table oTable = GetTable(sTableName);
            if (oTable == null)
            {
                return EnumSearchResult.NotExistTable;
            }

            // Both the result code and sValue come directly from the matched table's search.
            return oTable.SearchTable(sTableFileFullPath, eTableCell, sCompareValue, oMLEncoding, out sValue);
        }
    }
}
