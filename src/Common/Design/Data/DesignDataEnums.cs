namespace TELRIVIA.MLV5.Common.Design.Data
{
    /// <summary>
    /// チェックデジットの加算方法
    /// </summary>
    public enum EnumAddType
    {
        /// <summary>一括</summary>
        Batch,
        /// <summary>数値</summary>
        Numeric
    }

    /// <summary>
    /// チェックデジットの置換方法
    /// </summary>
    public enum EnumReplace
    {
        /// <summary>10 と 11 を 0 に置き換える</summary>
        TenAndElevenToZero
    }

    /// <summary>
    /// 領域内の水平方向の配置
    /// </summary>
    public enum EnumAreaHorizontalAlignment
    {
        Left,
        Center,
        Right,
        /// <summary>均等割付</summary>
        Even
    }

    /// <summary>
    /// 領域内の垂直方向の配置
    /// </summary>
    public enum EnumAreaVerticalAlignment
    {
        Top,
        Middle,
        Bottom,
        /// <summary>均等割付</summary>
        Even
    }

    /// <summary>
    /// オートシェイプの種類。MaxCount は種類の数。
    /// </summary>
    public enum EnumAutoShapeType
    {
        Arrow,
        MaxCount
    }

    /// <summary>
    /// 文字の制御（折返し・領域に合わせる・縮小）
    /// </summary>
    public enum EnumCharControl
    {
        None,
        Wrap,
        Area,
        Shrink,
        ShrinkWidth
    }

    /// <summary>
    /// 印字条件の結果参照種別
    /// </summary>
    public enum EnumConditionDataType
    {
        /// <summary>レコードのデータ</summary>
        Data,
        /// <summary>変数</summary>
        Variable
    }

    /// <summary>
    /// 印字条件種別
    /// </summary>
    public enum EnumConditionType
    {
        Exist,
        NotExist,
        ExpressionTrue,
        ExpressionFalse,
        LocalCheckTable,
        GlobalCheckTable
    }

    /// <summary>
    /// コマンドオブジェクトのデータ種別
    /// </summary>
    public enum EnumCommandDataType
    {
        Paste,
        Variable,
        File
    }

    /// <summary>
    /// 座標の表示単位
    /// </summary>
    public enum EnumCoordinateUnit
    {
        Mm,
        Dot
    }

    /// <summary>
    /// データ参照種別
    /// </summary>
    public enum EnumDataReferenceType
    {
        Other,
        Local,
        LocalInValid,
        Global,
        GlobalInValid
    }

    /// <summary>
    /// QRコードの誤り訂正レベル
    /// </summary>
    public enum EnumErrorCorrectionLevel
    {
        L_7,
        M_15,
        Q_25,
        H_30
    }

    /// <summary>
    /// マイクロQRコードの誤り訂正レベル（H はない）
    /// </summary>
    public enum EnumMicroQRErrorCorrectionLevel
    {
        L_7,
        M_15,
        Q_25
    }

    /// <summary>
    /// QRコードの入力モード
    /// </summary>
    public enum EnumInputMode
    {
        Auto,
        Numeric,
        AlphaNumeric,
        Multibyte,
        Binary
    }

    /// <summary>
    /// 2次元コードのデータのエンコード
    /// </summary>
    public enum EnumDataEncoding
    {
        ShiftJIS,
        IBM00858,
        UTF8
    }

    /// <summary>
    /// QRコード（モデル2）の型番。Auto は 0、型番 n は n（印字コマンドは 0～40）。
    /// </summary>
    public enum EnumVersion
    {
        Auto,
        V1, V2, V3, V4, V5, V6, V7, V8, V9, V10,
        V11, V12, V13, V14, V15, V16, V17, V18, V19, V20,
        V21, V22, V23, V24, V25, V26, V27, V28, V29, V30,
        V31, V32, V33, V34, V35, V36, V37, V38, V39, V40
    }

    /// <summary>
    /// QRコード（モデル1）の型番。Auto は 0、型番 n は n。
    /// </summary>
    public enum EnumModel1Version
    {
        Auto,
        V1, V2, V3, V4, V5, V6, V7, V8, V9, V10,
        V11, V12, V13, V14
    }

    /// <summary>
    /// マイクロQRコードの型番。Auto は 0、M1～M4 は 1～4。
    /// </summary>
    public enum EnumMicroVersion
    {
        Auto,
        M1, M2, M3, M4
    }

    /// <summary>
    /// ヘッダ調整（ヘッドの無効ブロック）
    /// </summary>
    public enum EnumHeadBlock
    {
        None,
        RightSide,
        BothSides
    }

    /// <summary>
    /// ICタグ（インレット）の種類
    /// </summary>
    public enum EnumInletType
    {
        I_CODE_SLI,
        TAG_IT_HF_I
    }

    /// <summary>
    /// IDエラー時の無視
    /// </summary>
    public enum EnumTagErrorIgnore
    {
        None,
        AutoRetry,
        Number
    }

    /// <summary>
    /// 印字モード。既定値（0）は常に印字。
    /// </summary>
    public enum EnumPrintMode
    {
        Print,
        Condition,
        NotPrint
    }

    /// <summary>
    /// プリンタフォントの字形
    /// </summary>
    public enum EnumPrinterFontOutlineShape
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
    /// 画像の再取込方法
    /// </summary>
    public enum EnumRecaptureMethod
    {
        None,
        Simple,
        HalfTone,
        FullColor
    }

    /// <summary>
    /// Windowsフォントの変換方向
    /// </summary>
    public enum EnumConvertWindowsFont
    {
        GDItoWPF,
        WPFtoGDI
    }

    /// <summary>
    /// 用紙の種類（センサー種別から決まる）
    /// </summary>
    public enum EnumSheetType
    {
        Label,
        Tag
    }

    /// <summary>
    /// 背景画像の取込方法
    /// </summary>
    public enum EnumImageEntryMethod
    {
        Path,
        Capture
    }

    /// <summary>
    /// 自由方向の線の向き（始点→終点の方位）
    /// </summary>
    public enum EnumFreeDirection
    {
        NWSE,
        SWNE,
        NESW,
        SENW
    }

    /// <summary>
    /// 多面付けの配置の指定方法
    /// </summary>
    public enum EnumArrangement
    {
        /// <summary>1面ごとの大きさと個数を指定</summary>
        Individual,
        /// <summary>個数を指定（1面の大きさは用紙から求める）</summary>
        Number,
        /// <summary>1面の大きさを指定（縦の個数は用紙から求める）</summary>
        Fit
    }

    /// <summary>
    /// 多面付けで面を並べる向き
    /// </summary>
    public enum EnumOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// アウトパレットの表示状態
    /// </summary>
    public enum EnumOutsidePaletteVisibility
    {
        Visible,
        Collapsed
    }

    /// <summary>
    /// 排紙方向（Backward は 180 度回転して印字）
    /// </summary>
    public enum EnumSheetDirection
    {
        Forward,
        Backward
    }

    /// <summary>
    /// プリンタの漢字コード
    /// </summary>
    public enum EnumPrinterKanjiCode
    {
        ShiftJIS,
        JIS
    }

    /// <summary>
    /// グラフィックの印字の大きさの指定方法
    /// </summary>
    public enum EnumPrintMethod
    {
        /// <summary>画像の大きさのまま</summary>
        Printer,
        /// <summary>大きさを指定</summary>
        Size,
        /// <summary>倍率を指定</summary>
        Rate,
        /// <summary>領域を指定</summary>
        Area
    }
}
