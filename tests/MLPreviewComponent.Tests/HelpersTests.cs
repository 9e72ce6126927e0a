/*
 * Pins the byte-oriented string helpers, the label edit and check routines, the rounding, search
 * and logic functions, the numeric rules, tagged-text parsing and line breaking, and the CSV
 * stream reader to fixed inputs and outputs. Most cases use Shift_JIS, where an ASCII character
 * takes one byte and a kana such as あ takes two. That is why expected strings are sized in bytes
 * rather than characters. Edit routines report success as a bool with an out value, and the Out
 * helper checks the flag before the value is compared.
 */
using System.Collections.Generic;
using TELRIVIA.MLV5;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Input.Data;
using TELRIVIA.MLV5.Common.Variable.Data;
using TELRIVIA.MLV5.Functions;
using Xunit;

namespace MLPreviewComponent.Tests
{
    public class ByteLengthTests
    {
        /// <summary>
        /// Shared by both tests of this class; the LibString mask comparisons take it as the
        /// encoding that decides how many bytes each character spans.
        /// </summary>
        private static readonly MLEncoding Sjis = new MLEncoding("Shift_JIS");

        [Fact]
        public void MLEncodingCountsAndCutsBytesWithoutSplittingCharacters()
        {
            // Worked count: 'a' is one byte and あ and い are two each, so 1 + 2 + 2 = 5; null
            // counts as zero bytes instead of throwing.
            Assert.Equal(5, Sjis.LenB("aあい"));
            Assert.Equal(0, Sjis.LenB(null));
            // LeftB with 4 keeps 'a' and あ (3 bytes) because い would reach 5 and is not split;
            // PadRightB cuts the same way, then fills the freed byte with one space so the result
            // is exactly 4 bytes.
            Assert.Equal("aあ", Sjis.LeftB("aあい", 4));
            Assert.Equal("aあ ", Sjis.PadRightB("aあい", 4));
            Assert.Equal("いう", Sjis.MidB("あいう", 3, 4));
            // A start of 0 with a length past the end returns the whole string instead of failing.
            Assert.Equal("あいう", Sjis.MidB("あいう", 0, 100));
            // RightB with 2 keeps exactly the last two-byte character; a negative count gives an
            // empty string rather than an exception.
            Assert.Equal("う", Sjis.RightB("あいう", 2));
            Assert.Equal("", Sjis.RightB("あいう", -1));
            Assert.True(Sjis.IsWide("あい"));
            Assert.False(Sjis.IsHalf("aあ"));
            // The true argument lets spaces pass, so '1 2' is accepted only with it.
            Assert.True(Sjis.IsDigit("1 2", true));
            Assert.False(Sjis.IsDigit("1 2"));
            // Each half-width character, the space included, becomes its full-width form.
            Assert.Equal("ＡＢ１　", Sjis.ConvertWideString("AB1 "));
            // The result is a distinct code, not just a sign: -2 where the second characters
            // differ, -3 where 'ab' is a prefix of 'abc'.
            Assert.Equal(-2, Sjis.CompareShiftJis("ab", "ac"));
            Assert.Equal(-3, Sjis.CompareShiftJis("ab", "abc"));
        }

