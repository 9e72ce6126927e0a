/*
 * Keeps a deep-copyable list of variable value items and finds the one matching a reference kind
 * and a two-part number.
 */
using System.Linq;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Variable
{
	#region namespace宣言  //====================================
	#endregion //namespace宣言  ---------------------------------

	/// <summary>家変コピー項目の設定を保持するクラスのコレクションです。</summary>
	public class ArrayOfVariableValueItem : MLDataCollectionBase<VariableValueItem>
	{
		#region MLCollectionBase メンバ  //++++++++++++++++++++++++++++++++

		/// <summary>自身のクローンを生成します。</summary>
		public override object Clone()
		{
			var oArrays = new ArrayOfVariableValueItem();

			foreach (VariableValueItem oItem in this)
			{
				oArrays.Add(oItem.Clone() as VariableValueItem);
			}

			return oArrays;
		}

		#endregion ///MLCollectionBase メンバ  -----------------------------

		#region メソッド  //====================================

		/// <summary>家変コピー項目の設定データを取得します。</summary>
		/// <param name="eReference">コピー参照区分</param>
		/// <param name="oNumber">家変モジュール参照番号</param>
		/// <returns>家変コピー項目の設定データ</returns>
		public VariableValueItem GetItem(EnumVariableReference eReference, Data.VariableNumber oNumber)
		{
			// An item matches only when Reference, Number.Number and Number.Child all equal the
			// arguments. oNumber must be non-null, and any item's Number reached before a match
			// must be non-null, or the comparison throws.
			var oItems = from oItem in this
						 where oItem.Reference == eReference &&
							   oItem.Number.Number == oNumber.Number &&
							   oItem.Number.Child == oNumber.Child
						 select oItem;

			// The loop returns the first match in list order; an empty result falls through to
			// null.
			foreach (var value in oItems)
			{
				return value;
			}

			return null;
		}

		#endregion ///メソッド  -----------------------------
	}
}
