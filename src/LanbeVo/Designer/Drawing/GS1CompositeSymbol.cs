/*
 * Renders a GS1 composite bar code by calling the native CC_Encode in BCD32.dll and keeps the
 * result as a cached black-and-white bitmap. Each public method goes through one private Draw,
 * which runs under a lock shared by all instances. That method first renders into a 1×1 scratch
 * bitmap to learn the symbol's pixel size, then renders into a bitmap of that size and keeps it
 * until the bar width or height changes. The cached bitmap is then either painted onto the
 * caller's Graphics, with black recoloured and white made transparent, or only measured. With zero
 * bar sizes, the method instead works out bar sizes that fit a requested size and stores them for
 * the next render.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.ExceptionServices;

namespace LanbeVo.Designer.Drawing
{
    /// <summary>
    /// Represents a composite symbology
    /// </summary>
    public class GS1CompositeSymbol
    {
        #region 定数
        const int RGB_BLACK = 0x00000000;
        const int RGB_WHITE = 0x00ffffff;

        const int CC_DatabarOmnidirectional = 1;
        const int CC_DatabarTruncated = 2;
        const int CC_DatabarStacked = 3;
        const int CC_DatabarStackedOmnidirectional = 4;
        const int CC_DatabarLimited = 5;
        const int CC_DatabarExpanded = 6;
        const int CC_UPCA = 7;
        const int CC_UPCE = 8;
        const int CC_EAN13 = 9;
        const int CC_EAN8 = 10;
        const int CC_EAN128_CCAB = 11;
        const int CC_EAN128_CCC = 12;
        #endregion

        #region 構造体
        /// <summary>
        /// Passed to CC_Encode by pointer, so the field order and types are what the native side
        /// reads and must not be rearranged. dtp and dt_len describe the data bytes.
        /// </summary>
        struct CCS
        {
            public short Type;
            public short Minb;
            public short Height;
            public unsafe byte* dtp;
            public short dt_len;
            public short Segment;
        }

        /// <summary>
        /// Receives the symbol's pixel size from CC_Encode; it is used only when the call returns
        /// 0.
        /// </summary>
        struct RSIZE
        {
            public short width;
            public short height;
        }
        #endregion

        #region ロックオブジェクト
        /// <summary>
        /// Static, so renders for all instances run one at a time. An instance's cached bitmap and
        /// bar sizes are changed only while this lock is held.
        /// </summary>
        static object m_oLockObject = new object();
        #endregion

        #region 列挙体
        public enum SymbolTypes
        {
            GS1DatabarOmnidirectional,
            GS1DatabarTruncated,
            GS1DatabarStacked,
            GS1DatabarStackedOmnidirectional,
            GS1DatabarLimited,
            GS1DatabarExpanded,
            GS1DatabarExpandedStacked,
            UpcA,
            UpcE,
            Ean13,
            Ean8,
            GS1128CCAB,
            GS1128CCC
        }
        #endregion

        #region 外部参照
        [DllImport("BCD32.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe short CC_Encode(IntPtr hDC, CCS* cc, RSIZE* rs);
        #endregion

        #region プライベート変数
        private SymbolTypes mSymbolType;
        private int mSegment = 0;
        private byte[] mData;
        private int mBarWidth = 0;
        private int mBarHeight = 0;
        /// <summary>
        /// Cached rendering at the current mBarWidth and mBarHeight; null means the next Draw must
        /// render it again.
        /// </summary>
        private Bitmap mSymbolBitmap = null;
        #endregion

        #region 構築及び消滅
        /// <summary>
        /// Creates a new instance of a CompositeSymbol class.
        /// </summary>
        public GS1CompositeSymbol(SymbolTypes symbolType, int segment, byte[] data)
        {
            this.mSymbolType = symbolType;
            this.mSegment = segment;
            this.mData = data;
            if (this.mData == null)
            {
                // A null array is replaced by an empty one so that Length can be read later
                // without a null check. Empty data still reaches the encoder, with a length of
                // zero.
                this.mData = new byte[0];
            }
        }
        #endregion

        #region パブリック プロパティ
        /// <summary>
        /// Gets the symbol type.
        /// </summary>
        public SymbolTypes SymbolType
        {
            get
            {
                return this.mSymbolType;
            }
        }

        /// <summary>
        /// Gets the composite component segment.
        /// </summary>
        public int Segment
        {
            get
            {
                // Only the expanded stacked type uses the stored segment; every other type, and a
                // stored 0, gives 22. For example, expanded stacked with 4 gives 4, while
                // omnidirectional with 4 gives 22.
                int segment = this.mSymbolType == SymbolTypes.GS1DatabarExpandedStacked ? this.mSegment : 0;
                if (segment == 0)
                {
                    segment = 22;
                }
                return segment;
            }
        }

        /// <summary>
        /// Gets the symbol data.
        /// </summary>
        public byte[] Data
        {
            get
            {
                return this.mData;
            }
        }

        /// <summary>
        /// Gets the symbol bar width.
        /// </summary>
        public int BarWidth
        {
            get
            {
                return this.mBarWidth;
            }
        }

        /// <summary>
        /// Gets the symbol bar height.
        /// </summary>
        public int BarHeight
        {
            get
            {
                return this.mBarHeight;
            }
        }
        #endregion

        #region サイズを再計算する
        /// <summary>
        /// シンボルの bar 幅を再計算して、指定の大きさにあわせる
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public bool OptimizeSize(Size size)
        {
            // Passing 0 for both bar sizes makes the private Draw fit the bars to size and store
            // them. The result is true when a render succeeded. The new sizes are readable through
            // BarWidth and BarHeight and take effect on the next render.
            Size symbolSize = this.Draw(0, 0, size, null, Color.Black);
            return !symbolSize.IsEmpty;
        }
        #endregion

        #region サイズを計算する
        /// <summary>
        ///　シンボルの大きさを取得する
        /// </summary>
        /// <param name="barWidth"></param>
        /// <param name="barHeight"></param>
        /// <returns></returns>
        public Size GetDrawingSize(int barWidth, int barHeight)
        {
            if (barWidth <= 0 || barHeight <= 0)
            {
                return Size.Empty;
            }
            // Returns the pixel size of the bitmap rendered at these bar sizes, or Size.Empty if
            // the encoder failed. The bitmap is kept, so a following Draw with the same sizes
            // reuses it.
            Size symbolSize = this.Draw(barWidth, barHeight, Size.Empty, null, Color.Black);
            return symbolSize;
        }
        #endregion

        #region Draw(int barWidth, int barHeight, Graphics g, Color foreColor)
        /// <summary>
        /// Creates a bitmap of the composite symbol with the specified bar widths and heights.　(指定のbar幅に合わせてデータ描画する)
        /// </summary>
        public bool Draw(int barWidth, int barHeight, Graphics g, Color foreColor)
        {
            if (barWidth <= 0 || barHeight <= 0)
            {
                return false;
            }
            // Renders or reuses the bitmap at these bar sizes and paints it at the origin of g.
            // False means the encoder gave no size and nothing was drawn.
            Size symbolSize = this.Draw(barWidth, barHeight, Size.Empty, g, foreColor);
            return !symbolSize.IsEmpty;
        }
        #endregion

        #region Draw(int barWidth, int barHeight, Size size, Graphics g, Color foreColor)
        /// <summary>
        /// Creates a bitmap of the composite symbol with the specified bar widths and heights.
        /// </summary>
        private Size Draw(int barWidth, int barHeight, Size size, Graphics g, Color foreColor)
        {
            Size p_Size = Size.Empty;
            lock (m_oLockObject)
            {
                // The cache is dropped when the bar sizes change or are not positive. Non-positive
                // sizes are then clamped to 1, so fitting always starts from the symbol rendered
                // with one-pixel bars.
                if (barWidth <= 0 || barHeight <= 0)
                {
                    this.mSymbolBitmap = null;
                }
                else if (barWidth != this.mBarWidth || barHeight != this.mBarHeight)
                {
                    this.mSymbolBitmap = null;
                }
                this.mBarWidth = Math.Max(1, barWidth);
                this.mBarHeight = Math.Max(1, barHeight);

                if (this.mSymbolBitmap == null)
                {
                    {
                        using (Bitmap bitmap = new Bitmap(1, 1, PixelFormat.Format24bppRgb))
                        {
                            using (Graphics gSym = Graphics.FromImage(bitmap))
                            {
                                // This first pass goes into a 1×1 scratch bitmap only to get the
                                // pixel size from the encoder, because the real bitmap cannot be
                                // created until that size is known.
                                p_Size = this.Draw(this.mBarWidth, this.mBarHeight, gSym);
                            }
                        }
                        if (p_Size.IsEmpty)
                        {
                            return p_Size;
                        }

                        this.mSymbolBitmap = new Bitmap(p_Size.Width, p_Size.Height, PixelFormat.Format24bppRgb);
                        using (Graphics gSym = Graphics.FromImage(this.mSymbolBitmap))
                        {
                            // Second pass, at the same bar sizes, into a bitmap of the measured
                            // size. If this pass fails, the cache is cleared so the next call
                            // tries again.
                            p_Size = this.Draw(this.mBarWidth, this.mBarHeight, gSym);
                        }
                        if (p_Size.IsEmpty)
                        {
                            this.mSymbolBitmap = null;
                            return p_Size;
                        }
                    }
                }
                // Black bars are recoloured to foreColor and the white background becomes
                // transparent, so only the bars cover what is already on g. The bitmap is drawn at
                // its own pixel size at (0, 0).
                if (g != null)
                {
                    //fore/back colors
                    ImageAttributes ia = new ImageAttributes();
                    ColorMap cm1 = new ColorMap();
                    cm1.OldColor = Color.White;
                    cm1.NewColor = Color.Transparent;
                    ColorMap cm2 = new ColorMap();
                    cm2.OldColor = Color.Black;
                    cm2.NewColor = foreColor;
                    ColorMap[] cm = new ColorMap[] { cm1, cm2 };
                    ia.SetRemapTable(cm, ColorAdjustType.Bitmap);
                    Rectangle rect = new Rectangle(0, 0, this.mSymbolBitmap.Width, this.mSymbolBitmap.Height);
                    g.DrawImage(this.mSymbolBitmap, rect, 0, 0, this.mSymbolBitmap.Width, this.mSymbolBitmap.Height, GraphicsUnit.Pixel, ia);
                }
                //set new sizes
                if (barWidth <= 0)
                {
                    barWidth = size.Width / this.mSymbolBitmap.Width;
                    barWidth = Math.Max(1, barWidth);
                }
                if (barHeight <= 0)
                {
                    barHeight = ( size.Height - this.mSymbolBitmap.Height * barWidth ) / barWidth + 1;
                    barHeight = Math.Max(1, barHeight);
                }

                // The returned size is that of the bitmap just rendered or reused, before any new
                // bar sizes are applied. Changing the bar sizes drops the cache, so the next call
                // renders at the new sizes.
                p_Size = this.mSymbolBitmap.Size;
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
            }
            return p_Size;
        }
        #endregion


        #region DLLを叩いて図形情報を取得し描画する

        /// <summary>
        /// DLLを叩いて図形情報を取得し描く
        /// </summary>
        /// <param name="barWidth"></param>
        /// <param name="barHeight"></param>
        /// <param name="g"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        private unsafe Size Draw(int barWidth, int barHeight, Graphics g)
        {
            CCS ccs;
            // Both expanded types map to the same encoder type and differ at the encoder only
            // through ccs.Segment, taken from the Segment property. An enum value outside this
            // list, such as one cast from an integer, throws.
            switch (this.mSymbolType)
            {
                case SymbolTypes.GS1DatabarOmnidirectional:
                    ccs.Type = CC_DatabarOmnidirectional;
                    break;
                case SymbolTypes.GS1DatabarTruncated:
                    ccs.Type = CC_DatabarTruncated;
                    break;
                case SymbolTypes.GS1DatabarStacked:
                    ccs.Type = CC_DatabarStacked;
                    break;
                case SymbolTypes.GS1DatabarStackedOmnidirectional:
                    ccs.Type = CC_DatabarStackedOmnidirectional;
                    break;
                case SymbolTypes.GS1DatabarLimited:
                    ccs.Type = CC_DatabarLimited;
                    break;
                case SymbolTypes.GS1DatabarExpanded:
                case SymbolTypes.GS1DatabarExpandedStacked:
                    ccs.Type = CC_DatabarExpanded;
                    break;
                case SymbolTypes.UpcA:
                    ccs.Type = CC_UPCA;
                    break;
                case SymbolTypes.UpcE:
                    ccs.Type = CC_UPCE;
                    break;
                case SymbolTypes.Ean13:
                    ccs.Type = CC_EAN13;
                    break;
                case SymbolTypes.Ean8:
                    ccs.Type = CC_EAN8;
                    break;
                case SymbolTypes.GS1128CCAB:
                    ccs.Type = CC_EAN128_CCAB;
                    break;
                case SymbolTypes.GS1128CCC:
                    ccs.Type = CC_EAN128_CCC;
                    break;
                default:
                    throw new InvalidOperationException();
            }
            // These values are cast to short, so bar sizes above 32767 do not fit and wrap.
            ccs.Minb = (short)barWidth;
            ccs.Height = (short)barHeight;
            ccs.Segment = (short)this.Segment;

            Size p_oSize = new Size();
            // The device context is taken from g for the encoder and released in finally even if
            // the call throws. g cannot be used for other drawing while the context is held.
            IntPtr hDC = g.GetHdc();
            try
            {
                byte[] dataBuffer = this.mData;
                // null をマーシャルすると AccessViolationException が発生する。
                if (dataBuffer.Length <= 0)
                {
                    dataBuffer = new byte[1];
                    dataBuffer[0] = (byte)0;
                }
                // fixed pins the array so the native code gets a stable address; an empty array
                // would give a null pointer, which is why the one-byte buffer above exists. dt_len
                // still passes the real length, which is 0 for empty data and wraps above 32767.
                fixed (byte* bp = dataBuffer)
                {
                    ccs.dtp = bp;
                    ccs.dt_len = (short)this.mData.Length;
                    RSIZE rs = new RSIZE();
                    int nErrorNumber = -1;
                    // HandleProcessCorruptedStateExceptions lets this catch receive
                    // corrupted-state exceptions, such as an access violation from the native
                    // call. Any exception leaves nErrorNumber at -1, so the method returns an
                    // empty size.
                    try
                    {
                        nErrorNumber = CC_Encode(hDC, &ccs, &rs);
                    }
                    catch
                    {
                    }
                    // Only a return of 0 counts as success; any other code gives Size.Empty, which
                    // the callers treat as failure.
                    if (nErrorNumber == 0)
                    {
                        p_oSize.Width = rs.width;
                        p_oSize.Height = rs.height;
                    }
                }
            }
            finally
            {
                g.ReleaseHdc(hDC);
            }
            return p_oSize;
        }
        #endregion
    }
}
