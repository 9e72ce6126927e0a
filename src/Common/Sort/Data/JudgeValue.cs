/*
 * Holds one judgement value, made of a Value, an optional Range and a Condition, and tests a
 * compared string against them as text or as a number, singly or within a range. The Judge methods
 * share one rule: Non always passes, Equal returns the LibString comparison, NotEqual returns its
 * negation, and any other Condition fails. GetCompareValue prepares the three strings those
 * methods take, padding them to an input length only in MLV4-compatible mode.
 */
using System;
using System.Linq;


namespace TELRIVIA.MLV5.Common.Sort.Data
{
	/// <summary>
	/// 判定値
	/// </summary>
	[System.Serializable()]
	public class JudgeValue : MLDataBase
	{
		#region クラス定数
		/// <summary>
		/// 判定値の定義
		/// </summary>
		public class Const
		{
			#region 値の条件
			/// <summary>
			/// 値の条件
			/// </summary>
			public struct Condition
			{
				/// <summary>
				/// Default値
				/// </summary>
				internal const EnumCondition Default = EnumCondition.Equal;
			}
			#endregion
			#region 値の範囲
			/// <summary>
			/// 値の範囲
			/// </summary>
			public struct Range
			{
				/// <summary>
				/// Default値
				/// </summary>
				internal const string Default = "";
			}
			#endregion
			#region 値
			/// <summary>
			/// 値
			/// </summary>
			public struct Value
			{
				/// <summary>
				/// Default値
				/// </summary>
				internal const string Default = "";
			}
			#endregion
		}
		#endregion
		#region メンバ変数
		/// <summary>
		/// 値
		/// </summary>
		private string m_sValue = Const.Value.Default;
		/// <summary>
		/// 値（範囲）
		/// </summary>
		private string m_sRange = Const.Range.Default;
		/// <summary>
		/// 値（条件）
		/// </summary>
		private EnumCondition m_eCondition = Const.Condition.Default;
		#endregion
		#region プロパティ
		#region Value
		/// <summary>
		/// Value
		/// </summary>
		public string Value
		{
			get
			{
				return m_sValue;
			}
			set
			{
				if (value != m_sValue)
				{
					m_sValue = value;
					this.NotifyPropertyChanged("Value");
                }
			}
		}
		#endregion
		#region Range
		/// <summary>
		/// Range
		/// </summary>
		public string Range
		{
			get
			{
				return m_sRange;
			}
			set
			{
				if (value != m_sRange)
				{
					m_sRange = value;
					this.NotifyPropertyChanged("Range");
                }
			}
		}
		#endregion
		#region Condition
		/// <summary>
		/// 値(Condition)のEquals条件
		/// </summary>
		public EnumCondition Condition
		{
			get
			{
				return m_eCondition;
			}
			set
			{
				if (value != m_eCondition)
				{
					m_eCondition = value;
					this.NotifyPropertyChanged("Condition");
                }
			}
		}
		#endregion
		#endregion
		#region ICloneable メンバ
		/// <summary>
		/// 複製作成
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Setters on a new instance, so only values differing from the Const defaults raise
			// notifications.
			JudgeValue obj = new JudgeValue();
			obj.Condition = this.Condition;
			obj.Range = this.Range;
			obj.Value = this.Value;
			return obj;
		}
		#endregion
		#region クリア
		/// <summary>
		/// クリア
		/// </summary>
		public void Clear()
		{
			// Resets to the same values as the Const defaults, through the setters, so each field
			// that was different notifies.
			this.Condition = EnumCondition.Equal;
			this.Range = "";
			this.Value = "";
		}
		#endregion
		#region 判定値に一致するかのチェック（文字）
		/// <summary>
		/// 判定値に一致するかのチェック（文字）
		/// </summary>
		public bool JudgeChar(MLEdit oMLEdit, string sCompareValue, string sMinValue)
		{
			switch (this.Condition)
			{
				case EnumCondition.Non:		// 無し
					return true;
				case EnumCondition.Equal:	// イコール
					// No padding happens in this method; the strings are compared exactly as
					// received.
					return LibString.CompareStringEqual(sCompareValue, sMinValue, true, oMLEdit.MLEncoding);
				case EnumCondition.NotEqual:	// イコール以外
					return !LibString.CompareStringEqual(sCompareValue, sMinValue, true, oMLEdit.MLEncoding);
			}
			// Reached by any Condition other than the three handled, which therefore never
			// matches.
			return false;
		}
		#endregion
		#region 判定値に一致するかのチェック（数値）
		/// <summary>
		/// 判定値に一致するかのチェック（数値）
		/// </summary>
		public bool JudgeNumeric(MLEdit oMLEdit, string sCompareValue, string sMinValue, bool bIsCompatibleMLV4)
		{
			// The compatibility flag is inverted and passed as both of the last two
			// CompareNumberEqual arguments, so both are true outside MLV4-compatible mode and both
			// are false inside it.
			var isAimAbbreviation = !bIsCompatibleMLV4;
			switch (this.Condition)
			{
				case EnumCondition.Non:		// 無し
					return true;
				case EnumCondition.Equal:	// イコール
					return LibString.CompareNumberEqual(sCompareValue, sMinValue, oMLEdit.MLEncoding, isAimAbbreviation, isAimAbbreviation);
				case EnumCondition.NotEqual:	// イコール以外
					return !LibString.CompareNumberEqual(sCompareValue, sMinValue, oMLEdit.MLEncoding, isAimAbbreviation, isAimAbbreviation);
			}
			return false;
		}
		#endregion
		#region 判定値に一致するかのチェック（文字範囲）
		/// <summary>
		/// 判定値に一致するかのチェック（文字範囲）
		/// </summary>
		public bool JudgeCharRange(MLEdit oMLEdit, string sCompareValue, string sMinValue, string sMaxValue)
		{
			switch (this.Condition)
			{
				case EnumCondition.Non:		// 無し
					return true;
				case EnumCondition.Equal:	// イコール
					// Equal means the value lies within sMinValue to sMaxValue as LibString judges
					// it; NotEqual is the outside case.
					return LibString.CompareStringWithinRange(sCompareValue, sMinValue, sMaxValue, true, oMLEdit.MLEncoding);
				case EnumCondition.NotEqual:	// イコール以外
					return !LibString.CompareStringWithinRange(sCompareValue, sMinValue, sMaxValue, true, oMLEdit.MLEncoding);
			}
			return false;
		}
		#endregion
		#region 判定値に一致するかのチェック（数値範囲）
		/// <summary>
		/// 判定値に一致するかのチェック（数値範囲）
		/// </summary>
		public bool JudgeNumericRange(MLEdit oMLEdit, string sCompareValue, string sMinValue, string sMaxValue, bool bIsCompatibleMLV4)
		{
			var isAimAbbreviation = !bIsCompatibleMLV4;
			switch (this.Condition)
			{
				case EnumCondition.Non:		// 無し
					return true;
				case EnumCondition.Equal:	// イコール
					return LibString.CompareNumberWithinRange(sCompareValue, sMinValue, sMaxValue, oMLEdit.MLEncoding, isAimAbbreviation, isAimAbbreviation);
				case EnumCondition.NotEqual:	// イコール以外
					return !LibString.CompareNumberWithinRange(sCompareValue, sMinValue, sMaxValue, oMLEdit.MLEncoding, isAimAbbreviation, isAimAbbreviation);
			}
			return false;
		}
		#endregion

