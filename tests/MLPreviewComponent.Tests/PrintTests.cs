using System.Collections.Generic;
using System.IO;
using TELRIVIA.MLV5;
using TELRIVIA.MLV5.Common.Print;
using Xunit;

namespace MLPreviewComponent.Tests
{
    public class PrintTests
    {
        // One record of the preview data file as CreatePrinterCommandProc.CreatePreviewDataFile
        // writes it: the record head, then one field per design object (data, then its colours).
        private static string PreviewRecord(RecordHead oHead, params string[][] oObjects)
        {
            var oFields = new string[StaticConst.PrintVariableData.HeaderItemCount + oObjects.Length];
            oHead.SetField(oFields);
            for (int i = 0; i < oObjects.Length; i++)
            {
                oFields[StaticConst.PrintVariableData.HeaderItemCount + i] = LibString.MakeSeparatorText(oObjects[i], ',', '"', true, true);
            }
            return LibString.MakeSeparatorText(oFields, ',', '"', true, true);
        }

        private static string NewFolder()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(sFolder);
            return sFolder;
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
                System.IO.File.WriteAllLines(Path.Combine(sFolder, StaticConst.PreviewData.FileName), oLines, System.Text.Encoding.UTF8);

                var oParser = new PreviewDataParser(oInfo, null);
                Assert.True(oParser.Parse());
                Assert.Equal(4, oParser.MaxCount);
                Assert.Equal(3, oParser.MaxPage);
                Assert.False(oParser.CanMovePrevDetail);

                List<string[]> oData = oParser.GetPreviewData();
                var oHead = new RecordHead(oData[0]);
                Assert.Equal(1, oHead.RecordNum);
                Assert.Equal(2, oHead.PrintQty);
                Assert.Equal(sLayout, oHead.LayoutFilePath);
                Assert.False(oHead.IsMultiSetting);
                string[] oText;
                Assert.True(LibString.AnalyzeDelimitedText(oData[0][13], ',', '"', true, false, out oText));
                Assert.Equal(new[] { "A,\"1\"", "", "", "" }, oText);
                Assert.Equal("\"4901234567894\"", oData[0][14]);

                Assert.True(oParser.MoveNextDetail());
                Assert.Equal(1, oParser.Page);
                Assert.Equal("\"B\",\"\",\"\",\"\"", oParser.GetPreviewData()[0][13]);

                Assert.True(oParser.MoveNextPage());
                Assert.Equal(2, oParser.Page);
                oHead = new RecordHead(oParser.GetPreviewData()[0]);
                Assert.Equal(2, oHead.RecordNum);
                Assert.Equal(1, oHead.CutType);

                Assert.True(oParser.MoveLast());
                Assert.Equal(3, oParser.Page);
                oData = oParser.GetPreviewData();
                Assert.Equal(2, oData.Count);
                Assert.Equal(2, new RecordHead(oData[1]).MultiSheetNumber);
                Assert.True(new RecordHead(oData[1]).IsMultiSetting);
                Assert.False(oParser.CanMoveNextDetail);

                Assert.Equal(sTemp, oParser.GetTempFilePath(sLayout).TempFilePath);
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
