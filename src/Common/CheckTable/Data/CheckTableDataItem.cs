/*
 * Holds one value, range and condition entry of a check table. Each setter raises a change
 * notification only when the value actually changes, and Clone copies all three into a new entry.
 */
using System;

namespace TELRIVIA.MLV5.Common.CheckTable.Data
{
	/// <summary>
	/// チェックテーブルの1条件分の値・範囲・条件です。
	/// </summary>
	[Serializable]
	public class CheckTableDataItem : MLDataBase
	{
		/// <summary>
		/// These defaults hold before any value is set: an empty value, an empty range and the
		/// Equal condition.
		/// </summary>
		private string m_sValue = string.Empty;
		private string m_sRange = string.Empty;
		private EnumCheckTableCondition m_eCondition = EnumCheckTableCondition.Equal;

		/// <summary>
		/// 比較値
		/// </summary>
		public string Value
		{
			get { return this.m_sValue; }
			set
			{
				// Assigning the same value again raises nothing.
				if (value != this.m_sValue)
				{
					this.m_sValue = value;
					base.NotifyPropertyChanged("Value");
				}
			}
		}

		/// <summary>
		/// 比較範囲(空なら範囲なし)
		/// </summary>
		public string Range
		{
			get { return this.m_sRange; }
			set
			{
				if (value != this.m_sRange)
				{
					this.m_sRange = value;
					base.NotifyPropertyChanged("Range");
				}
			}
		}

		/// <summary>
		/// 比較条件
		/// </summary>
		public EnumCheckTableCondition Condition
		{
			get { return this.m_eCondition; }
			set
			{
				if (value != this.m_eCondition)
				{
					this.m_eCondition = value;
					base.NotifyPropertyChanged("Condition");
				}
			}
		}

		/// <summary>
		/// クローン作成
		/// </summary>
		public override object Clone()
		{
			// The copy is filled through the setters, so only values that differ from the defaults
			// raise notifications on the new item.
			return new CheckTableDataItem()
			{
				Value = this.Value,
				Range = this.Range,
				Condition = this.Condition
			};
		}
	}
}
