/*
 * Holds which table data columns are shown. Three single flags cover the conversion value,
 * conversion range and search condition columns, and a flag array covers the judgment value
 * columns. GetColumnVisibility and SetColumnVisibility each have two overloads: the
 * EnumTableDataColumn one routes the three single columns to their properties and sends ValueA
 * through ValueJ to the EnumTableCell one, which indexes the array by the cell's integer value.
 * Property setters raise change notification only when the value differs, and Clone returns a copy
 * whose flag array is independent of the original's.
 */
using System;
using TELRIVIA.MLV5.Common.Variable.Data;


namespace TELRIVIA.MLV5.Common.Table.Data
{
    /// <summary>
    /// 列の表示/非表示操作クラス
    /// </summary>
    [Serializable]
    public class ColumnSelection : MLDataBase
    {
        #region プロパティ

        /// <summary>
        /// 変換データ列を表示するかどうか
        /// </summary>
        public Boolean IsConvValueVisibility
        {
            get { return m_bIsConvValueVisibility; }
            set
            {
                if (value != m_bIsConvValueVisibility)
                {
                    m_bIsConvValueVisibility = value;
                    NotifyPropertyChanged("IsConvValueVisibility");
                }
            }
        }

        /// <summary>
        /// 変換範囲列を表示するかどうか
        /// </summary>
        public Boolean IsConvRangeVisibility
        {
            get { return m_bIsConvRangeVisibility; }
            set
            {
                if (value != m_bIsConvRangeVisibility)
                {
                    m_bIsConvRangeVisibility = value;
                    NotifyPropertyChanged("IsConvRangeVisibility");
                }
            }
        }

        /// <summary>
        /// 検索条件列を表示するかどうか
        /// </summary>
        public Boolean IsConditionVisibility
        {
            get { return m_bIsConditionVisibility; }
            set
            {
                if (value != m_bIsConditionVisibility)
                {
                    m_bIsConditionVisibility = value;
                    NotifyPropertyChanged("IsConditionVisibility");
                }
            }
        }

        /// <summary>
        /// 判別値の列を表示するかどうか
        /// </summary>
        public Boolean[] IsValueVisibility
        {
            get { return m_bIsValueVisibility; }
            set
            {
                // Compares array references, not contents. Assigning a different array with equal
                // flags still notifies, while changing an element in place never passes through
                // this setter.
                if (value != m_bIsValueVisibility)
                {
                    m_bIsValueVisibility = value;
                    NotifyPropertyChanged("IsValueVisibility");
                }
            }
        }

        private Boolean m_bIsConvValueVisibility = true;//変換データ列を表示するかどうか
        private Boolean m_bIsConvRangeVisibility = true;//変換範囲列を表示するかどうか
        private Boolean m_bIsConditionVisibility = true;//検索条件列を表示するかどうか
        /// <summary>
        /// Ten entries, one per value column; by default the first five are shown and the last five
        /// hidden.
        /// </summary>
        private Boolean[] m_bIsValueVisibility = new Boolean[] { true, true, true, true, true, false, false, false, false, false };//判別値の列を表示するかどうか

        #endregion /プロパティ


        #region 列選択クラスメソッド

        /// <summary>
        /// 列選択クラスをコピー
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The three flags are copied by value through the property setters.
            ColumnSelection Settings = new ColumnSelection()
            {
                IsConvRangeVisibility = this.IsConvRangeVisibility,
                IsConvValueVisibility = this.IsConvValueVisibility,
                IsConditionVisibility = this.IsConditionVisibility
            };
            // The array is cloned so that toggling a column on the copy does not change the
            // original; because the elements are bool, this shallow clone is a full copy.
            if (this.IsValueVisibility != null)
            {
                Settings.IsValueVisibility = this.IsValueVisibility.Clone() as bool[];
            }
            else
            {
                Settings.IsValueVisibility = null;
            }
            return Settings;
        }

