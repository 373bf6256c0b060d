namespace ALROLIO.HW
{
    /// <summary>
    /// Serial port settings of the adapter and enrolment unit, in the forms RS232HdwCore parses:
    /// [0] parity, [1] stop bits, [2] baud rate, [11] data bits ([3] to [10] are not read); PortName
    /// is the prefix of a port number.
    /// </summary>
    internal static class CommonResources
    {
        public const string PortName = "COM";

        public static readonly string[] AllowedComportParameter =
        {
            "None", "One", "57600", null, null, null, null, null, null, null, null, "8"
        };

        public const string FingerscanScanGroupNumberNotValied = "A fingerprint scan is already in progress.";
    }
}
