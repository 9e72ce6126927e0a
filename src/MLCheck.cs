/*
 * Checks input strings against entry rules: whether a date is valid and within a range, whether a
 * value is present, its exact byte length, check digits, the count of significant digits, and the
 * VCode format. One MLEncoding, built from the code page name given to the constructor, is shared
 * by all checks that measure byte length (LenB) or test for digits (IsDigit). IsVCode chains
 * IsDigit, IsAllLength and IsCheckDigit with fixed settings, then adds a leading-digit rule.
 * IsDateRange builds its lower and upper bounds through GetOffsetDate.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using LanbeVo.Barcode.Data;

namespace TELRIVIA.MLV5
{
    /// <summary>
	/// 入力値のチェック
	/// </summary>
	public class MLCheck
	{
		/// <summary>
		/// 文字列ライブラリ
		/// </summary>
		private MLEncoding m_oMLEncoding;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="sCodePageName">コードページの名前</param>
		public MLCheck(string sCodePageName)
		{
			// 文字列ライブラリ
			this.m_oMLEncoding = new MLEncoding(sCodePageName);
		}

		/// <summary>
		/// 日付かどうか取得
		/// </summary>
		/// <param name="sTarget">日付</param>
		/// <param name="oDateTimeFormatSettings">年月日時分週がそろっているか</param>
		/// <returns>日付ならTrue、それ以外はFalse</returns>
		public bool IsDate(string sTarget, DateTimeFormatSettings oDateTimeFormatSettings)
		{
			// 入力時間取得
			InputTime oInputTime = InputTime.GetInputTime(sTarget, oDateTimeFormatSettings.Format);
			// A null from GetInputTime ends the check as not a date. Every later step reads the
			// parsed parts, and a part the settings don't require is never range-checked, even
			// when the input contains it.
			if (oInputTime == null)
			{
				return false;
			}

			// 年が設定されているか？
			if (oDateTimeFormatSettings.IsYear)
			{
				// 年が設定されているか？
				if (!oInputTime.HasYear)
				{
					return false;
				}

				// 年の範囲であるかを調べる
				if ((oInputTime.Year <= 0) || (oInputTime.Year > 9999))
				{
					return false;
				}
			}

			// 月が設定されているか？
			if (oDateTimeFormatSettings.IsMonth)
			{
				// 月が設定されているか？
				if (!oInputTime.HasMonth)
				{
					return false;
				}

				// 月の範囲であるかを調べる
				if ((oInputTime.Month < 1) || (oInputTime.Month > 12))
				{
					return false;
				}
			}

			// 日が設定されているか？
			if (oDateTimeFormatSettings.IsDay)
			{
				// 日が設定されているか？
				if (!oInputTime.HasDay)
				{
					// A missing day fails here. In the range test that follows, DaysInMonth is
					// only reached after year and month have passed their own range checks, so it
					// gets valid arguments. For example, year 2023, month 2, day 29 fails because
					// February 2023 has 28 days.
					return false;
				}

				// 日の範囲であるかを調べる
				if ((oInputTime.Day < 1) || (oInputTime.Day > 31) ||
					(oDateTimeFormatSettings.IsYear && oDateTimeFormatSettings.IsMonth &&
					 (oInputTime.Day > DateTime.DaysInMonth(oInputTime.Year, oInputTime.Month))))
				{
					// Days are checked against 1–31, and against the month's length when year and month are also required.
					return false;
				}
			}

			// 時間が設定されているか？
			if (oDateTimeFormatSettings.IsHour)
			{
				// 時間が設定されているか？
				if (!oInputTime.HasHour)
				{
					return false;
				}

				// 時間の範囲であるかを調べる
				if ((oInputTime.Hour < 0) || (oInputTime.Hour > 23))
				{
					return false;
				}
			}

			// 分が設定されているか？
			if (oDateTimeFormatSettings.IsMinute)
			{
				// 分が設定されているか？
				if (!oInputTime.HasMinute)
				{
					return false;
				}

				// 分の範囲であるかを調べる
				if ((oInputTime.Minute < 0) || (oInputTime.Minute > 59))
				{
					return false;
				}
			}

			// 曜日が設定されているか？
			if (oDateTimeFormatSettings.IsWeek)
			{
				// 曜日が設定されているか？
				if (!oInputTime.HasWeek)
				{
					return false;
				}

				// Week must equal a defined DayOfWeek member, Sunday through Saturday; any other
				// value fails.
				if (!Enum.IsDefined(typeof(DayOfWeek), oInputTime.Week))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 必須かどうか取得
		/// </summary>
		/// <param name="sTarget">値</param>
		/// <returns>値があるならTrue、それ以外はFalse</returns>
		public bool IsNecessity(string sTarget)
		{
			// からあるか？
			if (string.IsNullOrEmpty(sTarget))
			{
				return false;
			}


			// 全角スペースが入っている場合、半角スペースに変更
			string sReTarget = sTarget.Replace('　', ' ');

			// Full-width spaces were turned into ASCII spaces above, so a value made only of
			// spaces of either width counts as empty.
			if (string.IsNullOrEmpty(sReTarget.Trim()))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 桁数が指定した値で合っているかどうかを返す。
		/// </summary>
		/// <param name="sTarget">値</param>
		/// <param name="nLength">桁数</param>
		/// <returns>桁数が指定した値と同じであるならばTrue、それ以外はFalse</returns>
		public bool IsAllLength(string sTarget, int nLength)
		{
			// Length is measured by LenB of the shared encoding object, not by string.Length. Only
			// an exact match passes; a shorter or longer value fails.
			if (this.m_oMLEncoding.LenB(sTarget) == nLength)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// チェックデジットが付いているかどうか取得
		/// </summary>
		/// <param name="sTarget">値</param>
		/// <param name="oCheckDigitSettingsInput">チェックデジット</param>
		/// <returns>チェックデジットならTrue、それ以外はFalse</returns>
		public bool IsCheckDigit(string sTarget, CheckDigitSettingsBase oCheckDigitSettingsInput)
		{
			// サイズが2文字以下ならチェックデジットなしとする
			if (sTarget.Length < 2)
			{
				// An empty or one-character value fails at once. A null value would throw here,
				// before any check digit is read.
				return false;
			}

			// 入力値からチェックデジットを分離
			string sValue;
			string sStockCheckDigit;
			// チェック続きを計算して比較
			if (oCheckDigitSettingsInput.CheckDigitType == EnumCheckDigitType.CODE39_MOD43)
			{
				// CODE39_MOD43 keeps its check digit in the last two characters, so "ABC12" gives
				// value "ABC" and digit "12". With exactly two characters, the whole input becomes
				// the value and the expected digit is empty, so the result depends on whether the
				// calculated digit is empty as well.
				if (sTarget.Length > 2)
				{
					sValue = sTarget.Substring(0, sTarget.Length - 2);
					sStockCheckDigit = sTarget.Substring(sTarget.Length - 2);
				}
				else
				{
					// 2文字以下ならチェックデジットなしとする
					sValue = sTarget;
					sStockCheckDigit = string.Empty;
				}
			}
			else
			{
				// チェック続きを計算して比較
				sValue = sTarget.Substring(0, sTarget.Length - 1);
				// Every other type takes the last character as the check digit. For example,
				// "4901234567894" gives value "490123456789" and digit "4".
				sStockCheckDigit = sTarget.Substring(sTarget.Length - 1);
			}

			// チェック続きを計算して比較
			if ((oCheckDigitSettingsInput.CheckDigitType == EnumCheckDigitType.CODE128) ||
				(oCheckDigitSettingsInput.CheckDigitType == EnumCheckDigitType.JAN_EAN_MOD11) ||
				(oCheckDigitSettingsInput.CheckDigitType == EnumCheckDigitType.UPC_E_MOD10) ||
				(oCheckDigitSettingsInput.CheckDigitType == EnumCheckDigitType.CODABAR_NW7_7DR) ||
				(oCheckDigitSettingsInput.CheckDigitType == EnumCheckDigitType.CODABAR_NW7_7DSR) ||
				(oCheckDigitSettingsInput.CheckDigitType == EnumCheckDigitType.CODABAR_NW7_9DR) ||
				(oCheckDigitSettingsInput.CheckDigitType == EnumCheckDigitType.CODABAR_NW7_9DSR))
			{
				// For these types the whole input, check digit included, must pass IsDigit before
				// any calculation is done.
				if (!m_oMLEncoding.IsDigit(sTarget, false))
				{
					return false;
				}
			}

			// チェック続きを計算して比較
			string sCheckDigit;
			// A new MLEdit is built for each call from the encoding's WebName. If the calculation
			// reports failure, the value is rejected.
			var oMLEdit = new MLEdit(this.m_oMLEncoding.Encoding.WebName);
			if (!oMLEdit.CalculateCheckDigit(sValue, oCheckDigitSettingsInput, out sCheckDigit))
			{
				return false;
			}

			// チェック続きを計算して比較
			if (sCheckDigit != sStockCheckDigit)
			{
				// The calculated and stored digits are compared as exact strings.
				return false;
			}

			return true;
		}

		/// <summary>
		/// 非桁目の値と値の長さが、指定した値以下なのかどうか取得
		/// </summary>
		/// <param name="sTarget">値</param>
		/// <param name="nLength">桁数</param>
		/// <returns>合っていればTrue、それ以外はFalse</returns>
		public bool IsMarume(string sTarget, int nLength)
		{
			// Counts the significant digits. Leading zeros and every non-digit character are
			// dropped: chOldData is '1' until the first nonzero digit is kept and '0' afterwards.
			// Trailing zeros are then discounted. For example, "001,200" gives buffer "1200", four
			// digits with two trailing zeros, so 2 significant digits; with nLength 2 this returns
			// true.
			string sData = sTarget;
			int nDataLength = sTarget.Length;
			var oBuffer = new StringBuilder();
			int nNumCnt = 0;    // 数値の桁数カウンタ
			char chOldData = '1';
			// 数値文字列の作成（数値以外は破棄）
			for (int index = 0; index < nDataLength; index++)
			{
				if (sData[index].CompareTo(chOldData) < 0)
				{
					continue;
				}

				if (sData[index].CompareTo('9') > 0)
				{
					continue;
				}

				oBuffer.Append(sData[index]);
				chOldData = '0';
				nNumCnt++;
			}

			if (nNumCnt > 0)
			{
				// 最下位位置に移動
				int nZNumber = 0;
				// The loop walks back from the last kept digit and stops at the first nonzero one.
				// nZNumber ends as the count of trailing zeros.
				string sOldData = oBuffer.ToString();
				int nLoop;
				for (nLoop = (nNumCnt - 1); nLoop >= 0; --nLoop)
				{
					if (sOldData[nLoop] != '0')
					{
						break;
					}
					nZNumber++;
				}
				if ((nNumCnt - nZNumber) <= nLength)
				{
					return true;
				}
			}
			// This is also reached when no nonzero digit exists (for example "000" or ""), because
			// nNumCnt is then 0.
			return false;
		}

		/// <summary>
		/// オフセット値を追加した日付を取得する
		/// </summary>
		/// <param name="dtTargetDate">日付</param>
		/// <param name="oDateOffsetSettings">対象日付設定</param>
		/// <returns>対象日付設定を加えた日付</returns>
		public DateTime GetOffsetDate(DateTime dtTargetDate, DateOffsetSettings oDateOffsetSettings)
		{
			// Years, then months, then days are added, and the order changes results because
			// AddMonths clamps the day to the month's length. For example, 2024-03-31 in the past
			// with 1 month and 1 day gives 2024-02-29, then 2024-02-28. A result outside
			// DateTime's range throws ArgumentOutOfRangeException, which IsDateRange catches.
			DateTime dtRetDate = dtTargetDate;
			if (oDateOffsetSettings.InputPastOrFuture == EnumInputPastOrFuture.Future)
			{
				dtRetDate = dtRetDate.AddYears(oDateOffsetSettings.Year);
				dtRetDate = dtRetDate.AddMonths(oDateOffsetSettings.Month);
				dtRetDate = dtRetDate.AddDays(oDateOffsetSettings.Day);
			}
			else
			{
				dtRetDate = dtRetDate.AddYears(oDateOffsetSettings.Year * -1);
				dtRetDate = dtRetDate.AddMonths(oDateOffsetSettings.Month * -1);
				dtRetDate = dtRetDate.AddDays(oDateOffsetSettings.Day * -1);
			}

			return dtRetDate;
		}

		/// <summary>
		/// 入力範囲設定の範囲日付内に入っているかどうかを取得する
		/// </summary>
		/// <param name="sTarget">日付</param>
		/// <param name="sFormat">日時のフォーマット</param>
		/// <param name="oDateRangeSettings">入力範囲設定</param>
		/// <param name="dtSystemDate">システム日付</param>
		/// <param name="dtBaseDate">ベース日付</param>
		/// <returns>範囲日付内に入っていればTrue、それ以外はFalse</returns>
		public bool IsDateRange(string sTarget, string sFormat, DateRangeSettings oDateRangeSettings, DateTime dtSystemDate, DateTime dtBaseDate)
		{
			// 日付時刻が正常に処理できなければ失敗
			InputTime oInputTime = InputTime.GetInputTime(sTarget, sFormat);
			if (oInputTime == null)
			{
				return false;
			}

			DateTime dtCheckDate;

			try
			{
				// GetDateTime's result is kept only for the Input, InputBase and unknown targets.
				// Base and System discard it and add the parsed parts as offsets to the base or
				// system date instead. For example, system date 2024-01-10 with a parsed day of 5
				// gives 2024-01-15. GetDateTime is still called for those targets, so an exception
				// from it rejects the input there too.
				dtCheckDate = oInputTime.GetDateTime(dtSystemDate);
				switch (oDateRangeSettings.TargetDate)
				{
					case EnumTargetDateRange.Base:
						dtCheckDate = dtBaseDate;
						if (oInputTime.HasYear)
						{
							dtCheckDate = dtCheckDate.AddYears(oInputTime.Year);
						}
						if (oInputTime.HasMonth)
						{
							dtCheckDate = dtCheckDate.AddMonths(oInputTime.Month);
						}
						if (oInputTime.HasDay)
						{
							dtCheckDate = dtCheckDate.AddDays(oInputTime.Day);
						}
						if (oInputTime.HasHour)
						{
							dtCheckDate = dtCheckDate.AddHours(oInputTime.Hour);
						}
						if (oInputTime.HasMinute)
						{
							dtCheckDate = dtCheckDate.AddMinutes(oInputTime.Minute);
						}
						break;
					case EnumTargetDateRange.System:
						dtCheckDate = dtSystemDate;
						if (oInputTime.HasYear)
						{
							dtCheckDate = dtCheckDate.AddYears(oInputTime.Year);
						}
						if (oInputTime.HasMonth)
						{
							dtCheckDate = dtCheckDate.AddMonths(oInputTime.Month);
						}
						if (oInputTime.HasDay)
						{
							dtCheckDate = dtCheckDate.AddDays(oInputTime.Day);
						}
						if (oInputTime.HasHour)
						{
							dtCheckDate = dtCheckDate.AddHours(oInputTime.Hour);
						}
						if (oInputTime.HasMinute)
						{
							dtCheckDate = dtCheckDate.AddMinutes(oInputTime.Minute);
						}
						break;
					case EnumTargetDateRange.Input:
						break;
					case EnumTargetDateRange.InputBase:
						break;
					default:
						break;
				}
			}
			catch (ArgumentException)
			{
				// An input part out of range, such as month 13, or an addition that goes past
				// DateTime.MinValue or MaxValue throws ArgumentOutOfRangeException, which derives
				// from ArgumentException.
				return false;
			}

			// 下限日付がシステム日付か対象日付を決める
			DateTime dtLowerDate = dtSystemDate;
			// Both bounds start from the system date. Only InputBase starts them from the base
			// date, so the Base target is still bounded around the system date.
			if (oDateRangeSettings.TargetDate == EnumTargetDateRange.InputBase)
			{
				dtLowerDate = dtBaseDate;
			}

			// The bounds compare year, month and day only; hours and minutes never affect the
			// result.
			if (oDateRangeSettings.IsLower)
			{
				try
				{
					// 比較日付を作る
					dtLowerDate = GetOffsetDate(dtLowerDate, oDateRangeSettings.LowerDateOffset);
				}
				catch (ArgumentOutOfRangeException)
				{
					return false;
				}

				// 入力チェック
				if (dtCheckDate.Year < dtLowerDate.Year)
				{
					return false;
				}
				if ((dtCheckDate.Year == dtLowerDate.Year) && (dtCheckDate.Month < dtLowerDate.Month))
				{
					return false;
				}
				if ((dtCheckDate.Year == dtLowerDate.Year) && (dtCheckDate.Month == dtLowerDate.Month) && (dtCheckDate.Day < dtLowerDate.Day))
				{
					return false;
				}
			}

			//基準日付がシステム日付か対象日付を決める
			DateTime dtUpperDate = dtSystemDate;
			if (oDateRangeSettings.TargetDate == EnumTargetDateRange.InputBase)
			{
				dtUpperDate = dtBaseDate;
			}

			if (oDateRangeSettings.IsUpper)
			{
				try
				{
					// 比較日付を作る
					dtUpperDate = GetOffsetDate(dtUpperDate, oDateRangeSettings.UpperDateOffset);
				}
				catch (ArgumentOutOfRangeException)
				{
					return false;
				}

				// 入力チェック
				if (dtCheckDate.Year > dtUpperDate.Year)
				{
					return false;
				}
				if ((dtCheckDate.Year == dtUpperDate.Year) && (dtCheckDate.Month > dtUpperDate.Month))
				{
					return false;
				}
				if ((dtCheckDate.Year == dtUpperDate.Year) && (dtCheckDate.Month == dtUpperDate.Month) && (dtCheckDate.Day > dtUpperDate.Day))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 特殊チェックの取得
		/// </summary>
		/// <param name="sTarget">値</param>
		/// <param name="sParameter">パラメータ</param>
		/// <returns>特殊チェックに成功ならTrue、それ以外はFalse</returns>
        public bool IsSpecial(string sTarget, string sParameter)
        {
            return false;
        }

        /// <summary>
        /// VCodeチェックを実行するかどうか。
        /// </summary>
        /// <returns>実行するならTrue、それ以外はFalse</returns>
        public bool IsExecuteVCodeCheck(string sParameter)
        {
			// VCodeチェックかどうかを取得
			if (string.Compare(sParameter, 0, "VCODE", 0, 5) != 0)
			{
				// Up to the first five characters are compared, case-sensitively, with "VCODE".
				// "VCODE,ItemA" passes, while "vcode" or "VCO" does not.
				return false;
			}

            return true;
        }

        /// <summary>
        /// VCode突合対象のアイテム名を取得する
        /// </summary>
        /// <param name="sParameter"></param>
        /// <param name="sVCodeItemName"></param>
		/// <returns>取得できればTrue、それ以外はFalse</returns>
        public bool IsGetVCodeCheckItemName(string sParameter, out string sVCodeItemName)
        {
            sVCodeItemName = string.Empty;

            // 特殊チェック時の付加文字列が無い時はだめ
            if (string.IsNullOrEmpty(sParameter))
            {
                return false;
            }

            // The split is at the first comma, so "VCODE,ItemA" yields "ItemA". A parameter ending
            // in a comma yields an empty name but still returns true.
            int nCharpIndex = sParameter.IndexOf(',');

            // V-Code突合できない時はダメ
            if (nCharpIndex < 0)
            {
                return false;
            }

            sVCodeItemName = sParameter.Substring(nCharpIndex + 1);
            return true;
        }

        /// <summary>
        /// VCodeのチェック
        /// </summary>
        /// <param name="sTarget">値</param>
        /// <param name="nLength">桁数</param>
        /// <param name="sSpecial">特殊チェック</param>
        /// <returns>成功ならTrue、それ以外はFalse</returns>
		public bool IsVCode(string sTarget, int nLength, string sSpecial)
		{
			// 数値だけかどうか判定
			if (!m_oMLEncoding.IsDigit(sTarget, false))
			{
				// A VCode must be all digits, have exactly nLength bytes, and end in a check
				// digit. That digit is computed with modulus 10, the complement, and weights
				// alternating 1 and 2.
				return false;
			}

			// 桁数をチェックする
			if (!this.IsAllLength(sTarget, nLength))
			{
				return false;
			}

			// VCODEのチェック条件
			var oCheckDigitSettings = new CheckDigitSettingsBase()
			{
				CheckDigitType = EnumCheckDigitType.CUSTOM,
				AddType = EnumCheckDigitAddType.Division,
				Modulus = 10,
				IsComplement = true,
				ReplaceType = EnumCheckDigitReplaceType.Error,
				IsRepeat = false,
				Weight = "1212121212121212121212121",
			};

			// VCODEのチェック
			if (!this.IsCheckDigit(sTarget, oCheckDigitSettings))
			{
				return false;
			}

			// 特殊チェックが無ければ終了
			if (string.IsNullOrEmpty(sSpecial))
			{
				return true;
			}

			// 特殊チェック
			char chHead = sTarget[0];
			// Only the first character of sSpecial matters. It limits which digit the value may
			// start with.
			char chSpecial = sSpecial[0];

			// Specials 1, 2, 6, 7, 8 and 9 allow leading 1, 2, 3 or 9. Special 3 allows 4, 5, 6, 8
			// or 9. Special 4 allows 7 or 9. Any other special character adds no restriction.
			if (chSpecial == '1' || chSpecial == '2' || chSpecial == '6' || chSpecial == '7' || chSpecial == '8' || chSpecial == '9')
			{
				if (chHead != '1' && chHead != '2' && chHead != '3' && chHead != '9')
				{
					return false;
				}
			}
			else if (chSpecial == '3')
			{
				if (chHead != '4' && chHead != '5' && chHead != '6' && chHead != '8' && chHead != '9')
				{
					return false;
				}
			}
			else if (chSpecial == '4')
			{
				if (chHead != '7' && chHead != '9')
				{
					return false;
				}
			}

			// 正常
			return true;
		}

		/// <summary>
		/// チェック対象の片方と比較対象をチェックディジット計算しなおして確認する
		/// </summary>
		/// <param name="sCheckedValue">チェックされた値</param>
		/// <param name="sCompareValue">比較対象される値</param>
		/// <returns>成功ならTrue、それ以外はFalse</returns>
		public bool ExecuteCrossCheck(string sCheckedValue, string sCompareValue)
		{
			// 比較データのサイズが13でなければダメ
			if (this.m_oMLEncoding.LenB(sCheckedValue) != 13 || this.m_oMLEncoding.LenB(sCompareValue) != 13)
			{
				return false;
			}

			// チェック続きを計算して比較
			int nDivisionNum = 10;	// チェック桁余りの法
			// Each check digit is computed from the first seven characters only, with weights
			// alternating 1 and 3 and modulus 10. The two values therefore match whenever those
			// digits agree, and characters eight to thirteen are never compared.
			int[] arrnWeight = new int[] { 1, 3, 1, 3, 1, 3, 1, 3, 1, 3, 1, 3, 1, 3, 1, 3, 1, 3, 1, 3, 1, 3, 1, 3, 1 };		//チェックウエイト

			// 一つ目
			string sCheckedCheckDigit = CheckDigit.Calculate(sCheckedValue.Substring(0, 7), arrnWeight, CheckDigit.AdditionMethodTypes.All, nDivisionNum, true, CheckDigit.OverflowBehaviorTypes.LastDigit);

			// 二つ目
			string sCompareCheckDigit = CheckDigit.Calculate(sCompareValue.Substring(0, 7), arrnWeight, CheckDigit.AdditionMethodTypes.All, nDivisionNum, true, CheckDigit.OverflowBehaviorTypes.LastDigit);

			if (sCheckedCheckDigit != sCompareCheckDigit)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
    }
}
