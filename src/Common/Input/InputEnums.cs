namespace TELRIVIA.MLV5.Common.Input
{
    /// <summary>
    /// 入力オブジェクトの回転
    /// </summary>
    public enum EnumRotation
    {
        Rotation0,
        Rotation90,
        Rotation180,
        Rotation270
    }

    /// <summary>
    /// 入力項目の取得マスク
    /// </summary>
    public enum EnumGetInputItemsMask
    {
        All,
        Header,
        Row
    }

    /// <summary>
    /// 条件式の比較タイプ
    /// </summary>
    public enum EnumCompareType
    {
        Numeric,
        Char,

        /// <summary>
        /// 数値比較(空の値を0とする)。Numeric と同じ値
        /// </summary>
        EMPTY_0 = Numeric
    }

    /// <summary>
    /// 演算子の優先順位
    /// </summary>
    public enum EnumPrecedence
    {
        LEVEL0,
        LEVEL1,
        LEVEL2,
        LEVEL3,
        LEVEL4,
        LEVEL5,
        LEVEL6,
        LEVEL7
    }

    /// <summary>
    /// 計算式のトークン種別
    /// </summary>
    public enum EnumTokenClass
    {
        OPERATOR,
        NUMBER,
        STRING,
        VARIABLE,
        KEYWORD
    }

    /// <summary>
    /// 仕分けマーク・カットのタイミング
    /// </summary>
    public enum EnumSortingMarkCutType
    {
        Disable,
        Printer,
        PrintNumber,
        Job,
        Row,
        Page,
        ItemValue,
        Operation,
        EjectDefault
    }

    /// <summary>
    /// ヘッダー出力タイミング
    /// </summary>
    public enum EnumHeaderOutputTiming
    {
        Job,
        Row,
        Page,
        ItemValue,
        SortingCut,
        Operation
    }

    /// <summary>
    /// テール出力タイミング
    /// </summary>
    public enum EnumTailOutputTiming
    {
        Job,
        Row,
        Page,
        ItemValue,
        SortingCut,
        Operation
    }

    /// <summary>
    /// 印刷ジョブの分割
    /// </summary>
    public enum EnumDividePrintJob
    {
        Disable,
        Row,
        CopyCount
    }

    /// <summary>
    /// Windowsフォントの印刷方式
    /// </summary>
    public enum EnumWindowsFontPrintType
    {
        Bitmap
    }

    /// <summary>
    /// 印刷データの種類
    /// </summary>
    public enum EnumPrintDataType
    {
        Normal
    }

    /// <summary>
    /// 印刷データの単位
    /// </summary>
    public enum EnumPrintDataUnit
    {
        CurrentPage,
        AllPages
    }

    /// <summary>
    /// チェックデジット対象項目の種別
    /// </summary>
    public enum EnumCheckDigitItemType
    {
        Fixed,
        Variable
    }

    /// <summary>
    /// チェックデジットの付加方式
    /// </summary>
    public enum EnumCheckDigitAddType
    {
        Batch,
        Division,
        Numeric
    }

    /// <summary>
    /// チェックデジット10・11の置換方式
    /// </summary>
    public enum EnumCheckDigitReplaceType
    {
        TenAndElevenToZero,
        Error
    }

    /// <summary>
    /// 税率の選択方式
    /// </summary>
    public enum EnumTaxSelectionType
    {
        Number,
        User,
        Variable
    }

    /// <summary>
    /// 税区分
    /// </summary>
    public enum EnumTaxType
    {
        OutTax,
        InTax
    }

    /// <summary>
    /// 税額の端数処理
    /// </summary>
    public enum EnumTaxRoundType
    {
        Floor,
        Round,
        Ceiling
    }

    /// <summary>
    /// 税額の端数処理位置
    /// </summary>
    public enum EnumTaxRoundPoint
    {
        OnePlaceOfDecimals
    }

    /// <summary>
    /// 価格記号の文字幅
    /// </summary>
    public enum EnumPriceSymbolType
    {
        SingleByte,
        MultiByte
    }

    /// <summary>
    /// 価格丸めの方式
    /// </summary>
    public enum EnumInputRoundType
    {
        Floor,
        Round,
        Ceiling
    }

    /// <summary>
    /// 価格丸めの桁位置
    /// </summary>
    public enum EnumInputExponentPos
    {
        One,
        Ten,
        Hundred
    }

    /// <summary>
    /// 入力値の表示位置
    /// </summary>
    public enum EnumDisplayPos
    {
        Right,
        Left,
        Top,
        Bottom
    }

    /// <summary>
    /// 項目名の表示位置
    /// </summary>
    public enum EnumNameDisplayPos
    {
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// 入力値の編集形態
    /// </summary>
    public enum EnumEditType
    {
        Price,
        CheckDigit,
        Date,
        PriceRound,
        Expression
    }

    /// <summary>
    /// 入力チェックの種類
    /// </summary>
    public enum EnumOtherCheckType
    {
        CheckTable,
        DateRange,
        Special,
        PriceRound
    }

    /// <summary>
    /// 固定長ファイルの開始位置の指定方法
    /// </summary>
    public enum EnumStartMethod
    {
        Absolute,
        Relative
    }

    /// <summary>
    /// ボタンの操作
    /// </summary>
    public enum EnumOperation
    {
        Print
    }

    /// <summary>
    /// ボタンの背景色区分
    /// </summary>
    public enum EnumBackgroundType
    {
        Default,
        Color
    }

    /// <summary>
    /// 画像の登録方法
    /// </summary>
    public enum EnumEntryMethod
    {
        Path,
        Sheet,
        Direct
    }

    /// <summary>
    /// ボタン画像の位置とサイズ
    /// </summary>
    public enum EnumPosAndSizeType
    {
        Auto,
        Custom
    }

    /// <summary>
    /// 表示画像の配置
    /// </summary>
    public enum EnumCanvasImageLayout
    {
        None,
        Stretch
    }

    /// <summary>
    /// 画像の配置
    /// </summary>
    public enum EnumImageAlignment
    {
        Center
    }

    /// <summary>
    /// 印刷後のフォーカス位置
    /// </summary>
    public enum EnumFocusPositionAfterPrint
    {
        MoveToTop,
        MoveToSpecifiedItem
    }

    /// <summary>
    /// ヘッダー項目の初期値
    /// </summary>
    public enum EnumInitialValueHead
    {
        None
    }

    /// <summary>
    /// 明細行項目の初期値
    /// </summary>
    public enum EnumInitialValueRow
    {
        None
    }

    /// <summary>
    /// 初期値の基準日
    /// </summary>
    public enum EnumBaseDate
    {
        System
    }

    /// <summary>
    /// 日付編集の対象日付
    /// </summary>
    public enum EnumTargetDate
    {
        System
    }

    /// <summary>
    /// 日付加算の対象
    /// </summary>
    public enum EnumAddTarget
    {
        Day,
        Month,
        Year
    }

    /// <summary>
    /// 日付加算の日数
    /// </summary>
    public enum EnumCalculateDate
    {
        None
    }

    /// <summary>
    /// 日付加算の方向
    /// </summary>
    public enum EnumInputPastOrFuture
    {
        Future,
        Past
    }

    /// <summary>
    /// 日付範囲チェックの対象日付
    /// </summary>
    public enum EnumTargetDateRange
    {
        Base,
        System,
        Input,
        InputBase
    }

    /// <summary>
    /// 外部ファイルの種類
    /// </summary>
    public enum EnumExternalFileType
    {
        Variable,
        Fixed
    }

    /// <summary>
    /// 外部ファイルの対象レコード
    /// </summary>
    public enum EnumExternalFileTargetSelection
    {
        All,
        Condition
    }

    /// <summary>
    /// 外部ファイル抽出条件の結合
    /// </summary>
    public enum EnumExternalFileConditionType
    {
        AND,
        OR
    }

    /// <summary>
    /// 可変長ファイルの区切り形式
    /// </summary>
    public enum EnumVariableFileFormat
    {
        Comma,
        Tab
    }

    /// <summary>
    /// 条件の関係演算子
    /// </summary>
    public enum EnumRelationalOperator
    {
        Equal,
        NotEqual
    }

    /// <summary>
    /// 条件の比較データ型
    /// </summary>
    public enum EnumCompareDataType
    {
        Char,
        Decimal
    }

    /// <summary>
    /// ODBCフィールドの型
    /// </summary>
    public enum EnumOdbcFieldType
    {
        Char,
        Decimal
    }

    /// <summary>
    /// ODBCの対象レコード
    /// </summary>
    public enum EnumOdbcTargetSelection
    {
        All,
        Condition
    }

    /// <summary>
    /// ODBC抽出条件の結合
    /// </summary>
    public enum EnumOdbcConditionType
    {
        AND,
        OR
    }

    /// <summary>
    /// ODBC抽出条件の比較対象
    /// </summary>
    public enum EnumOdbcCompareTarget
    {
        Fixed,
        Input
    }

    /// <summary>
    /// 抽出条件の不正内容
    /// </summary>
    public enum EnumInvalidConditionItem
    {
        None,
        NullObject,
        InvalidInputItem,
        INvalidCompareData
    }

    /// <summary>
    /// 固定長項目の不正内容
    /// </summary>
    public enum EnumInvalidFixedFieldItem
    {
        None,
        NullObject,
        InvalidValueOnEndPos,
        OutOfRangeOnStartPos,
        StartPosOverEndPos,
        OutOfRangeOnEndPos
    }

    /// <summary>
    /// 可変長項目の不正内容
    /// </summary>
    public enum EnumInvalidVariableFieldItem
    {
        None,
        NullObject,
        OutOfRangeOnFieldNumber
    }

    /// <summary>
    /// 通知対象の種別
    /// </summary>
    public enum EnumNotifyingTargetType
    {
        EditDisplay
    }
}
