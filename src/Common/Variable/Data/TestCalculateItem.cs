/*
 * Holds one variable's entry for a test calculation: its number, name, a value to use, and its
 * input length. It can be built from a VariableItem, which copies the variable's number, name and
 * input length and starts with an empty value. Setters notify only on change, and Clone
 * deep-copies the number.
 */
using System;
using TELRIVIA.MLV5.Common.Design.Data;


namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// テスト計算アイテムクラス
    /// </summary>
    public class TestCalculateItem : MLDataBase
    {
        #region コンストラクタ
        /// <summary>
        /// 変数アイテムからテスト計算アイテムを生成する
        /// </summary>
        /// <param name="oVariableItem">変数アイテム</param>
        public TestCalculateItem(VariableItem oVariableItem)
        {
            // The number is cloned so the test item can be changed without altering the
            // VariableItem it came from; oVariableItem and its Number must be non-null.
            m_oNumber = (VariableNumber)oVariableItem.Number.Clone();//変数番号
            m_sName = oVariableItem.Name;//変数名称
            // The value always starts empty, whatever the source variable holds.
            m_sValue = String.Empty;//固定値
            m_nInputLength = oVariableItem.InputLength;//入力文字数
        }

        /// <summary>
        /// 引数なしコンストラクタ
        /// </summary>
        public TestCalculateItem()
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 変数番号
        /// </summary>
        public VariableNumber Number
        {
            get { return m_oNumber; }
            set
            {
                if (value != m_oNumber)
                {
                    m_oNumber = value;
                    NotifyPropertyChanged("Number");
                }
            }
        }

        /// <summary>
        /// 変数名称
        /// </summary>
        public String Name
        {
            get { return m_sName; }
            set
            {
                if (value != m_sName)
                {
                    m_sName = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// 固定値
        /// </summary>
        public String Value
        {
            get { return m_sValue; }
            set
            {
                if (value != m_sValue)
                {
                    m_sValue = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// 入力文字数
        /// </summary>
        public int InputLength
        {
            get { return m_nInputLength; }
            set
            {
                if (value != m_nInputLength)
                {
                    m_nInputLength = value;
                    NotifyPropertyChanged("InputLength");
                }
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// テストデータアイテムをコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Name, value and length are copied directly; the number is cloned below, and a null
            // number stays null.
            TestCalculateItem Var = new TestCalculateItem()
            {
                Name = this.Name,
                Value = this.Value,
                InputLength = this.InputLength
            };
            if (this.Number != null)
            {
                Var.Number = this.Number.Clone() as VariableNumber;
            }
            else
            {
                Var.Number = null;
            }
            return Var;
        }
        #endregion

        /// <summary>
        /// Set only by the VariableItem constructor or by the setter; the parameterless constructor
        /// leaves it null.
        /// </summary>
        private VariableNumber m_oNumber;//変数番号
        private String m_sName;//変数名称
        private String m_sValue;//固定値
        private int m_nInputLength;//入力文字数

    }
}
