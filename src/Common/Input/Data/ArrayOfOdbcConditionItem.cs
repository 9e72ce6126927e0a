/*
 * Deep-copies a collection of condition items: Clone builds a new collection and adds a clone of
 * each item, keeping the original order.
 */
using System;
using System.Windows;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	[Serializable]
	public class ArrayOfOdbcConditionItem : MLDataCollectionBase<OdbcConditionItem>
	{
		public override object Clone()
		{
			ArrayOfOdbcConditionItem oArrayOfOdbcConditionItem = new ArrayOfOdbcConditionItem();
			foreach (OdbcConditionItem oOdbcCondition in this)
			{
				oArrayOfOdbcConditionItem.Add(oOdbcCondition.Clone() as OdbcConditionItem);
			}
			return oArrayOfOdbcConditionItem;
		}
	}
}
