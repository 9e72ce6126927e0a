using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace LanbeVo.Designer.Drawing
{
	/// <summary>
	/// TELRIVIA QR Code Library (BCD32.DLL) Wrapper
	/// </summary>
	public class QRSymbol
	{
		#region "Constants"

		/// <summary>
		/// Encryption Key Buffer Size
		/// </summary>
		private const int SQRC_KEY_BUF_SIZE = 16;

		#endregion

		#region "Public Types"

		/// <summary>
		/// Symbol Type
		/// </summary>
		public enum SymbolTypes
		{
			/// <summary>
			/// QR Code Model 1
			/// </summary>
			QR1 = 0,

			/// <summary>
			/// QR Code Model 2
			/// </summary>
			QR2 = 1,

			/// <summary>
			/// Micro QR Code
			/// </summary>
			MicroQR = 3,

			/// <summary>
			/// QR Code with GS1 DataBar
			/// </summary>
			GS1QR = 4,

			/// <summary>
			/// Security QR Code
			/// </summary>
			SecurityQR = 2
		}

		/// <summary>
		/// Error Correction Level
		/// </summary>
		public enum ErrorCorrectionLevelTypes
		{
			/// <summary>
			/// Error Correction Level L (7%)
			/// </summary>
			L7 = 1,

			/// <summary>
			/// Error Correction Level M (15%)
			/// </summary>
			M15 = 2,

			/// <summary>
			/// Error Correction Level Q (25%)
			/// </summary>
			Q25 = 3,

			/// <summary>
			/// Error Correction Level H (30%)
			/// </summary>
			H30 = 4
		}

		/// <summary>
		/// Input Mode Auto Set Mat
		/// </summary>
		public enum ModeTypes
		{
			/// <summary>
			/// Auto
			/// </summary>
			Auto = 0,

			/// <summary>
			/// Numeric
			/// </summary>
			Numeric = 1,

			/// <summary>
			/// Alphanumeric
			/// </summary>
			AlphaNumeric = 2,

			/// <summary>
			/// 8bit_Multibyte
			/// </summary>
			Multibyte = 3,

			/// <summary>
			/// 8bit_Binary
			/// </summary>
			Binary = 4
		}

		#endregion

		#region "QR Structures"

		/// <summary>
		/// QR Structure
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct QRS
		{
			/// <summary>
			/// Error Correction Level
			/// </summary>
			public short Ecc;
			/// <summary>
			/// Size Revision Rate
			/// </summary>
			public short Rmd;
			/// <summary>
			/// Cell Size
			/// </summary>
			public short Cel;
			/// <summary>
			/// Dark Cell Inversion ON/OFF
			/// </summary>
			public short Did;
			/// <summary>
			/// Dark Cell Transparent ON/OFF
			/// </summary>
			public short Didt;
			/// <summary>
			/// Parity Specification
			/// </summary>
			public short Parity;
			/// <summary>
			/// Input Mode Auto Set Mat
			/// </summary>
			public short Md;
			/// <summary>
			/// Input Mode
			/// </summary>
			public short InputMode;
			/// <summary>
			/// Model Number
			/// </summary>
			public short Modle;
			/// <summary>
			/// Model Number
			/// </summary>
			public short Version;
			/// <summary>
			/// Model Number
			/// </summary>
			public short dVersion;
			/// <summary>
			/// Input Data Pointer
			/// </summary>
			public unsafe Byte* dtp;
			/// <summary>
			/// Number of Format Data Characters
			/// </summary>
			public short len;
			/// <summary>
			/// 0 = Normal Mode / 1 = Security Mode
			/// </summary>
			public short SQRMode;
			/// <summary>
			/// Authentication Key
			/// </summary>
			public unsafe fixed byte EncryptionKey[SQRC_KEY_BUF_SIZE];
			/// <summary>
			/// Pointer to Encryption Data
			/// </summary>
			public unsafe Byte* Encryption_dtp;
			/// <summary>
			/// Size of Encrypted Data
			/// </summary>
			public short Encryption_dt_len;
		}

		/// <summary>
		/// RSIZE Structure
		/// </summary>
		private struct RSIZE
		{
			/// <summary>
			/// Module Length (LSB Orientation）
			/// </summary>
			public short width;
			/// <summary>
			/// Module Length (MSB Orientation）
			/// </summary>
			public short height;
		}

		#endregion

		#region "Import Functions"

		/// <summary>
		/// Generates a barcode from input data and outputs (x, y) required by the user as bitmap data.
		/// </summary>
		/// <param name="hDC">Handle to Device Context</param>
		/// <param name="qr">QRS Structure Object</param>
		/// <param name="rs">RSIZE Structure Object</param>
		/// <returns>
		/// The following values are possible as a result of the call operation.
		/// 1: Succeed
		/// -1: Parameter Error
		/// -2: Version Number Error
		/// -3: Creating Data Between Digit Error
		/// </returns>
		[DllImport("BCD32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		private static extern short QR_Encode(
			IntPtr hDC,
			ref QRS qr,
			ref RSIZE rs);

		#endregion

		#region "Private Variables"

		/// <summary>
		/// Lock Object
		/// </summary>
		static object m_oLockObject = new object();

		/// <summary>
		/// Symbol Type
		/// </summary>
		private SymbolTypes mSymbolType = 0;

		/// <summary>
		/// Error Correction Level
		/// </summary>
		private ErrorCorrectionLevelTypes mErrorCorrectionLevel = 0;

		/// <summary>
		/// Input Mode Auto Set Mat
		/// </summary>
		private ModeTypes mMode = 0;

		/// <summary>
		/// Input Data
		/// </summary>
		private Byte[] mData = null;

		/// <summary>
		/// Encryption Key
		/// </summary>
		private Byte[] mEncryptionKey = null;

		/// <summary>
		/// Encrytion Data
		/// </summary>
		private Byte[] mEncryptionData = null;

		/// <summary>
		/// Cell Size (Draw)
		/// </summary>
		private int mCellSize = 0;

		/// <summary>
		/// Model Number (Draw)
		/// </summary>
		private int mVersion = 0;

		/// <summary>
		/// Symbol Bitmap
		/// </summary>
		private Bitmap mSymbolBitmap = null;

		#endregion "Private Variables"

		#region "Public Properties"

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="symbolType">Symbol Type</param>
		/// <param name="errorCorrectionLevel">Error Correction Level</param>
		/// <param name="mode">Input Mode Auto Set Mat</param>
		/// <param name="data">Input Data</param>
		/// <param name="encryptionKey">Encryption Key</param>
		/// <param name="encryptionData">Encrytion Data</param>
		public QRSymbol(
			SymbolTypes symbolType,
			ErrorCorrectionLevelTypes errorCorrectionLevel,
			ModeTypes mode,
			Byte[] data,
			Byte[] encryptionKey,
			Byte[] encryptionData)
		{
			// Symbol Type
			this.mSymbolType = symbolType;

			// Error Correction Level
			this.mErrorCorrectionLevel = errorCorrectionLevel;

			// Input Mode Auto Set Mat
			this.mMode = mode;

			// Input Data
			this.mData = data;
			// A null argument becomes an empty array, so later code can read Length without a null
			// check.
			if ((this.mData == null) == true)
			{
				this.mData = new Byte[0];
			}

			// Encryption Key
			this.mEncryptionKey = encryptionKey;
			// A null key becomes empty; for SecurityQR the length test below then throws, because
			// 0 is not 16.
			if ((this.mEncryptionKey == null) == true)
			{
				this.mEncryptionKey = new Byte[0];
			}

			// Encrytion Data
			this.mEncryptionData = encryptionData;
			// A null encryption payload becomes empty and is later swapped for a one-byte buffer
			// before pinning.
			if ((this.mEncryptionData == null) == true)
			{
				this.mEncryptionData = new Byte[0];
			}
		}

		/// <summary>
		/// Symbol Type
		/// </summary>
		public SymbolTypes SymbolType
		{
			get
			{
				return this.mSymbolType;
			}
		}

		/// <summary>
		/// Error Correction Level
		/// </summary>
		public ErrorCorrectionLevelTypes ErrorCorrectionLevel
		{
			get
			{
				return this.mErrorCorrectionLevel;
			}
		}

		/// <summary>
		/// Input Mode Auto Set Mat
		/// </summary>
		public ModeTypes Mode
		{
			get
			{
				return this.mMode;
			}
		}

		/// <summary>
		/// Input Data
		/// </summary>
		/// <remarks>
		/// SymbolType = GS1QR は、バーコードで指定した値が変わることがあります。
		/// </remarks>
		public Byte[] Data
		{
			get
			{
				return this.mData;
			}
		}

		/// <summary>
		/// Encryption Key
		/// </summary>
		public Byte[] EncryptionKey
		{
			get
			{
				return this.mEncryptionKey;
			}
		}

		/// <summary>
		/// Encrytion Data
		/// </summary>
		public Byte[] EncryptionData
		{
			get
			{
				return this.mEncryptionData;
			}
		}

		/// <summary>
		/// Cell Size (Draw)
		/// </summary>
		public int CellSize
		{
			get
			{
				return this.mCellSize;
			}
		}

		/// <summary>
		/// Model Number (Draw)
		/// </summary>
		public int Version
		{
			get
			{
				return this.mVersion;
			}
		}

		#endregion

		#region "Public Methods"

		/// <summary>
		/// 指定した大きさに最適化します。
		/// </summary>
		/// <param name="size">大きさ</param>
		/// <returns>成功時は True が返ります。</returns>
		public bool OptimizeSize(System.Drawing.Size size)
		{
			// バーコードを作成します。
			System.Drawing.Size szBarcodeSize = this.Draw(0, size, null, Color.Black, this.mVersion);

			// 作成できたかを返します。
			bool blnRet = !(szBarcodeSize.IsEmpty);
			// Size 0 is passed as the cell size, so the fitting path in the core Draw runs with no
			// Graphics and only builds the cached bitmap.
			return blnRet;
		}

		/// <summary>
		/// 指定したセルサイズの描画時の大きさを返します。
		/// </summary>
		/// <param name="cellSize">セルサイズ</param>
		/// <param name="version">型番</param>
		/// <returns>描画時の大きさ</returns>
		public System.Drawing.Size GetDrawingSize(
			int cellSize,
			int version)
		{
			// セルサイズが指定されていない場合は、空を返す。
			if ((cellSize <= 0) == true)
			{
				// A zero or negative cell size would route into the fitting path, so it is refused
				// here.
				return System.Drawing.Size.Empty;
			}

			// 描画時の大きさを返します。
			System.Drawing.Size szDrawingSize = this.Draw(cellSize, System.Drawing.Size.Empty, null, Color.Black, version);
			return szDrawingSize;
		}

		/// <summary>
		/// バーコードを描画します。
		/// </summary>
		/// <param name="cellSize">セルサイズ</param>
		/// <param name="g">描画の行われる Graphics オブジェクト</param>
		/// <param name="foreColor">前景色</param>
		/// <param name="version">型番</param>
		/// <returns>成功時は True が返ります。</returns>
		public bool Draw(
			int cellSize,
			Graphics g,
			Color foreColor,
			int version)
		{
			// セルサイズが指定されていない場合は、失敗
			if ((cellSize <= 0) == true)
			{
				return false;
			}

			// バーコードを描画します。
			System.Drawing.Size szBarcodeSize = this.Draw(cellSize, System.Drawing.Size.Empty, g, foreColor, version);

			// 描画できたかを返します。
			bool blnRet = !(szBarcodeSize.IsEmpty);
			return blnRet;
		}

		/// <summary>
		/// 指定したセルサイズに一致する型番を探し、描画します。
		/// </summary>
		/// <param name="cellSize">セルサイズ</param>
		/// <param name="size">最大サイズ</param>
		/// <param name="g">描画の行われる Graphics オブジェクト</param>
		/// <param name="foreColor">前景色</param>
		/// <param name="version">型番</param>
		/// <returns>描画時の大きさ (描画に失敗時は、Size.Empty が返ります。)</returns>
		private System.Drawing.Size Draw(
			int cellSize,
			System.Drawing.Size size,
			Graphics g,
			Color foreColor,
			int version)
		{
			// Stays empty unless a bitmap is built or already cached, and is returned as the
			// failure value.
			System.Drawing.Size szDrawingSize = System.Drawing.Size.Empty;
			// One static lock serialises every instance, so all native encode calls and cache
			// changes run one at a time.
			lock ((m_oLockObject))
			{
				// Clear Symbol Bitmap
				if ((cellSize <= 0) == true)
				{
					// A fitting request always rebuilds the bitmap, because its cell size is
					// worked out from the bitmap itself.
					this.mSymbolBitmap = null;
				}
				else
				{
					// The cached bitmap is reused only when both the cell size and the version
					// match the last draw.
					if ((cellSize == this.mCellSize) == false)
					{
						this.mSymbolBitmap = null;
					}
					else
					{
						if ((version == this.mVersion) == false)
						{
							this.mSymbolBitmap = null;
						}
					}
				}
				// The native call always gets at least 1 as the cell size, even while fitting.
				this.mCellSize = Math.Max(1, cellSize);
				this.mVersion = version;

				// Create Symbol Bitmap
				if ((this.mSymbolBitmap == null) == true)
				{
					// Get Drawing Size
					using (Bitmap bmp = new Bitmap(1, 1, PixelFormat.Format24bppRgb))
					{
						using (Graphics bmpGraphics = System.Drawing.Graphics.FromImage(bmp))
						{
							// First pass on a 1x1 bitmap only asks the library for the symbol
							// size, which sets the size of the real bitmap.
							szDrawingSize = this.Draw(this.mCellSize, bmpGraphics, this.mVersion);
						}
					}
					// The early return leaves mSymbolBitmap null, so the next call tries again.
					if ((szDrawingSize.IsEmpty) == true)
					{
						return System.Drawing.Size.Empty;
					}

					// Create Symbol Bitmap
					this.mSymbolBitmap = new Bitmap(szDrawingSize.Width, szDrawingSize.Height, PixelFormat.Format24bppRgb);
					using (Graphics bmpGraphics = System.Drawing.Graphics.FromImage(this.mSymbolBitmap))
					{
						// Second pass renders into a bitmap of exactly the measured size.
						szDrawingSize = this.Draw(this.mCellSize, bmpGraphics, this.mVersion);
					}
					if ((szDrawingSize.IsEmpty) == true)
					{
						this.mSymbolBitmap = null;
						return System.Drawing.Size.Empty;
					}
				}

				// Draw
				if ((g != null) == true)
				{
					// White is remapped to transparent and black to foreColor, so the library's
					// black-on-white output takes the caller's colour over any background.
					ImageAttributes ia = new ImageAttributes();
					ColorMap cmBack = new ColorMap();
					cmBack.OldColor = System.Drawing.Color.White;
					cmBack.NewColor = System.Drawing.Color.Transparent;
					ColorMap cmFore = new ColorMap();
					cmFore.OldColor = System.Drawing.Color.Black;
					cmFore.NewColor = foreColor;
					ColorMap[] colorMap = { cmBack, cmFore };
					ia.SetRemapTable(colorMap, ColorAdjustType.Bitmap);
					Rectangle rect = new Rectangle(0, 0, mSymbolBitmap.Width, mSymbolBitmap.Height);
					g.DrawImage(mSymbolBitmap, rect, 0, 0, mSymbolBitmap.Width, mSymbolBitmap.Height, GraphicsUnit.Pixel, ia);
				}
				if ((cellSize <= 0) == true)
				{
					// Fitting cell size is the whole number of times the symbol fits in the area.
					// Example: a 200x150 area with a 21x21 bitmap gives min(9, 7) = 7.
					cellSize = Math.Min(size.Width / mSymbolBitmap.Width, size.Height / mSymbolBitmap.Height);
					// At least 1, even when the area is smaller than the symbol.
					cellSize = Math.Max(1, cellSize);
				}
				// This is the size at the cell size used for rendering, not the fitted size worked
				// out above.
				szDrawingSize = mSymbolBitmap.Size;

				// Clear Symbol Bitmap
				if ((mCellSize != cellSize) == true)
				{
					// When the fitted size differs, it is stored and the cache is dropped, so the
					// next draw at that size renders again.
					mCellSize = cellSize;
					mSymbolBitmap = null;
				}
			}

			// 戻り値を返します。
			return szDrawingSize;
		}

		/// <summary>
		/// 指定したセルサイズにあった型番を探す
		/// </summary>
		/// <param name="cellSize">セルサイズ</param>
		/// <param name="g">描画の行われる Graphics オブジェクト</param>
		/// <param name="version">型番</param>
		/// <returns>描画時の大きさ (描画に失敗時は、Size.Empty が返る)</returns>
		[HandleProcessCorruptedStateExceptions]
		private unsafe Size Draw(
			int cellSize,
			Graphics g,
			int version)
		{
			// Private Values
			QRS qrs = new QRS();
			// A placeholder so that mData is never set to null when the symbol type is not GS1QR.
			byte[] gs1Data = new Byte[1];

			// パラメータの設定
			// Error Correction Level
			qrs.Ecc = (short)this.mErrorCorrectionLevel;
			// Size Revision Rate
			qrs.Rmd = 0;
			// Cell Size
			qrs.Cel = (short)(cellSize);
			// Dark Cell Inversion ON/OFF
			qrs.Did = 0;
			// Dark Cell Transparent ON/OFF
			qrs.Didt = 0;
			// Parity Specification
			qrs.Parity = 0;

			// パラメータの設定
			// Input Mode
			switch (this.mMode)
			{
				case ModeTypes.Auto:
					// Auto
					qrs.Md = 0;
					qrs.InputMode = 0;
					break;
				case ModeTypes.Numeric:
					// Numeric
					qrs.Md = 1;
					qrs.InputMode = 1;
					break;
				case ModeTypes.AlphaNumeric:
					// Alphanumeric
					qrs.Md = 1;
					qrs.InputMode = 2;
					break;
				case ModeTypes.Multibyte:
					// 8bit_Multibyte
					qrs.Md = 1;
					qrs.InputMode = 3;
					break;
				case ModeTypes.Binary:
					// 8bit_Binary
					qrs.Md = 1;
					qrs.InputMode = 4;
					break;
			}

			// パラメータの設定
			// Symbol Type
			switch (this.mSymbolType)
			{
				case SymbolTypes.QR1:
					// QR Code Model 1
					qrs.Modle = 1;
					qrs.SQRMode = 0;
					break;
				case SymbolTypes.QR2:
					// QR Code Model 2
					qrs.Modle = 2;
					qrs.SQRMode = 0;
					break;
				case SymbolTypes.SecurityQR:
					// Security QR Code
					qrs.Modle = 2;
					qrs.SQRMode = 1;
					break;
				case SymbolTypes.MicroQR:
					// Micro QR Code
					qrs.Modle = 3;
					qrs.SQRMode = 0;
					break;
				case SymbolTypes.GS1QR:
					// QR Code with GS1 DataBar
					qrs.Modle = 4;
					qrs.SQRMode = 0;
					break;
				default:
					// Any other value cast to the enum stops the call before a device context is
					// taken.
					throw new System.InvalidOperationException();
			}

			// パラメータの設定
			// Model Number
			qrs.Version = (short)(version);
			qrs.dVersion = 0;

			// パラメータの設定
			// SQRC Authentication Key.
			if ((qrs.SQRMode == 1) == true)
			{
				// Security mode needs a key of exactly 16 bytes to fill the fixed buffer; any
				// other length throws.
				if ((this.mEncryptionKey.Length == SQRC_KEY_BUF_SIZE) == true)
				{
					for (int index = 0; index < SQRC_KEY_BUF_SIZE; index++)
					{
						qrs.EncryptionKey[index] = this.mEncryptionKey[index];
					}
				}
				else
				{
					throw new System.InvalidOperationException();
				}
			}
			else
			{
				// Outside security mode the key buffer is zeroed, so no old bytes reach the
				// library.
				for (int index = 0; index < SQRC_KEY_BUF_SIZE; index++)
				{
					qrs.EncryptionKey[index] = 0;
				}
			}

			// 戻り値
			Size szImageSize = new Size();

			// QRコードの作成
			IntPtr hDc = g.GetHdc();
			try
			{
				// パラメータの設定
				Byte[] dtp = this.mData;
				// Empty input is given a one-byte buffer so that fixed yields a pointer, but len
				// below still reports 0.
				if ((dtp.Length <= 0) == true)
				{
					dtp = new byte[1];
					dtp[0] = 0;
				}
				Byte[] encryption_dtp = this.mEncryptionData;
				if ((encryption_dtp.Length <= 0) == true)
				{
					encryption_dtp = new byte[1];
					encryption_dtp[0] = 0;
				}

				// パラメータの設定 
				if ((this.mSymbolType == SymbolTypes.GS1QR) == true)
				{
					// The input bytes are copied before the call, so the library's changes to GS1
					// data are read back from this copy.
					gs1Data = new Byte[dtp.Length];
					System.Array.Copy(dtp, gs1Data, dtp.Length);
				}

				// Both buffers stay pinned only inside this block, so the library must not keep
				// the pointers after it returns.
				fixed (byte* pdtp = dtp, pencryption_dtp = encryption_dtp)
				{
					// Input Data Pointer
					qrs.dtp = pdtp;
					// Number of Format Data Characters
					qrs.len = (short)this.mData.Length;
					if ((qrs.SQRMode == 1) == true)
					{
						// 0 = Normal Mode / 1 = Security Mode
						// Pointer to Encryption Data
						qrs.Encryption_dtp = pencryption_dtp;
						// Size of Encrypted Data
						qrs.Encryption_dt_len = (short)this.mEncryptionData.Length;
					}
					else
					{
						// 0 = Normal Mode / 1 = Security Mode
						// Pointer to Encryption Data
						qrs.Encryption_dtp = null;
						// Size of Encrypted Data
						qrs.Encryption_dt_len = 0;
					}

					// Execute: BCD32.DLL
					//    1: Succeed
					//    -1: Parameter Error
					//    -2: Version Number Error
					//    -3: Creating Data Between Digit Error
					short nRet= 0;
                    RSIZE rSize = new RSIZE();

                    // Guard before the native call; a null data pointer is reported as a parameter
                    // error.
                    if (pdtp == null)
                    {
                        nRet = -1;
                    }
                    else
                    {
                        try
                        {
                            // HandleProcessCorruptedStateExceptions lets this catch also take
                            // access violations raised inside the library.
                            nRet = QR_Encode(hDc, ref qrs, ref rSize);
                        }
                        catch
                        {
                            nRet = -1;
                        }

                        // With a fixed version requested, the version chosen by the library in
                        // dVersion becomes the stored version.
                        if ((version != 0) == true)
                        {
                            if ((version != qrs.dVersion) == true)
                            {
                                this.mVersion = qrs.dVersion;
                            }
                        }
                    }

					// strDataの反映
					if ((this.mSymbolType == SymbolTypes.GS1QR) == true)
					{
						// For GS1QR the stored input data is replaced by the buffer copied before
						// the call.
						this.mData = gs1Data;
					}

					// Success?
					if ((nRet == 1) == true)
					{
						// A size is returned only when the library returns 1; any other code
						// leaves the size empty, which callers treat as failure.
						szImageSize.Width = rSize.width;
						szImageSize.Height = rSize.height;
					}
				}

			}
			finally
			{
				// Always runs, so the device context is given back even when the library call
				// fails.
				g.ReleaseHdc(hDc);
			}

			// Return
			return szImageSize;
		}

		#endregion
	}
}
