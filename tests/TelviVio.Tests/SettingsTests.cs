/*
 * Tests that settings survive a save and a new load. Store builds a tree of Elem and Attr objects
 * over one file in Dir. One Store saves and a fresh one loads, under a different thread culture.
 * The other tests show AttrIntRange clamping text and a missing or broken file leaving every
 * default.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Common;
using Xunit;

namespace TelviVio.Tests
{
    public class SettingsTests : TempFolder
    {
        /// <summary>
        /// The settings as MainWindow builds them, over one file.
        /// </summary>
        class Store
        {
            public SetsFile File;
            public AttrString LogPath;
            public AttrBool WriteLog;
            public AttrIntRange LogLines;
            public AttrDateTime LastScan;
            public Folders Folders;

            public Store(string filename)
            {
                File = new SetsFile("TelviVio\\TelviVio");
                // Points the file into Dir instead of the application-data folder.
                File.Filename = filename;
                // A child element also named Settings, under the root element of that name.
                Elem settings = new Elem((Elem)File, "Settings");
                LogPath = new AttrString(settings, "LogPath", "default.log");
                WriteLog = new AttrBool(settings, "WriteLog", true);
                LogLines = new AttrIntRange(settings, "LogLines", 300, 100, 10000);
                LastScan = new AttrDateTime(settings, "LastScan", DateTime.MinValue);
                Folders = new Folders(File, "Folders");
            }
        }

        [Fact]
        public void SettingsAndFoldersOutliveARestart()
        {
            // The Settings subfolder does not exist yet; SaveSettings creates it.
            string filename = Path.Combine(Dir, "Settings", "TelviVio.xml");
            // The time includes milliseconds, so the round trip must keep sub-second precision.
            DateTime scanned = new DateTime(2026, 12, 13, 17, 30, 5, 123);
            Store first = new Store(filename);
            first.LogPath.Val = "C:\\Logs\\clean.log";
            first.WriteLog.Val = false;
            // Set through Value, so the text is parsed and clamped; 2500 lies inside 100 to 10000.
            first.LogLines.Value = "2500";
            first.LastScan.Val = scanned;
            first.Folders.Add(new Folder("C:\\Temp", 7, true));
            first.Folders.Add(new Folder("C:\\Removed", 3, false));
            first.Folders.Add(new Folder("D:\\Downloads", 90, false));
            // This removes the middle folder, so two are saved, in order.
            first.Folders.Elements.RemoveAt(1);
            // Choosing Thai sets the thread culture to th-TH, whose calendar is 543 years ahead.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            first.File.SaveSettings();
            // The culture is restored before the load, so saving and loading run under different
            // calendars, and only culture-independent text gives back scanned.
            Thread.CurrentThread.CurrentCulture = culture;

            // A fresh Store starts from defaults, so each value below must come from the file.
            Store second = new Store(filename);
            second.File.LoadSettings();

            Assert.Equal("C:\\Logs\\clean.log", second.LogPath.Val);
            Assert.False(second.WriteLog.Val);
            Assert.Equal(2500, second.LogLines.Val);
            Assert.Equal(scanned, second.LastScan.Val);
            // ElemCollection.Load clears its items and adds one new Folder for each child element.
            Assert.Equal(2, second.Folders.Elements.Count);
            Assert.Equal("C:\\Temp", second.Folders[0].Path.Val);
            Assert.Equal(7, second.Folders[0].Days.Val);
            Assert.True(second.Folders[0].Recursive.Val);
            Assert.Equal("D:\\Downloads", second.Folders[1].Path.Val);
            Assert.Equal(90, second.Folders[1].Days.Val);
            Assert.False(second.Folders[1].Recursive.Val);
        }

        /// <summary>
        /// "7" is below Min 100 and gives 100, "20000" is above Max and gives 10000, and "many"
        /// does not parse, so Val stays 300.
        /// </summary>
        [Theory]
        [InlineData("5000", "5000")]
        [InlineData("7", "100")]
        [InlineData("20000", "10000")]
        [InlineData("many", "300")]
        public void IntRangeKeepsItsRange(string text, string kept)
        {
            Store store = new Store(Path.Combine(Dir, "TelviVio.xml"));

            Assert.Equal(kept, store.LogLines.ValidateString(text));
            // ValidateString only reports the result; Val keeps its default.
            Assert.Equal(300, store.LogLines.Val);

            store.LogLines.Value = text;
            Assert.Equal(kept, store.LogLines.Value);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not XML <")]
        public void MissingOrBrokenFileLeavesTheDefaults(string content)
        {
            string filename = Path.Combine(Dir, "TelviVio.xml");
            // Null means no file at all. The broken text makes XElement.Load throw, and
            // LoadSettings returns before Load.
            if (content != null)
                File.WriteAllText(filename, content);
            Store store = new Store(filename);

            store.File.LoadSettings();

            Assert.Equal("default.log", store.LogPath.Val);
            Assert.True(store.WriteLog.Val);
            Assert.Equal(300, store.LogLines.Val);
            Assert.Equal(DateTime.MinValue, store.LastScan.Val);
            Assert.Empty(store.Folders.Elements);
        }
    }
}
