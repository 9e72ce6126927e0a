/*
 * Checks whether off-screen WPF rendering produces all-zero pixels. It draws a 1×1 white square
 * into a 96 DPI bitmap, encodes the bitmap as BMP in memory, reloads it with System.Drawing and
 * scans the raw pixel bytes. IsValidateBitmapBlack returns true only when every byte is zero,
 * which means the white square did not come out as drawn.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing.Imaging;


namespace TELRIVIA.MLV5.Common.Print
{
	public sealed class BitmapCheck
	{
		public static bool IsValidateBitmapBlack()
		{
			RenderTargetBitmap oRenderTargetBitmap = DrawValidateBitmap();
			bool isValidateBitmapBlack = ValidateBitmapAllBlack(oRenderTargetBitmap);
			return isValidateBitmapBlack;
		}

		private static RenderTargetBitmap DrawValidateBitmap()
		{
			DrawingVisual drawingVisual = new DrawingVisual();
			int nValidateBitmapSize = 1;
			int nValidateBitmapDpi = 96;
			using (DrawingContext drawingContext = drawingVisual.RenderOpen())
			{
				// A white fill yields non-zero channel bytes whenever rendering works.
				drawingContext.DrawRectangle(Brushes.White, new Pen(Brushes.White, 0.0), new Rect(0.0, 0.0, (double)nValidateBitmapSize, (double)nValidateBitmapSize));
			}
			RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(nValidateBitmapSize, nValidateBitmapSize, (double)nValidateBitmapDpi, (double)nValidateBitmapDpi, PixelFormats.Pbgra32);
			renderTargetBitmap.Render(drawingVisual);
			return renderTargetBitmap;
		}

		private static bool ValidateBitmapAllBlack(RenderTargetBitmap oRenderTargetBitmap)
		{
			bool isAllBlack = true;
			using (MemoryStream oMemoryStream = new MemoryStream())
			{
				BmpBitmapEncoder oBmpBitmapEncoder = new BmpBitmapEncoder
				{
					Frames = 
					{
						BitmapFrame.Create(oRenderTargetBitmap)
					}
				};
				// Going through BMP lets System.Drawing lock the pixels so they can be copied out
				// as raw bytes.
				oBmpBitmapEncoder.Save(oMemoryStream);
				System.Drawing.Bitmap oBitmap = new System.Drawing.Bitmap(oMemoryStream);
				System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, oBitmap.Width, oBitmap.Height);
				BitmapData oBitmapData = oBitmap.LockBits(rect, ImageLockMode.ReadWrite, oBitmap.PixelFormat);
				IntPtr nBitmapDataScan0 = oBitmapData.Scan0;
				// Stride times height covers every row, including any padding bytes at the row
				// ends, and those are scanned too.
				int nLenth = oBitmapData.Stride * oBitmap.Height;
				byte[] oRgbValues = new byte[nLenth];
				Marshal.Copy(nBitmapDataScan0, oRgbValues, 0, nLenth);
				for (int nIdx = 0; nIdx < oRgbValues.Length; nIdx++)
				{
					// The first non-zero byte ends the scan with a result of false.
					bool bValue = oRgbValues[nIdx] != 0;
					if (bValue)
					{
						isAllBlack = false;
						break;
					}
				}
				oBitmap.UnlockBits(oBitmapData);
			}
			return isAllBlack;
		}
	}
}
