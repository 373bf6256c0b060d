using System.IO;

namespace ALROLIO.InstallationShell
{
    /// <summary>
    /// The System edition's version module (editions/ALROLIO.Versioning.System), embedded in this
    /// assembly at build time.
    /// </summary>
    public static class SystemData
    {
        public static byte[] Data
        {
            get
            {
                using (var stream = typeof(SystemData).Assembly.GetManifestResourceStream("ALROLIO.Versioning.System.dll"))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        }
    }
}
