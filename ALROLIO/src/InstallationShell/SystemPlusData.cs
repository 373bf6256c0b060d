using System.IO;

namespace ALROLIO.InstallationShell
{
    /// <summary>
    /// The SystemPlus edition's version module (editions/ALROLIO.Versioning.SystemPlus), embedded in this
    /// assembly at build time.
    /// </summary>
    public static class SystemPlusData
    {
        public static byte[] Data
        {
            get
            {
                using (var stream = typeof(SystemPlusData).Assembly.GetManifestResourceStream("ALROLIO.Versioning.SystemPlus.dll"))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        }
    }
}
