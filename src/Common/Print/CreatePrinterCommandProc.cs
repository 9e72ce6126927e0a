//*****************************************************
// プリンタ通信コマンド(プリンタ制御コマンド)作成処理 クラス
//*****************************************************
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Graphic;
using TELRIVIA.MLV5.Common.Graphic.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Print.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Table.Data;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プリンタ制御コマンド作成処理
    /// </summary>
    public partial class CreatePrinterCommandProc
    {
        #region < メンバ変数 >
        /// <summary>キャンセルトークン</summary>
        private CancellationToken? m_oCancelToken = null;
        /// <summary>レイアウトのパス</summary>
        private string m_sLayoutPath = string.Empty;
        /// <summary>レイアウトファイル</summary>
        private MLFile m_oLayoutFile = null;
        /// <summary>並替ファイルパス</summary>
        private string m_sSortFilePath = string.Empty;
        /// <summary>並替ファイル</summary>
        private MLFile m_oSortFile = null;
        /// <summary>基準時刻</summary>
        private DateTime m_dtBaseTime;
        /// <summary>システム時刻</summary>
        private DateTime m_dtSystemTime;
        /// <summary>プリンタ名</summary>
        private string m_sPrinterName = string.Empty;
        /// <summary>プリンタＭａｎａｇｅｒクラス</summary>
        private ManagerBase m_oPrinterManager = null;
        /// <summary>プリンタクラス</summary>
        private Printer.Printer m_oPrinter = null;
        /// <summary>印刷データファイル出力判断フラグ</summary>
        private bool m_bIsOutputFile = false;
        /// <summary>プレビューフラグ</summary>
        private bool m_bPreview = false;
        /// <summary>印刷データプレビューファイル情報クラス</summary>
        private PreviewDataFileInfo m_oPreviewDataFileInfo = null;
        /// <summary>最初のページ印刷データファイル作成フラグ</summary>
        private bool m_bFirstPageFile = false;
        /// <summary>最終ページ印刷データファイル作成フラグ</summary>
        private bool m_bFinalPageFile = false;
        /// <summary>印刷データファイル情報配列／グローバル</summary>
        private ArrayOfMLFileInfo m_oGlobalFileInfos = null;
        /// <summary>見本かどうか</summary>
        private bool m_bIsTrial = false;
        /// <summary>見本印刷を表示したかどうか</summary>
        private bool m_bIsShownSampleCaption = false;
        /// <summary>印刷禁止ファイルかどうか</summary>
        private bool m_bIsPrintReadOnlyAccess = false;
        /// <summary>印刷コマンド生成フラグ（データ会話用）</summary>
        private bool m_bIsGenerateFixedDataCommands = false;
        /// <summary>非表示も含めたデータ編集可能指定記号のエンコーディング（編集対象レイアウト）</summary>
        private MLEncoding m_oMLEncoding = null;
        /// <summary>データ編集クラス（編集対象レイアウト）</summary>
        private MLEdit m_oMLEdit = null;
        /// <summary>チェッククラス（編集対象レイアウト）</summary>
        private MLCheck m_oMLCheck = null;
        /// <summary>プリンタ用エンコーディング</summary>
        private MLEncoding m_oPrinterEncoding = null;
        /// <summary>印刷フィールド設定情報</summary>
        private PrintFieldInfos m_oPrintFieldInfos = null;
        /// <summary>印刷操作設定</summary>
        private PrintOperationSettings m_oPrintOperationSettings = null;
        /// <summary>イジェクション後にカットするかどうか</summary>
        private bool m_bIsEjectionCut = false;
        /// <summary>グローバルの連番で一連番号共有をするかどうか</summary>
        private bool m_bIsGlobalSequenceShare = false;
        /// <summary>ヘッドファイル</summary>
        private MLFile m_oHeadFile = null;
        /// <summary>テールファイル</summary>
        private MLFile m_oTailFile = null;
        /// <summary>色見本元デザインのデザイン設定</summary>
        private DesignSettings m_oOriginalColorLayDesign = null;
        /// <summary>色見本元デザイン（レイアウトタイトル）のデザイン設定</summary>
        private DesignSettings m_oOriginalColorHeadDesign = null;
        /// <summary>色見本元デザイン（レイアウトテール）のデザイン設定</summary>
        private DesignSettings m_oOriginalColorTailDesign = null;
        /// <summary>色見本のサイズ設定反映をするかどうか</summary>
        private bool m_bIsSizeRevisionOnColorPrint = false;
        /// <summary>グローバルファイル</summary>
        private MLFile m_oGlobalFile = null;
        /// <summary>グローバルファイルのファイルストリーム</summary>
        private FileStream m_oGlobalStream = null;
        /// <summary>グローバルのデータ内容のファイル情報</summary>
        private ArrayOfMLFileInfo m_oGlobalTableFileInfos = null;
        /// <summary>グローバルのチェック表内容のファイル情報</summary>
        private ArrayOfMLFileInfo m_oGlobalCheckTableFileInfos = null;
        private List<int> m_oArrayNewPageRecord = null;
        private List<int> m_oArraySortCutRecord = null;

        private int m_nBeginPageNumer = 0;
        private int m_nEndPageNumer = 0;
        private int m_nBeginRecordNumber = 0;
        private int m_nEndRecordNumber = 0;
        private bool m_bIsRecordEndAsPageEnd = false;
        private bool m_bIsRecordEndAsNextSortCut = false;
        private string m_sLayoutName = string.Empty;

        private string[] m_oRemainderOnCreateCommand = null;
        /// <summary>指示ファイルから印刷したかどうか</summary>
        private bool m_bRealTimePreview = false;
        /// <summary>印刷DBを使う場合の対象変数（印刷DBを使わない場合は null）</summary>
        private TargetVariableInfos m_oTargetVariableInfos = null;
        /// <summary>印刷履歴を使う場合の印刷履歴ハンドラ</summary>
        private PrintHistoryHandler m_oPrintHistoryHandler = null;
        /// <summary>トレースログを使う場合のトレースログハンドラ</summary>
        private TraceLogHandler m_oTraceLogHandler = null;
        /// <summary>Win_Font印刷ログを使う場合のWin_Font印刷ログハンドラ</summary>
        private WinFontLogHandler m_oWinFontLogHandler = null;
        /// <summary>Win_Font印刷ログ出力の際の描画の回数（自動印刷での後送用に使用）</summary>
        private int m_nWinFontLogDrawingNumOfTimes = 0;
        /// <summary>マルチエル編集情報</summary>
        private MLComponentPrintInfo m_oMLComponentPrintInfo = null;
        private StringCollection m_oPrintErrorCorection = null;
        /// <summary>INT印刷制御用（印刷制御と重複起動させない制御）</summary>
        private MemoryMappedFile m_oPrnDataMappedFile;
        /// <summary>INT印刷制御用（印刷制御と重複起動させない制御でクリア用）</summary>
        private MemoryMappedFile m_oCurrentMappedFile;

        #endregion

        #region < Private 関数（主関数） >
        /// <summary>
        /// データ編集 … データファイルへ
        /// </summary>
        /// <returns>>正常：EnumResult.OK, 異常：EnumResult.Error</returns>
        private EnumResult EditItemDataFile()
        {
            //  切替え用メモリマップファイル作成
            MemoryMappedFile oMappedFile = null;
            // The map and its view are declared outside the try so the finally block can reach
            // them on every exit path: normal end, a failed record edit, cancellation or an
            // exception thrown inside the loop.
            MemoryMappedViewStream oMappedViewStream = null;
            try
            {
                // A fresh map of 1,024,000 bytes, under a name from Path.GetRandomFileName,
                // receives the edited records. WriteLine later takes both the map and the view by
                // ref, so these two variables may hold different objects by the time the finally
                // block disposes and hands them over.
                oMappedFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), 1024000);
                // One view stream on the new map stays open for the whole loop, so each WriteLine
                // call appends after the previous record instead of starting again at the
                // beginning of the map.
                oMappedViewStream = oMappedFile.CreateViewStream();

                //  マップドファイルからデータ部分読み込み
                using (var stream = m_oCurrentMappedFile.CreateViewStream())
                {
                    // m_oCurrentMappedFile must already hold the records to edit; the loop reads
                    // them one by one from a separate view until EndOfData reports that no record
                    // is left.
                    while (!MemoryMappedStreamController.EndOfData(stream))
                    {
                        // Each record is an array of fields laid out as GetVariableDataStartIndex
                        // describes: header items first, then the layout, global, head and tail
                        // variable areas in that order.
                        string[] variables = MemoryMappedStreamController.ReadFields(stream);
                        //  データファイル レコード内容  データ編集処理
                        if (!EditItemData(ref variables))
                        {
                            // Returning here still runs the finally block, so the old map is
                            // disposed and the new map, holding only the records written so far,
                            // becomes m_oCurrentMappedFile.
                            return EnumResult.Error;
                        }

                        //  編集後にマップドファイルへ書込み
                        string editedEachData = LibString.MakeSeparatorText(variables, ',', '\"', true, true);
                        // The record is written back as one quoted comma-separated line, so a
                        // later pass can read it again with ReadFields.
                        MemoryMappedStreamController.WriteLine(ref oMappedFile, ref oMappedViewStream, editedEachData);

                        //  キャンセルチェック
                        if (m_oCancelToken != null)
                        {
                            // Cancellation is checked only after a record has been edited and
                            // written, so a cancelled run leaves that record in the new map before
                            // stopping.
                            if (m_oCancelToken.Value.IsCancellationRequested)
                            {
                                // The warning is shown before returning Cancel, so the caller only
                                // needs to tell Cancel apart from Error and does not report it
                                // again.
                                ShowError("Wrn99000001");
                                return EnumResult.Cancel;
                            }
                        }
                    }
                }
            }
            finally
            {
                // The view on the new map is closed first; the map itself is not disposed here,
                // because the field takes ownership of it below.
                if (oMappedViewStream != null) oMappedViewStream.Dispose();
                // The source map is disposed on every exit path, because its contents are either
                // fully copied into the new map or no longer needed after a failure.
                if (m_oCurrentMappedFile != null) m_oCurrentMappedFile.Dispose();

                // After the swap, the next reader of m_oCurrentMappedFile sees the edited records,
                // or the partial output if the loop stopped early.
                m_oCurrentMappedFile = oMappedFile;
            }

            // OK is reached only when every record was read, edited and written back without a
            // failure or a cancel request.
            return EnumResult.OK;
        }

        /// <summary>
        /// データ編集 … データファイルへ
        /// </summary>
        /// <returns>>正常：true, 異常：false</returns>
        private bool EditItemData(ref string[] oVariableData)
        {
            // 総印刷数データ変数
            if (!SetTotalPrintNumber(ref oVariableData))
            {
                // The stages below all edit the same array in place and run in a fixed order,
                // because later stages read values that earlier stages wrote. The first stage that
                // fails stops the chain; the shown stages report their own error through ShowError
                // before returning false.
                return false;
            }
            // 他変数の子とする変数のデータ編集.
            if (!SetChildDataAll(ref oVariableData))
            {
                // Child variables are rebuilt into their parents here, after the total print
                // number and before date/time values, so later stages see parent and child columns
                // that already agree.
                return false;
            }
            // 日付／時刻変数
            if (!SetDateTimeData(ref oVariableData))
            {
                // Date/time values are produced here, before the copy stage, so a before-edit copy
                // taken from a date/time variable sees the formatted text.
                return false;
            }
            // 複写データ（編集前）
            if (!SetCopyDataBeforeEdit(ref oVariableData))
            {
                // Copying happens in two passes: this one runs before any calculation stage, and
                // SetCopyDataAfterEdit runs near the end, once expressions, edit strings and
                // charges have been applied.
                return false;
            }
            // 入力曜日
            if (!SetInputWeekData(ref oVariableData))
            {
                return false;
            }
            // 入力日時
            if (!SetInputDataTimeData(ref oVariableData))
            {
                return false;
            }
            // 表換算データ
            if (!SetTableConvertData(EnumTableConvertMode.Other, ref oVariableData))
            {
                // Table conversion runs here in the Other mode, before expressions, and again in
                // the Expresion mode after SetExpressionData, so the second pass sees values that
                // the expressions have written.
                return false;
            }
            // 特殊編集データ
            if (!SetSpecialEditData(EnumSpecialEditMode.Other, ref oVariableData))
            {
                // Special editing is split into two passes in the same way as table conversion:
                // one before expressions and one after them.
                return false;
            }

            // 割引計算データ
            if (!SetPriceRoundData(false, ref oVariableData))
            {
                // Price rounding runs twice: with false before the expressions, and with true
                // after SetEditStringData, so the second pass works on edited values.
                return false;
            }
            // 式データ
            if (!SetExpressionData(ref oVariableData))
            {
                // Expressions run after the first passes of table conversion, special editing and
                // price rounding, so they can use the results of those stages.
                return false;
            }
            // 表換算データ（編集後式）
            if (!SetTableConvertData(EnumTableConvertMode.Expresion, ref oVariableData))
            {
                // This is the second table conversion pass, run on values that SetExpressionData
                // has already written.
                return false;
            }
            // 特殊編集データ（編集後式）
            if (!SetSpecialEditData(EnumSpecialEditMode.Expresion, ref oVariableData))
            {
                return false;
            }
            // 割引チャージデータ
            if (!SetPriceCDData(false, ref oVariableData))
            {
                // The charge stage with false runs before the edit strings; its true counterpart
                // runs after them, mirroring the two price rounding passes.
                return false;
            }
            // 編集文字列変数
            if (!SetEditStringData(ref oVariableData))
            {
                // Edit strings are built after the expression passes, so they work on computed
                // values rather than raw input.
                return false;
            }
            // 割引計算データ（編集後）
            if (!SetPriceRoundData(true, ref oVariableData))
            {
                return false;
            }
            // 割引チャージデータ（編集後）
            if (!SetPriceCDData(true, ref oVariableData))
            {
                return false;
            }
            // 相互チェック変数
            if (!SetCrossCheckData(ref oVariableData))
            {
                // Cross checks run after all value-producing stages, so they compare final values
                // rather than intermediate ones.
                return false;
            }
            // チャージデータ
            if (!SetCDData(ref oVariableData))
            {
                return false;
            }
            // 複写データ（編集後）
            if (!SetCopyDataAfterEdit(ref oVariableData))
            {
                // This second copy pass reads data after all edits above, unlike the before-edit
                // copy that ran near the start of the chain.
                return false;
            }
            // 結合された項目のデータ編集
            if (!MargeJoinItemData(ref oVariableData))
            {
                // The three join stages run only after every value edit, so each joined item
                // combines the final values of its parts.
                return false;
            }
            // 次項目結合された項目のデータ編集
            if (!PackJoinItemData(ref oVariableData))
            {
                return false;
            }
            // かたよせ結合された項目のデータ編集
            if (!JustifyJoinItemData(ref oVariableData))
            {
                return false;
            }
            // 記号結合のデータ
            if (!MargeSymbolData(ref oVariableData))
            {
                // Symbol joining follows the item joins and is the last stage before the
                // conditions are evaluated.
                return false;
            }
            // 条件
            if (!SetConditionData(ref oVariableData))
            {
                // Conditions are evaluated last, so they see the fully edited and joined record.
                return false;
            }

            // True is returned only when every stage above succeeded.
            return true;
        }
        #endregion

        #region < Private 関数 >
        /// <summary>
        /// 各変数のレコードデータから対象とする変数の値を取得
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariable">対象とする変数</param>
        /// <param name="oVariableList">参照先の変数リスト</param>
        /// <param name="oVariableData">各変数のレコードデータ</param>
        /// <returns>対象とする変数の値の文字列</returns>
        private string GetDataFromVariableRecord(EnumPrintVariableReference eReference,  VariableItem oVariable,  ArrayOfVariable oVariableList,  string[] oVariableData)
        {
            // The field index is the start of the area for eReference plus the variable's position
            // within oVariableList, so oVariable must belong to that list. For example, with 3
            // header items and 10 layout variables, the second global variable, whose IndexOf is
            // 1, sits at 3 + 10 + 1 = 14.
            return oVariableData[GetVariableDataStartIndex(eReference) + oVariableList.IndexOf(oVariable)];
        }

        /// <summary>
        /// 編集済みデータを各変数のレコードデータに設定
        /// </summary>
        /// <param name="sData">編集済みデータ</param>
        /// <param name="eModifyType">データ編集方法</param>
        /// <param name="bAsBinary">バイナリとして扱う場合、真</param>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariable">対象とする変数</param>
        /// <param name="oVariableList">参照先の変数リスト</param>
        /// <param name="oVariableData">各変数のレコードデータ</param>
        private void SetDataToVariableRecord(string sData, EnumVariableEditDataModify eModifyType, bool bAsBinary, EnumPrintVariableReference eReference, VariableItem oVariable, ArrayOfVariable oVariableList, ref string[] oVariableData)
        {
            int nVariableLength = 0;
            string sVariableData = String.Empty;

            // The mode decides how sData is fitted to the variable before it is stored in the
            // record.
            switch (eModifyType)
            {
            case EnumVariableEditDataModify.NotModify:
                // NotModify stores sData exactly as given, null included, with no length
                // adjustment.
                sVariableData = sData;
                break;

            // Padding only lengthens values shorter than the variable; values that are already
            // long enough, or longer, are stored unchanged, and null is stored as null.
            case EnumVariableEditDataModify.Padding:
                sVariableData = sData;
                if (sVariableData != null)
                {
                    if (sVariableData.Length < oVariable.Length)
                    {
                        sVariableData = m_oMLEdit.GetLengthString(sVariableData, oVariable.Length);
                    }
                }
                break;

            case EnumVariableEditDataModify.TrimAndPadding:
                // Binary variables take twice their declared length when bAsBinary is set, so a
                // 4-byte binary variable is fitted to 8 characters; in every other case the
                // declared length is used.
                if (oVariable.IsBinaryData && bAsBinary)
                {
                    nVariableLength = oVariable.Length * 2;
                }
                else
                {
                    nVariableLength = oVariable.Length;
                }
                // LeftB first cuts sData down to nVariableLength, then GetLengthString fills it
                // back out to that length, so overlong data is cut and short data is filled to the
                // same size.
                sVariableData = m_oMLEncoding.LeftB(sData, nVariableLength);
                sVariableData = m_oMLEdit.GetLengthString(sVariableData, nVariableLength);
                break;

            default:
                // Any mode other than the three handled above is rejected with an exception
                // instead of storing data unchanged.
                throw new InvalidOperationException();
            }

            // The write uses the same index formula as GetDataFromVariableRecord, so a value
            // stored here can be read back through that method with the same reference and list.
            oVariableData[GetVariableDataStartIndex(eReference) + oVariableList.IndexOf(oVariable)] = sVariableData;
        }

        /// <summary>
        /// 参照区分から変数リストを取得
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <returns>変数リスト</returns>
        private ArrayOfVariable GetVariables(EnumPrintVariableReference eReference)
        {
            // The list returned here must be the one whose IndexOf positions match the record area
            // of the same reference; the index helpers rely on this pairing.
            switch (eReference)
            {
            case EnumPrintVariableReference.Layout:
                return m_oLayoutFile.Variables;

            // Global, head and tail lists are read straight from their files; the callers in this
            // class check that the file is loaded before passing these references.
            case EnumPrintVariableReference.Global:
                return m_oGlobalFile.Variables;

            case EnumPrintVariableReference.Head:
                return m_oHeadFile.Variables;

            case EnumPrintVariableReference.Tail:
                return m_oTailFile.Variables;

            default:
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 参照区分から印刷データファイルでの参照領域の開始インデックスを取得
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <returns>参照区分の開始インデックス</returns>
        private int GetVariableDataStartIndex(EnumPrintVariableReference eReference)
        {
            // Record areas follow one another in a fixed order: header, layout (local), global,
            // head, tail. Each start is the sum of the sizes of all areas before it.
            switch (eReference)
            {
            case EnumPrintVariableReference.Layout:
                return StaticConst.PrintVariableData.HeaderItemCount;

            case EnumPrintVariableReference.Global:
                return StaticConst.PrintVariableData.HeaderItemCount + LocalVariableCount;

            case EnumPrintVariableReference.Head:
                return StaticConst.PrintVariableData.HeaderItemCount + LocalVariableCount + GlobalVariableCount;

            case EnumPrintVariableReference.Tail:
                // For example, with 4 header items, 20 local, 5 global and 2 head variables, the
                // tail area starts at index 4 + 20 + 5 + 2 = 31.
                return StaticConst.PrintVariableData.HeaderItemCount + LocalVariableCount + GlobalVariableCount + HeadVariableCount;

            default:
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 参照区分からローカルの表リストを取得
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <returns>ローカルの表リスト</returns>
        private ArrayOfTable GetLocalTables(EnumPrintVariableReference eReference)
        {
            // Only the layout has its own tables; the other references return null, so callers
            // must be ready for a null list.
            switch (eReference)
            {
            case EnumPrintVariableReference.Layout:
                return m_oLayoutFile.Tables;

            case EnumPrintVariableReference.Global:
                return null;

            case EnumPrintVariableReference.Head:
                return null;

            case EnumPrintVariableReference.Tail:
                return null;

            default:
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// 経過時間変数データを取得
        /// </summary>
        /// <param name="eVariableReference">変数参照区分</param>
        /// <param name="oDateTimeVariable">基準とする日付／時刻変数</param>
        /// <param name="oVariables">基準とする日付／時刻変数が所属する変数リスト</param>
        /// <param name="oVariableData">各変数のレコードデータ</param>
        /// <param name="sPassTimeVariableYearData">経過年の変数データ</param>
        /// <param name="sPassTimeVariableMonthData">経過月の変数データ</param>
        /// <param name="sPassTimeVariableDayData">経過日の変数データ</param>
        /// <param name="sPassTimeVariableHourData">経過時の変数データ</param>
        /// <param name="sPassTimeVariableMinData">経過分の変数データ</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool GetPassTimeVariableData(EnumPrintVariableReference eVariableReference,
                                             VariableItem oDateTimeVariable,
                                             ArrayOfVariable oVariables,
                                             string[] oVariableData,
                                             out string sPassTimeVariableYearData,
                                             out string sPassTimeVariableMonthData,
                                             out string sPassTimeVariableDayData,
                                             out string sPassTimeVariableHourData,
                                             out string sPassTimeVariableMinData)
        {
            // All five outputs start out empty, so an early return leaves empty strings for the
            // units that were not read.
            sPassTimeVariableYearData = string.Empty;
            sPassTimeVariableMonthData = string.Empty;
            sPassTimeVariableDayData = string.Empty;
            sPassTimeVariableHourData = string.Empty;
            sPassTimeVariableMinData = string.Empty;

            // The units are fetched in a fixed order, year, month, day, hour and minute, and the
            // first lookup failure stops the rest.
            PassTimeSettings oPassTimeSettings = oDateTimeVariable.DateTimeSettings.PassTimeSettings;

            // 経過年の変数データを取得
            if (!GetPassTimeVariableData(eVariableReference,
                                         oDateTimeVariable.Name,
                                         oPassTimeSettings.VariableYear,
                                         oVariables,
                                         oVariableData,
                                         out sPassTimeVariableYearData))
            {
                // The error for a missing unit variable has already been shown by the single-unit
                // overload, so false is passed straight up.
                return false;
            }

            // 経過月の変数データを取得
            if (!GetPassTimeVariableData(eVariableReference,
                                         oDateTimeVariable.Name,
                                         oPassTimeSettings.VariableMonth,
                                         oVariables,
                                         oVariableData,
                                         out sPassTimeVariableMonthData))
            {
                return false;
            }

            // 経過日の変数データを取得
            if (!GetPassTimeVariableData(eVariableReference,
                                         oDateTimeVariable.Name,
                                         oPassTimeSettings.VariableDay,
                                         oVariables,
                                         oVariableData,
                                         out sPassTimeVariableDayData))
            {
                return false;
            }

            // 経過時の変数データを取得
            if (!GetPassTimeVariableData(eVariableReference,
                                         oDateTimeVariable.Name,
                                         oPassTimeSettings.VariableHour,
                                         oVariables,
                                         oVariableData,
                                         out sPassTimeVariableHourData))
            {
                return false;
            }

            // 経過分の変数データを取得
            if (!GetPassTimeVariableData(eVariableReference,
                                         oDateTimeVariable.Name,
                                         oPassTimeSettings.VariableMin,
                                         oVariables,
                                         oVariableData,
                                         out sPassTimeVariableMinData))
            {
                return false;
            }

            // True means every unit was either read or left empty because it is not configured.
            return true;
        }

        /// <summary>
        /// 経過時間変数データを取得
        /// </summary>
        /// <param name="eVariableReference">変数参照区分</param>
        /// <param name="sDateTimeVariableName">日付／時刻変数名</param>
        /// <param name="oPassTimeVariableNumber">経過単位別変数番号</param>
        /// <param name="oVariables">経過単位別変数番号から参照できる変数リスト</param>
        /// <param name="oVariableData">各変数のレコードデータ</param>
        /// <param name="sPassTimeVariableData">経過時間データ</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool GetPassTimeVariableData(EnumPrintVariableReference eVariableReference,
            string sDateTimeVariableName,
            VariableNumber oPassTimeVariableNumber,
            ArrayOfVariable oVariables,
            string[] oVariableData,
            out string sPassTimeVariableData)
        {
            // An invalid variable number means this unit is not used; that counts as success and
            // leaves an empty string.
            sPassTimeVariableData = string.Empty;

            if (oPassTimeVariableNumber.IsValid == false)
            {
                return true;
            }

            // 経過単位別変数番号から参照先の変数リストから経過単位別変数(ローカル、グローバル、ヘッド、テール)を検索
            VariableItem oPassTimeVariable;
            // The unit variable is looked up in the same list that the date/time variable belongs
            // to, so its data is read from that reference's record area.
            oPassTimeVariable = oVariables.GetVariable(oPassTimeVariableNumber);

            if (oPassTimeVariable == null)
            {
                // The message names the date/time variable that refers to the missing unit
                // variable, not the missing variable itself.
                ShowError("Err06020102", new object[] { sDateTimeVariableName });
                return false;
            }

            // 経過単位別変数データを取得
            sPassTimeVariableData = GetDataFromVariableRecord(eVariableReference, oPassTimeVariable, oVariables, oVariableData);

            return true;
        }

        /// <summary>
        /// データ編集 … 総印刷数データ変数
        /// </summary>
        /// <param name="oVariableData">編集対象の変数・フィールドのコレクション</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool SetTotalPrintNumber(ref string[] oVariableData)
        {
            // レイアウトファイルの編集
            if (!SetTotalPrintNumber(EnumPrintVariableReference.Layout, ref oVariableData))
            {
                // The layout is always processed; the global, head and tail files are processed
                // only when they are loaded.
                return false;
            }

            // グローバルファイルの編集
            if (m_oGlobalFile != null)
            {
                if (!SetTotalPrintNumber(EnumPrintVariableReference.Global, ref oVariableData))
                {
                    return false;
                }
            }

            // ヘッドファイル
            if (m_oHeadFile != null)
            {
                if (!SetTotalPrintNumber(EnumPrintVariableReference.Head, ref oVariableData))
                {
                    return false;
                }
            }

            // テールファイル
            if (m_oTailFile != null)
            {
                if (!SetTotalPrintNumber(EnumPrintVariableReference.Tail, ref oVariableData))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// データ編集 … 総印刷数データ変数
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariableData">編集対象の変数・フィールドのコレクション</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool SetTotalPrintNumber(EnumPrintVariableReference eReference, ref string[] oVariableData)
        {
            ArrayOfVariable oVariableList = GetVariables(eReference);
            // Only non-child system variables of the total-print-number type are filled; child
            // variables get their slice when SetReferencedChildData rebuilds the parent.
            List<VariableItem> oTargetList = oVariableList
                                             .Where(oItem => oItem.Type == EnumVariableType.System &&
                                                             oItem.SystemSettings.SystemType == EnumSystemType.TotalPrintNumber &&
                                                             oItem.IsChild == false)
                                             .ToList();

            foreach (VariableItem oVariable in oTargetList)
            {
                // Variables that are not marked editable keep whatever value the record already
                // holds.
                if (!m_oTargetVariableInfos.CanEdit(eReference, oVariable.Number))
                {
                    // 対象となっていない変数はデータ編集しない
                    continue;
                }

                // The default count is taken from header field 2 of the same record.
                string sNumberString = oVariableData[2];

                //  マルチエル連携時：印刷枚数
                if (IsMLComponent)
                {
                    // With the component link active, a positive TotalQtyCaption replaces the
                    // record's count; a value of zero or below keeps the header value.
                    if (m_oMLComponentPrintInfo.TotalQtyCaption > 0)
                    {
                        sNumberString = m_oMLComponentPrintInfo.TotalQtyCaption.ToString();
                    }
                }

                // The count is cut and filled to the variable's length before being written; the
                // parent/child sync below then carries the new value into related variables.
                SetDataToVariableRecord(sNumberString, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oVariable, oVariableList, ref oVariableData);
                if (!SetReferencedChildData(eReference, oVariable, oVariableList, ref oVariableData))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 他変数の子とする変数のデータ編集
        /// </summary>
        /// <param name="oVariableData">編集対象の変数・フィールドのコレクション</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool SetChildDataAll(ref string[] oVariableData)
        {
            // レイアウトファイル
            if (!SetChildDataAll(EnumPrintVariableReference.Layout, ref oVariableData))
            {
                // The same pattern as the other stage wrappers applies: the layout first, then
                // each optional file only when it is loaded.
                return false;
            }
            // グローバルファイルの編集
            if (m_oGlobalFile != null)
            {
                if (!SetChildDataAll(EnumPrintVariableReference.Global, ref oVariableData))
                {
                    return false;
                }
            }
            // ヘッドファイル
            if (m_oHeadFile != null)
            {
                if (!SetChildDataAll(EnumPrintVariableReference.Head, ref oVariableData))
                {
                    return false;
                }
            }
            // テールファイル
            if (m_oTailFile != null)
            {
                if (!SetChildDataAll(EnumPrintVariableReference.Tail, ref oVariableData))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 変数の子とする変数のデータ編集
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariableData">編集対象の変数・フィールドのコレクション</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool SetChildDataAll(EnumPrintVariableReference eReference, ref string[] oVariableData)
        {
            ArrayOfVariable oVariableList = GetVariables(eReference);
            // Every variable in the list is visited, parents and children alike;
            // SetReferencedChildData decides from IsChild which direction to synchronise.
            foreach (VariableItem oVariable in oVariableList)
            {
                // 変数の子とする変数のデータ編集
                if (!SetReferencedChildData(eReference, oVariable, oVariableList, ref oVariableData))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 変数の子とする変数のデータ編集
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oSourceVariable">参照元の変数</param>
        /// <param name="oVariableList">参照先の変数リスト</param>
        /// <param name="oVariableData">編集対象の変数・フィールドのコレクション</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool SetReferencedChildData(EnumPrintVariableReference eReference,
                                            VariableItem oSourceVariable,
                                            ArrayOfVariable oVariableList,
                                            ref string[] oVariableData)
        {
            // Skipping a variable that is not editable counts as success, so it never stops the
            // stage.
            if (!m_oTargetVariableInfos.CanEdit(eReference, oSourceVariable.Number))
            {
                // 対象となっていない変数はデータ編集しない
                return true;
            }

            // 参照元の変数の子とする変数を取得し、反映データ作成編集

            List<VariableItem> oTargetList = oVariableList
                                             .Where(
                                                 oItem =>

                                                 // 参照元が子で無い且つ参照先が子で参照先の元変数番号と参照元の変数番号が同じである場合
                                                 !oSourceVariable.IsChild && oItem.IsChild && oItem.OriginalVariableNumber != null && oSourceVariable.Number.Equals(oItem.OriginalVariableNumber) ||

                                                 // 参照元が子で参照先に参照元の変数番号がある場合
                                                 oSourceVariable.IsChild && oSourceVariable.Number.Equals(oItem.Number)
                                             )
                                             .ToList();
            // For a parent source, the loop visits each of its children; for a child source, it
            // visits the one entry with the child's own number, so the parent is rebuilt from that
            // child.
            foreach (VariableItem oTargetItem in oTargetList)
            {
                // The source value is read again on each pass, so it reflects the record as left
                // by the previous iteration's parent rebuild.
                string sChildData = GetDataFromVariableRecord(eReference, oSourceVariable, oVariableList, oVariableData);
                string sSourceData; // 元データ
                // A parent source first copies its value into the child column with padding. The
                // padded child value is then read again, because the later rebuild writes back to
                // the parent from this string.
                if (!oSourceVariable.IsChild)
                {
                    SetDataToVariableRecord(sChildData, EnumVariableEditDataModify.Padding, false, eReference, oTargetItem, oVariableList, ref oVariableData);
                    sSourceData = GetDataFromVariableRecord(eReference, oTargetItem, oVariableList, oVariableData); // 編集後のデータを再取得
                }
                else
                {
                    // A child source is spliced in as it is, with no padding step, because its own
                    // column is the value being pushed into the parent.
                    sSourceData = sChildData;
                }

                // Every target needs a parent; a missing parent is reported under the child's name
                // and stops the stage.
                VariableItem oParentVariableItem = oVariableList.GetParentVariables(oTargetItem.Number);
                if (oParentVariableItem == null)
                {
                    ShowError("Err06050101", new object[] { oTargetItem.Name });
                    return false;
                }


                string sParentData = GetDataFromVariableRecord(eReference, oParentVariableItem, oVariableList, oVariableData);
                // Children are walked in the order GetChildVariables returns them, and that order
                // defines where each child's slice sits inside the parent.
                List<VariableItem> oChildVariables = oVariableList.GetChildVariables(oParentVariableItem.Number);
                if (oChildVariables == null)
                {
                    ShowError("Err06050102", new object[] { oParentVariableItem.Name });
                    return false;
                }

                // The child's start offset is the sum of the lengths of the children before it.
                // For example, with children of lengths 3, 5 and 4, the third child starts at 8
                // and has length 4.
                int nStartPosition = 0;
                int nLength = 0;
                // If the target is not found among the children, nLength stays 0 and
                // nStartPosition ends as the sum of all child lengths.
                foreach (VariableItem oChildVariable in oChildVariables)
                {
                    if (oChildVariable.Number.Equals(oTargetItem.Number))
                    {
                        nLength = oTargetItem.Length;
                        break;
                    }
                    else
                    {
                        nStartPosition += oChildVariable.Length;
                    }
                }

                // The slice must fit inside the parent: in the example above, 8 + 4 = 12 requires
                // a parent of length 12 or more.
                if (nStartPosition + nLength > oParentVariableItem.Length)
                {
                    ShowError("Err06050103", new object[] { oParentVariableItem.Name });
                    return false;
                }

                // m_oStringBuilder is a shared member, so it is cleared before use here and again
                // after use below.
                m_oStringBuilder.Clear();
                // The prefix is the parent's first nStartPosition units, cut with LeftB and filled
                // back to exactly nStartPosition, so the child's slice begins at the right offset
                // even when the parent value is short.
                m_oStringBuilder.Append(m_oMLEdit.GetLengthString(m_oMLEncoding.LeftB(sParentData, nStartPosition), nStartPosition));
                m_oStringBuilder.Append(sSourceData);
                // The tail is the parent text after the child's slot, taken from position
                // nStartPosition + nLength + 1; in the example that is 8 + 4 + 1 = 13 onward.
                m_oStringBuilder.Append(m_oMLEncoding.MidB(sParentData, nStartPosition + nLength + 1));
                // Padding only lengthens the rebuilt parent, so if the spliced source is longer
                // than the slot, the result is stored without being cut.
                SetDataToVariableRecord(m_oStringBuilder.ToString(), EnumVariableEditDataModify.Padding, false, eReference, oParentVariableItem, oVariableList, ref oVariableData);
                m_oStringBuilder.Clear();
            }

            return true;
        }

        /// <summary>
        /// データ編集 … 日付／時刻変数
        /// </summary>
        /// <param name="oVariableData">編集対象の変数・フィールドのコレクション</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool SetDateTimeData(ref string[] oVariableData)
        {
            // レイアウトファイル
            if (!SetDateTimeData(EnumPrintVariableReference.Layout, ref oVariableData))
            {
                return false;
            }
            // グローバルファイルの編集
            if (m_oGlobalFile != null)
            {
                if (!SetDateTimeData(EnumPrintVariableReference.Global, ref oVariableData))
                {
                    return false;
                }
            }
            // ヘッドファイル
            if (m_oHeadFile != null)
            {
                if (!SetDateTimeData(EnumPrintVariableReference.Head, ref oVariableData))
                {
                    return false;
                }
            }
            // テールファイル
            if (m_oTailFile != null)
            {
                if (!SetDateTimeData(EnumPrintVariableReference.Tail, ref oVariableData))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// データ編集 … 日付／時刻変数
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariableData">編集対象の変数・フィールドのコレクション</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool SetDateTimeData(EnumPrintVariableReference eReference, ref string[] oVariableData)
        {
            // Only non-input, non-child date/time variables are generated here; input date/time
            // values come from the record itself.
            ArrayOfVariable oVariableList = GetVariables(eReference);
            List<VariableItem> oTargetList = oVariableList
                                                .Where(oVariable =>
                                                    oVariable.Type == EnumVariableType.DateTime &&
                                                    oVariable.DateTimeSettings.IsInput == false &&
                                                    oVariable.IsChild == false)
                                                .ToList();

            foreach (VariableItem oVariable in oTargetList)
            {
                if (!m_oTargetVariableInfos.CanEdit(eReference, oVariable.Number))
                {
                    // 対象となっていない変数はデータ編集しない
                    continue;
                }

                // 経過時間の変数データ変数を取得
                string sPassTimeVariableYearData = string.Empty;
                string sPassTimeVariableMonthData = string.Empty;
                string sPassTimeVariableDayData = string.Empty;
                string sPassTimeVariableHourData = string.Empty;
                string sPassTimeVariableMinData = string.Empty;

                // isError stays true while the value still needs to be generated; it is cleared
                // once a warning has already fixed sOutput as empty.
                bool isError = true;
                string sOutput = string.Empty;

                // The elapsed-time unit values are read only when the settings need them;
                // otherwise all five stay empty.
                if (m_oMLEdit.IsNeedPassDateTimeVariableForVariable(oVariable.DateTimeSettings))
                {
                    if (!GetPassTimeVariableData(eReference,
                        oVariable,
                        oVariableList,
                        oVariableData,
                        out sPassTimeVariableYearData,
                        out sPassTimeVariableMonthData,
                        out sPassTimeVariableDayData,
                        out sPassTimeVariableHourData,
                        out sPassTimeVariableMinData))
                    {
                        return false;
                    }
                }

                // An invalid format is handled by the error settings: with IsGetDateTimeEdit it is
                // a hard error that stops the stage, otherwise a warning is shown and the value
                // becomes empty.
                if (!oVariable.DateTimeSettings.DateTimeFormatSettings.IsValid)
                {
                    if (m_oPrintOperationSettings.ErrorSettings.IsGetDateTimeEdit)
                    {
                        ShowError("Err06020101", new object[] { oVariable.Name });
                        return false;
                    }
                    else
                    {
                        ShowError("Wrn06020101", new object[] { oVariable.Name });
                        sOutput = string.Empty;
                        isError = false;
                    }
                }

                if (isError)
                {
                    // DateEditForNonInput computes the output from the settings, the elapsed-time
                    // units and the two stored times m_dtBaseTime and m_dtSystemTime.
                    try
                    {
                        // 非入力日付／時刻を編集済みデータを取得
                        m_oMLEdit.DateEditForNonInput(oVariable.DateTimeSettings,
                                                      sPassTimeVariableYearData,  // 以下は経過時間の変数データ
                                                      sPassTimeVariableMonthData,
                                                      sPassTimeVariableDayData,
                                                      sPassTimeVariableHourData,
                                                      sPassTimeVariableMinData,
                                                      m_dtBaseTime,
                                                      m_dtSystemTime,
                                                      out sOutput);
                    }
                    catch (DateTimeEditException)
                    {
                        // An edit exception follows the same error/warning choice as an invalid
                        // format: either stop with an error, or warn and continue with an empty
                        // value.
                        if (m_oPrintOperationSettings.ErrorSettings.IsGetDateTimeEdit)
                        {
                            ShowError("Err06020103", new object[] { oVariable.Name });
                            return false;
                        }
                        else
                        {
                            ShowError("Wrn06020103", new object[] { oVariable.Name });
                            isError = false;
                            sOutput = string.Empty;
                        }
                    }
                }

                // The value is written even when it is empty, so TrimAndPadding fills the field to
                // the variable's length before the child sync runs.
                SetDataToVariableRecord(sOutput, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oVariable, oVariableList, ref oVariableData);
                if (!SetReferencedChildData(eReference, oVariable, oVariableList, ref oVariableData))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// データ編集 … 複写データ（編集前）
        /// </summary>
        /// <param name="oVariableData">編集対象の変数・フィールドのコレクション</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool SetCopyDataBeforeEdit(ref string[] oVariableData)
        {
            // レイアウトファイル
            if (!SetCopyDataBeforeEdit(EnumPrintVariableReference.Layout, ref oVariableData))
            {
                // Before-edit copies are made for the layout first, then for each optional file
                // that is loaded.
                return false;
            }
            // グローバルファイルの編集
            if (m_oGlobalFile != null)
            {
                if (!SetCopyDataBeforeEdit(EnumPrintVariableReference.Global, ref oVariableData))
                {
                    return false;
                }
            }
            // ヘッドファイル
            if (m_oHeadFile != null)
            {
                if (!SetCopyDataBeforeEdit(EnumPrintVariableReference.Head, ref oVariableData))
                {
                    return false;
                }
            }
            // テールファイル
            if (m_oTailFile != null)
            {
                if (!SetCopyDataBeforeEdit(EnumPrintVariableReference.Tail, ref oVariableData))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// データ編集 … 複写データ（編集前）
        /// </summary>
        /// <param name="eReference">参照区分</param>
        /// <param name="oVariableData">編集対象の変数・フィールドのコレクション</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool SetCopyDataBeforeEdit(EnumPrintVariableReference eReference, ref string[] oVariableData)
        {
            ArrayOfVariable oVariableList = GetVariables(eReference);
            // Only non-child copy variables whose timing is BeforeEdit are handled in this pass;
            // after-edit copies wait for SetCopyDataAfterEdit.
            List<VariableItem> oTargetList = oVariableList
                                             .Where(oItem =>
                                                    oItem.Type == EnumVariableType.Copy &&
                                                    oItem.CopySettings.Timing == EnumCopyTiming.BeforeEdit &&
                                                    oItem.IsChild == false)
                                             .ToList();

            foreach (VariableItem oVariable in oTargetList)
            {
                if (!m_oTargetVariableInfos.CanEdit(eReference, oVariable.Number))
                {
                    // 対象となっていない変数はデータ編集しない
                    continue;
                }

                // 対象となる変数（編集前）を取得
                VariableItem oTargetVariable = oVariableList.GetVariable(oVariable.CopySettings.CopyVariable);
                // A copy variable pointing to a variable that is not in the same list stops the
                // stage with an error naming the copy variable.
                if (oTargetVariable == null)
                {
                    ShowError("Err06030101", new object[] { oVariable.Name });
                    return false;
                }

                string sTargetTargetData = GetDataFromVariableRecord(eReference, oTargetVariable, oVariableList, oVariableData);
                // The range from StartPos to EndPos is inclusive, so StartPos 3 and EndPos 7 give
                // a length of 7 - 3 + 1 = 5.
                string sOutput = m_oMLEncoding.MidB(sTargetTargetData, oVariable.CopySettings.StartPos, oVariable.CopySettings.EndPos - oVariable.CopySettings.StartPos + 1);
                // The copied slice is cut or filled to the copy variable's own length, then passed
                // on to its parent/child relations.
                SetDataToVariableRecord(sOutput, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oVariable, oVariableList, ref oVariableData);
                if (!SetReferencedChildData(eReference, oVariable, oVariableList, ref oVariableData))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// データ編集 … 入力曜日
        /// </summary>
        /// <param name="oVariableData">編集対象の変数・フィールドのコレクション</param>
        /// <returns>正常：true, 異常：false</returns>
        private bool SetInputWeekData(ref string[] oVariableData)
        {
            // レイアウトファイル
            if (!SetInputWeekData(EnumPrintVariableReference.Layout, ref oVariableData))
            {
                // Input weekday values follow the same wrapper order: the layout first, then each
                // optional file only when it is loaded.
                return false;
            }
            // グローバルファイルの編集
            if (m_oGlobalFile != null)
            {
                if (!SetInputWeekData(EnumPrintVariableReference.Global, ref oVariableData))
                {
                    return false;
                }
            }
            // ヘッドファイル
            if (m_oHeadFile != null)
            {
                if (!SetInputWeekData(EnumPrintVariableReference.Head, ref oVariableData))
                {
                    return false;
                }
            }
            // テールファイル
            if (m_oTailFile != null)
            {
                if (!SetInputWeekData(EnumPrintVariableReference.Tail, ref oVariableData))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
        /// <summary>
        /// 変数情報
        /// </summary>
        private enum EnumVariableEditDataModify
        {
            /// <summary>
            /// そのまま
            /// </summary>
            NotModify = 0,

            /// <summary>
            /// 空白詰め
            /// </summary>
            Padding = 1,

            /// <summary>
            /// 切捨て空白詰め
            /// </summary>
            TrimAndPadding = 2,
        }
    }
}
