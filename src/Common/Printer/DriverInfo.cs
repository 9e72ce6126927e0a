using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.File;
using System;

namespace TELRIVIA.MLV5.Common.Printer
{
	/// <summary>
	/// Class DriverInfo
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://printerlist.example/MLV5/PrinterListSchema")]
	public class DriverInfo
	{
		/// <summary>
		/// Empty is the default; FindPrinter compares with this name by exact, case-sensitive
		/// match.
		/// </summary>
		private string m_sDriverName;

		/// <summary>
		/// Constructor
		/// </summary>
		public DriverInfo()
		{
			Initialize();
		}

		/// <summary>
		/// Initialize process at OnDeserializing method
		/// </summary>
		/// <param name="context">StreamingContext</param>
		[System.Runtime.Serialization.OnDeserializing]
		protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			Initialize();
		}


		/// <summary>
		/// Initialize
		/// </summary>
		protected void Initialize()
		{
			// Binary deserialization skips the constructor, so this default is set here as well.
			m_sDriverName = string.Empty;
		}

		/// <summary>
		/// プロパティ:DriverName を取得または設定する
		/// </summary>
		public String DriverName
		{
			get { return m_sDriverName; }
			set { m_sDriverName = value; }
		}
	}
}
