/*
 * Provides static font helpers over GDI and System.Drawing. It lists the installed fonts once,
 * builds System.Drawing fonts from WPF style values, reads text metrics, measures text with GDI,
 * rescales font sizes for a printer head density, and computes rotated bounding boxes. The static
 * constructor fills allFontData through EnumFontFamiliesEx, which calls EnumFontFamExProc once per
 * enumerated font; GetAllGDIFonts and IsSupportCharset then read that list. The measuring methods
 * clone a LOGFONT, adjust it, create a GDI font from it, and select it into a device context.
 * After querying, they restore the old font and delete the new one, except
 * GetTextSizeGDIRefContext, which leaves its font with the caller.
 */
namespace TELRIVIA.MLV5
{
    using static TELRIVIA.MLV5.Win32APIs.GDI32;
    using TELRIVIA.MLV5.Win32APIs;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;
    using FontStyle = System.Drawing.FontStyle;
    using FontWeight = TELRIVIA.MLV5.Win32APIs.GDI32.FontWeight;
    using Point = System.Windows.Point;
    using Size = System.Windows.Size;

    public static class FontService
    {
        /// <summary>
        /// Filled once by the static constructor. GetAllGDIFonts returns this same list instance
        /// rather than a copy.
        /// </summary>
        private static List<FontData> allFontData = new List<FontData>();

        static FontService()
        {
            allFontData = new List<FontData>();
            // Graphics.FromHwnd with a zero handle gives a device context for the whole screen,
            // which is used only for font enumeration.
            Graphics screenGraphic = Graphics.FromHwnd(IntPtr.Zero);
            IntPtr hScreenDC = screenGraphic.GetHdc();
            IntPtr ptrLogFont = IntPtr.Zero;

            try
            {
                // create an empty logfont to enum all fonts
                LOGFONT lf = CreateLogFont("");

                // EnumFontFamiliesEx takes a pointer to the LOGFONT, so the structure is copied
                // into unmanaged memory. The empty face name with DEFAULT_CHARSET asks GDI to list
                // every face in every character set it supports.
                ptrLogFont = Marshal.AllocHGlobal(Marshal.SizeOf(lf));
                Marshal.StructureToPtr(lf, ptrLogFont, true);
                // One FontData entry is added per callback, so a face that supports several
                // character sets appears several times in allFontData.
                GDI32.EnumFontFamiliesEx(hScreenDC, ptrLogFont, new EnumFontExDelegate(EnumFontFamExProc), IntPtr.Zero, 0);
            }
            finally
            {
                // Cleanup frees the LOGFONT memory, releases the DC, and only then disposes the
                // Graphics it came from.
                if (ptrLogFont != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptrLogFont);
                }
                if (screenGraphic != null)
                {
                    if (hScreenDC != IntPtr.Zero)
                    {
                        screenGraphic.ReleaseHdc(hScreenDC);
                    }
                    screenGraphic.Dispose();
                    screenGraphic = null;
                }
            }
        }

