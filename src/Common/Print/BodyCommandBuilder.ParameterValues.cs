/*
 * Turns a body-parameter placeholder name and its typed arguments into the text that goes into a
 * printer body command, and returns string.Empty when the name, the argument count, the argument
 * types or the value range is not accepted. GetBodyParamValue does the checking and number
 * formatting itself and hands enum values to small mapping helpers that return fixed code strings.
 * Byte-length parameters are measured through the GetDataLength helpers, which count the bytes of
 * the GetByteData conversions. The Description lookup reads the printer's description fonts from
 * m_oPrinter. Two further helpers build sub-keys, one from the ML component print settings and one
 * from a font's smoothing, bold, vertical and proportional flags.
 */
using System;
using System.Linq;
using System.Text;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable;

namespace TELRIVIA.MLV5.Common.Print
{
    public partial class BodyCommandBuilder :CommandBuilder
    {
        # region Body Command

        // 04 ボディパラメータの値
        private string GetBodyParamValue(string sBodyParam, object[] oParam, Encoding oEncoding)
        {
            // The match is an exact, case-sensitive string comparison that includes the square
            // brackets, so "Rotate" or "[rotate]" falls to the final string.Empty. Every case
            // checks oParam.Length before indexing, but oParam itself must not be null, because
            // reading Length on a null array throws. A rejected case leaves the switch with break
            // rather than returning, so all rejections share the one string.Empty return at the
            // end.
            switch (sBodyParam)
            {
                // [Rotate]
                // [ReverseWidth]
                // [ReverseHeight]
                // [Radius]
                // [ArcLineWidth]
                // [SameSheet]
                // [CounterLength]
                // [SideLength]
                // [TriangleLineWidth]
                // [BaseLength]
                // [LineLength]
                // [LineLengthX]
                // [LineLengthY]
                case "[Rotate]":
                    // Exactly one argument is required. A longer array is rejected even when its
                    // first element is valid.
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumRotation)
                        {
                            // The helper's result is returned directly. An EnumRotation value it
                            // does not list therefore also comes back as string.Empty.
                            return this.GetRotateValue((EnumRotation)oParam[0]);
                        }
                    }
                    break;
                case "[ReverseWidth]":
                case "[ReverseHeight]":
                case "[Radius]":
                case "[ArcLineWidth]":
                case "[SameSheet]":
                case "[CounterLength]":
                case "[SideLength]":
                case "[TriangleLineWidth]":
                case "[BaseLength]":
                case "[LineLength]":
                case "[LineLengthX]":
                case "[LineLengthY]":
                    // These twelve dimension-like names share one rule: a single boxed int of at
                    // least 1, written with no padding and no upper limit. For example 250 becomes
                    // "250", while 0 or a boxed long is rejected.
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            if ((int)oParam[0] >= 1)
                            {
                                return string.Format("{0}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [Pitch]
                case "[Pitch]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // Pitch allows zero, unlike the size group below, and is zero-padded
                            // to two digits: 5 becomes "05", 99 becomes "99" and 100 is rejected.
                            if ((int)oParam[0] >= 0 && (int)oParam[0] <= 99)
                            {
                                return string.Format("{0:D2}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [ExpandX]
                // [ExpandY]
                // [BarExpand]
                // [NarrowSpace]
                // [WideSpace]
                // [NarrowBar]
                // [WideBar]
                // [ModuleWidth]
                // [ModuleHeight]
                // [CellSizeX]
                // [CellSizeY]
                // [CellSize]
                case "[ExpandX]":
                case "[ExpandY]":
                case "[BarExpand]":
                case "[NarrowSpace]":
                case "[WideSpace]":
                case "[NarrowBar]":
                case "[WideBar]":
                case "[ModuleWidth]":
                case "[ModuleHeight]":
                case "[CellSizeX]":
                case "[CellSizeY]":
                case "[CellSize]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // The expansion and bar-size group must be between 1 and 99 and is
                            // written with two digits, so 3 becomes "03". A value of 0 is rejected
                            // here, although Pitch accepts it.
                            if ((int)oParam[0] >= 1 && (int)oParam[0] <= 99)
                            {
                                return string.Format("{0:D2}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [Version]
                case "[Version]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // Version accepts 0 to 40, written with two digits: 0 becomes "00" and
                            // 40 becomes "40".
                            if ((int)oParam[0] >= 0 && (int)oParam[0] <= 40)
                            {
                                return string.Format("{0:D2}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [Vertical]
                // [Horizontal]
                // [Newline]
                // [InvalidLength]
                case "[Vertical]":
                case "[Horizontal]":
                case "[Newline]":
                case "[InvalidLength]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // The spacing and length group allows 0 and has no upper limit. It
                            // uses plain formatting, so 0 gives "0" and 1200 gives "1200".
                            if ((int)oParam[0] >= 0)
                            {
                                return string.Format("{0}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [CountValue]
                case "[CountValue]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // Math.Abs throws OverflowException for int.MinValue, so that single
                            // input ends in an exception here rather than an empty result.
                            int iCountValue = Math.Abs((int)oParam[0]);
                            // The sign is always written out: 5 gives "+5" and -3 gives "-3". Zero
                            // matches neither branch, falls through to break and returns
                            // string.Empty.
                            if ((int)oParam[0] > 0)
                            {
                                return string.Format("+{0}", iCountValue);
                            }
                            else if ((int)oParam[0] < 0)
                            {
                                return string.Format("-{0}", iCountValue);
                            }
                        }
                    }
                    break;
                // [DecimalHex]
                case "[DecimalHex]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumSequenceBaseType)
                        {
                            // Only the two bases listed in GetDecimalHexValue produce a code. Any
                            // other value of the enum gives an empty string.
                            return this.GetDecimalHexValue((EnumSequenceBaseType)oParam[0]);
                        }
                    }
                    break;
                // [Smoothing]
                case "[Smoothing]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is bool)
                        {
                            // A bool is written as the single character "1" for true or "0" for
                            // false. [Truncate] uses the same convention.
                            return (bool)oParam[0] ? "1" : "0";
                        }
                    }
                    break;
                // [Width]
                // [Height]
                case "[Width]":
                case "[Height]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // Width and height have a lower bound of 24 rather than 1 and are
                            // padded to three digits, so 50 becomes "050" and 23 is rejected.
                            if ((int)oParam[0] >= 24 && (int)oParam[0] <= 999)
                            {
                                return string.Format("{0:D3}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [Decoration]
                case "[Decoration]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumOutlineShape)
                        {
                            return this.GetDecorationValue((EnumOutlineShape)oParam[0]);
                        }
                    }
                    break;

                // [BarHeight]
                // [GraphicWidth]
                // [GraphicHeight]
                case "[BarHeight]":
                case "[GraphicWidth]":
                case "[GraphicHeight]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // This group accepts 1 to 999 with three digits, so 7 becomes "007".
                            if ((int)oParam[0] >= 1 && (int)oParam[0] <= 999)
                            {
                                return string.Format("{0:D3}", (int)oParam[0]);
                            }
                        }
                    }
                    break;

                // [Description]
                case "[Description]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is string)
                        {
                            // An empty string skips the font lookup entirely and ends in
                            // string.Empty.
                            if (!string.IsNullOrEmpty(oParam[0].ToString()))
                            {
                                // Selects the printer's description fonts whose FontBasic.Model
                                // equals the argument and projects each match's Item with "as
                                // PrinterFont", then takes the first element. If the first match's
                                // Item is not a PrinterFont, the result is null even when a later
                                // match would have cast.
                                PrinterFont oPrinterFontTemp = m_oPrinter.PrinterInfo.DescriptionFonts.Where
                                    (
                                        oFont =>
                                            { return oFont.FontBasic.Model == oParam[0].ToString(); }
                                    ).Select
                                    (
                                        oFont =>
                                            { return oFont.Item as PrinterFont; }
                                    ).FirstOrDefault();

                                // Without a matching PrinterFont the case breaks to string.Empty.
                                // Otherwise the font's DescriptionCommand text is returned as it
                                // is.
                                if (oPrinterFontTemp != null)
                                {
                                    return oPrinterFontTemp.DescriptionCommand;
                                }
                            }
                        }
                    }
                    break;
                // [Explanation]
                case "[Explanation]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is string)
                        {
                            // Any string passes through unchanged, including an empty one. This is
                            // the only text case that is not validated.
                            return oParam[0].ToString();
                        }
                    }
                    break;

                // [Code93DataLength]
                case "[Code93DataLength]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is string)
                        {
                            // The length is the byte count from GetByteData, not the character
                            // count, so characters that encode to several bytes count several
                            // times. Lengths of 1 to 99 are written with two digits, for example
                            // 12 bytes gives "12".
                            int iLength = this.GetDataLength((string)oParam[0]);
                            if (iLength >= 1 && iLength <= 99)
                            {
                                return string.Format("{0:D2}", iLength);
                            }
                        }
                    }
                    break;
                // [StartCode]
                case "[StartCode]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumCharSet)
                        {
                            // The CodeA, CodeB and CodeC start sets map to fixed two-character
                            // strings in GetStartCodeValue. An unlisted value gives empty.
                            return this.GetStartCodeValue((EnumCharSet)oParam[0]);
                        }
                    }
                    break;
                // [DescriptionPos]
                case "[DescriptionPos]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumAddCharDescription)
                        {
                            // None, Top and Bottom map to "0", "1" and "2".
                            return this.GetDescriptionPosValue((EnumAddCharDescription)oParam[0]);
                        }
                    }
                    break;

