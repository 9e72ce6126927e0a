/*
 * Renders a symbol through the native MAXI_Encode function in BCD32.dll and caches the result as a
 * bitmap. The first sizing or drawing call encodes twice: once on a 1x1 scratch bitmap to learn
 * the size, then onto a bitmap of that size. Later calls reuse the cached bitmap, which is drawn
 * with white made transparent and black replaced by the fore color. A static lock serializes all
 * encoding across instances, and the constructor turns null arrays into empty ones.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace LanbeVo.Designer.Drawing
{
	public class MaxiSymbol
	{
		#region メンバ
		/// <summary>
		/// Passed to native code by pointer, so field order and types must match what the DLL
		/// expects; the two byte pointers must stay pinned for the whole call.
		/// </summary>
		public struct MAXI
		{
			public short Symnum;							// 1
			public short Numsym;							// 1
			public short Md;								// MODE_
			unsafe public byte* Pcode;						// Postal Code
			public short Class;								// Service Class:2digits
			public short Ccode;								// Country Code:3digits
			unsafe public byte* dtp;						// Data
			public short len;								// Data length
		}

		/// <summary>
		/// Filled in by MAXI_Encode with the drawn width and height in dots.
		/// </summary>
		private struct RSIZE
		{
			public short width;								// 描画域の長さ（ドット）
			public short height;							// 描画域の高さ（ドット）
		}

		public enum ModeTypes
		{
			DeliveryNumeric = 2,               /* MODE 2: For Part1 only */
			DeliveryAlphaNumeric = 3,          /* MODE 3: For Part1 only */
			Standard = 4,                      /* MODE 4: For Part1&Sart3 */
			Reader = 6,                      /* MODE 6: For BCD32 only */
		}
		private ModeTypes mMode;
		private byte[] mPostCode;
		private int mServiceClass;
		private int mCountryCode;
		private byte[] mData;
		private Bitmap mSymbolBitmap;
		#endregion
		#region DLL

		/// <summary>
		/// A return value of 0 is treated as success by the caller.
		/// </summary>
		[DllImport("BCD32.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		unsafe static extern short MAXI_Encode(IntPtr HDC, MAXI* maxi, RSIZE* rs);
		#endregion


		#region プロパティ
		/// <summary>
		/// モード
		/// </summary>
		public ModeTypes Mode
		{
			get { return this.mMode; }
		}

		/// <summary>
		/// 郵便番号
		/// </summary>
		public byte[] PostCode
		{
			get { return this.mPostCode; }
		}

		/// <summary>
		/// サービスクラス
		/// </summary>
		public int ServiceClass
		{
			get { return this.mServiceClass; }
		}

		/// <summary>
		/// 国番号
		/// </summary>
		public int CountryCode
		{
			get { return this.mCountryCode; }
		}

		/// <summary>
		/// データ
		/// </summary>
		public byte[] Data
		{
			get { return this.mData; }
		}
		#endregion







		#region イニシャライズ
		/// <summary>
		/// 
		/// </summary>
		/// <param name="mode">モード</param>
		/// <param name="postCode">郵便番号（9桁または、郵便番号＋住所コード 計15桁）</param>
		/// <param name="serviceClass">サービスクラス</param>
		/// <param name="countryCode">国番号</param>
		/// <param name="data">データ</param>
		public MaxiSymbol(ModeTypes mode, byte[] postCode, int serviceClass, int countryCode, byte[] data)
		{
			this.mMode = mode;
			this.mPostCode = postCode;
			if (this.mPostCode == null)
				this.mPostCode = new byte[0];
			this.mServiceClass = serviceClass;
			this.mCountryCode = countryCode;
			this.mData = data;
			if (this.mData == null)
				this.mData = new byte[0];
		}
		#endregion



		#region 描画機能

		/// <summary>
		/// シンボルのサイズを取得する．
		/// </summary>
		/// <returns></returns>
		public Size GetDrawingSize()
		{
			// A null Graphics only builds or reuses the cached bitmap, so the call sizes without
			// drawing; Size.Empty means encoding failed.
			Size symbolSize = this.Draw(Size.Empty, null, Color.Black);

			return symbolSize;
		}

		/// <summary>
		/// シンボルの描画を行う．
		/// </summary>
		/// <param name="g"></param>
		/// <param name="foreColor"></param>
		/// <returns></returns>
		public bool Draw(Graphics g, Color foreColor)
		{
			// Success is taken to be a non-empty symbol size.
			Size symbolSize = this.Draw(Size.Empty, g, foreColor);
			var bResult = !(symbolSize.IsEmpty);

			return bResult;
		}

		/// <summary>
		/// Static, so one lock covers every instance.
		/// </summary>
		private static object m_oLockObject = new object();

		/// <summary>
		/// シンボルの描画を行う．
		/// </summary>
		/// <param name="size"></param>
		/// <param name="g"></param>
		/// <param name="foreColor"></param>
		/// <returns></returns>
		/// <remarks>
		/// 描画処理はシンボル１個分しか実行できないため．ロック処理は全体にかけておく必要がある．
		/// </remarks>
		private Size Draw(Size size, Graphics g, Color foreColor)
		{
			Size drawSize = Size.Empty;
			lock (m_oLockObject)
			{
				// The inputs have no setters, so a cached bitmap stays valid for the object's
				// lifetime.
				if (this.mSymbolBitmap == null)
				{
					// ビットマップサイズを取得する
					Size bitmapSize;
					// The scratch bitmap only supplies an HDC for the sizing pass.
					using (Bitmap tmpBitmap = new Bitmap(1, 1, PixelFormat.Format24bppRgb))
					{
						using (Graphics tmpGraphics = Graphics.FromImage(tmpBitmap))
						{
							bitmapSize = this.Draw(tmpGraphics);
						}
					}
					if (bitmapSize.IsEmpty)
						return Size.Empty;

					this.mSymbolBitmap = new Bitmap(bitmapSize.Width, bitmapSize.Height, PixelFormat.Format24bppRgb);

					using (Graphics newGraphics = Graphics.FromImage(this.mSymbolBitmap))
					{
						bitmapSize = this.Draw(newGraphics);
					}
					// A failed second pass clears the cache, so a later call tries again.
					if (bitmapSize.IsEmpty)
					{
						this.mSymbolBitmap = null;
						return Size.Empty;
					}
				}
				if (g != null)
				{
					ImageAttributes imageAttributes = new ImageAttributes();

					// 白を透過に、黒を描画色に置き換える
					ColorMap colorMapTransparent = new ColorMap();
					colorMapTransparent.OldColor = Color.White;
					colorMapTransparent.NewColor = Color.Transparent;

					ColorMap colorMapDraw = new ColorMap();
					colorMapDraw.OldColor = Color.Black;
					colorMapDraw.NewColor = foreColor;

					var colorMaps = new ColorMap[] { colorMapTransparent, colorMapDraw };
					imageAttributes.SetRemapTable(colorMaps, ColorAdjustType.Bitmap);

					Rectangle destRect = new Rectangle(0, 0, this.mSymbolBitmap.Width, this.mSymbolBitmap.Height);
					g.DrawImage(this.mSymbolBitmap,
						destRect,
						0,
						0,
						this.mSymbolBitmap.Width,
						this.mSymbolBitmap.Height,
						GraphicsUnit.Pixel,
						imageAttributes);
				}
				// The bitmap size is returned whether or not anything was drawn.
				drawSize = this.mSymbolBitmap.Size;
			}
			return drawSize;
		}

		/// <summary>
		/// Lets access violations raised inside the native call reach the catch below instead of
		/// ending the process, on .NET Framework.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		unsafe private Size Draw(Graphics g)
		{
			MAXI maxi;
			maxi.Symnum = 1;
			maxi.Numsym = 1;
			maxi.Md = (short)this.mMode;

			// Service Class:2digits

			maxi.Class = (short)this.mServiceClass;
			// Country Code:3digits

			maxi.Ccode = (short)this.mCountryCode;

			Size drawSize = new Size();
			var hdc = g.GetHdc();
			try
			{
				// 空のデータは禁止なので、ダミーデータを入れる。
				var dtp = this.mPostCode;
				// A one-byte zero buffer is substituted so that fixed always has an array to pin.
				if (dtp.Length <= 0)
				{
					dtp = new byte[1];
					dtp[0] = 0;
				}

				// 空のデータは禁止なので、ダミーデータを入れる。
				var sdtp = this.mData;
				if (sdtp.Length <= 0)
				{
					sdtp = new byte[1];
					sdtp[0] = 0;
				}

				fixed (byte* ptrPCode = dtp, ptrDtp = sdtp)
				{
					{
						maxi.Pcode = ptrPCode;//郵便番号
						maxi.dtp = ptrDtp;//データ本体
						// The length comes from mData, not from the pinned buffer, so an empty
						// payload is sent with length 0 even though the pointer refers to the
						// dummy byte.
						maxi.len = (short)this.mData.Length;//サイズ	

						short ret;
						RSIZE rs;
						rs.width = 0;
						rs.height = 0;

						unsafe
						{
							if ((IntPtr)ptrDtp == IntPtr.Zero)
								ret = (-1);
							else
							{
								try
								{
									ret = MAXI_Encode(hdc, &maxi, &rs);
								}
								catch
								{
									ret = (-1);
								}
							}
						}
						// Any non-zero result leaves drawSize at 0x0, which callers read as
						// failure.
						if (ret == 0)
						{
							drawSize.Width = rs.width;
							drawSize.Height = rs.height;
						}
					}
				}
			}
			finally
			{
				// Releasing in finally makes the Graphics usable again even after a failure.
				g.ReleaseHdc(hdc);
			}
			return drawSize;
		}
		#endregion
	}
}
