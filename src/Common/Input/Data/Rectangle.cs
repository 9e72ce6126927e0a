/*
 * A plain figure whose constructor only sets its object type to Rectangle.
 */
using System;
using TELRIVIA.MLV5.Common.InputSetting;

namespace TELRIVIA.MLV5.Common.Input.Data
{
	[Serializable]
	public class Rectangle : FigureBase
	{
		public Rectangle()
		{
			this.m_eInputObjectType = EnumInputObjectType.Rectangle;
		}
	}
}
