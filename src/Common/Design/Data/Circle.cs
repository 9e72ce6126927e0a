using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// Circle
	/// </summary>
	[Serializable]
	public class Circle : DesignObject
	{
		public Circle()
			: base(EnumObjectType.Circle)
		{
		}

		[XmlIgnore]
		public override bool CanCompactSetting
		{
			get { return true; }
		}

		[XmlIgnore]
		public override bool CanBasicSetting
		{
			get { return true; }
		}

		[XmlIgnore]
		public override bool CanFormOverLay
		{
			get { return false; }
		}
	}
}
