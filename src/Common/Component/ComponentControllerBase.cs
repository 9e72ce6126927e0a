//=====================================================================
//  File Name:   ComponentControllerBase.cs
//  Description: 印刷コントローラ基底クラス
//=====================================================================

using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using TELRIVIA.MLPreviewComponent;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Component;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.File;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Print.Data;
using TELRIVIA.MLV5.Common.Printer;
using EnumComponentType = TELRIVIA.MLPreviewComponent.EnumComponentType;
using InputData = TELRIVIA.MLV5.Common.Input.Data.InputData;

namespace TELRIVIA.MLV5.Common.Component
{
	/// <summary>印刷コントローラ基底クラスです</summary>
	[ComVisible(true)]
	[Guid("47D27CDD-3F13-45CC-B4BB-5F36543BA004")]
	abstract class ComponentControllerBase
	{
		#region Field(s)

		/// <summary>前・後処理を印刷するか</summary>
		protected bool m_bHeaderTailSetting = false;
		/// <summary>TOTALの見出し文字</summary>
		protected int m_nTotalQtyCaption = 0;
		/// <summary>開いているレイアウトファイルパス</summary>
		protected string m_sOpenLayout;
		/// <summary>開いているレイアウトファイルデータ</summary>
		protected MLFile m_oLayoutFile;
		/// <summary>開いているレイアウトファイルの更新日時</summary>
		protected DateTime? m_dtWriteTime = null;
		/// <summary>ヘッダ/テールファイルパス情報</summary>
		protected ArrayOfMLFileInfo m_oGlobalHeadTailFileInfos;
		/// <summary>テーブルファイルパス情報</summary>
		protected ArrayOfMLFileInfo m_oGlobalTableFileInfos;
		/// <summary>画像ファイルパス情報(chechd)</summary>
		protected ArrayOfMLFileInfo m_oGlobalCheckTableFileInfos;
		/// <summary>タイトル情報</summary>
		protected string m_sLayoutNameCaption = string.Empty;
		/// <summary>印刷データ</summary>
		protected string m_sPrnData = string.Empty;
		/// <summary>レイアウトファイルパス(フルパス)</summary>
		protected string m_sLayoutFile = string.Empty;
		/// <summary>消費税パーセント情報</summary>
		protected string m_sTaxRate = string.Empty;

		/// <summary>定数情報</summary>
		private readonly EnumComponentType m_eComponentType = EnumComponentType.MLComponent;
		#endregion

		#region "Const"
		/// <summary>
		/// Declares no members of its own; whatever it provides comes from ConstBase.
		/// </summary>
		private class Const : ConstBase
		{
			/// <summary>Constants only</summary>
			public Const()
			{
			}
		}
		#endregion

		#region Define

		/// <summary>印刷用データフォーマット情報です</summary>
		protected enum PrnDataTypesBase
		{
			/// <summary>タブ区切りテキストファイル</summary>
			Tsv = 0,

			/// <summary>CSV</summary>
			Csv = 1,

			/// <summary>PRN</summary>
			Prn = 2,
		}

		/// <summary>
		/// Selects which rows of the multi-row CreatePrintFile overload are written: Layout writes
		/// every row, Header only the first and Tail only the last, while rows that are skipped
		/// still add to the total quantity.
		/// </summary>
		protected enum OutputTypes
		{
			Layout = 0,

			Header = 1,

			Tail = 2,
		}
		#endregion

		#region Constructor

		/// <summary>
		/// 印刷コントローラー基底クラスのインスタンスを初期化します
		/// </summary>
		/// <param name="ComponentType">印刷プレビューコンポーネントに指定するアセンブリの種類</param>
		public ComponentControllerBase(EnumComponentType ComponentType)
		{
			// This replaces the MLComponent default from the field initializer. The value then
			// controls the static printer settings in LoadPrinterManager and the zero-quantity
			// handling in WritePrintFile.
			m_eComponentType = ComponentType;
		}

		#endregion Constructor

		#region Property.Base

		/// <summary>
		/// レイアウトファイルのパスを取得または設定します
		/// </summary>
		public virtual string LayoutFile
		{
			get
			{
				// Both null and empty are returned as an empty string, so callers never see null.
				return this.ConvertNullString(this.m_sLayoutFile);
			}
			set
			{
				// The equality check comes before validation, so assigning the current value never
				// throws. The field starts as an empty string, so assigning "" returns here, but
				// assigning null fails the check and goes on to the exception below.
				if (m_sLayoutFile == value)
				{
					return;
				}

				// ToLower makes the extension check case-insensitive: "a.MLLAYX" is accepted,
				// while "a.mllay" or a path with no extension is rejected.
				if (string.IsNullOrEmpty(value) ||
					Path.GetExtension(value).ToLower() != ".mllayx")
				{
					throw new ArgumentException(
						"The value of LayoutFile property is invalid.",
						"LayoutFile");
				}

				this.m_sLayoutFile = this.ConvertNullString(value);
				return;
			}
		}

