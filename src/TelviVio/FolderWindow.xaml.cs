/*
 * Modal dialog that edits a Folder's path, recursive flag and day count. Show centres the window
 * over the main window, copies the folder's values into the controls and blocks in ShowDialog,
 * then copies the controls back into the folder only when OK was pressed.
 */
using System.ComponentModel;
using System.Windows;
using Common;

namespace TelviVio
{
    public partial class FolderWindow
    {
        public static TransString TitleNew = "Add new folder";
        public static TransString TitleEdit = "Folder properties";

        public Folder Folder;
        public string LastPath;
        public bool Result;

        public FolderWindow()
        {
            InitializeComponent();
        }

        public bool Show(Folder folder, bool isnew)
        {
            Owner = Application.Current.MainWindow;
            // The window is centred using the owner's position and actual size and this window's
            // Width and Height, so Width and Height must be set numbers for the arithmetic to give
            // a position.
            Left = Owner.Left + Owner.ActualWidth / 2 - Width / 2;
            Top = Owner.Top + Owner.ActualHeight / 2 - Height / 2;

            Folder = folder;

            Title = isnew ? TitleNew : TitleEdit;
            textBoxPath.Text = Folder.Path.Val;
            checkBoxSubfolders.IsChecked = Folder.Recursive.Val;
            textBoxDays.Text = Folder.Days.Value;
            // For a new folder the path comes only from browsing, and OK stays disabled until a
            // path is chosen; an existing folder cannot be browsed again.
            buttonBrowse.IsEnabled = isnew;
            buttonOk.IsEnabled = !isnew;

            // Result is reset on every call and set only by the OK handler, so closing the window
            // any other way returns false and leaves the folder unchanged.
            Result = false;

            ShowDialog();

            if (!Result)
            {
                return false;
            }

            Folder.Path.Val = textBoxPath.Text;
            Folder.Recursive.Val = checkBoxSubfolders.IsChecked.IsTrue();
            Folder.Days.Value = textBoxDays.Text;

            return true;
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            Result = true;
            DialogResult = true;
        }

        private void textBoxDays_LostFocus(object sender, RoutedEventArgs e)
        {
            textBoxDays.Text = Folder.Days.ValidateString(textBoxDays.Text);
        }

        private void buttonBrowse_Click(object sender, RoutedEventArgs e)
        {
            if (!FolderBrowserDialog.Show(ref LastPath))
            {
                return;
            }

            textBoxPath.Text = LastPath;
            buttonOk.IsEnabled = true;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled and the window hidden instead, which keeps this instance usable
            // for later Show calls.
            e.Cancel = true;
            Hide();
        }
    }
}
