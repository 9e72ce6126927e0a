using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>帳票印刷用プリンタコマンドを作成処理</summary>
    public partial class CreatePrinterCommandProc
    {
        public EnumResult RealTimePreviewRun(string[] sPrintInputData, TELRIVIA.MLV5.Common.File.Data.MLFile oGlobalFile, ArrayOfMLFileInfo oGlobalTableFileInfos, ArrayOfMLFileInfo oGlobalCheckTableFileInfos, out string[] sDesignObjectData)
        {
            sDesignObjectData = null;
            try
            {
                // Init runs first because it resets the table caches; the caches passed in below
                // then replace those empty ones.
                Init(m_sLayoutPath, m_oLayoutFile);

                // Preview keeps the one-time GC enabled; ExecuteOnlyOnceGcCollect runs it after
                // the records are built.
                LibSystemResource.IsRunOnlyOnceGcCollect = false;//不要なガベージコレクションを行わない。リアルタイムプレビューで使用したガベージコレクションを有効にする。

                if (oGlobalTableFileInfos != null)
                {
                    m_oGlobalTableFileInfos = oGlobalTableFileInfos;
                }

                if (oGlobalCheckTableFileInfos != null)
                {
                    m_oGlobalCheckTableFileInfos = oGlobalCheckTableFileInfos;
                }

                m_bRealTimePreview = true;
                m_oGlobalFile = oGlobalFile;
                // The global path is taken from the layout's setting rather than by loading the
                // global file. The caller supplies the global file object, and the path is still
                // needed to resolve table paths.
                m_sGlobalPath = m_oLayoutFile.DesignSettings.GlobalInformationFile;

                if (!Path.IsPathRooted(m_sGlobalPath))
                {
                    m_sGlobalPath = LibString.GetRootedPathFromBasePath(m_sLayoutPath, m_sGlobalPath);
                }

                // Print settings must be built before the font and variable updates, because the
                // error settings are disabled here for preview.
                SetPrnPropObject();

                if (!UpdateMLFileSettings())
                {
                    return EnumResult.Error;
                }

                UpdateColorDesignSettings();

                if (CheckMultipleSheetSettings() != EnumResult.OK)
                {
                    return EnumResult.Error;
                }

                //------------------------------------------
                //値を置き換える対象の変数情報[文字列]を作成する
                //------------------------------------------
                m_oTargetVariableInfos = TargetVariableInfos.Create(m_oLayoutFile, m_oGlobalFile, m_oHeadFile, m_oTailFile);

                //--------------------------
                //変数リストに初期値を設定
                //--------------------------
                this.InitVariable(TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Local, m_oLayoutFile.Variables);
                if (m_oGlobalFile != null)
                {
                    this.InitVariable(TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global, m_oGlobalFile.Variables);
                }

                //-----------------------------
                //印刷データからシーケンス情報を作成
                //-----------------------------
                var varPrintInputFileHead = new PrintInputFileHead(sPrintInputData);

                //------------
                //変数情報
                //------------
                string[] sVariableData = this.CreateVariableData(1, varPrintInputFileHead, sPrintInputData).ToArray();

                //------------
                //配列情報
                //------------
                InitVariableJudgeSequenceValue(Common.Print.EnumPrintVariableReference.Layout, sVariableData);
                if (m_oGlobalFile != null)
                {
                    InitVariableJudgeSequenceValue(Common.Print.EnumPrintVariableReference.Global, sVariableData);
                }

                sVariableData = this.CreateVariableData(1, varPrintInputFileHead, sPrintInputData).ToArray();

                //--------------------------------
                // 入力項目の情報を入力文字列に置き換え
                //--------------------------------
                if (!EditItemData(ref sVariableData))
                {
                    return EnumResult.Error;
                }

                //--------------------------------
                //デザインオブジェクトリストの情報をセット
                //--------------------------------
                PrintReadyDesignObject();

                //---------------------
                //ヘッダファイル情報を取得
                //---------------------
                var varRecordHead = new RecordHead(sVariableData);

                //---------------------------------
                //デザインオブジェクトレコードリストを作成
                //----------------------------------
                List<string> oDesignObjectRecords;
                if (!CreateDesignObjectRecord(0, m_oLayoutFile, sVariableData, varRecordHead, out oDesignObjectRecords))
                {
                    return EnumResult.Error;
                }

                sDesignObjectData = oDesignObjectRecords.ToArray();

                LibSystemResource.ExecuteOnlyOnceGcCollect();

                return EnumResult.OK;
            }
            catch (Exception ex)
            {
                //例外発生時は、例外文をログに出力する
                PutExceptionLog(ex);
            }
            finally
            {
                // Whatever the outcome, the mapped file of the current run is released here so
                // that the next preview starts without one.
                if (m_oCurrentMappedFile != null)
                {
                    m_oCurrentMappedFile.Dispose();
                    m_oCurrentMappedFile = null;
                }
            }

            return EnumResult.Error;
        }

        public EnumResult RunFixedData(string sMLFilePath, int nLayoutType, TELRIVIA.MLV5.Common.File.Data.MLFile oMLFile)
        {
            try
            {
                // This flag is reset in finally so that a failure or exception does not leave
                // later normal runs in pre-generation mode.
                m_bIsGenerateFixedDataCommands = true;

                // SetMLFile must run before Init and SetPrnPropObject, because those read
                // m_oLayoutFile. An nLayoutType outside 0..2 throws here.
                this.SetMLFile(nLayoutType, oMLFile);

                this.Init(sMLFilePath, oMLFile);

                this.SetPrnPropObject();

                this.PrintReadyDesignObject();

                //--------------------------------
                //デザインオブジェクトレコードリストを作成
                //--------------------------------
                var oVariableHead = new RecordHead(1);
                List<string> oDesignObjectRecords;
                if (!this.CreateDesignObjectRecord(nLayoutType, oMLFile, new string[] { }, oVariableHead, out oDesignObjectRecords))
                {
                    return EnumResult.Error;
                }
                var oDesignObjectRecordsArray = oDesignObjectRecords.ToArray();

                const TELRIVIA.MLV5.Common.Design.EnumSendTiming eSendTiming = TELRIVIA.MLV5.Common.Design.EnumSendTiming.Data;

                //シーケンスプリンタ情報を設定
                var oSequencePrinterInfos = new List<SequencePrinterInfo>();

                var oBodyCommandBuilder = new BodyCommandBuilder(this.m_sLayoutName, oMLFile, this.m_oPrinter, this.m_oPrintOperationSettings, oSequencePrinterInfos);
                oBodyCommandBuilder.IsPregenerate = true;

                //バックデザインシーケンス制御
                var bIsBackDesignSequence = this.HasBackDesign(oMLFile);

                //表面を印刷
                var eLayoutSide = bIsBackDesignSequence
                    ? EnumBaseCommandType.BackSide | EnumBaseCommandType.FrontSide
                    : EnumBaseCommandType.FrontSide;

                if (!this.BuildBodyCommands(nLayoutType, oDesignObjectRecordsArray, eLayoutSide, eSendTiming, ref oBodyCommandBuilder))
                {
                    return EnumResult.Error;
                }

                //バックデザインのデータが有る場合は、バックデザインの印刷を行う
                if (bIsBackDesignSequence)
                {
                    eLayoutSide = EnumBaseCommandType.BackSide;

                    if (!this.BuildBodyCommands(nLayoutType, oDesignObjectRecordsArray, eLayoutSide, eSendTiming, ref oBodyCommandBuilder))
                    {
                        return EnumResult.Error;
                    }
                }

                return EnumResult.OK;
            }
            finally
            {
                m_bIsGenerateFixedDataCommands = false;
            }
        }

        #region Init

        /// <summary>
        /// MLFileへの参照を設定
        /// </summary>
        /// <param name="nLayoutType">帳票レイアウト種別　フォーム=0 ヘッダー=1 テールファイル=2 </param>
        /// <param name="oMLFile">帳票ファイル</param>
        private void SetMLFile(int nLayoutType, TELRIVIA.MLV5.Common.File.Data.MLFile oMLFile)
        {
            // 0 is the main layout, 1 the header and 2 the tail. Any other value is a programming
            // error and throws.
            switch (nLayoutType)
            {
                case StaticConst.LayoutType.Main://メインレイアウト(.FDL)データ
                    this.m_oLayoutFile = oMLFile; break;
                case StaticConst.LayoutType.Head://ヘッダレイアウト(.FDLH)
                    this.m_oHeadFile = oMLFile; break;
                case StaticConst.LayoutType.Tail://テールレイアウト(.FDLT)
                    this.m_oTailFile = oMLFile; break;
                default:
                    throw new InvalidOperationException();
            }

        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="sMLFilePath"></param>
        /// <param name="oMLFile"></param>
        private void Init(string sMLFilePath, TELRIVIA.MLV5.Common.File.Data.MLFile oMLFile)
        {
            m_oMLEncoding = new MLEncoding(oMLFile.CodePageName);
            m_oPrinterEncoding = new MLEncoding(m_oPrinter.BasicInfo.Codepage);
            m_oMLEdit = new MLEdit(oMLFile.CodePageName);
            m_oMLCheck = new MLCheck(oMLFile.CodePageName);

            m_sLayoutName = Path.GetFileNameWithoutExtension(sMLFilePath);

            this.m_oGlobalTableFileInfos = new ArrayOfMLFileInfo();
            this.m_oGlobalCheckTableFileInfos = new ArrayOfMLFileInfo();

            // Print field information exists only for form files; header and tail skip it.
            if (oMLFile.FileType != TELRIVIA.MLV5.EnumFileType.Layout)
            {
                return;
            }

            m_oPrintFieldInfos = PrintFieldInfos.Create(oMLFile.InputSettings.InputObjects);
        }

        /// <summary>印刷設定のオブジェクトをセットする</summary>
        private void SetPrnPropObject()
        {
            if (m_oLayoutFile != null)
            {
                // The settings are cloned so that the overrides below never change the layout file
                // itself.
                m_oPrintOperationSettings = m_oLayoutFile.InputSettings.PrintOperationSettings.Clone() as Input.Data.PrintOperationSettings;
            }
            else
            {
                // Without a main layout, defaults are used and none of the overrides below apply.
                m_oPrintOperationSettings = new Input.Data.PrintOperationSettings();
                return;
            }

            // カット印刷を利用しない場合は、エジェクション Cut のみになる。
            m_bIsEjectionCut = m_oPrintOperationSettings.OtherSettings.IsEjectionCut;

            //グローバル情報ファイルのシーケンス番号を共有して印刷するかのフラグ
            m_bIsGlobalSequenceShare = false;


            //１層目のソートデータファイルがあった場合は、そのPrintDataUnitを利用する（オペレーション設定情報 印刷データ単位）
            if (m_oSortFile != null)
            {
                // The first-layer sort file's print settings take priority over those of the
                // layout.
                m_oPrintOperationSettings.PrintSettings.SortingMarkCutType = m_oSortFile.InputSettings.PrintOperationSettings.PrintSettings.SortingMarkCutType;
                //印刷枚数
                m_oPrintOperationSettings.PrintSettings.PrintNumber = m_oSortFile.InputSettings.PrintOperationSettings.PrintSettings.PrintNumber;
                m_oPrintOperationSettings.PrintSettings.PrintDataType = m_oSortFile.InputSettings.PrintOperationSettings.PrintSettings.PrintDataType;
                m_oPrintOperationSettings.PrintSettings.PrintDataUnit = m_oSortFile.InputSettings.PrintOperationSettings.PrintSettings.PrintDataUnit;
                m_oPrintOperationSettings.PrintSettings.DividePrintJob = m_oSortFile.InputSettings.PrintOperationSettings.PrintSettings.DividePrintJob;
                m_oPrintOperationSettings.ErrorSettings = m_oSortFile.InputSettings.PrintOperationSettings.ErrorSettings.Clone() as Input.Data.ErrorSettings;
                //シーケンス Cut-Index Datafile, Normalの挙動が忠実に反映されていない事に対する対応
                m_oPrintOperationSettings.OtherSettings.IsSequenceHistory = m_oSortFile.InputSettings.PrintOperationSettings.OtherSettings.IsSequenceHistory;
                //印刷設定・印刷データ単位の設定内容がポップアップ画面と印刷PROCで異なる
                if(m_oSortFile.InputSettings.PrintOperationSettings.OtherSettings.IsLastLayoutEjectionCut)
                {
                    // With last-layout ejection cut, only the final page file ejects.
                    if (m_bFinalPageFile)
                    m_bIsEjectionCut = true;
                    else
                    m_bIsEjectionCut = false;
                }
                //グローバル情報ファイルのシーケンス番号を共有して印刷するかのフラグ
                m_bIsGlobalSequenceShare = m_oSortFile.InputSettings.PrintOperationSettings.OtherSettings.IsGlobalSequenceShare;
            }

            // Preset data decides global sequence sharing, even over the sort file.
            if (PrintPresetData != null)
            {
                m_bIsGlobalSequenceShare = PrintPresetData.IsGlobalSequenceShare;
            }

            //多層印刷オブジェクトを使用しているときは、セーフティー・検証カットは使用しない
            if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple == true)
            {
                if (this.m_oPrintOperationSettings.CanMultiple() == false)
                {
                    m_oPrintOperationSettings.PrintSettings.SortingMarkCutType = Input.EnumSortingMarkCutType.Printer;
                }

                if (this.m_oPrintOperationSettings.HeaderTailSettings.HasHeaderOutput == true && m_oPrintOperationSettings.HeaderTailSettings.HeaderOutputTiming == Input.EnumHeaderOutputTiming.SortingCut)
                {
                    m_oPrintOperationSettings.HeaderTailSettings.HeaderOutputTiming = Input.EnumHeaderOutputTiming.Operation;
                }

                if (this.m_oPrintOperationSettings.HeaderTailSettings.HasTailOutput == true && m_oPrintOperationSettings.HeaderTailSettings.TailOutputTiming == Input.EnumTailOutputTiming.SortingCut)
                {
                    m_oPrintOperationSettings.HeaderTailSettings.TailOutputTiming = Input.EnumTailOutputTiming.Operation;
                }
            }

            //MLComponentの場合
            if (IsMLComponent)
            {
                //フォームオーバーレイを利用する
                if (m_oMLComponentPrintInfo.FormoverlayType == MLComponentFormoverlayTypes.Auto)
                {
                    m_oPrintOperationSettings.OtherSettings.IsFormOverlay = true;
                }

                // MultiCut: -1 means printer behavior, 0 means off, -2 keeps the value from the
                // input data, and a positive value is a sorter-cut page count. For example, 50
                // cuts every 50 sheets.
                switch (MLComponentPrintInfo.MultiCut)
                {
                    case -1://プリンター動作で採用
                        m_oPrintOperationSettings.PrintSettings.SortingMarkCutType = Input.EnumSortingMarkCutType.Printer;
                        break;
                    case 0://オフ : 現行機能の移行カット/ソータカットのオフと同様の動作
                        // With MultiCut 0, ejection defaults apply when EjectCut is set or OutCut
                        // is not 2. Otherwise printer behavior is used.
                        m_oPrintOperationSettings.PrintSettings.SortingMarkCutType =
                            MLComponentPrintInfo.EjectCut || MLComponentPrintInfo.OutCut != 2
                                ? Input.EnumSortingMarkCutType.EjectDefault : Input.EnumSortingMarkCutType.Printer;
                        break;
                    case -2://入力データの指定
                        break;
                    default://指定された印刷枚数でソータカットロジックを動作させる
                        m_oPrintOperationSettings.PrintSettings.SortingMarkCutType = Input.EnumSortingMarkCutType.PrintNumber;
                        m_oPrintOperationSettings.PrintSettings.PrintNumber = MLComponentPrintInfo.MultiCut;
                        break;
                }

                //0-テンキー制御「移行カット」以外（「無制御」指定では機能を縮退してPREPOST無し） (0:除外するが必要／1:除外が不要)
                if (MLComponentPrintInfo.MultiCut >= 0)
                {
                    // This simplifies to EjectCut || OutCut == 1.
                    m_bIsEjectionCut =
                        (!MLComponentPrintInfo.EjectCut && MLComponentPrintInfo.OutCut == 1)
                        || MLComponentPrintInfo.EjectCut;
                }
                else if (MLComponentPrintInfo.MultiCut==-1)
                {
                    //プリンター動作で採用
                    //移行カットは禁止
                    m_bIsEjectionCut = false;
                }
            }


            //プレビューでは、Windowsエラー発生は想定しないので、一律無効にする
            if (m_bRealTimePreview)
            {
                m_oPrintOperationSettings.ErrorSettings.AllDisabled();
            }

            //カラーデザインは、ソータカットをプリンター動作に上書き 20160829
            if (m_oLayoutFile.DesignSettings.DeviceType == TELRIVIA.MLV5.Common.Design.EnumDeviceType.ColorPrinter)
            {
                m_oPrintOperationSettings.PrintSettings.SortingMarkCutType = Input.EnumSortingMarkCutType.Printer;
            }

            //MLComponentの場合
            if (IsMLComponent)
            {
                //分割印刷ジョブ設定は適用しない
                switch (m_oPrintOperationSettings.PrintSettings.DividePrintJob)
                {
                    case Input.EnumDividePrintJob.Row://横
                        m_oPrintOperationSettings.PrintSettings.DividePrintJob = Input.EnumDividePrintJob.Disable;
                        break;
                }
            }
        }

        #endregion // Init

        #region File Load/Save

        /// <summary>
        /// ヘッダレイアウトファイルオープン
        /// </summary>
        /// <returns></returns>
        private bool LoadHeadFile()
        {
            System.IO.FileStream oHeadStream = null;
            try
            {
                //ヘッダレイアウトデータ印刷
                if (m_oPrintOperationSettings.HeaderTailSettings.HasHeaderOutput == true)
                {
                    bool bLoaded = false;
                    string sHeadPath = m_oPrintOperationSettings.HeaderTailSettings.HeaderFileName;
                    if (!Path.IsPathRooted(sHeadPath))
                    {
                        sHeadPath = LibString.GetRootedPathFromBasePath(m_sLayoutPath, sHeadPath);
                    }

                    //高速生成用ファイル情報取得
                    if (MLComponentPrintInfo != null &&
                        MLComponentPrintInfo.GlobalHeadTailFileInfos != null)
                    {
                        MLFileInfo oMLFileInfo = MLComponentPrintInfo.GlobalHeadTailFileInfos.GetAndValidateMLFileInfo(sHeadPath);
                        if (oMLFileInfo != null)
                        {
                            m_sHeadPath = sHeadPath;
                            m_oHeadFile = oMLFileInfo.MLFile;
                            bLoaded = true;
                        }
                    }


                    string sError;
                    if (!bLoaded && !LoadMLFile(sHeadPath, TELRIVIA.MLV5.Common.File.EnumOpenMode.Refer, false, out oHeadStream, out m_oHeadFile, out sError))
                    {
                        SetMLComponentResult(810);

                        ShowError("Err03010001", new object[] { sHeadPath });

                        return false;
                    }

                    if (TELRIVIA.MLV5.Common.File.Data.MLFile.ApplicationFileVersion < m_oHeadFile.FileVersion)
                    {
                        if (MLComponentPrintInfo != null && MLComponentPrintInfo.IsFileForwardCompatibleError)
                        {
                            ShowError("Cmp00000063");
                            return false;
                        }
                    }

                    //高速生成用ファイル情報設定
                    if (MLComponentPrintInfo != null &&
                        MLComponentPrintInfo.GlobalHeadTailFileInfos != null)
                    {
                        // Re-adds the entry even when it was just taken from this cache.
                        MLComponentPrintInfo.GlobalHeadTailFileInfos.Add(new MLFileInfo(sHeadPath, m_oHeadFile, null));
                    }

                    // The header must target the same device type as the main layout, or its
                    // commands would not fit the printer.
                    if (m_oLayoutFile.DesignSettings.DeviceType != m_oHeadFile.DesignSettings.DeviceType)
                    {
                        ShowError("Err03010101", new object[] { sHeadPath });
                        return false;
                    }

                    m_sHeadPath = sHeadPath;
                }

                return true;
            }
            finally
            {
                if (oHeadStream != null)
                {
                    TELRIVIA.MLV5.Common.File.Library.CloseMLFile(oHeadStream);
                }
            }
        }

        /// <summary>
        /// テールレイアウトファイルオープン
        /// </summary>
        /// <returns></returns>
        private bool LoadTailFile()
        {
            System.IO.FileStream oTailStream = null;
            try
            {
                //テールレイアウトデータ印刷
                if (m_oPrintOperationSettings.HeaderTailSettings.HasTailOutput == true)
                {
                    bool bLoaded = false;
                    string sTailPath = m_oPrintOperationSettings.HeaderTailSettings.TailFileName;
                    if (!Path.IsPathRooted(sTailPath))
                    {
                        sTailPath = LibString.GetRootedPathFromBasePath(m_sLayoutPath, sTailPath);
                    }

                    //高速生成用ファイル情報取得
                    if (MLComponentPrintInfo != null &&
                        MLComponentPrintInfo.GlobalHeadTailFileInfos != null)
                    {
                        MLFileInfo oMLFileInfo = MLComponentPrintInfo.GlobalHeadTailFileInfos.GetAndValidateMLFileInfo(sTailPath);
                        if (oMLFileInfo != null)
                        {
                            m_sTailPath = sTailPath;
                            m_oTailFile = oMLFileInfo.MLFile;
                            bLoaded = true;
                        }
                    }

                    string sError;
                    if (!bLoaded && !LoadMLFile(sTailPath, TELRIVIA.MLV5.Common.File.EnumOpenMode.Refer, false, out oTailStream, out m_oTailFile, out sError))
                    {
                        SetMLComponentResult(811);

                        ShowError("Err03020001", new object[] { sTailPath });

                        return false;
                    }

                    if (TELRIVIA.MLV5.Common.File.Data.MLFile.ApplicationFileVersion < m_oTailFile.FileVersion)
                    {
                        if (MLComponentPrintInfo != null && MLComponentPrintInfo.IsFileForwardCompatibleError)
                        {
                            ShowError("Cmp00000064");
                            return false;
                        }
                    }

                    //高速生成用ファイル情報設定
                    if (MLComponentPrintInfo != null &&
                        MLComponentPrintInfo.GlobalHeadTailFileInfos != null)
                    {
                        MLComponentPrintInfo.GlobalHeadTailFileInfos.Add(new MLFileInfo(sTailPath, m_oTailFile, null));
                    }

                    // The tail must target the same device type as the main layout.
                    if (m_oLayoutFile.DesignSettings.DeviceType != m_oTailFile.DesignSettings.DeviceType)
                    {
                        ShowError("Err03020101", new object[] { sTailPath });
                        return false;
                    }

                    m_sTailPath = sTailPath;
                }

                return true;
            }
            finally
            {
                if (oTailStream != null)
                {
                    TELRIVIA.MLV5.Common.File.Library.CloseMLFile(oTailStream);
                }
            }
        }


        /// <summary>MLファイルを読み込みます</summary>
        /// <param name="sFilePath">MLファイルのパス</param>
        /// <param name="eOpenMode">オープンモード</param>
        /// <param name="oFileStream">FileStream</param>
        /// <param name="oGlobalFile">MLファイル</param>
        /// <param name="sError">エラーメッセージ</param>
        /// <param name="bTryReferMode">完全読み取り専用で開く試みをする事への許可（以前はした方がよいと思われていたが権限管理を行うと返って参照モードにしない方が遅くなることが判明しました)</param>
        /// <returns>true=正常終了</returns>
        private bool LoadMLFile(string sFilePath, TELRIVIA.MLV5.Common.File.EnumOpenMode eOpenMode
            , bool bTryReferMode, out System.IO.FileStream oFileStream, out TELRIVIA.MLV5.Common.File.Data.MLFile oGlobalFile, out string sError)
        {
            bool bResult = false;

            oFileStream = null;
            oGlobalFile = null;
            sError = string.Empty;

            try
            {
                // A missing file is reported only as false, with sError left empty. Callers show
                // their own path-specific error.
                if (System.IO.File.Exists(sFilePath) == false)
                {
                    return false;
                }

                //ストリームを開く
                oFileStream = TELRIVIA.MLV5.Common.File.Library.OpenMLFile(sFilePath, eOpenMode, bTryReferMode, out sError);

                //MLファイルをロード
                oGlobalFile = TELRIVIA.MLV5.Common.File.Library.LoadMLFile(oFileStream, out sError);

                if (oGlobalFile == null)
                {
                    return false;
                }

                bResult = true;
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                //アクセス権限のない警告の場合手動でファイルを参照モードで再オープンする 201508
                oFileStream = TELRIVIA.MLV5.Common.File.Library.OpenMLFile(sFilePath, TELRIVIA.MLV5.Common.File.EnumOpenMode.Refer, out sError);
                oGlobalFile = TELRIVIA.MLV5.Common.File.Library.LoadMLFile(oFileStream, out sError);
                if (oGlobalFile == null)
                {
                    return false;
                }
                bResult = true;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // The stream stays open on success and the caller owns it. Head, tail and table
                // loaders close it in their finally blocks; the global loader keeps it for saving
                // sequences.
                if (!bResult)
                {
                    if (oFileStream != null)
                    {
                        TELRIVIA.MLV5.Common.File.Library.CloseMLFile(oFileStream);
                    }
                }
            }
        }


        /// <summary>
        /// グローバルレイアウトファイルオープン
        /// </summary>
        /// <returns></returns>
        private bool LoadGlobalFile()
        {
            // A global file is needed only if the layout, header or tail uses a global object.
            // Otherwise nothing is loaded and m_oGlobalFile stays as it was.
            if (!m_oLayoutFile.HasGlobalObject() &&
                    (m_oHeadFile == null || !m_oHeadFile.HasGlobalObject()) &&
                    (m_oTailFile == null || !m_oTailFile.HasGlobalObject()))
            {
                return true;
            }

            string sGlobalPath = m_oLayoutFile.DesignSettings.GlobalInformationFile;
            if (string.IsNullOrEmpty(m_oLayoutFile.DesignSettings.GlobalInformationFile))
            {
                ShowError("Err04010101");
                return false;
            }

            if (!Path.IsPathRooted(sGlobalPath))
            {
                sGlobalPath = LibString.GetRootedPathFromBasePath(m_sLayoutPath, sGlobalPath);
            }

            //ヘッダの参照パスチェック
            if (m_oHeadFile != null && m_oHeadFile.HasGlobalObject())
            {
                string sHeadGlobalPath = m_oHeadFile.DesignSettings.GlobalInformationFile;
                if (!Path.IsPathRooted(sHeadGlobalPath))
                {
                    sHeadGlobalPath = LibString.GetRootedPathFromBasePath(m_sHeadPath, sHeadGlobalPath);
                }
                if (!TELRIVIA.MLV5.Common.File.Library.EqualsFilePath(sGlobalPath, sHeadGlobalPath))
                {
                    ShowError("Err04010102");
                    return false;
                }
            }

            //テールの参照パスチェック
            if (m_oTailFile != null && m_oTailFile.HasGlobalObject())
            {
                string sTailGlobalPath = m_oTailFile.DesignSettings.GlobalInformationFile;
                if (!Path.IsPathRooted(sTailGlobalPath))
                {
                    sTailGlobalPath = LibString.GetRootedPathFromBasePath(m_sTailPath, sTailGlobalPath);
                }
                if (!TELRIVIA.MLV5.Common.File.Library.EqualsFilePath(sGlobalPath, sTailGlobalPath))
                {
                    ShowError("Err04010102");
                    return false;
                }
            }

            if (m_oGlobalFileInfos != null)
            {
                MLFileInfo oMLFileInfo = m_oGlobalFileInfos.GetMLFileInfo(sGlobalPath);

                if (oMLFileInfo != null)
                {
                    // A shared global object is not reused when printing from preset data or a
                    // sort file without global sequence sharing. The global file is instead
                    // re-parsed from the start of the cached stream, so sequence values advanced by
                    // this job do not leak into the shared copy, which the cache entry keeps.
                    if (PrintPresetData != null && m_bIsGlobalSequenceShare == false ||
                        m_oSortFile != null && m_bIsGlobalSequenceShare == false)
                    {
                        //複製したストリームから独立したグローバルファイルオブジェクトを取得する
                        string sError;
                        oMLFileInfo.FileStream.Seek(0, SeekOrigin.Begin);
                        m_oGlobalFile = TELRIVIA.MLV5.Common.File.Library.LoadMLFile(oMLFileInfo.FileStream, out sError);
                        if (m_oGlobalFile == null)
                        {
                            ShowError("Err04010103", new object[] { sGlobalPath });
                            return false;
                        }
                    }
                    else
                    {
                        // Sharing case: this job and the cache use the same MLFile and stream, so
                        // sequence changes are visible to later jobs that use the same global
                        // path.
                        m_oGlobalFile = oMLFileInfo.MLFile;
                        m_oGlobalStream = oMLFileInfo.FileStream;
                    }
                }
                else
                {
                    string sError;
                    if (!LoadMLFile(sGlobalPath, GlobalInfomationFileOpenMode, true, out m_oGlobalStream, out m_oGlobalFile, out sError))
                    {
                        ShowError("Err04010103", new object[] { sGlobalPath });
                        return false;
                    }
                    m_oGlobalFileInfos.Add(new MLFileInfo(sGlobalPath, m_oGlobalFile, m_oGlobalStream));
                }
            }
            else
            {
                //高速生成用ファイル情報取得
                if (MLComponentPrintInfo != null &&
                    MLComponentPrintInfo.GlobalHeadTailFileInfos != null)
                {
                    MLFileInfo oMLFileInfo = MLComponentPrintInfo.GlobalHeadTailFileInfos.GetAndValidateMLFileInfo(sGlobalPath);
                    if (oMLFileInfo != null)
                    {
                        m_sGlobalPath = sGlobalPath;
                        m_oGlobalFile = oMLFileInfo.MLFile;
                        return true;
                    }
                }

                string sError;
                if (!LoadMLFile(sGlobalPath, TELRIVIA.MLV5.Common.File.EnumOpenMode.Refer, false, out m_oGlobalStream, out m_oGlobalFile, out sError))
                {
                    ShowError("Err04010103", new object[] { sGlobalPath });
                    return false;
                }

                // A file newer than this application is rejected only when the component asks for
                // forward-compatibility errors. Otherwise it is loaded as is. The same rule
                // applies to header, tail and table files.
                if (TELRIVIA.MLV5.Common.File.Data.MLFile.ApplicationFileVersion < m_oGlobalFile.FileVersion)
                {
                    if (MLComponentPrintInfo != null && MLComponentPrintInfo.IsFileForwardCompatibleError)
                    {
                        ShowError("Cmp00000062");
                        return false;
                    }
                }

                //高速生成用ファイル情報設定
                if (MLComponentPrintInfo != null &&
                    MLComponentPrintInfo.GlobalHeadTailFileInfos != null)
                {
                    MLComponentPrintInfo.GlobalHeadTailFileInfos.Add(new MLFileInfo(sGlobalPath, m_oGlobalFile, null));
                }
            }

            m_sGlobalPath = sGlobalPath;
            return true;
        }

        /// <summary>
        /// グローバルレイアウトファイルを保存
        /// </summary>

        private bool SaveGlobalFile()
        {
            if (m_oGlobalFile == null)
            {
                return true;
            }

            // These two early returns mirror the non-shared reload in LoadGlobalFile. When
            // sequences are not shared, the independent copy is never written back to the global
            // file.
            if (PrintPresetData != null && m_bIsGlobalSequenceShare == false)
            {
                return true;
            }

            if (m_oSortFile != null && m_bIsGlobalSequenceShare == false)
            {
                return true;
            }

            string sError;

            //シーケンスファイルの保存
            if (m_oGlobalFile.Variables != null && m_oGlobalFile.Variables.HasSaveSequenceItem() == true)
            {
                if (!TELRIVIA.MLV5.Common.File.Library.SaveSequence(m_oGlobalStream, m_oGlobalFile, out sError))
                {
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// ベースパスを取得
        /// </summary>
        /// <param name="nLayoutType">帳票レイアウト種別　フォーム=0 ヘッダー=1 テールファイル=2 </param>
        /// <returns></returns>
        private string GetBasePathFromLayoutType(int nLayoutType)
        {
            switch (nLayoutType)
            {
                case StaticConst.LayoutType.Main://メインレイアウト(.FDL)データ
                    return m_sLayoutPath;
                case StaticConst.LayoutType.Head://ヘッダレイアウト(.FDLH)
                    return m_sHeadPath;
                case StaticConst.LayoutType.Tail://テールレイアウト(.FDLT)
                    return m_sTailPath;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 指定されたレイアウトタイプのMLファイルを取得
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ　Form　Header Tail</param>
        /// <returns></returns>
        private TELRIVIA.MLV5.Common.File.Data.MLFile GetLayoutFile(int nLayoutType)
        {
            switch (nLayoutType)
            {
                case StaticConst.LayoutType.Main://メインレイアウト(.FDL)データ
                    return m_oLayoutFile;
                case StaticConst.LayoutType.Head://ヘッダレイアウト(.FDLH)
                    return m_oHeadFile;
                case StaticConst.LayoutType.Tail://テールレイアウト(.FDLT)
                    return m_oTailFile;
                default:
                    return null;
            }
        }

        /// <summary>テーブルファイル</summary>
        private TELRIVIA.MLV5.Common.File.Data.MLFile GetTableFile(int nLayoutType, bool bLocal, string sFilePath)
        {
            sFilePath = GetFullPath(nLayoutType, bLocal, sFilePath);

            MLFileInfo oMLFileInfo = m_oGlobalTableFileInfos.GetAndValidateMLFileInfo(sFilePath);

            if (oMLFileInfo != null)
            {
                return oMLFileInfo.MLFile;
            }

            System.IO.FileStream oFileStream = null;
            try
            {
                //テーブルファイルを取得
                TELRIVIA.MLV5.Common.File.Data.MLFile oMLFile;
                string sError;
                if (!LoadMLFile(sFilePath, TELRIVIA.MLV5.Common.File.EnumOpenMode.Refer, false, out oFileStream, out oMLFile, out sError))
                {
                    return null;
                }

                if (TELRIVIA.MLV5.Common.File.Data.MLFile.ApplicationFileVersion < oMLFile.FileVersion)
                {
                    // This throws rather than returning null, because callers treat null only as
                    // "file not found or unreadable".
                    if (MLComponentPrintInfo != null && MLComponentPrintInfo.IsFileForwardCompatibleError)
                        throw new ApplicationException("Invalid TableFile Version");
                }

                m_oGlobalTableFileInfos.Add(new MLFileInfo(sFilePath, oMLFile, null));
                return oMLFile;
            }
            finally
            {
                if (oFileStream != null)
                {
                    TELRIVIA.MLV5.Common.File.Library.CloseMLFile(oFileStream);
                }
            }
        }

        /// <summary>
        /// Resolves a relative table path. Local tables resolve against the path of the layout
        /// named by nLayoutType; non-local ones resolve against m_sGlobalPath. The first lookup is
        /// overwritten in both branches, so only bLocal decides the base. A rooted sFilePath is
        /// returned unchanged.
        /// </summary>
        private string GetFullPath(int nLayoutType, bool bLocal, string sFilePath)
        {
            string sBasePath = GetBasePathFromLayoutType(nLayoutType);
            if (bLocal)
            {
                sBasePath = GetBasePathFromLayoutType(nLayoutType);
            }
            else
            {
                sBasePath = this.m_sGlobalPath;
            }

            if (!Path.IsPathRooted(sFilePath))
            {
                sFilePath = LibString.GetRootedPathFromBasePath(sBasePath, sFilePath);
            }
            return sFilePath;
        }

        /// <summary>
        /// チェックテーブルファイルを取得
        /// </summary>
        /// <param name="nLayoutType"></param>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        private TELRIVIA.MLV5.Common.File.Data.MLFile GetCheckTableFile(int nLayoutType, string sFilePath)
        {
            string sBasePath = GetBasePathFromLayoutType(nLayoutType);
            if (!Path.IsPathRooted(sFilePath))
            {
                sFilePath = LibString.GetRootedPathFromBasePath(sBasePath, sFilePath);
            }

            MLFileInfo oMLFileInfo = m_oGlobalCheckTableFileInfos.GetAndValidateMLFileInfo(sFilePath);

            if (oMLFileInfo != null)
            {
                return oMLFileInfo.MLFile;
            }

            System.IO.FileStream oFileStream = null;
            try
            {
                //テーブルファイルを取得
                TELRIVIA.MLV5.Common.File.Data.MLFile oMLFile;
                string sError;
                if (!LoadMLFile(sFilePath, TELRIVIA.MLV5.Common.File.EnumOpenMode.Refer, false, out oFileStream, out oMLFile, out sError))
                {
                    return null;
                }

                if (TELRIVIA.MLV5.Common.File.Data.MLFile.ApplicationFileVersion < oMLFile.FileVersion)
                {
                    if (MLComponentPrintInfo != null && MLComponentPrintInfo.IsFileForwardCompatibleError)
                        throw new ApplicationException("Invalid CheckTableFile Version");
                }

                m_oGlobalCheckTableFileInfos.Add(new MLFileInfo(sFilePath, oMLFile, null));
                return oMLFile;
            }
            finally
            {
                if (oFileStream != null)
                {
                    TELRIVIA.MLV5.Common.File.Library.CloseMLFile(oFileStream);
                }
            }
        }

        #endregion // File Load/Save
        /// <summary>MLファイル設定を更新</summary>
        /// <returns></returns>
        private bool UpdateMLFileSettings()
        {
            if (!UpdateMLFileSettings(m_oLayoutFile, m_oGlobalFile))
            {
                return false;
            }

            if (!UpdateMLFileSettings(m_oHeadFile, m_oGlobalFile))
            {
                return false;
            }

            if (!UpdateMLFileSettings(m_oTailFile, m_oGlobalFile))
            {
                return false;
            }

            return true;
        }

        /// <summary>MLファイル設定を更新</summary>
        /// <param name="oLocal">ローカル変数を含むMLファイル</param>
        /// <param name="oGlobal">グローバル変数を含むMLファイル</param>
        /// <returns></returns>
        private bool UpdateMLFileSettings(TELRIVIA.MLV5.Common.File.Data.MLFile oLocal, TELRIVIA.MLV5.Common.File.Data.MLFile oGlobal)
        {
            if (oLocal == null)
            {
                return true;
            }

            // oLocal is known to be non-null here, so only oGlobal may give null variables.
            TELRIVIA.MLV5.Common.Variable.Data.ArrayOfVariable oLocalVariables = oLocal != null ? oLocal.Variables : null;
            TELRIVIA.MLV5.Common.Variable.Data.ArrayOfVariable oGlobalVariables = oGlobal != null ? oGlobal.Variables : null;

            if (oLocal.DesignSettings != null)
            {
                if (oLocal.DesignSettings.FrontSettings != null && oLocal.DesignSettings.FrontSettings.DesignObjects != null)
                {
                    oLocal.DesignSettings.FrontSettings.DesignObjects.UpdateVariableSetting(oLocalVariables, oGlobalVariables);

                    foreach (var o in oLocal.DesignSettings.FrontSettings.DesignObjects)
                    {
                        // A missing Windows font fails the run unless the component allows
                        // alternative fonts, in which case the font is recovered. Fonts that
                        // report an error but are not in use are always recovered.
                        if (o.IsWindowsFontError)
                        {
                            if (IsMLComponent && this.m_oMLComponentPrintInfo.CanAlternativeFont)
                            {
                                o.WindowsFontRecovery();
                            }
                            else
                            {
                                //使用しているウインドウズフォントが有効でない時
                                ShowError("Err09020003", new object[] { o.Name });
                                return false;
                            }
                        }

                        if (o.IsWindowsFontErrorOnNotUse)
                        {
                            o.WindowsFontRecovery();
                        }
                    }
                }

                if (oLocal.DesignSettings.BackSettings != null && oLocal.DesignSettings.BackSettings.DesignObjects != null)
                {
                    oLocal.DesignSettings.BackSettings.DesignObjects.UpdateVariableSetting(oLocalVariables, oGlobalVariables);

                    foreach (var o in oLocal.DesignSettings.BackSettings.DesignObjects)
                    {
                        if (o.IsWindowsFontError)
                        {
                            if (IsMLComponent && this.m_oMLComponentPrintInfo.CanAlternativeFont)
                            {
                                o.WindowsFontRecovery();
                            }
                            else
                            {
                                //使用しているウインドウズフォントが有効でない時
                                ShowError("Err09020003", new object[] { o.Name });
                                return false;
                            }
                        }

                        if (o.IsWindowsFontErrorOnNotUse)
                        {
                            o.WindowsFontRecovery();
                        }
                    }
                }
            }

            if (oLocal.InputSettings != null && oLocal.InputSettings.InputObjects != null)
            {
                // Input objects also get the global path, which they need to resolve global
                // references.
                oLocal.InputSettings.InputObjects.UpdateVariableSetting(oLocalVariables, m_sGlobalPath, oGlobalVariables);
            }

            return true;
        }

    }
}
