using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.HW
{
    /// <summary>
    /// The hotel setup export and the hotel keys (opening codes of the room users).
    /// </summary>
    partial class HardwareCore
    {
        /// <summary>
        /// Writes the hotel setup as a binary file: per level its number, real room count and room
        /// count, then per room its number (two bytes, low byte first), hotel key, lock name, lock
        /// serial number and lock MAC, each field closed by CrLf.
        /// </summary>
        public bool ExportHotelSetup(IEnumerable<ILevel> levels, string pathToFile)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(pathToFile)))
            {
                foreach (ILevel level in levels)
                {
                    writer.Write(Convert.ToByte(level.Number));
                    writer.Write(Convert.ToByte(level.RealRoomsCount));
                    writer.Write(Convert.ToByte(level.Rooms.Count));
                    writer.Write(Properties.Resources.CrLf);

                    foreach (IRoom room in level.Rooms)
                    {
                        writer.Write(Convert.ToUInt16(room.Number));
                        writer.Write(Properties.Resources.CrLf);
                        foreach (char keyChar in room.HotelKey)
                        {
                            writer.Write(keyChar);
                        }
                        writer.Write(Properties.Resources.CrLf);
                        foreach (char nameChar in room.LockName)
                        {
                            writer.Write(nameChar);
                        }
                        writer.Write(Properties.Resources.CrLf);
                        writer.Write(room.LockSerialNumber);
                        writer.Write(Properties.Resources.CrLf);
                        writer.Write(room.LockMacAddress);
                        writer.Write(Properties.Resources.CrLf);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Advances the counter and derives a six-digit key from it, the level, the room and the
        /// lock's serial number (one digit per byte of their MD5), so each call gives a new key.
        /// </summary>
        public string GenerateHotelKey(ref ushort counter, ushort level, ushort room, byte[] lockSerialNumber)
        {
            counter = unchecked((ushort)(counter + 1));

            byte[] input = BitConverter.GetBytes(counter)
                .Concat(BitConverter.GetBytes(level))
                .Concat(BitConverter.GetBytes(room))
                .Concat(lockSerialNumber ?? new byte[0])
                .ToArray();

            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(input).Take(6).Select(b => Convert.ToString(b % 10)));
            }
        }
    }
}
