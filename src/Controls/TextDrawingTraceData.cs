/*
 * Records a snapshot of how one piece of text was drawn, for tracing. The constructor takes the
 * offset, the text and a TextDrawingParam, and copies font values from it. The formatting mode,
 * flow direction and glyph-run flag are computed by the same TextDrawingParam methods that
 * CreateFormattedText uses. Font values are kept as strings and the class is marked Serializable,
 * so a trace can be stored without the WPF font objects. The glyph indices, offsets and advance
 * widths are plain properties that the constructor does not set.
 */
using System;
using System.Windows;
using System.Windows.Media;
using TELRIVIA.MLV5.Common.App.Data;

namespace TELRIVIA.MLV5.Controls
{
    /// <summary>
    /// テキスト描画時のデバッグ情報
    /// </summary>
    [Serializable]
    public class TextDrawingTraceData
    {
        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TextDrawingTraceData()
        {

        }

        /// <summary>
        /// パラメータありコンストラクタ
        /// </summary>
        /// <param name="Offset"></param>
        /// <param name="Text"></param>
        /// <param name="oParam"></param>
        public TextDrawingTraceData(Point Offset, string Text, TextDrawingParam oParam)
        {
            // Offset and Text are stored as passed. A null Text is kept as null, because the
            // newline substitution is done only in CreateFormattedText.
            this.Offset = Offset;
            this.Text = Text;

            // The font values are read once, here. Changes made to oParam afterwards do not show
            // up in this trace.
            this.SetFontValue(oParam);
        }
        #endregion

        #region プロパティ


        /// <summary>
        /// オフセットを取得・設定
        /// </summary>
        public Point Offset
        {
            get;
            set;
        }

        /// <summary>
        /// テキストの内容を取得・設定
        /// </summary>
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// フォントサイズを取得・設定
        /// </summary>
        public double FontSize
        {
            get;
            set;
        }

        /// <summary>
        /// フォントファミリを取得・設定
        /// </summary>
        public string FontFamily
        {
            get;
            set;
        }

        /// <summary>
        /// WinodwsAPIでのファミリ名
        /// </summary>
        public string Win32FamilyName
        {
            get;
            set;
        }

        /// <summary>
        /// フォントスタイルを取得・設定
        /// </summary>
        public string FontStyle
        {
            get;
            set;
        }

        /// <summary>
        /// フォントウェイトを取得・設定
        /// </summary>
        public string FontWeight
        {
            get;
            set;
        }

        /// <summary>
        /// フォントストレッチを取得・設定
        /// </summary>
        public string FontStretch
        {
            get;
            set;
        }

        /// <summary>
        /// 描画設定を取得・設定
        /// </summary>
        public TextFormattingMode TextFormattingMode
        {
            get;
            set;
        }

        /// <summary>
        /// 描画方向を取得・設定
        /// </summary>
        public FlowDirection FlowDirection
        {
            get;
            set;
        }

        /// <summary>
        /// GlyphRunであるかを取得・設定
        /// </summary>
        public bool IsGlyphRun
        {
            get;
            set;
        }

        /// <summary>
        /// 横向きであるかを取得・設定
        /// </summary>
        public bool IsSideway
        {
            get;
            set;
        }

        /// <summary>
        /// GlyphRunリストを取得・設定
        /// </summary>
        public ushort[] GlyphIndices
        {
            get;
            set;
        }

        /// <summary>
        /// GlyphRunオフセットを取得・設定
        /// </summary>
        public Point[] GlyphOffsets
        {
            get;
            set;
        }

        /// <summary>
        /// 文字ピッチを取得・設定
        /// </summary>
        public double[]  AdvanceWidths
        {
            get;
            set;
        }
        #endregion

        #region Methods

        /// <summary>
        /// フォント関連のパラメータを設定
        /// </summary>
        /// <param name="oParam"></param>
        private void SetFontValue(TextDrawingParam oParam)
        {
            // FontFamily records the source name string rather than the FontFamily object.
            this.FontFamily = oParam.FontFamilySource;
            // Win32FamilyName is read through its getter, so under GDI drawing it records
            // FontFamilySource.
            this.Win32FamilyName = oParam.Win32FamilyName;
            // Style, weight and stretch are recorded as their ToString text, which keeps them as
            // plain strings in the trace.
            this.FontStyle = oParam.FontStyle.ToString();
            this.FontWeight = oParam.FontWeight.ToString();
            this.FontStretch = oParam.FontStretch.ToString();
            this.FontSize = oParam.FontSize;
            // IsGlyphRun is true only when IsSharp and IsLigature are both false, the same
            // condition that forces left-to-right in GetFlowDirection.
            this.IsGlyphRun = oParam.IsEnabaleAlignGlyphSettings();
            this.IsSideway = oParam.IsSideway;
            // The mode and direction are recomputed from oParam's current values, so they match
            // what CreateFormattedText would use for the same parameters.
            this.TextFormattingMode = oParam.GetTextFormattingMode();
            this.FlowDirection = oParam.GetFlowDirection();
        }
        #endregion

    }
}
