/*
 * Holds an integer rectangle whose emptiness is a separate flag rather than a zero size, so an
 * empty rectangle and a real 0×0 rectangle at the origin stay distinct. Edges are derived as X +
 * Width and Y + Height, and every coordinate setter clears the empty flag. Containment, union,
 * intersection, equality, hashing and the conversions to WPF rectangles each check the flag before
 * using the coordinates.
 */
using System;
using System.Windows;

namespace TELRIVIA.MLV5
{
	//===============================================================
	/// <summary>
	/// 整数値の Rect。Right、Bottom は X + Width、Y + Height です。
	/// </summary>
	//===============================================================
	public struct IntRect
	{
		//*************************************************************
		// フィールド定義
		//*************************************************************
		private int m_nX;
		private int m_nY;
		private int m_nWidth;
		private int m_nHeight;
		/// <summary>
		/// Only the bool constructor can set this true. A default(IntRect) has it false, so it is a
		/// non-empty 0×0 rectangle at the origin.
		/// </summary>
		private bool m_bIsEmpty;

		//*************************************************************
		// publicメソッド定義
		//*************************************************************
		//===============================================================
		/// <summary>コンストラクタ。</summary>
		/// <param name="nX">X座標。</param>
		/// <param name="nY">Y座標。</param>
		/// <param name="nWidth">横幅。</param>
		/// <param name="nHeight">高さ。</param>
		//===============================================================
		public IntRect(int nX, int nY, int nWidth, int nHeight)
		{
			m_nX = nX;
			m_nY = nY;
			m_nWidth = nWidth;
			m_nHeight = nHeight;
			// Explicit coordinates always make a non-empty rectangle, even with zero or negative
			// width or height.
			m_bIsEmpty = false;
		}
		//===============================================================
		/// <summary>コンストラクタ。</summary>
		/// <param name="oLocation">位置。</param>
		/// <param name="oSize">サイズ。</param>
		//===============================================================
		public IntRect(IntPoint oLocation, IntSize oSize)
			: this(oLocation.X, oLocation.Y, oSize.Width, oSize.Height)
		{
		}
		//===============================================================
		/// <summary>コンストラクタ。</summary>
		/// <param name="oRect">Rect。</param>
		//===============================================================
		public IntRect(Rect oRect)
			: this((int)Math.Round(oRect.X), (int)Math.Round(oRect.Y), (int)Math.Round(oRect.Width), (int)Math.Round(oRect.Height))	// 四捨五入。
		{
		}
		//===============================================================
		/// <summary>コンストラクタ。</summary>
		/// <param name="bIsEmpty">true で空の矩形を作成します。</param>
		//===============================================================
		public IntRect(bool bIsEmpty)
			: this(0, 0, 0, 0)
		{
			// new IntRect(false) therefore gives a non-empty 0×0 rectangle, which Equals does not
			// treat as equal to Empty.
			m_bIsEmpty = bIsEmpty;
		}

		//===============================================================
		/// <summary>空の矩形。</summary>
		//===============================================================
		public static IntRect Empty
		{
			// A new value on each call; its stored coordinates are all zero, but the members read
			// the flag first.
			get { return new IntRect(true); }
		}

		//===============================================================
		/// <summary>空の矩形かどうか。</summary>
		//===============================================================
		public bool IsEmpty
		{
			get { return m_bIsEmpty; }
		}

		//===============================================================
		/// <summary>X座標。</summary>
		//===============================================================
		public int X
		{
			get { return m_nX; }
			// Assigning any coordinate, even one of Empty's zero values, makes the rectangle
			// non-empty.
			set { m_nX = value; m_bIsEmpty = false; }
		}

		//===============================================================
		/// <summary>Y座標。</summary>
		//===============================================================
		public int Y
		{
			get { return m_nY; }
			set { m_nY = value; m_bIsEmpty = false; }
		}

		//===============================================================
		/// <summary>横幅。</summary>
		//===============================================================
		public int Width
		{
			get { return m_nWidth; }
			set { m_nWidth = value; m_bIsEmpty = false; }
		}

		//===============================================================
		/// <summary>高さ。</summary>
		//===============================================================
		public int Height
		{
			get { return m_nHeight; }
			set { m_nHeight = value; m_bIsEmpty = false; }
		}

		/// <summary>左端。</summary>
		public int Left { get { return m_nX; } }
		/// <summary>上端。</summary>
		public int Top { get { return m_nY; } }
		/// <summary>右端。</summary>
		public int Right { get { return m_nX + m_nWidth; } }
		/// <summary>下端。</summary>
		public int Bottom { get { return m_nY + m_nHeight; } }

		//===============================================================
		/// <summary>位置。</summary>
		//===============================================================
		public IntPoint Location
		{
			get { return new IntPoint(m_nX, m_nY); }
		}

		//===============================================================
		/// <summary>サイズ。</summary>
		//===============================================================
		public IntSize Size
		{
			get { return new IntSize(m_nWidth, m_nHeight); }
		}

		//===============================================================
		/// <summary>中心点 (整数除算で切り捨て)。</summary>
		//===============================================================
		public IntPoint Center
		{
			// Integer division truncates toward zero, so a width of 5 adds 2 and a width of -5
			// adds -2.
			get { return new IntPoint(m_nX + m_nWidth / 2, m_nY + m_nHeight / 2); }
		}

