/*
 * Keeps a list of ODBC field settings that can be deep-copied and searched by object ID for the
 * matching field name.
 */
using System;
using System.Linq;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	#region namespace宣言  //====================================
	#endregion //namespace宣言  ---------------------------------

	/// <summary>ODBC接続フィールドの設定を保持するクラスのコレクションです。</summary>
	[Serializable]
	public class ArrayOfOdbcField: MLDataCollectionBase<OdbcField>
	{
		#region MLCollectionBase メンバ  //++++++++++++++++++++++++++++++++

		/// <summary>自身のクローンを生成します。</summary>
		public override object Clone()
		{
			var oArrays = new ArrayOfOdbcField();

			foreach (OdbcField oItem in this)
			{
				// Each item is cloned, so the copy holds no item instance of the original.
				oArrays.Add(oItem.Clone() as OdbcField);
			}

			return oArrays;
		}

		#endregion ///MLCollectionBase メンバ  -----------------------------

		/// <summary>ObjID一致のデータベース側の名称を返します</summary>
		/// <param name="sObjectID">ObjID</param>
		/// <returns>一致するObjID</returns>
		public string GetFieldName(string sObjectID)
		{
			// 一致するObjIDの項目を返す
			var oNames = from oItem in this
						 where oItem.ObjectID.Equals(sObjectID)
						 select oItem.FieldName;
			// Returns the FieldName of the first item whose ObjectID equals the argument, or null
			// when none does.
			return oNames.FirstOrDefault();
		}
	}
}
