/*
 * Keeps a list of initial-folder entries and copies it deeply. Add first removes every entry with
 * the same FileDialogType as the new one and then appends it, so entries added through Add hold at
 * most one per type, and the newest entry for a type wins and moves to the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace TELRIVIA.MLV5.Common.File.Data
{
    /// <summary>
    /// 初期フォルダ情報の配列クラス
    /// </summary>
    [Serializable()]
    public class ArrayOfInitialFolder : MLDataCollectionBase<InitialFolder>
    {

        #region 公開メソッド


        /// <summary>
        /// 新しく作成したインスタンスにインスタンスのプロパティを代入する。
        /// </summary>
        /// <returns>プロパティの値を持ったインスタンス</returns>
        public override object Clone()
        {
            ArrayOfInitialFolder clone = new ArrayOfInitialFolder();

            foreach (InitialFolder folder in this)
            {
                // Copies go through Add, so if the source held two entries of one type, only the
                // later one survives in the copy.
                clone.Add(folder.Clone() as InitialFolder);
            }

            return clone;
        }

        #endregion
        #region MyRegion


        /// <summary>
        /// 初期フォルダ情報を追加します。
        /// </summary>
        /// <param name="oItem"></param>
        public void Add(InitialFolder oItem)
        {
            // 画面単位の制限対策
            // Note:ディレクトリ指定 複数画面対策

            // 追加対象と同じものを削除する
            IEnumerable<InitialFolder> queryRemove = from oInfo in this
                                                     where oInfo.FileDialogType == oItem.FileDialogType
                                                     select oInfo;

            // ToList takes a snapshot of the matches first, because removing items while
            // enumerating the live query would change the collection under its enumerator.
            foreach (InitialFolder delInfo in queryRemove.ToList())
            {
                this.Remove(delInfo);
            }

            base.Add(oItem);
        }

        #endregion
    }
}