        [Fact]
        public void LibStringByteSlicesPagesAndNumberMasks()
        {
            // A plain .NET encoding, because these SubString overloads take System.Text.Encoding
            // rather than MLEncoding.
            var sjis = System.Text.Encoding.GetEncoding("Shift_JIS");
            // A two-byte character that straddles the start is dropped and still uses up length.
            Assert.Equal("", LibString.SubString("あい", 1, 2, sjis));
            // Starting at byte 2 lands exactly on い, so it is kept whole.
            Assert.Equal("い", LibString.SubString("あい", 2, sjis));
            // '5,1-3' expands the range and returns it sorted; overlapping pieces such as '1-3,2'
            // make the whole string invalid and give null.
            Assert.Equal(new[] { 1, 2, 3, 5 }, LibString.ParsePageString("5,1-3"));
            Assert.Null(LibString.ParsePageString("1-3,2"));
            // The reverse direction sorts, drops the repeated 5 and joins each run of consecutive
            // pages as 'a - b'.
            Assert.Equal("1 - 3, 5, 7 - 8", LibString.GetPageString(new[] { 3, 1, 2, 5, 5, 7, 8 }));
            // Worked base 36: 71 = 1 × 36 + 35, and digit 35 is Z, so '1Z'; parsing accepts the
            // lowercase 'z', while a character outside the digit set throws instead of returning a
            // flag.
            Assert.Equal("1Z", LibString.IntToN(71, 36));
            Assert.Equal(71, LibString.NToInt("1z", 36));
            Assert.Throws<System.IndexOutOfRangeException>(() => LibString.NToInt("1!", 36));
            Assert.True(LibString.CompareNumberEqual("150", "1?5", Sjis, true, true));
            Assert.False(LibString.CompareNumberEqual("1a5", "1?5", Sjis, true, true));
            // Three '?' accept any three characters; with the third argument false, 'abc' and 'abc
            // ' compare unequal, so the trailing space is not ignored.
            Assert.True(LibString.CompareStringEqual("abc", "???", true, Sjis));
            Assert.False(LibString.CompareStringEqual("abc", "abc ", false, Sjis));
            // Under a two-byte encoding a mask's '?' is matched on both of its bytes.
            var oUtf16 = new MLEncoding("utf-16");
            Assert.True(LibString.CompareStringEqual("ab", "a?", true, oUtf16));
            Assert.False(LibString.CompareStringEqual("ab", "a\u0100", true, oUtf16));
            // The range check applies the same two-byte '?' masking to both bounds.
            Assert.True(LibString.CompareStringWithinRange("a5", "a?", "a?", true, oUtf16));
        }
    }

    public class MLEditTests
    {
        private static readonly MLEdit Edit = new MLEdit("Shift_JIS");

        /// <summary>
        /// Asserts that an edit reported success and hands back its output, so each expectation
        /// checks both in one line; a failed edit stops the test here instead of comparing a stale
        /// out value.
        /// </summary>
        private static string Out(bool result, string value)
        {
            Assert.True(result);
            return value;
        }

        [Fact]
        public void LengthPackJustifyAndLineBreaksKeepByteLength()
        {
            string s;
            // Worked: 5 bytes of 'あいう' hold あい (4 bytes) and one pad space, since う would need two
            // more; 'ab' is padded out to 4 bytes.
            Assert.Equal("あい ", Edit.GetLengthString("あいう", 5));
            Assert.Equal("ab  ", Edit.GetLengthString("ab", 4));
            // The given space character is removed and the same byte length is refilled at the end
            // (true) or the start (false): 'A B C' is 5 bytes and 'ABC' 3, so two spaces are
            // added.
            Assert.Equal("ABC  ", Out(Edit.PackString("A B C", " ", true, out s), s));
            Assert.Equal("  ABC", Out(Edit.PackString("A B C", " ", false, out s), s));
            Assert.Equal("AB  ", Out(Edit.PackString("A　B", "　", true, out s), s));
            // Removing CR LF frees two bytes, which come back as two trailing spaces.
            Assert.Equal("ABCD  ", Edit.PackNewLine("AB\r\nCD", true));
            // The justify edits move 'ab' within the same 5 bytes; centring puts one of the three
            // spare spaces before it and two after.
            Assert.Equal("ab   ", Out(Edit.JustifyStringLeft("  ab ", out s), s));
            Assert.Equal(" ab  ", Out(Edit.JustifyStringCenter("  ab ", out s), s));
            Assert.Equal("   ab", Out(Edit.JustifyStringRight("  ab ", out s), s));
            // Breaks are inserted every 2 bytes as a bare CR; after 'a' the two-byte あ would
            // straddle the limit, so the break comes before it and あ fills a line of its own.
            Assert.Equal("AB\rCD\rE", Edit.InsertNewline("ABCDE", 2, true));
            Assert.Equal("a\rあ\rb", Edit.InsertNewline("aあb", 2, true));
            Assert.Equal("0012", Out(Edit.SpaceToZero("  12", out s), s));
            // The two trailing spaces are replaced by the two-byte 円, keeping 4 bytes in total.
            Assert.Equal("12円", Out(Edit.SupplyString("12  ", "円", EnumAddCharPosition.Tail, out s), s));
        }

