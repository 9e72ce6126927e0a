namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
	/// <summary>
	/// 図形の種別
	/// </summary>
	public enum EnumShapeType
	{
		Text,
		Barcode,
		TwoDimensionCode,
		CompositeSymbol,
		Graphic,
		Line,
		Rectangle,
		Triangle,
		Circle,
		Table,
		RedArea,
		Reverse,
		OutCommand,
		OutRfid,
	}

	/// <summary>
	/// オーバーレイ表示枠の表示属性
	/// </summary>
	public enum EnumAttributeType
	{
		/// <summary>通常</summary>
		Nomal,
		/// <summary>エラー</summary>
		Error,
		/// <summary>印字しない</summary>
		NotPrint,
		/// <summary>グローバル情報を参照</summary>
		Global,
	}

	/// <summary>
	/// 図形の移動方向
	/// </summary>
	public enum EnumMoveDirection
	{
		Left,
		Up,
		Right,
		Down,
	}
}
