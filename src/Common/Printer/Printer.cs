/*
 * Represents one entry of the XML printer list, built from basic, path, conversion and driver
 * parts that stay null until set or deserialized. Its detailed PrinterInfo is loaded on first
 * request and cached in a non-serialized field, then returned localized. It comes either from a
 * binary file under ManagerBase.m_sPrinterFolder or from an embedded resource of
 * ManagerBase.ComponentAssembly. TitleText and ParameterText give a tab-separated header and a
 * value row in the same column order, which Printers joins with the PrinterInfo columns when
 * writing parameter files.
 */
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.File;
using System;
using System.Windows.Media.Imaging;
using System.IO;

namespace TELRIVIA.MLV5.Common.Printer
{
	/// <summary>
	/// Class Printer
	/// </summary>
	[Serializable()]
	[XmlType(Namespace = "http://printerlist.example/MLV5/PrinterListSchema")]
	public class Printer
	{
		private BasicInfo m_oBasicInfo;
		private PathInfo m_oPathInfo;
		private ConvertInfo m_oConvertInfo;
		private DriverInfo m_oDriverInfo;
		/// <summary>
		/// This is the cache for loaded detail info. It is excluded from binary serialization and
		/// cleared by Initialize, so a deserialized Printer loads its info again on first access.
		/// </summary>
		[NonSerialized]
		private PrinterInfo m_oPrinterInfo;

		/// <summary>
		/// Constructor
		/// </summary>
		public Printer()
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
			m_oBasicInfo = null;
			m_oPathInfo = null;
			m_oConvertInfo = null;
			m_oDriverInfo = null;
			m_oPrinterInfo = null;
		}

		/// <summary>
		/// プロパティ:BasicInfo を取得または設定する
		/// </summary>
		public BasicInfo BasicInfo
		{
			get { return m_oBasicInfo; }
			set { m_oBasicInfo = value; }
		}

		/// <summary>
		/// プロパティ:PathInfo を取得または設定する
		/// </summary>
		public PathInfo PathInfo
		{
			get { return m_oPathInfo; }
			set { m_oPathInfo = value; }
		}

		/// <summary>
		/// プロパティ:ConvertInfo を取得または設定する
		/// </summary>
		public ConvertInfo ConvertInfo
		{
			get { return m_oConvertInfo; }
			set { m_oConvertInfo = value; }
		}

		/// <summary>
		/// プロパティ:DriverInfo を取得または設定する
		/// </summary>
		public DriverInfo DriverInfo
		{
			get { return m_oDriverInfo; }
			set { m_oDriverInfo = value; }
		}

		/// <summary>
		/// プロパティ:PrinterInfo を取得する
		/// </summary>
		[XmlIgnore]
		public PrinterInfo PrinterInfo
		{
			get
			{
				string sError;
				// Every read goes through GetPrinterInfo, so the first read may touch disk or
				// resources. The error text is dropped, and a failure simply yields null.
				return GetPrinterInfo(out sError);
			}
		}

		/// <summary>
		/// Is Has PrinterInfo
		/// </summary>
		[XmlIgnore]
		public bool HasPrinterInfo
		{
			get
			{
				// Testing for presence forces a load attempt, so the first read is not a cheap
				// flag check.
				return (this.PrinterInfo != null);
			}
		}

		/// <summary>
		/// Get PrinterInfo
		/// </summary>
		public PrinterInfo GetPrinterInfo(out string sError)
		{
			// The source is chosen per call from ManagerBase.IsEmbeddedResource. Once the info is
			// cached, either loader returns the cache, so changing the flag later does not reload.
			if (ManagerBase.IsEmbeddedResource)
			{
				if (LoadPrinterInfoForMLComponent(out sError) != null)
				{
					return m_oPrinterInfo.Localize(ManagerBase.m_oLocalizeStrings);
				}
			}
			else
			{
				if (LoadPrinterInfo(out sError) != null)
				{
					return m_oPrinterInfo.Localize(ManagerBase.m_oLocalizeStrings);
				}
			}
			// This is reached when loading fails, and sError then holds the exception message.
			return null;
		}

