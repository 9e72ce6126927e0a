namespace TELRIVIA.MLV5.Common
{
	/// <summary>
	/// 定数クラスの基底クラスです。
	/// </summary>
	public abstract class ConstBase
	{
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		protected ConstBase()
		{
		}
	}
}
