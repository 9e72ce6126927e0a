/*
 * Holds CharacterAscii items as a serializable collection. Clone builds a new collection from each
 * item's own Clone result, in the same order. OutputParam writes each item's parameters to one
 * StreamWriter, also in collection order.
 */
using TELRIVIA.MLV5.Common;
using System;
using System.IO;

namespace TELRIVIA.MLV5.Common.App.Data
{
    #region ArrayOfCharacterAscii

    /// <summary>
    /// CharacterAscii のコレクションクラス
    /// </summary>
    [Serializable]
    public class ArrayOfCharacterAscii : MLDataCollectionBase<CharacterAscii>
    {
        #region ICloneable メンバ

        /// <summary>
        /// 複製を頼む
        /// </summary>
        /// <returns>複製結果</returns>
        public override object Clone()
        {
            // 複製先を確保する
            ArrayOfCharacterAscii oClone = new ArrayOfCharacterAscii();

            // 複製する
            foreach (CharacterAscii oCharacterAscii in this)
            {
                // The as-cast means an item whose Clone returns another type goes in as null
                // instead of throwing; an empty source gives an empty copy.
                oClone.Add(oCharacterAscii.Clone() as CharacterAscii);
            }

            // 複製先を返す
            return oClone;
        }

        #endregion

        #region OutputParam

        /// <summary>
        /// ファイルにパラメータを出力を頼む
        /// </summary>
        /// <param name="stream">ファイル</param>
        public void OutputParam(StreamWriter stream)
        {
            // 項目番号
            foreach (CharacterAscii oCharacterAscii in this)
            {
                // アスキー
                oCharacterAscii.OutputParam(stream);
            }
        }

        #endregion

    }
    #endregion

}
