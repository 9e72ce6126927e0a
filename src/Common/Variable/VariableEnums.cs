/*
 * Declares three enums for variable settings: where a variable is referenced, how its image is
 * specified, and which number base a sequence uses.
 */
namespace TELRIVIA.MLV5.Common.Variable
{
    /// <summary>
    /// 変数の参照先
    /// </summary>
    public enum EnumVariableReference
    {
        Local,
        Global,
        Layout
    }

    /// <summary>
    /// 変数の画像の指定方法
    /// </summary>
    public enum EnumGraphicType
    {
        Path,
        Paste,
        Graphic,
        Global
    }

    /// <summary>
    /// 連番の基数
    /// </summary>
    public enum EnumSequenceBaseType
    {
        Base10,
        Base16,
        Base36,
        Other
    }
}