		public void GetCompareValue(string sValue, MLEdit oMLEdit, int nInputLength, bool bIsCompatibleMLV4,
			out string sCompareValue, out string sMinValue, out string sMaxValue)
		{
			sCompareValue = sValue;
			// Value serves as the lower or single bound and Range as the upper one; outside
			// MLV4-compatible mode the three strings are returned unchanged.
			sMinValue = m_sValue;
			sMaxValue = m_sRange;

			if (!bIsCompatibleMLV4)
				return;

			// A ? or * in Value counts as a wildcard; an empty Range means a single-value
			// comparison.
			var isWildcard = !string.IsNullOrEmpty(sMinValue) && (sMinValue.Contains("?") || sMinValue.Contains("*"));
			var isMinRangeOnly = string.IsNullOrEmpty(sMaxValue);

			// ?*を使用していない または 範囲入力有りの場合
			if (!isWildcard || !isMinRangeOnly)
			{
				// 文字列の長さを合わせる（中央揃え）
				sCompareValue = oMLEdit.GetLengthString(sCompareValue, nInputLength);
				// Value "A?" with an empty Range is a wildcard single value, so nothing is padded;
				// Value "A" with an empty Range pads the compared value and Value; Value "A*" with
				// Range "Z" pads all three.
				sMinValue = oMLEdit.GetLengthString(sMinValue, nInputLength);
			}

			// 範囲入力が無い場合
			if (isMinRangeOnly)
				return;

			// Only reached when Range is non-empty, so an empty upper bound is never padded.
			sMaxValue = oMLEdit.GetLengthString(sMaxValue, nInputLength);
		}
	}
}
