namespace ALROLIO.HW.Properties
{
    /// <summary>
    /// The resources of this assembly that the code reads (the Resources.resx of the project is
    /// not in the sources).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Field separator of the lock image: carriage return and line feed, written as raw bytes.
        /// </summary>
        internal static readonly byte[] CrLf = { 0x0D, 0x0A };

        /// <summary>
        /// File name of an exported lock image or unit file; {0} is the hex MD5 of the file's
        /// bytes, which the Bluetooth transfer reads back from the name.
        /// </summary>
        internal const string File1_BinaryName = "{0}.bin";
    }
}
