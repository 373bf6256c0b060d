/*
 * Part of HardwareCore that answers unit-type, admin-code-change and lock-history requests from
 * sample units, random outcomes and fixed sleeps, and that exports lock programming to a folder.
 * An export builds the lock's data set, zero-pads it to a multiple of 16 bytes, takes an MD5 of
 * the plain data, encrypts it block by block with the lock's AES code, takes an MD5 of the
 * ciphertext and writes the result. It then writes the unit files, marks every unit and the whole
 * transmission Ok, writes a summary and appends the produced file names to the caller's
 * collection. AdminCodeChanged and NewAdminCode are instance state that each export resets and
 * sets only when an admin code change is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ALROLIO.HW.Data;
using ALROLIO.HW.Exceptions;
using ALROLIO.Localization;
using ALROLIO.Versioning;
using ALROLIO.HW;
using ALROLIO.HW.Interfaces;
using Microsoft.VisualBasic;



namespace ALROLIO.HW {
partial class HardwareCore : HardwareCoreBase
{
    /// <summary>
    /// Looks up the sample unit whose serial bytes all match the given serial through ClassicZip
    /// with a byte-equality delegate. SingleOrDefault throws if more than one sample unit matches.
    /// With no match, a random entry of _fallbackUnitTypes is returned, so repeated calls for an
    /// unknown serial can give different types.
    /// </summary>
    public UnitType GetUnitType(byte[] serialNumber)
    {
        Unit unit = GetSampleUnits().SingleOrDefault(new Func<Unit, bool>(delegate (Unit candidate)
        {
            byte[] unitSerialNumber = candidate.SerialNumber;
            return new Func<byte, byte, bool>(delegate (byte o, byte i)
            {
                return o == i;
            }).ClassicZip(serialNumber, unitSerialNumber).All((bool o) => o);
        }));
        if (unit == null)
        {
            return _fallbackUnitTypes[_random.Next(_fallbackUnitTypes.Length)];
        }
        return unit.UnitType;
    }

    /// <summary>
    /// Waits 100 ms, then draws 0..7. A draw of 2 returns false and a draw of 3 throws, each with a
    /// chance of 1 in 8. Every other draw returns true. None of the arguments are read.
    /// </summary>
    public bool ChangeAdminCode(byte comPortNumber, byte[] unitSerialNumber, string oldCode, string newCode)
    {
        Thread.Sleep(100);
        int outcome = _random.Next(8);
        if (outcome == 2)
        {
            return false;
        }
        if (outcome == 3)
        {
            throw new AlrolioHardwareException(t.rf(31113));
        }
        return true;
    }


    /// <summary>
    /// When a progress sink is given, it pushes 50 data portions 100 ms apart, about five seconds
    /// in all. Each portion has RSSI drawn from 100..119, LQI from 80..139 and a fixed battery
    /// value of 55. It always returns the same localized resource string, whether or not a sink was
    /// given.
    /// </summary>
    public string GetLockHistory(Adapter pluggedDongle, Adapter pluggedNetWork, byte comPortNumber, string adminCode, string databaseIndentifier, byte[] unitSerialNumber, byte channelId, DateTime startDate, string historyDirectory, bool overwriteFingerscans, IHardwareTransmissionAsyncResult transmitResult)
    {
        if (transmitResult != null)
        {
            DateTime now = DateTime.Now;
            // Seeded from the current millisecond, so two calls started within the same
            // millisecond produce identical RSSI/LQI sequences.
            Random random = new Random(now.Millisecond);
            for (int index = 0; index < 50; index++)
            {
                HardwareTransmitAsyncResultDataPortion hardwareTransmitAsyncResultDataPortion = new HardwareTransmitAsyncResultDataPortion
                {
                    RSSI = Convert.ToByte(random.Next(100, 120)),
                    LQI = Convert.ToByte(random.Next(80, 140)),
                    BatteryStatus = 55
                };
                transmitResult.TransmitDataPortion(hardwareTransmitAsyncResultDataPortion);
                Thread.Sleep(100);
            }
        }
        return t.rf(31120);
    }

    private string FormatCurrentTime()
    {
        DateTime now = DateTime.Now;
        // The layout of the timestamp comes entirely from the localized format resource.
        return string.Format(t.rf(31133), now);
    }

    private string CreateRandomNumberText()
    {
        // Random.Next() is non-negative, and the resource string supplies the numeric format.
        return _random.Next().ToString(t.rf(31221));
    }


    /// <summary>
    /// Rounds the length up to the next multiple of 16 without changing the array. For example, 37
    /// bytes gives remainder 5 and 2 full blocks, so 48 is returned. 32 and 0 are returned
    /// unchanged.
    /// </summary>
    private uint GetPaddedLength(ref byte[] number)
    {
        uint length = (uint)number.Length;
        byte remainer = (byte)(length % 16U);
        ushort rounded = (ushort)((length - remainer) / 16U);
        if (remainer <= 0)
        {
            return length;
        }
        return (uint)rounded * 16U + 16U;
    }


    /// <summary>
    /// Overwrites the array in place with its encrypted contents, one independent 16-byte block at
    /// a time, all with the same key. Input whose length is not a multiple of 16 is left untouched
    /// and yields false, so callers pad first with GetPaddedLength.
    /// </summary>
    private bool EncryptBlocks(ref byte[] number, byte[] aesCode)
    {
        byte[] block = new byte[16];
        uint length = (uint)number.Length;
        byte remainer = (byte)(length % 16U);
        byte[] encrypted = new byte[(int)length];
        if (remainer != 0)
        {
            return false;
        }
        ushort blockCount = (ushort)(length / 16U);
        for (ushort blockIndex = 0; blockIndex < blockCount; blockIndex++)
        {
            // A 48-byte input runs three passes at offsets 0, 16 and 32. Each block is copied back
            // out after EncryptData has worked on the shared 16-byte buffer.
            Array.Copy(number, blockIndex * 16, block, 0, 16);
            EncryptData(block, aesCode);
            Array.Copy(block, 0, encrypted, blockIndex * 16, 16);
        }
        // Ciphertext is collected in a separate buffer and copied back only after every block is
        // done.
        Array.Copy(encrypted, number, (long)length);
        return true;
    }

    /// <summary>
    /// Returns false, without writing anything or touching the admin-code state, when the built
    /// content is empty. Otherwise it always returns true. The two branches differ only in the
    /// admin-code state they set and the code handed to WriteUnitFiles.
    /// </summary>
    public bool ExportLock(string folderPath, string adminCode, string databaseIndentifier, byte[] unitSerialNumber, bool overwriteFingerscans, ICommonProgrammingData programmingData, ILock lockToProgram, IHardwareTransmissionAsyncResult transmitResult, IDictionary<string, string> keypadStrings, AppVersion version, bool adminCodeChange, string oldAdminCode, string newAdminCode, ICollection<string> fileNames)
    {
        byte[] item = GetFileContent(adminCode, databaseIndentifier, unitSerialNumber, overwriteFingerscans, programmingData, lockToProgram, transmitResult, keypadStrings, version, adminCodeChange, oldAdminCode, newAdminCode);
        byte[] array = item;
        if (array.Length == 0)
        {
            return false;
        }
        AdminCodeChanged = false;
        NewAdminCode = null;
        byte[] aesCode_n = GetAesCode(lockToProgram);
        // Padding must come before hashing and encryption, because EncryptBlocks refuses lengths
        // that are not multiples of 16. The extra bytes are zero.
        byte[] array2 = new byte[(int)GetPaddedLength(ref array)];
        Array.Clear(array2, 0, array2.Length);
        Array.Copy(array, array2, array.Length);
        // The MD5 of the padded plain data is passed to file1Write and WriteExportSummary and also
        // fills the first file-name entry. The MD5 of the ciphertext goes only to the summary.
        string file = GetMd5Hex(array2);
        EncryptBlocks(ref array2, aesCode_n);
        string text = GetMd5Hex(array2);
        file1Write(folderPath, file, array2);
        // The new admin code is used only when a change is requested and a new code is supplied.
        // Otherwise the current admin code is used, so a requested change with a null new code
        // falls through silently.
        if (adminCodeChange && newAdminCode != null)
        {
            AdminCodeChanged = true;
            NewAdminCode = newAdminCode;
            IList<UnitFile> list = WriteUnitFiles(newAdminCode, databaseIndentifier, folderPath, lockToProgram, aesCode_n, keypadStrings);
            foreach (int item2 in Enumerable.Range(0, lockToProgram.Units.Count))
            {
                transmitResult.SetTramsmissionUnitStatus(item2, LockItemTransmissionStatus.Ok);
            }
            string text2 = macString(lockToProgram);
            WriteExportSummary(folderPath, lockToProgram, version, file, text, list, text2);
            // File names are appended in a fixed order: the hash-named data file, the lock-name
            // entry, then each unit file.
            fileNames.Add(string.Format(t.rf(31217), file));
            fileNames.Add(string.Format(t.rf(31172), lockToProgram.Name));
            foreach (UnitFile e in list)
            {
                fileNames.Add(e.FileName);
            }
            // The data-set id and the overall Ok status are recorded only after all files and the
            // summary have been written.
            SetDataSetId(unitSerialNumber, lockToProgram.DataSetId);
            transmitResult.SetTramsmissionStatus(LockItemTransmissionStatus.Ok);
            return true;
        }
        AdminCodeChanged = false;
        NewAdminCode = null;
        IList<UnitFile> list2 = WriteUnitFiles(adminCode, databaseIndentifier, folderPath, lockToProgram, aesCode_n, keypadStrings);
        foreach (int item3 in Enumerable.Range(0, lockToProgram.Units.Count))
        {
            transmitResult.SetTramsmissionUnitStatus(item3, LockItemTransmissionStatus.Ok);
        }
        string text3 = macString(lockToProgram);
        WriteExportSummary(folderPath, lockToProgram, version, file, text, list2, text3);
        fileNames.Add(string.Format(t.rf(31217), file));
        fileNames.Add(string.Format(t.rf(31172), lockToProgram.Name));
        foreach (UnitFile e2 in list2)
        {
            fileNames.Add(e2.FileName);
        }
        SetDataSetId(unitSerialNumber, lockToProgram.DataSetId);
        transmitResult.SetTramsmissionStatus(LockItemTransmissionStatus.Ok);
        return true;
    }

    /// <summary>
    /// Same flow as ExportLock, but it builds a delta data set and delta unit files. There is no
    /// empty-content check here, so it always returns true unless a called method throws.
    /// </summary>
    public bool ExportLockDelta(string folderPath, string adminCode, string databaseIndentifier, byte[] unitSerialNumber, bool overwriteFingerscans, ICommonProgrammingData programmingData, ILockDelta lockToProgram, IHardwareTransmissionAsyncResult transmitResult, IDictionary<string, string> keypadStrings, AppVersion version, bool adminCodeChange, string oldAdminCode, string newAdminCode, ICollection<string> fileNames)
    {
        byte[] item = BuildLockDataSet(adminCode, databaseIndentifier, unitSerialNumber, overwriteFingerscans, programmingData, lockToProgram, transmitResult, keypadStrings, version, adminCodeChange, oldAdminCode, newAdminCode);
        byte[] array = item;
        AdminCodeChanged = false;
        NewAdminCode = null;
        byte[] aesCode_n = GetAesCode(lockToProgram);
        byte[] array2 = new byte[(int)GetPaddedLength(ref array)];
        Array.Clear(array2, 0, array2.Length);
        Array.Copy(array, array2, array.Length);
        string file = GetMd5Hex(array2);
        EncryptBlocks(ref array2, aesCode_n);
        string text = GetMd5Hex(array2);
        file1Write(folderPath, file, array2);
        if (adminCodeChange && newAdminCode != null)
        {
            AdminCodeChanged = true;
            NewAdminCode = newAdminCode;
            List<UnitFile> list = WriteDeltaUnitFiles(newAdminCode, databaseIndentifier, folderPath, lockToProgram, aesCode_n, keypadStrings);
            foreach (int item2 in Enumerable.Range(0, lockToProgram.Units.Count))
            {
                transmitResult.SetTramsmissionUnitStatus(item2, LockItemTransmissionStatus.Ok);
            }
            string text2 = macString(lockToProgram);
            WriteExportSummary(folderPath, lockToProgram, version, file, text, list, text2);
            fileNames.Add(string.Format(t.rf(31217), file));
            fileNames.Add(string.Format(t.rf(31172), lockToProgram.Name));
            foreach (UnitFile e in list)
            {
                fileNames.Add(e.FileName);
            }
            SetDataSetId(unitSerialNumber, lockToProgram.DataSetId);
            transmitResult.SetTramsmissionStatus(LockItemTransmissionStatus.Ok);
            return true;
        }
        AdminCodeChanged = false;
        NewAdminCode = null;
        List<UnitFile> list2 = WriteDeltaUnitFiles(adminCode, databaseIndentifier, folderPath, lockToProgram, aesCode_n, keypadStrings);
        foreach (int item3 in Enumerable.Range(0, lockToProgram.Units.Count))
        {
            transmitResult.SetTramsmissionUnitStatus(item3, LockItemTransmissionStatus.Ok);
        }
        string text3 = macString(lockToProgram);
        WriteExportSummary(folderPath, lockToProgram, version, file, text, list2, text3);
        fileNames.Add(string.Format(t.rf(31217), file));
        fileNames.Add(string.Format(t.rf(31172), lockToProgram.Name));
        foreach (UnitFile e2 in list2)
        {
            fileNames.Add(e2.FileName);
        }
        SetDataSetId(unitSerialNumber, lockToProgram.DataSetId);
        transmitResult.SetTramsmissionStatus(LockItemTransmissionStatus.Ok);
        return true;
    }

    /// <summary>
    /// The key is read directly from the lock's AesCode_n with no length check, so EncryptData
    /// receives it as stored.
    /// </summary>
    private static byte[] GetAesCode(ILock cylinder)
    {
        return cylinder.AesCode_n;
    }

    /// <summary>
    /// Maps raw codes 0 to 5 onto RawUnitType values. Any other code, for example 7, falls back to
    /// WallReader, the same result as code 1.
    /// </summary>
    private static byte MapRawUnitType(byte rawType)
    {
        if (rawType == 0)
        {
            return (byte)RawUnitType.Lock;
        }
        if (rawType == 1)
        {
            return (byte)RawUnitType.WallReader;
        }
        if (rawType == 2)
        {
            return (byte)RawUnitType.GuestNode;
        }
        if (rawType == 3)
        {
            return (byte)RawUnitType.GuestLock;
        }
        if (rawType == 4)
        {
            return (byte)RawUnitType.WallReaderSC;
        }
        if (rawType != 5)
        {
            return (byte)RawUnitType.WallReader;
        }
        return (byte)RawUnitType.EcoNode_v07_DELTA;
    }
}
}
