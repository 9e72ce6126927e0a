using System.IO;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.Printer;
using Xunit;
using DesignLibrary = TELRIVIA.MLV5.Common.Design.Library;

namespace MLPreviewComponent.Tests
{
    // Design objects and DesignSettings hold WPF/ReachFramework fields, which Mono cannot load;
    // these tests use the parts of a layout's design settings that load without them.
    public class DesignDataTests
    {
        private static T RoundTrip<T>(T oData)
        {
            var oSerializer = new XmlSerializer(typeof(T));
            using (var oStream = new MemoryStream())
            {
                oSerializer.Serialize(oStream, oData);
                oStream.Position = 0;
                return (T)oSerializer.Deserialize(oStream);
            }
        }

        private static MultipleSettings Multiple(EnumArrangement eArrangement)
        {
            return new MultipleSettings
            {
                IsMultiple = true, Arrangement = eArrangement, Orientation = EnumOrientation.Vertical,
                HorizontalNumber = 2, VerticalNumber = 3, SheetWidth = 300, SheetHeight = 100, GapWidth = 10, GapHeight = 10
            };
        }

        [Fact]
        public void LayoutSettingsKeepTheirValuesThroughXml()
        {
            var oDisplay = new DisplaySettings();
            oDisplay.ItemSettings.ShowGrid(16, 8);
            oDisplay.ItemSettings.OutsidePalleteVisibility = EnumOutsidePaletteVisibility.Collapsed;
            DisplayItemSettings oItems = RoundTrip(oDisplay).ItemSettings;
            Assert.Equal(new object[] { true, 16, 16, EnumOutsidePaletteVisibility.Collapsed },
                new object[] { oItems.GridVisibility, oItems.GridIntervalHorizontal, oItems.GridIntervalVertical, oItems.OutsidePalleteVisibility });

            MultipleSettings oMultiple = RoundTrip(Multiple(EnumArrangement.Number));
            Assert.Equal(new object[] { true, EnumArrangement.Number, EnumOrientation.Vertical, 2, 3, 300, 100, 10 },
                new object[] { oMultiple.IsMultiple, oMultiple.Arrangement, oMultiple.Orientation, oMultiple.HorizontalNumber,
                    oMultiple.VerticalNumber, oMultiple.SheetWidth, oMultiple.SheetHeight, oMultiple.GapHeight });

            var oDetail = new PrintDetailSettings { MarginLeft = 2.5m, LabelGapV = 24, SheetDirection = EnumSheetDirection.Backward,
                PrinterKanjiCode = EnumPrinterKanjiCode.JIS, HasDepth = true, Depth = "3", ImageData = new byte[] { 1, 2, 3 } };
            PrintDetailSettings oDetail2 = RoundTrip(oDetail);
            Assert.Equal(new object[] { 2.5m, 24, EnumSheetDirection.Backward, EnumPrinterKanjiCode.JIS, true, "3", "A" },
                new object[] { oDetail2.MarginLeft, oDetail2.LabelGapV, oDetail2.SheetDirection, oDetail2.PrinterKanjiCode,
                    oDetail2.HasDepth, oDetail2.Depth, oDetail2.DepthRange });
            Assert.Equal(new byte[] { 1, 2, 3 }, oDetail2.ImageData);

            var oGroups = new ArrayOfDesignGroup();
            int nGroupId = oGroups.CreateGroup(new ArrayOfDesignItem { "Text1", "Barcode1" });
            DesignGroupItem oGroup = Assert.Single(RoundTrip(oGroups));
            Assert.Equal(nGroupId, oGroup.GroupID);
            Assert.Equal(new[] { "Text1", "Barcode1" }, oGroup.Items);

            var oQr = RoundTrip(new QRModelTwoSettings { Version = EnumVersion.V5, InputMode = EnumInputMode.Binary, DataEncoding = EnumDataEncoding.UTF8 });
            Assert.Equal(new object[] { EnumVersion.V5, EnumInputMode.Binary, EnumDataEncoding.UTF8 }, new object[] { oQr.Version, oQr.InputMode, oQr.DataEncoding });

            // Clones keep their own type and values, so the print code can cast them back.
            var oMatrix = (GS1DataMatrixSettings)new GS1DataMatrixSettings { CellSizeH = 4, CellParLine = 24, AutoNullCount = 2 }.Clone();
            Assert.Equal(new[] { 4, 24, 2 }, new[] { oMatrix.CellSizeH, oMatrix.CellParLine, oMatrix.AutoNullCount });
            var oGs1Qr = Assert.IsType<GS1QRSettings>(new GS1QRSettings { Version = EnumVersion.V40, CellSize = 6 }.Clone());
            Assert.Equal(EnumVersion.V40, oGs1Qr.Version);
            Assert.Equal(6, oGs1Qr.CellSize);
        }

