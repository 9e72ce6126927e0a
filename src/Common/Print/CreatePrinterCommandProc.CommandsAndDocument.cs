/*
 * Turns records read from a memory-mapped data file into printer command streams or into WPF pages
 * that are sent to a printer or file. GetLayoutObjectDataForCreateCommand reads one page's worth
 * of records at a time. In multiple-label mode a page is a run of records sharing a
 * MultiSheetNumber. A record read ahead that belongs to the next page is kept in
 * m_oRemainderOnCreateCommand, which IsLastPrintData also checks. CreateCommandFormat wraps each
 * page in a header and footer built by BaseCommandBuilder, and BuildBodyCommands adds each label's
 * body to BodyCommandBuilder. CreatePrintDocument instead draws each page through
 * CreateFixedDocument and hands it to OutputDocument.
 */
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Design.UI.View;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using LibDesign = TELRIVIA.MLV5.Common.Design.Library;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;
using Text = TELRIVIA.MLV5.Common.Design.Data.Text;

namespace TELRIVIA.MLV5.Common.Print {
	/// <summary>
	/// 印字コマンドの作成を行うクラス
	/// </summary>
	public partial class CreatePrinterCommandProc {
		#region プライベートメソッド

		#region コマンド生成
		/// <summary>
		/// コマンド生成を行う
		/// </summary>
		/// <param name="ObjectDataList">デザインオブジェクトのデータ配列</param>
		/// <param name="eCommandType">生成するコマンド種類</param>
		/// <param name="bIsEndOfData">データ終端フラグ</param>
		/// <param name="BaseCommand">コマンドビルダーオブジェクト</param>
		/// <param name="BodyCommand">コマンドビルダーオブジェクト</param>
		/// <returns>EnumResult</returns>
		private EnumResult CreateCommandFormat(List<string[]> ObjectDataList, EnumBaseCommandType eCommandType, bool bIsEndOfData, ref BaseCommandBuilder BaseCommand, ref BodyCommandBuilder BodyCommand)
		{
			// Without multiple-label mode the page is one label in a 1x1 grid. In that mode the
			// grid comes from MultipleSettings, with the vertical and horizontal counts swapped
			// unless the orientation is Vertical.
			int nHorizontal = 1;
			int nVertical = 1;
			int nSheetsToPrint = 1;
			if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple) {
				// The sheet height is converted from millimetres to dots at the printer's
				// dots-per-mm. GetSheetAll turns it into the number of labels one page can hold.
				int nSheetLength = LibDesign.MmToDot(m_oPrinter.PrinterInfo.Device.Dpm, (double)m_oLayoutFile.DesignSettings.SheetSettings.SheetHeight);
				nSheetsToPrint = m_oLayoutFile.DesignSettings.MultipleSettings.GetSheetAll(nSheetLength);
				if (m_oLayoutFile.DesignSettings.MultipleSettings.Orientation == EnumOrientation.Vertical) {
					nVertical = m_oLayoutFile.DesignSettings.MultipleSettings.VerticalNumber;
					nHorizontal = m_oLayoutFile.DesignSettings.MultipleSettings.HorizontalNumber;
				} else {
					nVertical = m_oLayoutFile.DesignSettings.MultipleSettings.HorizontalNumber;
					nHorizontal = m_oLayoutFile.DesignSettings.MultipleSettings.VerticalNumber;
				}
			}
			// A group larger than one page is rejected. GetLayoutObjectDataForCreateCommand
			// computes the same GetSheetAll count, so the groups it returns never exceed this
			// limit.
			if (ObjectDataList.Count > nSheetsToPrint) {
				throw new ArgumentException();
			}

			// Chooses the record that drives the header and footer. With several records, the
			// first main-layout record is used (neither HeadLayout nor TailLayout above 0).
			RecordHead Head = null;
			string[] RecordData = null;
			if (ObjectDataList.Count > 1) {
				foreach (string[] s in ObjectDataList) {
					RecordHead r = new RecordHead(s);
					if (r.HeadLayout < 1 && r.TailLayout < 1) {
						Head = r;
						RecordData = s;
						break;
					}
				}
			}
			// Falls back to the first record. RecordData stays null when that record is a head or
			// tail layout, so the header and footer then receive no record fields.
			if (Head == null) {
				Head = new RecordHead(ObjectDataList.First());
				if (Head.HeadLayout < 1 && Head.TailLayout < 1) {
					RecordData = ObjectDataList.First();
				}
			}

			// Positions the print history on the head record so that the header refers to it.
			if (HasPrintHistoryHandler) {
				this.PrintHistoryHandler.SeekRecord(Head.RecordNum);
			}

			// The header is built once per page, from the head record's sort and cut types and a
			// command type adjusted by GetCommandType.
			if (!BaseCommand.BuildHeaderCommand(GetCommandType(eCommandType, Head),
													Head.SortType,
													Head.CutType,
													m_oLayoutFile.DesignSettings,
													m_oPrintOperationSettings,
													RecordData)) return EnumResult.Error;

