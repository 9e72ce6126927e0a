using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.File;
using System;

namespace TELRIVIA.MLV5.Common.Printer
{
	/// <summary>
	/// Class DefaultSettings
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://printerlist.example/MLV5/PrinterListSchema")]
	public class DefaultSettings
	{
		/// <summary>
		/// Sheet height and width keep the decimal values read from the list file; zero means none
		/// was set.
		/// </summary>
		private string m_sPrinter;
		private decimal m_nSheetHeight;
		private decimal m_nSheetWidth;

		/// <summary>
		/// Constructor
		/// </summary>
		public DefaultSettings()
		{
			// Printer starts empty rather than null, so ParameterText writes "" when no default
			// printer was given.
			Initialize();
		}

		/// <summary>
		/// Initialize process at OnDeserializing method
		/// </summary>
		/// <param name="context">StreamingContext</param>
		[System.Runtime.Serialization.OnDeserializing]
		protected void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			// Binary deserialization does not call the constructor; this restores the same
			// defaults first.
			Initialize();
		}

		/// <summary>
		/// Initialize
		/// </summary>
		protected void Initialize()
		{
			m_sPrinter = string.Empty;
			m_nSheetHeight = 0;
			m_nSheetWidth = 0;
		}

		/// <summary>
		/// プロパティ:Printer を取得または設定する
		/// </summary>
		public String Printer
		{
			get { return m_sPrinter; }
			set { m_sPrinter = value; }
		}

		/// <summary>
		/// プロパティ:SheetHeight を取得または設定する
		/// </summary>
		public decimal SheetHeight
		{
			get { return m_nSheetHeight; }
			set { m_nSheetHeight = value; }
		}

		/// <summary>
		/// プロパティ:SheetWidth を取得または設定する
		/// </summary>
		public decimal SheetWidth
		{
			get { return m_nSheetWidth; }
			set { m_nSheetWidth = value; }
		}
	}
}
