using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ALROLIO.HW.Data;
using ALROLIO.HW.Interfaces;
using ALROLIO.HW.LockProgramming;
using ALROLIO.Versioning;

namespace ALROLIO.HW
{
    /// <summary>
    /// The export files besides the lock image (ExportLock / ExportLockDelta in
    /// HardwareCore.Export.cs): one encrypted file per unit of the lock and a summary file.
    /// </summary>
    partial class HardwareCore
    {
        /// <summary>
        /// A written unit file: its unit's name, MAC and type, the checksums of the plain and of the
        /// encrypted data, and the file name.
        /// </summary>
        public partial class UnitFile
        {
            public string FileName { get; set; }
        }

        /// <summary>
        /// Writes one file per unit of the lock: the unit's serial number and MAC, then the lock's
        /// serial number, MAC, admin code and database identifier (and, for keypads, the keypad
        /// texts), padded to 16 bytes and encrypted with the lock's AES code.
        /// </summary>
        private IList<UnitFile> WriteUnitFiles(string adminCode, string databaseIdentifier, string folderPath, ILock lockToProgram, byte[] aesCode, IDictionary<string, string> keypadStrings)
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
        private List<UnitFile> WriteDeltaUnitFiles(string adminCode, string databaseIdentifier, string folderPath, ILockDelta lockToProgram, byte[] aesCode, IDictionary<string, string> keypadStrings)
        {
            return WriteUnitFiles(adminCode, databaseIdentifier, folderPath, lockToProgram, aesCode, keypadStrings).ToList();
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

            return new DrvPayload
            {
                Unit = unit,
                FolderPath = filePath,
                Data = strm.ToArray()
            };
        }

        /// <summary>
        /// Pads the payload to whole 16-byte blocks, encrypts it and writes it, named after the
        /// checksum of the plain padded bytes, as the lock image.
        /// </summary>
        private UnitFile WriteUnitFile(DrvPayload payload, byte[] aesCode)
        {
            byte[] data = payload.Data;
            byte[] padded = new byte[(int)GetPaddedLength(ref data)];
            Array.Copy(data, padded, data.Length);

            string plainChecksum = GetMd5Hex(padded);
            EncryptBlocks(ref padded, aesCode);
            string encryptedChecksum = GetMd5Hex(padded);

            string fileName = string.Format(Properties.Resources.File1_BinaryName, plainChecksum);
            File.WriteAllBytes(Path.Combine(payload.FolderPath, fileName), padded);

            return new UnitFile
            {
                Name = payload.Unit.Name,
                Mac = BitConverter.ToString(payload.Unit.MacAddress).Replace('-', ':'),
                Type = payload.Unit.Type.ToString(),
                PlainChecksum = plainChecksum,
                EncryptedChecksum = encryptedChecksum,
                FileName = fileName
            };
        }

        /// <summary>
        /// Writes the summary of an export to "&lt;lock name&gt;.xml", the file the Bluetooth dialog
        /// reads: one Unit element for the lock image (type "Lock") and one per unit file, each
        /// with its Name, MAC (hex pairs joined by ':') and File (the name in the folder, whose
        /// part before the first dot is the hex MD5 of the plain data before encryption). file is
        /// that checksum of the image, which names the image file.
        /// </summary>
        private void WriteExportSummary(string folderPath, ILock lockToProgram, AppVersion version, string file, string text, IList<UnitFile> unitFiles, string mac)
        {
            var units = new XElement("Units", Unit("Lock", lockToProgram.Name, mac.Replace('-', ':'), string.Format(Properties.Resources.File1_BinaryName, file)));
            units.Add(unitFiles.Select(unitFile => Unit(unitFile.Type, unitFile.Name, unitFile.Mac, unitFile.FileName)));

            new XDocument(units).Save(Path.Combine(folderPath, lockToProgram.Name + ".xml"));
        }

        private static XElement Unit(string type, string name, string mac, string file)
        {
            return new XElement("Unit", new XAttribute("type", type), new XElement("Name", name), new XElement("MAC", mac), new XElement("File", file));
        }
    }
}
