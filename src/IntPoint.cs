/*
 * Integer 2D point that converts to and from the WPF double-based Point, rounding on the way in.
 * It also does the point arithmetic used with IntSize, IntVector and IntRect: adding an offset,
 * subtracting points into a vector, testing whether it lies in a rectangle, and building a
 * rectangle from a size. Equality compares both coordinates, and the hash is built from the same
 * two values, so equal points hash alike.
 */
using System;
using System.Windows;

namespace TELRIVIA.MLV5
{
	//===============================================================
	/// <summary>
	/// 整数値の Point。
	/// </summary>
	//===============================================================
	public struct IntPoint
	{
		//*************************************************************
		// フィールド定義
		//*************************************************************
		private int m_nX;
		/// <summary>
		/// A default IntPoint has both fields at zero. The struct is mutable through X and Y, so
		/// setting a coordinate on a copy changes only that copy.
		/// </summary>
		private int m_nY;
		
		//*************************************************************
		// publicメソッド定義
		//*************************************************************
		//===============================================================
		/// <summary>コンストラクタ。</summary>
		/// <param name="nX">X座標。</param>
		/// <param name="nY">Y座標。</param>
		//===============================================================
		public IntPoint(int nX, int nY)
		{
			m_nX = nX;
			m_nY = nY;
		}
		//===============================================================
		/// <summary>コンストラクタ。</summary>
		/// <param name="nX">X座標。</param>
		/// <param name="nY">Y座標。</param>
		//===============================================================
		public IntPoint(double nX, double nY)
		{
			// Math.Round without a mode rounds halves to the nearest even integer: 2.5 becomes 2,
			// 3.5 becomes 4, and -0.5 becomes 0.
			m_nX = (int)Math.Round(nX);	// 四捨五入。
			m_nY = (int)Math.Round(nY);	// 四捨五入。
		}
		//===============================================================
		/// <summary>コンストラクタ。</summary>
		/// <param name="oPoint">Point。</param>
		//===============================================================
		public IntPoint(Point oPoint)
		{
			// Uses the same half-to-even rounding as the double constructor, so Point(1.5, 2.5)
			// becomes (2, 2).
			m_nX = (int)Math.Round(oPoint.X);		// 四捨五入。
			m_nY = (int)Math.Round(oPoint.Y);		// 四捨五入。
		}
		
		//===============================================================
		/// <summary>X座標。</summary>
		//===============================================================
		public int X
		{
			get { return m_nX; }
			set	{ m_nX = value; }
		}
		
		//===============================================================
		/// <summary>Y座標。</summary>
		//===============================================================
		public int Y
		{
			get { return m_nY; }
			set { m_nY = value; }
		}
		
		//===============================================================
		/// <summary>Point に変換する。</summary>
		//===============================================================
		public Point ToPoint()
		{
			// Each int converts to double exactly, so passing the result back through the Point
			// constructor returns the same coordinates.
			return new Point(X, Y);
		}

		//===============================================================
		/// <summary>Point とSize を加算した新しいPoint構造体を返す</summary>
		/// <param name="oPoint">足されるPoint構造体</param>
		/// <param name="oSize">足すSize構造体</param>
		//===============================================================
		public static IntPoint Add(IntPoint oPoint, IntSize oSize)
		{
			// The size acts as an offset: (1, 2) plus width 3 and height 4 gives (4, 6). Neither
			// operand changes.
			return new IntPoint(
				oPoint.X + oSize.Width,
				oPoint.Y + oSize.Height
			);
		}
		//===============================================================
		/// <summary>Point とVector を加算した新しいPoint構造体を返す</summary>
		/// <param name="oPoint">足されるPoint構造体</param>
		/// <param name="oVector">足すVector構造体</param>
		//===============================================================
		public static IntPoint Add(IntPoint oPoint, IntVector oVector)
		{
			return new IntPoint(
				oPoint.X + oVector.X,
				oPoint.Y + oVector.Y
			);
		}