        [Fact]
        public void CommaPriceSymbolAndTaxEdits()
        {
            string s;
            bool zero;
            // Leading spaces are dropped before grouping, and zero reports whether the value was
            // zero.
            Assert.Equal("1,234,567", Out(Edit.SupplyStringComma("  1234567", true, out s, out zero), s));
            Assert.False(zero);
            // The sign is kept, leading zeros are dropped, and only the integer part is grouped,
            // so '.50' stays as written.
            Assert.Equal("-1,234.50", Out(Edit.SupplyStringComma("-001234.50", true, out s, out zero), s));
            // false gives full-width digits and a full-width comma.
            Assert.Equal("１，２３４", Out(Edit.SupplyStringComma("1234", false, out s, out zero), s));
            // All zeros collapse to a single '0' and set the zero flag; a non-digit makes the edit
            // fail.
            Assert.Equal("0", Out(Edit.SupplyStringComma("0000", true, out s, out zero), s));
            Assert.True(zero);
            Assert.False(Edit.SupplyStringComma("12a", true, out s, out zero));
            // With the first flag on, a zero amount gets no symbol and comes back empty; otherwise
            // the leading space is dropped and the symbol goes in front.
            Assert.Equal("", Out(Edit.SupplyStringPriceSymbol(true, "0", "\\", true, out s), s));
            Assert.Equal("\\1,000", Out(Edit.SupplyStringPriceSymbol(false, " 1,000", "\\", true, out s), s));

            // Worked: 1001 × 1.08 = 1081.08, which Floor takes to 1081 and Ceiling to 1082; 105 ×
            // 1.10 = 115.5 rounds to 116; the included-tax case divides, 1100 / 1.10 = 1000. An
            // empty amount fails.
            Assert.Equal("1081", Out(Edit.GetTaxString("1001", 8m, EnumTaxType.OutTax, EnumTaxRoundType.Floor, EnumTaxRoundPoint.OnePlaceOfDecimals, out s), s));
            Assert.Equal("1082", Out(Edit.GetTaxString("1001", 8m, EnumTaxType.OutTax, EnumTaxRoundType.Ceiling, EnumTaxRoundPoint.OnePlaceOfDecimals, out s), s));
            Assert.Equal("116", Out(Edit.GetTaxString("105", 10m, EnumTaxType.OutTax, EnumTaxRoundType.Round, EnumTaxRoundPoint.OnePlaceOfDecimals, out s), s));
            Assert.Equal("1000", Out(Edit.GetTaxString("1100", 10m, EnumTaxType.InTax, EnumTaxRoundType.Floor, EnumTaxRoundPoint.OnePlaceOfDecimals, out s), s));
            Assert.False(Edit.GetTaxString("", 10m, EnumTaxType.OutTax, EnumTaxRoundType.Floor, EnumTaxRoundPoint.OnePlaceOfDecimals, out s));
        }

