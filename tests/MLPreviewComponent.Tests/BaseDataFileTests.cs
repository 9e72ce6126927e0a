/*
 * Saves a layout through the library and loads it back, checking that values the file version
 * cannot read are dropped while the rest survives, and that missing or foreign files give null
 * with an error text. The second test checks how common settings take localized strings, and that
 * a clone localizes apart from its source. The file test works in a fresh temp folder that its
 * finally block deletes.
 */
using System.IO;
using TELRIVIA.MLV5;
using TELRIVIA.MLV5.Common;
using TELRIVIA.MLV5.Common.App.Data;
using TELRIVIA.MLV5.Common.File.Data;
using Xunit;
using Library = TELRIVIA.MLV5.Common.File.Library;

namespace MLPreviewComponent.Tests
{
    public class BaseDataFileTests
    {
        [Fact]
        public void LayoutSavedThroughLibraryLoadsBackAndBadFilesGiveErrors()
        {
            // A random folder name keeps runs apart, and the recursive delete in the finally block
            // removes it even when an assert fails.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                string path = Path.Combine(folder, "a.mllayx");
                var layout = new MLFile(EnumFileType.Layout) { DefaultPrinter = "Printer-1" };
                Assert.True(Library.SaveMLFile(path, layout, out string error), error);
                // Once a save succeeds, no file named after the path plus "$$" may remain beside
                // the layout.
                Assert.False(System.IO.File.Exists(path + "$$"));

                MLFile loaded = Library.LoadMLFile(path, out error);
                // A successful load reports an empty error string, not null.
                Assert.Equal("", error);
                Assert.Equal("Printer-1", loaded.DefaultPrinter);
                Assert.Equal(EnumFileType.Layout, loaded.FileType);

                // A value the file version cannot read is dropped and the rest of the layout kept.
                System.IO.File.WriteAllText(path, System.IO.File.ReadAllText(path).Replace("<FileType>Layout</FileType>", "<FileType>Unknown2</FileType>"));
                loaded = Library.LoadMLFile(path, out error);
                Assert.Equal("Printer-1", loaded.DefaultPrinter);
                // So is such a value written as a CDATA section.
                System.IO.File.WriteAllText(path, System.IO.File.ReadAllText(path).Replace("<FileType>Unknown2</FileType>", "<FileType><![CDATA[Unknown2]]></FileType>"));
                Assert.Equal("Printer-1", Library.LoadMLFile(path, out error).DefaultPrinter);

                string missing = Path.Combine(folder, "missing.mllayx");
                // A missing file gives null and an error text, and loading it must not create the
                // file.
                Assert.Null(Library.LoadMLFile(missing, out error));
                Assert.NotEmpty(error);
                Assert.False(System.IO.File.Exists(missing));

                // Well-formed XML whose root is not a layout is refused the same way.
                System.IO.File.WriteAllText(path, "<Other />");
                Assert.Null(Library.LoadMLFile(path, out error));
                Assert.NotEmpty(error);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CommonSettingsAreLocalizedOnce()
        {
            var settings = new CommonSettings();
            // As loaded from the settings file, the character tables are present.
            settings.CharacterInfo.CharacterAscii = new ArrayOfCharacterAscii();
            settings.CharacterInfo.CharacterSymbol = new ArrayOfCharacterSymbol();
            var tax = new TaxInfo { Caption = "Tax", LocalizeCaption = new LocalizeString { ID = "Tax", Value = "Tax" } };
            settings.TaxInfos.Add(tax);
            var first = new LocalizeStrings();
            first.Items.Add(new LocalizeString { ID = "Tax", Value = "消費税" });
            var second = new LocalizeStrings();
            second.Items.Add(new LocalizeString { ID = "Tax", Value = "VAT" });

            // Null reports false. The second set still reports true but leaves the caption from
            // the first set, so settings take a translation only once.
            Assert.False(settings.Localize(null));
            Assert.True(settings.Localize(first));
            Assert.True(settings.Localize(second));
            Assert.Equal("消費税", tax.Caption);

            // A clone keeps the language file and its own localized strings, and localizes anew.
            settings.LanguageFile = "Other.xml";
            var clone = (CommonSettings)settings.Clone();
            Assert.Equal("Other.xml", clone.LanguageFile);
            Assert.True(clone.Localize(second));
            Assert.Equal("VAT", clone.TaxInfos[0].Caption);
            // The original's LocalizeCaption keeps the first value after the clone is localized,
            // so the two share no LocalizeString object.
            Assert.Equal("消費税", tax.LocalizeCaption.Value);
        }
    }
}
