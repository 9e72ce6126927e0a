/*
 * Rewrites the current memory-mapped input, one comma-separated record per line, into print-ready
 * lines in two passes. The first pass reads each record and evaluates the editable layout and
 * global variables. It then builds a RecordHead, sets its sort and cut types and its head and tail
 * layout numbers from the sorting-mark mode and the output timings, and writes one or more lines.
 * It also stores how many pages fall into each group that a tail closes. Between the passes,
 * record-sequence variables are updated, and the second pass stamps each line with its group's
 * total print quantity. After each pass the new mapped file replaces m_oCurrentMappedFile, so the
 * second pass reads the first pass's output.
 */
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.IO;

using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Printer.Data;

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// プリンタコマンド生成２処理
    /// </summary>
    public partial class CreatePrinterCommandProc
    {
        #region メソッド
        /// <summary>
        /// レコード単位なし入力データをMLの演算子で演算処理を行う
        /// </summary>
        /// <returns>演算した結果</returns>
        private EnumResult EditRecord()
        {
            // Sum of PrintQty over all input records. In the second pass it becomes the total for
            // every line when no group was stored at all.
            int iResultPage = 0;
            // Pages counted since the last line that received a tail layout. Whenever a written
            // line gets a tail, this count is stored with that line's counter value and then reset
            // to 0. Example: lines with quantities 3 and 4, where the second line gets a tail,
            // store a group of 7.
            int iResultPageKari = 0;
            // Output line counter. It starts at m_nBeginRecordNumber and rises once per written
            // line, chunk lines included, so it matches the intLineNo values of the second pass.
            int iRcordNum = m_nBeginRecordNumber;
            // Next head layout number to hand out. It starts at 1 and rises after each assignment,
            // so heads are numbered 1, 2, 3 across the whole job in the order lines receive them.
            // A HeadLayout of 0 means no head.
            int iH = 1;
            // Next tail layout number. It follows the same numbering rule as iH and is counted
            // independently, so a job can hand out more heads than tails or the reverse.
            int iT = 1;
            // Becomes true once one written line has kept SortType 1 under the MLComponent
            // sort-mark rule. It is never reset inside the method and spans records, chunks and
            // both output paths, so only that first line keeps the sort flag.
            bool bSortCtlSend = false;
            /// Windows透かし判定用
            bool bWindowsTsukashi = false;
            /// レイアウト番号:スプール数
            List<TotalQtyInfo> lTotalQtyInfo = new List<TotalQtyInfo>();

            // Any exception from either pass, from the variable updates between them or from the
            // mapped files lands in the catch below. It is logged, shown as Err05010001 and
            // returned as EnumResult.Error.
            try
            {
                // ヘッドレイアウト番号挿入のタイミング
                var eHeaderOutputTiming = m_oPrintOperationSettings.HeaderTailSettings.HeaderOutputTiming;
                // テールレイアウト番号挿入のタイミング
                var eTailOutputTiming = m_oPrintOperationSettings.HeaderTailSettings.TailOutputTiming;

                // レコードを分割して出力するかどうか
                bool bDivideRecord = false;
                // bDivideRecord ends false only when CanDividRecord is false, the layout is not
                // multiple, PrintType is 0, and either HeaderTailSetting is off or neither the
                // head file nor the tail file is loaded. Every other combination makes it true. It
                // seeds reprint below, which decides whether PrintNumber records are split into
                // CutQty chunks.
                if (CanDividRecord())
                {
                    bDivideRecord = true;
                }
                else if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple)
                {
                    bDivideRecord = true;
                }
                else if (m_oMLComponentPrintInfo.PrintType == 0)
                {
                    // With PrintType 0, division needs header/tail output enabled for the
                    // component and at least one of the head and tail files loaded.
                    if (m_oMLComponentPrintInfo.HeaderTailSetting && (m_oHeadFile != null || m_oTailFile != null))
                    {
                        bDivideRecord = true;
                    }
                }
                else
                {
                    bDivideRecord = true;
                }

                // Declared outside the inner try so that its finally can dispose the stream and
                // hand the new file over as the current one, however the pass ends.
                MemoryMappedFile mmfOutputFile = null;
                MemoryMappedViewStream mmOutputFileStream = null;

                try
                {
                    // Creates a new mapped file of 1,024,000 bytes under a random name to receive
                    // the first pass's lines. Input comes from the existing m_oCurrentMappedFile,
                    // so reading and writing use separate files.
                    mmfOutputFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), 1024000L);
                    mmOutputFileStream = mmfOutputFile.CreateViewStream();

                    // The using block disposes this input view before the finally disposes the
                    // mapped file the view was created from.
                    using (MemoryMappedViewStream mmInputFileStream = this.m_oCurrentMappedFile.CreateViewStream())
                    {
                        // Counts input records from m_nBeginRecordNumber, so the first record read
                        // has the number m_nBeginRecordNumber + 1.
                        int iRecordNo = this.m_nBeginRecordNumber;

                        #region レコード単位
                        // Each iteration handles one input record, from reading its fields to
                        // writing every output line for it. Cancellation is checked only after all
                        // of that record's lines are written.
                        while (!MemoryMappedStreamController.EndOfData(mmInputFileStream))
                        {
                            iRecordNo++;

                            // True only for the first record read. Example: with
                            // m_nBeginRecordNumber 10, that is record 11.
                            bool isFirstPage = false;
                            if (iRecordNo == (m_nBeginRecordNumber + 1))
                            {
                                isFirstPage = true;
                            }

                            // True from the record whose number reaches m_nEndRecordNumber onward.
                            // With begin 10 and end 15, the fifth record read (number 15) is
                            // final, and so is any record after it.
                            bool isFinalPage = false;
                            if (iRecordNo >= m_nEndRecordNumber)
                            {
                                isFinalPage = true;
                            }

                            /// 行単位の処理
                            String[] sm_aLineField = MemoryMappedStreamController.ReadFields(mmInputFileStream);

                            #region 演算変数（レコード単位：MLC演算項目部）

                            //シーケンス値
                            int intSeq = StaticConst.PrintVariableData.HeaderItemCount;

                            // Layout variables are evaluated for each record before the record
                            // head is built, and only items that CanEdit accepts for the Layout
                            // reference are touched. intSeq is passed by value, so every call in
                            // this loop receives the same starting offset, HeaderItemCount, and
                            // the true argument marks the layout set.
                            foreach (VariableItem item in this.m_oLayoutFile.Variables)
                            {
                                if (this.m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Layout, item.Number))
                                {
                                    SetSequenceValueOfRecord(isFirstPage, intSeq,true, item, this.m_oLayoutFile.Variables, sm_aLineField);
                                }

                            }
                            // Global variables are evaluated only when a global file is loaded,
                            // and their offset is moved past the local variables. Example: with
                            // HeaderItemCount 5 and LocalVariableCount 3, every call gets 8. The
                            // false argument marks the global set.
                            if (m_oGlobalFile != null)
                            {
                                //シーケンス値
                                intSeq = StaticConst.PrintVariableData.HeaderItemCount + LocalVariableCount;

                                foreach (VariableItem item in this.m_oGlobalFile.Variables)
                                {
                                    if (this.m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Global, item.Number))
                                    {
                                        SetSequenceValueOfRecord(isFirstPage, intSeq, false, item, this.m_oGlobalFile.Variables, sm_aLineField);
                                    }
                                }
                            }

                            #endregion

                            /// レコードヘッド情報
                            RecordHead oRH;

                            // The sorting-mark mode starts from the print settings but is decided
                            // again for each record, because a preset can change it from record to
                            // record.
                            var eSortQrMark = m_oPrintOperationSettings.PrintSettings.SortingMarkCutType;
                            // With a preset, the mode and print number are looked up for the
                            // record's zero-based position (the first record read is 0). Both are
                            // written back into the shared print settings, so they persist for
                            // later records and after the method returns.
                            if (PrintPresetData != null)
                            {
                                int nValue = 0;
                                PrintPresetData.GetSortingMarkCutType(m_oLayoutFile.DesignSettings.DeviceType, iRecordNo - m_nBeginRecordNumber - 1, out eSortQrMark, out nValue);
                                m_oPrintOperationSettings.PrintSettings.SortingMarkCutType = eSortQrMark;
                                m_oPrintOperationSettings.PrintSettings.PrintNumber = nValue;
                            }

                            // PrintNumber mode falls back to Disable for this record when the
                            // stored print number is 0 or the record's own PrintQty is 0. Only the
                            // local mode changes, not the stored setting, so such a record goes
                            // through the Disable case of the switch.
                            if (eSortQrMark == EnumSortingMarkCutType.PrintNumber)
                            {
                                // This head is parsed only to read the record's PrintQty for the
                                // fallback check. The head used for output is built again from the
                                // fields below.
                                var oRecordHead = new RecordHead(sm_aLineField);
                                if (m_oPrintOperationSettings.PrintSettings.PrintNumber == 0 || oRecordHead.PrintQty == 0)
                                {
                                    eSortQrMark = EnumSortingMarkCutType.Disable;
                                }
                            }

                            // reprint decides whether a PrintNumber record is split into chunks.
                            // It starts as bDivideRecord. When the printer reports a sort mark and
                            // the IsMLComponent condition passes, it is also turned on for
                            // PrintNumber mode, so splitting then happens even without a divide
                            // setting.
                            Boolean reprint = bDivideRecord;
                            if (m_oPrinter.PrinterInfo.Print.SortMark)
                            {
                                if (!IsMLComponent || bWindowsTsukashi)
                                {
                                    if (!reprint)
                                        reprint = eSortQrMark == EnumSortingMarkCutType.PrintNumber;
                                }
                            }

                            // The chunked path is taken only by PrintNumber mode with reprint set.
                            // Every other record goes to the switch, where the PrintNumber case
                            // just sets sort and cut type 1 and writes a single line.
                            if (eSortQrMark == EnumSortingMarkCutType.PrintNumber && reprint != false)
                            {
                                // Parsed from the same field array the line is built from. Each
                                // chunk below changes this head's properties, writes them back
                                // into that array with SetField and serialises it, so the chunk
                                // lines share their data fields but carry their own quantity and
                                // layouts.
                                oRH = new RecordHead(sm_aLineField);

                                /// 欲しいトータルの発行枚数 総印刷枚数
                                iResultPage += oRH.PrintQty;

                                // Every chunk line starts with sort and cut type 1. The
                                // MLComponent rule further down may still replace SortType.
                                oRH.SortType = 1;
                                oRH.CutType = 1;

                                // The quantity still to write and the largest chunk size are both
                                // read before PrintQty is overwritten chunk by chunk.
                                int iTargetQty = oRH.PrintQty;
                                int iCutQty = oRH.CutQty;

                                // Counts the chunks already written for this record. The value 0
                                // marks the first chunk, which alone may get a head under the Job,
                                // Row, Page and ItemValue timings.
                                int iReprintLoop = 0;
                                /// 印刷数解析
                                while (iTargetQty > 0)
                                {
                                    // The requested quantity is split into chunks of at most
                                    // CutQty, and each chunk is written as its own output line.
                                    // For example, PrintQty 25 with CutQty 10 gives three lines
                                    // with quantities 10, 10 and 5, and iResultPageKari grows by
                                    // 25 in total. If CutQty is 0 or less, the whole remaining
                                    // quantity is written as one line through the other
                                    // branch.
                                    if (iCutQty > 0 && iTargetQty >= iCutQty)
                                    {
                                        oRH.PrintQty = iCutQty;
                                        iResultPageKari += iCutQty;

                                        iTargetQty = iTargetQty - iCutQty;
                                    }
                                    else
                                    {
                                        oRH.PrintQty = iTargetQty;
                                        iResultPageKari += iTargetQty;

                                        iTargetQty = 0;
                                    }

                                    {
                                        /// ヘッドレイアウト番号挿入
                                        #region MLComponentに印刷の場合は他の印刷設定に依存しない。
                                        if (!SetMLComponetHeadTail(ref oRH))
                                        {
                                            // Heads are assigned here only when
                                            // SetMLComponetHeadTail returns false. SortingCut
                                            // timing gives every chunk its own head; the other
                                            // timings give one only to the record's first chunk.
                                            // Example: a record split into 10, 10 and 5 under
                                            // SortingCut takes heads iH, iH+1 and iH+2.
                                            if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.SortingCut)
                                            {
                                                /// テール紙必要は
                                                oRH.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null
                                                && eHeaderOutputTiming == EnumHeaderOutputTiming.Job && isFirstPage
                                                && iReprintLoop == 0)
                                            {
                                                // Job timing on this path needs both the first
                                                // record and its first chunk, so this branch hands
                                                // out at most one head per run.
                                                oRH.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Row && iReprintLoop == 0)
                                            {
                                                /// テール紙必要は
                                                oRH.HeadLayout = iH;
                                                // Row timing gives each split record one head on its
                                                // first chunk, however many chunks follow.
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Page && iReprintLoop == 0
                                                && SearchNewPageRecord(oRH.RecordNum, true))
                                            {
                                                // 改ページあり
                                                oRH.HeadLayout = iH;
                                                // Page timing adds a head only on a record's first
                                                // chunk, and only when SearchNewPageRecord called
                                                // with true reports a match. Because &&
                                                // short-circuits, the search runs only once the head
                                                // file, the timing and the first-chunk test have all
                                                // passed.
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.ItemValue && iReprintLoop == 0
                                                && SearchSortCutItemRecord(oRH.RecordNum, true))
                                            {
                                                // ソートカットキー変更あり
                                                oRH.HeadLayout = iH;
                                                // ItemValue timing works the same way, using
                                                // SearchSortCutItemRecord called with true and the
                                                // same short-circuit order.
                                                ++iH;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH.HeadLayout = 0;
                                            }
                                            /// テールレイアウト
                                            if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.SortingCut)
                                            {
                                                /// テール紙必要は
                                                oRH.TailLayout = iT;
                                                // Tails mirror the heads. Under SortingCut every
                                                // chunk takes the next tail number, while Job, Row,
                                                // Page and ItemValue tag only the chunk that brings
                                                // iTargetQty down to 0, which is the record's last
                                                // chunk.
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null
                                                && eTailOutputTiming == EnumTailOutputTiming.Job && isFinalPage
                                                && iTargetQty <= 0)
                                            {
                                                /// テール紙必要は
                                                oRH.TailLayout = iT;
                                                // Job timing needs the final record and its last
                                                // chunk. Row needs only the last chunk, so a record
                                                // split into three chunks gets one tail, on its
                                                // third line.
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Row && iTargetQty <= 0)
                                            {
                                                /// テール紙必要は
                                                oRH.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Page && iTargetQty <= 0
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsPageEnd && isFinalPage) || SearchNewPageRecord(oRH.RecordNum, false)))
                                            {
                                                // 改ページあり
                                                oRH.TailLayout = iT;
                                                // Page and ItemValue tails also fire on the final
                                                // record when m_bFinalPageFile is set or when the
                                                // matching record-end flag is set. Otherwise they
                                                // need a match from the search called with false.
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.ItemValue && iTargetQty <= 0
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsNextSortCut && isFinalPage) || SearchSortCutItemRecord(oRH.RecordNum, false)))
                                            {
                                                // ソートカットキー変更あり
                                                oRH.TailLayout = iT;
                                                ++iT;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH.TailLayout = 0;
                                            }
                                        }
                                        #endregion 

                                    }
                                    /// 更新やファイル出力は１行づつ・・・面倒くさい
                                    if (IsMLComponent && !bWindowsTsukashi)
                                    {
                                        // For MLComponent output, the SortType set above is
                                        // replaced. With the component's sort mark, only the first
                                        // line written in the whole job keeps 1, and all later
                                        // lines get 0, including later chunks of the same record.
                                        // Without the sort mark every line gets 0. CutType is left
                                        // as it was.
                                        if (m_oMLComponentPrintInfo.SortMark)
                                        {
                                            if (!bSortCtlSend)
                                            {
                                                oRH.SortType = 1; // 先頭指示だけオン
                                                bSortCtlSend = true;
                                            }
                                            else
                                            {
                                                oRH.SortType = 0; // ２回目からはオフ
                                            }
                                        }
                                        else
                                        {
                                            // SortMarkがなし
                                            oRH.SortType = 0; // ２回目からはオフ
                                        }
                                    }
                                    /// 帳票ControlCardの再セット
                                    oRH.SetField(sm_aLineField);

                                    ///ファイル出力を常時かつ、１行づつ書いて、中断されても状態保持できるように
                                    String sOut = LibString.MakeSeparatorText(sm_aLineField, ',', '"', true, true);

                                    // Each line is written as soon as it is built, with fields
                                    // separated by commas and quoted with double quotes. The
                                    // writer receives the file and the stream by reference and may
                                    // replace them, which is why the finally reads these variables
                                    // again.
                                    MemoryMappedStreamController.WriteLine(ref mmfOutputFile, ref mmOutputFileStream, sOut);

                                    /// totalQty Rec Val
                                    iRcordNum = iRcordNum + 1;
                                    // A tail on this line closes a group: the line's counter value
                                    // and the pages counted since the previous tail are stored,
                                    // and the count restarts. Example: chunks of 10, 10 and 5 with
                                    // a tail only on the last chunk store one group of 25 for the
                                    // third line.
                                    if (oRH.TailLayout > 0)
                                    {
                                        lTotalQtyInfo.Add(new TotalQtyInfo(iRcordNum, iResultPageKari));
                                        iResultPageKari = 0;
                                    }
                                    // Incremented after the line is written, so the next chunk is
                                    // no longer treated as the first one.
                                    iReprintLoop++;
                                }
                            }
                            else
                            {
                                // Unsplit path: each record yields exactly one output line, and
                                // its whole quantity counts toward both the job total and the
                                // current group.
                                RecordHead oRH2 = new RecordHead(sm_aLineField);

                                /// 欲しいトータルの発行枚数 総印刷枚数
                                iResultPage += oRH2.PrintQty;
                                iResultPageKari += oRH2.PrintQty;

                                // The mode fixes SortType and CutType: Job gives 2 and 2; Row and
                                // PrintNumber give 1 and 1; Printer, EjectDefault and Disable give
                                // 0 and 0; Page, ItemValue and Operation decide per record. Every
                                // case except PrintNumber then calls SetMLComponetHeadTail before
                                // choosing head and tail numbers itself.
                                switch (eSortQrMark)
                                {
                                    // ソートカットをジョブ単位で使用する
                                    case EnumSortingMarkCutType.Job:
                                        oRH2.SortType = 2;
                                        oRH2.CutType = 2;
                                        #region MLComponentに印刷の場合は他の印刷設定に依存しない。
                                        // A true result leaves the head and tail as that call set
                                        // them, and none of the timing rules below apply to this
                                        // line.
                                        if (!SetMLComponetHeadTail(ref oRH2))
                                        {
                                            if (m_oHeadFile != null
                                                && eHeaderOutputTiming == EnumHeaderOutputTiming.Job && isFirstPage
                                            )
                                            {
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Row)
                                            {
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Page && SearchNewPageRecord(oRH2.RecordNum, true))
                                            {
                                                // 改ページあり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.ItemValue && SearchSortCutItemRecord(oRH2.RecordNum, true))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else
                                            {
                                                oRH2.HeadLayout = 0;
                                            }

                                            // In Job mode the SortingCut timing has no branch, so
                                            // it yields neither head nor tail. Job timing tags the
                                            // first and final records. Unlike the chunked path,
                                            // Row timing here puts both a head and a tail on every
                                            // record, so with fresh counters three records get
                                            // heads 1, 2, 3 and tails 1, 2, 3.
                                            if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Job && isFinalPage)
                                            {
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Row)
                                            {
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Page
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsPageEnd && isFinalPage) || SearchNewPageRecord(oRH2.RecordNum, false)))
                                            {
                                                // 改ページあり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.ItemValue
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsNextSortCut && isFinalPage) || SearchSortCutItemRecord(oRH2.RecordNum, false)))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else
                                            {
                                                oRH2.TailLayout = 0;
                                            }
                                        }
                                        #endregion
                                        break;

                                    // ソートカットを使用しない(プリンター動作・排紙カット既定も同じ)
                                    case EnumSortingMarkCutType.Printer:
                                    // Printer, EjectDefault and Disable share one branch. It sets
                                    // no sort or cut marks and makes the same head and tail
                                    // choices as Job mode.
                                    case EnumSortingMarkCutType.EjectDefault:
                                    case EnumSortingMarkCutType.Disable:
                                        oRH2.SortType = 0;
                                        oRH2.CutType = 0;
                                        #region MLComponentに印刷の場合は他の印刷設定に依存しない。
                                        if (!SetMLComponetHeadTail(ref oRH2))
                                        {
                                            if (m_oHeadFile != null
                                                && eHeaderOutputTiming == EnumHeaderOutputTiming.Job && isFirstPage
                                            )
                                            {
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Row)
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Page && SearchNewPageRecord(oRH2.RecordNum, true))
                                            {
                                                // 改ページあり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.ItemValue && SearchSortCutItemRecord(oRH2.RecordNum, true))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = 0;
                                            }

                                            if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Job && isFinalPage)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Row)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Page
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsPageEnd && isFinalPage) || SearchNewPageRecord(oRH2.RecordNum, false)))
                                            {
                                                // 改ページあり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.ItemValue
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsNextSortCut && isFinalPage) || SearchSortCutItemRecord(oRH2.RecordNum, false)))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = 0;
                                            }
                                        }
                                        #endregion
                                        break;

                                    // ソートカットで「行」を使用する
                                    case EnumSortingMarkCutType.Row:
                                        // Row mode marks every record with sort and cut type 1.
                                        // Its SortingCut timing gives every record both a head and
                                        // a tail, just as Row timing does. The Job timing test
                                        // still comes first.
                                        oRH2.SortType = 1;
                                        oRH2.CutType = 1;
                                        if (!SetMLComponetHeadTail(ref oRH2))
                                        {
                                            if (m_oHeadFile != null
                                                && eHeaderOutputTiming == EnumHeaderOutputTiming.Job && isFirstPage
                                            )
                                            {
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.SortingCut)
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Row)
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Page && SearchNewPageRecord(oRH2.RecordNum, true))
                                            {
                                                // 改ページあり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.ItemValue && SearchSortCutItemRecord(oRH2.RecordNum, true))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = 0;
                                            }

                                            if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Job && isFinalPage)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.SortingCut)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Row)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Page
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsPageEnd && isFinalPage) || SearchNewPageRecord(oRH2.RecordNum, false)))
                                            {
                                                // 改ページあり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.ItemValue
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsNextSortCut && isFinalPage) || SearchSortCutItemRecord(oRH2.RecordNum, false)))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = 0;
                                            }
                                        }
                                        break;
                                    // ソートカットで「ページ」を使用する
                                    case EnumSortingMarkCutType.Page:
                                        // Page mode takes its marks from page breaks. SortType is
                                        // 1 when SearchNewPageRecord called with true reports a
                                        // break at this record. CutType is 1 when the call with
                                        // false does, or on the final record when m_bFinalPageFile
                                        // or m_bIsRecordEndAsPageEnd is set.
                                        Boolean oSortingCutOnPage = SearchNewPageRecord(oRH2.RecordNum, true);
                                        if (oSortingCutOnPage)
                                        {
                                            // 改ぺージ ON
                                            oRH2.SortType = 1;
                                        }
                                        else
                                        {
                                            // 改ぺージ OFF
                                            oRH2.SortType = 0;
                                        }

                                        // && binds tighter than ||, so the last operand reads
                                        // (m_bIsRecordEndAsPageEnd && isFinalPage).
                                        Boolean oSortingCutOffPage = SearchNewPageRecord(oRH2.RecordNum, false) || (m_bFinalPageFile && isFinalPage) || m_bIsRecordEndAsPageEnd && isFinalPage;
                                        if (oSortingCutOffPage)
                                        {
                                            // 改ぺージ ON
                                            oSortingCutOffPage = true;
                                            oRH2.CutType = 1;
                                        }
                                        else
                                        {
                                            // 改ぺージ OFF
                                            oSortingCutOffPage = false;
                                            oRH2.CutType = 0;
                                        }

                                        if (bWindowsTsukashi)
                                        {
                                            oRH2.SortType = 1;
                                            oRH2.CutType = 1;
                                            oSortingCutOnPage = true;
                                            oSortingCutOffPage = true;
                                        }

                                        #region MLComponentに印刷の場合は他の印刷設定に依存しない。
                                        if (!SetMLComponetHeadTail(ref oRH2))
                                        {
                                            if (m_oHeadFile != null
                                                && eHeaderOutputTiming == EnumHeaderOutputTiming.Job && isFirstPage
                                            )
                                            {
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.SortingCut && oSortingCutOnPage)
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = iH;
                                                // Under SortingCut timing, the head goes on records
                                                // that start a page and the tail below goes on
                                                // records that end one. With both timings set to
                                                // SortingCut, each page's lines therefore lie
                                                // between one head and one tail.
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Row)
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Page && SearchNewPageRecord(oRH2.RecordNum, true))
                                            {
                                                // 改ページあり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.ItemValue && SearchSortCutItemRecord(oRH2.RecordNum, true))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = 0;
                                            }

                                            if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Job && isFinalPage)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.SortingCut && oSortingCutOffPage)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Row)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Page
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsPageEnd && isFinalPage) || SearchNewPageRecord(oRH2.RecordNum, false)))
                                            {
                                                // 改ページあり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.ItemValue
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsNextSortCut && isFinalPage) || SearchSortCutItemRecord(oRH2.RecordNum, false)))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = 0;
                                            }
                                        }
                                        #endregion
                                        break;
                                    // ソートカットで「アイテムの値」を使用する
                                    case EnumSortingMarkCutType.ItemValue:
                                        // ItemValue mode works like Page mode but uses sort-cut
                                        // key changes. SortType follows SearchSortCutItemRecord
                                        // called with true. CutType follows the call with false,
                                        // or the final record when m_bFinalPageFile or
                                        // m_bIsRecordEndAsNextSortCut is set.
                                        Boolean oNewItemValueOn = SearchSortCutItemRecord(oRH2.RecordNum, true);
                                        if (oNewItemValueOn)
                                        {
                                            oRH2.SortType = 1;
                                            // アイテム ON
                                        }
                                        else
                                        {
                                            oRH2.SortType = 0;
                                            // アイテム OFF
                                        }

                                        Boolean oNewItemValueOff = SearchSortCutItemRecord(oRH2.RecordNum, false) || (m_bFinalPageFile && isFinalPage) || m_bIsRecordEndAsNextSortCut && isFinalPage;
                                        if (oNewItemValueOff)
                                        {
                                            // アイテム ON
                                            oNewItemValueOff = true;
                                            oRH2.CutType = 1;
                                        }
                                        else
                                        {
                                            // アイテム OFF2
                                            oNewItemValueOff = false;
                                            oRH2.CutType = 0;
                                        }

                                        if (bWindowsTsukashi)
                                        {
                                            oRH2.SortType = 1;
                                            oRH2.CutType = 1;
                                            oNewItemValueOn = true;
                                            oNewItemValueOff = true;
                                        }

                                        #region MLComponentに印刷の場合は他の印刷設定に依存しない。
                                        if (!SetMLComponetHeadTail(ref oRH2))
                                        {
                                            if (m_oHeadFile != null
                                                && eHeaderOutputTiming == EnumHeaderOutputTiming.Job && isFirstPage
                                            )
                                            {
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.SortingCut && oNewItemValueOn)
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = iH;
                                                // Under SortingCut timing, the head goes on records
                                                // where a new key value begins, and the tail below
                                                // goes on records where it ends.
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Row)
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Page && SearchNewPageRecord(oRH2.RecordNum, true))
                                            {
                                                // 改ページあり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.ItemValue && SearchSortCutItemRecord(oRH2.RecordNum, true))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = 0;
                                            }

                                            if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Job && isFinalPage)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.SortingCut && oNewItemValueOff)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Row)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Page
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsPageEnd && isFinalPage) || SearchNewPageRecord(oRH2.RecordNum, false)))
                                            {
                                                // 改ページあり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.ItemValue
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsNextSortCut && isFinalPage) || SearchSortCutItemRecord(oRH2.RecordNum, false)))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = 0;
                                            }
                                        }
                                        #endregion
                                        break;
                                    // ソートカットで「操作」を使用する
                                    case EnumSortingMarkCutType.Operation:
                                        // Operation mode ignores the record contents. SortType is
                                        // 1 only on the first record, and only when
                                        // m_bFirstPageFile is set. CutType is 1 only on final
                                        // records, and only when m_bFinalPageFile is set.
                                        Boolean oNewOperationOn = (m_bFirstPageFile && isFirstPage);
                                        if (oNewOperationOn)
                                        {
                                            // 改ぺージ ON
                                            oRH2.SortType = 1;
                                        }
                                        else
                                        {
                                            // 改ぺージ OFF
                                            oRH2.SortType = 0;
                                        }
                                        Boolean oNewOperationOff = (m_bFinalPageFile && isFinalPage);

                                        if (oNewOperationOff)
                                        {
                                            // 改ぺージ ON
                                            oRH2.CutType = 1;
                                        }
                                        else
                                        {
                                            // 改ぺージ OFF
                                            oRH2.CutType = 0;
                                        }

                                        if (bWindowsTsukashi)
                                        {
                                            oRH2.SortType = 1;
                                            oRH2.CutType = 1;
                                            oNewOperationOn = true;
                                            oNewOperationOff = true;
                                        }

                                        #region MLComponentに印刷の場合は他の印刷設定に依存しない。
                                        if (!SetMLComponetHeadTail(ref oRH2))
                                        {
                                            if (m_oHeadFile != null
                                                && eHeaderOutputTiming == EnumHeaderOutputTiming.Job && isFirstPage
                                            )
                                            {
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.SortingCut && oNewOperationOn)
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Row)
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.Page && SearchNewPageRecord(oRH2.RecordNum, true))
                                            {
                                                // 改ページあり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else if (m_oHeadFile != null && eHeaderOutputTiming == EnumHeaderOutputTiming.ItemValue && SearchSortCutItemRecord(oRH2.RecordNum, true))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.HeadLayout = iH;
                                                ++iH;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH2.HeadLayout = 0;
                                            }

                                            if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Job && isFinalPage)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.SortingCut && oNewOperationOff)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Row)
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.Page
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsPageEnd && isFinalPage) || SearchNewPageRecord(oRH2.RecordNum, false)))
                                            {
                                                // 改ページあり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else if (m_oTailFile != null && eTailOutputTiming == EnumTailOutputTiming.ItemValue
                                                && ((m_bFinalPageFile && isFinalPage) || (m_bIsRecordEndAsNextSortCut && isFinalPage) || SearchSortCutItemRecord(oRH2.RecordNum, false)))
                                            {
                                                // ソートカットキー変更あり
                                                oRH2.TailLayout = iT;
                                                ++iT;
                                            }
                                            else
                                            {
                                                /// テール紙必要は
                                                oRH2.TailLayout = 0;
                                            }
                                        }
                                        #endregion
                                        break;
                                    // 個片印刷
                                    case EnumSortingMarkCutType.PrintNumber:
                                        // Reached by PrintNumber records that were not split
                                        // because reprint was false. They get sort and cut type 1,
                                        // but this case assigns no head or tail and does not call
                                        // SetMLComponetHeadTail.
                                        oRH2.SortType = 1;
                                        oRH2.CutType = 1;
                                        break;
                                }


                                /// 更新やファイル出力は１行づつ・・・面倒くさい
                                if (IsMLComponent && !bWindowsTsukashi)
                                {
                                    // The same job-wide rule as on the chunked path. bSortCtlSend
                                    // is shared, so whichever path writes the first line uses up
                                    // the single sort flag.
                                    if (m_oMLComponentPrintInfo.SortMark)
                                    {
                                        if (!bSortCtlSend)
                                        {
                                            oRH2.SortType = 1; // 先頭指示だけオン
                                            bSortCtlSend = true;
                                        }
                                        else
                                        {
                                            oRH2.SortType = 0; // ２回目からはオフ
                                        }
                                    }
                                    else
                                    {
                                        // SortMarkがなし
                                        oRH2.SortType = 0; // ２回目からはオフ
                                    }
                                }
                                /// 帳票ControlCardの再セット
                                oRH2.SetField(sm_aLineField);

                                ///ファイル出力を常時かつ、１行づつ書いて、中断されても状態保持できるように
                                String sOut = LibString.MakeSeparatorText(sm_aLineField, ',', '"', true, true);

                                // This path writes one line per record, so iRcordNum and iRecordNo
                                // rise together here. They drift apart only by the extra chunk
                                // lines of the split path.
                                MemoryMappedStreamController.WriteLine(ref mmfOutputFile, ref mmOutputFileStream, sOut);

                                /// totalQty Rec Val
                                iRcordNum = iRcordNum + 1;
                                // Same group bookkeeping as on the chunked path. The group's page
                                // count covers every line written since the previous tail.
                                if (oRH2.TailLayout > 0)
                                {
                                    lTotalQtyInfo.Add(new TotalQtyInfo(iRcordNum, iResultPageKari));
                                    iResultPageKari = 0;
                                }

                            }
                            #region キャンセルの対応

                            // Checked once per input record, after its lines are written. On
                            // cancel a warning is shown and Cancel is returned. The finally still
                            // runs, so the partly written output becomes the current file.
                            if (m_oCancelToken != null && m_oCancelToken.Value.IsCancellationRequested)
                            {
                                ShowError("Wrn99000001");
                                return EnumResult.Cancel;
                            }
                            #endregion
                        }
                        #endregion
                        #region 最終行で切り出していた部分の回収
                        if (iResultPageKari > 0)
                        {
                            lTotalQtyInfo.Add(new TotalQtyInfo(iRcordNum, iResultPageKari));
                            iResultPageKari = 0;
                        }
                        #endregion
                    }
                }
                finally
                {
                    // Runs on normal end, on cancel and on exception. The output view is disposed,
                    // the old input file is released, and the new file, left open, becomes
                    // m_oCurrentMappedFile.
                    if (mmOutputFileStream != null)
                    {
                        mmOutputFileStream.Dispose();
                    }
                    if (m_oCurrentMappedFile != null)
                    {
                        m_oCurrentMappedFile.Dispose();
                    }

                    // After a cancel, this file holds only the lines written up to that point.
                    m_oCurrentMappedFile = mmfOutputFile;
                }

                #region 演算変数でレコードシーケンスの場合は、値を書き換える。
                // Runs between the passes, after every record has been read. Only layout items
                // that CanEdit accepts and that are record-sequence items go to
                // UpdateSequenceValue, and the global set follows when a global file is loaded.
                foreach (VariableItem item in this.m_oLayoutFile.Variables)
                {
                    if (this.m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Layout, item.Number)
                        && item.IsRecordSequenceItem())
                    {
                        ///配列
                        UpdateSequenceValue(item, this.m_oLayoutFile.Variables);
                    }
                }
                if (m_oGlobalFile != null)
                {
                    foreach (VariableItem item in this.m_oGlobalFile.Variables)
                    {
                        if (this.m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Global, item.Number)
                            && item.IsRecordSequenceItem())
                        {
                            ///配列
                            UpdateSequenceValue(item, this.m_oGlobalFile.Variables);
                        }
                    }
                }
                #endregion

                // Clearing both variables means that if the new file cannot be created, the
                // finally below does not touch the first pass's stream again and does not put back
                // its file, which is already the current one.
                mmfOutputFile = null;
                mmOutputFileStream = null;
                try
                {
                    /// メモリマップトファイル作成
                    mmfOutputFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), 1024000L);
                    mmOutputFileStream = mmfOutputFile.CreateViewStream();

                    // The second pass copies every line of the first pass's output into another
                    // fresh file of the same size. The only value it sets is the total print
                    // quantity.
                    using (MemoryMappedViewStream mmInputFileStream = this.m_oCurrentMappedFile.CreateViewStream())
                    {
                        #region 変更項目のうち、レコードシーケンスの値を更新する。
                        {
                            // Restarts from m_nBeginRecordNumber and rises once per line, so it
                            // takes the same values iRcordNum had when each line was written. That
                            // lets it be compared with the stored group ends.
                            int intLineNo = m_nBeginRecordNumber;
                            // Points at the group the current line belongs to and only moves
                            // forward.
                            int intTotalQtyIndex = 0;
                            int intTotaltQty;
                            while (!MemoryMappedStreamController.EndOfData(mmInputFileStream))
                            {
                                intLineNo++;

                                var arrField = MemoryMappedStreamController.ReadFields(mmInputFileStream);
                                RecordHead oRH = new RecordHead(arrField);

                                // With no stored groups, every line gets the job total
                                // iResultPage.
                                if (lTotalQtyInfo.Count == 0)
                                {
                                    intTotaltQty = iResultPage;
                                }
                                else
                                {
                                    if (intLineNo > lTotalQtyInfo[intTotalQtyIndex].Rec)
                                    {
                                        ++intTotalQtyIndex;
                                    }
                                    intTotaltQty = lTotalQtyInfo[intTotalQtyIndex].TotaltQty;
                                }
                                // Only TotalPrintQty is set here. It is written back into the
                                // fields, and the line is serialised with the same separator and
                                // quoting as in the first pass.
                                oRH.TotalPrintQty = intTotaltQty;
                                oRH.SetField(arrField);
                                String sOut = LibString.MakeSeparatorText(arrField, ',', '"', true, true);

                                MemoryMappedStreamController.WriteLine(ref mmfOutputFile, ref mmOutputFileStream, sOut);

                                #region キャンセルの対応

                                // In this pass, cancellation is checked once per line.
                                if (m_oCancelToken != null && m_oCancelToken.Value.IsCancellationRequested)
                                {
                                    ShowError("Wrn99000001");
                                    return EnumResult.Cancel;
                                }
                                #endregion
                            }
                        }
                        #endregion
                    }
                }
                finally
                {
                    // The same hand-over as after the first pass: the first pass's file is
                    // disposed and the stamped file becomes current.
                    if (mmOutputFileStream != null)
                    {
                        mmOutputFileStream.Dispose();
                    }
                    if (m_oCurrentMappedFile != null)
                    {
                        m_oCurrentMappedFile.Dispose();
                    }

                    m_oCurrentMappedFile = mmfOutputFile;
                }

                // OK is returned only after both passes have finished and the stamped file is
                // current.
                return EnumResult.OK;
            }
            catch (Exception e)
            {
                // By the time this runs, the finally of whichever pass was active has already
                // disposed its view and swapped the current file.
                PutExceptionLog(e);
                ShowError("Err05010001", e.Message);
                return EnumResult.Error;
            }
        }
        #endregion
    }
}
