using System;
using System.ComponentModel;

namespace TELRIVIA.MLV5.Common.File
{
	/// <summary>
	/// 列挙型引数の検証を行う共通クラス
	/// </summary>
	internal class EnumValidation
	{
		/// <summary>
		/// 定義されているかを検証する
		/// </summary>
		/// <param name="eValue">検証する列挙型</param>
		/// <exception cref="InvalidEnumArgumentException">定義されていないプロパティをセットしようとした場合にスローする例外</exception>
		public static void DoValidateDefinedEnumValue(Enum eValue)
		{
			// Flags-style combinations of defined values fail this check unless the combined value
			// is itself a named member.
			if( Enum.IsDefined(eValue.GetType(), eValue) )
				return;

			throw new InvalidEnumArgumentException();
		}
	}
}
