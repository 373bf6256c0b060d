using System.Diagnostics;

namespace ALROLIO.Localization {
    /// <summary>
    /// Message texts by id, read from LocalizationFiles\HW\TextId.xml like the other string classes.
    /// </summary>
    public static class TextId {
        private static readonly XmlStringsReader Reader = new XmlStringsReader(@"LocalizationFiles\HW", "TextId");

        public static string HardwareActionWhileNoPortNumberAndNoDonglePluggedException { [DebuggerStepThrough] get => Reader.ReadString("HardwareActionWhileNoPortNumberAndNoDonglePluggedException"); }
    }
}
