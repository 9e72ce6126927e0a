using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// Graphic
	/// </summary>
	[Serializable]
	public class Graphic : DesignObject
	{
		public Graphic()
			: base(EnumObjectType.Graphic)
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
