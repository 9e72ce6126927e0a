/*
 * Clone builds a new ArrayOfString holding the same string references in the same order.
 */
namespace TELRIVIA.MLV5.Common
{
	using System;

    [Serializable]
    public class ArrayOfString : MLDataCollectionBase<string>
    {
		public override object Clone()
		{
			ArrayOfString cloneData = new ArrayOfString();

			foreach (string data in this)
			{
				cloneData.Add(data);
			}
			//
			return cloneData;
		}
    }
}
