/*
 * Serializable list of JudgeValue items; its Clone builds a new list holding a Clone of each item,
 * in the same order.
 */
using System;
using TELRIVIA.MLV5.Common;

namespace TELRIVIA.MLV5.Common.Sort.Data
{
	/// <summary>
	/// 検証用データのリスト。
	/// </summary>
	[Serializable]
	public class ArrayOfJudgValue : MLDataCollectionBase<JudgeValue>
	{
		public ArrayOfJudgValue()
        {
        }
        
        public override object Clone()
        {
			ArrayOfJudgValue result = new ArrayOfJudgValue();
			result.Clear();
			foreach (JudgeValue item in this)
			{
				result.Add(item.Clone() as JudgeValue);
			}

			return result;
		}
	}
}
