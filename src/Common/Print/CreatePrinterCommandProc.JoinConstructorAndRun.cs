/*
 * Builds printer output from shared read data: the data is post-processed (joined, packed,
 * justified, concatenated into AI symbol strings, condition-evaluated), and the properties,
 * constructor and two run entry points drive the whole pass. Each post-processing step has a
 * per-source overload that works on one variable list, either Layout, Global, Head or Tail, chosen
 * through GetVariables. Most have a wrapper that runs Layout first and the other sources only when
 * their file is loaded, stopping at the first failure. Values are read with
 * GetDataFromVariableRecord and written back into the single ref string array with
 * SetDataToVariableRecord, and m_oStringBuilder is shared scratch space for the join and symbol
 * steps. Run loads files and builds m_oTargetVariableInfos before any data step, because every
 * step consults its CanEdit to decide which parents may be rewritten.
 */
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.File;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;
using System.Threading;
using LibFile = TELRIVIA.MLV5.Common.File.Library;
using EnumVariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference;

#pragma warning disable 1591

namespace TELRIVIA.MLV5.Common.Print
{
    /// <summary>
    /// 印字コマンド作成処理を提供します。
    /// </summary>
    public partial class CreatePrinterCommandProc
    {
        #region private変数

        /// <summary>
        /// 出力ファイル
        /// </summary>
        private string m_sOutputFilePath = string.Empty;

        /// <summary>
        /// カウンタ情報履歴配列
        /// </summary>
        private CounterHistoryArray m_oCounterHistoryArray = new CounterHistoryArray();

        /// <summary>
        /// 文字列作成用オブジェクト
        /// </summary>
        private StringBuilder m_oStringBuilder = new StringBuilder(20000);

        /// <summary>
        /// フォームファイルパス
        /// </summary>
        private string m_sHeadPath = string.Empty;

        /// <summary>
        /// 裏面フォームファイルパス
        /// </summary>
        private string m_sTailPath = string.Empty;

        /// <summary>
        /// グローバルファイルパス
        /// </summary>
        private string m_sGlobalPath = string.Empty;
        #endregion



        #region private関数

        /// <summary>
        /// [加工対象] 連結の連結明細要素が有効な場合はそのデータを全て連結を行う
        /// </summary>
        /// <param name="eReference"></param>
        /// <param name="oVariableData"></param>
        /// <returns></returns>
        private bool MargeJoinItemData(EnumPrintVariableReference eReference, ref string[] oVariableData)
        {
            // Variables of the chosen source; join parents and their children are looked up in
            // this same list, so a child can only refer to a variable of its own source.
            ArrayOfVariable oVariables = GetVariables(eReference);

            // Only top-level join variables are targets; children never become parents themselves,
            // they only feed the text built for their parent.
            var oParentVariables = oVariables.Where(oItem => oItem.Type == EnumVariableType.Join && !oItem.IsChild);
            foreach (VariableItem oParentVariable in oParentVariables)
            {
                // A parent whose edit is not allowed keeps its current value, and its children are
                // not rewritten either.
                if (!m_oTargetVariableInfos.CanEdit(eReference, oParentVariable.Number))
                {
                    continue;
                }
                // Set when any child is binary; it later makes the joined parent get stored with
                // NotModify instead of TrimAndPadding.
                bool bIsBinaryData = false;

                // The shared buffer may still hold text from another method, so it is emptied
                // before this parent's children are appended.
                m_oStringBuilder.Clear();

                // Children are appended in the order GetChildVariables returns them, so that order
                // is the order of pieces in the joined value.
                foreach (VariableItem oChildVariable in oVariables.GetChildVariables(oParentVariable.Number))
                {
                    string sChildData;
                    // A child without OriginalVariableNumber supplies its own value; otherwise the
                    // value is fetched from the referenced variable and then copied into the
                    // child's own slot below.
                    if (oChildVariable.OriginalVariableNumber == null)
                    {
                        sChildData = GetDataFromVariableRecord(eReference, oChildVariable, oVariables, oVariableData);
                    }
                    else
                    {
                        VariableItem oOriginalChildVariable = oVariables.GetVariable(oChildVariable.OriginalVariableNumber);
                        // A child that refers to a variable absent from this list stops the whole
                        // method with false; parents handled earlier in the loop keep the values
                        // already written into oVariableData.
                        if (oOriginalChildVariable == null)
                        { // 子アイテムに対応する要素が存在しない
                              ShowError("Err06050601", oParentVariable.Name);
                              return false;
                        }
                        sChildData = GetDataFromVariableRecord(eReference, oOriginalChildVariable, oVariables, oVariableData);
                    }

                    // Writing the value into the child with TrimAndPadding fits it to the child's
                    // own settings before it is read again, so the joined text uses the child's
                    // formatted value rather than the raw source.
                    SetDataToVariableRecord(sChildData, EnumVariableEditDataModify.TrimAndPadding, oChildVariable.IsBinaryData, eReference, oChildVariable, oVariables, ref oVariableData);

                    if (oChildVariable.IsBinaryData)
                    {
                        bIsBinaryData = true;
                        // Binary child data is enclosed between a \x04 character before it and a
                        // \x05 character after it inside the joined text.
                        m_oStringBuilder.Append("\x04");
                    }

                    // Reads back the value just stored in the child, which is what actually goes
                    // into the joined text.
                    sChildData = this.GetDataFromVariableRecord(eReference, oChildVariable, oVariables, oVariableData);
                    // With IsRemoveEndSpace, each child loses trailing half-width spaces before it
                    // is appended; for example children "AB  " and "C " join to "ABC" instead of
                    // "AB  C ".
                    if (sChildData != null &&
                        oParentVariable.JoinSettings.IsRemoveEndSpace == true)
                    {
                        sChildData = sChildData.TrimEnd(' ');
                    }
                    // A missing child value counts as empty, so it adds nothing to the parent and
                    // causes no null append.
                    if (sChildData == null)
                    {
                        sChildData = string.Empty;
                    }

                    m_oStringBuilder.Append(sChildData);

                    if (oChildVariable.IsBinaryData)
                    {
                        m_oStringBuilder.Append("\x05");
                    }
                }

                // Both flags must be true: cross-check enabled and a computed check value marked
                // as applied. Only then is one position of the joined text replaced.
                if (oParentVariable.JoinSettings.CrossCheckSettings.IsEnabled == true &&
                    oParentVariable.JoinSettings.CrossCheckSettings.IsChangedExecuted == true)
                { // 交差チェックが有効かつ交差チェック算出値が印字値に反映されている場合
                    // 変換位置の文字を変換文字に置き換える

                    string sData = m_oStringBuilder.ToString();
                    m_oStringBuilder.Clear();
                    // ConvertPos is used as a 1-based position: the text kept before it is LeftB
                    // with ConvertPos - 1 and the text after starts at MidB from ConvertPos + 1.
                    // With ConvertPos 3, LeftB takes 2 and MidB starts at 4, so ConvertChar takes
                    // the third place.
                    m_oStringBuilder.Append(m_oMLEncoding.LeftB(sData, oParentVariable.JoinSettings.CrossCheckSettings.ConvertPos - 1));
                    m_oStringBuilder.Append(oParentVariable.JoinSettings.CrossCheckSettings.ConvertChar);
                    m_oStringBuilder.Append(m_oMLEncoding.MidB(sData, oParentVariable.JoinSettings.CrossCheckSettings.ConvertPos + 1));
                    // The flag is reset so the same replacement is not applied again on a later
                    // call unless the flag is set once more.
                    oParentVariable.JoinSettings.CrossCheckSettings.IsChangedExecuted = false;
                }

                // Plain text without end-space removal is trimmed and padded to the parent's
                // settings; binary or end-trimmed text is stored with NotModify so the text built
                // above is kept as assembled.
                if (bIsBinaryData == false &&
                    oParentVariable.JoinSettings.IsRemoveEndSpace == false)
                {
                    SetDataToVariableRecord(m_oStringBuilder.ToString(), EnumVariableEditDataModify.TrimAndPadding, false, eReference, oParentVariable, oVariables, ref oVariableData);
                }
                else
                {
                    SetDataToVariableRecord(m_oStringBuilder.ToString(), EnumVariableEditDataModify.NotModify, false, eReference, oParentVariable, oVariables, ref oVariableData);
                }

                // Leaves the shared buffer empty for the next parent or the next method that uses
                // it.
                m_oStringBuilder.Clear();
            }

            // Reached once every parent was handled or skipped; the only failure path is a missing
            // original child.
            return true;
        }

