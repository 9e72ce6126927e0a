namespace TELRIVIA.MLV5.Common.Variable.Data
{
    /// <summary>
    /// 変数の種類
    /// </summary>
    public enum EnumVariableType
    {
        Fix,
        Input,
        DateTime,
        Sequence,
        Calculate,
        Condition,
        Copy,
        Join,
        Character,
        Symbol,
        System,
        AI,
        Standard,
        Graphic
    }

    /// <summary>
    /// 入力変数の入力種別
    /// </summary>
    public enum EnumVariableInputType
    {
        Char,
        Hex,
        Graphic
    }

    /// <summary>
    /// 固定変数のデータ種別
    /// </summary>
    public enum EnumFixedDataType
    {
        String,
        Hex
    }

    /// <summary>
    /// 連番の種類
    /// </summary>
    public enum EnumSequenceType
    {
        Layout,
        Printer,
        Char,
        Number
    }

    /// <summary>
    /// 連番の保存方法
    /// </summary>
    public enum EnumSequenceSaveMethod
    {
        None,
        CondtionItem
    }

    /// <summary>
    /// 連番を初期値に戻すタイミング
    /// </summary>
    public enum EnumSequenceInitialValueTiming
    {
        None,
        Year,
        Month,
        Day
    }

    /// <summary>
    /// 連番の更新条件
    /// </summary>
    public enum EnumIncrementsCondition
    {
        PrintNumber,
        Operation,
        Item,
        Link
    }

    /// <summary>
    /// 計算変数の種類
    /// </summary>
    public enum EnumCalculateType
    {
        Expression,
        CheckDigit,
        PriceRound,
        PriceCheckCode,
        Calculate
    }

    /// <summary>
    /// 条件変数の値の種類
    /// </summary>
    public enum EnumConditionValueType
    {
        Fixed,
        Variable
    }

    /// <summary>
    /// 複写変数の複写タイミング
    /// </summary>
    public enum EnumCopyTiming
    {
        Before,
        After,
        BeforeEdit
    }

    /// <summary>
    /// 結合項目の値の種類
    /// </summary>
    public enum EnumJoinValueType
    {
        Fixed,
        Variable,
        Character
    }

    /// <summary>
    /// 結合項目の配置
    /// </summary>
    public enum EnumJoinAlignment
    {
        Left,
        Right,
        Center,
        Cut
    }

    /// <summary>
    /// 特殊文字の種類
    /// </summary>
    public enum EnumCharacterType
    {
        Ascii,
        Code128,
        Symbol
    }

    /// <summary>
    /// AI項目の値の種類
    /// </summary>
    public enum EnumAIValueType
    {
        Fixed,
        Variable
    }

    /// <summary>
    /// シンボル変数の種類
    /// </summary>
    public enum EnumSymbolType
    {
        Normal,
        AI,

        /// <summary>
        /// AI と同じ値(GS1 標準の AI シンボル)
        /// </summary>
        Standard = AI,

        HighCapacityADCMedia
    }

    /// <summary>
    /// システム変数の種類
    /// </summary>
    public enum EnumSystemType
    {
        PrintNumber,
        TotalPrintNumber,
        LayoutName
    }

    /// <summary>
    /// カレンダーで表示する日付・時間の種別
    /// </summary>
    public enum EnumDateTimeType
    {
        None,
        Date,
        Time
    }

    /// <summary>
    /// 入力文字種
    /// </summary>
    public enum EnumCharType
    {
        Numeric,
        Char
    }

    /// <summary>
    /// 経過時間の種類
    /// </summary>
    public enum EnumPassTimeType
    {
        Normal
    }

    /// <summary>
    /// 経過時間の方向
    /// </summary>
    public enum EnumPastOrFuture
    {
        Future,
        Past
    }

    /// <summary>
    /// 経過時間の加算単位
    /// </summary>
    public enum EnumAddPosition
    {
        Year,
        Month,
        Day,
        Hour,
        Minute
    }

    /// <summary>
    /// 文字付加の位置
    /// </summary>
    public enum EnumAddCharPosition
    {
        Head,
        Tail
    }

    /// <summary>
    /// 置換の方向
    /// </summary>
    public enum EnumReplaceDirection
    {
        Forward,
        Backward
    }

    /// <summary>
    /// 価格丸めの方式
    /// </summary>
    public enum EnumRoundType
    {
        Floor,
        Round,
        Ceiling
    }

    /// <summary>
    /// 価格丸めの桁位置
    /// </summary>
    public enum EnumExponentPos
    {
        One,
        Ten,
        Hundred
    }

    /// <summary>
    /// テーブルの参照先
    /// </summary>
    public enum EnumTableReference
    {
        Local,
        Global,
        Label
    }

    /// <summary>
    /// 判定の条件
    /// </summary>
    public enum EnumJudgeCondition
    {
        Equal,
        Char,
        Numeric
    }
}