        [Fact]
        public void PriceCheckCodeAndPriceRound()
        {
            string s;
            Assert.Equal("9", Out(Edit.CalculatePriceCd("2875", out s), s));
            Assert.Equal("6", Out(Edit.CalculatePriceCd("14685", out s), s));
            // A three-digit price and a price containing a letter both fail; only the four- and
            // five-digit numeric cases above give a digit.
            Assert.False(Edit.CalculatePriceCd("123", out s));
            Assert.False(Edit.CalculatePriceCd("12a4", out s));

            var ones = (EnumExponentPos)0;
            // The results read as the three kept digits followed by the count of dropped digits:
            // 123456 floors to 123 with 3 dropped, giving '1233'; 123556 rounds and 123001 ceils
            // to 124.
            Assert.Equal("1233", Out(Edit.CalculateMarume("123456", 3, EnumRoundType.Floor, false, ones, out s), s));
            Assert.Equal("1243", Out(Edit.CalculateMarume("123556", 3, EnumRoundType.Round, false, ones, out s), s));
            Assert.Equal("1243", Out(Edit.CalculateMarume("123001", 3, EnumRoundType.Ceiling, false, ones, out s), s));
            // 999500 rounds to 1000 × 10^3, which is brought back to three digits as 100 × 10^4,
            // hence '1004'.
            Assert.Equal("1004", Out(Edit.CalculateMarume("999500", 3, EnumRoundType.Round, false, ones, out s), s));
            // true puts the dropped-digit count first.
            Assert.Equal("3123", Out(Edit.CalculateMarume("123456", 3, EnumRoundType.Floor, true, ones, out s), s));
            // ' 045' keeps '045' with nothing dropped, so the count is 0; a letter or a 14-digit
            // value fails.
            Assert.Equal("0450", Out(Edit.CalculateMarume(" 045", 3, EnumRoundType.Floor, false, ones, out s), s));
            Assert.False(Edit.CalculateMarume("12a", 3, EnumRoundType.Floor, false, ones, out s));
            Assert.False(Edit.CalculateMarume("12345678901234", 3, EnumRoundType.Floor, false, ones, out s));
        }

        [Fact]
        public void ReplaceAppliesItemsInOrderUnlessDoubleSubstitutionIsOff()
        {
            var settings = new ReplaceSettings { IsEnabled = true };
            settings.Items.Add(new ReplaceItem { BeforeChar = "A", AfterChar = "B" });
            settings.Items.Add(new ReplaceItem { BeforeChar = "B", AfterChar = "C" });
            string s;
            // Items run in list order over the running result, so A→B and then B→C turn 'AB' into
            // 'CC'.
            Assert.Equal("CC", Out(Edit.ReplaceString("AB", settings, out s), s));
            settings.DoubleSubstitutionInvalidity = true;
            // With DoubleSubstitutionInvalidity set, a character produced by an earlier item is
            // not replaced again, so only the original B becomes C.
            Assert.Equal("BC", Out(Edit.ReplaceString("AB", settings, out s), s));
        }

        /// <summary>
        /// Fills the preset defaults for one check-digit type and returns the digit, or null when
        /// the calculation reports failure.
        /// </summary>
        private static string Cd(EnumCheckDigitType type, string data)
        {
            var settings = new CheckDigitSettingsBase { CheckDigitType = type };
            settings.SetCheckDigitTypeDefaultValue();
            string s;
            return Edit.CalculateCheckDigit(data, settings, out s) ? s : null;
        }

