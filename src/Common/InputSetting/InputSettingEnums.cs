/*
 * Enumerates the kinds of object placed on an input screen; Text's constructor selects Text.
 */
namespace TELRIVIA.MLV5.Common.InputSetting
{
    /// <summary>
    /// 入力オブジェクトの種類
    /// </summary>
    public enum EnumInputObjectType
    {
        Input,
        Text,
        Button,
        Image,
        Line,
        Rectangle,
        Circle,
        Triangle
    }
}
