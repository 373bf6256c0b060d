/*
 * Creates a Windows shortcut file: a shell link object gets a description, target path and
 * arguments, and is then saved through IPersistFile to the link path.
 */
using System.Runtime.InteropServices;

namespace ALROLIO.InstallationShell.Helpers
{
    public static class ShortCut
    {
        public static void Create(string PathToFile, string PathToLink, string Arguments, string Description)
        {
            var link = ShellLink.CreateShellLink();
            // Each setter returns an HRESULT; a failing one is thrown as an exception, so the link
            // is not saved.
            Marshal.ThrowExceptionForHR(link.SetDescription(Description));
            Marshal.ThrowExceptionForHR(link.SetPath(PathToFile));
            Marshal.ThrowExceptionForHR(link.SetArguments(Arguments));
            ((System.Runtime.InteropServices.ComTypes.IPersistFile)link).Save(PathToLink, false);
        }

    }
}
