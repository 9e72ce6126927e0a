//=====================================================================
//  File Name:   ArrayOfJanEanItemInfo.cs
//  Description: JANEAN項目の詳細情報を定義したクラスです
//=====================================================================

using System;
using TELRIVIA.MLV5.Common.Input.Data;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.App.Data
{
	/// <summary>JANEAN項目の詳細情報を定義したクラスです</summary>
	[Serializable]
	public class ArrayOfJanEanItemInfo : MLDataCollectionBase<JanEanItemInfo>
	{
		#region MLDataCollectionBase<T>メンバ

		/// <summary>
		/// インスタンスの複製を作成します
		/// </summary>
		/// <returns>インスタンスの複製を返します</returns>
		public override object Clone()
		{
			// Clone creates an empty collection and adds the Clone result of each element in
			// enumeration order, so the copy holds its own element objects rather than sharing
			// this collection's items.
			ArrayOfJanEanItemInfo iJanEanInfos = new ArrayOfJanEanItemInfo();
			foreach (JanEanItemInfo iInfo in this)
			{
				// Because of the `as` cast, an element whose Clone returns something other than a
				// JanEanItemInfo is added as null rather than causing an exception.
				iJanEanInfos.Add(iInfo.Clone() as JanEanItemInfo);
			}
			return iJanEanInfos;
		}
		#endregion
		//------------------------------------------------------------------
		//	印刷パラメータファイル出力メソッド (reserved V5.2.4.0)
		//------------------------------------------------------------------
		/// <summary>
		/// 引数で受け取ったStreamに印刷パラメータファイルデータを出力します
		/// </summary>
		/// <param name="stream">印刷パラメータファイルの出力にに使用するstream</param>
		public void OutputParam(System.IO.StreamWriter stream)
		{
			// Each element writes its own parameter lines to the shared writer, in collection
			// order; an empty collection writes nothing.
			foreach (JanEanItemInfo iInfo in this)
			{
				iInfo.OutputParam(stream);
			}
		}
	}
}
