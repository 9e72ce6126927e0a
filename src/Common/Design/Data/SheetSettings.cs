/*
 * Describes a sheet's type ID, sensor type, width and height, with each setter raising a change
 * notification only on an actual change. Whether the sheet counts as a label or a tag is computed
 * from the sensor type rather than stored.
 */
using System;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Design.Data;

[Serializable]
public class SheetSettings : MLDataBase
{
	/// <summary>
	/// These strings match the names the setters below pass to NotifyPropertyChanged.
	/// </summary>
	public class PropertyName
	{
		public const string SheetTypeID = "SheetTypeID";

		public const string SensorType = "SensorType";

		public const string SheetWidth = "SheetWidth";

		public const string SheetHeight = "SheetHeight";
	}

	public class Const
	{
		public struct Height
		{
			public static readonly decimal Min = 0.1m;

			public static readonly decimal MaxPrinterDriver = 1456m;
		}

		public struct Width
		{
			public static readonly decimal Min = 0.1m;

			public static readonly decimal MaxPrinterDriver = 1456m;
		}
	}

	private int m_nSheetTypeID;

	private EnumSensorTypes m_eSensorType;

	private decimal m_nSheetWidth;

	private decimal m_nSheetHeight;

	public int SheetTypeID
	{
		get
		{
			return m_nSheetTypeID;
		}
		set
		{
			if (value != m_nSheetTypeID)
			{
				m_nSheetTypeID = value;
				NotifyPropertyChanged("SheetTypeID");
			}
		}
	}

	public EnumSensorTypes SensorType
	{
		get
		{
			return m_eSensorType;
		}
		set
		{
			if (value != m_eSensorType)
			{
				m_eSensorType = value;
				NotifyPropertyChanged("SensorType");
			}
		}
	}

	public decimal SheetWidth
	{
		get
		{
			return m_nSheetWidth;
		}
		set
		{
			if (value != m_nSheetWidth)
			{
				m_nSheetWidth = value;
				NotifyPropertyChanged("SheetWidth");
			}
		}
	}

	public decimal SheetHeight
	{
		get
		{
			return m_nSheetHeight;
		}
		set
		{
			if (value != m_nSheetHeight)
			{
				m_nSheetHeight = value;
				NotifyPropertyChanged("SheetHeight");
			}
		}
	}

	/// <summary>
	/// Excluded from XML because it is derived: IMarkLabel or GapLabel sensors give Label, and
	/// every other sensor type gives Tag.
	/// </summary>
	[XmlIgnore]
	public EnumSheetType SheetType
	{
		get
		{
			if (m_eSensorType == EnumSensorTypes.IMarkLabel || m_eSensorType == EnumSensorTypes.GapLabel)
			{
				return EnumSheetType.Label;
			}
			return EnumSheetType.Tag;
		}
	}

	public override object Clone()
	{
		// Fields are set directly, so building the copy raises no change notifications.
		return new SheetSettings
		{
			m_nSheetTypeID = SheetTypeID,
			m_eSensorType = SensorType,
			m_nSheetWidth = SheetWidth,
			m_nSheetHeight = SheetHeight
		};
	}
}
