/*
 * Wraps a 1-bit indexed Bitmap for direct pixel access and converts 24-bit images into such
 * bitmaps. The constructor locks the bitmap's bits and copies them into a managed byte array.
 * GetPixel, SetPixel and Fill work only on that copy, and Dispose writes it back and unlocks the
 * bitmap, so edits reach the Bitmap only once it is disposed. Palette entry 0 decides whether a
 * set bit means white or black. The static TransformFormat methods lock a source as 24bpp, read
 * colours from a byte copy, and write black or white into a new 1bpp bitmap through a Bitmap2.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace LanbeVo.Designer.Drawing
{
	/// <summary>
	/// 2値画像
	/// </summary>
	public class Bitmap2 : IDisposable
	{
		#region 変数宣言

		/// <summary>
		/// 2値化
		/// </summary>
		public enum BinarizationMethodTypes
		{
			/// <summary>
			/// 尋ねる
			/// </summary>
			Inquire = 0,
			/// <summary>
			/// 閾値
			/// </summary>
			Threshold,
			/// <summary>
			/// 誤差拡散法
			/// </summary>
			ErrorDiffusion,
		}
		#endregion

		#region 変数


		/// <summary>
		/// すでに解放済みかどうか
		/// </summary>
		bool mDisposed;

		/// <summary>
		/// ビットマップ本体
		/// </summary>
		Bitmap mBitmap;
		/// <summary>
		/// ビットマップ本体のバイナリ
		/// </summary>
		BitmapData mBitmapData;
		/// <summary>
		/// ビットマップ本体のバイト配列
		/// </summary>
		byte[] mBytesData;
		/// <summary>
		/// 0と1を反写するか
		/// </summary>
		bool mReverseBit;

		#endregion

		#region 初期化

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="bitmap">ビットマップ</param>
		public Bitmap2(Bitmap bitmap)
		{
			mDisposed = false;

			// フィールドの初期化
			this.mBitmap = bitmap;
			Rectangle rect = new Rectangle(0, 0, this.mBitmap.Width, this.mBitmap.Height);
			// The bitmap stays locked from here until Dispose unlocks it. Requesting
			// Format1bppIndexed makes the row layout match the bit arithmetic in GetPixel and
			// SetPixel.
			this.mBitmapData = this.mBitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);
			IntPtr ptr = Bitmap2.GetScanHead(this.mBitmapData);
			// The buffer covers every row, including stride padding. Math.Abs covers bottom-up
			// images, whose Stride is negative.
			this.mBytesData = new byte[this.mBitmapData.Height * Math.Abs(this.mBitmapData.Stride)];
			Marshal.Copy(ptr, this.mBytesData, 0, this.mBytesData.Length);
			// True when palette entry 0 is not black. With a black-first palette a 0 bit means
			// black; otherwise a 0 bit is read and written as white.
			this.mReverseBit = (this.mBitmap.Palette.Entries[0].ToArgb() != Color.Black.ToArgb());
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~Bitmap2()
		{
			// アンマネージ オブジェクトを開放
			this.Dispose(false);
		}

		#endregion

		#region Dispose処理

		#region Disposeインターフェイス

		/// <summary>
		/// Disposeインターフェイスの実装
		/// </summary>
		void IDisposable.Dispose()
		{
			// マネージ/アンマネージ オブジェクトを含む全ての関連了リソースを開放
			this.Dispose(true);

			// デストラクタの自動呼び出しを抑制する
			GC.SuppressFinalize(this);
		}

		#endregion

		#region サブルーチン

		/// <summary>
		/// 関連づいた全ての関連資源を開放する
		/// </summary>
		/// <param name="disposing">マネージ リソースも開放するなら true</param>
		protected virtual void Dispose(bool disposing)
		{
			//まだ解放していないなら開放する
			if (!this.mDisposed && this.mBitmapData != null)
			{
				// Copying the managed buffer back before UnlockBits is what commits SetPixel and
				// Fill changes. This step also runs from the finalizer with disposing false.
				IntPtr ptr = Bitmap2.GetScanHead(this.mBitmapData);
				Marshal.Copy(this.mBytesData, 0, ptr, this.mBytesData.Length);

				try
				{
					// Unlock failures are swallowed and mDisposed is still set afterwards, so a
					// second call does nothing.
					this.mBitmap.UnlockBits(this.mBitmapData);
				}
				catch
				{
					//何もすることはない
				}
			}

			this.mDisposed = true;
		}

		#endregion

		#endregion

		#region 塗り潰し

		/// <summary>
		/// 指定色で塗り潰す
		/// </summary>
		/// <param name="color">色</param>
		public void Fill(Color color)
		{
			byte fullFill;
			byte zeroFill;
			// fullFill is the byte that makes all eight pixels black under the current bit
			// meaning, and zeroFill is the one that makes them white.
			if (this.mReverseBit)
			{
				// 0と1を反転させる場合
				fullFill = 0xff;
				zeroFill = 0x00;
			}
			else
			{
				// 0と1を反転させない場合
				fullFill = 0x00;
				zeroFill = 0xff;
			}

			byte fillByte;
			int color_lightness = Bitmap2.GetLightness(color);
			// Uses the same below-128 cut as SetPixel. Pure red, for example, has lightness (255 +
			// 0) / 2 = 127 and fills black.
			if (color_lightness < 128)
				fillByte = fullFill;
			else
				fillByte = zeroFill;

			// The padding bytes at the end of each row are filled as well.
			for (int i = 0, j = this.mBytesData.Length; i < j; i++)
			{
				this.mBytesData[i] = fillByte;
			}
			return;
		}

		/// <summary>
		/// 指定ピクセルの色を取る
		/// </summary>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		public Color GetPixel(int x, int y)
		{
			// x must lie in 0..Width-1 and y in 0..Height-1, because the byte index is computed
			// from them directly.
			int scanHeadPos;
			int stride = this.mBitmapData.Stride;
			// A negative stride means rows are stored bottom-up from the scan head, so row y sits
			// Height - y - 1 rows in. With Height 10, row 0 is the last row of the buffer.
			if (stride < 0)
				scanHeadPos = (this.mBitmapData.Height - y - 1) * Math.Abs(stride);
			else
				scanHeadPos = y * stride;
			// Eight pixels share one byte, with the leftmost pixel in the high bit. For x = 10
			// this reads byte 1 with mask 0x80 >> 2 = 0x20.
			scanHeadPos += (x / 8);

			byte currentData = this.mBytesData[scanHeadPos];
			byte bitMask = ((byte)0x01);
			bitMask <<= (7 - (x % 8));
			if ((currentData & bitMask) == 0x00)
			{
				if (this.mReverseBit)
					return Color.White;
				else
					return Color.Black;
			}
			else
			{
				if (this.mReverseBit)
					return Color.Black;
				else
					return Color.White;
			}
		}

		/// <summary>
		/// 指定色をピクセルに書き込む
		/// </summary>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		/// <param name="color">色</param>
		/// <returns>歪み(白色方向にプラス)</returns>
		public float SetPixel(int x, int y, Color color)
		{
			int scanHeadPos;
			int stride = this.mBitmapData.Stride;
			if (stride < 0)
				scanHeadPos = (this.mBitmapData.Height - y - 1) * Math.Abs(stride);
			else
				scanHeadPos = y * stride;
			scanHeadPos += (x / 8);

			byte currentData = this.mBytesData[scanHeadPos];
			byte bitMask = ((byte)0x01);
			bitMask <<= (7 - (x % 8));

			int color_lightness = Bitmap2.GetLightness(color);

			int distortion;
			// The return value is the lightness error divided by 255. Lightness 100 turns black
			// and returns 100/255 ≈ 0.39; lightness 200 turns white and returns -55/255 ≈ -0.22.
			if (color_lightness < 128)
			{
				// 黒
				if (this.mReverseBit)
					currentData |= bitMask; //0b00000001
				else
					currentData &= (byte)(~bitMask); //0b11111110
				distortion = color_lightness;
			}
			else
			{
				// 白
				if (this.mReverseBit)
					currentData &= (byte)(~bitMask); //0b11111110
				else
					currentData |= bitMask; //0b00000001
				distortion = color_lightness - 255;
			}
			this.mBytesData[scanHeadPos] = currentData;

			// 今回の誤差 を 最大誤差で割る
			return ((float)distortion / 255f);
		}

		#endregion

		#region 明度

		/// <summary>
		/// 色の明度を調べる
		/// </summary>
		/// <param name="color">色</param>
		/// <returns>明度</returns>
		public static int GetLightness(Color color)
		{
			// This is HSL lightness, the mean of the largest and smallest channel, in 0..255;
			// alpha is ignored. For example, (200, 100, 0) gives (200 + 0) / 2 = 100.
			int max = 0;
			max = Math.Max(max, (int)color.B);
			max = Math.Max(max, (int)color.G);
			max = Math.Max(max, (int)color.R);

			int min = 255;
			min = Math.Min(min, (int)color.B);
			min = Math.Min(min, (int)color.G);
			min = Math.Min(min, (int)color.R);

			int brightness = (min + max) / 2;
			return brightness;
		}
		#endregion

		#region 明度(int)

		/// <summary>
		/// 色の明度を調べる
		/// </summary>
		/// <param name="color">色</param>
		/// <returns>明度</returns>
		private static int GetBrightnessInt(Color color)
		{
			// Weighted luma scaled by 1000 to stay in integers, with a range of 0..255000. A grey
			// of 128 on all channels gives 128000.
			int brightness = 299 * color.R + 587 * color.G + 114 * color.B;
			return brightness;
		}
		#endregion

		#region 2値化

		/// <summary>
		/// 自動で2値化する
		/// </summary>
		/// <param name="bitmap">元のビットマップ</param>
		/// <returns>2値画像(歪みが大きい場合はnull)</returns>
		private static Bitmap TransformFormatByAutomatic(Bitmap bitmap)
		{
			Bitmap result = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format1bppIndexed);
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			try
			{
				IntPtr ptr = Bitmap2.GetScanHead(bitmapData);
				byte[] bytesData = new byte[bitmapData.Height * Math.Abs(bitmapData.Stride)];
				Marshal.Copy(ptr, bytesData, 0, bytesData.Length);

				float totalDistortion = 0f;
				// Disposing bitmap2 at the end of this block writes its pixels into result before
				// result is either returned or discarded.
				using (Bitmap2 bitmap2 = new Bitmap2(result))
				{
					// Each pixel is written as black or white by lightness, and the absolute
					// SetPixel errors are summed; pixels are handled independently, so the
					// column-first order does not change the total.
					for (int x = 0; x < bitmap.Width; x++)
					{
						for (int y = 0; y < bitmap.Height; y++)
						{
							Color color = Bitmap2.GetPixelFrom24BppBitmapData(bitmapData, bytesData, x, y);
							float distortion = bitmap2.SetPixel(x, y, color);
							totalDistortion += Math.Abs(distortion);
						}
					}
				}

				// 歪みが大きすぎる場合は自動変換しない
				if (totalDistortion >= bitmap.Width * bitmap.Height * 0.05)
				{
					// The limit is an average of 0.05 per pixel. A 100 × 100 image is rejected
					// once the summed error reaches 500, and null is returned.
					result.Dispose();
					result = null;
				}
			}
			finally
			{
				// The source is unlocked even if the conversion throws. It was locked ReadOnly, so
				// its pixels are left unchanged.
				bitmap.UnlockBits(bitmapData);
			}
			return result;
		}

		/// <summary>
		/// 閾値で2値化する
		/// </summary>
		/// <param name="bitmap">元のビットマップ</param>
		/// <returns>2値画像</returns>
		private static Bitmap TransformFormatByThreshold(Bitmap bitmap)
		{
			Bitmap result = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format1bppIndexed);
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			try
			{
				IntPtr ptr = Bitmap2.GetScanHead(bitmapData);
				byte[] bytesData = new byte[bitmapData.Height * Math.Abs(bitmapData.Stride)];
				Marshal.Copy(ptr, bytesData, 0, bytesData.Length);

				// 127500 is half of the 255000 maximum of GetBrightnessInt, so a pixel turns black
				// when its weighted brightness is below mid-range.
				int threshold = 127500;
				using (Bitmap2 bitmap2 = new Bitmap2(result))
				{
					for (int x = 0; x < bitmap.Width; x++)
					{
						for (int y = 0; y < bitmap.Height; y++)
						{
							Color newColor;
							Color color = Bitmap2.GetPixelFrom24BppBitmapData(bitmapData, bytesData, x, y);
							int brightness = Bitmap2.GetBrightnessInt(color);
							if (brightness < threshold)
								newColor = Color.Black;
							else
								newColor = Color.White;
							bitmap2.SetPixel(x, y, newColor);
						}
					}
				}
			}
			finally
			{
				bitmap.UnlockBits(bitmapData);
			}
			return result;
		}

		/// <summary>
		/// 誤差拡散法で2値化する
		/// </summary>
		/// <param name="bitmap">元のビットマップ</param>
		/// <returns>2値画像</returns>
		private static Bitmap TransformFormatByErrorDiffusion(Bitmap bitmap)
		{
			Bitmap result = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format1bppIndexed);
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			try
			{
				int width = bitmapData.Width;
				int height = bitmapData.Height;
				IntPtr ptr = Bitmap2.GetScanHead(bitmapData);
				byte[] bytesData = new byte[height * Math.Abs(bitmapData.Stride)];
				Marshal.Copy(ptr, bytesData, 0, bytesData.Length);

				// 明度を取得する
				int[] brightnessData = new int[height * width];
				// Brightness is stored at x + y * width so that error can be added to neighbours
				// before they are visited.
				for (int x = 0; x < width; x++)
				{
					for (int y = 0; y < height; y++)
					{
						Color color = Bitmap2.GetPixelFrom24BppBitmapData(bitmapData, bytesData, x, y);
						brightnessData[x + y * width] = Bitmap2.GetBrightnessInt(color);
					}
				}

				using (Bitmap2 bitmap2 = new Bitmap2(result))
				{
					float threshold = 127500f;
					for (int x = 0; x < width; x++)
					{
						for (int y = 0; y < height; y++)
						{
							Color newColor;
							int error;
							int brightness = brightnessData[x + y * width];
							if (brightness < threshold)
							{
								newColor = Color.Black;
								// The error is on the same 0..255000 scale. Brightness 100000
								// turns black with error +100000, and 200000 turns white with
								// error -55000.
								error = brightness;
							}
							else
							{
								newColor = Color.White;
								error = brightness - 255000;
							}

							// 中間色の市松模様を調整する
							if (y % 2 == 1 && x % 2 == 1 && 85000 < brightness && brightness < 170000)
							{
								// Only odd x and odd y reach here, so x - 1 and y - 1 are at least
								// 0. In mid-tones, when the pixel above differs from the new
								// colour but matches the upper-left pixel, and the left pixel
								// matches the new colour, the current pixel and the one above it
								// swap colours.
								Color upperColor = bitmap2.GetPixel(x, y - 1);
								if (newColor != upperColor)
								{
									Color upperLeftColor = bitmap2.GetPixel(x - 1, y - 1);
									Color leftColor = bitmap2.GetPixel(x - 1, y);
									if (upperLeftColor == upperColor && leftColor == newColor)
									{
										bitmap2.SetPixel(x, y - 1, newColor);
										newColor = upperColor;
									}
								}
							}
							// The scan goes down each column first, so the unvisited neighbours
							// are (x, y+1) and column x+1. The weights of 7, 3, 5 and 1 sixteenths
							// are Floyd–Steinberg's with rows and columns swapped, and integer
							// division truncates toward zero, so an error of 1000 passes 437
							// downward.
							bitmap2.SetPixel(x, y, newColor);

							// 誤差を周囲に拡散する
							if (y + 1 < height)
								brightnessData[x + (y + 1) * width] += error * 7 / 16;
							if (x + 1 < width)
							{
								if (y - 1 >= 0)
									brightnessData[x + 1 + (y - 1) * width] += error * 3 / 16;
								brightnessData[x + 1 + y * width] += error * 5 / 16;
								if (y + 1 < height)
									brightnessData[x + 1 + (y + 1) * width] += error / 16;
							}
						}
					}
				}
			}
			finally
			{
				bitmap.UnlockBits(bitmapData);
			}
			return result;
		}

		#endregion

		#region サブルーチン(ビットマップデータ)

		/// <summary>
		/// スキャンラインの先頭を取得する
		/// </summary>
		/// <param name="bitmapData">ビットマップデータ</param>
		/// <returns>先頭のポインタ</returns>
		private static IntPtr GetScanHead(BitmapData bitmapData)
		{
			// With a negative stride, Scan0 points at the top row, which is the highest row in
			// memory. Stepping back Height - 1 rows gives the lowest address, so one Marshal.Copy
			// covers the whole block; for Height 10 and Stride -4 that is Scan0 - 36.
			IntPtr scanHead;
			int stride = bitmapData.Stride;
			if (stride < 0)
				scanHead = new IntPtr(bitmapData.Scan0.ToInt64() - (bitmapData.Height - 1) * Math.Abs(stride));
			else
				scanHead = bitmapData.Scan0;
			return scanHead;
		}

		/// <summary>
		/// 24bppのビットマップデータから指定ピクセルの色を取る
		/// </summary>
		/// <param name="bitmapData">ビットマップデータ</param>
		/// <param name="bytesData">バイト配列</param>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		/// <returns>色</returns>
		private static Color GetPixelFrom24BppBitmapData(BitmapData bitmapData, byte[] bytesData, int x, int y)
		{
			int scanHeadPos;
			int stride = bitmapData.Stride;
			if (stride < 0)
				scanHeadPos = (bitmapData.Height - y - 1) * Math.Abs(stride);
			else
				scanHeadPos = y * stride;
			// Three bytes per pixel are stored blue, green, red, so the colour is built from
			// offsets +2, +1 and +0. FromArgb with three arguments sets alpha to 255.
			scanHeadPos += x * 3;

			Color color = Color.FromArgb(bytesData[scanHeadPos + 2], bytesData[scanHeadPos + 1], bytesData[scanHeadPos]);
			return color;
		}

		#endregion
	}
}
