namespace LanbeVo.Barcode.Data
{
	/// <summary>
	/// チェックデジットの計算
	/// </summary>
	public static class CheckDigit
	{
		/// <summary>
		/// 重みを掛けた値の加算方法
		/// </summary>
		public enum AdditionMethodTypes
		{
			/// <summary>
			/// 各桁に重みを掛けた値をそのまま全て加算する
			/// </summary>
			All,
		}

		/// <summary>
		/// チェックデジットが1桁に収まらない(10以上になる)場合の扱い
		/// </summary>
		public enum OverflowBehaviorTypes
		{
			/// <summary>
			/// 0にする
			/// </summary>
			Zero,
			/// <summary>
			/// 最下位の桁を使う
			/// </summary>
			LastDigit,
		}

		/// <summary>
		/// チェックデジットを計算します
		/// </summary>
		/// <param name="data">数字だけの文字列</param>
		/// <param name="weights">重み(先頭の桁から順に掛ける。桁数より短ければ繰り返す)</param>
		/// <param name="additionMethod">加算方法</param>
		/// <param name="modulus">剰余の法</param>
		/// <param name="complement">法から剰余を引いた値(補数)をチェックデジットにするか</param>
		/// <param name="overflowBehavior">10以上になった場合の扱い</param>
		/// <returns>チェックデジット(数字以外を含む場合は空文字列)</returns>
		public static string Calculate(string data, int[] weights, AdditionMethodTypes additionMethod, int modulus, bool complement, OverflowBehaviorTypes overflowBehavior)
		{
			int sum = 0;
			for (int i = 0; i < data.Length; i++)
			{
				char c = data[i];
				if (c < '0' || c > '9')
				{
					return string.Empty;
				}
				sum += (c - '0') * weights[i % weights.Length];
			}

			// 補数のとき剰余0は法そのもの(モジュラス10なら10、11なら11)になり、1桁に収まらない
			int digit = sum % modulus;
			if (complement)
			{
				digit = modulus - digit;
			}
			if (digit >= 10)
			{
				digit = (overflowBehavior == OverflowBehaviorTypes.LastDigit) ? digit % 10 : 0;
			}
			return digit.ToString();
		}

		/// <summary>
		/// モジュラス10 ウェイト3 (JAN/EAN・UPC) のチェックデジットを計算します
		/// </summary>
		/// <param name="data">チェックデジットを除く数字</param>
		/// <returns>チェックデジット(数字以外を含む場合は空文字列)</returns>
		/// <remarks>
		/// 右端(チェックデジットの隣)の桁から順に重み3、1を交互に掛けるので、先頭に0を足しても結果は変わらない。
		/// </remarks>
		public static string CalculateModulus10Weight3(string data)
		{
			int[] weights = new int[data.Length];
			for (int i = 0; i < data.Length; i++)
			{
				weights[i] = ((data.Length - i) % 2 == 1) ? 3 : 1;
			}
			return Calculate(data, weights, AdditionMethodTypes.All, 10, true, OverflowBehaviorTypes.Zero);
		}
	}
}
