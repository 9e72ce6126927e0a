/*
 * Splits and expands print-order records held in memory-mapped files, advancing sequence-number
 * variables as it goes, then turns each record into design-object data lines. DividRecord reads
 * the current mapped file row by row and writes one single-copy row for each copy the row's header
 * asks for. For each copy it advances the layout (local) and then the global sequence variables
 * through SetSequenceValueOfPrintNumberOrItem, and adjusts the sort, cut, head and tail flags.
 * CreateDesignObjectDataFile reads that result and writes up to three rows per input row (head,
 * main, tail) through WriteDesignObjectRecord and CreateDesignObjectRecord. Both passes swap a
 * newly built mapped file into m_oCurrentMappedFile in a finally block, so the second pass must
 * run after the first to read its output. Sequence state lives in the VariableItem objects
 * themselves, so calls depend on the order in which rows and variables are processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using System.Windows;
using System.IO;
using System.IO.MemoryMappedFiles;
using Microsoft.Win32.SafeHandles;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;
using Text = TELRIVIA.MLV5.Common.Design.Data.Text;

namespace TELRIVIA.MLV5.Common.Print
{
    using Graphic = TELRIVIA.MLV5.Common.Design.Data.Graphic;
    /// <summary>
    /// プリンタコマンド作成処理クラス
    /// </summary>
    public partial class CreatePrinterCommandProc
    {
        #region プライベート関数

        /// <summary>
		/// レコードの分割処理
		/// </summary>
        private EnumResult DividRecord()
        {
            // Any exception from reading, parsing or writing ends here: it is logged, shown as
            // Err05010001 and turned into EnumResult.Error, after the inner finally has already
            // swapped files.
            try
            {
                // Copy counter within the current record number: set to 1 when RecordNum changes
                // and raised after each written copy, so consecutive rows with the same RecordNum
                // keep counting (RecordNum 5 with quantity 3 gives 1, 2, 3; a following row also
                // numbered 5 starts at 4).
                int nPageCount = 0;
                // Last RecordNum seen; because it starts at 0, the first row resets nPageCount to
                // 1 unless its own RecordNum is 0, in which case the counter starts at 0.
                int nRecordNum = 0;
                // Zero-based index of the input row, raised once per row whatever its quantity; it
                // is passed on as nRecordCounter so the callee can tell the first row (0) from
                // later rows.
                int nReadRowNo = 0;
			    MemoryMappedFile oTempMappedFile = null;
			    MemoryMappedViewStream oTempMappedStream = null;
			    try
			    {
				    // Output goes to a fresh mapped file with a random name and a starting
				    // capacity of 1,024,000 bytes; WriteLine receives the file and its stream by
				    // ref, so it can replace both, and the finally block disposes whatever the
				    // variables hold at that time.
				    oTempMappedFile = MemoryMappedFile.CreateNew(
							    Path.GetRandomFileName(),
							    1024000L
							    );
				    // Single view stream over the new file that every WriteLine call appends
				    // through.
				    oTempMappedStream = oTempMappedFile.CreateViewStream();

				    //一時データファイルを開いて，全バイトを調査する
				    using (MemoryMappedViewStream oInputViewStream = m_oCurrentMappedFile.CreateViewStream())
				    {
					    // One pass per input row; each row is a field array whose leading items
					    // are the record header, followed by local and then global variable
					    // columns.
					    for(;!MemoryMappedStreamController.EndOfData(oInputViewStream);)
					    {
						    //レコード情報を取得
						    string[] sVariableData = MemoryMappedStreamController.ReadFields(oInputViewStream);
						    // The quantity is read before PrintQty is forced to 1, because each
						    // written row stands for exactly one copy while the loop below repeats
						    // the row nRecordQty times.
						    RecordHead oRecordHead = new RecordHead(sVariableData);
						    int nRecordQty = oRecordHead.PrintQty;
						    oRecordHead.PrintQty = 1;
						    // The original sort, cut, head and tail flags are kept in locals
						    // because the copy loop overwrites them on oRecordHead for each copy
						    // and needs the original values on every pass.
						    int nSortType = oRecordHead.SortType;
						    int nCutType = oRecordHead.CutType;
						    int nHeadLayout = oRecordHead.HeadLayout;
						    int nTailLayout = oRecordHead.TailLayout;

						    //レコード番号が変わるとき
						    //レコード開始のページ番号を1ページから数えるようにします
						    if(nRecordNum != oRecordHead.RecordNum)
						    {
							    // Example: rows with RecordNum 1, 1, 2 and quantities 2, 1, 1 give
							    // page counts 1, 2 for the first row, 3 for the second and 1 for
							    // the third.
							    nPageCount = 1;
						    }

						    //レコードの分割
						    for(int nDivqty = 1; nDivqty <= nRecordQty; nDivqty++)
						    {
							    //ローカル変数の連番処理
							    int nStartIndex = StaticConst.PrintVariableData.HeaderItemCount;
							    // Local variable columns start right after the header items, so a
							    // variable's column is HeaderItemCount plus its position in the
							    // layout's variable list.
							    foreach(VariableItem oVariableItem in m_oLayoutFile.Variables)
							    {
								    // Variables the target info does not allow editing keep the
								    // values already in the row.
								    if (!m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Layout, oVariableItem.Number))
								    {
									    continue;
								    }
								    // Only print-number and item sequences are advanced here;
								    // every other variable is copied through unchanged.
								    if (!oVariableItem.IsPrintNumberSequenceItem() && !oVariableItem.IsItemSequenceItem())
								    {
									    continue;
								    }
								    bool bInit = false;
								    int nRecordCounter = 0;
								    string[] sArrayJudgeData = null;
								    // From the second copy on, bInit stays false, which tells the
								    // callee to advance the sequence rather than reuse the
								    // starting value.
								    if (nDivqty > 1)
								    {
									    nRecordCounter = nReadRowNo;
								    }
								    else
								    {
									    // On the first copy a judge-conditioned sequence reads its
									    // judge values from this row, and SetJudgeSequenceValue's
									    // result decides whether the sequence counts as freshly
									    // initialised; other sequences are treated as initialised.
									    if (oVariableItem.IsJudgeSequenceItem())
									    {
										    GetJudgeSequenceData(oVariableItem, m_oLayoutFile.Variables, nStartIndex, sVariableData, out sArrayJudgeData);
										    bInit = oVariableItem.SetJudgeSequenceValue(sArrayJudgeData, m_oMLEncoding, !m_bPreview);
									    }
									    else
									    {
										    bInit = true;
										    nRecordCounter = nReadRowNo;
									    }
								    }
								    // True marks a local variable; nPageCount is passed as the
								    // callee's nRecordQty, so in that method the value means
								    // "which copy of this record number", and 1 means the first
								    // copy.
								    SetSequenceValueOfPrintNumberOrItem(true, nStartIndex, bInit, nRecordCounter, nPageCount, oVariableItem, m_oLayoutFile.Variables, sVariableData);
							    }

							    //グローバル変数の連番処理
							    if (m_oGlobalFile != null)
							    {
                                    // Global variable columns come after every local column, so
                                    // their offset adds LocalVariableCount to the header size.
                                    nStartIndex = StaticConst.PrintVariableData.HeaderItemCount + LocalVariableCount;
								    foreach(VariableItem oVariableItem in m_oGlobalFile.Variables)
								    {
                                        if (!m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Global, oVariableItem.Number))
                                        {
                                            continue;
                                        }
									    if (!oVariableItem.IsPrintNumberSequenceItem() && !oVariableItem.IsItemSequenceItem())
									    {
										    continue;
									    }
									    bool bInit = false;
									    int nRecordCounter = 0;
									    string[] sArrayJudgeData = null;
									    if (nDivqty > 1)
									    {
										    nRecordCounter = nReadRowNo;
									    }
									    else
									    {
										    if (oVariableItem.IsJudgeSequenceItem())
										    {
											    GetJudgeSequenceData(oVariableItem, m_oGlobalFile.Variables, nStartIndex, sVariableData, out sArrayJudgeData);
											    bInit = oVariableItem.SetJudgeSequenceValue(sArrayJudgeData, m_oMLEncoding, !m_bPreview);
										    }
										    else
										    {
											    bInit = true;
											    nRecordCounter = nReadRowNo;
										    }
									    }
									    // Same steps as the local loop, but with false for global,
									    // global columns and the global variable list for index
									    // and link lookups.
									    SetSequenceValueOfPrintNumberOrItem(false, nStartIndex, bInit, nRecordCounter, nPageCount, oVariableItem, m_oGlobalFile.Variables, sVariableData);
								    }
							    }

							    //ソートタイプ
							    if(nSortType == 1)
							    {
								    // A sort mark stays only on the first copy so a split record
								    // is sorted once; later copies get 0.
								    if(nDivqty == 1)
								    {
									    oRecordHead.SortType = 1;
								    }
								    else
								    {
									    oRecordHead.SortType = 0;
								    }
							    }

							    //カットタイプ
							    if(nCutType == 1)
							    {
								    // A cut mark stays only on the last copy; with quantity 3 and
								    // cut type 1 the copies get 0, 0, 1.
								    if(nDivqty == nRecordQty)
								    {
									    oRecordHead.CutType = 1;
								    }
								    else
								    {
									    oRecordHead.CutType = 0;
								    }
							    }

							    //ヘッダーレイアウト
							    if(nHeadLayout > 0)
							    {
								    // The head layout is kept only on the first copy and the tail
								    // layout only on the last, so the head prints before the whole
								    // run and the tail after it.
								    if(nDivqty == 1)
								    {
									    oRecordHead.HeadLayout = nHeadLayout;
								    }
								    else
								    {
									    oRecordHead.HeadLayout = 0;
								    }
							    }

							    //テイルレイアウト
							    if(nTailLayout > 0)
							    {
								    if(nDivqty == nRecordQty)
								    {
									    oRecordHead.TailLayout = nTailLayout;
								    }
								    else
								    {
									    oRecordHead.TailLayout = 0;
								    }
							    }

							    // The header, including the forced PrintQty of 1 and this copy's
							    // flags, is written back into the same array that already holds
							    // this copy's sequence values; the array is reused and overwritten
							    // for the next copy.
							    oRecordHead.SetField(sVariableData);

							    // The row is serialised as comma-separated text with double-quote
							    // quoting before it is appended.
							    string sLine = LibString.MakeSeparatorText(sVariableData, ',', '"', true, true);
							    MemoryMappedStreamController.WriteLine(ref oTempMappedFile, ref oTempMappedStream, sLine);
    							
							    nPageCount++;
						    }
						    //印刷オーダーファイルのレコード番号を設定
						    nRecordNum = oRecordHead.RecordNum;

						    // Raised only after all copies of the row are written, so every copy
						    // of one row sees the same nRecordCounter.
						    nReadRowNo++;
    						
						    // Cancellation is checked once per input row, after all its copies;
						    // returning Cancel still runs the finally, so the partly written file
						    // becomes the current file.
						    if(m_oCancelToken != null)
						    {
							    //印刷中止
							    if(m_oCancelToken.Value.IsCancellationRequested)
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
				    // The old input file is disposed and replaced by the output file on every exit
				    // path (success, cancel or exception), so later steps always read what this
				    // pass wrote.
				    if(oTempMappedStream != null) oTempMappedStream.Dispose();
				    if(m_oCurrentMappedFile != null) m_oCurrentMappedFile.Dispose();
				    m_oCurrentMappedFile = oTempMappedFile;	//印刷オーダーファイルと差し替え
			    }
                //印刷情報毎に最後の連番をファイルに保存
                //ローカル変数
                foreach(VariableItem oVariableItem in m_oLayoutFile.Variables)
                {
                    // This final step runs only when the loop ends normally; cancel and exceptions
                    // return before it. For each editable sequence variable it takes the saved
                    // value and advances it once more through UpdateSequenceValue.
                    if (!m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Layout, oVariableItem.Number))
                    {
                        continue;
                    }
                    if (!oVariableItem.IsPrintNumberSequenceItem() && !oVariableItem.IsItemSequenceItem())
                    {
                        continue;
                    }
                    // Passing the layout's own variable list lets UpdateSequenceValue find the
                    // linked variable among local variables.
                    UpdateSequenceValue(oVariableItem, m_oLayoutFile.Variables);
			    }
			    //グローバル変数
			    if (m_oGlobalFile != null)
			    {
				    foreach(VariableItem oVariableItem in m_oGlobalFile.Variables)
				    {
                        if (!m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Global, oVariableItem.Number))
                        {
                            continue;
                        }
					    if (!oVariableItem.IsPrintNumberSequenceItem() && !oVariableItem.IsItemSequenceItem())
					    {
						    continue;
					    }
					    // Globals are advanced after locals and only when a global file is loaded.
					    UpdateSequenceValue(oVariableItem, m_oGlobalFile.Variables);
				    }
			    }

                return EnumResult.OK;
            }
		    catch(Exception ex)
		    {
			    PutExceptionLog(ex);
			    ShowError("Err05010001", ex.Message);
		    }
		    // Reached only from the catch block; every successful or cancelled path has already
		    // returned.
		    return EnumResult.Error;
        }

		/// <summary>
		/// レコード連番値のセット
		/// </summary>
		/// <param name="bFirst">一括処理の最初か</param>
		/// <param name="nStartIndex">レコードデータの開始位置</param>
		/// <param name="bLocal">編集履歴ローカルフラグ</param>
		/// <param name="oVariableItem">変数</param>
		/// <param name="oVariables">変数情報</param>
		/// <param name="sVariableData">レコードデータ</param>
        private void SetSequenceValueOfRecord(bool bFirst, int nStartIndex, bool bLocal, VariableItem oVariableItem, ArrayOfVariable oVariables, string[] sVariableData)
		{
            // Only record sequences are handled; bFirst takes the value already in the row without
            // advancing it, while later calls start from the saved initial value and advance it by
            // one step.
            if (!oVariableItem.IsRecordSequenceItem())
			{
				return;
			}
			// The column is the block start plus the variable's position in its own list, the same
			// indexing DividRecord uses.
			int nIndex = nStartIndex + oVariables.IndexOf(oVariableItem);
			string sValue;
            if (bFirst)
			{
				sValue = sVariableData[nIndex];
			}
			else
			{
                sValue = oVariableItem.GetInitSequenceValue(!m_bPreview, true);
			}
            // iInc_up starts at 0 and is passed by ref to GetSequenceUpValue; if it is still 0
            // afterwards, the linked variable is left untouched below.
            int? iInc_up = 0;
            if (!bFirst)
			{
                // １連番の値を取得（上位変数がある場合は更新する）
                sValue = oVariableItem.GetSequenceUpValue(sValue, ref iInc_up, 0);
			}
            // 連番値を保持
            oVariableItem.SaveSequenceValue(sValue, !m_bPreview, true);
			// The saved value is the unpadded one; only the copy written into the row is fitted to
			// the variable's Length.
			sValue = m_oMLEdit.GetLengthString(sValue, oVariableItem.Length);
			sVariableData[nIndex] = sValue;

			// 編集履歴のカウンタ編集履歴を登録
            if (m_oPrintOperationSettings.OtherSettings.IsSequenceHistory && !oVariableItem.IsChild)
			{
				// The history call receives !bLocal, so its first argument is true for global
				// variables.
				m_oCounterHistoryArray.SetCounterHistory(!bLocal, oVariableItem.Number, oVariableItem.Name, sValue);
			}

            // 計算リンク処理
            if (iInc_up != null && iInc_up == 0)
            {
                // 上位値がない変数値更新により値が変わっていなければ終了
                return;
            }
            // The linked target is looked up by the source variable's number in the same list, and
            // its column uses the same block offset.
            VariableItem oLinkVariableItem = oVariables.GetSequenceLinkTarget(oVariableItem.Number);
            if (oLinkVariableItem == null)
            {
                return;
            }
            int nLinkIndex = nStartIndex + oVariables.IndexOf(oLinkVariableItem);
            if (bFirst)
            {
                sValue = sVariableData[nLinkIndex];
            }
            else
            {
                sValue = oLinkVariableItem.GetInitSequenceValue(!m_bPreview, true);
            }
            if (!bFirst)
            {
                // Setting iInc_up to null before advancing the linked variable differs from the
                // source call, which started from 0.
                iInc_up = null;
                // １連番の値を取得（上位変数がある場合は更新する）
                sValue = oLinkVariableItem.GetSequenceUpValue(sValue, ref iInc_up, 0);
            }
            // 連番値を保持
            oLinkVariableItem.SaveSequenceValue(sValue, !m_bPreview, true);
            sValue = m_oMLEdit.GetLengthString(sValue, oLinkVariableItem.Length);
            sVariableData[nLinkIndex] = sValue;

            // 編集履歴のカウンタ編集履歴を登録
            if (m_oPrintOperationSettings.OtherSettings.IsSequenceHistory && !oLinkVariableItem.IsChild)
            {
                m_oCounterHistoryArray.SetCounterHistory(!bLocal, oLinkVariableItem.Number, oLinkVariableItem.Name, sValue);
            }

		}

        /// <summary>
        /// 印刷作成・部連番値のセット
        /// </summary>
        private void SetSequenceValueOfPrintNumberOrItem(bool bLocal, int nStartIndex, bool bInit, int nRecordCounter, int nRecordQty, VariableItem oVariableItem, ArrayOfVariable oVariables, string[] sVariableData)
        {
            // Picks a starting value for a print-number or item sequence, advances it according to
            // the copy position and row state, writes it into the row and saved state, then
            // updates any linked variable when the source moved up.
            int? iInc_up = 0;
            int nIndex = nStartIndex + oVariables.IndexOf(oVariableItem);
            string sValue;
            // A judge-conditioned input item on the first copy stores the row's value as the saved
            // value (the temporary slot in preview) and then reads it back as the starting value.
            if (oVariableItem.IsInputItem && oVariableItem.IsJudgeSequenceItem() && nRecordQty == 1)
            {
                // 判定条件付き連番 入力項目の場合
                if (!m_bPreview)
                {
                    oVariableItem.SequenceSettings.SaveValue = sVariableData[nIndex];
                }
                else
                {
                    oVariableItem.SequenceSettings.SaveValueTemp = sVariableData[nIndex];
                }
                // GetInitSequenceValue is called with !m_bPreview, matching the slot just written,
                // so preview runs keep their values apart from real ones.
                sValue = oVariableItem.GetInitSequenceValue(!m_bPreview, true);
            }
            else if ((!oVariableItem.IsInputItem && oVariableItem.IsSaveSequenceItem(true)) || nRecordQty != 1)
            {
                // 連番値を上位連番(クリア連番・レコード連番)から継承しない 複数レコードの場合
                sValue = oVariableItem.GetInitSequenceValue(!m_bPreview, true);
            }
            else
            {
                // Reached by input items on the first copy and by sequences that are not
                // save-type; they continue from the value already in the row.
                sValue = sVariableData[nIndex];
            }

            // Print-number sequences advance once every GetSequencePrintNumber copies: with a
            // value of 2, copies 1 to 4 give (0, 1, 2, 3) % 2, so copies 1 and 3 qualify. Copy 1
            // advances only when bInit is false, or on a later row of a save-type sequence.
            if (oVariableItem.IsPrintNumberSequenceItem())
            {
                // 印刷部連番ストップ値中 ?複数部?印刷1回目（連番クリアしない?）.印刷途中
                if ((nRecordQty - 1) % oVariableItem.GetSequencePrintNumber() == 0
                    && (!bInit // 印刷途中から進めない
                        || nRecordQty > 1 // 複数部
                        || (nRecordCounter > 0 && oVariableItem.IsSaveSequenceItem(true))
                    ))
                {
                    sValue = oVariableItem.GetSequenceUpValue(sValue, ref iInc_up, 0);
                }
                else
                {
                    // When no step is taken, iInc_up is set to 0 so the linked-variable update
                    // below does not advance its target.
                    iInc_up = 0;
                }
                // Unlike the record-sequence path, the value is fitted to Length before it is
                // saved, so the saved value carries the padding.
                sValue = m_oMLEdit.GetLengthString(sValue, oVariableItem.Length);
                oVariableItem.SaveSequenceValue(sValue, !m_bPreview, true);
            }
            else
            {
                // 項目連番
                int nTotalIncUp = 0;
                // The shared StringBuilder is cleared and then collects one value per design
                // object that shows this variable, joined by StaticConst.ItemDiv.
                m_oStringBuilder.Length = 0;
                // Only the last segment of a previously joined value is used as the starting
                // point, so a row value like "5<div>6" continues from "6".
                sValue = sValue.Split(StaticConst.ItemDiv).Last();
                // The count covers matching objects on the layout's front and back. If it is 0,
                // the loop does not run and the row receives an empty string, while the saved
                // value stays the starting segment.
                int nCount = GetVariableDataCount(oVariableItem.Number, bLocal);
                for (int idx = 0; idx < nCount; idx++)
                {
                    // Every segment after the first advances; the first advances unless this is an
                    // initialised first copy of the first row. For example, starting at 5 with
                    // three objects gives "5,6,7" when initialised and "6,7,8" otherwise.
                    if (!bInit || nRecordQty > 1 || (nRecordCounter > 0 && oVariableItem.IsSaveSequenceItem(true)) || idx > 0)
                    {
                        // 値を取得（上位変数がある場合は更新する）
                        sValue = oVariableItem.GetSequenceUpValue(sValue, ref iInc_up, 0);
                    }
                    else
                    {
                        iInc_up = 0;
                    }
                    // Step counts from all segments are added up so the linked variable below
                    // reacts if any segment moved up.
                    nTotalIncUp += iInc_up.Value;
                    sValue = m_oMLEdit.GetLengthString(sValue, oVariableItem.Length);
                    if (idx > 0)
                    {
                        m_oStringBuilder.Append(StaticConst.ItemDiv);
                    }
                    m_oStringBuilder.Append(sValue);
                }
                iInc_up = nTotalIncUp;
                // The last segment is saved as the sequence state, while the row receives the
                // whole joined string.
                oVariableItem.SaveSequenceValue(sValue, !m_bPreview, true);
                sValue = m_oStringBuilder.ToString();
            }
            // The column now holds either the single print-number value or the joined item values.
            sVariableData[nIndex] = sValue;

            // 編集履歴のカウンタ編集履歴を登録
            if (m_oPrintOperationSettings.OtherSettings.IsSequenceHistory && !oVariableItem.IsChild)
            {
                // The history gets the full value written to the row, which for item sequences is
                // the joined string.
                m_oCounterHistoryArray.SetCounterHistory(!bLocal, oVariableItem.Number, oVariableItem.Name, sValue);
            }

            // 計算リンク処理
            VariableItem oLinkVariableItem = oVariables.GetSequenceLinkTarget(oVariableItem.Number);
            // Without a link target the work ends here.
            if (oLinkVariableItem == null)
            {
                return;
            }
            // The linked variable's starting value follows the source's rule: from saved state on
            // later copies and for non-input save-type sources, otherwise from its own column in
            // the row.
            int nLinkIndex = nStartIndex + oVariables.IndexOf(oLinkVariableItem);
            if (nRecordQty != 1)
            {
                // 複数レコードの場合
                sValue = oLinkVariableItem.GetInitSequenceValue(!m_bPreview, true);
            }
            else if (!oVariableItem.IsInputItem && oVariableItem.IsSaveSequenceItem(true))
            {
                // 連番値を上位連番(クリア連番・レコード連番)から継承しない
                sValue = oLinkVariableItem.GetInitSequenceValue(!m_bPreview, true);
            }
            else
            {
                sValue = sVariableData[nLinkIndex];
            }
            // The linked variable advances only if the source reported a positive step count;
            // iInc_up is reset to null before it is passed by ref to the linked variable's call.
            if (iInc_up != null && iInc_up > 0)
            {
                // 上位変数が更新されていれば下位変数も更新
                iInc_up = null;
                sValue = oLinkVariableItem.GetSequenceUpValue(sValue, ref iInc_up, 0);
            }
            // 連番値を保持
            oLinkVariableItem.SaveSequenceValue(sValue, !m_bPreview, true);
            // Here the unpadded value is saved first and only the row copy is fitted to the linked
            // variable's Length.
            sValue = m_oMLEdit.GetLengthString(sValue, oLinkVariableItem.Length);
            sVariableData[nLinkIndex] = sValue;

            // 編集履歴のカウンタ編集履歴を登録
            if (m_oPrintOperationSettings.OtherSettings.IsSequenceHistory && !oLinkVariableItem.IsChild)
            {
                m_oCounterHistoryArray.SetCounterHistory(!bLocal, oLinkVariableItem.Number, oLinkVariableItem.Name, sValue);
            }
    	}

		/// <summary>
		/// 印刷ファイルの連番値を更新
		/// </summary>
		/// <param name="oVariableItem">変数</param>
		/// <param name="oVariables">変数情報</param>
		private void UpdateSequenceValue(VariableItem oVariableItem, ArrayOfVariable oVariables)
		{
            // Advances the saved sequence by one step from its initial value and saves the result;
            // a linked variable is advanced the same way only when the source reported a step.
            string sValue = oVariableItem.GetInitSequenceValue(!m_bPreview, true);

            int? iInc_up = 0;
            // 値を取得（上位変数がある場合は更新する）
            sValue = oVariableItem.GetSequenceUpValue(sValue, ref iInc_up, 0);
            // ファイルとデザインの連番値を更新
			oVariableItem.SaveSequenceValue(sValue, !m_bPreview, true);

            // An unchanged step count of 0 means the source did not move up, so its linked
            // variable is left as saved.
            if (iInc_up != null && iInc_up == 0)
            {
                // 上位値がない変数値更新により値が変わっていなければ終了
                return;
            }
            // 計算リンク処理
            VariableItem oLinkVariableItem = oVariables.GetSequenceLinkTarget(oVariableItem.Number);
            if (oLinkVariableItem == null)
            {
                return;
            }
            // The linked variable restarts from its own saved initial value with iInc_up set to 0
            // before its own step.
            sValue = oLinkVariableItem.GetInitSequenceValue(!m_bPreview, true);
            iInc_up = 0;
            // 値を取得（上位変数がある場合は更新する）
            sValue = oLinkVariableItem.GetSequenceUpValue(sValue, ref iInc_up, 0);
            // ファイルとデザインの連番値を更新
            oLinkVariableItem.SaveSequenceValue(sValue, !m_bPreview, true);
        }

        /// <summary>
        /// 判定値条件データ取得
        /// </summary>
        /// <param name="oVariableItem"></param>
        /// <param name="oVariables"></param>
        /// <param name="nStartIndex"></param>
        /// <param name="sVariableData"></param>
        /// <param name="sArrayJudgeData"></param>
        private void GetJudgeSequenceData(VariableItem oVariableItem, ArrayOfVariable oVariables, int nStartIndex, string[] sVariableData, out string[] sArrayJudgeData)
        {
            // Fills up to three judge slots in order from the sequence's judge items; disabled
            // items and items whose variable is not found leave their slot as an empty string.
            sArrayJudgeData = new string[] { string.Empty, string.Empty, string.Empty };
            int i = 0;
            foreach (JudgeItem item in oVariableItem.SequenceSettings.SequenceDetailSettings.JudgeValueSettings.JudgeItems)
            {
                string judgeValue = string.Empty;
                if (item.IsEnabled)
                {
                    // GetIndex returns a negative value when the variable is not in the list;
                    // otherwise the value is read from the row at the block start plus that index.
                    int index = oVariables.GetIndex(item.Variable);
                    if (0 <= index)
                    {
                        judgeValue = sVariableData[nStartIndex + index];
                    }
                }
                // Slot i matches the i-th judge item, counting disabled ones, so slot positions
                // stay aligned with the settings.
                sArrayJudgeData[i] = judgeValue;
                i++;
            }
        }

        /// <summary>
        /// 引数の検査条件に従い、改ページフラグが設定されているレコード行の配列を対象に検査し、レコード行番号があるかを確認
        /// </summary>
        /// <param name="nRecordNum">レコード行番号</param>
        /// <param name="bSort">改ページ設定</param>
        private bool SearchNewPageRecord(int nRecordNum, bool bSort = true)
        {
            // With bSort false this is an exact lookup; otherwise it checks for the preceding row
            // number, so a page break recorded on row 6 makes this return true for row 7.
            if (bSort == false)
            {
                // Contains on the break list finds the exact row number only.
                return m_oArrayNewPageRecord.Contains(nRecordNum);
            }
            // 改ページ＋１行目の改ページ設定
            return (m_oArrayNewPageRecord.Where(nRecord => nRecord == (nRecordNum - 1)).Count() > 0);
        }

        /// <summary>
        /// 引数の検査条件に従い、カット/ソーティングが設定されているレコード行の配列を対象に検査し、レコード行番号があるかを確認
        /// </summary>
        /// <param name="nRecordNum">レコード行番号</param>
        /// <param name="bSort">カット/ソーティング設定</param>
        private bool SearchSortCutItemRecord(int nRecordNum, bool bSort = true)
        {
            // Same rule as SearchNewPageRecord but over the sort/cut list: with bSort true, row 7
            // matches if 6 is listed.
            if (bSort == false)
            {
                // Exact membership in the sort/cut list.
                return m_oArraySortCutRecord.Contains(nRecordNum);
            }
            // カット＋１行目のカット/ソーティング設定
            return (m_oArraySortCutRecord.Where(nRecord => nRecord == (nRecordNum - 1)).Count() > 0);
        }

        /// <summary>
        /// プレビュー用の変数データのカウント処理
        /// </summary>
        /// <param name="oDesignObject">検索対象のデザインオブジェクト</param>
        /// <param name="oVariableNumber">変数連番</param>
        /// <param name="bLocal">ローカル変数Noのとき真</param>
        /// <param name="nCount">検索データ数</param>
        private void CountVariableData(DesignObject oDesignObject, VariableNumber oVariableNumber, bool bLocal, ref int nCount)
        {
            // Adds one to nCount for each variable slot on the object whose reference kind matches
            // (Layout when bLocal, Global otherwise) and whose number equals oVariableNumber;
            // object types not listed here add nothing.
            switch (oDesignObject.ObjectType)
            {
                case EnumObjectType.Text:
                    {
                        // The as cast relies on ObjectType agreeing with the runtime class; the
                        // same holds for every case below.
                        Text oText = oDesignObject as Text;
                        if (((bLocal && oText.VariableReference == EnumVariableReference.Layout)
                            || (!bLocal && oText.VariableReference == EnumVariableReference.Global))
                            && oVariableNumber.Equals(oText.VariableNumber))
                        {
                            nCount++;
                        }
                    }
                    break;
                case EnumObjectType.Barcode:
                    {
                        Barcode oBarcode = oDesignObject as Barcode;
                        if (((bLocal && oBarcode.VariableReference == EnumVariableReference.Layout)
                            || (!bLocal && oBarcode.VariableReference == EnumVariableReference.Global))
                            && oVariableNumber.Equals(oBarcode.VariableNumber))
                        {
                            nCount++;
                        }
                    }
                    break;
                case EnumObjectType.TwoDimensionCode:
                    {
                        TwoDimensionCode oTwoDimensionCode = oDesignObject as TwoDimensionCode;
                        if (((bLocal && oTwoDimensionCode.VariableReference == EnumVariableReference.Layout)
                            || (!bLocal && oTwoDimensionCode.VariableReference == EnumVariableReference.Global))
                            && oVariableNumber.Equals(oTwoDimensionCode.VariableNumber))
                        {
                            nCount++;
                        }
                    }
                    break;
                case EnumObjectType.CompositeSymbol:
                    {
                        // A composite symbol has two independent variable slots, so one object can
                        // add up to 2.
                        CompositeSymbol oCompositeSymbol = oDesignObject as CompositeSymbol;
                        if (((bLocal && oCompositeSymbol.VariableReference1 == EnumVariableReference.Layout)
                            || (!bLocal && oCompositeSymbol.VariableReference1 == EnumVariableReference.Global))
                            && oVariableNumber.Equals(oCompositeSymbol.VariableNumber1))
                        {
                            nCount++;
                        }
                        // The second slot is checked separately from the first, so two matches on
                        // one symbol both count.
                        if (((bLocal && oCompositeSymbol.VariableReference2 == EnumVariableReference.Layout)
                            || (!bLocal && oCompositeSymbol.VariableReference2 == EnumVariableReference.Global))
                            && oVariableNumber.Equals(oCompositeSymbol.VariableNumber2))
                        {
                            nCount++;
                        }
                    }
                    break;
                case EnumObjectType.Graphic:
                    {
                        Graphic oGraphic = oDesignObject as Graphic;
                        if (((bLocal && oGraphic.VariableReference == EnumVariableReference.Layout)
                            || (!bLocal && oGraphic.VariableReference == EnumVariableReference.Global))
                            && oVariableNumber.Equals(oGraphic.VariableNumber))
                        {
                            nCount++;
                        }
                    }
                    break;
                case EnumObjectType.Command:
                    {
                        Command oCommand = oDesignObject as Command;
                        if (((bLocal && oCommand.VariableReference == EnumVariableReference.Layout)
                            || (!bLocal && oCommand.VariableReference == EnumVariableReference.Global))
                            && oVariableNumber.Equals(oCommand.VariableNumber))
                        {
                            nCount++;
                        }
                    }
                    break;
                case EnumObjectType.Rfid:
                    {
                        Rfid oRfid = oDesignObject as Rfid;
                        if (((bLocal && oRfid.VariableReference == EnumVariableReference.Layout)
                            || (!bLocal && oRfid.VariableReference == EnumVariableReference.Global))
                            && oVariableNumber.Equals(oRfid.VariableNumber))
                        {
                            nCount++;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// プレビュー用の変数データのカウント処理
        /// </summary>
        /// <param name="oVariableNumber">変数連番</param>
        /// <param name="bLocal">ローカル変数Noのとき真</param>
        /// <returns>変数データ数</returns>
        private int GetVariableDataCount(VariableNumber oVariableNumber, bool bLocal)
        {
            // Counts references only in the main layout file, front and then back if present; head
            // and tail files are not searched.
            int nCount = 0;
            foreach (DesignObject oDesignObject in m_oLayoutFile.DesignSettings.FrontSettings.DesignObjects)
            {
                CountVariableData(oDesignObject, oVariableNumber, bLocal, ref nCount);
            }
            // A layout without back settings contributes only its front objects.
            if (m_oLayoutFile.DesignSettings.BackSettings != null)
            {
                foreach (DesignObject oDesignObject in m_oLayoutFile.DesignSettings.BackSettings.DesignObjects)
                {
                    CountVariableData(oDesignObject, oVariableNumber, bLocal, ref nCount);
                }
            }
            return nCount;
        }

        /// <summary>
        /// MLコンポーネントの印刷時のヘッドかの設定
        /// </summary>
        /// <param name="oRecordHead">レコードレイアウト</param>
        /// <returns>処理済み</returns>
        private bool SetMLComponetHeadTail(ref RecordHead oRecordHead)
        {
            // Returns false and leaves the header unchanged outside component mode; otherwise it
            // forces head and tail for head-only or tail-only output, or clears both when
            // head/tail output is off.
            if (!IsMLComponent)
            {
                return false;
            }
            if (MLComponentPrintInfo.PrintType == MLComponentOutputTypes.Head)
            {
                // ヘッドのみのときはーレイアウトは出力しない
                oRecordHead.HeadLayout = 1;
                oRecordHead.TailLayout = 0;
                return true;
            }
            else if (MLComponentPrintInfo.PrintType == MLComponentOutputTypes.Tail)
            {
                // テールのみのときはヘッド、レイアウトは出力しない
                oRecordHead.HeadLayout = 0;
                // Tail-only output sets the tail layout to 1 and clears the head.
                oRecordHead.TailLayout = 1;
                return true;
            }
            else if (!MLComponentPrintInfo.HeaderTailSetting)
            {
                // ヘッド、レイアウト、テールを出力しない
                oRecordHead.HeadLayout = 0;
                oRecordHead.TailLayout = 0;
                // For the remaining output type with head/tail output turned off, both are cleared
                // and true reports that the header was changed.
                return true;
            }
            return false;
        }

        /// <summary>
        /// データファイルの作成
        /// </summary>
        private EnumResult CreateDesignObjectDataFile()
        {
            // Exceptions are logged and shown as Err07010001; the mapped files are swapped in the
            // inner finally before the catch runs.
            try
            {
                // Returns Error before any file is created or replaced, so the current mapped file
                // stays as it was.
                if (IsUseNotSupportVariable())
                {
                    return EnumResult.Error;
                }

                // All three parts are written by default; only component mode with head-only or
                // tail-only output turns some off.
                bool bHead = true;
                bool bLayout = true;
                bool bTail = true;
				if (IsMLComponent)
				{
					if (MLComponentPrintInfo.PrintType == MLComponentOutputTypes.Head)
					{
						// ヘッドのみ
						bLayout = false;
						bTail = false;
					}
					else if (MLComponentPrintInfo.PrintType == MLComponentOutputTypes.Tail)
					{
						// テールのみ
						bHead = false;
						bLayout = false;
					}
				}

                // Graphic load flags are reset before any record is built, so graphics are loaded
                // again for this print run.
                PrintReadyDesignObject();
                MemoryMappedFile oDataMappedFile = null;
                MemoryMappedViewStream oDataMappedStream = null;
                try
                {
                    // 一時ファイル作成
                    oDataMappedFile = MemoryMappedFile.CreateNew(
                                Path.GetRandomFileName(),
                                1024000L);
                    // Same write pattern as DividRecord: a 1,024,000-byte random-named file, and
                    // both handles passed by ref to each write.
                    oDataMappedStream = oDataMappedFile.CreateViewStream();
                    using (MemoryMappedViewStream oInputViewStream = m_oCurrentMappedFile.CreateViewStream())
                    {
                        for (; !MemoryMappedStreamController.EndOfData(oInputViewStream); )
                        {
                            //レコード情報を取得
                            string[] sVariableData = MemoryMappedStreamController.ReadFields(oInputViewStream);
                            // Three independent headers are parsed from the same row so the head,
                            // main and tail rows can each take different flag values.
                            RecordHead oRecordHeadHead = new RecordHead(sVariableData);
                            RecordHead oRecordHeadMain = new RecordHead(sVariableData);
                            RecordHead oRecordHeadTail = new RecordHead(sVariableData);

                            // ソートタイプ
                            if (oRecordHeadMain.SortType == 1)
                            {
                                if (oRecordHeadMain.HeadLayout > 0)
                                {
                                    oRecordHeadMain.SortType = 0;
                                }
                                oRecordHeadTail.SortType = 0;
                            }

                            // カットタイプ
                            if (oRecordHeadMain.CutType == 1)
                            {
                                if (oRecordHeadMain.TailLayout > 0)
                                {
                                    oRecordHeadMain.CutType = 0;
                                }
                                oRecordHeadHead.CutType = 0;
                            }

                            // 印刷データビューファイルからテンポラリファイルにコピー
                            oRecordHeadMain.HeadLayout = 0;
                            oRecordHeadMain.TailLayout = 0;

                            // Head and tail rows print once, whatever the main row's quantity, and
                            // each clears the other's layout flag.
                            oRecordHeadHead.PrintQty = 1;
                            oRecordHeadHead.TailLayout = 0;
                            oRecordHeadTail.PrintQty = 1;
                            oRecordHeadTail.HeadLayout = 0;

                            // ヘッダレイアウトからレイアウトデータを作成
                            if (oRecordHeadHead.HeadLayout > 0)
                            {
                                // A head row is written only when this row has a head layout and
                                // the output type allows heads.
                                if (bHead)
                                {
                                    // Rows go out in head, main, tail order for each input row;
                                    // any failed write returns Error, and the finally still swaps
                                    // in the partial file.
                                    if (!WriteDesignObjectRecord(ref oDataMappedFile, ref oDataMappedStream, (int)EnumLayoutType.Head, m_oHeadFile, sVariableData, oRecordHeadHead))
                                    {
                                        return EnumResult.Error;
                                    }
                                }
                            }

                            // レイアウトからレイアウトデータを作成
                            if (bLayout)
                            {
                                // The main row uses the layout file and keeps the row's original
                                // print quantity.
                                if (!WriteDesignObjectRecord(ref oDataMappedFile, ref oDataMappedStream, (int)EnumLayoutType.Layout, m_oLayoutFile, sVariableData, oRecordHeadMain))
                                {
                                    return EnumResult.Error;
                                }
                            }

                            // テールレイアウトからレイアウトデータを作成
                            if (oRecordHeadTail.TailLayout > 0)
                            {
                                if (bTail)
                                {
                                    // The tail row uses the tail file and is written after the
                                    // main row.
                                    if (!WriteDesignObjectRecord(ref oDataMappedFile, ref oDataMappedStream, (int)EnumLayoutType.Tail, m_oTailFile, sVariableData, oRecordHeadTail))
                                    {
                                        return EnumResult.Error;
                                    }
                                }
                            }

                            // Checked once per input row after its head, main and tail rows are
                            // written.
                            if (m_oCancelToken != null)
                            {
                                //印刷中止
                                if (m_oCancelToken.Value.IsCancellationRequested)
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
                    // Disposes the output stream and the old input file, then makes the output
                    // file current on every exit path, including errors and cancel.
                    if (oDataMappedStream != null) oDataMappedStream.Dispose();
                    if (m_oCurrentMappedFile != null) m_oCurrentMappedFile.Dispose();
                    m_oCurrentMappedFile = oDataMappedFile;  // 印刷オーダーファイルと差し替え
                }
                return EnumResult.OK;
            }
            catch (Exception ex)
            {
                PutExceptionLog(ex);
                ShowError("Err07010001", ex.Message);
            }
            return EnumResult.Error;
        }

		/// <summary>
		/// レイアウトファイルのグラフィックの印刷用読込済みフラグを戻す
		/// </summary>
        private void PrintReadyDesignObject()
        {
            // Clears PrintLoaded on every Graphic object, front and back, in the layout file and,
            // where present, the head and tail files.
            foreach (DesignObject oDesignObject in m_oLayoutFile.DesignSettings.FrontSettings.DesignObjects)
            {
                if (oDesignObject.ObjectType == EnumObjectType.Graphic)
                {
                    Graphic oGraphic = oDesignObject as Graphic;
                    oGraphic.PrintLoaded = false;
                }
            }
            if (m_oLayoutFile.DesignSettings.BackSettings != null)
            {
                foreach (DesignObject oDesignObject in m_oLayoutFile.DesignSettings.BackSettings.DesignObjects)
                {
                    if (oDesignObject.ObjectType == EnumObjectType.Graphic)
                    {
                        Graphic oGraphic = oDesignObject as Graphic;
                        oGraphic.PrintLoaded = false;
                    }
                }
            }
            // Head and tail files are optional; a null file or missing back side is skipped.
            if (m_oHeadFile != null)
            {
                foreach (DesignObject oDesignObject in m_oHeadFile.DesignSettings.FrontSettings.DesignObjects)
                {
                    if (oDesignObject.ObjectType == EnumObjectType.Graphic)
                    {
                        Graphic oGraphic = oDesignObject as Graphic;
                        oGraphic.PrintLoaded = false;
                    }
                }
            }
            if (m_oHeadFile != null && m_oHeadFile.DesignSettings.BackSettings != null)
            {
                foreach (DesignObject oDesignObject in m_oHeadFile.DesignSettings.BackSettings.DesignObjects)
                {
                    if (oDesignObject.ObjectType == EnumObjectType.Graphic)
                    {
                        Graphic oGraphic = oDesignObject as Graphic;
                        oGraphic.PrintLoaded = false;
                    }
                }
            }
            if (m_oTailFile != null)
            {
                foreach (DesignObject oDesignObject in m_oTailFile.DesignSettings.FrontSettings.DesignObjects)
                {
                    if (oDesignObject.ObjectType == EnumObjectType.Graphic)
                    {
                        Graphic oGraphic = oDesignObject as Graphic;
                        oGraphic.PrintLoaded = false;
                    }
                }
            }
            if (m_oTailFile != null && m_oTailFile.DesignSettings.BackSettings != null)
            {
                foreach (DesignObject oDesignObject in m_oTailFile.DesignSettings.BackSettings.DesignObjects)
                {
                    if (oDesignObject.ObjectType == EnumObjectType.Graphic)
                    {
                        Graphic oGraphic = oDesignObject as Graphic;
                        oGraphic.PrintLoaded = false;
                    }
                }
            }
        }

        /// <summary>
        /// デザインオブジェクトレコードを作成
        /// </summary>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oMLFile">レイアウトファイル</param>
        /// <param name="sVariableData">レコードデータ</param>
        /// <param name="oRecordHead">レコードレイアウト</param>
        /// <param name="sDesignObjectData">デザインオブジェクトレコードデータ</param>
        /// <returns>true 成功</returns>
        private bool CreateDesignObjectRecord(int nLayoutType, MLFile oMLFile, string[] sVariableData, RecordHead oRecordHead, out List<string> sDesignObjectData)
        {
            // Builds one output row of HeaderItemCount + front count + back count slots, all
            // starting as null. With 3 header items, 4 front objects and 2 back objects, the row
            // has 9 slots and back data starts at slot 7.
            sDesignObjectData = new List<string>();
            int nFrontObjCount = 0;
            int nBackObjCount = 0;
            ArrayOfDesignObject oDesignObjects = null;
            ArrayOfDesignObject oBackDesignObjects = null;
            oDesignObjects = oMLFile.DesignSettings.FrontSettings.DesignObjects;
            nFrontObjCount = oDesignObjects.Count;
            if (oMLFile.DesignSettings.BackSettings != null)
            {
                oBackDesignObjects = oMLFile.DesignSettings.BackSettings.DesignObjects;
                nBackObjCount = oBackDesignObjects.Count;
            }
            // Pre-sizing lets SetDesignObjectData write each object's data at a fixed index
            // instead of appending.
            sDesignObjectData.AddRange(new string[StaticConst.PrintVariableData.HeaderItemCount + nFrontObjCount + nBackObjCount]);

            int nStartIndex = StaticConst.PrintVariableData.HeaderItemCount;
            // Front objects start right after the header; a false result stops the build before
            // the back side.
            if (!SetDesignObjectData(nLayoutType, oDesignObjects, sVariableData, oRecordHead, nStartIndex, sDesignObjectData))
            {
                return false;
            }
            // The back side is filled only when it exists and has objects, from right after the
            // front block.
            if (nBackObjCount > 0)
            {
                nStartIndex = StaticConst.PrintVariableData.HeaderItemCount + nFrontObjCount;
                if (!SetDesignObjectData(nLayoutType, oBackDesignObjects, sVariableData, oRecordHead, nStartIndex, sDesignObjectData))
                {
                    return false;
                }
            }

            // The header is written into the list last, filling the leading slots left empty so
            // far.
            oRecordHead.SetField(sDesignObjectData);
            return true;
        }

        /// <summary>
        /// デザインオブジェクトレコードを書き込む
        /// </summary>
        /// <param name="oMappedFile">書込先メモリマップファイル</param>
        /// <param name="oMappedStream">書込先メモリマップファイルストリーム</param>
        /// <param name="nLayoutType">レイアウトタイプ</param>
        /// <param name="oMLFile">レイアウトファイル</param>
        /// <param name="sVariableData">レコードデータ</param>
        /// <param name="oRecordHead">レコードレイアウト</param>
        /// <returns>true 成功</returns>
        private bool WriteDesignObjectRecord(ref MemoryMappedFile oMappedFile, ref MemoryMappedViewStream oMappedStream, int nLayoutType, MLFile oMLFile, string[] sVariableData, RecordHead oRecordHead)
        {
            // Builds the row first and writes nothing if building fails, so the output file holds
            // only complete rows.
            List<string> sDesignObjectData;
            if (!CreateDesignObjectRecord(nLayoutType, oMLFile, sVariableData, oRecordHead, out sDesignObjectData))
            {
                return false;
            }

            // レコードの書込み
            string sLine = LibString.MakeSeparatorText(sDesignObjectData, ',', '"', true, true);
            // Uses the same comma-and-quote serialisation as DividRecord, appended through the
            // by-ref handles so the caller keeps any replaced file or stream.
            MemoryMappedStreamController.WriteLine(ref oMappedFile, ref oMappedStream, sLine);
            return true;
        }

        #endregion
    }
}