        #region Public function
        /// <summary>
        /// 폰트명과 크기를 입력하여 인쇄, 출력 등을 위한 그래픽 폰트 구조체를 리턴 합니다.
        /// </summary>
        /// <param name="sFontFamily"></param>
        /// <param name="nFontSize"></param>
        /// <param name="eSizeUnit"></param>
        /// <param name="oFontStyle"></param>
        /// <param name="oFontWeight"></param>
        /// <param name="bUnderlineSpecified"></param>
        /// <param name="bStrikeThroughSpecified"></param>
        /// <param name="logFontCharSet"></param>
        /// <returns></returns>
        public static System.Drawing.Font GetDrawingFont(string sFontFamilySource, float nFontSize, System.Drawing.GraphicsUnit eSizeUnit, System.Windows.FontStyle oFontStyle, System.Windows.FontWeight oFontWeight, Boolean bUnderlineSpecified, Boolean bStrikeThroughSpecified, LogFontCharSet logFontCharSet)
        {
            // Maps the WPF style and weight to System.Drawing flags. Italic or Oblique becomes
            // Italic, and any OpenType weight above Regular (400) becomes Bold. For example,
            // Medium (500) and SemiBold (600) both become Bold, while Light (300) does not.
            // Underline and strike-through add their own flags, and the charset is passed as the
            // GDI charset byte.
            FontStyle nDrawStyle = FontStyle.Regular;

            //Font Style
            if (oFontStyle == System.Windows.FontStyles.Italic ||
                oFontStyle == System.Windows.FontStyles.Oblique)
            {
                nDrawStyle = nDrawStyle | FontStyle.Italic;
            }

            //FontWeight
            int nFontStyleInt = oFontWeight.ToOpenTypeWeight();
            int nBaseStyleInt = System.Windows.FontWeights.Regular.ToOpenTypeWeight();
            if (nBaseStyleInt < nFontStyleInt)
            {
                nDrawStyle = nDrawStyle | FontStyle.Bold;
            }

            //TextDecoration
            if (bUnderlineSpecified)
            {
                nDrawStyle = nDrawStyle | FontStyle.Underline;
            }

            if (bStrikeThroughSpecified)
            {
                nDrawStyle = nDrawStyle | FontStyle.Strikeout;
            }

            Font oDrawingFont = new System.Drawing.Font(sFontFamilySource, nFontSize, nDrawStyle, eSizeUnit, (byte)logFontCharSet);

            return oDrawingFont;
        }

        /// <summary>
        /// 폰트의 사이즈를 조사하기 위하여 폰트에 대한 텍스트 매트릭스를 반환합니다.
        /// 폰트의 Ascent/Descent 및 Internal Leading/Max Character Width 를 리턴 합니다.
        /// </summary>
        /// <param name="drawingFont"></param>
        /// <param name="isDrawGDI"></param>
        /// <returns></returns>
        public static TEXTMETRIC GetTextMetrics(System.Drawing.Font drawingFont, Boolean isDrawGDI = false)
        {
            // ToHfont creates a GDI font handle that this method owns. It is deleted in finally
            // once the metrics have been read, even if reading throws.
            IntPtr hFontSrc = drawingFont.ToHfont();

            try
            {
                return GetTextMetrics(hFontSrc, isDrawGDI);
            }
            finally
            {
                if (hFontSrc != IntPtr.Zero)
                {
                    GDI32.DeleteObject(hFontSrc);
                }
            }
        }

        /// <summary>
        /// 폰트의 사이즈를 조사하기 위하여 폰트에 대한 텍스트 매트릭스를 반환합니다. 
        /// 폰트의 Ascent/Descent 및 Internal Leading/Max Character Width 를 리턴 합니다.
        /// hFontSrc 은 조사하기 전에 SelectObject 을 거쳐서 조사 되며, 조사후에 원상 복구 됩니다.
        /// hFontSrc 은 호출하는 쪽에서 DeleteObject을 역시 호출 해 주어야 합니다.
        /// </summary>
        /// <param name="hFont"></param>
        /// <param name="bIsGDIFont"></param>
        /// <returns></returns>
        public static TEXTMETRIC GetTextMetrics(IntPtr hFont, Boolean bIsGDIFont)
        {
            // Measures on the DC of a 1x1 bitmap rather than the screen. If SelectObject or
            // GetTextMetrics fails, a font flagged as GDI-created throws WindowsFontGDIException.
            // Any other font throws a Win32Exception carrying the last Win32 error code.
            using (Bitmap oBitmap = new Bitmap(1, 1))
            using (Graphics oGraphics = Graphics.FromImage(oBitmap))
            {
                IntPtr hdc = IntPtr.Zero;
                IntPtr hOldFont = IntPtr.Zero;
                try
                {
                    hdc = oGraphics.GetHdc();

                    hOldFont = GDI32.SelectObject(hdc, hFont);
                    if (hOldFont == IntPtr.Zero)
                    {
                        if(bIsGDIFont)
                            throw new WindowsFontGDIException();

                        int nErrorCode = Marshal.GetLastWin32Error();
                        throw new System.ComponentModel.Win32Exception(nErrorCode);
                    }

                    TEXTMETRIC TextMetrics = new TEXTMETRIC();
                    bool bRes = GDI32.GetTextMetrics(hdc, out TextMetrics);
                    if (bRes == false)
                    {
                        if (bIsGDIFont)
                            throw new WindowsFontGDIException();

                        int nErrorCode = Marshal.GetLastWin32Error();
                        throw new System.ComponentModel.Win32Exception(nErrorCode);
                    }
                    return TextMetrics;
                }
                finally
                {
                    // Selects the previous font back into the DC before the DC is released, so the
                    // caller's hFont is no longer selected and can be deleted.
                    GDI32.SelectObject(hdc, hOldFont);
                    if (hdc != IntPtr.Zero)
                    {
                        oGraphics.ReleaseHdc(hdc);
                    }
                }
            }
        }

