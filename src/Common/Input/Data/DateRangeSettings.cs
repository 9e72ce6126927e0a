/*
 * Describes a date range relative to a chosen base date, with optional lower and upper bounds.
 * Each bound is switched by its own flag and given as a DateOffsetSettings offset. Setters notify
 * only on change. Clone deep-copies the two offset objects, so the copy can be edited without
 * touching the source.
 */
namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// 日付範囲設定クラス
	/// </summary>
	[System.Serializable]
	public class DateRangeSettings : MLDataBase
	{
		#region フィールド
		/// <summary>
		/// 加減算基準日
		/// </summary>
		private EnumTargetDateRange m_eTargetDate = EnumTargetDateRange.Base;

		/// <summary>
		/// 下限値を持つか
		/// </summary>
		private bool m_bIsLower = false;

		/// <summary>
		/// 下限値
		/// </summary>
		private DateOffsetSettings m_oLowerDateOffset = null;

		/// <summary>
		/// 上限値を持つか
		/// </summary>
		private bool m_bIsUpper = false;

		/// <summary>
		/// 上限値
		/// </summary>
		private DateOffsetSettings m_oUpperDateOffset = null;
		#endregion // フィールド

		#region プロパティ
		/// <summary>
		/// 加減算基準日を取得または設定する
		/// </summary>
		public EnumTargetDateRange TargetDate
		{
			get
			{
				return m_eTargetDate;
			}
			set
			{
				if (value != m_eTargetDate)
				{
					m_eTargetDate = value;
					NotifyPropertyChanged("TargetDate");
				}
			}
		}

		/// <summary>
		/// 下限値を持つかを取得または設定する
		/// </summary>
		public bool IsLower
		{
			get
			{
				return m_bIsLower;
			}
			set
			{
				// IsLower and LowerDateOffset are independent: setting the flag neither creates
				// nor clears the offset, so a true flag can sit beside a null offset.
				if (value != m_bIsLower)
				{
					m_bIsLower = value;
					NotifyPropertyChanged("IsLower");
				}
			}
		}

		/// <summary>
		/// 下限値を取得または設定する
		/// </summary>
		public DateOffsetSettings LowerDateOffset
		{
			get
			{
				return m_oLowerDateOffset;
			}
			set
			{
				// This compares references, not contents, so assigning a different object with
				// equal values still notifies.
				if (value != m_oLowerDateOffset)
				{
					m_oLowerDateOffset = value;
					NotifyPropertyChanged("LowerDateOffset");
				}
			}
		}

		/// <summary>
		/// 上限値を持つかを取得または設定する
		/// </summary>
		public bool IsUpper
		{
			get
			{
				return m_bIsUpper;
			}
			set
			{
				if (value != m_bIsUpper)
				{
					m_bIsUpper = value;
					NotifyPropertyChanged("IsUpper");
				}
			}
		}

		/// <summary>
		/// 上限値を取得または設定する
		/// </summary>
		public DateOffsetSettings UpperDateOffset
		{
			get
			{
				return m_oUpperDateOffset;
			}
			set
			{
				if (value != m_oUpperDateOffset)
				{
					m_oUpperDateOffset = value;
					NotifyPropertyChanged("UpperDateOffset");
				}
			}
		}
		#endregion // プロパティ

		#region メソッド
		/// <summary>
		/// IClonable.Clone()インターフェースの実装
		/// </summary>
		/// <returns>IClonableを実装した本クラスのオブジェクト</returns>
		public override object Clone()
		{
			// フィールドのクローンを作成する
			DateRangeSettings settings = new DateRangeSettings
			{
				TargetDate = this.TargetDate,
				IsLower = this.IsLower,
				IsUpper = this.IsUpper
			};
			if (this.LowerDateOffset != null)
			{
				// The offset is cloned through its own Clone, and the as cast yields null if that
				// Clone returns some other type.
				settings.LowerDateOffset = this.LowerDateOffset.Clone() as DateOffsetSettings;
			}
			else
			{
				// The new instance already holds null here, so this assignment raises no
				// notification; it only keeps the null case explicit.
				settings.LowerDateOffset = null;
			}
			if (this.UpperDateOffset != null)
			{
				settings.UpperDateOffset = this.UpperDateOffset.Clone() as DateOffsetSettings;
			}
			else
			{
				settings.UpperDateOffset = null;
			}
			return settings;
		}
		#endregion // メソッド
	}
}
