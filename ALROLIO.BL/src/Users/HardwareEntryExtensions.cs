using ALROLIO.HW;

namespace ALROLIO.BL.Users
{
    /// <summary>
    /// Key computations of the business layer offered on the hardware entry, where the importers
    /// look for them.
    /// </summary>
    internal static class HardwareEntryExtensions
    {
        /// <summary>
        /// The smart-device (mobile client) access key from the exit-pin key serial number, the
        /// mobile's identifier for vendor and its random key.
        /// </summary>
        public static byte[] GetAccessKey(this IHardwareEntry hardwareEntry, byte[] serialNumber, byte[] identifierForVendor, byte[] randomKey)
        {
            return CsvImporter.BwGetAccessKey(serialNumber, identifierForVendor, randomKey);
        }
    }
}
