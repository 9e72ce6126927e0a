namespace TELRIVIA.MLV5.Common
{
	/// <summary>
	/// 線種
	/// </summary>
	public enum EnumLineType
	{
		/// <summary>実線</summary>
		Solid,

		/// <summary>点線</summary>
		Dot,

		/// <summary>破線</summary>
		Dash,

		/// <summary>一点鎖線</summary>
		Chain,

		/// <summary>二点鎖線</summary>
		ChainDouble,
	}

	/// <summary>
	/// 始点の形状
	/// </summary>
	public enum EnumStartPointType
	{
		/// <summary>なし</summary>
		None,

		/// <summary>矢印(三角)</summary>
		Triangle,

		/// <summary>円</summary>
		Circle,
	}

	/// <summary>
	/// 終点の形状
	/// </summary>
	public enum EnumEndPointType
	{
		/// <summary>なし</summary>
		None,

		/// <summary>矢印(三角)</summary>
		Triangle,

		/// <summary>円</summary>
		Circle,
	}

	/// <summary>
	/// 線の水平方向
	/// </summary>
	public enum EnumLineHorizontalDirection
	{
		/// <summary>なし</summary>
		None,

		/// <summary>左から右</summary>
		LeftToRight,

		/// <summary>右から左</summary>
		RightToLeft,
	}

	/// <summary>
	/// 線の垂直方向
	/// </summary>
	public enum EnumLineVerticalDirection
	{
		/// <summary>なし</summary>
		None,

		/// <summary>上から下</summary>
		TopToBottom,

		/// <summary>下から上</summary>
		BottomToTop,
	}
}
