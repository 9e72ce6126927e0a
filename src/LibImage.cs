/*
 * Loads, converts, renders and saves images across WPF BitmapSource, GDI+ System.Drawing images
 * and raw pixel buffers. Files are decoded by GetBitmapSource, which falls back to GDI+ metafile
 * rendering. Most pixel work goes through GetBitmapBgra32Pixels, which turns any source into an
 * unpadded 4-byte-per-pixel Bgra32 buffer. Those buffers feed the 1-bit converters (fixed
 * threshold or 4x4 ordered dithering), whose packed rows are gzipped by CompressPixels and
 * restored by DecompressPixels inside the 1bpp and 32bpp rebuild methods. Most methods call
 * LibSystemResource.ExecuteGcCollectForced before and after their work and freeze the WPF objects
 * they return, while DpiX and DpiY come from static fields set once on first use.
 */
namespace TELRIVIA.MLV5
{
#region Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;
using Rectangle = System.Drawing.Rectangle;
using SolidBrush = System.Drawing.SolidBrush;
using Point = System.Drawing.Point;
using Apis = TELRIVIA.MLV5.Win32APIs;
using GDI32 = TELRIVIA.MLV5.Win32APIs.GDI32;
#endregion

/// <summary>
/// Groups static image helpers; an instance carries no state, and the DPI fields and threshold map
/// are shared statics.
/// </summary>
public sealed class LibImage
{
#region Constructors And Destructor
public LibImage()
{
}
#endregion

#region Public Static Methods

/// <summary>
/// Returns true only when the file exists and GetBitmapSource decodes it to a non-null source. A
/// zero-length file, an undecodable file or any exception gives false, so the whole file is decoded
/// just to test it.
/// </summary>
public static bool IsImageFile(string sFilePath)
{
	try
	{
		if (File.Exists(sFilePath) == false)
			return false;

		BitmapSource oBitmapSource = GetBitmapSource(sFilePath);

		if (oBitmapSource == null)
			return false;

		return true;
	}
	catch (Exception ex)
	{
		return false;
	}
}

/// <summary>
/// Decodes a file into a frozen BitmapSource, and a zero-length file returns null. If WPF cannot
/// decode the file, it is opened as a GDI+ Metafile and drawn onto a white bitmap. If that also
/// fails, the first decode exception is rethrown.
/// </summary>
public static BitmapSource GetBitmapSource(string sFilePath)
{
	try
	{
		LibSystemResource.ExecuteGcCollectForced();

		try
		{
			BitmapImage oBitmapImage = new BitmapImage();
			using (var oFileStream = File.OpenRead(sFilePath))
			{
				if (oFileStream.Length > 0)
				{
					oBitmapImage.BeginInit();
					// OnLoad makes EndInit read the whole stream at once, so the image stays
					// usable after the using block closes the file.
					oBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
					oBitmapImage.CreateOptions = BitmapCreateOptions.None;

					oBitmapImage.StreamSource = oFileStream;
					oBitmapImage.EndInit();
				}
				else
				{
					return null;
				}
			}
			// Freezing makes the image read-only, which lets it be used from threads other than
			// the one that built it.
			if (oBitmapImage.CanFreeze == true)
			{
				oBitmapImage.Freeze();
			}
			return oBitmapImage;
		}
		catch (Exception ex)
		{
			System.Drawing.Imaging.Metafile oMetafile = null;
			try
			{
				oMetafile = new System.Drawing.Imaging.Metafile(sFilePath);
			}
			catch (Exception exInner)
			{
				if (oMetafile != null)
					oMetafile.Dispose();
				throw ex;
			}

			try
			{
				// The metafile size in its own resolution becomes pixels at DpiX times the
				// scaling; e.g. width 200 at horizontal resolution 100, DpiX 96 and DpiScaling 1
				// gives 192 pixels.
				int nWidth = Convert.ToInt32(oMetafile.Width / oMetafile.HorizontalResolution * DpiX * DpiResolver.DpiScaling);
				int nHeight = Convert.ToInt32(oMetafile.Height / oMetafile.VerticalResolution * DpiY * DpiResolver.DpiScaling);
				Rectangle oRect = new Rectangle(0, 0, nWidth, nHeight);

				Bitmap oBitmap = new Bitmap(nWidth, nHeight);
				try
				{
					using (var oGraphics = Graphics.FromImage(oBitmap))
					{
						// The white fill comes first, so areas the metafile leaves undrawn come
						// out white rather than transparent.
						oGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.White), oRect);
						oGraphics.DrawImage(oMetafile, new Point(0, 0));
					}
					using (var oMemoryStream = new MemoryStream())
					{
						// The rendered bitmap goes through an in-memory BMP so WPF can decode it.
						// Because of OnLoad, the stream and the GDI+ bitmap can be disposed as
						// soon as EndInit returns.
						oBitmap.Save(oMemoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
						oMemoryStream.Seek(0, SeekOrigin.Begin);
						BitmapImage oBitmapImage = new BitmapImage();
						oBitmapImage.BeginInit();
						oBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
						oBitmapImage.CreateOptions = BitmapCreateOptions.None;
						oBitmapImage.StreamSource = oMemoryStream;
						oBitmapImage.EndInit();
						if (oBitmapImage.CanFreeze == true)
						{
							oBitmapImage.Freeze();
						}
						return oBitmapImage;
					}
				}
				finally
				{
					oBitmap.Dispose();
				}
			}
			finally
			{
				oMetafile.Dispose();
			}
		}
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Wraps a raw Bgra32 buffer in a frozen 96-DPI WriteableBitmap. The buffer must hold
/// width*height*4 bytes in unpadded top-down rows; e.g. 10x3 pixels needs stride 40 and 120 bytes.
/// </summary>
public static BitmapSource GetBitmapSource(int nPixelWidth, int nPixelHeight, byte[] nBgra32Pixels)
{
	try
	{
		LibSystemResource.ExecuteGcCollectForced();

		WriteableBitmap oBitmap = new WriteableBitmap(nPixelWidth, nPixelHeight, 96.0, 96.0, PixelFormats.Bgra32, null);
		Int32Rect oRect = new Int32Rect(0, 0, oBitmap.PixelWidth, oBitmap.PixelHeight);
		// 32 bits per pixel rounds to 4 bytes, and the +7 rounds any partial byte up.
		int nBytesPerPixel = (oBitmap.Format.BitsPerPixel + 7) / 8;
		int nStride = nBytesPerPixel * oBitmap.PixelWidth;

		oBitmap.Lock();
		oBitmap.WritePixels(oRect, nBgra32Pixels, nStride, 0);
		oBitmap.Unlock();

		if (oBitmap.CanFreeze == true)
			oBitmap.Freeze();

		return oBitmap;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Decodes the file with GetBitmapSource and returns its pixels through the overload below.
/// </summary>
public static byte[] GetBitmapBgra32Pixels(string sFilePath)
{
	BitmapSource oBitmapSource = GetBitmapSource(sFilePath);

	return GetBitmapBgra32Pixels(oBitmapSource);
}

/// <summary>
/// Returns pixels as a tightly packed Bgra32 array. A source in another format is first wrapped in
/// a FormatConvertedBitmap, so the layout is always 4 bytes per pixel in B, G, R, A order, with
/// rows of width*4 bytes and the top row first. The threshold and dithering converters index the
/// buffer on that layout.
/// </summary>
public static byte[] GetBitmapBgra32Pixels(BitmapSource oBitmapSource)
{
	try
	{
		LibSystemResource.ExecuteGcCollectForced();

		BitmapSource oTypeOrignalSource = oBitmapSource;
		if (oBitmapSource.Format != PixelFormats.Bgra32)
		{
			oTypeOrignalSource = new FormatConvertedBitmap(oBitmapSource, PixelFormats.Bgra32, null, 0.0);
			if (oTypeOrignalSource.CanFreeze == true)
				oTypeOrignalSource.Freeze();
		}

		// e.g. a 100x50 image gives stride 400 and a 20000-byte array.
		int nStride = ((oTypeOrignalSource.Format.BitsPerPixel + 7) / 8) * oTypeOrignalSource.PixelWidth;
		byte[] nPixels = new byte[oTypeOrignalSource.PixelHeight * nStride];
		oTypeOrignalSource.CopyPixels(nPixels, nStride, 0);

		return nPixels;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Decodes the whole file just to read its pixel width and height.
/// </summary>
public static IntSize GetImagePixelSize(string sFilePath)
{
	var oBitmapSource = GetBitmapSource(sFilePath);
	return new IntSize(oBitmapSource.PixelWidth, oBitmapSource.PixelHeight);
}

/// <summary>
/// GDI+ keeps the file locked while the returned Image lives, and the caller must dispose it.
/// </summary>
public static System.Drawing.Image GetImage(string sFilePath)
{
	return System.Drawing.Image.FromFile(sFilePath);
}

/// <summary>
/// Converts a GDI+ Image to a frozen BitmapSource, first by re-encoding it in its own RawFormat. If
/// that fails, it redraws the image onto a transparent bitmap sized by DpiX and DpiY and re-encodes
/// it as PNG. If the redraw also fails, the first exception is rethrown. The finally block can
/// dispose the stream after return because OnLoad has already decoded it.
/// </summary>
public static BitmapSource ImageToBitmapSource(System.Drawing.Image oImage)
{
	System.IO.MemoryStream oMemoryStream = null;

	try
	{
		LibSystemResource.ExecuteGcCollectForced();

		oMemoryStream = new System.IO.MemoryStream();
		oImage.Save(oMemoryStream, oImage.RawFormat);
		oMemoryStream.Seek(0, SeekOrigin.Begin);
		BitmapImage oBitmapImage = new BitmapImage();
		oBitmapImage.BeginInit();
		oBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
		oBitmapImage.CreateOptions = BitmapCreateOptions.None;
		oBitmapImage.StreamSource = oMemoryStream;
		oBitmapImage.EndInit();
		if (oBitmapImage.CanFreeze == true)
		{
			oBitmapImage.Freeze();
		}
		return oBitmapImage;
	}

	catch (Exception ex)
	{
		try
		{
			// Width divided by HorizontalResolution gives inches, and multiplying by DpiX and
			// DpiScaling gives pixels, the same scaling as the metafile path.
			int nWidth = Convert.ToInt32(oImage.Width / oImage.HorizontalResolution * DpiX * DpiResolver.DpiScaling);
			int nHeight = Convert.ToInt32(oImage.Height / oImage.VerticalResolution * DpiY * DpiResolver.DpiScaling);
			Rectangle oRect = new Rectangle(0, 0, nWidth, nHeight);


			Bitmap oBitmap = new Bitmap(nWidth, nHeight);
			try
			{
				using (var oGraphics = Graphics.FromImage(oBitmap))
				{
					oGraphics.FillRectangle(new SolidBrush(System.Drawing.Color.Transparent), oRect);
					oGraphics.DrawImage(oImage, new Point(0, 0));
				}

				// The stream from the failed first attempt is released before a new one is made,
				// so only one stream reaches the finally block.
				if (oMemoryStream != null)
				{
					oMemoryStream.Close();
					oMemoryStream.Dispose();
					oMemoryStream = null;
				}

				oMemoryStream = new System.IO.MemoryStream();
				// PNG rather than BMP is used here so the transparent background survives the
				// round trip.
				oBitmap.Save(oMemoryStream, System.Drawing.Imaging.ImageFormat.Png);
				oMemoryStream.Seek(0, SeekOrigin.Begin);
				BitmapImage oBitmapImage = new BitmapImage();
				oBitmapImage.BeginInit();
				oBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				oBitmapImage.CreateOptions = BitmapCreateOptions.None;
				oBitmapImage.StreamSource = oMemoryStream;
				oBitmapImage.EndInit();
				if (oBitmapImage.CanFreeze == true)
				{
					oBitmapImage.Freeze();
				}
				return oBitmapImage;
			}
			finally
			{
				if (oBitmap != null)
				{
					oBitmap.Dispose();
					oBitmap = null;
				}
			}
		}
		catch (Exception exInner)
		{
			throw ex;
		}
	}
	finally
	{
		if (oMemoryStream != null)
		{
			oMemoryStream.Close();
			oMemoryStream.Dispose();
			oMemoryStream = null;
		}

		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Encodes the image in the given format and returns the encoded bytes; the stream is disposed
/// before return.
/// </summary>
public static byte[] ImageToBytes(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
{
	using (System.IO.MemoryStream oMemoryStream = new System.IO.MemoryStream())
	{
		image.Save(oMemoryStream, format);
		byte[] nBuffer = oMemoryStream.ToArray();
		return nBuffer;
	}
}

/// <summary>
/// Decodes bytes into a GDI+ Image with embedded color management. The stream handed to FromStream
/// is left open, because GDI+ needs its stream for the image's lifetime.
/// </summary>
public static System.Drawing.Image BytesToImage(byte[] nImageBytes)
{
	System.IO.MemoryStream oMemoryStream = new System.IO.MemoryStream(nImageBytes, 0, nImageBytes.Length);
	oMemoryStream.Write(nImageBytes, 0, nImageBytes.Length);
	System.Drawing.Image oImage = System.Drawing.Image.FromStream(
		new System.IO.MemoryStream(nImageBytes, 0, nImageBytes.Length),
		useEmbeddedColorManagement: true
	);
	return oImage;
}

/// <summary>
/// Renders a visual into a frozen 96-DPI Pbgra32 bitmap sized to its descendant bounds rounded up;
/// e.g. bounds of 100.2 x 50.0 give 101 x 50 pixels. A null visual returns null.
/// </summary>
public static BitmapSource CreateBitmapFromVisual(double nWidth, double nHeight, System.Windows.Media.Visual oSourceVisual, bool bUndoTransformation)
{
	try
	{
		LibSystemResource.ExecuteGcCollectForced();

		if (oSourceVisual == null)
			return null;

		Rect oRect = VisualTreeHelper.GetDescendantBounds(oSourceVisual);
		RenderTargetBitmap oRenderTargetBitmap = new RenderTargetBitmap(
			(int)Math.Ceiling(oRect.Width),
			(int)Math.Ceiling(oRect.Height),
			96.0,
			96.0,
			PixelFormats.Pbgra32
		);

		// With bUndoTransformation, the visual is painted through a VisualBrush into a rectangle
		// at the origin, so the capture starts at the content's top-left whatever offset the
		// bounds have. Otherwise the visual is rendered where it is placed.
		if (bUndoTransformation == true)
		{
			DrawingVisual oDrawingVisual = new DrawingVisual();
			using (DrawingContext oDrawingContext = oDrawingVisual.RenderOpen())
			{
				VisualBrush oVisualBrush = new VisualBrush(oSourceVisual);
				oDrawingContext.DrawRectangle(oVisualBrush, null, new Rect(0, 0, oRect.Width, oRect.Height));
			}
			oRenderTargetBitmap.Render(oDrawingVisual);
		}
		else
		{
			oRenderTargetBitmap.Render(oSourceVisual);
		}

		if (oRenderTargetBitmap.CanFreeze)
			oRenderTargetBitmap.Freeze();

		return oRenderTargetBitmap;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Captures the element and crops the capture to oRect in pixels. A failed capture, or a crop that
/// misses the bitmap, gives null. A crop covering the whole capture returns the capture itself
/// without copying.
/// </summary>
public static BitmapSource CreateBitmapFromFrameworkElement(FrameworkElement oElement, IntRect oRect)
{
	if (oElement == null)
		return null;

	BitmapSource oSource = null;
	try
	{
		oSource = CreateBitmapFromVisual(oElement.ActualWidth, oElement.ActualHeight, oElement, true);
	}
	catch (Exception ex)
	{
		oSource = null;
	}

	if (oSource == null)
		return null;

	IntRect oIntersectRect = new IntRect(0, 0, oSource.PixelWidth, oSource.PixelHeight);
	IntRect oCropRect = IntRect.Intersect(oRect, oIntersectRect);

	if (oCropRect.IsEmpty == true)
		return null;

	if (oIntersectRect.Equals(oCropRect) == true)
		return oSource;

	try
	{
		// The crop is copied into a new bitmap with the same format, DPI and palette; e.g. a 50x20
		// crop at 4 bytes per pixel gives stride 200 and 4000 bytes.
		int nBytesPerPixel = (oSource.Format.BitsPerPixel + 7) / 8;
		int nStride = nBytesPerPixel * oCropRect.Width;
		byte[] nPixels = new byte[nStride * oCropRect.Height];
		oSource.CopyPixels(oCropRect.ToRect32(), nPixels, nStride, 0);

		WriteableBitmap oBitmap = new WriteableBitmap(oCropRect.Width, oCropRect.Height, oSource.DpiX, oSource.DpiY, oSource.Format, oSource.Palette);
		oBitmap.Lock();
		oBitmap.WritePixels(new Int32Rect(0, 0, oCropRect.Width, oCropRect.Height), nPixels, nStride, 0);
		oBitmap.Unlock();

		if (oBitmap.CanFreeze == true)
			oBitmap.Freeze();

		return oBitmap;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Captures a visual at DpiX and DpiY and returns it wrapped in a frozen BitmapFrame. oOutRect
/// reports the descendant bounds even when empty bounds make the method return null.
/// </summary>
public static BitmapSource CreateBitmapFromVisual(Visual oVisual, out Rect oOutRect)
{
	oOutRect = Rect.Empty;

	try
	{
		oOutRect = VisualTreeHelper.GetDescendantBounds(oVisual);
		if (oOutRect.IsEmpty == true)
			return null;

		LibSystemResource.ExecuteGcCollectForced();

		RenderTargetBitmap oRenderTargetBitmap = new RenderTargetBitmap(
			(int)Math.Ceiling(oOutRect.Width),
			(int)Math.Ceiling(oOutRect.Height),
			DpiX,
			DpiY,
			PixelFormats.Pbgra32
		);

		DrawingVisual oDrawingVisual = new DrawingVisual();
		using (DrawingContext oDrawingContext = oDrawingVisual.RenderOpen())
		{
			VisualBrush oVisualBrush = new VisualBrush(oVisual);
			// The brush is drawn at the origin with the bounds size, so the content fills the
			// bitmap whatever the bounds origin is.
			oDrawingContext.DrawRectangle(
				oVisualBrush,
				null,
				new Rect(0, 0, oOutRect.Width, oOutRect.Height)
			);
		}
		oRenderTargetBitmap.Render(oDrawingVisual);

		if (oRenderTargetBitmap.CanFreeze)
			oRenderTargetBitmap.Freeze();

		BitmapFrame oBitmapFrame = BitmapFrame.Create(oRenderTargetBitmap);
		if (oBitmapFrame.CanFreeze)
			oBitmapFrame.Freeze();

		return oBitmapFrame;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Captures the visual with the overload above and crops the capture to oInRect, clipped to the
/// capture's pixel size. A null visual or a failed capture returns null with oOutRect left empty.
/// On success, oOutRect is the requested rectangle as given, not the clipped one.
/// </summary>
public static BitmapSource CreateBitmapFromVisual(
	Visual oVisual,
	Rect oInRect,
	out Rect oOutRect)
{
	oOutRect = Rect.Empty;
	try
	{
		Rect oTempOutRect;

		BitmapSource oSource = null;
		if (oVisual != null)
		{
			try
			{
				oSource = CreateBitmapFromVisual(oVisual, out oTempOutRect);
			}
			catch (Exception ex)
			{
				oSource = null;
			}
		}

		if (oSource == null)
			return null;

		// 描画可能範囲を超えている場合は、切り捨てた範囲で再定義する
		Rect oInTargetRect = oInRect;
		Rect oIntersectRect = new Rect(0, 0, oSource.PixelWidth, oSource.PixelHeight);
		Rect oInAdjustRect = Rect.Intersect(oInTargetRect, oIntersectRect);

		LibSystemResource.ExecuteGcCollectForced();

		// e.g. a request of (50,50,200,200) on a 120x100 capture is cut to (50,50,70,50) before
		// CroppedBitmap is built.
		CroppedBitmap oBitmap = new CroppedBitmap(oSource, new IntRect(oInAdjustRect).ToRect32());

		if (oBitmap == null)
			return null;

		if (oBitmap.CanFreeze == true)
			oBitmap.Freeze();

		oOutRect = oInRect;
		return oBitmap;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Both color conversions copy A, R, G and B unchanged.
/// </summary>
public static Color ToMediaColor(System.Drawing.Color oColor)
{
	return Color.FromArgb(oColor.A, oColor.R, oColor.G, oColor.B);
}

public static System.Drawing.Color ToDrawingColor(Color oColor)
{
	return System.Drawing.Color.FromArgb(oColor.A, oColor.R, oColor.G, oColor.B);
}

/// <summary>
/// Packs the color into a 32-bit ARGB integer through System.Drawing.
/// </summary>
public static int ToArgb(Color oColor)
{
	return ToDrawingColor(oColor).ToArgb();
}

/// <summary>
/// Checks the extension case-insensitively, and a path whose extension is not listed returns false.
/// .emf and .wmf pass here, but GetImageFileType maps them to Unknown.
/// </summary>
public static bool IsSupportSaveImageFile(string sFilePath)
{
	string sExtension = Path.GetExtension(sFilePath).ToLower();

	switch (sExtension)
	{
	case ".bmp":
	case ".gif":
	case ".jpeg":
	case ".jpg":
	case ".jpe":
	case ".jfif":
	case ".png":
	case ".tif":
	case ".tiff":
	case ".emf":
	case ".wmf":
		return true;

	default:
		return false;
	}
}

/// <summary>
/// Maps the extension case-insensitively to an ImageTypes value. Anything unlisted, and any
/// exception such as the one a null path causes at ToLower, gives Unknown.
/// </summary>
public static ImageTypes GetImageFileType(string sFilePath)
{
	ImageTypes eImageType = ImageTypes.Unknown;
	try
	{
		string sLower = Path.GetExtension(sFilePath).ToLower();

		if (sLower == ".bmp")
		{
			eImageType = ImageTypes.Bmp;
		}
		else if (sLower == ".gif")
		{
			eImageType = ImageTypes.Gif;
		}
		else if (sLower == ".jpeg" || sLower == ".jpg" || sLower == ".jpe" || sLower == ".jfif")
		{
			eImageType = ImageTypes.Jpeg;
		}
		else if (sLower == ".png")
		{
			eImageType = ImageTypes.Png;
		}
		else if (sLower == ".tif" || sLower == ".tiff")
		{
			eImageType = ImageTypes.Tif;
		}
		else
		{
			eImageType = ImageTypes.Unknown;
		}
	}
	catch
	{
		eImageType = ImageTypes.Unknown;
	}
	return eImageType;
}

/// <summary>
/// Encodes oSaveItem as one frame in the chosen format, writes it to sFilePath and returns 0 on
/// success. Every exception is swallowed, and the finally block turns the outcome into a code. It
/// returns 1 when the file was never created, including for an unsupported type, whose
/// ArgumentException is thrown before any file opens. It returns 2 when encoding failed after the
/// file was created, which can leave a partial file.
/// </summary>
public static int SaveImageFile(ImageTypes eImageTypes, string sFilePath, BitmapSource oSaveItem)
{
	const int RET_NORMAL = 0;			/// 完了
	const int RET_ERR_OPENFILE = 1;		/// 書き出しファイルオープンエラー
	const int RET_ERR_CLOSEFILE = 2;	/// 書き出しファイルクローズエラー
	const int RET_ERR_UNDEFINED = 99;	/// 不定エラー

	int nRet = RET_ERR_UNDEFINED;
	bool bOpenFile = false;
	bool bCloseFile = false;
	try
	{
		if (eImageTypes == ImageTypes.Bmp)
		{
			BitmapFrame oBitmapFrame = BitmapFrame.Create(oSaveItem);
			BmpBitmapEncoder oEncoder = new BmpBitmapEncoder();
			oEncoder.Frames.Add(oBitmapFrame);
			using (FileStream oFileStream = File.Create(sFilePath))
			{
				bOpenFile = true; /// 有効ファイルパスが入っていれば、Createで OpenFile できる。
				oEncoder.Save(oFileStream);
				bCloseFile = true;
			}
		}
		else if (eImageTypes == ImageTypes.Gif)
		{
			BitmapFrame oBitmapFrame = BitmapFrame.Create(oSaveItem);
			GifBitmapEncoder oEncoder = new GifBitmapEncoder();
			oEncoder.Frames.Add(oBitmapFrame);
			using (FileStream oFileStream = File.Create(sFilePath))
			{
				bOpenFile = true;
				oEncoder.Save(oFileStream);
				bCloseFile = true;
			}
		}
		else if (eImageTypes == ImageTypes.Jpeg)
		{
			BitmapFrame oBitmapFrame = BitmapFrame.Create(oSaveItem);
			JpegBitmapEncoder oEncoder = new JpegBitmapEncoder();
			oEncoder.Frames.Add(oBitmapFrame);
			using (FileStream oFileStream = File.Create(sFilePath))
			{
				bOpenFile = true;
				oEncoder.Save(oFileStream);
				bCloseFile = true;
			}
		}
		else if (eImageTypes == ImageTypes.Png)
		{
			BitmapFrame oBitmapFrame = BitmapFrame.Create(oSaveItem);
			PngBitmapEncoder oEncoder = new PngBitmapEncoder();
			oEncoder.Frames.Add(oBitmapFrame);
			using (FileStream oFileStream = File.Create(sFilePath))
			{
				bOpenFile = true;
				oEncoder.Save(oFileStream);
				bCloseFile = true;
			}
		}
		else if (eImageTypes == ImageTypes.Tif)
		{
			BitmapFrame oBitmapFrame = BitmapFrame.Create(oSaveItem);
			TiffBitmapEncoder oEncoder = new TiffBitmapEncoder();
			oEncoder.Frames.Add(oBitmapFrame);
			using (FileStream oFileStream = File.Create(sFilePath))
			{
				bOpenFile = true;
				oEncoder.Save(oFileStream);
				bCloseFile = true;
			}
		}
		else
		{
			throw new ArgumentException();
		}
	}
	catch
	{
		// ignore
	}
	finally
	{
		if (bOpenFile == false)
		{
			nRet = RET_ERR_OPENFILE;
		}
		else if (bCloseFile == false)
		{
			nRet = RET_ERR_CLOSEFILE;
		}
		else
		{
			nRet = RET_NORMAL;
		}
	}
	return nRet;
}

/// <summary>
/// Encodes the source to BMP in memory and loads that into GDI+. The loaded bitmap is copied into a
/// new Bitmap, so the returned one no longer needs the stream, which is disposed on return.
/// </summary>
public static System.Drawing.Bitmap ConvertToDrawingBitmap(BitmapSource oBitmapSource)
{
	LibSystemResource.ExecuteGcCollectForced();

	try
	{
		using (var outStream = new System.IO.MemoryStream())
		{
			BitmapFrame oBitmapFrame = BitmapFrame.Create(oBitmapSource);
			if (oBitmapFrame.CanFreeze == true)
			{
				oBitmapFrame.Freeze();
			}
			BitmapEncoder oEncoder = new BmpBitmapEncoder();
			oEncoder.Frames.Add(oBitmapFrame);
			oEncoder.Save(outStream);
			using (var oStreamBitmap = new System.Drawing.Bitmap(outStream))
			{
				return new System.Drawing.Bitmap(oStreamBitmap);
			}
		}
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Copies raw pixel bytes from the source into a new GDI+ bitmap of eFormat without any conversion.
/// eFormat must therefore match the bit layout of oBitmapSource.Format, e.g. Format32bppArgb for
/// Bgra32. On failure the half-built bitmap is disposed and the exception rethrown; on success the
/// caller owns the result.
/// </summary>
public static System.Drawing.Bitmap ConvertToDrawingBitmap(BitmapSource oBitmapSource, System.Drawing.Imaging.PixelFormat eFormat)
{
	LibSystemResource.ExecuteGcCollectForced();

	System.Drawing.Bitmap oBitmap = null;
	try
	{
		oBitmap = new System.Drawing.Bitmap(oBitmapSource.PixelWidth, oBitmapSource.PixelHeight, eFormat);
		System.Drawing.Imaging.BitmapData oBitmapData = oBitmap.LockBits(
			new System.Drawing.Rectangle(System.Drawing.Point.Empty, oBitmap.Size),
			System.Drawing.Imaging.ImageLockMode.WriteOnly,
			eFormat
		);
		// Int32Rect.Empty copies the whole image, and the buffer size and stride come from the
		// locked GDI+ data, whose rows may be padded.
		oBitmapSource.CopyPixels(System.Windows.Int32Rect.Empty, oBitmapData.Scan0, oBitmapData.Height * oBitmapData.Stride, oBitmapData.Stride);
		oBitmap.UnlockBits(oBitmapData);
	}
	catch
	{
		if (oBitmap != null)
		{
			oBitmap.Dispose();
		}
		throw;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
	return oBitmap;
}

/// <summary>
/// Builds a frozen BitmapSource from a GDI bitmap handle made by GetHbitmap. The handle is deleted
/// in finally whether or not the conversion succeeds.
/// </summary>
public static BitmapSource ConvertToBitmapSource(System.Drawing.Bitmap oBitmap)
{
	LibSystemResource.ExecuteGcCollectForced();

	IntPtr nHandle = IntPtr.Zero;
	try
	{
		nHandle = oBitmap.GetHbitmap();

		var oBitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(nHandle, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
		if (oBitmapSource.CanFreeze == true)
			oBitmapSource.Freeze();

		return oBitmapSource;
	}
	finally
	{
		if (nHandle != IntPtr.Zero)
			Apis.GDI32.DeleteObject(nHandle);

		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Rounds each dimension up to whole pixels and then up to a multiple of 8; e.g. 13.2 x 16 gives
/// 14, padded to 16, and 16 stays unchanged.
/// </summary>
public static System.Drawing.Size CorrectBitmapSize(double nWidth, double nHeight)
{
	Size oSize = new Size(nWidth, nHeight);
	return CorrectBitmapSize(oSize);
}

public static System.Drawing.Size CorrectBitmapSize(Size oSize)
{
	int nCorrectWidth = (int)Math.Ceiling(oSize.Width);
	if (nCorrectWidth % 8 != 0)
		nCorrectWidth += 8 - nCorrectWidth % 8;

	int nCorrectHeight = (int)Math.Ceiling(oSize.Height);
	if (nCorrectHeight % 8 != 0)
		nCorrectHeight += 8 - nCorrectHeight % 8;

	return new System.Drawing.Size(nCorrectWidth, nCorrectHeight);
}

// Windows の変形仕様を使用しないと 2 値画像化の品質がきたない。
public static System.Drawing.Bitmap StretchBitmapWithGDI32(System.Drawing.Bitmap oSource, System.Drawing.Size oSize)
{
	// Stretches oSource to oSize with GDI StretchBlt onto a white-filled bitmap, throwing
	// Win32Exception when a step fails. The caller owns the returned bitmap, which is disposed
	// here if anything throws.
	LibSystemResource.ExecuteGcCollectForced();

	System.Drawing.Bitmap oBitmap = null;
	try
	{
		oBitmap = new System.Drawing.Bitmap(oSize.Width, oSize.Height);
		using (System.Drawing.Graphics oGraphic = System.Drawing.Graphics.FromImage(oBitmap))
		{
			oGraphic.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.White), 0, 0, oBitmap.Width, oBitmap.Height);
			IntPtr nHandleSourceBitmap = IntPtr.Zero;
			IntPtr nHandleTargetDC = IntPtr.Zero;
			IntPtr nHandleBitmapDC = IntPtr.Zero;
			IntPtr nHandleOld = IntPtr.Zero;
			bool bIsStretchBlt = false;
			try
			{
				nHandleSourceBitmap = oSource.GetHbitmap();
				nHandleTargetDC = oGraphic.GetHdc();
				nHandleBitmapDC = GDI32.CreateCompatibleDC(nHandleTargetDC);
				if (nHandleBitmapDC == IntPtr.Zero)
				{
					int nErr = Marshal.GetLastWin32Error();
					throw new System.ComponentModel.Win32Exception(nErr);
				}
				// The source HBITMAP is selected into a memory DC so StretchBlt can read from it.
				// The previous object is kept so cleanup can select it back.
				nHandleOld = GDI32.SelectObject(nHandleBitmapDC, nHandleSourceBitmap);
				if (nHandleOld == IntPtr.Zero)
				{
					int nErr = Marshal.GetLastWin32Error();
					throw new System.ComponentModel.Win32Exception(nErr);
				}
				// STRETCH_ANDSCANS combines dropped rows and columns with AND, so on a white
				// background dark pixels survive shrinking instead of vanishing.
				int nRetSetStretchBltMode = GDI32.SetStretchBltMode(nHandleTargetDC, GDI32.StretchBltMode.STRETCH_ANDSCANS);
				if (nRetSetStretchBltMode == 0)
				{
					int nErr = Marshal.GetLastWin32Error();
					throw new System.ComponentModel.Win32Exception(nErr);
				}
				// Maps the full source rectangle onto the full target rectangle, scaling in both
				// directions.
				bIsStretchBlt = GDI32.StretchBlt(
					nHandleTargetDC,
					0, 0, oBitmap.Width, oBitmap.Height,
					nHandleBitmapDC,
					0, 0, oSource.Width, oSource.Height,
					GDI32.TernaryRasterOperations.SRCCOPY);
				if (bIsStretchBlt == false)
				{
					int nErr = Marshal.GetLastWin32Error();
					throw new System.ComponentModel.Win32Exception(nErr);
				}
			}
			finally
			{
				// GDI へのデータ登録期制を解除
				IntPtr nHandleTemp = GDI32.SelectObject(nHandleBitmapDC, nHandleOld);
				if (nHandleTemp != IntPtr.Zero)
				{
					GDI32.DeleteObject(nHandleTemp);
				}
				if (nHandleBitmapDC != IntPtr.Zero)
				{
					// GDI 描画コンテキストのクリーンアップ
					GDI32.DeleteDC(nHandleBitmapDC);
				}
				// The HDC is released inside the using block, before the Graphics is disposed,
				// since GDI+ drawing on it is blocked while the HDC is held.
				if (nHandleTargetDC != IntPtr.Zero)
				{
					// クローンされた GDI オブジェクトの DC 参照度数のクリーンアップ
					oGraphic.ReleaseHdc(nHandleTargetDC);
				}
				if (nHandleSourceBitmap != IntPtr.Zero)
				{
					// GDI オブジェクトのクリーンアップ
					GDI32.DeleteObject(nHandleSourceBitmap);
				}
			}
		}
	}
	catch
	{
		if (oBitmap != null)
		{
			oBitmap.Dispose();
		}
		throw;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
	return oBitmap;
}

/// <summary>
/// Thresholds each pixel to one bit: when the integer mean of R, G and B exceeds
/// nSimpleGraphicBorder, the bit is set, and alpha is ignored. Rows are packed most significant bit
/// first, in (width+7)/8 bytes each. A null source gives an empty array. E.g. the pixel
/// (200,200,200) averages 200, which is over 128, so it sets its bit.
/// </summary>
public static void CreatePrintGraphicWithSimple(BitmapSource oBitmapSource, bool bIsBitReversed, out byte[] oOutPixels, int nSimpleGraphicBorder)
{
	if (oBitmapSource == null)
	{
		oOutPixels = new byte[0];
		return;
	}

	int nWidth = oBitmapSource.PixelWidth;
	int nHeight = oBitmapSource.PixelHeight;

	byte[] nPixelsOfBgra32 = GetBitmapBgra32Pixels(oBitmapSource);

	int nPixelsOfBit1Stride = (nWidth + 7) / 8;

	byte[] nPixelsOfBit1 = new byte[nPixelsOfBit1Stride * nHeight];
	for (int i = 0; i < nHeight; ++i)
	{
		// The source row starts at i*width*4 because GetBitmapBgra32Pixels returns unpadded Bgra32
		// rows; offsets +2, +1 and +0 are R, G and B.
		int nPixelsOfBgra32IndexRow = i * nWidth * 4;
		int nPixelsOfBit1IndexRow = nPixelsOfBit1Stride * i;
		for (int j = 0; j < nWidth; ++j)
		{
			if ((nPixelsOfBgra32[nPixelsOfBgra32IndexRow + 2] + nPixelsOfBgra32[nPixelsOfBgra32IndexRow + 1] + nPixelsOfBgra32[nPixelsOfBgra32IndexRow + 0]) / 3 > nSimpleGraphicBorder)
			{
				// e.g. for j = 10 the bit goes into byte 1 of the row with mask 128 >> 2 = 32.
				int nIndex = (j >> 3) + nPixelsOfBit1IndexRow;
				nPixelsOfBit1[nIndex] |= (byte)(128 >> (j & 7));
			}
			nPixelsOfBgra32IndexRow += 4;
		}
	}
	// Inversion flips every byte, including the unused padding bits at the end of each row.
	if (bIsBitReversed == true)
	{
		int nLength = nPixelsOfBit1.Length;
		for (int i = 0; i < nLength; ++i)
		{
			nPixelsOfBit1[i] = (byte)(~nPixelsOfBit1[i]);
		}
	}
	oOutPixels = nPixelsOfBit1;
}

/// <summary>
/// Converts to one bit per pixel by ordered dithering. Each pixel's brightness, from 0.0 for black
/// to 1.0 for white, is compared with the threshold at its position in a 4x4 map, and the bit is
/// set when the brightness is at least that threshold. The packing, stride and inversion match
/// CreatePrintGraphicWithSimple. The source must not be null.
/// </summary>
public static void CreatePrintGraphicWithOrderedDithering(BitmapSource oBitmapSource, bool bIsBitReversed, out byte[] oOutPixels)
{
	int nWidth = oBitmapSource.PixelWidth;
	int nHeight = oBitmapSource.PixelHeight;

	byte[] nPixelsOfBgra32 = GetBitmapBgra32Pixels(oBitmapSource);

	// Same as (width+7)/8; e.g. width 13 gives 1 and then 2 bytes.
	int nPixelsOfBit1Stride = nWidth / 8;
	if (nWidth % 8 != 0)
	{
		++nPixelsOfBit1Stride;
	}

	byte[] nPixelsOfBit1 = new byte[nPixelsOfBit1Stride * nHeight];

	int IndexOfPixels = 0;
	float nBrightnessOfOututByte = 0.0f;
	System.Drawing.Color? oOutputtedColor = System.Drawing.Color.Empty;
	for (int i = 0; i < nHeight; ++i)
	{
		for (int j = 0; j < nWidth; ++j)
		{
			System.Drawing.Color oPixelsColor = System.Drawing.Color.FromArgb(nPixelsOfBgra32[IndexOfPixels + 3], nPixelsOfBgra32[IndexOfPixels + 2], nPixelsOfBgra32[IndexOfPixels + 1], nPixelsOfBgra32[IndexOfPixels + 0]);
			// Brightness is recomputed only when the color differs from the previous pixel's,
			// which saves work on runs of one color.
			if (oOutputtedColor.Value.IsEmpty || oOutputtedColor.Value.Equals(oPixelsColor) == false)
			{
				oOutputtedColor = oPixelsColor;
				nBrightnessOfOututByte = oPixelsColor.GetBrightness(); ///// 1.0(白色)～0.0(黒色)
			}
			// The map is indexed by column first and row second, so the pattern repeats every 4
			// pixels in both directions. E.g. brightness 0.5 sets the bit where the threshold is
			// 0.47058824 but not where it is 0.5294118.
			if (m_oThresholdMap[j % 4][i % 4] <= nBrightnessOfOututByte)
			{
				int nIndex = (j >> 3) + nPixelsOfBit1Stride * i;
				nPixelsOfBit1[nIndex] |= (byte)(128 >> (j & 7));
			}
			IndexOfPixels += 4;
		}
	}
	if (bIsBitReversed == true)
	{
		int nLength = nPixelsOfBit1.Length;
		for (int i = 0; i < nLength; ++i)
		{
			nPixelsOfBit1[i] = (byte)(~nPixelsOfBit1[i]);
		}
	}
	oOutPixels = nPixelsOfBit1;
}

/// <summary>
/// Renders a brush onto a white background as a frozen Pbgra32 BitmapFrame of nPixelWidth x
/// nPixelHeight, with the brush filling nDrawingWidth x nDrawingHeight. When a side exceeds
/// BrushRenderMaxSize, the image is rendered in tiles, each in its own RenderTargetBitmap. The
/// tiles are then drawn into one visual, which is rendered once at full size.
/// </summary>
public static BitmapSource BitmapSourceFromBrush(Brush oDrawingBrush, double nDrawingWidth = 32.0, double nDrawingHeight = 32.0, int nPixelWidth = 32, int nPixelHeight = 32, int nDpi = 96)
{
	try
	{
		IntSize oUploadSize = new IntSize(nPixelWidth, nPixelHeight);
		int nPartWidthPageCount = 1;
		int nPartHeightPageCount = 1;
		int nPartOverWidth = 0;
		int nPartOverHeight = 0;

		if (nPixelWidth > PrivateConst.BrushRenderMaxSize)
		{
			// The tile count is the size divided by the maximum, rounded up, and the remainder of
			// an even split goes to the last tile. E.g. width 5000 gives 3 tiles of 1666, and 5000
			// % 3 = 2 makes the last tile 1668.
			nPartWidthPageCount = nPixelWidth / PrivateConst.BrushRenderMaxSize;
			if (nPixelWidth % PrivateConst.BrushRenderMaxSize > 0)
			{
				++nPartWidthPageCount;
			}
			oUploadSize.Width = nPixelWidth / nPartWidthPageCount;
			nPartOverWidth = nPixelWidth % nPartWidthPageCount;
		}
		if (nPixelHeight > PrivateConst.BrushRenderMaxSize)
		{
			nPartHeightPageCount = nPixelHeight / PrivateConst.BrushRenderMaxSize;
			if (nPixelHeight % PrivateConst.BrushRenderMaxSize > 0)
			{
				++nPartHeightPageCount;
			}
			oUploadSize.Height = nPixelHeight / nPartHeightPageCount;
			nPartOverHeight = nPixelHeight % nPartHeightPageCount;
		}

		DrawingVisual oSourceVisual = new DrawingVisual();
		PixelFormat oFormat = PixelFormats.Pbgra32;

		using (DrawingContext oContext = oSourceVisual.RenderOpen())
		{
			for (int i = 0; i < nPartHeightPageCount; ++i)
			{
				for (int j = 0; j < nPartWidthPageCount; ++j)
				{
					LibSystemResource.ExecuteGcCollectForced();

					// 描画を実行
					IntPoint oPoint = new IntPoint(oUploadSize.Width * j, oUploadSize.Height * i);
					IntSize oSize = new IntSize(oUploadSize.Width, oUploadSize.Height);
					if (j == nPartWidthPageCount - 1)
					{
						oSize.Width += nPartOverWidth;
					}
					if (i == nPartHeightPageCount - 1)
					{
						oSize.Height += nPartOverHeight;
					}
					RenderTargetBitmap oTotalBitmap = new RenderTargetBitmap(oSize.Width, oSize.Height, nDpi, nDpi, oFormat);
					DrawingVisual oTargetDrawing = new DrawingVisual();
					using (DrawingContext oDrawingContext = oTargetDrawing.RenderOpen())
					{
						// 背景を白に。
						oDrawingContext.DrawRectangle(
							new SolidColorBrush(Colors.White),
							null, new Rect(0, 0, oSize.Width, oSize.Height)
						);
						// The brush rectangle is shifted back by the tile origin, so each tile
						// shows its own part of the whole drawing.
						oDrawingContext.DrawRectangle(
							oDrawingBrush,
							null,
							new Rect(0 - oPoint.X, 0 - oPoint.Y, nDrawingWidth, nDrawingHeight)
						);
					}
					oTotalBitmap.Render(oTargetDrawing);
					oTotalBitmap.Freeze();
					BitmapFrame oFrame = BitmapFrame.Create(oTotalBitmap);
					if (oFrame.CanFreeze == true)
					{
						oFrame.Freeze();
					}
					// Each tile's frame is placed at its origin in oSourceVisual, rebuilding the
					// full image.
					oContext.DrawImage(oFrame, new Rect((double)oPoint.X, (double)oPoint.Y, oSize.Width, oSize.Height));

					LibSystemResource.ExecuteGcCollectForced();
				}
			}
		}

		// 最終描画を実行
		RenderTargetBitmap oBitmap = new RenderTargetBitmap(nPixelWidth, nPixelHeight, nDpi, nDpi, oFormat);
		oBitmap.Render(oSourceVisual);
		if (oBitmap.CanFreeze == true)
		{
			oBitmap.Freeze();
		}
		BitmapFrame oBitmapFrame = BitmapFrame.Create(oBitmap);
		if (oBitmapFrame.CanFreeze)
		{
			oBitmapFrame.Freeze();
		}
		return oBitmapFrame;
	}
	finally
	{
		try
		{
			// Reads the per-process GDI handle quota from the registry, falling back to
			// GdiDefaultUpperLimit when the value is missing, unreadable or not an integer. When
			// the process holds more than half the quota in GDI objects, a full collection waits
			// for finalizers; e.g. quota 10000 with 5001 objects takes that path. Errors here are
			// ignored, so cleanup never replaces the method's result or exception.
			const int nDefaultUpperLimit = PrivateConst.GdiDefaultUpperLimit;
			int nGdiProcessHandleQuota = nDefaultUpperLimit;
			try
			{
				using (Microsoft.Win32.RegistryKey oRegistryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows"))
				{
					object oValue = oRegistryKey.GetValue("GDIProcessHandleQuota");
					if (oValue == null || Int32.TryParse(oValue.ToString(), out nGdiProcessHandleQuota) == false)
					{
						nGdiProcessHandleQuota = nDefaultUpperLimit;
					}
				}
			}
			catch (Exception ex)
			{
				nGdiProcessHandleQuota = nDefaultUpperLimit;
			}
			using (Process oProcess = Process.GetCurrentProcess())
			{
				const uint GR_GDIOBJECTS = 0;
				uint nGdiObjectCount = GetGuiResources(oProcess.Handle, GR_GDIOBJECTS);
				if (nGdiObjectCount > nGdiProcessHandleQuota / 2)
				{
					// Finalizer スレッド待機必要
					GC.Collect();
					// Waiting between the two collections lets finalizers release their handles,
					// so the second pass can reclaim those objects.
					GC.WaitForPendingFinalizers();
					GC.Collect();
				}
				else
				{
					LibSystemResource.ExecuteGcCollectForced();
				}
			}
		}
		catch
		{
			// ignore
		}
	}
}

/// <summary>
/// １ビットに圧縮された描画イメージを展開し、透過色と黒の２色のイメージに変換する
/// </summary>
/// <param name="nPixelWidth">描画イメージのピクセル幅</param>
/// <param name="nPixelHeight">描画イメージのピクセル高さ</param>
/// <param name="o1bppPixels">１ビットに圧縮された描画イメージ</param>
/// <returns>変換イメージ</returns>
public static BitmapSource GetBitmapSourceConvertSimpleColorFrom1bppPixels(int nPixelWidth, int nPixelHeight, byte[] o1bppPixels)
{
	// The decompressed data must be exactly the packed rows, (width+7)/8 bytes times height; e.g.
	// 100x2 needs 13*2 = 26 bytes. In BlackWhite a set bit is white, so pixels that passed the
	// threshold converters come back white before the palette conversion.
	LibSystemResource.ExecuteGcCollectForced();

	try
	{
		WriteableBitmap oBitmap = new WriteableBitmap(nPixelWidth, nPixelHeight, 96.0, 96.0, PixelFormats.BlackWhite, null);
		Int32Rect oRect = new Int32Rect(0, 0, oBitmap.PixelWidth, oBitmap.PixelHeight);
		int nStride;
		// BlackWhite has 1 bit per pixel, so the packed-row stride applies.
		if (oBitmap.Format.BitsPerPixel == 1)
		{
			nStride = (oBitmap.PixelWidth + 7) / 8;
		}
		else
		{
			const int _8BIT = 8;
			nStride = ((oBitmap.Format.BitsPerPixel + _8BIT - 1) / _8BIT) * oBitmap.PixelWidth;
		}
		oBitmap.Lock();
		oBitmap.WritePixels(oRect, DecompressPixels(o1bppPixels), nStride, 0);
		oBitmap.Unlock();
		if (oBitmap.CanFreeze == true)
			oBitmap.Freeze();

		// 「カスタム」の（色インデックスにより）エミュレートした結果を返す
		List<System.Windows.Media.Color> oColorList = new List<Color>();
		oColorList.Add(Colors.Transparent);
		oColorList.Add(Colors.Black);
		BitmapPalette oPalette = new BitmapPalette(oColorList);
		BitmapSource oTypeIndexCustemSource = new FormatConvertedBitmap(oBitmap, PixelFormats.Indexed1, oPalette, 0.0);
		if (oTypeIndexCustemSource.CanFreeze == true)
			oTypeIndexCustemSource.Freeze();

		return oTypeIndexCustemSource;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// １ビットに圧縮された描画イメージから描画イメージを生成する
/// </summary>
/// <param name="nPixelWidth">描画イメージのピクセル幅</param>
/// <param name="nPixelHeight">描画イメージのピクセル高さ</param>
/// <param name="o1bppPixels">１ビットに圧縮された描画イメージ</param>
/// <returns>変換イメージ</returns>
public static BitmapSource GetBitmapSourceFrom1bppPixels(int nPixelWidth, int nPixelHeight, byte[] o1bppPixels)
{
	// Returns the BlackWhite bitmap itself without a palette step, so set bits show white and
	// clear bits show black.
	LibSystemResource.ExecuteGcCollectForced();

	try
	{
		WriteableBitmap oBitmap = new WriteableBitmap(nPixelWidth, nPixelHeight, 96.0, 96.0, PixelFormats.BlackWhite, null);
		Int32Rect oRect = new Int32Rect(0, 0, oBitmap.PixelWidth, oBitmap.PixelHeight);
		int nStride;
		if (oBitmap.Format.BitsPerPixel == 1)
		{
			nStride = (oBitmap.PixelWidth + 7) / 8;
		}
		else
		{
			const int _8BIT = 8;
			nStride = ((oBitmap.Format.BitsPerPixel + _8BIT - 1) / _8BIT) * oBitmap.PixelWidth;
		}
		oBitmap.Lock();
		oBitmap.WritePixels(oRect, DecompressPixels(o1bppPixels), nStride, 0);
		oBitmap.Unlock();
		if (oBitmap.CanFreeze == true)
			oBitmap.Freeze();

		return oBitmap;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// 32bpp(Bgra32)のピクセルデータから描画イメージを生成する
/// </summary>
/// <param name="nPixelWidth">描画イメージのピクセル幅</param>
/// <param name="nPixelHeight">描画イメージのピクセル高さ</param>
/// <param name="nBgra32Pixels">Bgra32 のピクセルデータ（bIsCompress が true の場合は圧縮されたデータ）</param>
/// <returns>変換イメージ</returns>
public static BitmapSource GetBitmapSourceFrom32bppPixels(int nPixelWidth, int nPixelHeight, byte[] nBgra32Pixels, bool bIsCompress = true)
{
	// With bIsCompress, the default, the input is gunzipped first, and the result must be
	// width*4*height bytes. Get32bppPixelsFromBitmapSource compresses only when asked, so the two
	// flags must agree.
	LibSystemResource.ExecuteGcCollectForced();

	try
	{
		WriteableBitmap oBitmap = new WriteableBitmap(nPixelWidth, nPixelHeight, 96.0, 96.0, PixelFormats.Bgra32, null);
		Int32Rect oRect = new Int32Rect(0, 0, oBitmap.PixelWidth, oBitmap.PixelHeight);
		int nStride = ((oBitmap.Format.BitsPerPixel + 7) / 8) * oBitmap.PixelWidth;
		oBitmap.Lock();
		oBitmap.WritePixels(oRect, (bIsCompress ? DecompressPixels(nBgra32Pixels) : nBgra32Pixels), nStride, 0);
		oBitmap.Unlock();
		if (oBitmap.CanFreeze == true)
			oBitmap.Freeze();

		return oBitmap;
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// BitmapSourceを１ビットに圧縮されたピクセルイメージに変換
/// </summary>
/// <param name="oBitmapSource">描画を表す BitmapSource</param>
/// <param name="nSimpleGraphicBorder">ビットイメージの切り替わりをきめる閾値</param>
/// <returns>簡易変換されたピクセルビットイメージ</returns>
public static byte[] Get1bppPixelsFromBitmapSource(BitmapSource oBitmapSource, int nSimpleGraphicBorder = 128)
{
	// The source is thresholded without inversion and then gzipped, which is the input the two
	// 1bpp rebuild methods expect.
	byte[] nPixels;
	CreatePrintGraphicWithSimple(oBitmapSource, false, out nPixels, nSimpleGraphicBorder);
	return CompressPixels(nPixels);
}

/// <summary>
/// Decodes the file and passes it to the overload above with the same threshold.
/// </summary>
public static byte[] Get1bppPixelsFromBitmapSource(string sFilePath, int nSimpleGraphicBorder = 128)
{
	BitmapSource oBitmapSource = GetBitmapSource(sFilePath);
	return Get1bppPixelsFromBitmapSource(oBitmapSource, nSimpleGraphicBorder);
}

/// ディザ変換
public static byte[] Get1bppPixelsFromHalftonBitmapSource(BitmapSource oBitmapSource)
{
	// Same output layout as the threshold version, but built by ordered dithering.
	byte[] nPixels;
	CreatePrintGraphicWithOrderedDithering(oBitmapSource, false, out nPixels);
	return CompressPixels(nPixels);
}

public static byte[] Get1bppPixelsFromHalftonBitmapSource(string sFilePath)
{
	BitmapSource oBitmapSource = GetBitmapSource(sFilePath);
	return Get1bppPixelsFromHalftonBitmapSource(oBitmapSource);
}

/// BitmapSource から Bgra32 の描画ピクセルを取得し、必要であれば圧縮
public static byte[] Get32bppPixelsFromBitmapSource(BitmapSource oBitmapSource, bool bIsCompress = false)
{
	// Compression is off by default here, while GetBitmapSourceFrom32bppPixels decompresses by
	// default.
	byte[] nPixels = GetBitmapBgra32Pixels(oBitmapSource);
	if (bIsCompress)
	{
		return CompressPixels(nPixels);
	}
	else
	{
		return nPixels;
	}
}

/// <summary>
/// Gzips a byte array in memory. The GZipStream is created with leaveOpen, so closing it writes the
/// gzip trailer without closing oOutStream, whose bytes are read afterwards. Reading before that
/// Close would leave the trailer out.
/// </summary>
public static byte[] CompressPixels(byte[] nPixels)
{
	System.IO.MemoryStream oOutStream = new System.IO.MemoryStream();
	System.IO.Compression.GZipStream oCompressStream = new System.IO.Compression.GZipStream(oOutStream, System.IO.Compression.CompressionMode.Compress, true);
	oCompressStream.Write(nPixels, 0, nPixels.Length);
	oCompressStream.Close();
	nPixels = oOutStream.ToArray();
	oOutStream.Close();
	return nPixels;
}

#endregion

#region Private Static Methods
/// <summary>
/// Inflates gzip data in 10240-byte chunks until Read returns 0 and returns the full output; input
/// that is not valid gzip throws.
/// </summary>
private static byte[] DecompressPixels(byte[] nPixels)
{
	LibSystemResource.ExecuteGcCollectForced();

	try
	{
		using (System.IO.MemoryStream oOutStream = new System.IO.MemoryStream())
		{
			using (System.IO.MemoryStream oInStream = new System.IO.MemoryStream(nPixels))
			{
				using (System.IO.Compression.GZipStream oCompressStream = new System.IO.Compression.GZipStream(oInStream, System.IO.Compression.CompressionMode.Decompress, true))
				{
					byte[] nBuffer = new byte[10240];
					while (true)
					{
						int nReadSize = oCompressStream.Read(nBuffer, 0, nBuffer.Length);
						if (nReadSize < 1)
						{
							break;
						}
						oOutStream.Write(nBuffer, 0, nReadSize);
					}
				}
			}
			return oOutStream.ToArray();
		}
	}
	finally
	{
		LibSystemResource.ExecuteGcCollectForced();
	}
}

/// <summary>
/// Asks the shell for the small icon of a path and converts it to a BitmapSource, returning null on
/// any failure. The finally block destroys the shell icon handle and disposes the Icon wrapper,
/// whether or not the conversion worked.
/// </summary>
public static BitmapSource GetSmallIcon(string sFilePath)
{

	System.Drawing.Icon icon = null;
	SHFILEINFO shfi = new SHFILEINFO();
	try
	{
		SHGetFileInfo(sFilePath, 0, ref shfi, (uint)Marshal.SizeOf(shfi),
			ShellFileInfoFlags.SHGFI_ICON | ShellFileInfoFlags.SHGFI_SMALLICON);
		icon = System.Drawing.Icon.FromHandle(shfi.hIcon);
		BitmapSource oSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
		return oSource;
	}
	catch (Exception ex)
	{
		return null;
	}
	finally
	{
		if (shfi.hIcon != IntPtr.Zero)
		{
			DestroyIcon(shfi.hIcon);
		}
		if (icon != null)
		{
			icon.Dispose();
		}
	}
}

#endregion

#region Private Static Methods
/// <summary>
/// Sets both DPI values to 96 on first use and marks them as set, so later calls return at once.
/// </summary>
private static void GetDpi()
{
	if (m_bGetDpi == true)
		return;

	try
	{
		m_nDpiX = 96.0f;
		m_nDpiY = 96.0f;
		m_bGetDpi = true;
	}
	catch (Exception ex)
	{
		return;
	}
}
#endregion

#region Win32 APIs
[DllImport("User32.dll", EntryPoint = "GetDesktopWindow")]
private static extern IntPtr GetDesktopWindow();

/// <summary>
/// With uiFlags 0, as BitmapSourceFromBrush calls it, returns the count of GDI objects the process
/// holds.
/// </summary>
[DllImport("user32.dll", EntryPoint = "GetGuiResources")]
private static extern uint GetGuiResources(IntPtr hProcess, uint uiFlags);

[DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, ShellFileInfoFlags uFlags);

[DllImport("Shell32.dll", EntryPoint = "SHGetFileInfo", CharSet = CharSet.Auto)]
public static extern IntPtr SHGetFileInfo(IntPtr idl, int fileAttributes, out SHFILEINFO fileInfo, uint countBytesFileInfo, ShellFileInfoFlags flags);

[DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = CharSet.Auto)]
private static extern bool DestroyIcon(IntPtr handle);
#endregion

#region Public Static Properties
/// <summary>
/// Reads the shared DPI value, setting it on first access. The metafile and image scaling and the
/// visual captures use it.
/// </summary>
public static float DpiX
{
	get
	{
		GetDpi();
		return m_nDpiX;
	}
}

public static float DpiY
{
	get
	{
		GetDpi();
		return m_nDpiY;
	}
}
#endregion

#region Private Static Variables
private const uint SHGFI_ICON = 0x000000100;     // get icon
private const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
private const uint SHGFI_SMALLICON = 0x000000001;     // get small icon

/// <summary>
/// Set once by GetDpi; guards the two DPI fields.
/// </summary>
private static bool m_bGetDpi = false;
private static float m_nDpiX = 96.0f;
private static float m_nDpiY = 96.0f;

/// <summary>
/// 4x4 thresholds in the 0..1 brightness range, read as m_oThresholdMap[column % 4][row % 4] by the
/// dithering converter.
/// </summary>
private static float[][] m_oThresholdMap =
{
	new float[] { 0.05882353f, 0.5294118f,  0.1764706f,  0.64705884f },
	new float[] { 0.7647059f,  0.29411766f, 0.88235295f, 0.4117647f },
	new float[] { 0.23529412f, 0.7058824f,  0.11764706f, 0.5882353f },
	new float[] { 0.9411765f,  0.47058824f, 0.8235294f,  0.3529412f }
};
#endregion

#region Nested Types
/// <summary>
/// Limits used for tiling and the GDI handle check in BitmapSourceFromBrush.
/// </summary>
private static class PrivateConst
{
	/// <summary>
	/// Largest tile edge in pixels before a brush render is split.
	/// </summary>
	public const int BrushRenderMaxSize = 2048;
	/// <summary>
	/// GDI handle quota used when the registry value cannot be read.
	/// </summary>
	public const int GdiDefaultUpperLimit = 10000;
}
#endregion

/// <summary>
/// Result of GetImageFileType and input to SaveImageFile, which writes every value but Unknown.
/// </summary>
public enum ImageTypes
{
	Bmp = 0,
	Gif = 1,
	Jpeg = 2,
	Png = 3,
	Tif = 4,
	Unknown = 5,
}
#region [ SHGetFileInfo Flags & Struct ]

/// <summary>
/// Layout filled by SHGFI_ICON-style calls. The field order and the fixed string lengths of 260 and
/// 80 characters set the marshalled size that GetSmallIcon passes as cbSizeFileInfo.
/// </summary>
public struct SHFILEINFO
{
	public IntPtr hIcon;//  handle to the icon that represents the file
	public IntPtr iIcon; //  index of the icon image within the system image list
	public uint dwAttributes; //  Windows file attributes
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
	public string szDisplayName; //  display name of the file
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
	public string szTypeName; //  file type
}

/// <summary>
/// Shell Object の ICON 取得に使用する SHGetFileInfo Function の uFlags パラメータ指定値。
/// </summary>
public enum ShellFileInfoFlags : int
{
	/// SHGFI_ICON フラグ＝ Object の Icon を取得する。
	SHGFI_ICON = 0x000000100,
	/// <summary>
	/// Only SHGFI_ICON and SHGFI_SMALLICON are combined in this file, in GetSmallIcon.
	/// </summary>
	SHGFI_DISPLAYNAME = 0x000000200,
	SHGFI_TYPENAME = 0x000000400,
	SHGFI_ATTRIBUTES = 0x000000800,
	SHGFI_ICONLOCATION = 0x000001000,
	SHGFI_EXETYPE = 0x000002000,
	SHGFI_SYSICONINDEX = 0x000004000,
	SHGFI_LINKOVERLAY = 0x000008000,
	SHGFI_SELECTED = 0x000010000,
	SHGFI_ATTR_SPECIFIED = 0x000020000,
	SHGFI_LARGEICON = 0x000000000,
	SHGFI_SMALLICON = 0x000000001,
	SHGFI_OPENICON = 0x000000002,
	SHGFI_SHELLICONSIZE = 0x000000004,
	SHGFI_PIDL = 0x000000008,
	SHGFI_USEFILEATTRIBUTES = 0x000000010,
}

#endregion

}
}
