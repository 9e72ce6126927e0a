using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// Table
	/// </summary>
	[Serializable]
	public class Table : DesignObject
	{
		public Table()
			: base(EnumObjectType.Table)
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
