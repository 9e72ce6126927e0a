namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 印刷データでの変数の参照区分（印刷データファイルでの変数領域の並び順）
    /// </summary>
    public enum EnumPrintVariableReference
    {
        /// <summary>
        /// レイアウト（ローカル）
        /// </summary>
        Layout = 0,
        /// <summary>
        /// 共通（グローバル）
        /// </summary>
        Global = 1,
        /// <summary>
        /// 先頭ラベル
        /// </summary>
        Head = 2,
        /// <summary>
        /// 終端ラベル
        /// </summary>
        Tail = 3,
    }

    /// <summary>
    /// レイアウトの種類（StaticConst.LayoutType と同じ値）
    /// </summary>
    public enum EnumLayoutType
    {
        /// <summary>
        /// 本体
        /// </summary>
        Layout = StaticConst.LayoutType.Main,
        /// <summary>
        /// 先頭
        /// </summary>
        Head = StaticConst.LayoutType.Head,
        /// <summary>
        /// 終端
        /// </summary>
        Tail = StaticConst.LayoutType.Tail,
    }

    /// <summary>
    /// トレースログの用紙面
    /// </summary>
    public enum EnumTraceSheetSide
    {
        /// <summary>
        /// 表面
        /// </summary>
        FrontSide,
        /// <summary>
        /// 裏面
        /// </summary>
        BackSide,
        /// <summary>
        /// フォームオーバーレイ
        /// </summary>
        FormOverLay,
    }

    /// <summary>
    /// 出力先の種類
    /// </summary>
    public enum EnumOutputType
    {
        /// <summary>
        /// プリンター（コマンド）
        /// </summary>
        Printer,
        /// <summary>
        /// コマンドファイル
        /// </summary>
        CommandFile,
        /// <summary>
        /// プリンター（XPS）
        /// </summary>
        XpsPrinter,
        /// <summary>
        /// XPSファイル
        /// </summary>
        XpsFile,
    }

    /// <summary>
    /// レコードのカット種別（印刷データのカットタイプ列の値）
    /// </summary>
    public enum EnumCutType
    {
        /// <summary>
        /// カットなし
        /// </summary>
        None = StaticConst.SortCutType.Off,
        /// <summary>
        /// 排紙カット
        /// </summary>
        Eject = StaticConst.SortCutType.None,
    }

    /// <summary>
    /// レコードのソート種別（印刷データのソート列の値）
    /// </summary>
    public enum EnumSortingType
    {
        /// <summary>
        /// ソートあり
        /// </summary>
        Sorting = StaticConst.SortCutType.On,
    }

    /// <summary>
    /// 変数の編集パラメータの種類（VariableItem.EditParameterType の値）
    /// </summary>
    public enum EnumVariableEditParameterType
    {
        /// <summary>
        /// 編集＋制限（文字入力）
        /// </summary>
        EditValidate = 0,
        /// <summary>
        /// 編集
        /// </summary>
        Edit = 1,
    }
}
