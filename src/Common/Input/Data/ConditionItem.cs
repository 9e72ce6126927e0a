/*
 * Holds a single comparison condition: the ID of the input item to test, a relational operator,
 * the value to compare against and that value's data type. Each property raises a change
 * notification only when its value actually changes. Clone copies the four values into a new
 * instance. Because all four are strings or enum values, the copy shares no mutable state with the
 * source.
 */
using System;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.InputSetting;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 条件をもつクラスです。固定帳票設定時の外部/固定で使用します。
    /// </summary>
    [Serializable]
    public class ConditionItem : MLDataBase
    {
        /// <summary>
        /// Both strings start as empty rather than null, and the data type starts as Char. The
        /// compare type starts at its enum default.
        /// </summary>
        private string m_sObjectID = string.Empty; // オブジェクトID
        private string m_sCompareData = string.Empty;  // 比較データ
        private EnumCompareDataType m_eDataType = EnumCompareDataType.Char; // データタイプ
        private EnumRelationalOperator m_eCompareType; // 比較型

        #region Property
        /// <summary>
        /// 入力項目ID
        /// </summary>
        public string ObjectID
        {
            get { return m_sObjectID; }
            set
            {
                if (value == m_sObjectID) return;
                m_sObjectID = value;
                NotifyPropertyChanged("ObjectID");
            }
        }


        /// <summary>
        /// 比較方法
        /// </summary>
        public EnumRelationalOperator CompareType
        {
            get { return m_eCompareType; }
            set
            {
                if (value == m_eCompareType) return;
                m_eCompareType = value;
                NotifyPropertyChanged("CompareType");
            }
        }

        /// <summary>
        /// 比較値
        /// </summary>
        public string CompareData
        {
            get { return m_sCompareData; }
            set
            {
                if (value == m_sCompareData) return;
                m_sCompareData = value;
                NotifyPropertyChanged("CompareData");
            }
        }

        /// <summary>
        /// 比較値の型
        /// </summary>
        public EnumCompareDataType DataType
        {
            get { return m_eDataType; }
            set
            {
                if (value == m_eDataType) return;
                m_eDataType = value;
                NotifyPropertyChanged("DataType");
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The object initializer goes through the setters. The result is always a
            // ConditionItem, whatever the runtime type of the source.
            ConditionItem oItem = new ConditionItem()
            {
                ObjectID = this.ObjectID,
                CompareType = this.CompareType,
                CompareData = this.CompareData,
                DataType = this.DataType,
            };
            return oItem;
        }

        #endregion
    }
}
