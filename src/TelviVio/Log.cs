/*
 * Keeps a newest-first list of entries for display, capped at Lines, and can also append entries
 * to a UTF-8 text file. Write builds an Entry, writes it to the file when asked and a file name is
 * set, then puts it at the top of Entries. Entry exposes Show properties for binding, and Update
 * re-raises ShowMessage on every entry so the messages are read again through TransString.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Media.Imaging;
using Common;

namespace TelviVio
{
    public class Log
    {
        public class Entry : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public DateTime Time;
            public SystemIcon Icon;
            public TransString Message;
            public string Param;

            public Entry(SystemIcon icon, TransString message, string param)
            {
                Time = DateTime.Now;
                Icon = icon;
                Message = message;
                Param = param;
            }

            public string ShowTime { get { return Time.SecString(); } }

            public BitmapSource ShowIcon { get { return SystemImage.Icon(Icon); } }

            public string ShowMessage
            {
                get { return Message; }
            }

            public string ShowParam { get { return Param; } }

            public void Update()
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ShowMessage"));
                }
            }
        }

        public ObservableCollection<Entry> Entries;
        /// <summary>
        /// Lines starts at 0, and AddEntry then removes each new entry at once, so nothing is kept
        /// until SetLines gives a positive count.
        /// </summary>
        public int Lines;
        public string Filename;
        public StreamWriter Writer;

        public Log()
        {
            Entries = new ObservableCollection<Entry>();
        }

        public void SetLines(int lines)
        {
            Lines = lines;
            // Lowering the limit drops the oldest entries from the end until Count equals Lines.
            while (Entries.Count > Lines)
            {
                Entries.RemoveAt(Lines);
            }
        }

        void AddEntry(Entry entry)
        {
            Entries.Insert(0, entry);
            if (Entries.Count > Lines)
            {
                Entries.RemoveAt(Lines);
            }
        }

        void AddEntry(SystemIcon icon, TransString message, string param)
        {
            AddEntry(new Entry(icon, message, param));
        }

        static TransString openerr = "Open log file error";

        public void OpenFile()
        {
            // CloseFile clears Filename, so the name is kept across it.
            string filename = Filename;
            CloseFile();
            Filename = filename;

            try
            {
                Writer = new StreamWriter(Filename, true, Encoding.UTF8);
            }
            catch (Exception exc)
            {
                AddEntry(SystemIcon.Error, openerr, exc.ToString());
            }
        }

        /// <summary>
        /// Clears Filename as well as the writer, so file output stops until Filename is set again.
        /// </summary>
        public void CloseFile()
        {
            Filename = null;
            if (Writer == null)
            {
                return;
            }

            Writer.Close();
            Writer = null;
        }

        public void Write(SystemIcon icon, TransString message, string param, bool file)
        {
            Entry entry = new Entry(icon, message, param);

            // The file gets message.Default, the untranslated text, while the list shows the
            // translated text through ShowMessage. The writer is opened on first use, and when
            // opening fails an error entry is added and this entry still reaches the list.
            if (file && !Filename.IsEmpty())
            {
                if (Writer == null)
                {
                    OpenFile();
                }

                if (Writer != null)
                {
                    Writer.WriteLine(entry.ShowTime + " " + message.Default + " " + param);
                }
            }

            AddEntry(entry);
        }

        public void Update()
        {
            foreach (Entry entry in Entries)
            {
                entry.Update();
            }
        }
    }
}
