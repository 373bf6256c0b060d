using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using ALROLIO.HW.Core;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.HW
{
    /// <summary>
    /// The hotel setup export, the hotel keys (opening codes of the room users) and the access key
    /// of a mobile client.
    /// </summary>
    partial class d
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

        /// <param name="Sn">exit pin key serial number</param>
        /// <param name="IdfV">mobile serial number. actually it is mobile Identifier for vendor</param>
        /// <param name="RndKey">challenge. actually it is mobile 'random number'; </param>
        /// <remarks>The same algorithm as BwGetAccessKey of the business layer's CsvImporter.</remarks>
        public byte[] GetAccessKey(byte[] Sn, byte[] IdfV, byte[] RndKey)
        {
            byte CrCValue;
            byte[] RndKey_H = new byte[8]; byte[] RndKey_L = new byte[8];
            byte[] TmpCode1 = new byte[8 * 2 + 1]; byte[] TmpCode2 = new byte[8 * 2 + 1];
            byte[] TmpCode = new byte[8 * 2 + 1];

            byte n;

            for (n = 0; n < 8; n++)
                RndKey_H[n] = RndKey[n + 0];

            for (n = 0; n < 8; n++)
                RndKey_L[n] = RndKey[n + 8];

            byte v;

            byte[] BitAddresss_95 = { 0, 1, 5, 8, 9, 10, 14, 15, 2, 3, 4, 6, 7, 11, 12, 13 };
            byte[] BitAddresss_35 = { 1, 2, 5, 6, 9, 12, 14, 15, 0, 3, 4, 7, 8, 10, 11, 13 };

            v = Sn[3];
            v &= 0x07;

            for (n = 0; n < 8; n++)
            {
                TmpCode1[BitAddresss_95[n]] = (byte)(RndKey_L[v++] ^ RndKey_L[n]);
                if (v > 7)
                    v = 0;
            }

            v = Sn[1];
            v &= 0x07;

            for (n = 0; n < 8; n++)
            {
                TmpCode1[BitAddresss_95[n + 8]] = (byte)(RndKey_H[v++] ^ RndKey_H[n]);
                if (v > 7)
                    v = 0;
            }

            for (n = 0; n < 8; n++)
                RndKey_H[n] = IdfV[n + 0];

            for (n = 0; n < 8; n++)
                RndKey_L[n] = IdfV[n + 8];

            v = Sn[0];
            v &= 0x07;

            for (n = 0; n < 8; n++)
            {
                TmpCode2[BitAddresss_35[n]] = (byte)(RndKey_L[v++] ^ RndKey_L[n]);
                if (v > 7)
                    v = 0;
            }

            v = Sn[2];
            v &= 0x07;

            for (n = 0; n < 8; n++)
            {
                TmpCode2[BitAddresss_35[n + 8]] = (byte)(RndKey_H[v++] ^ RndKey_H[n]);
                if (v > 7)
                    v = 0;
            }

            for (n = 0; n < 8; n++)
                TmpCode[n] = TmpCode2[n + 8];

            for (n = 0; n < 8; n++)
                TmpCode[n + 8] = TmpCode2[n + 0];

            for (n = 0; n < 8; n++)
                TmpCode[n] ^= TmpCode1[n];

            for (n = 0; n < 8; n++)
                TmpCode[n + 8] ^= TmpCode1[n + 8];

            CrCValue = Convert.ToByte(new CrC1().CrC08(TmpCode, 15));

            TmpCode[15] = CrCValue;

            return TmpCode;
        }
    }
}