        /// <summary>
        /// [加工対象] 連結の要素が有効な場合は、そのデータを詰め処理を行う
        /// </summary>
        /// <param name="oVariableData">編集対象の読取データ</param>
        /// <returns>処理結果</returns>
        private bool PackJoinItemData(ref string[] oVariableData)
        {
            // Layout is always processed; Global, Head and Tail only when their file was loaded.
            // The first false stops the chain, so later sources are left untouched.
            if (this.PackJoinItemData(EnumPrintVariableReference.Layout, ref oVariableData) == false) { return false; }
            if (m_oGlobalFile != null) { if (this.PackJoinItemData(EnumPrintVariableReference.Global, ref oVariableData) == false) { return false; } }
            if (m_oHeadFile != null) { if (this.PackJoinItemData(EnumPrintVariableReference.Head, ref oVariableData) == false) { return false; } }
            if (m_oTailFile != null) { if (this.PackJoinItemData(EnumPrintVariableReference.Tail, ref oVariableData) == false) { return false; } }
            return true;
        }

        /// <summary>
        /// [加工対象] 連結の要素が有効な場合は、そのデータを詰め処理を行う
        /// </summary>
        /// <param name="eReference">編集対象の参照元</param>
        /// <param name="oVariableData">編集対象の読取データ</param>
        /// <returns>処理結果</returns>
        private bool PackJoinItemData(EnumPrintVariableReference eReference, ref string[] oVariableData)
        {
            ArrayOfVariable oVariables = GetVariables(eReference);

            // Targets are top-level join variables whose character removal setting is enabled;
            // children and other types are ignored.
            var oTargetItems = oVariables.Where(oItem =>
            {
                if (oItem.Type != EnumVariableType.Join)
                {
                    return false;
                }
                if (oItem.JoinSettings.RemoveCharacterSettings.IsEnabled == false)
                {
                    return false;
                }

                // 子要素はスキップ
                if (oItem.IsChild)
                {
                    return false;
                }
                return true;
            });

            foreach (var oTargetItem in oTargetItems)
            {
                // Parents that may not be edited keep their value unchanged.
                if (m_oTargetVariableInfos.CanEdit(eReference, oTargetItem.Number) == false) { continue; }

                string sValue = this.GetDataFromVariableRecord(eReference, oTargetItem, oVariables, oVariableData);

                // The direction flag passed to PackString is true only when the alignment setting
                // is disabled; with alignment enabled it is false, and JustifyJoinItemData applies
                // the alignment separately.
                bool bIsLeft = false;
                if (oTargetItem.JoinSettings.AlignmentJoinSettings.IsEnabled == false)
                { // 揃え指示無効
                    bIsLeft = true;
                }

                string sDst;
                // 指定文字を詰める
                if (m_oMLEdit.PackString(sValue, oTargetItem.JoinSettings.RemoveCharacterSettings.RemoveChar, bIsLeft, out sDst) == false)
                {
                    // A failed pack reports the item name and stops with false; items already
                    // packed in this loop keep their new values.
                    ShowError("Err06050301", oTargetItem.Name);
                    return false;
                }

                // Stored with NotModify so the packed text is written exactly as PackString
                // produced it.
                this.SetDataToVariableRecord(sDst, EnumVariableEditDataModify.NotModify, false, eReference, oTargetItem, oVariables, ref oVariableData);
            }

            return true;
        }

        /// <summary>
        /// [加工対象] 連結の揃え要素が有効な場合は、そのデータを揃え処理を行う
        /// </summary>
        /// <param name="oVariableData"></param>
        /// <returns></returns>
        private bool JustifyJoinItemData(ref string[] oVariableData)
        {
            // Same chain as the pack wrapper: Layout always, then Global, Head and Tail when
            // loaded, stopping at the first failure.
            if (this.JustifyJoinItemData(EnumPrintVariableReference.Layout, ref oVariableData) == false) { return false; }
            if (m_oGlobalFile != null) { if (this.JustifyJoinItemData(EnumPrintVariableReference.Global, ref oVariableData) == false) { return false; } }
            if (m_oHeadFile != null) { if (this.JustifyJoinItemData(EnumPrintVariableReference.Head, ref oVariableData) == false) { return false; } }
            if (m_oTailFile != null) { if (this.JustifyJoinItemData(EnumPrintVariableReference.Tail, ref oVariableData) == false) { return false; } }
            return true;
        }