        [Fact]
        public void CheckDigitsOfThePresetTypes()
        {
            // Worked modulus 10 for 490123456789: the digits in odd positions from the right sum
            // to 34, and 34 × 3 = 102; the even positions sum to 24; 126 leaves 6, and 10 − 6 = 4.
            Assert.Equal("4", Cd(EnumCheckDigitType.JAN_EAN_MOD10, "490123456789"));
            Assert.Equal("4", Cd(EnumCheckDigitType.JAN_EAN_MOD10, "9638507"));
            Assert.Equal("6", Cd(EnumCheckDigitType.JAN_EAN_MOD11, "490123456789"));
            Assert.Equal("0", Cd(EnumCheckDigitType.JAN_EAN_MOD11, "4"));
            Assert.Equal("5", Cd(EnumCheckDigitType.CODABAR_NW7_7DR, "1234567"));
            Assert.Equal("2", Cd(EnumCheckDigitType.CODABAR_NW7_7DSR, "1234567"));
            Assert.Equal("8", Cd(EnumCheckDigitType.CODABAR_NW7_9DSR, "1234567"));
            Assert.Equal("W", Cd(EnumCheckDigitType.CODE39_MOD43, "CODE39"));
            // This type returns two characters.
            Assert.Equal("03", Cd(EnumCheckDigitType.QRParity, "AB"));
            // A letter in numeric data, lowercase or '*' in Code 39 data, and type None all fail.
            Assert.Null(Cd(EnumCheckDigitType.JAN_EAN_MOD10, "49A"));
            Assert.Null(Cd(EnumCheckDigitType.CODE39_MOD43, "ab*"));
            Assert.Null(Cd(EnumCheckDigitType.None, "123"));

            // NW-7 modulus 16 counts the start and stop characters.
            var cd = new CdAutomaticSettings { CheckDigitType = EnumCheckDigitType.CODABAR_NW7_MOD16 };
            // This overload takes the start 'A' and stop 'B' separately and returns the digit
            // directly instead of through a flag.
            Assert.Equal("+", Edit.CalculateCheckDigit("40156", "A", "B", EnumCheckDigitType.CODABAR_NW7_MOD16, cd));
        }

        [Fact]
        public void VCodeUsesCustomDivisionWeightsAndRejectsTwoDigitResults()
        {
            var check = new MLCheck("Shift_JIS");
            // '12346' passes and '12345' fails; all zeros fail, and a non-empty last argument '4'
            // makes the otherwise passing value fail.
            Assert.True(check.IsVCode("12346", 5, ""));
            Assert.False(check.IsVCode("12345", 5, ""));
            Assert.False(check.IsVCode("00000", 5, ""));
            Assert.False(check.IsVCode("12346", 5, "4"));
        }

        [Fact]
        public void DateCheckRejectsADayPastTheEndOfTheMonth()
        {
            var check = new MLCheck("Shift_JIS");
            var format = new DateTimeFormatSettings { Format = "%YYYY%/%MM%/%DD%" };
            // 2024 is a leap year, so 29 February passes; 29 February 2023 and 31 April do not.
            Assert.True(check.IsDate("2024/02/29", format));
            Assert.False(check.IsDate("2023/02/29", format));
            Assert.False(check.IsDate("2024/04/31", format));
        }
    }

    public class FunctionsRoundingTests
    {
        /// <summary>
        /// Adapts the List&lt;string&gt; argument contract of IMLFunction and pairs the success
        /// flag with the output; each failing call here is expected to leave the output empty.
        /// </summary>
        private static (bool, string) Run(IMLFunction function, params string[] arguments)
        {
            bool result = function.Run(new List<string>(arguments), out string output);
            return (result, output);
        }

        [Fact]
        public void RoundUpMovesAwayFromZeroAtTheDigitPosition()
        {
            // Away from zero: 1.231 at two places becomes 1.24, and position -2 works on hundreds,
            // turning -1234 into -1300. A third argument of 1 keeps the trailing zero, 2 is
            // rejected, and so is a missing position.
            Assert.Equal((true, "1.24"), Run(new RoundUp(), "1.231", "2"));
            Assert.Equal((true, "-1300"), Run(new RoundUp(), "-1234", "-2"));
            Assert.Equal((true, "1.20"), Run(new RoundUp(), "1.2", "2", "1"));
            Assert.Equal((false, ""), Run(new RoundUp(), "1.2", "2", "2"));
            Assert.Equal((false, ""), Run(new RoundUp(), "1.2"));
        }

