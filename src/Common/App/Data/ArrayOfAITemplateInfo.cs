/*
 * Keeps a list of AI configuration templates and makes a deep copy of it item by item.
 * GetAITemplateInfo finds one template by configuration name, and OutputParam writes each
 * template's parameters to a StreamWriter in list order.
 */
using System;
using System.Linq;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
    /// <summary>
    /// AI構成定義配列クラス
    /// </summary>
    [Serializable]
    public class ArrayOfAITemplateInfo : MLDataCollectionBase<AITemplateInfo>
    {
        public override object Clone()
        {
            ArrayOfAITemplateInfo oNewObject = new ArrayOfAITemplateInfo();

            foreach (AITemplateInfo item in this)
            {
                oNewObject.Add(item.Clone() as AITemplateInfo);
            }
            return oNewObject;
        }

        /// <summary>
        /// AI構成定義情報を取得する
        /// </summary>
        /// <param name="sConfigurationName">構成名</param>
        /// <returns>AI情報</returns>
        public AITemplateInfo GetAITemplateInfo(string sConfigurationName)
        {
            // Matching calls string.Equals on each item's ConfigurationName, so it is exact and
            // case-sensitive.
            var res = from oItem in this
                      where oItem.ConfigurationName.Equals(sConfigurationName)
                      select oItem;


            // If two templates share a name, the first one in list order wins. If nothing matches,
            // the result is null.
            AITemplateInfo oAITemplateInfo = res.FirstOrDefault();
            return oAITemplateInfo;
        }

        /// <summary>
        /// Excel出力用
        /// </summary>
        /// <param name="stream">出力先</param>
        public void OutputParam(StreamWriter stream)
        {
            foreach (AITemplateInfo item in this)
            {
                item.OutputParam(stream);
            }
        }
    }
}
