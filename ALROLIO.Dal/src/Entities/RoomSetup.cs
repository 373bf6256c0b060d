/*
 * Flat room setup model that carries lock details (name, serial number, MAC address, booking
 * counter) as its own properties rather than a lock reference, and points to its parent LevelSetup
 * through LevelId.
 */
namespace ALROLIO.Dal.Entities
{
    public class RoomSetup
    {
        public const string EmptyString = "X";
        public int Id { get; set; }
        public int Number { get; set; }
        public string HotelKey { get; set; }
        public string LockName { get; set; }
        public byte[] LockSerialNumber { get; set; }
        public byte[] LockMacAddress { get; set; }
        public int LockBookingCounter { get; set; }
        /// <summary>
        /// Foreign key for parent.
        /// </summary>
        public int LevelId { get; set; }
        /// <summary>
        /// Navigation property to parent.
        /// </summary>
        public LevelSetup Level { get; set; }
    }
}
