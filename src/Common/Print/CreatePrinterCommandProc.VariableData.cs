/*
 * Expands each record of the print input held in a memory-mapped file into one comma-separated,
 * quote-delimited line of variable data, written to a new memory-mapped file that replaces
 * m_oCurrentMappedFile. InitVariable prepares the layout and global variables first, binding input
 * variables to their input objects and setting up sequence save values. CreateVariableDataFile
 * then reads the input record by record, noting page and sort-cut boundaries. It builds each line
 * through WriteVariableData, CreateVariableData and GetVariableData. ReplaceVariableDataFile later
 * edits those records and divides them only when an editable sequence variable exists.
 * UpdateColorDesignSettings and RestoreColorDesignSettings bracket this by swapping design
 * settings for a color printer and putting clones back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;

using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;
using Library = TELRIVIA.MLV5.Common.Design.Library;

namespace TELRIVIA.MLV5.Common.Print
{
	/// <summary>
	/// 印刷コマンド作成処理クラス
	/// </summary>
	public partial class CreatePrinterCommandProc
	{
		#region メソッド
		/// <summary>
		/// 色対応設定を一時的に変更する
		/// </summary>
		private void UpdateColorDesignSettings()
		{
			// Only color printers are converted, and only when printing rather than writing to a
			// file; otherwise the clone fields stay null and RestoreColorDesignSettings changes
			// nothing.
			if (m_oLayoutFile.DesignSettings.DeviceType != EnumDeviceType.ColorPrinter)
			{
				return;
			}
			if (m_bIsOutputFile)
			{
				return;
			}

			// The clone is taken before any conversion, so RestoreColorDesignSettings can put back
			// the unconverted settings.
			m_oOriginalColorLayDesign = m_oLayoutFile.DesignSettings.Clone() as DesignSettings;
			System.Drawing.Printing.PrinterSettings oSettings = null;
			// Without a stored print ticket, printer settings are built from the design and the
			// resulting ticket is stored back, so later calls take the else branch and convert
			// that ticket instead.
			if (m_oLayoutFile.DesignSettings.OutputPrintTicket == null)
			{
				oSettings = m_oLayoutFile.DesignSettings.CreateOutputPrinterSettings(m_sPrinterName,
					m_oPrinterManager.GetDriverName(m_sPrinterName));
				m_oLayoutFile.DesignSettings.OutputPrintTicket = m_oPrinterManager.ConvertPrinterSettingsToPrintTicker(oSettings);
			}
			else
			{
				oSettings = m_oPrinterManager.ConvertPrintTicketToPrinterSettigns(m_sPrinterName, m_oLayoutFile.DesignSettings.OutputPrintTicket);
			}

			PrinterInfo oPrinterInfo = m_oPrinterManager.Printers[m_sPrinterName].PrinterInfo;
			int nNowResolution = oSettings.DefaultPageSettings.PrinterResolution.X;
			// Dots per inch become dots per millimetre rounded to two places; for example 203 /
			// 25.4 = 7.992, which is stored as 7.99.
			double dpm = Math.Round(nNowResolution / 25.4, 2);
			m_oPrinterManager.UpdatePrinterDriverDpm(oSettings.PrinterName, dpm);
			// Only the resolutions 203, 305 and 609 set the size revision flag; any other value
			// leaves the flag as it was.
			switch (nNowResolution)
			{
				case 203:
				case 305:
				case 609:
					m_bIsSizeRevisionOnColorPrint = true;
					break;
			}
			List<string> oMessage = null;
			m_oLayoutFile.DesignSettings.PrinterModel = m_sPrinterName;
			Library.ConvertPrinterDriverLayoutParameter(m_oLayoutFile.DesignSettings, m_oLayoutFile.DesignSettings.LayoutOriginalDpm, false, oPrinterInfo,
				oSettings, m_oPrinterManager.Fonts, true, GetDummyString, ref oMessage, true);
			m_oLayoutFile.DesignSettings.UpdatePrinterDriver(oSettings, m_oPrinterManager.GetDriverName(m_sPrinterName), true);
			if (m_oHeadFile != null)
			{
				m_oOriginalColorHeadDesign = m_oHeadFile.DesignSettings.Clone() as DesignSettings;
				m_oHeadFile.DesignSettings.PrinterModel = m_sPrinterName;
				Library.ConvertPrinterDriverLayoutParameter(m_oHeadFile.DesignSettings, m_oHeadFile.DesignSettings.LayoutOriginalDpm, false, oPrinterInfo,
					oSettings, m_oPrinterManager.Fonts, true, GetDummyString, ref oMessage, true);
				m_oHeadFile.DesignSettings.UpdatePrinterDriver(oSettings, m_oPrinterManager.GetDriverName(m_sPrinterName), true);
			}
			// A tail file that is the same object as the head file is skipped, so its settings are
			// not cloned after conversion or converted a second time.
			if (m_oTailFile != null && m_oTailFile != m_oHeadFile)
			{
				m_oOriginalColorTailDesign = m_oTailFile.DesignSettings.Clone() as DesignSettings;
				m_oTailFile.DesignSettings.PrinterModel = m_sPrinterName;
				Library.ConvertPrinterDriverLayoutParameter(m_oTailFile.DesignSettings, m_oTailFile.DesignSettings.LayoutOriginalDpm, false, oPrinterInfo,
					oSettings, m_oPrinterManager.Fonts, true, GetDummyString, ref oMessage, true);
				m_oTailFile.DesignSettings.UpdatePrinterDriver(oSettings, m_oPrinterManager.GetDriverName(m_sPrinterName), true);
			}
		}
		/// <summary>
		/// 色対応設定を元に戻す(一時変更したものを破棄する)
		/// </summary>
		private void RestoreColorDesignSettings()
		{
			// Each clone is put back only when its file still exists, and every clone field is
			// cleared either way, so a second call changes nothing.
			if (m_oOriginalColorLayDesign != null && m_oLayoutFile != null)
			{
				m_oLayoutFile.DesignSettings = m_oOriginalColorLayDesign;
			}
			m_oOriginalColorLayDesign = null;
			if (m_oOriginalColorHeadDesign != null && m_oHeadFile != null)
			{
				m_oHeadFile.DesignSettings = m_oOriginalColorHeadDesign;
			}
			m_oOriginalColorHeadDesign = null;
			if (m_oOriginalColorTailDesign != null && m_oTailFile != null)
			{
				m_oTailFile.DesignSettings = m_oOriginalColorTailDesign;
			}
			m_oOriginalColorTailDesign = null;
		}

		/// <summary>
		/// 印刷用データに展開し、可変データファイルを作成する
		/// </summary>
		/// <returns></returns>
		private EnumResult CreateVariableDataFile()
		{
			EnumResult eResult = EnumResult.Error;
			try
			{
				// Variables are initialised before any record is read, because GetVariableData
				// relies on InputObjectID and the sequence values set there.
				InitVariable(EnumVariableReference.Local, m_oLayoutFile.Variables);
				if (m_oGlobalFile != null)
				{
					InitVariable(EnumVariableReference.Global, m_oGlobalFile.Variables);
				}

				int nRecordNum = m_nBeginRecordNumber;
				MemoryMappedFile newMappedFile = null;
				MemoryMappedViewStream newWriter = null;
				try
				{
					// The new file starts at 1,024,000 bytes; WriteLine receives the file and view
					// by reference, so the objects it leaves there are the ones the finally block
					// disposes or keeps.
					newMappedFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), 1L * 1024000);
					newWriter = newMappedFile.CreateViewStream();
					using (MemoryMappedViewStream inReader = m_oPrnDataMappedFile.CreateViewStream())
					{
						//ページ数チェック用
						int nPageNum = m_nBeginPageNumer;
						string[] sPrintDataBack = null;
						// Each input record is one line of fields whose header is parsed by
						// PrintInputFileHead.
						while (!MemoryMappedStreamController.EndOfData(inReader))
						{
							string[] sPrintData = MemoryMappedStreamController.ReadFields(inReader);
							PrintInputFileHead oInputHeadData = new PrintInputFileHead(sPrintData);

							// A page change stores the record count before it is incremented, so
							// the stored value is one less than the number this record is written
							// with; with a begin number of 0, a change on the first record stores
							// 0 while the record is written as 1.
							if (oInputHeadData.PageNum != nPageNum)
							{
								m_oArrayNewPageRecord.Add(nRecordNum);
							}
							nPageNum = oInputHeadData.PageNum;
							m_nEndPageNumer = nPageNum;
							// With a sort file, cuts come from the SortCut flag in the input
							// header; without one, a cut is recorded whenever the key fields
							// differ from the previous record, which includes the first record
							// when any key input exists.
							if (m_oSortFile != null)
							{
								if (oInputHeadData.SortCut)
								{
									m_oArraySortCutRecord.Add(nRecordNum);
								}
							}
							else
							{
								if (!CompareSiwakeCutKey(sPrintData, sPrintDataBack))
								{
									m_oArraySortCutRecord.Add(nRecordNum);
								}
								sPrintDataBack = sPrintData;
							}

							nRecordNum++;
							WriteVariableData(ref newMappedFile, ref newWriter, nRecordNum, oInputHeadData, sPrintData);

							if (m_oCancelToken != null)
							{
								if (m_oCancelToken.Value.IsCancellationRequested)
								{
									// Returning here still runs the finally block, so the partly
									// written file becomes m_oCurrentMappedFile.
									ShowError("Wrn99000001");
									return EnumResult.Cancel;
								}
							}

							// A trial print writes only the first record.
							if (m_bIsTrial)
							{
								break;
							}
						}
					}
				}
				finally
				{
					// The previous current file is disposed and replaced even when reading failed,
					// so m_oCurrentMappedFile always ends up pointing at the newly created file.
					if (newWriter != null) newWriter.Dispose();
					if (m_oCurrentMappedFile != null) m_oCurrentMappedFile.Dispose();
					m_oCurrentMappedFile = newMappedFile;
				}
				
				// The end record number is set only on success, and equals the begin number plus
				// the count of records written.
				m_nEndRecordNumber = nRecordNum;
				eResult = EnumResult.OK;
			}
			catch (Exception ex)
			{

				//エラー理由：$1
				PutExceptionLog(ex);
				ShowError("Err05010001", ex.Message);
				eResult = EnumResult.Error;
			}
			return eResult;
		}
		/// <summary>
		/// 可変を初期化
		/// </summary>
		/// <param name="eVariableReference"></param>
		/// <param name="oVariables"></param>
		private void InitVariable(EnumVariableReference eVariableReference, ArrayOfVariable oVariables)
		{
			bool bSaveTempValue = true;
			// Save values are kept in the temporary copy unless this is a preview of a page file
			// other than the first while a sort file is in use; saving sequence items are copied
			// even then.
			if (!m_bFirstPageFile && m_oSortFile != null && m_bPreview)
			{
				bSaveTempValue = false;
			}
			// Both the layout and global judge sequence values are reset on every call, so the
			// second call for the global variables resets them again.
			m_oLayoutFile.Variables.InitJudgeSequenceValue(!m_bPreview);
			if (m_oGlobalFile != null)
			{
				m_oGlobalFile.Variables.InitJudgeSequenceValue(!m_bPreview);
			}

			foreach (VariableItem oVariable in oVariables)
			{
				if (oVariable.IsInputItem)
				{
					// The input object is looked up by reference and variable number; no match
					// leaves an empty ID, which GetInputValue turns into an empty value.
					Input.Data.Input oInput = m_oLayoutFile.InputSettings.InputObjects.GetInputItem(eVariableReference, oVariable.Number);
					if (oInput == null)
					{
						oVariable.InputObjectID = string.Empty;
					}
					else
					{
						oVariable.InputObjectID = oInput.ObjectID;
					}
				}
				if (oVariable.Type == EnumVariableType.Sequence)
				{
					//印刷用一時変数に保存値を退避しておく
					if (bSaveTempValue || oVariable.IsSaveSequenceItem(true))
					{
						oVariable.SequenceSettings.SaveValueTemp = oVariable.SequenceSettings.SaveValue;
					}

					if (oVariable.SequenceSettings.SequenceType == EnumSequenceType.Number ||
								oVariable.SequenceSettings.SequenceType == EnumSequenceType.Char)
					{
						if (oVariable.IsSaveSequenceItem(true))
						{
							// Only number and character sequences that are saved can be cleared,
							// and only when the variable allows it at the system time; a preview
							// neither stamps the save date below.
							if (oVariable.CanClearSequenceValue(m_dtSystemTime))
							{
								oVariable.ClearSequenceValue(m_bPreview);
							}

							//プレビューの時は保存日付を更新しない
							if (!m_bPreview)
							{
								oVariable.SequenceSettings.SaveValueDate = new DateTime?(m_dtSystemTime);
							}
						}
					}
				}
				if (oVariable.Type == EnumVariableType.Symbol)
				{
					if (oVariable.SymbolSettings.SymbolType == EnumSymbolType.AI)
					{
						//AI編集の編集前と後を格納する場所を用意して
						oVariable.SetAIEdit(AIEdit.Create(oVariable, oVariables));
					}
				}
			}
		}
		/// <summary>
		/// 可変を初期化
		/// </summary>
		/// <param name="eReference"></param>
		/// <param name="sVariableData"></param>
		private void InitVariableJudgeSequenceValue(EnumPrintVariableReference eReference, string[] sVariableData)
		{
			ArrayOfVariable oVariables = null;
			int nAddIndex = 0;
			// The index offset skips the header fields, and for global variables also the local
			// ones, matching the layout of the data row.
			switch (eReference)
			{
				case EnumPrintVariableReference.Layout:
					oVariables = m_oLayoutFile.Variables;
					nAddIndex = StaticConst.PrintVariableData.HeaderItemCount;
					break;
				case EnumPrintVariableReference.Global:
					if (m_oGlobalFile != null)
					{
						oVariables = m_oGlobalFile.Variables;
						nAddIndex = StaticConst.PrintVariableData.HeaderItemCount + LocalVariableCount;
					}
					break;
			}

			// An unknown reference, or a missing global file, leaves nothing to judge.
			if (oVariables == null)
			{
				return;
			}

			foreach (VariableItem oVariable in oVariables)
			{
				// Only editable print-number or item sequence variables of type Sequence that are
				// judge items are set from the values about to be printed.
				if (m_oTargetVariableInfos.CanEdit(eReference, oVariable.Number))
				{
					if (oVariable.IsPrintNumberSequenceItem() || oVariable.IsItemSequenceItem())
					{
						if (oVariable.Type == EnumVariableType.Sequence && oVariable.IsJudgeSequenceItem())
						{
							//今から印刷する値で判断する
							string[] sJudgeSequenceData = null;
							GetJudgeSequenceData(oVariable, oVariables, nAddIndex, sVariableData, out sJudgeSequenceData);

							oVariable.SetJudgeSequenceValue(sJudgeSequenceData, m_oMLEncoding, true);
						}
					}
				}
			}
		}
		/// <summary>
		/// 可変印刷用データの作成
		/// </summary>
		/// <param name="nRecordNum"></param>
		/// <param name="oInputHead"></param>
		/// <param name="sPrintData"></param>
		/// <returns></returns>
		private List<string> CreateVariableData(int nRecordNum, PrintInputFileHead oInputHead, string[] sPrintData)
		{
			// The row has 13 header slots followed by fixed blocks for local, global, head and
			// tail variables; with counts 3, 2, 1 and 1 it has 20 slots, layout at 13–15, global
			// at 16–17, head at 18 and tail at 19.
			List<string> sReturnValue = new List<string>(
				new string[13 +
						   LocalVariableCount + GlobalVariableCount + HeadVariableCount + TailVariableCount]);
			RecordHead oRecordHead = new RecordHead(nRecordNum);
			// The trial rule is applied first, and a head or tail component print then forces a
			// quantity of 1 regardless of it.
			if (m_bIsTrial)
			{
				//トライアル印刷は１枚印刷
				oRecordHead.PrintQty = 1;
			}
			else
			{
				oRecordHead.PrintQty = oInputHead.PrintQty;
			}

			if (IsMLComponent)
			{
				//見出し印刷は１枚印刷
				if (MLComponentPrintInfo.PrintType == MLComponentOutputTypes.Head || MLComponentPrintInfo.PrintType == MLComponentOutputTypes.Tail)
					oRecordHead.PrintQty = 1;
			}

			EnumSortingMarkCutType eSortingMarkCutType;
			int nPrintNumber;
			if (PrintPresetData != null)
			{
				// The index is the zero-based position of this record in the run, because
				// nRecordNum has already been incremented; with a begin number of 10, the first
				// record gives 11 - 10 - 1 = 0.
				PrintPresetData.GetSortingMarkCutType(m_oLayoutFile.DesignSettings.DeviceType, nRecordNum - m_nBeginRecordNumber - 1,
					out eSortingMarkCutType, out nPrintNumber);
				m_oPrintOperationSettings.PrintSettings.SortingMarkCutType = eSortingMarkCutType;
				m_oPrintOperationSettings.PrintSettings.PrintNumber = nPrintNumber;
			}
			// A cut quantity is written only when cutting by print number; every other cut type
			// writes 0.
			if (m_oPrintOperationSettings.PrintSettings.SortingMarkCutType != EnumSortingMarkCutType.PrintNumber)
			{
				oRecordHead.CutQty = 0;
			}
			else
			{
				oRecordHead.CutQty = m_oPrintOperationSettings.PrintSettings.PrintNumber;
			}
			oRecordHead.SetField(sReturnValue);
			//レイアウト
			int nAddIndex = 13;

			foreach (VariableItem oVariable in m_oLayoutFile.Variables)
			{
				sReturnValue[nAddIndex] = GetVariableData(
					0, oVariable, sPrintData);
				nAddIndex++;
			}
			if (m_oGlobalFile != null)
			{
				nAddIndex = 13 + LocalVariableCount;
				foreach (VariableItem oGlobalVariable in m_oGlobalFile.Variables)
				{
					sReturnValue[nAddIndex] = GetVariableData(
						0, oGlobalVariable, sPrintData);
					nAddIndex++;
				}
			}
			// Head and tail blocks start at offsets fixed by the counts, so slots of a missing
			// file stay null in the row.
			if (m_oHeadFile != null)
			{
				nAddIndex = 13 + LocalVariableCount + GlobalVariableCount;
				foreach (VariableItem oHeadVariable in m_oHeadFile.Variables)
				{
					sReturnValue[nAddIndex] = GetVariableData(
						1, oHeadVariable, sPrintData);
					nAddIndex++;
				}
			}
			if (m_oTailFile != null)
			{
				nAddIndex = 13 + LocalVariableCount + GlobalVariableCount + HeadVariableCount;
				foreach (VariableItem oTailVariable in m_oTailFile.Variables)
				{
					sReturnValue[nAddIndex] = GetVariableData(
						2, oTailVariable, sPrintData);
					nAddIndex++;
				}
			}
			return sReturnValue;
		}
		/// <summary>
		/// 可変データに書き込み
		/// </summary>
		/// <param name="oMappedFile"></param>
		/// <param name="oWriter"></param>
		/// <param name="nRecordNum"></param>
		/// <param name="oInputHead"></param>
		/// <param name="sPrintData"></param>
		private void WriteVariableData(ref MemoryMappedFile oMappedFile, ref MemoryMappedViewStream oWriter, int nRecordNum, PrintInputFileHead oInputHead, string[] sPrintData)
		{
			// Every slot of the row goes into the line, so its column count is the same for every
			// record.
			List<string> sReturnValue = CreateVariableData(nRecordNum, oInputHead, sPrintData);
			string sLine = LibString.MakeSeparatorText(sReturnValue, ',', '"', true, true);
			MemoryMappedStreamController.WriteLine(ref oMappedFile, ref oWriter, sLine);
		}
		/// <summary>
		/// 可変データ取得
		/// </summary>
		/// <param name="nLayoutType"></param>
		/// <param name="oVariableItem"></param>
		/// <param name="sPrintData"></param>
		/// <returns></returns>
		private string GetVariableData(int nLayoutType, VariableItem oVariableItem, string[] sPrintData)
		{
			string sReturnValue = string.Empty;

			// Child input variables keep an empty value, which is then padded to length like any
			// other.
			if (oVariableItem.IsInputItem)
			{
				if (!oVariableItem.IsChild)
				{
					sReturnValue = GetInputValue(oVariableItem.InputObjectID, sPrintData);

					if (oVariableItem.IsSaveSequenceItem(true)) {
						oVariableItem.SaveSequenceValue(sReturnValue, !m_bPreview, true);
					}
				}
			}
			else if (oVariableItem.Type == EnumVariableType.Fix)
			{
				sReturnValue = oVariableItem.FixSettings.FixedData;
			}
			else if (oVariableItem.Type == EnumVariableType.Sequence)
			{
				// In preview the value is fetched without committing it and then saved with
				// persistence off, so sequence counting still advances for the preview only.
				sReturnValue = oVariableItem.GetInitSequenceValue(!m_bPreview, true);
				if (m_bPreview)
				{
					oVariableItem.SaveSequenceValue(sReturnValue, false, true);
				}
			}
			else if (oVariableItem.Type == EnumVariableType.Character)
			{
				switch (oVariableItem.CharacterSettings.CharacterType)
				{
					case EnumCharacterType.Ascii:
						// Character variables are emitted as hexadecimal text of their byte
						// values.
						sReturnValue = LibString.ToHexStringFromBytes(oVariableItem.CharacterSettings.CharacterAscii.Values);
						break;
					case EnumCharacterType.Code128:
						sReturnValue = LibString.ToHexStringFromBytes(oVariableItem.CharacterSettings.CharacterCode128.Values);
						break;
					case EnumCharacterType.Symbol:
						if (oVariableItem.CharacterSettings.CharacterSymbol.IsInput)
						{
							//CharacterSettingsのInputValuesを採用する
							sReturnValue = LibString.ToHexStringFromBytes(oVariableItem.CharacterSettings.InputValues);
						}
						else
						{
							sReturnValue = LibString.ToHexStringFromBytes(oVariableItem.CharacterSettings.CharacterSymbol.Values);
						}
						break;
				}
			}
			else if (oVariableItem.Type == EnumVariableType.System)
			{
				switch (oVariableItem.SystemSettings.SystemType)
				{
					case EnumSystemType.LayoutName:
						sReturnValue = m_sLayoutName;
						if (IsMLComponent && !string.IsNullOrEmpty(m_oMLComponentPrintInfo.LayoutNameCaption))
						{
							sReturnValue = m_oMLComponentPrintInfo.LayoutNameCaption;
						}
						// The layout name returns early and so is never padded or cut to the
						// variable length.
						return sReturnValue;
					case EnumSystemType.PrintNumber:
						//プリントの通算番号なので、特に加工の必要なし
						sReturnValue = sPrintData[2];
						break;
				}
			}

			if (!oVariableItem.IsBinaryData)
			{
				sReturnValue = m_oMLEdit.GetLengthString(sReturnValue, oVariableItem.Length);
			}
			else
			{
				//バイナリーデータの桁数はデータの２倍の桁数を作る
				sReturnValue = m_oMLEdit.GetLengthString(sReturnValue, oVariableItem.Length * 2);
			}
			return sReturnValue;
		}
		/// <summary>
		/// 入力名称に該当する入力値を取得する
		/// </summary>
		/// <param name="sObjectID"></param>
		/// <param name="sPrintData"></param>
		/// <returns></returns>
		private string GetInputValue(string sObjectID, string[] sPrintData)
		{
			// A missing object ID, an unknown field, or a record too short for the field all yield
			// an empty string instead of an exception.
			if (string.IsNullOrEmpty(sObjectID))
			{
				return string.Empty;
			}
			int nFieldIndex = m_oPrintFieldInfos.GetFieldIndex(sObjectID);
			if (nFieldIndex < 0)
			{
				return string.Empty;
			}
			// Input fields start after four leading columns, so field index 2 reads element 6 and
			// needs at least 7 elements.
			if (sPrintData.Length <= 4 + nFieldIndex)
			{
				return string.Empty;
			}
			return sPrintData[4 + nFieldIndex];
		}
		/// <summary>
		/// 見出し項目(仕訳キー＋切行キー)を比較
		/// </summary>
		/// <param name="sPrintData"></param>
		/// <param name="sPrintDataBack"></param>
		/// <returns></returns>
		private bool CompareSiwakeCutKey(string[] sPrintData, string[] sPrintDataBack)
		{
			// The records match only if every sorting-cut key field is equal; when no input is
			// such a key the method returns true, so no cut is recorded.
			foreach (Input.Data.Input oInput in m_oLayoutFile.InputSettings.InputObjects.GetInputItems(EnumGetInputItemsMask.All))
			{
				if (oInput.IsSortingCutHeaderTailKey)
				{
					int nFieldIndex = m_oPrintFieldInfos.GetFieldIndex(oInput.ObjectID);
					// A missing previous record counts as a difference, which marks the first
					// record as a cut.
					if (sPrintDataBack == null)
					{
						return false;
					}
					if (sPrintDataBack.Length <= 4 + nFieldIndex)
					{
						return false;
					}
					if (sPrintData[4 + nFieldIndex] != sPrintDataBack[4 + nFieldIndex])
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// 可変印刷ファイルを生成する
		/// </summary>
		/// <returns></returns>
		private EnumResult ReplaceVariableDataFile()
		{
			EnumResult eResult = EnumResult.OK;

			//レコード単位で編集を行う
			eResult = EditRecord();
			if (eResult != EnumResult.OK)
			{
				return eResult;
			}

			//分離印刷を実行する場合
			bool bMLCompomnentPrintEnable = CanDividRecord();
			if (bMLCompomnentPrintEnable)
			{
				eResult = DividRecord();
				if (eResult != EnumResult.OK)
				{
					return eResult;
				}
			}

			return EnumResult.OK;
		}

		/// <summary>
		/// 分離印刷を実行するかを判定する
		/// </summary>
		/// <returns></returns>
		private bool CanDividRecord()
		{
			// This uses the same test as InitVariableJudgeSequenceValue: a print-number or item
			// sequence variable that the target variable infos allow to be edited.
			var isSeqVariableExistsInLayout = m_oLayoutFile.Variables.Where(oItem =>
				{
					return oItem.IsPrintNumberSequenceItem() || oItem.IsItemSequenceItem();
				});

			foreach (var oItem in isSeqVariableExistsInLayout)
			{
				if (m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Layout, oItem.Number))
				{
					return true;
				}
			}

			if (m_oGlobalFile != null)
			{
				// Global variables are checked only when no layout variable qualified and a global
				// file is loaded.
				var isSeqVariableExistsInGlobal = m_oGlobalFile.Variables.Where(oItem =>
				{
					return oItem.IsPrintNumberSequenceItem() || oItem.IsItemSequenceItem();
				});

				foreach (var oItem in isSeqVariableExistsInGlobal)
				{
					if (m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Global, oItem.Number))
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion
	}
}
