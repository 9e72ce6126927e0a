/*
 * Describes one part of a check digit input: a type, fixed text, a variable number, and a start
 * and end digit position. Setters store a value and notify only on a change. New instances start
 * with empty fixed text, a VariableNumber of 0/0, and both positions at 1. Clone copies the scalar
 * values and makes its own copy of the variable number.
 */
using System;
using TELRIVIA.MLV5.Common.Input;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// チェックデジット作成データ
    /// </summary>
    [Serializable()]
    public class CheckDigitItemVariable : MLDataBase
    {
        /// <summary>
        /// 種別
        /// </summary>
        private EnumCheckDigitItemType m_eItemType;
        /// <summary>
        /// 固定文字
        /// </summary>
        private string m_sFixedData = string.Empty;
        /// <summary>
        /// 変数番号
        /// </summary>
        private VariableNumber m_oNumber = new VariableNumber() { Number = 0, Child = 0 };
        /// <summary>
        /// 開始桁
        /// </summary>
        private int m_nStartPos = 1;
        /// <summary>
        /// 終了桁
        /// </summary>
        private int m_nEndPos = 1;

        /// <summary>
        /// 種別を取得または設定する値
        /// </summary>
        public EnumCheckDigitItemType ItemType
        {
            get
            {
                return m_eItemType;
            }
            set
            {
                if (value != m_eItemType)
                {
                    m_eItemType = value;
                    NotifyPropertyChanged("ItemType");
                }
            }
        }

        /// <summary>
        /// 固定文字を取得または設定する値
        /// </summary>
        public string FixedData
        {
            get
            {
                return m_sFixedData;
            }
            set
            {
                if (value != m_sFixedData)
                {
                    m_sFixedData = value;
                    NotifyPropertyChanged("FixedData");
                }
            }
        }

        /// <summary>
        /// 変数番号を取得または設定する値
        /// </summary>
        public VariableNumber Number
        {
            get
            {
                return m_oNumber;
            }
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
        /// 開始桁を取得または設定する値
        /// </summary>
        public int StartPos
        {
            get
            {
                return m_nStartPos;
            }
            set
            {
                // Any int is accepted, and the two positions are not kept in order here, so
                // StartPos 5 with EndPos 1 is stored as given.
                if (value != m_nStartPos)
                {
                    m_nStartPos = value;
                    NotifyPropertyChanged("StartPos");
                }
            }
        }

        /// <summary>
        /// 終了桁を取得または設定する値
        /// </summary>
        public int EndPos
        {
            get
            {
                return m_nEndPos;
            }
            set
            {
                if (value != m_nEndPos)
                {
                    m_nEndPos = value;
                    NotifyPropertyChanged("EndPos");
                }
            }
        }

        /// <summary>
        /// オブジェクトの複製を作成します。
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public override object Clone()
        {
            // The scalar values are copied through the setters of a fresh instance whose positions
            // start at 1, so copying StartPos 1 raises no notification, while StartPos 3 raises
            // one.
            CheckDigitItemVariable oItem = new CheckDigitItemVariable()
            {
                EndPos = this.EndPos,
                FixedData = this.FixedData,
                ItemType = this.ItemType,
                StartPos = this.StartPos
            };
            // Cloning the number keeps the source and the copy from sharing one VariableNumber
            // object.
            if (this.Number != null)
            {
                oItem.Number = this.Number.Clone() as VariableNumber;
            }
            else
            {
                // The fresh instance already holds a 0/0 number from its field initializer, so
                // null is assigned explicitly to match a source whose number is null.
                oItem.Number = null;
            }
            return oItem;
        }
    }
}