        /// <summary>
        /// 폰트의 텍스트 매트릭스 정보에서 폰트의 Average character size를 조사하여 리턴 합니다.
        ///  윗첨자 또는 아랫첨자는 문자의 평균 폭에 맞추어진다. 
        /// 첨자의 높이는 문자의 높이에서 내부 여유 공간을 뺀 것에 일정 백분율을 곱한 값으로 설정됩니다.
        /// 레이어드 출력의 국문폰트 상하 첨자 패턴은 위의 법칙이 아닌 특정한 폰트크기에 대하여 결정된 인터이비아 입니다.
        /// </summary>
        public static Size GetCharacterAverageSize(TEXTMETRIC tm)
        {
            // Divides the metrics by 10. For example, tmAveCharWidth 80, tmHeight 120 and
            // tmInternalLeading 20 give a Size of (8, 10).
            Size averageSize = new Size(tm.tmAveCharWidth / 10.0f,
                                            (tm.tmHeight - tm.tmInternalLeading) / 10.0f);

            return averageSize;
        }

        /// <summary>
        /// 본 모듈에 등록되어 있는 폰트들 정보를 가져옵니다.
        /// </summary>
        /// <returns></returns>
        public static List<FontData> GetAllGDIFonts()
        {
            return allFontData;
        }
        #endregion //Public function

        #region Private function

        /// <summary>
        /// Returning 1 (nonzero) tells GDI to keep enumerating, so every font is collected.
        /// </summary>
        public static int EnumFontFamExProc(ref ENUMLOGFONTEX lpelf, ref NEWTEXTMETRICEX lpntm, uint FontType, IntPtr lParam)
        {
            allFontData.Add(new FontData { LogFont = lpelf, TextMetric = lpntm, FontType = FontType });

            return 1;
        }

        /// <summary>
        /// Builds a LOGFONT with zero sizes and default weight, charset, precision, quality and
        /// pitch. Only the face name is set.
        /// </summary>
        private static LOGFONT CreateLogFont(string fontname)
        {
            return new LOGFONT
            {
                lfHeight = 0,
                lfWidth = 0,
                lfEscapement = 0,
                lfOrientation = 0,
                lfWeight = FontWeight.FW_DONTCARE,
                lfItalic = false,
                lfUnderline = false,
                lfStrikeOut = false,
                lfCharSet = LogFontCharSet.DEFAULT_CHARSET,
                lfOutPrecision = FontPrecision.OUT_DEFAULT_PRECIS,
                lfClipPrecision = FontClipPrecision.CLIP_DEFAULT_PRECIS,
                lfQuality = FontQuality.DEFAULT_QUALITY,
                lfPitchAndFamily = FontPitchAndFamily.DEFAULT_PITCH,
                lfFaceName = fontname
            };
        }

