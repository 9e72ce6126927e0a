/*
 * Holds one label design's output settings (device type, printer model and resolution, sheet and
 * multi-up layout, front and back object lists, display and color-printer options) and raises
 * property-change notifications when most of them change. Sheet sizes are stored in millimetres
 * and turned into printer units on demand. CreateOutputPrinterSettings and
 * CreatePrinterModelSettings build System.Drawing PrinterSettings from the stored values.
 * UpdatePrinterDriver goes the other way, pulling resolution, paper, source and orientation back
 * from a chosen printer and re-reading margins through GetMarginSize, with ChangedLandScape
 * rotating them when orientation flips. UpdateMultiple and the GetSheet*Min methods keep the
 * multi-up cell grid and the minimum sheet size consistent with the sheet and margins. BeginInit
 * and EndInit bracket bulk edits, and EndInit raises a single UpdateShape notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Drawing.Printing;
using System.Printing;

using TELRIVIA.MLV5.Common.File;

namespace TELRIVIA.MLV5.Common.Design.Data
{
	/// <summary>
	/// デザイン設定情報
	/// </summary>
	[Serializable]
	public class DesignSettings : MLDataBase
	{
		/// <summary>
		/// Propertyの名称（バインディングで使用）
		/// </summary>
		public class PropertyName
		{
			/// <summary>
			/// Names passed to NotifyPropertyChanged; UpdateShape matches no property and is raised
			/// by UpdateShape() as a general signal that dimensions changed.
			/// </summary>
			public const string DeviceType = "DeviceType";
			public const string PrinterModel = "PrinterModel";
			public const string PrinterDpm = "PrinterDpm";
			public const string SheetSettings = "SheetSettings";
			public const string MultipleSettings = "MultipleSettings";
			public const string PrintDetailSettings = "PrintDetailSettings";
			public const string BackPrintDetailSettings = "BackPrintDetailSettings";
			public const string GlobalInformationFile = "GlobalInformationFile";
			public const string FrontSettings = "FrontSettings";
			public const string BackSettings = "BackSettings";
			public const string CoordinateUnit = "CoordinateUnit";
			public const string FrontDisplaySettings = "FrontDisplaySettings";
			public const string BackDisplaySettings = "BackDisplaySettings";
			public const string ColorPrinterSettings = "ColorPrinterSettings";
			public const string UpdateShape = "UpdateShape";
		}

		/// <summary>
		/// デバイスの種類
		/// </summary>
		public EnumDeviceType DeviceType
		{
			get { return m_eDeviceType; }
			set
			{
				// Setters in this class notify only when the new value differs from the stored
				// one, so assigning the current value is silent.
				if (value != m_eDeviceType)
				{
					m_eDeviceType = value;
					NotifyPropertyChanged(PropertyName.DeviceType);
				}
			}
		}
		/// <summary>
		/// New designs start as a Telrivia printer, which GetSheetSize and UpdatePrinterDriver
		/// treat differently from the color printer.
		/// </summary>
		private EnumDeviceType m_eDeviceType = EnumDeviceType.TelriviaPrinter;

		/// <summary>
		/// 出力機種名
		/// </summary>
		public string PrinterModel
		{
			get { return m_sPrinterModel; }
			set
			{
				if (value != m_sPrinterModel)
				{
					m_sPrinterModel = value;
					NotifyPropertyChanged(PropertyName.PrinterModel);
				}
			}
		}
		private string m_sPrinterModel = string.Empty;

		/// <summary>
		/// プリンタの解像度[dpm]
		/// </summary>
		public double PrinterDpm
		{
			get { return m_nPrinterDpm; }
			set
			{
				if (value != m_nPrinterDpm)
				{
					m_nPrinterDpm = value;
					// Resolution changes are announced only for color printers; for other device
					// types the new value is stored without a notification.
					if (this.DeviceType == EnumDeviceType.ColorPrinter)
					{
						NotifyPropertyChanged(PropertyName.PrinterDpm);
					}
				}
			}
		}
		/// <summary>
		/// Default 8 dot/mm; times 25.4 this is 203.2, which the printer-setting builders round to
		/// 203 dpi.
		/// </summary>
		private double m_nPrinterDpm = 8.0;

		/// <summary>
		/// 両面印刷
		/// </summary>
		public bool PrinterBothSide
		{
			get { return m_bPrinterBothSide; }
			// No change check and no notification, and this setting has no PropertyName entry.
			set { m_bPrinterBothSide = value; }
		}
		private bool m_bPrinterBothSide = false;

		/// <summary>
		/// 用紙設定
		/// </summary>
		public SheetSettings SheetSettings
		{
			get { return m_oSheetSettings; }
			set
			{
				if (value != m_oSheetSettings)
				{
					m_oSheetSettings = value;
					NotifyPropertyChanged(PropertyName.SheetSettings);
				}
			}
		}
		private SheetSettings m_oSheetSettings = new SheetSettings();

		/// <summary>
		/// 複数面設定
		/// </summary>
		public MultipleSettings MultipleSettings
		{
			get { return m_oMultipleSettings; }
			set
			{
				if (value != m_oMultipleSettings)
				{
					m_oMultipleSettings = value;
					NotifyPropertyChanged(PropertyName.MultipleSettings);
				}
			}
		}
		private MultipleSettings m_oMultipleSettings = new MultipleSettings();

		/// <summary>
		/// 印刷機詳細情報
		/// </summary>
		public PrintDetailSettings PrintDetailSettings
		{
			get { return m_oPrintDetailSettings; }
			set
			{
				if (value != m_oPrintDetailSettings)
				{
					m_oPrintDetailSettings = value;
					NotifyPropertyChanged(PropertyName.PrintDetailSettings);
				}
			}
		}
		private PrintDetailSettings m_oPrintDetailSettings = new PrintDetailSettings();
		/// <summary>
		/// 印刷機詳細情報（裏面位置調整情報）
		/// </summary>
		public BackPrintDetailSettings BackPrintDetailSettings
		{
			get { return m_oBackPrintDetailSettings; }
			set
			{
				if (value != m_oBackPrintDetailSettings)
				{
					m_oBackPrintDetailSettings = value;
					NotifyPropertyChanged(PropertyName.BackPrintDetailSettings);
				}
			}
		}
		private BackPrintDetailSettings m_oBackPrintDetailSettings = new BackPrintDetailSettings();

		/// <summary>
		/// 日付時刻情報ファイル名
		/// </summary>
		public string GlobalInformationFile
		{
			get { return m_sGlobalInformationFile; }
			set
			{
				if (value != m_sGlobalInformationFile)
				{
					m_sGlobalInformationFile = value;
					NotifyPropertyChanged(PropertyName.GlobalInformationFile);
				}
			}
		}
		private string m_sGlobalInformationFile = string.Empty;

		/// <summary>
		/// 表面の変数等の情報
		/// </summary>
		public DesignObjectSettings FrontSettings
		{
			get { return m_oFrontSettings; }
			set
			{
				if (value != m_oFrontSettings)
				{
					m_oFrontSettings = value;
					NotifyPropertyChanged(PropertyName.FrontSettings);
				}
			}
		}
		private DesignObjectSettings m_oFrontSettings = new DesignObjectSettings();

		/// <summary>
		/// 裏面の変数等の情報
		/// </summary>
		public DesignObjectSettings BackSettings
		{
			get { return m_oBackSettings; }
			set
			{
				if (value != m_oBackSettings)
				{
					m_oBackSettings = value;
					NotifyPropertyChanged(PropertyName.BackSettings);
				}
			}
		}
		private DesignObjectSettings m_oBackSettings = new DesignObjectSettings();

		/// <summary>
		/// 座標単位
		/// </summary>
		public EnumCoordinateUnit CoordinateUnit
		{
			get { return m_eCoordinateUnit; }
			set
			{
				if (value != m_eCoordinateUnit)
				{
					m_eCoordinateUnit = value;
					NotifyPropertyChanged(PropertyName.CoordinateUnit);
				}
			}
		}
		private EnumCoordinateUnit m_eCoordinateUnit = EnumCoordinateUnit.Mm;

		/// <summary>
		/// 表面のディスプレイ設定情報
		/// </summary>
		public DisplaySettings FrontDisplaySettings
		{
			get { return m_oFrontDisplaySettings; }
			set
			{
				if (value != m_oFrontDisplaySettings)
				{
					m_oFrontDisplaySettings = value;
					NotifyPropertyChanged(PropertyName.FrontDisplaySettings);
				}
			}
		}
		private DisplaySettings m_oFrontDisplaySettings = new DisplaySettings();

		/// <summary>
		/// 裏面のディスプレイ設定情報
		/// </summary>
		public DisplaySettings BackDisplaySettings
		{
			get { return m_oBackDisplaySettings; }
			set
			{
				if (value != m_oBackDisplaySettings)
				{
					m_oBackDisplaySettings = value;
					NotifyPropertyChanged(PropertyName.BackDisplaySettings);
				}
			}
		}
		private DisplaySettings m_oBackDisplaySettings = new DisplaySettings();

		/// <summary>
		/// カラープリンタ情報
		/// </summary>
		public ColorPrinterSettings ColorPrinterSettings
		{
			get { return m_oColorPrinterSettings; }
			set
			{
				if (value != m_oColorPrinterSettings)
				{
					m_oColorPrinterSettings = value;
					NotifyPropertyChanged(PropertyName.ColorPrinterSettings);
				}
			}
		}
		private ColorPrinterSettings m_oColorPrinterSettings = new ColorPrinterSettings();

		/// <summary>
		/// 出力用プリントチケット情報
		/// </summary>
		[XmlIgnore()]
		public PrintTicket OutputPrintTicket
		{
			// Excluded from XML and set without notification; Clone copies it through
			// PrintTicket.Clone.
			get { return m_oOutputPrintTicket; }
			set { m_oOutputPrintTicket = value; }
		}
		private PrintTicket m_oOutputPrintTicket;

		/// <summary>
		/// （レイアウト出力時のみ使用）
		/// </summary>
		[XmlIgnore()]
		public DesignSettings LayoutDesignSettings
		{
			get { return m_oLayoutDesignSettings; }
			// Only UpdateLayoutOriginalSettings and Clone assign this, both with a cloned copy, so
			// the snapshot never shares state with the object it was taken from.
			private set { m_oLayoutDesignSettings = value; }
		}
		private DesignSettings m_oLayoutDesignSettings = null;

		/// <summary>
		/// （レイアウト出力時のみ使用）
		/// </summary>
		[XmlIgnore()]
		public double LayoutOriginalDpm
		{
			get
			{
				// A stored 0.0 means unset: the first read latches the current PrinterDpm, after
				// which later PrinterDpm changes no longer affect it. UpdatePrinterDriver tests
				// the field directly so it can still see the unset state.
				if (this.m_nLayoutOriginalDpm == 0.0)
				{
					this.m_nLayoutOriginalDpm = this.PrinterDpm;
				}
				return this.m_nLayoutOriginalDpm;
			}
			set { this.m_nLayoutOriginalDpm = value; }
		}
		private double m_nLayoutOriginalDpm = 0.0;

		/// <summary>
		/// 初期化中かどうか
		/// </summary>
		[XmlIgnore()]
		public bool IsBeginingInit
		{
			get { return this.m_bIsBeginingInit; }
			protected set
			{
				if (this.m_bIsBeginingInit != value)
				{
					this.m_bIsBeginingInit = value;
				}
			}
		}
		/// <summary>
		/// NonSerialized keeps binary serialization from storing the flag and XmlIgnore on the
		/// property does the same for XML, so a deserialized instance starts with it false.
		/// </summary>
		[NonSerialized()]
		private bool m_bIsBeginingInit = false;

		/// <summary>
		/// クローン作成
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			// Scalars are copied straight into fields, so they raise no notifications; each nested
			// settings object goes through its property setter as a deep copy from its own Clone,
			// or stays null when the source is null.
			DesignSettings oReturn = new DesignSettings();
			oReturn.m_eDeviceType = this.DeviceType;
			oReturn.m_sPrinterModel = this.PrinterModel;
			oReturn.m_nPrinterDpm = this.PrinterDpm;
			oReturn.m_bPrinterBothSide = this.PrinterBothSide;
			oReturn.m_sGlobalInformationFile = this.GlobalInformationFile;
			oReturn.m_eCoordinateUnit = this.CoordinateUnit;
			if (this.SheetSettings != null)
			{
				oReturn.SheetSettings = this.SheetSettings.Clone() as SheetSettings;
			}
			else
			{
				oReturn.SheetSettings = null;
			}
			if (this.MultipleSettings != null)
			{
				oReturn.MultipleSettings = this.MultipleSettings.Clone() as MultipleSettings;
			}
			else
			{
				oReturn.MultipleSettings = null;
			}
			if (this.PrintDetailSettings != null)
			{
				oReturn.PrintDetailSettings = this.PrintDetailSettings.Clone() as PrintDetailSettings;
			}
			else
			{
				oReturn.PrintDetailSettings = null;
			}
			if (this.BackPrintDetailSettings != null)
			{
				oReturn.BackPrintDetailSettings = this.BackPrintDetailSettings.Clone() as BackPrintDetailSettings;
			}
			else
			{
				oReturn.BackPrintDetailSettings = null;
			}
			if (this.FrontSettings != null)
			{
				oReturn.FrontSettings = this.FrontSettings.Clone() as DesignObjectSettings;
			}
			else
			{
				oReturn.FrontSettings = null;
			}
			if (this.BackSettings != null)
			{
				oReturn.BackSettings = this.BackSettings.Clone() as DesignObjectSettings;
			}
			else
			{
				oReturn.BackSettings = null;
			}
			if (this.FrontDisplaySettings != null)
			{
				oReturn.FrontDisplaySettings = this.FrontDisplaySettings.Clone() as DisplaySettings;
			}
			else
			{
				oReturn.FrontDisplaySettings = null;
			}
			if (this.BackDisplaySettings != null)
			{
				oReturn.BackDisplaySettings = this.BackDisplaySettings.Clone() as DisplaySettings;
			}
			else
			{
				oReturn.BackDisplaySettings = null;
			}
			if (this.ColorPrinterSettings != null)
			{
				oReturn.ColorPrinterSettings = this.ColorPrinterSettings.Clone() as ColorPrinterSettings;
			}
			else
			{
				oReturn.ColorPrinterSettings = null;
			}
			if (this.OutputPrintTicket != null) { oReturn.OutputPrintTicket = this.OutputPrintTicket.Clone(); }
			// Reading through the getter means an unset value on the source is first latched to
			// the source's PrinterDpm, so the copy receives that number rather than 0.
			oReturn.LayoutOriginalDpm = this.LayoutOriginalDpm;
			// Deep copy of the layout snapshot; its own LayoutDesignSettings, if any, is copied in
			// turn by the same method.
			if (this.LayoutDesignSettings != null) { oReturn.LayoutDesignSettings = this.LayoutDesignSettings.Clone() as DesignSettings; }
			return oReturn;
		}

		/// <summary>
		/// ファイルパス情報置き換え
		/// </summary>
		/// <param name="ePathType">対象パスタイプ</param>
		/// <param name="sPreviousFolder">変更前フォルダ（Relativeの場合にのみ指定必須）</param>
		/// <param name="sAfterFolder">変更後フォルダ</param>
		public void UpdateFilePathSetting(EnumPathType ePathType, string sPreviousFolder, string sAfterFolder)
		{
			/// 日付時刻情報
			this.GlobalInformationFile = TELRIVIA.MLV5.Common.File.Library.ExchangePath(ePathType, this.GlobalInformationFile, sPreviousFolder, sAfterFolder);

			/// 印刷機詳細情報
			if (this.PrintDetailSettings != null)
			{
				// Like GlobalInformationFile above, each stored path goes through
				// Library.ExchangePath with the same path type and folder pair: both image file
				// names here, then every design object on each side through its own
				// UpdatePathSetting; null sections are skipped.
				this.PrintDetailSettings.ImageFileName = TELRIVIA.MLV5.Common.File.Library.ExchangePath(ePathType, this.PrintDetailSettings.ImageFileName, sPreviousFolder, sAfterFolder);
			}

			/// 裏面印刷位置調整情報
			if (this.BackPrintDetailSettings != null)
			{
				this.BackPrintDetailSettings.ImageFileName = TELRIVIA.MLV5.Common.File.Library.ExchangePath(ePathType, this.BackPrintDetailSettings.ImageFileName, sPreviousFolder, sAfterFolder);
			}

			/// 表面
			if (this.FrontSettings != null)
			{
				foreach (DesignObject oObject in this.FrontSettings.DesignObjects)
				{
					oObject.UpdatePathSetting(ePathType, sPreviousFolder, sAfterFolder);
				}
			}

			/// 裏面
			if (this.BackSettings != null)
			{
				foreach (DesignObject oObject in this.BackSettings.DesignObjects)
				{
					oObject.UpdatePathSetting(ePathType, sPreviousFolder, sAfterFolder);
				}
			}
		}

		/// <summary>
		/// 印刷オブジェクト情報取得
		/// </summary>
		/// <param name="bIsBackSheet"></param>
		/// <returns></returns>
		public ArrayOfDesignObject GetDesignObjects(bool bIsBackSheet)
		{
			// Any exception while reading the chosen side, such as that side's settings being
			// null, is swallowed and returned as null, so callers must check the result.
			try
			{
				if (bIsBackSheet == false)
				{
					return this.m_oFrontSettings.DesignObjects;
				}
				else
				{
					return this.m_oBackSettings.DesignObjects;
				}
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// ディスプレイイメージ設定取得
		/// </summary>
		/// <param name="bIsBackSheet"></param>
		/// <returns></returns>
		public DisplaySettings GetDisplaySettings(bool bIsBackSheet)
		{
			// No exception guard here; the field is returned as it stands, which is null if the
			// property was set to null.
			if (bIsBackSheet == false)
			{
				return this.m_oFrontDisplaySettings;
			}
			else
			{
				return this.m_oBackDisplaySettings;
			}
		}

		/// <summary>
		/// 用紙サイズ[dot]を取得
		/// </summary>
		/// <param name="nDotDensity">[dot/mm]</param>
		/// <returns></returns>
		public IntSize GetSheetSize(double nDotDensity)
		{
			// Without sheet settings the result is an empty IntSize rather than an exception.
			if (this.m_oSheetSettings == null) { return new IntSize(); }
			IntSize oReturn = new IntSize(
				Library.MmToDot(nDotDensity, this.m_oSheetSettings.SheetWidth),
				Library.MmToDot(nDotDensity, this.m_oSheetSettings.SheetHeight));
			//++ ラベル上下左右余白も含める ++//
			if ((this.DeviceType == EnumDeviceType.TelriviaPrinter) &&
				(this.m_oSheetSettings.SheetType == EnumSheetType.Label) &&
				this.m_oPrintDetailSettings != null)
			{
				// For label stock on a Telrivia printer the gaps are added to the dot size as
				// they stand, with no mm-to-dot conversion, so they are taken as already in dots.
				oReturn.Width += this.m_oPrintDetailSettings.LabelGapL + this.m_oPrintDetailSettings.LabelGapR;
				oReturn.Height += this.m_oPrintDetailSettings.LabelGapV;
			}
			return oReturn;
		}

		/// <summary>
		/// 余白を取得
		/// </summary>
		/// <param name="sPrinterName">プリンタ名</param>
		/// <param name="oPaperSize">用紙サイズ</param>
		/// <param name="nTop">上余白[mm]</param>
		/// <param name="nBottom">下余白[mm]</param>
		/// <param name="nLeft">左余白[mm]</param>
		/// <param name="nRight">右余白[mm]</param>
		public void GetMarginSize(
			string sPrinterName, PaperSize oPaperSize,
			out decimal nTop, out decimal nBottom, out decimal nLeft, out decimal nRight)
		{
			#region "初期化処理"

			// All four outputs start at 0 and stay 0 if the named printer is not valid.
			nTop = 0;
			nBottom = 0;
			nLeft = 0;
			nRight = 0;
			System.Drawing.Printing.PrinterSettings oPrinterSettings = new System.Drawing.Printing.PrinterSettings();
			oPrinterSettings.PrinterName = sPrinterName;
			if (oPrinterSettings.IsValid == false) return;
			// Applying the requested paper first makes PrintableArea below describe that paper
			// rather than the printer's default one.
			oPrinterSettings.DefaultPageSettings.PaperSize = oPaperSize;

			#endregion

			#region "余白取得処理"

			// System.Drawing gives paper size and printable area in hundredths of an inch, hence
			// the division by 100 before conversion to mm.
			double nPaperSizeV = Math.Round(Library.InchToMm(oPrinterSettings.DefaultPageSettings.PaperSize.Height / 100d));
			double nPaperSizeH = Math.Round(Library.InchToMm(oPrinterSettings.DefaultPageSettings.PaperSize.Width / 100d));

			System.Drawing.RectangleF oArea = oPrinterSettings.DefaultPageSettings.PrintableArea;
			double nArea_Top = Math.Round(Library.InchToMm(oArea.Y / 100d), 1);
			double nArea_Left = Math.Round(Library.InchToMm(oArea.X / 100d), 1);
			// Bottom and right margins are what remains after the printable area's offset and
			// size: paper height 1100, area Y 25 and height 1050 give 1100 − 1050 − 25 = 25
			// hundredths, 0.25 inch before conversion, rounded to 0.1 mm.
			double nArea_Bottom = Math.Round(Library.InchToMm((oPrinterSettings.DefaultPageSettings.PaperSize.Height - oArea.Height - oArea.Y) / 100d), 1);
			double nArea_Right = Math.Round(Library.InchToMm((oPrinterSettings.DefaultPageSettings.PaperSize.Width - oArea.Width - oArea.X) / 100d), 1);

			// Negative values are clamped to 0 before converting to decimal.
			nTop = (decimal)Math.Max(nArea_Top, 0);
			nBottom = (decimal)Math.Max(Math.Round(nArea_Bottom, 1), 0);
			nLeft = (decimal)Math.Max(nArea_Left, 0);
			nRight = (decimal)Math.Max(Math.Round(nArea_Right, 1), 0);

			#endregion
		}

		/// <summary>
		/// プリンタ設定情報作成
		/// </summary>
		/// <param name="sOutputPrinter"></param>
		/// <param name="sDriverName">制御しているプリンターのドライバ名（カラー／モノクロ）</param>
		/// <returns></returns>
		public System.Drawing.Printing.PrinterSettings CreateOutputPrinterSettings(string sOutputPrinter, string sDriverName)
		{
			/// プリンター設定情報
			System.Drawing.Printing.PrinterSettings oReturn = new System.Drawing.Printing.PrinterSettings();
			// An invalid printer name returns the object with only the name set and the default
			// page settings.
			oReturn.PrinterName = sOutputPrinter;

			/// 存在しない場合はそのまま返却
			if (oReturn.IsValid == false) { return oReturn; }

			/// レイアウト作成時の解像度
			int nPrinterDpi = (int)Math.Round(this.LayoutOriginalDpm * 25.4);
			/// 制御対象プリンタかどうかの判定フラグ
			bool bIsTargetPrinterDriver = false;
			/// カスタムプリンタが使用できるかどうかの判定フラグ
			bool bIsRegisterPrintQueue = false;
			/// カラープリンタの場合は制御対象と判定（WindowsServerだとカラープリンタがNULLとして取得されるので↓の条件がうまくいかない）
			if (sDriverName == this.ColorPrinterSettings.DriverName)
			{
				// A driver name equal to the stored color-printer driver marks this as a printer
				// whose resolution and paper are set directly from the design.
				bIsTargetPrinterDriver = true;
			}
			/// レイアウト作成プリンタと出力プリンタとが同解像度の場合はカスタム用紙を作成する
			if (bIsTargetPrinterDriver == false)
			{
				// Another printer qualifies only if its default horizontal resolution equals the
				// layout's original DPI (LayoutOriginalDpm × 25.4 rounded, 8 dpm → 203) and it
				// offers a Custom paper with raw kind 256. This test runs only when the driver did
				// not match, so the two flags are never both true.
				if (oReturn.DefaultPageSettings.PrinterResolution != null && oReturn.DefaultPageSettings.PrinterResolution.X == nPrinterDpi)
				{
					System.Drawing.Printing.PrinterSettings.PaperSizeCollection oCols = oReturn.PaperSizes;
					IEnumerable<PaperSize> oList = oCols.Cast<PaperSize>().Where(oPaper => (oPaper.Kind == PaperKind.Custom && oPaper.RawKind == 256));
					if (oList != null && oList.Count() > 0)
					{
						bIsRegisterPrintQueue = true;
					}
				}
			}
			if (bIsTargetPrinterDriver == true || bIsRegisterPrintQueue == true)
			{
				if (bIsTargetPrinterDriver == true)
				{
					// Only a matched driver gets its resolution forced to PrinterDpm × 25.4,
					// rounded; the custom-paper path keeps the printer's own resolution, which
					// already equals the layout DPI.
					oReturn.DefaultPageSettings.PrinterResolution = new System.Drawing.Printing.PrinterResolution();
					oReturn.DefaultPageSettings.PrinterResolution.X = (int)Math.Round(this.PrinterDpm * 25.4);
				}
				{
					// Sheet millimetres become the hundredths of an inch PaperSize expects. In
					// landscape, width and height are swapped, the reverse of the swap
					// UpdatePrinterDriver makes when reading a printer.
					int nWith = (int)Math.Round(Library.MmToInch(this.SheetSettings.SheetWidth) * 100d);
					int nHeight = (int)Math.Round(Library.MmToInch(this.SheetSettings.SheetHeight) * 100d);
					// Raw kind 256 on the custom-paper path, otherwise the paper kind saved in the
					// color-printer settings.
					int nPaperKind = bIsRegisterPrintQueue ? 256 : this.ColorPrinterSettings.PaperKind;

					oReturn.DefaultPageSettings.PaperSize = new System.Drawing.Printing.PaperSize();
					oReturn.DefaultPageSettings.PaperSize.RawKind = nPaperKind;
					oReturn.DefaultPageSettings.PaperSize.Width = this.ColorPrinterSettings.LandScape ? nHeight : nWith;
					oReturn.DefaultPageSettings.PaperSize.Height = this.ColorPrinterSettings.LandScape ? nWith : nHeight;
					oReturn.DefaultPageSettings.PaperSource = new System.Drawing.Printing.PaperSource();
					oReturn.DefaultPageSettings.PaperSource.RawKind = this.ColorPrinterSettings.PaperSourceKind;
					oReturn.DefaultPageSettings.Landscape = this.ColorPrinterSettings.LandScape;
				}
			}
			return oReturn;
		}

		/// <summary>
		/// プリンタ設定情報作成
		/// </summary>
		/// <returns></returns>
		public System.Drawing.Printing.PrinterSettings CreatePrinterModelSettings()
		{
			/// プリンター設定情報
			System.Drawing.Printing.PrinterSettings oReturn = new System.Drawing.Printing.PrinterSettings();
			// Unlike CreateOutputPrinterSettings, this targets the stored PrinterModel and applies
			// the stored paper kind, size, source, resolution and orientation to any valid printer
			// without further checks.
			oReturn.PrinterName = this.PrinterModel;

			/// 存在しない場合はそのまま返却
			if (oReturn.IsValid == false) { return oReturn; }

			/// プリンタ指定の場合は、デバイスからカスタム用紙作成
			{
				int nWith = (int)Math.Round(Library.MmToInch(this.SheetSettings.SheetWidth) * 100d);
				int nHeight = (int)Math.Round(Library.MmToInch(this.SheetSettings.SheetHeight) * 100d);

				oReturn.DefaultPageSettings.PaperSize = new System.Drawing.Printing.PaperSize();
				oReturn.DefaultPageSettings.PaperSize.RawKind = this.ColorPrinterSettings.PaperKind;
				oReturn.DefaultPageSettings.PaperSize.Width = this.ColorPrinterSettings.LandScape ? nHeight : nWith;
				oReturn.DefaultPageSettings.PaperSize.Height = this.ColorPrinterSettings.LandScape ? nWith : nHeight;
				oReturn.DefaultPageSettings.PaperSource = new System.Drawing.Printing.PaperSource();
				oReturn.DefaultPageSettings.PaperSource.RawKind = this.ColorPrinterSettings.PaperSourceKind;
				oReturn.DefaultPageSettings.PrinterResolution = new System.Drawing.Printing.PrinterResolution();
				oReturn.DefaultPageSettings.PrinterResolution.X = (int)Math.Round(this.PrinterDpm * 25.4);
				oReturn.DefaultPageSettings.Landscape = this.ColorPrinterSettings.LandScape;
			}
			return oReturn;
		}

		/// <summary>
		/// プリンタ設定情報からドライバー設定を更新（主にカラープリンタ用）
		/// </summary>
		/// <param name="oPrinterSettings">プリンタ設定情報</param>
		/// <param name="sDriverName">ドライバー名</param>
		public void UpdatePrinterDriver(System.Drawing.Printing.PrinterSettings oPrinterSettings, string sDriverName, bool bIsPrint = false)
		{
			// Telrivia printers keep their own settings; an invalid printer leaves everything
			// unchanged.
			if (this.DeviceType == EnumDeviceType.TelriviaPrinter) return;
			if (oPrinterSettings.IsValid == false) return;
			/// 余白変更フラグ
			bool bChangedMargin = false;
			/// 解像度修正
			double nOriginalDpm = this.PrinterDpm;
			// Resolution comes from the printer's horizontal DPI, 300 dpi / 25.4 = 11.811 → 11.81
			// dpm; the previous value is kept in nOriginalDpm first.
			PrinterDpm = Math.Round(oPrinterSettings.DefaultPageSettings.PrinterResolution.X / 25.4, 2);
			/// レイアウト作成時の解像度をプリンターの解像度に置き換える
			///印刷時は常に置き換える（レイアウトデータ作成時の解像度と同じ場合があるため、初回のみ置き換える様な仕様とする）
			if (bIsPrint && this.m_nLayoutOriginalDpm == 0.0)
			{
				// When printing, the layout's original DPM is set only if it has never been set,
				// and from the resolution held before this call. Reading the field rather than the
				// property avoids the getter latching the new value already stored above.
				LayoutOriginalDpm = nOriginalDpm;
			}
			//印刷データ作成時は現行の解像度を置き換える
			if (bIsPrint == false)
			{
				// Outside printing, the layout resolution follows the printer just chosen.
				LayoutOriginalDpm = PrinterDpm;
			}
			/// ドライバー設定
			if (bIsPrint == false && this.ColorPrinterSettings.DriverName != sDriverName)
			{
				// The driver name changes, and margins are recomputed, only outside printing.
				this.ColorPrinterSettings.DriverName = sDriverName;
				bChangedMargin = true;
			}
			/// 用紙情報
			if (this.ColorPrinterSettings.PaperKind != oPrinterSettings.DefaultPageSettings.PaperSize.RawKind)
			{
				// A different paper kind also triggers margin recomputation, but only outside
				// printing, since the flag is cleared when printing.
				this.ColorPrinterSettings.PaperKind = oPrinterSettings.DefaultPageSettings.PaperSize.RawKind;
				bChangedMargin = true;
			}

			// Decimal places for the mm size: 0 for standard papers, 1 for Custom. Width 827
			// hundredths gives 8.27 × 25.4 = 210.058, so 210 mm, or 210.1 mm for a custom paper.
			int curPlace = 0;
			if (oPrinterSettings.DefaultPageSettings.PaperSize.Kind == System.Drawing.Printing.PaperKind.Custom)
			{
				curPlace = 1;
			}

			decimal nWidth = (decimal)Math.Round(oPrinterSettings.DefaultPageSettings.PaperSize.Width / 100d * 25.4, curPlace);
			decimal nHeight = (decimal)Math.Round(oPrinterSettings.DefaultPageSettings.PaperSize.Height / 100d * 25.4, curPlace);
			// In landscape the printer's paper dimensions are swapped so SheetSettings holds the
			// sheet as laid out.
			this.SheetSettings.SheetWidth = oPrinterSettings.DefaultPageSettings.Landscape ? nHeight : nWidth;
			this.SheetSettings.SheetHeight = oPrinterSettings.DefaultPageSettings.Landscape ? nWidth : nHeight;
			// The paper source is copied on every call and does not affect the margin flag.
			this.ColorPrinterSettings.PaperSourceKind = oPrinterSettings.DefaultPageSettings.PaperSource.RawKind;
			/// 縦横情報
			bool bIsChangeLandscape = false;
			if (this.ColorPrinterSettings.LandScape != oPrinterSettings.DefaultPageSettings.Landscape)
			{
				this.ColorPrinterSettings.LandScape = oPrinterSettings.DefaultPageSettings.Landscape;
				bIsChangeLandscape = true;
			}
			/// プリンター
			if (bIsPrint == false)
			{
				// The selected printer becomes the model only outside printing.
				this.PrinterModel = oPrinterSettings.PrinterName;
			}

			//印刷時は余白変更無し
			if (bIsPrint == true) bChangedMargin = false;
			/// 過去の余白
			if (bChangedMargin == true)
			{
				// Margins are re-read from the printable area when the driver or paper kind
				// changed outside printing, with bottom and right rounded to 0.1 mm again. The
				// rotation that follows runs only when orientation itself changed, on whichever
				// margins are stored at that point.
				decimal nMarginTop, nMarginBottom, nMarginLeft, nMarginRight;
				this.GetMarginSize(oPrinterSettings.PrinterName, oPrinterSettings.DefaultPageSettings.PaperSize,
					out nMarginTop, out nMarginBottom, out nMarginLeft, out nMarginRight);
				this.PrintDetailSettings.MarginTop = nMarginTop;
				this.PrintDetailSettings.MarginLeft = nMarginLeft;
				this.PrintDetailSettings.MarginBottom = Math.Round(nMarginBottom, 1);
				this.PrintDetailSettings.MarginRight = Math.Round(nMarginRight, 1);
			}
			/// 縦横変更
			if (bIsChangeLandscape == true)
			{
				/// 余白を更新
				this.ChangedLandScape();
			}
		}

		/// <summary>
		/// 余白更新
		/// </summary>
		public void UpdateMargin()
		{
			/// プリンター設定情報
			System.Drawing.Printing.PrinterSettings oPrinterSettings = this.CreatePrinterModelSettings();
			// Built from the stored model and sheet, so the margins match the stored paper; an
			// invalid model leaves the margins untouched.
			if (oPrinterSettings.IsValid == false) return;

			/// 余白取得
			decimal nMarginTop, nMarginBottom, nMarginLeft, nMarginRight;
			this.GetMarginSize(this.PrinterModel, oPrinterSettings.DefaultPageSettings.PaperSize,
				out nMarginTop, out nMarginBottom, out nMarginLeft, out nMarginRight);
			this.PrintDetailSettings.MarginTop = nMarginTop;
			this.PrintDetailSettings.MarginLeft = nMarginLeft;
			this.PrintDetailSettings.MarginBottom = Math.Round(nMarginBottom, 1);
			this.PrintDetailSettings.MarginRight = Math.Round(nMarginRight, 1);
			// GetMarginSize never sets landscape on its printer settings, so its margins are for
			// portrait; in landscape they are rotated into the sheet's orientation.
			if (this.ColorPrinterSettings.LandScape == true)
			{
				/// 余白を更新
				this.ChangedLandScape();
			}
		}

		/// <summary>
		/// 複数面設定値を更新
		/// </summary>
		public void UpdateMultiple()
		{
			// Only multi-up layouts are recalculated.
			if (this.MultipleSettings.IsMultiple == false) return;
			decimal nSheetHeight = (decimal)Library.MmToDot(this.PrinterDpm, this.SheetSettings.SheetHeight);
			decimal nSheetWidth = (decimal)Library.MmToDot(this.PrinterDpm, this.SheetSettings.SheetWidth);
			// A zero-size sheet leaves the multi-up values as they are.
			if (nSheetHeight == 0) return;
			if (nSheetWidth == 0) return;
			/// カラープリンターの場合は余白サイズを考慮する
			if (this.DeviceType == EnumDeviceType.ColorPrinter)
			{
				// For color printers the area left for cells excludes all four margins, each
				// converted to dots at the same resolution.
				nSheetHeight = nSheetHeight - (decimal)Library.MmToDot(this.PrinterDpm, this.PrintDetailSettings.MarginTop) - (decimal)Library.MmToDot(this.PrinterDpm, this.PrintDetailSettings.MarginBottom);
				nSheetWidth = nSheetWidth - (decimal)Library.MmToDot(this.PrinterDpm, this.PrintDetailSettings.MarginLeft) - (decimal)Library.MmToDot(this.PrinterDpm, this.PrintDetailSettings.MarginRight);
			}
			if (this.MultipleSettings.Arrangement == EnumArrangement.Fit)
			{
				// Fit derives the vertical count from the available height and leaves the cell
				// sizes as they are.
				this.MultipleSettings.VerticalNumber = this.MultipleSettings.GetVerticalNumberAutoCalc((int)nSheetHeight);
			}
			else
			{
				// Other arrangements need non-zero counts. The cell height and width are computed,
				// then clamped between 1 dot and the available size: 800 available with 900
				// computed gives 800, and a computed 0 gives 1. The (int) casts drop any
				// fractional dot.
				if (this.MultipleSettings.VerticalNumber == 0) return;
				if (this.MultipleSettings.HorizontalNumber == 0) return;
				int nSheetH = this.MultipleSettings.GetSheetHeightAutoCalc((int)nSheetHeight);
				if (nSheetH < 1) nSheetH = 1;
				if ((decimal)nSheetH > nSheetHeight) nSheetH = (int)nSheetHeight;
				this.MultipleSettings.SheetHeight = nSheetH;
				int nSheetW = this.MultipleSettings.GetSheetWidthAutoCalc((int)nSheetWidth);
				if (nSheetW < 1) nSheetW = 1;
				if ((decimal)nSheetW > nSheetWidth) nSheetW = (int)nSheetWidth;
				this.MultipleSettings.SheetWidth = nSheetW;
			}
		}

		/// <summary>
		/// レイアウト設定情報を更新
		/// </summary>
		/// <param name="oDesignSettings"></param>
		public void UpdateLayoutOriginalSettings(DesignSettings oDesignSettings)
		{
			// Stores a deep copy, so later edits to the argument do not change the snapshot; a
			// null argument throws.
			this.m_oLayoutDesignSettings = oDesignSettings.Clone() as DesignSettings;
		}

		/// <summary>
		/// 用紙幅最小値を取得
		/// </summary>
		/// <param name="bContainColorMargin">カラープリンターの余白サイズを含めるか</param>
		/// <returns></returns>
		public decimal GetSheetWidthMin(bool bContainColorMargin)
		{
			// 0.1 mm is the floor, and also the result when the design is not multi-up.
			decimal nSheetWidth = 0.1m;
			if (this.MultipleSettings.IsMultiple == true)
			{
				if (this.MultipleSettings.Arrangement == EnumArrangement.Number)
				{
					// Number arrangement counts only the gaps between columns, each at least 1
					// dot: 4 columns with gap 0 give 3 × 1 = 3 dots. Margins are not added on this
					// path.
					nSheetWidth = Library.DotToMm(this.PrinterDpm, (decimal)(this.MultipleSettings.HorizontalNumber - 1) * Math.Max(1, this.MultipleSettings.GapWidth));
				}
				else
				{
					// Otherwise the width spans every cell and the gaps between them: 3 cells of
					// 100 dots with 10-dot gaps give 3 × 110 − 10 = 320 dots.
					decimal nDotWidth = (decimal)(this.MultipleSettings.HorizontalNumber * (this.MultipleSettings.SheetWidth + this.MultipleSettings.GapWidth) - this.MultipleSettings.GapWidth);
					nSheetWidth = Library.DotToMm(this.PrinterDpm, nDotWidth);
					/// カラープリンターの場合は、余白を含める
					if (bContainColorMargin == true && this.DeviceType == EnumDeviceType.ColorPrinter)
					{
						nSheetWidth += (this.PrintDetailSettings.MarginLeft + this.PrintDetailSettings.MarginRight);
					}
				}
			}
			if (nSheetWidth < 0.1m) nSheetWidth = 0.1m;
			// For color printers the minimum is capped at 1456 mm; the result is rounded to 0.1
			// mm.
			if (this.DeviceType == EnumDeviceType.ColorPrinter && nSheetWidth > 1456m) nSheetWidth = 1456.0m;
			return Math.Round(nSheetWidth, 1);
		}

		/// <summary>
		/// 用紙高さ最小値を取得
		/// </summary>
		/// <param name="bContainColorMargin">カラープリンターの余白サイズを含めるか</param>
		/// <returns></returns>
		public decimal GetSheetHeightMin(bool bContainColorMargin)
		{
			decimal nSheetHeight = 0.1m;
			if (this.MultipleSettings.IsMultiple == true)
			{
				if (this.MultipleSettings.Arrangement == EnumArrangement.Number)
				{
					// Number arrangement counts only the gaps between rows, each at least 1 dot.
					nSheetHeight = Library.DotToMm(this.PrinterDpm, (decimal)(this.MultipleSettings.VerticalNumber - 1) * Math.Max(1, this.MultipleSettings.GapHeight));
				}
				else
				{
					// Otherwise the single cell height MultipleSettings.SheetHeight is converted,
					// plus top and bottom margins for color printers when requested.
					decimal nDotHeight = (decimal)this.MultipleSettings.SheetHeight;
					nSheetHeight = Library.DotToMm(this.PrinterDpm, nDotHeight);
					/// カラープリンターの場合は、余白を含める
					if (bContainColorMargin == true && this.DeviceType == EnumDeviceType.ColorPrinter)
					{
						nSheetHeight += (this.PrintDetailSettings.MarginTop + this.PrintDetailSettings.MarginBottom);
					}
				}
			}
			if (nSheetHeight < 0.1m) nSheetHeight = 0.1m;
			if (this.DeviceType == EnumDeviceType.ColorPrinter && nSheetHeight > 1456m) nSheetHeight = 1456.0m;
			return Math.Round(nSheetHeight, 1);
		}

		/// <summary>
		/// 事前生成コマンド情報が有るかどうか
		/// </summary>
		public bool IsExistsPregeneratedCommands()
		{
			// True as soon as either side's object list reports pregenerated commands; null sides
			// or lists count as none.
			if (this.FrontSettings != null && this.FrontSettings.DesignObjects != null && this.FrontSettings.DesignObjects.IsExistsPregeneratedCommands() == true) return true;
			if (this.BackSettings != null && this.BackSettings.DesignObjects != null && this.BackSettings.DesignObjects.IsExistsPregeneratedCommands() == true) return true;
			return false;
		}

		/// <summary>
		/// 事前生成コマンド情報をクリア
		/// </summary>
		public void ClearPregeneratedCommands()
		{
			if (this.FrontSettings != null && this.FrontSettings.DesignObjects != null)
			{
				// Each side is cleared on its own; null sides or lists are skipped.
				this.FrontSettings.DesignObjects.ClearPregeneratedCommand();
			}
			if (this.BackSettings != null && this.BackSettings.DesignObjects != null)
			{
				this.BackSettings.DesignObjects.ClearPregeneratedCommand();
			}
		}

        /// <summary>
        /// 初期化開始時
        /// </summary>
        public void BeginInit()
        {
            // Only this pair sets IsBeginingInit, and none of the setters in this class check it,
            // so they keep notifying during init.
            this.IsBeginingInit = true;
        }

        /// <summary>
        /// 初期化終了時
        /// </summary>
        public void EndInit()
        {
            this.IsBeginingInit = false;
            // Leaving init raises one UpdateShape notification, so listeners can refresh
            // dimensions once after a batch of changes.
            this.UpdateShape();
        }

		/// <summary>
		/// 横置きの場合は、上下左右余白を入れ替える
		/// </summary>
		private void ChangedLandScape()
		{
			decimal nMarginTop = this.PrintDetailSettings.MarginTop;
			decimal nMarginBottom = this.PrintDetailSettings.MarginBottom;
			decimal nMarginLeft = this.PrintDetailSettings.MarginLeft;
			decimal nMarginRight = this.PrintDetailSettings.MarginRight;
			// Quarter-turn rotation with T=1, B=2, L=3, R=4: landscape gives T=3, B=4, L=2, R=1,
			// and the portrait branch turns that back into T=1, B=2, L=3, R=4.
			if (this.ColorPrinterSettings.LandScape == true)
			{
				this.PrintDetailSettings.MarginTop = nMarginLeft;
				this.PrintDetailSettings.MarginBottom = nMarginRight;
				this.PrintDetailSettings.MarginLeft = nMarginBottom;
				this.PrintDetailSettings.MarginRight = nMarginTop;
			}
			else
			{
				this.PrintDetailSettings.MarginTop = nMarginRight;
				this.PrintDetailSettings.MarginBottom = nMarginLeft;
				this.PrintDetailSettings.MarginLeft = nMarginTop;
				this.PrintDetailSettings.MarginRight = nMarginBottom;
			}
        }

		/// <summary>
		/// 寸法が変更になったことを通知
		/// </summary>
		private void UpdateShape()
		{
			// Raises the notification under the name UpdateShape, which no property carries, so
			// listeners treat it as a plain signal.
			this.NotifyPropertyChanged(PropertyName.UpdateShape);
		}
	}
}
