/*
 * Loads the printer, font and symbol lists from XML and keeps them, choosing the source by the
 * static ComponentType. Every type other than MLWatch reads embedded resources from the assembly
 * chosen by ComponentAssembly. MLWatch reads files from a Printers folder beside the executing
 * assembly and may also load localized strings. Fonts, symbols, the folder and the strings are
 * static and shared by all instances; the printer list belongs to each instance. ComponentType,
 * and for embedded loading the matching assembly field, must be set before Initialize.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Printing;
using System.Reflection;
using TELRIVIA.MLV5.Common.File;

namespace TELRIVIA.MLV5.Common.Printer
{
	/// <summary>
	/// プリンタ管理の基底クラス
	/// </summary>
	/// <remarks>
	/// プリンタ一覧・フォント一覧・シンボル一覧を読み込んで保持します。
	/// コンポーネント(MLWatch以外)は埋め込みリソースから、MLWatchはプリンタフォルダのファイルから読み込みます。
	/// </remarks>
	public abstract class ManagerBase
	{
		#region 定数
		/// <summary>
		/// Used both as a folder name and as a resource name prefix, so an embedded list is looked
		/// up as, for example, Printers.FontList.xml.
		/// </summary>
		private class Const
		{
			/// <summary>プリンタフォルダ名(埋め込みリソースでは名前の接頭辞)</summary>
			public const string PrinterFolder = "Printers";
			/// <summary>プリンタ一覧ファイル名</summary>
			public const string PrinterList = "PrinterList.xml";
			/// <summary>フォント一覧ファイル名</summary>
			public const string FontList = "FontList.xml";
			/// <summary>シンボル一覧ファイル名</summary>
			public const string SymbolList = "SymbolList.xml";
		}
		#endregion

		#region 共通設定(static)
		/// <summary>コンポーネントの種類</summary>
		public static EnumComponentType ComponentType { get; set; } = EnumComponentType.MLWatch;

		/// <summary>MLコンポーネントのアセンブリ</summary>
		public static Assembly m_oMLComponentAssembly = null;
		/// <summary>MLWebコンポーネントのアセンブリ</summary>
		public static Assembly m_oMLWebComponentAssembly = null;
		/// <summary>MLプレビューコンポーネントのアセンブリ</summary>
		public static Assembly m_oMLPreviewComponentAssembly = null;

		/// <summary>プリンタフォルダ(埋め込みリソースの場合はリソース名の接頭辞)</summary>
		public static string m_sPrinterFolder = string.Empty;
		/// <summary>ローカライズ文字列情報(なければ null)</summary>
		public static LocalizeStrings m_oLocalizeStrings = null;
		/// <summary>フォント一覧</summary>
		public static Fonts m_oFonts = null;
		/// <summary>シンボル一覧</summary>
		public static Symbols m_oSymbols = null;

		/// <summary>
		/// プリンタ情報を埋め込んだアセンブリ(ComponentType で決まる)
		/// </summary>
		public static Assembly ComponentAssembly
		{
			get
			{
				// MLWatch, any unlisted value, or an assembly field never set gives null;
				// LoadResource then throws, and Initialize turns that into its error text.
				switch (ComponentType)
				{
					case EnumComponentType.MLComponent:
						return m_oMLComponentAssembly;
					case EnumComponentType.MLWebComponent:
						return m_oMLWebComponentAssembly;
					case EnumComponentType.MLPreviewComponent:
						return m_oMLPreviewComponentAssembly;
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// プリンタ情報を埋め込みリソースから読むか(MLWatch以外)
		/// </summary>
		public static bool IsEmbeddedResource
		{
			get { return ComponentType != EnumComponentType.MLWatch; }
		}
		#endregion

		#region フィールド
		/// <summary>プリンタ一覧</summary>
		private Printers m_oPrinters = null;
		/// <summary>解像度を変更したプリンタの元の解像度</summary>
		private Dictionary<string, double> m_oDefaultDpm = new Dictionary<string, double>();
		#endregion

		#region プロパティ
		/// <summary>プリンタ一覧</summary>
		public Printers Printers
		{
			get { return m_oPrinters; }
		}

		/// <summary>フォント一覧</summary>
		public Fonts Fonts
		{
			get { return m_oFonts; }
		}

		/// <summary>プリンタドライバを使うか(テルリビアプリンタ以外のデバイス)</summary>
		public bool EnablePrinterDriver { get; set; }
		#endregion

		#region 初期化
		/// <summary>
		/// プリンタ一覧・フォント一覧・シンボル一覧を読み込みます
		/// </summary>
		/// <param name="sErrorCode">失敗時のエラー内容(成功時は空文字)</param>
		/// <returns>成功:true</returns>
		public bool Initialize(out string sErrorCode)
		{
			sErrorCode = string.Empty;
			try
			{
				if (IsEmbeddedResource)
				{
					// Set before LoadResource runs, since that method builds each resource name
					// from this static field.
					m_sPrinterFolder = Const.PrinterFolder;
					m_oPrinters = LoadResource(Const.PrinterList, typeof(Printers)) as Printers;
					m_oFonts = LoadResource(Const.FontList, typeof(Fonts)) as Fonts;
					m_oSymbols = LoadResource(Const.SymbolList, typeof(Symbols)) as Symbols;
				}
				else
				{
					// The folder is resolved from the assembly file's location, not from the
					// working directory.
					m_sPrinterFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Const.PrinterFolder);
					m_oPrinters = Printers.Load(Path.Combine(m_sPrinterFolder, Const.PrinterList), FileFormat.Xml);
					m_oFonts = Fonts.Load(Path.Combine(m_sPrinterFolder, Const.FontList), FileFormat.Xml);
					m_oSymbols = Symbols.Load(Path.Combine(m_sPrinterFolder, Const.SymbolList), FileFormat.Xml);
					// 言語ファイルはプリンタフォルダ\言語名\言語ファイル
					if (!string.IsNullOrEmpty(m_oPrinters.LanguageFile))
					{
						string sLanguageFilePath;
						m_oLocalizeStrings = LocalizeStrings.Load(m_sPrinterFolder, CultureInfo.CurrentUICulture.Name, m_oPrinters.LanguageFile, out sLanguageFilePath);
					}
				}
				// Runs for both sources; the embedded branch loads no strings here, so Localize
				// receives whatever the static field already holds.
				m_oPrinters.Localize(m_oLocalizeStrings);
				m_oFonts.Localize(m_oLocalizeStrings);
				m_oSymbols.Localize(m_oLocalizeStrings);
				return true;
			}
			catch (Exception ex)
			{
				// Any failure ends here, such as a missing file or resource or bad XML. Lists
				// assigned before the failure stay in place.
				sErrorCode = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// 埋め込みリソース(プリンタフォルダ名.ファイル名)をXMLから読み込みます
		/// </summary>
		private static object LoadResource(string sFileName, Type oType)
		{
			string sResourceName = string.Format("{0}.{1}", m_sPrinterFolder, sFileName);
			using (Stream stream = ComponentAssembly.GetManifestResourceStream(sResourceName))
			{
				// GetManifestResourceStream returns null for an unknown name, so that becomes an
				// exception whose message is the resource name, which Initialize then reports.
				if (stream == null)
				{
					throw new FileNotFoundException(sResourceName);
				}
				return new StreamIO(stream, oType, FileFormat.Xml).Deserialize();
			}
		}
		#endregion

		#region プリンタドライバ
		/// <summary>
		/// プリンタのドライバ名を取得します
		/// </summary>
		/// <param name="sPrinterName">プリンタ名(モデル)</param>
		public string GetDriverName(string sPrinterName)
		{
			return this.Printers[sPrinterName].DriverInfo.DriverName;
		}

		/// <summary>
		/// プリンタのドット密度を変更します(元の値は UpdateDefaultPrinterDriverDpm で戻す)
		/// </summary>
		/// <param name="sPrinterName">プリンタ名(モデル)</param>
		/// <param name="nDpm">ドット密度</param>
		public void UpdatePrinterDriverDpm(string sPrinterName, double nDpm)
		{
			Device oDevice = this.Printers.PrinterInfo(sPrinterName).Device;
			// Records the original value once; later calls for the same printer only overwrite
			// Dpm.
			if (!m_oDefaultDpm.ContainsKey(sPrinterName))
			{
				m_oDefaultDpm.Add(sPrinterName, oDevice.Dpm);
			}
			oDevice.Dpm = nDpm;
		}

		/// <summary>
		/// UpdatePrinterDriverDpm で変更したドット密度を元に戻します
		/// </summary>
		public void UpdateDefaultPrinterDriverDpm()
		{
			foreach (KeyValuePair<string, double> oItem in m_oDefaultDpm)
			{
				this.Printers.PrinterInfo(oItem.Key).Device.Dpm = oItem.Value;
			}
			m_oDefaultDpm.Clear();
		}

		/// <summary>
		/// プリンタ設定をプリントチケットに変換します(解像度・用紙サイズ・向き・部数)
		/// </summary>
		/// <param name="oSettings">プリンタ設定</param>
		public PrintTicket ConvertPrinterSettingsToPrintTicker(PrinterSettings oSettings)
		{
			PageSettings oPage = oSettings.DefaultPageSettings;
			PrintTicket oTicket = new PrintTicket();
			oTicket.PageResolution = new PageResolution(oPage.PrinterResolution.X, oPage.PrinterResolution.Y);
			// PaperSize は 1/100 インチ、PageMediaSize は 1/96 インチ
			oTicket.PageMediaSize = new PageMediaSize(oPage.PaperSize.Width * 96d / 100d, oPage.PaperSize.Height * 96d / 100d);
			oTicket.PageOrientation = oPage.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
			oTicket.CopyCount = oSettings.Copies;
			return oTicket;
		}

		/// <summary>
		/// プリントチケットをプリンタ設定に変換します(ConvertPrinterSettingsToPrintTicker の逆)
		/// </summary>
		/// <param name="sPrinterName">プリンタ名</param>
		/// <param name="oTicket">プリントチケット</param>
		public PrinterSettings ConvertPrintTicketToPrinterSettigns(string sPrinterName, PrintTicket oTicket)
		{
			PrinterSettings oSettings = new PrinterSettings();
			oSettings.PrinterName = sPrinterName;
			PageSettings oPage = oSettings.DefaultPageSettings;
			oPage.PrinterResolution = new PrinterResolution();
			// Custom kind makes the explicit X and Y values apply; a null ticket value becomes 0.
			oPage.PrinterResolution.Kind = PrinterResolutionKind.Custom;
			oPage.PrinterResolution.X = oTicket.PageResolution.X.GetValueOrDefault();
			oPage.PrinterResolution.Y = oTicket.PageResolution.Y.GetValueOrDefault();
			oPage.PaperSize = new PaperSize();
			oPage.PaperSize.RawKind = (int)PaperKind.Custom;
			// Reverses the 1/96 to 1/100 inch scaling with rounding: a ticket width of 816 gives
			// 850, and 815 gives 848.96, which rounds to 849.
			oPage.PaperSize.Width = (int)Math.Round(oTicket.PageMediaSize.Width.GetValueOrDefault() * 100d / 96d);
			oPage.PaperSize.Height = (int)Math.Round(oTicket.PageMediaSize.Height.GetValueOrDefault() * 100d / 96d);
			// A null orientation, or any value other than landscape, gives portrait.
			oPage.Landscape = oTicket.PageOrientation == PageOrientation.Landscape;
			// A missing copy count defaults to 1; the cast to short keeps only the low 16 bits of
			// larger counts in an unchecked context.
			oSettings.Copies = (short)oTicket.CopyCount.GetValueOrDefault(1);
			return oSettings;
		}
		#endregion
	}
}
