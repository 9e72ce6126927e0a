/*
 * Keeps an ordered list of FunctionInfo items with a deep copy, a lookup by name, and a pass that
 * writes every item's parameters to one stream in list order.
 */
using System;
using System.Linq;

using System.IO;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>
	/// 関数情報のリスト
	/// </summary>
	[Serializable()]
	public class ArrayOfFunctionInfo : MLDataCollectionBase<FunctionInfo>
	{

		#region IClonable メンバ実装

		/// <summary>
		/// このインスタンスのコピーを作成する
		/// </summary>
		/// <returns>指定された Object と同じ型で値が同じコピー</returns>
		public override object Clone()
		{
			ArrayOfFunctionInfo oClone = new ArrayOfFunctionInfo();

			// Each item is cloned on its own, so edits to the copy's items leave this list
			// untouched.
			foreach (FunctionInfo oInfo in this)
			{
				oClone.Add(oInfo.Clone() as FunctionInfo);
			}

			return oClone;
		}
		#endregion

		/// <summary>
		/// 指定した関数名の関数情報を取得する。関数が存在しないならnullが返る。
		/// </summary>
		/// <param name="sFunction">関数名</param>
		/// <returns>関数情報、存在しなければnullを返す</returns>
		public FunctionInfo GetFunction(string sFunction)
		{
			// Name.Equals is ordinal and case-sensitive. When names repeat, the first match in
			// list order wins.
			return this.Where(oItem => oItem.Name.Equals(sFunction)).FirstOrDefault();
		}

		/// <summary>
		/// データ出力条件情報のパラメーターを出力する
		/// </summary>
		/// <param name="stream">出力ファイルストリーム</param>
		public void OutputParam(StreamWriter stream)
		{
			foreach (FunctionInfo oInfo in this)
			{
				// リスト要素ごとに呼び出しを委譲
				oInfo.OutputParam(stream);
			}
		}
	}
}
