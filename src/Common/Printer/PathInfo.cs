using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.File;
using System;
using System.IO;

namespace TELRIVIA.MLV5.Common.Printer
{
	/// <summary>
	/// Class PathInfo
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://printerlist.example/MLV5/PrinterListSchema")]
	public class PathInfo
	{
		private string m_sPrinterInfo;
		private string m_sPrinterIcon;

		/// <summary>
		/// Constructor
		/// </summary>
		public PathInfo()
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
			// Empty strings keep Path.Combine and Replace in Printer from meeting null.
			m_sPrinterInfo = string.Empty;
			m_sPrinterIcon = string.Empty;
		}

		/// <summary>
		/// プロパティ:PrinterInfo を取得または設定する
		/// </summary>
		public String PrinterInfo
		{
			get { return m_sPrinterInfo; }
			set { m_sPrinterInfo = value; }
		}

		/// <summary>
		/// プロパティ:PrinterIcon を取得または設定する
		/// </summary>
		public String PrinterIcon
		{
			get { return m_sPrinterIcon; }
			set { m_sPrinterIcon = value; }
		}
		/// <summary>
		/// PrinterInfo拡張子変更処理
		/// </summary>
		public void ChangeExtension(string ext)
		{
			// With no extension on the path one is added; a null or empty ext removes it.
			m_sPrinterInfo = Path.ChangeExtension(m_sPrinterInfo, ext);
		}
	}
}
