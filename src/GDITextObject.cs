/*
 * Renders or measures text with Win32 GDI calls, one session at a time. A draw session runs
 * BeginDraw, any number of DrawTextBitmap calls and then EndDraw; it draws into a premultiplied
 * 32-bit bitmap through its device context and returns the pixels as a WPF BitmapSource. A measure
 * session runs BeginCalc, GetTextSizeGDI and then EndCalc on a screen device context. The mode and
 * beginFlg fields gate every call, so a call made out of order returns false, and the matching End
 * method releases the shared graphics, device context and font handles.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using TELRIVIA.MLV5.Common.App;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Win32APIs;

//Graphics.DrawTextに当たるもの
namespace TELRIVIA.MLV5
{
    public class GDITextObject
    {
        //文字列画像処理
        enum Mode
        {
            /// <summary>
            /// ModeNone is the idle state. Both Begin methods refuse to start unless the instance
            /// is in it, so a draw session and a measure session cannot overlap.
            /// </summary>
            ModeNone,
            ModeDraw,
            ModeCalc
        }

        /// <summary>
        /// Mode is set to draw or calc by the Begin methods and set back to ModeNone by the
        /// matching End method.
        /// </summary>
        Mode mode;
        /// <summary>
        /// A successful Begin sets this flag together with mode, and the matching End clears both;
        /// the Draw, Get and End methods check both.
        /// </summary>
        bool beginFlg;

        Bitmap bitmap;
        /// <summary>
        /// In draw mode this comes from the bitmap, and in calc mode from the screen. The device
        /// context taken from it is released before it is disposed.
        /// </summary>
        Graphics graphics;

        IntPtr hdcHandle = IntPtr.Zero;
        IntPtr fontHandle = IntPtr.Zero;
        IntPtr oldFontHandle = IntPtr.Zero;
        IntPtr bitmapHandle = IntPtr.Zero;
        IntPtr deviceContext = IntPtr.Zero;


        public GDITextObject()
        {
            mode = GDITextObject.Mode.ModeNone;
            beginFlg = false;
            bitmap = null;
            graphics = null;
        }

        /// <summary>
        /// Returns false without changing any state when the size is not positive or a session is
        /// already open. On failure inside the try, the exception is rethrown unless
        /// oParam.IsHandleException is set, in which case false is returned.
        /// </summary>
        public bool BeginDraw(Controls.TextDrawingParam oParam, int nWidth, int nHeight)
        {
            //実行前サイズ取得のためPreviewInfoからではなくTextDrawingParamにする
            if (nWidth <= 0 || nHeight <= 0)
            {
                return false;
            }

            if(beginFlg)
            {
                //既にBeginDrawが呼ばれている場合は処理を行わない
                return false;
            }

            if(mode != Mode.ModeNone)
            {
                //計算モード中のため、描画モードにならないようにする
                return false;
            }

            try
            {
                bitmap = new Bitmap(nWidth, nHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                // Setting 96 dpi gives BitmapSource.Create in EndDraw a known resolution, at which
                // one pixel is one WPF device-independent unit.
                bitmap.SetResolution(96, 96);

                //前もってFONT属性作成可能かどうかチェック
                fontHandle = CreateFont(oParam);
                // CreateFont returns zero for an empty face name, an unknown face name or any
                // error. Throwing here sends that case through the same catch as every other
                // failure.
                if(fontHandle == IntPtr.Zero)
                {
                    throw new WindowsFontGDIException();
                }

                graphics = Graphics.FromImage(bitmap);
                hdcHandle = graphics.GetHdc();

                // Gets a handle to a Windows gdi32.dll device context associated with the HDC.
                // Set mode

    
                GDI32.SetMapMode(hdcHandle, (int)GDI32.MapMode.MM_TEXT);
                // With MM_TEXT set, logical units are pixels and y grows downward, so the x and y
                // given to DrawTextBitmap are pixel offsets in the bitmap. TRANSPARENT stops
                // TextOut from filling the character background.
                GDI32.SetBkMode(hdcHandle, (int)GDI32.BkMode.TRANSPARENT);

                System.Drawing.Color foreColor = System.Drawing.ColorTranslator.FromHtml(oParam.Foreground.ToString());
                // ToWin32 packs only red, green and blue into the COLORREF, so any alpha in
                // Foreground does not reach GDI.
                GDI32.SetTextColor(hdcHandle, System.Drawing.ColorTranslator.ToWin32(foreColor));
                GDI32.SelectObject(hdcHandle, fontHandle);

                // Mode and flag change only after every step above has succeeded, so a failed
                // BeginDraw leaves both idle.
                mode = Mode.ModeDraw;
                beginFlg = true;
            }
            catch(Exception)
            {
                if(!oParam.IsHandleException)
                {
                    throw;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Needs an open draw session and a non-null oText. The result is TextOut's own, so a GDI
        /// failure shows up as false.
        /// </summary>
        public bool DrawTextBitmap(string oText, int x, int y)
        {
            if (beginFlg == false|| mode != Mode.ModeDraw)
            {
                return false;
            }

            bool b_check = false;
            // An empty string draws nothing, because there is no first element to pin.
            char[] arrString = oText.ToCharArray();
            if (arrString.Length == 0)
            {
                return true;
            }
            unsafe
            {
                fixed (char* p_chtest = &arrString[0])
                {
                    b_check = GDI32.TextOut(hdcHandle, x, y, p_chtest, arrString.Length);
                }
            }

            return b_check;
        }

        /// <summary>
        /// Ends a draw session. It frees the device context and font, copies the bitmap into
        /// oSource, disposes the bitmap and returns to idle. When no draw session is open, oSource
        /// stays null and nothing is released.
        /// </summary>
        public bool EndDraw(Controls.TextDrawingParam oParam, out BitmapSource oSource)
        {
            oSource = null;

            if (beginFlg == false || mode != Mode.ModeDraw)
            {
                return false;
            }

            if(graphics != null)
            {
                if (hdcHandle != IntPtr.Zero)
                {
                    graphics.ReleaseHdc(hdcHandle);
                }

                graphics.Dispose();
            }

            if (fontHandle != IntPtr.Zero)
            {
                GDI32.DeleteObject(fontHandle);
            }

            // The lock uses the bitmap's own Format32bppPArgb, so Scan0 and Stride describe its
            // pixel rows as they were drawn.
            var data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            //If you now create a BitmapSource for the new bitmap and pass the IntPtr that was returned from LockBits, it should contain the bitmap that you were drawing.
            oSource = BitmapSource.Create(bitmap.Width, bitmap.Height, bitmap.HorizontalResolution, bitmap.VerticalResolution, PixelFormats.Bgra32, null, data.Scan0, data.Width * data.Height * 4, data.Stride);   
            // BitmapSource.Create copies the buffer, so the bitmap can be unlocked and disposed
            // while oSource keeps its own pixels.
            bitmap.UnlockBits(data);

            if (bitmap != null)
            {
                bitmap.Dispose();
            }

            // Clearing both lets either Begin method start a new session on this instance.
            beginFlg = false;
            mode = Mode.ModeNone;
            return true;
        }

        /// <summary>
        /// Opens a measuring session on a screen device context, with a font built from a copy of
        /// oParam.GdiLogfont. If the font handle comes back zero, false is returned and mode and
        /// beginFlg stay idle.
        /// </summary>
        public bool BeginCalc(Controls.TextDrawingParam oParam, bool bIsSetEscapement, bool bIsItalic)
        {   //文字列サイズ取得用
            if(beginFlg)
            {   //既にBeginCalcが呼ばれている場合は処理を行わない
                return false;
            }

            if(mode != Mode.ModeNone)
            {   //描画モード中のため、計算モードにならないようにする
                return false;
            }

            try
            {
                graphics = Graphics.FromHwnd(IntPtr.Zero);

                hdcHandle = graphics.GetHdc();

                GDI32.LOGFONT lFont = FontService.CloneLogFont(oParam.GdiLogfont);
                // lfEscapement is in tenths of a degree. With bIsSetEscapement true and FontAngle
                // 30, it becomes 300; without the flag, or when the angle is 0 or less, the text
                // is measured unrotated.
                lFont.lfEscapement = (int)((bIsSetEscapement && oParam.FontAngle > 0) ? (oParam.FontAngle * 10) : 0);
                // The height is converted with oParam.PrinterDeviceDpm, passed as a positive value
                // when MLPROCompatible is set and as a negative value otherwise, the same way
                // CreateFont does for drawing.
                lFont.lfHeight = FontService.GetPrinterFontSizeGDI(oParam.GdiLogfont.lfHeight, oParam.BaseFontHeight, oParam.MLPROCompatible ? oParam.PrinterDeviceDpm : -oParam.PrinterDeviceDpm);
                // A zero width stays zero, which lets GDI pick the width from the height; any
                // other width is converted the same way as the height.
                lFont.lfWidth = oParam.GdiLogfont.lfWidth != 0 ? FontService.GetPrinterFontSizeGDI(oParam.GdiLogfont.lfWidth, oParam.BaseFontWidth, oParam.MLPROCompatible ? oParam.PrinterDeviceDpm : -oParam.PrinterDeviceDpm) : 0;
                lFont.lfQuality = GDI32.FontQuality.NONANTIALIASED_QUALITY;

                fontHandle = FontService.CreateLogFont(lFont);
                if(fontHandle != IntPtr.Zero)
                {
                    oldFontHandle = GDI32.SelectObject(hdcHandle, fontHandle);
                    mode = Mode.ModeCalc;

                    beginFlg = true;

                    return true;
                }
            }
            catch(Exception)
            {
                if (oParam.IsHandleException) 
                {
                    throw;
                }
            }

            return false;
        }

        /// <summary>
        /// Measures text with the font that BeginCalc selected; text must not be null. oSize is
        /// zeroed first, so it reads 0 by 0 when the session check fails.
        /// </summary>
        public bool GetTextSizeGDI(Controls.TextDrawingParam oParam, string text, bool bIsItalic, out GDI32.tagSIZE oSize)
        {   //文字列サイズ取得用
            oSize.cx = 0;
            oSize.cy = 0;

            //引数textに格納されている文字列のサイズを取得
            //引数sizeに文字列サイズが格納され、
            //戻り値にサイズ取得の成功か失敗かが返ってくる

            if (beginFlg == false|| mode != Mode.ModeCalc)
            {
                return false;
            }

            bool bRet = GDI32.GetTextExtentPoint32W(hdcHandle, text, text.Length, out oSize);
            if(bRet)
            {
                //サイズ変更
                //斜体フォントの場合 全体横幅 = 文字列横幅 + テキスト高さ * cos(斜度)
                if(bIsItalic && oParam.GdiLogfont.lfItalic)
                {
                    double dSkewFactor = 1.221730476361111;
                    oSize.cx += (int)((oSize.cy * Math.Cos(dSkewFactor)));
                }
            }

            return bRet;
        }

        /// <summary>
        /// Puts the DC's previous font back before deleting the font, then releases the DC.
        /// </summary>
        public bool EndCalc()
        {
            if (beginFlg == false || mode != Mode.ModeCalc)
            {
                return false;
            }

            if (fontHandle != IntPtr.Zero)
            {
                if (oldFontHandle != IntPtr.Zero)
                {
                    GDI32.SelectObject(hdcHandle, oldFontHandle);
                }
                GDI32.DeleteObject(fontHandle);
            }

            if(graphics != null)
            {
                if (hdcHandle != IntPtr.Zero)
                {
                    graphics.ReleaseHdc(hdcHandle);
                }

                graphics.Dispose();
            }

            beginFlg = false;
            mode = Mode.ModeNone;

            return true;
        }

        /// <summary>
        /// Builds an HFONT for drawing from oParam, taking the face name from the
        /// WindowsFontGDIFontData entry rather than from oParam. Returns zero for an empty name,
        /// for a name missing from that table, or for any exception.
        /// </summary>
        unsafe IntPtr CreateFont(Controls.TextDrawingParam oParam)
        {
            if(string.IsNullOrEmpty(oParam.GdiLogfont.lfFaceName))
            {
                return IntPtr.Zero;
            }

            WindowsFontGDIFontData oGdiDatas = WindowsFontGDIFontData.GetInstance();

            try
            {
                if (oGdiDatas.FontData.ContainsKey(oParam.GdiLogfont.lfFaceName) == false)
                {
                    return IntPtr.Zero;
                }

                GDI32.FontData oGdiFontData;
                oGdiDatas.FontData.TryGetValue(oParam.GdiLogfont.lfFaceName, out oGdiFontData);

                GDI32.FontWeight weight = GDI32.FontWeight.FW_NORMAL;
                if (!Enum.TryParse<GDI32.FontWeight>(oParam.FontWeight.ToOpenTypeWeight().ToString(), out weight))
                {
                    weight = GDI32.FontWeight.FW_NORMAL;
                }

                GDI32.LOGFONT lFont = new GDI32.LOGFONT();

                //フォントの名前を変更
                lFont.lfFaceName = oGdiFontData.LogFont.elfLogFont.lfFaceName;
                lFont.lfHeight = FontService.GetPrinterFontSizeGDI(oParam.GdiLogfont.lfHeight, oParam.BaseFontHeight, oParam.MLPROCompatible ? oParam.PrinterDeviceDpm : -oParam.PrinterDeviceDpm);
                lFont.lfWidth = FontService.GetPrinterFontSizeGDI(oParam.GdiLogfont.lfWidth, oParam.BaseFontWidth, oParam.MLPROCompatible ? oParam.PrinterDeviceDpm : -oParam.PrinterDeviceDpm);
                // Unlike in BeginCalc, rotation is applied whenever FontAngle is positive; for
                // example, 45 gives an escapement of 450.
                lFont.lfEscapement = (int)((oParam.FontAngle > 0) ? (oParam.FontAngle * 10) : 0);
                lFont.lfOrientation = oParam.GdiLogfont.lfOrientation;
                lFont.lfWeight = oParam.GdiLogfont.lfWeight;      
                lFont.lfItalic = oParam.GdiLogfont.lfItalic;      
                lFont.lfUnderline = oParam.GdiLogfont.lfUnderline;       
                lFont.lfStrikeOut = oParam.GdiLogfont.lfStrikeOut;
                lFont.lfCharSet = oParam.GdiLogfont.lfCharSet;     
                lFont.lfOutPrecision = oParam.GdiLogfont.lfOutPrecision; 
                lFont.lfClipPrecision = oParam.GdiLogfont.lfClipPrecision;
                lFont.lfQuality = GDI32.FontQuality.NONANTIALIASED_QUALITY;
                lFont.lfPitchAndFamily = oParam.GdiLogfont.lfPitchAndFamily; 

                // The pinned string ends with a null character, as CreateFont expects.
                fixed (char* pFaceName = lFont.lfFaceName)
                {
                   // Booleans become 0 or 1, and the enum fields are narrowed to bytes to fit the
                   // parameters of GDI32.CreateFont.
                   return GDI32.CreateFont(lFont.lfHeight, lFont.lfWidth, lFont.lfEscapement, lFont.lfOrientation, (Int32)lFont.lfWeight, (UInt32)(lFont.lfItalic ? 1 : 0), (UInt32)(lFont.lfUnderline ? 1 : 0), (UInt32)(lFont.lfStrikeOut ? 1 : 0), (Byte)lFont.lfCharSet, (Byte)lFont.lfOutPrecision, (Byte)lFont.lfClipPrecision, (Byte)lFont.lfQuality, (Byte)lFont.lfPitchAndFamily, pFaceName);
                }
            }
            catch(Exception)
            {
                return IntPtr.Zero;
            }
        }
    }
}
