/*
 * Keeps, for five check-table columns, whether their value and range parts are shown; by default
 * only the first column's value and range are visible. Getters and setters come in three
 * overloads: a column enum is split into an item index and a part type by Library.GetColumnIndex,
 * the index enum is cast to int, and the int overload does the checks and the actual read or
 * write. Clone gives a copy whose array and items are both separate from this one.
 */
namespace TELRIVIA.MLV5.Common.CheckTable.Data
{
    using System.Linq;

    /// <summary>
    /// 列表示選択状態保持
    /// </summary>
    [System.Serializable()]
    public class ColumnSelection : MLDataBase
    {
        /// <summary>
        /// 列表示選択状態
        /// </summary>
        private ColumnSelectionItem[] m_oItems = new ColumnSelectionItem[] { 
                // 取引先コード
                new ColumnSelectionItem(){
                    // Only this first entry starts visible; every other entry starts with value
                    // and range hidden, and no entry sets the condition flag here.
                    IsValueVisibility=true,
                    IsRangeVisibility=true,
                },
                // 取引先コード・漢字
                new ColumnSelectionItem(){
                    IsValueVisibility=false,
                    IsRangeVisibility=false,
                },
                // 品番
                new ColumnSelectionItem(){
                    IsValueVisibility=false,
                    IsRangeVisibility=false,
                },
                // 品番・漢字
                new ColumnSelectionItem(){
                    IsValueVisibility=false,
                    IsRangeVisibility=false,
                },
                // ロット
                new ColumnSelectionItem(){
                    IsValueVisibility=false,
                    IsRangeVisibility=false,
                },
            };

        /// <summary>
        /// 列表示選択状態
        /// </summary>
        public ColumnSelectionItem[] Items
        {
            get
            {
                return this.m_oItems;
            }

            set
            {
                // The check is by reference, so only assigning another array raises the Items
                // notice; flags changed inside the current items through SetColumnVisibility raise
                // no notice here.
                if (value != this.m_oItems)
                {
                    this.m_oItems = value;
                    this.NotifyPropertyChanged("Items");
                }
            }
        }

        /// <summary>
        /// 指定項目の表示取得
        /// </summary>
        /// <param name="Index">表示位置</param>
        /// <param name="Type">取得する情報タイプ</param>
        /// <returns>状態</returns>

        public bool GetColumnVisibility(int Index, EnumCheckTableDataColumnType Type)
        {
            // Index must be below the item count, which is five with the default array; a null
            // array or a too-large index fails with InvalidOperationException rather than an index
            // error.
            if (this.Items == null || this.Items.Count() <= Index)
            {
                throw new System.InvalidOperationException();
            }

            ColumnSelectionItem oItem = this.Items[Index];
            if (oItem == null)
            {
                throw new System.InvalidOperationException();
            }

            // Value and Range read their own flags and Condition reads the condition flag; any
            // other type value is rejected.
            switch (Type)
            {
                case EnumCheckTableDataColumnType.Value:
                    return oItem.IsValueVisibility;
                case EnumCheckTableDataColumnType.Range:
                    return oItem.IsRangeVisibility;
                case EnumCheckTableDataColumnType.Condition:
                    return oItem.IsConditionVIsibility;
                default:
                    throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// 指定項目の表示取得
        /// </summary>
        /// <param name="Index">表示位置</param>
        /// <param name="Type">取得する情報タイプ</param>
        /// <returns>状態</returns>
        public bool GetColumnVisibility(EnumArrayOfCheckTableDataItemIndex Index, EnumCheckTableDataColumnType Type)
        {
            // The enum value is used directly as the array position, so its numeric values must
            // line up with the order of the entries in Items.
            return this.GetColumnVisibility((int)Index, Type);
        }

        /// <summary>
        /// 指定項目の表示取得
        /// </summary>
        /// <param name="Column">表示位置</param>
        /// <returns>状態</returns>
        public bool GetColumnVisibility(EnumCheckTableDataColumn Column)
        {
            EnumArrayOfCheckTableDataItemIndex Index;
            EnumCheckTableDataColumnType Type;
            // The single column value is split into the item index and the part type, which then
            // pass through the same checks as the int overload.
            Library.GetColumnIndex(Column, out Index, out Type);
            return this.GetColumnVisibility(Index, Type);
        }

        /// <summary>
        /// 指定項目の表示状態を変更
        /// </summary>
        /// <param name="Index">表示位置</param>
        /// <param name="Type">取得する情報タイプ</param>
        /// <param name="IsVisible">表示状態</param>
        public void SetColumnVisibility(int Index, EnumCheckTableDataColumnType Type, bool IsVisible)
        {
            if (this.Items == null || this.Items.Count() <= Index)
            {
                throw new System.InvalidOperationException();
            }

            ColumnSelectionItem oItem = this.Items[Index];
            if (oItem == null)
            {
                throw new System.InvalidOperationException();
            }

            // Only Value and Range can be written; Condition falls through to default and throws,
            // so the condition flag cannot be changed through this class.
            switch (Type)
            {
                case EnumCheckTableDataColumnType.Value:
                    oItem.IsValueVisibility = IsVisible;
                    return;
                case EnumCheckTableDataColumnType.Range:
                    oItem.IsRangeVisibility = IsVisible;
                    return;
                case EnumCheckTableDataColumnType.Condition:
                default:
                    throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// 指定項目の表示状態を変更
        /// </summary>
        /// <param name="Index">表示位置</param>
        /// <param name="Type">取得する情報タイプ</param>
        /// <param name="IsVisible">表示状態</param>
        public void SetColumnVisibility(EnumArrayOfCheckTableDataItemIndex Index, EnumCheckTableDataColumnType Type, bool IsVisible)
        {
            this.SetColumnVisibility((int)Index, Type, IsVisible);
        }

        /// <summary>
        /// 指定項目の表示状態を変更
        /// </summary>
        /// <param name="Column">表示位置</param>
        /// <param name="IsVisible">表示状態</param>
        public void SetColumnVisibility(EnumCheckTableDataColumn Column, bool IsVisible)
        {
            EnumArrayOfCheckTableDataItemIndex Index;
            EnumCheckTableDataColumnType Type;
            Library.GetColumnIndex(Column, out Index, out Type);
            this.SetColumnVisibility(Index, Type, IsVisible);
        }

        /// <summary>
        /// コピー生成
        /// </summary>
        /// <returns>全ての情報をコピーしたインスタンスを返す</returns>
        public override object Clone()
        {
            ColumnSelection oRet = new ColumnSelection();
            if (this.Items != null)
            {
                // Array Clone copies only the slots, which still point at this object's items, so
                // the loop replaces each slot with that item's Clone result. Assigning Items here
                // also replaces the default five-entry array the new object was built with.
                oRet.Items = this.Items.Clone() as ColumnSelectionItem[];
                for(var nLoop=0;nLoop<this.Items.Length;nLoop++)
                {
                    oRet.Items[nLoop] = this.Items[nLoop].Clone() as ColumnSelectionItem;
                }
            }
            else
            {
                // A null array is carried over as null instead of keeping the default entries the
                // new object started with.
                oRet.Items = null;
            }
            return oRet;
        }
   }
}
