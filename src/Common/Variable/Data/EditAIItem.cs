/*
 * Describes one AI edit entry: an AI number item, a value type that chooses between a fixed and a
 * variable value, and the origin items for the AI number and the index. Each setter raises
 * notification only when the new value differs. Length adds the length of the AI number item to
 * the length of whichever value the type selects. Clone deep-copies every VariableItem and keeps
 * nulls as null.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// AI加工定義クラス
    /// </summary>
    [Serializable]
    public class EditAIItem : MLDataBase
    {
        /// <summary>
        /// AI番号
        /// </summary>
        private VariableItem m_oAISetting;
        /// <summary>
        /// データタイプ
        /// </summary>
        private EnumAIValueType m_eValueType;

        /// <summary>
        /// Only Fix is created up front, as a Fix-type VariableItem. AISetting, Variable and both
        /// origin items start null, and the value type starts at the enum's zero value.
        /// </summary>
        private VariableItem m_oFix = new VariableItem(EnumVariableType.Fix);

        /// <summary>
        /// 変数ID
        /// </summary>
        private VariableItem m_oVariable;
        /// <summary>
        /// 変数元のAI番号
        /// </summary>
        private VariableItem m_oOrgAIVariable;
        /// <summary>
        /// 変数元のインデックス
        /// </summary>
        private VariableItem m_oOrgDataVariable;

        /// <summary>
        /// AI番号
        /// </summary>
        public VariableItem AISetting
        {
            get 
            {
                return m_oAISetting; 
            }
            set 
            {
                if (value != m_oAISetting)
                {
                    m_oAISetting = value; 
                    NotifyPropertyChanged("AISetting");
                }
            }
        }

        /// <summary>
        /// データタイプ
        /// </summary>
        public EnumAIValueType ValueType
        {
            get 
            { 
                return m_eValueType; 
            }
            set 
            {
                if (value != m_eValueType)
                {
                    m_eValueType = value; 
                    NotifyPropertyChanged("ValueType");
                }
            }
        }

        /// <summary>
        /// 固定値
        /// </summary>
        public VariableItem Fix
        {
            get 
            {
                return m_oFix;
            }
            set
            {
                if (value != m_oFix)
                {
                    m_oFix = value;
                    NotifyPropertyChanged("Fix");
                }
            }
        }

        /// <summary>
        /// 変数の値
        /// </summary>
        public VariableItem Variable
        {
            get 
            {
                return m_oVariable;
            }
            set
            {
                if (value != m_oVariable)
                {
                    m_oVariable = value;
                    NotifyPropertyChanged("Variable");
                }
            }
        }

        /// <summary>
        /// 変数元のAI番号
        /// </summary>
        /// <remarks>
        /// 固定値を入力したかったのだが、
        /// 固定値では、インデックスを参照できない・・・・と思う。
        /// しようがないので、AI番号での指定に対応させる場合、
        /// 固定値指定という形は取らずに、
        /// 変数ID用のAI番号を用意して、そこに書き込むことにした。
        /// これは、既存のままなので、変数ID用のEditAIItemでエラーはかかないと思う。
        /// （入力補助用スクリプトの時にどう処理するかは未確認だが、
        ///  なにも考えていない。）
        /// </remarks>
        public VariableItem OrgAIVariable
        {
            get 
            {
                return m_oOrgAIVariable;
            }
            set
            {
                if (value != m_oOrgAIVariable)
                {
                    m_oOrgAIVariable = value;
                    NotifyPropertyChanged("OrgAIVariable");
                }
            }
        }

        /// <summary>
        /// 変数元のインデックス
        /// </summary>
        public VariableItem OrgDataVariable
        {
            get 
            {
                return m_oOrgDataVariable;
            }
            set
            {
                if (value != m_oOrgDataVariable)
                {
                    m_oOrgDataVariable = value;
                    NotifyPropertyChanged("OrgDataVariable");
                }
            }
        }

        /// <summary>
        /// 文字数（文字列のみ）
        /// </summary>
        [XmlIgnore]
        public int Length
        {
            // Length is computed on every read and is left out of XML serialization. The origin
            // items never count toward it.
            get
            {
                int nRet = 0;
                if (this.AISetting != null)
                {
                    nRet += this.AISetting.Length;
                }
                // Only Fixed and Variable add a value length; any other type counts just the AI
                // number. For example, an AI number of length 2 with a fixed value of length 6
                // gives 8. A null item adds 0.
                switch (this.ValueType)
                {
                    case EnumAIValueType.Fixed:
                        if (this.Fix != null)
                        {
                            nRet += this.Fix.Length;
                        }
                        break;
                    case EnumAIValueType.Variable:
                        if (this.Variable != null)
                        {
                            nRet += this.Variable.Length;
                        }
                        break;
                }

                return nRet;
            }
        }

        #region IMLData メンバ

        /// <summary>
        /// 作成された新規オブジェクト。
        /// </summary>
        /// <returns>コピー</returns>
        public override object Clone()
        {
            EditAIItem oNewObject = new EditAIItem();

            // The value type is copied first; each item below is set to a fresh clone or to null.
            oNewObject.ValueType = this.ValueType;

            if (this.AISetting != null)
            {
                oNewObject.AISetting = this.AISetting.Clone() as VariableItem;
            }
            else
            {
                oNewObject.AISetting = null;
            }

            if (this.Fix != null)
            {
                oNewObject.Fix = this.Fix.Clone() as VariableItem;
            }
            else
            {
                // A null Fix in the source replaces the Fix item the new instance started with, so
                // the copy matches exactly.
                oNewObject.Fix = null;
            }

            if (this.Variable != null)
            {
                oNewObject.Variable = this.Variable.Clone() as VariableItem;
            }
            else
            {
                oNewObject.Variable = null;
            }

            if (this.OrgAIVariable != null)
            {
                oNewObject.OrgAIVariable = this.OrgAIVariable.Clone() as VariableItem;
            }
            else
            {
                oNewObject.OrgAIVariable = null;
            }

            if (this.OrgDataVariable != null)
            {
                oNewObject.OrgDataVariable = this.OrgDataVariable.Clone() as VariableItem;
            }
            else
            {
                oNewObject.OrgDataVariable = null;
            }

            // The copy shares no VariableItem with the source, so editing one does not affect the
            // other.
            return oNewObject;

        }
        #endregion
    }
}