        /// <summary>
        /// Returns IntPtr.Zero without calling GDI when the face name is null or empty, so callers
        /// must check the handle. `fixed` pins the face-name string while its pointer is passed to
        /// CreateFont. The bool flags become 0 or 1, and the enum fields are narrowed to bytes.
        /// </summary>
        public static unsafe IntPtr CreateLogFont(LOGFONT oLogFont)
        {
            if (string.IsNullOrEmpty(oLogFont.lfFaceName))
            {
                return IntPtr.Zero;
            }

            fixed (char* pFaceName = oLogFont.lfFaceName)
            {
                IntPtr ptrHandle = GDI32.CreateFont(
                        oLogFont.lfHeight,
                        oLogFont.lfWidth,
                        oLogFont.lfEscapement,
                        oLogFont.lfOrientation,
                        (int)oLogFont.lfWeight,
                        (uint)(oLogFont.lfItalic?1:0),
                        (uint)(oLogFont.lfUnderline ? 1 : 0),
                        (uint)(oLogFont.lfStrikeOut ? 1 : 0),
                        (byte)oLogFont.lfCharSet,
                        (byte)oLogFont.lfOutPrecision,
                        (byte)oLogFont.lfClipPrecision,
                        (byte)oLogFont.lfQuality,
                        (byte)oLogFont.lfPitchAndFamily,
                        pFaceName);

                return ptrHandle;
            }
        }

        /// <summary>
        /// Copies every field into a new LOGFONT. The callers then change escapement, height, width
        /// or quality on the copy, while the caller's own LOGFONT keeps its values.
        /// </summary>
        public static LOGFONT CloneLogFont(LOGFONT oLogFont)
        {
            return new LOGFONT
            {
                lfHeight = oLogFont.lfHeight,
                lfWidth = oLogFont.lfWidth,
                lfEscapement = oLogFont.lfEscapement,
                lfOrientation = oLogFont.lfOrientation,
                lfWeight = oLogFont.lfWeight,
                lfItalic = oLogFont.lfItalic,
                lfUnderline = oLogFont.lfUnderline,
                lfStrikeOut = oLogFont.lfStrikeOut,
                lfCharSet = oLogFont.lfCharSet,
                lfOutPrecision = oLogFont.lfOutPrecision,
                lfClipPrecision = oLogFont.lfClipPrecision,
                lfQuality = oLogFont.lfQuality,
                lfPitchAndFamily = oLogFont.lfPitchAndFamily,
                lfFaceName = oLogFont.lfFaceName.Clone() as string
            };
        }

        /// <summary>
        /// Passes true as bIsGDIFont, so failures throw WindowsFontGDIException. A LOGFONT with an
        /// empty face name yields a zero handle, and SelectObject on it then fails.
        /// </summary>
        public static TEXTMETRIC GetTextMetricsGDI(LOGFONT oLogFont)
        {
            IntPtr hFont = IntPtr.Zero;

            try
            {
                LOGFONT fontDesired = CloneLogFont(oLogFont);
                hFont = CreateLogFont(fontDesired);
                return GetTextMetrics(hFont, true);
            }
            finally
            {
                if (hFont != IntPtr.Zero)
                {
                    GDI32.DeleteObject(hFont);
                }
            }
        }

