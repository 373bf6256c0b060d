using ALROLIO.HW.Interfaces;

namespace ALROLIO.HW
{
    /// <summary>
    /// One unit's export file before encryption: the unit, the folder to write it to and the plain
    /// bytes.
    /// </summary>
    internal class DrvPayload
    {
        public IUnit Unit { get; set; }

        public string FolderPath { get; set; }

        public byte[] Data { get; set; }
    }
}