        /// <summary>
        /// [加工対象] 連結の揃え要素が有効な場合は、そのデータを揃え処理を行う
        /// </summary>
        /// <param name="eReference">編集対象の参照元</param>
        /// <param name="oVariableData">編集対象の読取データ</param>
        /// <returns>処理結果</returns>
        private bool JustifyJoinItemData(EnumPrintVariableReference eReference, ref string[] oVariableData)
        {
            ArrayOfVariable oVariables = GetVariables(eReference);

            // Targets are top-level join variables whose alignment setting is enabled.
            var oTargetItems = oVariables.Where(oItem =>
            {
                if (oItem.Type != EnumVariableType.Join)
                {
                    return false;
                }
                if (oItem.JoinSettings.AlignmentJoinSettings.IsEnabled == false)
                {
                    return false;
                }
                // 子要素はスキップ
                if (oItem.IsChild)
                {
                    return false;
                }
                return true;
            });

            foreach (var oTargetItem in oTargetItems)
            {
                // Items not allowed to be edited are skipped and keep their value.
                if (m_oTargetVariableInfos.CanEdit(eReference, oTargetItem.Number) == false) { continue; }

                string sValue = this.GetDataFromVariableRecord(eReference, oTargetItem, oVariables, oVariableData);

                string sDst;
                // Without IsSpacePack the value is aligned as it is; with it, half-width spaces
                // are packed first and then full-width spaces, and the second call takes the first
                // call's output as its input.
                if (oTargetItem.JoinSettings.AlignmentJoinSettings.IsSpacePack == false)
                {
                    sDst = sValue;
                }
                else
                { // 半角・全角スペースを詰める
                    // 半角スペースの詰め込み
                    if (m_oMLEdit.PackString(sValue, " ", false, out sDst) == false)
                    {
                        // Either pack failure reports the same error with the item name and ends
                        // the method with false.
                        ShowError("Err06050401", oTargetItem.Name);
                        return false;
                    }

                    // 全角スペースの詰め込み
                    if (m_oMLEdit.PackString(sDst, "　", false, out sDst) == false)
                    {
                        ShowError("Err06050401", oTargetItem.Name);
                        return false;
                    }
                }

                string sJustifyData;

                // 文字データ詰込み後の文字列の揃え
                EnumVariableEditDataModify emVariableEditDataModify = EnumVariableEditDataModify.TrimAndPadding;
                switch (oTargetItem.JoinSettings.AlignmentJoinSettings.Alignment)
                {
                    case EnumJoinAlignment.Left:    // 前揃え
                        // Each of Left, Center and Right calls its own justify routine; a failure
                        // reports the item name and returns false.
                        if (m_oMLEdit.JustifyStringLeft(sDst, out sJustifyData) == false)
                        {
                            ShowError("Err06050501", oTargetItem.Name);
                            return false;
                        }
                        break;

                    case EnumJoinAlignment.Center:  // 中寄せ
                        if (m_oMLEdit.JustifyStringCenter(sDst, out sJustifyData) == false)
                        {
                            ShowError("Err06050501", oTargetItem.Name);
                            return false;
                        }
                        break;

                    case EnumJoinAlignment.Right:   // 後揃え
                        if (m_oMLEdit.JustifyStringRight(sDst, out sJustifyData) == false)
                        {
                            ShowError("Err06050501", oTargetItem.Name);
                            return false;
                        }
                        break;

                    // Cut removes only leading and trailing half-width spaces, so "  AB  " becomes
                    // "AB"; full-width spaces stay, and NotModify keeps the result from being
                    // padded back out.
                    case EnumJoinAlignment.Cut:     // 前後切捨て
                        emVariableEditDataModify = EnumVariableEditDataModify.NotModify;
                        sJustifyData = sDst.TrimStart(' ');
                        sJustifyData = sJustifyData.TrimEnd(' ');
                        break;

                    // An alignment value not listed here passes the text through unchanged, still
                    // stored with TrimAndPadding.
                    default:
                        sJustifyData = sDst;
                        break;
                }

                // Writes the aligned text back into this item's slot in the shared data array.
                this.SetDataToVariableRecord(sJustifyData, emVariableEditDataModify, false, eReference, oTargetItem, oVariables, ref oVariableData);
            }

            return true;
        }

        /// <summary>
        /// [加工対象] 表示記号の連結有効な場合は、そのデータを全て連結を行う
        /// </summary>
        /// <param name="oVariableData">メモリファイルに新しく書き込む読取データ</param>
        /// <returns>処理結果</returns>
        private bool MargeSymbolData(ref string[] oVariableData)
        {
            // Only Layout and Global are processed here; Head and Tail symbol variables are not
            // concatenated by this step.
            if (this.MargeSymbolData(EnumPrintVariableReference.Layout, ref oVariableData) == false) { return false; }
            if (m_oGlobalFile != null) { if (this.MargeSymbolData(EnumPrintVariableReference.Global, ref oVariableData) == false) { return false; } }
            return true;
        }

