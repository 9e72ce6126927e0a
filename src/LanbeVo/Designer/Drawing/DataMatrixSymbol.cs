/*
 * Renders a Data Matrix symbol (ECC200 or GS1) by passing the data and cell layout to the native
 * DATA_Encode in BCD32.dll. That function draws into a device context and reports the symbol's
 * pixel size. The private Draw taking a Size is the shared path for OptimizeSize, GetDrawingSize
 * and the public Draw. It keeps a cached black-on-white bitmap for the current cell size, encoding
 * once to measure and once to fill it. It then copies the bitmap onto a target Graphics with white
 * made transparent and black replaced by the foreground colour. One static lock serialises calls
 * across all instances.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

namespace LanbeVo.Designer.Drawing
{
	/// <summary>
	/// DataMatrixシンボルのイメージ生成を行うユーティリティクラスです。
	/// </summary>
	public class DataMatrixSymbol
	{
        #region 独自の構造体／抜き表アクセス用の構造体
        /// <summary>
        /// Passed to native code by pointer, so field order and types must match the native
        /// structure.
        /// </summary>
        private struct DTCS	//デバイス別データパラメータ
        {
            public Int16 Fid;		//フォーマットＩＤ
		    public Int16 Ecc;		//エラー訂正レベル
		    public Int16 Hcel;		//１線幅あたりの横ドット数
		    public Int16 Pcel;		//ピクセル間隔の縦ドット数
		    public Int16 Celc;		//桁数
		    public Int16 Cell;		//行数
		    public Int16 Mirr;		//データ作成時の鏡像濃度レベル(0:BLACK ON WHITE) ON/OFF指定は行わない。
		    public Int16 Gcel;		//格子間隔まではＯＮ濃度で塗りつぶしする横ドット数
            public Int16 GS1Enable;	//GS1-DataMatrix フラグ
            unsafe public Byte* dtp;	//データ圧縮用文字列
            public Int16 len;		//データ圧縮用文字列長 ＮＵＬＬを含む
        }
        private struct RSIZE	//デバイス無依存のシンボルサイズなど
        {
            public Int16 width;		//バーの出る範囲の横ドット数
            public Int16 height;	//バーの出る範囲の縦ドット数
        }
        #endregion

        public enum SymbolTypes
        {
            DataMatrixECC200,
            GS1DataMatrix
        }

        private SymbolTypes mSymbolType;
        private int mCellsPerLine;
        private int mCellLineCount;
        private byte[] mData;
        private int mMinDataLength;

		/// <summary>
		/// Cell sizes, in pixels, that the cached bitmap was rendered at. OptimizeSize also leaves
		/// its chosen sizes here.
		/// </summary>
		private int mHorizontalCellSize;
		private int mVerticalCellSize;
        /// <summary>
        /// Cached rendering. Null means the next draw must encode again.
        /// </summary>
        private Bitmap mSymbolBitmap;

        [DllImport("BCD32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern unsafe Int16 DATA_Encode(IntPtr HDC, DTCS* dtc, RSIZE* rs);

        public DataMatrixSymbol(SymbolTypes symbolType, int cellsPerLine, int cellLineCount, byte[] data, int minDataLength)
        {
            this.mSymbolType = symbolType;
            this.mCellsPerLine = cellsPerLine;
            this.mCellLineCount = cellLineCount;
            this.mData = data;
            // A null array becomes an empty one, so later code can read Length directly.
            if (this.mData == null)
                this.mData = new byte[0];
            this.mMinDataLength = minDataLength;
        }

        /// <summary>
        /// DataMatrixシンボルの種類を取得します。
        /// </summary>
        public SymbolTypes SymbolType
        {
            get { return this.mSymbolType; }
        }

        /// <summary>
        /// DataMatrixシンボルの行あたりのセル数を取得します。
        /// </summary>
        public int CellsPerLine
        {
            get { return this.mCellsPerLine; }
        }

        /// <summary>
        /// DataMatrixシンボルのセル列数を取得します。
        /// </summary>
        public int CellLineCount
        {
            get { return this.mCellLineCount; }
        }

        /// <summary>
        /// 符号化するデータを取得します。
        /// </summary>
        public byte[] Data
        {
            get { return this.mData; }
        }

        /// <summary>
        /// DataMatrixシンボルに符号化する最低限のデータ長を取得します。
        /// </summary>
        public int MinDataLength
        {
            get { return this.mMinDataLength; }
        }

		/// <summary>
		/// 水平方向のセルサイズを取得します。
		/// </summary>
		public int HorizontalCellSize
		{
			get { return this.mHorizontalCellSize; }
		}

		/// <summary>
		/// 垂直方向のセルサイズを取得します。
		/// </summary>
		public int VerticalCellSize
		{
			get { return this.mVerticalCellSize; }
		}

		/// <summary>
		/// DataMatrixシンボルのセルサイズを鮮明になるよう最適化します。
		/// </summary>
		/// <param name="size">DataMatrixシンボルの描画サイズ。</param>
		/// <returns>最適化に成功した場合は True。</returns>
		public bool OptimizeSize(Size size)
		{
			// Zero cell sizes make the private Draw derive them from the target size. On success,
			// the chosen sizes stay in HorizontalCellSize and VerticalCellSize.
			Size newSize = this.Draw(0, 0, size, null, Color.Black);
			bool retVal = !newSize.IsEmpty;
			return retVal;
		}

		/// <summary>
		/// DataMatrixシンボルの描画サイズを取得します。
		/// </summary>
		/// <param name="horizontalCellSize">水平方向のセルサイズ(1ドットあたりのピクセル数)。</param>
		/// <param name="verticalCellSize">垂直方向のセルサイズ(1ドットあたりのピクセル数)。</param>
		/// <returns>
		/// 描画時のサイズ。
		/// 失敗した場合は Size.Empty を戻します。
		/// </returns>
		public Size GetDrawingSize(int horizontalCellSize, int verticalCellSize)
		{
			if ((horizontalCellSize <= 0) || (verticalCellSize <= 0))
				return Size.Empty;

			// With a null Graphics, the symbol is encoded and cached but not drawn. The returned
			// size is that of the cached bitmap.
			Size size = this.Draw(horizontalCellSize, verticalCellSize, Size.Empty, null, Color.Black);

			return size;
		}

		/// <summary>
		/// DataMatrixシンボルを指定の<see cref="Graphics"/>に描画します。
		/// </summary>
		/// <param name="horizontalCellSize">水平方向のセルサイズ(1ドットあたりのピクセル数)。</param>
		/// <param name="verticalCellSize">垂直方向のセルサイズ(1ドットあたりのピクセル数)。</param>
		/// <param name="g">描画に使用する<see cref="Graphics"/>。</param>
		/// <param name="foreColor">前景色を表す<see cref="Color"/>。</param>
		/// <returns>描画に成功した場合は True。</returns>
		public bool Draw(int horizontalCellSize, int verticalCellSize, Graphics g, Color foreColor)
		{
			if ((horizontalCellSize <= 0) || (verticalCellSize <= 0))
				return false;

			Size newSize = this.Draw(horizontalCellSize, verticalCellSize, Size.Empty, g, foreColor);
			bool retVal = !newSize.IsEmpty;
			return retVal;
		}

		private Size Draw(int horizontalCellSize, int verticalCellSize, Size size, Graphics g, Color foreColor)
        {
			Size drawingSize = Size.Empty;
			// The static lock lets only one thread at a time use any instance's cache and the
			// native encoder.
			lock (DataMatrixSymbol.m_oLockObject)
			{
				// Non-positive sizes, or sizes other than the cached ones, drop the bitmap. Both
				// sizes are then forced to at least 1, so a derived request first renders at one
				// pixel per cell.
				if ((horizontalCellSize <= 0) || (verticalCellSize <= 0))
				{
					this.mSymbolBitmap = null;
				}
				else if ((horizontalCellSize != this.mHorizontalCellSize) || (verticalCellSize != this.mVerticalCellSize))
				{
					this.mSymbolBitmap = null;
				}

				this.mHorizontalCellSize = Math.Max(1, horizontalCellSize);
				this.mVerticalCellSize = Math.Max(1, verticalCellSize);

				if (this.mSymbolBitmap == null)
				{
					Size encodedSize;
					// The first pass into a throwaway 1×1 bitmap only measures. The size
					// DATA_Encode reports is then used to allocate the real bitmap for the second
					// pass.
					using (Bitmap tempBitmap = new Bitmap(1, 1, PixelFormat.Format24bppRgb))
					using (Graphics tempGraphics = Graphics.FromImage(tempBitmap))
					{
						encodedSize = this.Draw(this.mHorizontalCellSize, this.mVerticalCellSize, tempGraphics);
					}

					// Leaves mSymbolBitmap null, so the next call tries again.
					if (encodedSize.IsEmpty)
						return Size.Empty;

					this.mSymbolBitmap = new Bitmap(encodedSize.Width, encodedSize.Height, PixelFormat.Format24bppRgb);
					using (Graphics bitmapGraphics = Graphics.FromImage(this.mSymbolBitmap))
					{
						encodedSize = this.Draw(this.mHorizontalCellSize, this.mVerticalCellSize, bitmapGraphics);
					}
					if (encodedSize.IsEmpty)
					{
						this.mSymbolBitmap = null;
						return Size.Empty;
					}
				}

				if (g != null)
				{
					ImageAttributes attributes = new ImageAttributes();
					// The cached bitmap is black on white, so this remap makes the background
					// transparent and paints the cells in foreColor.
					ColorMap whiteCM = new ColorMap() { OldColor = Color.White, NewColor = Color.Transparent };
					ColorMap blackCM = new ColorMap() { OldColor = Color.Black, NewColor = foreColor };
					ColorMap[] rCMaps = new ColorMap[] { whiteCM, blackCM };
					attributes.SetRemapTable(rCMaps, ColorAdjustType.Bitmap);
					Rectangle dRect = new Rectangle(0, 0, this.mSymbolBitmap.Width, this.mSymbolBitmap.Height);
					g.DrawImage(this.mSymbolBitmap, dRect, 0, 0, this.mSymbolBitmap.Width, this.mSymbolBitmap.Height, GraphicsUnit.Pixel, attributes);
				}

				// Only the derived case reaches these branches. A 200×100 target with a 24×24
				// one-pixel-per-cell bitmap gives 200/24 = 8 and 100/24 = 4. Integer division
				// keeps the symbol within the target, and Math.Max keeps at least 1 when the
				// target is smaller than the symbol.
				if (horizontalCellSize <= 0)
				{
					horizontalCellSize = size.Width / this.mSymbolBitmap.Width;
					horizontalCellSize = Math.Max(1, horizontalCellSize);
				}
				if (verticalCellSize <= 0)
				{
					verticalCellSize = size.Height / this.mSymbolBitmap.Height;
					verticalCellSize = Math.Max(1, verticalCellSize);
				}
				// Taken from the bitmap just used, before the cell sizes below may change.
				drawingSize = this.mSymbolBitmap.Size;
				// A derived size differs from the rendered one, so the cache is dropped and the
				// next draw renders at the stored size.
				if (this.mHorizontalCellSize != horizontalCellSize)
				{
					this.mHorizontalCellSize = horizontalCellSize;
					this.mSymbolBitmap = null;
				}
				if (this.mVerticalCellSize != verticalCellSize)
				{
					this.mVerticalCellSize = verticalCellSize;
					this.mSymbolBitmap = null;
				}
			}
			return drawingSize;
        }

        /// <summary>
        /// Lets the catch around DATA_Encode also handle corrupted-state exceptions raised in
        /// native code, such as access violations, which then yield an empty size.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private unsafe Size Draw(int horizontalCellSize, int verticalCellSize, Graphics g)
        {
			DTCS dataMatrixSettings = new DTCS();
			dataMatrixSettings.Fid = 1;
            dataMatrixSettings.Ecc = 26;        //12x12より小さいサイズはECC200で最低値
			dataMatrixSettings.Hcel = (short)horizontalCellSize;
			dataMatrixSettings.Pcel = (short)verticalCellSize;
            dataMatrixSettings.Celc = (short)this.mCellsPerLine;
            dataMatrixSettings.Cell = (short)this.mCellLineCount;
			dataMatrixSettings.Mirr = 0;		//ON/OFF指定無し、BLACK ON WHITEに固定
			dataMatrixSettings.Gcel = 1;		//格子間は1ドット幅
            switch (this.mSymbolType)
            {
                case SymbolTypes.DataMatrixECC200:
                    dataMatrixSettings.GS1Enable = 0;
                    break;
                case SymbolTypes.GS1DataMatrix:
                    dataMatrixSettings.GS1Enable = 1;
                    break;
                default:
                    throw new System.InvalidOperationException();
            }

			Size size = new Size();
            // The Graphics cannot draw while its HDC is held, so the finally always releases it.
            IntPtr hdc = g.GetHdc();
            try
            {
                // Data shorter than mMinDataLength is padded with zero bytes. Five data bytes with
                // a minimum of 10 give a 10-byte buffer. As GS1, they give a 12-byte buffer with
                // the two prefix bytes first.
                int dataLength = Math.Max(this.mData.Length, this.mMinDataLength);
                byte[] binaryData;
                switch (this.mSymbolType)
                {
                    case SymbolTypes.GS1DataMatrix:
                        dataLength += 2;
                        binaryData = new byte[dataLength];
                        binaryData[0] = 0x1B;
                        binaryData[1] = 0x31;
                        if (this.mData.Length > 0)
                            Array.Copy(this.mData, 0, binaryData, 2, this.mData.Length);
                        break;
                    default:
                        binaryData = new byte[dataLength];
                        if (this.mData.Length > 0)
                            Array.Copy(this.mData, 0, binaryData, 0, this.mData.Length);
                        break;
                }
                // Reached only when the data is empty and the minimum is zero or less. Fixed on an
                // empty array yields a null pointer, so one zero byte is supplied instead.
                if (binaryData.Length <= 0)
                {
                    binaryData = new byte[1];
                    binaryData[0] = 0x00;
                }

				fixed (byte* pData = binaryData)
				{
					// The pointer is valid only inside this fixed block, which is why the native
					// call is made here.
					dataMatrixSettings.dtp = pData;
					dataMatrixSettings.len = (short)dataLength;

					Int16 iRetCode;
					RSIZE rSize = new RSIZE();
					if (pData == null)
					{
						iRetCode = -1;
					}
					else
					{
						try
						{
							iRetCode = DATA_Encode(hdc, &dataMatrixSettings, &rSize);
						}
						catch
						{
							iRetCode = -1;
						}
					}

					// Any non-zero return code, or a caught exception, leaves size at 0×0, which
					// the callers treat as failure through IsEmpty.
					if (iRetCode == 0)
					{
						size.Width = rSize.width;
						size.Height = rSize.height;
					}
				}
			}
            finally
            {
                g.ReleaseHdc(hdc);
            }
			return size;
        }

		private static object m_oLockObject = new object();
	}
}