        public static bool GetTextSizeGDI(MLV5.Controls.TextDrawingParam oParam, string text, bool bIsSetEscapement, bool bIsItalic, out tagSIZE oSize)
        {
            oSize.cx = 0;
            oSize.cy = 0;
            Graphics screenGraphic = null;
            IntPtr hScreenDC = IntPtr.Zero;
            IntPtr hFont = IntPtr.Zero;
            IntPtr hOldFont = IntPtr.Zero;

            try
            {
                screenGraphic = Graphics.FromHwnd(IntPtr.Zero);
                hScreenDC = screenGraphic.GetHdc();

                LOGFONT fontDesired = CloneLogFont(oParam.GdiLogfont);
                // Escapement is in tenths of a degree, so a FontAngle of 45 becomes 450. It is
                // applied only when bIsSetEscapement is set and the angle is positive; otherwise
                // it is 0.
                fontDesired.lfEscapement = bIsSetEscapement && oParam.FontAngle > 0 ? (int)(oParam.FontAngle * 10) : 0;
                // MLPROCompatible decides the sign of the head density passed in, which selects
                // the 3.75 or 4.19 divisor inside GetPrinterFontSizeGDI.
                fontDesired.lfHeight = GetPrinterFontSizeGDI(oParam.GdiLogfont.lfHeight, oParam.BaseFontHeight, oParam.MLPROCompatible ? oParam.PrinterDeviceDpm : -oParam.PrinterDeviceDpm);
                // A width of 0 is kept as 0 rather than scaled, leaving GDI to derive the width
                // from the height.
                fontDesired.lfWidth = oParam.GdiLogfont.lfWidth != 0 ? GetPrinterFontSizeGDI(oParam.GdiLogfont.lfWidth, oParam.BaseFontWidth, oParam.MLPROCompatible ? oParam.PrinterDeviceDpm : -oParam.PrinterDeviceDpm) : 0;
                fontDesired.lfQuality = FontQuality.NONANTIALIASED_QUALITY;
                hFont = CreateLogFont(fontDesired);

                if (hFont != IntPtr.Zero)
                {
                    hOldFont = GDI32.SelectObject(hScreenDC, hFont);
                    // If CreateLogFont returned zero, the method skips measuring and returns false
                    // at the end.
                    bool ret = GDI32.GetTextExtentPoint32W(hScreenDC, text, text.Length, out oSize);
                    if (ret)
                    {
                        if (bIsItalic && fontDesired.lfItalic)
                        {
                            double dItalicDegree = 70 * Const.PI / 180;
                            // Widens an italic measurement by cy × cos(70°), which is about 0.342
                            // × cy. For example, cy 50 adds 17 to cx. This happens only when the
                            // caller asks for it and the LOGFONT itself is italic.
                            oSize.cx = oSize.cx + (int)(oSize.cy * Math.Cos(dItalicDegree));
                        }
                    }
                    return ret;
                }
            }
            catch (Exception)
            {
                // Any exception is swallowed and the method returns false, unless
                // oParam.IsHandleException asks for it to be rethrown.
                if (oParam.IsHandleException)
                    throw;
            }
            finally
            {
                // The old font is restored before the created font is deleted, and the DC is
                // released before the Graphics is disposed.
                if (hFont != IntPtr.Zero)
                {
                    if (hOldFont != IntPtr.Zero)
                    {
                        GDI32.SelectObject(hScreenDC, hOldFont);
                    }
                    GDI32.DeleteObject(hFont);
                }
                if (screenGraphic != null)
                {
                    if (hScreenDC != IntPtr.Zero)
                    {
                        screenGraphic.ReleaseHdc(hScreenDC);
                    }
                    screenGraphic.Dispose();
                    screenGraphic = null;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the caller's DC and font handle. The font is created and selected only when
        /// refContext.FontHandle is zero, and it then stays in refContext for later calls. This
        /// method never deselects or deletes it, so that cleanup belongs to the caller. On later
        /// calls, fontDesired is only the unscaled clone, and here it is used just for the italic
        /// test.
        /// </summary>
        public static bool GetTextSizeGDIRefContext(ref GDIContext refContext, MLV5.Controls.TextDrawingParam oParam, string text, bool bIsSetEscapement, bool bIsItalic, out tagSIZE oSize)
        {
            oSize.cx = 0;
            oSize.cy = 0;
            IntPtr hScreenDC = IntPtr.Zero;

            try
            {
                hScreenDC = refContext.Hdc;

                if (hScreenDC != IntPtr.Zero)
                {
                    LOGFONT fontDesired = CloneLogFont(oParam.GdiLogfont);
                    if (refContext.FontHandle == IntPtr.Zero)
                    {
                        fontDesired.lfEscapement = bIsSetEscapement && oParam.FontAngle > 0 ? (int)(oParam.FontAngle * 10) : 0;
                        fontDesired.lfHeight = GetPrinterFontSizeGDI(oParam.GdiLogfont.lfHeight, oParam.BaseFontHeight, oParam.MLPROCompatible ? oParam.PrinterDeviceDpm : -oParam.PrinterDeviceDpm);
                        fontDesired.lfWidth = oParam.GdiLogfont.lfWidth != 0 ? GetPrinterFontSizeGDI(oParam.GdiLogfont.lfWidth, oParam.BaseFontWidth, oParam.MLPROCompatible ? oParam.PrinterDeviceDpm : -oParam.PrinterDeviceDpm) : 0;
                        fontDesired.lfQuality = FontQuality.NONANTIALIASED_QUALITY;
                        refContext.FontHandle = CreateLogFont(fontDesired);

                        GDI32.SelectObject(hScreenDC, refContext.FontHandle);
                    }

                    if (hScreenDC != IntPtr.Zero)
                    {
                        bool ret = GDI32.GetTextExtentPoint32W(hScreenDC, text, text.Length, out oSize);
                        if (ret)
                        {
                            if (bIsItalic && fontDesired.lfItalic)
                            {
                                double dItalicDegree = 70 * Const.PI / 180;
                                oSize.cx = oSize.cx + (int)(oSize.cy * Math.Cos(dItalicDegree));
                            }
                        }
                        return ret;
                    }
                }
            }
            catch (Exception)
            {
                if (oParam.IsHandleException)
                    throw;
            }

            return false;
        }

        /// <summary>
        /// Rescales a LOGFONT size for the printer, working in tenths of a point. Example: lfSize
        /// -16, baseSize 12, headDensity -8. The sign is -1, dBaseTSize is 120 and the divisor is
        /// 3.75. MulDiv(16, 72, 96) is 12, so dPrintSize is 120, which snaps to 120. lPointSize is
        /// (120 × 8) / 3.75 + 0.5, truncated to 256. MulDiv(256, 96, 72) is 341, /10 gives 34, and
        /// the sign makes the result -34.
        /// </summary>
        public static int GetPrinterFontSizeGDI(int lfSize, double baseSize, double headDensity)
        {
            long lSign = lfSize < 0 ? -1 : 1;
            double dBaseTSize = baseSize * 10; //요건 m_xpPFont에서 Export하는 것 => xpPFT.scHeight, xpPFT.scWidth
            double dSizeMulDensity = headDensity < 0 ? 3.75 : 4.19;
            double dPrintSize = Kernel32.MulDiv(Math.Abs(lfSize), 72, 96) * 10;//plxFFont_Height, plxFFont_Width
            // A computed size within 10 tenths (one point) of the base size is replaced by the
            // base size exactly.
            if (dPrintSize - 10 < dBaseTSize && dPrintSize + 10 > dBaseTSize)
                dPrintSize = dBaseTSize;
            Int64 lPointSize = (Int64)((dPrintSize * Math.Abs(headDensity)) / dSizeMulDensity + 0.5);
            int nSize = Kernel32.MulDiv((int)lPointSize, 96, 72) / 10 * (int)lSign;
            return nSize;
        }

        /// <summary>
        /// Returns the bounding box of a width × height rectangle rotated by angle degrees: width
        /// |w·cos| + |h·sin| and height |w·sin| + |h·cos|, each term truncated to int.
        /// angleLocation is where the rotated origin lands inside that box, chosen by quadrant.
        /// Example: 100 × 20 at 90° gives a box of 20 × 100 and a location of (0, 100). Angles of 0
        /// or below, or above 270, fall into the last branch.
        /// </summary>
        public static void GetSizeToAngleGDI(double angle, Size size, out Point angleLocation, out Size angleSize)
        {
            angleLocation = new Point(0, 0);
            angleSize = new Size(size.Width, size.Height);

            double dAngle = angle * Const.PI / 180.0;
            int nCos_W = (int)(size.Width * Math.Cos(dAngle));
            int nSin_H = (int)(size.Height * Math.Sin(dAngle));

            int nSin_W = (int)(size.Width * Math.Sin(dAngle));
            int nCos_H = (int)(size.Height * Math.Cos(dAngle));

            if (nSin_H >= 0 && nCos_W >= 0)
                angleSize.Width = nCos_W + nSin_H;
            else if (nSin_H < 0 && nCos_W >= 0)
                angleSize.Width = nCos_W - nSin_H;
            else if (nSin_H >= 0 && nCos_W < 0)
                angleSize.Width = -nCos_W + nSin_H;
            else
                angleSize.Width = -nCos_W - nSin_H;

            if (nCos_H >= 0 && nSin_W >= 0)
                angleSize.Height = nSin_W + nCos_H;
            else if (nCos_H < 0 && nSin_W >= 0)
                angleSize.Height = nSin_W - nCos_H;
            else if (nCos_H >= 0 && nSin_W < 0)
                angleSize.Height = -nSin_W + nCos_H;
            else
                angleSize.Height = -nSin_W - nCos_H;

            if (0 < angle && angle <= 90)
            {
                angleLocation = new Point(0, nSin_W);
            }
            else if (90 < angle && angle <= 180)
            {
                angleLocation = new Point(-nCos_W, angleSize.Height);
            }
            else if (180 < angle && angle <= 270)
            {
                angleLocation = new Point(angleSize.Width, -nCos_H);
            }
            else
            {
                angleLocation = new Point(-nSin_H, 0);
            }
        }

        /// <summary>
        /// 인쇄용 사이즈로 변환
        /// GDI는 인쇄시 프린터 출력 크기에 따라 정밀도 문제로, 그 전체 크기를 16dot 배로 인쇄하는것이 좋다.
        /// 이를 위하여 그 전체 좌표, 또는 방위각 어디에서 인쇄를 하여도 프린터 옵셋 0,0 을 원점으로 인쇄 되도록 하기 위함이다.
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Size GetPrintSizeGDI(Size size)
        {
            Size print_size = new Size(size.Width, size.Height);
            // Rounds the width up to the next multiple of 16; the height is unchanged. For
            // example, 100 becomes 112 while 96 stays 96. The remainder is truncated to int, so
            // 96.5 counts as a multiple and is left as is.
            if ((int)(size.Width % 16) != 0)
            {
                print_size.Width = (int)((int)(size.Width / 16) + 1) * 16;
            }
            return print_size;
        }

        /// <summary>
        /// Converts pixels to points as |height| × 72 / dpi, so 16 at 96 dpi gives 12. The desktop
        /// DPI is used only when ignoreDpiSettings is false.
        /// </summary>
        public static double ToPointGDI(double fontHeight , bool ignoreDpiSettings = true)
        {
            double dpi = 96;
            if (!ignoreDpiSettings)
            {
                dpi = DpiResolver.DesktopWindowDpiX;
            }
            return Math.Abs(fontHeight) * Const.DTP / dpi;
        }

        /// <summary>
        /// The inverse of ToPointGDI, but without Math.Abs, so the sign is kept: 12 gives 16 at 96
        /// dpi, and -12 gives -16.
        /// </summary>
        public static double ToDotGDI(double fontHeight, bool ignoreDpiSettings = true)
        {
            double dpi = 96;
            if (!ignoreDpiSettings)
            {
                dpi = DpiResolver.DesktopWindowDpiX;
            }
            return fontHeight * dpi / Const.DTP;
        }
        #endregion //Private function

        #region Class
        public class Const
        {
            public const Double DPI = 96.0;
            public const Double DTP = 72.0;
            public const Double PI = 3.1415926535;
        }
        #endregion //Class

        #region GDI Font
        /// <summary>
        /// Searches the enumerated fonts for an exact, case-sensitive face-name match with the
        /// requested charset. If one is found, it returns true and that entry, and the search
        /// stops. Same-name entries with other charsets that come before the match are collected. A
        /// null or empty name returns false at once.
        /// </summary>
        public static bool IsSupportCharset(string FontName, byte CharSet, out FontData FontData)
        {
            bool result = false;
            FontData = new FontData();
            List<FontData> supportCharsetNameFonts = new List<FontData>();

            if(string.IsNullOrEmpty(FontName))
                return false;

            if (allFontData.Count() > 0)
            {
                foreach (FontData fontData in allFontData)
                {
                    if (FontName.Equals(fontData.LogFont.elfLogFont.lfFaceName))
                    {
                        if ((byte)fontData.LogFont.elfLogFont.lfCharSet == CharSet)
                        {
                            result = true;
                            FontData = fontData;
                            break;
                        }
                        else
                        {
                            supportCharsetNameFonts.Add(fontData);
                        }
                    }
                }
            }

            //Default Charset...
            if ((LogFontCharSet)CharSet == LogFontCharSet.DEFAULT_CHARSET)
            {
                if (supportCharsetNameFonts.Count() > 0)
                {
                    FontData = supportCharsetNameFonts.First();
                }
                result = true;
            }

            return result;
        }
        #endregion
    }
}
