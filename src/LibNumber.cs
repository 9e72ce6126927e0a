using System;
using System.Collections.Generic;
using System.Linq;

namespace TELRIVIA.MLV5
{
	/// <summary>
	/// NUMBERライブラリ
	/// </summary>
	public sealed class LibNumber<T> where T : IComparable
	{
		/// <summary>
		/// 小さい方を取得
		/// </summary>
		/// <param name="nValue1">値1</param>
		/// <param name="nValue2">値2</param>
		/// <returns>小さい方の値</returns>
		public static T GetSmall(T nValue1, T nValue2)
		{
			// 値1の方が大きいか？
			if (nValue1.CompareTo(nValue2) > 0)
			{
				// When the two compare as equal, the first value is returned.
				return nValue2;
			}

			// 値1
			return nValue1;
		}

		/// <summary>
		/// 大きい方を取得
		/// </summary>
		/// <param name="nValue1">値1</param>
		/// <param name="nValue2">値2</param>
		/// <returns>大きい方の値</returns>
		public static T GetLarge(T nValue1, T nValue2)
		{
			// 値1の方が小さいか？
			if (nValue1.CompareTo(nValue2) < 0)
			{
				return nValue2;
			}

			// 値1
			return nValue1;
		}

		/// <summary>
		/// 範囲内であるかチェック
		/// </summary>
		/// <param name="nValue">値</param>
		/// <param name="nMinValue">最小値</param>
		/// <param name="nMaxValue">最大値</param>
		/// <returns>True / False</returns>
		public static bool IsWithin(T nValue, T nMinValue, T nMaxValue)
		{
			// 最大値を超えているか
			if ((nValue.CompareTo(nMinValue) >= 0) &&
				(nValue.CompareTo(nMaxValue) <= 0))
			{
				// Both bounds are inclusive. If nMin is greater than nMax, the result is always
				// false.
				return true;
			}

			// False
			return false;
		}

		/// <summary>
		/// 絶対値をとって小さい方を取得
		/// </summary>
		/// <param name="nValue1">値1</param>
		/// <param name="nValue2">値2</param>
		/// <returns>小さい方の値</returns>
		public static float GetAbsSmall(float nValue1, float nValue2)
		{
			// 絶対値に変更
			float nAbsValue1 = Math.Abs(nValue1);
			float nAbsValue2 = Math.Abs(nValue2);

			// 値1の方が大きいか？
			if (nAbsValue1.CompareTo(nAbsValue2) > 0)
			{
				return nValue2;
			}

			// 値1
			return nValue1;
		}

		/// <summary>
		/// 絶対値をとって大きい方を取得
		/// </summary>
		/// <param name="nValue1">値1</param>
		/// <param name="nValue2">値2</param>
		/// <returns>大きい方の値</returns>
		public static float GetAbsLarge(float nValue1, float nValue2)
		{
			// 絶対値に変更
			float nAbsValue1 = Math.Abs(nValue1);
			float nAbsValue2 = Math.Abs(nValue2);

			// 値1の方が小さいか？
			if (nAbsValue1.CompareTo(nAbsValue2) < 0)
			{
				return nValue2;
			}

			// 値1
			return nValue1;
		}

		/// <summary>
		/// 範囲内にある値を取得
		/// </summary>
		/// <param name="oValue">取得する値</param>
		/// <param name="nMin">最小値</param>
		/// <param name="nMax">最大値</param>
		/// <param name="nDefault">デフォルト値</param>
		/// <returns>戻り値</returns>
		public static Int16 GetRangeValue(object oValue, Int16 nMin, Int16 nMax, Int16 nDefault)
		{
			// A null value gets the default without attempting a conversion.
			if (oValue == null)
			{
				return nDefault;
			}

			// Convert.ToXXXでを変換できなかった場合は例外が発生するので
			// try、catchでくくる
			try
			{
				// Text that is not a number, or values outside Int16, throw here and fall through
				// to the default.
				Int16 nValue = Convert.ToInt16(oValue);
				if (nMin <= nValue && nValue <= nMax)
				{
					return nValue;
				}
				return nDefault;
			}
			catch
			{
			}

			return nDefault;
		}

