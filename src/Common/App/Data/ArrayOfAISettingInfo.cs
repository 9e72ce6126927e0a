/*
 * Keeps a list of AI setting entries and makes a deep copy of it item by item. GetAISettingInfo
 * finds one entry by its AI number, and OutputParam writes each entry's parameters to a
 * StreamWriter in list order.
 */
using System;
using System.Linq;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
    /// <summary>
    /// AI情報定義配列クラス
    /// </summary>
    [Serializable]
    public class ArrayOfAISettingInfo : MLDataCollectionBase<AISettingInfo>
    {
        public override object Clone()
        {
            ArrayOfAISettingInfo oNewObject = new ArrayOfAISettingInfo();

            foreach (AISettingInfo item in this)
            {
                oNewObject.Add(item.Clone() as AISettingInfo);
            }
            return oNewObject;
        }

        /// <summary>
        /// AI情報定義情報を取得する
        /// </summary>
        /// <param name="sAINumber">番号</param>
        /// <returns>AI情報定義情報</returns>
        public AISettingInfo GetAISettingInfo(string sAINumber)
        {
            // Matching calls string.Equals on each item's AINumber, so it is exact and
            // case-sensitive; an item whose AINumber is null throws during the search.
            var res = from oItem in this
                      where oItem.AINumber.Equals(sAINumber)
                      select oItem;


            // If two entries share a number, the earliest in list order is returned. If nothing
            // matches, the result is null and the caller must check for it.
            AISettingInfo oAISettingInfo = res.FirstOrDefault();
            return oAISettingInfo;
        }

        /// <summary>
        /// Excel出力用
        /// </summary>
        /// <param name="stream">出力先</param>
        public void OutputParam(StreamWriter stream)
        {
            foreach (AISettingInfo item in this)
            {
                item.OutputParam(stream);
            }
        }
    }
}
