namespace TELRIVIA.MLV5.Common.Design
{
	/// <summary>
	/// 四角形（角丸）の枠の形。枠を分割した矩形の並び方を表す。
	/// </summary>
	public enum RoundRectType
	{
		/// <summary>角丸の無い四角形（枠全体で1矩形）</summary>
		Rectangle,
		/// <summary>円（縦横が直径と同じ角丸）</summary>
		Circle,
		/// <summary>左右が半円の横長</summary>
		HorizontalOval,
		/// <summary>上下が半円の縦長</summary>
		VerticalOval,
		/// <summary>角丸四角形</summary>
		RoundRct,
		/// <summary>Rectangle の別名</summary>
		Square = Rectangle,
	}
}