		/// <summary>
		/// 範囲内にある値を取得
		/// </summary>
		/// <param name="oValue">取得する値</param>
		/// <param name="nMin">最小値</param>
		/// <param name="nMax">最大値</param>
		/// <param name="nDefault">デフォルト値</param>
		/// <returns>戻り値</returns>
		public static int GetRangeValue(object oValue, int nMin, int nMax, int nDefault)
		{
			if (oValue == null)
			{
				return nDefault;
			}

			// Convert.ToXXXでを変換できなかった場合は例外が発生するので
			// try、catchでくくる
			try
			{
				// Values that cannot be converted, or that overflow Int32, reach the catch and
				// return nDefault.
				int nValue = Convert.ToInt32(oValue);
				if (nMin <= nValue && nValue <= nMax)
				{
					return nValue;
				}
				return nDefault;
			}
			catch
			{
			}

			return nDefault;
		}

		/// <summary>
		/// 範囲内にある値を取得
		/// </summary>
		/// <param name="nValue">値</param>
		/// <param name="nMin">最小値</param>
		/// <param name="nMax">最大値</param>
		/// <param name="nDefault">デフォルト値</param>
		/// <returns>戻り値</returns>
		public static T GetRangeValue(T nValue, T nMin, T nMax, T nDefault)
		{
			try
			{
				// 下限を超えているか
				if (nValue.CompareTo(nMin) < 0)
				{
					return nDefault;
				}

				// 上限を超えているか
				if (nValue.CompareTo(nMax) > 0)
				{
					return nDefault;
				}

				return nValue;
			}
			catch
			{
				// Any exception thrown by CompareTo, for example a type mismatch, gives the
				// default.
				return nDefault;
			}
		}

		/// <summary>
		/// 四捨五入を行います。
		/// </summary>
		/// <param name="nValue">元になる値</param>
		/// <param name="nDigits">少数点何位までを対象とするか</param>
		/// <returns></returns>
		public static double ToHalfAdjust(double nValue, int nDigits)
		{
			var nScale = Math.Pow(10, nDigits);

			double nResult;
			// Halves round away from zero. With 2 digits, 1.235 gives 1.24 and -1.235 gives -1.24,
			// subject to binary float error.
			if ((nValue) <= 0)
				nResult = (Math.Ceiling(nValue * nScale - 0.5)) / nScale;
			else
				nResult = (Math.Floor(nValue * nScale + 0.5)) / nScale;

			return nResult;
		}

		/// <summary>
		/// 必ず切り上げを行います。
		/// </summary>
		/// <param name="nValue">元になる値</param>
		/// <param name="nDigits">少数点何位までを対象とするか</param>
		/// <returns></returns>
		public static double ToRoundUp(double nValue, int nDigits)
		{
			var nScale = Math.Pow(10, nDigits);

			double nResult;
			// Rounds away from zero. With 1 digit, 1.21 gives 1.3 and -1.21 gives -1.3.
			if ((nValue) <= 0)
				nResult = Math.Floor(nValue * nScale) / nScale;
			else
				nResult = Math.Ceiling(nValue * nScale) / nScale;

			return nResult;
		}

		/// <summary>
		/// 必ず切り捨てを行います。
		/// </summary>
		/// <param name="nValue">元になる値</param>
		/// <param name="nDigits">少数点何位までを対象とするか</param>
		/// <returns></returns>
		public static double ToRoundDown(double nValue, int nDigits)
		{
			var nScale = Math.Pow(10, nDigits);

			double nResult;

			// Truncates toward zero. With 1 digit, 1.29 gives 1.2 and -1.29 gives -1.2.
			if ((nValue) <= 0)
				nResult = Math.Ceiling(nValue * nScale) / nScale;
			else
				nResult = Math.Floor(nValue * nScale) / nScale;

			return nResult;
		}

