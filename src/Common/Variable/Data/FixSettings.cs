/*
 * Holds a fixed data value for a variable: its input type, the fixed text, and a flag for whether
 * that text is enclosed. Setters notify only on change, and Clone copies all three into a new
 * instance.
 */
using System;


namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 固定設定クラス
    /// </summary>
    [Serializable]
    public class FixSettings : MLDataBase
    {
        /// <summary>
        /// 固定データの入力タイプ
        /// </summary>
        public EnumFixedDataType DataType
        {
            get { return m_eDataType; }
            set
            {
                if (value != m_eDataType)
                {
                    m_eDataType = value;
                    NotifyPropertyChanged("DataType");
                }
            }
        }

        /// <summary>
        /// 固定データ
        /// </summary>
        public String FixedData
        {
            get { return m_sFixedData; }
            set
            {
                // For strings, != compares contents, so assigning equal text raises no
                // notification.
                if (value != m_sFixedData)
                {
                    m_sFixedData = value;
                    NotifyPropertyChanged("FixedData");
                }
            }
        }

        /// <summary>
        /// 固定文字列を囲む
        /// </summary>
        public bool IsFixString
        {
            get { return m_bIsFixString; }
            set
            {
                if (value != m_bIsFixString)
                {
                    m_bIsFixString = value;
                    NotifyPropertyChanged("IsFixString");
                }
            }
        }

        private EnumFixedDataType m_eDataType;//固定データの入力タイプ
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private String m_sFixedData = String.Empty;//固定データ
        private bool m_bIsFixString;//固定文字列を囲む

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FixSettings()
        {
        }

        #endregion /コンストラクタ

        #region 固定設定クラスメソッド

        /// <summary>
        /// 固定設定をコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Strings are immutable, so sharing FixedData between the original and the copy still
            // leaves the two independent.
            FixSettings Settings = new FixSettings()
            {
                DataType = this.DataType,
                FixedData = this.FixedData,
                IsFixString = this.IsFixString,
            };
            return Settings;
        }

        #endregion 固定設定クラスメソッド
    }
}
