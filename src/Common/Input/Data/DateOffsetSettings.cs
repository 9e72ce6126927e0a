/*
 * Describes a date relative to today as a direction (past or future) plus year, month and day
 * amounts, with change-notifying properties and a Clone that copies all four. CompareTo turns both
 * offsets into signed numbers and applies them to today's date in year, month, day order. It then
 * reports whether this offset lands before, on or after the other one. If a date cannot be built,
 * it falls back to an approximate day count.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	/// <summary>
	/// オフセット情報クラス
	/// </summary>
	[Serializable]
	public class DateOffsetSettings : MLDataBase
	{
		#region フィールド変数
		/// <summary>
		/// New offsets point to the future with all amounts at zero, so a default instance resolves
		/// to today.
		/// </summary>
		private EnumInputPastOrFuture m_eInputPastOrFuture = EnumInputPastOrFuture.Future;
		#endregion フィールド変数

		#region プロパティ
		//--------------------------------------------------
		/// <summary>
		/// IDの過去・未来情報を取得、設定する
		/// </summary>
		//--------------------------------------------------
		public EnumInputPastOrFuture InputPastOrFuture
		{
			get { return m_eInputPastOrFuture; }
			set {
				if (value != m_eInputPastOrFuture)
				{
					m_eInputPastOrFuture = value;
					NotifyPropertyChanged("InputPastOrFuture");
				}
			}
		}

		private int m_nYear;
		//--------------------------------------------------
		/// <summary>
		/// 年情報を取得、設定する
		/// </summary>
		//--------------------------------------------------
		public int Year
		{
			get { return m_nYear; }
			set { 
				if (value != m_nYear)
				{
					m_nYear = value;
					NotifyPropertyChanged("Year");
				}
			}
		}

		private int m_nMonth;
		//--------------------------------------------------
		/// <summary>
		/// 月情報を取得、設定する
		/// </summary>
		//--------------------------------------------------
		public int Month
		{
			get { return m_nMonth; }
			set { 
				if (value != m_nMonth)
				{
					m_nMonth = value;
					NotifyPropertyChanged("Month");
				}
			}
		}

		private int m_nDay;
		//--------------------------------------------------
		/// <summary>
		/// 日情報を取得、設定する
		/// </summary>
		//--------------------------------------------------
		public int Day
		{
			get { return m_nDay; }
			set { 
				if (value != m_nDay)
				{
					m_nDay = value;
					NotifyPropertyChanged("Day");
				}
			}
		}
		#endregion プロパティ

		#region クローン
		//--------------------------------------------------
		/// <summary>
		/// オフセット情報クラスのクローンを返却します。
		/// </summary>
		/// <returns>
		/// クローン。
		/// </returns>
		//--------------------------------------------------
		public override object Clone()
		{
			// オフセット情報クラスのクローンを作成
			DateOffsetSettings clone = new DateOffsetSettings
			{
				InputPastOrFuture	= this.InputPastOrFuture,
				Year				= this.Year,
				Month				= this.Month,
				Day					= this.Day
			};
			return clone;
		}
		#endregion クローン

		/// <summary>
		/// Returns Past when this offset resolves to an earlier date than the argument, Future when
		/// later, and Equal on the same day. Because real calendar arithmetic is used, the answer
		/// can depend on today: on 31 January of a non-leap year, 1 month and 28 days both land on
		/// 28 February and compare Equal.
		/// </summary>
		public EnumDateTimeCompareResult CompareTo(DateOffsetSettings oDateOffsetSettings)
		{
			int nThisYearOffset, nThisMonthOffset, nThisDayOffset;
			// Past negates all three amounts, so Past with Year 1 becomes -1 year. A negative
			// amount under Past would therefore move forward.
			if (this.InputPastOrFuture == EnumInputPastOrFuture.Future)
			{
				nThisYearOffset = this.Year;
				nThisMonthOffset = this.Month;
				nThisDayOffset = this.Day;
			}
			else
			{
				nThisYearOffset = -this.Year;
				nThisMonthOffset = -this.Month;
				nThisDayOffset = -this.Day;
			}
			int nDateOffsetYear, nDateOffsetMonth, nDateOffsetDay;
			if (oDateOffsetSettings.InputPastOrFuture == EnumInputPastOrFuture.Future)
			{
				nDateOffsetYear = oDateOffsetSettings.Year;
				nDateOffsetMonth = oDateOffsetSettings.Month;
				nDateOffsetDay = oDateOffsetSettings.Day;
			}
			else
			{
				nDateOffsetYear = -oDateOffsetSettings.Year;
				nDateOffsetMonth = -oDateOffsetSettings.Month;
				nDateOffsetDay = -oDateOffsetSettings.Day;
			}

			try
			{
				DateTime oThisDateTime = DateTime.Today;
				DateTime oDateOffsetDateTime = DateTime.Today;
				// The order matters: AddMonths clamps to the last day of the month before the days
				// are added.
				oThisDateTime = oThisDateTime.AddYears(nThisYearOffset);
				oThisDateTime = oThisDateTime.AddMonths(nThisMonthOffset);
				oThisDateTime = oThisDateTime.AddDays(nThisDayOffset);
				oDateOffsetDateTime = oDateOffsetDateTime.AddYears(nDateOffsetYear);
				oDateOffsetDateTime = oDateOffsetDateTime.AddMonths(nDateOffsetMonth);
				oDateOffsetDateTime = oDateOffsetDateTime.AddDays(nDateOffsetDay);
				int nCompareResult = DateTime.Compare(oThisDateTime, oDateOffsetDateTime);
				if (nCompareResult == 0)
					return EnumDateTimeCompareResult.Equal;
				else if (nCompareResult < 0)
					return EnumDateTimeCompareResult.Past;
				else
					return EnumDateTimeCompareResult.Future;
			}
			catch
			{
				// Reached when any step above throws, for example when an Add call leaves the
				// DateTime range. Each offset is then approximated in days with 365-day years and
				// 30-day months: Future 1y 2m 3d becomes 365 + 60 + 3 = 428.
				Int64 nThisOffset = nThisYearOffset * 365 + nThisMonthOffset * 30 + nThisDayOffset;
				Int64 nDateOffset = nDateOffsetYear * 365 + nDateOffsetMonth * 30 + nDateOffsetDay;
				if (nThisOffset == nDateOffset)
					return EnumDateTimeCompareResult.Equal;
				else if (nThisOffset < nDateOffset)
					return EnumDateTimeCompareResult.Past;
				else
					return EnumDateTimeCompareResult.Future;
			}
		}
	}
}