        /// <summary>
        /// [加工対象] 表示記号の連結有効な場合は、そのデータを全て連結を行う
        /// </summary>
        /// <param name="eReference">編集対象の参照元</param>
        /// <param name="oVariableData">編集対象の読取データ</param>
        /// <returns>処理結果</returns>
        private bool MargeSymbolData(EnumPrintVariableReference eReference, ref string[] oVariableData)
        {
            // nBaseIndex is where this source's values start in the shared array, so a variable at
            // list index i is read at nBaseIndex + i.
            ArrayOfVariable oVariables = GetVariables(eReference);
            int nBaseIndex = GetVariableDataStartIndex(eReference);

            // Parallel lists: entry n of oTmpAI is the AI whose data is entry n of oTmpId; both
            // are cleared for every parent.
            StringCollection oTmpAI = new StringCollection();
            StringCollection oTmpId = new StringCollection();

            // Targets are top-level symbol variables of the normal symbol type; 1D/2D barcode
            // symbol types and children are excluded.
            var oParentVariables = oVariables.Where(oItem =>
            {
                if (oItem.Type != EnumVariableType.Symbol)
                {
                    return false;
                }
                // NOTE:1D/2Dバーコード表示記号はスキップ
                if (oItem.SymbolSettings.SymbolType != EnumSymbolType.Normal)
                {
                    return false;
                }
                // 子要素はスキップ
                if (oItem.IsChild)
                {
                    return false;
                }
                return true;
            });

            foreach (VariableItem oParentVariable in oParentVariables)
            {
                if (!m_oTargetVariableInfos.CanEdit(eReference, oParentVariable.Number))
                {
                    continue;
                }
                // バーコードのままのAIを保存する
                string sTmpAiNumber = string.Empty;

                m_oStringBuilder.Clear();
                oTmpAI.Clear();
                oTmpId.Clear();

                foreach (VariableItem oChildVariable in oVariables.GetChildVariables(oParentVariable.Number))
                {
                    switch (oChildVariable.Type)
                    {
                        // An AI child closes the segment of the previous AI: the pending AI and
                        // the text gathered so far are checked, added when valid, and the buffer
                        // is cleared. For children AI 01, "123", "45", AI 10, "X" the pairs are
                        // (01, "12345") and (10, "X").
                        case EnumVariableType.AI:
                            if (!string.IsNullOrEmpty(sTmpAiNumber))
                            {
                                string sValidAi;
                                string sValidData;
                                if (IsValidAiData(sTmpAiNumber, m_oStringBuilder.ToString(), out sValidAi, out sValidData))
                                {
                                    oTmpAI.Add(sValidAi);
                                    oTmpId.Add(sValidData);
                                }
                                m_oStringBuilder.Clear();
                            }
                            sTmpAiNumber = oChildVariable.AISettingInfo.AINumber;
                            break;

                        default:
                            int nChildIndex;

                            // A fixed child with a fixed string reads its own slot; every other
                            // child reads the slot of the variable named by
                            // OriginalVariableNumber.
                            if (oChildVariable.Type == EnumVariableType.Fix &&
                                oChildVariable.FixSettings.IsFixString == true)
                            { // 固定長文字列で固定値の子要素が存在していた場合、
                                nChildIndex = oVariables.IndexOf(oChildVariable);
                            }
                            else
                            { // それ以外は子要素に対応する要素を取得
                                nChildIndex = oVariables.GetIndex(oChildVariable.OriginalVariableNumber);
                            }

                            // A negative index means the referenced variable is not in this list;
                            // the error code depends on whether the source is Global, and the
                            // method stops with false.
                            if (nChildIndex < 0)
                            { // 子アイテムに対応する要素が存在しない
                                if (eReference == EnumPrintVariableReference.Global)
                                {
                                    ShowError("Cmp00000321");
                                }
                                else
                                {
                                    ShowError("Cmp00000320");
                                }
                                return false;
                            }

                            // Appends the raw stored value straight from the array, without going
                            // through GetDataFromVariableRecord, so no trimming happens here.
                            m_oStringBuilder.Append(oVariableData[nBaseIndex + nChildIndex]);
                            break;
                    }
                }

                // After the loop the last AI segment still has to be checked and added, since no
                // further AI child closes it.
                if (!string.IsNullOrEmpty(sTmpAiNumber))
                {
                    string sValidAi;
                    string sValidData;
                    if (IsValidAiData(sTmpAiNumber, m_oStringBuilder.ToString(), out sValidAi, out sValidData))
                    {
                        oTmpAI.Add(sValidAi);
                        oTmpId.Add(sValidData);
                    }
                }

                string sBarcode;
                // Builds the symbol text from the collected AI and data pairs; a parent with no
                // valid pair passes two empty lists.
                AIEdit.MakeString(oTmpAI, oTmpId, out sBarcode);
                // Padding mode fits the built symbol text to the parent variable's settings.
                SetDataToVariableRecord(sBarcode, EnumVariableEditDataModify.Padding, false, eReference, oParentVariable, oVariables, ref oVariableData);
            }

            return true;
        }

        /// <summary>
        /// AIと読取データの組み合わせに使用できるかを判定する
        /// </summary>
        /// <param name="sAi"></param>
        /// <param name="sData"></param>
        /// <param name="sValidAi"></param>
        /// <param name="sValidData"></param>
        /// <returns></returns>
        private bool IsValidAiData(string sAi, string sData, out string sValidAi, out string sValidData)
        {
            // Both outputs start empty so a rejected pair never returns partial values.
            sValidAi = string.Empty;
            sValidData = string.Empty;

            // The AI is reduced to what SpanIncluding returns for the digit set, and that result
            // must pass the IsDigit check or the pair is rejected.
            var sTrimedAi = LibString.SpanIncluding(sAi, "0123456789");
            if (!m_oMLEncoding.IsDigit(sTrimedAi, false))
            {
                return false;
            }

            // Data must be non-empty both before and after TrimEnd; "ABC  " is accepted as "ABC",
            // while "   " or an empty string is rejected.
            var sTrimedData = sData;
            if (string.IsNullOrEmpty(sTrimedData))
            {
                return false;
            }
            sTrimedData = sTrimedData.TrimEnd();
            if (string.IsNullOrEmpty(sTrimedData))
            {
                return false;
            }

            // Only the cleaned AI and trimmed data are returned, and true tells the caller to add
            // them as a pair.
            sValidAi = sTrimedAi;
            sValidData = sTrimedData;
            return true;
        }


        /// <summary>
        /// 評価条件要素が有効な場合は、評価実行しそのデータを読取データに反映する
        /// </summary>
        /// <param name="oVariableData"></param>
        private bool SetConditionData(ref string[] oVariableData)
        {
            // Runs conditions for Layout always and for Global, Head and Tail when loaded; a false
            // result stops the remaining sources.
            if (this.SetConditionData(EnumPrintVariableReference.Layout, ref oVariableData) == false) { return false; }
            if (m_oGlobalFile != null) { if (this.SetConditionData(EnumPrintVariableReference.Global, ref oVariableData) == false) { return false; } }
            if (m_oHeadFile != null) { if (this.SetConditionData(EnumPrintVariableReference.Head, ref oVariableData) == false) { return false; } }
            if (m_oTailFile != null) { if (this.SetConditionData(EnumPrintVariableReference.Tail, ref oVariableData) == false) { return false; } }
            return true;
        }

