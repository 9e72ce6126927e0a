/*
 * Describes a colour that can also come from a variable. It stores the colour, a variable flag, a
 * data type, a variable reference kind, a variable number and a runtime variable value. One
 * MLColor field backs both the WPF Color property used for binding and the ColorSerialize property
 * written to XML. PrintColor works out the output colour: when the variable flag is set and a
 * value is present, it tries to parse that value, and otherwise it falls back to the stored
 * colour. Clone gives the copy its own cloned colour and variable number.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    /// <summary>
    /// オブジェクトの色設定クラス
    /// </summary>
    [Serializable]
    public class ObjectColorSettings : MLDataBase
    {
        /// <summary>
        /// 色
        /// </summary>
        private MLColor m_oColor;

        /// <summary>
        /// 変数フラグ
        /// </summary>
        private bool m_bIsVariable;

        /// <summary>
        /// データ種別
        /// </summary>
        private EnumDataType m_eDataType;
        
        /// <summary>
        /// 変数値
        /// </summary>
        private string m_sVariableValue;

        /// <summary>
        /// 変数番号参照種別
        /// </summary>
        private TELRIVIA.MLV5.Common.Variable.EnumVariableReference m_eVariableReference;

        /// <summary>
        /// 変数番号
        /// </summary>
        private TELRIVIA.MLV5.Common.Variable.Data.VariableNumber m_oVariableNumber;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ObjectColorSettings() : base() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ObjectColorSettings(Color oColor) : base() 
        {
            // This constructor leaves the variable number null. The three-argument constructor
            // creates a new VariableNumber.
            this.m_oColor = new MLColor(oColor);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="oColor">色</param>
        public ObjectColorSettings(Color oColor, bool bIsVariable, EnumDataType oDataType) : this() 
        {
            // Calls the parameterless constructor first, then stores the colour, flag and data
            // type and creates an empty variable number.
            this.m_oColor = new MLColor(oColor);
            this.m_bIsVariable = bIsVariable;
            this.m_eDataType = oDataType;
            this.m_oVariableNumber = new VariableNumber();
        }

        /// <summary>
        /// Color
        /// 色
        /// </summary>
        [XmlIgnore]
        public System.Windows.Media.Color Color
        {
            get
            {
                // Color's getter and setter both call GetColor on the backing MLColor. That field
                // must therefore be set, through a colour constructor or ColorSerialize, before
                // Color is used.
                return m_oColor.GetColor();
            }
            set
            {
                Color oBeforeColor = m_oColor.GetColor();

                if (oBeforeColor != value)
                {
                    // A new MLColor is stored only when the colour differs.
                    m_oColor = new MLColor(value);
                }
                
                // The notification is raised even when the colour is unchanged.
                NotifyPropertyChanged("Color");
            }
        }

        /// <summary>
        /// Color
        /// 色
        /// </summary>
        [XmlElement(ElementName = "Color")]
        public MLColor ColorSerialize
        {
            get
            {
                return this.m_oColor;
            }
            set
            {
                // This is the XML-facing setter. It assigns the field directly and raises no
                // notification, unlike Color.
                if (this.m_oColor != value)
                {
                    this.m_oColor = value;
                }
            }
        }
               
        [XmlIgnore]
        public System.Windows.Media.Color PrintColor
        {
            get
            {
                // Computed on every read; there is no cache and no change notification.
                return GetPrintColor();
            }
        }
                
        /// <summary>
        /// 変数か否か
        /// </summary>
        public bool IsVariable
        {
            get { return m_bIsVariable; }
            set
            {
                if (this.m_bIsVariable != value)
                {
                    this.m_bIsVariable = value;

                }
                // The notification is raised even when the flag is unchanged.
                NotifyPropertyChanged("IsVariable");
            }
        }

        /// <summary>
        /// 種別
        /// </summary>
        public EnumDataType DataType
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
        
        [XmlIgnore]
        public string VariableValue
        {
            // Marked XmlIgnore, so this runtime value is not saved; GetPrintColor is the member
            // here that reads it.
            get { return this.m_sVariableValue; }
            set 
            {
                if (value != this.m_sVariableValue)
                {
                    this.m_sVariableValue = value;
                    NotifyPropertyChanged("VariableValue");
                }
            }
        }

        /// <summary>
        /// 変数番号参照種別
        /// </summary>
        public TELRIVIA.MLV5.Common.Variable.EnumVariableReference VariableReference
        {
            get { return this.m_eVariableReference; }
            set
            {
                if (value != this.m_eVariableReference)
                {
                    this.m_eVariableReference = value;
                    NotifyPropertyChanged("VariableReference");
                }
            }
        }

        /// <summary>
        /// 変数番号
        /// </summary>
        public TELRIVIA.MLV5.Common.Variable.Data.VariableNumber VariableNumber
        {
            get { return this.m_oVariableNumber; }
            set
            {
                if (value != this.m_oVariableNumber)
                {
                    this.m_oVariableNumber = value;
                    NotifyPropertyChanged("VariableNumber");
                    // A second notification, VariableName, is raised together with VariableNumber.
                    NotifyPropertyChanged("VariableName");
                }
            }
        }

        /// <summary>
        /// オブジェクトを複写
        /// </summary>
        /// <returns>複写したオブジェクト</returns>
        public override object Clone()
        {
            // The copy is filled mostly through fields rather than setters, so no notifications
            // are raised on it. ColorSerialize's setter raises none either.
            ObjectColorSettings oCloneObject = new ObjectColorSettings();
            if (this.ColorSerialize != null)
            {
                // The colour is cloned rather than shared; a null colour stays null.
                oCloneObject.ColorSerialize = this.ColorSerialize.Clone() as MLColor;
            }
            else
            {
                oCloneObject.ColorSerialize = null;
            }

            oCloneObject.m_bIsVariable = this.IsVariable;
            oCloneObject.m_eDataType = this.DataType;
            oCloneObject.m_eVariableReference = this.VariableReference;

            if (this.VariableNumber != null)
            {
                // The variable number is also cloned rather than shared; a null number stays null.
                oCloneObject.m_oVariableNumber = (this.VariableNumber.Clone()) as VariableNumber;
            }
            else
            {
                oCloneObject.m_oVariableNumber = null;
            }
            oCloneObject.m_sVariableValue = this.VariableValue;

            return oCloneObject;
        }

        /// <summary>
        /// Starts from the stored colour. When the variable flag is set and the variable value is
        /// not null or empty, it makes up to two parse attempts with the WPF ColorConverter. If
        /// both fail, the stored colour is returned.
        /// </summary>
        private System.Windows.Media.Color GetPrintColor()
        {
            object oConverColor = this.Color;
            bool bType = false;

            System.Windows.Media.ColorConverter oColorConverter = new System.Windows.Media.ColorConverter();
            if (this.m_bIsVariable == true)
            {
                if (!string.IsNullOrEmpty(this.m_sVariableValue))
                {
                    try
                    {
                        // First attempt: "#" is added in front of the value. For example, "FF0000"
                        // becomes "#FF0000", which is red, and "80FF0000" becomes a
                        // half-transparent red.
                        oConverColor = oColorConverter.ConvertFromInvariantString("#" + this.m_sVariableValue);
                        bType = true;
                    }
                    catch
                    {
                        bType = false;
                    }

                    if (bType == false)
                    {
                        try
                        {
                            // Second attempt: the value is parsed as given, for example a named
                            // colour such as "Red", after "#Red" fails above. It is skipped when
                            // the value contains "#", so "#FF0000" fails as "##FF0000" and the
                            // stored colour is kept.
                            if (!this.m_sVariableValue.Contains("#"))
                            {
                                oConverColor = oColorConverter.ConvertFromInvariantString(this.m_sVariableValue);
                            }
                        }
                        catch
                        {
                                //何か変換できなかったものは無変換で処理を継続する
                        }
                    }
                }
            }
            // The converter returns a boxed Color, which is unboxed here; the fallback is the
            // boxed stored colour.
            return (System.Windows.Media.Color)oConverColor;
        }
    }
}
