/*
 * Circle figure data for input settings: a FigureBase whose constructor sets its input object type
 * to Circle.
 */
using System;
using System.Windows;
using TELRIVIA.MLV5.Common.App.Data;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// 円図形
    /// </summary>
    [Serializable()]
    public class Circle : FigureBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Circle()
        {
            m_eInputObjectType = InputSetting.EnumInputObjectType.Circle;
        }
    }
}
