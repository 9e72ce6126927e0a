/*
 * Lays out a string into wrapped lines and draws it with WPF, either as FormattedText pieces or as
 * a GDI bitmap. Property setters write into one shared TextDrawingParam and invalidate measure and
 * visual. MeasureOverride and OnRender each build a fresh param with the control's font and brush,
 * then call the static GetDrawingSize or GetDrawingGroup. Both of those build a private Layout,
 * which splits the text into source lines, measures each character, wraps, merges runs into pieces
 * and places them by alignment. GetDrawingGroup then adds a scale for the specified area and clips
 * to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TELRIVIA.MLV5.Win32APIs;

namespace TELRIVIA.MLV5.Controls
{
    /// <summary>
    /// 文字オブジェクトとバーコードの文字説明を描画するコントロール。
    /// 設定は TextDrawingParam と同じ項目を持ち、描画内容は GetDrawingGroup で作ります(印刷用の描画も同じ処理)。
    /// </summary>
    /// <remarks>
    /// 行: IsBreakLine のとき改行(CR/LF)と改行記号(LineBreakChar)で改行し、改行長(LineBreakWidth)・改行文字数
    /// (LineBreakCharCount)・領域幅(CharacterWrap)を超える位置で折り返す。改行可能文字(LineBreakableChar)があれば
    /// その直後で折り返す。IsBreakLine でないときは改行しない。
    /// 幅: FontWidth は半角1文字の幅で、0 以外なら文字を横に拡縮する。文字間に CharPitch、行間に LinePitch を加える。
    /// 領域(SpecifiedSize): 揃え(Stretch は均等割付)、ScaleToFit は領域に合わせて拡縮、ShrinkToFit/ShrinkWidthToFit は
    /// はみ出す場合だけ縮める。IsDrawGDI のときは GDI で描いた画像を使う(Windows のみ)。
    /// </remarks>
    public class CustomTextControl : Control
    {
        #region プロパティ

        /// <summary>
        /// Holds every setting except font family, style, weight, stretch, size and foreground,
        /// which CreateDrawingParam copies in on each call. SpecifiedSize starts as Size.Empty,
        /// which means no area is set, so the text's own size is used.
        /// </summary>
        private TextDrawingParam m_oParam = new TextDrawingParam
        {
            UserText = string.Empty,
            LineBreakChar = string.Empty,
            LineBreakableChar = string.Empty,
            SpecifiedSize = Size.Empty,
            HorizontalTextAlignment = HorizontalAlignment.Left,
            VerticalTextAlignment = VerticalAlignment.Top,
            Encoding = Encoding.Default,
        };

        /// <summary>設定を変更し、再計測・再描画させる</summary>
        private void Update(Action<TextDrawingParam> oSetter)
        {
            // Invalidating measure as well as visual makes a change that alters the text extent
            // also update the desired size, not just the rendering.
            oSetter(this.m_oParam);
            this.InvalidateMeasure();
            this.InvalidateVisual();
        }

        /// <summary>
        /// Every property below reads from and writes to m_oParam; each setter goes through Update,
        /// so even setting an unchanged value triggers a remeasure and redraw.
        /// </summary>
        public bool IsPrinterFont { get { return m_oParam.IsPrinterFont; } set { Update(p => p.IsPrinterFont = value); } }
        public bool IsMultiBytePrinterFont { get { return m_oParam.IsMultiBytePrinterFont; } set { Update(p => p.IsMultiBytePrinterFont = value); } }
        public string FontFamilySource { get { return m_oParam.FontFamilySource; } set { Update(p => p.FontFamilySource = value); } }
        public string Win32FamilyName { get { return m_oParam.Win32FamilyName; } set { Update(p => p.Win32FamilyName = value); } }
        public double FontWidth { get { return m_oParam.FontWidth; } set { Update(p => p.FontWidth = value); } }
        public double FontWidthMultiple { get { return m_oParam.FontWidthMultiple; } set { Update(p => p.FontWidthMultiple = value); } }
        public double FontHeightMultiple { get { return m_oParam.FontHeightMultiple; } set { Update(p => p.FontHeightMultiple = value); } }
        public bool IsFontSizeFixed { get { return m_oParam.IsFontSizeFixed; } set { Update(p => p.IsFontSizeFixed = value); } }
        public bool IsSideway { get { return m_oParam.IsSideway; } set { Update(p => p.IsSideway = value); } }
        public bool UnderlineSpecified { get { return m_oParam.UnderlineSpecified; } set { Update(p => p.UnderlineSpecified = value); } }
        public bool StrikeThroughSpecified { get { return m_oParam.StrikeThroughSpecified; } set { Update(p => p.StrikeThroughSpecified = value); } }
        public bool IsBreakLine { get { return m_oParam.IsBreakLine; } set { Update(p => p.IsBreakLine = value); } }
        public bool IsSharp { get { return m_oParam.IsSharp; } set { Update(p => p.IsSharp = value); } }
        public bool IsLigature { get { return m_oParam.IsLigature; } set { Update(p => p.IsLigature = value); } }
        public bool IsRightToLeft { get { return m_oParam.IsRightToLeft; } set { Update(p => p.IsRightToLeft = value); } }
        public bool IsDpiAwareness { get { return m_oParam.IsDpiAwareness; } set { Update(p => p.IsDpiAwareness = value); } }
        public GDI32.LogFontCharSet GdiCharSet { get { return m_oParam.GdiCharSet; } set { Update(p => p.GdiCharSet = value); } }
        public double CharPitch { get { return m_oParam.CharPitch; } set { Update(p => p.CharPitch = value); } }
        public double LinePitch { get { return m_oParam.LinePitch; } set { Update(p => p.LinePitch = value); } }
        public double LineBreakWidth { get { return m_oParam.LineBreakWidth; } set { Update(p => p.LineBreakWidth = value); } }
        public int LineBreakCharCount { get { return m_oParam.LineBreakCharCount; } set { Update(p => p.LineBreakCharCount = value); } }
        public string LineBreakChar { get { return m_oParam.LineBreakChar; } set { Update(p => p.LineBreakChar = value); } }
        public string LineBreakableChar { get { return m_oParam.LineBreakableChar; } set { Update(p => p.LineBreakableChar = value); } }
        public bool IsUseDataAsTags { get { return m_oParam.IsUseDataAsTags; } set { Update(p => p.IsUseDataAsTags = value); } }
        public bool IsDrawGDI { get { return m_oParam.IsDrawGDI; } set { Update(p => p.IsDrawGDI = value); } }
        public bool MLPROCompatible { get { return m_oParam.MLPROCompatible; } set { Update(p => p.MLPROCompatible = value); } }
        public double FontAngle { get { return m_oParam.FontAngle; } set { Update(p => p.FontAngle = value); } }
        public GDI32.LOGFONT GdiLogfont { get { return m_oParam.GdiLogfont; } set { Update(p => p.GdiLogfont = value); } }
        public double BaseFontHeight { get { return m_oParam.BaseFontHeight; } set { Update(p => p.BaseFontHeight = value); } }
        public double BaseFontWidth { get { return m_oParam.BaseFontWidth; } set { Update(p => p.BaseFontWidth = value); } }
        public double PrinterDeviceDpm { get { return m_oParam.PrinterDeviceDpm; } set { Update(p => p.PrinterDeviceDpm = value); } }
        public Encoding Encoding { get { return m_oParam.Encoding; } set { Update(p => p.Encoding = value); } }
        public string UserText { get { return m_oParam.UserText; } set { Update(p => p.UserText = value); } }
        public HorizontalAlignment HorizontalTextAlignment { get { return m_oParam.HorizontalTextAlignment; } set { Update(p => p.HorizontalTextAlignment = value); } }
        public VerticalAlignment VerticalTextAlignment { get { return m_oParam.VerticalTextAlignment; } set { Update(p => p.VerticalTextAlignment = value); } }
        public bool CharacterWrap { get { return m_oParam.CharacterWrap; } set { Update(p => p.CharacterWrap = value); } }
        public bool ScaleToFit { get { return m_oParam.ScaleToFit; } set { Update(p => p.ScaleToFit = value); } }
        public bool ShrinkToFit { get { return m_oParam.ShrinkToFit; } set { Update(p => p.ShrinkToFit = value); } }
        public bool ShrinkWidthToFit { get { return m_oParam.ShrinkWidthToFit; } set { Update(p => p.ShrinkWidthToFit = value); } }
        public Size SpecifiedSize { get { return m_oParam.SpecifiedSize; } set { Update(p => p.SpecifiedSize = value); } }

        /// <summary>
        /// 現在の設定(フォント・文字色を含む)から描画パラメータを作成する
        /// </summary>
        private TextDrawingParam CreateDrawingParam()
        {
            TextDrawingParam oParam = this.m_oParam.Clone();
            // Font and brush come from the control's inherited WPF properties rather than from
            // m_oParam, so they are filled in here on every measure and render.
            oParam.FontFamily = this.FontFamily;
            oParam.FontStyle = this.FontStyle;
            oParam.FontWeight = this.FontWeight;
            oParam.FontStretch = this.FontStretch;
            oParam.FontSize = this.FontSize;
            oParam.Foreground = this.Foreground;
            return oParam;
        }

        #endregion

        #region 計測・描画

        protected override Size MeasureOverride(Size constraint)
        {
            // The constraint is ignored: the desired size is the specified area when one is set,
            // otherwise the measured text extent.
            return GetDrawingSize(this.CreateDrawingParam());
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            List<TextDrawingTraceData> oTraceLogs;
            List<BitmapSource> oTraceBitmaps;
            bool bIsWinFontCmpError;
            // The trace lists and the compare flag are discarded here; GDI drawing runs a single
            // pass with no bitmap logging.
            drawingContext.DrawDrawing(GetDrawingGroup(this.CreateDrawingParam(), out oTraceLogs, out oTraceBitmaps, false, 1, out bIsWinFontCmpError));
        }

        /// <summary>
        /// 描画領域のサイズを取得する(領域指定があれば領域、なければ文字列の大きさ)
        /// </summary>
        public static Size GetDrawingSize(TextDrawingParam oParam)
        {
            // A non-empty SpecifiedSize is returned without building a Layout, e.g. an area of
            // 100x20 gives 100x20 even if the text measures 300 wide.
            if (!oParam.SpecifiedSize.IsEmpty)
            {
                return oParam.SpecifiedSize;
            }
            return new Layout(oParam).Size;
        }

        /// <summary>
        /// 文字列の描画内容を作成する。ClipGeometry は描画領域(領域指定があれば領域、なければ文字列の大きさ)。
        /// </summary>
        /// <param name="oParam">描画パラメータ</param>
        /// <param name="oTraceLogs">描画の記録(IsTraceRendering のとき)</param>
        /// <param name="oTraceBitmaps">GDI 描画の画像(bIsEnableWinFontLog のとき)</param>
        /// <param name="bIsEnableWinFontLog">GDI 描画の画像を記録するか</param>
        /// <param name="nDrawingNumOfTimes">GDI 描画の回数(2回以上なら結果を比べる)</param>
        /// <param name="bIsWinFontCmpError">GDI 描画の結果が回ごとに異なった場合はtrue</param>
        /// <returns>描画内容</returns>
        public static DrawingGroup GetDrawingGroup(TextDrawingParam oParam, out List<TextDrawingTraceData> oTraceLogs, out List<BitmapSource> oTraceBitmaps,
            bool bIsEnableWinFontLog, int nDrawingNumOfTimes, out bool bIsWinFontCmpError)
        {
            oTraceLogs = new List<TextDrawingTraceData>();
            oTraceBitmaps = new List<BitmapSource>();
            bIsWinFontCmpError = false;

            var oLayout = new Layout(oParam);
            // oArea is the box that lines are aligned in and that the result is clipped to.
            Size oArea = oParam.SpecifiedSize.IsEmpty ? oLayout.Size : oParam.SpecifiedSize;

            var oContent = new DrawingGroup();
            using (DrawingContext oContext = oContent.Open())
            {
                if (oParam.IsDrawGDI)
                {
                    // Math.Max(1, …) forces at least one GDI pass even for a count of 0 or less.
                    oLayout.DrawGDI(oContext, oArea, oTraceBitmaps, bIsEnableWinFontLog, Math.Max(1, nDrawingNumOfTimes), out bIsWinFontCmpError);
                }
                else
                {
                    oLayout.Draw(oContext, oArea, oTraceLogs);
                }
            }

            // 領域に合わせた拡縮
            Rect oBounds = new Rect(oLayout.Size);
            // Scaling needs a specified area and a non-zero text extent; the size check avoids
            // dividing by zero for empty text.
            if (!oParam.SpecifiedSize.IsEmpty && 0 < oBounds.Width && 0 < oBounds.Height)
            {
                if (oParam.ScaleToFit)
                {
                    // Each axis is scaled on its own, so the aspect ratio is not kept; e.g. area
                    // 100x20 with text 200x10 gives ScaleTransform(0.5, 2.0).
                    oContent.Transform = new ScaleTransform(oArea.Width / oBounds.Width, oArea.Height / oBounds.Height);
                }
                else if (oParam.IsShrinkToFit() && oArea.Width < oBounds.Width)
                {
                    // The shrink applies only when the text is wider than the area;
                    // Layout.GetLayoutArea uses the same condition, so in that case lines were
                    // placed within the text extent rather than the area.
                    oContent.Transform = oParam.GetShrinkScaleTransform(oBounds);
                }
            }

            // The content sits in an outer group so the area clip is set on that group and not on
            // the inner group that carries the scale transform.
            var oGroup = new DrawingGroup();
            oGroup.Children.Add(oContent);
            oGroup.ClipGeometry = new RectangleGeometry(new Rect(oArea));
            return oGroup;
        }

        #endregion

        #region レイアウト

        /// <summary>描画する1つの文字列(同じ書式の連続、または文字間隔がある場合は1文字)</summary>
        private sealed class Piece
        {
            /// <summary>
            /// AddLine compares Param by reference to decide merging; all characters of one
            /// TextFormat share the object that SetTextFormat returned for it.
            /// </summary>
            public TextDrawingParam Param;
            public string Text;
            public FormattedText FormattedText;
            /// <summary>
            /// Width already includes the horizontal scale m_nScaleX; Height is unscaled.
            /// </summary>
            public double Width;
            public double Height;
        }

        /// <summary>行とその中の文字列の配置を求める</summary>
        private sealed class Layout
        {
            /// <summary>
            /// All layout happens in the constructor. m_oLines and m_oLineHeights are parallel
            /// lists with one entry per line at the same index.
            /// </summary>
            private readonly TextDrawingParam m_oParam;
            private readonly List<List<Piece>> m_oLines = new List<List<Piece>>();
            private readonly List<double> m_oLineHeights = new List<double>();
            /// <summary>
            /// m_nScaleX is the horizontal stretch applied to measured widths and drawn text; it
            /// stays 1 unless FontWidth and FontSize are both positive.
            /// </summary>
            private readonly double m_nScaleX = 1.0;

            public Size Size { get; private set; }

            public Layout(TextDrawingParam oParam)
            {
                m_oParam = oParam;
                // Example: FontSize 20 and FontWidth 5 give 5 / (20 / 2) = 0.5, so characters are
                // drawn at half their natural width.
                if (0 < oParam.FontWidth && 0 < oParam.FontSize)
                {
                    // FontWidth は半角1文字の幅(全角の半分)
                    m_nScaleX = oParam.FontWidth / (oParam.FontSize / 2.0);
                }

                // double.MaxValue and int.MaxValue mean no limit. LineBreakWidth counts only with
                // IsBreakLine, but CharacterWrap applies the area width even without it and keeps
                // the smaller of the two, e.g. LineBreakWidth 80 with an area width of 60 wraps at
                // 60.
                double nWrapWidth = double.MaxValue;
                if (oParam.IsBreakLine && 0 < oParam.LineBreakWidth) nWrapWidth = oParam.LineBreakWidth;
                if (oParam.CharacterWrap && !oParam.SpecifiedSize.IsEmpty && 0 < oParam.SpecifiedSize.Width) nWrapWidth = Math.Min(nWrapWidth, oParam.SpecifiedSize.Width);
                int nWrapCount = (oParam.IsBreakLine && 0 < oParam.LineBreakCharCount) ? oParam.LineBreakCharCount : int.MaxValue;

                foreach (List<TextFormat> oFormats in GetSourceLines())
                {
                    this.AddWrappedLines(oFormats, nWrapWidth, nWrapCount);
                }

                // Width is that of the widest line; height sums the line heights with LinePitch
                // between lines only, e.g. three lines of 12 with pitch 2 give 12 + 14 + 14 = 40.
                double nWidth = 0;
                double nHeight = 0;
                for (int i = 0; i < m_oLines.Count; i++)
                {
                    nWidth = Math.Max(nWidth, this.GetLineWidth(m_oLines[i]));
                    nHeight += m_oLineHeights[i] + ((0 < i) ? oParam.LinePitch : 0);
                }
                this.Size = new Size(nWidth, nHeight);
            }

            /// <summary>改行で分けた行(書式付き)</summary>
            private List<List<TextFormat>> GetSourceLines()
            {
                // Null text is treated as empty.
                string sText = m_oParam.UserText ?? string.Empty;
                if (m_oParam.IsBreakLine)
                {
                    // CRLF is reduced to LF before lone CR becomes LF, so one CRLF makes one break
                    // and not two; LineBreakChar is then mapped to the same LF.
                    sText = sText.Replace("\r\n", "\n").Replace('\r', '\n');
                    if (!string.IsNullOrEmpty(m_oParam.LineBreakChar))
                    {
                        sText = sText.Replace(m_oParam.LineBreakChar, "\n");
                    }
                }
                else
                {
                    // Without IsBreakLine, CR and LF are removed and LineBreakChar is left as
                    // ordinary text.
                    sText = sText.Replace("\r", string.Empty).Replace("\n", string.Empty);
                }

                List<TextFormat> oFormats;
                // With IsUseDataAsTags, TextFormatReader turns the text into formatted runs;
                // otherwise the whole text is a single unformatted TextFormat.
                if (m_oParam.IsUseDataAsTags)
                {
                    var oReader = new TextFormatReader(true);
                    oReader.Parse(sText);
                    oFormats = oReader.GetFormats();
                }
                else
                {
                    oFormats = new List<TextFormat> { new TextFormat(sText, false, false, false) };
                }

                var oBuilder = new LineBreakBuilder(false);
                // Splits the runs at each LF into lines, each line being its own list of runs.
                oBuilder.Parse(oFormats, '\n');
                return oBuilder.AllLineFormat;
            }

            /// <summary>1文字ずつ幅を測り、折り返して行を追加する</summary>
            private void AddWrappedLines(List<TextFormat> oFormats, double nWrapWidth, int nWrapCount)
            {
                // First pass: each character is measured alone with the param of its run, so
                // wrapping can be decided per character.
                var oChars = new List<Piece>();
                foreach (TextFormat oFormat in oFormats)
                {
                    TextDrawingParam oFormatParam = m_oParam.SetTextFormat(oFormat);
                    foreach (char cValue in oFormat.DrawingText ?? string.Empty)
                    {
                        oChars.Add(this.Measure(oFormatParam, cValue.ToString()));
                    }
                }

                var oLine = new List<Piece>();
                int nBreakable = -1;
                double nWidth = 0;
                foreach (Piece oChar in oChars)
                {
                    // nAdd is the width this character would add: its own width plus CharPitch,
                    // except as the first character of a line.
                    double nAdd = ((oLine.Count == 0) ? 0 : m_oParam.CharPitch) + oChar.Width;
                    // A break happens when the line already has content and either the width would
                    // exceed the limit or the line already holds nWrapCount characters. Because of
                    // the content check, one character wider than the limit still takes a line of
                    // its own.
                    if (0 < oLine.Count && (nWrapWidth < nWidth + nAdd || nWrapCount <= oLine.Count))
                    {
                        // 改行可能文字があれば、その直後で折り返す
                        int nSplit = (0 <= nBreakable && nBreakable < oLine.Count - 1) ? nBreakable + 1 : oLine.Count;
                        this.AddLine(oLine.GetRange(0, nSplit));
                        oLine = oLine.GetRange(nSplit, oLine.Count - nSplit);
                        nBreakable = -1;
                        // The carried-over characters' width is recomputed, and nAdd is recomputed
                        // because the line may now be empty, in which case no leading CharPitch is
                        // added.
                        nWidth = this.GetLineWidth(oLine);
                        nAdd = ((oLine.Count == 0) ? 0 : m_oParam.CharPitch) + oChar.Width;
                    }
                    oLine.Add(oChar);
                    nWidth += nAdd;
                    // Contains on the one-character Text makes any character listed in
                    // LineBreakableChar a break point.
                    if (!string.IsNullOrEmpty(m_oParam.LineBreakableChar) && m_oParam.LineBreakableChar.Contains(oChar.Text))
                    {
                        nBreakable = oLine.Count - 1;
                    }
                }
                // The remainder becomes the last line; an empty source line still adds an empty
                // line here, so blank lines keep a height.
                this.AddLine(oLine);
            }

            /// <summary>文字間隔がなければ同じ書式の文字をまとめて1つにし、行を追加する</summary>
            private void AddLine(List<Piece> oChars)
            {
                // Second pass: adjacent characters are merged into one piece and measured again as
                // a string, but only when they share a param reference, CharPitch is 0 and the
                // alignment is not Stretch. Per-character pieces are kept otherwise because pitch
                // and justified gaps are inserted between pieces.
                var oLine = new List<Piece>();
                var oBuilder = new StringBuilder();
                for (int i = 0; i < oChars.Count; i++)
                {
                    oBuilder.Append(oChars[i].Text);
                    // Indexing i + 1 is safe because the last-character test short-circuits first.
                    bool bIsLast = (i == oChars.Count - 1) || (m_oParam.CharPitch != 0) || !ReferenceEquals(oChars[i].Param, oChars[i + 1].Param)
                        || m_oParam.HorizontalTextAlignment == HorizontalAlignment.Stretch;
                    if (bIsLast)
                    {
                        oLine.Add(this.Measure(oChars[i].Param, oBuilder.ToString()));
                        oBuilder.Clear();
                    }
                }

                // An empty line takes the height of an empty string measured with the base param;
                // otherwise the line is as tall as its tallest piece.
                double nHeight = (oLine.Count == 0) ? this.Measure(m_oParam, string.Empty).Height : 0;
                foreach (Piece oPiece in oLine)
                {
                    nHeight = Math.Max(nHeight, oPiece.Height);
                }
                m_oLines.Add(oLine);
                m_oLineHeights.Add(nHeight);
            }

            private Piece Measure(TextDrawingParam oParam, string sText)
            {
                // ReplaceWhiteSpace affects only the measured and drawn FormattedText; Text keeps
                // the original characters, which the GDI path and trace use.
                // WidthIncludingTrailingWhitespace counts trailing spaces toward the width, and an
                // empty string is forced to width 0.
                FormattedText oText = oParam.CreateFormattedText(oParam.ReplaceWhiteSpace(sText));
                return new Piece
                {
                    Param = oParam,
                    Text = sText,
                    FormattedText = oText,
                    Width = string.IsNullOrEmpty(sText) ? 0 : oText.WidthIncludingTrailingWhitespace * m_nScaleX,
                    Height = oText.Height,
                };
            }

            private double GetLineWidth(List<Piece> oLine)
            {
                // Pieces plus CharPitch between them, the same stepping ForEachPiece uses without
                // Stretch. Example: three pieces of 10 with pitch 2 give 34.
                double nWidth = 0;
                for (int i = 0; i < oLine.Count; i++)
                {
                    nWidth += oLine[i].Width + ((0 < i) ? m_oParam.CharPitch : 0);
                }
                return nWidth;
            }

            /// <summary>行の先頭位置と、文字の間に加える幅(均等割付)</summary>
            private void GetLineStart(int nLine, Size oArea, out double nX, out double nGap)
            {
                double nWidth = this.GetLineWidth(m_oLines[nLine]);
                // Left and any other value leave nX at 0. Center and Right can give a negative nX
                // when the line is wider than the area.
                nGap = m_oParam.CharPitch;
                nX = 0;
                switch (m_oParam.HorizontalTextAlignment)
                {
                    case HorizontalAlignment.Center:
                        nX = (oArea.Width - nWidth) / 2;
                        break;
                    case HorizontalAlignment.Right:
                        nX = oArea.Width - nWidth;
                        break;
                    case HorizontalAlignment.Stretch:
                        if (1 < m_oLines[nLine].Count && nWidth < oArea.Width)
                        {
                            // Stretch spreads the spare width over the gaps between pieces.
                            // Example: area 100 and four pieces totalling 70 with pitch 0 give a
                            // gap of 10, so the last piece ends at 100. A single piece, or a line
                            // at least as wide as the area, is left unspread.
                            nGap += (oArea.Width - nWidth) / (m_oLines[nLine].Count - 1);
                        }
                        break;
                }
            }

            private double GetTop(Size oArea)
            {
                // The whole block is offset as a unit using the total text height; Top and Stretch
                // give 0.
                switch (m_oParam.VerticalTextAlignment)
                {
                    case VerticalAlignment.Center:
                        return (oArea.Height - this.Size.Height) / 2;
                    case VerticalAlignment.Bottom:
                        return oArea.Height - this.Size.Height;
                }
                return 0;
            }

            /// <summary>行を並べる領域(領域に合わせて拡縮する場合は文字列の大きさ)</summary>
            private Size GetLayoutArea(Size oArea)
            {
                // 縮小するのは領域に収まらない場合だけ。収まる文字列は領域の中で揃える
                return m_oParam.ScaleToFit || (m_oParam.IsShrinkToFit() && oArea.Width < this.Size.Width) ? this.Size : oArea;
            }

            /// <summary>各文字列を、行の配置で求めた左上の位置とともに渡す</summary>
            private void ForEachPiece(Size oLayoutArea, Action<Piece, double, double> oAction)
            {
                // nY starts at the block's top and each line's nX at its alignment start.
                double nY = this.GetTop(oLayoutArea);
                for (int i = 0; i < m_oLines.Count; i++)
                {
                    double nX, nGap;
                    this.GetLineStart(i, oLayoutArea, out nX, out nGap);
                    foreach (Piece oPiece in m_oLines[i])
                    {
                        oAction(oPiece, nX, nY);
                        // The step matches GetLineWidth, with nGap replacing CharPitch so Stretch
                        // gaps are included.
                        nX += oPiece.Width + nGap;
                    }
                    // LinePitch is also added after the last line, which only affects a position
                    // that is no longer used.
                    nY += m_oLineHeights[i] + m_oParam.LinePitch;
                }
            }

            /// <summary>WPF で描画する</summary>
            public void Draw(DrawingContext oContext, Size oArea, List<TextDrawingTraceData> oTraceLogs)
            {
                this.ForEachPiece(this.GetLayoutArea(oArea), (oPiece, nX, nY) =>
                {
                    // Width already carries m_nScaleX, so the text is drawn at the origin under a
                    // matrix that scales x and translates to (nX, nY); Pop removes the transform
                    // before the next piece.
                    oContext.PushTransform(new MatrixTransform(m_nScaleX, 0, 0, 1, nX, nY));
                    oContext.DrawText(oPiece.FormattedText, new Point(0, 0));
                    oContext.Pop();
                    if (m_oParam.IsTraceRendering)
                    {
                        oTraceLogs.Add(new TextDrawingTraceData(new Point(nX, nY), oPiece.Text, oPiece.Param));
                    }
                });
            }

            /// <summary>GDI で描いた画像を置く(Windows のみ)</summary>
            public void DrawGDI(DrawingContext oContext, Size oArea, List<BitmapSource> oTraceBitmaps, bool bIsEnableWinFontLog, int nTimes, out bool bIsCompareError)
            {
                // The flag starts false so every early return reports no mismatch.
                bIsCompareError = false;
                Size oLayoutArea = this.GetLayoutArea(oArea);
                // The bitmap covers the larger of the layout area and the text extent, rounded up
                // to whole pixels, so neither is cut off; a zero size draws nothing.
                int nWidth = (int)Math.Ceiling(Math.Max(oLayoutArea.Width, this.Size.Width));
                int nHeight = (int)Math.Ceiling(Math.Max(oLayoutArea.Height, this.Size.Height));
                if (nWidth <= 0 || nHeight <= 0)
                {
                    return;
                }

                BitmapSource oFirst = null;
                // Each pass uses a new GDITextObject and redraws everything. Only the first bitmap
                // is drawn; later ones are compared with it, and any difference sets the flag. A
                // failed BeginDraw or EndDraw, or a null bitmap, returns with nothing drawn.
                for (int nTime = 0; nTime < nTimes; nTime++)
                {
                    var oGdi = new GDITextObject();
                    if (!oGdi.BeginDraw(m_oParam, nWidth, nHeight))
                    {
                        return;
                    }
                    this.ForEachPiece(oLayoutArea, (oPiece, nX, nY) =>
                    {
                        if (!string.IsNullOrEmpty(oPiece.Text))
                        {
                            // Piece positions are rounded to whole pixels for GDI, and empty
                            // pieces are skipped.
                            oGdi.DrawTextBitmap(oPiece.Text, (int)Math.Round(nX), (int)Math.Round(nY));
                        }
                    });

                    BitmapSource oBitmap;
                    if (!oGdi.EndDraw(m_oParam, out oBitmap) || oBitmap == null)
                    {
                        return;
                    }
                    if (bIsEnableWinFontLog)
                    {
                        // With logging on, every pass's bitmap is kept, including the first.
                        oTraceBitmaps.Add(oBitmap);
                    }
                    if (oFirst == null)
                    {
                        oFirst = oBitmap;
                    }
                    else if (!IsSamePixels(oFirst, oBitmap))
                    {
                        bIsCompareError = true;
                    }
                }
                oContext.DrawImage(oFirst, new Rect(0, 0, nWidth, nHeight));
            }

            private static bool IsSamePixels(BitmapSource oBitmap1, BitmapSource oBitmap2)
            {
                // Sizes are compared first so that pixel arrays of different lengths are never
                // compared; the pixels are then compared element by element as BGRA32 data.
                return oBitmap1.PixelWidth == oBitmap2.PixelWidth && oBitmap1.PixelHeight == oBitmap2.PixelHeight
                    && LibImage.GetBitmapBgra32Pixels(oBitmap1).SequenceEqual(LibImage.GetBitmapBgra32Pixels(oBitmap2));
            }
        }

        #endregion
    }
}