		private PrinterInfo LoadPrinterInfo(out string sError)
		{
			sError = string.Empty;
			if (m_oPrinterInfo != null)
			{
				return m_oPrinterInfo;
			}
			try
			{
				// PrinterInfoファイルパス取得
				string sFilePath = Path.Combine(ManagerBase.m_sPrinterFolder, this.PathInfo.PrinterInfo);
				// PrinterInfoファイルロード
				m_oPrinterInfo = PrinterInfo.Load(sFilePath, FileFormat.Binary);
			}
			catch (Exception ex)
			{
				// On failure the cache stays null, so the next access retries the load.
				m_oPrinterInfo = null;
				sError = ex.Message;
			}
			return m_oPrinterInfo;
		}

		private PrinterInfo LoadPrinterInfoForMLComponent(out string sError)
		{
			sError = string.Empty;
			if (m_oPrinterInfo != null)
			{
				return m_oPrinterInfo;
			}
			System.IO.Stream stream = null;
			// Resource names use dots in place of folders: a PrinterInfo path "Info\A.dat" becomes
			// "<printer folder>.Info.A.dat".
			string sPrinterInfoResouceName = string.Format("{0}.{1}", ManagerBase.m_sPrinterFolder, this.PathInfo.PrinterInfo.Replace(@"\", "."));
			try
			{
				stream = ManagerBase.ComponentAssembly.GetManifestResourceStream(sPrinterInfoResouceName); // PrinterInfo Resouce
				// PrinterInfoファイルロード
				StreamIO sio = new StreamIO(stream, typeof(PrinterInfo), FileFormat.Binary);
				m_oPrinterInfo = sio.Deserialize() as PrinterInfo;
			}
			catch (Exception ex)
			{
				sError = ex.Message;
			}
			finally
			{
				if (stream != null)
				{
					// The stream is closed whether or not deserialization succeeded.
					stream.Close();
				}
			}
			return m_oPrinterInfo;
		}

		/// <summary>
		/// プロパティ:PrinterImage を取得する
		/// </summary>
		[XmlIgnore]
		public BitmapImage PrinterImage
		{
			get
			{
				// PrinterInfoイメージファイルパス取得
				string sFilePath = Path.Combine(ManagerBase.m_sPrinterFolder, this.PathInfo.PrinterIcon);
				BitmapImage bmpinfo = null;
				// A missing icon file yields null rather than throwing. A new BitmapImage is built
				// on every read, with no caching.
				if (System.IO.File.Exists(sFilePath))
				{
					// PrinterInfoイメージファイルロード
					bmpinfo = new BitmapImage(new Uri(sFilePath));
				}
				return bmpinfo;
			}
		}

		/// <summary>
		/// TitleText
		/// </summary>
		[XmlIgnore]
		public string TitleText
		{
			get
			{
				// "モデル名"	"プリンタ名"	"解説"	"国コード"	"コードページ"	"有効/無効"	"プリンタ情報パス"	"プリンタアイコンパス"	"旧プリンタ番号"	"ドライバ名"
				return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"\t\"{7}\"\t\"{8}\"\t\"{9}\"",
										"モデル名",
										"プリンタ名",
										"解説",
										"国コード",
										"コードページ",
										"有効/無効",
										"プリンタ情報パス",
										"プリンタアイコンパス",
										"旧プリンタ番号",
										"ドライバ名");
			}
		}
		/// <summary>
		/// ParameterText
		/// </summary>
		[XmlIgnore]
		public string ParameterText
		{
			// Values follow the TitleText column order. Name and Description are formatted through
			// LocalizeString's ToString, and Enable as True or False.
			get
			{
				// "モデル名"	"プリンタ名"	"解説"	"国コード"	"コードページ"	"有効/無効"	"プリンタ情報パス"	"プリンタアイコンパス"	"旧プリンタ番号"	"ドライバ名"
				return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"\t\"{5}\"\t\"{6}\"\t\"{7}\"\t\"{8}\"\t\"{9}\"",
										this.BasicInfo.Model,
										this.BasicInfo.Name,
										this.BasicInfo.Description,
										this.BasicInfo.Country,
										this.BasicInfo.Codepage,
										this.BasicInfo.Enable,
										this.PathInfo.PrinterInfo,
										this.PathInfo.PrinterIcon,
										this.ConvertInfo.OldPrinterNo,
										this.DriverInfo.DriverName);
			}
		}

		/// <summary>
		/// Return the name of the printer in the ComboBox.
		/// </summary>
		public override string ToString()
		{
			// The display text requires BasicInfo and its Name to be set.
			return BasicInfo.Name.ToString();
		}
	}
}
