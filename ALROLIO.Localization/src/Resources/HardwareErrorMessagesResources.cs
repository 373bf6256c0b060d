using System.Diagnostics;

namespace ALROLIO.Localization.Resources {
    /// <summary>
    /// Texts of the hardware error messages, read from
    /// LocalizationFiles\Resources\HardwareErrorMessagesResources.xml like the other string classes.
    /// </summary>
    public static class HardwareErrorMessagesResources {
        private static readonly XmlStringsReader Reader = new XmlStringsReader(@"LocalizationFiles\Resources", "HardwareErrorMessagesResources");

        public static string NO_ERROR { [DebuggerStepThrough] get => Reader.ReadString("NO_ERROR"); }
    }
}
