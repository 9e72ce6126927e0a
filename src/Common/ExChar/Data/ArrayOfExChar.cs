/*
 * A serializable collection of ExChar items whose Clone builds a new collection holding a clone of
 * each item.
 */
using System;

using System.Xml.Serialization;
using System.Xml.Schema;

namespace TELRIVIA.MLV5.Common.ExChar.Data
{
    //ExChar情報操作
    [Serializable]
    public class ArrayOfExChar : MLDataCollectionBase<ExChar>
    {
        #region ---------- Local Func ----------
        public override object Clone() 
        {
            ArrayOfExChar oRet = new ArrayOfExChar();
            
            // The copy keeps the source order, since items are added one by one.
            foreach(ExChar oItem in this)
            {
            	oRet.Add((ExChar)oItem.Clone());
            }
            return oRet;
        }
        #endregion
    }
}
