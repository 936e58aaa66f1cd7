/*
 * Declares two COM interfaces, each matched by GUID. The first is dual and dispatch-callable, and
 * its single method opens an about dialog from parent window, module, icon, license and locale
 * arguments. The second is IUnknown-only and sets a string at an index.
 */
using System;
using System.Runtime.InteropServices;

namespace RaldaRex
{
    [ComImport, Guid("D09CB827-1A1F-46E1-BDFE-92BD8D96D8E1"), InterfaceType(ComInterfaceType.InterfaceIsDual), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IShowAboutDlgDispatch
    {
        [DispId(1)]
        void ShowAboutDlg2([In] Int64 lParentHwnd, [In] Int64 lModuleHandle, [In] Int32 lIconID, [In] Int32 lUserLicenseRequire, [In] Int32 lLocale);
    }

    [ComImport, Guid("E3608DE0-A4FC-4B80-B7DE-FF1E84885DA6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(false), TypeLibType(4160)]
    public interface IBeltaDexSetString
    {
        void SetString([In] Int32 lIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrString);
    }
}
