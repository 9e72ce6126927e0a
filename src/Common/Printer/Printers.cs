/*
 * Forms the root of the printer list: change history, a language file name, the default printer
 * and sheet size, and the array of Printer entries. It is read and written through StreamIO in a
 * chosen FileFormat. After loading, Localize runs the localizer over history and printer texts
 * once. Lookups pick printers by index, by enabled model, by country, by driver name with a
 * fallback through renamed models, or by whether their detail info loads with a device model.
 * CreateRootParamFile and CreateParamFile export the list and each printer as quoted,
 * tab-separated rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.File;
using System;
using System.Text;
using System.IO;

namespace TELRIVIA.MLV5.Common.Printer
{
	/// <summary>
	/// Class Printers
	/// </summary>
	[Serializable()]
	[XmlRoot(Namespace = "http://printerlist.example/MLV5/PrinterListSchema", IsNullable = false)]
	public class Printers
	{
		/// <summary>
		/// 日本
		/// </summary>
		[NonSerialized]
		private const string m_csJa = "ja";
		/// <summary>
		/// 海外
		/// </summary>
		[NonSerialized]
		private const string m_csForeign = "foreign";

		private History[] m_arrayHistory;
		private string m_sLanguageFile;
		private DefaultSettings m_oDefaultSettings;
		private Printer[] m_arrayPrinter;
		/// <summary>
		/// This marks that Localize has already run. It is not serialized and is reset in
		/// OnDeserializing, so a freshly loaded list starts unlocalized.
		/// </summary>
		[NonSerialized]
		private bool m_bLocalized;

		/// <summary>
		/// Constructor
		/// </summary>
		public Printers()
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
			m_arrayHistory = null;
			m_sLanguageFile = string.Empty;
			m_oDefaultSettings = null;
			m_arrayPrinter = null;
			m_bLocalized = false;
		}

		/// <summary>
		/// プロパティ:Historys を取得または設定する
		/// </summary>
		[XmlElement("Historys")]
		public History[] Historys
		{
			get { return m_arrayHistory; }
			set { m_arrayHistory = value; }
		}

		/// <summary>
		/// プロパティ:LanguageFile を取得または設定する
		/// </summary>
		public string LanguageFile
		{
			get { return m_sLanguageFile; }
			set { m_sLanguageFile = value; }
		}

		/// <summary>
		/// プロパティ:DefaultSettings を取得または設定する
		/// </summary>
		public DefaultSettings DefaultSettings
		{
			get { return m_oDefaultSettings; }
			set { m_oDefaultSettings = value; }
		}

		/// <summary>
		/// プロパティ:Printer を取得または設定する
		/// </summary>
		[XmlElement("Printer")]
		public Printer[] Printer
		{
			get { return m_arrayPrinter; }
			set { m_arrayPrinter = value; }
		}

		/// <summary>
		/// 指定オブジェクトをXMLファイルからロードする
		/// </summary>
		/// <param name="path">復元対象オブジェクトのファイルパス</param>
		/// <param name="format">復元対象オブジェクトでファイルフォーマット種別</param>
		/// <returns>復元された指定オブジェクト</returns>
		static public Printers Load(string path, FileFormat format)
		{
			Printers printers = null;

			// FileMode.Open throws if the file is missing, and read sharing lets other readers
			// open the same file meanwhile.
			using (System.IO.FileStream fs = new System.IO.FileStream(path,
				System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
			{
				StreamIO sio = new StreamIO(fs, typeof(Printers), format);
				// The as cast gives null rather than an exception when the stream holds some other
				// type.
				printers = sio.Deserialize() as Printers;
			}

			return printers;
		}

		/// <summary>
		/// 指定オブジェクトをXMLファイルに保存する
		/// </summary>
		/// <param name="path">保存先ファイルパス</param>
		/// <param name="format">保存先ファイルのフォーマット種別</param>
		public void Save(string path, FileFormat format, bool overwrite = true)
		{
			// With overwrite false, CreateNew throws an IOException if the file exists, so an
			// existing list is not replaced. With true, Create truncates it.
			System.IO.FileMode mode = (overwrite) ? System.IO.FileMode.Create : System.IO.FileMode.CreateNew;
			using (System.IO.FileStream fs = new System.IO.FileStream(path,
				mode, System.IO.FileAccess.Write, System.IO.FileShare.None))
			{
				StreamIO sio = new StreamIO(fs, this.GetType(), format);
				sio.Serialize(this);
			}
		}

		/// <summary>
		/// Localize
		/// </summary>
		/// <param name="localizeStrings">LocalizeStrings</param>
		internal Printers Localize(LocalizeStrings localizeStrings)
		{
			// This guard makes localization run at most once per instance; later calls return this
			// immediately.
			if (m_bLocalized)
			{
				return this;
			}

			// With null localizeStrings nothing changes and the flag stays false, so a later call
			// with real strings still localizes.
			if (localizeStrings != null)
			{
				if (m_arrayHistory != null)
				{
					foreach (History history in m_arrayHistory)
					{
						localizeStrings.Localize(history.Title);
						localizeStrings.Localize(history.Person);
						localizeStrings.Localize(history.Comment);
					}
				}
				if (m_arrayPrinter != null)
				{
					foreach (Printer printer in m_arrayPrinter)
					{
						// Only Name and Description of each BasicInfo are passed to the localizer,
						// and every entry needs BasicInfo set.
						localizeStrings.Localize(printer.BasicInfo.Name);
						localizeStrings.Localize(printer.BasicInfo.Description);
					}
				}
				m_bLocalized = true;
			}

			return this;
		}

		/// <summary>
		/// インデックサ this[int index]
		/// </summary>
		/// <param name="nIndex"></param>
		[XmlIgnore]
		public Printer this[int nIndex]
		{
			get
			{
				// An index outside the array throws IndexOutOfRangeException instead of returning
				// null.
				return this.Printer[nIndex];
			}
		}

		/// <summary>
		/// インデックサ this[string sModel]
		/// </summary>
		/// <param name="sModel"></param>
		[XmlIgnore]
		public Printer this[string sModel]
		{
			get
			{
				// Model matches are exact and case-sensitive, and disabled entries are skipped.
				// With duplicates, the first enabled entry in array order wins; the result is null
				// if none matches.
				IEnumerable<Printer> enPrinter = m_arrayPrinter.Where(printer => printer.BasicInfo.Model == sModel
																			  && printer.BasicInfo.Enable == true);
				return enPrinter.FirstOrDefault();
			}
		}

		/// <summary>
		/// PrinterInfo
		/// </summary>
		/// <param name="nIndex"></param>
		public PrinterInfo PrinterInfo(int nIndex)
		{
			Printer printer = this[nIndex];
			if (printer != null)
			{
				return printer.PrinterInfo;
			}
			return null;
		}

		/// <summary>
		/// PrinterInfo
		/// </summary>
		/// <param name="sModel"></param>
		public PrinterInfo PrinterInfo(string sModel)
		{
			Printer printer = this[sModel];
			if (printer != null)
			{
				return printer.PrinterInfo;
			}
			return null;
		}

		/// <summary>
		/// SlectablePrinterDrivers
		/// </summary>
		public List<Printer> SlectablePrinterDrivers()
		{
			List<Printer> list = new List<Printer>();
			// The array is copied into a new list, so the removal below leaves m_arrayPrinter
			// untouched. Whatever entry is last is dropped, so array order decides which printer
			// is left out.
			list.AddRange(m_arrayPrinter);
			// PrinterDriver(総合プリンタドライバ) 削除
			list.RemoveAt(list.Count - 1);
			return list;
		}

		/// <summary>
		/// ValidatePrinters
		/// </summary>
		public Printer[] ValidatePrinters()
		{
			// Each PrinterInfo access may load that printer's info file, and a printer whose info
			// fails to load, or has no Device, is left out, so this filter can touch the disk once
			// per printer.
			IEnumerable<Printer> enPrinter = m_arrayPrinter.Where(printer => printer.BasicInfo.Enable == true
																			 && !printer.BasicInfo.Model.Equals("PrinterDriver")
																			 && HasDeviceModel(printer.PrinterInfo));
			// ToArray runs the deferred filter here, so each call repeats loads for printers whose
			// info is not yet cached.
			return enPrinter.ToArray();
		}

		private static bool HasDeviceModel(PrinterInfo printerInfo)
		{
			// A printer counts only if its info loaded, has a Device, and that Device's Model is
			// not empty by LibString.IsEmpty.
			return printerInfo != null && printerInfo.Device != null && !LibString.IsEmpty(printerInfo.Device.Model);
		}

		/// <summary>
		/// JaPrinters
		/// </summary>
		[XmlIgnore]
		public Printer[] JaPrinters
		{
			get
			{
				// Country is compared exactly, so a printer qualifies here only if its Country is
				// literally "ja".
				return GetPrinters(m_csJa);
			}
		}

		/// <summary>
		/// ForeignPrinters
		/// </summary>
		[XmlIgnore]
		public Printer[] ForeignPrinters
		{
			get
			{
				// Only entries whose Country is literally "foreign" qualify, so any other code
				// appears in neither JaPrinters nor ForeignPrinters.
				return GetPrinters(m_csForeign);
			}
		}

		private Printer[] GetPrinters(string sCountry)
		{
			// This excludes disabled entries and the "PrinterDriver" model, like ValidatePrinters,
			// but loads no detail info.
			IEnumerable<Printer> enPrinter = m_arrayPrinter.Where(printer => printer.BasicInfo.Country == sCountry
																	&& printer.BasicInfo.Enable == true
																	&& !printer.BasicInfo.Model.Equals("PrinterDriver"));
			return enPrinter.ToArray();
		}

		/// <summary>
		/// Find Printer By PrinterDriver Name
		/// </summary>
		/// <param name="sDriverName"></param>
		public Printer FindPrinter(string sDriverName)
		{
			IEnumerable<Printer> enPrinter = m_arrayPrinter.Where(printer => printer.DriverInfo.DriverName == sDriverName
			                                                                 && printer.BasicInfo.Enable == true);
			// Count() walks the whole array, and the chosen query is then evaluated again by
			// FirstOrDefault.
			if (enPrinter.Count() == 0)
			{
				// In the fallback, each stored driver name is mapped to its renamed model, so a
				// request for a model's Plus name finds an enabled entry still stored under the
				// older name without Plus.
				enPrinter =
					m_arrayPrinter.Where(
						printer =>
						ConvertPrinterNameAddPlus(printer.DriverInfo.DriverName) == sDriverName
						&& printer.BasicInfo.Enable == true);
			}
			// The result is null when neither pass matches; otherwise it is the first enabled
			// match in array order.
			return enPrinter.FirstOrDefault();
		}

		/// <summary>
		/// Maps a stored driver name to the name of its renamed model, such as "TELRIVIA CL4NX
		/// 203dpi" to "TELRIVIA CL4NX Plus 203dpi"; names not in the list are returned unchanged.
		/// </summary>
		private string ConvertPrinterNameAddPlus(string sDriverName)
		{
			// Comparisons are exact and case-sensitive, and each input name appears once, so the
			// order of the checks does not change the result.
			if (sDriverName.Equals("TELRIVIA CL4NX-J 203dpi"))
			{
				return "TELRIVIA CL4NX-J Plus 203dpi";
			}
			if (sDriverName.Equals("TELRIVIA CL4NX-J 305dpi"))
			{
				return "TELRIVIA CL4NX-J Plus 305dpi";
			}
			if (sDriverName.Equals("TELRIVIA CL4NX-J 609dpi"))
			{
				return "TELRIVIA CL4NX-J Plus 609dpi";
			}
			if (sDriverName.Equals("TELRIVIA CL6NX-J 203dpi"))
			{
				return "TELRIVIA CL6NX-J Plus 203dpi";
			}
			if (sDriverName.Equals("TELRIVIA CL6NX-J 305dpi"))
			{
				return "TELRIVIA CL6NX-J Plus 305dpi";
			}
			if (sDriverName.Equals("TELRIVIA CL4NX 203dpi"))
			{
				return "TELRIVIA CL4NX Plus 203dpi";
			}
			if (sDriverName.Equals("TELRIVIA CL4NX 305dpi"))
			{
				return "TELRIVIA CL4NX Plus 305dpi";
			}
			if (sDriverName.Equals("TELRIVIA CL4NX 609dpi"))
			{
				return "TELRIVIA CL4NX Plus 609dpi";
			}
			if (sDriverName.Equals("TELRIVIA CL6NX 203dpi"))
			{
				return "TELRIVIA CL6NX Plus 203dpi";
			}
			if (sDriverName.Equals("TELRIVIA CL6NX 305dpi"))
			{
				return "TELRIVIA CL6NX Plus 305dpi";
			}
			// Unlike the entries above, this mapping appends a single letter instead of the word
			// Plus.
			if (sDriverName.Equals("TELRIVIA PW208"))
			{
				return "TELRIVIA PW208m";
			}
			return sDriverName;
		}

		/// <summary>
		/// TitleText
		/// </summary>
		[XmlIgnore]
		public string TitleText
		{
			// This header row holds five quoted, tab-separated column names in the same order as
			// ParameterText.
			get
			{
				// "変更履歴"	"言語ファイル(ローカライズファイル)"	"デフォルトプリンター"	"デフォルト用紙サイズ縦"	"デフォルト用紙サイズ横"
				return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
										"変更履歴",
										"言語ファイル(ローカライズファイル)",
										"デフォルトプリンター",
										"デフォルト用紙サイズ縦",
										"デフォルト用紙サイズ横");
			}
		}
		/// <summary>
		/// TitleHistoryText
		/// </summary>
		[XmlIgnore]
		private string TitleHistoryText
		{
			get
			{
				if (Historys == null)
				{
					return string.Empty;
				}
				string sHistories = string.Empty;
				int nIndex = 0;
				foreach (History history in Historys)
				{
					if (sHistories != string.Empty)
					{
						sHistories += "|";
					}
					sHistories += string.Format("変更履歴{0}", ++nIndex);
				}
				return sHistories;
			}
		}
		/// <summary>
		/// ParameterHistoryText
		/// </summary>
		[XmlIgnore]
		private string ParameterHistoryText
		{
			get
			{
				// With no histories, the first column is empty rather than an error.
				if (Historys == null)
				{
					return string.Empty;
				}
				string sParameter = string.Empty;
				foreach (History history in Historys)
				{
					if (sParameter != string.Empty)
					{
						sParameter += "|";
					}
					// Each history's own ParameterText becomes one segment joined by "|", so
					// histories with texts A and B give "A|B" within a single column.
					sParameter += history.ParameterText;
				}
				return sParameter;
			}
		}
		/// <summary>
		/// ParameterText
		/// </summary>
		[XmlIgnore]
		public string ParameterText
		{
			// The whole history list fills the first column. DefaultSettings must be set, and the
			// decimal sizes are formatted with the current culture.
			get
			{
				// "変更履歴"	"言語ファイル(ローカライズファイル)"	"デフォルトプリンター"	"デフォルト用紙サイズ縦"	"デフォルト用紙サイズ横"
				return string.Format("\"{0}\"\t\"{1}\"\t\"{2}\"\t\"{3}\"\t\"{4}\"",
										ParameterHistoryText,
										m_sLanguageFile,
										this.DefaultSettings.Printer,
										this.DefaultSettings.SheetHeight,
										this.DefaultSettings.SheetWidth);
			}
		}

		/// <summary>
		/// CreateRootParamFile
		/// </summary>
		public void CreateRootParamFile(string sParamFile, Encoding Encoding)
		{
			// Append is false, so an existing file is overwritten. The output is exactly two
			// lines: header, then values.
			using (StreamWriter swTemplateParam = new StreamWriter(sParamFile, false, Encoding))
			{
				StringBuilder sbTitle = new StringBuilder();
				StringBuilder sbParameter = new StringBuilder();
				sbTitle.Append(this.TitleText);
				swTemplateParam.WriteLine(sbTitle.ToString());
				sbParameter.Append(this.ParameterText);
				swTemplateParam.WriteLine(sbParameter.ToString());
			}
		}

		/// <summary>
		/// CreateParamFile
		/// </summary>
		public void CreateParamFile(string sParamFile, Encoding Encoding)
		{
			using (StreamWriter swTemplateParam = new StreamWriter(sParamFile, false, Encoding))
			{
				StringBuilder sbTitle = new StringBuilder();
				StringBuilder sbParameter = new StringBuilder();
				// The header comes from the first printer only: its own columns followed by its
				// PrinterInfo columns. Every printer then adds one value row in that layout.
				foreach (Printer printer in m_arrayPrinter)
				{
					// Each access may load the detail file, and the result is used without a null
					// check, so every printer's info must load for the export to finish.
					PrinterInfo printerInfo = printer.PrinterInfo;
					if (sbTitle.Length == 0)
					{
						sbTitle.Append(printer.TitleText);
						sbTitle.Append("\t");
						sbTitle.Append(printerInfo.TitleText);
						swTemplateParam.WriteLine(sbTitle.ToString());
					}
					// The builder is cleared per printer so each row holds only that printer's
					// values.
					sbParameter.Clear();
					sbParameter.Append(printer.ParameterText);
					sbParameter.Append("\t");
					sbParameter.Append(printerInfo.ParameterText);
					swTemplateParam.WriteLine(sbParameter.ToString());
				}
			}
		}

		/// <summary>
		/// PrinterInfo拡張子変更処理
		/// </summary>
		public void ChangeExtension(string ext)
		{
			foreach (Printer printer in m_arrayPrinter)
			{
				// Only the stored path changes; for example "Info\A.xml" with ".dat" becomes
				// "Info\A.dat". A PrinterInfo already cached in the Printer is not reloaded.
				printer.PathInfo.ChangeExtension(ext);
			}
		}
	}
}
