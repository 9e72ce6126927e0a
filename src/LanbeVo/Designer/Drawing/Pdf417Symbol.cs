/*
 * Renders a PDF417 or MicroPDF417 barcode through the native PDF_Encode function in BCD32.dll and
 * caches the result as a bitmap. The settings fixed at construction go into a PDFS struct, and the
 * encoder draws onto a GDI device context and reports the symbol size. Each render runs twice:
 * first onto a 1x1 bitmap only to learn the size, then onto a bitmap of that size. That bitmap is
 * kept until the module width or pitch changes. OptimizeSize, GetDrawingSize and the public Draw
 * all go through one private Draw, which runs under a lock shared by every instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.ExceptionServices;

namespace LanbeVo.Designer.Drawing
{
	//===============================================================
	/// <summary>
	/// PDF417バーコードを表すクラスです。
	/// </summary>
	/// <remarks>
	/// BCD32.DLL に依存しています(自動的にDLL が開放されます)。
	/// </remarks>
	//===============================================================
	public class Pdf417Symbol
	{
		/// <summary>
		/// Maps to the encoder's Micro flag: Pdf417 sends 0 and MicroPdf417 sends 1. Any other
		/// value makes the render path throw.
		/// </summary>
		public enum SymbolTypes
		{
			Pdf417 = 0,
			MicroPdf417 = 1,
		}
		
		//===============================================================
		/// <summary>
		/// PDF_Encode で使用する構造体です。
		/// </summary>
		//===============================================================
		private struct PDFS
		{
			/// <summary>モジュールの幅最小値 </summary>
			public short Minm;

			/// <summary>モジュールのピッチ最小値 </summary>
			public short Minp;

			/// <summary>英文データの誤り訂正レベル</summary>
			public short Ecc;
			
			/// <summary>バーコードのデータ容量を指定（０～925）</summary>
			public short Dcw;

			/// <summary>シンボルの行数</summary>
			public short Smw;

			/// <summary>データ圧縮の有無（1=圧縮する）</summary>
			public short Cds;

			/// <summary>データアドレス</summary>
			public unsafe byte* dtp;
			
			/// <summary>データ長（byte）</summary>
			public short len;

			/// <summary>マイクロ/リアル　PDF  デフォルトはリアル PDF</summary>
			public short Micro;

			/// <summary>英文モードとバイナリモードを指定 デフォルトは英文コード</summary>
			public short Binary;
		};

		//===============================================================
		/// <summary>
		/// PDF_Encode 関数で描かれたバーコードのサイズを格納する構造体
		/// </summary>
		//===============================================================
		private struct RSIZE
		{
			/// <summary>バーコードの幅をモジュール幅 </summary>
			public short width;

			/// <summary>バーコードの高さをモジュール単位で表示 </summary>
			public short height;
		};
					
		//===============================================================
		/// <summary>
		/// PDF_Encodeを実行します。
		/// </summary>
		/// <param name="hDC">ターゲットのデバイスコンテキストのハンドル</param>
		/// <param name="pdf">バーコード発行条件を設定する構造体ポインタ</param>
		/// <param name="rs">バーコードの縦横の長さを取得の構造体のポインタ</param>
		/// <returns>正常:0、エラー:〜</returns>
		//===============================================================
		[DllImport("BCD32.dll", CallingConvention = CallingConvention.Cdecl)]
		private extern static unsafe short PDF_Encode(
			IntPtr hDC,
			PDFS* pdf,
			RSIZE* rs
		);
		
		/// <summary>
		/// Construction settings, copied into PDFS on every render. None is range-checked here, and
		/// each is cast to short when passed.
		/// </summary>
		SymbolTypes mSymbolType;
		int mSecurityLevel;
		int mDataCodeWord;
		int mSymbolLineCount;
		bool mReduced;
		bool mBinaryMode;
		byte[] mData;
		
		/// <summary>
		/// Module width and pitch the cached bitmap was rendered with, or, after OptimizeSize, the
		/// computed values for the next render. Both read zero until the first render.
		/// </summary>
		int mMinModuleWidth;
		int mMinModulePitch;
		
		/// <summary>
		/// Cached rendering, drawn onto callers' Graphics with white and black remapped. Null means
		/// the next call re-renders.
		/// </summary>
		Bitmap mSymbolBitmap;
		
		
		//===============================================================
		/// <summary>
		/// Pdf417Symbol クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="symbolType">事項</param>
		/// <param name="securityLevel">セキュリティレベル</param>
		/// <param name="dataCodeWord">バーコードのデータ容量</param>
		/// <param name="symbolLineCount">シンボルの行数</param>
		/// <param name="reduced">データ圧縮を行うかどうか</param>
		/// <param name="binaryMode">バリナリモードであるかどうか</param>
		/// <param name="data">バーコードのバイト配列データ（PDF 417はバイナリデータをサポートしています）</param>
		//===============================================================
		public Pdf417Symbol(
			SymbolTypes symbolType,
			int securityLevel,
			int dataCodeWord,
			int symbolLineCount,
			bool reduced,
			bool binaryMode,
			byte[] data
		)
		{
			mSymbolType = symbolType;
			mSecurityLevel = securityLevel;
			mDataCodeWord = dataCodeWord;
			mSymbolLineCount = symbolLineCount;
			mReduced = reduced;
			mBinaryMode = binaryMode;
			mData = data;

			// A null array becomes an empty one, so Data is never null and the renderer can read
			// its Length.
			if (mData == null)
			{
				mData = new byte[0];
			}
		}
		
		//===============================================================
		/// <summary>
		/// シンボルの事項を取得します。
		/// </summary>
		//===============================================================
		public SymbolTypes SymbolType
		{
			get { return mSymbolType; }
		}

		//===============================================================
		/// <summary>
		/// セキュリティレベルを取得します。
		/// </summary>
		//===============================================================
		public int SecurityLevel
		{
			get { return mSecurityLevel; }
		}

		//===============================================================
		/// <summary>
		/// バーコードのデータ容量を取得します。
		/// </summary>
		//===============================================================
		public int DataCodeWord
		{
			get { return mDataCodeWord; }
		}

		//===============================================================
		/// <summary>
		/// シンボルの行数を取得します。
		/// </summary>
		//===============================================================
		public int SymbolLineCount
		{
			get { return mSymbolLineCount; }
		}

		//===============================================================
		/// <summary>
		/// バーコードのデータ圧縮の有無を取得します。
		/// </summary>
		//===============================================================
		public bool Reduced
		{
			get { return mReduced; }
		}

		//===============================================================
		/// <summary>
		/// バイナリモードであるか否かを取得します。
		/// </summary>
		//===============================================================
		public bool BinaryMode
		{
			get { return mBinaryMode; }
		}

		//===============================================================
		/// <summary>
		/// バーコードのデータを取得します。
		/// </summary>
		//===============================================================
		public byte[] Data
		{
			get { return mData; }
		}
		
		public int MinModuleWidth
		{
			get { return mMinModuleWidth; }
		}
		public int MinModulePitch
		{
			get { return mMinModulePitch; }
		}

		//===============================================================
		/// <summary>
		/// 指定の大きさに合わせてモジュールのサイズを最適化します。
		/// </summary>
		//===============================================================
		public bool OptimizeSize(Size size)
		{
			// Zero width and pitch make the private Draw render at module size 1, then divide the
			// target size by that symbol's size. For example, a 250 by 90 target against a 120 by
			// 30 symbol stores width 2 and pitch 3. The result only says whether rendering worked;
			// MinModuleWidth and MinModulePitch hold the chosen values.
			Size optSize = this.Draw(0, 0, size, null, Color.Black);
			bool result = (!optSize.IsEmpty);
			return result;
		}

		//===============================================================
		/// <summary>
		/// モジュールのサイズを指定して、その領域マジックスクリーン上で
		/// の大きさを計算します。
		/// </summary>
		/// <returns>
		/// 指定のモジュールのサイズで描く場合のスクリーン上での大きさ。
		/// </returns>
		/// <param name="minModuleWidth">モジュールの幅の最小値（ドット数）</param>
		/// <param name="minModulePitch">モジュールのピッチ幅の最小値（ドット数）</param>
		//===============================================================
		public Size GetDrawingSize(int minModuleWidth, int minModulePitch)
		{
			// Non-positive sizes return Size.Empty without calling the encoder.
			if ((minModuleWidth <= 0) || (minModulePitch <= 0))
			{
				return Size.Empty;
			}
			
			// With positive sizes and an empty target, no module size is recomputed. The result is
			// the bitmap size at exactly these settings, and that bitmap stays cached for a later
			// Draw with the same values.
			Size drawingSize = this.Draw(minModuleWidth, minModulePitch, Size.Empty, null, Color.Black);
			return drawingSize;
		}

		//===============================================================
		/// <summary>
		/// 指定のデバイスに指定のモジュールのサイズで描画します。
		/// </summary>
		/// <returns>
		/// 描画の成否。
		/// </returns>
		/// <param name="minModuleWidth">モジュールの幅の最小値（ドット数）</param>
		/// <param name="minModulePitch">モジュールのピッチ幅の最小値（ドット数）</param>
		/// <param name="g">デバイスの情報を保持するGraphics クラスのインスタンス</param>
		//===============================================================
		public bool Draw(int minModuleWidth, int minModulePitch, Graphics g, Color foreColor)
		{
			// Rejected here because zero would make the private Draw treat the call as a size
			// optimization.
			if ((minModuleWidth <= 0) || (minModulePitch <= 0))
			{
				return false;
			}
			
			// True when the encoder produced a symbol, which is drawn at the origin of g at its
			// pixel size.
			Size size = this.Draw(minModuleWidth, minModulePitch, Size.Empty, g, foreColor);
			bool result = (!size.IsEmpty);
			return result;
		}
		
		/// <summary>
		/// Static, so one lock serializes rendering across all instances, guarding each cache and
		/// every call into the native encoder.
		/// </summary>
		private static Object m_oLockObject = new Object();
		private Size Draw(int minModuleWidth, int minModulePitch, Size size, Graphics g, Color foreColor)
		{
			Size resultSize = Size.Empty;
			
			lock (m_oLockObject)
			{
				// Non-positive sizes, which only OptimizeSize passes, always drop the cache so the
				// symbol is re-rendered at module size 1.
				if ((minModuleWidth <= 0) || (minModulePitch <= 0))
				{
					mSymbolBitmap = null;
				}
				else
				{
					// A change of width or pitch invalidates the cached bitmap, whose size depends
					// on them.
					if ((minModuleWidth != mMinModuleWidth) ||
					    (minModulePitch != mMinModulePitch))
					{
						mSymbolBitmap = null;
					}
				}
				
				// The encoder never gets less than 1. The unclamped arguments stay in
				// minModuleWidth and minModulePitch, so the recompute step below can still see a
				// zero.
				mMinModuleWidth = Math.Max(1, minModuleWidth);
				mMinModulePitch = Math.Max(1, minModulePitch);
				
				if (mSymbolBitmap == null)
				{
					Size bitmapSize;
					
					// サイズ計算専用のビットマップ
					using (Bitmap bmpSizeDetect = new Bitmap(1, 1, PixelFormat.Format24bppRgb))
					{
						using (Graphics gSizeDetect = Graphics.FromImage(bmpSizeDetect))
						{
							// First pass: the encoder draws onto the 1x1 bitmap only so that its
							// reported size can be read.
							bitmapSize = this.Draw(mMinModuleWidth, mMinModulePitch, gSizeDetect);
						}
					}
					
					// サイズ取得失敗　
					if (bitmapSize.IsEmpty)
					{
						// Leaving here releases the lock and keeps the cache null.
						return Size.Empty;
					}
					
					// 描画できるビットマップを作成して、再描画
					mSymbolBitmap = new Bitmap(bitmapSize.Width, bitmapSize.Height, PixelFormat.Format24bppRgb);
					// 描画
					using (Graphics gDrawer = Graphics.FromImage(mSymbolBitmap))
					{
						// Second pass redraws onto the full-size bitmap. A failure here discards
						// that bitmap so the cache stays empty.
						bitmapSize = this.Draw(mMinModuleWidth, mMinModulePitch, gDrawer);
					}
					
					// サイズ取得失敗　
					if (bitmapSize.IsEmpty)
					{
						mSymbolBitmap = null;
						return Size.Empty;
					}
				}
				
				if (g != null)
				{
					// White pixels become transparent and black pixels take foreColor. Other
					// colors pass through unchanged.
					ImageAttributes attr = new ImageAttributes();
					
					ColorMap cm1 = new ColorMap();
					cm1.OldColor = Color.White;
					cm1.NewColor = Color.Transparent;
					
					ColorMap cm2 = new ColorMap();
					cm2.OldColor = Color.Black;
					cm2.NewColor = foreColor;
					
					ColorMap[] cms = new ColorMap[] {
						cm1, cm2
					};
					
					attr.SetRemapTable(cms, ColorAdjustType.Bitmap);
					
					// Drawn 1:1 at the origin of g with no scaling, so placement comes from the
					// transform of g.
					Rectangle destRect = new Rectangle(0, 0, mSymbolBitmap.Width, mSymbolBitmap.Height);
					
					g.DrawImage(mSymbolBitmap, destRect, 0, 0, mSymbolBitmap.Width, mSymbolBitmap.Height, GraphicsUnit.Pixel, attr);
				}
				
				// Integer division picks the largest whole module size that fits. A 250-pixel
				// target over a 120-pixel symbol gives 2, and a target narrower than the symbol
				// still gives 1.
				if (minModuleWidth <= 0)
				{
					minModuleWidth = size.Width / mSymbolBitmap.Width;
					minModuleWidth = Math.Max(1, minModuleWidth);
				}
				if (minModulePitch <= 0)
				{
					minModulePitch = size.Height / mSymbolBitmap.Height;
					minModulePitch = Math.Max(1, minModulePitch);
				}
				
				// The returned size belongs to the bitmap just rendered, not to the module sizes
				// computed above.
				resultSize = mSymbolBitmap.Size;
				
				// Storing a new value drops the cache, so the next call renders at the computed
				// size.
				if (mMinModuleWidth != minModuleWidth)
				{
					mMinModuleWidth = minModuleWidth;
					mSymbolBitmap = null;
				}
				
				if (mMinModulePitch != minModulePitch)
				{
					mMinModulePitch = minModulePitch;
					mSymbolBitmap = null;
				}
			}
			
			return resultSize;
		}
		
		//===============================================================
		/// <summary>
		/// PDF_Encode 関数を呼びます。
		/// </summary>
		/// <param name="minModuleWidth">モジュールの幅の最小値</param>
		/// <param name="minModulePitch">モジュールのピッチ幅の最小値</param>
		/// <param name="g"></param>
		/// <returns></returns>
		//===============================================================
		[HandleProcessCorruptedStateExceptions]
		private unsafe Size Draw(int minModuleWidth, int minModulePitch, Graphics g)
		{
			//*****************************************************
			// PDF417 バーコードの発行条件を設定。
			// PDFS 構造体をパラメータにして渡す。
			//*****************************************************
			PDFS pdfs;
			pdfs.Minm = (short)minModuleWidth;
			pdfs.Minp = (short)minModulePitch;
			
			pdfs.Ecc = (short)mSecurityLevel;
			pdfs.Dcw = (short)mDataCodeWord;
			pdfs.Smw = (short)mSymbolLineCount;
			
			if (mReduced)
			{
				pdfs.Cds = 1;
			}
			else
			{
				pdfs.Cds = 0;
			}
			
			// An undefined SymbolTypes value throws before the device context is taken, so no
			// handle is left held.
			switch (mSymbolType)
			{
				case SymbolTypes.Pdf417:
					pdfs.Micro = 0;
					break;
				
				case SymbolTypes.MicroPdf417:
					pdfs.Micro = 1;
					break;
				
				default:
					throw new InvalidOperationException();
			}
			
			if (mBinaryMode)
			{
				pdfs.Binary = 1;
			}
			else
			{
				pdfs.Binary = 0;
			}
			
			//*****************************************************
			// バーコードの描かれた結果の情報を渡す
			//*****************************************************
			RSIZE rsize = new RSIZE();
			
			// Stays empty unless the encoder returns 0, which is how every caller detects failure.
			Size size = new Size();
			
			//*****************************************************		
			// デバイスコンテキストのハンドルを取得する
			//*****************************************************
			IntPtr hDC = g.GetHdc();
			// The handle taken from g must be released in finally, even when the encoder throws,
			// because g rejects drawing calls while it is held.
			try
			{
				byte[] workBytes = mData;
				// fixed over an empty array yields a null pointer. A one-byte zero array gives the
				// encoder a valid address, while len below still passes the real length, 0.
				if (workBytes.Length <= 0)
				{
					workBytes = new byte[1];
					workBytes[0] = 0;
				}
				
				//*****************************************************		
				// (1) byte ポインタを作る
				// (2) fixed 文で pdfs.dtp[0] にデータを見せる
				//*****************************************************						
				fixed (byte* p = workBytes)
				{
					pdfs.dtp = p;
					pdfs.len = (short)mData.Length;
					
					int result;
					
					// This guard maps a null pointer to -1, the same failure code the catch uses.
					if (p == null)
					{
						result = -1;
					}
					else
					{
						// HandleProcessCorruptedStateExceptions on this method lets the catch also
						// take access violations raised in the native code and turn them into -1.
						try
						{
							//*****************************************************
							// hDC, pdfs,rsize を渡して、バーコードを描く
							//*****************************************************
							result = PDF_Encode(hDC, &pdfs, &rsize);
						}
						catch
						{
							result = -1;
						}
					}
					
					//*****************************************************
					// result にエラー情報が入ってくる
					//*****************************************************
					if (result == 0)
					{
						//*****************************************************
						// バーコードの横幅と高さが求まる
						//*****************************************************
						size.Width = (int)rsize.width;
						size.Height = (int)rsize.height;
					}
				}
			}
			finally
			{
				g.ReleaseHdc(hDC);
			}
			
			return size;
		}
	}
}
