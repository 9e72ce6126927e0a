/*
 * Makes a deep copy of a list of CharacterSymbol items and writes each item's parameters to a
 * stream, in list order.
 */
using System;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
    /// <summary>
    /// CharacterSymbol のコレクションクラス
    /// </summary>
    [Serializable]
    public class ArrayOfCharacterSymbol : MLDataCollectionBase<CharacterSymbol>
    {
        /// <summary>
        /// 各要素も複製したコレクションを返します。
        /// </summary>
        public override object Clone()
        {
            ArrayOfCharacterSymbol oClone = new ArrayOfCharacterSymbol();
            foreach (CharacterSymbol oItem in this)
            {
                // Each element is cloned as well, so edits to the copy never reach this list's
                // items. An empty list gives an empty copy.
                oClone.Add(oItem.Clone() as CharacterSymbol);
            }
            return oClone;
        }

        /// <summary>
        /// 各要素のパラメータをコレクションの順にファイルへ出力します。
        /// </summary>
        /// <param name="stream">出力先ストリーム</param>
        public void OutputParam(StreamWriter stream)
        {
            foreach (CharacterSymbol oItem in this)
            {
                // Each item writes its own rows, so the output order is the list order.
                oItem.OutputParam(stream);
            }
        }
    }
}
