// Stand-in for the vendor's COM class RaldaRex.ShowAboutDlg (the About dialog), which is not to be
// had here. It keeps the texts it is given and shows them in a plain message box. It shows no
// registered owner: it is no licence and grants none.
using System.Windows;

namespace RaldaRex
{
    public class ShowAboutDlg : IBeltaDexSetString, IShowAboutDlgDispatch
    {
        /// <summary>
        /// 0 title, 1 product, 2 version, 3 description, 4 copyright text, 5 copyright name,
        /// 6 registered-to caption, 7 products-list caption.
        /// </summary>
        public string[] Strings = new string[8];

        public void SetString(int lIndex, string bstrString)
        {
            Strings[lIndex] = bstrString;
        }

        public void ShowAboutDlg2(long lParentHwnd, long lModuleHandle, int lIconID, int lUserLicenseRequire, int lLocale)
        {
            string text = string.Join("\n", Strings[1], Strings[2], Strings[3], Strings[4], Strings[5]);
            MessageBox.Show(Application.Current.MainWindow, text, Strings[0]);
        }
    }
}
