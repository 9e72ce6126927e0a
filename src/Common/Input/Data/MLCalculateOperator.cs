/*
 * Describes one token of a calculation expression: its text, precedence level, token class, the
 * key of the item it refers to, and its start and end positions. The key is either a string or a
 * VariableNumber, and the two XmlElement attributes let the XML serializer write it as an ObjectID
 * or a VariableNumber element. Clone copies everything and deep-copies a VariableNumber key.
 * Compare orders tokens by text and then by precedence.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// As an IComparer&lt;object&gt;, an instance can sort a list of these tokens, but only when
    /// every item compared is an MLCalculateOperator.
    /// </summary>
    [Serializable]
    public class MLCalculateOperator : MLDataBase,IComparer<object>
    {
        #region -- プロパティ定義 --

        /// <summary>
        /// 変換トークン文字列
        /// </summary>
        private string m_sToken;

        /// <summary>
        /// 優先順位レベル
        /// </summary>
        private EnumPrecedence m_ePrecedenceLevel;

        /// <summary>
        /// トークンクラス
        /// </summary>
        private EnumTokenClass m_eTokenClass;

        /// <summary>
        /// ID
        /// </summary>
        private object m_oKey;

        /// <summary>
        /// 開始位置
        /// </summary>
        private int m_nSPos;

        /// <summary>
        /// 終了位置
        /// </summary>
        private int m_nEPos;

        /// <summary>
        /// 変換トークン文字列
        /// </summary>
        public string Token
        {
            get
            {
                return m_sToken;
            }
            set
            {
                if (value != this.m_sToken)
                {
                    this.m_sToken = value;
                    NotifyPropertyChanged("Token");
                }
            }
        }

        /// <summary>
        /// 優先順位レベル
        /// </summary>
        public EnumPrecedence PrecedenceLevel
        {
            get
            {
                return m_ePrecedenceLevel;
            }
            set
            {
                if (value != this.m_ePrecedenceLevel)
                {
                    this.m_ePrecedenceLevel = value;
                    NotifyPropertyChanged("PrecedenceLevel");
                }
            }
        }

        /// <summary>
        /// トークンクラス
        /// </summary>
        public EnumTokenClass TokenClass
        {
            get
            {
                return m_eTokenClass;
            }
            set
            {
                if (value != this.m_eTokenClass)
                {
                    this.m_eTokenClass = value;
                    NotifyPropertyChanged("TokenClass");
                }
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        [XmlElement(ElementName = "ObjectID", Type = typeof(string))]
        [XmlElement(Namespace = "TELRIVIA.MLV5.Common.Variable.Data", ElementName = "VariableNumber", Type = typeof(TELRIVIA.MLV5.Common.Variable.Data.VariableNumber))]
        public object Key
        {
            get
            {
                return m_oKey;
            }
            set
            {
                // The != check on object compares references, so a different but equal string or
                // VariableNumber still counts as a change and notifies.
                if (value != this.m_oKey)
                {
                    this.m_oKey = value;
                    NotifyPropertyChanged("Key");
                }
            }
        }

        /// <summary>
        /// 開始位置
        /// </summary>
        public int SPos
        {
            get
            {
                return m_nSPos;
            }
            set
            {
                if (value != this.m_nSPos)
                {
                    // SPos and EPos are plain integers that Clone copies. They take no part in
                    // Compare.
                    this.m_nSPos = value;
                    NotifyPropertyChanged("SPos");
                }
            }
        }

        /// <summary>
        /// 終了位置
        /// </summary>
        public int EPos
        {
            get
            {
                return m_nEPos;
            }
            set
            {
                if (value != this.m_nEPos)
                {
                    this.m_nEPos = value;
                    NotifyPropertyChanged("EPos");
                }
            }
        }

        #endregion -- プロパティ定義 --.

        /// <summary>
        /// 複製
        /// </summary>
        public override object Clone()
        {
            // Scalar values are copied through the setters. Key is handled below because how it is
            // copied depends on its runtime type.
            MLCalculateOperator oObject = new MLCalculateOperator() 
            { 
                Token = this.Token, 
                PrecedenceLevel = this.PrecedenceLevel, 
                TokenClass = this.TokenClass, 
                SPos = this.SPos, 
                EPos = this.EPos, 
            };

            if (this.Key is string)
            {
                // Strings are immutable, so both objects can share the same instance.
                oObject.Key = this.Key;
            }
            else if (this.Key is TELRIVIA.MLV5.Common.Variable.Data.VariableNumber)
            {
                // A VariableNumber key is cloned so that the copy does not share it with the
                // source.
                oObject.Key = (this.Key as TELRIVIA.MLV5.Common.Variable.Data.VariableNumber).Clone() as TELRIVIA.MLV5.Common.Variable.Data.VariableNumber;
            }
            else
            {
                // A null key, or a key of any other type, becomes null in the clone.
                oObject.Key = null;
            }

            return oObject;
        }

        /// <summary>
        /// コアにより実装されるクラス対応の定義
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            // The casts throw InvalidCastException when an argument is not an MLCalculateOperator.
            // A null x or a null Token on x throws when CompareTo is called, while a null Token on
            // y makes x compare greater.
            MLCalculateOperator oX = (MLCalculateOperator)x;
            MLCalculateOperator oY = (MLCalculateOperator)y;
            // 変換トークン文字列
            if (oX.Token.CompareTo(oY.Token) > 0)
            {
                // String.CompareTo is culture-sensitive, so token order follows the current
                // culture's rules rather than character codes.
                return 1;
            }
            if (oX.Token.CompareTo(oY.Token) < 0)
            {
                return -1;
            }

            // 優先順位レベル
            if (oX.PrecedenceLevel > oY.PrecedenceLevel)
            {
                // Precedence decides only when the tokens are equal, using the enum's underlying
                // values. For example, two tokens with the same text and levels valued 1 and 2
                // compare as -1.
                return 1;
            }
            if (oX.PrecedenceLevel < oY.PrecedenceLevel)
            {
                return -1;
            }

            // Returns 0 when text and precedence match, even if key, class or positions differ, so
            // such tokens count as equal when sorting.
            return 0;
        }
    }
}
