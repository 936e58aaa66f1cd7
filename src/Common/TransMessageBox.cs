using System;
using System.Windows;

namespace Common
{
    public static class TransMessageBox
    {
        /// <summary>
        /// A modal OK/Cancel question over the main window; true only for OK. An icon that the
        /// message box lacks shows none.
        /// </summary>
        public static bool ShowOkCancel(SystemIcon icon, string text, string caption)
        {
            MessageBoxImage image;
            Enum.TryParse(icon.ToString(), out image);
            return MessageBox.Show(Application.Current.MainWindow, text, caption, MessageBoxButton.OKCancel, image) == MessageBoxResult.OK;
        }
    }
}
