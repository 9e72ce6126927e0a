/*
 * Keeps an input type and a graphic type as a data object. Each setter raises a change
 * notification through NotifyPropertyChanged only when it stores a different value; setting the
 * current value again raises nothing. Clone copies both values into a new instance through the
 * setters.
 */
using System;
using TELRIVIA.MLV5.Common.Variable;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 字型設定
    /// </summary>
    [Serializable]
    public class InputSettings : MLDataBase
    {
        #region 内部変数
        private EnumVariableInputType m_eInputType = new EnumVariableInputType();
        private EnumGraphicType m_eGraphicType = new EnumGraphicType();
        #endregion

        #region 構築及び消滅

        /// <summary>構築(既定)</summary>
        public InputSettings()
        {

        }

        #endregion

        #region 公開プロパティ

        /// <summary>入力タイプ</summary>
        public EnumVariableInputType InputType
        {
            set
            {
                // Comparing first means that a write of the current value stores nothing and
                // notifies no one.
                if (value != this.m_eInputType)
                {
                    this.m_eInputType = value;
                    this.NotifyPropertyChanged("InputType");
                }
            }
            get
            {
                return this.m_eInputType;
            }
        }

        /// <summary>文字タイプ</summary>
        public EnumGraphicType GraphicType
        {
            set
            {
                if (value != this.m_eGraphicType)
                {
                    this.m_eGraphicType = value;
                    this.NotifyPropertyChanged("GraphicType");
                }
            }
            get
            {
                return this.m_eGraphicType;
            }
        }
        #endregion

        /// <summary>データのコピーを返す</summary>
        public override object Clone()
        {
            // The copy is built through the property setters, so on the new instance a
            // notification fires only for a value that differs from that field's initial value.
            InputSettings p_oDataClone = new InputSettings()
            {
                GraphicType = this.GraphicType,
                InputType = this.InputType
            };
            return p_oDataClone;

        }
        
    }
}
