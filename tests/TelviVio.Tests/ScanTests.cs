/*
 * Tests scanning and logging. Each test makes files of chosen ages under Dir, adds folders with a
 * day limit and a recursive flag, and runs Folders.Check against a Log. The deleted files are
 * compared with the Deleted entries in Log.Entries and with the lines of the log file. Other tests
 * drive Log directly to show how SetLines trims entries, which entries reach the file, and how
 * OpenFile and CloseFile affect writing.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using Xunit;

namespace TelviVio.Tests
{
    public class ScanTests : TempFolder
    {
        Log Log;
        Folders Folders;
        string LogPath;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty Log, no
        /// folders, and LogPath in Dir's Watched folder.
        /// </summary>
        public ScanTests()
        {
            Log = new Log();
            Log.SetLines(300);
            // The SetsFile only serves as a parent here; nothing is loaded from or saved to it.
            Folders = new Folders(new SetsFile("TelviVio\\TelviVio"), "Folders");
            LogPath = Path.Combine(Dir, "Watched", "TelviVio.log");
        }

        /// <summary>
        /// The text is written before the times are set, because writing would reset the last-write
        /// time; both times go back daysOld days, so the file counts as that old by either one.
        /// </summary>
        string MakeFile(string path, int daysOld)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "data" + Environment.NewLine);
            DateTime time = DateTime.Now.AddDays(-daysOld);
            File.SetCreationTime(path, time);
            File.SetLastWriteTime(path, time);
            return path;
        }

        /// <summary>
        /// As MainWindow.Scan joins them, with "Write log file" on.
        /// </summary>
        void Scan()
        {
            Log.Filename = LogPath;
            Folders.Check(LogPath, Log);
            Log.CloseFile();
        }

        /// <summary>
        /// The Params of matching entries, in Log.Entries order.
        /// </summary>
        string[] Logged(string message)
        {
            return Log.Entries.Where(entry => entry.Message.Default == message).Select(entry => entry.Param).ToArray();
        }

        [Fact]
        public void ScanDeletesOldFilesAndLogsThem()
        {
            // The log file is 60 days old in a 30-day folder, yet it must survive because Check is
            // given LogPath.
            MakeFile(LogPath, 60);
            string kept1 = MakeFile(Path.Combine(Dir, "Watched", "new.txt"), 0);
            string flat = Path.Combine(Dir, "Flat");
            string flatOld = MakeFile(Path.Combine(flat, "old.txt"), 60);
            string kept2 = MakeFile(Path.Combine(flat, "new.txt"), 0);
            // Flat is not recursive, so this 60-day-old file in its subfolder stays.
            string kept3 = MakeFile(Path.Combine(flat, "Sub", "old.txt"), 60);
            string deep = Path.Combine(Dir, "Deep");
            string deepOld = MakeFile(Path.Combine(deep, "old.txt"), 60);
            string kept4 = MakeFile(Path.Combine(deep, "new.txt"), 0);
            // Deep is recursive, so its subfolder is scanned and this file goes.
            string deepSubOld = MakeFile(Path.Combine(deep, "Sub", "old.txt"), 60);
            // Folder takes a path, a day limit and a recursive flag, as SettingsTests reads them
            // back.
            Folders.Add(new Folder(Path.GetDirectoryName(LogPath), 30, false));
            Folders.Add(new Folder(flat, 30, false));
            Folders.Add(new Folder(deep, 30, true));

            Scan();

            Assert.All(new[] { LogPath, kept1, kept2, kept3, kept4 }, path => Assert.True(File.Exists(path), path));
            string[] deleted = { flatOld, deepOld, deepSubOld };
            Assert.All(deleted, path => Assert.False(File.Exists(path), path));
            // Deletion order is not fixed, so both sides are sorted.
            Assert.Equal(deleted.OrderBy(path => path), Logged("Deleted").OrderBy(path => path));
            // Skip(1) drops the "data" line from MakeFile, which shows the log was appended to,
            // not recreated; the rest must be exactly the three Deleted lines.
            string[] lines = File.ReadAllLines(LogPath).Skip(1).ToArray();
            Assert.Equal(deleted.Length, lines.Length);
            Assert.All(deleted, path => Assert.Contains(lines, line => line.EndsWith(" Deleted " + path)));
        }

        [Fact]
        public void MissingFolderIsLoggedAndTheNextIsScanned()
        {
            string next = Path.Combine(Dir, "Next");
            string old = MakeFile(Path.Combine(next, "old.txt"), 60);
            // Missing is never created; one "Folder info error" is expected, and Next must still
            // be scanned.
            Folders.Add(new Folder(Path.Combine(Dir, "Missing"), 30, false));
            Folders.Add(new Folder(next, 30, false));

            Scan();

            Assert.Single(Logged("Folder info error"));
            Assert.False(File.Exists(old));
        }

        [Fact]
        public void UnopenableLogFileIsLoggedAndTheScanGoesOn()
        {
            string old = MakeFile(Path.Combine(Dir, "Watched", "old.txt"), 60);
            // Scan reads LogPath when it runs, so this folder that does not exist makes the open
            // fail; deletion must still go on.
            LogPath = Path.Combine(Dir, "No Such Folder", "TelviVio.log");
            Folders.Add(new Folder(Path.Combine(Dir, "Watched"), 30, false));

            Scan();

            Assert.Single(Logged("Open log file error"));
            Assert.Equal(new[] { old }, Logged("Deleted"));
            Assert.False(File.Exists(old));
        }

        [Fact]
        public void SetLinesKeepsTheNewestFirst()
        {
            for (int i = 0; i < 5; i++)
                Log.Write(SystemIcon.Information, "Start scanning", i.ToString(), false);

            Log.SetLines(3);
            Log.Write(SystemIcon.Information, "Start scanning", "5", false);

            // Entries holds the newest first. After SetLines(3) and one more write, only 5, 4 and
            // 3 remain.
            Assert.Equal(new[] { "5", "4", "3" }, Log.Entries.Select(entry => entry.Param));
        }

        [Fact]
        public void OnlyFileEntriesWithAFilenameReachTheFile()
        {
            // Filename is still unset here, so this entry goes nowhere but Entries; the next one
            // is not a file entry.
            Log.Write(SystemIcon.Warning, "Deleted", "no name", true);
            Log.Filename = LogPath;
            Directory.CreateDirectory(Path.GetDirectoryName(LogPath));
            Log.Write(SystemIcon.Information, "Start scanning", "screen only", false);
            Log.Write(SystemIcon.Warning, "Deleted", "to file", true);
            Log.CloseFile();

            string[] lines = File.ReadAllLines(LogPath);
            Assert.Single(lines);
            Assert.EndsWith(" Deleted to file", lines[0]);
        }

        [Fact]
        public void OpenFileWhileOpenKeepsTheFile()
        {
            Log.Filename = LogPath;
            Directory.CreateDirectory(Path.GetDirectoryName(LogPath));
            Log.Write(SystemIcon.Warning, "Deleted", "first", true);
            // After a Write has already put a line in the file, OpenFile must raise no error and
            // lose nothing.
            Log.OpenFile();
            Log.Write(SystemIcon.Warning, "Deleted", "second", true);
            Log.CloseFile();

            Assert.Empty(Logged("Open log file error"));
            Assert.Equal(2, File.ReadAllLines(LogPath).Length);
        }

        [Fact]
        public void NothingIsWrittenAfterCloseFile()
        {
            string watched = Path.GetDirectoryName(LogPath);
            MakeFile(Path.Combine(watched, "new.txt"), 0);
            Folders.Add(new Folder(watched, 30, false));
            // This scan deletes nothing, so it writes no line.
            Scan();
            MakeFile(Path.Combine(watched, "old.txt"), 60);

            // A scan with "Write log file" off sets no Filename.
            Folders.Check(LogPath, Log);
            // Filename still holds LogPath from the first scan, but after CloseFile this Deleted
            // entry must reach only Entries; the log file never comes to exist.
            Log.CloseFile();

            Assert.Single(Logged("Deleted"));
            Assert.False(File.Exists(LogPath));
        }
    }
}
