using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// CompositeSymbol
	/// </summary>
	[Serializable]
	public class CompositeSymbol : DesignObject
	{
		public CompositeSymbol()
			: base(EnumObjectType.CompositeSymbol)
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
