/*
 * Holds a list of ArgumentInfo entries and copies it deeply by cloning each entry in order. It
 * also writes every entry to a StreamWriter in list order by calling each entry's own OutputParam.
 */
using System;
using System.Windows;
using System.IO;


namespace TELRIVIA.MLV5.Common.App.Data
{
    /// <summary>
    /// 引数情報の格納データを表現するクラス
    /// </summary>
    [Serializable]
    public class ArrayOfArgumentInfo : MLDataCollectionBase<ArgumentInfo>
    {
        /// <summary>
        /// オブジェクトのクローンを作成します
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            var items = new ArrayOfArgumentInfo();
            foreach (var item in this)
            {
                // Each element is cloned too, so the copy shares no ArgumentInfo instances with
                // this list.
                items.Add(item.Clone() as ArgumentInfo);
            }

            return items;
        }

        /// <summary>
        /// 引数情報を出力ストリームに出力します
        /// </summary>
        /// <param name="stream">出力ストリーム</param>
        public void OutputParam(StreamWriter stream)
        {
            foreach (var item in this)
            {
                item.OutputParam(stream);
            }
        }
    }
}
