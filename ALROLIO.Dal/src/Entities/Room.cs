/*
 * Persisted room entity that belongs to one level, may be linked to a lock, and records a hotel
 * key together with the serial number of the lock it was created for. SetHotelKey and
 * ResetHotelKey always change those two fields together, and the unmapped Lock properties read
 * through the Lock navigation without being stored.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ALROLIO.Common;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Entities
{
    public class Room : EntityBase<Room>
    {
        [Key]
        public int RoomId { get; set; }
        public int Number { get; set; }

        /// <summary>
        /// Nullable, so a room can exist with no lock assigned.
        /// </summary>
        [ForeignKey("Lock")]
        public virtual int? LockId { get; set; }
        public virtual Lock Lock { get; set; }

        /// <summary>
        /// Not nullable, so every room must reference a level.
        /// </summary>
        [ForeignKey("Level")]
        public virtual int LevelId { get; set; }
        public virtual Level Level { get; set; }
        /// <summary>
        /// The six chars length Hex value id of hotel key
        /// </summary>
        [MaxLength(6)]
        public string HotelKey { get; set; }

        /// <summary>
        /// Hex stirng serial number of lock used for cfreating hotel key.
        /// Example: '17.0001203'
        /// </summary>
        [MaxLength(11)]
        public string HotelKeyLockSn { get; set; }

        public void SetHotelKey(string key, byte[] lockSn)
        {
            HotelKey = key;
            // The serial bytes are formatted with a dot separator, as in the example above, before
            // storage; the column allows at most 11 characters.
            HotelKeyLockSn = SerialNumberFormatter.ToString(lockSn, ".");
        }

        public void ResetHotelKey()
        {
            HotelKey = null;
            HotelKeyLockSn = null;
        }


        [NotMapped]
        public string LockName
        {
            get
            {
                // Each of these Lock properties returns null instead of throwing when Lock is
                // null.
                if (this.Lock == null)
                {
                    return null;
                }
                return this.Lock.Name;
            }
        }
        [NotMapped]
        public byte[] LockSerialNumber
        {
            get
            {
                if (this.Lock == null)
                {
                    return null;
                }
                return this.Lock.SerialNumber_n;
            }
        }
        [NotMapped]
        public byte[] LockMacAddress
        {
            get
            {
                if (this.Lock == null)
                {
                    return null;
                }
                return this.Lock.MacAddress_n;
            }
        }


        protected Room() : base() { }   // for EF to work!
    }
}
