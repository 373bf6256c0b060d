using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALROLIO.HW.Data;
using ALROLIO.HW.Interfaces;
using ALROLIO.HW.LockProgramming;
using ALROLIO.Versioning;

namespace ALROLIO.HW
{
    /// <summary>
    /// The export files besides the lock image (ExportLock / ExportLockDelta in d.3.cs): one
    /// encrypted file per unit of the lock and a summary file.
    /// </summary>
    partial class d
    {
        /// <summary>
        /// A written unit file: First unit name, Second unit MAC, Third unit type, Fourth checksum of
        /// the plain data, Fifth checksum of the encrypted data; ux is the file name.
        /// </summary>
        public partial class e
        {
            public string ux { get; set; }
        }

        /// <summary>
        /// Writes one file per unit of the lock: the unit's serial number and MAC, then the lock's
        /// serial number, MAC, admin code and database identifier (and, for keypads, the keypad
        /// texts), padded to 16 bytes and encrypted with the lock's AES code.
        /// </summary>
        private IList<d.e> mx(string adminCode, string databaseIdentifier, string folderPath, ILock lockToProgram, byte[] aesCode, IDictionary<string, string> keypadStrings)
        {
            DataFileSetting dfSet = new DataFileSetting();
            MemoryStream strm = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(strm);

            writer.Write(lockToProgram.SerialNumber);
            writer.Write(Properties.Resources.CrLf);
            writer.Write(lockToProgram.MacAddress_n);
            writer.Write(Properties.Resources.CrLf);
            writer.Write(dfSet.File_AdminConvert(adminCode.ToCharArray()));
            writer.Write(Properties.Resources.CrLf);
            writer.Write(dfSet.File_databaseIndentifier(databaseIdentifier.ToCharArray()));
            writer.Write(Properties.Resources.CrLf);

            byte[] lockPart = strm.ToArray();
            string lockMac = macString(lockToProgram);

            return lockToProgram.Units
                .Select(unit => WriteUnitFile(DrvPayloadBasedOnDeviceType(unit, folderPath, lockMac, unit.Type.ToString(), lockToProgram, lockPart, keypadStrings), aesCode))
                .ToList();
        }

        /// <summary>
        /// The unit files of a delta export: as for a full export, for every unit of the lock.
        /// </summary>
        private List<d.e> nc(string adminCode, string databaseIdentifier, string folderPath, ILockDelta lockToProgram, byte[] aesCode, IDictionary<string, string> keypadStrings)
        {
            return mx(adminCode, databaseIdentifier, folderPath, lockToProgram, aesCode, keypadStrings).ToList();
        }

        /// <summary>
        /// The plain data of one unit's file; keypads that are to get their language also carry the
        /// keypad texts.
        /// </summary>
        private DrvPayload DrvPayloadBasedOnDeviceType(IUnit unit, string filePath, string macString, string driverName, ILock programData, byte[] retStream, IDictionary<string, string> mobileAccess)
        {
            MemoryStream strm = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(strm);

            writer.Write(unit.SerialNumber);
            writer.Write(Properties.Resources.CrLf);
            writer.Write(unit.MacAddress);
            writer.Write(Properties.Resources.CrLf);
            writer.Write(retStream);

            if ((unit.Type == UnitType.Keypad || unit.Type == UnitType.FpKeypad) && unit.ProgKeypadLanguage && mobileAccess != null)
            {
                foreach (string text in mobileAccess.Values)
                {
                    foreach (char textChar in text)
                    {
                        writer.Write(textChar);
                    }
                    writer.Write(Properties.Resources.CrLf);
                }
            }

            string unitSerial = BitConverter.ToString(unit.SerialNumber).Replace("-", "");

            return new DrvPayload
            {
                Unit = unit,
                FilePath = Path.Combine(filePath, string.Format(Properties.Resources.File1_BinaryName, macString + "_" + driverName + "_" + unitSerial)),
                Data = strm.ToArray()
            };
        }

        /// <summary>
        /// Pads the payload to whole 16-byte blocks, encrypts it and writes it.
        /// </summary>
        private d.e WriteUnitFile(DrvPayload payload, byte[] aesCode)
        {
            byte[] data = payload.Data;
            byte[] padded = new byte[(int)GetPaddedLength(ref data)];
            Array.Copy(data, padded, data.Length);

            string plainChecksum = na(padded);
            EncryptBlocks(ref padded, aesCode);
            string encryptedChecksum = na(padded);

            File.WriteAllBytes(payload.FilePath, padded);

            return new d.e
            {
                First = payload.Unit.Name,
                Second = BitConverter.ToString(payload.Unit.MacAddress),
                Third = payload.Unit.Type.ToString(),
                Fourth = plainChecksum,
                Fifth = encryptedChecksum,
                ux = Path.GetFileName(payload.FilePath)
            };
        }

        /// <summary>
        /// Writes the summary of an export (lock name, MAC, version, the image file with the
        /// checksums of its plain and encrypted data, then one line per unit file) to
        /// "&lt;lock name&gt;.txt".
        /// </summary>
        private void nb(string folderPath, ILock lockToProgram, AppVersion version, string file, string text, IList<d.e> unitFiles, string mac)
        {
            var lines = new List<string>
            {
                lockToProgram.Name,
                mac,
                version.ToString(),
                string.Format(Properties.Resources.File1_BinaryName, file) + ";" + file + ";" + text
            };
            lines.AddRange(unitFiles.Select(unitFile => string.Join(";", unitFile.ux, unitFile.First, unitFile.Second, unitFile.Third, unitFile.Fourth, unitFile.Fifth)));

            File.WriteAllLines(Path.Combine(folderPath, lockToProgram.Name + ".txt"), lines);
        }
    }
}
