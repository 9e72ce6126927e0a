/*
 * Enumerations for the application layer: the running tool, theme, font engine, operation mode,
 * filter joining, AI character checks, date handling, display units, paste placement, numeric
 * keypad and AI special processing. Most members carry a DisplayString attribute whose ResourceKey
 * follows the pattern EnumName.MemberName, so on-screen text is looked up by that key rather than
 * taken from the member name. EnumSpecialTypeAI is the only flags enum here, with power-of-two
 * values so options combine: Len | Date is 1 + 16 = 17, and a new option needs the next unused
 * power, 64. Every other enum counts up from zero in declaration order.
 */
namespace TELRIVIA.MLV5.Common.App
{
    using System.Windows;

    /// <summary>
    /// Seven is the only member and has the value 0.
    /// </summary>
    public enum EnumApplicationTheme
    {
        Seven
    }

    /// <summary>
    /// Values run from 0 for MLDesign to 12 for SfmtxConvert in declaration order, so inserting or
    /// reordering members shifts the value of every member that follows.
    /// </summary>
    public enum EnumApplicationType
    {
        [DisplayString(ResourceKey = "EnumApplicationType.MLDesign")]
        MLDesign,

        [DisplayString(ResourceKey = "EnumApplicationType.MLSort")]
        MLSort,

        [DisplayString(ResourceKey = "EnumApplicationType.MLPrint")]
        MLPrint,

        [DisplayString(ResourceKey = "EnumApplicationType.MLPresetMaintenance")]
        MLPresetMaintenance,

        [DisplayString(ResourceKey = "EnumApplicationType.MLPresetPrint")]
        MLPresetPrint,

        [DisplayString(ResourceKey = "EnumApplicationType.MLMaintenance")]
        MLMaintenance,

        [DisplayString(ResourceKey = "EnumApplicationType.MLConvert")]
        MLConvert,

        [DisplayString(ResourceKey = "EnumApplicationType.PrinterInfoViewer")]
        PrinterInfoViewer,

        [DisplayString(ResourceKey = "EnumApplicationType.PrinterConvert")]
        PrinterConvert,

        [DisplayString(ResourceKey = "EnumApplicationType.MLWatch")]
        MLWatch,

        [DisplayString(ResourceKey = "EnumApplicationType.MLWatchSettingTool")]
        MLWatchSettingTool,

        [DisplayString(ResourceKey = "EnumApplicationType.XmlBinaryConvert")]
        XmlBinaryConvert,

        [DisplayString(ResourceKey = "EnumApplicationType.SfmtxConvert")]
        SfmtxConvert,
    }

    public enum EnumDefaultWindowsFontType
    {
        [DisplayString(ResourceKey = "EnumDefaultWindowsFontType.WPF")]
        WPF,
        [DisplayString(ResourceKey = "EnumDefaultWindowsFontType.GDI")]
        GDI,
    }

    public enum EnumOperationMode
    {
        [DisplayString(ResourceKey = "EnumOperationMode.Basic")]
        Basic,
        [DisplayString(ResourceKey = "EnumOperationMode.Advance")]
        Advance
    }

    public enum EnumFilterCondition
    {
        [DisplayString(ResourceKey = "EnumFilterCondition.ANDCondition")]
        ANDCondition,

        [DisplayString(ResourceKey = "EnumFilterCondition.ORCondition")]
        ORCondition,
    }

    public enum EnumAICheckType
    {
        [DisplayString(ResourceKey = "EnumAICheckType.Numeric")]
        Numeric,

        [DisplayString(ResourceKey = "EnumAICheckType.Alpha")]
        Alpha,

        [DisplayString(ResourceKey = "EnumAICheckType.NumericAlpha")]
        NumericAlpha,
    }

    /// <summary>
    /// Its members carry no DisplayString attribute and so have no resource key; the same holds for
    /// EnumJanEanItemType and EnumNumericKeyPattern.
    /// </summary>
    public enum EnumDateConvertType
    {
        None,
        BaseDate,
        SystemDate
    }

    public enum EnumDateDesignation
    {
        [DisplayString(ResourceKey = "EnumDateDesignation.None")]
        None,

        [DisplayString(ResourceKey = "EnumDateDesignation.Create")]
        Create,

        [DisplayString(ResourceKey = "EnumDateDesignation.Update")]
        Update,
    }

    public enum EnumJanEanItemType
    {
        /// <summary>
        /// 入力
        /// </summary>
        Input,

        /// <summary>
        /// 価格コード
        /// </summary>
        PriceCd,
    }

    public enum EnumDisplayUnit
    {
        [DisplayString(ResourceKey = "EnumDisplayUnit.Mm")]
        Mm,
        [DisplayString(ResourceKey = "EnumDisplayUnit.Inch")]
        Inch,
        [DisplayString(ResourceKey = "EnumDisplayUnit.Pixel")]
        Pixel,
        [DisplayString(ResourceKey = "EnumDisplayUnit.Dot")]
        Dot,
    }

    /// <summary>
    /// Each resource key is a literal string independent of the member name, so renaming
    /// CeneterOfPaper would leave its key spelled CeneterOfPaper until the key and its resource
    /// entry are changed as well.
    /// </summary>
    public enum EnumPasteType
    {
        /// <summary>
        /// 右下基準の位置
        /// </summary>
        [DisplayString(ResourceKey = "EnumPasteType.LowerRightPosition")]
        LowerRightPosition,

        /// <summary>
        /// 同じ位置に貼り付け
        /// </summary>
        [DisplayString(ResourceKey = "EnumPasteType.SamePosition")]
        SamePosition,

        /// <summary>
        /// 用紙の中心
        /// </summary>
        [DisplayString(ResourceKey = "EnumPasteType.CeneterOfPaper")]
        CeneterOfPaper
    }

    /// <summary>
    /// テンキー表示位置
    /// </summary>
    public enum EnumNumericKeyAction
    {
        [DisplayString(ResourceKey = "EnumNumericKeyAction.ShowEnterOnly")]
        ShowEnterOnly,

        [DisplayString(ResourceKey = "EnumNumericKeyAction.ShowAll")]
        ShowAll
    }

    /// <summary>
    /// テンキー配置
    /// </summary>
    public enum EnumNumericKeyPattern
    {
        /// <summary>
        /// 電話型
        /// </summary>
        Telephone,

        /// <summary>
        /// 電卓型
        /// </summary>
        Calculator
    }

    /// <summary>
    /// AIの特殊処理(組み合わせ可)
    /// </summary>
    [System.Flags]
    public enum EnumSpecialTypeAI
    {
        /// <summary>なし</summary>
        None = 0,

        /// <summary>データのバイト数をAIに付加</summary>
        Len = 1,

        /// <summary>小数点分離(固定長)</summary>
        DecimalLen = 2,

        /// <summary>小数点分離(可変長)</summary>
        DecimaVariablelLen = 4,

        /// <summary>全角CDチェック付加</summary>
        CdReplace = 8,

        /// <summary>年月日補正</summary>
        Date = 16,

        /// <summary>ゼロ抑制</summary>
        ZeroSuppression = 32,
    }
}
