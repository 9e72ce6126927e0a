/*
 * Integer width and height pair that converts to and from the WPF Size, rounding doubles on the
 * way in, and pairs with IntPoint to build an IntRect. Equality, hash and text form follow the
 * same pattern as IntPoint, applied to Width and Height.
 */
using System;
using System.Windows;

namespace TELRIVIA.MLV5
{
	//===============================================================
	/// <summary>
	/// 整数値の Size。
	/// </summary>
	//===============================================================
	[System.Serializable] 
	public struct IntSize
	{
		//*************************************************************
		// フィールド定義
		//*************************************************************
		private int m_nWidth;
		/// <summary>
		/// The type is marked serializable, so a formatter stores these two private fields by name,
		/// and renaming them changes the serialized form. No member checks the sign, so negative
		/// values are stored as given.
		/// </summary>
		private int m_nHeight;
		
		//*************************************************************
		// publicメソッド定義
		//*************************************************************
		//===============================================================
		/// <summary>コンストラクタ。</summary>
		/// <param name="nWidth">横幅。</param>
		/// <param name="nHeight">高さ。</param>
		//===============================================================
		public IntSize(int nWidth, int nHeight)
		{
			m_nWidth	= nWidth;
			m_nHeight	= nHeight;
		}
		//===============================================================
		/// <summary>コンストラクタ。</summary>
		/// <param name="nWidth">横幅。</param>
		/// <param name="nHeight">高さ。</param>
		//===============================================================
		public IntSize(double nWidth, double nHeight)
		{
			// Math.Round rounds halves to even: a width of 10.5 becomes 10 and 11.5 becomes 12.
			m_nWidth	= (int)Math.Round(nWidth);	// 四捨五入。
			m_nHeight	= (int)Math.Round(nHeight);	// 四捨五入。
		}
		//===============================================================
		/// <summary>コンストラクタ。</summary>
		/// <param name="oSize">Size。</param>
		//===============================================================
		public IntSize(Size oSize)
		{
			// Uses the same half-to-even rounding, so a WPF Size of 99.5 by 0.4 becomes 100 by 0.
			m_nWidth	= (int)Math.Round(oSize.Width);		// 四捨五入。
			m_nHeight	= (int)Math.Round(oSize.Height);		// 四捨五入。
		}


		//===============================================================
		/// <summary>横幅。</summary>
		//===============================================================
		public int Width
		{
			get { return m_nWidth; }
			set	{ m_nWidth = value; }
		}
		
		//===============================================================
		/// <summary>高さ。</summary>
		//===============================================================
		public int Height
		{
			get { return m_nHeight; }
			set	{ m_nHeight	= value; }
		}
		
		//===============================================================
		/// <summary>Sizeに変換する。</summary>
		//===============================================================
		public Size ToSize()
		{
			// Each int widens to double exactly. WPF Size rejects negative dimensions, so a
			// negative Width or Height makes this throw.
			return new Size(Width, Height);
		}
		
		//===============================================================
		/// <summary>Rectに変換する。</summary>
		/// <param name="oPoint">座標。</param>
		//===============================================================
		public IntRect GetRect(IntPoint oPoint)
		{
			// Gives the same rectangle as IntPoint.GetRect with the roles swapped: size 30 by 20
			// at point (5, 6) becomes rect (5, 6, 30, 20).
			return new IntRect(oPoint.X, oPoint.Y, Width, Height);
		}
		
		//===============================================================
		/// <summary>Object クラスから継承された動作を省略し、値を比較する動作を提供します。</summary>
		/// <param name="oObject">比較対象オブジェクト。</param>
		//===============================================================
		public override bool Equals(object oObject)
		{
			// Null and every other type, including a boxed IntPoint with the same numbers, compare
			// unequal.
			return (oObject is IntSize) ? Equals((IntSize)oObject) : false;		
		}
		
		//===============================================================
		/// <summary>値を比較する動作を提供します。</summary>
		/// <param name="oObject">比較対象オブジェクト。</param>
		//===============================================================
		public bool Equals(IntSize oObject)
		{
			// Height is compared only after Width matches.
			return (Width.Equals(oObject.Width)) ?
			 Height.Equals(oObject.Height) : false;
		}

		//===============================================================
		/// <summary>Object クラスから継承された動作を省略し、ハッシュコードを提供します。</summary>
		//===============================================================
		public override int GetHashCode()
		{
			// Equal sizes get equal hashes. 4 by 6 and 6 by 4 both hash to 2.
			return Width ^ Height;
		}
		
		//===============================================================
		/// <summary>Object クラスから継承された動作を省略し、このインスタンスの文字列表現を提供します。</summary>
		/// <returns>文字列表現。</returns>
		//===============================================================
		public override string ToString()
		{
			// Produces "Width,Height", for example "640,480".
			System.Text.StringBuilder oBuilder = new System.Text.StringBuilder();
			oBuilder.Append(Width);
			oBuilder.Append(",");
			oBuilder.Append(Height);
			return oBuilder.ToString();
		}
	}
}
