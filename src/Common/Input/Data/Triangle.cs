/*
 * An input figure that differs from FigureBase only by setting its input object type to Triangle
 * after the base constructor runs.
 */
using System;
namespace TELRIVIA.MLV5.Common.Input.Data
{
    [Serializable]
    public class Triangle : FigureBase
    {
        public Triangle()
            : base()
        {
            m_eInputObjectType = InputSetting.EnumInputObjectType.Triangle;
        }
    }
}
