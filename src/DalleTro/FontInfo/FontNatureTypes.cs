using System;

namespace DalleTro.FontInfo
{
    /// <summary>
    /// フォントの性質
    /// </summary>
    [Flags]
    public enum FontNatureTypes
    {
        /// <summary>
        /// 選択なし
        /// </summary>
        NoSelection = 0x00000000,
        /// <summary>
        /// 斜体
        /// </summary>
        Italic = 0x00000001,
        /// <summary>
        /// 下線
        /// </summary>
        Underscore = 0x00000002,
        /// <summary>
        /// 陰画
        /// </summary>
        Negative = 0x00000004,
        /// <summary>
        /// 中空
        /// </summary>
        Outlined = 0x00000008,
        /// <summary>
        /// 取り消し線
        /// </summary>
        Strikeout = 0x00000010,
        /// <summary>
        /// 太字
        /// </summary>
        Bold = 0x00000020,
        /// <summary>
        /// 通常
        /// </summary>
        Regular = 0x00000040,
        /// <summary>
        /// タイポグラフィック メトリック あり
        /// </summary>
        UseTypoMetrics = 0x00000080,
        /// <summary>
        /// WWS認識
        /// </summary>
        Wws = 0x00000100,
        /// <summary>
        /// 斜体(斜めに傾いている)
        /// </summary>
        Oblique = 0x00000200,
    }
}
