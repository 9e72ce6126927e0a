/*
 * Holds culture-info entries as a collection that can be deep-copied and written out: Clone copies
 * each element through its own Clone, and OutputParam has each element, in order, write itself to
 * the same stream writer.
 */
using System;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>
	/// カルチャー情報CLASSの配列CLASS
	/// </summary>
	[Serializable]
	public class ArrayOfMLCultureInfo : MLDataCollectionBase<MLCultureInfo>
	{
		#region IldDataCollectionBaseの実装
		public override object Clone()
		{
			var oCultureInfo = new ArrayOfMLCultureInfo();
			foreach (var oItem in this)
				oCultureInfo.Add(oItem.Clone() as MLCultureInfo);
			return oCultureInfo;
		}
		#endregion

		public void OutputParam(System.IO.StreamWriter stream)
		{
			foreach (var item in this)
			{
				item.OutputParam(stream);
			}
		}
	}
}
