/*
 * Describes one ODBC condition row. It holds a field name and field type, a relational operator, a
 * compare-target mode, a fixed data string and an object ID. Each property raises PropertyChanged
 * only on a real change. Clone and the static Create write the fields directly, so neither raises
 * notifications on the new instance.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    #region OdbcConditionItem
    /// <summary>
    /// [まとめ]
    /// ・◆ODBCの条件指定欄に関する情報が含まれるクラス
    /// ・外部設定ファイルで設定できない場合はInitialize()で初期設定する
    /// </remarks>
    [Serializable]
    public class OdbcConditionItem : MLDataBase
    {
        #region フィールド

        /// <summary>
        /// Strings start empty and FieldType starts as Char. CompareType and CompareTarget have no
        /// initializer, so they start at their enum's zero value.
        /// </summary>
        private string m_sFieldName = string.Empty;
        private EnumOdbcFieldType m_eFieldType = EnumOdbcFieldType.Char;
        private EnumRelationalOperator m_eCompareType;
        private EnumOdbcCompareTarget m_eCompareTarget;
        private string m_sFixedData = string.Empty;
        private string m_sObjectID = string.Empty;

        #endregion

        #region プロパティ

        /// <summary>フィールド名</summary>
        public string FieldName
        {
            get { return m_sFieldName; }
            set
            {
                // String != compares contents, so assigning an equal string neither stores it nor
                // notifies.
                if (value != m_sFieldName)
                {
                    m_sFieldName = value;
                    NotifyPropertyChanged("FieldName");
                }
            }
        }

        /// <summary>フィールドタイプ</summary>
        public EnumOdbcFieldType FieldType
        {
            get { return m_eFieldType; }
            set
            {
                if (value != m_eFieldType)
                {
                    m_eFieldType = value;
                    NotifyPropertyChanged("FieldType");
                }
            }
        }

        /// <summary>比較タイプ</summary>
        public EnumRelationalOperator CompareType
        {
            get { return m_eCompareType; }
            set
            {
                if (value != m_eCompareType)
                {
                    m_eCompareType = value;
                    NotifyPropertyChanged("CompareType");
                }
            }
        }

        /// <summary>設定方法</summary>
        public EnumOdbcCompareTarget CompareTarget
        {
            get { return m_eCompareTarget; }
            set
            {
                if (value != m_eCompareTarget)
                {
                    m_eCompareTarget = value;
                    NotifyPropertyChanged("CompareTarget");
                }
            }
        }

        /// <summary>固定データ</summary>
        public string FixedData
        {
            get { return m_sFixedData; }
            set
            {
                if (value != m_sFixedData)
                {
                    m_sFixedData = value;
                    NotifyPropertyChanged("FixedData");
                }
            }
        }

        /// <summary>ID</summary>
        public string ObjectID
        {
            get { return m_sObjectID; }
            set
            {
                if (value != m_sObjectID)
                {
                    m_sObjectID = value;
                    NotifyPropertyChanged("ObjectID");
                }
            }
        }
        #endregion

        #region Clone

        /// <summary>
        /// オブジェクトのコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // All six fields are copied; the strings are shared, which is harmless because they
            // are immutable.
            OdbcConditionItem oData = new OdbcConditionItem();
            oData.m_sFieldName = m_sFieldName;
            oData.m_eFieldType = m_eFieldType;
            oData.m_eCompareTarget = m_eCompareTarget;
            oData.m_eCompareType = m_eCompareType;
            oData.m_sFixedData = m_sFixedData;
            oData.m_sObjectID = m_sObjectID;
            return oData;
        }

        /// <summary>
        /// ODBCの条件指定欄情報を生成して返す
        /// </summary>
        /// <param name="sFieldName">フィールド名</param>
        /// <param name="eFieldType">フィールド型</param>
        /// <param name="eCompareType">比較演算子</param>
        /// <param name="eCompareTarget">設定方法</param>
        /// <param name="sFixedData">固定データ</param>
        /// <param name="sObjectID">オブジェクトID</param>
        /// <returns>ODBCの条件指定欄情報</returns>
        public static OdbcConditionItem Create(string sFieldName,
                                               EnumOdbcFieldType eFieldType,
                                               EnumRelationalOperator eCompareType,
                                               EnumOdbcCompareTarget eCompareTarget,
                                               string sFixedData,
                                               string sObjectID)
        {
            // The arguments are stored without null checks, so null strings passed here replace
            // the empty-string defaults with null.
            OdbcConditionItem oData = new OdbcConditionItem();
            oData.m_sFieldName = sFieldName;
            oData.m_eFieldType = eFieldType;
            oData.m_eCompareType = eCompareType;
            oData.m_eCompareTarget = eCompareTarget;
            oData.m_sFixedData = sFixedData;
            oData.m_sObjectID = sObjectID;
            return oData;
        }
        #endregion
    }
    #endregion
}