        /// <summary>
        /// 評価条件要素が有効な場合は、評価実行しそのデータを読取データに反映する
        /// </summary>
        /// <param name="eReference">編集対象の参照元</param>
        /// <param name="oVariableData">編集対象の読取データ</param>
        private bool SetConditionData(EnumPrintVariableReference eReference, ref string[] oVariableData)
        {
            ArrayOfVariable oVariables = GetVariables(eReference);

            // Targets are top-level condition variables; children are never evaluated on their
            // own.
            var oParentVariables = oVariables.Where(oItem =>
            {
                if (oItem.Type != EnumVariableType.Condition)
                {
                    return false;
                }
                // 子要素はスキップ
                if (oItem.IsChild)
                {
                    return false;
                }
                return true;
            });

            foreach (var oParentVariable in oParentVariables)
            {
                // Conditions the item may not edit are neither evaluated nor written.
                if (!m_oTargetVariableInfos.CanEdit(eReference, oParentVariable.Number)) { continue; }

                // The value list is rebuilt for every parent, so it includes results written by
                // conditions evaluated earlier in this loop.
                ArrayOfVariableValueItem aoVariableValueItem = new ArrayOfVariableValueItem();

                // 評価対象の設定
                foreach (VariableItem oChildVariable in oVariables)
                {
                    // Every variable of this source is offered to the condition, with Global
                    // mapped to the global reference and Layout, Head and Tail all mapped to
                    // local.
                    aoVariableValueItem.Add(new VariableValueItem()
                    {
                        Number = oChildVariable.Number,
                        InputLength = oChildVariable.Length,
                        Reference = (eReference == EnumPrintVariableReference.Global ? EnumVariableReference.Global : EnumVariableReference.Local),
                        Value = GetDataFromVariableRecord(eReference, oChildVariable, oVariables, oVariableData)
                    });
                }

                // 設定された条件にてそのデータを読取データに反映
                MLConditionVariable oMLConditionVariable = new MLConditionVariable(oParentVariable.ConditionSettings.Condition.CompareType,
                                                                                   oParentVariable.ConditionSettings.Condition.Expression,
                                                                                   oVariables.ToList(),
                                                                                   m_oMLEncoding.Encoding.WebName);

                string sResult;
                string sErrorDetail;
                // On failure the error setting decides: with IsConditonJudgment the method reports
                // an error and stops; otherwise it warns and stores an empty result.
                if (!oMLConditionVariable.Run(aoVariableValueItem, out sResult, out sErrorDetail))
                {
                    if (m_oPrintOperationSettings.ErrorSettings.IsConditonJudgment)
                    { // エラー検出が行われた場合
                        ShowError("Err06060101", oParentVariable.Name);
                        return false;
                    }
                    else
                    { // 警告検出が行われた場合
                        ShowError("Wrn06060101", oParentVariable.Name);
                        sResult = string.Empty;
                    }
                }

                // The result is stored with NotModify, so it is written exactly as the condition
                // produced it.
                SetDataToVariableRecord(sResult, EnumVariableEditDataModify.NotModify, false, eReference, oParentVariable, oVariables, ref oVariableData);

                // 真の場合及び偽の場合の変数参照可能かを判断する
                if (oParentVariable.ConditionSettings.IsValue)
                {
                    // [真の場合] の則の検証
                    if (oParentVariable.ConditionSettings.ValueTypeOfTrue == EnumConditionValueType.Variable &&
                        oVariables.GetVariable(oParentVariable.ConditionSettings.VariableOfTrue) == null)
                    { // 対象変数が設定されていない
                        // The true and false variable checks run after the result is already
                        // stored, so a failure here returns false with this condition's value left
                        // in the array.
                        ShowError("Err06060202", oParentVariable.Name);
                        return false;
                    }
                    // [偽の場合] の則の検証
                    if (oParentVariable.ConditionSettings.ValueTypeOfFalse == EnumConditionValueType.Variable &&
                        oVariables.GetVariable(oParentVariable.ConditionSettings.VariableOfFalse) == null)
                    { // 対象変数が設定されていない
                        ShowError("Err06060202", oParentVariable.Name);
                        return false;
                    }
                } // (oParentVariable.ConditionSettings.IsValue == true)
            } // end foreach

            return true;
        }
        #endregion

        #region public関数

        #region EventHandler時の追随イベント

        /// <summary>
        /// 印字履歴記録を持つかどうかを返します。
        /// </summary>
        /// <returns></returns>
        public bool HasPrintHistoryHandler { get { return m_oPrintHistoryHandler != null; } }

        /// <summary>
        /// 印字履歴の追記を処理します。
        /// </summary>
        public PrintHistoryHandler PrintHistoryHandler
        {
            // Null means no history handler; Run's finally calls Freeze only when one is set.
            get { return m_oPrintHistoryHandler; }
            set { m_oPrintHistoryHandler = value; }
        }

        /// <summary>
        /// トレースログ出力情報を持つかどうかを返します。
        /// </summary>
        /// <returns></returns>
        public bool HasTraceLogHandler { get { return m_oTraceLogHandler != null; } }

        /// <summary>
        /// トレースログ出力情報を処理します。
        /// </summary>
        public TraceLogHandler TraceLogHandler
        {
            // Null means no trace log handler is attached.
            get { return m_oTraceLogHandler; }
            set { m_oTraceLogHandler = value; }
        }

        /// <summary>
        /// WinFontログ出力情報を持つかどうかを返します。
        /// </summary>
        /// <returns></returns>
        public bool HasWinFontLogHandler { get { return m_oWinFontLogHandler != null; } }

        /// <summary>
        /// WinFontログ出力情報を処理します。
        /// </summary>
        public WinFontLogHandler WinFontLogHandler
        {
            // Null means no WinFont log handler is attached.
            get { return m_oWinFontLogHandler; }
            set { m_oWinFontLogHandler = value; }
        }

