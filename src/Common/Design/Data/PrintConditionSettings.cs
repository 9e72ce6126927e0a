/*
 * Serializable settings for one print condition: the result it reads, the variable reference, the
 * comparison type, the global check file and table names, a VariableNumber and a condition number.
 * Each property raises NotifyPropertyChanged only when the assigned value differs. Defaults come
 * from field initializers: empty names, a new VariableNumber and condition number 1, with the
 * three enums left at their zero value. Clone returns a copy whose VariableNumber is cloned rather
 * than shared.
 */
using System;
using Variable = TELRIVIA.MLV5.Common.Variable;
using VData = TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    [Serializable]
    public class PrintConditionSettings : MLDataBase
    {
        #region フィールド
        /// <summary>結果参照種別</summary>
        private EnumConditionDataType m_eConditionDataType;
        /// <summary>印字条件が指定する参照先</summary>
        private Variable.EnumVariableReference m_eVariableReference;
        /// <summary>印字条件種別</summary>
        private EnumConditionType m_eConditionType;
        /// <summary>Global参照ファイル名称</summary>
        private string m_sGlobalCheckFileName = string.Empty;
        /// <summary>Table参照名称</summary>
        private string m_sCheckTableName = string.Empty;
        /// <summary>比較文字</summary>
        private VData.VariableNumber m_oVariableNumber = new VData.VariableNumber();
        /// <summary>Print条件を管理しているHashtableのKEY。１スタート。</summary>
        private int m_nConditionNumber = 1;
        #endregion

        /// <summary>
        /// ConditionDataType
        /// ：DataQuantity(Wrtieタグ),DataSort(Sortタグ),DataDelete(Deleteタグ),DataUpload(Uploadタグ)
        ///   DataDownload(Donwloadタグ),Data(Dataタグ)
        /// </summary>
        public EnumConditionDataType ConditionDataType
        {
            get { return m_eConditionDataType; }
            set
            {
                if (value != m_eConditionDataType)
                {
                    m_eConditionDataType = value;
                    NotifyPropertyChanged("ConditionDataType");
                }
            }
        }

        /// <summary>
        /// VariableReference
        /// ：None,Counter,GlobalTable,GlobalCheckTable
        /// </summary>
        public Variable.EnumVariableReference VariableReference
        {
            get { return m_eVariableReference; }
            set
            {
                if (value != m_eVariableReference)
                {
                    m_eVariableReference = value;
                    NotifyPropertyChanged("VariableReference");
                }
            }
        }

        /// <summary>
        /// VariableNumber
        /// ：比較文字
        /// </summary>
        public VData.VariableNumber VariableNumber
        {
            get { return m_oVariableNumber; }
            set
            {
                if (value != m_oVariableNumber)
                {
                    m_oVariableNumber = value;
                    NotifyPropertyChanged("VariableNumber");
                }
            }
        }

        /// <summary>
        /// ConditionType
        /// ：None,Equal,NotEqual,LessThan,LessThanEqual,GreaterThan,GreaterThanEqual,Between,NotBetween
        /// </summary>
        public EnumConditionType ConditionType
        {
            get { return m_eConditionType; }
            set
            {
                if (value != m_eConditionType)
                {
                    m_eConditionType = value;
                    NotifyPropertyChanged("ConditionType");
                }
            }
        }

        /// <summary>
        /// GlobalCheckFileName
        /// </summary>
        public string GlobalCheckFileName
        {
            get { return m_sGlobalCheckFileName; }
            set
            {
                if (value != m_sGlobalCheckFileName)
                {
                    m_sGlobalCheckFileName = value;
                    NotifyPropertyChanged("GlobalCheckFileName");
                }
            }
        }

        /// <summary>
        /// CheckTableName
        /// </summary>
        public string CheckTableName
        {
            get { return m_sCheckTableName; }
            set
            {
                if (value != m_sCheckTableName)
                {
                    m_sCheckTableName = value;
                    NotifyPropertyChanged("CheckTableName");
                }
            }
        }

        /// <summary>
        /// ConditionNumber
        /// </summary>
        public int ConditionNumber
        {
            // The setter accepts any int and performs no range check, even though the field starts
            // at 1.
            get { return m_nConditionNumber; }
            set
            {
                if (value != m_nConditionNumber)
                {
                    m_nConditionNumber = value;
                    NotifyPropertyChanged("ConditionNumber");
                }
            }
        }

        public override object Clone()
        {
            // The constructor's field initializer gives the copy its own VariableNumber, which the
            // steps below either replace with a clone or clear.
            PrintConditionSettings oNewItem = new PrintConditionSettings();
            // The copy's backing fields are assigned directly instead of through the properties,
            // so building the copy raises no change notifications.
            oNewItem.m_eConditionDataType = this.ConditionDataType;
            oNewItem.m_eVariableReference = this.VariableReference;
            oNewItem.m_eConditionType = this.ConditionType;
            oNewItem.m_sGlobalCheckFileName = this.GlobalCheckFileName;
            oNewItem.m_sCheckTableName = this.CheckTableName;
            oNewItem.m_nConditionNumber = this.ConditionNumber;

            // VariableNumber
            if (this.VariableNumber != null)
            {
                // The as cast yields null if Clone returns a type other than VariableNumber.
                oNewItem.m_oVariableNumber = this.VariableNumber.Clone() as VData.VariableNumber;
            }
            else
            {
                // A null source value gives the copy a null VariableNumber instead of the default
                // new instance.
                oNewItem.m_oVariableNumber = null;
            }

            return oNewItem;
        }
    }
}