        /// <summary>
        /// テーブルデータ列の列表示設定を取得する。
        /// </summary>
        /// <param name="Column">列</param>
        /// <returns>列表示設定</returns>
        public Boolean GetColumnVisibility(EnumTableDataColumn Column)
        {
            // ValueA to ValueJ map to cells A to J. Any other column value throws
            // InvalidOperationException rather than returning a default.
            switch (Column)
            {
                case EnumTableDataColumn.ConversionValue:
                    return this.IsConvValueVisibility;
                case EnumTableDataColumn.ConversionRange:
                    return this.IsConvRangeVisibility;
                case EnumTableDataColumn.Condition:
                    return this.IsConditionVisibility;
                case EnumTableDataColumn.ValueA:
                    return this.GetColumnVisibility(EnumTableCell.A);
                case EnumTableDataColumn.ValueB:
                    return this.GetColumnVisibility(EnumTableCell.B);
                case EnumTableDataColumn.ValueC:
                    return this.GetColumnVisibility(EnumTableCell.C);
                case EnumTableDataColumn.ValueD:
                    return this.GetColumnVisibility(EnumTableCell.D);
                case EnumTableDataColumn.ValueE:
                    return this.GetColumnVisibility(EnumTableCell.E);
                case EnumTableDataColumn.ValueF:
                    return this.GetColumnVisibility(EnumTableCell.F);
                case EnumTableDataColumn.ValueG:
                    return this.GetColumnVisibility(EnumTableCell.G);
                case EnumTableDataColumn.ValueH:
                    return this.GetColumnVisibility(EnumTableCell.H);
                case EnumTableDataColumn.ValueI:
                    return this.GetColumnVisibility(EnumTableCell.I);
                case EnumTableDataColumn.ValueJ:
                    return this.GetColumnVisibility(EnumTableCell.J);
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 判別値列の列表示設定を取得する。
        /// </summary>
        /// <param name="Column">列</param>
        /// <returns>列表示設定</returns>
        public Boolean GetColumnVisibility(EnumTableCell Column)
        {
            // Throws InvalidOperationException when the array is null, or when the cell's integer
            // value is negative or not below the array length; with the default ten-entry array,
            // indices 0 to 9 are accepted.
            if ((this.IsValueVisibility == null) || ((int)Column < 0) || (this.IsValueVisibility.Length <= (int)Column))
            {
                throw new InvalidOperationException();
            }
            return this.IsValueVisibility[(int)Column];
        }

        /// <summary>
        /// テーブルデータ列の列表示設定を設定する。
        /// </summary>
        /// <param name="Column">列</param>
        /// <param name="IsVisible">列表示フラグ</param>
        public void SetColumnVisibility(EnumTableDataColumn Column, Boolean IsVisible)
        {
            // Mirrors GetColumnVisibility: the three single columns go through their notifying
            // setters, and the value columns go to the EnumTableCell overload.
            switch (Column)
            {
                case EnumTableDataColumn.ConversionValue:
                    this.IsConvValueVisibility = IsVisible;
                    break;
                case EnumTableDataColumn.ConversionRange:
                    this.IsConvRangeVisibility = IsVisible;
                    break;
                case EnumTableDataColumn.Condition:
                    this.IsConditionVisibility = IsVisible;
                    break;
                case EnumTableDataColumn.ValueA:
                    this.SetColumnVisibility(EnumTableCell.A, IsVisible);
                    break;
                case EnumTableDataColumn.ValueB:
                    this.SetColumnVisibility(EnumTableCell.B, IsVisible);
                    break;
                case EnumTableDataColumn.ValueC:
                    this.SetColumnVisibility(EnumTableCell.C, IsVisible);
                    break;
                case EnumTableDataColumn.ValueD:
                    this.SetColumnVisibility(EnumTableCell.D, IsVisible);
                    break;
                case EnumTableDataColumn.ValueE:
                    this.SetColumnVisibility(EnumTableCell.E, IsVisible);
                    break;
                case EnumTableDataColumn.ValueF:
                    this.SetColumnVisibility(EnumTableCell.F, IsVisible);
                    break;
                case EnumTableDataColumn.ValueG:
                    this.SetColumnVisibility(EnumTableCell.G, IsVisible);
                    break;
                case EnumTableDataColumn.ValueH:
                    this.SetColumnVisibility(EnumTableCell.H, IsVisible);
                    break;
                case EnumTableDataColumn.ValueI:
                    this.SetColumnVisibility(EnumTableCell.I, IsVisible);
                    break;
                case EnumTableDataColumn.ValueJ:
                    this.SetColumnVisibility(EnumTableCell.J, IsVisible);
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 判別値列の列表示設定を設定する。
        /// </summary>
        /// <param name="Column">列</param>
        /// <param name="IsVisible">列表示フラグ</param>
        public void SetColumnVisibility(EnumTableCell Column, Boolean IsVisible)
        {
            // Uses the same bounds rule as the getter, so a null array or an out-of-range cell
            // throws before any write.
            if ((this.IsValueVisibility == null) || ((int)Column < 0) || (this.IsValueVisibility.Length <= (int)Column))
            {
                throw new InvalidOperationException();
            }

            // Writes the element in place, so no IsValueVisibility change notification follows
            // this write.
            this.IsValueVisibility[(int)Column] = IsVisible;
        }

        #endregion 列選択クラスメソッド
    }
}
