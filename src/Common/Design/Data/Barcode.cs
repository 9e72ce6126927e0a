using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// Barcode
	/// </summary>
	[Serializable]
	public class Barcode : DesignObject
	{
		public Barcode()
			: base(EnumObjectType.Barcode)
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
