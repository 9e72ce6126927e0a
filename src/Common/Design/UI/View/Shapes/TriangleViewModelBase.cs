using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
	/// <summary>
	/// 三角形を表す View Model 抽象基底クラス
	/// </summary>
	public class TriangleViewModelBase : ShapesViewModelBase
	{
		#region コンストラクタ

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		/// <param name="oObjectData">三角形のデータ</param>
		public TriangleViewModelBase(Triangle oObjectData) : base(oObjectData)
		{
		}

		#endregion

		#region プロパティ

		/// <summary>三角形のデータ</summary>
		public Triangle MyData
		{
			get
			{
				// Yields null, not an exception, if the base holds data that is not a Triangle.
				return ObjectData as Triangle;
			}
		}

		#endregion
	}
}
