/*
 * Shows the about dialog of the RaldaRex COM component, filled with translated labels and program
 * details and parented to the application's main window. The labels are TransString fields, so
 * they follow the active translation. Init forces those fields to be created up front.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using RaldaRex;

namespace Common
{
    public static class BeltaDexDialog
    {
        /// <summary>
        /// Used as the icon id whenever Show is given a negative value.
        /// </summary>
        public static int IconId = 0x7f00;  // 32512

        private static TransString Title = "About program";
        private static TransString Version = "Version";
        private static TransString ProductsList = "Products list:";
        private static TransString RegisteredTo = "This product is registered to:";
        private static TransString Rights = "All rights reserved";
        private static TransString Description = ProgramInfo.Description;

        public static void Show(int icon = -1)
        {
            RaldaRex.ShowAboutDlg dlg = new RaldaRex.ShowAboutDlg();
            RaldaRex.IBeltaDexSetString itf = (RaldaRex.IBeltaDexSetString)dlg;
            // Each slot is set by index, as the trailing comments name. The TransString passed in
            // converts implicitly to its current translation text.
            itf.SetString(0, Title); // sTitle
            itf.SetString(5, ProgramInfo.Company + ". " + Rights); // sCopyrightName
            // The current year is appended each time the dialog is shown.
            itf.SetString(4, ProgramInfo.Copyright + " - " + DateTime.Now.Year); // sCopyrightText
            itf.SetString(7, ProductsList); // sProductList
            itf.SetString(3, Description); // sDescription
            itf.SetString(1, ProgramInfo.Title); // sProduct
            itf.SetString(6, RegisteredTo); // sRegisteredTo
            itf.SetString(2, Version + " " + ProgramInfo.FileVersion); // sVersion

            if (icon < 0)
                icon = IconId;
            // The instance handle is taken from the module that holds the running Application
            // type. The parent handle comes from the main window, which must already have a window
            // handle.
            long hInst = Marshal.GetHINSTANCE(Application.Current.GetType().Module).ToInt64();
            long hParent = new WindowInteropHelper(Application.Current.MainWindow).Handle.ToInt64();
            // The current thread culture is the one that TranslationManager sets when a language
            // is chosen.
            int Lcid = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;

            // show
            ((IShowAboutDlgDispatch)dlg).ShowAboutDlg2(hParent, hInst, icon, 1, Lcid);
        }

        public static void Init()
        {
            string s;
            // Reading each field makes the static initializers run, so every label is registered
            // with Translation as soon as Init is called rather than on the first Show.
            s = Title;
            s = Version;
            s = ProductsList;
            s = RegisteredTo;
            s = Rights;
            s = Description;
        }
    }
}
