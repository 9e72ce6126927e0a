/*
 * Covers four drawing and encoding helpers. OpenTypeFontInfo reads OS/2, name and GSUB data and
 * writes a font back out; CheckDigit computes check digits; Bitmap2 writes pixels to a 1-bit
 * bitmap; and BarcodeSymbol applies its bar-ratio, guard-bar and size rules, which need no
 * encoder. The synthetic fonts are built byte by byte with Be and written to temp files that
 * finally blocks delete. One test reads DejaVu Sans from a fixed path on the machine.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using DalleTro.FontInfo;
using LanbeVo.Barcode.Data;
using LanbeVo.Designer.Drawing;
using Xunit;

namespace MLPreviewComponent.Tests
{
    public class OpenTypeFontInfoTests
    {
        /// <summary>
        /// A fixed Linux path; the first font test needs this font installed there.
        /// </summary>
        private const string DejaVuSans = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        /// <summary>Big-endian bytes: an int is a 16-bit value, a string its ASCII bytes.</summary>
        private static byte[] Be(params object[] items)
        {
            // Items are appended in turn: strings as ASCII, byte arrays as they are, and anything
            // else cast to int, with its low 16 bits high byte first, so 700 gives 0x02, 0xBC.
            List<byte> bytes = new List<byte>();
            foreach (object item in items)
            {
                if (item is string s) bytes.AddRange(Encoding.ASCII.GetBytes(s));
                else if (item is byte[] b) bytes.AddRange(b);
                else { int v = (int)item; bytes.Add((byte)(v >> 8)); bytes.Add((byte)v); }
            }
            return bytes.ToArray();
        }

        [Fact]
        public void ReadsOs2NameAndGsubOfARealFont()
        {
            // With true, the vertical substitution list is read as well; for this single-font file
            // the array holds exactly one entry.
            OpenTypeFontInfo[] infos = OpenTypeFontInfo.GetInfo(DejaVuSans, true);
            OpenTypeFontInfo info = Assert.Single(infos);
            Assert.Equal("DejaVu Sans", info.FamilyName);
            Assert.Equal("Book", info.SubFamilyName);
            Assert.Equal(FontNatureTypes.Regular, info.Selection);
            Assert.Equal(FontEmbeddingLicensingTypes.Installable, info.EmbeddingLicensingType);
            // DejaVu Sans has a GSUB table but no vertical features.
            Assert.Empty(info.VirticalConvertList);
            // Without the flag the list is null rather than empty. Null means the list was not
            // read; empty means it was read and nothing was found.
            Assert.Null(OpenTypeFontInfo.GetInfo(DejaVuSans, false)[0].VirticalConvertList);
        }

        [Fact]
        public void ReadsFsTypeFsSelectionAndVerticalSubstitutions()
        {
            // GSUB: one script whose default language system uses 'vert' (lookup 0: single
            // substitution format 1, glyphs 10 and 11 plus 100) and 'vrt2' (lookup 1: format 2,
            // range 20-21 to 30 and 31).
            byte[] gsub = Be(1, 0, 10, 32, 58,
                1, "kana", 8, 4, 0, 0, 0xFFFF, 2, 0, 1,
                2, "vert", 14, "vrt2", 20, 0, 1, 0, 0, 1, 1,
                2, 6, 28,
                1, 0, 1, 8, 1, 6, 100, 1, 2, 10, 11,
                1, 0, 1, 8, 2, 10, 2, 30, 31, 2, 1, 20, 21, 0);
            // OS/2: fsType at byte 8, fsSelection at byte 62.
            byte[] os2 = Be(4, 0, 700, 5, 0x0304, new byte[52], 0x0021);
            byte[] name = Be(0, 0, 6);
            byte[] font = Be(1, 0, 3, 32, 1, 16,
                "GSUB", 0, 0, 0, 60, 0, gsub.Length,
                "OS/2", 0, 0, 0, 60 + gsub.Length, 0, os2.Length,
                "name", 0, 0, 0, 60 + gsub.Length + os2.Length, 0, name.Length,
                gsub, os2, name);
            // GetTempFileName creates an empty file that WriteAllBytes then fills, and the finally
            // block removes it whatever the asserts do.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, font);
                OpenTypeFontInfo info = OpenTypeFontInfo.GetInfo(path, true)[0];
                Assert.Equal(FontEmbeddingLicensingTypes.PreviewPrint | FontEmbeddingLicensingTypes.NoSubsetting | FontEmbeddingLicensingTypes.BitmapEnbeddingOnly, info.EmbeddingLicensingType);
                Assert.Equal(FontNatureTypes.Italic | FontNatureTypes.Bold, info.Selection);
                // Both lookups land in one dictionary keyed by the source glyph.
                Assert.Equal(new Dictionary<ushort, ushort> { { 10, 110 }, { 11, 111 }, { 20, 30 }, { 21, 31 } }, info.VirticalConvertList);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ExtractFontPadsEachTableToFourBytes()
        {
            // Tables of 3 and 5 bytes, each padded to a 4-byte boundary: extracting gives the
            // same bytes back.
            byte[] font = Be(1, 0, 2, 32, 1, 0,
                "AAAA", 0, 0, 0, 44, 0, 3,
                "BBBB", 0, 0, 0, 48, 0, 5,
                "aaa", new byte[1], "bbbbb", new byte[3]);
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, font);
                using (MemoryStream output = new MemoryStream())
                {
                    // The written stream must equal the input byte for byte. The writer therefore
                    // has to emit the same directory and pad each table with zeros to a multiple
                    // of four.
                    OpenTypeFontInfo.ExtractFont(path, 0, output, false);
                    Assert.Equal(font, output.ToArray());
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    public class CheckDigitTests
    {
        [Fact]
        public void Modulus10Weight3WeighsFromTheRight()
        {
            // Weights taken from the right start at 3. For 9638507 the sum is 7*3 + 0 + 5*3 + 8 +
            // 3*3 + 6 + 9*3 = 86, and 10 - 6 gives 4.
            Assert.Equal("1", CheckDigit.CalculateModulus10Weight3("400638133393"));   // EAN-13
            Assert.Equal("4", CheckDigit.CalculateModulus10Weight3("9638507"));        // EAN-8
            Assert.Equal("2", CheckDigit.CalculateModulus10Weight3("03600029145"));    // UPC-A
            // A leading zero adds nothing to the sum, so the padded UPC-A code gives the same
            // digit.
            Assert.Equal("2", CheckDigit.CalculateModulus10Weight3("003600029145"));   // padded
            // A zero sum gives 0 rather than 10.
            Assert.Equal("0", CheckDigit.CalculateModulus10Weight3("000000000000"));
            // Any non-digit gives an empty string instead of a digit.
            Assert.Equal("", CheckDigit.CalculateModulus10Weight3("40063813339A"));
        }

        [Fact]
        public void CalculateAppliesWeightsModulusComplementAndOverflow()
        {
            // Weights start at the first digit and repeat: 4*1 + 9*3 + 7*1 = 38.
            Assert.Equal("2", CheckDigit.Calculate("497", new[] { 1, 3 }, CheckDigit.AdditionMethodTypes.All, 10, true, CheckDigit.OverflowBehaviorTypes.Zero));
            // With modulus 10 the remainder of 38 is 8. The complement flag turns it into 10 - 8 =
            // 2; without the flag the remainder itself is the digit.
            Assert.Equal("8", CheckDigit.Calculate("497", new[] { 1, 3 }, CheckDigit.AdditionMethodTypes.All, 10, false, CheckDigit.OverflowBehaviorTypes.Zero));
            // 38 % 11 = 5; 38 % 13 = 12 overflows.
            Assert.Equal("6", CheckDigit.Calculate("497", new[] { 1, 3 }, CheckDigit.AdditionMethodTypes.All, 11, true, CheckDigit.OverflowBehaviorTypes.Zero));
            // Two digits cannot form one check digit: LastDigit keeps the last one, 12 giving 2,
            // and Zero writes 0.
            Assert.Equal("2", CheckDigit.Calculate("497", new[] { 1, 3 }, CheckDigit.AdditionMethodTypes.All, 13, false, CheckDigit.OverflowBehaviorTypes.LastDigit));
            Assert.Equal("0", CheckDigit.Calculate("497", new[] { 1, 3 }, CheckDigit.AdditionMethodTypes.All, 13, false, CheckDigit.OverflowBehaviorTypes.Zero));
            // Modulus 11 with remainder 0 gives 11 as complement.
            Assert.Equal("1", CheckDigit.Calculate("0", new[] { 1 }, CheckDigit.AdditionMethodTypes.All, 11, true, CheckDigit.OverflowBehaviorTypes.LastDigit));
            // That 11 is two digits, so LastDigit keeps 1 and Zero writes 0.
            Assert.Equal("0", CheckDigit.Calculate("0", new[] { 1 }, CheckDigit.AdditionMethodTypes.All, 11, true, CheckDigit.OverflowBehaviorTypes.Zero));
        }
    }

    public class Bitmap2Tests
    {
        [Fact]
        public void PixelsAreWrittenBackOnDisposeWhateverThePaletteOrder()
        {
            // Runs with the default 1-bit palette and with white at index 0 and black at index 1.
            // Bitmap2 must therefore choose the index by colour, not assume where black sits.
            foreach (bool whiteFirst in new[] { false, true })
            {
                using (Bitmap bitmap = new Bitmap(10, 3, PixelFormat.Format1bppIndexed))
                {
                    if (whiteFirst)
                    {
                        ColorPalette palette = bitmap.Palette;
                        palette.Entries[0] = Color.White;
                        palette.Entries[1] = Color.Black;
                        bitmap.Palette = palette;
                    }
                    // Bitmap2 works on its own view of the pixels and writes them into the bitmap
                    // when disposed, so the asserts after this block read the bitmap itself.
                    using (Bitmap2 bitmap2 = new Bitmap2(bitmap))
                    {
                        // The fill colour is light enough to map to white, which the check of
                        // pixel (9, 0) confirms after disposal.
                        bitmap2.Fill(Color.FromArgb(200, 220, 255));
                        // Lightness below 128 is black; the result is the error toward white.
                        Assert.Equal(100f / 255f, bitmap2.SetPixel(9, 1, Color.FromArgb(100, 100, 100)));
                        // Grey 200 maps to white, so the error is 200 - 255 = -55 over 255. The
                        // sign shows which way the pixel was rounded.
                        Assert.Equal(-55f / 255f, bitmap2.SetPixel(8, 1, Color.FromArgb(200, 200, 200)));
                        Assert.Equal(Color.Black, bitmap2.GetPixel(9, 1));
                        Assert.Equal(Color.White, bitmap2.GetPixel(8, 1));
                    }
                    // ToArgb is compared because a Color read from a bitmap is not a named colour,
                    // and Color equality also checks that.
                    Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(9, 1).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(8, 1).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(9, 0).ToArgb());
                }
            }
            Assert.Equal(100, Bitmap2.GetLightness(Color.FromArgb(200, 100, 0)));
        }
    }

    public class BarcodeSymbolTests
    {
        /// <summary>
        /// Only the type and bar ratio vary between symbols; the other arguments stay fixed, with
        /// ASCII as the encoding.
        /// </summary>
        private static BarcodeSymbol Symbol(BarcodeSymbol.SymbolTypes type, BarcodeSymbol.BarRatioSettings ratio)
        {
            return new BarcodeSymbol(type, ratio, false, null, null, Size.Empty, Encoding.ASCII);
        }

        [Fact]
        public void BarRatioIsFixedByTheSymbologyOrTakenAsGiven()
        {
            // A named ratio type sets all four widths itself and ignores the numbers passed with
            // it, so 1, 1, 3, 3 become 2, 2, 5, 5. The four-number form keeps its values as given.
            BarcodeSymbol.BarRatioSettings named = new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow2Wide5, 1, 1, 3, 3);
            Assert.Equal((2, 2, 5, 5), (named.NarrowSpace, named.NarrowBar, named.WideSpace, named.WideBar));
            BarcodeSymbol.BarRatioSettings any = new BarcodeSymbol.BarRatioSettings(1, 2, 3, 4);
            Assert.Equal((1, 2, 3, 4), (any.NarrowSpace, any.NarrowBar, any.WideSpace, any.WideBar));

            // EAN-13 and NW7Satoc fix their ratio type whatever ratio is passed. Code39 keeps the
            // given widths, so its wide bar stays 4.
            Assert.Equal(BarcodeSymbol.BarRatioTypes.Narrow1Wide2, Symbol(BarcodeSymbol.SymbolTypes.Ean13, any).BarRatio.BarRatioType);
            Assert.Equal(BarcodeSymbol.BarRatioTypes.Narrow1Wide3, Symbol(BarcodeSymbol.SymbolTypes.NW7Satoc, any).BarRatio.BarRatioType);
            Assert.Equal(4, Symbol(BarcodeSymbol.SymbolTypes.Code39, any).BarRatio.WideBar);
        }

        [Fact]
        public void GuardBarsAnnotationAndSizesWithoutTheEncoder()
        {
            BarcodeSymbol.BarRatioSettings ratio = new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow1Wide2);
            // The symbol type alone decides whether guard bars and annotation apply, and a symbol
            // built here reports its Data as an empty string.
            BarcodeSymbol ean = Symbol(BarcodeSymbol.SymbolTypes.Ean13Annotation, ratio);
            Assert.True(ean.IsGuardBar && ean.IsAnnotation);
            BarcodeSymbol guard = Symbol(BarcodeSymbol.SymbolTypes.Ean13GuardBar, ratio);
            Assert.True(guard.IsGuardBar && !guard.IsAnnotation);
            BarcodeSymbol gs1 = Symbol(BarcodeSymbol.SymbolTypes.GS1128AnnotationTop, ratio);
            Assert.True(!gs1.IsGuardBar && gs1.IsAnnotation);
            Assert.Equal("", gs1.Data);
            // Non-positive bar sizes are refused before the encoder is asked.
            Assert.Equal(Size.Empty, ean.GetDrawingSize(0, 10));
            Assert.False(ean.Draw(2, 0, null, Color.Black));
        }
    }
}
