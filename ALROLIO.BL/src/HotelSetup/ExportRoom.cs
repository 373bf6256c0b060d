/*
 * Presents either a stored Room or a bare room number as an IRoom for export, filling in fixed
 * placeholders wherever data is missing. With a Room, Number and the lock fields come from it.
 * Without one, Number is the given value, each text field reads "X" and each byte field returns a
 * zero-filled array. Level is supplied by the caller, which builds the ExportLevel first and fills
 * its Rooms list afterwards.
 */
using ALROLIO.Dal.Entities;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.BL.HotelSetup
{
    class ExportRoom : IRoom
    {
        private const string EmptyString = "X";

        /// <summary>
        /// These arrays are shared by every instance and returned by reference, so a caller that
        /// writes into a returned array changes it for all rooms that lack data.
        /// </summary>
        private static readonly byte[] EmptySerialNumber = new byte[4];
        private static readonly byte[] EmptyMacAddress = new byte[6];

        private readonly Room _room;
        private readonly ILevel _level;
        private readonly int _number;

        public ExportRoom(Room room, ILevel level)
        {
            _room = room;
            _level = level;
        }

        public ExportRoom(int number, ILevel level)
        {
            _number = number;
            _level = level;
        }

        public int Number
        {
            get
            {
                if (_room == null)
                {
                    return _number;
                }

                return _room.Number;
            }
        }

        public string LockName
        {
            get
            {
                if (_room == null || _room.LockName == null)
                {
                    return EmptyString;
                }

                return _room.LockName;
            }
        }

        public byte[] LockSerialNumber
        {
            get
            {
                // A stored serial that is non-null but has zero length is treated the same as a
                // missing one.
                if (_room == null || _room.LockSerialNumber == null || _room.LockSerialNumber.Length == 0)
                {
                    return EmptySerialNumber;
                }

                return _room.LockSerialNumber;
            }
        }

        public byte[] LockMacAddress
        {
            get
            {
                if (_room == null || _room.LockMacAddress == null || _room.LockMacAddress.Length == 0)
                {
                    return EmptyMacAddress;
                }

                return _room.LockMacAddress;
            }
        }

        public string HotelKey
        {
            get
            {
                if (_room == null || _room.HotelKey == null)
                {
                    return EmptyString;
                }

                return _room.HotelKey;
            }
        }

        public ILevel Level
        {
            get { return _level; }
        }
    }
}
