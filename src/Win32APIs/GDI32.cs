/*
 * Declares the gdi32.dll structures, constants and functions needed to enumerate fonts, create a
 * font, measure and draw text in a device context, and copy pixels between contexts with scaling.
 * The structs mirror the native layouts field for field, so field order, widths and inline array
 * sizes must not change. Each enum carries only one or two native constants and is typed to the
 * native field width. The usual GDI order is: create a memory context, select a font from
 * CreateFont into it, set the mapping mode, background mode and text colour, draw with TextOut,
 * then copy with StretchBlt. Afterwards, select the old objects back and release the font with
 * DeleteObject and the context with DeleteDC.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRIVIA.MLV5.Win32APIs
{
    /// <summary>
    /// gdi32.dll の宣言 (Windows の宣言どおり。Windows 上でのみ動作します)
    /// </summary>
    public static class GDI32
    {
        #region 構造体

        /// <summary>LOGFONTW</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class LOGFONT
        {
            /// <summary>
            /// A negative height requests a character height, a positive one a cell height and zero
            /// a default size, all in logical units of the context.
            /// </summary>
            public int lfHeight;
            public int lfWidth;
            public int lfEscapement;
            public int lfOrientation;
            /// <summary>
            /// Backed by int to match the native LONG lfWeight; weights run from 0 to 1000.
            /// </summary>
            public FontWeight lfWeight;
            /// <summary>
            /// LOGFONTW stores italic, underline and strike-out as single bytes; marshaling each
            /// bool as one byte keeps every later field at its native offset.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public bool lfItalic;
            [MarshalAs(UnmanagedType.U1)]
            public bool lfUnderline;
            [MarshalAs(UnmanagedType.U1)]
            public bool lfStrikeOut;
            /// <summary>
            /// This charset and the next four enums are byte-backed, so each takes exactly one byte
            /// like the native BYTE fields.
            /// </summary>
            public LogFontCharSet lfCharSet;
            public FontPrecision lfOutPrecision;
            public FontClipPrecision lfClipPrecision;
            public FontQuality lfQuality;
            public FontPitchAndFamily lfPitchAndFamily;
            /// <summary>
            /// An inline buffer of 32 UTF-16 units; the marshaler writes a terminating null, so a
            /// name longer than 31 characters is cut off.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string lfFaceName;
        }

        /// <summary>ENUMLOGFONTEXW</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ENUMLOGFONTEX
        {
            /// <summary>
            /// The whole LOGFONTW sits inline at the start, followed by the full name (64 units)
            /// and the style and script (32 units each).
            /// </summary>
            public LOGFONT elfLogFont;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string elfFullName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string elfStyle;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string elfScript;
        }

        /// <summary>TEXTMETRICW</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct TEXTMETRIC
        {
            public int tmHeight;
            public int tmAscent;
            public int tmDescent;
            public int tmInternalLeading;
            public int tmExternalLeading;
            public int tmAveCharWidth;
            public int tmMaxCharWidth;
            public int tmWeight;
            public int tmOverhang;
            public int tmDigitizedAspectX;
            public int tmDigitizedAspectY;
            /// <summary>
            /// With CharSet.Unicode these char fields marshal as two-byte WCHARs; one-byte chars
            /// would misalign every byte field after them.
            /// </summary>
            public char tmFirstChar;
            public char tmLastChar;
            public char tmDefaultChar;
            public char tmBreakChar;
            public byte tmItalic;
            public byte tmUnderlined;
            public byte tmStruckOut;
            public byte tmPitchAndFamily;
            public byte tmCharSet;
        }

        /// <summary>NEWTEXTMETRICW</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NEWTEXTMETRIC
        {
            public int tmHeight;
            public int tmAscent;
            public int tmDescent;
            public int tmInternalLeading;
            public int tmExternalLeading;
            public int tmAveCharWidth;
            public int tmMaxCharWidth;
            public int tmWeight;
            public int tmOverhang;
            public int tmDigitizedAspectX;
            public int tmDigitizedAspectY;
            public char tmFirstChar;
            public char tmLastChar;
            public char tmDefaultChar;
            public char tmBreakChar;
            public byte tmItalic;
            public byte tmUnderlined;
            public byte tmStruckOut;
            public byte tmPitchAndFamily;
            public byte tmCharSet;
            /// <summary>
            /// These fields follow the TEXTMETRICW-shaped prefix; ntmSizeEM is the em-square size,
            /// and ntmCellHeight and ntmAvgWidth are measured in the same design units.
            /// </summary>
            public uint ntmFlags;
            public uint ntmSizeEM;
            public uint ntmCellHeight;
            public uint ntmAvgWidth;
        }

        /// <summary>FONTSIGNATURE</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FONTSIGNATURE
        {
            /// <summary>
            /// Four 32-bit words of Unicode-subset bits and two of code-page bits, stored inline
            /// rather than as pointers.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public uint[] fsUsb;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public uint[] fsCsb;
        }

        /// <summary>NEWTEXTMETRICEXW</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NEWTEXTMETRICEX
        {
            /// <summary>
            /// The native layout puts the font signature directly after the metrics, so these two
            /// fields must stay in this order.
            /// </summary>
            public NEWTEXTMETRIC ntmTm;
            public FONTSIGNATURE ntmFontSig;
        }

        /// <summary>SIZE</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct tagSIZE
        {
            /// <summary>
            /// Width and height in logical units, as filled in by GetTextExtentPoint32W.
            /// </summary>
            public int cx;
            public int cy;
        }

        /// <summary>
        /// EnumFontFamiliesEx で列挙されたフォント1件 (フェイス名と文字セットの組)
        /// </summary>
        public struct FontData
        {
            /// <summary>
            /// Collects the three values an EnumFontFamiliesEx callback receives into one value, so
            /// an entry can be kept after the callback returns.
            /// </summary>
            public ENUMLOGFONTEX LogFont;
            public NEWTEXTMETRICEX TextMetric;
            public uint FontType;
        }

        #endregion

        #region 列挙型

        /// <summary>フォントの太さ (FW_*)</summary>
        public enum FontWeight : int
        {
            FW_DONTCARE = 0,
            FW_NORMAL = 400,
        }

        /// <summary>文字セット (*_CHARSET)</summary>
        public enum LogFontCharSet : byte
        {
            /// <summary>
            /// In a LOGFONT passed to EnumFontFamiliesEx this enumerates faces in every character
            /// set, so one face can be reported once per charset.
            /// </summary>
            DEFAULT_CHARSET = 1,
        }

        /// <summary>出力精度 (OUT_*)</summary>
        public enum FontPrecision : byte
        {
            OUT_DEFAULT_PRECIS = 0,
        }

        /// <summary>クリッピング精度 (CLIP_*)</summary>
        public enum FontClipPrecision : byte
        {
            CLIP_DEFAULT_PRECIS = 0,
        }

        /// <summary>出力品質 (*_QUALITY)</summary>
        public enum FontQuality : byte
        {
            DEFAULT_QUALITY = 0,
            /// <summary>
            /// Fonts created with this quality draw glyphs without anti-aliasing.
            /// </summary>
            NONANTIALIASED_QUALITY = 3,
        }

        /// <summary>ピッチとファミリ</summary>
        public enum FontPitchAndFamily : byte
        {
            DEFAULT_PITCH = 0,
        }

        /// <summary>マッピングモード (MM_*)</summary>
        public enum MapMode : int
        {
            /// <summary>
            /// One logical unit equals one device pixel, and y grows downward.
            /// </summary>
            MM_TEXT = 1,
        }

        /// <summary>背景モード</summary>
        public enum BkMode : int
        {
            /// <summary>
            /// Text is drawn without filling its background, so existing pixels stay visible around
            /// the glyphs.
            /// </summary>
            TRANSPARENT = 1,
        }

        /// <summary>伸縮モード</summary>
        public enum StretchBltMode : int
        {
            /// <summary>
            /// When shrinking, dropped rows and columns are combined with AND, so black pixels on a
            /// white background survive the reduction.
            /// </summary>
            STRETCH_ANDSCANS = 1,
        }

        /// <summary>ラスタオペレーション</summary>
        public enum TernaryRasterOperations : uint
        {
            /// <summary>
            /// Copies source pixels to the destination unchanged.
            /// </summary>
            SRCCOPY = 0x00CC0020,
        }

        #endregion

        #region 関数

        /// <summary>EnumFontFamiliesEx のコールバック</summary>
        public delegate int EnumFontExDelegate(ref ENUMLOGFONTEX lpelfe, ref NEWTEXTMETRICEX lpntme, uint FontType, IntPtr lParam);

        /// <summary>
        /// lpLogfont must point to an unmanaged LOGFONT whose charset, face name and pitch select
        /// what is enumerated, and dwFlags must be zero. The callback returns nonzero to continue
        /// or zero to stop, and the last value it returns becomes this function's result.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "EnumFontFamiliesExW")]
        public static extern int EnumFontFamiliesEx(IntPtr hdc, IntPtr lpLogfont, EnumFontExDelegate lpProc, IntPtr lParam, uint dwFlags);

        /// <summary>
        /// pszFaceName must be a null-terminated UTF-16 buffer that is pinned for the call. The
        /// return value is a font handle, or zero on failure, and the font stays allocated until
        /// DeleteObject is called.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "CreateFontW", SetLastError = true)]
        public static extern unsafe IntPtr CreateFont(int cHeight, int cWidth, int cEscapement, int cOrientation, int cWeight,
            uint bItalic, uint bUnderline, uint bStrikeOut, uint iCharSet, uint iOutPrecision, uint iClipPrecision,
            uint iQuality, uint iPitchAndFamily, char* pszFaceName);

        /// <summary>
        /// Reports the font currently selected into hdc, so select the font before calling this.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetTextMetricsW", SetLastError = true)]
        public static extern bool GetTextMetrics(IntPtr hdc, out TEXTMETRIC lptm);

        /// <summary>
        /// c counts the UTF-16 units of lpString to measure; the result depends on the context's
        /// current font and mapping mode.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool GetTextExtentPoint32W(IntPtr hdc, string lpString, int c, out tagSIZE psizl);

        /// <summary>
        /// Draws exactly c UTF-16 units starting at lpString, so the buffer needs no terminating
        /// null; x and y are in logical units.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, EntryPoint = "TextOutW", SetLastError = true)]
        public static extern unsafe bool TextOut(IntPtr hdc, int x, int y, char* lpString, int c);

        /// <summary>
        /// Returns the object of the same kind that was selected before; select it back before
        /// deleting the new one.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool DeleteObject(IntPtr ho);

        /// <summary>
        /// Passing zero creates a memory context that is compatible with the screen.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern int SetMapMode(IntPtr hdc, int iMode);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern int SetBkMode(IntPtr hdc, int mode);

        /// <summary>
        /// color is a COLORREF laid out as 0x00BBGGRR, and the previous colour is returned.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern int SetTextColor(IntPtr hdc, int color);

        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern int SetStretchBltMode(IntPtr hdc, StretchBltMode mode);

        /// <summary>
        /// Scales the source rectangle to the destination rectangle, dropping or merging pixels
        /// according to the current stretch mode.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        public static extern bool StretchBlt(IntPtr hdcDest, int xDest, int yDest, int wDest, int hDest,
            IntPtr hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, TernaryRasterOperations rop);

        #endregion
    }
}
