/*
 * Turns design objects into printer command bytes. BuildCommad is the entry point for one object.
 * It skips the not-print marker, reuses pregenerated commands when it can, and otherwise sends the
 * object to a type-specific builder. Builders report failures by throwing
 * BodyCommandBuilderException with a key in the message, and BuildCommad maps that key to an error
 * or warning plus a continue/stop result. Text takes one of two routes: Windows and WindowsGDI
 * fonts are drawn to a bitmap and wrapped in a Graphic command, while printer fonts fill a command
 * template with pitch, size, counter and smoothing values and splice the data bytes in at [Data].
 * Each builder resets the shared m_oPregeneratedCommand before it calls RegistCommand. A barcode
 * can also add its annotation by building a separate Text object through the text builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MLC = TELRIVIA.MLV5.Common;
using MLIn = TELRIVIA.MLV5.Common.Input.Data;
using MLFi = TELRIVIA.MLV5.Common.File.Data;
using MLD = TELRIVIA.MLV5.Common.Design.Data;
using MLDs = TELRIVIA.MLV5.Common.Design;
using MLPr = TELRIVIA.MLV5.Common.Printer;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 本文命令を生成するためのクラスです。
    /// </summary>
    public partial class BodyCommandBuilder : CommandBuilder
    {
        /// <summary>
        /// レイアウトファイル
        /// </summary>
        public MLFi.MLFile LayoutFile
        {
            get { return m_oLayoutFile; }
            set { m_oLayoutFile = value; }
        }

        /// <summary>
        /// 入力システムで共有する仕様
        /// </summary>
        public MLFi.MLFile GlobalFile
        {
            get { return m_oGlobalFile; }
            set { m_oGlobalFile = value; }
        }

        /// <summary>
        /// A1印刷が有効かどうかを取得、設定します。
        /// </summary>
        public bool IsA1Enabled
        {
            get { return m_bIsA1Enabled; }
            set { m_bIsA1Enabled = value; }
        }

        /// <summary>
        /// 水平オフセットを取得、設定します。
        /// </summary>
        public int OffsetH
        {
            get { return m_nOffsetH; }
            set { m_nOffsetH = value; }
        }

        /// <summary>
        /// 垂直オフセットを取得、設定します。
        /// </summary>
        public int OffsetV
        {
            get { return m_nOffsetV; }
            set { m_nOffsetV = value; }
        }

        /// <summary>
        /// 本文命令を取得します。
        /// </summary>
        public List<byte[]> BodyCommand
        {
            // Returns the live list, not a copy. ClearCommand replaces this list with a new one,
            // so a reference taken here earlier keeps the old commands.
            get { return m_oBodyCommand; }
        }

        /// <summary>
        /// トレースログ処理用ハンドラがセットされているかどうかを取得します。
        /// </summary>
        public bool HasTraceLogHandler
        {
            // Checked by the text and barcode builders before they pass drawing trace data to the
            // handler.
            get { return (m_oTraceLogHandler != null); }
        }

        /// <summary>
        /// トレースログ処理用ハンドラを取得、設定します。
        /// </summary>
        public TraceLogHandler TraceLogHandler
        {
            get { return m_oTraceLogHandler; }
            set { m_oTraceLogHandler = value; }
        }

        /// <summary>
        /// WindowsFont比較ログ処理用ハンドラがセットされているかどうかを取得します。
        /// </summary>
        public bool HasWinFontLogHandler
        {
            // Copied into each Windows or WindowsGDI text object as IsOutputWinFontLog before it
            // is drawn, and also gates the comparison log output.
            get { return (m_oWinFontLogHandler != null); }
        }

        /// <summary>
        /// WindowsFont比較ログ処理用ハンドラを取得、設定します。
        /// </summary>
        public WinFontLogHandler WinFontLogHandler
        {
            get { return m_oWinFontLogHandler; }
            set { m_oWinFontLogHandler = value; }
        }

        /// <summary>
        /// WindowsFont比較ログ処理用の描画比較切替開始枚数を取得、設定します。
        /// </summary>
        public int WinFontLogDrawingNumOfTimes
        {
            // Passed to every Windows or WindowsGDI text object just before GetGraphicData draws
            // it.
            get { return m_nWinFontLogDrawingNumOfTimes; }
            set { m_nWinFontLogDrawingNumOfTimes = value; }
        }

        #region 内容クリア

        /// <summary>
        /// 命令を格納しているリストをクリアします。
        /// </summary>
        public void ClearCommand()
        {
            // Assigns a new list instead of clearing the old one. Lists already handed out through
            // BodyCommand therefore keep their contents.
            m_oBodyCommand = new List<byte[]>();
        }

        #endregion

        #region *** 本文オブジェクト生成 ***

        /// <summary>
        /// オブジェクトから各本文オブジェクトのコマンドを作成し、本文命令リストへ格納するメソッドです。
        /// </summary>
        /// <param name="oDesignObject">MLDesignのオブジェクト</param>
        /// <param name="sDesignObjectData">印刷データ</param>
        /// <param name="bIsMLComponent">比較テストでの印刷要求かどうか。</param>
        /// <param name="bIsDetectBadBitmapExecuted">ビットマップ不良チェックの実施済み判定</param>
        /// <returns>処理を継続する場合はtrue、エラーの場合はfalse</returns>
        public bool BuildCommad(MLD.DesignObject oDesignObject, string sDesignObjectData, bool bIsMLComponent, ref bool bIsDetectBadBitmapExecuted)
        {
            // Read before the try block so that every catch branch can pass the object name to
            // ShowError.
            string sObjectName = oDesignObject.Name;

            try
            {
                // Exact match on the marker string. The object produces no command, and true lets
                // the caller go on to the next object.
                if (sDesignObjectData == "@NOT_PRINT_ITEM@")
                {
                    // 印刷対象外の変数項目
                    return true;
                }

                // Runs before the pregenerate reset below, which replaces the object's
                // PregeneratedCommands with an empty array. When reuse succeeds, no new command is
                // built and the result is true.
                if (this.BuildCommadWithPregeneratedCommand(oDesignObject))
                {
                    // プリジェネレート済み命令を借用できたので命令生成しない
                    return true;
                }

                // In pregenerate mode each object starts with an empty command array, and the
                // builders register this build's commands into it.
                if (this.IsPregenerate)
                {
                    // プリジェネレート済み命令を初期化
                    oDesignObject.PregeneratedCommands = new MLD.ArrayOfGeneratedCommand();
                }

                MLIn.OtherSettings oOtherSettings = m_oPrintOperationSettings.OtherSettings;
                // Read once here and passed only to the bad-bitmap checks for Text and Graphic
                // objects.
                bool bIsCheckRasterData = oOtherSettings.IsDetectBadBitmap;

                // Each case casts with "as", so the builder receives null if the object's class
                // does not match its ObjectType. Types with no case hit default, build nothing and
                // return true.
                switch (oDesignObject.ObjectType)
                {
                    case MLDs.EnumObjectType.Text:
                        // ExecuteBadBitmapCheck updates the caller's bIsDetectBadBitmapExecuted
                        // flag through ref. A false result becomes E_BadBitmapDetected, which the
                        // catch below turns into Err09020013 and false.
                        if (!ExecuteBadBitmapCheck(bIsCheckRasterData, ref bIsDetectBadBitmapExecuted, bIsMLComponent))
                        {
                            throw new BodyCommandBuilderException("E_BadBitmapDetected");
                        }
                        this.BuildTextObjectCommand(oDesignObject as MLD.Text, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.Barcode:
                        // Builds the barcode command and, if requested, its annotation text
                        // through BuildTextObjectCommand, so text-related keys such as E_GetFont
                        // can also come from here.
                        this.BuildBarcodeObjectCommand(oDesignObject as MLD.Barcode, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.TwoDimensionCode:
                        this.BuildTwoDimensionCodeObjectCommand(oDesignObject as MLD.TwoDimensionCode, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.CompositeSymbol:
                        this.BuildCompositeSymbolObjectCommand(oDesignObject as MLD.CompositeSymbol, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.Graphic:
                        // Graphics go through the same bad-bitmap gate as text, sharing the one
                        // ref flag.
                        if (!ExecuteBadBitmapCheck(bIsCheckRasterData, ref bIsDetectBadBitmapExecuted, bIsMLComponent))
                        {
                            throw new BodyCommandBuilderException("E_BadBitmapDetected");
                        }
                        this.BuildGraphicObjectCommand(oDesignObject as MLD.Graphic, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.Line:
                        this.BuildLineObjectCommand(oDesignObject as MLD.Line, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.Rectangle:
                        this.BuildRectangleObjectCommand(oDesignObject as MLD.Rectangle, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.Triangle:
                        this.BuildTriangleObjectCommand(oDesignObject as MLD.Triangle, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.Circle:
                        this.BuildCircleObjectCommand(oDesignObject as MLD.Circle, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.Table:
                        this.BuildTableObjectCommand(oDesignObject as MLD.Table, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.Reverse:
                        this.BuildReverseObjectCommand(oDesignObject as MLD.Reverse, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.RedArea:
                        this.BuildRedAreaObjectCommand(oDesignObject as MLD.RedArea, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.Command:
                        this.BuildCommandObjectCommand(oDesignObject as MLD.Command, sDesignObjectData);
                        break;
                    case MLDs.EnumObjectType.Rfid:
                        this.BuildRfidObjectCommand(oDesignObject as MLD.Rfid, sDesignObjectData);
                        break;
                    default:
                        break;
                }
            }
            catch (BodyCommandBuilderException exp)
            {
                // Keys are matched by substring, in this order, and the first match decides the
                // message. A BodyCommandBuilderException whose message matches none of the keys
                // leaves the catch and reaches the final return true.
                if (exp.Message.Contains("E_NotSupportCommand"))
                {
                    ShowError("Err09020001", sObjectName);
                    return false;
                }
                else if (exp.Message.Contains("E_NotSupportSymbol"))
                {
                    ShowError("Err09020004", sObjectName);
                    return false;
                }
                else if (exp.Message.Contains("E_GetCommand"))
                {
                    ShowError("Err09020002", sObjectName);
                    return false;
                }
                else if (exp.Message.Contains("E_GetFont"))
                {
                    ShowError("Err09020003", sObjectName);
                    return false;
                }
                else if (exp.Message.Contains("E_GetVariable"))
                {
                    ShowError("Err09020005", sObjectName);
                    return false;
                }
                else if (exp.Message.Contains("E_InputGraphic"))
                {
                    // IsGraphicConvert decides the severity. When it is set, the result is an
                    // error and false. When it is not set, the result is a warning and true, so
                    // printing continues without this graphic.
                    if (m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert)
                    {
                        ShowError("Err09020006", sObjectName);
                    }
                    else
                    {
                        ShowError("Wrn09020007", sObjectName);
                    }
                    // エラー設定でない場合は警告で終了
                    return !m_oPrintOperationSettings.ErrorSettings.IsGraphicConvert;
                }
                else if (exp.Message.Contains("E_ConvertGraphic"))
                {
                    ShowError("Err09020008", sObjectName);
                    return false;
                }
                else if (exp.Message.Contains("E_OutsidePaper"))
                {
                    // Same pattern as E_InputGraphic. IsOutsidePaper set gives Err09020009 and
                    // false; unset gives warning Wrn09020010 and true.
                    if (m_oPrintOperationSettings.ErrorSettings.IsOutsidePaper)
                    {
                        ShowError("Err09020009", sObjectName);
                    }
                    else
                    {
                        ShowError("Wrn09020010", sObjectName);
                    }
                    // エラー設定でない場合は警告で終了
                    return !m_oPrintOperationSettings.ErrorSettings.IsOutsidePaper;
                }
                else if (exp.Message.Contains("E_ReplaceBodyParm"))
                {
                    // E_WindowsFontCmp, handled next, returns false without calling ShowError,
                    // because the WinFont log handler shows its own message.
                    ShowError("Err09020011", sObjectName);
                    return false;
                }
                else if (exp.Message.Contains("E_WindowsFontCmp"))
                {
                    // ハンドラ側でメッセージを表示するのでここでは表示しない。
                    return false;
                }
                else if (exp.Message.Contains("E_BadBitmapDetected"))
                {
                    // Unlike the other keys, this error is shown without the object name.
                    ShowError("Err09020013");
                    return false;
                }
            }
            catch (Exception)
            {
                // このメソッドを呼び出している外側で拾うのでここではthrowして終了
                throw;
            }
            // Reached after a successful build, or when a BodyCommandBuilderException matched none
            // of the keys above.
            return true;
        }

        #endregion

        #region  *** オブジェクトコマンド作成可能判定 ***

        /// <summary>
        /// 文字コマンド作成可能判定
        /// </summary>
        /// <param name="oText">文字オブジェクト</param>
        /// <param name="sDesignObjectData">印刷データ</param>
        /// <returns>判定結果<para>true : 作成可能</para><para>false : 作成不可</para></returns>
        public static bool CanTextCommand(MLD.Text oText, string sDesignObjectData)
        {

            // 「リッチタイプ」「リッチタイプ(W)」では
            // 空白値でも出力結果が変わるため、以下の場合は出力を行う
            if ( (oText.FontType != MLDs.EnumFontType.Printer)
                && (oText.FontType != MLDs.EnumFontType.WindowsGDI))
            {
                // Any font type other than Printer and WindowsGDI, including Windows, returns true
                // here before the data is looked at, so empty data still produces output.
                return true;
            }

            // 反転色の場合は空白値でも出力結果が変わるため、出力を行う
            if (oText.PrintColor == MLDs.EnumPrintColor.Reverse)
            {
                // Reverse-colour text draws a filled box, so a blank value still changes the
                // printout.
                return true;
            }

            // 枠線がある場合には空白値でも出力を行う
            if (oText.BorderLineType != MLDs.EnumBorderLineType.None)
            {
                // A border is drawn even around blank text, so the command is still needed.
                return true;
            }

            // 前後の全角、半角スペースをトリムして空白である場合はコマンドを作成しない

            // 対象文字列
            string sTarget = sDesignObjectData;

            // nullチェック
            if (string.IsNullOrEmpty(sTarget))
            {
                // Null or empty data with a plain Printer or WindowsGDI font builds nothing.
                return false;
            }

            // 全角スペースをトリム
            sTarget = sTarget.Trim('　');
            // 半角スペースをトリム
            sTarget = sTarget.Trim(' ');

            // nullチェック
            if (string.IsNullOrEmpty(sTarget))
            {
                return false;
            }

            // 上記以外の場合にはtrue
            return true;
        }

        #endregion



        #region *** 文字オブジェクト ***

        /// <summary>
        /// 文字オブジェクトのコマンドを作成して、本文命令リストへ格納するメソッドです。
        /// </summary>
        /// <param name="oText">MLDesignの文字オブジェクト</param>
        /// <param name="sDesignObjectData">文字データ</param>
        private void BuildTextObjectCommand(MLD.Text oText, string sDesignObjectData)
        {
            #region 固有変数

            // Hold the drawn width, height and offset of the text for the reverse-colour box at
            // the end. The Windows branches fill only width and height; the printer-font branch
            // fills all four. Offsets left at 0 place the box at the text's X and Y.
            int nDesignObjectWidth = 0;
            int nDesignObjectHight = 0;
            int nDesignObjectOffsetX = 0;
            int nDesignObjectOffsetY = 0;

            #endregion

            // フォントタイプがWindowsの場合
            if (oText.FontType == MLDs.EnumFontType.Windows)
            {
                // コマンド作成可能判定
                if (!CanTextCommand(oText, sDesignObjectData))
                {
                    return;
                }

                // 作成したプリジェネレート済みの命令データ初期化
                m_oPregeneratedCommand = new MLD.GeneratedCommand();

                #region 文字（Graphicコマンド）配置ヘッダ部生成

                // The Graphic command template gets the two-colour variant when the text prints in
                // red. ReplaceLocateCommand then writes the rotation and the X/Y position into it.
                ReplaceAnyCommandParam oGraphicCommandParams = new ReplaceAnyCommandParam();
                oGraphicCommandParams.TwoColor = oText.PrintColor == MLDs.EnumPrintColor.Red;
                string sFixedGraphicCommand = GetCommand("Graphic", null, oGraphicCommandParams);

                // 配置コマンドを置き換え
                ReplaceLocateCommand(oText.Rotation, oText.X, oText.Y, ref sFixedGraphicCommand);
                #endregion


                #region *** 文字　本文コマンド作成 Start ***
                // 文字命令を取得

                int nGraphicWidth = 0;
                int nGraphicHight = 0;

                byte[] oGraphicData = null;

                // Returns image data already set on the text object, or null if none was set.
                // ClearPrintGraphicData runs right after, so the same image is not picked up on a
                // later build.
                oGraphicData = oText.GetPrintGraphicData(out nGraphicWidth, out nGraphicHight, out nDesignObjectWidth, out nDesignObjectHight);

                // 使い終わったのでParamにセットした印刷データはクリアしておく
                oText.ClearPrintGraphicData();

                // 印刷データがセットされていない場合は文字オブジェクトから画像を取得
                if (oGraphicData == null)
                {
                    #region 印刷文字データ編集
                    // The data is packed for the BinaryBegin and then the BinaryEnd control
                    // characters. The <AI:***> markers are then converted to FNC1, the same order
                    // the printer-font branch uses, and the result is stored on the text object
                    // for drawing.
                    m_oMLEdit.PackString(sDesignObjectData, StaticConst.BinaryBegin.ToString(), false, out sDesignObjectData);
                    m_oMLEdit.PackString(sDesignObjectData, StaticConst.BinaryEnd.ToString(), false, out sDesignObjectData);
                    #endregion

                    // <AI:***>→<FNC1> に変換
                    sDesignObjectData = ReplaceAiIndicator(sDesignObjectData, true);

                    // パックした印刷文字データをParamにセット
                    oText.SetPrintTextData(sDesignObjectData);

                    // WinFontログ出力設定
                    oText.IsOutputWinFontLog = this.HasWinFontLogHandler;
                    // Both log settings are set on the text object before GetGraphicData, which
                    // does the drawing on this path.
                    oText.WinFontLogDrawingNumOfTimes = this.WinFontLogDrawingNumOfTimes;

                    // WindowsフォントをBITMAPに変換する為にGraphicオブジェクトのバイトデータを取得
                    oGraphicData = oText.GetGraphicData(false, m_oPrinter, out nGraphicWidth, out nGraphicHight, out nDesignObjectWidth, out nDesignObjectHight);

                    // WinFontログ出力
                    if (this.HasWinFontLogHandler)
                    {
                        // CreateOrder counts drawn texts. The trace data and bitmap are handed to
                        // the handler and cleared from the text before Output writes them.
                        WinFontLogHandler.CreateOrder++;
                        WinFontLogHandler.SetTextDrawingTraceData(oText.DrawingTraceData);
                        WinFontLogHandler.SetTextDrawingTraceBitmap(oText.DrawingBitmapTraceData);
                        oText.ClearTraceData();
                        WinFontLogHandler.Output();
                    }

                    // Checked after the comparison log is written, so the log exists even when
                    // this text then fails. BuildCommad returns false for this key without showing
                    // a message.
                    if (oText.IsWinFontCmpError)
                    {
                        throw new BodyCommandBuilderException("E_WindowsFontCmp");
                    }
                }

                // 背景の位置、幅なども計算する

                // ゼロの場合には出力しない可能性があるため
                if (nDesignObjectWidth == 0 && nDesignObjectHight == 0)
                {
                    // Only when both are zero does the text produce no command and no reverse box.
                    // A width of 0 with a height of 5 goes on to the bitmap check.
                    return;
                }

                // 取得した値を使用して命令を作成
                if ((nGraphicWidth <= 0) || (nGraphicHight <= 0) ||
                    (nGraphicWidth % 8) != 0 || (nGraphicHight % 8) != 0 ||
                    ((oGraphicData == null) ||
                     (oGraphicData.Length != ((nGraphicWidth * nGraphicHight) / 8)))
                )
                {
                    // The bitmap must have positive sides that are multiples of 8 and exactly
                    // width*height/8 bytes. For example, 64x16 dots needs 128 bytes.
                    // ConvertGraphicCommand then receives the size in 8-dot units, here 8 and 2. A
                    // width of 60 fails and gives Err09020008.
                    throw new BodyCommandBuilderException("E_ConvertGraphic");
                }
                // 変換前のBitMap 画像データ情報を渡し、コマンドを取得する。
                byte[] bytCommad = ConvertGraphicCommand((nGraphicWidth / 8), (nGraphicHight / 8), oGraphicData, ref sFixedGraphicCommand);

                // プリジェネレート済みの命令データを追加
                RegistCommand(oText, bytCommad);

                // トレースログ出力
                if (this.HasTraceLogHandler)
                {
                    // The drawing trace is passed on only after the command is registered. It is
                    // cleared from the text before Output.
                    TraceLogHandler.SetTextDrawingTraceData(oText.DrawingTraceData);
                    TraceLogHandler.SetTextDrawingBitmap(oText.DrawingTraceBitmap);
                    oText.ClearTraceData();
                    TraceLogHandler.Output();
                }

                #endregion
            }
            // フォントタイプがWindowsGDIの場合
            else if (oText.FontType == MLDs.EnumFontType.WindowsGDI)
            {
                // コマンド作成可能判定
                if (!CanTextCommand(oText, sDesignObjectData))
                {
                    // The WindowsGDI branch repeats the Windows branch step by step. For this font
                    // type, CanTextCommand can return false on blank data, so nothing is built.
                    return;
                }

                // 作成したプリジェネレート済みの命令データ初期化
                m_oPregeneratedCommand = new MLD.GeneratedCommand();

                #region 文字（Graphicコマンド）配置ヘッダ部生成

                // Same Graphic template and placement as the Windows branch, with the red
                // two-colour flag.
                ReplaceAnyCommandParam oGraphicCommandParams = new ReplaceAnyCommandParam();
                oGraphicCommandParams.TwoColor = oText.PrintColor == MLDs.EnumPrintColor.Red;
                string sFixedGraphicCommand = GetCommand("Graphic", null, oGraphicCommandParams);

                // 配置コマンドを置き換え
                ReplaceLocateCommand(oText.Rotation, oText.X, oText.Y, ref sFixedGraphicCommand);

                #endregion

                #region *** 文字　本文コマンド作成 Start ***

                // 文字命令を取得
                int nGraphicWidth = 0;
                int nGraphicHight = 0;

                byte[] oGraphicData = null;

                // Image data set beforehand takes priority over drawing, and it is cleared right
                // away so it is used only once.
                oGraphicData = oText.GetPrintGraphicData(out nGraphicWidth, out nGraphicHight, out nDesignObjectWidth, out nDesignObjectHight);

                // 使い終わったのでParamにセットした印刷データはクリアしておく
                oText.ClearPrintGraphicData();

                // 印刷データがセットされていない場合は文字オブジェクトから画像を取得
                if (oGraphicData == null)
                {

                    #region 印刷文字データ編集
                    // 印刷文字データを制御文字でパック
                    m_oMLEdit.PackString(sDesignObjectData, StaticConst.BinaryBegin.ToString(), false, out sDesignObjectData);
                    // Pack and AI conversion happen only when the text has to be drawn here. Image
                    // data supplied beforehand is used as it is.
                    m_oMLEdit.PackString(sDesignObjectData, StaticConst.BinaryEnd.ToString(), false, out sDesignObjectData);
                    #endregion

                    // <AI:***>→<FNC1> に変換
                    sDesignObjectData = ReplaceAiIndicator(sDesignObjectData, true);

                    // パックした印刷文字データをParamにセット
                    oText.SetPrintTextData(sDesignObjectData);

                    // WinFontログ出力設定
                    oText.IsOutputWinFontLog = this.HasWinFontLogHandler;
                    // Set before GetGraphicData, as in the Windows branch.
                    oText.WinFontLogDrawingNumOfTimes = this.WinFontLogDrawingNumOfTimes;

                    // フォントをBITMAPに変換する為にGraphicオブジェクトのバイトデータを取得
                    oGraphicData = oText.GetGraphicData(false, m_oPrinter, out nGraphicWidth, out nGraphicHight, out nDesignObjectWidth, out nDesignObjectHight);

                    // WinFontログ出力
                    if (this.HasWinFontLogHandler)
                    {
                        // Same comparison-log sequence as the Windows branch: count, hand over,
                        // clear, then Output.
                        WinFontLogHandler.CreateOrder++;
                        WinFontLogHandler.SetTextDrawingTraceData(oText.DrawingTraceData);
                        WinFontLogHandler.SetTextDrawingTraceBitmap(oText.DrawingBitmapTraceData);
                        oText.ClearTraceData();
                        WinFontLogHandler.Output();
                    }

                    // A comparison mismatch aborts this text after its log is written.
                    if (oText.IsWinFontCmpError)
                    {
                        throw new BodyCommandBuilderException("E_WindowsFontCmp");
                    }
                }

                // 背景の位置、幅なども計算する
                // ゼロの場合には出力しない可能性があるため
                if (nDesignObjectWidth == 0 && nDesignObjectHight == 0)
                {
                    // Zero width and zero height together skip both the command and the reverse
                    // box.
                    return;
                }

                // 取得した値を使用して命令を作成
                if ((nGraphicWidth <= 0) || (nGraphicHight <= 0) ||
                    (nGraphicWidth % 8) != 0 || (nGraphicHight % 8) != 0 ||
                    ((oGraphicData == null) ||
                     (oGraphicData.Length != ((nGraphicWidth * nGraphicHight) / 8)))
                )
                {
                    // Same size and length rule as the Windows branch, for example 16x8 dots needs
                    // 16 bytes.
                    throw new BodyCommandBuilderException("E_ConvertGraphic");
                }
                // 変換前のBitMap 画像データ情報を渡し、コマンドを取得する。
                byte[] bytCommad = ConvertGraphicCommand((nGraphicWidth / 8), (nGraphicHight / 8), oGraphicData, ref sFixedGraphicCommand);

                // プリジェネレート済みの命令データを追加
                RegistCommand(oText, bytCommad);



                // トレースログ出力
                if (this.HasTraceLogHandler)
                {
                    // Trace output follows registration, the same as in the Windows branch.
                    TraceLogHandler.SetTextDrawingTraceData(oText.DrawingTraceData);
                    TraceLogHandler.SetTextDrawingBitmap(oText.DrawingTraceBitmap);
                    oText.ClearTraceData();
                    TraceLogHandler.Output();
                }

                #endregion
            }
            // フォントタイプがWindowsでもWindowsGDIでもない場合（プリンタフォント：E_AsciiText or ベクタ文字）
            else
            {

                //---------------------------------------------------------------
                // 印刷文字データ編集（印刷で使用するのでキャラセレ処理後）
                //---------------------------------------------------------------

                // 印刷文字データを制御文字でパック
                m_oMLEdit.PackString(sDesignObjectData, StaticConst.BinaryBegin.ToString(), false, out sDesignObjectData);
                // The data is packed and converted before the font lookup, so these edits happen
                // even if the lookup then fails.
                m_oMLEdit.PackString(sDesignObjectData, StaticConst.BinaryEnd.ToString(), false, out sDesignObjectData);



                // <AI:***>→<FNC1> に変換
                sDesignObjectData = ReplaceAiIndicator(sDesignObjectData, true);

                //---------------------------------------------------------------
                // フォントKeyを作成
                //---------------------------------------------------------------

                MLPr.Font oFont;

                // フォントKey取得用としたForeach&ラムダ式
                oFont = m_oPrinter.PrinterInfo.Fonts
                            .Where(oElement => oElement.FontBasic.Model == oText.FontName.ToString())
                            .FirstOrDefault();
                // The first printer font whose FontBasic.Model equals the text's FontName string
                // is used. If none matches, E_GetFont is thrown and shown as Err09020003.
                if (oFont == null)
                {
                    throw new BodyCommandBuilderException("E_GetFont");
                }

                // フォント設定を取得
                MLD.PrinterFontSettings oFontTypeSettings = oText.FontTypeSettings as MLD.PrinterFontSettings;

                // プリンタフォントのKEYとバリエーションタグを取得
                string sFontSubKey = GetPrinterFontSubKey(oFont, oFontTypeSettings);

                //---------------------------------------------------------------
                // キャラセレ処理
                //---------------------------------------------------------------

                SequencePrinterInfo oSequencePrinterInfo = null;

                // Only variable data can have sequence information. It stays null for other data
                // types, or if GetSequencePrinterInfo finds none.
                if (oText.DataType == MLDs.EnumDataType.Variable)
                {
                    // 逐次列の文字列長を取得
                    oSequencePrinterInfo = this.GetSequencePrinterInfo(oText.VariableReference, oText.VariableNumber);
                }

                // レイアウトファイルで使用されているフォント設定に改行、カウンタコード有無、プロポーショナル有無のみを
                // 持つ新しいCommandKeyオブジェクトを作成する。
                bool bIsNl = oFontTypeSettings.IsLineFeed;
                // The counter is enabled only for non-Kanji fonts that have sequence information.
                // Kanji fonts never get counter placeholders filled.
                bool bIsCt = false;
                // 英字フォント且つ、逐次列の場合はカウンタを有効にする
                if ((oFont.FontBasic.Type != MLPr.EnumFontTypes.Kanji) && (oSequencePrinterInfo != null))
                {
                    bIsCt = true;
                }
                // Newline, counter, proportional and red two-colour flags together select which
                // variant of the font's command template GetCommand returns.
                bool bIsPro = IsActualProportional(oFont, oFontTypeSettings);

                ReplaceAnyCommandParam oCommandKeyCommandParams
                    = new ReplaceAnyCommandParam() { Newline = bIsNl, Counter = bIsCt, Prop = bIsPro, TwoColor = oText.PrintColor == MLDs.EnumPrintColor.Red };

                // 作成したプリジェネレート済みの命令データ初期化
                m_oPregeneratedCommand = new MLD.GeneratedCommand();

                // 默认BodyContentsのコマンドを取得
                string sBodyContentsCommand = GetCommand(oFont.FontBasic.Model, sFontSubKey, oCommandKeyCommandParams);

                // 配置コマンドを置き換え
                ReplaceLocateCommand(oText.Rotation, oText.X, oText.Y, ref sBodyContentsCommand);

                // For text without line feeds, the data's newlines are packed by PackNewLine.
                if (oFontTypeSettings.IsLineFeed == false)
                {
                    // 非改行の場合は改行をパック
                    sDesignObjectData = m_oMLEdit.PackNewLine(sDesignObjectData, true);
                }

                // Assigned on every path below. It is 0 when position adjustment is not applied.
                int nProportionalPitch;

                // Fixed pitch takes the configured value as is. The proportional routes below may
                // compute one.
                if (oFontTypeSettings.CharPitchType == MLDs.EnumCharPitchType.Fixed)
                {
                    // 固定ピッチの場合は、フォント設定の値で置き換え
                    nProportionalPitch = oFontTypeSettings.FixedPitch;
                }
                else
                {
                    // 可変ピッチの場合
                    if (oFontTypeSettings.IsLineFeed)
                    {
                        // 改行指定テキストは文字位置調整機能を適用しない
                        nProportionalPitch = 0;
                    }
                    else if (oText.DataType == MLDs.EnumDataType.Paste)
                    {
                        // 文字設定が固定データの場合は全角入力可能バイト数が不定であるため計算しない
                        nProportionalPitch = 0;
                    }
                    else
                    {
                        // 文字位置調整機能を適用するため変数の定義最大文字数分まで半角スペースを追加する
                        int nT2Length = this.GetTextMaxDataLength(oText);

                        // Lengths are compared as byte counts in the printer encoding. With a
                        // maximum of 10 and data "AB" (2 bytes), the data is padded with
                        // half-width spaces to 10 bytes before the pitch is computed. Data that
                        // already reaches the maximum gets pitch 0 and no padding.
                        if (m_oPrinterEncoding.Encoding.GetByteCount(sDesignObjectData) >= nT2Length)
                        {
                            // このルートは起こり得ないけど一応実装だけしておく
                            nProportionalPitch = 0;
                        }
                        else
                        {
                            // The padded string is used for the pitch calculation. Its trailing
                            // spaces are trimmed again afterwards.
                            sDesignObjectData = m_oPrinterEncoding.PadRightB(sDesignObjectData, nT2Length);
                            // 半角スペースの追加した場合はDataを更新する

                            // ピッチを計算する
                            string strPitchData = string.Empty;
                            // Outline fonts pass FontOutlineWidth to the pitch calculation; other
                            // fonts pass 0.
                            if (oFont.FontBasic.Type == MLPr.EnumFontTypes.Outline
                                || oFont.FontBasic.Type == MLPr.EnumFontTypes.OutlineKanji)
                            {
                                // アウトライン文字の場合
                                nProportionalPitch = LibUI.GetProportionalPitch(oFont, sDesignObjectData, m_oPrinter.PrinterInfo.FontCommand.PitchMax
                                    , ref strPitchData, oFontTypeSettings.FontOutlineWidth, m_oPrinterEncoding.Encoding);
                            }
                            else
                            {
                                nProportionalPitch = LibUI.GetProportionalPitch(oFont, sDesignObjectData, m_oPrinter.PrinterInfo.FontCommand.PitchMax
                                    , ref strPitchData, 0, m_oPrinterEncoding.Encoding);
                            }
                            // When the pitch calculation returns adjusted text, that text replaces
                            // the data. TrimEnd() then removes all trailing white space, which
                            // includes the padding and any trailing full-width spaces that were in
                            // the original data.
                            if (!string.IsNullOrEmpty(strPitchData))
                            {
                                sDesignObjectData = strPitchData;
                            }
                            // 半角スペースの追加した場合は後方の半角スペースを消す
                            sDesignObjectData = sDesignObjectData.TrimEnd();
                        }
                    }
                }

                // コマンドに数値を上書きする
                int nFontWidth = 0;
                int nFontHeight = 0;
                // Outline fonts fill pitch, outline width, height and shape through separate
                // placeholders. In that case nFontWidth and nFontHeight stay 0 and are passed as 0
                // to GetPrinterFontRealSize.
                if (oFont.FontBasic.Type == MLPr.EnumFontTypes.Outline || oFont.FontBasic.Type == MLPr.EnumFontTypes.OutlineKanji)
                {
                    // アウトライン文字の場合

                    // ピッチ
                    ReplaceBodyParam("[Pitch]", ref sBodyContentsCommand, new object[] { nProportionalPitch }, null);
                    // Width
                    ReplaceBodyParam("[Width]", ref sBodyContentsCommand, new object[] { oFontTypeSettings.FontOutlineWidth }, null);
                    // Height
                    ReplaceBodyParam("[Height]", ref sBodyContentsCommand, new object[] { oFontTypeSettings.FontOutlineHeight }, null);
                    // Decoration
                    ReplaceBodyParam("[Decoration]", ref sBodyContentsCommand, new object[] { oFontTypeSettings.OutlineShape }, null);
                }
                else
                {
                    // 通常フォント
                    nFontWidth = oFontTypeSettings.FontWidth;
                    // Non-outline fonts send pitch, width and height together through
                    // ReplacePitchEtxCommand.
                    nFontHeight = oFontTypeSettings.FontHeight;

                    // コマンドに数値を上書きする
                    ReplacePitchEtxCommand(nProportionalPitch, nFontWidth, nFontHeight, ref sBodyContentsCommand);
                }

                // カウンタ系プレースホルダを置換
                if (bIsCt)
                {
                    // キャラセレの「カウンタ処理オプション項目」
                    ReplaceCounterCommand(oSequencePrinterInfo, ref sBodyContentsCommand);
                }

                // 本文改行幅の置換
                if (oFontTypeSettings.IsLineFeed == true)
                {
                    // 改行幅
                    ReplaceBodyParam("[Newline]", ref sBodyContentsCommand, new object[] { oFontTypeSettings.LineFeedPitch }, null);
                }

                // スムージングのコマンドで置換
                bool bSmoothFlag = IsActualSmoothing(oFont, oFontTypeSettings);
                // The smoothing placeholder is replaced on every printer-font text, using the
                // value decided by IsActualSmoothing for this font and its settings.
                ReplaceBodyParam("[Smoothing]", ref sBodyContentsCommand, new object[] { bSmoothFlag }, null);


                // CommandをByte配列に変換
                byte[] bytCommad = m_oAscIIEncoding.Encoding.GetBytes(sBodyContentsCommand);

                // The command template is encoded before this point, so the space conversion below
                // changes only the data bytes. For multi-byte Kanji fonts, pairs of half-width
                // spaces are converted first and then single ones, so three spaces become two
                // full-width spaces. Other fonts turn each full-width space into two half-width
                // spaces.
                if (oFont.FontBasic.Type == MLPr.EnumFontTypes.Kanji || oFont.FontBasic.Type == MLPr.EnumFontTypes.OutlineKanji)
                {
                    if (oFont.Attribute.MultiByte == true)
                    {
                        // 半角スペースを全角スペースに置換
                        sDesignObjectData = sDesignObjectData.Replace("  ", "　");
                        sDesignObjectData = sDesignObjectData.Replace(" ", "　");
                    }
                }
                else
                {
                    // 日本語以外のフォントタイプで印刷する場合は全角スペースを半角スペース×2に置換
                    sDesignObjectData = sDesignObjectData.Replace("　", "  ");
                }
                // データ部を差し込む
                int nDataIndex = sBodyContentsCommand.IndexOf("[Data]");
                // The character index of [Data] in the string is used as the byte offset in
                // bytCommad, which relies on the encoding giving one byte per character. If there
                // is no [Data] or GetByteData returns null, the command is registered without
                // data.
                if (nDataIndex >= 0)
                {
                    //文字列からbyteデータを取得
                    byte[] oByteData = this.GetByteData(sDesignObjectData);
                    if (oByteData != null)
                    {
                        bytCommad
                            = ReplaceByteData(bytCommad, nDataIndex, "[Data]".Length, oByteData);
                    }
                }

                // プリジェネレート済みの命令データを追加
                RegistCommand(oText, bytCommad);


                #region 実印字サイズ取得
                // 実際の文字矩形枠のサイズと位置を取得
                GetPrinterFontRealSize(oFontTypeSettings, oFont, sDesignObjectData, nProportionalPitch, nFontWidth, nFontHeight, oText.Rotation, out nDesignObjectWidth, out nDesignObjectHight, out nDesignObjectOffsetX, out nDesignObjectOffsetY);
                #endregion
            }

            #region 文字反転色(白黒反転/Reverse)
            // Applies to all three font branches once a positive size is known. The Reverse box is
            // placed at the text position plus the measured offset, and it is registered after a
            // fresh m_oPregeneratedCommand reset.
            if (oText.PrintColor == MLDs.EnumPrintColor.Reverse && nDesignObjectWidth > 0 && nDesignObjectHight > 0)
            {
                // 作成したプリジェネレート済みの命令データ初期化
                m_oPregeneratedCommand = new MLD.GeneratedCommand();

                // 反転書きベクトル配置ヘッダ部命令取得
                string sFixedReverseCommand = GetCommand("Reverse", null, new ReplaceAnyCommandParam());

                // 配置コマンドを置き換え
                ReplaceLocateCommand(oText.Rotation, oText.X + nDesignObjectOffsetX, oText.Y + nDesignObjectOffsetY, ref sFixedReverseCommand);

                // 反転書きベクトルサイズ設定命令を取得
                ReplaceBodyParam("[ReverseWidth]", ref sFixedReverseCommand, new object[] { nDesignObjectWidth }, null);
                // The box covers the measured text area. For example, a 120x30 text produces a
                // 120x30 reverse box at X+offsetX, Y+offsetY.
                ReplaceBodyParam("[ReverseHeight]", ref sFixedReverseCommand, new object[] { nDesignObjectHight }, null);

                // Commandをbyteに変換
                byte[] bytCommad1 = m_oAscIIEncoding.Encoding.GetBytes(sFixedReverseCommand);

                // プリジェネレート済みの命令データを追加
                RegistCommand(oText, bytCommad1);
            }
            #endregion
            // 実印字サイズはここで使用は終了
        }

        #endregion

        #region *** バーコードオブジェクト ***

        /// <summary>
        /// バーコードオブジェクトのコマンドを作成して、本文命令リストへ格納するメソッドです。
        /// </summary>
        /// <param name="oBarcode">MLDesignのバーコードオブジェクト</param>
        /// <param name="sDesignObjectData">印刷文字データ</param>
        private void BuildBarcodeObjectCommand(MLD.Barcode oBarcode, string sDesignObjectData)
        {
            // 選択されたバーコードが対応している印刷機なのかチェック
            if (!m_oPrinter.PrinterInfo.SupportSymbols.Any(oElement =>
                    oElement.Type == oBarcode.BarcodeType))
            {
                // The barcode type must appear in the printer's SupportSymbols; otherwise
                // Err09020004 is shown.
                throw new BodyCommandBuilderException("E_NotSupportSymbol");
            }

            // 元BarcodeのX/Y座標（Rotation回転前）
            IntPoint oPoint = new IntPoint(oBarcode.X, oBarcode.Y);

            // 回転後のBarcodeのX/Y座標
            IntPoint oBarcodePoint = new IntPoint();

            #region データ部とコメント部の作成
            // バーコードのデータ部とコメント部を借用する変数
            string sBarcodeData = string.Empty;

            // 回転後のBarcodeのX/Y座標
            oBarcodePoint = new IntPoint(oBarcode.X, oBarcode.Y);

            // バーコード印刷文字データの<AI:***>関数処理マーク置換(パック前)
            //     <AI:***>→<FNC1>
            sBarcodeData = ReplaceAiIndicator(sDesignObjectData, true);

            // ファンクションコードを取り除いて付加文字を取得する
            sBarcodeData = AIEdit.RemoveFuctionCode(sBarcodeData);

            // 印刷文字データを付加文字
            if (MLDs.Library.IsGs1DataBarNotExpanded(oBarcode.BarcodeType)
                && sBarcodeData.StartsWith("(01)"))
            {
                // GS1DataBarNotExpandedの場合

                // (01)以外の部分が出力された場合
                if (!string.IsNullOrEmpty(sBarcodeData))
                {
                    // 全体の文字列から最後の1文字を削除する
                    sBarcodeData = sBarcodeData.Substring(0, sBarcodeData.Length - 1);
                }
            }
            else
            {
                // 通常のバーコードの場合

                // バーコードの付加文字データの前に付加文字の頭を付ける
                sBarcodeData = MLDs.Library.GetAnnotationPrefix(oBarcode.BarcodeType) + sBarcodeData;
            }

            // チェックディジットのあるバーコードは付加文字を補完する
            sBarcodeData = this.AddCheckDigitAnnotation(oBarcode.BarcodeType, sBarcodeData);
            #endregion

            // バーコードの回転後の座標を取得する
            IntPoint oNewOriginalPoint = TransformPoint(oBarcode.Rotation, oPoint, oBarcodePoint);

            // バーコードのサブコードを取得するためにフォントKeyと、バリエーションタグを取得
            string sSumbleDataTag = GetSumbolSubKey( oBarcode.BarcodeType.ToString()
                                                    ,oBarcode.AddCharDescription
                                                    ,oBarcode.BarRatio, null, null, null);

            // 逐次列
            SequencePrinterInfo oSequencePrinterInfo = null;

            // As with text, only variable data can have a counter. Unlike text, the barcode
            // enables the counter whenever sequence information exists, whatever the type.
            if (oBarcode.DataType == MLDs.EnumDataType.Variable)
            {
                // 逐次列の文字列長を取得
                oSequencePrinterInfo = this.GetSequencePrinterInfo(oBarcode.VariableReference, oBarcode.VariableNumber);
            }

            // カウンタサイズ有効：true/無効：false
            bool bFlagCounterValid = false;
            // This flag selects the counter variant of the template and triggers
            // ReplaceCounterCommand below.
            if (oSequencePrinterInfo != null)
            {
                bFlagCounterValid = true;
            }

            // コマンドのカウンタサイズタグがある時に使用するフラグを作成
            ReplaceAnyCommandParam oCommandKeyCommandParams
                = new ReplaceAnyCommandParam()
                {
                    Counter = bFlagCounterValid
                    ,
                    Description = HasGuardbarAnnotaion(oBarcode.AddCharDescription)
                };

            // 作成したプリジェネレート済みの命令データ初期化
            m_oPregeneratedCommand = new MLD.GeneratedCommand();

            // 默认BodyContentsのコマンドを取得
            string sBodyContentsCommand
                = GetCommand(oBarcode.BarcodeType.ToString()
                            ,sSumbleDataTag
                            ,oCommandKeyCommandParams);

            // 配置コマンドを置き換え
            ReplaceLocateCommand(oBarcode.Rotation, oNewOriginalPoint.X, oNewOriginalPoint.Y, ref sBodyContentsCommand);

            // カウンタサイズ有効は数値の置換を行う
            if (bFlagCounterValid)
            {
                // コマンド部のCounter,CounterPitch置換
                ReplaceCounterCommand(oSequencePrinterInfo, ref sBodyContentsCommand);
            }

            // コマンドに数値を上書きする
            ReplaceBodyParam("[BarExpand]", ref sBodyContentsCommand, new object[] { oBarcode.Magnification }, null);
            // Each ReplaceBodyParam call writes one barcode setting into the placeholder of the
            // same name in the template.
            ReplaceBodyParam("[BarHeight]", ref sBodyContentsCommand, new object[] { oBarcode.BarHeight }, null);
            ReplaceBodyParam("[NarrowSpace]", ref sBodyContentsCommand, new object[] { oBarcode.NarrowSpace }, null);
            ReplaceBodyParam("[WideSpace]", ref sBodyContentsCommand, new object[] { oBarcode.WideSpace }, null);
            ReplaceBodyParam("[NarrowBar]", ref sBodyContentsCommand, new object[] { oBarcode.NarrowBar }, null);
            ReplaceBodyParam("[WideBar]", ref sBodyContentsCommand, new object[] { oBarcode.WideBar }, null);
            ReplaceBodyParam("[Description]", ref sBodyContentsCommand, new object[] { oBarcode.CharDescriptionTypeSettings.CharType }, null);
            // [Explanation] receives the annotation string built earlier. It starts from the data
            // with AI markers turned into FNC1 and function codes removed. GS1 DataBar Not
            // Expanded data starting with "(01)" loses its last character; every other type gets
            // the type's prefix instead. Check-digit annotation is then added.
            ReplaceBodyParam("[Explanation]", ref sBodyContentsCommand, new object[] { sBarcodeData }, null);

            // This placeholder receives the unedited design data, not the annotation string.
            ReplaceBodyParam("[Code93DataLength]", ref sBodyContentsCommand, new object[] { sDesignObjectData }, null);

            // スタートコード
            if (sBodyContentsCommand.Contains("[StartCode]"))
            {
                // With no character set, the [StartCode] tag is removed from the command.
                // Otherwise the CharSet value is substituted.
                if (oBarcode.CharSet == MLDs.EnumCharSet.None)
                {
                    // スタートコードなしの場合、ControlTagを削除
                    sBodyContentsCommand = sBodyContentsCommand.Replace("[StartCode]", string.Empty);
                }
                else
                {
                    ReplaceBodyParam("[StartCode]", ref sBodyContentsCommand, new object[] { oBarcode.CharSet }, null);
                }
            }

            ReplaceBodyParam("[DescriptionPos]", ref sBodyContentsCommand, new object[] { oBarcode.AddCharDescription }, null);
            ReplaceBodyParam("[Segment]", ref sBodyContentsCommand, new object[] { oBarcode.Segment }, null);

            // CommandをByte配列に変換
            byte[] bytCommad = m_oAscIIEncoding.Encoding.GetBytes(sBodyContentsCommand);

            // データ部を差し込む
            int nDataIndex = sBodyContentsCommand.IndexOf("[Data]");
            // [Data] is located in the string and its index is used as the byte offset, as in the
            // text builder. GetByteData is called with false for barcodes.
            if (nDataIndex >= 0)
            {
                // 文字列からbyteデータを取得
                byte[] oByteData = this.GetByteData(sDesignObjectData, false);
                if (oByteData != null)
                {
                    if ((MLDs.Library.IsGs1DataBarNotExpanded(oBarcode.BarcodeType)) 
                        && (sDesignObjectData.StartsWith("\u000701"))
                        && (oBarcode.DataType == MLDs.EnumDataType.Variable)
                        && (oByteData.Length == 16))
                    {
                        // GS1 DataBar Not Expandedかつ、01ACI時、逐次列、16バイトの場合は13バイトに調整する
                        byte[] oAdjustmentByteData = new byte[13];
                        System.Array.Copy(oByteData, 2, oAdjustmentByteData, 0, 13);
                        oByteData = oAdjustmentByteData;
                    }
                    bytCommad
                        = ReplaceByteData(bytCommad, nDataIndex, "[Data]".Length, oByteData);
                }
            }


            // プリジェネレート済みの命令データを追加
            RegistCommand(oBarcode, bytCommad);

            // Without a request for a program-built annotation, the barcode command alone is the
            // result.
            if (oBarcode.IsAddAnnotationWithProgram == false)
            {
                // プログラムでの要求がないので終了
                return;
            }
            // 文字用のPointを取得し、回転後の座標を求める
            IntPoint oAnnotationPoint = new IntPoint();

            // The annotation is placed below the bars before rotation. For example, X=100, Y=200,
            // BarHeight=50, HorizontalOffset=5 and VerticalInterval=10 give (105, 260), which
            // TransformPoint then rotates using the barcode origin oPoint.
            oAnnotationPoint = new IntPoint(
                    oBarcode.X + oBarcode.CharDescriptionFontSettings.HorizontalOffset,
                    oBarcode.Y + oBarcode.BarHeight + oBarcode.CharDescriptionFontSettings.VerticalInterval);

            // 文字の回転後の座標を取得する
            IntPoint oAnnotationTrans = TransformPoint(oBarcode.Rotation, oPoint, oAnnotationPoint);

            // 付加文字用Text格納ユーザコントロールを用意
            MLD.Text oDummyText = new MLD.Text(oBarcode.CharDescriptionFontSettings, oAnnotationTrans.X, oAnnotationTrans.Y, oBarcode.Rotation);
            // トレースログ出力
            oDummyText.IsOutputTrace = oBarcode.IsOutputTrace || oBarcode.IsOutputWinFontLog;
            // The trace handler gets the annotation's offset from the barcode, the same offset
            // used for the position above.
            if (this.HasTraceLogHandler)
            {
                TraceLogHandler.SetTextDrawingTraceDataOffset(oBarcode.CharDescriptionFontSettings.HorizontalOffset,
                    oBarcode.BarHeight + oBarcode.CharDescriptionFontSettings.VerticalInterval);
            }
            // WinFontログ出力
            if (this.HasWinFontLogHandler)
            {
                WinFontLogHandler.SetTextDrawingTraceDataOffset(oBarcode.CharDescriptionFontSettings.HorizontalOffset,
                    oBarcode.BarHeight + oBarcode.CharDescriptionFontSettings.VerticalInterval);
            }

            // The annotation text gets its own command array in pregenerate mode. It then goes
            // through BuildTextObjectCommand, so its font type picks the branch, CanTextCommand
            // may skip a blank annotation, and any exception propagates to BuildCommad's catch.
            if (this.IsPregenerate)
            {
                // プリジェネレート済み命令を設定
                oDummyText.PregeneratedCommands = new MLD.ArrayOfGeneratedCommand();
            }
            // テキスト出力
            this.BuildTextObjectCommand(oDummyText, sBarcodeData);

            // Runs after the annotation text has registered its commands on the dummy text object,
            // which is then linked to the barcode object through LinkPregeneratedCommand.
            LinkPregeneratedCommand(oBarcode, oDummyText);
        }
        #endregion
    }
}
