using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using TELRIVIA.MLPreviewComponent;
using TELRIVIA.MLPreviewComponent.Preview;
using TELRIVIA.MLV5;
using TELRIVIA.MLV5.Common.Design;
using TELRIVIA.MLV5.Common.Design.Data;
using TELRIVIA.MLV5.Common.File.Data;
using TELRIVIA.MLV5.Common.Print;
using TELRIVIA.MLV5.Common.Printer;
using TELRIVIA.MLV5.Common.Variable.Data;
using Xunit;
using Input = TELRIVIA.MLV5.Common.Input.Data.Input;
using Library = TELRIVIA.MLV5.Common.File.Library;

namespace MLPreviewComponent.Tests
{
    /// <summary>
    /// The preview component's data path (PreviewPresenter without a view): layout, print file,
    /// preview data and the component's property rules.
    /// </summary>
    public class ComponentTests : IDisposable
    {
        private readonly string m_sFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ComponentTests()
        {
            Directory.CreateDirectory(m_sFolder);
        }

        public void Dispose()
        {
            Directory.Delete(m_sFolder, true);
        }

        /// <summary>
        /// Saves a layout with a quantity input and an "Item" input that a QR code prints.
        /// </summary>
        private string SaveLayout(string sName, EnumDeviceType eDeviceType)
        {
            MLFile oLayout = new MLFile(EnumFileType.Layout);
            oLayout.DesignSettings.PrinterModel = "CL4NX";
            oLayout.DesignSettings.DeviceType = eDeviceType;
            string[] sNames = { "Qty", "Item" };
            for (int i = 0; i < sNames.Length; i++)
            {
                VariableItem oVariable = new VariableItem(EnumVariableType.Input) { Name = sNames[i], Length = 20 };
                oVariable.Number.Number = i + 1;
                oLayout.Variables.Add(oVariable);
                Input oInput = new Input { ObjectID = "Input" + (i + 1), Name = sNames[i], IsPrintNumber = (i == 0), InputOrder = i + 1 };
                oInput.VariableNumber.Number = i + 1;
                oLayout.InputSettings.InputObjects.Add(oInput);
            }
            TwoDimensionCode oCode = new TwoDimensionCode { Name = "QR1", TwoDimensionCodeType = EnumSymbolTypes.QrCode_Model2, DataType = EnumDataType.Variable };
            oCode.VariableNumber.Number = 2;
            oLayout.DesignSettings.FrontSettings.DesignObjects.Add(oCode);

            string sPath = Path.Combine(m_sFolder, sName);
            string sError;
            Assert.True(Library.SaveMLFile(sPath, oLayout, out sError), sError);
            return sPath;
        }

        /// <summary>The QR code's data in the first record of the shown page.</summary>
        private static string ObjectData(PreviewPresenter oPresenter)
        {
            List<PreviewWorkInfo> oInfos = oPresenter.GetPreviewWorkInfos();
            string[] sObjectData;
            LibString.AnalyzeDelimitedText(oInfos[0].Fields[13], ',', '"', true, false, out sObjectData);
            return sObjectData[0];
        }

        /// <summary>
        /// Output of a layout with the print data. The preview data needs the barcode encoder,
        /// which a 64-bit process (as the tests' Mono) cannot use: there the path must stop at that
        /// step, after the print file and the printer commands' data, with the preview data code.
        /// </summary>
        [Fact]
        public void OutputMakesPrintAndPreviewDataFromLayoutAndPrnData()
        {
            PreviewPresenter oPresenter = new PreviewPresenter(null);
            oPresenter.LayoutFile = this.SaveLayout("label.mllayx", EnumDeviceType.TelriviaPrinter);
            oPresenter.PrnData = "1\tApple";
            // The calculation functions come with the embedded common settings.
            Assert.NotNull(PreviewPresenter.CommonSettings.FunctionInfos.GetFunction("LEN"));

            int nResult = oPresenter.Output();
            if (!TELRIVIA.MLV5.Common.Design.Library.CanCreateSymbolObject())
            {
                Assert.Equal(202, nResult);
                Assert.IsType<InvalidOperationException>(oPresenter.LastError);
                Assert.Equal(0, oPresenter.PageCount);
                return;
            }
            Assert.Equal(0, nResult);
            Assert.Equal(1, oPresenter.PageCount);
            Assert.Equal(1, oPresenter.Page);
            List<PreviewWorkInfo> oInfos = oPresenter.GetPreviewWorkInfos();
            Assert.Single(oInfos);
            Assert.Equal(EnumFileType.Layout, oInfos[0].Layout.FileType);
            Assert.Equal("Apple".PadRight(20), ObjectData(oPresenter));
        }

