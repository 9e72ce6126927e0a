/*
 * Turns the stored data into a barcode picture by passing it to the native Bcd_Bit encoder and
 * drawing the result. The encoder returns packed bit rows for the data bars and guard bars, plus
 * annotation text; BarcodeDrawingData copies these into managed arrays. GetBarcodeImage widens
 * each bit into a 1-bit bitmap, which is kept in mSymbolBitmap. The three public entry points all
 * run the private Draw, which serialises work on a static lock, fetches the encoded data once per
 * instance, rebuilds the bitmap when bar width or height change, adds margins for annotation text,
 * and optionally paints text and bars onto a Graphics. When Draw gets no bar width or height, it
 * instead works them out from a target size and stores them, so BarWidth and BarHeight can be read
 * afterwards.
 */
namespace LanbeVo.Designer.Drawing
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows;

    public sealed partial class BarcodeSymbol
    {
        /// <summary>
        /// One lock object shared by every instance, so Draw calls on different symbols run one at
        /// a time and the instance caches they update are never changed concurrently.
        /// </summary>
        private static object m_oLockObject = new object();
        private const int ANNOTATION_GAP = 5;
        /// <summary>
        /// Pixel rows by which annotation text for the EAN/UPC annotation types overlaps the bottom
        /// of the bitmap. Annotation text starts this far above the bitmap's lower edge, and the
        /// bottom margin is the font height minus this amount.
        /// </summary>
        private const int GUARD_BAR_LAP = 15;
        /// <summary>
        /// Vertical pixel gap between the GS1-128 bars and the text line above or below them.
        /// </summary>
        private const int UCC128_ANNOTATION_GAP = 10;
        /// <summary>
        /// Extra pixels added between neighbouring GS1-128 annotation characters, on top of the
        /// font cell width.
        /// </summary>
        private const int UCC128_ANNOTATION_CHARACTER_PITCH = 2;
        /// <summary>
        /// Sequential layout that matches the Win32 TEXTMETRIC that GetTextMetrics fills. With
        /// CharSet.Auto the char fields are marshalled as 2-byte characters, which matches the
        /// Unicode (W) form of the call. Only tmHeight, tmAveCharWidth and tmMaxCharWidth are read,
        /// in GetAnnotationScaleAndOffset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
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
        /// <summary>
        /// Each member's ordinal is cast to short and passed unchanged as the encoder's bar type in
        /// GetBarcodeDrawingData. Inserting or reordering members therefore changes which symbology
        /// the encoder is asked for.
        /// </summary>
        public enum SymbolTypes
        {
            Ean13,
            Ean13GuardBar,
            Ean13Annotation,
            Ean13Price,
            Ean13PriceGuardBar,
            Ean13PriceAnnotation,
            Ean8,
            Ean8GuardBar,
            Ean8Annotation,
            Codabar,
            Code39,
            Interleaved2of5,
            Industrial2of5,
            Matrix2of5,
            Code93,
            Code128,
            Code128A,
            Code128B,
            Code128C,
            UpcE,
            GS1128,
            GS1128AnnotationTop,
            GS1128AnnotationBottom,
            UpcA2,
            UpcA2GuardBar,
            UpcA2Annotation,
            UpcA,
            UpcAGuardBar,
            UpcAAnnotation,
            Ean128,
            NW7Short,
            NW7Satoc,
            Msi,
            BookLand,
            UpcAddOn,
            Code11
        }

        /// <summary>
        /// The first three values select fixed narrow/wide module widths in BarRatioSettings.
        /// AnyRatio takes its widths from the stored fields instead.
        /// </summary>
        public enum BarRatioTypes
        {
            Narrow1Wide2,
            Narrow1Wide3,
            Narrow2Wide5,
            AnyRatio = 9
        }

        /// <summary>
        /// Module widths, in units, for narrow and wide spaces and bars. GetBarcodeDrawingData
        /// passes them to the encoder in the order NarrowSpace, NarrowBar, WideSpace, WideBar. For
        /// the three preset types the getters return fixed numbers and ignore the stored fields, so
        /// the setters only take effect under AnyRatio or a value outside the enum. A
        /// default(BarRatioSettings) has type Narrow1Wide2 (ordinal 0), so it reads as 1/1/2/2 even
        /// though its fields are zero.
        /// </summary>
        public struct BarRatioSettings
        {
            private BarcodeSymbol.BarRatioTypes mBarRatioType;
            private int mNarrowSpace;
            private int mNarrowBar;
            private int mWideSpace;
            private int mWideBar;
            /// <summary>
            /// Fills the fields from the preset. Narrow2Wide5 gives 2,2,5,5 and Narrow1Wide3 gives
            /// 1,1,3,3. Narrow1Wide2, AnyRatio and any other value all give 1,1,2,2, so an AnyRatio
            /// built this way starts as 1:2.
            /// </summary>
            public BarRatioSettings(BarcodeSymbol.BarRatioTypes barRatioType)
            {
                this.mBarRatioType = barRatioType;
                if (barRatioType != BarcodeSymbol.BarRatioTypes.Narrow1Wide2)
                {
                    if (barRatioType != BarcodeSymbol.BarRatioTypes.Narrow1Wide3)
                    {
                        if (barRatioType != BarcodeSymbol.BarRatioTypes.Narrow2Wide5)
                        {
                            this.mNarrowSpace = 1;
                            this.mNarrowBar = 1;
                            this.mWideSpace = 2;
                            this.mWideBar = 2;
                            return;
                        }
                        this.mNarrowSpace = 2;
                        this.mNarrowBar = 2;
                        this.mWideSpace = 5;
                        this.mWideBar = 5;
                        return;
                    }
                    else
                    {
                        this.mNarrowSpace = 1;
                        this.mNarrowBar = 1;
                        this.mWideSpace = 3;
                        this.mWideBar = 3;

                        return;
                    }
                }
                this.mNarrowSpace = 1;
                this.mNarrowBar = 1;
                this.mWideSpace = 2;
                this.mWideBar = 2;
            }

            /// <summary>
            /// Custom widths. The type is forced to AnyRatio so the getters return exactly these
            /// four numbers, with no range check; for example (1, 1, 3, 2) gives a wide bar of 2
            /// and a wide space of 3.
            /// </summary>
            public BarRatioSettings(int narrowSpace, int narrowBar, int wideSpace, int wideBar)
            {
                this.mBarRatioType = BarcodeSymbol.BarRatioTypes.AnyRatio;
                this.mNarrowSpace = narrowSpace;
                this.mNarrowBar = narrowBar;
                this.mWideSpace = wideSpace;
                this.mWideBar = wideBar;
            }

            /// <summary>
            /// The explicit widths are kept only when the type is not one of the three presets. For
            /// Narrow1Wide2, Narrow1Wide3 or Narrow2Wide5 they are replaced by the preset numbers,
            /// just as in the single-argument constructor.
            /// </summary>
            public BarRatioSettings(BarcodeSymbol.BarRatioTypes barRatioType, int narrowSpace, int narrowBar, int wideSpace, int wideBar)
            {
                this.mBarRatioType = barRatioType;
                if (barRatioType != BarcodeSymbol.BarRatioTypes.Narrow1Wide2)
                {
                    if (barRatioType != BarcodeSymbol.BarRatioTypes.Narrow1Wide3)
                    {
                        if (barRatioType != BarcodeSymbol.BarRatioTypes.Narrow2Wide5)
                        {
                            this.mNarrowSpace = narrowSpace;
                            this.mNarrowBar = narrowBar;
                            this.mWideSpace = wideSpace;
                            this.mWideBar = wideBar;
                            return;
                        }
                        this.mNarrowSpace = 2;
                        this.mNarrowBar = 2;
                        this.mWideSpace = 5;
                        this.mWideBar = 5;
                        return;
                    }
                    else
                    {
                        this.mNarrowSpace = 1;
                        this.mNarrowBar = 1;
                        this.mWideSpace = 3;
                        this.mWideBar = 3;
                        return;
                    }
                }
                else
                {
                    this.mNarrowSpace = 1;
                    this.mNarrowBar = 1;
                    this.mWideSpace = 2;
                    this.mWideBar = 2;
                }
            }

            public BarcodeSymbol.BarRatioTypes BarRatioType
            {
                get 
                {
                    return this.mBarRatioType; 
                }
                set 
                {
                    this.mBarRatioType = value; 
                }
            }

            /// <summary>
            /// This getter and the three below it share one rule: presets map to fixed widths
            /// (narrow 1, 1 or 2; wide 2, 3 or 5), and anything else reads the stored field.
            /// </summary>
            public int NarrowSpace
            {
                get
                {
                    switch (this.mBarRatioType)
                    {
                        case BarcodeSymbol.BarRatioTypes.Narrow1Wide2:
                        case BarcodeSymbol.BarRatioTypes.Narrow1Wide3:
                            return 1;
                        case BarcodeSymbol.BarRatioTypes.Narrow2Wide5:
                            return 2;
                        case BarcodeSymbol.BarRatioTypes.AnyRatio:
                            return this.mNarrowSpace;
                        default:
                            return this.mNarrowSpace;
                    }
                }
                set { this.mNarrowSpace = value; }
            }

            public int NarrowBar
            {
                get
                {
                    switch (this.mBarRatioType)
                    {
                        case BarcodeSymbol.BarRatioTypes.Narrow1Wide2:
                        case BarcodeSymbol.BarRatioTypes.Narrow1Wide3:
                            return 1;
                        case BarcodeSymbol.BarRatioTypes.Narrow2Wide5:
                            return 2;
                        case BarcodeSymbol.BarRatioTypes.AnyRatio:
                            return this.mNarrowBar;
                        default:
                            return this.mNarrowBar;
                    }
                }
                set { this.mNarrowBar = value; }
            }

            public int WideSpace
            {
                get
                {
                    switch (this.mBarRatioType)
                    {
                        case BarcodeSymbol.BarRatioTypes.Narrow1Wide2:
                            return 2;
                        case BarcodeSymbol.BarRatioTypes.Narrow1Wide3:
                            return 3;
                        case BarcodeSymbol.BarRatioTypes.Narrow2Wide5:
                            return 5;
                        case BarcodeSymbol.BarRatioTypes.AnyRatio:
                            return this.mWideSpace;
                        default:
                            return this.mWideSpace;
                    }
                }
                set { this.mWideSpace = value; }
            }

            public int WideBar
            {
                get
                {
                    switch (this.mBarRatioType)
                    {
                        case BarcodeSymbol.BarRatioTypes.Narrow1Wide2:
                            return 2;
                        case BarcodeSymbol.BarRatioTypes.Narrow1Wide3:
                            return 3;
                        case BarcodeSymbol.BarRatioTypes.Narrow2Wide5:
                            return 5;
                        case BarcodeSymbol.BarRatioTypes.AnyRatio:
                            return this.mWideBar;
                        default:
                            return this.mWideBar;
                    }
                }
                set { this.mWideBar = value; }
            }
        }
        /// <summary>
        /// Managed copy of one encoder result: the number of modules, two packed bit rows of the
        /// same length (data bars and guard bars), and the annotation text split into groups. A
        /// default instance has BitLength 0 and null arrays. Draw uses that state both to mean "not
        /// fetched yet" and to mean "encoding failed".
        /// </summary>
        private struct BarcodeDrawingData
        {
            private int mBitLength;
            private byte[] mDataBits;
            private byte[] mGuardBarBits;
            private string[] mAnnotations;
            /// <summary>
            /// Copies from the native buffers in bitd at once, so nothing later depends on those
            /// pointers. Only the GS1-128 annotation types use the single-string layout; every
            /// other type gets four text groups.
            /// </summary>
            public unsafe BarcodeDrawingData(BarcodeSymbol.BITD bitd, BarcodeSymbol.SymbolTypes barcodeType)
            {
                this.mBitLength = (int)bitd.bitlen;
                // Rounds the module count up to whole bytes. For example, a bitlen of 95 gives 11
                // full bytes and 7 leftover bits, so 12 bytes.
                int byteCount = this.mBitLength / 8;
                if (this.mBitLength % 8 != 0)
                {
                    byteCount++;
                }
                this.mDataBits = new byte[byteCount];
                this.mGuardBarBits = new byte[byteCount];
                for (int i = 0; i < byteCount; i++)
                {
                    // The encoder packs four bytes per int with the most significant byte first.
                    // Byte i comes from word i/4, shifted right by 24, 16, 8 or 0 bits. Byte 5,
                    // for example, is bits 16–23 of word 1. The first module ends up in bit 7 of
                    // byte 0, which is the order SetBarPixel reads.
                    int wordIndex = i / 4;
                    int shift = (3 - i % 4) * 8;
                    this.mDataBits[i] = (byte)((bitd.bbitp[wordIndex] >> shift) & 255);
                    this.mGuardBarBits[i] = (byte)((bitd.tbitp[wordIndex] >> shift) & 255);
                }
                switch (barcodeType)
                {
                    case BarcodeSymbol.SymbolTypes.GS1128AnnotationTop:
                    case BarcodeSymbol.SymbolTypes.GS1128AnnotationBottom:
                        {
                            // Reads dtlen bytes of encoder text as ASCII.
                            string annotationText = new string((sbyte*)bitd.bdtp, 0, (int)bitd.dtlen, Encoding.ASCII);
                            StringBuilder stringBuilder = new StringBuilder();
                            // Re-spaces the text into runs of 4, 1, up to 7, up to 9 and 1
                            // characters, with one space between runs. Characters past index 21
                            // are dropped. A 22-character text becomes 26 characters, while a
                            // 10-character text becomes a run of 4, a run of 1 and a run of 5,
                            // joined by two spaces.
                            if (annotationText.Length > 0)
                                stringBuilder.Append(annotationText.Substring(0, Math.Min(4, annotationText.Length)));
                            if (annotationText.Length > 4)
                            {
                                stringBuilder.Append(" ");
                                stringBuilder.Append(annotationText.Substring(4, 1));
                            }
                            if (annotationText.Length > 5)
                            {
                                stringBuilder.Append(" ");
                                stringBuilder.Append(annotationText.Substring(5, Math.Min(7, annotationText.Length - 5)));
                            }
                            if (annotationText.Length > 12)
                            {
                                stringBuilder.Append(" ");
                                stringBuilder.Append(annotationText.Substring(12, Math.Min(9, annotationText.Length - 12)));
                            }
                            if (annotationText.Length > 21)
                            {
                                stringBuilder.Append(" ");
                                stringBuilder.Append(annotationText.Substring(21, 1));
                            }

                            this.mAnnotations = new string[1];
                            this.mAnnotations[0] = stringBuilder.ToString();

                            break;
                        }
                    // Splits the text into four consecutive groups using the first four ktcnt
                    // counts, each clipped to the bytes still unread. For example, counts {1, 6,
                    // 6, 0} with dtlen 13 give a 1-character group, two 6-character groups and an
                    // empty group. A group that runs past dtlen is cut short, and any later groups
                    // are empty.
                    default:
                        this.mAnnotations = new string[4];
                        int offset = 0;
                        for (int i = 0; i < this.mAnnotations.Length; i++)
                        {
                            // Once offset reaches dtlen, count becomes zero or negative, which
                            // selects the empty-string branch. Adding a non-positive count leaves
                            // offset where it is.
                            int count = Math.Min((int)bitd.ktcnt[i], (int)bitd.dtlen - offset);
                            if (count > 0)
                            {
                                this.mAnnotations[i] = new string((sbyte*)bitd.bdtp, offset, count, Encoding.ASCII);
                            }
                            else
                            {
                                this.mAnnotations[i] = string.Empty;
                            }
                            offset += count;
                        }
                        break;
                }
            }
            public int BitLength
            {
                get { return this.mBitLength; }
            }

            public byte[] DataBits
            {
                get { return this.mDataBits; }
            }

            public byte[] GuardBarBits
            {
                get { return this.mGuardBarBits; }
            }

            /// <summary>
            /// All groups joined with no separator; empty when the array is null, as in a default
            /// instance.
            /// </summary>
            public string Annotation
            {
                get
                {
                    string result = string.Empty;
                    if (this.mAnnotations != null)
                    {
                        string[] annotations = this.mAnnotations;
                        for (int i = 0; i < annotations.Length; i++)
                        {
                            string part = annotations[i];
                            result += part;
                        }
                    }
                    return result;
                }
            }

            public string[] Annotations
            {
                get { return this.mAnnotations; }
            }

            /// <summary>
            /// A zero or negative module count means there is nothing to draw.
            /// </summary>
            public bool IsEmpty
            {
                get { return this.mBitLength <= 0; }
            }
        }
        /// <summary>
        /// Instance state. The constructor sets the inputs, and Draw updates mBarWidth, mBarHeight,
        /// mBarRelativePosition and the two caches below it. Both bar sizes start at 0.
        /// </summary>
        private BarcodeSymbol.SymbolTypes mSymbolType;
        private BarcodeSymbol.BarRatioSettings mBarRatio;
        private bool mIsBarHeightIncludingGuardBar;
        private string mData;
        /// <summary>
        /// May be null. Annotation text is then not drawn, but the margins are still computed from
        /// mFontSize.
        /// </summary>
        private System.Drawing.Font mFont;
        /// <summary>
        /// Pixel cell that each annotation character is scaled to fill. The height is used through
        /// Math.Abs, so its sign does not matter.
        /// </summary>
        private System.Drawing.Size mFontSize;
        private System.Text.Encoding mEncoding;
        private int mBarWidth;
        private int mBarHeight;
        private System.Drawing.Point mBarRelativePosition;
        /// <summary>
        /// Encoder result, fetched on the first Draw and then reused, since the data, type and
        /// ratio never change after construction. It stays empty and is fetched again on the next
        /// Draw if encoding fails.
        /// </summary>
        private BarcodeSymbol.BarcodeDrawingData mBarcodeDrawingData;
        /// <summary>
        /// Bars rendered at mBarWidth by mBarHeight, in black on white. It is set to null whenever
        /// either size changes, and rebuilt on the next Draw.
        /// </summary>
        private System.Drawing.Bitmap mSymbolBitmap;
        /// <summary>
        /// Chooses tmAveCharWidth instead of tmMaxCharWidth as the glyph width that mFontSize.Width
        /// is scaled against.
        /// </summary>
        private bool mIsUsedAveCharWidth = false;
        /// <summary>
        /// Because CharSet is Unicode and the name is not exact, the runtime binds this to
        /// GetTextMetricsW, which matches the 2-byte char fields of TEXTMETRIC.
        /// </summary>
        [DllImport("GDI32.dll", CharSet = CharSet.Unicode)]
        protected static extern bool GetTextMetrics(IntPtr hdc, out BarcodeSymbol.TEXTMETRIC lptm);
        [DllImport("GDI32.dll")]
        protected static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObj);
        [DllImport("GDI32.dll")]
        public static extern bool DeleteObject(IntPtr hObj);
        /// <summary>
        /// Input block for the encoder: the length of the data bytes and a pointer to them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct BDT
        {
            public short len;
            public unsafe byte* dt;
        }
        /// <summary>
        /// Output block the encoder fills: the module count, pointers to the packed bar and
        /// guard-bar words, the length and pointer of the annotation text, and group counts.
        /// BarcodeDrawingData reads only the first four of the six counts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private unsafe struct BITD
        {
            public short bitlen;
            public unsafe int* bbitp;
            public unsafe int* tbitp;
            public short dtlen;
            public unsafe byte* bdtp;
            public fixed short ktcnt[6];
        }
        /// <summary>
        /// Native encoder. A return value of 0 is treated as success, and any other value as
        /// failure.
        /// </summary>
        [DllImport("BCD32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern short Bcd_Bit(short barType, short guardBar, short annotation, short* ratio, BarcodeSymbol.BDT* bcdp, BarcodeSymbol.BITD* bitp);
        /// <summary>
        /// A null data string is stored as empty. The encoding is later used without a null check,
        /// so it must be set. The font may be null.
        /// </summary>
        public BarcodeSymbol(BarcodeSymbol.SymbolTypes symbolType, BarcodeSymbol.BarRatioSettings barRatio, bool barHeightIncludingGuardBar, string data, System.Drawing.Font font, System.Drawing.Size fontSize, System.Text.Encoding encoding, bool IsUsedAveCharWidth = false)
        {
            this.mSymbolType = symbolType;
            this.mBarRatio = barRatio;
            this.mIsBarHeightIncludingGuardBar = barHeightIncludingGuardBar;
            this.mData = data;
            if (this.mData == null)
            {
                this.mData = string.Empty;
            }
            this.mFont = font;
            this.mFontSize = fontSize;
            this.mEncoding = encoding;
            this.mBarRelativePosition = System.Drawing.Point.Empty;
            this.mBarcodeDrawingData = default(BarcodeSymbol.BarcodeDrawingData);

            this.mIsUsedAveCharWidth = IsUsedAveCharWidth;
        }

        public BarcodeSymbol.SymbolTypes SymbolType
        {
            get { return this.mSymbolType; }
        }

        /// <summary>
        /// True for the GuardBar variants and also for the EAN/UPC Annotation variants, so
        /// annotated symbols also get the 20-pixel guard rows. False for the GS1-128 types and
        /// every other type.
        /// </summary>
        public bool IsGuardBar
        {
            get
            {
                switch (this.mSymbolType)
                {
                    case BarcodeSymbol.SymbolTypes.Ean13:
                    case BarcodeSymbol.SymbolTypes.Ean13Price:
                    case BarcodeSymbol.SymbolTypes.Ean8:
                    case BarcodeSymbol.SymbolTypes.GS1128:
                    case BarcodeSymbol.SymbolTypes.GS1128AnnotationTop:
                    case BarcodeSymbol.SymbolTypes.GS1128AnnotationBottom:
                    case BarcodeSymbol.SymbolTypes.UpcA2:
                    case BarcodeSymbol.SymbolTypes.UpcA:
                        break;
                    case BarcodeSymbol.SymbolTypes.Ean13GuardBar:
                    case BarcodeSymbol.SymbolTypes.Ean13PriceGuardBar:
                    case BarcodeSymbol.SymbolTypes.Ean8GuardBar:
                    case BarcodeSymbol.SymbolTypes.UpcA2GuardBar:
                    case BarcodeSymbol.SymbolTypes.UpcAGuardBar:
                        return true;
                    case BarcodeSymbol.SymbolTypes.Ean13Annotation:
                    case BarcodeSymbol.SymbolTypes.Ean13PriceAnnotation:
                    case BarcodeSymbol.SymbolTypes.Ean8Annotation:
                    case BarcodeSymbol.SymbolTypes.UpcA2Annotation:
                    case BarcodeSymbol.SymbolTypes.UpcAAnnotation:
                        return true;
                    default:
                        break;
                }
                return false;
            }
        }

        /// <summary>
        /// True for the EAN/UPC Annotation variants and both GS1-128 annotation types. This decides
        /// which branch of Draw lays out text, and it is also the annotation flag sent to the
        /// encoder.
        /// </summary>
        public bool IsAnnotation
        {
            get
            {
                switch (this.mSymbolType)
                {
                    case BarcodeSymbol.SymbolTypes.Ean13:
                    case BarcodeSymbol.SymbolTypes.Ean13Price:
                    case BarcodeSymbol.SymbolTypes.Ean8:
                    case BarcodeSymbol.SymbolTypes.GS1128:
                    case BarcodeSymbol.SymbolTypes.UpcA2:
                    case BarcodeSymbol.SymbolTypes.UpcA:
                        break;
                    case BarcodeSymbol.SymbolTypes.Ean13GuardBar:
                    case BarcodeSymbol.SymbolTypes.Ean13PriceGuardBar:
                    case BarcodeSymbol.SymbolTypes.Ean8GuardBar:
                    case BarcodeSymbol.SymbolTypes.UpcA2GuardBar:
                    case BarcodeSymbol.SymbolTypes.UpcAGuardBar:
                        break;
                    case BarcodeSymbol.SymbolTypes.Ean13Annotation:
                    case BarcodeSymbol.SymbolTypes.Ean13PriceAnnotation:
                    case BarcodeSymbol.SymbolTypes.Ean8Annotation:
                    case BarcodeSymbol.SymbolTypes.GS1128AnnotationTop:
                    case BarcodeSymbol.SymbolTypes.GS1128AnnotationBottom:
                    case BarcodeSymbol.SymbolTypes.UpcA2Annotation:
                    case BarcodeSymbol.SymbolTypes.UpcAAnnotation:
                        return true;
                    default:
                        break;
                }
                return false;
            }
        }

        /// <summary>
        /// Fixed 1:2 preset for the EAN, UPC, NW7Short, Code93, Code128, Ean128, Msi, BookLand,
        /// UpcAddOn and GS1-128 types, and 1:3 for NW7Satoc. Codabar, Code39, the three 2of5 types
        /// and Code11 use the ratio given to the constructor.
        /// </summary>
        public BarcodeSymbol.BarRatioSettings BarRatio
        {
            get
            {
                switch (this.mSymbolType)
                {
                    case BarcodeSymbol.SymbolTypes.Ean13:
                    case BarcodeSymbol.SymbolTypes.Ean13GuardBar:
                    case BarcodeSymbol.SymbolTypes.Ean13Annotation:
                    case BarcodeSymbol.SymbolTypes.Ean13Price:
                    case BarcodeSymbol.SymbolTypes.Ean13PriceGuardBar:
                    case BarcodeSymbol.SymbolTypes.Ean13PriceAnnotation:
                    case BarcodeSymbol.SymbolTypes.Ean8:
                    case BarcodeSymbol.SymbolTypes.Ean8GuardBar:
                    case BarcodeSymbol.SymbolTypes.Ean8Annotation:
                    case BarcodeSymbol.SymbolTypes.UpcE:
                    case BarcodeSymbol.SymbolTypes.UpcA2:
                    case BarcodeSymbol.SymbolTypes.UpcA2GuardBar:
                    case BarcodeSymbol.SymbolTypes.UpcA2Annotation:
                    case BarcodeSymbol.SymbolTypes.UpcA:
                    case BarcodeSymbol.SymbolTypes.UpcAGuardBar:
                    case BarcodeSymbol.SymbolTypes.UpcAAnnotation:
                        return new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow1Wide2);
                    case BarcodeSymbol.SymbolTypes.NW7Short:
                        return new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow1Wide2);
                    case BarcodeSymbol.SymbolTypes.NW7Satoc:
                        return new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow1Wide3);
                    case BarcodeSymbol.SymbolTypes.Code93:
                        return new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow1Wide2);
                    case BarcodeSymbol.SymbolTypes.Code128:
                    case BarcodeSymbol.SymbolTypes.Code128A:
                    case BarcodeSymbol.SymbolTypes.Code128B:
                    case BarcodeSymbol.SymbolTypes.Code128C:
                        return new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow1Wide2);
                    case BarcodeSymbol.SymbolTypes.Ean128:
                        return new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow1Wide2);
                    case BarcodeSymbol.SymbolTypes.Msi:
                        return new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow1Wide2);
                    case BarcodeSymbol.SymbolTypes.BookLand:
                    case BarcodeSymbol.SymbolTypes.UpcAddOn:
                        return new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow1Wide2);
                    case BarcodeSymbol.SymbolTypes.GS1128:
                    case BarcodeSymbol.SymbolTypes.GS1128AnnotationTop:
                    case BarcodeSymbol.SymbolTypes.GS1128AnnotationBottom:
                        return new BarcodeSymbol.BarRatioSettings(BarcodeSymbol.BarRatioTypes.Narrow1Wide2);
                    case BarcodeSymbol.SymbolTypes.Codabar:
                        return this.mBarRatio;
                    case BarcodeSymbol.SymbolTypes.Code39:
                        return this.mBarRatio;
                    case BarcodeSymbol.SymbolTypes.Interleaved2of5:
                        return this.mBarRatio;
                    case BarcodeSymbol.SymbolTypes.Industrial2of5:
                        return this.mBarRatio;
                    case BarcodeSymbol.SymbolTypes.Matrix2of5:
                        return this.mBarRatio;
                    case BarcodeSymbol.SymbolTypes.Code11:
                        return this.mBarRatio;
                    // Every declared member is handled above, so this is reached only by an
                    // integer cast to a value outside the enum.
                    default:
                        throw new System.InvalidOperationException();
                }
            }
        }

        public bool IsBarHeightIncludingGuardBar
        {
            get { return this.mIsBarHeightIncludingGuardBar; }
        }

        public string Data
        {
            get { return this.mData; }
        }

        public System.Drawing.Font Font
        {
            get { return this.mFont; }
        }

        public System.Drawing.Size FontSize
        {
            get { return this.mFontSize; }
        }

        public System.Text.Encoding Encoding
        {
            get { return this.mEncoding; }
        }

        public int BarWidth
        {
            get { return this.mBarWidth; }
        }

        public int BarHeight
        {
            get { return this.mBarHeight; }
        }

        public System.Drawing.Point BarRelativePosition
        {
            get { return this.mBarRelativePosition; }
        }

        public bool IsUsedAveCharWidth
        {
            get { return this.mIsUsedAveCharWidth; }
        }

        /// <summary>
        /// Sizing pass with no Graphics. Draw works out bar width and height to fit the size and
        /// stores them in BarWidth and BarHeight. The returned size is only tested for emptiness,
        /// so the result is false only when encoding fails.
        /// </summary>
        public bool OptimizeSize(System.Drawing.Size size)
        {
            System.Drawing.Size drawingSize = this.Draw(0, 0, size, null, System.Drawing.Color.Black);
            bool result = !drawingSize.IsEmpty;
            return result;
        }

        /// <summary>
        /// Measures the full area, bars plus annotation margins, that the given bar sizes would
        /// take, without painting. It also builds and caches the bitmap at those sizes.
        /// </summary>
        public System.Drawing.Size GetDrawingSize(int barWidth, int barHeight)
        {
            if (barWidth <= 0 || barHeight <= 0)
            {
                return System.Drawing.Size.Empty;
            }
            System.Drawing.Size drawingSize = this.Draw(barWidth, barHeight, System.Drawing.Size.Empty, null, System.Drawing.Color.Black);
            return drawingSize;
        }

        /// <summary>
        /// Paints the symbol at the given bar sizes and returns false when either size is not
        /// positive or encoding fails. The bars are placed at BarRelativePosition within the drawn
        /// area.
        /// </summary>
        public bool Draw(int barWidth, int barHeight, System.Drawing.Graphics g, System.Drawing.Color foreColor)
        {
            if (barWidth <= 0 || barHeight <= 0)
            {
                return false;
            }
            System.Drawing.Size drawingSize = this.Draw(barWidth, barHeight, System.Drawing.Size.Empty, g, foreColor);
            bool result = !drawingSize.IsEmpty;
            return result;
        }

        /// <summary>
        /// For each row from top to top + height - 1, walks the bits from most significant down,
        /// stopping at bitCount. Each bit covers barWidth pixels. Set bits are painted black, and
        /// clear bits keep the white fill. For example, with barWidth 2 and byte 0xA0 with bitCount
        /// 3, pixels 0–1 become black, 2–3 stay white and 4–5 become black.
        /// </summary>
        private static void SetBarPixel(Bitmap2 bitmap2, byte[] barBits, int bitCount, int barWidth, int top, int height)
        {
            for (int i = 0; i < height; i++)
            {
                int x = 0;
                int y = top + i;
                int byteCount = bitCount / 8;
                if (bitCount % 8 != 0)
                {
                    byteCount++;
                }
                for (int j = 0; j < byteCount; j++)
                {
                    byte bits = barBits[j];
                    byte mask = 128;
                    // The bitCount test stops partway through the last byte, so padding bits
                    // beyond the module count are never drawn.
                    for (int k = 0; k < 8 && j * 8 + k < bitCount; k++)
                    {
                        for (int l = 0; l < barWidth; l++)
                        {
                            if ((bits & mask) != 0)
                            {
                                bitmap2.SetPixel(x, y, System.Drawing.Color.Black);
                            }
                            x++;
                        }
                        mask = (byte)(mask >> 1);
                    }
                }
            }
        }

        /// <summary>
        /// Shared worker. When barWidth and barHeight are positive it renders at those sizes,
        /// painting only when g is not null, and returns bars plus margins. When they are zero it
        /// renders at the smallest sizes, derives bar sizes from size, stores them for later and
        /// returns the measured size. Empty means encoding failed.
        /// </summary>
        private System.Drawing.Size Draw(int barWidth, int barHeight, System.Drawing.Size size, System.Drawing.Graphics g, System.Drawing.Color foreColor)
        {
            object lockObject;

            // Held for the whole call, including the early return below, and released in the
            // finally block.
            Monitor.Enter(lockObject = m_oLockObject);
            try
            {
                int leftMargin;
                int rightMargin;
                int topMargin;
                int bottomMargin;
                System.Drawing.Size drawingSize = System.Drawing.Size.Empty;
                this.mBarRelativePosition = System.Drawing.Point.Empty;
                // A sizing call, or a change in either bar size, discards the cached bitmap so
                // that it is rebuilt below.
                if (barWidth <= 0 || barHeight <= 0)
                {
                    this.mSymbolBitmap = null;
                }
                else
                {
                    if (barWidth != this.mBarWidth || barHeight != this.mBarHeight)
                    {
                        this.mSymbolBitmap = null;
                    }
                }
                this.mBarWidth = System.Math.Max(1, barWidth);
                // When the guard bar counts inside the bar height, GetBarcodeImage takes 20 rows
                // from it, so 21 keeps at least one data row. For example, a request for 10
                // becomes 21.
                if (this.IsGuardBar && this.IsBarHeightIncludingGuardBar)
                {
                    this.mBarHeight = System.Math.Max(barHeight, 21);
                }
                else
                {
                    this.mBarHeight = System.Math.Max(barHeight, 1);
                }
                // Encodes only once per instance. Checking again after the call detects a failed
                // encode.
                if (this.mBarcodeDrawingData.IsEmpty)
                {
                    this.mBarcodeDrawingData = this.GetBarcodeDrawingData();
                }
                // The return happens inside the try block, so the lock is still released. Note
                // that mBarWidth and mBarHeight have already been changed by this point.
                if (this.mBarcodeDrawingData.IsEmpty)
                {
                    return System.Drawing.Size.Empty;
                }
                if (this.mSymbolBitmap == null)
                {
                    this.mSymbolBitmap = this.GetBarcodeImage(this.mBarcodeDrawingData, this.mBarWidth, this.mBarHeight);
                }
                // GS1-128 text is one centred line above or below the bars. The bars stay at x 0,
                // and any text wider than the bars goes into the right margin.
                if (this.mSymbolType == BarcodeSymbol.SymbolTypes.GS1128AnnotationTop || this.mSymbolType == BarcodeSymbol.SymbolTypes.GS1128AnnotationBottom)
                {
                    string annotation = this.mBarcodeDrawingData.Annotation;
                    float scaleX;
                    float scaleY;
                    float offsetX;
                    this.GetAnnotationScaleAndOffset(this.mBarcodeDrawingData.Annotation, out scaleX, out scaleY, out offsetX);
                    // The text width is one font cell per character plus a pitch for each gap
                    // between characters. For example, 26 characters with a 10-pixel cell give 260
                    // + 25 × 2 = 310.
                    System.Drawing.Size annotationSize = new System.Drawing.Size(this.mFontSize.Width * annotation.Length, System.Math.Abs(this.mFontSize.Height));
                    if (annotation.Length > 1)
                    {
                        annotationSize.Width += (annotation.Length - 1) * UCC128_ANNOTATION_CHARACTER_PITCH;
                    }
                    leftMargin = 0;
                    // Only the part of the text wider than the bitmap adds to the right margin.
                    // With 310 pixels of text over 300 pixels of bars, the margin is 10.
                    rightMargin = System.Math.Max(0, annotationSize.Width - this.mSymbolBitmap.Width);
                    if (this.mSymbolType != BarcodeSymbol.SymbolTypes.GS1128AnnotationTop)
                    {
                        if (this.mSymbolType != BarcodeSymbol.SymbolTypes.GS1128AnnotationBottom)
                        {
                            topMargin = 0;
                            bottomMargin = 0;
                        }
                        else
                        {
                            topMargin = 0;
                            bottomMargin = annotationSize.Height + UCC128_ANNOTATION_GAP;
                        }
                    }
                    else
                    {
                        // The text height plus the 10-pixel gap goes above the bars for the top
                        // variant or below them for the bottom variant. The bitmap is then drawn
                        // at y = topMargin.
                        topMargin = annotationSize.Height + UCC128_ANNOTATION_GAP;
                        bottomMargin = 0;
                    }

                    if (g != null && this.mFont != null)
                    {
                        // Centres the text over the bars when it is narrower, and starts it at x 0
                        // when it is wider.
                        int annotationLeft = System.Math.Max(0, (this.mSymbolBitmap.Width - annotationSize.Width) / 2);
                        System.Drawing.Point annotationOrigin;
                        if (topMargin > 0)
                        {
                            annotationOrigin = new System.Drawing.Point(annotationLeft, 0);
                        }
                        else
                        {
                            annotationOrigin = new System.Drawing.Point(annotationLeft, this.mSymbolBitmap.Height + UCC128_ANNOTATION_GAP);
                        }
                        System.Drawing.Drawing2D.Matrix savedTransform = g.Transform;
                        try
                        {
                            g.ResetTransform();
                            // The transform scales each glyph to fill its font cell. Positions are
                            // divided by the same scale below, so they still land on the intended
                            // output pixels.
                            g.ScaleTransform(scaleX, scaleY);
                            System.Drawing.Brush brush = new System.Drawing.SolidBrush(foreColor);
                            try
                            {
                                for (int i = 0; i < annotation.Length; i++)
                                {
                                    string s = annotation.Substring(i, 1);
                                    // Each character is placed at its cell, and the extra pitch
                                    // only starts from the third character. With a cell width of
                                    // 10, characters 0, 1 and 2 start at offsets 0, 10 and 22.
                                    int x = annotationOrigin.X + i * this.mFontSize.Width;
                                    if (i > 1)
                                    {
                                        x += (i - 1) * UCC128_ANNOTATION_CHARACTER_PITCH;
                                    }
                                    System.Drawing.Point charPoint = new System.Drawing.Point(x, annotationOrigin.Y);
                                    // After scaling, the device x equals charX + offsetX, so the
                                    // glyph's leading inset measured by
                                    // GetAnnotationScaleAndOffset is removed.
                                    System.Drawing.PointF drawPoint = new System.Drawing.PointF(((float)charPoint.X + offsetX) / scaleX, (float)charPoint.Y / scaleY);
                                    g.DrawString(s, this.mFont, brush, drawPoint);
                                }
                            }
                            finally
                            {
                                if (brush != null)
                                {
                                    brush.Dispose();
                                }
                            }
                        }
                        finally
                        {
                            // Puts the caller's transform back even if drawing throws.
                            g.Transform = savedTransform;
                        }
                    }
                }
                else if (this.IsAnnotation)
                {
                    float scaleX, scaleY, offsetX;
                    // The scale and offset are measured on a digit string here, rather than on the
                    // actual annotation text.
                    GetAnnotationScaleAndOffset("1234567890", out scaleX, out scaleY, out offsetX);
                    string[] annotations = this.mBarcodeDrawingData.Annotations;
                    if (annotations.Length > 0)
                    {
                        // The first text group sits to the left of the bars. The left margin is
                        // its width plus half a cell; for example, one character with a 10-pixel
                        // cell gives 10 + 5 = 15.
                        leftMargin = this.mFontSize.Width * annotations[0].Length;
                    }
                    else
                    {
                        leftMargin = 0;
                    }
                    if (leftMargin > 0)
                    {
                        leftMargin += this.mFontSize.Width / 2;
                    }
                    // The fourth group sits to the right of the bars. Its margin is its width plus
                    // half a cell, rounded up through rightPadding; for example, two characters
                    // with an 11-pixel cell give 22 + 5 + 1 = 28.
                    if (annotations.Length > 3)
                    {
                        rightMargin = this.mFontSize.Width * annotations[3].Length;
                    }
                    else
                    {
                        rightMargin = 0;
                    }
                    int rightPadding;
                    if (rightMargin > 0)
                    {
                        rightMargin += this.mFontSize.Width / 2;
                        rightPadding = this.mFontSize.Width % 2;
                    }
                    else
                    {
                        rightPadding = 0;
                    }
                    rightMargin += rightPadding;
                    topMargin = 0;
                    // The text starts GUARD_BAR_LAP pixels above the bitmap's bottom edge, so only
                    // the part of the font height below that edge adds a margin. For example, a
                    // height of 20 gives 5, and any height up to 15 gives 0.
                    bottomMargin = System.Math.Abs(this.mFontSize.Height) - GUARD_BAR_LAP;
                    bottomMargin = System.Math.Max(0, bottomMargin);
                    if (g != null && this.mFont != null)
                    {
                        // Pixel bands for the two middle groups, in output coordinates that
                        // include leftMargin. Each band starts a few bar widths inside its half of
                        // the bitmap. For example, with a bitmap 190 pixels wide, barWidth 2 and
                        // leftMargin 15, the left band starts at 23 and the right band at 95 + 6 +
                        // 15 = 116.
                        int leftGroupStart = 4 * this.mBarWidth + leftMargin;
                        int rightGroupStart = (int)((float)(this.mSymbolBitmap.Width / 2) + (float)(3 * this.mBarWidth) + (float)leftMargin);
                        int addOnStart = this.mSymbolBitmap.Width + leftMargin;
                        // Continuing that example, both widths come to 81: 116 − 23 − 12 for the
                        // left band and 190 − 116 − 8 + 15 for the right band.
                        int leftGroupWidth = rightGroupStart - leftGroupStart - 3 * this.mBarWidth * 2;
                        int rightGroupWidth = this.mSymbolBitmap.Width - rightGroupStart - 4 * this.mBarWidth + leftMargin;
                        System.Drawing.Drawing2D.Matrix savedTransform = g.Transform;
                        try
                        {
                            g.ResetTransform();
                            g.ScaleTransform(scaleX, scaleY);
                            // The text line starts 15 pixels above the bottom of the bitmap's
                            // rows. Since the bitmap is drawn at topMargin 0, this is the same in
                            // output coordinates.
                            int annotationTop = this.mSymbolBitmap.Height - GUARD_BAR_LAP;
                            int groupCount = System.Math.Min(4, this.mBarcodeDrawingData.Annotations.Length);
                            System.Drawing.Brush brush = new System.Drawing.SolidBrush(foreColor);
                            try
                            {
                                for (int group = 0; group < groupCount; group++)
                                {
                                    string groupText = this.mBarcodeDrawingData.Annotations[group];
                                    int length = groupText.Length;
                                    for (int k = 0; k < length; k++)
                                    {
                                        int charX;
                                        switch (group)
                                        {
                                            case 0:
                                                {
                                                    charX = this.mFontSize.Width * k;
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    charX = leftGroupStart + this.mFontSize.Width * k;
                                                    if (length - 1 > 0)
                                                    {
                                                        // Spreads the characters so that the first one
                                                        // starts at the group start and the last one ends at
                                                        // the group start plus the group width. For example,
                                                        // with width 81, six characters and a 10-pixel cell,
                                                        // the spacing is (81 − 60) / 5 = 4.2, so the sixth
                                                        // character starts at 23 + 50 + 21 = 94. A single
                                                        // character gets no spacing and sits at the group
                                                        // start.
                                                        float spacing = (float)(leftGroupWidth - this.mFontSize.Width * length) / (float)(length - 1);
                                                        // When the characters would be packed closer than a
                                                        // third of a cell (an integer third), Int32.MinValue
                                                        // marks them so the test below skips them. The whole
                                                        // group is then left out rather than drawn
                                                        // overlapping.
                                                        if (this.mFontSize.Width + spacing < (float)(this.mFontSize.Width / 3))
                                                        {
                                                            charX = System.Int32.MinValue;
                                                        }
                                                        else
                                                        {
                                                            charX += (int)System.Math.Round((double)(spacing * (float)k), 0, System.MidpointRounding.AwayFromZero);
                                                        }
                                                    }
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    charX = rightGroupStart + this.mFontSize.Width * k;
                                                    if (length - 1 > 0)
                                                    {
                                                        float spacing = (float)(rightGroupWidth - this.mFontSize.Width * length) / (float)(length - 1);
                                                        if (this.mFontSize.Width + spacing < (float)(this.mFontSize.Width / 3))
                                                        {
                                                            charX = System.Int32.MinValue;
                                                        }
                                                        else
                                                        {
                                                            charX += (int)System.Math.Round((double)(spacing * (float)k), 0, System.MidpointRounding.AwayFromZero);
                                                        }
                                                    }
                                                    break;
                                                }
                                            case 3:
                                                {
                                                    // Right-aligns the fourth group inside the right
                                                    // margin, which starts at the bitmap's right edge,
                                                    // and leaves rightPadding free at the far end.
                                                    charX = addOnStart + (rightMargin - this.mFontSize.Width * length) + this.mFontSize.Width * k - rightPadding;
                                                    break;
                                                }
                                            default:
                                                {
                                                    charX = this.mFontSize.Width * k;
                                                    break;
                                                }
                                        }
                                        // Skips characters marked as too crowded in groups 1 and
                                        // 2.
                                        if (charX > System.Int32.MinValue)
                                        {
                                            string character = groupText[k].ToString();
                                            System.Drawing.Point charPoint = new System.Drawing.Point(charX, annotationTop);
                                            System.Drawing.PointF drawPoint = new System.Drawing.PointF(((float)charPoint.X + offsetX) / scaleX, (float)charPoint.Y / scaleY);
                                            g.DrawString(character, this.mFont, brush, drawPoint);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                if (brush != null)
                                {
                                    brush.Dispose();
                                }
                            }
                        }
                        finally
                        {
                            g.Transform = savedTransform;
                        }
                    }
                }
                else
                {
                    leftMargin = 0;
                    rightMargin = 0;
                    topMargin = 0;
                    bottomMargin = 0;
                }
                if (g != null)
                {
                    // The remap table makes the white background transparent and draws the black
                    // bars in foreColor. Only the bars then cover whatever is already on g.
                    ImageAttributes imageAttributes = new ImageAttributes();
                    ColorMap whiteToTransparent = new ColorMap();
                    whiteToTransparent.OldColor = System.Drawing.Color.White;
                    whiteToTransparent.NewColor = System.Drawing.Color.Transparent;
                    ColorMap blackToForeColor = new ColorMap();
                    blackToForeColor.OldColor = System.Drawing.Color.Black;
                    blackToForeColor.NewColor = foreColor;
                    ColorMap[] map = new ColorMap[] { whiteToTransparent, blackToForeColor };
                    imageAttributes.SetRemapTable(map, ColorAdjustType.Bitmap);
                    // The bitmap is drawn at its own size, shifted by the margins, so text laid
                    // out relative to those margins lines up with the bars.
                    System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(leftMargin, topMargin, this.mSymbolBitmap.Width, this.mSymbolBitmap.Height);
                    g.DrawImage(this.mSymbolBitmap, destRect, 0, 0, this.mSymbolBitmap.Width, this.mSymbolBitmap.Height, System.Drawing.GraphicsUnit.Pixel, imageAttributes);
                }
                if (barWidth <= 0)
                {
                    switch (this.mSymbolType)
                    {
                        case BarcodeSymbol.SymbolTypes.GS1128AnnotationTop:
                        case BarcodeSymbol.SymbolTypes.GS1128AnnotationBottom:
                            // The GS1-128 left margin is 0, and the right margin only holds text
                            // overhang, so the full target width is divided among the modules.
                            barWidth = size.Width / this.mSymbolBitmap.Width;
                            break;
                        default:
                            // In the sizing path mBarWidth is 1, so the bitmap width equals the
                            // module count. For example, a target width of 230 with margins of 15
                            // and 15 over 95 modules gives a bar width of 200 / 95 = 2, and the
                            // result is never allowed below 1.
                            barWidth = (size.Width - leftMargin - rightMargin) / this.mSymbolBitmap.Width;
                            break;
                    }
                    barWidth = System.Math.Max(1, barWidth);
                }
                if (barHeight <= 0)
                {
                    // The height left for bars after the text margins. When the guard bar is not
                    // counted inside the bar height, its 20 rows are also removed, so the image
                    // still fits: a height of 100 with a bottom margin of 5 and separate guard
                    // rows gives 75.
                    barHeight = size.Height - topMargin - bottomMargin;
                    if (this.IsGuardBar && !this.IsBarHeightIncludingGuardBar)
                    {
                        barHeight -= 20;
                    }
                    if (this.IsGuardBar && this.IsBarHeightIncludingGuardBar)
                    {
                        barHeight = System.Math.Max(barHeight, 21);
                    }
                    else
                    {
                        barHeight = System.Math.Max(barHeight, 1);
                    }
                }
                // Measured from the bitmap that exists now, before the new bar sizes take effect.
                // In the sizing path this is the smallest-size symbol rather than the fitted one.
                drawingSize = this.mSymbolBitmap.Size;
                drawingSize.Width += leftMargin + rightMargin;
                drawingSize.Height += topMargin + bottomMargin;
                // Stores any derived size and discards the bitmap, so the next Draw rebuilds at
                // the stored size.
                if (this.mBarWidth != barWidth)
                {
                    this.mBarWidth = barWidth;
                    this.mSymbolBitmap = null;
                }
                if (this.mBarHeight != barHeight)
                {
                    this.mBarHeight = barHeight;
                    this.mSymbolBitmap = null;
                }
                // Offset of the bars within the returned drawing size.
                this.mBarRelativePosition = new System.Drawing.Point(leftMargin, topMargin);
                return drawingSize;
            }
            finally
            {
                // Always set before the try block, so the lock taken above is always released
                // here.
                if (lockObject != null)
                { 
                    Monitor.Exit(lockObject); 
                }
            }
        }

        /// <summary>
        /// Has the encoder turn the data into bars. A non-zero result, or a call that throws
        /// (no encoder), gives the empty pattern that Draw treats as failure.
        /// </summary>
        private unsafe BarcodeSymbol.BarcodeDrawingData GetBarcodeDrawingData()
        {
            // The ratio is taken from the BarRatio property, so fixed symbologies use their preset
            // widths no matter what was passed to the constructor.
            BarcodeSymbol.BarRatioSettings barRatio = this.BarRatio;
            short* ratio = stackalloc short[4];
            ratio[0] = (short)barRatio.NarrowSpace;
            ratio[1] = (short)barRatio.NarrowBar;
            ratio[2] = (short)barRatio.WideSpace;
            ratio[3] = (short)barRatio.WideBar;
            // The data string is converted with the caller's encoding, and those bytes are exactly
            // what the encoder receives.
            byte[] data = this.mEncoding.GetBytes(this.mData);
            // An empty array gives a null pointer under fixed, so one zero byte keeps the address
            // valid; the length passed stays 0.
            byte[] workBytes = (data.Length > 0) ? data : new byte[1];
            BarcodeSymbol.BITD bitd = default(BarcodeSymbol.BITD);
            short ret;
            fixed (byte* p = workBytes)
            {
                BarcodeSymbol.BDT bdt;
                bdt.len = (short)data.Length;
                bdt.dt = p;
                try
                {
                    // The symbol type is passed as its enum ordinal, and the two flags as 0 or 1
                    // from IsGuardBar and IsAnnotation. The fixed block keeps the data bytes in
                    // place for the length of the call.
                    ret = Bcd_Bit((short)this.mSymbolType, (short)(this.IsGuardBar ? 1 : 0), (short)(this.IsAnnotation ? 1 : 0), ratio, &bdt, &bitd);
                }
                catch
                {
                    ret = -1;
                }
            }
            // The pointers in bitd are read only by the BarcodeDrawingData constructor, which
            // copies bits and text into managed arrays straight away.
            if (ret != 0)
            {
                return default(BarcodeSymbol.BarcodeDrawingData);
            }
            return new BarcodeSymbol.BarcodeDrawingData(bitd, this.mSymbolType);
        }

        /// <summary>
        /// Builds a 1-bit image BitLength × barWidth pixels wide, with data bars at the top and,
        /// for guard-bar types, 20 guard rows underneath. The caller keeps the bitmap in
        /// mSymbolBitmap.
        /// </summary>
        private System.Drawing.Bitmap GetBarcodeImage(BarcodeSymbol.BarcodeDrawingData barcodeDrawingData, int barWidth, int barHeight)
        {
            int imageHeight = barHeight;
            int dataBarHeight = imageHeight;
            // When the guard rows count inside barHeight, they take the bottom 20 rows: a height
            // of 60 gives data rows 0–39 and guard rows 40–59. Otherwise the image grows: a height
            // of 60 gives data rows 0–59 and guard rows 60–79. Draw keeps barHeight at least 21 in
            // the first case, so all 20 guard rows fit.
            if (this.IsGuardBar)
            {
                if (this.IsBarHeightIncludingGuardBar)
                {
                    dataBarHeight -= 20;
                    dataBarHeight = System.Math.Max(dataBarHeight, 1);
                }
                else
                {
                    imageHeight += 20;
                }
            }
            // Starts fully white, so only set bits need painting.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(barcodeDrawingData.BitLength * barWidth, imageHeight, System.Drawing.Imaging.PixelFormat.Format1bppIndexed);
            using (Bitmap2 bitmap2 = new Bitmap2(bitmap))
            {
                bitmap2.Fill(System.Drawing.Color.White);
                SetBarPixel(bitmap2, barcodeDrawingData.DataBits, barcodeDrawingData.BitLength, barWidth, 0, dataBarHeight);
                if (this.IsGuardBar)
                {
                    // The guard rows show only the guard-bar bits that the encoder supplied; the
                    // data bits are not repeated there.
                    SetBarPixel(bitmap2, barcodeDrawingData.GuardBarBits, barcodeDrawingData.BitLength, barWidth, dataBarHeight, 20);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Works out the transform scale that makes the font's glyphs fill one mFontSize cell, and
        /// the horizontal shift that removes GDI+'s leading inset before the first glyph. Both
        /// scales are zero when there is no font, and Draw then skips text.
        /// </summary>
        private void GetAnnotationScaleAndOffset(string annotationString, out float scaleX, out float scaleY, out float offsetX)
        {
            if (this.mFont == null)
            {
                scaleX = 0f;
                scaleY = 0f;
                offsetX = 0f;
                return;
            }
            BarcodeSymbol.TEXTMETRIC textMetric = default(BarcodeSymbol.TEXTMETRIC);
            // A 1×1 bitmap provides a Graphics and device context just for measuring. The font
            // handle from ToHfont is selected into that context to read the GDI text metrics, then
            // deleted.
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.PageUnit = System.Drawing.GraphicsUnit.Display;
                    IntPtr hdc = graphics.GetHdc();
                    IntPtr hObj;
                    try
                    {
                        hObj = this.mFont.ToHfont();
                        try
                        {
                            BarcodeSymbol.SelectObject(hdc, hObj);
                            BarcodeSymbol.GetTextMetrics(hdc, out textMetric);
                        }
                        finally
                        {
                            BarcodeSymbol.DeleteObject(hObj);
                        }
                    }
                    finally
                    {
                        graphics.ReleaseHdc(hdc);
                    }
                    // Switches to pixel units before measuring, so the inset is in pixels.
                    graphics.PageUnit = System.Drawing.GraphicsUnit.Pixel;
                    System.Drawing.SizeF sizeF = graphics.MeasureString(annotationString, this.mFont);
                    System.Drawing.CharacterRange[] measurableCharacterRanges = new System.Drawing.CharacterRange[]
                    {
                        new System.Drawing.CharacterRange(0, annotationString.Length)
                    };
                    System.Drawing.RectangleF layoutRect = new System.Drawing.RectangleF(0f, 0f, sizeF.Width, sizeF.Height);
                    System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
                    stringFormat.SetMeasurableCharacterRanges(measurableCharacterRanges);
                    // The left edge of the measured character range is where GDI+ actually places
                    // the first glyph inside a layout box that starts at 0.
                    System.Drawing.Region[] regions = graphics.MeasureCharacterRanges(annotationString, this.mFont, layoutRect, stringFormat);
                    System.Drawing.RectangleF bounds = regions[0].GetBounds(graphics);
                    // Negated, so adding it to a draw position moves the glyph left by the inset.
                    offsetX = -bounds.X;
                }
            }

            // Average width suits fonts with even glyph widths; maximum width makes sure even the
            // widest glyph fits the cell.
            float charWidth;
            if (this.mIsUsedAveCharWidth)
            {
                charWidth = (float)textMetric.tmAveCharWidth;
            }
            else
            {
                charWidth = (float)textMetric.tmMaxCharWidth;
            }
            // For example, a font cell of (10, −20) with tmMaxCharWidth 16 and tmHeight 25 gives
            // scaleX 0.625 and scaleY 0.8. The offset is then multiplied by scaleX, so it is in
            // output pixels, which is how Draw adds it.
            scaleX = (float)this.mFontSize.Width / charWidth;
            scaleY = (float)System.Math.Abs(this.mFontSize.Height) / (float)textMetric.tmHeight;
            offsetX *= scaleX;
        }
    }
}