                // [Segment]
                case "[Segment]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            int iSegment = (int)oParam[0];
                            // Only even values from 2 to 22 are accepted. 5 is rejected, 6 becomes
                            // "06" and 24 is rejected.
                            if (iSegment >= 2 && iSegment <= 22 && iSegment % 2 == 0)
                            {
                                return string.Format("{0:D2}", iSegment);
                            }
                        }
                    }
                    break;
                // [SecurityLevel]
                case "[SecurityLevel]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            if ((int)oParam[0] >= 0 && (int)oParam[0] <= 9)
                            {
                                // The range 0 to 9 always fits in one digit, so the D1 format adds
                                // no padding.
                                return string.Format("{0:D1}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [DataCodeword]
                case "[DataCodeword]":
                    if (oParam.Length == 2)
                    {
                        if (oParam[0] is bool && oParam[1] is int)
                        {
                            // The two arguments must be a bool auto flag followed by an int count,
                            // in that order.
                            bool bAutoFlag = (bool)oParam[0];
                            int iDataCodeword = (int)oParam[1];
                            // With the auto flag set, the supplied count is ignored and "00" is
                            // written, even if it is out of range.
                            if (bAutoFlag)
                            {
                                iDataCodeword = 0;
                            }
                            else
                            {
                                // A break inside the nested if exits the switch, not just the if,
                                // so a manual count outside 1 to 30 returns string.Empty. For
                                // example (false, 7) gives "07" and (false, 31) gives empty.
                                if (iDataCodeword < 1 || iDataCodeword > 30)
                                {
                                    break;
                                }
                            }

                            return string.Format("{0:D2}", iDataCodeword);
                        }
                    }
                    break;
                // [MicroPdfDataCodeword]
                case "[MicroPdfDataCodeword]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            if ((int)oParam[0] >= 1 && (int)oParam[0] <= 9)
                            {
                                // MicroPdf codewords accept 1 to 9 and are written as a single
                                // digit.
                                return string.Format("{0:D1}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [SymbolLines]
                case "[SymbolLines]":
                    if (oParam.Length == 2)
                    {
                        if (oParam[0] is bool && oParam[1] is int)
                        {
                            bool bAutoFlag = (bool)oParam[0];
                            int iSymbolLines = (int)oParam[1];
                            // Same pattern as [DataCodeword]: auto writes "00", and a manual value
                            // must be between 3 and 99, so (false, 3) gives "03" and (false, 2)
                            // gives empty.
                            if (bAutoFlag)
                            {
                                iSymbolLines = 0;
                            }
                            else
                            {
                                if (iSymbolLines < 3 || iSymbolLines > 99)
                                {
                                    break;
                                }
                            }

                            return string.Format("{0:D2}", iSymbolLines);
                        }
                    }
                    break;
                // [Truncate]
                case "[Truncate]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is bool)
                        {
                            // true becomes "1" and false becomes "0", as for [Smoothing].
                            return (bool)oParam[0] ? "1" : "0";
                        }
                    }
                    break;
                // [CellNumber]
                // [CellLines]
                // [ErrorCollectionLevel]
                // [MicroQRErrorCollectionLevel]
                #region コマンドオプション
                case "[CellNumber]":
                case "[CellLines]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // Cell number and cell lines allow 0 to 999 with three digits, so 0
                            // becomes "000".
                            if ((int)oParam[0] >= 0 && (int)oParam[0] <= 999)
                            {
                                return string.Format("{0:D3}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                case "[ErrorCollectionLevel]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumErrorCorrectionLevel)
                        {
                            // All four error correction levels of EnumErrorCorrectionLevel produce
                            // a letter.
                            return this.GetErrorCorrectionLevelValue((EnumErrorCorrectionLevel)oParam[0]);
                        }
                    }
                    break;
                case "[MicroQRErrorCollectionLevel]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumMicroQRErrorCorrectionLevel)
                        {
                            // The MicroQR variant has a separate enum with only three levels, so
                            // no "H" can come from this name.
                            return this.GetMicroQRErrorCorrectionLevelValue((EnumMicroQRErrorCorrectionLevel)oParam[0]);
                        }
                    }
                    break;
                #endregion
                // [DataMode]
                // [CipherDataMode]
                case "[DataMode]":
                case "[CipherDataMode]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumInputMode)
                        {
                            // [DataMode] and [CipherDataMode] share one mapping, so the same input
                            // mode always gives the same digit for both names.
                            return this.GetDataModeValue((EnumInputMode)oParam[0]);
                        }
                    }
                    break;
                // [CipherKey]
                case "[CipherKey]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is string)
                        {
                            string sTemp = oParam[0].ToString();
                            // The key must be exactly 16 characters and accepted by
                            // LibString.IsHexString. It is returned unchanged, with its case kept,
                            // and is not padded or trimmed.
                            if (sTemp.Length == 16 && LibString.IsHexString(sTemp))
                            {
                                return sTemp;
                            }
                        }
                    }
                    break;
                // [CipherLength]
                //  [VerticalStart]
                //  [VerticalEnd]
                case "[CipherLength]":
                case "[VerticalStart]":
                case "[VerticalEnd]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // Lengths and vertical positions must be between 1 and 9999 and are
                            // padded to four digits, so 45 becomes "0045".
                            if ((int)oParam[0] >= 1 && (int)oParam[0] <= 9999)
                            {
                                return string.Format("{0:D4}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [Mode]
                case "[Mode]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumMAXICodeMode)
                        {
                            // Only the four modes listed in GetModeValue produce a code. Any other
                            // EnumMAXICodeMode value gives empty.
                            return this.GetModeValue((EnumMAXICodeMode)oParam[0]);
                        }
                    }
                    break;
                // [ServiceClass]
                // [CountryCode]
                case "[ServiceClass]":
                case "[CountryCode]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // Service class and country code accept 1 to 999 and are written with
                            // three digits, so 1 becomes "001".
                            if ((int)oParam[0] >= 1 && (int)oParam[0] <= 999)
                            {
                                return string.Format("{0:D3}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [PostCode]
                case "[PostCode]":
                    if (oParam.Length == 2)
                    {
                        if (oParam[0] is EnumMAXICodeMode && oParam[1] is string)
                        {
                            EnumMAXICodeMode eMAXICodeMode = (EnumMAXICodeMode)oParam[0];
                            string sPostCode = oParam[1].ToString();

                            // The post-code rule depends on the MaxiCode mode. Numeric delivery
                            // accepts up to nine characters that decimal.TryParse can read.
                            // Alphanumeric delivery needs exactly six characters. Every other mode
                            // returns empty.
                            if (eMAXICodeMode == EnumMAXICodeMode.Delivery_Numeric && sPostCode.Length <= 9)
                            {
                                decimal decPostCodeTemp;
                                if (decimal.TryParse(sPostCode, out decPostCodeTemp))
                                {
                                    // The text is re-emitted from the parsed decimal rather than
                                    // copied, so leading zeros are dropped: "001234" becomes
                                    // "1234".
                                    return decPostCodeTemp.ToString();
                                }
                            }
                            else if (eMAXICodeMode == EnumMAXICodeMode.Delivery_AlphaNumeric && sPostCode.Length == 6)
                            {
                                // Six characters are accepted without checking which characters
                                // they are.
                                return sPostCode;
                            }
                        }
                    }
                    break;
                // [DataLength]
                case "[DataLength]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is string)
                        {
                            int iLength;
                            // The byte length is measured in the encoding the command will use.
                            // Shift_JIS, IBM00858 and UTF-8 each have their own counter, and every
                            // other encoding falls back to GetDataLength.
                            if (oEncoding == Encoding.GetEncoding("shift_jis"))
                            {
                                iLength = this.GetDataLengthShiftJIS((string)oParam[0]);
                            }
                            else if (oEncoding == Encoding.GetEncoding("IBM00858"))
                            {
                                iLength = this.GetDataLengthIBM00858((string)oParam[0]);
                            }
                            else if (oEncoding == Encoding.UTF8)
                            {
                                iLength = this.GetDataLengthUTF8((string)oParam[0]);
                            }
                            else
                            {
                                iLength = this.GetDataLength((string)oParam[0]);
                            }

                            // The count must be between 1 and 9999 and is written with four
                            // digits. Empty data, or data for which the converter returns null,
                            // counts as 0 and is rejected. For example 12 bytes gives "0012".
                            if (iLength >= 1 && iLength <= 9999)
                            {
                                return string.Format("{0:D4}", iLength);
                            }
                        }
                    }
                    break;
                // [DataLengthDataMatrix]
                case "[DataLengthDataMatrix]":
                    if (oParam.Length == 2)
                    {
                        if (oParam[0] is string && oParam[1] is int)
                        {
                            // The reported length is the larger of the data's byte count and the
                            // configured length. Data of 5 bytes with a setting of 10 gives
                            // "0010", and the same data with a setting of 3 gives "0005".
                            int iLength = this.GetDataLength((string)oParam[0]);
                            int iLengthSetting = (int)oParam[1];

                            // Because the setting can raise the length, empty data still produces
                            // a value when the setting is at least 1.
                            if (iLengthSetting > iLength)
                            {
                                iLength = iLengthSetting;
                            }

                            if (iLength >= 1 && iLength <= 9999)
                            {
                                return string.Format("{0:D4}", iLength);
                            }
                        }
                    }
                    break;
                // [DataLengthGS1DataMatrix]
                case "[DataLengthGS1DataMatrix]":
                    if (oParam.Length == 2)
                    {
                        if (oParam[0] is string && oParam[1] is int)
                        {
                            // Two bytes are added to the data's byte count before it is compared
                            // with the setting. "ABC" with a setting of 0 gives 3 + 2 = 5, so
                            // "0005".
                            int iLength = this.GetDataLength((string)oParam[0]) + 2;
                            int iLengthSetting = (int)oParam[1];

                            if (iLengthSetting > iLength)
                            {
                                iLength = iLengthSetting;
                            }

                            if (iLength >= 1 && iLength <= 9999)
                            {
                                return string.Format("{0:D4}", iLength);
                            }
                        }
                    }
                    break;
                // [LineWidth]
                // [LineWidthX]
                // [LineWidthY]
                case "[LineWidth]":
                case "[LineWidthX]":
                case "[LineWidthY]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is int)
                        {
                            // Line widths accept 1 to 99 with two digits, so 4 becomes "04".
                            if ((int)oParam[0] >= 1 && (int)oParam[0] <= 99)
                            {
                                return string.Format("{0:D2}", (int)oParam[0]);
                            }
                        }
                    }
                    break;
                // [ArcType]
                case "[ArcType]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumArc)
                        {
                            // Full circle, four quadrants and four semicircles map to "0" through
                            // "8" in GetArcTypeValue.
                            return this.GetArcTypeValue((EnumArc)oParam[0]);
                        }
                    }
                    break;
                // [ArcGrayscale]
                // [TriangleGrayscale]
                case "[ArcGrayscale]":
                case "[TriangleGrayscale]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumPrintColor)
                        {
                            // Arc and triangle fill use the same grayscale mapping.
                            return this.GetGrayscaleValue((EnumPrintColor)oParam[0]);
                        }
                    }
                    break;
                // [HeadBlock]
                case "[HeadBlock]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumHeadBlock)
                        {
                            // None, RightSide and BothSides map to "0", "1" and "2".
                            return this.GetHeadBlockValue((EnumHeadBlock)oParam[0]);
                        }
                    }
                    break;
                // [InletType]
                case "[InletType]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is EnumInletType)
                        {
                            // Only two inlet types produce a code. Any other value gives empty.
                            return this.GetInretTypeValue((EnumInletType)oParam[0]);
                        }
                    }
                    break;
                // [ErrorDisregard]
                case "[ErrorDisregard]":
                    if (oParam.Length == 2)
                    {
                        if (oParam[0] is EnumTagErrorIgnore && oParam[1] is int)
                        {
                            // The count argument only matters when the ignore mode is Number. It
                            // is passed along in every case.
                            return this.GetErrorDisregardValue((EnumTagErrorIgnore)oParam[0], (int)oParam[1]);
                        }
                    }
                    break;
                // [RfidDataLength]
                case "[RfidDataLength]":
                    if (oParam.Length == 1)
                    {
                        if (oParam[0] is string)
                        {
                            // Only a lower bound applies. The byte count is written with no
                            // padding, so 130 bytes gives "130".
                            int iLength = this.GetDataLength((string)oParam[0]);
                            if (iLength >= 1)
                            {
                                return string.Format("{0}", iLength);
                            }
                        }
                    }
                    break;
            }

            // This is the result for an unknown name and for every case that breaks, so callers
            // cannot tell an unknown name from a rejected value.
            return string.Empty;
        }

        // 回転
        private string GetRotateValue(EnumRotation eRotation)
        {
            // Maps the four quarter-turn rotations to the digits "0" to "3". Any other value gives
            // string.Empty.
            switch (eRotation)
            {
                case EnumRotation.Rotation0:
                    return "0";
                case EnumRotation.Rotation90:
                    return "1";
                case EnumRotation.Rotation180:
                    return "2";
                case EnumRotation.Rotation270:
                    return "3";
                default:
                    return string.Empty;
            }
        }

        // 10進16進
        private string GetDecimalHexValue(EnumSequenceBaseType eSequenceBaseType)
        {
            // Base 10 gives "0" and base 16 gives "1". Anything else gives empty.
            switch (eSequenceBaseType)
            {
                case EnumSequenceBaseType.Base10:
                    return "0";
                case EnumSequenceBaseType.Base16:
                    return "1";
                default:
                    return string.Empty;
            }
        }

        // 近傍
        private string GetDecorationValue(EnumOutlineShape eOutlineShape)
        {
            // Ten outline shapes map in order to the digits "0" through "9". Any unlisted value
            // gives empty.
            switch (eOutlineShape)
            {
                case EnumOutlineShape.Standard:
                    return "0";
                case EnumOutlineShape.Reverse:
                    return "1";
                case EnumOutlineShape.Gray1:
                    return "2";
                case EnumOutlineShape.Gray2:
                    return "3";
                case EnumOutlineShape.Gray3:
                    return "4";
                case EnumOutlineShape.Shade:
                    return "5";
                case EnumOutlineShape.Reverse_Shade:
                    return "6";
                case EnumOutlineShape.Mirror:
                    return "7";
                case EnumOutlineShape.Italic:
                    return "8";
                case EnumOutlineShape.Reverse_Shade_Italic:
                    return "9";
                default:
                    return string.Empty;
            }
        }

        // 開始文字種
        private string GetStartCodeValue(EnumCharSet eCharSet)
        {
            // Unlike the other mappers, each start set maps to a two-character string that begins
            // with ">".
            switch (eCharSet)
            {
                case EnumCharSet.CodeA:
                    return ">G";
                case EnumCharSet.CodeB:
                    return ">H";
                case EnumCharSet.CodeC:
                    return ">I";
                default:
                    return string.Empty;
            }
        }

        // 追加文字の配置
        private string GetDescriptionPosValue(EnumAddCharDescription eAddCharDescription)
        {
            switch (eAddCharDescription)
            {
                case EnumAddCharDescription.None:
                    return "0";
                case EnumAddCharDescription.Top:
                    return "1";
                case EnumAddCharDescription.Bottom:
                    return "2";
                default:
                    return string.Empty;
            }
        }

        // 誤り訂正レベル
        private string GetErrorCorrectionLevelValue(EnumErrorCorrectionLevel eErrorCorrectionLevel)
        {
            // Each level maps to the first letter of its name: L_7 gives "L" and H_30 gives "H".
            switch (eErrorCorrectionLevel)
            {
                case EnumErrorCorrectionLevel.L_7:
                    return "L";
                case EnumErrorCorrectionLevel.M_15:
                    return "M";
                case EnumErrorCorrectionLevel.Q_25:
                    return "Q";
                case EnumErrorCorrectionLevel.H_30:
                    return "H";
                default:
                    return string.Empty;
            }
        }

        // 誤り訂正レベル[MicroQRの場合]
        private string GetMicroQRErrorCorrectionLevelValue(EnumMicroQRErrorCorrectionLevel eMicroQRErrorCorrectionLevel)
        {
            // There is no H_30 case here, so only "L", "M" or "Q" can be returned.
            switch (eMicroQRErrorCorrectionLevel)
            {
                case EnumMicroQRErrorCorrectionLevel.L_7:
                    return "L";
                case EnumMicroQRErrorCorrectionLevel.M_15:
                    return "M";
                case EnumMicroQRErrorCorrectionLevel.Q_25:
                    return "Q";
                default:
                    return string.Empty;
            }
        }

        // データモード
        private string GetDataModeValue(EnumInputMode eInputMode)
        {
            // Numeric, AlphaNumeric and Multibyte give "1", "2" and "3". No mode gives "0".
            switch (eInputMode)
            {
                case EnumInputMode.Numeric:
                    return "1";
                case EnumInputMode.AlphaNumeric:
                    return "2";
                case EnumInputMode.Multibyte:
                    return "3";
                default:
                    return string.Empty;
            }
        }

        // モード
        private string GetModeValue(EnumMAXICodeMode eMAXICodeMode)
        {
            // The codes skip values: the two delivery modes give "2" and "3", Standard gives "4"
            // and Reader gives "6". Any other mode gives empty.
            switch (eMAXICodeMode)
            {
                case EnumMAXICodeMode.Delivery_Numeric:
                    return "2";
                case EnumMAXICodeMode.Delivery_AlphaNumeric:
                    return "3";
                case EnumMAXICodeMode.Standard:
                    return "4";
                case EnumMAXICodeMode.Reader:
                    return "6";
                default:
                    return string.Empty;
            }
        }

        // 円弧
        private string GetArcTypeValue(EnumArc eArc)
        {
            switch (eArc)
            {
                case EnumArc.FullCircle:
                    return "0";
                case EnumArc.UpperRightQuadrant:
                    return "1";
                case EnumArc.LowerRightQuadrant:
                    return "2";
                case EnumArc.LowerLeftQuadrant:
                    return "3";
                case EnumArc.UpperLeftQuadrant:
                    return "4";
                case EnumArc.RightSemicircle:
                    return "5";
                case EnumArc.LowerSemicircle:
                    return "6";
                case EnumArc.LeftSemicircle:
                    return "7";
                case EnumArc.UpperSemicircle:
                    return "8";
                default:
                    return string.Empty;
            }
        }

        // 網掛け
        private string GetGrayscaleValue(EnumPrintColor ePrintColor)
        {
            // Black, Reverse and Red all share "0", so this value cannot tell them apart. The
            // three gray levels give "1" to "3".
            switch (ePrintColor)
            {
                case EnumPrintColor.Black:
                case EnumPrintColor.Reverse:
                case EnumPrintColor.Red:
                    return "0";
                case EnumPrintColor.LightGray:
                    return "1";
                case EnumPrintColor.Gray:
                    return "2";
                case EnumPrintColor.DarkGray:
                    return "3";
                default:
                    return string.Empty;
            }
        }

        // ヘッダ調整
        private string GetHeadBlockValue(EnumHeadBlock eHeadBlock)
        {
            // Written as an if chain rather than a switch, but with the same result: three known
            // values give "0" to "2" and anything else gives empty.
            if (eHeadBlock == EnumHeadBlock.None)
            {
                return "0";
            }
            else if (eHeadBlock == EnumHeadBlock.RightSide)
            {
                return "1";
            }
            else if (eHeadBlock == EnumHeadBlock.BothSides)
            {
                return "2";
            }

            return string.Empty;
        }

        // ICタグの種類
        private string GetInretTypeValue(EnumInletType eInletType)
        {
            // I_CODE_SLI gives "2" and TAG_IT_HF_I gives "3". No inlet type produces "0" or "1".
            switch (eInletType)
            {
                case EnumInletType.I_CODE_SLI:
                    return "2";
                case EnumInletType.TAG_IT_HF_I:
                    return "3";
                default:
                    return string.Empty;
            }
        }

        // IDエラー時の無視
        private string GetErrorDisregardValue(EnumTagErrorIgnore eTagErrorIgnore, int TagErrorIgnoreNumber)
        {
            // None gives "0" and AutoRetry gives "1". Both ignore the count.
            switch (eTagErrorIgnore)
            {
                case EnumTagErrorIgnore.None:
                    return "0";
                case EnumTagErrorIgnore.AutoRetry:
                    return "1";
                case EnumTagErrorIgnore.Number:
                    // Only the last decimal digit of the count is kept, so 12 gives "2" and 10
                    // gives "0".
                    return string.Format("{0:D1}", TagErrorIgnoreNumber % 10);
                default:
                    return string.Empty;
            }
        }

        // バイト列取得
        private int GetDataLength(string sData)
        {
            // Counts the bytes produced by GetByteData. A null result is reported as length 0,
            // which the callers' lower-bound checks then reject.
            byte[] bytes = this.GetByteData(sData);
            if (bytes != null)
            {
                return bytes.Length;
            }

            return 0;
        }

        // バイト列取得(UTF8)
        private int GetDataLengthUTF8(string sData)
        {
            // Same counting as GetDataLength, using the UTF-8 conversion. Selected by [DataLength]
            // when the encoding is UTF8.
            byte[] bytes = GetByteDataUTF8(sData);
            if (bytes != null)
            {
                return bytes.Length;
            }

            return 0;
        }

        // バイト列取得(Shift-JIS)
        private int GetDataLengthShiftJIS(string sData)
        {
            // Same counting, using the Shift_JIS conversion, where a double-byte character adds
            // two to the length.
            byte[] bytes = GetByteDataShiftJIS(sData);
            if (bytes != null)
            {
                return bytes.Length;
            }

            return 0;
        }

        // バイト列取得(North America)
        private int GetDataLengthIBM00858(string sData)
        {
            // Same counting, using the IBM00858 conversion. A null conversion result again gives
            // 0.
            byte[] bytes = GetByteDataIBM00858(sData);
            if (bytes != null)
            {
                return bytes.Length;
            }

            return 0;
        }
        /// <summary>
        /// Graphicが図形コマンド変換で出力する場合は"IsGraphicCommandConvert"を返す
        /// </summary>
        private string GetGraphicCommandSubKey()
        {
            // The ML component check runs first, so MLComponentPrintInfo is not read unless
            // IsMLComponent is true.
            if (!this.IsMLComponent)
            {
                return string.Empty;
            }

            // Both conditions must hold for the key to be returned. Otherwise the result is
            // string.Empty, not null.
            if (!this.MLComponentPrintInfo.IsGraphicCommandConvert)
            {
                return string.Empty;
            }

            return "IsGraphicCommandConvert";
        }

        /// <summary>
        /// プリンタフォントから、サブキーを取得する
        /// </summary>
        private string GetPrinterFontSubKey(Font oPrinterFont, 
                                             PrinterFontSettings oPrinterFontSettings)
        {
            // スムージングの適応を考慮する
            var bSmoothing = this.IsActualSmoothing(oPrinterFont, oPrinterFontSettings);
            // The four flags come from the IsActual helpers, which take both the font and the font
            // settings into account. Which flags matter depends on the font type below.
            var bBold = this.IsActualBold(oPrinterFont, oPrinterFontSettings);
            var bVertical = this.IsActualVertical(oPrinterFont, oPrinterFontSettings);
            var bProportional = this.IsActualProportional(oPrinterFont, oPrinterFontSettings);


            // GetSubKeyで漢字スムージングでボールドのサブキーと取得する不具合修正
            if (oPrinterFont.FontBasic.Type == EnumFontTypes.Kanji)
            {
                // Smoothing
                // スムージング
                if ((bSmoothing == true) && (bBold == false) && (bVertical == false))
                {
                    // For Kanji fonts, smoothing, bold and vertical pick one of seven keys, one
                    // for every combination except all three false. That combination falls through
                    // to null, and the proportional flag is ignored.
                    return "Smoothing";
                }
                // Bold
                // ボールド
                else if ((bSmoothing == false) && (bBold == true) && (bVertical == false))
                {
                    return "Bold";
                }
                // Smoothing & Bold
                // スムージング＆ボールド
                else if ((bSmoothing == true) && (bBold == true) && (bVertical == false))
                {
                    return "Smoothing & Bold";
                }
                // Vertical
                // 縦倍角
                else if ((bSmoothing == false) && (bBold == false) && (bVertical == true))
                {
                    return "Vertical";
                }
                // Vertical & Smoothing
                // 縦倍角＆スムージング
                else if ((bSmoothing == true) && (bBold == false) && (bVertical == true))
                {
                    return "Vertical & Smoothing";
                }
                // Vertical & Bold
                // 縦倍角＆ボールド
                else if ((bSmoothing == false) && (bBold == true) && (bVertical == true))
                {
                    return "Vertical & Bold";
                }
                // Vertical & Smoothing & Bold
                // 縦倍角＆スムージング＆ボールド
                else if ((bSmoothing == true) && (bBold == true) && (bVertical == true))
                {
                    return "Vertical & Smoothing & Bold";
                }
            }
            else if(oPrinterFont.FontBasic.Type == EnumFontTypes.Outline)
            {
                // For Outline fonts only the proportional flag is looked at. Smoothing, bold and
                // vertical do not change the result.
                if ((bProportional == true))
                {
                    return "Proportional";
                }
            }
            else if (oPrinterFont.FontBasic.Type == EnumFontTypes.OutlineKanji)
            {
                // For OutlineKanji fonts only the vertical flag gives a key. It returns the same
                // "Vertical" text as the Kanji case.
                if ((bVertical == true))
                {
                    return "Vertical";
                }
            }

            // Returns null, not string.Empty, when no key applies. This covers any other font
            // type, Kanji with no flags set, Outline without proportional and OutlineKanji without
            // vertical.
            return null;
        }

        #endregion
    }
}
