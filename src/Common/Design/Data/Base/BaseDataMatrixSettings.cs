using System;

namespace TELRIVIA.MLV5.Common.Design.Data.Base
{
	[Serializable]
	public class BaseDataMatrixSettings : MLDataBase
	{
		public override object Clone()
		{
			return new BaseDataMatrixSettings();
		}
	}
}