		/// <summary>
		/// ビットのリストを取得します。
		/// </summary>
		/// <param name="oValue"></param>
		/// <returns></returns>
		public static List<bool> GetBits(object oValue)
		{
			if (oValue is byte)
			{
				return GetBits((byte)oValue);
			}
			if (oValue is Int16)
			{
				return GetBits((Int16)oValue);
			}
			if (oValue is Int32)
			{
				return GetBits((Int32)oValue);
			}
			if (oValue is Int64)
			{
				return GetBits((Int64)oValue);
			}
			// Any other type, or null, gives null rather than an empty list.
			return null;
		}

		/// <summary>
		/// ビットのリストを取得します。(byte)
		/// </summary>
		/// <param name="nValue"></param>
		/// <returns></returns>
		public static List<bool> GetBits(byte nValue)
		{
			// Bits come out least significant first: 6 (0b110) gives false, true, true, false, ...
			var result = new List<bool>(8);
			for (var index = 0; index < 8; index++)
			{
				if ((nValue & 0x01) != 0)
				{
					result.Add(true);
				}
				else
				{
					result.Add(false);
				}
				nValue >>= 1;
			}
			return result;
		}

		/// <summary>
		/// ビットリストを取得します。(Int16)
		/// </summary>
		/// <param name="nValue"></param>
		/// <returns></returns>
		public static List<bool> GetBits(Int16 nValue)
		{
			var result = new List<bool>(16);
			for (var index = 0; index < 16; index++)
			{
				if ((nValue & 0x01) != 0)
				{
					result.Add(true);
				}
				else
				{
					result.Add(false);
				}
				// The shift is arithmetic, so a negative value fills with 1s. All 16 bits are
				// still read exactly once.
				nValue >>= 1;
			}
			return result;
		}

		/// <summary>
		/// ビットリストを取得します。(Int32)
		/// </summary>
		/// <param name="nValue"></param>
		/// <returns></returns>
		public static List<bool> GetBits(Int32 nValue)
		{
			var result = new List<bool>(32);
			for (var index = 0; index < 32; index++)
			{
				if ((nValue & 0x01) != 0)
				{
					result.Add(true);
				}
				else
				{
					result.Add(false);
				}
				nValue >>= 1;
			}
			return result;
		}

		/// <summary>
		/// ビットリストを取得します。(Int64)
		/// </summary>
		/// <param name="nValue"></param>
		/// <returns></returns>
		public static List<bool> GetBits(Int64 nValue)
		{
			var result = new List<bool>(64);
			for (var index = 0; index < 64; index++)
			{
				if ((nValue & 0x01) != 0)
				{
					result.Add(true);
				}
				else
				{
					result.Add(false);
				}
				nValue >>= 1;
			}
			return result;
		}

		/// <summary>
		/// 数値を16bitにして返す(Hi Word)
		/// </summary>
		/// <param name="nValue">元になる数値</param>
		/// <returns></returns>
		public static UInt16 HiWord(UInt32 nValue)
		{
			// Both branches give the same result, because the shift on an unsigned value already
			// clears the high bits. Example: 0x12345678 gives 0x1234.
			if ((nValue & 0x80000000) == 0x80000000)
			{
				return (UInt16)(nValue >> 16);
			}
			return (UInt16)((nValue >> 16) & 0xFFFF);
		}

		/// <summary>
		/// 数値を16bitにして返す(Lo Word)
		/// </summary>
		/// <param name="nValue">元になる数値</param>
		/// <returns></returns>
		public static UInt16 LoWord(UInt32 nValue)
		{
			return ((UInt16)(nValue & 0xFFFF));
		}

