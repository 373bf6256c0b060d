using System.IO;

namespace ALROLIO.InstallationShell
{
    /// <summary>
    /// The Light edition's version module (editions/ALROLIO.Versioning.Light), embedded in this
    /// assembly at build time.
    /// </summary>
    public static class LightData
    {
        public static byte[] Data
        {
            get
            {
                using (var stream = typeof(LightData).Assembly.GetManifestResourceStream("ALROLIO.Versioning.Light.dll"))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        }
    }
}
