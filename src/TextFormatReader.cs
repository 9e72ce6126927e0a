/*
 * Splits text marked up with <b>, <i> and <u> into TextFormat runs, each carrying the bold, italic
 * and underline state in force where it was read. Parse repeatedly finds the earliest tag and
 * emits the text before it as a run through AddTextFormat. AnalyzeTag then updates a per-style
 * nesting counter and strips the tag. Counters and end-before-start flags persist across Parse
 * calls, and Clear only drops the runs; IsValid reports whether every pair balanced. With
 * formatting disabled no tags are recognised, so the text becomes one plain run, and
 * GetDrawingText strips the tags without parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace TELRIVIA.MLV5
{
    /// <summary>
    /// XMLタグ付きの文章を読み取り、解析を行うクラスです。
    /// </summary>
    public class TextFormatReader : ICloneable
    {
        private static class Tags
        {
            public const string BoldStartTag = "<b>";
            public const string BoldEndTag = "</b>";

            public const string ItalicStartTag = "<i>";
            public const string ItalicEndTag = "</i>";

            public const string UnderLineStartTag = "<u>";
            public const string UnderLineEndTag = "</u>";
        }

        /// <summary>
        /// When false, GetFormatIndexes reports no tags, so markup stays in the run text.
        /// </summary>
        private bool _isEnabledFormat;
        /// <summary>
        /// Nesting depth: a start tag adds one and an end tag subtracts one, and a positive value
        /// styles the runs that follow. In "&lt;b&gt;&lt;b&gt;x&lt;/b&gt;y&lt;/b&gt;", y is still
        /// bold because the count is 1 after the first &lt;/b&gt;.
        /// </summary>
        private int _boldStackCount;
        private int _italicStackCount;
        private int _underLineStackCount;
        /// <summary>
        /// Set once the count drops below zero and never cleared, so IsValid stays false even if
        /// later start tags bring the count back to zero.
        /// </summary>
        private bool _isItalicEndTagBeforeStartTag;
        private bool _isBoldEndTagBeforeStartTag;
        private bool _isUnderLineEndTagBeforeStartTag;
        private List<TextFormat> _textFormats = new List<TextFormat>();

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="isEnabledFormat">解析を有効にするかどうかを指定します。</param>
        public TextFormatReader(bool isEnabledFormat)
        {
            this._isEnabledFormat = isEnabledFormat;
        }

        #region プロパティ

        /// <summary>
        /// Enabled Format がtrueの場合、解析が有効であることを示します。
        /// </summary>
        public bool IsEnabledFormat
        {
            get { return this._isEnabledFormat; }
        }

        /// <summary>
        /// 解析に成功した場合にtrueを示します。
        /// </summary>
        public bool IsValid
        {
            // Requires that no premature end tag was seen and that every counter is back at zero.
            // "<b>x" leaves bold at 1, giving false; "</b><b>" ends at zero but has set the flag,
            // also giving false.
            get
            {
                if (this._isBoldEndTagBeforeStartTag)
                {
                    return false;
                }
                if (this._isItalicEndTagBeforeStartTag)
                {
                    return false;
                }
                if (this._isUnderLineEndTagBeforeStartTag)
                {
                    return false;
                }

                if (0 != this._boldStackCount)
                {
                    return false;
                }
                if (0 != this._italicStackCount)
                {
                    return false;
                }
                if (0 != this._underLineStackCount)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 解析に失敗したかを取得します。
        /// </summary>
        /// <value>解析に失敗した場合はtrue、そうでなければfalse</value>
        public bool IsInvalid
        {
            get { return !this.IsValid; }
        }

        /// <summary>
        /// 解析結果のTextFormatインスタンスが何個あるかを示します。
        /// </summary>
        /// <value>TextFormatインスタンスの数</value>
        public int FormatCount
        {
            get { return this._textFormats.Count; }
        }
        #endregion

        #region 公開メソッド
        
        /// <summary>
        /// オブジェクトの複製を行います。
        /// </summary>
        /// <returns>複製オブジェクト</returns>
        public object Clone()
        {
            // Copies the counters and flags too, so a clone continues parsing in the same state.
            // Runs are copied one by one through TextFormat.Clone.
            TextFormatReader clone = new TextFormatReader(this.IsEnabledFormat);
            clone._isEnabledFormat = this._isEnabledFormat;
            clone._boldStackCount = this._boldStackCount;
            clone._italicStackCount = this._italicStackCount;
            clone._underLineStackCount = this._underLineStackCount;
            clone._isBoldEndTagBeforeStartTag = this._isBoldEndTagBeforeStartTag;
            clone._isItalicEndTagBeforeStartTag = this._isItalicEndTagBeforeStartTag;
            clone._isUnderLineEndTagBeforeStartTag = this._isUnderLineEndTagBeforeStartTag;

            if (null != this._textFormats)
            {
                clone._textFormats = new List<TextFormat>();
                foreach (TextFormat oData in this._textFormats)
                {
                    clone._textFormats.Add(oData.Clone() as TextFormat);
                }
            }

            return clone;
        }

        /// <summary>
        /// XML Tag 付き文字を解析を行います。
        /// </summary>
        /// <param name="rawText">解析を行うXML Tag付きの文章</param>
        public void Parse(string rawText)
        {
            // Each pass consumes the text up to and including the earliest tag. Text with no tag
            // is consumed whole, and the loop ends when nothing remains. For "a<b>c</b>": run "a"
            // plain, bold becomes 1, run "c" bold, bold returns to 0, and the text is empty.
            string text = rawText;
            while (true)
            {
                if (string.IsNullOrEmpty(text))
                {
                    break;
                }

                Tag firstTag = null;
                var tags = this.GetFormatIndexes(text);
                if (tags.Any())
                {
                    firstTag = tags.First();
                }

                this.AddTextFormat(firstTag, text, out text);
                this.AnalyzeTag(firstTag, text, out text);
            }

            if (this._textFormats.Count < 1)
            {
                this.AddTextFormat(null, string.Empty, out text);
            }
        }

        /// <summary>
        /// 解析結果のTextFormatインスタンスを全て削除します。
        /// </summary>
        public void Clear()
        {
            this._textFormats.Clear();
        }

        /// <summary>
        /// Returns rawText unchanged when it is null or empty or formatting is off. Otherwise every
        /// tag occurrence is removed regardless of pairing, so "a&lt;b&gt;c&lt;/i&gt;" gives "ac".
        /// </summary>
        public static string GetDrawingText(bool isEnabledFormat, string rawText)
        {
            if (string.IsNullOrEmpty(rawText) || !isEnabledFormat)
            {
                return rawText;
            }

            string text = rawText;
            text = text.Replace(Tags.BoldStartTag, "");
            text = text.Replace(Tags.BoldEndTag, "");
            text = text.Replace(Tags.ItalicStartTag, "");
            text = text.Replace(Tags.ItalicEndTag, "");
            text = text.Replace(Tags.UnderLineStartTag, "");
            text = text.Replace(Tags.UnderLineEndTag, "");

            return text;
        }
        #endregion

        #region 非公開メソッド

        /// <summary>
        /// A tag string paired with the position where it first occurs in the remaining text.
        /// </summary>
        class Tag
        {
            public Tag(string key, int index)
            {
                this.Key = key;
                this.Index = index;
            }

            public string Key{ get; set; }
            public int Index { get; set; }
        }

        /// <summary>
        /// 解析結果のTextFormatインスタンスのコレクションを取得する
        /// </summary>
        /// <returns>TextFormatインスタンスのリスト</returns>
        public List<TextFormat> GetFormats()
        {
            return this._textFormats;
        }

        /// <summary>
        /// Recomputed on the shrinking text each pass. IndexOf gives -1 for absent tags, which are
        /// filtered out, and the rest are sorted by position so the first element is the nearest
        /// tag.
        /// </summary>
        private IOrderedEnumerable<Tag> GetFormatIndexes(string rawText)
        {
            List<Tag> formatIndexes = new List<Tag>();

            if (this.IsEnabledFormat)
            {
                formatIndexes.Add(new Tag(Tags.BoldStartTag, rawText.IndexOf(Tags.BoldStartTag)));
                formatIndexes.Add(new Tag(Tags.BoldEndTag, rawText.IndexOf(Tags.BoldEndTag)));
                formatIndexes.Add(new Tag(Tags.ItalicStartTag, rawText.IndexOf(Tags.ItalicStartTag)));
                formatIndexes.Add(new Tag(Tags.ItalicEndTag, rawText.IndexOf(Tags.ItalicEndTag)));
                formatIndexes.Add(new Tag(Tags.UnderLineStartTag, rawText.IndexOf(Tags.UnderLineStartTag)));
                formatIndexes.Add(new Tag(Tags.UnderLineEndTag, rawText.IndexOf(Tags.UnderLineEndTag)));
            }

            var tags = from t in formatIndexes where 0 <= t.Index orderby t.Index ascending select t;

            return tags;
        }

        /// <summary>
        /// With no tag, the whole remaining text becomes one run. Otherwise only the text before
        /// the tag is emitted and removed, which leaves the tag at index 0 for AnalyzeTag.
        /// </summary>
        private void AddTextFormat(Tag firstTag, string rawText, out string remainedText)
        {
            remainedText = rawText;

            int targetIndex = 0;
            if (null == firstTag)
            {
                targetIndex = rawText.Length;
            }
            else if (string.IsNullOrEmpty(firstTag.Key))
            {
                targetIndex = rawText.Length;
            }
            else if (0 < firstTag.Index)
            {
                targetIndex = firstTag.Index;
            }

            // A tag at index 0 or an empty remainder emits nothing, so adjacent tags such as
            // "<b><i>" create no empty runs.
            if (targetIndex <= 0)
            {
                return;
            }

            string drawingText = rawText.Substring(0, targetIndex);
            this.AddFormat(drawingText);
            remainedText = rawText.Substring(targetIndex);
        }
        
        /// <summary>
        /// 解析結果を[_textFormats]メンバ変数に登録します。
        /// </summary>
        /// <param name="drawingText">解析結果</param>
		/// <returns>なし</returns>
        private void AddFormat(string drawingText)
        {
            // Styles come from the counters at emission time; a count made negative by a stray end
            // tag reads as not active.
            bool isBold = (0 < this._boldStackCount);
            bool isItalic = (0 < this._italicStackCount);
            bool isUnderline = (0 < this._underLineStackCount);

            this._textFormats.Add(new TextFormat(drawingText, isBold, isItalic, isUnderline));
        }

        /// <summary>
        /// 解析を行った後、次の解析がある場合は引数として渡された"text"パラメータを更新します。
        /// </summary>
        /// <param name="firstTag">解析結果します</param>
        /// <param name="rawText">指定されたテキスト形式情報</param>
        /// <param name="remainedText">更新をされた分の残りの情報</param>
		/// <returns>なし</returns>
        private void AnalyzeTag(Tag firstTag, string rawText, out string remainedText)
        {
            remainedText = rawText;

            // A null tag means AddTextFormat already consumed all the remaining text.
            if (null == firstTag)
            {
                return;
            }

            // <b>タグと</b>タグは
            // <i>タグと</i>タグは
            // <u>タグと</u>タグは
            // 回数が等しい
            switch (firstTag.Key)
            {
                case Tags.BoldStartTag:
                    ++this._boldStackCount;
                    break;
                case Tags.BoldEndTag:
                    --this._boldStackCount;
                    if (this._boldStackCount < 0)
                    {
                        this._isBoldEndTagBeforeStartTag = true;
                    }
                    break;
                case Tags.ItalicStartTag:
                    ++this._italicStackCount;
                    break;
                case Tags.ItalicEndTag:
                    --this._italicStackCount;
                    if (this._italicStackCount < 0)
                    {
                        this._isItalicEndTagBeforeStartTag = true;
                    }
                    break;
                case Tags.UnderLineStartTag:
                    ++this._underLineStackCount;
                    break;
                case Tags.UnderLineEndTag:
                    --this._underLineStackCount;
                    if (this._underLineStackCount < 0)
                    {
                        this._isUnderLineEndTagBeforeStartTag = true;
                    }
                    break;
            }
            // Removes just the tag, since it sits at index 0 here; the switch covers all six keys
            // that GetFormatIndexes can produce.
            remainedText = rawText.Substring(firstTag.Key.Length);
        }
        #endregion
    }
}
