using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.File;
using System;

namespace TELRIVIA.MLV5.Common.Printer
{
	/// <summary>
	/// Class ConvertInfo
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://printerlist.example/MLV5/PrinterListSchema")]
	public class ConvertInfo
	{
		/// <summary>
		/// Zero is the default, used when the list gives no old printer number.
		/// </summary>
		private int m_nOldPrinterNo;

		/// <summary>
		/// Constructor
		/// </summary>
		public ConvertInfo()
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
			m_nOldPrinterNo = 0;
		}

		/// <summary>
		/// プロパティ:OldPrinterNo を取得または設定する
		/// </summary>
		public int OldPrinterNo
		{
			get { return m_nOldPrinterNo; }
			set { m_nOldPrinterNo = value; }
		}
	}
}
