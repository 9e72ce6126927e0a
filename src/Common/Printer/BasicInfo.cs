using System.Text;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.File;
using System;

namespace TELRIVIA.MLV5.Common.Printer
{
	/// <summary>
	/// Class BasicInfo
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://printerlist.example/MLV5/PrinterListSchema")]
	public class BasicInfo
	{
		private string m_sModel;
		private LocalizeString m_lsName;
		private LocalizeString m_lsDescription;
		private string m_sCountry;
		private string m_sCodepage;
		private bool m_bEnable;
		/// <summary>
		/// The Encoding is not stored and is rebuilt from the codepage string after load.
		/// </summary>
		[NonSerialized]
		private Encoding m_oEncoding;

		/// <summary>
		/// Constructor
		/// </summary>
		public BasicInfo()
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
		/// Initialize process at OnDeserialized method
		/// </summary>
		/// <param name="context">StreamingContext</param>
		[System.Runtime.Serialization.OnDeserialized]
		protected void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
		{
			// Runs after all fields are restored, so the encoding matches the stored codepage.
			if (!string.IsNullOrEmpty(m_sCodepage))
			{
				SetEncoding();
			}
		}

		/// <summary>
		/// Initialize
		/// </summary>
		protected void Initialize()
		{
			m_sModel = string.Empty;
			m_lsName = null;
			m_lsDescription = null;
			m_sCountry = string.Empty;
			m_sCodepage = string.Empty;
			m_bEnable = false;
			// The system default code page is used until a Codepage value is assigned.
			m_oEncoding = Encoding.Default;
		}

		/// <summary>
		/// プロパティ:Model を取得または設定する
		/// </summary>
		public String Model
		{
			get { return m_sModel; }
			set { m_sModel = value; }
		}

		/// <summary>
		/// プロパティ:Name を取得または設定する
		/// </summary>
		public LocalizeString Name
		{
			get { return m_lsName; }
			set { m_lsName = value; }
		}

		/// <summary>
		/// プロパティ:Description を取得または設定する
		/// </summary>
		public LocalizeString Description
		{
			get { return m_lsDescription; }
			set { m_lsDescription = value; }
		}

		/// <summary>
		/// プロパティ:Country を取得または設定する
		/// </summary>
		[XmlElement(DataType = "language")]
		public String Country
		{
			get { return m_sCountry; }
			set { m_sCountry = value; }
		}

		/// <summary>
		/// プロパティ:Codepage を取得または設定する
		/// </summary>
		public String Codepage
		{
			get { return m_sCodepage; }
			set
			{
				m_sCodepage = value;
				// Every assignment rebuilds the encoding; an empty or unknown name makes
				// GetEncoding throw from this setter.
				SetEncoding();
			}
		}

		/// <summary>
		/// プロパティ:Enable を取得または設定する
		/// </summary>
		public Boolean Enable
		{
			get { return m_bEnable; }
			set { m_bEnable = value; }
		}

		/// <summary>
		/// プロパティ:PrinterEncoding を取得する
		/// </summary>
		[XmlIgnore]
		public Encoding PrinterEncoding
		{
			get { return m_oEncoding; }
		}

		/// <summary>
		/// バイトデータ取得
		/// </summary>
		/// <param name="s">入力文字列</param>
		/// <returns>バイトデータ</returns>
		public byte[] GetBytes(string s)
		{
			return m_oEncoding.GetBytes(s);
		}

		/// <summary>
		/// プロパティ:m_strCodepage更新時にPrinterEncodingを更新する
		/// </summary>
		private void SetEncoding()
		{
			// Codepage is treated as an encoding name, such as "shift_jis", and not as a number.
			m_oEncoding = Encoding.GetEncoding(m_sCodepage);
		}
	}
}
