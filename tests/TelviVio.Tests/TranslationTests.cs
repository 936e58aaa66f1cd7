/*
 * Saves a one-entry German dictionary beside a program path in the test folder, sets the thread
 * culture to de-DE, and checks that a TranslationManager created with "*" or "de" turns Folder.Yes
 * and a folder's ShowRecursive into "Ja". Setting the empty translation brings back the "Yes"
 * default.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Common;
using Xunit;

namespace TelviVio.Tests
{
    public class TranslationTests : TempFolder
    {
        [Fact]
        public void SwitchesToADictionaryAndBack()
        {
            // Only this path is used; the dictionary is saved beside it under the program's base
            // name plus the region code.
            string program = Path.Combine(Dir, "TelviVio.exe");
            new XElement("Dictionary",
                new XElement("Entry", new XAttribute("Default", "Yes"), new XAttribute("Translation", "Ja")))
                .Save(Path.Combine(Dir, "TelviVio.de.xlang"));
            Folder folder = new Folder(Dir, 30, true);
            // Mono takes the current region from the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            // Drops cached culture data so that later reads reflect de-DE.
            CultureInfo.CurrentCulture.ClearCachedData();

            // "*", the setting's default, picks the dictionary of the current region.
            Assert.Equal("de", new TranslationManager(program, false, "*").CurrentTranslation);
            Assert.Equal("Ja", (string)Folder.Yes);

            TranslationManager manager = new TranslationManager(program, false, "de");

            Assert.Equal("Ja", (string)Folder.Yes);
            Assert.Equal("Ja", folder.ShowRecursive);
            Assert.Equal("de", manager.CurrentTranslation);

            // With the empty name, texts fall back to their Default attribute, as the next line
            // checks.
            Assert.True(manager.SetTranslation(""));

            Assert.Equal("Yes", (string)Folder.Yes);
            // The empty, untranslated entry is listed before "de".
            Assert.Equal(new[] { "", "de" }, manager.GetNeighbourTranslations(program).Select(entry => entry.Name));
        }
    }
}