			{
				// nSheetIndex consumes the records in list order, one per label position.
				int nSheetIndex = 0;
				BodyCommand.ClearCommand();
				// The outer index runs nHorizontal times and the inner one nVertical times. With
				// Vertical orientation, VerticalNumber 3 and HorizontalNumber 2, records 0 to 2
				// fill the first column top to bottom and records 3 to 5 fill the second. With the
				// other orientation the inner index moves along the width instead, so records fill
				// a row first.
				for (int nSheetVertical = 0; nSheetVertical < nHorizontal; nSheetVertical++) {
					for (int nSheetHorizontal = 0; nSheetHorizontal < nVertical; nSheetHorizontal++) {
						if (HasTraceLogHandler) {
							this.TraceLogHandler.SetSheet(nSheetHorizontal, nSheetVertical);
						}
						if (HasWinFontLogHandler) {
							this.WinFontLogHandler.SetSheet(nSheetHorizontal, nSheetVertical);
						}
						// A short group stops at the first missing record. The check after the
						// inner loop ends the outer loop too, so the remaining positions stay
						// empty.
						if (ObjectDataList == null || ObjectDataList.Count <= nSheetIndex) break;

						string[] oObjectData = ObjectDataList[nSheetIndex];

						RecordHead r = new RecordHead(oObjectData);
						// Offsets are reset for every label so that a single-label page always
						// starts at 0,0.
						BodyCommand.OffsetH = 0;
						BodyCommand.OffsetV = 0;
						if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple) {
							if (m_oLayoutFile.DesignSettings.MultipleSettings.Orientation == EnumOrientation.Vertical) {
								// Each position moves by one label plus one gap. For example, with
								// SheetWidth 400 and GapWidth 16, outer index 2 gives OffsetH =
								// 800 + 32 = 832.
								BodyCommand.OffsetH = (nSheetVertical * m_oLayoutFile.DesignSettings.MultipleSettings.SheetWidth) + (nSheetVertical * m_oLayoutFile.DesignSettings.MultipleSettings.GapWidth);
								BodyCommand.OffsetV = (nSheetHorizontal * m_oLayoutFile.DesignSettings.MultipleSettings.SheetHeight) + (nSheetHorizontal * m_oLayoutFile.DesignSettings.MultipleSettings.GapHeight);
							} else {
								BodyCommand.OffsetH = (nSheetHorizontal * m_oLayoutFile.DesignSettings.MultipleSettings.SheetWidth) + (nSheetHorizontal * m_oLayoutFile.DesignSettings.MultipleSettings.GapWidth);
								BodyCommand.OffsetV = (nSheetVertical * m_oLayoutFile.DesignSettings.MultipleSettings.SheetHeight) + (nSheetVertical * m_oLayoutFile.DesignSettings.MultipleSettings.GapHeight);
							}
						}
						// Each label's own record is made current in the history before its body
						// is built.
						if (HasPrintHistoryHandler) {
							this.PrintHistoryHandler.SeekRecord(r.RecordNum);
						}
						// The layout is picked from the record head. Head is tested first, then
						// Tail, and anything else uses the main layout.
						int nLayoutType;
						if (r.HeadLayout > 0) {
							nLayoutType = StaticConst.LayoutType.Head;
						} else if (r.TailLayout > 0) {
							nLayoutType = StaticConst.LayoutType.Tail;
						} else {
							nLayoutType = StaticConst.LayoutType.Main;
						}
						// Each label gets its own command type from its record. A failure returns
						// Error before the footer is written.
						if (!BuildBodyCommands(nLayoutType, oObjectData, GetCommandType(eCommandType, r), EnumSendTiming.Data, ref BodyCommand)) return EnumResult.Error;

						nSheetIndex++;
					}
					if (ObjectDataList == null || ObjectDataList.Count <= nSheetIndex) break;
				}
				// The history is returned to the head record because the footer is built for it.
				if (HasPrintHistoryHandler) {
					this.PrintHistoryHandler.SeekRecord(Head.RecordNum);
				}
				{
					// The sheet size is cleared unless the layout disables it. The ejection cut is
					// requested only when this is the end of the data and m_bIsEjectionCut is set.
					bool bIsSheetClear = !m_oLayoutFile.DesignSettings.PrintDetailSettings.IsDisabledClearingSheetSize;
					if (!BaseCommand.BuildFooterCommand(GetCommandType(eCommandType, Head), Head.PrintQty, Head.CutType, Head.CutQty, m_oLayoutFile.DesignSettings, m_oPrintOperationSettings, RecordData, bIsSheetClear, (bIsEndOfData & m_bIsEjectionCut))) return EnumResult.Error;
					return EnumResult.OK;
				}
			}
		}

		/// <summary>
		/// 裏面デザインを持っているかどうかを取得する
		/// </summary>
		/// <param name="oLayoutFile">レイアウトファイルオブジェクト</param>
		/// <returns>true：裏面デザインを保持している false：裏面デザインを保持していない</returns>
		private bool HasBackDesign(MLFile oLayoutFile) {
			// True only when back settings exist and hold at least one design object.
			return ((oLayoutFile.DesignSettings.BackSettings != null && oLayoutFile.DesignSettings.BackSettings.DesignObjects != null && oLayoutFile.DesignSettings.BackSettings.DesignObjects.Count >= 1));
		}

		/// <summary>
		/// シーケンス情報の取得
		/// </summary>
		/// <param name="IsGlobal">グローバルファイルかどうか</param>
		/// <param name="VariableList">キーリストオブジェクト</param>
		/// <param name="SequencePrinterInfos">プリンタ連番情報リスト</param>
		private void GetPrinterSequence(bool IsGlobal, ArrayOfVariable VariableList, ref List<SequencePrinterInfo> SequencePrinterInfos) {
			// Walks the variables in order. Each non-child item starts a parent: it resets the
			// offset and sets the parent length. Each child adds its length to nOrderOffset after
			// it has been examined.
			int nParentOrderLength = 0;
			int nOrderOffset = 0;
			EnumVariableReference eVarType;
			// The scope recorded for each found sequence follows whether the list comes from the
			// global file.
			if (!IsGlobal) {
				eVarType = EnumVariableReference.Local;
			} else {
				eVarType = EnumVariableReference.Global;
			}
			foreach (VariableItem v in VariableList) {
				if (!v.IsChild) {
					nParentOrderLength = v.Length;
					nOrderOffset = 0;
				}
				if ((v.Type == EnumVariableType.Sequence) && (v.SequenceSettings.SequenceType == EnumSequenceType.Printer)) {
					// This is the distance from the end of the parent field. With a parent of
					// length 10 and children of lengths 3, 4 and 3, the second child gives 10 - 3
					// - 4 = 3. A printer sequence that is itself a parent gives 0.
					int nOffset = nParentOrderLength - nOrderOffset - v.Length;
					// Entries are appended, so the caller's list is extended and not replaced.
					SequencePrinterInfos.Add(new SequencePrinterInfo(v.Number, eVarType, v.Length, nOffset, v.SequenceSettings.SequencePrinterSettings));
				}
				if ((v.IsChild)) {
					nOrderOffset += v.Length;
				}
			}
		}

		/// <summary>
		/// プリント・コマンド作成用のレイアウトデータを取得する
		/// </summary>
		/// <param name="oReader">リーダーストリーム</param>
		/// <param name="oObjectDataList">デザインオブジェクトのデータ配列</param>
		/// <returns>true：データ取得 false：データ終端到達</returns>
		private bool GetLayoutObjectDataForCreateCommand(MemoryMappedViewStream oReader, out List<string[]> oObjectDataList) {
			// Without multiple-label mode each call returns exactly one record, using the
			// held-over record before reading the stream. False is returned only at end of data.
			oObjectDataList = new List<string[]>();
			if (!m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple) {
				if (m_oRemainderOnCreateCommand != null) {
					oObjectDataList.Add(m_oRemainderOnCreateCommand);
					m_oRemainderOnCreateCommand = null;
					return true;
				} else {
					if (MemoryMappedStreamController.EndOfData(oReader)) return false;
					oObjectDataList.Add(MemoryMappedStreamController.ReadFields(oReader));
					return true;
				}
			}
			int nSheetLength = LibDesign.MmToDot(m_oPrinter.PrinterInfo.Device.Dpm, (double)m_oLayoutFile.DesignSettings.SheetSettings.SheetHeight);
			int nSheetsToPrint = m_oLayoutFile.DesignSettings.MultipleSettings.GetSheetAll(nSheetLength);
			// The page's MultiSheetNumber comes from the held-over record when there is one.
			// Otherwise it comes from the first record read in this call.
			int? nMultiSheetNumber = null;
			if (m_oRemainderOnCreateCommand != null) {
				RecordHead r = new RecordHead(m_oRemainderOnCreateCommand);
				nMultiSheetNumber = r.MultiSheetNumber;
			}
			// Collects records until the page is full, the MultiSheetNumber changes or the data
			// ends. For example, with four labels per page and numbers 1, 1, 2, this call returns
			// two records and holds the third for the next call.
			for (int i = 0; i < nSheetsToPrint; i++) {
				if (m_oRemainderOnCreateCommand != null) {
					oObjectDataList.Add(m_oRemainderOnCreateCommand);
					m_oRemainderOnCreateCommand = null;
				} else {
					if (MemoryMappedStreamController.EndOfData(oReader)) {
						// Reaching the end after gathering at least one record still returns true,
						// so a partial last page is printed.
						if (oObjectDataList != null && oObjectDataList.Count > 0) { //↑で読み込んだもの
							return true;
						}
						return false;
					}
					string[] s = MemoryMappedStreamController.ReadFields(oReader);
					var r = new RecordHead(s);
					if (!nMultiSheetNumber.HasValue) {
						nMultiSheetNumber = r.MultiSheetNumber;
					}
					// A record belonging to the next page is held back instead of being added. The
					// next call starts its group with it.
					if (r.MultiSheetNumber != nMultiSheetNumber.Value) {
						m_oRemainderOnCreateCommand = s;
						return true;
					}
					oObjectDataList.Add(s);
				}
			}
			return true;
		}

		/// <summary>
		/// 最終印刷データかどうかを取得する
		/// </summary>
		/// <param name="oReader">リーダーストリーム</param>
		/// <returns>true：最終印刷データ false：最終印刷データではない</returns>
		private bool IsLastPrintData(MemoryMappedViewStream oReader) {
			// A held-over record means more pages remain even when the stream is exhausted. The
			// result is meaningful only after the current group has been read.
			if (m_oRemainderOnCreateCommand != null)
				return false;
			else if (MemoryMappedStreamController.EndOfData(oReader))
				return true;
			return false;
		}

		/// <summary>
		/// フォームオーバーレイ印刷を行うかどうかを取得する
		/// </summary>
		/// <returns>true：行う false：行わない</returns>
		private bool IsExecuteFormOverLay() {

			// Form overlay is used only when the printer supports it and the operation settings
			// enable it. It also needs no back-side design, no multiple-label mode, and at least
			// one object from GetDesignObjects(false) that can go into the overlay.
			if (!m_oPrinter.PrinterInfo.Print.FormOverlay) {
				return false;
			}
			if (!m_oPrintOperationSettings.OtherSettings.IsFormOverlay) {
				return false;
			}
			if (m_oLayoutFile.DesignSettings.BackSettings != null && m_oLayoutFile.DesignSettings.BackSettings.DesignObjects != null && m_oLayoutFile.DesignSettings.BackSettings.DesignObjects.Count > 0) {
				return false;
			}
			if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple) {
				return false;
			}
			var d = m_oLayoutFile.DesignSettings.GetDesignObjects(false).Where(oItem => oItem.CanFormOverLay);
			if ((d == null) || (d.Count() < 1)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// フォームオーバーレイ印刷が可能かどうかを取得する
		/// </summary>
		/// <returns>true：可能 false：不可</returns>
		private bool CanFormOverlay() {

			// Same checks as IsExecuteFormOverLay, except that the operation setting and the
			// presence of overlay-capable objects are not tested.
			if (!m_oPrinter.PrinterInfo.Print.FormOverlay) {
				return false;
			}
			if (m_oLayoutFile.DesignSettings.BackSettings != null && m_oLayoutFile.DesignSettings.BackSettings.DesignObjects != null && m_oLayoutFile.DesignSettings.BackSettings.DesignObjects.Count > 0) {
				return false;
			}
			if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// オーバーレイレイアウトを使用した時のため、実際に生成するコマンドの種類を設定する
		/// </summary>
		/// <param name="CurrentCommandType">現在の生成コマンド種類</param>
		/// <param name="RecordHead">レコードヘッドオブジェクト</param>
		/// <returns>生成するコマンド</returns>
		private EnumBaseCommandType GetCommandType(EnumBaseCommandType CurrentCommandType, RecordHead RecordHead) {
			// Only head and tail records change the type. Their overlay load or save becomes
			// Standard, and their expanded load or save becomes Expanded. Main records and all
			// other types pass through unchanged.
			EnumBaseCommandType eNextCommandType = CurrentCommandType;
			if (RecordHead.HeadLayout > 0 || RecordHead.TailLayout > 0) {
				switch (eNextCommandType) {
					case EnumBaseCommandType.FormoverlayLoad:
					case EnumBaseCommandType.FormoverlaySave:
						eNextCommandType = EnumBaseCommandType.Standard;
						break;
					case EnumBaseCommandType.ExpandedLoad:
					case EnumBaseCommandType.ExpandedSave:
						eNextCommandType = EnumBaseCommandType.Expanded;
						break;
				}
			}
			return eNextCommandType;
		}

		/// <summary>
		/// 印刷コマンドを生成する
		/// </summary>
		/// <param name="nLayoutType">レイアウト種類</param>
		/// <param name="oObjectData">現在処理しているデザインオブジェクトリスト</param>
		/// <param name="eCommandType">生成するコマンド</param>
		/// <param name="eSendTiming">発行タイミング</param>
		/// <param name="BodyCommand">コマンドビルダーの参照渡し</param>
		/// <returns>生成結果 true：成功 false：失敗</returns>
		private bool BuildBodyCommands(int nLayoutType, string[] oObjectData, EnumBaseCommandType eCommandType, EnumSendTiming eSendTiming, ref BodyCommandBuilder BodyCommand) {
			// Both loops read record fields in step with the design objects. The field pointer
			// starts after the fixed prefix and advances once per object.
			if (HasTraceLogHandler) {
				this.TraceLogHandler.SetLayoutPath(GetBasePathFromLayoutType(nLayoutType));
			}
			if (HasWinFontLogHandler) {
				this.WinFontLogHandler.SetLayoutPath(GetBasePathFromLayoutType(nLayoutType));
			}
			var oLayout = GetLayoutFile(nLayoutType);
			int sour_index = 0;
			ArrayOfDesignObject oDesignObjects = null;
			if (eCommandType != EnumBaseCommandType.BackSide) {
				sour_index = 4 + 7 + 1 + 1; //住所印字制御 + 日付時刻設定(字体情報含む) + 字体設定 + Xセル間隔
				oDesignObjects = oLayout.DesignSettings.FrontSettings.DesignObjects;
			} else {
				// A back-side request for a layout without back settings succeeds without adding
				// anything.
				if (oLayout.DesignSettings.BackSettings == null) return true;
				sour_index = 4 + 7 + 1 + 1; //住所印字制御 + 日付時刻設定(字体情報含む) + 字体設定 + Xセル間隔
				// Back-side fields follow every front-object field in the record, so the front
				// count is skipped as well.
				sour_index += oLayout.DesignSettings.FrontSettings.DesignObjects.Count;
				oDesignObjects = oLayout.DesignSettings.BackSettings.DesignObjects;
			}
			// The builder must know the layout and global file before any object is built below.
			BodyCommand.LayoutFile = oLayout;
			BodyCommand.GlobalFile = m_oGlobalFile;
			//ラスタライズ(ブランク前処理を行う)
			if (eSendTiming == EnumSendTiming.Data) {
				// Data timing first prepares Windows and GDI font texts. Each field is split on
				// commas with double-quote handling, and only its first element is used.
				int index = sour_index;
				var oTextList = new List<Text>();
				foreach (var oItem in oDesignObjects) {
					try {
						string soursData;
						string[] soursDatas;
						LibString.AnalyzeDelimitedText(oObjectData[index], ',', '"', true, false, out soursDatas);
						soursData = soursDatas[0];
						if (oItem.ObjectType == EnumObjectType.Text) {
							((oItem as Text)).ClearPrintGraphicData();
						}
						// Text objects have their previous graphic cleared even when they are
						// skipped here, so stale graphics are never reused.
						if (soursData == "@NOT_PRINT_ITEM@") {
							continue;
						}
						if (oItem.ObjectType == EnumObjectType.Text) {
							var oText = oItem as Text;
							// Texts the builder cannot print and texts already covered by
							// pregenerated commands are left out of rendering.
							if (!BodyCommandBuilder.CanTextCommand(oText, soursData)) continue;
							if (oText.FontType == EnumFontType.Windows) {
								if (BodyCommand.IsBuildCommadWithPregeneratedCommand(m_oPrintOperationSettings, oText)) {
									continue;
								}
								string soursDataCpy = soursData;
								//アンパック
								m_oMLEdit.PackString(soursDataCpy, StaticConst.BinaryBegin.ToString(), false, out soursDataCpy);
								m_oMLEdit.PackString(soursDataCpy, StaticConst.BinaryEnd.ToString(), false, out soursDataCpy);
								//⇒を外す
								soursDataCpy = CommandBuilder.ReplaceAiIndicator(soursDataCpy, true);
								oText.SetPrintTextData(soursDataCpy);
								oTextList.Add(oText);
							} else if (oText.FontType == EnumFontType.WindowsGDI) {
								if (BodyCommand.IsBuildCommadWithPregeneratedCommand(m_oPrintOperationSettings, oText)) {
									continue;
								}
								string soursDataCpy = soursData;
								//アンパック
								m_oMLEdit.PackString(soursDataCpy, StaticConst.BinaryBegin.ToString(), false, out soursDataCpy);
								m_oMLEdit.PackString(soursDataCpy, StaticConst.BinaryEnd.ToString(), false, out soursDataCpy);
								//⇒を外す
								soursDataCpy = CommandBuilder.ReplaceAiIndicator(soursDataCpy, true);
								oText.SetPrintTextData(soursDataCpy);
								oTextList.Add(oText);
							}
						}
					} finally {
						// The pointer advances in finally so that each continue still moves to the
						// next field and keeps fields aligned with objects.
						index++;
					}
				}

				// WinFont log order numbers start at 1 and increase once per rendered text.
				int nWinFontLogOrder = 1;
				foreach (var oTextItem in oTextList) {
					try {
						oTextItem.IsOutputTrace = this.HasTraceLogHandler;
						oTextItem.IsOutputWinFontLog = this.HasWinFontLogHandler;
						oTextItem.WinFontLogDrawingNumOfTimes = this.WinFontLogDrawingNumOfTimes;
						// Each collected text is drawn for this printer before the main pass
						// builds its command.
						oTextItem.CreatePrintGraphicData(m_oPrinter);
						if (this.HasWinFontLogHandler) {
							this.WinFontLogHandler.SetDesingObject(nWinFontLogOrder, oTextItem);
							this.WinFontLogHandler.CreateOrder = nWinFontLogOrder++;
							this.WinFontLogHandler.SetTextDrawingTraceData(oTextItem.DrawingTraceData);
							this.WinFontLogHandler.SetTextDrawingTraceBitmap(oTextItem.DrawingBitmapTraceData);
							oTextItem.ClearTraceData();
							this.WinFontLogHandler.Output();
						}
						// A font comparison error aborts the whole body build. The catch resets
						// the text's log flags and trace data before rethrowing.
						if (oTextItem.IsWinFontCmpError) {
							throw new NullReferenceException("Window Font Compare Error");
						}
					} catch {
						oTextItem.IsOutputTrace = false;
						oTextItem.IsOutputWinFontLog = false;
						oTextItem.ClearTraceData();
						throw;
					}
				}
			}

			var oDesignObjectArray = oDesignObjects;
			{
				int nPosition = 0;
				// Passed by reference to every BuildCommad call, so the builder can carry
				// image-reading state from one object to the next.
				bool bIsNotFirstImageRead = false;

				foreach (var oItem in oDesignObjectArray) {
					try {
						// Positions passed to the trace log are 1-based.
						nPosition++;
						oItem.IsOutputTrace = this.HasTraceLogHandler;
						if (this.HasTraceLogHandler) {
							this.TraceLogHandler.ClearTraceObject();
							this.TraceLogHandler.SetDesingObject(nPosition, oItem);
						}
						oItem.IsOutputWinFontLog = this.HasWinFontLogHandler;
						if (this.HasWinFontLogHandler) {
							this.WinFontLogHandler.ClearTraceObject();
							this.WinFontLogHandler.SetDesingObject(oItem);
						}
						string soursData;
						string[] soursDatas;
						LibString.AnalyzeDelimitedText(oObjectData[sour_index], ',', '"', true, false, out soursDatas);
						soursData = soursDatas[0];
						bool canCreate = true;
						// Saving a form builds only overlay-capable objects. Loading a form skips
						// them, because they are already stored in the printer.
						if (eCommandType == EnumBaseCommandType.FormoverlaySave || eCommandType == EnumBaseCommandType.ExpandedSave) {
							//フォーム保存ならフォーム保存が効くオブジェクトのみ作成フラグを立てる
							if (!oItem.CanFormOverLay) {
								canCreate = false;
							}
						}
						//フォームオーバーレイの後、コマンド作成(保存)を行おうとしているならばフォーム保存印字オブジェクトは作成しない
						//フォームオーバーレイも後BackSideを作る場合はここの判断ではフォーム保存用と通常用(ラベル用)を判断できないので。
						if (eCommandType == EnumBaseCommandType.FormoverlayLoad || eCommandType == EnumBaseCommandType.ExpandedLoad) {
							if (oItem.CanFormOverLay) {
								canCreate = false;
							}
						}
						#region ＭＬコンポーネントからの印字処理
						// When the print comes from the component and uses overlay load or save,
						// every object is built, overriding both rules above.
						if (this.IsMLComponent) {
							//フォームオーバーレイ処理なら、フラグを通常印刷にしておく
							if (m_oMLComponentPrintInfo.FormoverlayType == MLComponentFormoverlayTypes.Load ||
								m_oMLComponentPrintInfo.FormoverlayType == MLComponentFormoverlayTypes.Save) {
								canCreate = true;
							}
						}
						#endregion

						bool isCommand = true;
						// Unless fixed-data commands are being generated, objects are filtered by
						// send timing. Design-area commands are built only at Data timing, and
						// other commands only when their SendTiming matches.
						if (!m_bIsGenerateFixedDataCommands) {
							if ((oItem.ObjectType == EnumObjectType.Command)) {
								var oCommand = oItem as Command;
								if (oCommand.IsDesignArea) {
									if (eSendTiming != EnumSendTiming.Data) {
										canCreate = false;
										isCommand = false;
									}
								} else if (eSendTiming != oCommand.SendTiming) {
									canCreate = false;
									isCommand = false;
								} else if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple && (eSendTiming == EnumSendTiming.Data)) {
									canCreate = false;
									isCommand = false;
									ShowError("Wrn09020012", new object[] { oItem.Name });
								}
							} else if (eSendTiming != EnumSendTiming.Data) {
								canCreate = false;
								isCommand = false;
							} else if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple) {
								if (oItem.ObjectType == EnumObjectType.Rfid) {
									canCreate = false;
									isCommand = false;
									ShowError("Wrn09020012", new object[] { oItem.Name });
								} else if (oItem.ObjectType == EnumObjectType.RedArea) {
									canCreate = false;
									isCommand = false;
									ShowError("Wrn09020012", new object[] { oItem.Name });
								}
							}
						}
						if (canCreate) {
							// A failed build returns false at once. The finally below still resets
							// the object's trace state.
							if (!BodyCommand.BuildCommad(
										oItem,
										soursData,
										IsMLComponent,
										ref bIsNotFirstImageRead)) return false;
						}
						// History can be written for objects that were not built, such as overlay
						// objects skipped during a load. Objects filtered out by send timing or by
						// multiple-label mode are excluded.
						if (isCommand && IsOutputPrintHistory(eCommandType, oItem)) {
							OutputPrintHistory(nLayoutType, oItem, soursData);
						}
						sour_index++;
					} finally {
						// Runs for every object, even on exceptions, so no object keeps trace
						// output switched on.
						if (this.HasTraceLogHandler) {
							this.TraceLogHandler.ClearTraceObject();
						}
						oItem.IsOutputTrace = false;
						oItem.IsOutputWinFontLog = false;
						oItem.ClearTraceData();
					}
				}
				if (HasWinFontLogHandler) {
					this.WinFontLogHandler.ClearTraceObject();
				}
				return true;
			}
		}
		#endregion

		#region Documet生成
		/// <summary>
		/// プリンタドキュメントを生成する
		/// </summary>
		/// <returns>処理結果</returns>
		private EnumResult CreatePrintDocument() {
			// The method stops with an exception when symbol objects cannot be created.
			if (!LibDesign.CanCreateSymbolObject()) {
				throw new InvalidOperationException();
			}
			OutputDocument oOutput = null;
			try {
				Size oPageSize;
				Thickness oMargin;
				Size oInnerSize;
				Point oPrintOffset;
				// Gets the page size, margin, printable inner size and drawing offset used for
				// every page below.
				GetPrintDocumentPageSize(out oPageSize, out oMargin, out oInnerSize, out oPrintOffset);

				using (var oDesignViewModel = new DesignViewModelBase(m_oPrinterManager, true, false, m_oLayoutFile.DesignSettings.PrinterDpm, m_oLayoutFile.DesignSettings)) {
					oDesignViewModel.BodyLayoutFullPath = m_sLayoutPath;
					oDesignViewModel.BodyLayoutCodePage = m_oLayoutFile.CodePageName;
					//ガーベージコレクションの呼び出しを初期化する
					LibSystemResource.IsRunOnlyOnceGcCollect = false;
					using (var oReader = m_oCurrentMappedFile.CreateViewStream()) {
						// Set to -1 before the first record. IsDividePrintJob compares it with the
						// current record number to decide where a job boundary falls.
						int nBeforeRecordNum = -1;
						List<string[]> oObjectDataList;
						while (GetLayoutObjectDataForCreateCommand(oReader, out oObjectDataList)) {
							var oRecordHead = new RecordHead(oObjectDataList.First());
							// Each page is drawn on a transparent canvas sized and clipped to the
							// inner printable area, so label content cannot spill into the margin.
							Canvas oSheetPage = new Canvas() {
								Background = Brushes.Transparent,
								Clip = new RectangleGeometry(new Rect(oInnerSize)),
								Height = oInnerSize.Height,
								MaxHeight = oInnerSize.Height,
								Width = oInnerSize.Width,
								MaxWidth = oInnerSize.Width
							};

							oSheetPage.BeginInit();

							//デザインオブジェクトを生成する
							EnumResult eResult = CreateFixedDocument(oDesignViewModel, oObjectDataList, oPrintOffset, ref oSheetPage);
							if (eResult != EnumResult.OK) {
								return eResult;
							}

							oSheetPage.EndInit();

							FixedPage oFixedPage = new FixedPage() {
								Background = Brushes.Transparent,
								Height = oPageSize.Height,
								MaxHeight = oPageSize.Height,
								Width = oPageSize.Width,
								MaxWidth = oPageSize.Width,
								Margin = oMargin
							};

							oFixedPage.BeginInit();
							oFixedPage.Children.Add(oSheetPage);
							oFixedPage.EndInit();
							// The fixed page is measured and arranged at full page size before
							// output, so its layout is complete when it is sent.
							oFixedPage.Measure(oPageSize);
							oFixedPage.Arrange(new Rect(new Point(), oPageSize));
							oFixedPage.UpdateLayout();

							ContainerVisual oContainer = new ContainerVisual();
							oContainer.Children.Add(oFixedPage);

							bool bIsLastPrintData;
							int? nCopies;
							int nCuts;
							IsDividePrintJob(oRecordHead, nBeforeRecordNum, out bIsLastPrintData, out nCopies, out nCuts);

							if (oOutput != null) {
								// The open job is ended when IsDividePrintJob reports a boundary.
								// A new one is then started with the returned copy count, or
								// written to the output file.
								if (bIsLastPrintData) {
									oOutput.End();
									oOutput = null;
								}
							}
							nBeforeRecordNum = oRecordHead.RecordNum;
							if (oOutput == null) {
								if (!m_bIsOutputFile) {
									oOutput = new OutputDocument(m_sPrinterName, m_oLayoutFile.DesignSettings.OutputPrintTicket, nCopies, m_sLayoutPath);
								} else {
									oOutput = new OutputDocument(m_sOutputFilePath);
								}
								oOutput.Start();
							}
							// The same visual is sent nCuts times. A count of 0 outputs nothing
							// for this page.
							for (int j = 1; j <= nCuts; j++) {
								// Cancellation is checked before every output. The warning is
								// shown even if cancelling the job throws.
								if (m_oCancelToken != null && m_oCancelToken.HasValue && m_oCancelToken.Value.IsCancellationRequested) {
									try {
										oOutput.Cancel(false);
									} finally {
										ShowError("Wrn99000001");
									}
									return EnumResult.Cancel;
								}
								oOutput.Output(oContainer, false);
							}
							//リソースの削除
							oContainer = null;
							oFixedPage = null;
							if (HasPrintHistoryHandler) {
								// The history is notified once for each page sent.
								this.PrintHistoryHandler.OnSentPrinter(DateTime.Now, this.m_dtBaseTime);
							}
							//ガーベージコレクションの実行(メモリの解放)
							LibSystemResource.ExecuteOnlyOnceGcCollect();
						}
					}
				}
			} catch {
				// On an exception the open job is cancelled and the exception is rethrown. The
				// finally ends any job still open on every exit path.
				if (oOutput != null) {
					oOutput.Cancel(false);
				}
				throw;
			} finally {
				if (oOutput != null) {
					oOutput.End();
				}
			}
			return EnumResult.OK;
		}

		/// <summary>
		/// 固定ドキュメントの生成を行う
		/// </summary>
		/// <param name="oDesignViewModel">デザイン画面ビューモデル</param>
		/// <param name="oObjectDataList">デザインオブジェクトのデータ配列</param>
		/// <param name="oPrintOffset">プリントオフセット</param>
		/// <param name="oSheetPage">生成する子ドキュメント</param>
		/// <returns>処理結果</returns>
		private EnumResult CreateFixedDocument(DesignViewModelBase oDesignViewModel, List<string[]> oObjectDataList, Point oPrintOffset, ref Canvas oSheetPage) {
			// Any sheet direction other than Forward rotates the page 180 degrees about the canvas
			// centre.
			bool bIsSheetShowUp = (m_oLayoutFile.DesignSettings.PrintDetailSettings.SheetDirection != EnumSheetDirection.Forward);
			bool bIsMirrorImage = m_oLayoutFile.DesignSettings.PrintDetailSettings.IsMillarRotation;
			System.Drawing.Drawing2D.Matrix s_Rot180 = new System.Drawing.Drawing2D.Matrix();

			try {

				if (bIsSheetShowUp) {
					s_Rot180.RotateAt(180, new System.Drawing.PointF((float)(oSheetPage.Width / 2), (float)(oSheetPage.Height / 2)), System.Drawing.Drawing2D.MatrixOrder.Append);
				}
				if (bIsMirrorImage) {
					// Mirroring flips x and then shifts it back by the width to keep content on
					// the canvas. With a width of 300, x = 50 becomes -50 and then 250.
					s_Rot180.Scale(-1, 1, System.Drawing.Drawing2D.MatrixOrder.Append);
					s_Rot180.Translate((float)(oSheetPage.Width), 0, System.Drawing.Drawing2D.MatrixOrder.Append);
				}

				int nHorizontal = 1;
				int nVertical = 1;
				int nSheetsToPrint = 1;
				if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple) {
					// The label count uses the full sheet height, as the shared reader does, so a
					// full group of records always fits the page count here.
					int nSheetLength = LibDesign.MmToDot(m_oPrinter.PrinterInfo.Device.Dpm, (double)m_oLayoutFile.DesignSettings.SheetSettings.SheetHeight);
					nSheetsToPrint = m_oLayoutFile.DesignSettings.MultipleSettings.GetSheetAll(nSheetLength);
					if (m_oLayoutFile.DesignSettings.MultipleSettings.Orientation == EnumOrientation.Vertical) {
						nVertical = m_oLayoutFile.DesignSettings.MultipleSettings.VerticalNumber;
						nHorizontal = m_oLayoutFile.DesignSettings.MultipleSettings.HorizontalNumber;
					} else {
						nVertical = m_oLayoutFile.DesignSettings.MultipleSettings.HorizontalNumber;
						nHorizontal = m_oLayoutFile.DesignSettings.MultipleSettings.VerticalNumber;
					}
				}
				if (oObjectDataList.Count > nSheetsToPrint) {
					throw new ArgumentException();
				}

				int nSheetIndex = 0;
				// Traverses the grid exactly as CreateCommandFormat does, so labels land in the
				// same positions as in the command output.
				for (int nSheetVertical = 0; nSheetVertical < nHorizontal; nSheetVertical++) {
					for (int nSheetHorizontal = 0; nSheetHorizontal < nVertical; nSheetHorizontal++) {
						if (oObjectDataList == null || oObjectDataList.Count <= nSheetIndex) break;

						string[] oObjectData = oObjectDataList[nSheetIndex];
						var oRecordHead = new RecordHead(oObjectData);

						if (HasPrintHistoryHandler) {
							this.PrintHistoryHandler.SeekRecord(oRecordHead.RecordNum);
						}

						//レイアウト上の相対座標をセット
						var oOffset = new Point(oPrintOffset.X, oPrintOffset.Y);
						if (m_oLayoutFile.DesignSettings.MultipleSettings.IsMultiple) {
							if (m_oLayoutFile.DesignSettings.MultipleSettings.Orientation == EnumOrientation.Vertical) {
								// The label's offset in dots is converted to pixels using the
								// layout dpm and the screen DPI for each axis, then added to the
								// print offset.
								oOffset.Offset(LibDesign.DotToPixel(m_oLayoutFile.DesignSettings.PrinterDpm, (nSheetVertical * m_oLayoutFile.DesignSettings.MultipleSettings.SheetWidth) + (nSheetVertical * m_oLayoutFile.DesignSettings.MultipleSettings.GapWidth), LibImage.DpiX), LibDesign.DotToPixel(m_oLayoutFile.DesignSettings.PrinterDpm, (nSheetHorizontal * m_oLayoutFile.DesignSettings.MultipleSettings.SheetHeight) + (nSheetHorizontal * m_oLayoutFile.DesignSettings.MultipleSettings.GapHeight), LibImage.DpiY));
							} else {
								oOffset.Offset(LibDesign.DotToPixel(m_oLayoutFile.DesignSettings.PrinterDpm, (nSheetHorizontal * m_oLayoutFile.DesignSettings.MultipleSettings.SheetWidth) + (nSheetHorizontal * m_oLayoutFile.DesignSettings.MultipleSettings.GapWidth), LibImage.DpiX), LibDesign.DotToPixel(m_oLayoutFile.DesignSettings.PrinterDpm, (nSheetVertical * m_oLayoutFile.DesignSettings.MultipleSettings.SheetHeight) + (nSheetVertical * m_oLayoutFile.DesignSettings.MultipleSettings.GapHeight), LibImage.DpiY));
							}
						}
						int nLayoutType;
						if (oRecordHead.HeadLayout > 0) {
							nLayoutType = StaticConst.LayoutType.Head;
						} else if (oRecordHead.TailLayout > 0) {
							nLayoutType = StaticConst.LayoutType.Tail;
						} else {
							nLayoutType = StaticConst.LayoutType.Main;
						}
						// Each label is drawn by the overload that takes the transform, the flip
						// flags, the offset and the layout type. A false result returns Error.
						if (!CreateFixedDocument(
										oDesignViewModel,
										s_Rot180,
										bIsSheetShowUp,
										bIsMirrorImage,
										oOffset,
										nLayoutType,
										oObjectData,
										ref oSheetPage)) return EnumResult.Error;

						nSheetIndex++;
					}
					if (oObjectDataList == null || oObjectDataList.Count <= nSheetIndex) break;
				}
				return EnumResult.OK;
			} finally {
				try {
					if (s_Rot180 != null) {
						// The transform is disposed on every exit. The translucent SAMPLE caption
						// is added over the whole canvas even when an error was returned.
						s_Rot180.Dispose();
					}
					if (m_bIsShownSampleCaption) {
						//サンプル追加表示
						var oViewbox = new Viewbox() {
							Child = new TextBlock() {
								Text = "SAMPLE",
								Opacity = 0.4f,
								Foreground = Brushes.Black
							},
							Height = oSheetPage.Height,
							Width = oSheetPage.Width
						};
						Canvas.SetTop(oViewbox, 0.0f);
						Canvas.SetLeft(oViewbox, 0.0f);
						// Any failure while adding the caption is swallowed, so it cannot hide the
						// method's own result or exception.
						oSheetPage.Children.Add(oViewbox);
					}
				} catch {

				}
			}
		}
		#endregion

		#endregion
	}
}