		/// <summary>
		/// 印刷用データを取得または設定します
		/// </summary>
		public virtual string PrnData
		{
			get
			{
				// As with the other string properties, a null value is stored and returned as an
				// empty string.
				return this.ConvertNullString(this.m_sPrnData);
			}
			set
			{
				if (m_sPrnData == value)
				{
					return;
				}
				this.m_sPrnData = this.ConvertNullString(value);
			}
		}

		/// <summary>
		/// 前・後処理を印刷するかを示す値を取得または設定します
		/// </summary>
		public virtual bool HeaderTailSetting
		{
			get
			{
				return this.m_bHeaderTailSetting;
			}
			set
			{
				if (m_bHeaderTailSetting == value)
				{
					return;
				}
				this.m_bHeaderTailSetting = value;
			}
		}

		/// <summary>
		/// タイトル情報を取得または設定します
		/// </summary>
		public virtual string LayoutNameCaption
		{
			get
			{
				return this.ConvertNullString(this.m_sLayoutNameCaption);
			}
			set
			{
				if (m_sLayoutNameCaption == value)
				{
					return;
				}
				this.m_sLayoutNameCaption = this.ConvertNullString(value);
			}
		}

		/// <summary>
		/// TOTALの見出し文字を取得または設定します
		/// </summary>
		public virtual int TotalQtyCaption
		{
			get
			{
				return this.m_nTotalQtyCaption;
			}
			set
			{
				if (m_nTotalQtyCaption == value)
				{
					return;
				}
				// Only negative values are rejected; zero is allowed.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(
						"TotalQtyCaption",
						"The value of TotalQtyCaption property is invalid.");
				}
				this.m_nTotalQtyCaption = value;
			}
		}

		/// <summary>
		/// 消費税パーセント情報を取得または設定します
		/// </summary>
		public virtual string TaxRate
		{
			get
			{
				return this.ConvertNullString(this.m_sTaxRate);
			}
			set
			{
				if (m_sTaxRate == value)
				{
					return;
				}
				// A null or empty value skips all checks and clears the setting. Otherwise the
				// value is a comma-separated list of at most 20 rates. Empty entries are skipped,
				// so "8,,10" passes with two rates checked.
				if (!string.IsNullOrEmpty(value))
				{
					string[] taxRateList = value.Split(',');
					if (taxRateList.Length > 20)
					{
						throw new ArgumentOutOfRangeException(
							"TaxRate",
							"The value of TaxRate property is invalid.");
					}
					for (int i = 0; i < taxRateList.Length; i++)
					{
						if (!string.IsNullOrEmpty(taxRateList[i]))
						{
							decimal temp = 0M;
							//指定文字以外の部分を除外する
							string work = LibString.SpanIncluding(taxRateList[i], "0123456789.");
							if (taxRateList[i] != work)
							{
								throw new ArgumentOutOfRangeException(
									"TaxRate",
									"The value of TaxRate property is invalid. This property must be within the range from 0 to 99.9.");
							}
							// The digits after the first "." are counted: for "8.25", ptpos is 1
							// and 4-(1+1)=2, which is more than 1, so it is rejected; "8.5" gives
							// 1 and passes.
							int ptpos = work.IndexOf(".");
							if (ptpos > -1)
							{
								if (work.Length - (ptpos + 1) > 1)
								{
									//小数点1桁に収まっていない
									throw new ArgumentOutOfRangeException(
										"TaxRate",
										"The value of TaxRate property is invalid. This property must be within the range from 0 to 99.9.");
								}
							}
							// This catches entries that pass the character and digit checks but
							// are not numbers, such as "." alone, where ptpos is 0 and 1-(0+1)=0.
							if (!decimal.TryParse(work, out temp))
							{//Decimalに変換できなかったらおかしいよ
								throw new ArgumentOutOfRangeException(
									"TaxRate",
									"The value of TaxRate property is invalid. This property must be within the range from 0 to 99.9.");
							}
							// The bounds are 0.0 (mantissa 0, scale 1) and 99.9 (mantissa 999,
							// scale 1), both inclusive: "99.9" passes and "100" is rejected.
							if (temp < new decimal(0, 0, 0, false, 1) || temp > new decimal(999, 0, 0, false, 1))
							{
								throw new ArgumentOutOfRangeException(
									"TaxRate",
									"The value of TaxRate property is invalid. This property must be within the range from 0 to 99.9.");
							}
						}
					}
				}
				// The original text is stored, not the parsed numbers, so GetPrintTaxRate returns
				// the list exactly as it was given.
				this.m_sTaxRate = this.ConvertNullString(value);
			}
		}

		/// <summary>
		/// 次に印刷される枚数を取得します
		/// </summary>
		public int? LastPrintQty
		{
			// WritePrintFile assigns this for every row it processes. After a multi-row call it
			// holds the last row's parsed quantity, and that value is recorded before a 0 is
			// replaced by 1.
			get;
			protected set;
		}

		/// <summary>
		/// 最後に発生した例外を取得します
		/// </summary>
		public Exception LastError
		{
			// Both CreatePrintFile overloads set this when they catch an exception and return 201.
			get;
			protected set;
		}

		/// <summary>
		/// 最後にプレビュー、もしくは印刷したPCの時刻を取得します。
		/// </summary>
		public DateTime? LastPrintedSystemDateTime
		{
			get;
			protected set;
		}

		/// <summary>
		/// 最後にプレビュー、もしくは印刷したINI(Server)の時刻を取得します。
		/// </summary>
		public DateTime? LastPrintedBaseDateTime
		{
			get;
			protected set;
		}

		/// <summary>
		/// 印刷プレビューコンポーネントを取得します
		/// </summary>
		protected EnumComponentType ComponentType
		{
			get
			{
				return this.m_eComponentType;
			}
		}
		#endregion

		#region Method


		/// <summary>
		/// 現在読み込まれているラベルレイアウトがColorPrinter向けかを取得します。
		/// </summary>
		/// <returns>カラープリンタならRGB判定のラベルに対してカラー化を行うTrue。</returns>
		public virtual bool IsColorPrinter()
		{
			// The layout is obtained through GetLayoutFile, which may reload it from disk. The
			// result is false when no path is set, when loading fails, or when the device type is
			// anything other than ColorPrinter.
			bool rgbEnable = false;
			if (!string.IsNullOrEmpty(this.LayoutFile))
			{
				MLFile layout = this.GetLayoutFile();
				if (null != layout)
				{
					if (layout.DesignSettings.DeviceType == EnumDeviceType.ColorPrinter)
					{
						rgbEnable = true;
					}
				}
			}
			return rgbEnable;
		}

		/// <summary>
		/// 要素情報の設定ファイルを読み込みます。
		/// </summary>
		/// <param name="sCommonSettingsPath">要素情報設定ファイルのパス</param>
		/// <param name="sLocalizeSettingsPath">ローカライズ情報設定ファイルのパス</param>
		/// <returns>Success:読み込んだ要素情報; Failed:null</returns>
		protected CommonSettings LoadCommonSettings(string sCommonSettingsPath, string sLocalizeSettingsPath)
		{
			// Both paths are names of resources embedded in this assembly, not file paths.
			CommonSettings oCommonSettings = null;
			try
			{
				Assembly assm = Assembly.GetExecutingAssembly();
				using (Stream stream = assm.GetManifestResourceStream(sCommonSettingsPath))
				{
					StreamIO io = new StreamIO(
						stream,
						typeof(CommonSettings),
						FileFormat.Binary);
					oCommonSettings = io.Deserialize() as CommonSettings;
				}
			}
			catch
			{
				// Any failure while reading or deserializing the binary settings leaves the result
				// null, and localization is then skipped.
				oCommonSettings = null;
			}
			if (oCommonSettings != null)
			{
				// If the localization resource cannot be loaded, the settings are still returned,
				// just without localization applied.
				LocalizeStrings localizeStrings = LoadLocalizeStrings(sLocalizeSettingsPath);
				if (localizeStrings != null)
				{
					oCommonSettings.Localize(localizeStrings);
				}
			}

			return oCommonSettings;
		}
		/// <summary>
		/// ローカライズ情報の設定ファイルを読み込みます。
		/// </summary>
		/// <param name="sLocalizeSettingsPath">ローカライズ情報設定ファイルのパス</param>
		/// <returns>Success:読み込んだローカライズ情報; Failed:null</returns>
		private LocalizeStrings LoadLocalizeStrings(string sLocalizeSettingsPath)
		{
			LocalizeStrings oLocalizeStrings = null;
			try
			{
				Assembly assm = Assembly.GetExecutingAssembly();
				using (Stream stream = assm.GetManifestResourceStream(sLocalizeSettingsPath))
				{
					// A new XmlSerializer is built on each call; any exception, including one from
					// a resource that cannot be read, makes the method return null.
					XmlSerializer serializer = new XmlSerializer(
						typeof(LocalizeStrings));
					oLocalizeStrings = serializer.Deserialize(stream) as LocalizeStrings;
				}
			}
			catch
			{
				oLocalizeStrings = null;
			}

			return oLocalizeStrings;
		}

		/// <summary>
		/// プリンタマネージャーを初期化します
		/// </summary>
		/// <returns>プリンタマネージャー</returns>
		protected PrinterManager LoadPrinterManager()
		{
			PrinterManager oPrinterManager = null;

			// ManagerBase.ComponentType and the assembly fields are static, so this call changes
			// them for the whole process and the last caller's component type wins. They are set
			// before the PrinterManager is constructed. An unknown type throws before any manager
			// is created.
			switch (this.ComponentType)
			{
				case EnumComponentType.MLWatch:
					ManagerBase.ComponentType = Printer.EnumComponentType.MLWatch;
					break;

				case EnumComponentType.MLComponent:
					ManagerBase.ComponentType = Printer.EnumComponentType.MLComponent;
					ManagerBase.m_oMLComponentAssembly = 
						Assembly.GetExecutingAssembly();
					break;

				case EnumComponentType.MLWebComponent:
					ManagerBase.ComponentType = Printer.EnumComponentType.MLWebComponent;
					ManagerBase.m_oMLWebComponentAssembly = 
						Assembly.GetExecutingAssembly();
					break;

				case EnumComponentType.MLPreviewComponent:
					ManagerBase.ComponentType = Printer.EnumComponentType.MLPreviewComponent;
					ManagerBase.m_oMLPreviewComponentAssembly = 
						Assembly.GetExecutingAssembly();
					break;

				default:
					throw new NotSupportedException();
			}

			// Errors are swallowed. If the constructor throws, null is returned; if Initialize
			// throws, the constructed manager is returned anyway. The error code from Initialize
			// is discarded in both cases.
			try
			{
				oPrinterManager = new PrinterManager();
				string sErrorCode;
				oPrinterManager.Initialize(out sErrorCode);
			}
			catch { }

			return oPrinterManager;
		}

		/// <summary>
		/// レイアウトファイルの読み込みを行います
		/// </summary>
		/// <returns>レイアウトファイルデータ</returns>
		protected MLFile GetLayoutFile()
		{
			// The cached layout is reused only when the path matches, a layout is cached, and the
			// last-write time is known and unchanged. Saving the file changes the time and forces
			// a reload. If no write time can be read, m_dtWriteTime stays null and the file is
			// read on every call.
			string sLayoutFile = GetLayoutFullPath(this.m_sLayoutFile);
			DateTime? dtWriteTime = File.Library.TryGetLastWriteTime(sLayoutFile);

			if (File.Library.EqualsFilePath(this.m_sOpenLayout, sLayoutFile) && m_oLayoutFile != null
				&& m_dtWriteTime.HasValue && m_dtWriteTime.Equals(dtWriteTime))
			{
				return m_oLayoutFile;
			}

			// The cache is cleared before reloading, so a failed load leaves no stale layout
			// behind. The three file-info collections are also replaced with empty ones on every
			// reload.
			this.m_sOpenLayout = "";
			this.m_oLayoutFile = null;
			this.m_dtWriteTime = null;

			// 画像ファイル関連の初期化処理を行う
			m_oGlobalHeadTailFileInfos = new ArrayOfMLFileInfo();
			m_oGlobalTableFileInfos = new ArrayOfMLFileInfo();
			m_oGlobalCheckTableFileInfos = new ArrayOfMLFileInfo();

			FileStream oStream = null;
			try
			{
				// Each failure here returns null without recording an error code or setting
				// LastError. Exceptions from opening or loading the file are not caught and
				// propagate to the caller after the finally block closes the stream.
				if (!System.IO.File.Exists(sLayoutFile))
				{
					return null;
				}
				string sErrorCode;
				oStream = File.Library.OpenMLFile(
					sLayoutFile, EnumOpenMode.Refer, out sErrorCode);
				if (oStream == null)
				{
					return null;
				}
				MLFile oLayoutFile = File.Library.LoadMLFile(
					oStream, out sErrorCode);
				if (oLayoutFile == null)
				{
					return null;
				}
				if (oLayoutFile.FileType != EnumFileType.Layout)
				{
					return null;
				}

				// レイアウトファイルの絶対パスを保存
				this.m_sOpenLayout = sLayoutFile;
				// 開きなおし判定用にレイアウトファイルデータを保存
				this.m_oLayoutFile = oLayoutFile;
				// 開きなおし判定用に更新日時を保存
				this.m_dtWriteTime = dtWriteTime;

				return oLayoutFile;
			}
			finally
			{
				if (oStream != null)
				{
					// The finally block closes the stream on the success path and on every early
					// return once it has been opened.
					File.Library.CloseMLFile(oStream);
				}
			}
		}

		/// <summary>
		/// レイアウトファイルのパスをフルパス名に変換します
		/// </summary>
		/// <param name="sPath">レイアウトファイルのパス</param>
		/// <returns>フルパス名</returns>
		protected static string GetLayoutFullPath(string sPath)
		{
			// An empty path stays empty, which makes GetLayoutFile's File.Exists check fail and
			// return null.
			if (string.IsNullOrEmpty(sPath))
			{
				return string.Empty;
			}
			if (Path.IsPathRooted(sPath))
			{
				return sPath;
			}

			// A relative path is resolved against the process's current directory at the time of
			// the call, so the same LayoutFile value can point to a different file if the working
			// directory changes.
			return LibString.GetRootedPathFromBaseFolder(
				Directory.GetCurrentDirectory(), sPath);
		}

		/// <summary>
		/// 印刷ファイルの作成を行います
		/// </summary>
		/// <param name="oMemoryMappedFile">印刷ファイルデータ</param>
		/// <param name="oLayoutFile">レイアウトファイルデータ</param>
		/// <param name="sPrnData">印刷データ</param>
		/// <param name="ePrnDataType">印刷データフォーマット情報</param>
		/// <param name="bPrintQtyCheck">印刷枚数チェック有無</param>
		/// <param name="nTotalQty">トータル印刷枚数の取得</param>
		/// <returns>判定結果</returns>
		protected int CreatePrintFile(
			ref MemoryMappedFile oMemoryMappedFile, MLFile oLayoutFile,
			string sPrnData, PrnDataTypesBase ePrnDataType, bool bPrintQtyCheck, out int nTotalQty)
		{
			// The total starts at 0 on every call. Errors from WritePrintFile, such as 57 or 802,
			// are returned as they are, while any exception is logged and turned into 201.
			nTotalQty = 0;
			try
			{
				// 印刷用コントロールを作る
				PrintFieldInfos oPrintFieldInfos =
					PrintFieldInfos.Create(oLayoutFile.InputSettings.InputObjects);

				// 初期値取得用にフィールドデータを用意する
				SortedList<string, InputData.FieldInfo> oOriginalFieldInfos =
					Input.Library.CreateInputDataFieldInfos(oLayoutFile.InputSettings.InputObjects);
				int nFieldCount;
				int nParallelsCount;
				Input.Library.ParseFieldInfos(
					oOriginalFieldInfos, out nFieldCount, out nParallelsCount);

				// 印刷枚数フィールドのインデックスを取得
				Input.Data.Input oPrintNumberInput = oLayoutFile.InputSettings.InputObjects.GetPrintNumberObject();
				// This looks up the column index of the layout's print-quantity input.
				// WritePrintFile uses that index to copy the quantity value into column 2 of the
				// output line.
				int nPrintNumberIndex = oPrintFieldInfos.Fields[oPrintNumberInput.ObjectID];

				// データ作成
				MemoryMappedViewStream oWriter = null;
				try
				{
					oWriter = oMemoryMappedFile.CreateViewStream();
					int nResult;
					// Only the line argument differs between the branches: 0 when there are fields
					// and no parallel elements, and 1 otherwise, which includes a layout with no
					// fields at all. The page argument is always 1.
					if (nFieldCount > 0 && nParallelsCount == 0)
					{	// パラレル要素がない場合
						nResult = WritePrintFile(
							ref oMemoryMappedFile, ref oWriter,
							1, 0, nPrintNumberIndex, oPrintFieldInfos,
							sPrnData, ePrnDataType, bPrintQtyCheck, true, ref nTotalQty);
						if (nResult != 0)
						{
							return nResult;
						}
					}
					else
					{	// パラレル要素がある場合
						// WritePrintFile receives the mapped file and the writer by ref, so if it
						// replaces either one, the finally block closes the current writer.
						nResult = WritePrintFile(
							ref oMemoryMappedFile, ref oWriter,
							1, 1, nPrintNumberIndex, oPrintFieldInfos,
							sPrnData, ePrnDataType, bPrintQtyCheck, true, ref nTotalQty);
						if (nResult != 0)
						{
							return nResult;
						}
					}
				}
				finally
				{
					if (oWriter != null)
					{
						oWriter.Close();
					}
				}
				return 0;
			}
			catch (Exception oErr)
			{
				this.LastError = oErr;
				EventLog.TryWriteEntry(this.LastError, System.Diagnostics.EventLogEntryType.Warning);
				return 201;
			}
		}
		/// <summary>
		/// 印刷ファイルの作成を行います
		/// </summary>
		/// <param name="oMemoryMappedFile">印刷ファイルデータ</param>
		/// <param name="oLayoutFile">レイアウトファイルデータ</param>
		/// <param name="sPrnDataArray">印刷データ配列</param>
		/// <param name="ePrnDataType">印刷データフォーマット情報</param>
		/// <param name="bPrintQtyCheck">印刷枚数チェック有無</param>
		/// <param name="eOutputType">出力タイプ</param>
		/// <param name="nTotalQty">トータル印刷枚数の取得</param>
		/// <returns>判定結果</returns>
		protected int CreatePrintFile(
			ref MemoryMappedFile oMemoryMappedFile, MLFile oLayoutFile,
			string[] sPrnDataArray, PrnDataTypesBase ePrnDataType, bool bPrintQtyCheck, OutputTypes eOutputType, out int nTotalQty)
		{
			// Every row goes through WritePrintFile, so the quantity check and the running total
			// apply to each row. The first row that returns an error stops the loop, and rows
			// already written stay in the mapped file.
			nTotalQty = 0;
			try
			{
				// 印刷用コントロールを作る
				PrintFieldInfos oPrintFieldInfos =
					PrintFieldInfos.Create(oLayoutFile.InputSettings.InputObjects);

				// 初期値取得用にフィールドデータを用意する
				SortedList<string, InputData.FieldInfo> oOriginalFieldInfos =
					Input.Library.CreateInputDataFieldInfos(oLayoutFile.InputSettings.InputObjects);
				int nFieldCount;
				int nParallelsCount;
				Input.Library.ParseFieldInfos(
					oOriginalFieldInfos, out nFieldCount, out nParallelsCount);

				// 印刷枚数フィールドのインデックスを取得
				Input.Data.Input oPrintNumberInput = oLayoutFile.InputSettings.InputObjects.GetPrintNumberObject();
				int nPrintNumberIndex = oPrintFieldInfos.Fields[oPrintNumberInput.ObjectID];

				// データ作成
				MemoryMappedViewStream oWriter = null;
				try
				{
					oWriter = oMemoryMappedFile.CreateViewStream();
					for (int i = 0; i < sPrnDataArray.Length; i++)
					{
						string sPrnData = sPrnDataArray[i];
						bool bWrite = true;
						// For example, with three rows and Header, only row 0 is written and rows
						// 1 and 2 are only counted; with Tail, only row 2 is written. With a
						// single row, Header and Tail both write it.
						if (eOutputType == OutputTypes.Header && i != 0)
						{
							bWrite = false;
						}
						else if (eOutputType == OutputTypes.Tail && i != (sPrnDataArray.Length - 1))
						{
							bWrite = false;
						}

						int nResult = 0;
						if (nFieldCount > 0 && nParallelsCount == 0)
						{// パラレル要素がない場合
							nResult = WritePrintFile(
								ref oMemoryMappedFile, ref oWriter,
								1, 0, nPrintNumberIndex, oPrintFieldInfos,
								sPrnData, ePrnDataType, bPrintQtyCheck, bWrite, ref nTotalQty);
							if (nResult != 0)
							{
								return nResult;
							}
						}
						else
						{// パラレル要素がある場合
							nResult = WritePrintFile(
								ref oMemoryMappedFile, ref oWriter,
								1, 1, nPrintNumberIndex, oPrintFieldInfos,
								sPrnData, ePrnDataType, bPrintQtyCheck, bWrite, ref nTotalQty);
							if (nResult != 0)
							{
								return nResult;
							}
						}
					}
				}
				finally
				{
					if (oWriter != null)
					{
						oWriter.Close();
					}
				}
				return 0;
			}
			catch (Exception oErr)
			{
				this.LastError = oErr;
				EventLog.TryWriteEntry(this.LastError, System.Diagnostics.EventLogEntryType.Warning);
				return 201;
			}
		}

		/// <summary>
		/// 印刷ファイルに書き込みを行います
		/// </summary>
		/// <remarks>
		/// 印刷データの1枚目の情報を取得するために
		/// 印刷ファイルの1枚目を書き出す処理と全データを書き出す
		/// 処理を行います
		/// </remarks>
		/// <param name="oMappedFile">印刷ファイルデータ</param>
		/// <param name="oWriter">書き込みデータ</param>
		/// <param name="nPage">印刷ページ</param>
		/// <param name="nLine">印刷行</param>
		/// <param name="oPrintFieldInfos">印刷項目情報</param>
		/// <param name="sPrnData">印刷データ</param>
		/// <param name="ePrnDataType">印刷データフォーマット情報</param>
		/// <param name="bPrintQtyCheck">印刷枚数チェック有無</param>
		/// <param name="bWrite">ファイルに書き込みやりなおし有無</param>
		/// <param name="nTotalQty">トータル印刷枚数の取得</param>
		/// <returns>判定結果</returns>
		protected int WritePrintFile(
			ref MemoryMappedFile oMappedFile, ref MemoryMappedViewStream oWriter, int nPage, int nLine, int nPrintNumberIndex,
			PrintFieldInfos oPrintFieldInfos, string sPrnData, PrnDataTypesBase ePrnDataType, bool bPrintQtyCheck, bool bWrite, ref int nTotalQty)
		{
			// フィールドデータを用意する
			List<string> oFields = new List<string>();
			// The output line has four fixed leading columns (page, line, quantity and a flag)
			// followed by one column per print field. Field columns that receive no input value
			// stay null.
			oFields.AddRange(new string[4 + oPrintFieldInfos.Fields.Count]);

			// 汎用プログラムが読み取る順に項目を並べる
			oFields[0] = nPage.ToString();
			oFields[1] = nLine.ToString();
			oFields[2] = string.Empty; // 印刷枚数
			// The flag column is always "False" here.
			oFields[3] = false.ToString();

			// 印刷データを配置する
			string[] saPrnData = null;
			// An empty or null row leaves saPrnData null, so every field column stays empty and
			// the quantity is treated as 0.
			if (!string.IsNullOrEmpty(sPrnData))
			{
				if (ePrnDataType == PrnDataTypesBase.Tsv)
				{
					// Prn splits on each single space, so two spaces in a row produce an empty
					// field, and Tsv splits on each tab.
					saPrnData = sPrnData.Split('\t');
				}
				else if (ePrnDataType == PrnDataTypesBase.Csv)
				{
					try
					{
						// The row is encoded as UTF-16 and read back with the same encoding so
						// that CustomStreamReader can parse quoted CSV from a stream. ReadFields
						// is called once, and any exception while parsing makes the row fail with
						// 57.
						using (MemoryStream ms = new MemoryStream(
							System.Text.Encoding.Unicode.GetBytes(sPrnData)))
						{
							using (CustomStreamReader oCsvReader = new CustomStreamReader(ms, System.Text.Encoding.Unicode))
							{
								oCsvReader.DelimiteredCharacter = ',';
								oCsvReader.QuotedCharacter = '"';
								oCsvReader.HasFieldsEnclosedInQuotes = true;
								oCsvReader.TrimWhiteSpace = false;
								//Save();メソッドで使用するため一時利用の場合はfalseをセットする。
								oCsvReader.IsUseCrCodeNewLineOnReadFields = false;
								saPrnData = oCsvReader.ReadFields();
							}
						}
					}
					catch
					{
						return 57;
					}
				}
				else if (ePrnDataType == PrnDataTypesBase.Prn)
				{
					saPrnData = sPrnData.Split(' ');
				}
			}

			// フィールドデータをセットする
			if (saPrnData != null && saPrnData.Length > 0)
			{
				int nIndex = 0;
				foreach (String sData in saPrnData)
				{
					// フィールドデータの個数以上になった場合は終了する
					if (nIndex >= oPrintFieldInfos.Fields.Count)
					{
						break;
					}

					// 印刷枚数を覚えておく
					if (nIndex == nPrintNumberIndex)
					{
						oFields[2] = sData;
					}
					// Input value n goes to column n+4, after the four fixed columns.
					oFields[nIndex + 4] = sData;

					nIndex++;
				}
			}

			// 印刷枚数チェック
			int nPrintQty = 0;
			string sPrintQty = oFields[2];
			// The parse result itself is ignored; only nPrintQty is used, and when it comes out as
			// 0 the row is handled as having no quantity.
			Input.Library.TryParsePrintQuantity(sPrintQty, out nPrintQty);
			this.LastPrintQty = nPrintQty;

			// 印刷枚数チェック
			// エラーを返すのは、最初の1行目だけ。
			if (nPrintQty == 0)
			{
				if (bPrintQtyCheck)
				{
					// With the check enabled, a zero quantity fails the row with 802 before
					// anything is counted or written.
					return 802;
				}
				else
				{
					// Without the check, the row counts as 1 copy. Column 2 is written as "0" for
					// MLWatch, MLComponent and MLWebComponent, and as "1" for MLPreviewComponent;
					// for example, an MLComponent row with an empty quantity adds 1 to the total
					// but writes "0".
					nPrintQty = 1;
					switch (ComponentType)
					{
						case EnumComponentType.MLWatch:
						case EnumComponentType.MLComponent:
						case EnumComponentType.MLWebComponent:
							oFields[2] = "0";
							break;
						case EnumComponentType.MLPreviewComponent:
							oFields[2] = nPrintQty.ToString();
							break;
						default:
							throw new NotSupportedException();
					}
				}
			}
			else
			{
				// Column 2 is rewritten from the parsed number, so it holds that number's text
				// rather than the raw input.
				oFields[2] = nPrintQty.ToString();
			}
			// The total builds up across calls through the ref parameter and includes rows that
			// are not written.
			nTotalQty = nTotalQty + nPrintQty;

			// Skipped rows still go through quantity validation and counting; only the output line
			// is omitted.
			if (!bWrite)
			{
				return 0;
			}
			// ファイルに書き込み
			string sLine = LibString.MakeSeparatorText(oFields, ',', '"', true, true);


			// The mapped file and writer are passed by ref so that any replacement WriteLine makes
			// reaches this method's caller and, through it, CreatePrintFile.
			MemoryMappedStreamController.WriteLine(ref oMappedFile, ref oWriter, sLine);

			return 0;
		}

		/// <summary>
		/// ヌル文字を空文字に変換します
		/// </summary>
		/// <param name="sValue">文字列</param>
		/// <returns>変換後空文字を返します</returns>
		protected string ConvertNullString(string sValue)
		{
			// Null and "" both become "", which is why every string property of this class returns
			// a non-null value.
			if (string.IsNullOrEmpty(sValue))
			{
				return string.Empty;
			}
			return sValue;
		}

		/// <summary>
		/// 消費税率をプロパティから取得します
		/// </summary>
		/// <param name="oComponentSettings">マルチ印刷設定</param>
		/// <returns>消費税率情報</returns>
		protected string GetPrintTaxRate(MLComponentSettingsBase oComponentSettings)
		{
			// A non-empty TaxRate on the settings object takes precedence and is not checked
			// against the rules in the TaxRate setter; otherwise the validated property value is
			// used.
			if (oComponentSettings != null && !string.IsNullOrEmpty(oComponentSettings.TaxRate))
			{
				return this.ConvertNullString(oComponentSettings.TaxRate);
			}
			else
			{
				return this.ConvertNullString(this.m_sTaxRate);
			}
		}

		/// <summary>
		/// 引数で受け取ったテキストを勝手にデリミテッドテキストのタブ区切りに変換します
		/// </summary>
		/// <param name="sTextData">引数で受け取ったテキスト</param>
		/// <param name="oSplitedData">変換後の文字列の配列</param>
		/// <returns>false:変換失敗 true:変換成功</returns>
		protected bool AnalyzeDelimitedText(string sTextData, out string[] oSplitedData)
		{
			// Fields are split on commas that lie outside quotes, and quote characters are kept in
			// the field text. For example, a,"b,c",d gives a, "b,c" with its quotes, and d.
			oSplitedData = null;
			List<string> oSplittedData = new List<string>();
			bool bInQuote = false;
			StringBuilder oBuilder = new StringBuilder();

			for (int i = 0; i < sTextData.Length; i++)
			{
				char ch = sTextData[i];
				if (ch == '\"') // '"'
				{
					// The doubled quote is stored as two quote characters, and i++ skips the
					// second one so it is not read as an opening or closing quote.
					if (i + 1 < sTextData.Length && sTextData[i + 1] == '\"')
					{
						// エスケープされた '"' は解析対象ではないので無視。そのまま格納
						oBuilder.Append(ch);
						oBuilder.Append(sTextData[i]);
						i++;
						continue;
					}

					if (bInQuote)
					{
						bInQuote = false;
						oBuilder.Append(ch);
					}
					else
					{
						// この時点でのバッファがトリミングして空文字列になる場合、
						// ダブルクォートの文字列の開始とみなす
						string s = oBuilder.ToString();
						bool bExistOther = false;
						for (int j = 0; j < s.Length; j++)
						{
							if (s[j] != ' ' && s[j] != '\t')
							{
								bExistOther = true;
								break;
							}
						}
						if (bExistOther == false)
						{
							bInQuote = true;
						}
						oBuilder.Append(ch);
					}
				}
				else if (ch == ',') // ','
				{
					// A trailing comma produces a final empty field: "a," gives "a" and then ""
					// from the end-of-text step below.
					if (!bInQuote)
					{
						// クオートの外の区切り文字は、フィールドの終了地点
						// なのでバッファに溜まった文字列をフィールドに追加する
						oSplittedData.Add(oBuilder.ToString());
						oBuilder.Clear();
					}
					else
					{
						// クオートの中の区切り文字は、そのまま格納する
						oBuilder.Append(ch);
					}
				}
				else
				{
					oBuilder.Append(ch);
				}
				// 最初の1バイト目から最後の文字の処理をしているので、
				// すべての文字をフィールドに確定した後となる。
				if (i == sTextData.Length - 1)
				{
					oSplittedData.Add(oBuilder.ToString());
				}
			}
			// Empty input never enters the loop and gives an empty array.
			oSplitedData = oSplittedData.ToArray();
			return true;
		}

		/// <summary>
		/// 配列で受け取ったものをデータフォーマットの文字列にして返します
		/// </summary>
		/// <param name="oPrnData">配列で受け取ったもの</param>
		/// <param name="ePrnDataType">データフォーマット</param>
		/// <returns>データフォーマットの文字列</returns>
		protected string ArrayToString(string[] oPrnData, PrnDataTypesBase ePrnDataType)
		{
			// A null or empty array gives an empty string before any separator is chosen.
			if (oPrnData == null || oPrnData.LongLength <= 0)
			{
				return string.Empty;
			}
			// Tab is the default, so Tsv and any value not matched below use it.
			string sSpliter = "\t";
			if (ePrnDataType == PrnDataTypesBase.Csv)
			{
				sSpliter = ",";
			}
			else if (ePrnDataType == PrnDataTypesBase.Prn)
			{
				sSpliter = " ";
			}

			StringBuilder oBuild = new StringBuilder();
			bool bFirst = true;
			// Values are joined as they are, without quoting, so ["a,b","c"] in Csv format becomes
			// a,b,c.
			foreach (string sValue in oPrnData)
			{
				if (!bFirst)
				{
					oBuild.Append(sSpliter);
				}
				else
				{
					bFirst = false;
				}
				oBuild.Append(sValue);
			}
			return oBuild.ToString();
		}
		#endregion

		#region Field(s).NativeSerialize

		/// <summary>XmlSerializer Lock</summary>
		protected static object m_oXmlSerializerSync = new object();
		/// <summary>Xmlシリアライズ事前作成済フラグ</summary>
		protected static bool m_bXmlSerializerCreated = false;

		#endregion
	}
}
