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
        /// File name of an exported lock image; {0} is the image's checksum text.
        /// </summary>
        internal const string File1_BinaryName = "File1_{0}.bin";
    }
}