		//===============================================================
		/// <summary>指定のRect の枠内にこの座標が存在するかどうかを返します。</summary>
		/// <param name="oRect">Rectangleインスタンス。</param>
		/// <returns>存在する場合はtrue。それ以外はfalse。</returns>
		//===============================================================
		public bool WithinRect(IntRect oRect)
		{
			// Both edges are inclusive. With rect X 0 and Width 10, x values 0 through 10 pass, so
			// a point on the right or bottom edge counts as inside.
			if (m_nX < oRect.X || (oRect.X + oRect.Width) < m_nX)
			{
				return false;
			}
			if (m_nY < oRect.Y || (oRect.Y + oRect.Height) < m_nY)
			{
				return false;
			}
			return true;
		}
		
		//===============================================================
		/// <summary>Rectに変換する。</summary>
		/// <param name="oSize">Size。</param>
		//===============================================================
		public IntRect GetRect(IntSize oSize)
		{
			return new IntRect(X , Y, oSize.Width, oSize.Height);
		}

		//===============================================================
		/// <summary>Object クラスから継承された動作を省略し、値を比較する動作を提供します。</summary>
		/// <param name="oObject">比較対象オブジェクト。</param>
		//===============================================================
		public override bool Equals(object oObject)
		{
			// Anything that is not a boxed IntPoint, including null, compares unequal.
			return (oObject is IntPoint) ? Equals((IntPoint)oObject) : false;
		}
		//===============================================================
		/// <summary>値を比較する動作を提供します。</summary>
		/// <param name="oObject">比較対象オブジェクト。</param>
		//===============================================================
		public bool Equals(IntPoint oObject)
		{
			// Y is compared only when X matches, so both must be equal.
			return (X.Equals(oObject.X)) ?
			 Y.Equals(oObject.Y) : false;
		}

		//===============================================================
		/// <summary>Object クラスから継承された動作を省略し、ハッシュコードを提供します。</summary>
		//===============================================================
		public override int GetHashCode()
		{
			// XOR of the coordinates keeps equal points on equal hashes. (3, 5) and (5, 3) both
			// hash to 6.
			return X ^ Y;
		}
		
		//===============================================================
		/// <summary>2つのPoint を減算し、新しいVector構造体を返す</summary>
		/// <param name="oPoint1">引かれるPoint構造体</param>
		/// <param name="oPoint2">引くPoint構造体</param>
		//===============================================================
		public static IntVector Subtract(IntPoint oPoint1, IntPoint oPoint2)
		{
			// The result is oPoint1 minus oPoint2, so (5, 7) minus (2, 3) gives vector (3, 4).
			// Adding that vector to (2, 3) gives (5, 7) again.
			return new IntVector(
				oPoint1.X - oPoint2.X,
				oPoint1.Y - oPoint2.Y
			);
		}
		//===============================================================
		/// <summary>Point とVector を減算した新しいPoint構造体を返す</summary>
		/// <param name="oPoint">引かれるPoint構造体</param>
		/// <param name="oVector">引くVector構造体</param>
		//===============================================================
		public static IntPoint Subtract(IntPoint oPoint, IntVector oVector)
		{
			// Reverses Add with a vector: (4, 6) minus (1, 2) gives (3, 4).
			return new IntPoint(
				oPoint.X - oVector.X,
				oPoint.Y - oVector.Y
			);
		}
		
		//===============================================================
		/// <summary>Object クラスから継承された動作を省略し、このインスタンスの文字列表現を提供します。</summary>
		/// <returns>文字列表現。</returns>
		//===============================================================
		public override string ToString()
		{
			// Formats as X, a comma, then Y with no spaces, for example "3,-4".
			System.Text.StringBuilder oBuilder = new System.Text.StringBuilder();
			oBuilder.Append(X);
			oBuilder.Append(",");
			oBuilder.Append(Y);
			return oBuilder.ToString();
		}
	}
}