        [Fact]
        public void RoundHalvesAwayFromZero()
        {
            // Halves go away from zero for both signs, and at position -1 the value 25 becomes 30;
            // a non-numeric value fails.
            Assert.Equal((true, "2.35"), Run(new Round(), "2.345", "2"));
            Assert.Equal((true, "-2.35"), Run(new Round(), "-2.345", "2"));
            Assert.Equal((true, "30"), Run(new Round(), "25", "-1"));
            Assert.Equal((false, ""), Run(new Round(), "x", "1"));
        }

        [Fact]
        public void SearchAndLogicFunctions()
        {
            // Without a third argument, 'LL' is found in 'Hello' despite the case; with 0 it is
            // not; with 1 the pattern 'A#?' matches inside 'xA12'; 2 is rejected. And fails with
            // no arguments.
            Assert.Equal((true, "True"), Run(new Search(), "Hello", "LL"));
            Assert.Equal((true, "False"), Run(new Search(), "Hello", "LL", "0"));
            Assert.Equal((true, "True"), Run(new Search(), "xA12", "A#?", "1"));
            Assert.Equal((false, ""), Run(new Search(), "Hello", "LL", "2"));
            Assert.Equal((true, "False"), Run(new And(), "True", "False"));
            Assert.Equal((true, "True"), Run(new Or(), "False", "True"));
            Assert.Equal((false, ""), Run(new And()));
        }
    }

    public class LibNumberRulesTests
    {
        [Fact]
        public void RangeRoundingAndFreeNumbers()
        {
            // The default 5 is returned both for text that does not parse and for a value outside
            // 1–9.
            Assert.Equal(7, LibNumber<int>.GetRangeValue("7", 1, 9, 5));
            Assert.Equal(5, LibNumber<int>.GetRangeValue("x", 1, 9, 5));
            Assert.Equal(5, LibNumber<int>.GetRangeValue(10, 1, 9, 5));
            // Rounding up moves away from zero and rounding down toward it: -1.21 becomes -1.3 and
            // -1.29 becomes -1.2 at one place.
            Assert.Equal(-1.3, LibNumber<int>.ToRoundUp(-1.21, 1), 6);
            Assert.Equal(-1.2, LibNumber<int>.ToRoundDown(-1.29, 1), 6);
            // Worked: the lowest number from 1 to 10 that is neither used (1, 2, 4) nor excluded
            // (3) is 5. The other overload gives 1 with 2 and 3 used in 1–5, and fails when every
            // number of 1–2 is used.
            Assert.True(LibNumber<int>.GetNewNumber(new List<int> { 1, 2, 4 }, out int free, 1, 10, new[] { 3 }));
            Assert.Equal(5, free);
            Assert.True(LibNumber<int>.GetNewNumber(new List<int> { 2, 3 }, 1, 5, 5, null, out free));
            Assert.Equal(1, free);
            Assert.False(LibNumber<int>.GetNewNumber(new List<int> { 1, 2 }, 1, 2, 1, null, out free));
            // Worked: low word 0x0001 and high word 0xFFFF make 0xFFFF0001, which is -65535 as a
            // signed 32-bit value.
            Assert.Equal(-65535, LibNumber<int>.MakeInt32(0x0001, 0xFFFF));
        }
    }

    public class TextFormatTests
    {
        [Fact]
        public void ReaderSplitsTaggedRunsAndFlagsUnbalancedTags()
        {
            // Each tag change starts a new run, so the text splits into four runs: c is both bold
            // and italic, and d is plain again after the closing tags.
            var reader = new TextFormatReader(true);
            reader.Parse("a<b>b<i>c</i></b>d");
            Assert.True(reader.IsValid);
            var formats = reader.GetFormats();
            Assert.Equal(new[] { "a", "b", "c", "d" }, formats.ConvertAll(f => f.DrawingText));
            Assert.True(formats[2].IsBold && formats[2].IsItalic && !formats[3].IsBold);

            // A closing tag with no open tag marks the text invalid, even though the later pair
            // balances.
            var bad = new TextFormatReader(true);
            bad.Parse("</u>x<u>y</u>");
            Assert.True(bad.IsInvalid);

            // With tag parsing off, the tags stay in the text as literal characters; the static
            // helper with true strips them.
            var plain = new TextFormatReader(false);
            plain.Parse("<b>x</b>");
            Assert.Equal("<b>x</b>", plain.GetFormats()[0].DrawingText);
            Assert.Equal("AB", TextFormatReader.GetDrawingText(true, "<b>A</b>B"));
        }

