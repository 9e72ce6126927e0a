/*
 * Holds an ordered collection of JanEanTemplateInfo elements. It adds a copy made element by
 * element, a lookup by configuration name, and a parameter dump that writes each element's own
 * output in list order.
 */
using System;
using System.Xml.Serialization;
using System.Linq;
using System.IO;



namespace TELRIVIA.MLV5.Common.App.Data
{
  [Serializable]
  public class ArrayOfJanEanTemplateInfo : MLDataCollectionBase<JanEanTemplateInfo>
  {
    /// <summary>
    /// クローンを作る
    /// </summary>
    /// <returns>クローン。</returns>
    public override object Clone()
    {
      // The copy keeps the source order and holds each element's own Clone result, not the
      // original reference.
      ArrayOfJanEanTemplateInfo retObj = new ArrayOfJanEanTemplateInfo();
      foreach (JanEanTemplateInfo tmpObj in this)
      {
        retObj.Add(tmpObj.Clone() as JanEanTemplateInfo);
      }

      return retObj;
    }

    /// <summary>
    /// コンフィグレーション名で要素を特定して返す
    /// </summary>
    /// <param name="sConfigurationName">コンフィグレーション名</param>
    /// <returns>該当する要素。</returns>
    public JanEanTemplateInfo GetJanEanTemplateInfo(string sConfigurationName)
    {
      // string.Equals here is an ordinal, case-sensitive match. With duplicate names the first in
      // list order wins, and null comes back when none matches.
      JanEanTemplateInfo retInfo = this.Where(oItem => oItem.ConfigurationName.Equals(sConfigurationName)).FirstOrDefault();

      return retInfo;
    }

    /// <summary>
    /// パラメータを出力する
    /// </summary>
    /// <param name="stream">StreamWriterオブジェクト。</param>
    public void OutputParam(StreamWriter stream)
    {
      foreach (JanEanTemplateInfo tmp in this)
      {
        tmp.OutputParam(stream);
      }
    }
  }
}
