using System;

namespace TELRIVIA.MLV5.Common.File
{
	/// <summary>
	/// ストリームへのシリアライズ/デシリアライズ
	/// </summary>
	public interface IStreamIO
	{
		/// <summary>
		/// オブジェクトのシリアライズ
		/// </summary>
		/// <param name="objects">出力するオブジェクト</param>
		void Serialize(Object objects);

		/// <summary>
		/// オブジェクトのデシリアライズ
		/// </summary>
		/// <returns>入力したオブジェクト</returns>
		object Deserialize();
	}
}