        [Fact]
        public void LineBreakBuilderSplitsFormatsIntoLinesAndSeeks()
        {
            var formats = new List<TextFormat>
            {
                new TextFormat("ab\ncd", true, false, false),
                new TextFormat("e\n\nf", false, false, false),
            };
            var builder = new LineBreakBuilder(true);
            // Breaking on '\n' across formats gives the lines 'ab', 'cde', '' and 'f'; one line
            // can mix runs, so 'cd' stays bold and 'e' plain, and an empty line holds no runs.
            builder.Parse(formats, '\n');
            Assert.Equal(4, builder.LineCount);
            Assert.Equal("cde", TextFormat.GetDrawingText(builder.AllLineFormat[1]));
            Assert.True(builder.AllLineFormat[1][0].IsBold && !builder.AllLineFormat[1][1].IsBold);
            Assert.Empty(builder.AllLineFormat[2]);

            // Position 4 counts drawing characters with the breaks removed, so the text before it
            // is 'abcd'; one more character gives 'abcde'.
            builder.SeekDrawingText(4);
            Assert.Equal("abcd", builder.GetSeekInlineDrawingText());
            Assert.True(builder.TrySeekNextCharacter());
            Assert.Equal("abcde", builder.GetSeekInlineDrawingText());
            // Removing the seeked formats drops the two lines that were passed, leaving the empty
            // line and 'f'.
            builder.RemoveSeekInlineFormats();
            Assert.Equal(2, builder.LineCount);

            // Here the separator stays at the end of each line's text, and seeking to a line past
            // the last one throws.
            var kept = new LineBreakBuilder(false);
            kept.Parse(formats, "\n", false);
            Assert.Equal("ab\n", TextFormat.GetDrawingText(kept.AllLineFormat[0]));
            Assert.Throws<System.ArgumentOutOfRangeException>(() => kept.SeekLine(9));

            // A format with null text is taken as empty when the seek lands on it.
            var nulls = new LineBreakBuilder(true);
            nulls.AddLine(new List<TextFormat> { new TextFormat("gh", false, false, false), new TextFormat(null, false, false, false) });
            nulls.SeekLine(0);
            Assert.Equal("gh", nulls.GetSeekInlineDrawingText());
            nulls.RemoveSeekInlineFormats();
            // Removing the seeked formats of the only line leaves no lines.
            Assert.Equal(0, nulls.LineCount);
        }
    }

    public class CustomStreamReaderTests
    {
        [Fact]
        public void BareCrStaysInItsRecordWhereverTheBlockEnds()
        {
            // The first line is sized so that a 1024-character block ends in "a\rb" or not.
            foreach (int nFirst in new[] { 1019, 10 })
            {
                // Every record ends with LF, and the bare CR sits inside the first field of the
                // second record.
                string sText = new string('x', nFirst) + "\na\rb,c\nd,e\n";
                using (var oReader = new CustomStreamReader(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(sText)), System.Text.Encoding.UTF8))
                {
                    Assert.Equal(new[] { new string('x', nFirst) }, oReader.ReadFields());
                    // The bare CR comes back as CR LF inside the field and does not end the
                    // record, whichever side of a block boundary it falls on.
                    Assert.Equal(new[] { "a\r\nb", "c" }, oReader.ReadFields());
                    Assert.Equal(new[] { "d", "e" }, oReader.ReadFields());
                }
            }
        }
    }
}
