/*
 * Numeric and parsing helpers: Pow raises decimals to unsigned integer powers, and TryParse reads
 * decimals in the current thread culture.
 */
namespace TELRIVIA.MLV5.Functions
{
	using System;
	using System.Collections; 

	static class Library
	{
		#region Numeric Extensions

		/// <summary>累乘运算的重载（无符号 整型 指数）</summary>
		public static decimal Pow( decimal x, uint y )
		{
			if (y == 1)
			{
				return x; 
			}
			
			decimal result = 1;

			// Square-and-multiply over all 32 bits of y from the top, where leading zero bits keep
			// result at 1. For y=5 (binary 101) result goes x, then x^2, then x^4 times x = x^5;
			// y=0 returns 1, and overflow throws OverflowException.
			BitArray ba = new BitArray( BitConverter.GetBytes( y ) );

			int count = ba.Count;

			for (int i = count - 1; i >= 0; i--)
			{
				result *= result;

				if (ba[i])
				{
					result *= x; 
				}
			}

			return result;
		}

		#endregion Numeric Extensions

		#region String Extensions

		/// <summary>字符串转换为数值（格式化 性状强）</summary>
		public static bool TryParse( string sValue, out decimal nValue )
		{
			System.Globalization.NumberStyles nNumbStyles = (
				System.Globalization.NumberStyles.AllowLeadingWhite   | 
				System.Globalization.NumberStyles.AllowTrailingWhite  | 
				System.Globalization.NumberStyles.AllowLeadingSign    | 
				System.Globalization.NumberStyles.AllowDecimalPoint   | 
				System.Globalization.NumberStyles.AllowThousands      | 
				System.Globalization.NumberStyles.AllowExponent       );
		
			IFormatProvider fpInterface = null;

			fpInterface = System.Threading.Thread.CurrentThread.CurrentCulture;

			return decimal.TryParse(sValue, nNumbStyles, fpInterface, out nValue);
		}

		#endregion String Extensions
	}
}
