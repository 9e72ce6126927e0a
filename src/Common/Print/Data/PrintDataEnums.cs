namespace TELRIVIA.MLV5.Common.Print.Data
{
    /// <summary>
    /// 表換算を行う段階
    /// </summary>
    public enum EnumTableConvertMode
    {
        /// <summary>
        /// 計算（式）変数以外の編集の後
        /// </summary>
        Other = 0,
        /// <summary>
        /// 計算（式）変数の編集の後
        /// </summary>
        Calclate = 1,
        /// <summary>
        /// 式データの編集の後（Calclate と同じ段階）
        /// </summary>
        Expresion = Calclate,
    }

    /// <summary>
    /// 特殊編集を行う段階
    /// </summary>
    public enum EnumSpecialEditMode
    {
        /// <summary>
        /// 計算（式）変数以外の編集の後
        /// </summary>
        Other = 0,
        /// <summary>
        /// 計算（式）変数の編集の後
        /// </summary>
        Calclate = 1,
        /// <summary>
        /// 式データの編集の後（Calclate と同じ段階）
        /// </summary>
        Expresion = Calclate,
    }
}
