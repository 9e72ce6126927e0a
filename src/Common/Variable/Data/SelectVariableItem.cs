/*
 * Pairs a VariableItem with an EnumVariableReference that records whether it came from Reference
 * or BrowsingHistory, plus an IsNew flag. Setters raise PropertyChanged only on a real change. The
 * two-argument constructor stores a Clone of the given item rather than the caller's instance, and
 * Clone copies the item the same way.
 */
namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 共有変数・挿入変数からの参照タイプ
    /// </summary>
    public enum EnumVariableReference
    {
        Reference,
        BrowsingHistory
    }

    public class SelectVariableItem : MLV5.Common.MLDataBase
    {
        #region メンバ変数

        /// <summary>
        /// 参照タイプ
        /// </summary>
        private EnumVariableReference m_eVariableReference = EnumVariableReference.Reference;

        /// <summary>
        /// 変数アイテム
        /// </summary>
        private VariableItem m_oVariableItem = null;

        /// <summary>
        /// ダイアログの再オープン時に選択を保存するために追加したフラグ。新規作成であるか否か
        /// </summary>
        private bool m_bIsNew = false;

        #endregion

        #region プロパティ

        /// <summary>
        /// 参照タイプを取得、設定します。
        /// </summary>
        public EnumVariableReference VariableReference
        {
            get { return this.m_eVariableReference; }
            set
            {
                if (value != this.m_eVariableReference)
                {
                    this.m_eVariableReference = value;
                    this.NotifyPropertyChanged("VariableReference");
                }
            }
        }

        /// <summary>
        /// 変数アイテムを取得、設定します。
        /// </summary>
        public VariableItem VariableItem
        {
            get { return this.m_oVariableItem; }
            set
            {
                if (value != this.m_oVariableItem)
                {
                    this.m_oVariableItem = value;
                    this.NotifyPropertyChanged("VariableItem");
                }
            }
        }

        /// <summary>
        /// ダイアログの再オープン時に選択を保存するために追加したフラグ。新規作成であるか否かを取得または設定します。
        /// </summary>
        public bool IsNew
        {
            get
            {
                return this.m_bIsNew;
            }
            set
            {
                if (value != this.m_bIsNew)
                {
                    this.m_bIsNew = value;
                    this.NotifyPropertyChanged("IsNew");
                }
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eVariableReference">参照タイプ</param>
        /// <param name="oVariableItem">変数アイテム</param>
        public SelectVariableItem(EnumVariableReference eVariableReference, VariableItem oVariableItem)
        {
            // Keeps null when no item is given. Otherwise it stores only the copy made by
            // VariableItem.Clone, and as yields null if that copy is not a VariableItem.
            this.m_eVariableReference = eVariableReference;
            this.m_oVariableItem = null;
            if (oVariableItem != null)
            {
                this.m_oVariableItem = oVariableItem.Clone() as VariableItem;
            }

            // IsNew starts false for this constructor, the same as the field default.
            m_bIsNew = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectVariableItem()
        {
        }

        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクトのコピーを作成する。
        /// </summary>
        /// <returns> 自分自身のコピー </returns>
        public override object Clone()
        {
            // The reference type and IsNew are written to the fields directly, without
            // notifications, while VariableItem goes through its setter; a null item stays null.
            SelectVariableItem oSelectVariableItem = new SelectVariableItem();
            oSelectVariableItem.m_eVariableReference = this.VariableReference;
            oSelectVariableItem.m_bIsNew = m_bIsNew;
            if (this.VariableItem != null)
            {
                oSelectVariableItem.VariableItem = this.VariableItem.Clone() as VariableItem;
            }
            else
            {
                oSelectVariableItem.VariableItem = null;
            }

            return oSelectVariableItem;
        }

        #endregion
    }
}
