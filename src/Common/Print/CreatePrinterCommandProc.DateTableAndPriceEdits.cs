/*
 * Runs the edit passes that rewrite printer variable values held in one shared string array: input
 * week dates, input dates and times, table lookups, special edits through a named library and
 * class, and price rounding. Each pass has a dispatcher that edits the Layout variables first and
 * then the Global, Head and Tail variables only when that file is loaded. A false result from any
 * section stops the dispatcher at once, so later sections keep their old values. Each per-section
 * pass skips child variables and variables that m_oTargetVariableInfos marks as not editable.
 * After a parent's value is written back, its child variables are refreshed from it. Settings
 * flags decide for some errors whether to report an Err code and return false or report a Wrn code
 * and leave the variable unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Print.Data;
using TELRIVIA.MLV5.Common.Table.Data;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using TELRIVIA.MLV5.Common.Print;

namespace TELRIVIA.MLV5.Common.Print
{
        /// <summary>
        /// プリンタコマンド生成処理クラス。
        /// </summary>
        public partial class CreatePrinterCommandProc
        {
            /// <summary>
            /// Edits week-only DateTime input variables one at a time, in list order. An empty
            /// match list returns true with nothing changed. For the checks, when IsGetDateTimeEdit
            /// is set a failure reports an Err code and ends the whole pass with false; otherwise
            /// it reports the matching Wrn code, and the variable keeps its stored value while the
            /// loop moves on.
            /// </summary>
            private bool SetInputWeekData(EnumPrintVariableReference eReference, ref string[] oVariableData)
            {
                // The same list is used both to pick the variables to edit and to resolve the
                // other variables they refer to, such as pass-time sources and children.
                ArrayOfVariable oVariableList = GetVariables(eReference);

                foreach (VariableItem oVariable in oVariableList
                    .Where(oItem => oItem.Type == EnumVariableType.DateTime
                                && oItem.DateTimeSettings.IsInput
                                && oItem.DateTimeSettings.DateTimeFormatSettings.IsWeekOnly
                                && !oItem.IsChild))
                {
                    // A variable that may not be edited is skipped with no message and keeps its
                    // stored data.
                    if (m_oTargetVariableInfos.CanEdit(eReference, oVariable.Number) == false)
                    {
                        continue;
                    }

                    // The format is checked before the value is read, so a bad format is reported
                    // with its own code and the value check below never runs for it.
                    if (!oVariable.DateTimeSettings.DateTimeFormatSettings.IsValid)
                    {
                        if (this.m_oPrintOperationSettings.ErrorSettings.IsGetDateTimeEdit)
                        {
                            ShowError("Err06020201", new object[] { oVariable.Name });
                            return false;
                        }
                        else
                        {
                            ShowError("Wrn06020201", new object[] { oVariable.Name });
                            continue;
                        }
                    }

                    // The current stored value is read back from oVariableData, so edits made
                    // earlier in this or another pass are already visible here.
                    string sInputDataString = GetDataFromVariableRecord(eReference, oVariable, oVariableList, oVariableData);
                    // The value must parse under the variable's own format settings before
                    // DateEditForInputWeek is tried.
                    if (!m_oMLCheck.IsDate(sInputDataString, oVariable.DateTimeSettings.DateTimeFormatSettings))
                    {
                        if (this.m_oPrintOperationSettings.ErrorSettings.IsGetDateTimeEdit)
                        {
                            ShowError("Err06020202", new object[] { oVariable.Name });
                            return false;
                        }
                        else
                        {
                            ShowError("Wrn06020202", new object[] { oVariable.Name });
                            continue;
                        }
                    }

                    // These stay empty when the variable needs no pass-time values, and the empty
                    // strings are still passed to the edit call.
                    string sPassYear = string.Empty;
                    string sPassMonth = string.Empty;
                    string sPassDay = string.Empty;
                    string sPassHour = string.Empty;
                    string sPassMinute = string.Empty;

                    // The && short-circuits, so GetPassTimeVariableData runs only when
                    // IsNeedPassDateTimeVariableForVariable says it is needed. If it returns
                    // false, the pass returns false whatever the error flag says.
                    if (this.m_oMLEdit.IsNeedPassDateTimeVariableForVariable(oVariable.DateTimeSettings) 
                        && !GetPassTimeVariableData(eReference, oVariable, oVariableList, oVariableData, out sPassYear, out sPassMonth, out sPassDay, out sPassHour, out sPassMinute))
                    {
                        return false;
                    }

                    string sOutputDataString;
                    // Only DateTimeEditException is handled here and goes through the Err/Wrn
                    // flag; any other exception leaves this method.
                    try
                    {
                        this.m_oMLEdit.DateEditForInputWeek(sInputDataString, oVariable.DateTimeSettings, sPassYear, sPassMonth, sPassDay, sPassHour, sPassMinute, out sOutputDataString);
                    }
                    catch (DateTimeEditException)
                    {
                        if (this.m_oPrintOperationSettings.ErrorSettings.IsGetDateTimeEdit)
                        {
                            ShowError("Err06020204", new object[] { oVariable.Name });
                            return false;
                        }
                        else
                        {
                            ShowError("Wrn06020204", new object[] { oVariable.Name });
                            continue;
                        }
                    }

                    // The edited string is trimmed and padded to fit the variable before it is
                    // stored.
                    SetDataToVariableRecord(sOutputDataString, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oVariable, oVariableList, ref oVariableData);

                    // Children are refreshed right after their parent is written, before the next
                    // week variable is handled.
                    if (!SetReferencedChildData(eReference, oVariable, oVariableList, ref oVariableData))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Layout is always edited. Global, Head and Tail are edited only when their file field
            /// is not null, in that fixed order.
            /// </summary>
            private bool SetInputDataTimeData(ref string[] oVariableData)
            {
                if(!SetInputDataTimeData(EnumPrintVariableReference.Layout, ref oVariableData))
                {
                    return false;
                }

                if (m_oGlobalFile != null)
                {
                    if (!SetInputDataTimeData(EnumPrintVariableReference.Global, ref oVariableData))
                    {
                        return false;
                    }
                }

                if (m_oHeadFile != null)
                {
                    if (!SetInputDataTimeData(EnumPrintVariableReference.Head, ref oVariableData))
                    {
                        return false;
                    }
                }

                if (m_oTailFile != null)
                {
                    if (!SetInputDataTimeData(EnumPrintVariableReference.Tail, ref oVariableData))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Gathers the non-week DateTime input variables that pass validation, then runs five
            /// level passes, 0 through 4, that edit them in linked chains. Only after every level
            /// has run are the children of each gathered variable refreshed. Unlike the week pass,
            /// children are not updated between variables.
            /// </summary>
            private bool SetInputDataTimeData(EnumPrintVariableReference eReference, ref string[] oVariableData)
            {
                ArrayOfVariable oVariableList = GetVariables(eReference);

                // Holds one entry per validated variable. Each entry's IsEdited flag lasts across
                // all five level passes, so a variable already written as part of an earlier chain
                // is not written again.
                List<InputDateTimeEditInfo> oEditVariableInfos = new List<InputDateTimeEditInfo>();
                foreach (VariableItem oVariable in oVariableList
                    .Where(oItem => oItem.Type == EnumVariableType.DateTime
                                && oItem.DateTimeSettings.IsInput
                                && !oItem.DateTimeSettings.DateTimeFormatSettings.IsWeekOnly
                                && !oItem.IsChild))
                {
                    if (m_oTargetVariableInfos.CanEdit(eReference, oVariable.Number) == false)
                    {
                        continue;
                    }

                    if (!oVariable.DateTimeSettings.DateTimeFormatSettings.IsValid)
                    {
                        if (this.m_oPrintOperationSettings.ErrorSettings.IsGetDateTimeEdit)
                        {
                            ShowError("Err06020301", new object[] { oVariable.Name });
                            return false;
                        }
                        else
                        {
                            ShowError("Wrn06020301", new object[] { oVariable.Name });
                            continue;
                        }
                    }

                    string sInputDataString = GetDataFromVariableRecord(eReference, oVariable, oVariableList, oVariableData);
                    if (!m_oMLCheck.IsDate(sInputDataString, oVariable.DateTimeSettings.DateTimeFormatSettings))
                    {
                        if (this.m_oPrintOperationSettings.ErrorSettings.IsGetDateTimeEdit)
                        {
                            ShowError("Err06020302", new object[] { oVariable.Name });
                            return false;
                        }
                        else
                        {
                            ShowError("Wrn06020302", new object[] { oVariable.Name });
                            continue;
                        }
                    }

                    // Only variables that passed both checks get an entry. A variable skipped with
                    // a warning has none, so a chain that reaches it fails later.
                    oEditVariableInfos.Add(new InputDateTimeEditInfo(oVariable.Number));

                    // Only the existence of the linked variable is checked here, and a missing one
                    // is always fatal, whatever the error flag says. Its type, levels and format
                    // are checked while the chain is walked.
                    if (oVariable.DateTimeSettings.IncreaseVariable != null
                        && oVariable.DateTimeSettings.IncreaseVariable.IsValid)
                    {
                        VariableItem oIncreaseVariable = oVariableList.GetVariable(oVariable.DateTimeSettings.IncreaseVariable);
                        if (oIncreaseVariable == null)
                        {
                            ShowError("Err06020306", new object[] { oVariable.Name });
                            return false;
                        }
                    }
                }

                // Level passes run in ascending order. A variable is taken in the first pass whose
                // level is not below its MaxLevel, so variables with a lower MaxLevel and their
                // chains are edited first.
                if (!SetInputDataTimeData(eReference, 0, oEditVariableInfos, oVariableList, ref oVariableData))
                {
                    return false;
                }

                if (!SetInputDataTimeData(eReference, 1, oEditVariableInfos, oVariableList, ref oVariableData))
                {
                    return false;
                }

                if (!SetInputDataTimeData(eReference, 2, oEditVariableInfos, oVariableList, ref oVariableData))
                {
                    return false;
                }

                if (!SetInputDataTimeData(eReference, 3, oEditVariableInfos, oVariableList, ref oVariableData))
                {
                    return false;
                }

                if (!SetInputDataTimeData(eReference, 4, oEditVariableInfos, oVariableList, ref oVariableData))
                {
                    return false;
                }

                // Lookup by number must still succeed for every entry. A missing variable at this
                // point ends the pass with Err06020303.
                foreach (InputDateTimeEditInfo oEditVariableInfo in oEditVariableInfos)
                {
                    VariableItem oVariable = oVariableList.GetVariable(oEditVariableInfo.VariableNumber);
                    if (oVariable == null)
                    {
                        ShowError("Err06020303");
                        return false;
                    }

                    if (!SetReferencedChildData(eReference, oVariable, oVariableList, ref oVariableData))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Edits the entries that become ready at nCurrentLevel. For each ready entry not yet
            /// edited, it walks the IncreaseVariable chain from it and marks every variable in the
            /// chain as edited. It then combines the chain's parsed input parts into one DateTime,
            /// adds each variable's pass time in chain order, and formats the same final value into
            /// every variable of the chain.
            /// </summary>
            private bool SetInputDataTimeData(EnumPrintVariableReference eReference, int nCurrentLevel, List<InputDateTimeEditInfo> oEditVariableInfos, ArrayOfVariable oVariableList, ref string[] oVariableData)
            {
                for (int i = 0; i < oEditVariableInfos.Count; i++)
                {
                    InputDateTimeEditInfo oEditVariableInfo = oEditVariableInfos[i];
                    VariableItem oTempVariable = oVariableList.GetVariable(oEditVariableInfo.VariableNumber);

                    // An entry whose variable cannot be found, or is not a DateTime, stops the
                    // pass before the level test is even made.
                    if (oTempVariable == null)
                    {
                        ShowError("Err06020303");
                        return false;
                    }

                    if (oTempVariable.Type != EnumVariableType.DateTime)
                    {
                        ShowError("Err06020303");
                        return false;
                    }

                    // Example: with MaxLevel 2, the entry is skipped at levels 0 and 1 and handled
                    // at level 2. With MaxLevel 0, it is handled in the very first pass.
                    if (oTempVariable.DateTimeSettings.DateTimeFormatSettings.MaxLevel > nCurrentLevel)
                    {
                        continue;
                    }

                    // The entry was already written either in an earlier level pass or as a later
                    // link of a chain started earlier in this pass.
                    if (oEditVariableInfo.IsEdited)
                    {
                        continue;
                    }

                    // 連動変数を含めてリストに追加
                    List<VariableItem> oEditVariableList = new List<VariableItem>();
                    // The walk starts at the entry's own variable and follows IncreaseVariable
                    // until a variable has no valid link.
                    VariableNumber oTempVariableNumber = oEditVariableInfo.VariableNumber;
                    while (true)
                    {
                        oTempVariable = oVariableList.GetVariable(oTempVariableNumber);
                        if (oTempVariable == null)
                        {
                            ShowError("Err06020303");
                            return false;
                        }

                        if (oTempVariable.Type != EnumVariableType.DateTime)
                        {
                            ShowError("Err06020303");
                            return false;
                        }

                        // A chain member is rejected if its MaxLevel is outside 0 to 4, its
                        // MinLevel is negative or its format is invalid. This is always fatal
                        // here, although the same invalid format only led to a warning when the
                        // list was built.
                        if (oTempVariable.DateTimeSettings.DateTimeFormatSettings.MaxLevel < 0
                            || oTempVariable.DateTimeSettings.DateTimeFormatSettings.MaxLevel > 4
                            || oTempVariable.DateTimeSettings.DateTimeFormatSettings.MinLevel < 0
                            || oTempVariable.DateTimeSettings.DateTimeFormatSettings.MaxLevel > 4
                            || !oTempVariable.DateTimeSettings.DateTimeFormatSettings.IsValid)
                        {
                            ShowError("Err06020301", new object[] { oTempVariable.Name });
                            return false;
                        }

                        oEditVariableList.Add(oTempVariable);
                        IEnumerable<InputDateTimeEditInfo> oEditVariableInfoList = oEditVariableInfos.Where(oItem => oItem.VariableNumber.Equals(oTempVariable.Number));
                        // Every variable in the chain must appear exactly once in the edit list. A
                        // chain that leads to a variable that failed validation, or that was never
                        // added, stops the run. This also ends a chain that loops back on itself,
                        // because a repeated variable is already in the chain list.
                        if (oEditVariableInfoList == null || oEditVariableInfoList.Count() != 1
                            || oEditVariableList.Count(oItem => oItem.Number.Equals(oTempVariable.Number)) > 1)
                        {
                            ShowError("Err06020303");
                            return false;
                        }
                        // Marking the member here, during the walk, is what lets later entries in
                        // this loop and later level passes skip it.
                        oEditVariableInfoList.First().IsEdited = true;

                        if (oTempVariable.DateTimeSettings.IncreaseVariable == null
                            || !oTempVariable.DateTimeSettings.IncreaseVariable.IsValid)
                        {
                            break;
                        }

                        // The walk continues with the linked variable. That variable must be in
                        // the entry list, or the check above stops the pass.
                        oTempVariableNumber = oTempVariable.DateTimeSettings.IncreaseVariable;
                    }

                    if (oEditVariableList != null && oEditVariableList.Count >= 1)
                    {
                        InputTime oInputDateTime = null;
                        // The chain is read from its last member back to its first. Example for
                        // chain A to B to C: C's parsed value becomes the base, then B's parts and
                        // finally A's parts are merged into it.
                        for (int n = oEditVariableList.Count - 1; n >= 0; n--)
                        {
                            VariableItem oVariable = oEditVariableList[n];

                            string sInputDataString = GetDataFromVariableRecord(eReference, oVariable, oVariableList, oVariableData);
                            // A value that cannot be split into parts under the variable's format
                            // is reported with Err06020308 and stops the pass.
                            InputTime oTemp = InputTime.GetInputTime(sInputDataString, oVariable.DateTimeSettings.DateTimeFormatSettings.Format);
                            if (oTemp == null)
                            {
                                ShowError("Err06020308", new string[] { oVariable.Name });
                                return false;
                            }

                            if (oInputDateTime == null)
                            {
                                oInputDateTime = oTemp;
                            }
                            else
                            {
                                oInputDateTime.Merge(oTemp);
                            }
                        }

                        // The merged parts become one DateTime, with the stored system time given
                        // to GetDateTime.
                        DateTime dtTime = oInputDateTime.GetDateTime(m_dtSystemTime);
                        // Pass time is added cumulatively in chain order, each step starting from
                        // the previous result. Example: if A adds one day and B adds two hours,
                        // dtTime ends as the merged time plus one day and two hours.
                        foreach (VariableItem oVariable in oEditVariableList)
                        {
                            string sPassYear = string.Empty;
                            string sPassMonth = string.Empty;
                            string sPassDay = string.Empty;
                            string sPassHour = string.Empty;
                            string sPassMinute = string.Empty;

                            if (this.m_oMLEdit.IsNeedPassDateTimeVariableForVariable(oVariable.DateTimeSettings)
                                && !GetPassTimeVariableData(eReference, oVariable, oVariableList, oVariableData, out sPassYear, out sPassMonth, out sPassDay, out sPassHour, out sPassMinute))
                            {
                                return false;
                            }

                            try
                            {
                                dtTime = oVariable.DateTimeSettings.PassTimeSettings.AddPassTimeToDateTime(dtTime, sPassYear, sPassMonth, sPassDay, sPassHour, sPassMinute);
                            }
                            catch (DateTimeEditException)
                            {
                                ShowError("Err06020305", new object[] { oVariable.Name });
                                return false;
                            }
                        }

                        // Every chain member receives the same final dtTime, each formatted with
                        // its own format. The member's current string is passed to the edit as
                        // well.
                        foreach (VariableItem oVariable in oEditVariableList)
                        {
                            string sInputDataString = GetDataFromVariableRecord(eReference, oVariable, oVariableList, oVariableData);

                            string sOutputDataString;
                            try
                            {
                                this.m_oMLEdit.DateEditForInput(sInputDataString, dtTime, oVariable.DateTimeSettings.DateTimeFormatSettings.Format, out sOutputDataString);
                            }
                            catch (DateTimeEditException)
                            {
                                ShowError("Err06020308", new object[] { oVariable.Name });
                                return false;
                            }

                            // Results are stored only after all of the chain's pass times were
                            // applied, so a failure above leaves the whole chain unwritten.
                            SetDataToVariableRecord(sOutputDataString, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oVariable, oVariableList, ref oVariableData);
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Each section gets a layout type number and a local flag. Layout uses 0, Head 1 and
            /// Tail 2, all local, while Global uses -1 and is not local. These values choose the
            /// table file and base path used for lookups outside the label.
            /// </summary>
            private bool SetTableConvertData(EnumTableConvertMode eMode, ref string[] oVariableData)
            {
                if (!SetTableConvertData(EnumPrintVariableReference.Layout, 0, true, eMode, ref oVariableData))
                {
                    return false;
                }

                if (m_oGlobalFile != null)
                {
                    if (!SetTableConvertData(EnumPrintVariableReference.Global, -1, false, eMode, ref oVariableData))
                    {
                        return false;
                    }
                }

                if (m_oHeadFile != null)
                {
                    if (!SetTableConvertData(EnumPrintVariableReference.Head, 1, true, eMode, ref oVariableData))
                    {
                        return false;
                    }
                }

                if (m_oTailFile != null)
                {
                    if (!SetTableConvertData(EnumPrintVariableReference.Tail, 2, true, eMode, ref oVariableData))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Replaces each selected variable's value with a value looked up in a table. An
            /// item-sequence value is split into elements and every element is looked up
            /// separately. Each element is then cut and sized to the variable length, and the
            /// elements are rejoined before being written back and pushed to the children.
            /// </summary>
            private bool SetTableConvertData(EnumPrintVariableReference eReference, int nLayoutType, bool bLocal, EnumTableConvertMode eMode, ref string[] oVariableData)
            {
                ArrayOfVariable oVariableList = GetVariables(eReference);

                // The local tables are fetched once per section and used for every variable whose
                // table reference is Label.
                ArrayOfTable oLocalTableList = GetLocalTables(eReference);

                foreach (VariableItem oVariable in oVariableList
                    .Where(oItem =>
                            IsExecuteTableConvert(eMode, oItem)
                            && !oItem.IsChild))
                {
                    if (m_oTargetVariableInfos.CanEdit(eReference, oVariable.Number) == false)
                    {
                        continue;
                    }

                    // 配列化対象であり、入力が配列化かどうか
                    string[] sInputDataArray;
                    // The stored value of an item-sequence variable is split at
                    // StaticConst.ItemDiv. Any other variable is handled as a one-element array.
                    if (oVariable.IsItemSequenceItem())
                    {
                        sInputDataArray = GetDataFromVariableRecord(eReference, oVariable, oVariableList, oVariableData).Split(StaticConst.ItemDiv);
                    }
                    else
                    {
                        sInputDataArray = new string[] { GetDataFromVariableRecord(eReference, oVariable, oVariableList, oVariableData) };
                    }

                    // Elements are converted independently. When a key item is enabled, every
                    // element is looked up with the same key, the full value of the key variable.
                    for (int i = 0; i < sInputDataArray.Length; i++)
                    {
                        bool bConvertData = true;

                        string sInputDataString = sInputDataArray[i];

                        string sKeyData;
                        // Without a key item, the element itself is the lookup key.
                        if (!oVariable.EditParameter.TableConvertSettings.IsKeyItemEnabled)
                        {
                            sKeyData = sInputDataString;
                        }
                        else
                        {
                            VariableItem oKeyVariable = oVariableList.GetVariable(oVariable.EditParameter.TableConvertSettings.ConvertKey);

                            if (oKeyVariable == null)
                            {
                                ShowError("Err06010101", new object[] { oVariable.Name });
                                return false;
                            }

                            sKeyData = GetDataFromVariableRecord(eReference, oKeyVariable, oVariableList, oVariableData);
                        }

                        string sBasePath = string.Empty;
                        ArrayOfTable oTableList = null;
                        // Label tables come from the local tables of this section. Any other
                        // reference loads a table file for each element, using the layout type and
                        // local flag.
                        if (oVariable.EditParameter.TableConvertSettings.TableReference == EnumTableReference.Label)
                        {
                            oTableList = oLocalTableList;
                            sBasePath = GetBasePathFromLayoutType(nLayoutType);
                        }
                        else
                        {
                            MLFile oTableFile = null;
                            // Only an ApplicationException whose message contains "Invalid
                            // TableFile Version" is reported, as Cmp00000065, and ends the pass.
                            // Any other ApplicationException is thrown again to the caller.
                            try
                            {
                                oTableFile = GetTableFile(nLayoutType, bLocal, oVariable.EditParameter.TableConvertSettings.GlobalTableFile);
                            }
                            catch (ApplicationException ex)
                            {
                                if (!string.IsNullOrEmpty(ex.Message) && ex.Message.IndexOf("Invalid TableFile Version") >= 0)
                                {
                                    ShowError("Cmp00000065");
                                    return false;
                                }

                                throw ex;
                            }

                            // A table file that cannot be obtained always ends the pass, whatever
                            // the error flags say.
                            if (oTableFile == null)
                            {
                                ShowError("Err06010102", new object[] { oVariable.Name, oVariable.EditParameter.TableConvertSettings.TableName });
                                bConvertData = false;
                                return false;
                            }

                            oTableList = oTableFile.Tables;
                            sBasePath = GetFullPath(nLayoutType, bLocal, oVariable.EditParameter.TableConvertSettings.GlobalTableFile);
                        }

                        if (bConvertData)
                        {
                            string sGetValue;
                            EnumSearchResult enumResult = this.m_oMLEdit.GetTableValue(sKeyData,
                                                                                        sBasePath,
                                                                                        oVariable.EditParameter.TableConvertSettings.TableName,
                                                                                        oTableList,
                                                                                        oVariable.EditParameter.TableConvertSettings.TableCell,
                                                                                        out sGetValue);

                            // Found replaces the element. NotExistTable and Error always end the
                            // pass. Unmatch and ErrorODBC end it only when their flag is set, and
                            // otherwise the element keeps its input value. Any other result also
                            // keeps the input value.
                            if (enumResult == EnumSearchResult.Found)
                            {
                                sInputDataString = sGetValue;
                            }
                            else if (enumResult == EnumSearchResult.NotExistTable)
                            {
                                ShowError("Err06010102", new object[] { oVariable.Name, oVariable.EditParameter.TableConvertSettings.TableName });
                                return false;
                            }
                            else if (enumResult == EnumSearchResult.Unmatch)
                            {
                                if (this.m_oPrintOperationSettings.ErrorSettings.IsTableConvert)
                                {
                                    // With IsTableConvert set, an unmatched blank key whose
                                    // returned value is also blank gives an empty element instead
                                    // of an error. Example: key "  " that matches no row becomes
                                    // "".
                                    bool bIsEmptyString = string.IsNullOrWhiteSpace(sKeyData) && string.IsNullOrWhiteSpace(sGetValue);

                                    if (bIsEmptyString)
                                    {
                                        sInputDataString = string.Empty;
                                    }
                                    else
                                    {
                                        ShowError("Err06010103", new object[] { oVariable.Name, oVariable.EditParameter.TableConvertSettings.TableName });
                                        return false;
                                    }
                                }
                            }
                            else if (enumResult == EnumSearchResult.ErrorODBC)
                            {
                                if (this.m_oPrintOperationSettings.ErrorSettings.IsOdbcTableConvert)
                                {
                                    ShowError("Err06010104", new object[] { oVariable.Name, oVariable.EditParameter.TableConvertSettings.TableName });
                                    return false;
                                }
                            }
                            else if (enumResult == EnumSearchResult.Error)
                            {
                                ShowError("Err06010105", new object[] { oVariable.Name, oVariable.EditParameter.TableConvertSettings.TableName });
                                return false;
                            }
                        }

                        // Each element is cut with LeftB and then adjusted with GetLengthString,
                        // both given oVariable.Length. This happens even when no lookup result
                        // replaced the element.
                        sInputDataString = this.m_oMLEncoding.LeftB(sInputDataString, oVariable.Length);
                        sInputDataString = this.m_oMLEdit.GetLengthString(sInputDataString, oVariable.Length);
                        sInputDataArray[i] = sInputDataString;
                    }

                    if (sInputDataArray.Length > 1)
                    {
                        SetDataToVariableRecord(LibString.MakeSeparatorText(sInputDataArray, "\u0006"),
                                                EnumVariableEditDataModify.Padding,
                                                false,
                                                eReference,
                                                oVariable,
                                                oVariableList,
                                                ref oVariableData);
                    }
                    else
                    {
                        SetDataToVariableRecord(sInputDataArray[0], EnumVariableEditDataModify.TrimAndPadding, false, eReference, oVariable, oVariableList, ref oVariableData);
                    }

                    if (!SetReferencedChildData(eReference, oVariable, oVariableList, ref oVariableData))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Only variables with table settings qualify. Mode Other selects the non-Calculate
            /// variables and mode Calclate selects the Calculate ones, so the two modes split the
            /// table variables by type. Any other mode selects none.
            /// </summary>
            private bool IsExecuteTableConvert(EnumTableConvertMode eMode, VariableItem oVariable)
            {
                if (!oVariable.HasTableSettings)
                {
                    return false;
                }

                if (eMode == EnumTableConvertMode.Other)
                {
                    if (oVariable.Type != EnumVariableType.Calculate)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (eMode == EnumTableConvertMode.Calclate)
                {
                    if (oVariable.Type == EnumVariableType.Calculate)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Same section order and early stop as the other dispatchers, with eMode passed down
            /// to pick the variables.
            /// </summary>
            private bool SetSpecialEditData(EnumSpecialEditMode eMode, ref string[] oVariableData)
            {
                if (!SetSpecialEditData(EnumPrintVariableReference.Layout, eMode, ref oVariableData))
                {
                    return false;
                }

                if (m_oGlobalFile != null)
                {
                    if (!SetSpecialEditData(EnumPrintVariableReference.Global, eMode, ref oVariableData))
                    {
                        return false;
                    }
                }

                if (m_oHeadFile != null)
                {
                    if (!SetSpecialEditData(EnumPrintVariableReference.Head, eMode, ref oVariableData))
                    {
                        return false;
                    }
                }

                if (m_oTailFile != null)
                {
                    if (!SetSpecialEditData(EnumPrintVariableReference.Tail, eMode, ref oVariableData))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Runs an external special edit for each selected variable and stores its output. Any
            /// result other than OK, or a missing key variable, ends the pass with Err06011101; no
            /// flag turns these into warnings.
            /// </summary>
            private bool SetSpecialEditData(EnumPrintVariableReference eReference, EnumSpecialEditMode eMode, ref string[] oVariableData)
            {
                ArrayOfVariable oVariableList = GetVariables(eReference);

                foreach (VariableItem oVariable in oVariableList
                    .Where(oItem =>
                            IsExecuteSpecialEdit(eMode, oItem)
                            && !oItem.IsChild))
                {
                    if (m_oTargetVariableInfos.CanEdit(eReference, oVariable.Number) == false)
                    {
                        continue;
                    }

                    // An argument starting with "K" names another variable. The rest is parsed as
                    // its number with Child 0, and that variable's current value becomes the
                    // argument. Example: "K12" passes variable 12's value. A rest that is not an
                    // integer makes int.Parse throw, which is not caught here.
                    string sArg = oVariable.EditParameter.SpecialEditSettings.Argument;
                    if (!string.IsNullOrEmpty(sArg) && sArg.Substring(0, 1) == "K")
                    {
                        VariableNumber oKeyVariableNumber = new VariableNumber()
                        {
                            Number = int.Parse(sArg.Substring(1)),
                            Child = 0
                        };
                        VariableItem oKeyVariable = oVariableList.GetVariable(oKeyVariableNumber);

                        if (oKeyVariable == null)
                        {
                            ShowError("Err06011101", new object[] { oVariable.Name });
                            return false;
                        }

                        sArg = GetDataFromVariableRecord(eReference, oKeyVariable, oVariableList, oVariableData);
                    }

                    string sSetData, sErrorMessage;
                    // The edit receives the variable's current stored value, the library and class
                    // names from its settings, and the resolved argument.
                    EnumSpecialEditResult enumResult = SpecialEdit.Run(GetDataFromVariableRecord(eReference, oVariable, oVariableList, oVariableData),
                                                                        oVariable.EditParameter.SpecialEditSettings.LibraryName,
                                                                        oVariable.EditParameter.SpecialEditSettings.ClassName,
                                                                        sArg,
                                                                        out sSetData,
                                                                        out sErrorMessage);

                    if (enumResult != EnumSpecialEditResult.OK)
                    {
                        ShowError("Err06011101", new object[] { oVariable.Name });
                        return false;
                    }

                    // The output is trimmed and padded to the variable before the children are
                    // refreshed from it.
                    SetDataToVariableRecord(sSetData, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oVariable, oVariableList, ref oVariableData);

                    if (!SetReferencedChildData(eReference, oVariable, oVariableList, ref oVariableData))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// The checks run in order: CanSpecialEdit first, then EditParameter and
            /// SpecialEditSettings not null, then enabled, then non-empty library and class names.
            /// Only then does the mode split the variables by type, the same way as for table
            /// conversion.
            /// </summary>
            private bool IsExecuteSpecialEdit(EnumSpecialEditMode eMode, VariableItem oVariable)
            {
                if (!oVariable.CanSpecialEdit())
                {
                    return false;
                }

                if (oVariable.EditParameter == null)
                {
                    return false;
                }

                if (oVariable.EditParameter.SpecialEditSettings == null)
                {
                    return false;
                }

                if (!oVariable.EditParameter.SpecialEditSettings.IsEnabled)
                {
                    return false;
                }

                if (string.IsNullOrEmpty(oVariable.EditParameter.SpecialEditSettings.LibraryName))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(oVariable.EditParameter.SpecialEditSettings.ClassName))
                {
                    return false;
                }

                if (eMode == EnumSpecialEditMode.Other)
                {
                    if (oVariable.Type != EnumVariableType.Calculate)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (eMode == EnumSpecialEditMode.Calclate)
                {
                    if (oVariable.Type == EnumVariableType.Calculate)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// The tax flag is passed to each section, so a single call edits only the price-round
            /// variables whose IsAfterEditTax matches it.
            /// </summary>
            private bool SetPriceRoundData(bool bIsTaxAfter, ref string[] oVariableData)
            {
                if (!SetPriceRoundData(EnumPrintVariableReference.Layout, bIsTaxAfter, ref oVariableData))
                {
                    return false;
                }

                if (m_oGlobalFile != null)
                {
                    if (!SetPriceRoundData(EnumPrintVariableReference.Global, bIsTaxAfter, ref oVariableData))
                    {
                        return false;
                    }
                }

                if (m_oHeadFile != null)
                {
                    if (!SetPriceRoundData(EnumPrintVariableReference.Head, bIsTaxAfter, ref oVariableData))
                    {
                        return false;
                    }
                }

                if (m_oTailFile != null)
                {
                    if (!SetPriceRoundData(EnumPrintVariableReference.Tail, bIsTaxAfter, ref oVariableData))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Rounds a slice of another variable's value into each selected price-round variable.
            /// A missing base variable is always fatal. A rounding failure is fatal when
            /// IsPriceRound is set; otherwise a warning is shown and an error-character fill is
            /// stored instead.
            /// </summary>
            private bool SetPriceRoundData(EnumPrintVariableReference eReference, bool bIsTaxAfter, ref string[] oVariableData)
            {
                ArrayOfVariable oVariableList = GetVariables(eReference);

                foreach (VariableItem oVariable in oVariableList
                    .Where(oItem => IsExecutePriceRound(bIsTaxAfter, oItem)
                            && !oItem.IsChild))
                {
                    if (m_oTargetVariableInfos.CanEdit(eReference, oVariable.Number) == false)
                    {
                        continue;
                    }

                    string sOutputDataString = string.Empty;

                    if (oVariable.CalculateSettings.PriceRoundSettings.IsAfterEditTax
                            && !bIsTaxAfter)
                    {
                        continue;
                    }

                    if (!oVariable.CalculateSettings.PriceRoundSettings.IsAfterEditTax
                            && bIsTaxAfter)
                    {
                        continue;
                    }

                    // The base variable is looked up in the same section's list.
                    VariableItem oBaseVariable = oVariableList.GetVariable(oVariable.CalculateSettings.PriceRoundSettings.VariableNumber);
                    if (oBaseVariable == null)
                    {
                        ShowError("Err06040101", new object[] { oVariable.Name });
                        return false;
                    }

                    string sBaseVariableDataString = GetDataFromVariableRecord(eReference, oBaseVariable, oVariableList, oVariableData);

                    // The slice runs from StartPos to EndPos inclusive, so its length is EndPos -
                    // StartPos + 1. Example: StartPos 3 and EndPos 7 take 5 units starting at
                    // position 3.
                    sBaseVariableDataString = this.m_oMLEncoding.MidB(sBaseVariableDataString,
                                                                        oVariable.CalculateSettings.PriceRoundSettings.StartPos,
                                                                        (oVariable.CalculateSettings.PriceRoundSettings.EndPos - oVariable.CalculateSettings.PriceRoundSettings.StartPos + 1));

                    // CalculateMarume returns false when rounding fails; sOutputDataString is then
                    // replaced below.
                    if (!this.m_oMLEdit.CalculateMarume(sBaseVariableDataString,
                                                        oVariable.CalculateSettings.PriceRoundSettings.Length,
                                                        oVariable.CalculateSettings.PriceRoundSettings.RoundType,
                                                        oVariable.CalculateSettings.PriceRoundSettings.IsReverse,
                                                        oVariable.CalculateSettings.PriceRoundSettings.ExponentPos,
                                                        out sOutputDataString))
                    {
                        if (this.m_oPrintOperationSettings.ErrorSettings.IsPriceRound)
                        {
                            ShowError("Err06040102", new object[] { oVariable.Name });
                            return false;
                        }
                        else
                        {
                            ShowError("Wrn06040102", new object[] { oVariable.Name });

                            // The shared m_oStringBuilder is cleared before use and again after,
                            // so it is left empty for any other code that uses it.
                            m_oStringBuilder.Clear();

                            // The fill has Length + 1 copies of ErrorChar. Example: Length 5
                            // stores six error characters, which are then trimmed and padded like
                            // any result.
                            for (int i = 0; i < oVariable.CalculateSettings.PriceRoundSettings.Length + 1; i++)
                            {
                                m_oStringBuilder.Append(oVariable.CalculateSettings.PriceRoundSettings.ErrorChar);
                            }

                            sOutputDataString = m_oStringBuilder.ToString();

                            m_oStringBuilder.Clear();
                        }
                    }

                    SetDataToVariableRecord(sOutputDataString, EnumVariableEditDataModify.TrimAndPadding, false, eReference, oVariable, oVariableList, ref oVariableData);

                    // Children are refreshed from the stored value whether it came from rounding
                    // or from the warning fill.
                    if (!SetReferencedChildData(eReference, oVariable, oVariableList, ref oVariableData))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Selects Calculate variables whose calculation type is PriceRound and whose
            /// IsAfterEditTax equals the flag. Each price-round variable therefore matches exactly
            /// one of the two flag values.
            /// </summary>
            private bool IsExecutePriceRound(bool bIsTaxAfter, VariableItem oVariable)
            {
                if (oVariable.Type != EnumVariableType.Calculate)
                {
                    return false;
                }

                if (oVariable.CalculateSettings.CalculateType != EnumCalculateType.PriceRound)
                {
                    return false;
                }

                if (oVariable.CalculateSettings.PriceRoundSettings.IsAfterEditTax != bIsTaxAfter)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Same fixed section order as the other dispatchers: Layout always, then Global, Head
            /// and Tail only when their file is loaded, stopping at the first false.
            /// </summary>
            private bool SetExpressionData(ref string[] oVariableData)
            {
                if (!SetExpressionData(EnumPrintVariableReference.Layout, ref oVariableData))
                {
                    return false;
                }

                if (m_oGlobalFile != null)
                {
                    if (!SetExpressionData(EnumPrintVariableReference.Global, ref oVariableData))
                    {
                        return false;
                    }
                }

                if (m_oHeadFile != null)
                {
                    if (!SetExpressionData(EnumPrintVariableReference.Head, ref oVariableData))
                    {
                        return false;
                    }
                }

                if (m_oTailFile != null)
                {
                    if (!SetExpressionData(EnumPrintVariableReference.Tail, ref oVariableData))
                    {
                        return false;
                    }
                }

                return true;
            }
        }
    }
