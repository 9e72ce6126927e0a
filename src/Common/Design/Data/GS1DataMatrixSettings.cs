/*
 * Adds nothing to the base data matrix settings; Clone only casts the base copy, so it yields null
 * if the base returns another type.
 */
using System.Xml.Serialization;
using Serializable = System.SerializableAttribute;

using TELRIVIA.MLV5.Common.Design.Data.Base;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// GS1データマトリックス設定情報
	/// </summary>
    [Serializable()]
	public class GS1DataMatrixSettings : BaseDataMatrixSettings
	{
		/// <summary>
		/// クローン
		/// </summary>
		/// <returns>新しいオブジェクト</returns>
		public override object Clone()
		{
			GS1DataMatrixSettings oNewObject = base.Clone() as GS1DataMatrixSettings;
			return oNewObject;
		}
	}
}