        [Fact]
        public void SetPrnDataFieldAndPrnDataTypeShapeThePrintData()
        {
            PreviewPresenter oPresenter = new PreviewPresenter(null);
            oPresenter.LayoutFile = this.SaveLayout("label.mllayx", EnumDeviceType.TelriviaPrinter);

            // CSV fields keep their quotes, so a comma inside one stays in that field.
            oPresenter.PrnDataType = PrnDataTypes.Csv;
            oPresenter.PrnData = "1,\"Apple, red\"";
            Assert.Equal(0, oPresenter.SetPrnDataField("Qty", "2"));
            Assert.Equal("2,\"Apple, red\"", oPresenter.PrnData);
            Assert.Equal(0, oPresenter.SetPrnDataField("Item", "Pear"));
            Assert.Equal("2,Pear", oPresenter.PrnData);
            // A name no input of the layout has is the local-variable error.
            Assert.Equal(320, oPresenter.SetPrnDataField("Price", "100"));

            // Missing fields are added up to the one set; PRN fields are split by spaces.
            oPresenter.PrnDataType = PrnDataTypes.Prn;
            oPresenter.PrnData = string.Empty;
            Assert.Equal(0, oPresenter.SetPrnDataField("Item", "Plum"));
            Assert.Equal(" Plum", oPresenter.PrnData);

            // Print data that the type cannot read stops the output at the print file.
            oPresenter.PrnDataType = PrnDataTypes.Csv;
            oPresenter.PrnData = "1,\"Apple";
            Assert.Equal(57, oPresenter.Output());
        }

        [Fact]
        public void MissingLayoutGivesTheNotFoundLayoutCode()
        {
            PreviewPresenter oPresenter = new PreviewPresenter(null);
            oPresenter.LayoutFile = Path.Combine(m_sFolder, "missing.mllayx");
            oPresenter.PrnData = "1\tApple";

            Assert.Equal(51, oPresenter.Output());
            Assert.Equal(0, oPresenter.PageCount);
            Assert.Equal(51, oPresenter.SetPrnDataField("Item", "Pear"));
        }

        [Fact]
        public void PropertiesRejectInvalidValuesAndKeepThePreviousOne()
        {
            PreviewPresenter oPresenter = new PreviewPresenter(null);

            Assert.Throws<ArgumentException>(() => oPresenter.LayoutFile = "label.txt");
            oPresenter.LayoutFile = "label.MLLAYX";
            Assert.Equal("label.MLLAYX", oPresenter.LayoutFile);

            Assert.Throws<ArgumentOutOfRangeException>(() => oPresenter.TotalQtyCaption = -1);
            oPresenter.TotalQtyCaption = 3;
            Assert.Equal(3, oPresenter.TotalQtyCaption);

            oPresenter.TaxRate = "8,,10,99.9";
            foreach (string sInvalid in new[] { "8.25", "100", "1.2.3", "8%", string.Join(",", new string[21]) })
            {
                Assert.Throws<ArgumentOutOfRangeException>(() => oPresenter.TaxRate = sInvalid);
            }
            Assert.Equal("8,,10,99.9", oPresenter.TaxRate);
        }

        [Fact]
        public void IsColorPrinterFollowsTheLayoutDeviceType()
        {
            PreviewPresenter oPresenter = new PreviewPresenter(null);
            Assert.False(oPresenter.IsColorPrinter());

            oPresenter.LayoutFile = this.SaveLayout("color.mllayx", EnumDeviceType.ColorPrinter);
            Assert.True(oPresenter.IsColorPrinter());

            oPresenter.LayoutFile = this.SaveLayout("label.mllayx", EnumDeviceType.TelriviaPrinter);
            Assert.False(oPresenter.IsColorPrinter());
        }

        [Fact]
        public void ScriptHostsAreToldTheControlIsSafeForUntrustedCallersAndData()
        {
            // The WPF control inside cannot be built here; the COM interface needs none of it.
            IObjectSafety oSafety = (MLPreviewComponentWIN)FormatterServices.GetUninitializedObject(typeof(MLPreviewComponentWIN));
            Assert.Equal(new Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064"), typeof(IObjectSafety).GUID);

            Guid riid = typeof(IMLPreviewWIN).GUID;
            int nSupported = 0;
            int nEnabled = 0;
            Assert.Equal(0u, oSafety.GetInterfaceSafetyOptions(ref riid, ref nSupported, ref nEnabled));
            Assert.Equal(3, nSupported);
            Assert.Equal(0, nEnabled);
            // The host's request is kept and reported back; an option the control lacks is refused.
            Assert.Equal(0u, oSafety.SetInterfaceSafetyOptions(ref riid, 3, 1));
            oSafety.GetInterfaceSafetyOptions(ref riid, ref nSupported, ref nEnabled);
            Assert.Equal(1, nEnabled);
            Assert.Equal(0x80004005u, oSafety.SetInterfaceSafetyOptions(ref riid, 4, 4));
        }
    }
}
