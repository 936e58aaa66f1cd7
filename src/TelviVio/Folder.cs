/*
 * Describes one watched folder, with a path, an age limit in days and a recursive flag held as
 * attributes of an XML element, and deletes files in it that have gone unchanged for longer than
 * that age. Check starts CheckFolder on Path, which removes each old file, writes each deletion or
 * failure to the Log, and descends into subfolders when Recursive is set. The Show properties feed
 * display binding, and Update raises change notices for two of them.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;
using Common;

namespace TelviVio
{
    public class Folder : Elem, INotifyPropertyChanged
    {
        public static TransString Yes = "Yes";
        public static XName FName = "Folder";

        public AttrString Path;
        public AttrIntRange Days;
        public AttrBool Recursive;

        public event PropertyChangedEventHandler PropertyChanged;

        public Folder() :
            base(null, FName)
        {
            Path = new AttrString(this, "Path", "");
            Days = new AttrIntRange(this, "Days", 30, 1, 500);
            Recursive = new AttrBool(this, "Recursive", false);
        }

        /// <summary>
        /// The parameterless constructor runs first, so the attributes exist before their values
        /// are set.
        /// </summary>
        public Folder(string path, int days, bool recursive) :
            this()
        {
            Path.Val = path;
            Days.Val = days;
            Recursive.Val = recursive;
        }

        public string ShowPath { get { return Path.Value; } }
        public string ShowDays { get { return Days.Value; } }
        /// <summary>
        /// Gives the translated "Yes" when Recursive is on and an empty string otherwise.
        /// </summary>
        public string ShowRecursive { get { return Recursive.Val ? (string)Yes : ""; } }

        /// <summary>
        /// Only ShowDays and ShowRecursive are announced, so a changed Path is not pushed to
        /// bindings by this call.
        /// </summary>
        public void Update()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("ShowDays"));
                PropertyChanged(this, new PropertyChangedEventArgs("ShowRecursive"));
            }
        }

        public void Check(string logname, Log log)
        {
            CheckFolder(logname, log, Path.Val);
        }

        static TransString mDeleted = "Deleted";
        static TransString mDeleteError = "Delete file error";
        static TransString mDirectoryError = "Folder info error";

        public void CheckFolder(string logname, Log log, string folder)
        {
            // The cutoff is now minus Days. With Days at 30, a file is deleted only when both its
            // creation and last write times are more than 30 days old, so a file created 40 days
            // ago but written 10 days ago is kept. The log file is skipped by comparing its
            // lower-cased full name with logname, which the caller has already lower-cased.
            var time = DateTime.Now.AddDays(-Days.Val);
            try
            {
                var dirInfo = new DirectoryInfo(folder);
                foreach (FileInfo info in dirInfo.GetFiles())
                {
                    if (info.CreationTime < time && info.LastWriteTime < time && info.FullName.ToLowerInvariant() != logname)
                    {
                        // Each delete has its own try, so one failing file is logged and the scan
                        // goes on; deletions also go to the log file, while errors go only to the
                        // entry list.
                        try
                        {
                            info.Delete();
                            log.Write(SystemIcon.Warning, mDeleted, info.FullName, true);
                        }
                        catch (Exception exception)
                        {
                            log.Write(SystemIcon.Error, mDeleteError, exception.ToString(), false);
                        }
                    }
                }

                if (Recursive.Val)
                {
                    // Each subfolder gets its own CheckFolder call with its own try, so a failing
                    // subfolder is logged without stopping its siblings; the same Days and logname
                    // apply at every depth.
                    foreach (DirectoryInfo info in dirInfo.GetDirectories())
                    {
                        CheckFolder(logname, log, info.FullName);
                    }
                }
            }
            catch (Exception exception)
            {
                // A directory error, such as a missing or unreadable folder, ends the scan of this
                // folder only.
                log.Write(SystemIcon.Error, mDirectoryError, exception.ToString(), false);
            }

        }
    }
}
