/*
 * Tests that a layout's design data comes back unchanged from the layout file, and the arithmetic
 * the design settings and the design library do. Multiple builds one shared multiple-label setup:
 * a 2 x 3 grid of 300 x 100 labels with 10-dot gaps. Each test changes that setup for its own
 * case. SaveAndLoad writes a layout to a temporary file, reads it back and deletes the file, so
 * each round-trip check sees only what the file format keeps. The remaining tests call
 * MultipleSettings, PrintDetailSettings, the design objects' ExchangeDpm and the Library helpers
 * directly, with the expected numbers worked out in the comments.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELRIVIA.MLV5;
using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Printer;
using Xunit;
using DesignLibrary = TELRIVIA.MLV5.Common.Design.Library;
using FileLibrary = TELRIVIA.MLV5.Common.File.Library;

namespace MLPreviewComponent.Tests
{
    /// <summary>
    /// Needs no setup or teardown, because SaveAndLoad deletes its temporary file itself.
    /// </summary>
    public class DesignDataTests
    {
        /// <summary>
        /// Tests that use a different arrangement or count change the returned object after this
        /// call, so the defaults here stay the same for every test.
        /// </summary>
        private static MultipleSettings Multiple(EnumArrangement eArrangement)
        {
            // Expected values in the tests below come from these numbers: a 300 x 100 sheet, 2
            // across, 3 down, and 10 for both gaps.
            return new MultipleSettings
            {
                IsMultiple = true, Arrangement = eArrangement, Orientation = EnumOrientation.Vertical,
                HorizontalNumber = 2, VerticalNumber = 3, SheetWidth = 300, SheetHeight = 100, GapWidth = 10, GapHeight = 10
            };
        }

        /// <summary>Saves and loads a layout as the program does (File.Library, the *.mllayx XML).</summary>
        private static MLFile SaveAndLoad(MLFile oLayout)
        {
            // A random file name per call keeps tests that run at the same time from writing to
            // the same file.
            string sPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".mllayx");
            try
            {
                string sError;
                Assert.True(FileLibrary.SaveMLFile(sPath, oLayout, out sError), sError);
                // The file is read back by the program's own loader, so anything the XML does not
                // keep shows up as a failed check below.
                MLFile oLoaded = FileLibrary.LoadMLFile(sPath, out sError);
                Assert.True(oLoaded != null, sError);
                return oLoaded;
            }
            finally
            {
                // The finally block deletes the file even when an assertion above throws, and it
                // runs after oLoaded has been taken as the return value.
                System.IO.File.Delete(sPath);
            }
        }

        [Fact]
        public void LayoutWithDesignObjectsKeepsItsValuesThroughTheLayoutFile()
        {
            var oLayout = new MLFile(EnumFileType.Layout);
            DesignSettings oDesign = oLayout.DesignSettings;
            oDesign.PrinterModel = "CL4NX";
            oDesign.PrinterDpm = 12;
            oDesign.SheetSettings.SheetWidth = 50.5m;
            oDesign.MultipleSettings = Multiple(EnumArrangement.Number);
            // ImageData is a byte array, so the read-back check compares it element by element
            // rather than by reference.
            oDesign.PrintDetailSettings = new PrintDetailSettings { MarginLeft = 2.5m, LabelGapV = 24, SheetDirection = EnumSheetDirection.Backward,
                PrinterKanjiCode = EnumPrinterKanjiCode.JIS, HasDepth = true, Depth = "3", ImageData = new byte[] { 1, 2, 3 } };
            oDesign.FrontDisplaySettings.ItemSettings.ShowGrid(16, 8);
            oDesign.FrontDisplaySettings.ItemSettings.OutsidePalleteVisibility = EnumOutsidePaletteVisibility.Collapsed;

            // Printer font settings are stored as a separate settings object, so the test also
            // checks that their runtime type survives loading.
            var oText = new Text("Text1") { X = 10, Y = 20, Rotation = EnumRotation.Rotation90, PasteText = "ABC", FontType = EnumFontType.Printer,
                FontTypeSettings = new PrinterFontSettings { FontName = "U", FontWidth = 2, FontHeight = 3, IsBold = true, OutlineShape = EnumOutlineShape.Shade } };
            var oBarcode = new Barcode { Name = "Barcode1", BarcodeType = EnumSymbolTypes.Code128, DataType = EnumDataType.Variable,
                BarHeight = 80, NarrowBar = 2, CharSet = EnumCharSet.CodeB, AddCharDescription = EnumAddCharDescription.Bottom };
            // Number 2 is read back below as part of the barcode's values.
            oBarcode.VariableNumber.Number = 2;
            var oLine = new Line { Name = "Line1", X = 5, Y = 6, Direction = EnumDirection.Horizontal, LineLength = 100, StrokeThickness = 3,
                LineType = EnumLineType.Dot, LineColor = new ObjectColorSettings { ColorSerialize = new MLColor { A = 255, R = 255 }, IsVariable = true } };
            var oRectangle = new Rectangle { Name = "Rectangle1", Width = 40, Height = 30, BorderThicknessV = 2, BorderThicknessH = 4, IsBackground = true };
            var oCircle = new Circle { Name = "Circle1", Width = 50, Height = 50, Arc = EnumArc.LowerLeftQuadrant, BorderThickness = 3, IsBackground = true };
            var oQr = new TwoDimensionCode { Name = "QR1", TwoDimensionCodeType = EnumSymbolTypes.QrCode_Model2,
                TwoDimensionCodeSettings = new QRModelTwoSettings { Version = EnumVersion.V5, InputMode = EnumInputMode.Binary, DataEncoding = EnumDataEncoding.UTF8 } };
            // A second TwoDimensionCode with other settings shows that the loader restores each
            // object's own settings type.
            var oMatrix = new TwoDimensionCode { Name = "DM1", TwoDimensionCodeSettings = new GS1DataMatrixSettings { CellSizeH = 4, CellParLine = 24, AutoNullCount = 2 } };
            foreach (DesignObject oObject in new DesignObject[] { oText, oBarcode, oLine, oRectangle, oCircle, oQr, oMatrix })
            {
                oDesign.FrontSettings.DesignObjects.Add(oObject);
            }
            // CreateGroup returns the new group's id, which is compared with the GroupID read back
            // from the file.
            int nGroupId = oDesign.FrontSettings.DesignGroups.CreateGroup(new ArrayOfDesignItem { "Text1", "Barcode1" });

            DesignSettings oLoaded = SaveAndLoad(oLayout).DesignSettings;
            // Assert.Equal on object arrays compares the boxed values, so 12d must be a double to
            // match PrinterDpm; a boxed int 12 would not be equal.
            Assert.Equal(new object[] { "CL4NX", 12d, 50.5m }, new object[] { oLoaded.PrinterModel, oLoaded.PrinterDpm, oLoaded.SheetSettings.SheetWidth });
            DisplayItemSettings oItems = oLoaded.FrontDisplaySettings.ItemSettings;
            // After loading, the grid turned on by ShowGrid reads back as visible, with 16 for
            // both intervals.
            Assert.Equal(new object[] { true, 16, 16, EnumOutsidePaletteVisibility.Collapsed },
                new object[] { oItems.GridVisibility, oItems.GridIntervalHorizontal, oItems.GridIntervalVertical, oItems.OutsidePalleteVisibility });
            MultipleSettings oMultiple = oLoaded.MultipleSettings;
            // GapWidth is left out of this list, and only GapHeight is compared.
            Assert.Equal(new object[] { true, EnumArrangement.Number, EnumOrientation.Vertical, 2, 3, 300, 100, 10 },
                new object[] { oMultiple.IsMultiple, oMultiple.Arrangement, oMultiple.Orientation, oMultiple.HorizontalNumber,
                    oMultiple.VerticalNumber, oMultiple.SheetWidth, oMultiple.SheetHeight, oMultiple.GapHeight });
            PrintDetailSettings oDetail = oLoaded.PrintDetailSettings;
            // The expected DepthRange "A" is not set on the saved settings, so this checks the
            // value the loaded settings report on their own.
            Assert.Equal(new object[] { 2.5m, 24, EnumSheetDirection.Backward, EnumPrinterKanjiCode.JIS, true, "3", "A" },
                new object[] { oDetail.MarginLeft, oDetail.LabelGapV, oDetail.SheetDirection, oDetail.PrinterKanjiCode,
                    oDetail.HasDepth, oDetail.Depth, oDetail.DepthRange });
            Assert.Equal(new byte[] { 1, 2, 3 }, oDetail.ImageData);
            // Assert.Single also fails if loading makes a second group.
            DesignGroupItem oGroup = Assert.Single(oLoaded.FrontSettings.DesignGroups);
            Assert.Equal(nGroupId, oGroup.GroupID);
            Assert.Equal(new[] { "Text1", "Barcode1" }, oGroup.Items);

            // Loading also keeps the design as loaded (LayoutDesignSettings), a clone that keeps each object's type and values.
            DesignSettings oClone = oLoaded.LayoutDesignSettings;
            // The same checks run on the loaded objects and on their clone, so a value lost by
            // either path fails here.
            foreach (ArrayOfDesignObject oObjects in new[] { oLoaded.FrontSettings.DesignObjects, oClone.FrontSettings.DesignObjects })
            {
                Assert.Equal(new[] { typeof(Text), typeof(Barcode), typeof(Line), typeof(Rectangle), typeof(Circle), typeof(TwoDimensionCode), typeof(TwoDimensionCode) },
                    oObjects.Select(o => o.GetType()));
                var oText2 = (Text)oObjects[0];
                var oFont = Assert.IsType<PrinterFontSettings>(oText2.FontTypeSettings);
                // FontName is read from the Text itself, while width, height, bold and outline are
                // read from the font settings object.
                Assert.Equal(new object[] { "Text1", 10, 20, EnumRotation.Rotation90, "ABC", EnumFontType.Printer, "U", 2, 3, true, EnumOutlineShape.Shade },
                    new object[] { oText2.Name, oText2.X, oText2.Y, oText2.Rotation, oText2.PasteText, oText2.FontType, oText2.FontName,
                        oFont.FontWidth, oFont.FontHeight, oFont.IsBold, oFont.OutlineShape });
                var oBarcode2 = (Barcode)oObjects[1];
                Assert.Equal(new object[] { EnumSymbolTypes.Code128, EnumDataType.Variable, 2, 80, 2, EnumCharSet.CodeB, EnumAddCharDescription.Bottom },
                    new object[] { oBarcode2.BarcodeType, oBarcode2.DataType, oBarcode2.VariableNumber.Number, oBarcode2.BarHeight, oBarcode2.NarrowBar,
                        oBarcode2.CharSet, oBarcode2.AddCharDescription });
                var oLine2 = (Line)oObjects[2];
                // EndX is not set before saving; 105 is the start X 5 plus the length 100.
                Assert.Equal(new object[] { 5, 6, 105, EnumDirection.Horizontal, 100, 3, EnumLineType.Dot, true, (byte)255, (byte)0 },
                    new object[] { oLine2.X, oLine2.Y, oLine2.EndX, oLine2.Direction, oLine2.LineLength, oLine2.StrokeThickness, oLine2.LineType,
                        oLine2.LineColor.IsVariable, oLine2.LineColor.ColorSerialize.R, oLine2.LineColor.ColorSerialize.G });
                // A loaded or cloned line knows where it starts: moving it moves its end point too, and says so.
                var oChanged = new List<string>();
                // Every property name raised is recorded, so the check below can look for EndX
                // among them.
                oLine2.PropertyChanged += (s, e) => oChanged.Add(e.PropertyName);
                oLine2.X = 15;
                // Moving X from 5 to 15 moves the end by the same 10, to 115.
                Assert.Equal(115, oLine2.EndX);
                Assert.Contains("EndX", oChanged);
                // The last two expected values are the area sizes, which match the width and
                // height of 40 and 30.
                var oRectangle2 = (Rectangle)oObjects[3];
                // A square solid frame keeps its two thicknesses apart, also when loaded.
                Assert.Equal(new object[] { 40, 30, 2, 4, true, 40, 30 }, new object[] { oRectangle2.Width, oRectangle2.Height,
                    oRectangle2.BorderThicknessV, oRectangle2.BorderThicknessH, oRectangle2.IsBackground, oRectangle2.AreaShapeWidth, oRectangle2.AreaShapeHeight });
                var oCircle2 = (Circle)oObjects[4];
                // The circle's line type was never set, so Solid is the value it reads back with.
                Assert.Equal(new object[] { 50, 50, EnumArc.LowerLeftQuadrant, 3, true, EnumLineType.Solid },
                    new object[] { oCircle2.Width, oCircle2.Height, oCircle2.Arc, oCircle2.BorderThickness, oCircle2.IsBackground, oCircle2.LineType });
                var oQr2 = Assert.IsType<QRModelTwoSettings>(((TwoDimensionCode)oObjects[5]).TwoDimensionCodeSettings);
                Assert.Equal(new object[] { EnumVersion.V5, EnumInputMode.Binary, EnumDataEncoding.UTF8 }, new object[] { oQr2.Version, oQr2.InputMode, oQr2.DataEncoding });
                var oMatrix2 = Assert.IsType<GS1DataMatrixSettings>(((TwoDimensionCode)oObjects[6]).TwoDimensionCodeSettings);
                Assert.Equal(new[] { 4, 24, 2 }, new[] { oMatrix2.CellSizeH, oMatrix2.CellParLine, oMatrix2.AutoNullCount });
            }
            // The copy shares no settings with the loaded design.
            Assert.NotSame(((Text)oLoaded.FrontSettings.DesignObjects[0]).FontTypeSettings, ((Text)oClone.FrontSettings.DesignObjects[0]).FontTypeSettings);
        }

        [Fact]
        public void MultipleLabelCountsAndSizesFollowTheArrangement()
        {
            // By count, each label gets its share of the 800 x 400 dot sheet less the gaps.
            MultipleSettings oNumber = Multiple(EnumArrangement.Number);
            // Integer division on the width: (800 - 10) / 2 = 395.
            Assert.Equal((800 - 10) / 2, oNumber.GetSheetWidthAutoCalc(800));
            // Three rows have two gaps between them: (400 - 20) / 3 = 126, with the remainder
            // dropped.
            Assert.Equal((400 - 2 * 10) / 3, oNumber.GetSheetHeightAutoCalc(400));
            // A 2 x 3 grid gives 6 labels.
            Assert.Equal(6, oNumber.GetSheetAll(400));

            // Fitting labels of a fixed size takes as many rows as fit: (400 + 10) / (100 + 10) = 3.
            MultipleSettings oFit = Multiple(EnumArrangement.Fit);
            oFit.VerticalNumber = 1;
            // The test sets VerticalNumber to 1, yet the count of rows comes from the sheet
            // height: 410 / 110 = 3.7, truncated to 3.
            Assert.Equal(3, oFit.GetVerticalNumberAutoCalc(400));
            Assert.Equal(2 * 3, oFit.GetSheetAll(400));
            // A 500-dot sheet fits (500 + 10) / 110 = 4 rows, so 2 x 4 labels.
            Assert.Equal(2 * 4, oFit.GetSheetAll(500));

            oFit.HorizontalNumber = 0;
            // With no labels across, the width comes out as 0 and does not throw.
            Assert.Equal(0, oFit.GetSheetWidthAutoCalc(800));

            oNumber.ExchangeDpm(8, 12);
            // Each value is scaled by 12 / 8: 300 to 450, 100 to 150, and 10 to 15.
            Assert.Equal(new[] { 450, 150, 15, 15 }, new[] { oNumber.SheetWidth, oNumber.SheetHeight, oNumber.GapWidth, oNumber.GapHeight });

            var oDetail = new PrintDetailSettings { LabelGapV = 24, OffsetH = 8 };
            oDetail.ExchangeDpm(8, 12, false);
            // With false, LabelGapV is converted (24 to 36) but OffsetH stays 8.
            Assert.Equal(new[] { 36, 8 }, new[] { oDetail.LabelGapV, oDetail.OffsetH });
            oDetail.ExchangeDpm(8, 12, true);
            // With true, OffsetH is converted as well: 8 to 12.
            Assert.Equal(12, oDetail.OffsetH);
        }

        [Fact]
        public void ResolutionChangeKeepsEachSideWithinItsOwnPrintableSide()
        {
            // 8 to 12 dots/mm turns 300 x 200 into 450 x 300; the printable area is 800 wide and 400 high.
            var oPrinter = new PrinterInfo { Area = new Area { Width = 800, Height = 400 } };
            // Reverse, Rectangle and Triangle each go through their own ExchangeDpm, and all three
            // must give the same scaled size.
            var oReverse = new Reverse { Width = 300, Height = 200 };
            var oRectangle = new Rectangle { Width = 300, Height = 200 };
            var oTriangle = new Triangle { Width = 300, Height = 200 };
            foreach (DesignObject oObject in new DesignObject[] { oReverse, oRectangle, oTriangle })
            {
                oObject.ExchangeDpm(8, 12, oPrinter, EnumDeviceType.TelriviaPrinter);
            }
            // 450 stays within the 800 width and 300 within the 400 height, so each size is the
            // plain 1.5x result.
            Assert.Equal(new[] { 450, 300, 450, 300, 450, 300 },
                new[] { oReverse.Width, oReverse.Height, oRectangle.Width, oRectangle.Height, oTriangle.Width, oTriangle.Height });

            // A horizontal line's end follows its converted start and length: 10 + 100 becomes 15 + 150.
            var oLine = new Line { X = 10, Y = 20, EndY = 20, Direction = EnumDirection.Horizontal, LineLength = 100, StrokeThickness = 2 };
            oLine.ExchangeDpm(8, 12, oPrinter, EnumDeviceType.TelriviaPrinter);
            // EndX is the converted start plus the converted length, 15 + 150 = 165. EndY 20
            // becomes 30.
            Assert.Equal(new[] { 165, 30 }, new[] { oLine.EndX, oLine.EndY });
        }

        [Fact]
        public void DataFileCommandWithoutAFileHasNoData()
        {
            // A data-file command whose file is not chosen yet sends no data rather than failing.
            Assert.Equal(string.Empty, new Command("Command1") { CommandDataType = EnumCommandDataType.File }.GetFileDataBase64String());
        }

        [Fact]
        public void LibraryUnitRulesRoundHalvesAwayFromZero()
        {
            // 0.3125 mm at 8 dots/mm is 2.5 dots, which rounds away from zero to 3, and -2.5
            // rounds to -3.
            Assert.Equal(3, DesignLibrary.MmToDot(8, 0.3125));
            Assert.Equal(-3, DesignLibrary.MmToDot(8, -0.3125));
            Assert.Equal(150, DesignLibrary.ExchangeDpm(100, 8, 12));
            // A source resolution of 0 returns the value unchanged instead of scaling it.
            Assert.Equal(5, DesignLibrary.ExchangeDpm(5, 0, 12));
            // RoundRange clamps to the range 2 to 10: 1 rises to 2, 11 drops to 10, and 7 is kept.
            Assert.Equal(new[] { 2, 10, 7 }, new[] { DesignLibrary.RoundRange(1, 2, 10), DesignLibrary.RoundRange(11, 2, 10), DesignLibrary.RoundRange(7, 2, 10) });
            // 80 dots at 8 dots/mm is 10 mm.
            Assert.Equal(10m, DesignLibrary.DotToMm(8, 80m));

            // The limited composite variant counts as a GS1 DataBar type that is not expanded,
            // while Expanded does not.
            Assert.True(DesignLibrary.IsGs1DataBarNotExpanded(EnumSymbolTypes.Gs1DataBar_LimitedComposite));
            Assert.False(DesignLibrary.IsGs1DataBarNotExpanded(EnumSymbolTypes.Gs1DataBar_Expanded));
            // Stacked GS1 DataBar text gets the "(01)" prefix; Code39 gets none.
            Assert.Equal("(01)", DesignLibrary.GetAnnotationPrefix(EnumSymbolTypes.Gs1DataBar_Stacked));
            Assert.Equal(string.Empty, DesignLibrary.GetAnnotationPrefix(EnumSymbolTypes.Code39));
        }
    }
}
