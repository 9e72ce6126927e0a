/*
 * Clone builds a new row and adds a Clone of each item collection in order, so the copy shares no
 * collection object with this row.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.CheckTable.Data
{
	/// <summary>
	/// 作業エリア１行分を保持するクラス
	/// </summary>
	[Serializable()]
	public class ArrayOfDataRow : MLDataCollectionBase<ArrayOfCheckTableDataItem>
	{
		/// <summary>
		/// 行のクローンを作成する
		/// </summary>
		/// <returns>指定された Object と同じ型で値が同じコピー</returns>
		public override object Clone()
		{
			ArrayOfDataRow oClone = new ArrayOfDataRow();

			foreach (ArrayOfCheckTableDataItem oItem in this)
			{
				oClone.Add(oItem.Clone() as ArrayOfCheckTableDataItem);
			}

			return oClone;
		}
	}
}
