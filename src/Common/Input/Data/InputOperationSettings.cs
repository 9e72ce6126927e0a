/*
 * Groups four input-operation options: two enum choices for initial values and two flags, for
 * input checking and full focus movement. Each setter stores a new value and calls
 * NotifyPropertyChanged with the property name only when the value differs from the stored one.
 * Clone copies all four values into a new instance.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 入力操作設定
    /// </summary>
    [Serializable()]
    public class InputOperationSettings : MLDataBase
    {
        /// <summary>
        /// 入力仕様
        /// </summary>
        private EnumInitialValueHead m_eInitialValueHead;

        /// <summary>
        /// 入力行
        /// </summary>
        private EnumInitialValueRow m_eInitialValueRow;

        /// <summary>
        /// 入力チェック
        /// </summary>
        private bool m_bIsInputCheck = true;

        /// <summary>
        /// フルフォーカス移動
        /// </summary>
        private bool m_bIsFullFocusMove;

        /// <summary>
        /// 入力仕様を取得または設定する値
        /// </summary>
        public EnumInitialValueHead InitialValueHead
        {
            get
            {
                return m_eInitialValueHead;
            }
            set
            {
                // An equal value returns without storing or notifying, so rebinding the same
                // choice is silent.
                if (value != m_eInitialValueHead)
                {
                    m_eInitialValueHead = value;
                    NotifyPropertyChanged("InitialValueHead");
                }
            }
        }

        /// <summary>
        /// 入力行を取得または設定する値
        /// </summary>
        public EnumInitialValueRow InitialValueRow
        {
            get
            {
                return m_eInitialValueRow;
            }
            set
            {
                if (value != m_eInitialValueRow)
                {
                    m_eInitialValueRow = value;
                    NotifyPropertyChanged("InitialValueRow");
                }
            }
        }

        /// <summary>
        /// 入力チェックを取得または設定する値
        /// </summary>
        public bool IsInputCheck
        {
            get
            {
                // The backing field starts as true, so a new instance has input checking on until
                // it is set to false; the other three members start at their type defaults.
                return m_bIsInputCheck;
            }
            set
            {
                if (value != m_bIsInputCheck)
                {
                    m_bIsInputCheck = value;
                    NotifyPropertyChanged("IsInputCheck");
                }
            }
        }

        /// <summary>
        /// フルフォーカス移動を取得または設定する値
        /// </summary>
        public bool IsFullFocusMove
        {
            get
            {
                return m_bIsFullFocusMove;
            }
            set
            {
                if (value != m_bIsFullFocusMove)
                {
                    m_bIsFullFocusMove = value;
                    NotifyPropertyChanged("IsFullFocusMove");
                }
            }
        }

        /// <summary>
        /// オブジェクトの複製を作成します。
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public override object Clone()
        {
            // The copy goes through the setters of a fresh instance, so a setter notifies only
            // where the copied value differs from the starting value; for example, IsInputCheck
            // true raises nothing, while false raises one notification on the copy.
            InputOperationSettings oItem = new InputOperationSettings()
            {
                InitialValueHead = this.InitialValueHead,
                InitialValueRow = this.InitialValueRow,
                IsFullFocusMove = this.IsFullFocusMove,
                IsInputCheck = this.IsInputCheck
            };
            return oItem;
        }
    }
}
