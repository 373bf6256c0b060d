/*
 * Identifies a unit by its serial number bytes. The string constructor hands its text to
 * `SerialNumberFormatter.Parse` with "." as the separator argument and passes the result to the
 * byte constructor, which rejects null.
 */
using ALROLIO.Common;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.BL.Locks.Programming
{
    class UnitIdentity : IUnitIdentity
    {
        public UnitIdentity(byte[] serialNumber)
        {
            if (serialNumber == null)
            {
                throw new System.ArgumentNullException("serialNumber");
            }
            // The array passed in is stored as is, not copied.
            this.SerialNumber = serialNumber;
        }

        public UnitIdentity(string serialNumber)
            : this(SerialNumberFormatter.Parse(serialNumber, "."))
        {
        }

        public byte[] SerialNumber { get; private set; }
    }
}
