/*
 * Holds a date-and-time offset setting and applies it. AddPassTimeToDateTime shifts a DateTime,
 * and AddPassTimeToWeek shifts a weekday. When Type is Normal, the fixed Year to Minute properties
 * are used, and they are negated when PastOrFuture is not Future. Other types take the amounts
 * from strings supplied by the caller and apply them with their own sign. Every setter raises
 * NotifyPropertyChanged only when the value changes, and Clone copies the VariableNumber members
 * through their own Clone; the Can flags carry XmlIgnore, so XML serialization skips them, but
 * Clone still copies them.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable.Data
{
	/// <summary>
	/// 経過時間設定
	/// </summary>
	[Serializable]
	public class PassTimeSettings : MLDataBase
	{
		#region 定数

		#endregion

		#region 変数
		/// <summary>
		/// When false, both AddPass methods return their input without applying any amount.
		/// </summary>
		bool m_bIsPassTime;
		EnumPassTimeType m_eType;
		/// <summary>
		/// Starts as Future, so a new instance adds the Normal-type amounts rather than subtracting
		/// them.
		/// </summary>
		EnumPastOrFuture m_ePastOrFuture = EnumPastOrFuture.Future;
		/// <summary>
		/// These fixed amounts are read only when Type is Normal. They may be negative, in which
		/// case Past flips them to positive.
		/// </summary>
		int m_nYear;
		int m_nMonth;
		int m_nDay;
		int m_nHour;
		int m_nMinute;
		/// <summary>
		/// Each VariableNumber starts as its own fresh instance. Clone copies them one at a time
		/// and keeps null wherever a member has been set to null.
		/// </summary>
		VariableNumber m_oVariable = new VariableNumber();
		VariableNumber m_oVariableYear = new VariableNumber();
		VariableNumber m_oVariableMonth = new VariableNumber();
		VariableNumber m_oVariableDay = new VariableNumber();
		VariableNumber m_oVariableHour = new VariableNumber();
		VariableNumber m_oVariableMin = new VariableNumber();
		EnumAddPosition m_eAddPosition;
		/// <summary>
		/// The matching properties are XmlIgnore, so these flags do not survive an XML round trip.
		/// InitCanDataTime sets all five at once.
		/// </summary>
		bool m_bCanYear;
		bool m_bCanMonth;
		bool m_bCanDay;
		bool m_bCanHour;
		bool m_bCanMinute;

		#endregion

		#region プロパティ

		/// <summary>
		/// 経過時間を加算するか
		/// falseの場合は、現在時刻が設定される
		/// </summary>
		public bool IsPassTime
		{
			get { return m_bIsPassTime; }
			set
			{
				// Comparing before assigning stops a repeated set of the same value from raising a
				// change notification; every setter in this class follows the same pattern.
				if (value != m_bIsPassTime)
				{
					m_bIsPassTime = value;
					NotifyPropertyChanged("IsPassTime");
				}
			}
		}

		/// <summary>
		/// 経過時間加算の動作タイプ
		/// </summary>
		public EnumPassTimeType Type
		{
			get { return m_eType; }
			set
			{
				if (value != m_eType)
				{
					m_eType = value;
					NotifyPropertyChanged("Type");
				}
			}
		}

		/// <summary>
		/// 足す単位が0以上の時適用される。
		/// ①元の値が20:20  加える値が「1時間25分」
		/// 　Future未来（＋）の場合、21:45変更
		/// 　Past過去（‐）の場合、18:55へ変更
		/// ②元の値が20:20  加える値が「-1時間-25分」
		/// 　Future未来（＋）の場合、18:55変更
		/// 　Past過去（‐）の場合、21:45へ変更
		/// </summary>
		public EnumPastOrFuture PastOrFuture
		{
			get { return m_ePastOrFuture; }
			set
			{
				if (value != m_ePastOrFuture)
				{
					m_ePastOrFuture = value;
					NotifyPropertyChanged("PastOrFuture");
				}
			}
		}

		/// <summary>
		/// 年
		/// </summary>
		public int Year
		{
			get { return m_nYear; }
			set
			{
				if (value != m_nYear)
				{
					m_nYear = value;
					NotifyPropertyChanged("Year");
				}
			}
		}

		/// <summary>
		/// 月
		/// </summary>
		public int Month
		{
			get { return m_nMonth; }
			set
			{
				if (value != m_nMonth)
				{
					m_nMonth = value;
					NotifyPropertyChanged("Month");
				}
			}
		}

		/// <summary>
		/// 日
		/// </summary>
		public int Day
		{
			get { return m_nDay; }
			set
			{
				if (value != m_nDay)
				{
					m_nDay = value;
					NotifyPropertyChanged("Day");
				}
			}
		}

		/// <summary>
		/// 時
		/// </summary>
		public int Hour
		{
			get { return m_nHour; }
			set
			{
				if (value != m_nHour)
				{
					m_nHour = value;
					NotifyPropertyChanged("Hour");
				}
			}
		}

		/// <summary>
		/// 分
		/// </summary>
		public int Minute
		{
			get { return m_nMinute; }
			set
			{
				if (value != m_nMinute)
				{
					m_nMinute = value;
					NotifyPropertyChanged("Minute");
				}
			}
		}

		/// <summary>
		/// 経過日
		/// </summary>
		public VariableNumber Variable
		{
			get { return m_oVariable; }
			set
			{
				// Null may be assigned here; Clone then leaves the copy's matching member null
				// instead of calling Clone on it.
				if (value != m_oVariable)
				{
					m_oVariable = value;
					NotifyPropertyChanged("Variable");
				}
			}
		}
		/// <summary>
		/// 経過年
		/// </summary>
		public VariableNumber VariableYear
		{
			get { return m_oVariableYear; }
			set
			{
				if (value != m_oVariableYear)
				{
					m_oVariableYear = value;
					NotifyPropertyChanged("VariableYear");
				}
			}
		}
		/// <summary>
		/// 経過月
		/// </summary>
		public VariableNumber VariableMonth
		{
			get { return m_oVariableMonth; }
			set
			{
				if (value != m_oVariableMonth)
				{
					m_oVariableMonth = value;
					NotifyPropertyChanged("VariableMonth");
				}
			}
		}
		/// <summary>
		/// 経過日
		/// </summary>
		public VariableNumber VariableDay
		{
			get { return m_oVariableDay; }
			set
			{
				if (value != m_oVariableDay)
				{
					m_oVariableDay = value;
					NotifyPropertyChanged("VariableDay");
				}
			}
		}
		/// <summary>
		/// 経過時
		/// </summary>
		public VariableNumber VariableHour
		{
			get { return m_oVariableHour; }
			set
			{
				if (value != m_oVariableHour)
				{
					m_oVariableHour = value;
					NotifyPropertyChanged("VariableHour");
				}
			}
		}
		/// <summary>
		/// 経過分
		/// </summary>
		public VariableNumber VariableMin
		{
			get { return m_oVariableMin; }
			set
			{
				if (value != m_oVariableMin)
				{
					m_oVariableMin = value;
					NotifyPropertyChanged("VariableMin");
				}
			}
		}
		/// <summary>
		/// 加算の位置
		/// </summary>
		public EnumAddPosition AddPosition
		{
			get { return m_eAddPosition; }
			set
			{
				if (value != m_eAddPosition)
				{
					m_eAddPosition = value;
					NotifyPropertyChanged("AddPosition");
				}
			}
		}
		/// <summary>
		/// カレンダコントロール用 年
		/// </summary>
		[XmlIgnore]
		public bool CanYear
		{
			get { return m_bCanYear; }
			set
			{
				if (value != m_bCanYear)
				{
					m_bCanYear = value;
					NotifyPropertyChanged("CanYear");
				}
			}
		}
		/// <summary>
		/// カレンダコントロール用 月
		/// </summary>
		[XmlIgnore]
		public bool CanMonth
		{
			get { return m_bCanMonth; }
			set
			{
				if (value != m_bCanMonth)
				{
					m_bCanMonth = value;
					NotifyPropertyChanged("CanMonth");
				}
			}
		}
		/// <summary>
		/// カレンダコントロール用 日
		/// </summary>
		[XmlIgnore]
		public bool CanDay
		{
			get { return m_bCanDay; }
			set
			{
				if (value != m_bCanDay)
				{
					m_bCanDay = value;
					NotifyPropertyChanged("CanDay");
				}
			}
		}
		/// <summary>
		/// カレンダコントロール用 時
		/// </summary>
		[XmlIgnore]
		public bool CanHour
		{
			get { return m_bCanHour; }
			set
			{
				if (value != m_bCanHour)
				{
					m_bCanHour = value;
					NotifyPropertyChanged("CanHour");
				}
			}
		}
		/// <summary>
		/// カレンダコントロール用 分
		/// </summary>
		[XmlIgnore]
		public bool CanMinute
		{
			get { return m_bCanMinute; }
			set
			{
				if (value != m_bCanMinute)
				{
					m_bCanMinute = value;
					NotifyPropertyChanged("CanMinute");
				}
			}
		}
		#endregion

		#region 関数

		/// <summary>
		/// 複製する
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Scalar values pass through the new object's public setters, so each value that
			// differs from the field default raises a notification on the copy.
			PassTimeSettings oItem = new PassTimeSettings()
			{
				AddPosition = this.AddPosition,
				Day = this.Day,
				Hour = this.Hour,
				IsPassTime = this.IsPassTime,
				Minute = this.Minute,
				Month = this.Month,
				PastOrFuture = this.PastOrFuture,
				Type = this.Type,
				Year = this.Year,
				CanYear = this.CanYear,
				CanMonth = this.CanMonth,
				CanDay = this.CanDay,
				CanHour = this.CanHour,
				CanMinute = this.CanMinute
			};

			// Each VariableNumber is copied through its own Clone, so the copy does not share
			// these objects with the original.
			if (this.Variable != null)
				oItem.Variable = this.Variable.Clone() as VariableNumber;
			else
				oItem.Variable = null;
			if (this.VariableYear != null)
				oItem.VariableYear = this.VariableYear.Clone() as VariableNumber;
			else
				oItem.VariableYear = null;
			if (this.VariableMonth != null)
				oItem.VariableMonth = this.VariableMonth.Clone() as VariableNumber;
			else
				oItem.VariableMonth = null;
			if (this.VariableDay != null)
				oItem.VariableDay = this.VariableDay.Clone() as VariableNumber;
			else
				oItem.VariableDay = null;
			if (this.VariableHour != null)
				oItem.VariableHour = this.VariableHour.Clone() as VariableNumber;
			else
				oItem.VariableHour = null;
			if (this.VariableMin != null)
				oItem.VariableMin = this.VariableMin.Clone() as VariableNumber;
			else
				oItem.VariableMin = null;

			return oItem;
		}

		/// <summary>
		/// カレンダコントロール用の初期化
		/// </summary>
		/// <param name="bCanValue"></param>
		public void InitCanDataTime(bool bCanValue)
		{
			// Writes the fields directly, so unlike the property setters this raises no
			// NotifyPropertyChanged for the five flags.
			m_bCanYear = bCanValue;
			m_bCanMonth = bCanValue;
			m_bCanDay = bCanValue;
			m_bCanHour = bCanValue;
			m_bCanMinute = bCanValue;
		}

		/// <summary>
		/// 経過時間を加算する
		/// </summary>
		/// <param name="dtTarget">対象時刻</param>
		/// <param name="sPassTimeVariableYearData"></param>
		/// <param name="sPassTimeVariableMonthData"></param>
		/// <param name="sPassTimeVariableDayData"></param>
		/// <param name="sPassTimeVariableHourData"></param>
		/// <param name="sPassTimeVariableMinData"></param>
		/// <returns></returns>
		/// <exception cref="DateTimeEditOutOfRangeException">DateTime範囲外の例外を捕えて封じ込める</exception>
		public DateTime AddPassTimeToDateTime(DateTime dtTarget, string sPassTimeVariableYearData, string sPassTimeVariableMonthData, string sPassTimeVariableDayData, string sPassTimeVariableHourData, string sPassTimeVariableMinData)
		{
			// Rebuilding from Ticks keeps the instant but yields DateTimeKind.Unspecified. The
			// returned value carries no Local or Utc kind, even on the IsPassTime false path.
			DateTime dtResult = new DateTime(dtTarget.Ticks);
			if (!this.IsPassTime) return dtResult;

			try
			{
				int nYear, nMonth, nDay, nHour, nMinute;

				if (this.Type == EnumPassTimeType.Normal)
				{
					// Past negates all five amounts. For example, Hour 1 and Minute 25 on 20:20
					// give 21:45 for Future and 18:55 for Past.
					int nSight = (this.PastOrFuture == EnumPastOrFuture.Future) ? 1 : -1;
					nYear = this.Year * nSight;
					nMonth = this.Month * nSight;
					nDay = this.Day * nSight;
					nHour = this.Hour * nSight;
					nMinute = this.Minute * nSight;
				}
				else
				{
					// On this path the amounts come only from the caller's strings and keep their
					// own sign; PastOrFuture is not consulted.
					LibString.TryParse(sPassTimeVariableYearData, 0, out nYear);
					LibString.TryParse(sPassTimeVariableMonthData, 0, out nMonth);
					LibString.TryParse(sPassTimeVariableDayData, 0, out nDay);
					LibString.TryParse(sPassTimeVariableHourData, 0, out nHour);
					LibString.TryParse(sPassTimeVariableMinData, 0, out nMinute);
				}

				//年月日
				dtResult = dtResult.AddYears(nYear);
				// The order matters because AddMonths clamps to the end of the month. Starting
				// from Jan 30 in a non-leap year with Month 1 and Day 1, months first gives Feb 28
				// and then Mar 1; days first would give Jan 31 and then Feb 28.
				dtResult = dtResult.AddMonths(nMonth);
				dtResult = dtResult.AddDays(nDay);

				dtResult = dtResult.AddHours(nHour);
				dtResult = dtResult.AddMinutes(nMinute);
			}
			catch (ArgumentOutOfRangeException oException)
			{
				// DateTime's Add methods throw ArgumentOutOfRangeException when the result falls
				// outside the DateTime range, for example adding one year to 9999-12-31. That
				// exception is handed to DateTimeEditOutOfRangeException.
				throw new DateTimeEditOutOfRangeException(oException);
			}
			return dtResult;
		}

		/// <summary>
		/// 経過時間を加算する
		/// </summary>
		/// <returns></returns>
		/// <exception cref="DateTimeEditOutOfRangeException">DateTime範囲外の例外を捕えて封じ込める</exception>
		public DayOfWeek AddPassTimeToWeek(DayOfWeek eTarget, string sPassTimeVariableYearData, string sPassTimeVariableMonthData, string sPassTimeVariableDayData, string sPassTimeVariableHourData, string sPassTimeVariableMinData)
		{
			// Works only on a weekday value, so unlike AddPassTimeToDateTime no calendar range can
			// be exceeded here.
			if (this.IsPassTime == false)
			{
				return eTarget;
			}

			int nDayOfWeek;
			if (this.Type == EnumPassTimeType.Normal)
			{
				// Only the day count is used, with its sign reversed for Past; the other units do not
				// change the weekday.
				nDayOfWeek = this.Day * ((this.PastOrFuture == EnumPastOrFuture.Future) ? 1 : -1);
			}
			else
			{
				// On this path only the day string is read.
				LibString.TryParse(sPassTimeVariableDayData, 0, out nDayOfWeek);
			}

			//処理前の曜日とCheck対象の曜日を足して7で割った半端がその日の曜日
			int nDayOfWeekWk = ((int)eTarget) + (nDayOfWeek % 7);
			//5log抜け問題などにより小さくなる可能性もあるのでマイナスも考慮
			//7(6=土曜)以上
			while (nDayOfWeekWk < 0 || 6 < nDayOfWeekWk)
			{
				// In C#, % keeps the sign of the dividend, so the sum lies in -6..12 and one pass
				// always lands in 0..6. Saturday (6) plus 10 days gives 6 + 3 = 9, then 9 % 7 = 2,
				// which is Tuesday. Sunday (0) minus 10 days gives 0 - 3 = -3, then 7 - 3 = 4,
				// which is Thursday.
				if (nDayOfWeekWk < 0)
				{
					nDayOfWeekWk = 7 + nDayOfWeekWk;
				}
				else
				{
					nDayOfWeekWk = nDayOfWeekWk % 7;
				}
			}

			if (Enum.IsDefined(typeof(DayOfWeek), nDayOfWeekWk) == false)
			{
				//完全にありえないが組み込まれているが、列挙体の変更で値が変わると、ここのロジックが組めなくなるので
				throw new DateTimeEditOutOfRangeException();
			}

			// The cast is sound because the check above has confirmed that the value names a
			// DayOfWeek member.
			return (DayOfWeek)nDayOfWeekWk;
		}

		#endregion
	}



}
