using System.Diagnostics;
using System.IO;
using ALROLIO.Common;

namespace ALROLIO.AppServices
{
    /// <summary>
    /// Opens a help document that ships beside the program in the viewer the system has for it.
    /// </summary>
    public class HelpFile
    {
        public void Show(string fileName)
        {
            Process.Start(Path.Combine(DirectoryHelper.ApplicationDirectory, fileName));
        }
    }
}
