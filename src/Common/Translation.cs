/*
 * Keeps a global dictionary keyed by default text. Each entry holds one translation and every
 * TransString created with that text. Loading from XML first resets every entry to its key, then
 * applies the file's pairs, pushes the results into all registered strings and raises Changed.
 * Only keys that some TransString has already registered can take a translation, so strings
 * created after a load show their entry's current translation.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Common
{
    public static class Translation
    {
        public static void Nothing()
        { 
        }

        public delegate void ChangedDelegate();
        /// <summary>
        /// Starting with Nothing subscribed means raising Changed never finds a null delegate.
        /// </summary>
        public static event ChangedDelegate Changed = Nothing;

        /// <summary>
        /// Groups every TransString that shares one default text, so a single translation updates
        /// all of them.
        /// </summary>
        public class Entry
        {
            public string Key;
            public string Translation;
            public List<TransString> Strings;

            public Entry(string key)
            {
                Key = key;
                // A new entry starts untranslated, with its translation equal to its key.
                Translation = key;
                Strings = new List<TransString>();
            }

            public void Add(TransString ts, bool init)
            {
                Strings.Add(ts);
                // With init false, the string keeps showing its default text until the next
                // UpdateTranslation.
                if (init)
                    ts.Translation = Translation;
            }
            public void Remove(TransString ts)
            {
                // Removing the last string still leaves the entry in Index, so its translation is
                // kept and exported.
                Strings.Remove(ts);
            }
            public void UpdateTranslation()
            {
                foreach (TransString ts in Strings)
                    ts.Translation = Translation;
            }
        }
        public static Dictionary<string, Entry> Index = new Dictionary<string, Entry>();

        public static void Add(TransString ts, bool init)
        {
            // Strings with null or empty default text are never indexed and so are never
            // translated.
            if (ts.Default == null || ts.Default.Length == 0)
                return;
            Entry entry;
            if (!Index.TryGetValue(ts.Default, out entry))
            {
                entry = new Entry(ts.Default);
                Index.Add(entry.Key, entry);
            }
            entry.Add(ts, init);
        }

        public static void Remove(TransString ts)
        {
            if (ts.Default == null || ts.Default.Length == 0)
                return;
            Entry entry;
            if (!Index.TryGetValue(ts.Default, out entry))
                return;
            entry.Remove(ts);
        }

        public static string GetTranslation(string key)
        {
            if (key == null || key.Length == 0)
                return key;
            Entry entry;
            // An unknown key comes back unchanged, so callers get the default text.
            if (!Index.TryGetValue(key, out entry))
                return key;
            return entry.Translation;
        }

        public static void SetTranslation(string key, string translation)
        {
            if (key == null || key.Length == 0)
                return;
            Entry entry;
            if (!Index.TryGetValue(key, out entry))
                return;
            // This only stores the text. Registered strings change only when UpdateTranslation
            // runs, and keys that are not in Index are dropped.
            entry.Translation = translation;
        }

        public static void Reset()
        {
            // Puts every entry back to its key and pushes that into all strings before Changed is
            // raised.
            foreach (Entry entry in Index.Values)
            {
                entry.Translation = entry.Key;
                entry.UpdateTranslation();
            }
            Changed();
        }

        static XName nroot = "Dictionary";
        static XName nentry = "Entry";
        static XName ndef = "Default";
        static XName ntra = "Translation";

        public static void CopyToClipboard(bool all)
        {
            XElement root = new XElement(nroot);
            List<XElement> ul = new List<XElement>();
            foreach (Entry entry in Index.Values)
            {
                // An entry counts as untranslated when its translation still equals its key.
                bool untranslated = entry.Key == entry.Translation;
                if (all | untranslated)
                {
                    XElement elem = new XElement(nentry);
                    elem.Add(new XAttribute(ndef, entry.Key));
                    elem.Add(new XAttribute(ntra, entry.Translation));
                    // Untranslated entries are collected apart and appended after the translated
                    // ones, so they come last in the clipboard text.
                    if (untranslated)
                        ul.Add(elem);
                    else
                        root.Add(elem);
                }
            }
            foreach (var elem in ul)
                root.Add(elem);
            System.Windows.Clipboard.SetText(root.ToString());
        }
      
        public static bool WriteToXml(string file, out Exception err)
        {
            err = null;
            XElement root = new XElement(nroot);
            foreach (Entry entry in Index.Values)
            {
                XElement elem = new XElement(nentry);
                elem.Add(new XAttribute(ndef, entry.Key));
                elem.Add(new XAttribute(ntra, entry.Translation));
                root.Add(elem);
            }
            try
            {
                XDocument xml = new XDocument(new XDeclaration("1.0", "utf-16", "yes"), root);
                xml.Save(file);
            }
            catch (Exception e)
            {
                err = e;
            }
            // Returns true only if saving did not throw. Otherwise the exception is handed back
            // through err.
            return err == null;
        }

        public static bool ReadFromXml(string file, out Exception err)
        {
            err = null;
            // Every entry is reset before reading, so entries that the file does not mention fall
            // back to their default text.
            foreach (Entry entry in Index.Values)
                entry.Translation = entry.Key;
            try
            {
                XElement root = XElement.Load(file);
                IEnumerable<XElement> entries = root.Elements(nentry);
                foreach (XElement elem in entries)
                {
                    XAttribute def = elem.Attribute(ndef);
                    XAttribute tra = elem.Attribute(ntra);
                    // Elements that lack either attribute are skipped.
                    if (def != null && tra != null)
                        SetTranslation(def.Value, tra.Value);
                }
            }
            catch (Exception e)
            {
                err = e;
            }
            // This runs even after a load error, so pairs read before the failure are applied and
            // the rest show default text.
            foreach (Entry entry in Index.Values)
                entry.UpdateTranslation();
            Changed();
            return err == null;
        }
    }
}
