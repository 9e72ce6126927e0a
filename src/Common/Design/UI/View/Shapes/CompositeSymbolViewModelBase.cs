using System.Text;

using TELRIVIA.MLV5.Common.Design.Data;

namespace TELRIVIA.MLV5.Common.Design.UI.View.Shapes
{
	/// <summary>
	/// 合成シンボルデータを表す View Model 抽象基底クラス
	/// </summary>
	public class CompositeSymbolViewModelBase : ShapesViewModelBase
	{
		#region コンストラクタ

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		/// <param name="oObjectData">合成シンボルのデータ</param>
		public CompositeSymbolViewModelBase(CompositeSymbol oObjectData) : base(oObjectData)
		{
		}

		#endregion

		#region プロパティ

		/// <summary>合成シンボルのデータ</summary>
		public CompositeSymbol MyData
		{
			get
			{
				// Yields null, not an exception, if the base holds data that is not a
				// CompositeSymbol.
				return ObjectData as CompositeSymbol;
			}
		}

		#endregion

		#region Read

		/// <summary>
		/// Read
		/// </summary>
		/// <param name="oData"></param>
		public virtual void GetDesignBarcodeValue1(out byte[] oData)
		{
			// The base always hands back an empty array, never null, so callers can read the
			// length without a check.
			oData = new byte[0];
		}

		/// <summary>
		/// Read
		/// </summary>
		/// <param name="oData"></param>
		public virtual void GetDesignBarcodeValue2(out byte[] oData)
		{
			oData = new byte[0];
		}

		#endregion

		#region 基本関数

		/// <summary>
		/// チェック
		/// </summary>
		/// <param name="encoding"></param>
		/// <param name="data1"></param>
		/// <param name="data2"></param>
		public virtual bool CheckPasteData(Encoding encoding, byte[] data1, byte[] data2)
		{
			// The base accepts any pasted data; derived types override to reject it.
			return true;
		}

		/// <summary>
		/// エラーチェック
		/// </summary>
		/// <param name="symbolSize"></param>
		/// <param name="encoding"></param>
		/// <returns></returns>
		public virtual bool ErrorCheckVariable(System.Drawing.Size symbolSize, Encoding encoding)
		{
			return true;
		}

		/// <summary>
		/// 属性情報AI印字が成分もGTIN情報であるかどうか
		/// </summary>
		/// <param name="oData"></param>
		/// <param name="sData"></param>
		/// <returns></returns>
		public virtual bool IsAIGTINData(out byte[] oData, out string[] sData)
		{
			// Out parameters must be assigned, so empty arrays go out even though the base always
			// answers false.
			oData = new byte[0];
			sData = new string[0];
			return false;
		}

		#endregion
	}
}
