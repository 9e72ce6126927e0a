/*
 * Declares the enumerations shared by the label design data, the design view models and the shapes
 * that draw them. Several are ordered so that a member's underlying value is the printer command
 * value, such as rotation 0 to 3 and arc 0 to 8, so inserting or reordering members changes those
 * values. The font character set enum spells out its values instead. The view code branches on
 * some members directly: the object type picks which shape is built, and the device type and print
 * colour pick how a line is coloured.
 */
namespace TELRIVIA.MLV5.Common.Design
{
    /// <summary>
    /// 回転（左回りに 90 度ずつ）。印字コマンドの値は 0,1,2,3 の順。
    /// </summary>
    public enum EnumRotation
    {
        /// <summary>
        /// Counter-clockwise in 90 degree steps, so Rotation270 is 3.
        /// </summary>
        Rotation0,
        Rotation90,
        Rotation180,
        Rotation270
    }

    /// <summary>
    /// 機種種別。既定値（0）はカラープリンタ以外のプリンタ。
    /// </summary>
    public enum EnumDeviceType
    {
        /// <summary>
        /// Being the zero value, an unset device type reads as TelriviaPrinter. Line drawing takes
        /// the GetColor path only for this member; every other value is drawn as a colour printer.
        /// </summary>
        TelriviaPrinter,
        ColorPrinter
    }

    /// <summary>
    /// 画像の変換方法
    /// </summary>
    public enum EnumConvertMethod
    {
        /// <summary>変換しない（フルカラー）</summary>
        None,
        /// <summary>単純2値化</summary>
        Simple,
        /// <summary>ハーフトーン（ディザ）</summary>
        HalfTone
    }

    /// <summary>
    /// GDI フォントの文字セット（LOGFONT.lfCharSet の値）
    /// </summary>
    public enum EnumFontCharSetTypes
    {
        /// <summary>
        /// Values are the GDI lfCharSet codes and all fit in a byte (0 to 255), so the numbers must
        /// stay explicit rather than follow declaration order.
        /// </summary>
        Ansi = 0,
        Default = 1,
        Symbol = 2,
        Mac = 77,
        ShiftJIS = 128,
        Hangul = 129,
        Johab = 130,
        GB2312 = 134,
        ChineseBig5 = 136,
        Greek = 161,
        Turkish = 162,
        Vietnamese = 163,
        Hebrew = 177,
        Arabic = 178,
        Baltic = 186,
        Russian = 204,
        Thai = 222,
        EastEurope = 238,
        Oem = 255
    }

    /// <summary>
    /// テキストの枠線の種類
    /// </summary>
    public enum EnumBorderLineType
    {
        None,
        Solid,
        Dot,
        Dash,
        Chain,
        ChainDouble
    }

    /// <summary>
    /// データの種類（貼付けデータ・変数）
    /// </summary>
    public enum EnumDataType
    {
        Paste,
        Variable
    }

    /// <summary>
    /// 線の方向
    /// </summary>
    public enum EnumDirection
    {
        Horizontal,
        Vertical,
        Free
    }

    /// <summary>
    /// フォントの種類
    /// </summary>
    public enum EnumFontType
    {
        Printer,
        Windows,
        WindowsGDI
    }

    /// <summary>
    /// デザインオブジェクトの種類
    /// </summary>
    public enum EnumObjectType
    {
        /// <summary>
        /// Only Text through Circle plus Table get an on-screen shape; AutoShape, Reverse, RedArea,
        /// Command and Rfid fall through to no shape.
        /// </summary>
        Text,
        Barcode,
        TwoDimensionCode,
        CompositeSymbol,
        Graphic,
        Line,
        Rectangle,
        Triangle,
        Circle,
        AutoShape,
        Table,
        Reverse,
        RedArea,
        Command,
        Rfid
    }

    /// <summary>
    /// 印字色。Black, Reverse, Red はコマンドで、網掛けはグラフィックで印字する。
    /// </summary>
    public enum EnumPrintColor
    {
        Black,
        /// <summary>
        /// Line drawing treats Reverse specially: it hides the base content and draws through the
        /// reverse overlay instead.
        /// </summary>
        Reverse,
        Red,
        LightGray,
        Gray,
        DarkGray
    }

    /// <summary>
    /// 印字方法（コマンド・グラフィック）
    /// </summary>
    public enum EnumPrintingMode
    {
        Command,
        Graphic
    }

    /// <summary>
    /// コマンドの送信タイミング
    /// </summary>
    public enum EnumSendTiming
    {
        /// <summary>印字データの前</summary>
        Before,
        /// <summary>印字データと共に</summary>
        Data,
        /// <summary>印字データの後</summary>
        After
    }

    /// <summary>
    /// グラフィックオブジェクトの種類
    /// </summary>
    public enum EnumGraphicType
    {
        /// <summary>画像（ファイル指定またはシート貼付け）</summary>
        BitMap,
        /// <summary>登録グラフィックの呼出し</summary>
        Call,
        /// <summary>入力（変数）</summary>
        Input
    }

    /// <summary>
    /// グラフィックの呼出し先
    /// </summary>
    public enum EnumCallType
    {
        Local,
        Global,
        Preset,
        NameOnly
    }

    /// <summary>
    /// 画像の取込方法（ファイルパス参照・シートに貼付け）
    /// </summary>
    public enum EnumEntryMethod
    {
        Path,
        Sheet
    }

    /// <summary>
    /// 円弧の種類。印字コマンドの値（0～8）の順。
    /// </summary>
    public enum EnumArc
    {
        /// <summary>
        /// FullCircle is 0 and UpperSemicircle is 8.
        /// </summary>
        FullCircle,
        UpperRightQuadrant,
        LowerRightQuadrant,
        LowerLeftQuadrant,
        UpperLeftQuadrant,
        RightSemicircle,
        LowerSemicircle,
        LeftSemicircle,
        UpperSemicircle
    }

    /// <summary>
    /// 文字ピッチの種類（Fixed は固定ピッチ、Uniform は均等ピッチ）
    /// </summary>
    public enum EnumCharPitchType
    {
        Proportional,
        Fixed,
        Uniform
    }
}
