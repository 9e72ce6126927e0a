/*
 * Tests input layouts, layout judging, expression and condition evaluation, date formats, elapsed
 * time, sequences, edit settings and check tables against small in-memory fixtures. Layout gives
 * most tests a three-item layout: header items H1 and H2 and row item R1, whose input orders
 * differ from their list order so that sorting can be seen. Calculate and Condition wrap the two
 * evaluators so each case is a single tuple or string compare. The tests share no mutable state;
 * each one builds its own objects from these helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRIVIA.MLV5;
using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.CheckTable;
using TELRIVIA.MLV5.Common.CheckTable.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Sort.Data;
using TELRIVIA.MLV5.Common.Variable;
using TELRIVIA.MLV5.Common.Variable.Data;
using Xunit;
using InputItem = TELRIVIA.MLV5.Common.Input.Data.Input;
using InputLibrary = TELRIVIA.MLV5.Common.Input.Library;
using JudgeItem = TELRIVIA.MLV5.Common.Sort.Data.JudgeItem;
using JudgeValue = TELRIVIA.MLV5.Common.Sort.Data.JudgeValue;

namespace MLPreviewComponent.Tests
{
    public class InputAndVariablesTests
    {
        /// <summary>
        /// Code page name passed to MLEdit, MLEncoding and both evaluators in these tests.
        /// </summary>
        private const string CodePage = "Shift_JIS";

        // Header H1 (order 2), row R1 (order 3), header H2 (order 1, print number).
        private static ArrayOfInputObject Layout()
        {
            // Because the list order H1, R1, H2 differs from the input order 2, 3, 1, any result
            // that puts H2 before H1 shows that sorting used InputOrder.
            return new ArrayOfInputObject
            {
                new InputItem { ObjectID = "H1", Name = "A", InputOrder = 2, InputLength = 5 },
                new InputItem { ObjectID = "R1", Name = "B", InputOrder = 3, InputLength = 3, IsRow = true },
                new InputItem { ObjectID = "H2", Name = "Qty", InputOrder = 1, InputLength = 4, IsPrintNumber = true },
            };
        }

        [Fact]
        public void FieldInfosNumberHeaderAndRowItemsApartAndPrintFieldsFollowInputOrder()
        {
            ArrayOfInputObject oObjects = Layout();

            // Field infos come out in key order H1, H2, R1, and header and row items are numbered
            // separately: H1 and H2 get header indexes 0 and 1, while R1 starts the row indexes at
            // 0.
            var oInfos = InputLibrary.CreateInputDataFieldInfos(oObjects);
            Assert.Equal(new[] { "H1:False:0", "H2:False:1", "R1:True:0" },
                oInfos.Select(o => o.Key + ":" + o.Value.IsRow + ":" + o.Value.FieldIndex));
            // Counts the two kinds of field: two header fields and one row field.
            InputLibrary.ParseFieldInfos(oInfos, out int nCountH, out int nCountR);
            Assert.Equal((2, 1), (nCountH, nCountR));

            PrintFieldInfos oPrint = PrintFieldInfos.Create(oObjects);
            // Print indexes run over header and row items together in input order: H2 (order 1)
            // gets 0, H1 (order 2) gets 1, R1 (order 3) gets 2, and an unknown ID gives -1.
            Assert.Equal(new[] { 0, 1, 2, -1 }, new[] { "H2", "H1", "R1", "X" }.Select(oPrint.GetFieldIndex));
            Assert.Equal("H2", oObjects.GetPrintNumberObject().ObjectID);

            // Header items only, keyed by input order.
            Assert.Equal(new[] { "H2", "H1" }, InputLibrary.CreateSortedInputObjectIds(oObjects, false).Values);
            // Passing true returns only the row items.
            Assert.Equal(new[] { "R1" }, InputLibrary.CreateSortedInputObjectIds(oObjects, true).Values);

            // A second item with ID H1 makes two keys collide, so building the field infos throws
            // ArgumentException.
            oObjects.Add(new InputItem { ObjectID = "H1" });
            Assert.Throws<ArgumentException>(() => InputLibrary.CreateInputDataFieldInfos(oObjects));
        }

        [Fact]
        public void JudgeValuesComeFromHeaderAndCurrentRow()
        {
            var oInfos = InputLibrary.CreateInputDataFieldInfos(Layout());
            var oPage = InputLibrary.CreatePageInfo(oInfos);
            // The header value list is sized from the two header fields, and the page starts with
            // a single row.
            Assert.Equal(2, oPage.HeaderValues.Values.Count);
            Assert.Single(oPage.RowValues);
            // Header index 0 is H1 and row index 0 is R1 in the field infos above, so these lines
            // set H1 to ABC and R1 to xyz.
            oPage.HeaderValues.Values[0] = "ABC";
            oPage.RowValues[0].Values[0] = "xyz";

            var oItems = new ArrayOfJudgeItem
            {
                new JudgeItem { IsValid = true, SortObjectID = "H1" },
                new JudgeItem { IsValid = true, SortObjectID = "R1" },
                new JudgeItem { IsValid = false, SortObjectID = "H2" },
                new JudgeItem { IsValid = true, SortObjectID = "Unknown" },
            };
            // The invalid item H2 is skipped. Unknown has no field info but still gets an entry
            // with no text. R1 is read from the row at index 0.
            Assert.True(InputLibrary.CreateJudgeValues(oItems, oInfos, oPage, 0, out var oValues));
            Assert.Equal(new[] { "H1=ABC", "R1=xyz", "Unknown=" }, oValues.Select(o => o.Key + "=" + o.Value));

            // A row past the page leaves the row item out.
            InputLibrary.CreateJudgeValues(oItems, oInfos, oPage, 1, out oValues);
            // With row index 1, R1 is left out entirely, while Unknown still appears.
            Assert.Equal(new[] { "H1", "Unknown" }, oValues.Keys);
        }

        /// <summary>
        /// Builds a single layout candidate that names a file and holds one condition with its
        /// compare value.
        /// </summary>
        private static LayoutJudgeValue Candidate(string sFile, EnumCondition eCondition, string sValue)
        {
            var oValue = new LayoutJudgeValue { FileName = sFile };
            oValue.Values.Add(new JudgeValue { Condition = eCondition, Value = sValue });
            return oValue;
        }

        [Fact]
        public void LayoutJudgeTakesTheFirstCandidateThatMatchesAndSkipsUnconditionedOnes()
        {
            var oInfo = new LayoutJudgeInfo();
            // The judge item reads H1 from position 2 to 3, so ABCDE yields BC and AXYDE yields
            // XY.
            oInfo.JudgeItems.Add(new JudgeItem { IsValid = true, SortObjectID = "H1", StartPos = 2, EndPos = 3, ItemType = EnumItemType.Char });
            // A candidate with condition Non is skipped rather than treated as always matching;
            // otherwise none.mllayx would win every call below.
            oInfo.JudgeValues.Add(Candidate("none.mllayx", EnumCondition.Non, ""));
            oInfo.JudgeValues.Add(Candidate("bc.mllayx", EnumCondition.Equal, "BC"));
            oInfo.JudgeValues.Add(Candidate("other.mllayx", EnumCondition.NotEqual, "BC"));
            var oMLEdit = new MLEdit(CodePage);
            var oLengths = new SortedList<string, int> { { "H1", 5 } };

            // The first candidate that matches wins: BC equals BC, so bc.mllayx is chosen even
            // though another candidate follows.
            Assert.True(oInfo.JudgeLayout(oMLEdit, oLengths, new SortedList<string, string> { { "H1", "ABCDE" } }, out string sPath));
            Assert.Equal("bc.mllayx", sPath);
            // XY fails the Equal candidate but passes NotEqual, which gives other.mllayx.
            Assert.True(oInfo.JudgeLayout(oMLEdit, oLengths, new SortedList<string, string> { { "H1", "AXYDE" } }, out sPath));
            Assert.Equal("other.mllayx", sPath);

            // As a numeric item, 01200 cut at positions 2 to 3 gives 12, which equals the new
            // compare value 12.
            oInfo.JudgeItems[0].ItemType = EnumItemType.Numeric;
            oInfo.JudgeValues[1].Values[0].Value = "12";
            Assert.True(oInfo.JudgeLayout(oMLEdit, oLengths, new SortedList<string, string> { { "H1", "01200" } }, out sPath));
            Assert.Equal("bc.mllayx", sPath);

            // Removing index 2 first keeps index 1 valid. Only the Non candidate is left, so
            // nothing matches: the result is false and the path is empty.
            oInfo.JudgeValues.RemoveAt(2);
            oInfo.JudgeValues.RemoveAt(1);
            Assert.False(oInfo.JudgeLayout(oMLEdit, oLengths, new SortedList<string, string> { { "H1", "ABCDE" } }, out sPath));
            Assert.Equal(string.Empty, sPath);
        }

        /// <summary>
        /// Evaluates an expression in which A and B are the names of H1 and R1, with sA and sB as
        /// their values, and returns the flag, result text and error code.
        /// </summary>
        private static (bool, string, string) Calculate(string sExpression, string sA, string sB)
        {
            var oInputs = Layout().GetInputItems(EnumGetInputItemsMask.All);
            var oValues = new ArrayOfInputValueItem
            {
                new InputValueItem { ObjectID = "H1", Value = sA, InputLength = 5 },
                new InputValueItem { ObjectID = "R1", Value = sB, InputLength = 3 },
            };
            bool bResult = new MLCalculateInput(sExpression, oInputs, CodePage).Run(oValues, false, out string sResult, out string sError);
            return (bResult, sResult, sError);
        }

        [Fact]
        public void CalculationFollowsPrecedenceAndDigitRanges()
        {
            // [A,1,5] is 12 and [B,1,3] is 3; multiplication binds first, so 12 + 3*2 = 18.
            Assert.Equal((true, "18", ""), Calculate("[A,1,5]+[B,1,3]*2", "12", "3"));
            // Backslash is integer division: (12+3)\2 = 15\2 = 7.
            Assert.Equal((true, "7", ""), Calculate("([A,1,5]+[B,1,3])\\2", "12", "3"));
            // Slash keeps the fraction: 10/4 = 2.5.
            Assert.Equal((true, "2.5", ""), Calculate("[A,1,5]/4", "10", ""));
            // [A,2,3] takes characters 2 to 3 of 12345, giving 23.
            Assert.Equal((true, "23", ""), Calculate("[A,2,3]", "12345", ""));
            // A missing value counts as 0, and a range past the value is cut at its end.
            Assert.Equal((true, "4", ""), Calculate("[A,4,5]+[B,1,3]", "1234", ""));
            // A leading minus is read as the sign of a literal.
            Assert.Equal((true, "-5", ""), Calculate("-5", "", ""));
        }

        [Fact]
        public void CalculationReportsScanAndEvaluationErrors()
        {
            // No layout item is named C.
            Assert.Equal((false, "", "InvalidItem"), Calculate("[C,1,1]+1", "1", "1"));
            // Start position 6 is past both the value and A's input length of 5, and is rejected
            // with InvalidStartPos.
            Assert.Equal((false, "", "InvalidStartPos"), Calculate("[A,6,6]", "1", "1"));
            // An end position before the start position gives InvalidPosition.
            Assert.Equal((false, "", "InvalidPosition"), Calculate("[A,3,2]", "1", "1"));
            Assert.Equal((false, "", "BracketMisMatch"), Calculate("(1+2", "1", "1"));
            // Two operands with no operator between them give NonOperator, including an operand
            // right after a closing bracket.
            Assert.Equal((false, "", "NonOperator"), Calculate("1 2", "1", "1"));
            Assert.Equal((false, "", "NonOperator"), Calculate("(1+2)3", "1", "1"));
            // An operator with no right operand gives OperatorError.
            Assert.Equal((false, "", "OperatorError"), Calculate("1+", "1", "1"));
            // Dividing 1 by a zero value fails; only the flag is checked.
            Assert.False(Calculate("[A,1,5]/[B,1,3]", "1", "0").Item1);
        }

        /// <summary>
        /// Evaluates a condition over one variable V of length 3 and returns True or False as text,
        /// or error: followed by the error code.
        /// </summary>
        private static string Condition(EnumCompareType eType, string sExpression, string sValue)
        {
            var oVariable = new VariableItem { Name = "V", Length = 3 };
            // The number is set before it is cloned, so the value item carries the same number 1
            // as V.
            oVariable.Number.Number = 1;
            var oValues = new ArrayOfVariableValueItem
            {
                new VariableValueItem { Number = oVariable.Number.Clone() as VariableNumber, Value = sValue, InputLength = 3 },
            };
            bool bResult = new MLConditionVariable(eType, sExpression, new List<VariableItem> { oVariable }, CodePage)
                .Run(oValues, out string sResult, out string sError);
            return bResult ? sResult : "error:" + sError;
        }

        [Fact]
        public void ConditionsCompareAsNumbersOrText()
        {
            // Numeric mode reads 005 as 5.
            Assert.Equal("True", Condition(EnumCompareType.Numeric, "[V,1,3]=5", "005"));
            // Numeric comparison counts an empty value as 0 (EMPTY_0 is the same mode).
            Assert.Equal("True", Condition(EnumCompareType.Numeric, "[V,1,3]=0", ""));
            Assert.Equal("True", Condition(EnumCompareType.EMPTY_0, "[V,1,3]=0.0", ""));
            // Char mode compares text, so 005 does not equal "5".
            Assert.Equal("False", Condition(EnumCompareType.Char, "[V,1,3]=\"5\"", "005"));
            // ABC sorts before B as text, so the < comparison holds.
            Assert.Equal("True", Condition(EnumCompareType.Char, "[V,1,3]<\"B\"", "ABC"));
            // An arithmetic expression with no comparison is rejected as InvalidConditionValue.
            Assert.Equal("error:InvalidConditionValue", Condition(EnumCompareType.Numeric, "[V,1,3]+1", "5"));
            // A bare literal with nothing to compare is rejected as InvalidConditionExpression.
            Assert.Equal("error:InvalidConditionExpression", Condition(EnumCompareType.Numeric, "1", "5"));
        }

        [Fact]
        public void DateTimeFormatExpandsTokensAndKeepsLiterals()
        {
            var oEncoding = new MLEncoding(CodePage);
            var oDate = new DateTime(2024, 3, 5, 14, 7, 0);
            // %YYYY% gives the four-digit year, %0M% the zero-padded month 03 and %_D% the
            // space-padded day " 5".
            Assert.Equal("2024/03/ 5", DateTimeFormat.GetValue("%YYYY%/%0M%/%_D%", oDate, oEncoding, false));
            // %Y% gives 4, the year's last digit. %03JD% gives 065, the day of year 31+29+5 in
            // leap-year 2024. %0H% renders hour 14 as 02, and %FF% yields 7 for 14:07.
            Assert.Equal("Lot 4-065 02 7", DateTimeFormat.GetValue("Lot %Y%-%03JD% %0H% %FF%", oDate, oEncoding, false));
            // A lone % with no closing token stays as literal text.
            Assert.Equal("100%", DateTimeFormat.GetValue("100%", oDate, oEncoding, false));
            // A null format gives an empty string.
            Assert.Equal(string.Empty, DateTimeFormat.GetValue(null, oDate, oEncoding, false));
        }

        [Fact]
        public void PassTimeMovesTheWeekdayTheSameWayAsTheDate()
        {
            var oPassTime = new PassTimeSettings { IsPassTime = true, Type = EnumPassTimeType.Normal, Day = 3 };
            // Moving 3 days forward from Sunday gives Wednesday.
            Assert.Equal(DayOfWeek.Wednesday, oPassTime.AddPassTimeToWeek(DayOfWeek.Sunday, "", "", "", "", ""));
            oPassTime.PastOrFuture = EnumPastOrFuture.Past;
            // Past mode moves backward: 10 March minus 3 days is 7 March.
            Assert.Equal(new DateTime(2024, 3, 7), oPassTime.AddPassTimeToDateTime(new DateTime(2024, 3, 10), "", "", "", "", ""));
            // The weekday moves back the same way: Sunday minus 3 days is Thursday.
            Assert.Equal(DayOfWeek.Thursday, oPassTime.AddPassTimeToWeek(DayOfWeek.Sunday, "", "", "", "", ""));
        }

        /// <summary>
        /// Builds a sequence variable driven by layout settings: base, range from start to end,
        /// step and whether the value wraps.
        /// </summary>
        private static VariableItem LayoutSequence(EnumSequenceBaseType eBase, int nStart, int nEnd, int nStep, bool bLoop)
        {
            var oItem = new VariableItem(EnumVariableType.Sequence);
            oItem.SequenceSettings.SequenceType = EnumSequenceType.Layout;
            var oLayout = oItem.SequenceSettings.SequenceLayoutSettings;
            oLayout.BaseType = eBase;
            oLayout.StartRange = nStart;
            oLayout.EndRange = nEnd;
            oLayout.Increments = nStep;
            oLayout.IsLoop = bLoop;
            return oItem;
        }

        [Fact]
        public void LayoutSequenceStepsWrapsAndCountsLoops()
        {
            // nLoop is passed by reference and written by the calls below: it reads 1 after a wrap
            // and 0 after a plain step.
            int? nLoop = 0;
            // 5 + 2 = 7 passes the end of the range 1 to 5, and wrapping lands on 7 - 5 = 2.
            Assert.Equal("2", LayoutSequence(EnumSequenceBaseType.Base10, 1, 5, 2, true).GetSequenceUpValue("5", ref nLoop));
            Assert.Equal(1, nLoop);
            // Without loop mode the overshoot is dropped.
            Assert.Equal("1", LayoutSequence(EnumSequenceBaseType.Base10, 1, 5, 3, false).GetSequenceUpValue("4", ref nLoop));
            Assert.Equal(1, nLoop);
            // In base 16, 9 + 1 is A, which is still within 0 to 255, so no wrap happens and nLoop
            // becomes 0.
            Assert.Equal("A", LayoutSequence(EnumSequenceBaseType.Base16, 0, 255, 1, false).GetSequenceUpValue("9", ref nLoop));
            Assert.Equal(0, nLoop);
            // A negative step that goes below the start wraps to the end: 1 - 1 = 0 is under 1, so
            // the value becomes 5.
            Assert.Equal("5", LayoutSequence(EnumSequenceBaseType.Base10, 1, 5, -1, true).GetSequenceUpValue("1", ref nLoop));
            // Only sequence variables step.
            Assert.Equal(string.Empty, new VariableItem(EnumVariableType.Fix).GetSequenceUpValue("1", ref nLoop));
        }

        [Fact]
        public void SavedSequenceResetsWhenTheDatePartOfItsTimingChanges()
        {
            // The saved date, 28 February, and now, 5 March, fall in different months of the same
            // year.
            VariableItem oItem = LayoutSequence(EnumSequenceBaseType.Base10, 1, 9, 1, false);
            var oNow = new DateTime(2024, 3, 5);
            oItem.SequenceSettings.SaveValueDate = new DateTime(2024, 2, 28);
            oItem.SequenceSettings.SequenceDetailSettings.InitialValueTiming = EnumSequenceInitialValueTiming.Month;
            Assert.False(oItem.CanClearSequenceValue(oNow)); // not saved

            // Once a save method is set, Month timing sees the change of month and allows
            // clearing.
            oItem.SequenceSettings.SequenceDetailSettings.SaveMethod = EnumSequenceSaveMethod.CondtionItem;
            Assert.True(oItem.CanClearSequenceValue(oNow));
            // Year timing does not allow clearing, because both dates fall in 2024.
            oItem.SequenceSettings.SequenceDetailSettings.InitialValueTiming = EnumSequenceInitialValueTiming.Year;
            Assert.False(oItem.CanClearSequenceValue(oNow));
            oItem.SequenceSettings.SequenceDetailSettings.InitialValueTiming = EnumSequenceInitialValueTiming.None;
            Assert.False(oItem.CanClearSequenceValue(oNow));
        }

        [Fact]
        public void EditSettingsDecideWhetherAVariableStaysSimple()
        {
            // A new input variable is compact, and turning on any one of replace, alignment or
            // comma editing below makes it not compact.
            var oInput = new VariableItem(EnumVariableType.Input);
            Assert.True(oInput.CanCompactSetting);
            oInput.EditParameter.ReplaceSettings.IsEnabled = true;
            Assert.False(oInput.CanCompactSetting);
            oInput.EditParameter.ReplaceSettings.IsEnabled = false;
            oInput.EditParameter.Alignment = EnumAlignmentEdit.Right;
            Assert.False(oInput.CanCompactSetting);
            oInput.EditParameter.Alignment = EnumAlignmentEdit.None;
            oInput.EditParameter.CommaEdit = EnumCommaEdit.Half;
            Assert.False(oInput.CanCompactSetting);

            var oCalculate = new VariableItem(EnumVariableType.Calculate);
            // CheckDigit counts as a basic calculation; PriceRound does not.
            oCalculate.CalculateSettings.CalculateType = EnumCalculateType.CheckDigit;
            Assert.True(oCalculate.CanBasicSetting);
            oCalculate.CalculateSettings.CalculateType = EnumCalculateType.PriceRound;
            Assert.False(oCalculate.CanBasicSetting);

            var oJoin = new VariableItem(EnumVariableType.Join);
            Assert.True(oJoin.CanBasicSetting);
            // Turning on cross-check makes a join variable no longer basic.
            oJoin.JoinSettings.CrossCheckSettings.IsEnabled = true;
            Assert.False(oJoin.CanBasicSetting);

            var oDate = new VariableItem(EnumVariableType.DateTime);
            Assert.True(oDate.CanBasicSetting);
            // A new DateTime variable is basic, but setting its type to Date makes it not basic.
            oDate.DateTimeSettings.DateTimeType = EnumDateTimeType.Date;
            Assert.False(oDate.CanBasicSetting);
        }

        /// <summary>
        /// Builds table T with one row per tuple; each row holds a single cell with a value, range
        /// and condition.
        /// </summary>
        private static CheckTable CheckTableOf(EnumInputType eType, params (string, string, EnumCheckTableCondition)[] oRows)
        {
            var oTable = new CheckTable { Name = "T", InputType = eType };
            foreach (var (sValue, sRange, eCondition) in oRows)
            {
                var oRow = new ArrayOfCheckTableDataItem();
                oRow.Add(new CheckTableDataItem { Value = sValue, Range = sRange, Condition = eCondition });
                oTable.DataRows.Add(oRow);
            }
            return oTable;
        }

        [Fact]
        public void CheckTableMatchesValuesRangesAndConditions()
        {
            var oEncoding = new MLEncoding(CodePage);
            // The second row's range turns M and P into a span, so N matches and Q does not.
            var oChar = CheckTableOf(EnumInputType.Char, ("AB", "", EnumCheckTableCondition.Equal), ("M", "P", EnumCheckTableCondition.Equal));
            // AB followed by a trailing space still matches the value AB.
            Assert.Equal(EnumSearchResult.Match, oChar.SearchCheckTable(1, "AB ", oEncoding));
            Assert.Equal(EnumSearchResult.Match, oChar.SearchCheckTable(1, "N", oEncoding));
            Assert.Equal(EnumSearchResult.Unmatch, oChar.SearchCheckTable(1, "Q", oEncoding));
            // The print job asks for Found; it is the same result as Match.
            Assert.Equal(EnumSearchResult.Found, oChar.SearchCheckTable(1, "AB", oEncoding));
            // Asking for index 2 of these one-cell rows finds no match.
            Assert.Equal(EnumSearchResult.Unmatch, oChar.SearchCheckTable(2, "AB", oEncoding));

            var oNumeric = CheckTableOf(EnumInputType.Numeric, ("10", "", EnumCheckTableCondition.NotEqual));
            // NotEqual 10 matches 11. 010 is numerically 10, so it fails NotEqual.
            Assert.Equal(EnumSearchResult.Match, oNumeric.SearchCheckTable(1, "11", oEncoding));
            Assert.Equal(EnumSearchResult.Unmatch, oNumeric.SearchCheckTable(1, "010", oEncoding));

            var oTables = new ArrayOfCheckTable { oChar };
            // A table name that is not in the list gives Error rather than Unmatch.
            Assert.Equal(EnumSearchResult.Error, oTables.SearchCheckTable("None", 1, "AB", oEncoding));
        }
    }
}
