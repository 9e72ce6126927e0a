/*
 * Decides for the printer-command builder whether each design object prints, rejects settings that
 * the target device cannot handle, and reshapes the record data file before commands are built
 * from it. PrintableObject and the data-tag and color helpers work on one object at a time. They
 * report problems through ShowError and return false so the caller can stop.
 * ReplaceDesignObjectDataFile rewrites the memory-mapped record file held in m_oCurrentMappedFile,
 * assigning multi-sheet numbers and sort and cut flags, and can rewrite it again for cut analysis
 * and for preview. CreateCommandFormat then reads that same mapped file one page at a time and
 * builds form-overlay, front and back commands. It either sends them through OutputCommand or
 * queues them on MLComponentPrintInfo, so any rewrite has to finish before CreateCommandFormat
 * reads the file if its sheet numbers are to be used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.IO.MemoryMappedFiles;
using System.Windows.Forms;
using TELRIVIA.MLV5.Common.CheckTable;
using TELRIVIA.MLV5.Common.CheckTable.Data;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.File;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Printer.Data;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;
using Text = TELRIVIA.MLV5.Common.Design.Data.Text;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プリンタープリンタコマンド生成処理クラス
    /// </summary>
    public partial class CreatePrinterCommandProc
    {
        /// <summary>
        /// 出力可能チェック
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="sVariableData">変数データ</param>
        /// <param name="oDesignObject">デザインオブジェクト</param>
        /// <param name="bJudgePrintOut">印刷ジャッジするかどうか</param>
        /// <returns>処理結果</returns>
        private bool PrintableObject(int nLayoutType, string[] sVariableData, DesignObject oDesignObject, out bool bJudgePrintOut)
        {
            // The out flag starts as "print", so the Print mode, and any path below that does not
            // clear it, leaves the object printed. The return value only says whether the check
            // itself succeeded and is separate from the print decision.
            bJudgePrintOut = true;

            // 印刷オブジェクトの場合
            if (oDesignObject.PrintMode == EnumPrintMode.Print)
            {
                // 制御に関わる部品は常に出力される
                return true;
            }

            // 印刷しない
            if (oDesignObject.PrintMode == EnumPrintMode.NotPrint)
            {
                // NotPrint is a successful check with a negative decision. The method returns true
                // so the caller carries on, and the object is simply left out.
                bJudgePrintOut = false;
                return true;
            }

            // sData ends up holding the value that the condition is tested against: either the
            // referenced variable's data or the formatted user tax value.
            string sData;
            VariableItem oVariableItem;
            // A Data condition takes its value from the variable given by VariableReference and
            // VariableNumber. Any other data type falls through to the user-tax lookup below.
            if (oDesignObject.PrintConditionSettings.ConditionDataType == EnumConditionDataType.Data)
            {
                // The two trailing flags here (true, true) differ from the later expression lookup
                // (true, false). The out VariableItem is not examined on this path.
                if (GetVariableData(nLayoutType, sVariableData, oDesignObject.PrintConditionSettings.VariableReference, oDesignObject.PrintConditionSettings.VariableNumber, true, true, out oVariableItem, out sData) == false)
                {
                    sData = String.Empty;
                    // A failed lookup is an error, not a "do not print". The message is keyed by
                    // the object's name, the print flag is cleared and false is returned so the
                    // caller can stop.
                    ShowError("Err07010104", oDesignObject.Name);
                    bJudgePrintOut = false;
                    return false;
                }
            }
            else if (m_oMLComponentPrintInfo.GetUserTax(0, out decimal nValue))
            {
                // The tax value at index 0 is formatted with one decimal place, so 8 becomes "8.0"
                // and 0 becomes "0.0". Because "0.0" is not empty, an Exist condition treats a
                // zero tax as present.
                sData = nValue.ToString("F1");
            }
            else
            {
                // If there is neither a Data condition nor a readable tax value, the object fails
                // the same way as a failed variable lookup.
                sData = String.Empty;
                ShowError("Err07010104", oDesignObject.Name);
                bJudgePrintOut = false;
                return false;
            }

            // Exist and NotExist only look at whether the trimmed value is empty, so a value made
            // only of spaces counts as absent. Both branches return true because the check itself
            // succeeded.
            if (oDesignObject.PrintConditionSettings.ConditionType == EnumConditionType.Exist)
            {
                // 存在
                if (String.IsNullOrEmpty(sData.Trim()))
                {
                    // Exist with an empty or blank value suppresses printing, for example when a
                    // variable holds "   ".
                    bJudgePrintOut = false;
                }
                return true;
            }
            else if (oDesignObject.PrintConditionSettings.ConditionType == EnumConditionType.NotExist)
            {
                // 存在しない
                if (String.IsNullOrEmpty(sData.Trim()) == false)
                {
                    // NotExist with any non-blank content suppresses printing.
                    bJudgePrintOut = false;
                }
                return true;
            }
            else if (oDesignObject.PrintConditionSettings.ConditionType == EnumConditionType.ExpressionTrue
                || oDesignObject.PrintConditionSettings.ConditionType == EnumConditionType.ExpressionFalse)
            {
                // 条件チェック   
                if (GetVariableData(nLayoutType, sVariableData, oDesignObject.PrintConditionSettings.VariableReference, oDesignObject.PrintConditionSettings.VariableNumber, true, false, out oVariableItem, out sData) == false)
                {
                    ShowError("Err07010104", oDesignObject.Name);
                    bJudgePrintOut = false;
                    return false;
                }
                else
                {
                    // A successful lookup can still leave the item null, and that is treated as a
                    // failed condition.
                    if (oVariableItem == null)
                    {
                        ShowError("Err07010104", oDesignObject.Name);
                        bJudgePrintOut = false;
                        return false;
                    }

                    // Only Condition-type variables are accepted; the value of any other variable
                    // type is not read as a truth value.
                    if (oVariableItem.Type != EnumVariableType.Condition)
                    {
                        ShowError("Err07010104", oDesignObject.Name);
                        bJudgePrintOut = false;
                        return false;
                    }

                    // The comparison is exact and case-sensitive, so only "True" and "False" are
                    // recognised and "true" or "1" goes to the error branch. For example,
                    // ExpressionFalse with the value "True" clears the print flag and returns
                    // true.
                    if (sData == "True")
                    {
                        if (oDesignObject.PrintConditionSettings.ConditionType != EnumConditionType.ExpressionTrue)
                        {
                            bJudgePrintOut = false;
                        }
                        return true;
                    }
                    else if (sData == "False")
                    {
                        if (oDesignObject.PrintConditionSettings.ConditionType != EnumConditionType.ExpressionFalse)
                        {
                            bJudgePrintOut = false;
                        }
                        return true;
                    }
                    else
                    {
                        // Any other string means the condition could not be evaluated, which is an
                        // error rather than a no-print.
                        ShowError("Err07010104", oDesignObject.Name);
                        bJudgePrintOut = false;
                        return false;
                    }
                }
            }
            else
            {
                // チェックテーブルチェック
                CheckTable.Data.CheckTable oCheckTable = null;
                // All remaining condition types are check-table lookups. LocalCheckTable reads
                // from the layout file's own tables; every other type reads from the global check
                // file named in the settings.
                if (oDesignObject.PrintConditionSettings.ConditionType == EnumConditionType.LocalCheckTable)
                {
                    // ローカルチェックテーブル指定の場合、レイアウトファイル上のチェックテーブルから取得する
                    oCheckTable = m_oLayoutFile.CheckTables.GetCheckTable(oDesignObject.PrintConditionSettings.CheckTableName);
                }
                else
                {
                    // GetCheckTableFile can return null. In that case oCheckTable stays null and
                    // the error below fires, just as it does for a table name that is not found.
                    MLFile oCheckFile = GetCheckTableFile(nLayoutType, oDesignObject.PrintConditionSettings.GlobalCheckFileName);
                    if (oCheckFile != null)
                    {
                        // グローバルファイルのチェックテーブルを検索する
                        oCheckTable = oCheckFile.CheckTables.GetCheckTable(oDesignObject.PrintConditionSettings.CheckTableName);
                    }
                }

                // A missing table from either source is an error, not a no-print.
                if (oCheckTable == null)
                {
                    // チェックテーブルがない場合はエラー
                    ShowError("Err07010104", oDesignObject.Name);
                    bJudgePrintOut = false;
                    return false;
                }

                // チェックテーブルのチェックを行う
                EnumSearchResult eResult = oCheckTable.SearchCheckTable(oDesignObject.PrintConditionSettings.ConditionNumber, sData, m_oMLEncoding);
                // SearchCheckTable looks up sData under the condition number using m_oMLEncoding.
                // Any result other than Found suppresses printing and still returns true.
                if (eResult != EnumSearchResult.Found)
                {
                    // 存在しない場合は出力しない
                    bJudgePrintOut = false;
                }
                // Reaching this point means the table check ran. The print decision is carried
                // only by the out flag.
                return true;
            }
        }

        /// <summary>
        /// ラベル上に利用できない変数を利用しているかどうか
        /// </summary>
        /// <returns></returns>
        private bool IsUseNotSupportVariable()
        {
            // The layout's own variables are checked first, then the global, head and tail files,
            // each only when that file is loaded. The first scope that fails stops the search, so
            // at most one error message is shown.
            if (this.IsUseNotSupportVariable(EnumPrintVariableReference.Layout))
            {
                return true;
            }
            if (m_oGlobalFile != null)
            {
                if (this.IsUseNotSupportVariable(EnumPrintVariableReference.Global))
                {
                    return true;
                }
            }
            if (m_oHeadFile != null)
            {
                if (this.IsUseNotSupportVariable(EnumPrintVariableReference.Head))
                {
                    return true;
                }
            }
            if (m_oTailFile != null)
            {
                if (this.IsUseNotSupportVariable(EnumPrintVariableReference.Tail))
                {
                    return true;
                }
            }
            // False means no loaded scope uses a rejected variable.
            return false;
        }

        /// <summary>
        /// ラベル上に利用できない変数を利用しているかどうか
        /// </summary>
        /// <param name="eReference">変数定義域</param>
        /// <returns></returns>
        private bool IsUseNotSupportVariable(EnumPrintVariableReference eReference)
        {
            // For this device type the check is skipped and every scope passes.
            if (m_oLayoutFile.DesignSettings.DeviceType == EnumDeviceType.TelriviaPrinter)
            {
                return false;
            }

            // The variables of the requested scope are scanned in the order GetVariables returns
            // them.
            IList<VariableItem> oVariables = this.GetVariables(eReference);
            foreach (VariableItem oVariableItem in oVariables)
            {
                // Only variables that m_oTargetVariableInfos reports as editable for this scope
                // and number are inspected. Others are ignored even if they are printer sequences.
                if (m_oTargetVariableInfos.CanEdit(eReference, oVariableItem.Number))
                {
                    //  プリンター変数を許可しないレイアウトの場合はプリンター変数はダメ
                    // プリンター変数
                    EnumVariableType eVariableType = oVariableItem.Type;
                    // A Sequence variable whose sequence type is Printer is rejected. The error
                    // names that variable and the loop stops at the first one found.
                    if (eVariableType == EnumVariableType.Sequence &&
                        oVariableItem.SequenceSettings.SequenceType == EnumSequenceType.Printer)
                    {
                        ShowError("Err07010103", oVariableItem.Name);
                        return true;
                    }
                }
            }
            // No editable printer-sequence variable exists in this scope.
            return false;
        }

        /// <summary>
        /// デザインオブジェクト色情報から、データ作成を行う
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="sVariableData">変数データ</param>
        /// <param name="sDesignObjectName"></param>
        /// <param name="oColorSettings"></param>
        /// <param name="sData">色情報</param>
        /// <returns></returns>
        private bool GetDesignColorVariableData(int nLayoutType, string[] sVariableData, string sDesignObjectName, ObjectColorSettings oColorSettings, out string sData)
        {
            // sData is cleared first so every return leaves a defined value; callers get an empty
            // string when the object has no variable color.
            sData = String.Empty;

            // Missing color settings or a fixed color are not errors. The method returns true with
            // an empty string.
            if (oColorSettings == null || oColorSettings.IsVariable == false)
            {
                return true;
            }

            // 変数
            if (GetVariableData(nLayoutType, sVariableData, oColorSettings.VariableReference, oColorSettings.VariableNumber, false, true, out VariableItem _, out sData) == false)
            {
                // 印刷時に取得できない色変数はエラー
                if (oColorSettings.VariableReference == EnumVariableReference.Global)
                {
                    // A color variable that cannot be read at print time is fatal. A Global
                    // reference gets one message and every other reference gets the other.
                    ShowError("Cmp00000321");
                }
                else
                {
                    ShowError("Cmp00000320");
                }
                // On failure sData keeps whatever GetVariableData left in it, and false tells the
                // caller to stop.
                return false;
            }

            // The value goes through PackString twice, once with the BinaryBegin character and
            // once with BinaryEnd. Each result is written back into sData, so the second call
            // works on the output of the first.
            m_oMLEdit.PackString(sData, StaticConst.BinaryBegin.ToString(), false, out sData);
            m_oMLEdit.PackString(sData, StaticConst.BinaryEnd.ToString(), false, out sData);

            // Only a non-empty result is trimmed. Passing an empty char array to TrimEnd removes
            // trailing white-space characters.
            if (String.IsNullOrEmpty(sData) == false)
            {
                // 右端の空を削除
                sData = sData.TrimEnd(new char[0]);
            }

            // Success, with the processed color data in sData.
            return true;
        }

        /// <summary>
        /// データ印刷しないアイテムに対しては、送る空データをつくる。
        /// ドットコードでイメージデータが10バイトより少ない場合は、何も送らない。
        /// </summary>
        /// <param name="designObject"></param>
        /// <param name="objectData"></param>
        private void SetEmptyDataToNotPrint(DesignObject designObject, ref string[] objectData)
        {
            // objectData[0] holds the object's data. The marker string "@NOT_PRINT_ITEM@" flags an
            // object that sends nothing, so data that already carries it is left as it is.
            string sData = objectData[0];
            if (sData == "@NOT_PRINT_ITEM@")
            {
                return;
            }
            // Only barcode, two-dimension code and composite symbol objects are checked. Every
            // other object type keeps its data unchanged, even when that data is empty.
            switch (designObject.ObjectType)
            {
                case EnumObjectType.Barcode:
                case EnumObjectType.TwoDimensionCode:
                case EnumObjectType.CompositeSymbol:
                    // The data is encoded with the printer's encoding, and any result of at least
                    // one byte keeps the data as it is. For example, an empty string gives zero
                    // bytes and is replaced by the marker.
                    byte[] baData = CommandBuilder.GetByteData(sData, m_oPrinterEncoding.Encoding, false);
                    if (baData != null && 0 < baData.Length)
                    {
                        return;
                    }
                    // The element is replaced inside the caller's array, so the caller sees the
                    // marker in place of the empty code data.
                    objectData[0] = "@NOT_PRINT_ITEM@";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 拡張タグ使用時に使用できないフォントが無いかチェック
        /// </summary>
        /// <param name="oText">LCDLately-WinFontWidth指定部品</param>
        public bool IsAvailableFontWidthDataTag(Text oText)
        {
            // Each data-tag check passes at once when the text object does not use its data as
            // tags. Only tagged text goes on to the stricter test.
            if (oText.GetUseDataAsTags() == false)
            {
                return true;
            }

            // The font-width test itself belongs to the Text object; this method only turns its
            // result into an error message.
            if (oText.IsAvailableFontWidthDataTag())
            {
                return true;
            }

            // The error names the text object, and false lets the caller stop building commands.
            ShowError("Err07020106", oText.Name);
            return false;
        }

        /// <summary>
        /// 拡張タグ使用時に使用できない変数が無いかをチェック
        /// </summary>
        /// <param name="oText">LCDLately-WinFontWidth指定部品</param>
        /// <param name="oVariableItem">使用されている変数タイプ</param>
        public bool IsAvailableVariableAsDataTag(Text oText, VariableItem oVariableItem)
        {
            // Untagged text accepts any variable, so no variable check is needed.
            if (oText.GetUseDataAsTags() == false)
            {
                return true;
            }

            // The Text object decides whether this particular variable item may be used with data
            // tags.
            if (oText.IsAvailableVariableAsDataTag(oVariableItem))
            {
                return true;
            }

            // A rejected variable is reported against the text object's name, not the variable's.
            ShowError("Err07020104", oText.Name);
            return false;
        }

        /// <summary>
        /// ドットコード印字・移動方向BOTHPD指定時に使用できない拡張タグが無いかチェック
        /// </summary>
        /// <param name="oText">LCDLately-WinFontWidth指定部品</param>
        private bool IsAvailableCdWithDataTag(Text oText)
        {
            // The same pattern as the other tag checks: untagged text always passes this test.
            if (oText.GetUseDataAsTags() == false)
            {
                return true;
            }

            // Text.IsAvailableCdWithDataTag decides whether the tags in use are allowed in this
            // combination.
            if (oText.IsAvailableCdWithDataTag())
            {
                return true;
            }

            // The failure gets its own error code so it can be told apart from the other tag
            // errors.
            ShowError("Err07020105", oText.Name);
            return false;
        }

        /// <summary>
        /// 拡張タグの使い方が正しいかチェック
        /// </summary>
        /// <param name="oText">LCDLately-WinFontWidth指定部品</param>
        /// <param name="sData"></param>
        private bool IsValidDataAsDataTag(Text oText, string sData)
        {
            // Untagged text is not parsed, so its content is never checked as tag syntax.
            if (oText.GetUseDataAsTags() == false)
            {
                return true;
            }

            // The actual data string, not the design text, is parsed by a new TextFormatReader
            // constructed with true. Its IsValid result decides the outcome.
            TextFormatReader oReader = new TextFormatReader(true);
            oReader.Parse(sData);

            if (oReader.IsValid == true)
            {
                return true;
            }

            // Malformed tag usage in the data is reported against the text object.
            ShowError("Err07020103", oText.Name);
            return false;
        }

        /// <summary>
        /// 多面制御情報を元に、データファイル上のレコードの改ページ,改ラベル情報を変更する
        /// </summary>
        /// <returns>処理結果</returns>
        private EnumResult ReplaceDesignObjectDataFile()
        {
            // The whole rewrite is wrapped so that any exception is logged, shown with its
            // message, and turned into EnumResult.Error at the end of the method.
            try
            {
                // Without multi-sheet settings the record file is left untouched.
                if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple == false)
                {
                    return EnumResult.OK;
                }

                // oAnalyzer stays null unless cutting applies, and while it is null the second
                // pass that rewrites sort and cut flags is skipped. With preset data the analyzer
                // starts with a cut quantity of 0 and gets a quantity per record from the preset.
                // Without preset data, only the PrintNumber cut type creates one, using the
                // PrintNumber setting.
                MultiSheetCutAnalyzer oAnalyzer = null;
                if (this.PrintPresetData != null)
                {
                    if (this.PrintPresetData.CanExecuteMultipleSheetCut(m_oLayoutFile.DesignSettings.DeviceType))
                    {
                        oAnalyzer = new MultiSheetCutAnalyzer(0, m_oLayoutFile.DesignSettings.MultipleSettings.IsSplitSheetPerItem, m_oLayoutFile.DesignSettings.MultipleSettings.IsHeaderTailAnotherSheet);
                    }
                }
                else if (m_oPrintOperationSettings.PrintSettings.SortingMarkCutType == EnumSortingMarkCutType.PrintNumber)
                {
                    oAnalyzer = new MultiSheetCutAnalyzer(m_oPrintOperationSettings.PrintSettings.PrintNumber, m_oLayoutFile.DesignSettings.MultipleSettings.IsSplitSheetPerItem, m_oLayoutFile.DesignSettings.MultipleSettings.IsHeaderTailAnotherSheet);
                }

                MemoryMappedFile oNewMappedFile = null;
                MemoryMappedViewStream oNewViewStream = null;
                try
                {
                    // A new memory-mapped file with a random name and an initial capacity of
                    // 1,024,000 bytes receives the rewritten rows. The old file is read through
                    // its own view stream.
                    oNewMappedFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), 1024000L);
                    oNewViewStream = oNewMappedFile.CreateViewStream();

                    // レコードのコレクションを用意
                    using (MemoryMappedViewStream oViewStream = m_oCurrentMappedFile.CreateViewStream())
                    {
                        // Sheet numbers start at 1. nSheetCount counts the rows placed on the
                        // current sheet, and an nPrevRecordNum of 0 means no row has been written
                        // yet.
                        int nMultiSheetNumber = 1;
                        int nSheetCount = 0;
                        // nSheetAll is the per-sheet row limit used below. It comes from
                        // GetSheetAll with the sheet height converted from millimetres by MmToDot
                        // using the printer's Dpm.
                        int nSheetAll = m_oLayoutFile.DesignSettings.MultipleSettings.GetSheetAll(TELRIVIA.MLV5.Common.Design.Library.MmToDot(m_oPrinter.PrinterInfo.Device.Dpm, (double)m_oLayoutFile.DesignSettings.SheetSettings.SheetHeight));
                        int nPrevRecordNum = 0;
                        //多面設定後、ヘッダーフッターに別面 改ページ命令 が
                        bool bHeadFootAnotherSheet = false;

                        // Each loop iteration reads one delimited record row. RecordHead parses
                        // its header fields, and SetField later writes the changes back into the
                        // same array before it is serialized again.
                        while (MemoryMappedStreamController.EndOfData(oViewStream) == false)
                        {
                            string[] sItemArray = MemoryMappedStreamController.ReadFields(oViewStream);

                            RecordHead oRecord = new RecordHead(sItemArray);

                            // The preset's cut quantity is looked up once per new record number,
                            // not once per copy. The index is the record number minus
                            // m_nBeginRecordNumber minus 1, so with m_nBeginRecordNumber 10,
                            // record 11 maps to index 0.
                            if (this.PrintPresetData != null && oAnalyzer != null)
                            {
                                if (nPrevRecordNum != oRecord.RecordNum)
                                {
                                    // 改ページ
                                    EnumSortingMarkCutType eSortingMarkCutType;
                                    int nSortingMarkCutNumber;
                                    this.PrintPresetData.GetSortingMarkCutType(m_oLayoutFile.DesignSettings.DeviceType, oRecord.RecordNum - m_nBeginRecordNumber - 1, out eSortingMarkCutType, out nSortingMarkCutNumber);
                                    oAnalyzer.SetCutQty(nSortingMarkCutNumber);
                                }
                            }

                            // A record with PrintQty above 1 is expanded into that many rows, each
                            // with PrintQty 1, so the multi-sheet layout places every copy
                            // separately.
                            int nPrintQty = oRecord.PrintQty;

                            // 印刷部数分のレコードを作る
                            if (nPrintQty > 1)
                            {
                                // 部数分のレコードを印刷の必要がないので、印刷部数を再設定する
                                oRecord.PrintQty = 1;

                                // ソート、マークカットのフラグを退避
                                int nSortType = oRecord.SortType;
                                // The original sort and cut flags are saved before the loop
                                // because oRecord is changed on every pass through it.
                                int nCutType = oRecord.CutType;

                                // 部数分の繰り返し
                                for (int nQty = 1; nQty <= nPrintQty; nQty++)
                                {
                                    // The sort flag is kept only on the first copy and the cut
                                    // flag only on the last, so the copies form one group. For
                                    // example, PrintQty 3 with both flags at 1 gives copy 1 sort 1
                                    // cut 0, copy 2 sort 0 cut 0, and copy 3 sort 0 cut 1. Flags
                                    // that start at 0 are not raised.
                                    if (nSortType == 1)
                                    {
                                        if (nQty == 1)
                                        {
                                            oRecord.SortType = 1;
                                        }
                                        else
                                        {
                                            oRecord.SortType = 0;
                                        }
                                    }
                                    if (nCutType == 1)
                                    {
                                        if (nQty == nPrintQty)
                                        {
                                            oRecord.CutType = 1;
                                        }
                                        else
                                        {
                                            oRecord.CutType = 0;
                                        }
                                    }

                                    // The sheet-advance rules are tried in order and the first
                                    // match wins. The order is: head or tail on its own sheet, a
                                    // new sheet per item, a color printer dividing jobs by row,
                                    // the pending flag left by a head or tail row, and finally a
                                    // full sheet.
                                    if (m_oLayoutFile.DesignSettings.MultipleSettings.IsHeaderTailAnotherSheet
                                        && nPrevRecordNum != 0
                                        && ((oRecord.HeadLayout > 0) || (oRecord.TailLayout > 0)))
                                    {
                                        //多面設定の印刷開始での設定状態： レコードを封筒ごとに1枚ずつにする->レコードを封筒ごとに1面ずつにする
                                        //一面目にはヘッダ・フッタがなく、二面目にヘッダ、三面目にフッタがくるようにする
                                        //一つ目のレコード以外で、ヘッダ・フッタのどちらかがあるならば
                                        nMultiSheetNumber++;
                                        nSheetCount = 1;
                                        // Setting the flag makes the next row start a new sheet as
                                        // well, so the head or tail row sits alone on its sheet.
                                        bHeadFootAnotherSheet = true;
                                    }
                                    else if (m_oLayoutFile.DesignSettings.MultipleSettings.IsSplitSheetPerItem == true
                                        && nPrevRecordNum != 0 && nPrevRecordNum != oRecord.RecordNum)
                                    {
                                        // With split-per-item, a change of record number starts a
                                        // new sheet, while copies of the same record stay
                                        // together.
                                        nMultiSheetNumber++;
                                        nSheetCount = 1;
                                        bHeadFootAnotherSheet = false;
                                    }
                                    else if (m_oLayoutFile.DesignSettings.DeviceType == EnumDeviceType.ColorPrinter
                                        && m_oPrintOperationSettings.PrintSettings.DividePrintJob == EnumDividePrintJob.Row
                                        && nPrevRecordNum != 0 && nPrevRecordNum != oRecord.RecordNum)
                                    {
                                        // A color printer that divides print jobs by row also
                                        // starts a new sheet whenever the record number changes.
                                        nMultiSheetNumber++;
                                        nSheetCount = 1;
                                        bHeadFootAnotherSheet = false;
                                        //カラー用紙で行で分けるのを使っている場合に、アイテムごとに次の面になる機能も割り込ませる
                                        //パラレルで印刷されてしまい、一部が処理不良になるため不具合改修
                                    }
                                    else if (bHeadFootAnotherSheet)
                                    {
                                        // The pending flag from a head or tail row is used up
                                        // here: the row after it starts a fresh sheet and the flag
                                        // is cleared.
                                        nMultiSheetNumber++;
                                        nSheetCount = 1;
                                        bHeadFootAnotherSheet = false;
                                    }
                                    else if (nSheetCount / nSheetAll > 0)
                                    {
                                        // Integer division becomes positive once nSheetCount
                                        // reaches nSheetAll. With nSheetAll 4, rows counted 1 to 4
                                        // share sheet 1 and the fifth row starts sheet 2 with a
                                        // count of 1. The very first row raises the count from 0
                                        // to 1 in the else branch.
                                        nMultiSheetNumber++;
                                        nSheetCount = 1;
                                    }
                                    else
                                    {
                                        nSheetCount++;
                                    }

                                    // Every written row is marked as multi-setting and given its
                                    // sheet number. These values are what the later passes and the
                                    // command loop read back.
                                    oRecord.IsMultiSetting = true;
                                    oRecord.MultiSheetNumber = nMultiSheetNumber;

                                    // SetField copies the RecordHead values back into sItemArray.
                                    // The array is then serialized as a comma-separated line with
                                    // double-quote quoting.
                                    oRecord.SetField(sItemArray);
                                    string sData = LibString.MakeSeparatorText(sItemArray, ',', '\"', true, true);

                                    // The file and stream are passed by reference, so whatever the
                                    // writer leaves in them is what the finally block adopts as
                                    // the current file.
                                    MemoryMappedStreamController.WriteLine(ref oNewMappedFile, ref oNewViewStream, sData);
                                    // For the very first row, a head or tail layout sets the
                                    // pending flag after writing. The second row then starts a new
                                    // sheet, even though the head/tail rule above needs
                                    // nPrevRecordNum to be non-zero.
                                    if (m_oLayoutFile.DesignSettings.MultipleSettings.IsHeaderTailAnotherSheet
                                        && nPrevRecordNum == 0)
                                    {
                                        //１行目がヘッダ・フッタを持っている場合、２行目の最初に改頁の必要はないので、２行目を改頁しないため、trueにしておく
                                        if ((oRecord.HeadLayout > 0) || (oRecord.TailLayout > 0))
                                        {
                                            bHeadFootAnotherSheet = true;
                                        }
                                    }
                                    // All copies share one record number, so the later copies of a
                                    // record do not trigger the per-item rules.
                                    nPrevRecordNum = oRecord.RecordNum;

                                    if (oAnalyzer != null)
                                    {
                                        // The analyzer sees every written row in file order, after
                                        // its sheet number has been set.
                                        oAnalyzer.Analyze(oRecord);
                                    }
                                }
                            }
                            else
                            {
                                // Single-copy records go through the same rule chain as the copies
                                // above but keep their own sort and cut flags.
                                if (m_oLayoutFile.DesignSettings.MultipleSettings.IsHeaderTailAnotherSheet
                                    && nPrevRecordNum != 0
                                    && ((oRecord.HeadLayout > 0) || (oRecord.TailLayout > 0)))
                                {
                                    //多面設定の印刷開始での設定状態： レコードを封筒ごとに1枚ずつにする->レコードを封筒ごとに1面ずつにする
                                    //一面目にはヘッダ・フッタがなく、二面目にヘッダ、三面目にフッタがくるようにする
                                    //一つ目のレコード以外で、ヘッダ・フッタのどちらかがあるならば
                                    nMultiSheetNumber++;
                                    nSheetCount = 1;
                                    bHeadFootAnotherSheet = true;
                                }
                                else if (m_oLayoutFile.DesignSettings.MultipleSettings.IsSplitSheetPerItem == true
                                    && nPrevRecordNum != 0 && nPrevRecordNum != oRecord.RecordNum)
                                {
                                    // A new item starts a new sheet when split-per-item is set.
                                    nMultiSheetNumber++;
                                    nSheetCount = 1;
                                    bHeadFootAnotherSheet = false;
                                }
                                else if (m_oLayoutFile.DesignSettings.DeviceType == EnumDeviceType.ColorPrinter
                                         && m_oPrintOperationSettings.PrintSettings.DividePrintJob == EnumDividePrintJob.Row
                                         && nPrevRecordNum != 0 && nPrevRecordNum != oRecord.RecordNum)
                                {
                                    // The same per-item advance applies for a color printer with
                                    // row-divided jobs.
                                    nMultiSheetNumber++;
                                    nSheetCount = 1;
                                    bHeadFootAnotherSheet = false;
                                    //カラー用紙で行で分けるのを使っている場合に、アイテムごとに次の面になる機能も割り込ませる
                                    //パラレルで印刷されてしまい、一部が処理不良になるため不具合改修
                                }
                                else if (bHeadFootAnotherSheet)
                                {
                                    // The row following a head or tail row starts a fresh sheet.
                                    nMultiSheetNumber++;
                                    nSheetCount = 1;
                                    bHeadFootAnotherSheet = false;
                                }
                                else if (nSheetCount / nSheetAll > 0)
                                {
                                    // Full sheet: nSheetCount has reached nSheetAll, so numbering
                                    // moves to the next sheet.
                                    nMultiSheetNumber++;
                                    nSheetCount = 1;
                                }
                                else
                                {
                                    // The row fits on the current sheet.
                                    nSheetCount++;
                                }

                                // The sheet assignment is written into the row, as it is for
                                // copies.
                                oRecord.IsMultiSetting = true;
                                oRecord.MultiSheetNumber = nMultiSheetNumber;

                                // The modified header is copied back into the field array before
                                // serializing.
                                oRecord.SetField(sItemArray);
                                string sData = LibString.MakeSeparatorText(sItemArray, ',', '\"', true, true);

                                // The row is appended to the new mapped file through the
                                // by-reference file and stream.
                                MemoryMappedStreamController.WriteLine(ref oNewMappedFile, ref oNewViewStream, sData);

                                // A first row with a head or tail layout sets the pending flag so
                                // the second row opens a new sheet.
                                if (m_oLayoutFile.DesignSettings.MultipleSettings.IsHeaderTailAnotherSheet
                                    && nPrevRecordNum == 0)
                                {
                                    //１行目がヘッダ・フッタを持っている場合、２行目の最初に改頁の必要はないので、２行目を改頁しないため、後でフラグ立てる
                                    if ((oRecord.HeadLayout > 0) || (oRecord.TailLayout > 0))
                                    {
                                        bHeadFootAnotherSheet = true;
                                    }
                                }
                                // The record number is remembered for the per-item comparisons of
                                // the next row.
                                nPrevRecordNum = oRecord.RecordNum;

                                if (oAnalyzer != null)
                                {
                                    // Each single-copy row is also passed to the analyzer.
                                    oAnalyzer.Analyze(oRecord);
                                }
                            }

                            // Cancellation is checked after each input record. Returning here
                            // still runs the finally block below, which puts the new file, with
                            // the rows written so far, in place of the current one.
                            if (m_oCancelToken != null)
                            {
                                if (m_oCancelToken.Value.IsCancellationRequested == true)
                                {
                                    ShowError("Wrn99000001");
                                    return EnumResult.Cancel;
                                }
                            }
                        }
                    }

                    // Final is called once after all rows and before CutSheets is read in the
                    // second pass.
                    if (oAnalyzer != null)
                    {
                        oAnalyzer.Final();
                    }
                }
                finally
                {
                    // The new view stream is closed, the old mapped file is disposed, and the new
                    // file becomes m_oCurrentMappedFile for the later passes and for
                    // CreateCommandFormat.
                    if (oNewViewStream != null)
                    {
                        oNewViewStream.Dispose();
                    }
                    m_oCurrentMappedFile?.Dispose();
                    m_oCurrentMappedFile = oNewMappedFile;
                }

                // The second pass rewrites the sort and cut flags from the sheets listed in
                // oAnalyzer.CutSheets.
                if (oAnalyzer != null)
                {
                    try
                    {
                        oNewMappedFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), 1024000L);
                        oNewViewStream = oNewMappedFile.CreateViewStream();
                        using (MemoryMappedViewStream oViewStream = m_oCurrentMappedFile.CreateViewStream())
                        {
                            while (MemoryMappedStreamController.EndOfData(oViewStream) == false)
                            {
                                string[] sItemArray = MemoryMappedStreamController.ReadFields(oViewStream);

                                RecordHead oRecord = new RecordHead(sItemArray);
                                // Sheet 1 and any sheet directly after a cut sheet start a sort
                                // group. For example, with CutSheets {2, 5}, rows on sheets 1, 3
                                // and 6 get SortType 1 and all others get 0.
                                if (oRecord.MultiSheetNumber == 1 || oAnalyzer.CutSheets.Contains(oRecord.MultiSheetNumber - 1))
                                {
                                    oRecord.SortType = 1;
                                }
                                else
                                {
                                    oRecord.SortType = 0;
                                }
                                // Rows on a sheet listed in CutSheets get CutType 1, so with {2,
                                // 5} only sheets 2 and 5 are cut.
                                if (oAnalyzer.CutSheets.Contains(oRecord.MultiSheetNumber))
                                {
                                    oRecord.CutType = 1;
                                }
                                else
                                {
                                    oRecord.CutType = 0;
                                }

                                oRecord.SetField(sItemArray);
                                string sData = LibString.MakeSeparatorText(sItemArray, ',', '\"', true, true);

                                MemoryMappedStreamController.WriteLine(ref oNewMappedFile, ref oNewViewStream, sData);
                            }
                        }
                    }
                    finally
                    {
                        // As after the first pass, the rewritten file replaces the current one and
                        // the old one is disposed.
                        if (oNewViewStream != null)
                        {
                            oNewViewStream.Dispose();
                        }
                        m_oCurrentMappedFile?.Dispose();
                        m_oCurrentMappedFile = oNewMappedFile;
                    }
                }

                // For preview, every sheet is presented as a single record.
                if (m_bPreview == true)
                {
                    MemoryMappedFile oPreviewMappedFile = null;
                    MemoryMappedViewStream oPreviewViewStream = null;

                    try
                    {
                        oPreviewMappedFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), 1024000L);
                        oPreviewViewStream = oPreviewMappedFile.CreateViewStream();
                        using (MemoryMappedViewStream oViewStream = m_oCurrentMappedFile.CreateViewStream())
                        {
                            while (MemoryMappedStreamController.EndOfData(oViewStream) == false)
                            {
                                string[] sItemArray = MemoryMappedStreamController.ReadFields(oViewStream);

                                RecordHead oRecord = new RecordHead(sItemArray);
                                // RecordNum is replaced by the sheet number, so all rows on one
                                // sheet share one record number. For example, records 7, 8 and 9
                                // placed on sheet 2 all become record 2.
                                oRecord.RecordNum = oRecord.MultiSheetNumber;

                                oRecord.SetField(sItemArray);
                                string sData = LibString.MakeSeparatorText(sItemArray, ',', '\"', true, true);

                                MemoryMappedStreamController.WriteLine(ref oPreviewMappedFile, ref oPreviewViewStream, sData);

                                // The preview pass can also be cancelled between rows, with the
                                // same swap in the finally block.
                                if (m_oCancelToken != null)
                                {
                                    if (m_oCancelToken.Value.IsCancellationRequested == true)
                                    {
                                        ShowError("Wrn99000001");
                                        return EnumResult.Cancel;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The preview file becomes m_oCurrentMappedFile, replacing the multi-sheet
                        // file.
                        if (oPreviewViewStream != null)
                        {
                            oPreviewViewStream.Dispose();
                        }
                        m_oCurrentMappedFile?.Dispose();
                        m_oCurrentMappedFile = oPreviewMappedFile;
                    }
                }

                // All enabled passes have finished.
                return EnumResult.OK;
            }
            catch (Exception oException)
            {
                // The exception is logged and then shown with its message.
                PutExceptionLog(oException);
                ShowError("Err08000001", oException.Message);
            }

            // Reached only after the catch block.
            return EnumResult.Error;
        }

        /// <summary>
        /// 多面印刷の設定を確認する。
        /// </summary>
        /// <returns>チェック結果</returns>
        private EnumResult CheckMultipleSheetSettings()
        {
            // ラベルプリンタなら関係ない
            if (m_oLayoutFile.DesignSettings.DeviceType == EnumDeviceType.TelriviaPrinter)
            {
                // This device type is exempt from the multi-sheet size check.
                return EnumResult.OK;
            }

            // 多面設定していないのなら調べない
            if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple == false)
            {
                // Without multi-sheet settings there is nothing to compare.
                return EnumResult.OK;
            }

            // 制御用レイアウトのチェックをする
            if (m_oLayoutFile.DesignSettings.LayoutDesignSettings != null)
            {
                // The layout's sheet size is compared with the sheet size of the attached
                // control-layout design. The check runs only when LayoutDesignSettings is present.
                decimal nSheetWidth = m_oLayoutFile.DesignSettings.SheetSettings.SheetWidth;
                decimal nSheetHeight = m_oLayoutFile.DesignSettings.SheetSettings.SheetHeight;
                decimal nLayoutSheetWidth = m_oLayoutFile.DesignSettings.LayoutDesignSettings.SheetSettings.SheetWidth;
                decimal nLayoutSheetHeight = m_oLayoutFile.DesignSettings.LayoutDesignSettings.SheetSettings.SheetHeight;

                // For a color printer, each size is reduced by its own left and right and top and
                // bottom margins, so the printable areas are compared. For example, a width of 210
                // with margins 5 and 5 gives 200.
                if (m_oLayoutFile.DesignSettings.DeviceType == EnumDeviceType.ColorPrinter)
                {
                    nSheetWidth = nSheetWidth - m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginLeft - m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginRight;
                    nSheetHeight = nSheetHeight - m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginTop - m_oLayoutFile.DesignSettings.PrintDetailSettings.MarginBottom;
                    nLayoutSheetWidth = nLayoutSheetWidth - m_oLayoutFile.DesignSettings.LayoutDesignSettings.PrintDetailSettings.MarginLeft - m_oLayoutFile.DesignSettings.LayoutDesignSettings.PrintDetailSettings.MarginRight;
                    nLayoutSheetHeight = nLayoutSheetHeight - m_oLayoutFile.DesignSettings.LayoutDesignSettings.PrintDetailSettings.MarginTop - m_oLayoutFile.DesignSettings.LayoutDesignSettings.PrintDetailSettings.MarginBottom;
                }
                 
                // Absolute differences are used, so either size being the larger one counts.
                decimal nDiffValueWidth = Math.Abs(nSheetWidth - nLayoutSheetWidth);
                decimal nDiffValueHeight = Math.Abs(nSheetHeight - nLayoutSheetHeight);

                // 誤差範囲:コンバートツールの相対値取得端数処理と同じ(1.0mmまで誤差OK）
                if ((nDiffValueWidth > 1.0M) || (nDiffValueHeight > 1.0M))
                {
                    // A difference of exactly 1.0 passes. With widths of 200 and 201.0 the check
                    // is OK; 200 and 201.2 fails. Either dimension over the limit fails the whole
                    // check.
                    ShowError("Err08000001");
                    return EnumResult.Error;
                }
            }

            // Sizes match within tolerance, or there is no control layout to compare.
            return EnumResult.OK;
        }

        /// <summary>
        /// コマンドを生成する
        /// </summary>
        /// <returns>生成結果</returns>
        private EnumResult CreateCommandFormat()
        {
            // プリンター変数情報を取得
            List<SequencePrinterInfo> oPrinterSequenceInfo = new List<SequencePrinterInfo>();
            // Printer-sequence information is collected from the layout variables (flag false) and
            // then from the global file variables (flag true) into one list, which is passed to
            // every BodyCommandBuilder.
            GetPrinterSequence(false, m_oLayoutFile.Variables, ref oPrinterSequenceInfo);

            // グローバルファイルも確認対象に加える
            if (m_oGlobalFile != null)
            {
                GetPrinterSequence(true, m_oGlobalFile.Variables, ref oPrinterSequenceInfo);
            }

            OutputCommand oOutputCommand;
            BaseCommandBuilder oBaseCommandBuilder;
            BodyCommandBuilder oBodyCommandBuilder;

            // There are three setups. MLComponent mode has no OutputCommand and copies the
            // component print info and error-correction settings into both builders. Otherwise
            // OutputCommand targets the printer name and layout path, or the output file path when
            // m_bIsOutputFile is set.
            if (IsMLComponent)
            {
                // oOutputCommand stays null in MLComponent mode, and every later use of it is
                // guarded by IsMLComponent == false.
                oOutputCommand = null;
                oBaseCommandBuilder = new BaseCommandBuilder(m_sLayoutName, m_oPrinter);
                oBodyCommandBuilder = new BodyCommandBuilder(m_sLayoutName, m_oLayoutFile, m_oPrinter, m_oPrintOperationSettings, oPrinterSequenceInfo);
                oBaseCommandBuilder.MLComponentPrintInfo = this.MLComponentPrintInfo;
                oBaseCommandBuilder.PrintErrorCorection = m_oPrintErrorCorection;
                oBodyCommandBuilder.MLComponentPrintInfo = this.MLComponentPrintInfo;
                oBodyCommandBuilder.PrintErrorCorection = m_oPrintErrorCorection;
            }
            else if (m_bIsOutputFile == false)
            {
                oOutputCommand = new OutputCommand(m_sPrinterName, m_sLayoutPath);
                oBaseCommandBuilder = new BaseCommandBuilder(m_sLayoutName, m_oPrinter);
                oBodyCommandBuilder = new BodyCommandBuilder(m_sLayoutName, m_oLayoutFile, m_oPrinter, m_oPrintOperationSettings, oPrinterSequenceInfo);
            }
            else
            {
                oOutputCommand = new OutputCommand(m_sOutputFilePath);
                oBaseCommandBuilder = new BaseCommandBuilder(m_sLayoutName, m_oPrinter);
                oBodyCommandBuilder = new BodyCommandBuilder(m_sLayoutName, m_oLayoutFile, m_oPrinter, m_oPrintOperationSettings, oPrinterSequenceInfo);
            }
            // The history, trace and font-log handlers are attached in all three setups.
            oBaseCommandBuilder.PrintHistoryHandler = this.PrintHistoryHandler;
            oBodyCommandBuilder.TraceLogHandler = this.TraceLogHandler;
            oBodyCommandBuilder.WinFontLogHandler = this.WinFontLogHandler;
            oBodyCommandBuilder.WinFontLogDrawingNumOfTimes = this.WinFontLogDrawingNumOfTimes;

            // フォームオーバーレイレイアウトを利用するかを確認する
            bool bIsExecuteFormOverLay = false;
            // Outside MLComponent mode the overlay decision comes from IsExecuteFormOverLay.
            // Inside it, FormoverlayType decides: None disables the overlay, Load and Save both
            // require CanFormOverlay and enable it, and any other value falls back to
            // IsExecuteFormOverLay.
            if (IsMLComponent == false)
            {
                bIsExecuteFormOverLay = this.IsExecuteFormOverLay();
            }
            else
            {
                if (m_oMLComponentPrintInfo.FormoverlayType == MLComponentFormoverlayTypes.None)
                {
                    bIsExecuteFormOverLay = false;
                }
                else if (m_oMLComponentPrintInfo.FormoverlayType == MLComponentFormoverlayTypes.Load)
                {
                    if (CanFormOverlay() == false)
                    {
                        // Load or Save is requested but CanFormOverlay is false, so command
                        // building fails before any output starts.
                        ShowError("Cmp00000803");
                        return EnumResult.Error;
                    }

                    bIsExecuteFormOverLay = true;
                }
                else if (m_oMLComponentPrintInfo.FormoverlayType == MLComponentFormoverlayTypes.Save)
                {
                    if (CanFormOverlay() == false)
                    {
                        ShowError("Cmp00000803");
                        return EnumResult.Error;
                    }

                    bIsExecuteFormOverLay = true;
                }
                else
                {
                    bIsExecuteFormOverLay = this.IsExecuteFormOverLay();
                }
            }

            // The expanded print area is used only when the printer's area can expand and the
            // layout also asks for expansion.
            bool bFlag = m_oPrinter.PrinterInfo.Area.CanExpand;
            bool bIsExpandPrintArea = (bFlag) && (m_oLayoutFile.DesignSettings.PrintDetailSettings.IsPrintAreaExpansion);

            // bFormOverLay true means the overlay is already stored, so the save step below is
            // skipped. An MLComponent Load starts with it true; every other case starts false.
            bool bFormOverLay = false;

            // FormOverLayで処理する場合
            if (IsMLComponent)
            {
                if (m_oMLComponentPrintInfo.FormoverlayType == MLComponentFormoverlayTypes.Load)
                {
                    // ロード(参照を行う)場合
                    bFormOverLay = true;
                }
                else
                {
                    // ロード(参照を行う)以外の場合
                    bFormOverLay = false;
                }
            }

            // 裏面印刷判断をする
            bool bIsBothPrint = HasBackDesign(m_oLayoutFile);

            // bErrorFlag tells the finally block to cancel pending output. It is set on every
            // early return, whether from a command failure or a cancellation.
            bool bErrorFlag = false;
            try
            {
                // Start opens the send side before any page is built, and End in the finally block
                // closes it.
                if (IsMLComponent == false)
                {
                    // コマンド送信待ち受けを実行する
                    oOutputCommand.Start();
                }

                // The base type is Expanded or Standard. An MLComponent Load switches it to
                // ExpandedLoad or FormoverlayLoad.
                EnumBaseCommandType eBaseCommandType = bIsExpandPrintArea ? EnumBaseCommandType.Expanded : EnumBaseCommandType.Standard;

                if (IsMLComponent)
                {
                    if (m_oMLComponentPrintInfo.FormoverlayType == MLComponentFormoverlayTypes.Load)
                    {
                        eBaseCommandType = bIsExpandPrintArea ? EnumBaseCommandType.ExpandedLoad : EnumBaseCommandType.FormoverlayLoad;
                    }
                }

                // メモリを再利用したいので、この処理のタイミングでのみI/OやGC処理を起こすようにする
                // 途中パラレルコマンドを生成する処理でI/Oやメモリ解放を引き起こさないようにする
                LibSystemResource.IsRunOnlyOnceGcCollect = false;

                // The view stream reads the file left by ReplaceDesignObjectDataFile. Each call to
                // GetLayoutObjectDataForCreateCommand yields the next group of rows, and the log
                // handlers count each group as one page.
                using (MemoryMappedViewStream viewStream = m_oCurrentMappedFile.CreateViewStream())
                {
                    // データ件数分ループ
                    List<string[]> listLayoutObjectData;
                    while (this.GetLayoutObjectDataForCreateCommand(viewStream, out listLayoutObjectData) == true)
                    {
                        // nReturn holds the result of the most recent CreateCommandFormat call for
                        // this page.
                        EnumResult nReturn = EnumResult.OK;

                        if (this.HasTraceLogHandler)
                        {
                            this.TraceLogHandler.UpdatePageNumber();
                        }

                        if (this.HasWinFontLogHandler)
                        {
                            this.WinFontLogHandler.UpdatePageNumber();
                        }

                        // The first row's header decides the overlay: only a page with neither a
                        // head nor a tail layout can be the overlay source.
                        RecordHead oRecordHead = new RecordHead(listLayoutObjectData.First());

                        // みつけ印刷
                        if (bIsExecuteFormOverLay
                            && (bFormOverLay == false)
                            && (oRecordHead.HeadLayout < 1)
                            && (oRecordHead.TailLayout < 1))
                        {
                            // The following overlay command is logged against the form-overlay
                            // side.
                            if (this.HasTraceLogHandler)
                            {
                                this.TraceLogHandler.SetSheetSide(EnumTraceSheetSide.FormOverLay);
                            }

                            if (this.HasWinFontLogHandler)
                            {
                                this.WinFontLogHandler.SetSheetSide(EnumTraceSheetSide.FormOverLay);
                            }

                            // The overlay is built once, from the first qualifying page, as a Save
                            // command (ExpandedSave when the area is expanded). It is sent or
                            // queued before that page's normal front command.
                            nReturn = this.CreateCommandFormat(listLayoutObjectData, bIsExpandPrintArea ? EnumBaseCommandType.ExpandedSave : EnumBaseCommandType.FormoverlaySave, IsLastPrintData(viewStream), ref oBaseCommandBuilder, ref oBodyCommandBuilder);
                            if (nReturn != EnumResult.OK)
                            {
                                bErrorFlag = true;
                                return nReturn;
                            }
                            if (IsMLComponent == false)
                            {
                                // コマンド送信する
                                oOutputCommand.Output(oBaseCommandBuilder.HeaderCommand, oBodyCommandBuilder.BodyCommand, oBaseCommandBuilder.FooterCommand);
                            }
                            else
                            {
                                // The queued overlay entry is single-sided and not a back command,
                                // and it carries the builder's header and footer block counts.
                                MLComponentCommandInfo oCommandInfo = new MLComponentCommandInfo()
                                {
                                    IsBothSide = false,
                                    IsBackCommand = false,
                                    FormoverlayClear = oBaseCommandBuilder.FormoverlayClear,
                                    HeaderAckCount = oBaseCommandBuilder.HeaderBlockCount,
                                    FooterAckCount = oBaseCommandBuilder.FooterBlockCount,
                                    HeaderCommand = oBaseCommandBuilder.HeaderCommand,
                                    BodyCommand = oBodyCommandBuilder.BodyCommand,
                                    FooterCommand = oBaseCommandBuilder.FooterCommand
                                };
                                this.MLComponentPrintInfo.CommandInfos.Add(oCommandInfo);
                            }

                            // After saving, later pages use the Load base type, and bFormOverLay
                            // stops the overlay from being saved again.
                            eBaseCommandType = bIsExpandPrintArea ? EnumBaseCommandType.ExpandedLoad : EnumBaseCommandType.FormoverlayLoad;
                            bFormOverLay = true;

                            // ML Component形式保存に該当する場合は、フォームオーバーレイ用のデータ出力を実施して終了する
                            if (IsMLComponent)
                            {
                                // In MLComponent Save mode the loop ends once the overlay is
                                // stored, so that page's front command is not built.
                                if (m_oMLComponentPrintInfo.FormoverlayType == MLComponentFormoverlayTypes.Save)
                                {
                                    break;
                                }
                            }
                        }

                        // Logging switches to the front side for the page's main command.
                        if (this.HasTraceLogHandler)
                        {
                            this.TraceLogHandler.SetSheetSide(EnumTraceSheetSide.FrontSide);
                        }

                        if (this.HasWinFontLogHandler)
                        {
                            this.WinFontLogHandler.SetSheetSide(EnumTraceSheetSide.FrontSide);
                        }

                        // 片面コマンドを生成する
                        // フォームオーバレイレイアウトがある場合は、印刷に流用しない
                        eBaseCommandType = bIsBothPrint ? EnumBaseCommandType.FrontSide : eBaseCommandType;

                        // For two-sided layouts FrontSide replaces the current type on each page,
                        // including a Load type set above. Single-sided layouts keep Standard,
                        // Expanded or a Load type.
                        nReturn = this.CreateCommandFormat(listLayoutObjectData, eBaseCommandType, IsLastPrintData(viewStream), ref oBaseCommandBuilder, ref oBodyCommandBuilder);
                        if (nReturn != EnumResult.OK)
                        {
                            bErrorFlag = true;
                            return nReturn;
                        }
                        // Outside MLComponent mode the command is sent, and the history handler
                        // records the current time together with m_dtBaseTime.
                        if (IsMLComponent == false)
                        {
                            // コマンド送信する
                            oOutputCommand.Output(oBaseCommandBuilder.HeaderCommand, oBodyCommandBuilder.BodyCommand, oBaseCommandBuilder.FooterCommand);

                            if (this.HasPrintHistoryHandler)
                            {
                                this.PrintHistoryHandler.OnSentPrinter(DateTime.Now, m_dtBaseTime);
                            }
                        }
                        else
                        {
                            // IsBothSide marks this front entry as one half of a two-sided pair
                            // when the layout has a back design.
                            MLComponentCommandInfo oCommandInfo = new MLComponentCommandInfo()
                            {
                                IsBothSide = bIsBothPrint,
                                IsBackCommand = false,
                                FormoverlayClear = oBaseCommandBuilder.FormoverlayClear,
                                HeaderAckCount = oBaseCommandBuilder.HeaderBlockCount,
                                FooterAckCount = oBaseCommandBuilder.FooterBlockCount,
                                HeaderCommand = oBaseCommandBuilder.HeaderCommand,
                                BodyCommand = oBodyCommandBuilder.BodyCommand,
                                FooterCommand = oBaseCommandBuilder.FooterCommand
                            };
                            this.MLComponentPrintInfo.CommandInfos.Add(oCommandInfo);
                        }

                        // 裏面印刷判断の場合
                        if (bIsBothPrint)
                        {
                            // Back-side logging applies only to two-sided layouts.
                            if (this.HasTraceLogHandler)
                            {
                                this.TraceLogHandler.SetSheetSide(EnumTraceSheetSide.BackSide);
                            }

                            if (this.HasWinFontLogHandler)
                            {
                                this.WinFontLogHandler.SetSheetSide(EnumTraceSheetSide.BackSide);
                            }

                            // 裏面コマンドを生成する
                            eBaseCommandType = EnumBaseCommandType.BackSide;

                            // The back command is built from the same rows with the BackSide type,
                            // and IsLastPrintData is evaluated on the stream again.
                            nReturn = this.CreateCommandFormat(listLayoutObjectData, eBaseCommandType, IsLastPrintData(viewStream), ref oBaseCommandBuilder, ref oBodyCommandBuilder);
                            if (nReturn != EnumResult.OK)
                            {
                                bErrorFlag = true;
                                return nReturn;
                            }
                            if (IsMLComponent == false)
                            {
                                // コマンド送信する
                                oOutputCommand.Output(oBaseCommandBuilder.HeaderCommand, oBodyCommandBuilder.BodyCommand, oBaseCommandBuilder.FooterCommand);

                                if (this.HasPrintHistoryHandler)
                                {
                                    this.PrintHistoryHandler.OnSentPrinter(DateTime.Now, m_dtBaseTime);
                                }
                            }
                            else
                            {
                                // IsBackCommand true marks the second entry of the two-sided pair.
                                MLComponentCommandInfo oCommandInfo = new MLComponentCommandInfo()
                                {
                                    IsBothSide = bIsBothPrint,
                                    IsBackCommand = true,
                                    FormoverlayClear = oBaseCommandBuilder.FormoverlayClear,
                                    HeaderAckCount = oBaseCommandBuilder.HeaderBlockCount,
                                    FooterAckCount = oBaseCommandBuilder.FooterBlockCount,
                                    HeaderCommand = oBaseCommandBuilder.HeaderCommand,
                                    BodyCommand = oBodyCommandBuilder.BodyCommand,
                                    FooterCommand = oBaseCommandBuilder.FooterCommand
                                };
                                this.MLComponentPrintInfo.CommandInfos.Add(oCommandInfo);
                            }
                        }

                        // コマンド送信対象の処理終了後に中止される依頼がされていた場合は、そのまま停止する
                        if (m_oCancelToken != null)
                        {
                            // Cancellation is checked only after all of a page's commands are
                            // finished, so no page is stopped part-way. The flag makes the finally
                            // block cancel output.
                            if (m_oCancelToken.Value.IsCancellationRequested == true)
                            {
                                bErrorFlag = true;
                                ShowError("Wrn99000001");
                                return EnumResult.Cancel;
                            }
                        }

                        // Collection is allowed here, once per page, after that page's commands
                        // are out.
                        LibSystemResource.ExecuteOnlyOnceGcCollect();//10万枚計画 メモリ開放チェック
                    }
                }
            }
            finally
            {
                // On an error or a cancellation, pending output is cancelled before End. Both
                // calls happen only outside MLComponent mode.
                if (bErrorFlag && IsMLComponent == false)
                {
                    oOutputCommand.Cancel();
                }

                // コマンド送信待ち受けを停止する
                if (IsMLComponent == false)
                {
                    // End runs on every exit, normal or early, outside MLComponent mode.
                    oOutputCommand.End();
                }
            }

            // Every page has been processed, or the loop was left early in MLComponent Save mode.
            return EnumResult.OK;
        }
    }
}
