using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
	/// <summary>
	/// リバース表示の基底クラスです。
	/// </summary>
	public class ReverseViewModelBase : ShapesViewModelBase
	{
		/// <summary>
		/// 基底クラス
		/// </summary>
		/// <param name="oObjectData"></param>
		public ReverseViewModelBase(TELRIVIA.MLV5.Common.Design.Data.Reverse oObjectData)
			: base(oObjectData)
		{
		}

		/// <summary>
		/// リバースの情報を提供します。
		/// </summary>
		public TELRIVIA.MLV5.Common.Design.Data.Reverse MyData
		{
			// Returns null when the bound object is not a Reverse.
			get { return ObjectData as TELRIVIA.MLV5.Common.Design.Data.Reverse; }
		}
	}
}
