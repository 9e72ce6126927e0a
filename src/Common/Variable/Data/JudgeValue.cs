/*
 * Keeps an array of value strings, which starts as three empty strings, plus an input value and a
 * temporary input value, both starting empty. Setters notify only on a change. Clone copies the
 * strings and gives the copy its own array.
 */
using System;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 判定値情報
    /// </summary>
    [Serializable()]
    public class JudgeValue : MLDataBase
    {
        /// <summary>
        /// 変数
        /// </summary>
        private string[] m_oValues = new string[] { string.Empty, string.Empty, string.Empty };
        /// <summary>
        /// 入力値
        /// </summary>
        private string m_sSaveValue = string.Empty;
        /// <summary>
        /// 入力値（一時データ）
        /// </summary>
        private string m_sSaveValueTemp = string.Empty;

        /// <summary>
        /// 変数を取得または設定する値
        /// </summary>
        public string[] Values
        {
            get
            {
                return m_oValues;
            }
            set
            {
                // This compares array references, so assigning the same array after editing its
                // elements raises no notification, and changing an element in place never
                // notifies.
                if (value != m_oValues)
                {
                    m_oValues = value;
                    NotifyPropertyChanged("Values");
                }
            }
        }

        /// <summary>
        /// 入力値を取得または設定する値
        /// </summary>
        public string SaveValue
        {
            get
            {
                return m_sSaveValue;
            }
            set
            {
                if (value != m_sSaveValue)
                {
                    m_sSaveValue = value;
                    NotifyPropertyChanged("SaveValue");
                }
            }
        }

        /// <summary>
        /// 入力値（一時データ）を取得または設定する値
        /// </summary>
        [System.Xml.Serialization.XmlElement(IsNullable = false)]
        public string SaveValueTemp
        {
            // With IsNullable false on XmlElement, XmlSerializer leaves out the element when this
            // value is null instead of writing it as nil.
            get
            {
                return m_sSaveValueTemp;
            }
            set
            {
                if (value != m_sSaveValueTemp)
                {
                    m_sSaveValueTemp = value;
                    NotifyPropertyChanged("SaveValueTemp");
                }
            }
        }

        /// <summary>
        /// オブジェクトの複製を作成します。
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public override object Clone()
        {
            JudgeValue oItem = new JudgeValue()
            {
                SaveValue = this.SaveValue,
                SaveValueTemp = this.SaveValueTemp
            };
            if (this.Values != null)
            {
                // Array.Clone copies the element references into a new array; strings are
                // immutable, so replacing a slot in one array does not show in the other.
                oItem.Values = this.Values.Clone() as string[];
            }
            else
            {
                // This assignment is needed because the new instance starts with its own
                // three-element array, not null.
                oItem.Values = null;
            }
            return oItem;
        }
    }
}
