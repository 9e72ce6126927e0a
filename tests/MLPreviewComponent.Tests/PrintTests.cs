/*
 * Drives the print pipeline end to end with layouts built in code. Each test saves label, header,
 * tail or global files into a fresh temporary folder and reloads the layout. The print-file tests
 * then have ComponentControllerBase write the memory-mapped print file from PRN lines and run
 * CreatePrinterCommandProc, whose printer commands are compared as ASCII text. Before each of
 * those runs, the CL4NX entry of the loaded PrinterManager gets its header and footer commands
 * replaced, so the expected labels are built from just those two blocks. The last two tests write
 * the preview data file directly and read it back through PreviewDataParser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;
using TELRIVIA.MLV5;
using TELRIVIA.MLV5.Common.Component;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable.Data;
using Xunit;
using Input = TELRIVIA.MLV5.Common.Input.Data.Input;
using Library = TELRIVIA.MLV5.Common.File.Library;

namespace MLPreviewComponent.Tests
{
    public class PrintTests
    {
        // One record of the preview data file as CreatePrinterCommandProc.CreatePreviewDataFile
        // writes it: the record head, then one field per design object (data, then its colours).
        private static string PreviewRecord(RecordHead oHead, params string[][] oObjects)
        {
            // The first HeaderItemCount slots belong to the record head, and
            // PreviewDataIsReadBackByPageAndLine reads the first object at index 13.
            var oFields = new string[StaticConst.PrintVariableData.HeaderItemCount + oObjects.Length];
            oHead.SetField(oFields);
            for (int i = 0; i < oObjects.Length; i++)
            {
                // Each object's fields are joined into one field first, so a value such as A,"1"
                // is quoted twice and survives the outer split.
                oFields[StaticConst.PrintVariableData.HeaderItemCount + i] = LibString.MakeSeparatorText(oObjects[i], ',', '"', true, true);
            }
            return LibString.MakeSeparatorText(oFields, ',', '"', true, true);
        }

        private static string NewFolder()
        {
            // A random subfolder of the temp path; each test deletes it in finally.
            string sFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(sFolder);
            return sFolder;
        }

        /// <summary>The print file as the component writes it (ComponentControllerBase.CreatePrintFile).</summary>
        private class PrintFileWriter : ComponentControllerBase
        {
            public PrintFileWriter() : base(TELRIVIA.MLPreviewComponent.EnumComponentType.MLPreviewComponent) { }

            public PrinterManager Printers()
            {
                // Exposes the protected loader so the tests can edit a printer of the returned
                // manager and pass both to the processing.
                return this.LoadPrinterManager();
            }

            public MemoryMappedFile Write(MLFile oLayout, string[] sPrnData, bool bHeader)
            {
                // The map starts at one block and goes in by ref, so CreatePrintFile can hand back
                // a different file; the caller must dispose the returned one.
                MemoryMappedFile oFile = MemoryMappedFile.CreateNew(Path.GetRandomFileName(), MemoryMappedStreamController.BlockSize);
                int nTotalQty;
                // A non-zero result fails the test here, and bHeader selects the header-only
                // output type instead of the layout one.
                Assert.Equal(0, this.CreatePrintFile(ref oFile, oLayout, sPrnData, PrnDataTypesBase.Prn, false, bHeader ? OutputTypes.Header : OutputTypes.Layout, out nTotalQty));
                return oFile;
            }
        }

        /// <summary>A text of printer font XM (fixed pitch 2, 2 x 3) at (40, y).</summary>
        private static Text PrinterFontText(int nY, string sPasteText, int nVariableNumber)
        {
            // Pasted text when sPasteText is given, otherwise the variable nVariableNumber; the
            // name only has to differ between Y positions.
            Text oText = new Text("Text" + nY)
            {
                DataType = (sPasteText != null) ? EnumDataType.Paste : EnumDataType.Variable,
                PasteText = sPasteText ?? string.Empty,
                FontType = EnumFontType.Printer,
                FontTypeSettings = new PrinterFontSettings { FontName = "XM", FontWidth = 2, FontHeight = 3, CharPitchType = EnumCharPitchType.Fixed, FixedPitch = 2 },
                X = 40,
                Y = nY,
            };
            oText.VariableNumber.Number = nVariableNumber;
            return oText;
        }

        // The stand-in printer data has no base commands: one header and one footer block.
        private static Printer StandInPrinter(PrinterManager oManager)
        {
            Printer oPrinter = oManager.Printers["CL4NX"];
            // One standard block each; the expected labels show '{' and '}' as STX and ETX, '^' as
            // ESC, and [Qty] replaced by the record's quantity.
            oPrinter.PrinterInfo.HeaderCommands.Command = new[] { new BaseCommand { Standard = true, Block = 1, Command = "{^A" } };
            oPrinter.PrinterInfo.FooterCommands.Command = new[] { new BaseCommand { Standard = true, Block = 1, Command = "^Q[Qty]^Z}" } };
            return oPrinter;
        }

        private static MLFile NewLabel(EnumFileType eFileType)
        {
            MLFile oFile = new MLFile(eFileType);
            // Every label targets CL4NX, so the edited printer entry applies to all of them.
            oFile.DesignSettings.PrinterModel = "CL4NX";
            oFile.DesignSettings.DeviceType = EnumDeviceType.TelriviaPrinter;
            return oFile;
        }

        /// <summary>
        /// Printer commands of a label printer layout (a printer-font text and a Code39 barcode, with a
        /// header and a tail file) from two PRN records: the print file, then CreatePrinterCommandProc
        /// without preview into a command file, which needs no barcode encoder. The header and tail
        /// of the job, and the component's header-only output (print type 1, MultiCut 0, as
        /// OutputHeader asks) go through the sort-cut types Printer and EjectDefault.
        /// </summary>
        [Fact]
        public void PrinterCommandsAreBuiltFromLayoutAndPrnData()
        {
            string sFolder = NewFolder();
            try
            {
                string sError;
                // Header and tail are separate HeadTail files saved beside the layout, each a
                // pasted text of its own name at Y 8, so the two can be told apart in the output.
                foreach (string sName in new[] { "HEAD", "TAIL" })
                {
                    MLFile oHeadTail = NewLabel(EnumFileType.HeadTail);
                    oHeadTail.DesignSettings.FrontSettings.DesignObjects.Add(PrinterFontText(8, sName, 0));
                    Assert.True(Library.SaveMLFile(Path.Combine(sFolder, sName + ".mlhtlx"), oHeadTail, out sError), sError);
                }
                MLFile oLayout = NewLabel(EnumFileType.Layout);
                oLayout.DesignSettings.SheetSettings.SheetWidth = 100;
                oLayout.DesignSettings.SheetSettings.SheetHeight = 50;
                // The bad-bitmap check renders with WPF.
                oLayout.InputSettings.PrintOperationSettings.OtherSettings.IsDetectBadBitmap = false;
                oLayout.InputSettings.PrintOperationSettings.PrintSettings.SortingMarkCutType = EnumSortingMarkCutType.Printer;
                var oHeaderTail = oLayout.InputSettings.PrintOperationSettings.HeaderTailSettings;
                oHeaderTail.HasHeaderOutput = true;
                // Given as bare names; the expected output shows that both files are found next to
                // the layout.
                oHeaderTail.HeaderFileName = "HEAD.mlhtlx";
                oHeaderTail.HasTailOutput = true;
                oHeaderTail.TailFileName = "TAIL.mlhtlx";
                // Qty (length 6) is the print-number input, so its value becomes the label
                // quantity; Item has length 8, which is why APPLE is printed padded to 8; Code (6)
                // feeds the barcode.
                string[] sNames = { "Qty", "Item", "Code" };
                for (int i = 0; i < sNames.Length; i++)
                {
                    VariableItem oVariable = new VariableItem(EnumVariableType.Input) { Name = sNames[i], Length = (i == 1) ? 8 : 6 };
                    oVariable.Number.Number = i + 1;
                    oLayout.Variables.Add(oVariable);
                    Input oInput = new Input { ObjectID = "Input" + (i + 1), Name = sNames[i], IsPrintNumber = (i == 0), InputOrder = i + 1 };
                    oInput.VariableNumber.Number = i + 1;
                    oLayout.InputSettings.InputObjects.Add(oInput);
                }
                // The text at Y 16 prints variable 2, Item.
                oLayout.DesignSettings.FrontSettings.DesignObjects.Add(PrinterFontText(16, null, 2));
                // Magnification 2 and BarHeight 80 come out as '02' and '080' after ^B1 in the
                // expected barcode command.
                Barcode oBarcode = new Barcode { Name = "Code", BarcodeType = EnumSymbolTypes.Code39, BarRatio = EnumBarRatio.Narrow1_Wide3, DataType = EnumDataType.Variable, Magnification = 2, BarHeight = 80, X = 40, Y = 100 };
                oBarcode.VariableNumber.Number = 3;
                oLayout.DesignSettings.FrontSettings.DesignObjects.Add(oBarcode);
                string sLayout = Path.Combine(sFolder, "label.mllayx");
                // The processing then runs on the layout as read back from disk, not on the
                // objects built here.
                Assert.True(Library.SaveMLFile(sLayout, oLayout, out sError), sError);
                oLayout = Library.LoadMLFile(sLayout, out sError);

                // Print file: page, line, quantity, "False", then the PRN fields in input order.
                var oWriter = new PrintFileWriter();
                // Each PRN line splits on spaces into Qty, Item and Code, in input order.
                string[] sPrnData = { "2 APPLE 123456", "1 PEAR 654321" };
                var oLines = new List<string[]>();
                using (MemoryMappedFile oPrintFile = oWriter.Write(oLayout, sPrnData, false))
                using (MemoryMappedViewStream oStream = oPrintFile.CreateViewStream())
                {
                    while (!MemoryMappedStreamController.EndOfData(oStream))
                    {
                        oLines.Add(MemoryMappedStreamController.ReadFields(oStream));
                    }
                }
                Assert.Equal(new[] { "1", "0", "2", "False", "2", "APPLE", "123456" }, oLines[0]);
                Assert.Equal(new[] { "1", "0", "1", "False", "1", "PEAR", "654321" }, oLines[1]);
                // One print-file record per PRN line, with the first input's quantity copied into
                // the third field.
                Assert.Equal(2, oLines.Count);

                PrinterManager oManager = oWriter.Printers();
                Printer oPrinter = StandInPrinter(oManager);

                DateTime dtNow = DateTime.Now;
                CreatePrinterCommandProc oProc;
                // A fresh print file, since the first was disposed after being read.
                using (MemoryMappedFile oPrintFile = oWriter.Write(oLayout, sPrnData, false))
                {
                    // Preview is off and no cache is passed; the third test differs only by
                    // passing a cache in the same position.
                    oProc = new CreatePrinterCommandProc(null, sLayout, oLayout, string.Empty, null, oPrintFile, dtNow, dtNow, "CL4NX", oManager, oPrinter,
                        false, string.Empty, false, null, true, true, null, false, false, false, false, 0, 0, null, null, true);
                    // The component's layout output with the header and tail on.
                    oProc.MLComponentPrintInfo = new MLComponentPrintInfo(0, 0, string.Empty, string.Empty, string.Empty, 0, 0, 0, false, false, true, 0,
                        string.Empty, 0, string.Empty, 0, null, string.Empty, false, false, false, null, null, null);
                    Assert.Equal(EnumResult.OK, oProc.Run());
                }
                // Nothing needed correcting; the commands land in
                // MLComponentPrintInfo.CommandInfos, one entry per label.
                Assert.Empty(oProc.PrintErrorCorection);

                // One label a record; header (Job timing) before the first, tail after the last, once
                // each. Text "XM": &Locate& ^%[Rotate]^V[Vertical]^H[Horizontal], &PitchEtx& ^P[Pitch]
                // ^L[ExpandX][ExpandY], ^XM[Data] with the data padded to the variable's length.
                // Barcode "Code39" 1:3: &Locate& ^B1 &Barcode& [BarExpand][BarHeight] [Data].
                Func<int, string, string> Text = (nY, sData) => "\u001b%0\u001bV" + nY + "\u001bH40\u001bP02\u001bL0203\u001bXM" + sData;
                // The header block opens each label and the footer closes it with the quantity: 2
                // for APPLE, and 1 for PEAR, the header and the tail.
                Func<string, int, string> Label = (sBody, nQty) => "\u0002\u001bA" + sBody + "\u001bQ" + nQty + "\u001bZ\u0003";
                string sCode39 = "\u001b%0\u001bV100\u001bH40\u001bB102080";
                // Four entries in order: the header label, the two records, then the tail label.
                Assert.Equal(
                    new[] { Label(Text(8, "HEAD"), 1), Label(Text(16, "APPLE   ") + sCode39 + "123456", 2), Label(Text(16, "PEAR    ") + sCode39 + "654321", 1), Label(Text(8, "TAIL"), 1) },
                    oProc.MLComponentPrintInfo.CommandInfos.Select(oInfo => Encoding.ASCII.GetString(oInfo.GetBytes())));

                // The component's header-only output: the header label alone, commands kept in the
                // print info.
                using (MemoryMappedFile oPrintFile = oWriter.Write(oLayout, sPrnData, true))
                {
                    oProc = new CreatePrinterCommandProc(null, sLayout, oLayout, string.Empty, null, oPrintFile, dtNow, dtNow, "CL4NX", oManager, oPrinter,
                        false, string.Empty, false, null, true, true, null, false, false, false, false, 0, 0, null, null, true);
                    // The first argument 1 and the eleventh argument false differ from the layout
                    // run above.
                    oProc.MLComponentPrintInfo = new MLComponentPrintInfo(1, 0, string.Empty, string.Empty, string.Empty, 0, 0, 0, false, false, false, 0,
                        string.Empty, 0, string.Empty, 0, null, string.Empty, false, false, false, null, null, null);
                    Assert.Equal(EnumResult.OK, oProc.Run());
                }
                // Exactly one entry is kept, and its body holds only the text commands, without
                // the STX ESC A opening block.
                MLComponentCommandInfo oCommand = Assert.Single(oProc.MLComponentPrintInfo.CommandInfos);
                Assert.Equal(Text(8, "HEAD"), Encoding.ASCII.GetString(oCommand.BodyCommand.SelectMany(oBytes => oBytes).ToArray()));
                Assert.Equal("\u001bQ1\u001bZ\u0003", Encoding.ASCII.GetString(oCommand.FooterCommand.Single()));
            }
            finally
            {
                // The recursive delete removes the saved files even when an assertion has failed.
                Directory.Delete(sFolder, true);
            }
        }

        /// <summary>
        /// A rectangle with different top/bottom and left/right border widths, and a parent
        /// variable whose first child takes a shorter input: ^FW gets the top/bottom width first,
        /// and the child is padded to its own length inside the parent.
        /// </summary>
        [Fact]
        public void RectangleWidthsAndChildDataArePrintedInPlace()
        {
            string sFolder = NewFolder();
            try
            {
                string sError;
                MLFile oLayout = NewLabel(EnumFileType.Layout);
                oLayout.DesignSettings.SheetSettings.SheetWidth = 100;
                oLayout.DesignSettings.SheetSettings.SheetHeight = 50;
                oLayout.InputSettings.PrintOperationSettings.OtherSettings.IsDetectBadBitmap = false;
                string[] sNames = { "Qty", "Item" };
                for (int i = 0; i < sNames.Length; i++)
                {
                    VariableItem oVariable = new VariableItem(EnumVariableType.Input) { Name = sNames[i], Length = 4 };
                    oVariable.Number.Number = i + 1;
                    oLayout.Variables.Add(oVariable);
                    Input oInput = new Input { ObjectID = "Input" + (i + 1), Name = sNames[i], IsPrintNumber = (i == 0), InputOrder = i + 1 };
                    oInput.VariableNumber.Number = i + 1;
                    oLayout.InputSettings.InputObjects.Add(oInput);
                }
                // Parent "ABCDEFGH" = Child1 (6, from Item) + Child2 (2).
                VariableItem oParent = new VariableItem(EnumVariableType.Fix) { Name = "Parent", Length = 8 };
                oParent.FixSettings.FixedData = "ABCDEFGH";
                oParent.Number.Number = 3;
                // Child1 is number 3-1 and takes its data from variable 2 (Item) through
                // OriginalVariableNumber; it has no fixed data of its own.
                VariableItem oChild = new VariableItem(EnumVariableType.Fix) { Name = "Child1", Length = 6, OriginalVariableNumber = new VariableNumber { Number = 2 } };
                oChild.Number.Number = 3;
                oChild.Number.Child = 1;
                // Child2 is number 3-2 with the fixed data 'GH'.
                VariableItem oRest = new VariableItem(EnumVariableType.Fix) { Name = "Child2", Length = 2 };
                oRest.FixSettings.FixedData = "GH";
                oRest.Number.Number = 3;
                oRest.Number.Child = 2;
                foreach (VariableItem oVariable in new[] { oParent, oChild, oRest })
                {
                    oLayout.Variables.Add(oVariable);
                }
                // The text prints variable 3, the parent.
                oLayout.DesignSettings.FrontSettings.DesignObjects.Add(PrinterFontText(16, null, 3));
                // BorderThicknessV 3 and BorderThicknessH 2 come out as 03 and then 02 after ^FW,
                // followed by V50 and H100 for the height and width.
                oLayout.DesignSettings.FrontSettings.DesignObjects.Add(new Rectangle { X = 40, Y = 40, Width = 100, Height = 50, BorderThicknessV = 3, BorderThicknessH = 2 });
                string sLayout = Path.Combine(sFolder, "label.mllayx");
                Assert.True(Library.SaveMLFile(sLayout, oLayout, out sError), sError);
                oLayout = Library.LoadMLFile(sLayout, out sError);

                var oWriter = new PrintFileWriter();
                PrinterManager oManager = oWriter.Printers();
                Printer oPrinter = StandInPrinter(oManager);
                DateTime dtNow = DateTime.Now;
                CreatePrinterCommandProc oProc;
                // '1 PEAR' gives quantity 1, and 'PEAR' fills Item's four characters exactly.
                using (MemoryMappedFile oPrintFile = oWriter.Write(oLayout, new[] { "1 PEAR" }, false))
                {
                    oProc = new CreatePrinterCommandProc(null, sLayout, oLayout, string.Empty, null, oPrintFile, dtNow, dtNow, "CL4NX", oManager, oPrinter,
                        false, string.Empty, false, null, true, true, null, false, false, false, false, 0, 0, null, null, true);
                    oProc.MLComponentPrintInfo = new MLComponentPrintInfo(0, 0, string.Empty, string.Empty, string.Empty, 0, 0, 0, false, false, false, 0,
                        string.Empty, 0, string.Empty, 0, null, string.Empty, false, false, false, null, null, null);
                    Assert.Equal(EnumResult.OK, oProc.Run());
                }
                Assert.Empty(oProc.PrintErrorCorection);
                // One record gives one label.
                string sLabel = Encoding.ASCII.GetString(Assert.Single(oProc.MLComponentPrintInfo.CommandInfos).GetBytes());
                // The parent prints as Child1 (the item padded to 6) then Child2; the rectangle's
                // ^FW takes the top/bottom width, then the left/right width.
                Assert.Equal("\u0002\u001bA\u001b%0\u001bV16\u001bH40\u001bP02\u001bL0203\u001bXMPEAR  GH"
                    + "\u001b%0\u001bV40\u001bH40\u001bFW0302V50H100\u001bQ1\u001bZ\u0003", sLabel);
            }
            finally
            {
                Directory.Delete(sFolder, true);
            }
        }

        /// <summary>
        /// A preset-data job without global sequence sharing re-parses its own copy of the cached
        /// global file from the start of its stream; the shared cache entry keeps the shared MLFile.
        /// </summary>
        [Fact]
        public void PresetDataJobKeepsTheSharedGlobalFileInTheCache()
        {
            string sFolder = NewFolder();
            try
            {
                string sError;
                MLFile oGlobal = new MLFile(EnumFileType.Global);
                // The global file holds one fixed variable, G = 'GLOB', numbered 1.
                VariableItem oFix = new VariableItem(EnumVariableType.Fix) { Name = "G", Length = 4 };
                oFix.FixSettings.FixedData = "GLOB";
                oFix.Number.Number = 1;
                oGlobal.Variables.Add(oFix);
                string sGlobal = Path.Combine(sFolder, "global.mlglex");
                Assert.True(Library.SaveMLFile(sGlobal, oGlobal, out sError), sError);

                MLFile oLayout = NewLabel(EnumFileType.Layout);
                oLayout.DesignSettings.GlobalInformationFile = sGlobal;
                oLayout.DesignSettings.SheetSettings.SheetWidth = 100;
                oLayout.DesignSettings.SheetSettings.SheetHeight = 50;
                oLayout.InputSettings.PrintOperationSettings.OtherSettings.IsDetectBadBitmap = false;
                VariableItem oQty = new VariableItem(EnumVariableType.Input) { Name = "Qty", Length = 4 };
                oQty.Number.Number = 1;
                oLayout.Variables.Add(oQty);
                Input oInput = new Input { ObjectID = "Input1", Name = "Qty", IsPrintNumber = true, InputOrder = 1 };
                oInput.VariableNumber.Number = 1;
                oLayout.InputSettings.InputObjects.Add(oInput);
                Text oText = PrinterFontText(16, null, 1);
                // The text refers to variable 1 of the global information; HasGlobalObject
                // confirms that the reloaded layout sees it.
                oText.VariableReference = TELRIVIA.MLV5.Common.Variable.EnumVariableReference.Global;
                oLayout.DesignSettings.FrontSettings.DesignObjects.Add(oText);
                string sLayout = Path.Combine(sFolder, "label.mllayx");
                Assert.True(Library.SaveMLFile(sLayout, oLayout, out sError), sError);
                oLayout = Library.LoadMLFile(sLayout, out sError);
                Assert.True(oLayout.HasGlobalObject());

                var oWriter = new PrintFileWriter();
                PrinterManager oManager = oWriter.Printers();
                Printer oPrinter = StandInPrinter(oManager);
                DateTime dtNow = DateTime.Now;
                // The global file is opened for reference and stays open for the whole run, since
                // the cache entry holds this stream.
                using (FileStream oStream = Library.OpenMLFile(sGlobal, TELRIVIA.MLV5.Common.File.EnumOpenMode.Refer, out sError))
                using (MemoryMappedFile oPrintFile = oWriter.Write(oLayout, new[] { "1" }, false))
                {
                    // The shared copy is loaded through the cached stream, as the job that cached it does.
                    MLFile oShared = Library.LoadMLFile(oStream, out sError);
                    // One cache entry: the path, the MLFile loaded from the stream, and the open
                    // stream itself.
                    var oCache = new ArrayOfMLFileInfo { new MLFileInfo(sGlobal, oShared, oStream) };
                    var oProc = new CreatePrinterCommandProc(null, sLayout, oLayout, string.Empty, null, oPrintFile, dtNow, dtNow, "CL4NX", oManager, oPrinter,
                        false, string.Empty, false, null, true, true, oCache, false, false, false, false, 0, 0, null, null, true);
                    oProc.MLComponentPrintInfo = new MLComponentPrintInfo(0, 0, string.Empty, string.Empty, string.Empty, 0, 0, 0, false, false, false, 0,
                        string.Empty, 0, string.Empty, 0, null, string.Empty, false, false, false, null, null, null);
                    // A single empty preset entry with the layout's own multiple settings turns
                    // this into a preset-data job.
                    oProc.PrintPresetData = new PrintPresetData(new List<string> { string.Empty }, oLayout.DesignSettings.MultipleSettings, false);
                    Assert.Equal(EnumResult.OK, oProc.Run());
                    // The same instance, not just an equal one: the job must leave the cached
                    // MLFile in place.
                    Assert.Same(oShared, oCache[0].MLFile);
                }
            }
            finally
            {
                Directory.Delete(sFolder, true);
            }
        }

        [Fact]
        public void PreviewDataIsReadBackByPageAndLine()
        {
            string sFolder = NewFolder();
            try
            {
                string sLayout = Path.Combine(sFolder, "a.mllayx");
                string sTemp = Path.Combine(sFolder, "tmp1");
                var oInfo = new PreviewDataFileInfo(sFolder);
                // Maps the layout path to a temp file path, which GetTempFilePath reads back at
                // the end.
                oInfo.AddTempMLFileInfo(EnumFileType.Layout, sLayout, sTemp, sLayout, "Shift_JIS", null);
                Assert.True(oInfo.ContainsTempMLFileInfo(sLayout));

                // Record 1 twice (two lines of one page), record 2 (next page), and record 3 as two
                // multiple-label sheets that make one line.
                var oLines = new List<string>
                {
                    PreviewRecord(new RecordHead(1) { PrintQty = 2, LayoutFilePath = sLayout }, new[] { "A,\"1\"", "", "", "" }, new[] { "4901234567894" }),
                    PreviewRecord(new RecordHead(1) { PrintQty = 2, LayoutFilePath = sLayout }, new[] { "B", "", "", "" }, new[] { "4901234567894" }),
                    PreviewRecord(new RecordHead(2) { PrintQty = 1, CutType = 1, LayoutFilePath = sLayout }, new[] { "C", "", "", "" }, new[] { "123" }),
                    PreviewRecord(new RecordHead(3) { IsMultiSetting = true, MultiSheetNumber = 1, LayoutFilePath = sLayout }, new[] { "D", "", "", "" }, new[] { "1" }),
                    PreviewRecord(new RecordHead(3) { IsMultiSetting = true, MultiSheetNumber = 2, LayoutFilePath = sLayout }, new[] { "E", "", "", "" }, new[] { "2" }),
                };
                // Written as UTF-8 lines under the file name the parser looks for in the folder.
                System.IO.File.WriteAllLines(Path.Combine(sFolder, StaticConst.PreviewData.FileName), oLines, System.Text.Encoding.UTF8);

                var oParser = new PreviewDataParser(oInfo, null);
                Assert.True(oParser.Parse());
                // Four lines: two for record 1 on page 1, one for record 2 on page 2, and one for
                // the two sheets of record 3 on page 3.
                Assert.Equal(4, oParser.MaxCount);
                Assert.Equal(3, oParser.MaxPage);
                // The parser starts at the first line of the first page, so there is no previous
                // detail.
                Assert.False(oParser.CanMovePrevDetail);

                List<string[]> oData = oParser.GetPreviewData();
                // RecordHead is rebuilt from the parsed fields and returns the values that were
                // set when writing.
                var oHead = new RecordHead(oData[0]);
                Assert.Equal(1, oHead.RecordNum);
                Assert.Equal(2, oHead.PrintQty);
                Assert.Equal(sLayout, oHead.LayoutFilePath);
                Assert.False(oHead.IsMultiSetting);
                string[] oText;
                // The object field keeps its inner quoting, and splitting it again restores the
                // comma and quotes of A,"1".
                Assert.True(LibString.AnalyzeDelimitedText(oData[0][13], ',', '"', true, false, out oText));
                Assert.Equal(new[] { "A,\"1\"", "", "", "" }, oText);
                // A one-field object also comes back still quoted.
                Assert.Equal("\"4901234567894\"", oData[0][14]);

                // The next detail is the second line of the same page.
                Assert.True(oParser.MoveNextDetail());
                Assert.Equal(1, oParser.Page);
                Assert.Equal("\"B\",\"\",\"\",\"\"", oParser.GetPreviewData()[0][13]);

                Assert.True(oParser.MoveNextPage());
                Assert.Equal(2, oParser.Page);
                oHead = new RecordHead(oParser.GetPreviewData()[0]);
                Assert.Equal(2, oHead.RecordNum);
                // CutType 1, set on record 2, survives the round trip.
                Assert.Equal(1, oHead.CutType);

                Assert.True(oParser.MoveLast());
                Assert.Equal(3, oParser.Page);
                oData = oParser.GetPreviewData();
                // Both multi-sheet records of record 3 come back together as one line, and being
                // the last line, it has no next detail.
                Assert.Equal(2, oData.Count);
                Assert.Equal(2, new RecordHead(oData[1]).MultiSheetNumber);
                Assert.True(new RecordHead(oData[1]).IsMultiSetting);
                Assert.False(oParser.CanMoveNextDetail);

                Assert.Equal(sTemp, oParser.GetTempFilePath(sLayout).TempFilePath);
                // An unknown path gives null instead of throwing.
                Assert.Null(oParser.GetTempFilePath(Path.Combine(sFolder, "other.mllayx")));
            }
            finally
            {
                Directory.Delete(sFolder, true);
            }
        }

        [Fact]
        public void PreviewDataWithAShortRecordIsNotParsed()
        {
            string sFolder = NewFolder();
            try
            {
                string sLayout = Path.Combine(sFolder, "a.mllayx");
                // The second line has far fewer fields than the first record's head, and that one
                // short record makes the whole parse fail.
                System.IO.File.WriteAllLines(Path.Combine(sFolder, StaticConst.PreviewData.FileName), new[]
                {
                    PreviewRecord(new RecordHead(1) { PrintQty = 1, LayoutFilePath = sLayout }, new[] { "A" }),
                    "\"2\",\"1\",\"0\",\"0\"",
                }, System.Text.Encoding.UTF8);

                var oParser = new PreviewDataParser(new PreviewDataFileInfo(sFolder), null);
                Assert.False(oParser.Parse());
            }
            finally
            {
                Directory.Delete(sFolder, true);
            }
        }
    }
}
