using System.IO;
using System.Linq;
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
            string program = Path.Combine(Dir, "TelviVio.exe");
            new XElement("Dictionary",
                new XElement("Entry", new XAttribute("Default", "Yes"), new XAttribute("Translation", "Ja")))
                .Save(Path.Combine(Dir, "TelviVio.de.xlang"));
            Folder folder = new Folder(Dir, 30, true);

            TranslationManager manager = new TranslationManager(program, false, "de");

            Assert.Equal("Ja", (string)Folder.Yes);
            Assert.Equal("Ja", folder.ShowRecursive);
            Assert.Equal("de", manager.CurrentTranslation);

            Assert.True(manager.SetTranslation(""));

            Assert.Equal("Yes", (string)Folder.Yes);
            Assert.Equal(new[] { "", "de" }, manager.GetNeighbourTranslations(program).Select(entry => entry.Name));
        }
    }
}
