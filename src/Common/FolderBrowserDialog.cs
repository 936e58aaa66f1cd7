using System.Windows.Forms;

namespace Common
{
    public static class FolderBrowserDialog
    {
        /// <summary>
        /// A folder picker that starts at path. On OK it sets path to the folder chosen and returns
        /// true; otherwise path stays and it returns false.
        /// </summary>
        public static bool Show(ref string path)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.SelectedPath = path;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                path = dialog.SelectedPath;
                return true;
            }
        }
    }
}
