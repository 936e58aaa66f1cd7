/*
 * Keeps a list of folders in a tray-resident window and periodically hands them to Folders.Check
 * together with a Log. The constructor wires things in a fixed order: settings attributes are
 * registered with SetsFile before LoadSettings runs, and their loaded values then fill the
 * controls. Operate gates timed scanning. An hourly DispatcherTimer runs Scan only when Operate is
 * set and more than six hours have passed since LastScan. Closing the window only hides it unless
 * an exit command sets TrueExit, and Window_Closed then stores columns, the last folder path and
 * the settings.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using Common;

namespace TelviVio
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Texts for labels, log entries and the delete prompt are held as TransString and cast to
        /// string where a plain string is needed.
        /// </summary>
        private static TransString mStarted = "Program started";
        /// <summary>
        /// {0} receives the folder's path in buttonDelete_Click, and \n splits the prompt into two
        /// lines.
        /// </summary>
        private static TransString qDelete = "Folder {0} is about to be removed from the list\nDo you wish to continue?";
        private static TransString mStart = "Start";
        private static TransString mStop = "Stop";
        private static TransString mActive = "Folder monitor is active";
        private static TransString mActivated = "Folder monitor is activated";
        private static TransString mInactive = "Folder monitor is deactivated";
        private static TransString mLast = "Last scanning";

        /// <summary>
        /// Created with the product name; its Message event reopens this window, and it is closed
        /// in Window_Closed.
        /// </summary>
        private OnlyOne One;
        private Common.NotifyIcon TrayIcon;
        private FolderWindow FolderWindow;
        private WpfTranslation TraMain;
        private WpfTranslation TraFolder;
        private TranslationMenu TraMenu;
        private SetsFile SetsFile;
        private ElemWindowPos MainPos;
        private GridViewColumns SaveColumns;
        /// <summary>
        /// Element that holds every Attr field below; each one keeps its constructor default until
        /// SetsFile.LoadSettings runs.
        /// </summary>
        private Elem Settings;
        private AttrString CurrTranslation;
        private AttrString FolderPath;
        private AttrString LogPath;
        private AttrBool StartWithSystem;
        private AttrBool StartWorking;
        private AttrBool StartInTray;
        private AttrBool WriteLog;
        /// <summary>
        /// Built with 300, 100 and 10000; Value is its text form and Val its number.
        /// </summary>
        private AttrIntRange LogLines;
        /// <summary>
        /// Starts at DateTime.MinValue, which ShowState treats as never scanned.
        /// </summary>
        private AttrDateTime LastScan;
        private Folders Folders;
        private Log Log;
        private DispatcherTimer Timer;
        /// <summary>
        /// Set only by CloseProgram; while it is false, Window_Closing cancels the close and hides
        /// the window instead.
        /// </summary>
        private bool TrueExit;
        /// <summary>
        /// True while monitoring is active; Timer_Tick does nothing when it is false, but
        /// buttonScanNow_Click scans regardless.
        /// </summary>
        private bool Operate;

        public MainWindow()
        {
            InitializeComponent();
            string product = ProgramInfo.Product;
            // Company and product are joined with a backslash to give the name SetsFile is created
            // with.
            string settingsName = ProgramInfo.Company + "\\" + product;
            Title = ProgramInfo.Title + " " + ProgramInfo.ShortVersion;
            // Fallback log path next to the executable; it is replaced below if a default
            // directory is obtained.
            string defaultLogPath = Path.GetDirectoryName(ProgramInfo.Location) + "\\" + product + ".log";
            string defaultDirectory = "";
            // If this block throws, the exception is swallowed, and the log path keeps the
            // executable-folder fallback.
            try
            {
                defaultDirectory = new CynoRa.BravoNia().GetDefaultDirectory();
                // A trailing backslash is trimmed so the join below gives no doubled separator,
                // e.g. "D:\Work\" becomes "D:\Work" and the log path "D:\Work\<product>.log".
                if (defaultDirectory.Length > 0 && defaultDirectory[defaultDirectory.Length - 1] == '\\')
                    defaultDirectory = defaultDirectory.Substring(0, defaultDirectory.Length - 1);
                defaultLogPath = defaultDirectory + "\\" + product + ".log";
            }
            catch (Exception)
            {
            }

            One = new OnlyOne(product, true);
            One.Message += One_Message;
            Common.BeltaDexDialog.Init();

            // The tray icon is visible from startup, so the program stays reachable when
            // StartInTray keeps the window hidden.
            TrayIcon = new Common.NotifyIcon();
            TrayIcon.SetIcon(typeof(MainWindow), "tray.ico");
            TrayIcon.ToolTip = product;
            TrayIcon.ContextMenu = (ContextMenu)FindResource("TrayMenu");
            TrayIcon.Click += TrayIcon_Click;
            TrayIcon.Visible = true;

            FolderWindow = new FolderWindow();
            TraMain = new WpfTranslation(this);
            TraFolder = new WpfTranslation(FolderWindow);

            // Every settings object is bound to SetsFile here, but stored values are read only by
            // LoadSettings further down, so any new Attr field must be created before that call.
            SetsFile = new SetsFile(settingsName);
            MainPos = new ElemWindowPos(SetsFile, "MainWindow", this);
            SaveColumns = new GridViewColumns(SetsFile, "FoldersColumns", (GridView)listViewFolders.View);
            Settings = new Elem(SetsFile, "Settings");
            CurrTranslation = new AttrString(Settings, "Translation", "*");
            FolderPath = new AttrString(Settings, "FolderPath", defaultDirectory);
            LogPath = new AttrString(Settings, "LogPath", defaultLogPath);
            StartWithSystem = new AttrBool(Settings, "StartWithSystem", false);
            StartWorking = new AttrBool(Settings, "StartWorking", false);
            StartInTray = new AttrBool(Settings, "StartInTray", false);
            WriteLog = new AttrBool(Settings, "WriteLog", true);
            LogLines = new AttrIntRange(Settings, "LogLines", 300, 100, 10000);
            LastScan = new AttrDateTime(Settings, "LastScan", DateTime.MinValue);
            Folders = new Folders(SetsFile, "Folders");

            // The line limit is set from the default before loading and again after it, so the
            // "started" entry is written under the default limit.
            Log = new Log();
            Log.SetLines(LogLines.Val);
            Log.Write(SystemIcon.Information, mStarted, null, false);

            // Loads stored values into all objects created above; any read of Val before this line
            // sees the default.
            SetsFile.LoadSettings();
            // Hidden rather than closed, so the window can later be shown through OpenProgram.
            Visibility = StartInTray.Val ? Visibility.Hidden : Visibility.Visible;
            SaveColumns.SetColumns();
            listViewFolders.ItemsSource = Folders.Elements;
            listBoxLog.ItemsSource = Log.Entries;

            Common.BeltaDexDialog.Init();
            TraMenu = new TranslationMenu(menuItemHelp, 0, ProgramInfo.Location, false, CurrTranslation.Val);
            Translation.Changed += Translation_Changed;

            // Loaded values are copied into the controls; from here on, the click and focus
            // handlers write changes back into the attributes.
            FolderWindow.LastPath = FolderPath.Val;
            textBoxLogPath.Text = LogPath.Val;
            checkBoxWriteLog.IsChecked = WriteLog.Val;
            textBoxLines.Text = LogLines.Value;
            Log.SetLines(LogLines.Val);
            checkBoxStartWithSystem.IsChecked = StartWithSystem.Val;
            checkBoxStartWorking.IsChecked = StartWorking.Val;
            checkBoxStartInTray.IsChecked = StartInTray.Val;

            // Start also writes an activation entry to the log, while ShowState only updates the
            // labels.
            if (StartWorking.Val)
                Start();
            else
                ShowState();

            // The timer ticks hourly but scans only after more than six hours, so with a scan at
            // 08:00 the next one happens at the first tick after 14:00, up to about seven hours
            // later.
            Timer = new DispatcherTimer();
            Timer.Tick += Timer_Tick;
            Timer.Interval = TimeSpan.FromHours(1);
            Timer.Start();
            // An immediate call checks at startup instead of waiting an hour; a never-scanned
            // LastScan of MinValue makes it scan at once when monitoring is on.
            Timer_Tick(null, null);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (!Operate)
                return;
            // With LastScan at 08:00, a tick at 14:30 scans and a tick at 13:59 does not.
            if (DateTime.Now > LastScan.Val + TimeSpan.FromHours(6))
                Scan();
        }

        /// <summary>
        /// Stores the chosen translation and rebuilds folder rows, log entries and labels so their
        /// texts are produced again.
        /// </summary>
        private void Translation_Changed()
        {
            CurrTranslation.Val = TraMenu.CurrentTranslation;
            Folders.Update();
            Log.Update();
            ShowState();
        }

        /// <summary>
        /// Show comes before Restore so the saved position applies to a visible window, and
        /// Activate then brings it forward; the tray click, the tray menu and One messages all use
        /// it.
        /// </summary>
        private void OpenProgram()
        {
            Show();
            MainPos.Restore();
            Activate();
        }

        private void CloseProgram()
        {
            TrueExit = true;
            Close();
        }

        private void TrayIcon_Click(object sender, EventArgs e)
        {
            OpenProgram();
        }

        private void buttonExit_Click(object sender, RoutedEventArgs e)
        {
            CloseProgram();
        }

        /// <summary>
        /// A plain close hides the window, so the process, the tray icon and the timer keep
        /// running.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!TrueExit)
            {
                e.Cancel = true;
                Hide();
            }
        }

        /// <summary>
        /// Reached only on a real exit: the column layout and the folder window's last path are
        /// copied into settings before SaveSettings writes them.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            TrayIcon.Visible = false;
            SaveColumns.GetColumns();
            FolderPath.Val = FolderWindow.LastPath;
            SetsFile.SaveSettings();
            One.Close();
        }

        private void One_Message(string value)
        {
            OpenProgram();
        }

        private void checkBoxStartWithSystem_Click(object sender, RoutedEventArgs e)
        {
            // The registry is written immediately on each click, not at exit.
            StartWithSystem.Val = Extensions.IsTrue(checkBoxStartWithSystem.IsChecked);
            // The per-user Run key is used. The entry is named "TelviVio" and holds the executable
            // path.
            using (RegistryKey runKey = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run"))
            {
                string valueName = "TelviVio";
                if (StartWithSystem.Val)
                {
                    runKey.SetValue(valueName, ProgramInfo.Location);
                    return;
                }
                // With false, DeleteValue does not throw when the entry is already absent, so
                // unchecking without an existing entry causes no error.
                runKey.DeleteValue(valueName, false);
            }
        }

        private void checkBoxStartWorking_Click(object sender, RoutedEventArgs e)
        {
            StartWorking.Val = Extensions.IsTrue(checkBoxStartWorking.IsChecked);
        }

        private void checkBoxStartInTray_Click(object sender, RoutedEventArgs e)
        {
            StartInTray.Val = Extensions.IsTrue(checkBoxStartInTray.IsChecked);
        }

        private void TrayMenu_OpenProgram_Click(object sender, RoutedEventArgs e)
        {
            OpenProgram();
        }

        private void TrayMenu_ExitProgram_Click(object sender, RoutedEventArgs e)
        {
            CloseProgram();
        }

        private void HelpMenu_AboutProgram_Click(object sender, RoutedEventArgs e)
        {
            Common.BeltaDexDialog.Show(-1);
        }

        private void listViewFolders_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            buttonDelete.IsEnabled = listViewFolders.SelectedItem != null;
            buttonEdit.IsEnabled = listViewFolders.SelectedItem != null;
        }

        /// <summary>
        /// The folder is added only if the dialog returns true, and the new last row is then
        /// selected.
        /// </summary>
        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            Folder folder = new Folder();
            if (!FolderWindow.Show(folder, true))
                return;
            Folders.Add(folder);
            listViewFolders.SelectedIndex = Folders.Elements.Count - 1;
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            int index = listViewFolders.SelectedIndex;
            // A missing or stale selection is ignored; the folder is edited in place and then
            // folder.Update is called.
            if (index < 0 || index >= Folders.Elements.Count)
                return;
            Folder folder = Folders[index];
            if (!FolderWindow.Show(folder, false))
                return;
            folder.Update();
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            int index = listViewFolders.SelectedIndex;
            if (index < 0 || index >= Folders.Elements.Count)
                return;
            // Cancel leaves the list unchanged; otherwise the row is removed straight from
            // Folders.Elements, the collection bound to the list view.
            if (!TransMessageBox.ShowOkCancel(SystemIcon.Question, string.Format(qDelete, Folders[index].Path.Val), Title))
                return;
            Folders.Elements.RemoveAt(index);
        }

        private void checkBoxWriteLog_Click(object sender, RoutedEventArgs e)
        {
            WriteLog.Val = Extensions.IsTrue(checkBoxWriteLog.IsChecked);
        }

        private void textBoxLines_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text is applied on focus loss, then the box is rewritten from LogLines.Value and the
            // log limit set from the resulting Val.
            LogLines.Value = textBoxLines.Text;
            textBoxLines.Text = LogLines.Value;
            Log.SetLines(LogLines.Val);
        }

        private void buttonBrowseLog_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = "log";
            dialog.InitialDirectory = Path.GetDirectoryName(LogPath.Val);
            dialog.FileName = LogPath.Val;
            dialog.Filter = "*.log|*.log";
            // With overwrite prompting off, picking an existing log file raises no question; the
            // dialog starts from the current path.
            dialog.OverwritePrompt = false;
            if (!Extensions.IsTrue(dialog.ShowDialog()))
                return;
            LogPath.Val = dialog.FileName;
            textBoxLogPath.Text = LogPath.Val;
        }

        private void Scan()
        {
            // Log.Filename is set only when WriteLog is on, whereas Folders.Check always receives
            // LogPath; CloseFile follows the check, then LastScan is stamped.
            if (WriteLog.Val)
                Log.Filename = LogPath.Val;
            Folders.Check(LogPath.Val, Log);
            Log.CloseFile();
            LastScan.Val = DateTime.Now;
            ShowState();
        }

        private void buttonScanNow_Click(object sender, RoutedEventArgs e)
        {
            Scan();
        }

        private void ShowState()
        {
            buttonStartStop.Content = (string)(Operate ? mStop : mStart);
            labelStartStop.Content = (string)(Operate ? mActive : mInactive);
            // Any date more than 100 years back counts as never scanned, so the MinValue default
            // shows an empty label.
            if (LastScan.Val < DateTime.Now.AddYears(-100))
            {
                labelLastScan.Content = "";
                return;
            }
            // Shows the "Last scanning" prefix followed by the time formatted by
            // Extensions.SecString.
            labelLastScan.Content = (string)mLast + ":  " + Extensions.SecString(LastScan.Val);
        }

        private void Start()
        {
            Operate = true;
            ShowState();
            Log.Write(SystemIcon.Information, mActivated, null, false);
        }

        /// <summary>
        /// Stop reuses mInactive both as the label text and as the log entry.
        /// </summary>
        private void Stop()
        {
            Operate = false;
            ShowState();
            Log.Write(SystemIcon.Information, mInactive, null, false);
        }

        /// <summary>
        /// Toggles between Start and Stop based on Operate, and each branch logs the change.
        /// </summary>
        private void buttonStartStop_Click(object sender, RoutedEventArgs e)
        {
            if (Operate)
            {
                Stop();
                return;
            }
            Start();
        }
    }
}
