using System;
using TELRIVIA.MLV5.Common.Design.Data.Base;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// データマトリックス（ECC200）設定情報
	/// </summary>
	[Serializable]
	public class DataMatrixECC200Settings : BaseDataMatrixSettings
	{
	}
}
