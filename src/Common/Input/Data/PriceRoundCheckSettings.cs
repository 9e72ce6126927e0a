/*
 * Holds the single digit count used by the amount check. It starts at 1, notifies only when the
 * value changes, and is copied by Clone.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 金額端数チェック
    /// </summary>
    [Serializable]
    public class PriceRoundCheckSettings : MLDataBase
    {

        #region -- プロパティ --.

        /// <summary>
        /// 桁数
        /// </summary>
        public int Length
        {
            get
            {
                return m_nLength;
            }
            set
            {
                // Any int is accepted here, including zero or negative counts.
                if (value != this.m_nLength)
                {
                    this.m_nLength = value;
                    NotifyPropertyChanged("Length");
                }
            }
        }

        #endregion -- プロパティ --.

        #region -- 格納変数宣言 --.

        /// <summary>
        /// 金額端数チェックで指定する桁数
        /// </summary>
        private int m_nLength = 1;

        #endregion -- 格納変数宣言 --.

        #region -- Public メソッド --

        /// <summary>
        /// クローン作成
        /// </summary>
        public override object Clone()
        {
            // Length is the only value, so this copy is complete.
            PriceRoundCheckSettings oObject = new PriceRoundCheckSettings() 
            { 
                Length = this.Length
            };

            return oObject;
        }
        #endregion --- Public メソッド共通 ---.

    }
}
