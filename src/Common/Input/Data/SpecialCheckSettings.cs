/*
 * Holds one free-form string parameter for a special check. It starts empty, notifies only on a
 * real change, and is copied by Clone.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 特殊チェック設定
    /// </summary>
    [Serializable]
    public class SpecialCheckSettings : MLDataBase
    {

        #region -- プロパティ --.

        /// <summary>
        /// パラメータ
        /// </summary>
        public string Parameter
        {
            get
            {
                return m_sParameter;
            }
            set
            {
                // Strings are compared by value here, so assigning an equal string raises no
                // notification. Null is accepted and replaces the empty default.
                if (value != this.m_sParameter)
                {
                    this.m_sParameter = value;
                    NotifyPropertyChanged("Parameter");
                }
            }
        }

        #endregion -- プロパティ --.

        #region -- 格納変数宣言 --.

        /// <summary>
        /// 特殊チェックで指定するパラメータ
        /// </summary>
        private string m_sParameter = string.Empty;

        #endregion -- 格納変数宣言 --.

        
        #region -- Public メソッド --

        /// <summary>
        /// クローン作成
        /// </summary>
        public override object Clone()
        {
            // Strings are immutable, so sharing the same instance with the copy is enough.
            SpecialCheckSettings oObject = new SpecialCheckSettings() 
            { 
                Parameter = this.Parameter 
            };

            return oObject;
        }
        #endregion --- Public メソッド共通 ---.
    }
}
