/*
 * Holds AIInfo items and offers three walks over them in collection order: copying by cloning each
 * item, testing for an AINumber, and writing each item's parameters to a stream.
 */
using System;
using System.IO;
using System.Linq;

using TELRIVIA.MLV5.Common.Print;

namespace TELRIVIA.MLV5.Common.App.Data
{
    /// <summary>
    /// ArrayOfAIInfoクラス
    /// </summary>
    [Serializable()]
    public class ArrayOfAIInfo : MLDataCollectionBase<AIInfo>
    {
        #region メソッド [公開]
        /// <summary>
        /// クローン
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The copy is filled with each item's own Clone result, so it does not hold this
            // collection's item objects; a result that is not an AIInfo is added as null by the as
            // cast.
            ArrayOfAIInfo oRet = new ArrayOfAIInfo();

            foreach (AIInfo oInfo in this)
            {
                oRet.Add(oInfo.Clone() as AIInfo);
            }

            return oRet;
        }
        /// <summary>
        /// 引数で指定された情報を保持しているかを調べる
        /// </summary>
        /// <param name="sAINumber">AIインデックス文字列</param>
        /// <returns>結果</returns>
        public bool HasAINumber(string sAINumber)
        {
            //コレクションにAINumberが存在する数を取得する
            int count = (from oItem in this
                         where oItem.AINumber.Equals(sAINumber)
                         select oItem).Count();

            // Count scans every item even after a first match; zero matches, including on an empty
            // collection, gives false.
            return (count > 0);       
        }

        public void OutputParam(StreamWriter stream)
        {
            // Each item writes to the same stream in turn; an empty collection writes nothing.
            foreach (AIInfo oInfo in this)
            {
                oInfo.OutputParam(stream);
            }
        } 
        #endregion

    }
}