		/// <summary>
		/// 上位16bitと下位16bitから、32bitの値を作成します。
		/// </summary>
		/// <param name="nLoWord">下位16bit</param>
		/// <param name="nHiWord">上位16bit</param>
		/// <returns></returns>
		public static Int32 MakeInt32(UInt16 nLoWord, UInt16 nHiWord)
		{
			// A high word of 0x8000 or more gives a negative Int32. Example: hi 0xFFFF, lo 0x0001
			// gives -65535.
			return ((nHiWord << 16) | ((nLoWord & 0xFFFF)));
		}

		/// <summary>
		/// 無効な番号以外で、リストの中に無い番号を返します。
		/// </summary>
		/// <param name="oNumbers"></param>
		/// <param name="nNewNumber"></param>
		/// <returns></returns>
		public static bool GetNewNumber(List<int> oNumbers, out int nNewNumber, int nMin = 1, int nMax = int.MaxValue, IList<int> oInvalidNumbers = null)
		{
			nNewNumber = 0;
			// Returns the lowest free number. With the default nMax of int.MaxValue and no free
			// number, the counter overflows and the loop never ends.
			for (var index = nMin; index <= nMax; index++)
			{
				if (oInvalidNumbers != null && oInvalidNumbers.Contains(index))
				{
					continue;
				}

				// 対象の数値を調べる。
				if (oNumbers.Contains(index))
				{
					continue;
				}

				// 数値を返す。
				nNewNumber = index;
				return true;
			}
			return false;
		}

		/// <summary>
		/// リストの中に無い番号を返します。（無効な番号は含まない）かつ、（数値→監視対象数値）の次に高い数値で、監視対象数値を超えた場合は先頭の数値から探します。
		/// </summary>
		/// <param name="oNumbers"></param>
		/// <param name="nMin"></param>
		/// <param name="nMax"></param>
		/// <param name="nLastNumber"></param>
		/// <param name="oInvalidNumbers"></param>
		/// <param name="nNewNumber"></param>
		/// <returns></returns>
		public static bool GetNewNumber(List<int> oNumbers, int nMin, int nMax, int nLastNumber, IList<int> oInvalidNumbers, out int nNewNumber)
		{
			nNewNumber = 0;

			// 次に高い数値
			nLastNumber++;
			// The search starts one past the last number. An out-of-range start wraps to nMin.
			// Example: last 5 with range 1..5 starts at 1.
			if ((nLastNumber < nMin) ||
				(nLastNumber > nMax))
			{
				nLastNumber = nMin;
			}

			for (var index = nLastNumber; index <= nMax; index++)
			{
				if (oInvalidNumbers != null && oInvalidNumbers.Contains(index))
				{
					continue;
				}

				// 対象の数値を調べる。
				if (oNumbers.Contains(index))
				{
					continue;
				}

				// 数値を返す。
				nNewNumber = index;
				return true;
			}

			// Wraps around to the numbers below the start, so each number in range is checked
			// once.
			for (var index = nMin; index < nLastNumber; index++)
			{
				if (oInvalidNumbers != null && oInvalidNumbers.Contains(index))
				{
					continue;
				}

				// 対象の数値を調べる。
				if (oNumbers.Contains(index))
				{
					continue;
				}

				// 数値を返す。
				nNewNumber = index;
				return true;
			}


			return false;
		}

		/// <summary>
		/// Pixel → point単位に変換
		/// </summary>
		/// <param name="Pixel">Pixelサイズ</param>
		/// <returns></returns>
		public static double PixelToPoint(double Pixel, double Dpi)
		{
			// One point is 1/72 inch: 96 px at 96 dpi gives 72 pt. A Dpi of 0 gives infinity.
			return (Pixel * (72.0d / Dpi));
		}
		
		/// <summary>
		/// Point"→"Pixcel単位に変換
		/// </summary>
		/// <param name="Point">ポイントサイズ</param>
		/// <returns></returns>
		public static double PointToPixcel(double Point, double Dpi)
		{
			return (Point * (Dpi / 72.0d));
		}
	}
}
