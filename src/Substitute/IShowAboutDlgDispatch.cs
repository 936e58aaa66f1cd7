using System;
using System.Runtime.InteropServices;

namespace Substitute
{
    /// <summary>
    /// This has the same GUID as RaldaRex.IShowAboutDlgDispatch, so both declarations describe one
    /// COM interface.
    /// </summary>
    [Guid("D09CB827-1A1F-46E1-BDFE-92BD8D96D8E1"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), ComImport]
    public interface IShowAboutDlgDispatch
    {
        [DispId(1)]
        void ShowAboutDlg2([In] long lParentHwnd, [In] long lModuleHandle, [In] int lIconID, [In] int lUserLicenseRequire, [In] int lLocale);
    }
}