        /// <summary>
        /// 印刷描画時にログを出力することが出来る回数を取得、設定します。
        /// </summary>
        /// <remarks>
        /// WINドライバの印刷では描画呼び出し回数が膨大なためログが長大になり処理性能が低下する。
        /// 上記を防ぐためこの処理を使用する。
        /// </remarks>
        public int WinFontLogDrawingNumOfTimes
        {
            // Plain stored count; no range check is made on set.
            get { return m_nWinFontLogDrawingNumOfTimes; }
            set { m_nWinFontLogDrawingNumOfTimes = value; }
        }

        #endregion
        
        /// <summary>
        /// MLコンポーネントの印字処理であるかを判定します。
        /// </summary>
        public bool IsMLComponent
        {
            get
            {
                // True whenever MLComponentPrintInfo is set; Run then takes the table file infos
                // from it when they are present.
                return m_oMLComponentPrintInfo != null;
            }
        }

        /// <summary>
        /// プリセットデータを保持します
        /// </summary>
        public PrintPresetData PrintPresetData { set; get; }

        /// <summary>
        /// MLコンポーネント印字時出力用のテーブルファイル情報を返却、または設定します。
        /// <see cref="MLComponentPrintInfo"/>がnullの時,処理は行われない。
        /// </summary>
        public MLComponentPrintInfo MLComponentPrintInfo
        {
            // Setting null turns off the component-specific table handling in Run.
            get { return m_oMLComponentPrintInfo; }
            set { m_oMLComponentPrintInfo = value; }
        }

        /// <summary>
        /// 印字データ作成・送信時のエラー補正メッセージを返却する
        /// </summary>
        /// <returns></returns>
        public StringCollection PrintErrorCorection
        {
            // No setter exists; the collection is created in the constructor, so it is not null
            // after construction.
            get { return m_oPrintErrorCorection; }
        }

        /// <summary>
        /// 送信した終了頁数を返却します
        /// </summary>
        public int EndPageNumer
        {
            // Read-only view of the end page number; this part never assigns it.
            get { return m_nEndPageNumer; }
        }

        /// <summary>
        /// 送信した終了レコード番号を返却します
        /// </summary>
        public int EndRecordNumber
        {
            // Read-only view of the end record number; this part never assigns it.
            get { return m_nEndRecordNumber; }
        }

        /// <summary>
        /// 印刷する外部ファイルを開くモードを取得
        /// </summary>
        private EnumOpenMode GlobalInfomationFileOpenMode
        {
            get
            {
                // The read-only flag from the constructor selects Refer; otherwise the files are
                // opened with Edit.
                if (m_bIsPrintReadOnlyAccess) { return EnumOpenMode.Refer; }    // 印刷するキャラクタジェネレータファイル及びファイルをリードオンリーアクセスで開く
                return EnumOpenMode.Edit;
            }
        }

        /// <summary>
        /// ローカル変数の素数を取得
        /// </summary>
        private int LocalVariableCount
        {
            get
            {
                // Returns 0 when no layout file is held instead of reading from a null file.
                if (m_oLayoutFile == null) { return 0; }
                return m_oLayoutFile.Variables.Count;
            }
        }


        /// <summary>
        /// グローバル変数の素数を取得
        /// </summary>
        private int GlobalVariableCount
        {
            get
            {
                // Returns 0 when no global file is loaded.
                if (m_oGlobalFile == null) { return 0; }
                return m_oGlobalFile.Variables.Count;
            }
        }

        /// <summary>
        /// フォーム変数の素数を取得
        /// </summary>
        private int HeadVariableCount
        {
            get
            {
                // Returns 0 when no head form file is loaded.
                if (m_oHeadFile == null) { return 0; }
                return m_oHeadFile.Variables.Count;
            }
        }

