/*
 * Holds a named verification table of data rows, an input type and two comparison flags, and
 * searches the rows for a value. SearchCheckTable right-trims the compare value. It then walks the
 * rows in order and reads from each row the item at the 1-based condition number. Depending on
 * InputType, it compares the value using the string or numeric helpers of LibString, with or
 * without a range. The first row whose comparison agrees with its Equal or NotEqual condition
 * gives Match; otherwise the result is Unmatch. Clone copies the scalar settings and gives the
 * copy its own clone of the rows and the column selection.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.CheckTable.Data
{
	/// <summary>
	/// 検証テーブル
	/// </summary>
	[Serializable]
	public class CheckTable : MLDataBase
	{
		#region 変数

		private string m_sName = string.Empty;
		private EnumInputType m_eInputType = EnumInputType.Char;
		private bool m_bIsMaskCharDisable = false;
		private bool m_bIsEndCharWhiteSpaceTrimmable = false;
		// 検証データ配列
		private ArrayOfDataRow m_oDataRows = new ArrayOfDataRow();
		// 抽出列
		private ColumnSelection m_oColumnSelection = new ColumnSelection();
		#endregion

		#region プロパティ
        /// <summary>
		/// 名前
		/// </summary>
		public string Name
		{
			get { return m_sName; }
			// Like every setter in this class, it stores the value and raises a change
			// notification only when the value differs, so assigning the current value raises no
			// event.
			set { if (value != m_sName) { m_sName = value; this.NotifyPropertyChanged("Name"); } }
		}

		/// <summary>
		/// テーブルタイプ
		/// </summary>
		public EnumInputType InputType
		{
			get { return m_eInputType; }
			set { if (value != m_eInputType) { m_eInputType = value; this.NotifyPropertyChanged("InputType"); } }
		}

		/// <summary>
		/// 未入力部分のマスク文字列との比較（true:行う、false:行わない）
		/// </summary>
		public bool IsMaskCharDisable
		{
			get { return m_bIsMaskCharDisable; }
			set { if (value != m_bIsMaskCharDisable) { m_bIsMaskCharDisable = value; this.NotifyPropertyChanged("IsMaskCharDisable"); } }
		}

		/// <summary>
		/// 入力文字列終端の半角スペースを除去して比較を行う
		/// </summary>
		public bool IsEndCharWhiteSpaceTrimmable
		{
			get { return m_bIsEndCharWhiteSpaceTrimmable; }
			set { if (value != m_bIsEndCharWhiteSpaceTrimmable) { m_bIsEndCharWhiteSpaceTrimmable = value; this.NotifyPropertyChanged("IsEndCharWhiteSpaceTrimmable"); } }
		}

		/// <summary>
		/// 検証データ配列
		/// </summary>
		public ArrayOfDataRow DataRows
		{
			get { return m_oDataRows; }
			set { if (value != m_oDataRows) { m_oDataRows = value; this.NotifyPropertyChanged("DataRows"); } }
		}

		/// <summary>
		/// レコード数
		/// </summary>
		[XmlIgnore]
		public int RecordCount
		{
			get
			{
				int nRecords = 0;
				// DataRows can be set to null, as Clone does when the source has no rows, so the
				// count falls back to 0 instead of throwing.
				if (this.DataRows != null)
				{
					nRecords = this.DataRows.Count;
				}
				return nRecords;
			}
		}

		/// <summary>
		/// 抽出列
		/// </summary>
		public ColumnSelection ColumnSelection
		{
			get { return m_oColumnSelection; }
			set { if (value != m_oColumnSelection) { m_oColumnSelection = value; this.NotifyPropertyChanged("ColumnSelection"); } }
		}
		#endregion

		#region メソッド
		/// <summary>
		/// クローン
		/// </summary>
		/// <returns>クローンオブジェクト</returns>
		public override object Clone()
		{
			CheckTable cloneCheckTable = new CheckTable();
			cloneCheckTable.Name = this.Name;
			cloneCheckTable.InputType = this.InputType;
			cloneCheckTable.IsMaskCharDisable = this.IsMaskCharDisable;
			cloneCheckTable.IsEndCharWhiteSpaceTrimmable = this.IsEndCharWhiteSpaceTrimmable;

			// A null source collection stays null in the copy; otherwise the copy gets its own
			// clone, so editing the copy's rows does not touch this table.
			if (this.DataRows != null) cloneCheckTable.DataRows = this.DataRows.Clone() as ArrayOfDataRow; else cloneCheckTable.DataRows = null;
			if (this.ColumnSelection != null) cloneCheckTable.ColumnSelection = this.ColumnSelection.Clone() as ColumnSelection; else cloneCheckTable.ColumnSelection = null;

			return cloneCheckTable;
		}

		/// <summary>
		/// 照合テーブル検索
		/// </summary>
		/// <param name="nConditionNumber">条件番号</param>
		/// <param name="sCompareValue">比較値</param>
		/// <param name="oByteEncoding">照合テーブル用エンコード</param>
		/// <returns>Match：一致、Unmatch：不一致</returns>
		public EnumSearchResult SearchCheckTable(int nConditionNumber, string sCompareValue, MLEncoding oByteEncoding)
        {
            // 比較文字列がnullでも空文字でもない場合
            if (!string.IsNullOrEmpty(sCompareValue))
            {
                // 入力文字列終端の半角スペースを除去して比較を行う
                sCompareValue = (IsEndCharWhiteSpaceTrimmable) ? sCompareValue.TrimEnd() : sCompareValue.TrimEnd(' ');
            }
			// The value reaching this loop is already right-trimmed: with
			// IsEndCharWhiteSpaceTrimmable true, TrimEnd() removes all trailing whitespace ("AB \t
			// " becomes "AB"); otherwise only half-width spaces go ("AB \t " becomes "AB \t").
			// Rows are tried in order and the first qualifying row decides the result.
			foreach (ArrayOfCheckTableDataItem oDataRow in this.DataRows)
			{
				if (oDataRow == null) continue;

				// 指定条件が無い場合
				if (oDataRow.Count < nConditionNumber) continue;

				// The condition number is 1-based, so nConditionNumber 2 reads index 1; rows with
				// fewer items than the condition number are skipped above.
				CheckTableDataItem oDataItem = oDataRow[nConditionNumber - 1];

				switch (this.InputType)
				{
					case EnumInputType.Char:
						// For character tables an empty or null value ends the whole search as
						// Unmatch at the first usable row, without looking at later rows.
						if (string.IsNullOrEmpty(sCompareValue))
							return EnumSearchResult.Unmatch;

						// 比較範囲なし
						if (string.IsNullOrEmpty(oDataItem.Range))
						{
							// The mask comparison flag is the inverse of IsMaskCharDisable, so the
							// helper receives true while the property is left false.
							bool bResult = LibString.CompareStringEqual(sCompareValue, oDataItem.Value, !this.IsMaskCharDisable, oByteEncoding);
							// && binds tighter than ||, so this is a Match when an Equal item
							// compares true or a NotEqual item compares false.
							if (oDataItem.Condition == EnumCheckTableCondition.Equal && bResult == true
								|| oDataItem.Condition == EnumCheckTableCondition.NotEqual && bResult == false)
							{
								return EnumSearchResult.Match;
							}
						}
						// 比較範囲あり
						else
						{
							bool bResult = LibString.CompareStringWithinRange(sCompareValue, oDataItem.Value, oDataItem.Range, !this.IsMaskCharDisable, oByteEncoding);
							if (oDataItem.Condition == EnumCheckTableCondition.Equal && bResult == true
								|| oDataItem.Condition == EnumCheckTableCondition.NotEqual && bResult == false)
							{
								return EnumSearchResult.Match;
							}
						}
						// When neither condition holds, control leaves the switch and the loop
						// moves on to the next row.
						break;
					// Numeric tables have no empty-value shortcut, so null or empty values are
					// passed on to the numeric helpers as they are.
					case EnumInputType.Numeric:
						// 比較範囲なし
						if (string.IsNullOrEmpty(oDataItem.Range))
						{
							bool bResult = LibString.CompareNumberEqual(sCompareValue, oDataItem.Value, oByteEncoding, true, true);
							if (oDataItem.Condition == EnumCheckTableCondition.Equal && bResult == true
								|| oDataItem.Condition == EnumCheckTableCondition.NotEqual && bResult == false)
							{
								return EnumSearchResult.Match;
							}
						}
						// 比較範囲あり
						else
						{
							bool bResult = LibString.CompareNumberWithinRange(sCompareValue, oDataItem.Value, oDataItem.Range, oByteEncoding, true, true);
							if (oDataItem.Condition == EnumCheckTableCondition.Equal && bResult == true
								|| oDataItem.Condition == EnumCheckTableCondition.NotEqual && bResult == false)
							{
								return EnumSearchResult.Match;
							}
						}
						break;
				}
			}
			// Reached when no row qualified, including the case of an empty row collection.
			return EnumSearchResult.Unmatch;
        }
        #endregion
	}
}
