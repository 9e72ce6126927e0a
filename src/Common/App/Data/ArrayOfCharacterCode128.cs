/*
 * Holds a serializable list of CharacterCode128 items. Cloning copies each item through its own
 * Clone, and the dump writes each item's parameters to one shared writer in list order.
 */
using System;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
    [Serializable]
    public class ArrayOfCharacterCode128 : MLDataCollectionBase<CharacterCode128>
    {
        /// <summary>
        /// インスタンスの複製を作ります。
        /// </summary>
        /// <returns>複製インスタンス</returns>
        public override object Clone()
        {
            ArrayOfCharacterCode128 oArray = new ArrayOfCharacterCode128();
            foreach (CharacterCode128 oItem in this)
            {
                // The cast uses as, so an item whose Clone returns another type is added as null
                // rather than throwing.
                oArray.Add(oItem.Clone() as CharacterCode128);
            }
            return oArray;
        }

        /// <summary>
        /// プロパティのダンプ出力を行います。
        /// </summary>
        /// <param name="stream">出力先ストリーム</param>
        public void OutputParam(StreamWriter stream)
        {
            foreach (CharacterCode128 item in this)
            {
                item.OutputParam(stream);
            }
        }
    }
}