        [Fact]
        public void MultipleLabelCountsAndSizesFollowTheArrangement()
        {
            // By count, each label gets its share of the 800 x 400 dot sheet less the gaps.
            MultipleSettings oNumber = Multiple(EnumArrangement.Number);
            Assert.Equal((800 - 10) / 2, oNumber.GetSheetWidthAutoCalc(800));
            Assert.Equal((400 - 2 * 10) / 3, oNumber.GetSheetHeightAutoCalc(400));
            Assert.Equal(6, oNumber.GetSheetAll(400));

            // Fitting labels of a fixed size takes as many rows as fit: (400 + 10) / (100 + 10) = 3.
            MultipleSettings oFit = Multiple(EnumArrangement.Fit);
            oFit.VerticalNumber = 1;
            Assert.Equal(3, oFit.GetVerticalNumberAutoCalc(400));
            Assert.Equal(2 * 3, oFit.GetSheetAll(400));
            Assert.Equal(2 * 4, oFit.GetSheetAll(500));

            oFit.HorizontalNumber = 0;
            Assert.Equal(0, oFit.GetSheetWidthAutoCalc(800));

            oNumber.ExchangeDpm(8, 12);
            Assert.Equal(new[] { 450, 150, 15, 15 }, new[] { oNumber.SheetWidth, oNumber.SheetHeight, oNumber.GapWidth, oNumber.GapHeight });

            var oDetail = new PrintDetailSettings { LabelGapV = 24, OffsetH = 8 };
            oDetail.ExchangeDpm(8, 12, false);
            Assert.Equal(new[] { 36, 8 }, new[] { oDetail.LabelGapV, oDetail.OffsetH });
            oDetail.ExchangeDpm(8, 12, true);
            Assert.Equal(12, oDetail.OffsetH);
        }

        [Fact]
        public void LibraryUnitRulesRoundHalvesAwayFromZero()
        {
            Assert.Equal(3, DesignLibrary.MmToDot(8, 0.3125));
            Assert.Equal(-3, DesignLibrary.MmToDot(8, -0.3125));
            Assert.Equal(150, DesignLibrary.ExchangeDpm(100, 8, 12));
            Assert.Equal(5, DesignLibrary.ExchangeDpm(5, 0, 12));
            Assert.Equal(new[] { 2, 10, 7 }, new[] { DesignLibrary.RoundRange(1, 2, 10), DesignLibrary.RoundRange(11, 2, 10), DesignLibrary.RoundRange(7, 2, 10) });
            Assert.Equal(10m, DesignLibrary.DotToMm(8, 80m));

            Assert.True(DesignLibrary.IsGs1DataBarNotExpanded(EnumSymbolTypes.Gs1DataBar_LimitedComposite));
            Assert.False(DesignLibrary.IsGs1DataBarNotExpanded(EnumSymbolTypes.Gs1DataBar_Expanded));
            Assert.Equal("(01)", DesignLibrary.GetAnnotationPrefix(EnumSymbolTypes.Gs1DataBar_Stacked));
            Assert.Equal(string.Empty, DesignLibrary.GetAnnotationPrefix(EnumSymbolTypes.Code39));
        }
    }
}