        /// <summary>
        /// 裏面フォーム変数の素数を取得
        /// </summary>
        private int TailVariableCount
        {
            get
            {
                // Returns 0 when no tail form file is loaded.
                if (m_oTailFile == null) { return 0; }
                return m_oTailFile.Variables.Count;
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 印字コマンド作成クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="oCancelToken"></param>
        /// <param name="sLayoutPath">レイアウトファイル</param>
        /// <param name="oLayoutFile">レイアウトファイル情報</param>
        /// <param name="sSortFilePath">ソートファイル</param>
        /// <param name="oSortFile">ソートファイル情報</param>
        /// <param name="oPrintDataFile">印字データにあたる読取データの共有メモリ</param>
        /// <param name="dtBaseTime">生成基準時間</param>
        /// <param name="dtSystemTime">システム日時</param>
        /// <param name="sPrinterName">プリンタ名</param>
        /// <param name="oPrinterManager">プリンタ管理情報</param>
        /// <param name="oPrinter">プリンタ情報</param>
        /// <param name="bIsOutputFile">ファイル出力する場合は真</param>
        /// <param name="sOutputFilePath">出力ファイル</param>
        /// <param name="bPreview">プレビュー中の場合は真</param>
        /// <param name="oPreviewDataFileInfo">プレビューデータファイル情報</param>
        /// <param name="bFirstPageFile">面付け状態の１頁の作成終了時に真</param>
        /// <param name="bFinalPageFile">面付け状態の１頁の作成終了時に真</param>
        /// <param name="oGlobalFileInfos"></param>
        /// <param name="bIsTrial">試し刷りを判定する</param>
        /// <param name="bIsShownSampleCaption">SAMPLE文字を表示するかを判定する</param>
        /// <param name="bIsRecordEndAsPageEnd">レコードエンドでの改頁</param>
        /// <param name="bIsRecordEndAsNextSortCut">レコードエンドでの次ソート情報切替</param>
        /// <param name="nBeginPageNumer">印字する開始の頁数</param>
        /// <param name="nBeginRecordNumber">印字する開始のレコード番号</param>
        /// <param name="oArrayNewPageRecord">改頁指示のあるレコード番号配列</param>
        /// <param name="oArraySortCutRecord">切断指示のあるレコード番号配列</param>
        /// <param name="bIsPrintReadOnlyAccess">印刷するファイルをリードオンリーアクセスで開く場合は真</param>
        public CreatePrinterCommandProc(CancellationToken? oCancelToken, string sLayoutPath, MLFile oLayoutFile, string sSortFilePath, MLFile oSortFile,
                                        MemoryMappedFile oPrintDataFile,
                                        DateTime dtBaseTime, DateTime dtSystemTime, string sPrinterName, ManagerBase oPrinterManager, Printer.Printer oPrinter,
                                        bool bIsOutputFile, string sOutputFilePath,
                                        bool bPreview, PreviewDataFileInfo oPreviewDataFileInfo, bool bFirstPageFile, bool bFinalPageFile,
                                        ArrayOfMLFileInfo oGlobalFileInfos, bool bIsTrial, bool bIsShownSampleCaption, bool bIsRecordEndAsPageEnd, bool bIsRecordEndAsNextSortCut,
                                        int nBeginPageNumer, int nBeginRecordNumber, List<int> oArrayNewPageRecord, List<int> oArraySortCutRecord, bool bIsPrintReadOnlyAccess = false)
        {
            // The constructor only stores its arguments; no file is opened or read until Run or
            // DummyPrintRun is called.
            m_oCancelToken = oCancelToken;

            m_sLayoutPath = sLayoutPath;
            m_oLayoutFile = oLayoutFile;

            m_sSortFilePath = sSortFilePath;
            m_oSortFile = oSortFile;

            m_oPrnDataMappedFile = oPrintDataFile;

            m_dtBaseTime = dtBaseTime;
            m_dtSystemTime = dtSystemTime;

            m_sPrinterName = sPrinterName;
            m_oPrinterManager = oPrinterManager;
            m_oPrinter = oPrinter;

            m_bIsOutputFile = bIsOutputFile;
            m_sOutputFilePath = sOutputFilePath;

            m_bPreview = bPreview;
            m_oPreviewDataFileInfo = oPreviewDataFileInfo;
            m_bFirstPageFile = bFirstPageFile;
            m_bFinalPageFile = bFinalPageFile;
            m_oGlobalFileInfos = oGlobalFileInfos;
            m_bIsTrial = bIsTrial;
            m_bIsShownSampleCaption = bIsShownSampleCaption;
            // Also decides, in Run, whether sequence values are saved back to the global file
            // after printing.
            m_bIsPrintReadOnlyAccess = bIsPrintReadOnlyAccess;

            // Null record lists become empty lists, so later code can read them without null
            // checks.
            m_oArrayNewPageRecord = oArrayNewPageRecord != null ? oArrayNewPageRecord : new List<int>();
            m_oArraySortCutRecord = oArraySortCutRecord != null ? oArraySortCutRecord : new List<int>();
            // Negative start numbers are clamped to 0, for example -5 becomes 0, while 0 and
            // positive values are kept.
            m_nBeginPageNumer = nBeginPageNumer >= 0 ? nBeginPageNumer : 0;
            m_nBeginRecordNumber = nBeginRecordNumber >= 0 ? nBeginRecordNumber : 0;
            m_bIsRecordEndAsPageEnd = bIsRecordEndAsPageEnd;
            m_bIsRecordEndAsNextSortCut = bIsRecordEndAsNextSortCut;

            //エラー補正メッセージがある場合は出力する
            m_oPrintErrorCorection = new StringCollection();
        }

        #endregion


        #region テスト印刷機能用の関数

        /// <summary>
        /// 印字コマンド作成主処理を行います。
        /// </summary>
        /// <remarks>印字データファイルは既に作成してある事が前提</remarks>
        public EnumResult Run()
        {
            // Starts as Error; it becomes OK only when a step returns OK.
            EnumResult eResult = EnumResult.Error;

            // VariableRecordParser用レイアウトファイルを設定する
            Init(m_sLayoutPath, m_oLayoutFile);

            // The finally block runs on every return and on exceptions, including the
            // InvalidOperationException thrown for an unknown device type.
            try
            {
                // MLComponentPrintInfoが設定されている場合
                if (m_oMLComponentPrintInfo != null && m_oMLComponentPrintInfo.GlobalTableFileInfos != null)
                {
                    // MLコンポーネント印字時出力用のテーブルファイル情報を設定
                    m_oGlobalTableFileInfos = m_oMLComponentPrintInfo.GlobalTableFileInfos;
                }

                // MLComponent印字処理時
                // MLComponentPrintInfoが設定されている場合
                if (m_oMLComponentPrintInfo != null && m_oMLComponentPrintInfo.GlobalCheckTableFileInfos != null)
                {
                    // グローバルチェックテーブルファイル情報を設定
                    m_oGlobalCheckTableFileInfos = m_oMLComponentPrintInfo.GlobalCheckTableFileInfos;
                }

                // 印刷ファイルオブジェクトで使用するファイル情報の設定を行う
                SetPrnPropObject();

                // フォームファイルの取得する（読込む）
                if (this.LoadHeadFile() == false) { return EnumResult.Error; }

                // 裏面フォームファイルの取得する（読込む）
                if (this.LoadTailFile() == false) { return EnumResult.Error; }

                // グローバルファイルの取得する（読込む）
                if (this.LoadGlobalFile() == false) { return EnumResult.Error; }

                // グローバル・ローカルファイルの設定を更新する
                if (this.UpdateMLFileSettings() == false) { return EnumResult.Error; }

                // 色彩設定を上書き
                UpdateColorDesignSettings();

                // 多重券設定のチェックを行う
                if (CheckMultipleSheetSettings() != EnumResult.OK) { return EnumResult.Error; }

                // 加工・印字の変数設定を加工変更をもとに新しいインスタンスを返します
                m_oTargetVariableInfos = TargetVariableInfos.Create(m_oLayoutFile, m_oGlobalFile, m_oHeadFile, m_oTailFile);

                // From here each step returns at once on a non-OK result, skipping the later steps
                // and the sequence save while still running the finally cleanup.
                eResult = CreateVariableDataFile();
                if (eResult != EnumResult.OK) { return eResult; }

                // Runs only after CreateVariableDataFile has returned OK.
                eResult = ReplaceVariableDataFile();
                if (eResult != EnumResult.OK) { return eResult; }


                //項目別データファイル作成・編集
                eResult = EditItemDataFile();
                // Item data editing runs only after the variable data file has been created and
                // replaced.
                if (eResult != EnumResult.OK) { return eResult; }

                // 設計オブジェクト別データファイルを作成
                eResult = this.CreateDesignObjectDataFile();
                // The design object data file is built after item data editing has succeeded.
                if (eResult != EnumResult.OK) { return eResult; }

                // 設計オブジェクト別データファイルの置換を行う
                eResult = this.ReplaceDesignObjectDataFile();
                // The design object replacement must succeed before any output or preview is
                // produced.
                if (eResult != EnumResult.OK) { return eResult; }


                // プレビュー時はプレビュー用データファイルを作成する、印字の場合は印字コマンド形式で出力する
                if (!m_bPreview)
                {
                    // Each device type has its own output path; any other device type throws.
                    switch (m_oLayoutFile.DesignSettings.DeviceType)
                    {
                        case EnumDeviceType.TelriviaPrinter:
                            eResult = CreateCommandFormat();
                            break;
                        case EnumDeviceType.ColorPrinter:
                            eResult = this.CreatePrintDocument();
                            break;
                        default:
                            throw new InvalidOperationException();
                    }

                    if (eResult != EnumResult.OK) { return eResult; }
                }
                else
                {
                    // Preview mode writes the preview data file instead of printer output.
                    eResult = this.CreatePreviewDataFile();
                    if (eResult != EnumResult.OK) { return eResult; }
                }

                // Sequence values are saved only for a real print that is not opened read-only,
                // and only when a global file was loaded.
                if (!m_bPreview && !m_bIsPrintReadOnlyAccess) // （プレビューでない、印刷時に読取モードの設定を適用しない場合）
                {
                    if (m_oGlobalFile != null)
                    { // グローバルファイルが存在する場合、連番変数の保存を行う
                        bool bExistSaveSequenceItem = false;
                        // One editable global item marked to save its sequence is enough to
                        // trigger the save; the loop stops at the first one.
                        var oTargetItems = m_oGlobalFile.Variables.Where(oItem => oItem.IsSaveSequenceItem(true));
                        foreach (VariableItem oTargetItem in oTargetItems)
                        {
                            if (m_oTargetVariableInfos.CanEdit(EnumPrintVariableReference.Global, oTargetItem.Number) == false)
                            {
                                continue;
                            }
                            bExistSaveSequenceItem = true;
                            break;
                        }

                        if (bExistSaveSequenceItem)
                        {
                            // 連番変数の内容をグローバルファイルに保存する
                            FileStream oTmpStream = null;
                            try
                            {
                                string sMode;
                                // The global file is reopened at its path in Edit mode; failing to
                                // open or save only reports a warning, and Run still returns OK.
                                oTmpStream = LibFile.OpenMLFile(m_sGlobalPath, EnumOpenMode.Edit, out sMode);
                                if (oTmpStream == null)
                                {
                                    this.ShowError("Wrn12020001", m_sGlobalPath);
                                }
                                else
                                {
                                    string sErrorCode;
                                    if (LibFile.SaveSequence(oTmpStream, m_oGlobalFile, out sErrorCode) == false)
                                    {
                                        this.ShowError("Wrn12020001", m_sGlobalPath);
                                    }
                                }
                            }
                            finally
                            {
                                // The stream opened for saving is closed here even if saving
                                // threw.
                                if (oTmpStream != null)
                                {
                                    LibFile.CloseMLFile(oTmpStream);
                                }
                            }
                        }
                    } // グローバルファイルが存在する場合、連番変数の保存を行う
                }

                return EnumResult.OK;
            }
            finally
            {
                // Freeze is called on the history handler at the end of every run, when one is
                // attached.
                if (HasPrintHistoryHandler) { this.PrintHistoryHandler.Freeze(); }

                // グローバルファイル情報が指定されていない場合、グローバルファイルを開放する
                if (m_oGlobalFileInfos == null && m_oGlobalStream != null)
                {
                    // グローバルファイルのクローズ
                    LibFile.CloseMLFile(m_oGlobalStream);
                }

                // 共有メモリ領域のクローズ
                if (m_oCurrentMappedFile != null)
                {
                    // Disposed and set to null so a later run or cleanup does not dispose the same
                    // object twice.
                    m_oCurrentMappedFile.Dispose();
                    m_oCurrentMappedFile = null;
                }

                // 色彩設定を戻す
                this.RestoreColorDesignSettings();
            }
        }

        /// <summary>
        /// 印字コマンド作成ダミー印刷主処理を行います。
        /// </summary>
        public EnumResult DummyPrintRun(MLFile oGlobalFile)
        {
            // Starts as OK and keeps that value unless a step returns otherwise.
            EnumResult eResult = EnumResult.OK;

            // VariableRecordParser用レイアウトファイルを設定する
            Init(m_sLayoutPath, m_oLayoutFile);

            try
            {
                // Uses the global file passed in; head, tail and global files are not loaded, and
                // TargetVariableInfos is not built.
                m_oGlobalFile = oGlobalFile;

                // 印刷ファイルオブジェクトで使用するファイル情報の設定を行う
                SetPrnPropObject();

                // 色彩設定を上書き
                UpdateColorDesignSettings();

                //多重券設定のチェックを行う
                if (CheckMultipleSheetSettings() != EnumResult.OK) { return EnumResult.Error; }

                // A dummy data file replaces the variable, item and design object data steps that
                // Run performs.
                eResult = CreateDummyFile();
                if (eResult != EnumResult.OK) { return eResult; }

                // デバイス種別に応じて印字データを出力する
                switch (m_oLayoutFile.DesignSettings.DeviceType)
                {
                    // The same device switch as in Run; an unknown device type throws and the
                    // finally block still runs.
                    case EnumDeviceType.TelriviaPrinter:
                        eResult = CreateCommandFormat();
                        break;
                    case EnumDeviceType.ColorPrinter:
                        eResult = this.CreatePrintDocument();
                        break;
                    default:
                        throw new InvalidOperationException();
                }
                // Unlike Run, no sequence save, history Freeze or global stream close follows
                // here.
                if (eResult != EnumResult.OK) { return eResult; }

                return EnumResult.OK;
            }
            finally
            {
                // 共有メモリ領域のクローズ
                if (m_oCurrentMappedFile != null)
                {
                    // The current mapped file is disposed and cleared on every exit, as in Run.
                    m_oCurrentMappedFile.Dispose();
                    m_oCurrentMappedFile = null;
                }

                // 色彩設定を戻す
                this.RestoreColorDesignSettings();
            }
        }

        #endregion
    }
}
