using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// TwoDimensionCode
	/// </summary>
	[Serializable]
	public class TwoDimensionCode : DesignObject
	{
		public TwoDimensionCode()
			: base(EnumObjectType.TwoDimensionCode)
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
