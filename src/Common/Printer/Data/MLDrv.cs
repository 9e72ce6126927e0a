/*
 * Serializable list of printer driver names with a file version number. Clone copies the version
 * and adds each name to the new object's own list, so changing one list later does not affect the
 * other.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Printer.Data
{
	[Serializable]
	public class MLDrv : MLDataBase
	{
		#region 定数
		private class Const
		{
			public const int ApplicationFileVersion = 1;
		}
		#endregion

		#region フィールド
		private int m_nFileVersion = Const.ApplicationFileVersion;
		private List<string> m_oPrinterDrivers = new List<string>();
		#endregion

		#region プロパティ
		[XmlElement(IsNullable=false)]
		public int FileVersion
		{
			get { return m_nFileVersion; }
			set
			{
				if (value != m_nFileVersion)
				{
					m_nFileVersion = value;
					NotifyPropertyChanged("FileVersion");
				}
			}
		}

		/// <summary>
		/// When serialized to XML, each string is written as a Name element inside the Drivers
		/// array element.
		/// </summary>
		[XmlArrayItem(Type=typeof(string), ElementName = "Name")]
		public List<string> Drivers
		{
			get { return m_oPrinterDrivers; }
			set
			{
				// List defines no equality operator, so this compares references: assigning a
				// different list with the same names still counts as a change.
				if (value != m_oPrinterDrivers)
				{
					m_oPrinterDrivers = value;
					NotifyPropertyChanged("PrinterDrivers");
				}
			}
		}
		#endregion

		#region クローン
		/// <summary>
		/// 要素をクローンします。
		/// </summary>
		/// <returns>クローンされた要素。</returns>
		public override object Clone()
		{
			MLDrv obj = new MLDrv();
			obj.FileVersion = this.FileVersion;
			obj.Drivers.Clear();
			foreach (string driverName in this.Drivers)
			{
				obj.Drivers.Add(driverName);
			}
			return obj;
		}
		#endregion
	}
}