		//===============================================================
		/// <summary>指定の矩形がこの矩形内に含まれるかどうかを返します。</summary>
		/// <param name="oRect">矩形。</param>
		//===============================================================
		public bool Contains(IntRect oRect)
		{
			if (m_bIsEmpty || oRect.m_bIsEmpty)
			{
				return false;
			}
			// Edges are inclusive here: (2,2,8,8) lies inside (0,0,10,10) because its Right of 10
			// equals this Right of 10.
			return (Left <= oRect.Left && Top <= oRect.Top && oRect.Right <= Right && oRect.Bottom <= Bottom);
		}

		//===============================================================
		/// <summary>指定の点を含むかどうかを取得します。右端・下端は含みません。</summary>
		/// <param name="nX">X座標。</param>
		/// <param name="nY">Y座標。</param>
		/// <returns>含む場合はtrue。</returns>
		//===============================================================
		public bool Contains(int nX, int nY)
		{
			if (m_bIsEmpty)
			{
				return false;
			}
			// Bounds are half-open: (0,0,10,10) contains (9,9) but not (10,0), and a zero-width
			// rectangle contains no point.
			return (Left <= nX && nX < Right && Top <= nY && nY < Bottom);
		}

		//===============================================================
		/// <summary>指定の矩形を含むように拡張します。空の矩形はそのまま相手の矩形になります。</summary>
		/// <param name="oRect">矩形。</param>
		//===============================================================
		public void Union(IntRect oRect)
		{
			if (oRect.m_bIsEmpty)
			{
				// Uniting with an empty rectangle changes nothing. An empty rectangle united with
				// a non-empty one becomes a copy of it, flag included.
				return;
			}
			if (m_bIsEmpty)
			{
				this = oRect;
				return;
			}
			int nLeft = Math.Min(Left, oRect.Left);
			int nTop = Math.Min(Top, oRect.Top);
			int nRight = Math.Max(Right, oRect.Right);
			int nBottom = Math.Max(Bottom, oRect.Bottom);
			// The result is the bounding box of both: (0,0,4,4) with (6,2,2,2) gives left 0, top
			// 0, right 8, bottom 4, so (0,0,8,4).
			this = new IntRect(nLeft, nTop, nRight - nLeft, nBottom - nTop);
		}

		//===============================================================
		/// <summary>2つの矩形の共通部分を返します。重ならない場合は空の矩形です。</summary>
		/// <param name="oRect1">矩形1。</param>
		/// <param name="oRect2">矩形2。</param>
		//===============================================================
		public static IntRect Intersect(IntRect oRect1, IntRect oRect2)
		{
			if (oRect1.m_bIsEmpty || oRect2.m_bIsEmpty)
			{
				return Empty;
			}
			int nLeft = Math.Max(oRect1.Left, oRect2.Left);
			int nTop = Math.Max(oRect1.Top, oRect2.Top);
			int nRight = Math.Min(oRect1.Right, oRect2.Right);
			int nBottom = Math.Min(oRect1.Bottom, oRect2.Bottom);
			// 辺が接するだけで重なる画素が無い場合も空とします。
			if (nRight <= nLeft || nBottom <= nTop)
			{
				// (0,0,10,10) and (10,0,5,5) share only the line x = 10, so nLeft = nRight = 10
				// and the result is Empty. By contrast, (0,0,10,10) and (5,5,10,10) give
				// (5,5,5,5).
				return Empty;
			}
			return new IntRect(nLeft, nTop, nRight - nLeft, nBottom - nTop);
		}

		//===============================================================
		/// <summary>Rect に変換する。</summary>
		//===============================================================
		public Rect ToRect()
		{
			// The empty case maps to WPF's own Rect.Empty value instead of a 0×0 Rect.
			return m_bIsEmpty ? Rect.Empty : new Rect(m_nX, m_nY, m_nWidth, m_nHeight);
		}

		//===============================================================
		/// <summary>Int32Rect に変換する。</summary>
		//===============================================================
		public Int32Rect ToRect32()
		{
			// The empty case likewise maps to Int32Rect.Empty rather than to the stored zero
			// coordinates.
			return m_bIsEmpty ? Int32Rect.Empty : new Int32Rect(m_nX, m_nY, m_nWidth, m_nHeight);
		}

		//===============================================================
		/// <summary>Object クラスから継承された動作を省略し、値を比較する動作を提供します。</summary>
		/// <param name="oObject">比較対象オブジェクト。</param>
		//===============================================================
		public override bool Equals(object oObject)
		{
			// Boxed values that are not IntRect, including null, compare unequal.
			return (oObject is IntRect) ? Equals((IntRect)oObject) : false;
		}
		//===============================================================
		/// <summary>値を比較する動作を提供します。空の矩形どうしは等しくなります。</summary>
		/// <param name="oObject">比較対象オブジェクト。</param>
		//===============================================================
		public bool Equals(IntRect oObject)
		{
			if (m_bIsEmpty || oObject.m_bIsEmpty)
			{
				// Any two empty rectangles are equal whatever their stored coordinates, and an
				// empty one never equals a non-empty one.
				return m_bIsEmpty == oObject.m_bIsEmpty;
			}
			return X == oObject.X && Y == oObject.Y && Width == oObject.Width && Height == oObject.Height;
		}

		//===============================================================
		/// <summary>Object クラスから継承された動作を省略し、ハッシュコードを提供します。</summary>
		//===============================================================
		public override int GetHashCode()
		{
			// All empty rectangles hash to 0, which keeps hashing consistent with Equals. XOR
			// makes swapped values such as (1,2,3,4) and (2,1,3,4) share a hash, which affects
			// only distribution.
			return m_bIsEmpty ? 0 : X ^ Y ^ Width ^ Height;
		}
	}
}
