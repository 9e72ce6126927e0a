/*
 * Holds where input focus goes after printing: a position choice plus, for the specified-item
 * choice, the ID of the target input field. Moving the position away from the specified-item
 * choice clears the field ID. Each change that takes effect calls NotifyPropertyChanged with the
 * property name. Clone copies both values into a fresh instance.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 印刷後のフォーカス移動設定の設定
    /// </summary>
    [Serializable()]
    public class FocusBehaviorAfterPrint : MLDataBase
    {
        /// <summary>
        /// 移動先の位置
        /// </summary>
        private EnumFocusPositionAfterPrint m_eTargetPosition;

        /// <summary>
        /// 移動先の入力欄
        /// </summary>
        private String m_sTargetInputObjectID;

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        public FocusBehaviorAfterPrint()
        {
            this.TargetPosition = EnumFocusPositionAfterPrint.MoveToTop;
            this.TargetInputObjectID = null;
        }

        /// <summary>
        /// 移動先の位置 を取得または設定する値
        /// </summary>
        public EnumFocusPositionAfterPrint TargetPosition
        {
            get
            {
                return m_eTargetPosition;
            }
            set
            {
                // Assigning the current value again does nothing, so there is no notification and
                // TargetInputObjectID is not cleared.
                if (m_eTargetPosition != value)
                {
                    m_eTargetPosition = value;
                    NotifyPropertyChanged("TargetPosition");

                    // 「指定の入力欄」を指定していない場合
                    if (value != EnumFocusPositionAfterPrint.MoveToSpecifiedItem)
                    {
                        // The ID is only kept together with the specified-item position, so any
                        // other position drops it; assigning TargetInputObjectID afterwards still
                        // stores a new ID.
                        TargetInputObjectID = null;
                    }
                }
            }
        }

        /// <summary>
        /// 移動先の入力欄 を取得または設定する値
        /// </summary>
        public String TargetInputObjectID
        {
            get
            {
                return m_sTargetInputObjectID;
            }
            set
            {
                if (m_sTargetInputObjectID != value)
                {
                    m_sTargetInputObjectID = value;
                    NotifyPropertyChanged("TargetInputObjectID");
                }
            }
        }

        /// <summary>
        /// オブジェクトの複製を作成します。
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public override object Clone()
        {
            // The position is assigned before the ID, so the position setter's clearing step runs
            // first and cannot wipe the copied ID.
            FocusBehaviorAfterPrint oItem = new FocusBehaviorAfterPrint()
            {
                TargetPosition = this.TargetPosition,
                TargetInputObjectID = this.TargetInputObjectID
            };
            return oItem;
        }
    }
}
