/*
 * Collection of TaxInfo whose Clone copies each item with its own Clone, and whose OutputParam
 * writes every item in order.
 */
namespace TELRIVIA.MLV5.Common.App.Data
{
	using System;

	[Serializable]
	public class ArrayOfTaxInfo : MLDataCollectionBase<TaxInfo>
	{
		public override object Clone()
		{
			ArrayOfTaxInfo cloneData = new ArrayOfTaxInfo();

			foreach (TaxInfo data in this)
			{
				cloneData.Add(data.Clone() as TaxInfo);
			}
			//
			return cloneData;
		}

		public void OutputParam(System.IO.StreamWriter stream)
		{
			foreach (TaxInfo info in this)
			{
				info.OutputParam(stream);
			}
		}
	}
}
