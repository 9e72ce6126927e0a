/*
 * Splits a sequence of formatted text pieces (TextFormat runs) into lines at a separator and keeps
 * a cursor into those lines for drawing text partially, character by character. The cursor is
 * three indexes: line, run within the line, and character within the run, and it marks the last
 * character included. Parse rebuilds the lines and resets the cursor; SeekLine, SeekDrawingText
 * and the TrySeek methods move it; GetSeekInlineFormats returns every run up to and including the
 * cursor, cutting the cursor's run short, and RemoveSeekInlineFormats deletes that same prefix and
 * resets the cursor. GetDrawingLines returns either all lines or, with inline analysis on, a
 * single line holding that prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace TELRIVIA.MLV5
{
    /// <summary>
    ///  TextForamtの配列リストごとの改行文字を解析するビルダークラス
    /// </summary>
    public partial class LineBreakBuilder
    {
        /// <summary>
        /// 行単位での配列
        /// </summary>
        private List<List<TextFormat>> _allLineFormat;

        /// <summary>
        /// インライン配置で改行を考慮するか
        /// </summary>
        private readonly bool _isAnalyzeInline;

        /// <summary>
        /// クライアント向けのシークの行インデックス
        /// </summary>
        private int _inlineLastLineIndex;

        /// <summary>
        /// クライアント向けのシークの行に対するTextFormatインデックス
        /// </summary>
        private int _inLineLastFormatIndex;

        /// <summary>
        /// クライアント向けのシークの行に対するTextForamtに対する、描画テキスト文字列のインデックス
        /// </summary>
        private int _inLineLastTextIndex;


        /// <summary>
        /// Initializes a new instance of the <see cref="LineBreakBuilder"/> class.
        /// </summary>
        /// <param name="isAnalyzeInline">インライン配置で改行を考慮するか</param>
        public LineBreakBuilder(bool isAnalyzeInline)
        {
            // Starts with no lines; Parse, AddLine or AddLines fill the list.
            this._allLineFormat = new List<List<TextFormat>>();
            this._isAnalyzeInline = isAnalyzeInline;
        }


        #region Public Property


        /// <summary>
        /// 行ごとの文字列情報を取得します。
        /// </summary>
        public List<List<TextFormat>> AllLineFormat
        {
            get { return this._allLineFormat; }
        }

        /// <summary>
        /// 行数を取得します。
        /// </summary>
        public int LineCount
        {
            get { return this._allLineFormat.Count; }
        }

        /// <summary>
        /// 行インデックスを取得します。
        /// </summary>
        public int LineIndex
        {
            // The line part of the cursor; it starts at 0, and Parse and RemoveSeekInlineFormats
            // reset it to 0.
            get { return this._inlineLastLineIndex; }
        }

        /// <summary>
        /// 行が存在するかの有無を取得します。
        /// </summary>
        private bool IsExistsLine
        {
            get
            {
                return 1 <= this._allLineFormat.Count;
            }
        }

        /// <summary>
        /// 行インデックスが先頭かを取得します。
        /// </summary>
        private bool IsLineIndexFirst
        {
            get
            {
                return this._inlineLastLineIndex == 0;
            }
        }

        /// <summary>
        /// 行インデックスが末尾かを取得します。
        /// </summary>
        private bool IsLineIndexLast
        {
            get
            {
                // With no lines the cursor counts as being on the last line, so forward seeking
                // stops at once instead of indexing an empty list.
                if (!this.IsExistsLine) return true;

                return this._inlineLastLineIndex == this._allLineFormat.Count - 1;
            }
        }

        /// <summary>
        /// 行ごとのフォーマット文字列のアイテム存在するかを取得します。
        /// </summary>
        private bool IsExistsLineFormat
        {
            get
            {
                if (!this.IsExistsLine) return false;

                // Reads the cursor's line, so whenever lines exist the line index must be within
                // range.
                return 1 <= this._allLineFormat[this._inlineLastLineIndex].Count;
            }
        }
        
        /// <summary>
        /// 行ごとのインデックスが先頭かを取得します。
        /// </summary>
        private bool IsLineFormatIndexFirst
        {
            get
            {
                return this._inLineLastFormatIndex == 0;
            }
        }

        /// <summary>
        /// 行ごとのインデックスが末尾かを取得します。
        /// </summary>
        private bool IsLineFormatIndexLast
        {
            get
            {
                // An empty line counts as already being at its last run.
                if (!this.IsExistsLineFormat) return true;

                return this._inLineLastFormatIndex == this._allLineFormat[this._inlineLastLineIndex].Count - 1;
            }
        }

        /// <summary>
        /// 行ごとのフォーマンットに対する描画テキストが存在するかを取得します。
        /// </summary>
        private bool IsExistsLineFormatText
        {
            get 
            {
                if (!this.IsExistsLineFormat) return false;

                string drawingText = this._allLineFormat[this._inlineLastLineIndex][this._inLineLastFormatIndex].DrawingText;
                return !string.IsNullOrEmpty(drawingText); 
            }
        }

        /// <summary>
        /// 行ごとのフォーマンットに対する描画テキストリに対する、描画テキストのインデックスが先頭かを取得します。
        /// </summary>
        private bool IsLineFormatTextIndexFirst
        {
            get
            {
                return 0 == this._inLineLastTextIndex;
            }
        }

        /// <summary>
        /// 行ごとのフォーマンットに対する描画テキストリに対する、描画テキストのインデックスが末尾かを取得します。
        /// </summary>
        private bool IsLineFormatTextIndexLast
        {
            get
            {
                // A null or empty run text counts as already being at its last character, so
                // TrySeekNextCharacter moves on to the next run.
                if (!this.IsExistsLineFormatText) return true;

                return this._inLineLastTextIndex == this._allLineFormat[this._inlineLastLineIndex][this._inLineLastFormatIndex].DrawingText.Length - 1;
            }
        }
        #endregion

        #region Parse


        /// <summary>
        /// TextFormatごとに存在する改行文字を解析し、行ごとの管理ができるようにします。
        /// </summary>
        /// <param name="textFormats">解析対象のフォーマット配列</param>
        /// <param name="separator">改行文字</param>
        /// <param name="isRemoveSeparator">改行文字を削除するか</param>
        public void Parse(List<TextFormat> textFormats, char separator, bool isRemoveSeparator = true)
        {

            // Boxing the char selects the private object overload, which turns it into a
            // one-character string.
            this.Parse(textFormats, separator as object, isRemoveSeparator);
        }

        /// <summary>
        /// TextFormatごとに存在する改行文字を解析し、行ごとの管理ができるようにします。
        /// </summary>
        /// <param name="textFormats">解析対象のフォーマット配列</param>
        /// <param name="separator">改行文字</param>
        /// <param name="isRemoveSeparator">改行文字を削除するか</param>
        public void Parse(List<TextFormat> textFormats, string separator, bool isRemoveSeparator = true)
        {
            this.Parse(textFormats, separator as object, isRemoveSeparator);
        }

        /// <summary>
        /// TextFormatごとの描画文字列を改行文字で区切り、行ごとの配列を作り直します。
        /// 書式は区切られた各部分に引き継がれ、改行文字が連続する場合は空の行になります。
        /// </summary>
        /// <param name="textFormats">解析対象のフォーマット配列</param>
        /// <param name="separator">改行文字(char または string)</param>
        /// <param name="isRemoveSeparator">改行文字を削除するか(削除しない場合は行末に残す)</param>
        private void Parse(List<TextFormat> textFormats, object separator, bool isRemoveSeparator)
        {
            // A char becomes its one-character string, a string is used as it is, and a null
            // string stays null.
            string sSeparator = (separator is char) ? separator.ToString() : separator as string;

            var lines = new List<List<TextFormat>>();
            var line = new List<TextFormat>();
            foreach (TextFormat format in textFormats)
            {
                // A null run text is treated as empty, so that run adds no text.
                string text = format.DrawingText ?? string.Empty;
                int start = 0;
                int index;
                // A null or empty separator skips splitting and leaves all runs on one line;
                // ordinal matching compares characters exactly, independent of culture.
                while (!string.IsNullOrEmpty(sSeparator) && 0 <= (index = text.IndexOf(sSeparator, start, StringComparison.Ordinal)))
                {
                    // When removing, the piece ends before the separator; otherwise the separator
                    // stays at its end. For "ab\ncd" split at "\n", removal gives "ab" and "cd",
                    // and keeping gives "ab\n" and "cd".
                    int end = isRemoveSeparator ? index : index + sSeparator.Length;
                    // Empty pieces are not added, so two separators in a row give an empty line
                    // instead of a line holding an empty run.
                    if (start < end) line.Add(format.CreateNew(text.Substring(start, end - start)));
                    lines.Add(line);
                    line = new List<TextFormat>();
                    start = index + sSeparator.Length;
                }

                // The remainder after the last separator stays on the current line, which the next
                // run may continue, so a run split mid-line keeps its format on both sides.
                if (start < text.Length) line.Add(format.CreateNew(text.Substring(start)));
            }
            // The current line is always added, so the result has at least one line, and a
            // trailing separator leaves an empty last line.
            lines.Add(line);

            this._allLineFormat = lines;
            // The whole list is replaced and the cursor reset; earlier lines, including any added
            // through AddLine or AddLines, are discarded.
            this._inlineLastLineIndex = 0;
            this._inLineLastFormatIndex = 0;
            this._inLineLastTextIndex = 0;
        }

        #endregion

        #region GetDrawingLine


        /// <summary>
        /// デフォルトの描画する文字列の行数を取得します。
        /// </summary>
        /// <returns></returns>
        public int GetDrawingLineCount()
        {
            var lines = this.GetDrawingLines();
            // With inline analysis this is always 1.
            return lines.Count;
        }


        /// <summary>
        /// デフォルトの描画する文字列の行を取得します。
        /// </summary>
        /// <returns></returns>
        public List<List<TextFormat>> GetDrawingLines()
        {
            // Without inline analysis the stored list itself is returned, so changing the returned
            // list changes this builder.
            if (!this._isAnalyzeInline) return this._allLineFormat;

            // With inline analysis the cursor prefix is flattened into one line, so line breaks
            // before the cursor no longer separate lines.
            var formats = this.GetSeekInlineFormats();
            var lines = new List<List<TextFormat>>()
            {
                formats ,
            };

            return lines;            
        }


        #endregion

        #region Seek


        /// <summary>
        /// 行ごとのフォーマット配列を追加します。
        /// </summary>
        /// <param name="lines"></param>
        public void AddLines(List<List<TextFormat>> lines)
        {
            // Appends after the existing lines and leaves the cursor unchanged.
            this._allLineFormat.AddRange(lines);
        }

        /// <summary>
        /// ひとつの行に対する、TextFormt配列を追加します。
        /// </summary>
        /// <param name="lineFormats"></param>
        public void AddLine(List<TextFormat> lineFormats)
        {
            this._allLineFormat.Add(lineFormats);
        }

        /// <summary>
        /// 指定のインデックスの行全体の途中にシークします。
        /// </summary>
        /// <param name="lineIndex"></param>
        public void SeekLine(int lineIndex)
        {
            // An out-of-range index throws before the cursor changes.
            if (lineIndex < 0 || this._allLineFormat.Count - 1 < lineIndex) throw new ArgumentOutOfRangeException("lineIndex");
            this._inlineLastLineIndex = lineIndex;

            // The cursor moves to the last character of the line's last run, so the prefix then
            // covers the whole line.
            this.SetLineFormatIndexToLast();
            this.SetLineFormatTextIndexToLast();

        }

        /// <summary>
        /// 指定の文字数分の行の必要箇所へシークをします。
        /// </summary>
        /// <param name="drawingTextLength"></param>
        public void SeekDrawingText(int drawingTextLength)
        {
            // Walks the runs in order, summing their lengths across lines, and stops in the run
            // where the sum first reaches drawingTextLength. For runs "abc" and "de" and a length
            // of 4, the first sum, 3, falls short and the second reaches 5, so the character index
            // becomes 4 - (5 - 2) - 1 = 0, the 'd', and the prefix is "abcd".
            int count = 0;
            for (int i = 0; i < this.LineCount; i++)
            {
                this._inlineLastLineIndex = i;
                var line = this._allLineFormat[i];

                for (int j = 0; j < line.Count; j++)
                {
                    this._inLineLastFormatIndex = j;
                    var el = line[j];

                    // Define

                    string elDrawingText = el.DrawingText;
                    int elDrawingTextLength = 0;
                    if (!string.IsNullOrEmpty(elDrawingText)) elDrawingTextLength = elDrawingText.Length;

                    count += elDrawingTextLength;
                    if (drawingTextLength <= count)
                    {

                        // 超えているとき、前に戻す

                        this._inLineLastTextIndex = drawingTextLength - (count - elDrawingTextLength) - 1;

                        // A length of 0 gives -1 here, which is clamped to 0, so the first
                        // character is still included.
                        if (this._inLineLastTextIndex < 0) this._inLineLastTextIndex = 0;

                        return;
                    }

                    // 超えるまでは、途中止めにさせる
                    this._inLineLastTextIndex = elDrawingTextLength - 1;
                    // Until the target is reached, the cursor sits on each run's last character;
                    // if the length exceeds all the text, the cursor is left at the end of the
                    // last run.
                    if (this._inLineLastTextIndex < 0) this._inLineLastTextIndex = 0;
                }
            }
        }



        /// <summary>
        /// シーク位置までの情報を取得します。
        /// </summary>
        /// <returns></returns>
        public List<TextFormat> GetSeekInlineFormats()
        {
            var result = new List<TextFormat>();

            for (int i = 0; i < this._allLineFormat.Count; i++)
            {
                // Lines after the cursor line are excluded.
                if (this._inlineLastLineIndex < i) break;

                var textFormats = this._allLineFormat[i];

                // シーク対象の行より前のアイテムは、そのまま追加
                if (i < this._inlineLastLineIndex)
                {
                    // Runs of earlier lines are added as the same objects, not as copies.
                    result.AddRange(textFormats);
                    continue;
                }

                for (int j = 0; j < textFormats.Count; j++)
                {
                    // Runs after the cursor's run are dropped.
                    if (this._inLineLastFormatIndex < j) break;
                    var el = textFormats[j];

                    string elDrawingText = el.DrawingText;

                    // シーク対象の行に対するフォーマット配列より
                    // 前のTextForamt配列と
                    // 対象文字列の長さを超える文字インデックスに対し

                    // そのまま追加
                    if (j < this._inLineLastFormatIndex || string.IsNullOrEmpty(elDrawingText) || elDrawingText.Length <= this._inLineLastTextIndex)
                    {
                        // Runs before the cursor's run, empty runs and runs too short to reach the
                        // character index are added whole.
                        result.Add(el);
                        continue;
                    }

                    // シーク対象の行に対するフォーマット配列のシーク文字インデックスに対し


                    string newDrawingText = el.DrawingText.Substring(0, this._inLineLastTextIndex + 1);
                    // Only the cursor's run is rebuilt, keeping characters 0 through the character
                    // index; for "hello" and index 1 it yields "he".
                    result.Add(el.CreateNew(newDrawingText));
                }
            }

            return result;
        }


        /// <summary>
        /// Joins the prefix runs' text through TextFormat.GetDrawingText.
        /// </summary>
        public string GetSeekInlineDrawingText()
        {

            var formats = this.GetSeekInlineFormats();
            var drawingText = TextFormat.GetDrawingText(formats);

            return drawingText;
        }


        /// <summary>
        /// 可能な限り、次の文字へのシーク位置へ移動
        /// </summary>
        /// <returns>次の文字へ移動できたかどうか</returns>
        public bool TrySeekNextCharacter()
        {
            // 次の文字へ移動できるか
            if (!this.IsLineFormatTextIndexLast)
            {
                // The order of attempts is the next character in the run, then the next run's
                // first character, then the first run and character of the next line.
                this._inLineLastTextIndex++;
                return true;

            }
            
            // 次のフォーマット配列を試す
            if (!this.IsLineFormatIndexLast)
            {
                this._inLineLastFormatIndex++;
                this._inLineLastTextIndex = 0;
                return true;
            }
           
            // 次の行を試す
            if (!this.IsLineIndexLast)
            {
                // Moving to a new line lands on run 0 even if that line is empty; the next call
                // then moves past it.
                this._inlineLastLineIndex++;
                this._inLineLastFormatIndex = 0;
                this._inLineLastTextIndex = 0;
                return true;
            }


            // False means the cursor was already at the last character of the last line, and
            // nothing changed.
            return false;
        }


        /// <summary>
        /// 可能な限り、後ろの文字へシークをします。
        /// </summary>
        /// <returns></returns>
        public bool TrySeekBackCharacter()
        {
            // 前の文字へ移動できるか
            if (!this.IsLineFormatTextIndexFirst)
            {
                // This mirrors TrySeekNextCharacter: the previous character, then the previous
                // run's last character, then the last run and character of the previous line.
                this._inLineLastTextIndex--;
                return true;

            }

            // 前のフォーマット配列を試す
            if (!this.IsLineFormatIndexFirst)
            {
                this._inLineLastFormatIndex--;
                // Moving back into a run places the cursor on its last character.
                this.SetLineFormatTextIndexToLast();
                return true;
            }

            // 前の行を試す
            if (!this.IsLineIndexFirst)
            {
                this._inlineLastLineIndex--;
                this.SetLineFormatIndexToLast();
                this.SetLineFormatTextIndexToLast();
                return true;
            }


            return false;
        }



        /// <summary>
        /// シーク位置までの文字列を削除します。
        /// </summary>
        public void RemoveSeekInlineFormats()
        {
            // Deletes the prefix that GetSeekInlineFormats would return. Every removal is at index
            // 0, so the cursor's line and run are at the front when they are reached. For lines
            // [["ab", "cd"], ["ef"]] and cursor (0, 1, 0), "ab" is removed and "cd" becomes "d",
            // leaving [["d"], ["ef"]].
            for (int i = 0; i <= this._inlineLastLineIndex; i++)
            {
                if (this._allLineFormat.Count < 1) break;

                // シーク対象の行より前のアイテムは、そのまま削除
                if (i < this._inlineLastLineIndex)
                {
                    this._allLineFormat.RemoveAt(0);
                    continue;
                }


                var textFormats = this._allLineFormat[0];
                for (int j = 0; j <= this._inLineLastFormatIndex; j++)
                {
                    if (textFormats.Count < 1) break;

                    // シーク対象以外は先頭から削除する
                    if (j < this._inLineLastFormatIndex)
                    {
                        textFormats.RemoveAt(0);
                        continue;
                    }

                    // 対象文字列の先頭から削除する
                    var el = textFormats[0];

                    string elDrawingText = el.DrawingText;

                    // Characters after the character index are kept; start is one past that index.
                    int start = this._inLineLastTextIndex + 1;
                    int length = (elDrawingText ?? string.Empty).Length - start;

                    // 削除できそうにないとき、自身を削除する
                    if (string.IsNullOrEmpty(elDrawingText) || length < 1)
                    {
                        // A run with nothing left after the cursor is removed whole.
                        textFormats.RemoveAt(0);
                        continue;
                    }

                    // The run is shortened in place, so any list still holding this object, such
                    // as an earlier result of GetSeekInlineFormats, sees the new text.
                    el.DrawingText = elDrawingText.Substring(start, length);



                }

                // A line left empty by the removal is dropped, so the next line becomes the first.
                if (textFormats.Count < 1) this._allLineFormat.RemoveAt(0);
            }

            // The cursor resets to the start of what remains.
            this._inlineLastLineIndex = 0;
            this._inLineLastFormatIndex = 0;
            this._inLineLastTextIndex = 0;
        }
        #endregion


        /// <summary>
        /// 行のフォーマットの文字列配列のフォーマットまでのシーク位置を最後までを指定するようにする
        /// </summary>
        private void SetLineFormatIndexToLast()
        {
            // 行のフォーマットの文字配列のシーク位置を最後まで行を押す
            int formatCount = this._allLineFormat[this._inlineLastLineIndex].Count;
            int lastFormatIndex = 0;
            // An empty line gives index 0, not -1.
            if (0 < formatCount) lastFormatIndex = formatCount - 1;

            this._inLineLastFormatIndex = lastFormatIndex;
        }

        /// <summary>
        /// 行のフォーマットの文字列配列のフォーマットに対する文字列のシーク位置を最後までを指定するようにする
        /// </summary>
        private void SetLineFormatTextIndexToLast()
        {
            int lastTextIndex = 0;
            if (this.IsExistsLineFormatText)
            {
                string drawingText = this._allLineFormat[this._inlineLastLineIndex][this._inLineLastFormatIndex].DrawingText;

                if (!string.IsNullOrEmpty(drawingText) && 0 < drawingText.Length)
                {
                    lastTextIndex = drawingText.Length - 1;
                }
            }

            // This is 0 for an empty run and otherwise its last character. It reads the current
            // line and run indexes, so the run index must be set first, as SeekLine and
            // TrySeekBackCharacter do.
            this._inLineLastTextIndex = lastTextIndex;
        }






    }
}
