/*
 * Loads the printer manager for the preview component and checks what it reads for a shipped
 * printer: codepage, driver name, resolution, sensor, fonts and symbols. It also checks how the
 * lookups answer unknown names. LoadPrinterManager sets two static ManagerBase fields before it
 * builds and initializes a manager, so each test calls it first. Those statics, and the static
 * symbol table read in the first test, are shared by every test in the class.
 */
using System.Linq;
using TELRIVIA.MLV5.Common.Component;
using TELRIVIA.MLV5.Common.Printer;
using Xunit;

namespace MLPreviewComponent.Tests
{
    public class PrinterTests
    {
        // As ComponentControllerBase.LoadPrinterManager does for the preview component.
        private static PrinterManager LoadPrinterManager()
        {
            // The component type and assembly are static on ManagerBase and are set here before
            // Initialize runs; the assembly is the one that contains ManagerBase.
            ManagerBase.ComponentType = EnumComponentType.MLPreviewComponent;
            ManagerBase.m_oMLPreviewComponentAssembly = typeof(ManagerBase).Assembly;
            var manager = new PrinterManager();
            // Initialize reports failure through its return value, and its error code becomes the
            // assertion message.
            Assert.True(manager.Initialize(out string sErrorCode), sErrorCode);
            return manager;
        }

        [Fact]
        public void ManagerFindsTheShippedPrinterAndItsInformation()
        {
            PrinterManager manager = LoadPrinterManager();

            Printer printer = manager.Printers["CL4NX"];
            Assert.Equal("shift_jis", printer.BasicInfo.Codepage);
            // The shift_jis codepage name resolves to an encoding with code page 932.
            Assert.Equal(932, printer.BasicInfo.PrinterEncoding.CodePage);
            Assert.Equal("TELRIVIA CL4NX 203dpi", manager.GetDriverName("CL4NX"));

            PrinterInfo info = printer.GetPrinterInfo(out string sError);
            Assert.Equal(string.Empty, sError);
            Assert.Equal(8.0, info.Device.Dpm);
            Assert.True(info.Sensor.IsSupport(EnumSensorTypes.GapLabel));
            Assert.Equal(new[] { "XM", "OCR_B", "Outline" }, info.Fonts.Select(f => f.FontBasic.Model));
            // Fonts are held as a base item type; the first one casts to PrinterFont with a height
            // of 24.
            Assert.Equal(24, ((PrinterFont)info.Fonts[0].Item).Height);
            Assert.Equal(new[] { EnumSymbolTypes.JanEan13, EnumSymbolTypes.Code39, EnumSymbolTypes.Code128, EnumSymbolTypes.QrCode_Model2 },
                info.Symbols.Select(s => s.SymbolBasic.Type).ToArray());
            // Of the four symbols, only QrCode_Model2 belongs to the Dimension group.
            Assert.Equal(EnumSymbolTypes.QrCode_Model2, info.GetSymbols(EnumSymbolGroup.Dimension).Single().SymbolBasic.Type);
            // The static symbol table on ManagerBase rejects this single byte for JanEan13 under
            // CodeB.
            Assert.False(ManagerBase.m_oSymbols[EnumSymbolTypes.JanEan13].InCharRange(new byte[] { 0x41 }, EnumCode128Types.CodeB));

            // A colour-printer run changes the resolution and restores it afterwards.
            manager.UpdatePrinterDriverDpm("CL4NX", 11.81);
            Assert.Equal(11.81, manager.Printers.PrinterInfo("CL4NX").Device.Dpm);
            // The restore call takes no printer name and returns CL4NX to its loaded value of 8.0.
            manager.UpdateDefaultPrinterDriverDpm();
            Assert.Equal(8.0, manager.Printers.PrinterInfo("CL4NX").Device.Dpm);
        }

        [Fact]
        public void UnknownPrinterNameFindsNothing()
        {
            PrinterManager manager = LoadPrinterManager();

            // The indexer, PrinterInfo and FindPrinter each return null for an unknown name
            // instead of throwing.
            Assert.Null(manager.Printers["NoSuchPrinter"]);
            Assert.Null(manager.Printers.PrinterInfo("NoSuchPrinter"));
            Assert.Null(manager.Printers.FindPrinter("NoSuchDriver"));

            // A printer whose information is not shipped gives no PrinterInfo and says why.
            var printer = new Printer { PathInfo = new PathInfo { PrinterInfo = @"NoSuchPrinter\Info.bin" } };
            // The error text is only checked to be non-empty.
            Assert.Null(printer.GetPrinterInfo(out string sError));
            Assert.NotEqual(string.Empty, sError);
        }

        [Fact]
        public void PrinterDataWithoutSymbolsSupportsNone()
        {
            // Called only for its static setup; the manager it returns is not used.
            LoadPrinterManager();

            // A printer information without supported symbols supports none.
            var info = new PrinterInfo();
            // A new PrinterInfo starts with an empty symbol list, so filtering by group also gives
            // an empty result.
            Assert.Empty(info.Symbols);
            Assert.Empty(info.GetSymbols(EnumSymbolGroup.Dimension));
        }
    }
}
