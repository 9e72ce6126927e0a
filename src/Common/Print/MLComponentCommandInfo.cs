/*
 * Carries the printer command bytes for one layout, split into header, body and footer lists of
 * byte arrays, together with header and footer counts and flags for form overlay clearing,
 * both-side printing and back-side commands. GetBytes joins every header array, then every body
 * array, then every footer array into one new array in that order.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;

using TELRIVIA.MLV5.Common.App.Data;

namespace TELRIVIA.MLV5.Common.Print
{
    #region コマンド情報

    /// <summary>
    /// レイアウトコマンド情報
    /// </summary>
    public class MLComponentCommandInfo
    {

        #region 取得用Property

        /// <summary>
        /// ヘッダーとして実行する行数
        /// </summary>
        public int HeaderAckCount { get; set; }


        /// <summary>
        /// フッターとして実行する行数
        /// </summary>
        public int FooterAckCount { get; set; }


        /// <summary>
        /// 用紙抑止（サプレス）情報
        /// </summary>
        public bool FormoverlayClear { get; set; }


        /// <summary>
        /// 両面印刷指しか
        /// </summary>
        public bool IsBothSide { get; set; }


        /// <summary>
        /// 裏面情報
        /// </summary>
        public bool IsBackCommand { get; set; }

        /// <summary>
        /// ヘッダー情報
        /// </summary>
        public IList<byte[]> HeaderCommand { get; set; }

        /// <summary>
        /// ボディ情報
        /// </summary>
        public IList<byte[]> BodyCommand { get; set; }

        /// <summary>
        /// フッター情報
        /// </summary>
        public IList<byte[]> FooterCommand { get; set; }

        /// <summary>
        /// マージ情報
        /// </summary>
        /// <returns></returns>
        public byte[] GetBytes()
        {

            // A first pass sums the lengths as a long so that the result can be allocated in one
            // go. For example, a header of [3 bytes], a body of [5, 2] and an empty footer give
            // 10.
            long nSize = 0;

            // All three lists must be assigned and must hold no null arrays before GetBytes is
            // called. The constructor leaves them null, and foreach over a null list throws.
            foreach (var oArray in HeaderCommand)
            {
                nSize += oArray.LongLength;
            }

            foreach (var oArray in BodyCommand)
            {
                nSize += oArray.LongLength;
            }

            foreach (var oArray in FooterCommand)
            {
                nSize += oArray.LongLength;
            }

            long nOffset = 0;

            byte[] oReturnArray = new byte[nSize];

            foreach (var oArray in HeaderCommand)
            {
                // Each array is written at the running offset, which then advances by that array's
                // length, so the pieces sit end to end. In the example above, the first body array
                // starts at index 3 and the second at index 8.
                oArray.CopyTo(oReturnArray, nOffset);
                nOffset += oArray.LongLength;
            }

            foreach (var oArray in BodyCommand)
            {
                oArray.CopyTo(oReturnArray, nOffset);
                nOffset += oArray.LongLength;
            }

            foreach (var oArray in FooterCommand)
            {
                oArray.CopyTo(oReturnArray, nOffset);
                nOffset += oArray.LongLength;
            }

            return oReturnArray;
        }
        #endregion

        #region コンストラクタ
        public MLComponentCommandInfo()
        {
        }
        #endregion

    }


    #endregion
}
