namespace TELRIVIA.MLV5.Common.Design
{
    /// <summary>
    /// プリンターフォントの装飾。印字コマンドの値（0～9）の順。
    /// </summary>
    public enum EnumOutlineShape
    {
        Standard,
        Reverse,
        Gray1,
        Gray2,
        Gray3,
        Shade,
        Reverse_Shade,
        Mirror,
        Italic,
        Reverse_Shade_Italic
    }

    /// <summary>
    /// バーコードの開始文字種（Code128）。None は開始コードを指定しない。
    /// </summary>
    public enum EnumCharSet
    {
        None,
        CodeA,
        CodeB,
        CodeC
    }

    /// <summary>
    /// バーコードの付加文字（説明文字）の配置。None, Top, Bottom は印字コマンドの値（0～2）の順。
    /// JAN/EAN/UPC では付加文字とガードバーの有無を表す。
    /// </summary>
    public enum EnumAddCharDescription
    {
        None,
        Top,
        Bottom,
        /// <summary>付加文字あり（ガードバーなし）</summary>
        Exist,
        /// <summary>付加文字・ガードバーあり</summary>
        GuardbarEnabled,
        /// <summary>付加文字あり、ガードバーなし</summary>
        GuardbarDisabled,
        /// <summary>付加文字なし、ガードバーあり</summary>
        NoneGuardbarEnabled
    }

    /// <summary>
    /// バーコードの細太比
    /// </summary>
    public enum EnumBarRatio
    {
        Narrow1_Wide2,
        Narrow1_Wide3,
        Narrow2_Wide5,
        /// <summary>任意（細太のバー・スペース幅を個別指定）</summary>
        AnyRatio
    }

    /// <summary>
    /// MicroPDF417 のデータモード
    /// </summary>
    public enum EnumMicroPDFMode
    {
        Normal,
        Binary
    }

    /// <summary>
    /// MaxiCode のモード。値は MaxiCode のモード番号（印字コマンドの値）。
    /// </summary>
    public enum EnumMAXICodeMode
    {
        Delivery_Numeric = 2,
        Delivery_AlphaNumeric = 3,
        Standard = 4,
        Reader = 6
    }
}
