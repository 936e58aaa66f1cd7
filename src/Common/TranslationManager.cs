/*
 * Finds translation files named after a base file path and loads the chosen one into Translation.
 * The files are either "<lang>\<name>.xlang" in subfolders or "<name>.<lang>.xlang" beside the
 * file. SetTranslation also sets the thread cultures. An empty name resets to the default text,
 * and "*" picks the first language whose region matches the current one. TranslationMenu puts a
 * default item into a menu and rebuilds the language items after it each time the submenu opens,
 * keeping the items that follow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Common
{
    public class TranslationManager
    {
        /// <summary>
        /// Describes one available language. Region is true when its specific culture's country
        /// matches the current region, and Current marks the active language.
        /// </summary>
        public class LanguageEntry
        {
            public string Name;
            public string Native;
            public string English;
            public string File;
            public CultureInfo Culture;
            public bool Region;
            public bool Current;
            public LanguageEntry(string name, string file)
            {
                Region = false;
                Current = false;
                Culture = CultureInfo.InvariantCulture;
                // The empty name stands for the untranslated default text and has no file.
                if (name == "")
                {
                    // default language
                    Name = "";
                    Native = "English";
                    English = "(default)";
                    File = "";
                    return;
                }
                Name = name.ToLowerInvariant();
                Native = name;
                English = "";
                File = file;
                try
                {
                    Culture = CultureInfo.GetCultureInfo(name);
                    // Capitalizes the native name by the culture's rules, so "français" becomes
                    // "Français".
                    Native = char.ToUpper(Culture.NativeName[0], Culture).ToString() + Culture.NativeName.Substring(1);
                    English = Culture.EnglishName;
                    // A neutral name has no region, so its specific culture gives it, as "de" gives
                    // de-DE.
                    RegionInfo ri = new RegionInfo(CultureInfo.CreateSpecificCulture(name).LCID);
                    Region = ri.GeoId == RegionInfo.CurrentRegion.GeoId;
                }
                catch { }
            }
        }

        /// <summary>
        /// One shared instance is placed at index 0 of every list, which is why the loops over
        /// Translations start at 1.
        /// </summary>
        public static readonly LanguageEntry DefaultLanguageEntry = new LanguageEntry("", "");

        /// <summary>
        /// Null until BuildTranslations runs.
        /// </summary>
        public List<LanguageEntry> Translations;

        public string Filename;

        /// <summary>
        /// Always stored lowercased, matching LanguageEntry.Name, so the Current comparisons are
        /// case-insensitive.
        /// </summary>
        public string CurrentTranslation;

        public bool Subfolders;

        public TranslationManager(string file, bool subfolders, string translation)
        {
            Filename = file;
            Subfolders = subfolders;
            SetTranslation(translation);
        }

        public bool SetTranslation(string translation)
        {
            CurrentTranslation = translation.ToLowerInvariant();
            if (CurrentTranslation == "")
            {
                ResetTranslation();
                return true;
            }
            if (CurrentTranslation == "*")
            {
                // The list is built only if it does not exist yet, so "*" sees languages as of the
                // last build.
                if (Translations == null)
                    BuildTranslations();
                // The first language in directory order whose region matches wins. Unlike a named
                // language, this branch leaves the thread culture as it is.
                for (int i = 1; i < Translations.Count; i++)
                {
                    if (Translations[i].Region)
                    {
                        CurrentTranslation = Translations[i].Name;
                        Exception err;
                        return Translation.ReadFromXml(Translations[i].File, out err);
                    }
                }
                // With no matching region, the default text is restored and false tells the caller
                // that no file was loaded.
                ResetTranslation();
                return false;
            }
            try
            {
                // A neutral name gives a specific culture, so "de" becomes de-DE. A name that is
                // not a culture falls back to invariant, but its file is still tried.
                CultureInfo info = CultureInfo.CreateSpecificCulture(CurrentTranslation);
                Thread.CurrentThread.CurrentCulture = info;
                Thread.CurrentThread.CurrentUICulture = info;
            }
            catch (Exception)
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            }
            // With Filename "C:\App\App.exe" and "de", subfolders give "C:\App\de\App.xlang" and
            // otherwise "C:\App\App.de.xlang".
            string path = Subfolders
                ? string.Format("{0}\\{1}\\{2}.xlang", Path.GetDirectoryName(Filename), CurrentTranslation, Path.GetFileNameWithoutExtension(Filename))
                : string.Format("{0}\\{2}.{1}.xlang", Path.GetDirectoryName(Filename), CurrentTranslation, Path.GetFileNameWithoutExtension(Filename));
            Exception error;
            // ReadFromXml resets all entries first, so a missing or unreadable file leaves the
            // default text and returns false.
            return Translation.ReadFromXml(path, out error);
        }

        public void ResetTranslation()
        {
            CurrentTranslation = "";
            Common.Translation.Reset();
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        public void BuildTranslations()
        {
            // The list is rebuilt from disk on each call, and every Current flag is recomputed
            // against CurrentTranslation.
            Translations = Subfolders ? GetSubfolderTranslations(Filename) : GetNeighbourTranslations(Filename);
            foreach (LanguageEntry entry in Translations)
                entry.Current = entry.Name == CurrentTranslation;
        }

        public List<LanguageEntry> GetSubfolderTranslations(string file)
        {
            List<LanguageEntry> entries = new List<LanguageEntry>();
            entries.Add(DefaultLanguageEntry);
            DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(file));
            // Each direct subfolder that holds "<name>.xlang" becomes a language named after the
            // folder. Only the first match in a folder is used.
            string pattern = Path.GetFileNameWithoutExtension(file) + ".xlang";
            foreach (DirectoryInfo sub in dir.GetDirectories())
            {
                FileInfo[] subfiles = sub.GetFiles(pattern);
                if (subfiles.Length == 0)
                    continue;
                entries.Add(new LanguageEntry(sub.Name, subfiles[0].FullName));
            }
            return entries;
        }

        public List<LanguageEntry> GetNeighbourTranslations(string file)
        {
            List<LanguageEntry> entries = new List<LanguageEntry>();
            entries.Add(DefaultLanguageEntry);
            DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(file));
            string pattern = Path.GetFileNameWithoutExtension(file) + ".*.xlang";
            foreach (FileInfo entry in dir.GetFiles(pattern))
            {
                // "App.de.xlang" gives "App.de" and then ".de". A name of one character or less
                // means there is no language part, and that file is skipped.
                string name = Path.GetExtension(Path.GetFileNameWithoutExtension(entry.Name));
                if (name.Length <= 1)
                    continue;
                entries.Add(new LanguageEntry(name.Substring(1), entry.FullName));
            }
            return entries;
        }
    }

    /// <summary>
    /// Item is the parent menu, and Index is where the default item goes. Tail counts the items
    /// that were at or after Index before insertion, and those stay at the end.
    /// </summary>
    public class TranslationMenu: TranslationManager
    {
        MenuItem Item;
        int Index;
        int Tail;
        MenuItem DefaultItem;

        public TranslationMenu(MenuItem item, int index, string file, bool subfolders, string translation)
            : base(file, subfolders, translation)
        {
            Item = item;
            Index = index;
            Item.SubmenuOpened += Item_SubmenuOpened;
            // Only the default item carries the context menu for copying the dictionary to the
            // clipboard.
            DefaultItem = Make(DefaultLanguageEntry);
            DefaultItem.Click += Default_Click;
            ContextMenu context = new ContextMenu();
            MenuItem copyAll = new MenuItem();
            copyAll.Header = "Copy all dictionary to clipboard";
            copyAll.Click += copy_AllClick;
            context.Items.Add(copyAll);
            MenuItem copyPart = new MenuItem();
            copyPart.Header = "Copy untranslated entries to clipboard";
            copyPart.Click += copy_PartClick;
            context.Items.Add(copyPart);
            DefaultItem.ContextMenu = context;
            // Tail is counted before the insert. With 5 items and Index 2, Tail is 3, and the last
            // three items stay after every language item.
            Tail = Item.Items.Count - Index;
            Item.Items.Insert(Index, DefaultItem);
        }

        MenuItem Make(LanguageEntry le)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.IsCheckable = true;
            menuItem.IsChecked = le.Current;
            menuItem.Header = le.Native;
            menuItem.ToolTip = le.English;
            // The Tag holds the lowercase name that a click passes to SetTranslation. The default
            // item's empty name resets to the default text.
            menuItem.Tag = le.Name;
            return menuItem;
        }

        void Default_Click(object sender, RoutedEventArgs e)
        {
            // Used for the default item and every language item, each of which is told apart only
            // by its Tag.
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null)
                return;
            string name = menuItem.Tag as string;
            if (name == null)
                return;
            SetTranslation(name);
        }

        void copy_AllClick(object sender, RoutedEventArgs e)
        {
            Translation.CopyToClipboard(true);
        }

        void copy_PartClick(object sender, RoutedEventArgs e)
        {
            Translation.CopyToClipboard(false);
        }

        void Item_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            BuildTranslations();
            // Language items lie between the default item and the tail. With 8 items, Index 2 and
            // Tail 3, first is 3 and count is 2.
            int first = Math.Min(Index + 1, Item.Items.Count);
            int count = Math.Max(0, Item.Items.Count - first - Tail);
            // Language items get their check state from Current in Make. Only the default item's
            // check is recomputed here.
            DefaultItem.IsChecked = CurrentTranslation == "";
            int index = first;
            while (count > 0)
            {
                Item.Items.RemoveAt(index);
                count--;
            }
            // Index 0 is skipped because the default entry already has its own fixed item.
            for (int i = 1; i < Translations.Count; i++)
            {
                MenuItem menuItem = Make(Translations[i]);
                menuItem.Click += Default_Click;
                Item.Items.Insert(index, menuItem);
                index++;
            }
        }
    }
}
