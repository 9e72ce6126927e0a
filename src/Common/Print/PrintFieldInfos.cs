/*
 * Builds a lookup from an input object's ID to its zero-based position among the input-type
 * objects ordered by InputOrder. Position queries return -1 for unknown IDs.
 */
using System.Collections.Generic;
using System.Linq;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.InputSetting;

namespace TELRIVIA.MLV5.Common.Print
{
     public class PrintFieldInfos
     {
         private SortedList<string, int> m_oFieldInfos;

         public PrintFieldInfos()
         { 
             this.m_oFieldInfos = new SortedList<string, int>();
         }

         public SortedList<string, int> Fields
         {
             get { return this.m_oFieldInfos; }
         }

         public int GetFieldIndex(string sObjectID)
         {
             if (this.m_oFieldInfos.Keys.Contains(sObjectID))
             {
                 return this.m_oFieldInfos[sObjectID];
             }
             return -1;
         }

         public static PrintFieldInfos Create(ArrayOfInputObject oInputObjects)
         {
             PrintFieldInfos oResult = new PrintFieldInfos();
             // 入力項目から入力項目のみの入力情報をソートしてインデックスを取得する辞書を作っておく
             var qry = from oObject in oInputObjects
                       where oObject.InputObjectType == EnumInputObjectType.Input
                       orderby oObject.InputOrder
                       select oObject;
             // Example: input objects that appear in the source with InputOrder 3, 1, 2 get
             // indexes 2, 0, 1; LINQ orderby is stable, so equal InputOrder values keep their
             // source order.
             int index = 0;
             foreach (var obj in qry)
             {
                 // A repeated ObjectID makes SortedList.Add throw ArgumentException.
                 oResult.m_oFieldInfos.Add(obj.ObjectID, index);
                 index++;
             }
             return oResult;
         }
     }
}
