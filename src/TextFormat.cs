/*
 * Represents a run of text with bold, italic and underline flags. Clone and CreateNew make copies,
 * and IsEqualFormat compares only the three flags. ReplaceText changes text in place for one run,
 * a line of runs or several lines. GetDrawingText joins the runs' text, and MergeFormats collapses
 * adjacent runs that share flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TELRIVIA.MLV5
{
	public class TextFormat : ICloneable
	{
		#region プロパティー

		public string DrawingText { get; set; }
		public bool IsBold { get; set; }
		public bool IsItalic { get; set; }
		public bool IsUnderLine { get; set; }

		#endregion

		#region 初期化

		public TextFormat(string drawingText, bool isBold, bool isItalic, bool isUnderLine)
		{
			this.DrawingText = drawingText;
			this.IsBold = isBold;
			this.IsItalic = isItalic;
			this.IsUnderLine = isUnderLine;
		}

		#endregion

		#region 機能

		public object Clone()
		{
			var textFormat = new TextFormat(this.DrawingText, this.IsBold, this.IsItalic, this.IsUnderLine);
			return textFormat;
		}

		/// <summary>
		/// プロパティの比較処理
		/// </summary>
		/// <param name="textFormat"></param>
		/// <returns></returns>
		public bool IsEqualFormat(TextFormat textFormat)
		{
			// The text is ignored; a null argument throws.
			if (this.IsBold != textFormat.IsBold)
				return false;
			if (this.IsItalic != textFormat.IsItalic)
				return false;
			if (this.IsUnderLine != textFormat.IsUnderLine)
				return false;

			return true;
		}

		/// <summary>
		/// 書式コレクションの文字列を置き換え、当オブジェクトを変更しない新しいオブジェクトを返す
		/// </summary>
		/// <param name="drawingText"></param>
		/// <returns></returns>
		public TextFormat CreateNew(string drawingText)
		{
			TextFormat newTextFormat = this.Clone() as TextFormat;
			newTextFormat.DrawingText = drawingText;
			return newTextFormat;
		}

		public static void ReplaceText(IEnumerable<IEnumerable<TextFormat>> formatLines, string oldValue, string newValue)
		{
			foreach (var formats in formatLines)
			{
				ReplaceText(formats, oldValue, newValue);
			}
		}
		public static void ReplaceText(IEnumerable<TextFormat> formats, string oldValue, string newValue)
		{
			foreach (var format in formats)
			{
				format.ReplaceText(oldValue, newValue);
			}
		}
		public void ReplaceText(string oldValue, string newValue)
		{
			// Null or empty text is skipped; string.Replace throws when oldValue is null or empty.
			if (string.IsNullOrEmpty(this.DrawingText))
				return;
			this.DrawingText = this.DrawingText.Replace(oldValue, newValue);
		}

		/// <summary>
		/// 書式エリアから文字列を連結して返却する
		/// </summary>
		/// <param name="textFormats"></param>
		/// <returns></returns>
		public static string GetDrawingText(IEnumerable<TextFormat> textFormats)
		{
			StringBuilder sb = new StringBuilder();
			foreach (TextFormat textFormat in textFormats)
			{
				sb.Append(textFormat.DrawingText);
			}
			return sb.ToString();
		}

		/// <summary>
		/// 書式エリアから文字列を連結して、文字列長を返却する
		/// </summary>
		/// <param name="textFormats"></param>
		/// <returns></returns>
		public static int GetDrawingTextLength(IEnumerable<TextFormat> textFormats)
		{
			// The length is the character count of the joined text, not a byte count.
			var length = GetDrawingText(textFormats).Length;
			return length;
		}

		/// <summary>
		/// 書式が同じものをマージする
		/// </summary>
		/// <param name="formats"></param>
		/// <returns></returns>
		public static List<TextFormat> MergeFormats(List<TextFormat> formats)
		{
			// Empty runs are dropped, and a run merges with the previous kept run when their flags
			// match, even if empty runs sit between them. E.g. [bold "ab", plain "", bold "c",
			// plain "d"] gives [bold "abc", plain "d"]. Output runs are new objects made by
			// CreateNew, so the input runs are not modified.
			var newFormats = new List<TextFormat>();
			StringBuilder sb = null;
			TextFormat oldFormat = null;
			foreach (var format in formats)
			{
				if (!string.IsNullOrEmpty(format.DrawingText))
				{
					if (oldFormat == null)
					{
						sb = new StringBuilder(format.DrawingText);
						oldFormat = format;
					}
					else
					{
						// 書式が同じ場合は文字列を連結する
						if (oldFormat.IsEqualFormat(format))
						{
							sb.Append(format.DrawingText);
						}
						else
						{
							newFormats.Add(oldFormat.CreateNew(sb.ToString()));
							sb = new StringBuilder(format.DrawingText);
							oldFormat = format;
						}
					}
				}
			}
			// When no run has text, the result is a single plain empty run, so the list is never
			// empty.
			if (oldFormat == null)
			{
				sb = new StringBuilder();
				oldFormat = new TextFormat(string.Empty, false, false, false);
			}
			newFormats.Add(oldFormat.CreateNew(sb.ToString()));
			return newFormats;
		}

		#endregion
	}
}
