/*
 * Turns a layout and its print data into a paged on-screen preview, and keeps the preview settings
 * the hosting component exposes. CreatePreviewData writes a print file into a memory-mapped block,
 * runs the printer-command process in preview mode into a temporary folder, and parses that folder
 * into a PreviewDataParser. The parser holds the current page. UpdateDisplay turns that page into
 * PreviewWorkInfo records, loading the temporary layout files through a per-path cache, and hands
 * them to the Controller. Alignment, rotation, zoom and stretch are written to the Model, but
 * reach the Controller and View only while a preview is shown. CommonSettings is static and loaded
 * once under a lock shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using TELRIVIA.MLPreviewComponent.Settings;
using TELRIVIA.MLV5;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.Component;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.UI.View;
using TELRIVIA.MLV5.Common.Error;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.InputSetting;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Print.Data;
using LibFile = TELRIVIA.MLV5.Common.File.Library;

namespace TELRIVIA.MLPreviewComponent.Preview
{
    /// <summary>
    /// プレビュー画面Presenterクラス
    /// </summary>
    /// <remarks>
    /// MLPreviewComponentWPF の各メンバーの処理を行います。
    /// レイアウト読込 → 印刷ファイル作成 → 印字コマンド作成(プレビュー) → プレビューデータ解析 までのデータ処理と、
    /// Model・Controller・View による表示処理は別のメソッドに分けています(表示処理だけがWPFの型を使います)。
    /// View が null のときは表示処理を行いません(表示を持たない実行のため)。
    /// </remarks>
    internal class PreviewPresenter : ComponentControllerBase
    {
        #region 定数

        /// <summary>
        /// Fixed resource names and the printer resolution used by the design view models before
        /// any display settings exist.
        /// </summary>
        private class Const
        {
            /// <summary>共通設定情報の埋め込みリソース名</summary>
            public const string CommonSettingsResource = "CommonSettings.CommonSettings.bin";
            /// <summary>共通設定情報のローカライズ情報の埋め込みリソース名</summary>
            public const string CommonSettingsLanguageResource = "CommonSettings.CommonSettingsLanguage.xml";
            /// <summary>表示設定が無い間に使うプリンタ解像度[dpm](DesignSettings の既定値)</summary>
            public const double DefaultDpm = 8.0;
        }

        #endregion

        #region フィールド

        /// <summary>共通設定情報の読込みの排他用</summary>
        private static readonly object m_oCommonSettingsSync = new object();

        /// <summary>View(表示を持たない実行では null)</summary>
        private IPreviewView m_oPreviewView;
        /// <summary>Model</summary>
        private PreviewModel m_oPreviewModel;
        /// <summary>Controller</summary>
        private PreviewViewController m_oPreviewViewController;
        /// <summary>プリンタマネージャー</summary>
        private PrinterManager m_oPrinterManager;

        /// <summary>プロジェクトファイルのパス</summary>
        private string m_sSetting = string.Empty;
        /// <summary>プロジェクトファイルの設定</summary>
        private MLPreviewComponentSettings m_oSettings = new MLPreviewComponentSettings();
        /// <summary>印刷データフォーマット</summary>
        private PrnDataTypes m_ePrnDataType = PrnDataTypes.Tsv;
        /// <summary>プリンター名</summary>
        private string m_sPrinterCaption = string.Empty;
        /// <summary>配置</summary>
        private AlignmentSettings m_eAlignment = AlignmentSettings.mlprvAlignLeftTop;
        /// <summary>画面回転</summary>
        private RotationSettings m_eRotation = RotationSettings.mlprvRotation0;

        /// <summary>最後に行った出力(未出力は null)</summary>
        private OutputTypes? m_eLastOutputType = null;
        /// <summary>プレビュー用データフォルダ</summary>
        private string m_sPreviewDataFolder = null;
        /// <summary>プレビュー用データの解析結果(出力前・失敗時は null)</summary>
        private PreviewDataParser m_oPreviewDataParser = null;
        /// <summary>プレビュー用データの一時MLファイル(一時ファイルパス毎)</summary>
        private Dictionary<string, MLFile> m_oPreviewFiles = new Dictionary<string, MLFile>();
        /// <summary>プレビューを表示中か</summary>
        private bool m_bShown = false;
        /// <summary>表示中のレイアウトの回転(印字方向の角度)</summary>
        private int m_nLayoutRotation = 0;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// プレビュー画面Presenterクラスのインスタンスを初期化します
        /// </summary>
        /// <param name="oPreviewView">View</param>
        public PreviewPresenter(IPreviewView oPreviewView)
            : base(EnumComponentType.MLPreviewComponent)
        {
            // Stored before the display setup below, because InitializeView reads m_oPreviewView;
            // the printer manager is needed by both the data and display paths.
            m_oPreviewView = oPreviewView;
            m_oPrinterManager = LoadPrinterManager();
            // The lock is static, so when several instances are constructed at once only one loads
            // the shared CommonSettings and the others see the loaded value.
            lock (m_oCommonSettingsSync)
            {
                if (CommonSettings == null)
                {
                    CommonSettings = LoadCommonSettings(Const.CommonSettingsResource, Const.CommonSettingsLanguageResource);
                    // If loading returns null, CommonSettings stays null and the next constructed
                    // instance tries again; the function table is initialized only when settings
                    // exist.
                    if (CommonSettings != null)
                    {
                        // 計算式の関数を読み込む。読み込めない関数は計算式で使えないだけなので、例外は破棄する
                        try
                        {
                            // Runs once, together with the first successful settings load, because
                            // every later instance finds CommonSettings already set.
                            MLFunctions.Initialize(CommonSettings.FunctionInfos);
                        }
                        catch { }
                    }
                }
            }
            // Without a View, no Model or Controller is created, so the display members that use
            // m_oPreviewModel, m_oPreviewView or the Controller are only usable when a View was
            // given.
            if (m_oPreviewView != null)
            {
                InitializeView();
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 共通設定情報(埋め込みリソース)を取得します
        /// </summary>
        internal static CommonSettings CommonSettings { get; private set; }

        /// <summary>
        /// プロジェクトファイル(MLPreviewComponentSettings)のパスを取得または設定します
        /// </summary>
        public string Setting
        {
            get
            {
                return this.ConvertNullString(m_sSetting);
            }
            set
            {
                // An equal path returns early, so assigning the same path again does not reread
                // the file even if its contents changed.
                if (m_sSetting == value)
                {
                    return;
                }
                // A null or empty path falls through with these default settings, which resets the
                // component to defaults.
                MLPreviewComponentSettings oSettings = new MLPreviewComponentSettings();
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        using (FileStream oStream = new FileStream(value, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            oSettings = (MLPreviewComponentSettings)new XmlSerializer(typeof(MLPreviewComponentSettings)).Deserialize(oStream);
                        }
                    }
                    catch (Exception oErr)
                    {
                        // Any open or deserialize failure is wrapped here before the fields below
                        // are touched, so the previous settings and path stay in effect.
                        throw new ArgumentException("The value of Setting property is invalid.", "Setting", oErr);
                    }
                }
                // ガベージコレクトの設定は最初の設定だけが有効になる
                LibSystemResource.SetGcCollectForcedThreshold(oSettings.IsEnableGcCollectForced, oSettings.GcCollectForcedThreshold);
                // These system-wide switches are applied on every successful assignment, including
                // a reset to defaults.
                LibSystemResource.SetOnlyOnceGcCollect(oSettings.IsEnableOnlyOnceGcCollect);
                // Settings and path are stored only after the file was read, so the two always
                // describe the same file.
                m_oSettings = oSettings;
                m_sSetting = this.ConvertNullString(value);
            }
        }

        /// <summary>
        /// 印刷データフォーマットを取得または設定します
        /// </summary>
        public PrnDataTypes PrnDataType
        {
            get { return m_ePrnDataType; }
            set { m_ePrnDataType = value; }
        }

        /// <summary>
        /// プリンター名を取得または設定します
        /// </summary>
        public string PrinterCaption
        {
            get { return this.ConvertNullString(m_sPrinterCaption); }
            set { m_sPrinterCaption = this.ConvertNullString(value); }
        }

        /// <summary>
        /// ページ数を取得します
        /// </summary>
        public int PageCount
        {
            // 0 both before any output and after an output that produced no records, because the
            // parser is kept only when it has records.
            get { return (m_oPreviewDataParser != null) ? m_oPreviewDataParser.MaxPage : 0; }
        }

        /// <summary>
        /// 表示中のページ(1から)を取得または設定します
        /// </summary>
        public int Page
        {
            get
            {
                return (m_oPreviewDataParser != null) ? m_oPreviewDataParser.Page : 0;
            }
            set
            {
                // With no parsed data PageCount is 0, so every value is rejected here before the
                // null parser below is dereferenced.
                if (value < 1 || value > this.PageCount)
                {
                    throw new ArgumentOutOfRangeException(
                        "Page",
                        "The value of Page property is invalid.");
                }
                // Steps one page at a time, since the parser only moves by one; each loop also
                // stops if a move fails. For example, moving from page 5 to page 2 calls
                // MovePrevPage three times.
                while (m_oPreviewDataParser.Page > value && m_oPreviewDataParser.MovePrevPage())
                {
                }
                while (m_oPreviewDataParser.Page < value && m_oPreviewDataParser.MoveNextPage())
                {
                }
                // Redraws the page that was reached.
                this.UpdateDisplay();
            }
        }

        /// <summary>
        /// 配置を取得または設定します
        /// </summary>
        public AlignmentSettings Alignment
        {
            get
            {
                return m_eAlignment;
            }
            set
            {
                m_eAlignment = value;
                // UpdateAlignment writes to the Model, which exists only when a View was given;
                // without one, the value is only stored.
                if (m_oPreviewView != null)
                {
                    this.UpdateAlignment();
                }
            }
        }

        /// <summary>
        /// 画面回転を取得または設定します
        /// </summary>
        public RotationSettings Rotation
        {
            get
            {
                return m_eRotation;
            }
            set
            {
                m_eRotation = value;
                // The value is kept without a View, and UpdateRotation applies it once the View
                // exists.
                if (m_oPreviewView != null)
                {
                    this.UpdateRotation();
                }
            }
        }

        /// <summary>
        /// バージョンを取得します
        /// </summary>
        public string Version
        {
            // Reports the version of the assembly that contains this class.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        #endregion

        #region プロパティ(表示)

        /// <summary>
        /// 台紙の色を取得または設定します
        /// </summary>
        public Color MountColor
        {
            // The cast holds for values set through this class, because InitializeView and the
            // setter below both store a SolidColorBrush.
            get { return ((SolidColorBrush)m_oPreviewModel.MountColor).Color; }
            set { m_oPreviewModel.MountColor = new SolidColorBrush(value); }
        }

        /// <summary>
        /// 台紙の枠の色を取得または設定します
        /// </summary>
        public Color MountBorderColor
        {
            get { return ((SolidColorBrush)m_oPreviewModel.MountBorderColor).Color; }
            set { m_oPreviewModel.MountBorderColor = new SolidColorBrush(value); }
        }

        /// <summary>
        /// 印字範囲の枠(ロールマージン)を表示するかを取得または設定します
        /// </summary>
        public bool PrintAreaBorder
        {
            get { return m_oPreviewModel.IsPrintAreaBorder; }
            set { m_oPreviewModel.IsPrintAreaBorder = value; }
        }

        /// <summary>
        /// 表示の高さを取得します
        /// </summary>
        public double DisplayHeight
        {
            // Asks the View for its current size, so this needs a View.
            get { return m_oPreviewView.GetDisplaySize().Height; }
        }

        /// <summary>
        /// 表示の幅を取得します
        /// </summary>
        public double DisplayWidth
        {
            get { return m_oPreviewView.GetDisplaySize().Width; }
        }

        /// <summary>
        /// 倍率(%)を取得または設定します
        /// </summary>
        public double Zoom
        {
            get
            {
                return m_oPreviewModel.ZoomRatio;
            }
            set
            {
                m_oPreviewModel.ZoomRatio = value;
                // The ratio is always stored in the Model, but the Controller and View are updated
                // only while a preview is shown.
                if (m_bShown)
                {
                    m_oPreviewViewController.UpdateZoomRatio();
                    m_oPreviewViewController.UpdateArea();
                    m_oPreviewView.UpdateView();
                }
            }
        }

        /// <summary>
        /// 表示領域に合わせて拡大・縮小するかを取得または設定します
        /// </summary>
        public bool Stretch
        {
            get
            {
                return m_oPreviewModel.IsAutoZoom;
            }
            set
            {
                m_oPreviewModel.IsAutoZoom = value;
                // Unlike Zoom, this does not call UpdateZoomRatio; only the area is recalculated
                // before the View is redrawn.
                if (m_bShown)
                {
                    m_oPreviewViewController.UpdateArea();
                    m_oPreviewView.UpdateView();
                }
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// レイアウトをプレビューします
        /// </summary>
        /// <returns>0:成功 その他:エラーコード</returns>
        public int Output()
        {
            // Each public output method routes through the private Output, which records the type
            // so Refresh can repeat it.
            return this.Output(OutputTypes.Layout);
        }

        /// <summary>
        /// ヘッダ(印刷データの先頭)をプレビューします
        /// </summary>
        /// <returns>0:成功 その他:エラーコード</returns>
        public int OutputHeader()
        {
            return this.Output(OutputTypes.Header);
        }

        /// <summary>
        /// テール(印刷データの最後)をプレビューします
        /// </summary>
        /// <returns>0:成功 その他:エラーコード</returns>
        public int OutputTail()
        {
            return this.Output(OutputTypes.Tail);
        }

        /// <summary>
        /// 表示中のプレビューをData URI Scheme(Base64)で取得します
        /// </summary>
        /// <param name="Format">0:BMP 1:JPEG 2:PNG</param>
        /// <returns>Data URI Scheme。出力が無い場合は空文字</returns>
        public string ToDataURL(int Format)
        {
            // 表示中(m_bShown)は View がある
            if (!m_bShown)
            {
                // Nothing is shown, either because no output was made or because the last one
                // failed or had no records, so there is no image to render.
                return string.Empty;
            }
            return this.RenderDataURL(Format);
        }

        /// <summary>
        /// プレビューをクリアし、何も無い表示に戻します
        /// </summary>
        public void Clear()
        {
            // ClearPreviewData deletes the temporary folder and drops the parser, so UpdateDisplay
            // then hides the preview. m_eLastOutputType is kept, so a later Refresh still repeats
            // the last output.
            this.ClearPreviewData();
            this.UpdateDisplay();
        }

        /// <summary>
        /// 最後の出力(Output/OutputHeader/OutputTail)を現在の設定でやり直し、表示中のページを表示し直します
        /// </summary>
        public void Refresh()
        {
            // Without any earlier Output, OutputHeader or OutputTail there is nothing to repeat.
            if (!m_eLastOutputType.HasValue)
            {
                return;
            }
            // The page is read before Output runs, because CreatePreviewData discards the parser
            // that holds it.
            int nPage = this.Page;
            // The old page is restored only when the new output succeeded, the old page was above
            // 1, and that page still exists. For example, if page 3 was shown and the new output
            // has only 2 pages, the view stays as the new output shows it.
            if (this.Output(m_eLastOutputType.Value) == 0 && 1 < nPage && nPage <= this.PageCount)
            {
                // The Page setter steps the new parser forward and redraws the display a second
                // time.
                this.Page = nPage;
            }
        }

        /// <summary>
        /// 印刷データの入力項目(名前で指定)のデータを設定します
        /// </summary>
        /// <param name="Name">入力項目の名前</param>
        /// <param name="Data">データ</param>
        /// <returns>0:成功 その他:エラーコード</returns>
        public int SetPrnDataField(string Name, string Data)
        {
            // Uses the same layout lookup as CreatePreviewData, so a missing layout gives the same
            // error code in both places.
            MLFile oLayoutFile = this.GetLayoutFile();
            if (oLayoutFile == null)
            {
                return MLComponentErrorConverter.ConvertPrintError(ErrorItemFactory.Code.Print.PrintFile.W_NotFoundLayout);
            }

            // 入力項目の名前から印刷データの位置を求める
            int nIndex = -1;
            // Maps input objects to their positions in the print data record.
            PrintFieldInfos oPrintFieldInfos = PrintFieldInfos.Create(oLayoutFile.InputSettings.InputObjects);
            foreach (InputObject oObject in oLayoutFile.InputSettings.InputObjects)
            {
                // Only objects of the Input type are matched, and the name comparison is exact and
                // case-sensitive; the first match wins.
                if (oObject.InputObjectType == EnumInputObjectType.Input && oObject.Name == Name)
                {
                    nIndex = oPrintFieldInfos.GetFieldIndex(oObject.ObjectID);
                    break;
                }
            }
            // Covers both an unknown name and a matched object that has no position in the record.
            if (nIndex < 0)
            {
                return MLComponentErrorConverter.ConvertPrintError(MLComponentErrorConverter.Const.Error.FindLocalVariable);
            }

            // 印刷データを分割して置き換える
            PrnDataTypesBase ePrnDataType = (PrnDataTypesBase)m_ePrnDataType;
            string[] sFields = null;
            // Empty print data starts from an empty field list, and padding below creates the
            // fields.
            if (!string.IsNullOrEmpty(m_sPrnData))
            {
                // CSV goes through the delimited-text analyzer rather than a plain split. Prn
                // splits on spaces, and every other format splits on tabs.
                if (ePrnDataType == PrnDataTypesBase.Csv)
                {
                    this.AnalyzeDelimitedText(m_sPrnData, out sFields);
                }
                else
                {
                    sFields = m_sPrnData.Split((ePrnDataType == PrnDataTypesBase.Prn) ? ' ' : '\t');
                }
            }
            List<string> oFields = new List<string>(sFields ?? new string[0]);
            // Pads with empty fields up to the target position. For example, with 2 existing
            // fields and nIndex 4, three empty fields are added to make 5.
            while (oFields.Count <= nIndex)
            {
                oFields.Add(string.Empty);
            }
            oFields[nIndex] = this.ConvertNullString(Data);
            // The record is rebuilt in the same format it was split from and written back through
            // PrnData.
            this.PrnData = this.ArrayToString(oFields.ToArray(), ePrnDataType);
            return 0;
        }

        /// <summary>
        /// 表示中のページのプレビュー用の印刷情報を作成します
        /// </summary>
        /// <returns>プレビュー用の印刷情報。プレビュー用データが無い、または読めない場合はnull</returns>
        internal List<PreviewWorkInfo> GetPreviewWorkInfos()
        {
            // No output yet, or the last output failed or had no records.
            if (m_oPreviewDataParser == null)
            {
                return null;
            }
            // Returns the records of the parser's current page.
            List<string[]> oDatas = m_oPreviewDataParser.GetPreviewData();
            if (oDatas == null)
            {
                return null;
            }
            List<PreviewWorkInfo> oInfos = new List<PreviewWorkInfo>();
            foreach (string[] sFields in oDatas)
            {
                // RecordHead reads the layout and global file paths that the record refers to.
                RecordHead oRecordHead = new RecordHead(sFields);
                // Maps the layout path named in the record to its copy in the temporary preview
                // folder.
                PreviewFileRelation oLayoutRelation = m_oPreviewDataParser.GetTempFilePath(oRecordHead.LayoutFilePath);
                MLFile oLayout = (oLayoutRelation != null) ? this.LoadPreviewFile(oLayoutRelation.TempFilePath) : null;
                // If any record's layout is missing or unreadable, the whole page returns null,
                // and ShowPreview then hides the preview instead of showing part of it.
                if (oLayout == null)
                {
                    return null;
                }
                MLFile oGlobal = null;
                // The global file is optional: an empty path, an unmapped path or an unreadable
                // file each leave oGlobal null without failing the page.
                if (!string.IsNullOrEmpty(oRecordHead.GlobalFilePath))
                {
                    PreviewFileRelation oGlobalRelation = m_oPreviewDataParser.GetTempFilePath(oRecordHead.GlobalFilePath);
                    oGlobal = (oGlobalRelation != null) ? this.LoadPreviewFile(oGlobalRelation.TempFilePath) : null;
                }
                // oLayoutRelation is non-null here, because a null relation already returned above
                // through a null oLayout.
                oInfos.Add(new PreviewWorkInfo(sFields, oLayout, oGlobal, oLayoutRelation.BodyLayoutFilePath, oLayoutRelation.BodyLayoutCodePage));
            }
            return oInfos;
        }

        #endregion

        #region メソッド(データ処理)

        /// <summary>
        /// プレビュー用データを作成して表示します
        /// </summary>
        /// <param name="eOutputType">出力タイプ</param>
        /// <returns>0:成功 その他:エラーコード</returns>
        private int Output(OutputTypes eOutputType)
        {
            // Recorded before the attempt, so Refresh repeats even an output that failed.
            m_eLastOutputType = eOutputType;
            int nResult = this.CreatePreviewData(eOutputType);
            // Runs on failure too. The parser is then null, so the preview is hidden instead of
            // showing stale pages.
            this.UpdateDisplay();
            return nResult;
        }

        /// <summary>
        /// レイアウトと印刷データから、印刷ファイル・プレビュー用データを作成して解析します
        /// </summary>
        /// <param name="eOutputType">出力タイプ</param>
        /// <returns>0:成功 その他:エラーコード</returns>
        private int CreatePreviewData(OutputTypes eOutputType)
        {
            // Old data is cleared first, so any early return below leaves no earlier preview or
            // temporary folder behind.
            this.ClearPreviewData();

            MLFile oLayoutFile = this.GetLayoutFile();
            if (oLayoutFile == null)
            {
                return MLComponentErrorConverter.ConvertPrintError(ErrorItemFactory.Code.Print.PrintFile.W_NotFoundLayout);
            }
            // The printer is chosen by the printer model stored in the layout's design settings.
            TELRIVIA.MLV5.Common.Printer.Printer oPrinter = (m_oPrinterManager != null && m_oPrinterManager.Printers != null)
                ? m_oPrinterManager.Printers[oLayoutFile.DesignSettings.PrinterModel] : null;
            if (oPrinter == null)
            {
                return MLComponentErrorConverter.ConvertPrintError(ErrorItemFactory.Code.Print.PrintFile.E_InvalidPrinter);
            }

            // The block gets a random name and an initial size of BlockSize. It is passed by ref
            // to CreatePrintFile, and the finally block disposes whichever object the variable
            // holds at the end.
            MemoryMappedFile oPrintFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), MemoryMappedStreamController.BlockSize);
            try
            {
                // 印刷ファイル
                int nTotalQty;
                PrnDataTypesBase ePrnDataType = (PrnDataTypesBase)m_ePrnDataType;
                int nResult;
                // A layout output passes the print data as it is. Header and tail outputs pass it
                // as a one-element array together with the output type.
                if (eOutputType == OutputTypes.Layout)
                {
                    nResult = this.CreatePrintFile(ref oPrintFile, oLayoutFile, this.PrnData, ePrnDataType, false, out nTotalQty);
                }
                else
                {
                    nResult = this.CreatePrintFile(ref oPrintFile, oLayoutFile, new string[] { this.PrnData }, ePrnDataType, false, eOutputType, out nTotalQty);
                }
                if (nResult != 0)
                {
                    return nResult;
                }

                // プレビュー用データ
                string sPreviewDataFolder;
                // The preview command output is written into a new folder under the system
                // temporary path.
                if (!LibFile.CreateTempFolder(Path.GetTempPath(), out sPreviewDataFolder))
                {
                    return MLComponentErrorConverter.ConvertPrintError(ErrorItemFactory.Code.Print.Temp.E_CreateTempFolder);
                }
                // Stored as soon as the folder exists, so the next ClearPreviewData deletes it
                // even if a later step fails.
                m_sPreviewDataFolder = sPreviewDataFolder;
                PreviewDataFileInfo oPreviewDataFileInfo = new PreviewDataFileInfo(sPreviewDataFolder);

                // One timestamp serves as both the system and base date of this run, and is
                // recorded again below.
                DateTime dtNow = DateTime.Now;
                CreatePrinterCommandProc oProc = new CreatePrinterCommandProc(
                    null, m_sOpenLayout, oLayoutFile, string.Empty, null,
                    oPrintFile,
                    dtNow, dtNow, this.PrinterCaption, m_oPrinterManager, oPrinter,
                    false, string.Empty,
                    true, oPreviewDataFileInfo, true, true,
                    null, false, false, false, false,
                    0, 0, null, null, true);
                // The output type is passed as its integer value, so the print process knows
                // whether this is a layout, header or tail output.
                oProc.MLComponentPrintInfo = new MLComponentPrintInfo(
                    (int)eOutputType, 0, string.Empty, string.Empty, string.Empty, 0, 0, 0, false, false, this.HeaderTailSetting, 0,
                    this.LayoutNameCaption, this.TotalQtyCaption, this.GetPrintTaxRate(m_oSettings), 0, CommonSettings, string.Empty,
                    m_oSettings.AlternativeFont, m_oSettings.IsFileForwardCompatibleError, false,
                    m_oGlobalHeadTailFileInfos, m_oGlobalTableFileInfos, m_oGlobalCheckTableFileInfos);
                EnumResult eResult;
                try
                {
                    eResult = oProc.Run();
                }
                catch (Exception oErr)
                {
                    // The exception is kept in LastError and logged as a warning, and the caller
                    // gets an error code instead of an exception.
                    this.LastError = oErr;
                    EventLog.TryWriteEntry(this.LastError, System.Diagnostics.EventLogEntryType.Warning);
                    return MLComponentErrorConverter.ConvertPrintError(ErrorItemFactory.Code.Print.Preview.E_CreatePreviewDataFile);
                }
                // Recorded as soon as the process has run, even when its result below is not OK.
                this.LastPrintedSystemDateTime = dtNow;
                this.LastPrintedBaseDateTime = dtNow;
                if (eResult != EnumResult.OK)
                {
                    // A result code set by the process takes priority. Otherwise the last recorded
                    // print error is used, and if the list is empty a generic preview-data error
                    // is used.
                    if (oProc.MLComponentPrintInfo.Result != 0)
                    {
                        return oProc.MLComponentPrintInfo.Result;
                    }
                    // 最後に記録されたエラーが処理を止めたエラー
                    return MLComponentErrorConverter.ConvertPrintError(
                        (oProc.PrintErrorCorection.Count > 0) ? oProc.PrintErrorCorection[oProc.PrintErrorCorection.Count - 1] : ErrorItemFactory.Code.Print.Preview.E_CreatePreviewDataFile);
                }

                PreviewDataParser oParser = new PreviewDataParser(oPreviewDataFileInfo, m_oPrinterManager);
                // The files just written to the folder are parsed into pages and records.
                if (!oParser.Parse())
                {
                    return MLComponentErrorConverter.ConvertPrintError(ErrorItemFactory.Code.Print.Preview.E_CreatePreviewDataFile);
                }
                // 出力したレコードが無い場合(ヘッダの無いレイアウトのヘッダなど)は何も表示しない
                if (oParser.MaxCount > 0)
                {
                    // With zero records the parser is dropped and the method still returns 0, so
                    // an empty header or tail counts as success with nothing shown.
                    m_oPreviewDataParser = oParser;
                }
                return 0;
            }
            finally
            {
                // Runs on every path, including the early returns, so the print file lives only
                // for one creation.
                oPrintFile.Dispose();
            }
        }

        /// <summary>
        /// プレビュー用データを破棄します
        /// </summary>
        private void ClearPreviewData()
        {
            // Dropping the parser makes PageCount 0 and makes GetPreviewWorkInfos return null.
            m_oPreviewDataParser = null;
            // The cached files point into the folder that is deleted next, so they must not
            // outlive it.
            m_oPreviewFiles.Clear();
            if (!string.IsNullOrEmpty(m_sPreviewDataFolder))
            {
                // The path is cleared after deletion, so a second call does not delete it again.
                LibFile.DeleteFolder(m_sPreviewDataFolder);
                m_sPreviewDataFolder = null;
            }
        }

        /// <summary>
        /// プレビュー用データの一時MLファイルを読み込みます
        /// </summary>
        /// <param name="sTempFilePath">一時ファイルのパス</param>
        /// <returns>MLファイル。読めない場合はnull</returns>
        private MLFile LoadPreviewFile(string sTempFilePath)
        {
            MLFile oFile;
            // Files are cached per temporary path, so page changes reuse layouts already loaded
            // from the current folder.
            if (!m_oPreviewFiles.TryGetValue(sTempFilePath, out oFile))
            {
                string sError;
                oFile = LibFile.LoadMLFile(sTempFilePath, out sError);
                // A failed load is not cached, so the same path is tried again next time; the
                // error text is not used.
                if (oFile != null)
                {
                    m_oPreviewFiles.Add(sTempFilePath, oFile);
                }
            }
            return oFile;
        }

        /// <summary>
        /// 表示中のページを表示します(プレビュー用データが無い場合は何も表示しません)
        /// </summary>
        private void UpdateDisplay()
        {
            // 表示を持たない実行
            if (m_oPreviewView == null)
            {
                return;
            }
            // A null result from GetPreviewWorkInfos makes ShowPreview hide the preview.
            this.ShowPreview(this.GetPreviewWorkInfos());
        }

        #endregion

        #region メソッド(表示)

        /// <summary>
        /// Model と Controller を作成して View に設定します
        /// </summary>
        private void InitializeView()
        {
            // The Model is built fully before it is attached to the View and the Controller.
            PreviewModel oModel = new PreviewModel();
            // Front and back view models differ only in the first flag; both start at the default
            // resolution.
            oModel.FrontViewModel = new DesignViewModelBase(m_oPrinterManager, true, false, Const.DefaultDpm, null);
            oModel.BackViewModel = new DesignViewModelBase(m_oPrinterManager, false, false, Const.DefaultDpm, null);
            oModel.MountColor = new SolidColorBrush(Colors.White);
            oModel.MountBorderColor = new SolidColorBrush(Colors.Black);
            oModel.PrintAreaBorder = Brushes.LightGray;
            oModel.IsPrintAreaBorder = false;
            m_oPreviewModel = oModel;
            // Must run after m_oPreviewModel is set, because UpdateAlignment writes into it; this
            // also applies any alignment assigned earlier.
            this.UpdateAlignment();

            m_oPreviewView.MyData = oModel;
            // The Controller shares this Model with the View, so Model changes reach both.
            m_oPreviewViewController = new PreviewViewController(m_oPreviewView, oModel, m_oPrinterManager);
            // The preview starts hidden until the first output shows something.
            m_oPreviewView.UpdatePreviewVisible(false, false);
        }

        /// <summary>
        /// プレビューを表示します
        /// </summary>
        /// <param name="oPreviewWorkInfos">プレビュー用の印刷情報。nullまたは空なら表示を消します</param>
        private void ShowPreview(List<PreviewWorkInfo> oPreviewWorkInfos)
        {
            // m_bShown is reset so that later zoom, stretch and rotation changes do not push
            // updates to an empty view.
            if (oPreviewWorkInfos == null || oPreviewWorkInfos.Count == 0)
            {
                m_bShown = false;
                m_oPreviewView.UpdatePreviewVisible(false, false);
                return;
            }
            // The Controller builds the pages first, and the flag is set afterwards so later
            // setters know a preview exists.
            m_oPreviewViewController.ShowPreview(oPreviewWorkInfos);
            m_bShown = true;

            // レイアウトの表示回転を印字方向の角度にする(表示回転と印字方向は逆回り)
            switch (oPreviewWorkInfos[0].Layout.DesignSettings.FrontDisplaySettings.SheetRotation)
            {
                // Only the first record's layout decides the angle. For example, a sheet displayed
                // at Rotation90 gives a print-direction angle of 270.
                case EnumRotation.Rotation90:
                    m_nLayoutRotation = 270;
                    break;
                case EnumRotation.Rotation180:
                    m_nLayoutRotation = 180;
                    break;
                case EnumRotation.Rotation270:
                    m_nLayoutRotation = 90;
                    break;
                default:
                    m_nLayoutRotation = 0;
                    break;
            }
            // Shows the preview, with the back side when the Controller reports double-sided
            // printing.
            m_oPreviewView.UpdatePreviewVisible(true, m_oPreviewViewController.PrinterBothSide);
            // Runs after m_bShown is true, so the new layout angle is pushed to the Controller and
            // the View immediately.
            this.UpdateRotation();
        }

        /// <summary>
        /// 画面回転を表示に反映します
        /// </summary>
        private void UpdateRotation()
        {
            // The Controller is told both whether layout rotation is selected and the current
            // layout angle, whichever rotation is chosen.
            bool bIsLayoutRotation = (m_eRotation == RotationSettings.mlprvRotationLayout);
            m_oPreviewViewController.IsLayoutRotation = bIsLayoutRotation;
            m_oPreviewViewController.LayoutRotation = m_nLayoutRotation;
            // Maps each fixed rotation setting to its angle; any setting not listed gives 0.
            switch (m_eRotation)
            {
                case RotationSettings.mlprvRotation90:
                    m_oPreviewModel.Rotate = 90;
                    break;
                case RotationSettings.mlprvRotation180:
                    m_oPreviewModel.Rotate = 180;
                    break;
                case RotationSettings.mlprvRotation270:
                    m_oPreviewModel.Rotate = 270;
                    break;
                case RotationSettings.mlprvRotationLayout:
                    // Before any preview has been shown, m_nLayoutRotation is 0, so this gives 0
                    // until a layout is displayed.
                    m_oPreviewModel.Rotate = m_nLayoutRotation;
                    break;
                default:
                    m_oPreviewModel.Rotate = 0;
                    break;
            }
            // While nothing is shown, only the Model and Controller values change, and ShowPreview
            // applies them later.
            if (m_bShown)
            {
                m_oPreviewViewController.UpdateRotate();
                m_oPreviewViewController.UpdateArea();
                m_oPreviewView.UpdateView();
            }
        }

        /// <summary>
        /// 配置を Model に反映します(View は Model の変更で配置し直します)
        /// </summary>
        private void UpdateAlignment()
        {
            // The combined setting is split into a horizontal part and a vertical part; for
            // example, mlprvAlignCenterBottom gives Center and Bottom.
            switch (m_eAlignment)
            {
                case AlignmentSettings.mlprvAlignLeftTop:
                case AlignmentSettings.mlprvAlignLeftCenter:
                case AlignmentSettings.mlprvAlignLeftBottom:
                    m_oPreviewModel.HorizontalAlignment = HorizontalAlignment.Left;
                    break;
                case AlignmentSettings.mlprvAlignCenterTop:
                case AlignmentSettings.mlprvAlignCenterCenter:
                case AlignmentSettings.mlprvAlignCenterBottom:
                    m_oPreviewModel.HorizontalAlignment = HorizontalAlignment.Center;
                    break;
                default:
                    // Right alignments, and any value not listed above, fall to Right.
                    m_oPreviewModel.HorizontalAlignment = HorizontalAlignment.Right;
                    break;
            }
            switch (m_eAlignment)
            {
                case AlignmentSettings.mlprvAlignLeftTop:
                case AlignmentSettings.mlprvAlignCenterTop:
                case AlignmentSettings.mlprvAlignRightTop:
                    m_oPreviewModel.VerticalAlignment = VerticalAlignment.Top;
                    break;
                case AlignmentSettings.mlprvAlignLeftCenter:
                case AlignmentSettings.mlprvAlignCenterCenter:
                case AlignmentSettings.mlprvAlignRightCenter:
                    m_oPreviewModel.VerticalAlignment = VerticalAlignment.Center;
                    break;
                default:
                    // Bottom alignments, and any value not listed above, fall to Bottom.
                    m_oPreviewModel.VerticalAlignment = VerticalAlignment.Bottom;
                    break;
            }
        }

        /// <summary>
        /// 表示中のプレビューを画像にして Data URI Scheme で取得します
        /// </summary>
        /// <param name="nFormat">0:BMP 1:JPEG 2:PNG</param>
        /// <returns>Data URI Scheme</returns>
        private string RenderDataURL(int nFormat)
        {
            // Relies on the View being a WPF UIElement so that it can be measured and rendered.
            UIElement oElement = (UIElement)m_oPreviewView;
            Size oSize = m_oPreviewView.GetDisplaySize();
            // A size below 1 in either direction means the View has not been laid out, for example
            // when it is not on screen.
            if (oSize.Width < 1 || oSize.Height < 1)
            {
                // 画面に配置されていない場合は内容の大きさで配置する
                oElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // Lays the element out at its desired size so that it has a size to render at.
                oElement.Arrange(new Rect(oElement.DesiredSize));
                oSize = oElement.DesiredSize;
                // Even after layout there is nothing to render, so an empty string is returned, as
                // ToDataURL does when nothing is shown.
                if (oSize.Width < 1 || oSize.Height < 1)
                {
                    return string.Empty;
                }
            }
            // The size is rounded up to whole pixels at 96 dpi, so one pixel is one layout unit;
            // for example, a width of 300.4 gives 301 pixels.
            RenderTargetBitmap oBitmap = new RenderTargetBitmap(
                (int)Math.Ceiling(oSize.Width), (int)Math.Ceiling(oSize.Height), 96, 96, PixelFormats.Pbgra32);
            // 白地の上に描く(JPEG・BMPで透明部分が黒にならないように)
            DrawingVisual oBackground = new DrawingVisual();
            using (DrawingContext oContext = oBackground.RenderOpen())
            {
                oContext.DrawRectangle(Brushes.White, null, new Rect(oSize));
            }
            // The background is rendered first and the element on top, so the element covers the
            // white fill.
            oBitmap.Render(oBackground);
            oBitmap.Render(oElement);
            // The View encodes the bitmap in the requested format and builds the data URI.
            return m_oPreviewView.GetDataURL(nFormat, oBitmap);
        }

        #endregion
    }
}
