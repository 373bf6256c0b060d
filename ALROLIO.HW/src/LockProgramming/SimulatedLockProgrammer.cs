/*
 * Builds the byte data set used to program a lock, and simulates transmitting and checking that
 * data set with random outcomes. BuildLockDataSet writes every field in a fixed order through a
 * BinaryWriter into a MemoryStream, and puts a byte.MaxValue (0xFF) separator after most fields,
 * so the position of each field depends on everything written before it. ProgramLock uses the
 * shared _random to throw, or to mark single units as failed, reports progress and status through
 * the transmission result, and stores the data set id only when no unit failed. CheckDataSet waits
 * 100 ms and rejects about one call in five. BuildLockDataSet also writes to the static
 * LastFaceData and FaceDataSets when it creates a face key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Threading;
using ALROLIO.HW.Interfaces;
using ALROLIO.HW.Data;
using ALROLIO.HW.LockProgramming;
using ALROLIO.HW.Core;
using ALROLIO.HW.Exceptions;
using System.IO;
using ALROLIO.Versioning;

namespace ALROLIO.HW
{
    internal partial class HardwareCore
    {
        /// <summary>
        /// Serializes the lock's settings, timer and calendar tables, deleted users and added users
        /// into one byte array, in the order the statements run. Field sizes are fixed where the
        /// code writes zero padding, and variable where whole arrays or strings are written, so the
        /// 0xFF separators are the only thing between variable-length fields. Moving, adding or
        /// removing a write shifts every later field. The method reads the static LastFaceData and
        /// FaceDataSets and adds to them.
        /// </summary>
        private static byte[] BuildLockDataSet(
      string adminCode,
      string databaseIndentifier,
      byte[] unitSerialNumber,
      bool overwriteFingerscans,
      ICommonProgrammingData programmingData,
      ILockDelta lockToProgram,
      IHardwareTransmissionAsyncResult transmitResult,
      IDictionary<string, string> keypadStrings,
      AppVersion version,
        bool useTemplates,
        string alrolio_faceid,
        string alrolio_finger)
        {
            DataFileSetting dataFileSetting = new DataFileSetting();
            // Only MaxAnzahl_Benutzer is read from this object. It caps how many entries the
            // counting loops visit and how many added users are written.
            HardwareAdminstration hardwareAdminstration = new HardwareAdminstration(47, false, false);
            List<Template> templateList = new List<Template>();
            MemoryStream memoryStream = new MemoryStream();
            // Every write below goes to memoryStream, and its full contents are returned at the
            // end.
            BinaryWriter binaryWriter = new BinaryWriter((Stream)memoryStream);
            byte[] numArray6 = unitSerialNumber;
            byte[] macAddress = lockToProgram.MacAddress_n;
            byte num8 = 0;
            // num5 is never reassigned, so the single byte written from it further down is always
            // 1.
            byte num5 = 1;
            byte data1 = 0;
            // These initial arrays are replaced by the conversion results below. numArray5 is the
            // exception: it keeps its three zero bytes until File_CntrlSetupValue receives it by
            // ref.
            byte[] numArray7 = new byte[16];
            char[] charArray1 = databaseIndentifier.ToCharArray();
            byte[] numArray2 = new byte[6];
            char[] charArray2 = adminCode.ToCharArray();
            char[] charArray3 = alrolio_faceid.ToCharArray();
            byte[] numArray4 = new byte[6];
            char[] charArray4 = alrolio_finger.ToCharArray();
            byte[] numArray5 = new byte[3];
            IList<Tuple<IUser, UserToLockRelationTypes>> addedUsers = lockToProgram.AddedUsers;
            IList<IUserIdentity> deletedUsersData = lockToProgram.DeletedUsersData;
            // A null list counts as zero entries. That sends the deleted or added section into its
            // empty branch, which writes a zero count and no records.
            int num6 = addedUsers != null ? addedUsers.Count : 0;
            int num7 = deletedUsersData != null ? deletedUsersData.Count : 0;
            // The admin code, finger code and database identifier are each converted to bytes here
            // and written later. Their lengths come from the conversion methods, not from this
            // method.
            numArray2 = dataFileSetting.File_AdminConvert(charArray2);
            dataFileSetting.File_AdminConvert(charArray3);
            numArray4 = dataFileSetting.File_AdminConvert(charArray4);
            numArray7 = dataFileSetting.File_databaseIndentifier(charArray1);
            // DateTime.Now gives local time. The year is stored as an offset from 2000 in one
            // byte, so Convert.ToByte throws OverflowException for a year before 2000 or after
            // 2255.
            DateTime now = DateTime.Now;
            byte[] dateBytes = new byte[3]
            {
                Convert.ToByte(now.Day),
                Convert.ToByte(now.Month),
                Convert.ToByte(now.Year - 2000)
            };
            // Hour, minute and second are read from the same captured `now` as the date, so the
            // date and time fields always describe the same moment.
            byte[] timeBytes = new byte[3]
            {
                Convert.ToByte(now.Hour),
                Convert.ToByte(now.Minute),
                Convert.ToByte(now.Second)
            };
            // Header: serial number, MAC address, admin code bytes, date, time and database
            // identifier, each followed by a 0xFF separator. Each field is as long as its array,
            // so a longer serial or MAC shifts everything after it.
            foreach (byte b in numArray6)
                binaryWriter.Write(b);
            binaryWriter.Write(byte.MaxValue);
            foreach (byte b in macAddress)
                binaryWriter.Write(b);
            binaryWriter.Write(byte.MaxValue);
            foreach (byte b in numArray2)
                binaryWriter.Write(b);
            binaryWriter.Write(byte.MaxValue);
            foreach (byte b in dateBytes)
                binaryWriter.Write(b);
            binaryWriter.Write(byte.MaxValue);
            foreach (byte b in timeBytes)
                binaryWriter.Write(b);
            binaryWriter.Write(byte.MaxValue);
            foreach (byte b in numArray7)
                binaryWriter.Write(b);
            binaryWriter.Write(byte.MaxValue);
            // BinaryWriter picks the Write overload from the property's type, so the width of this
            // field follows that type. A bool, for example, is written as one byte, 1 or 0.
            binaryWriter.Write(lockToProgram.BlockCodeChangeEnabled);
            binaryWriter.Write(byte.MaxValue);
            binaryWriter.Write(lockToProgram.DaylightSavingTimeAdjustment);
            binaryWriter.Write(byte.MaxValue);
            // Both branches write exactly five value bytes and a separator, so the layout does not
            // change with the setting. The first byte is the mode flag, 1 or 0, and the next four
            // are 3,0,4,0 when the mode is on and 3,0,5,1 when it is off.
            if (lockToProgram.EnableEnergySavingMode)
            {
                binaryWriter.Write((byte)1);
                binaryWriter.Write((byte)3);
                binaryWriter.Write((byte)0);
                binaryWriter.Write((byte)4);
                binaryWriter.Write((byte)0);
                binaryWriter.Write(byte.MaxValue);
            }
            else
            {
                binaryWriter.Write((byte)0);
                binaryWriter.Write((byte)3);
                binaryWriter.Write((byte)0);
                binaryWriter.Write((byte)5);
                binaryWriter.Write((byte)1);
                binaryWriter.Write(byte.MaxValue);
            }
            // Two fixed two-byte fields, 0,15 and 0,30, each with its own separator. They do not
            // depend on any input.
            binaryWriter.Write((byte)0);
            binaryWriter.Write((byte)15);
            binaryWriter.Write(byte.MaxValue);
            binaryWriter.Write((byte)0);
            binaryWriter.Write((byte)30);
            binaryWriter.Write(byte.MaxValue);
            // The template flag is written as 1 or 0 with no separator after it. The finger code
            // bytes follow straight after it and are written twice in a row before the next
            // separator.
            if (useTemplates)
                binaryWriter.Write((byte)1);
            else
                binaryWriter.Write((byte)0);
            foreach (byte b in numArray4)
                binaryWriter.Write(b);
            foreach (byte b in numArray4)
                binaryWriter.Write(b);
            binaryWriter.Write(byte.MaxValue);
            // A constant field 3, then the programming counter.
            binaryWriter.Write((byte)3);
            binaryWriter.Write(byte.MaxValue);
            // The counter is incremented and truncated to one byte, so a counter of 255 is written
            // as 0 and one of 41 as 42.
            binaryWriter.Write((byte)((uint)lockToProgram.DeltaProgrammingCounter + 1U));
            binaryWriter.Write(byte.MaxValue);
            // Another constant field 0 with its separator.
            binaryWriter.Write((byte)0);
            binaryWriter.Write(byte.MaxValue);
            // Two timer tables of fixed size: 120 bytes of user timers filled from programmingData
            // and 80 bytes of permanent timers filled from the lock. When TimerAdjustment is off,
            // the same lengths are filled with zeros so the fields after them stay at the same
            // offsets.
            if (lockToProgram.TimerAdjustment)
            {
                byte[] numArray8 = new byte[120];
                byte[] numArray9 = new byte[80];
                // The arrays go in by ref, and whatever array comes back is written out in full.
                // The fixed layout therefore holds only if the callee keeps these lengths.
                dataFileSetting.File_UserTimerAdjust(programmingData, ref numArray8);
                foreach (byte b in numArray8)
                    binaryWriter.Write(b);
                binaryWriter.Write(byte.MaxValue);
                dataFileSetting.File_PermTimerAdjust(lockToProgram, ref numArray9);
                foreach (byte b in numArray9)
                    binaryWriter.Write(b);
                binaryWriter.Write(byte.MaxValue);
            }
            else
            {
                for (int index3 = 0; index3 < 120; ++index3)
                    binaryWriter.Write((byte)0);
                binaryWriter.Write(byte.MaxValue);
                for (int index3 = 0; index3 < 80; ++index3)
                    binaryWriter.Write((byte)0);
                binaryWriter.Write(byte.MaxValue);
            }
            // Only a Control unit gets its 40-byte control timer table. File_CntrlTimerAdjust also
            // sets num8 through ref, and num8 is written further down. For any other unit type, 40
            // zero bytes are written and num8 stays 0.
            if (lockToProgram.Type == UnitType.Control)
            {
                byte[] numArray8 = new byte[40];
                dataFileSetting.File_CntrlTimerAdjust(lockToProgram, ref numArray8, ref num8);
                foreach (byte b in numArray8)
                    binaryWriter.Write(b);
                binaryWriter.Write(byte.MaxValue);
            }
            else
            {
                for (int index3 = 0; index3 < 40; ++index3)
                    binaryWriter.Write((byte)0);
                binaryWriter.Write(byte.MaxValue);
            }
            // Two 126-byte calendar tables, one-time vacations followed by permanent vacations,
            // both from programmingData. When CalendarAdjustment is off, both are zero-filled to
            // the same size.
            if (lockToProgram.CalendarAdjustment)
            {
                byte[] numArray8 = new byte[126];
                byte[] numArray9 = new byte[126];
                dataFileSetting.File_OneTimVacatAdjust(programmingData, ref numArray8);
                foreach (byte b in numArray8)
                    binaryWriter.Write(b);
                binaryWriter.Write(byte.MaxValue);
                dataFileSetting.File_PermVacatAdjust(programmingData, ref numArray9);
                foreach (byte b in numArray9)
                    binaryWriter.Write(b);
                binaryWriter.Write(byte.MaxValue);
            }
            else
            {
                for (int index3 = 0; index3 < 126; ++index3)
                    binaryWriter.Write((byte)0);
                binaryWriter.Write(byte.MaxValue);
                for (int index3 = 0; index3 < 126; ++index3)
                    binaryWriter.Write((byte)0);
                binaryWriter.Write(byte.MaxValue);
            }
            // num8 has no separator of its own. The control setup bytes follow it directly, and a
            // single 0xFF ends both.
            binaryWriter.Write(num8);
            dataFileSetting.File_CntrlSetupValue(lockToProgram, ref numArray5);
            foreach (byte b in numArray5)
                binaryWriter.Write(b);
            binaryWriter.Write(byte.MaxValue);
            // The delay is written as one byte only for Safe units with a value from 0 to 99, so a
            // delay of 45 is written as 45. A value outside that range, such as 120 or -1, is
            // written as 0, and so is any non-Safe unit.
            if (lockToProgram.Type == UnitType.Safe)
            {
                if (lockToProgram.SafeLockDelayTime >= 0 && lockToProgram.SafeLockDelayTime <= 99)
                {
                    binaryWriter.Write((byte)lockToProgram.SafeLockDelayTime);
                    binaryWriter.Write(byte.MaxValue);
                }
                else
                {
                    binaryWriter.Write((byte)0);
                    binaryWriter.Write(byte.MaxValue);
                }
            }
            else
            {
                binaryWriter.Write((byte)0);
                binaryWriter.Write(byte.MaxValue);
            }
            // Forty zero bytes, a zero byte and the constant num5, each block with a separator.
            // None of them depend on the input.
            for (int num9 = 0; num9 < 40; ++num9)
                binaryWriter.Write((byte)0);
            binaryWriter.Write(byte.MaxValue);
            binaryWriter.Write((byte)0);
            binaryWriter.Write(byte.MaxValue);
            binaryWriter.Write(num5);
            binaryWriter.Write(byte.MaxValue);
            // Deleted-user section: first the number of records, then one identifier per deleted
            // user.
            ushort num14 = 0;
            ushort index4 = 0;
            if (num7 > 0 && deletedUsersData != null)
            {
                // The do-while body runs before its condition is tested, so it relies on the num7
                // > 0 guard above to avoid indexing an empty list.
                do
                {
                    // Code, OneFinger and TwoFingers count 1 each, and the two combined types
                    // count 2 each. Any other relation type adds nothing. For example, one Code
                    // user and one CodeAndOneFinger user give 3.
                    switch (deletedUsersData[(int)index4].RelationTypes.ToRelationType())
                    {
                        case UserToLockRelationType.Code:
                            ++num14;
                            break;
                        case UserToLockRelationType.OneFinger:
                            ++num14;
                            break;
                        case UserToLockRelationType.TwoFingers:
                            ++num14;
                            break;
                        case UserToLockRelationType.CodeAndOneFinger:
                            num14 = (ushort)((uint)num14 + 2U);
                            break;
                        case UserToLockRelationType.CodeAndTwoFingers:
                            num14 = (ushort)((uint)num14 + 2U);
                            break;
                    }
                    ++index4;
                }
                while ((int)index4 < deletedUsersData.Count && (int)index4 < hardwareAdminstration.MaxAnzahl_Benutzer);
                // The count is written as two bytes, high byte first, followed by a separator. For
                // example, 300 gives 0x01, 0x2C, and 3 gives 0x00, 0x03. Both branches produce the
                // same two bytes for a given count.
                if (num14 > (ushort)byte.MaxValue)
                {
                    byte num11 = Convert.ToByte((int)num14 >> 8 & (int)byte.MaxValue);
                    byte num12 = Convert.ToByte((int)num14 & (int)byte.MaxValue);
                    binaryWriter.Write(num11);
                    binaryWriter.Write(num12);
                    binaryWriter.Write(byte.MaxValue);
                }
                else
                {
                    byte num11 = Convert.ToByte((int)num14 & (int)byte.MaxValue);
                    binaryWriter.Write((byte)0);
                    binaryWriter.Write(num11);
                    binaryWriter.Write(byte.MaxValue);
                }
                // This loop writes an entry for every item in the list. It is not limited by the
                // MaxAnzahl_Benutzer cap used in the counting loop above.
                foreach (IUserIdentity deletedUsersDatum in (IEnumerable<IUserIdentity>)deletedUsersData)
                {
                    // A finger-only entry is written as the nickname cut to 8 characters, followed
                    // by the slot number padded with underscores and a trailing space. Slot 7
                    // gives "________7 ", slot 42 gives "_______42 " and slot 123 gives "______123
                    // ", all 10 characters long.
                    if (deletedUsersDatum.RelationTypes.ToRelationType() == UserToLockRelationType.OneFinger || deletedUsersDatum.RelationTypes.ToRelationType() == UserToLockRelationType.TwoFingers)
                    {
                        string str = deletedUsersDatum.NickName;
                        string uniqueSubIdByLock1 = deletedUsersDatum.NickName;
                        if (uniqueSubIdByLock1.Length > 8)
                            str = uniqueSubIdByLock1.Substring(0, 8);
                        string uniqueSubIdByLock2 = str;
                        ushort num11 = (ushort)deletedUsersDatum.SlotNr1;
                        string str1 = num11 >= (ushort)10 ? (num11 >= (ushort)100 ? (num11 >= (ushort)1000 ? "_________" + Convert.ToString(num11) + " " : "______" + Convert.ToString(num11) + " ") : "_______" + Convert.ToString(num11) + " ") : "________" + Convert.ToString(num11) + " ";
                        // BinaryWriter.Write(char) encodes each character with the writer's
                        // encoding, which is UTF-8 by default. ASCII characters take one byte, and
                        // other characters take more, which lengthens the field.
                        foreach (char uniqueSubId in (uniqueSubIdByLock2 + str1).ToCharArray())
                            binaryWriter.Write(uniqueSubId);
                        binaryWriter.Write(byte.MaxValue);
                    }
                    else if (deletedUsersDatum.RelationTypes.ToRelationType() == UserToLockRelationType.CodeAndOneFinger || deletedUsersDatum.RelationTypes.ToRelationType() == UserToLockRelationType.OneFinger)
                    {
                        string str = deletedUsersDatum.NickName;
                        string uniqueSubIdByLock1 = deletedUsersDatum.NickName;
                        string nickname = deletedUsersDatum.NickName;
                        string uniqueSubIdByLock2 = deletedUsersDatum.NickName;
                        if (uniqueSubIdByLock2.Length > 8)
                            nickname = uniqueSubIdByLock2.Substring(0, 8);
                        if (uniqueSubIdByLock1.Length > 15)
                            str = uniqueSubIdByLock1.Substring(0, 15);
                        foreach (char uniqueSubId in str.ToCharArray())
                            binaryWriter.Write(uniqueSubId);
                        binaryWriter.Write(byte.MaxValue);
                        string str1 = nickname;
                        ushort num11 = (ushort)deletedUsersDatum.SlotNr1;
                        string str2 = num11 >= (ushort)10 ? (num11 >= (ushort)100 ? (num11 >= (ushort)1000 ? "_________" + Convert.ToString(num11) + " " : "______" + Convert.ToString(num11) + " ") : "_______" + Convert.ToString(num11) + " ") : "________" + Convert.ToString(num11) + " ";
                        foreach (char uniqueSubId in (str1 + str2).ToCharArray())
                            binaryWriter.Write(uniqueSubId);
                        binaryWriter.Write(byte.MaxValue);
                    }
                    else
                    {
                        // Any other relation type, Code included, writes only the nickname cut to
                        // 15 characters.
                        string str = deletedUsersDatum.NickName;
                        string uniqueSubIdByLock1 = deletedUsersDatum.NickName;
                        if (uniqueSubIdByLock1.Length > 15)
                            str = uniqueSubIdByLock1.Substring(0, 15);
                        foreach (char uniqueSubId in str.ToCharArray())
                            binaryWriter.Write(uniqueSubId);
                        binaryWriter.Write(byte.MaxValue);
                    }
                }
            }
            else
            {
                // With no deleted users, the count is written as two zero bytes and no entries
                // follow.
                binaryWriter.Write((byte)0);
                binaryWriter.Write((byte)0);
                binaryWriter.Write(byte.MaxValue);
            }
            // Added-user section: the count is worked out and written exactly as for deleted
            // users, then one record, or two, per added user.
            ushort num16 = 0;
            ushort index5 = 0;
            if (num6 > 0)
            {
                do
                {
                    UserToLockRelationType lockRelationType = addedUsers[(int)index5].Item2.ToRelationType();
                    switch (lockRelationType)
                    {
                        case UserToLockRelationType.Code:
                            ++num16;
                            break;
                        case UserToLockRelationType.OneFinger:
                            ++num16;
                            break;
                        case UserToLockRelationType.TwoFingers:
                            ++num16;
                            break;
                        case UserToLockRelationType.CodeAndOneFinger:
                            num16 = (ushort)((uint)num16 + 2U);
                            break;
                        case UserToLockRelationType.CodeAndTwoFingers:
                            num16 = (ushort)((uint)num16 + 2U);
                            break;
                    }
                    ++index5;
                }
                while ((int)index5 < addedUsers.Count && (int)index5 < hardwareAdminstration.MaxAnzahl_Benutzer);
                if (num16 > (ushort)byte.MaxValue)
                {
                    byte num11 = Convert.ToByte((int)num16 >> 8 & (int)byte.MaxValue);
                    byte num12 = Convert.ToByte((int)num16 & (int)byte.MaxValue);
                    binaryWriter.Write(num11);
                    binaryWriter.Write(num12);
                    binaryWriter.Write(byte.MaxValue);
                }
                else
                {
                    byte num11 = Convert.ToByte((int)num16 & (int)byte.MaxValue);
                    binaryWriter.Write((byte)0);
                    binaryWriter.Write(num11);
                    binaryWriter.Write(byte.MaxValue);
                }
                // isAdmin and TN are passed by ref to every UserDeltaPrepare call, so a value set
                // while handling one user carries over into the call for the next user.
                bool isAdmin = false;
                UserDataSet userDataSet = new UserDataSet();
                ushort TN = 0;
                ushort index6 = 0;
                do
                {
                    // UserDeltaPrepare runs first on each pass because it also loads userDataSet
                    // with the values the switch reads for this user: UserTimerAssignment,
                    // FingerS1, UserName_FP, SlotNr1 and Payload1.
                    Template template1 = userDataSet.UserDeltaPrepare(lockToProgram, programmingData, index6, ref TN, ref isAdmin, version);
                    // A copy of the template is kept only when at least one of its two finger
                    // scans exists.
                    if (template1.Fs01Exist || template1.Fs02Exist)
                        templateList.Add(new Template()
                        {
                            TemplateNumber = template1.TemplateNumber,
                            Fs01Template = template1.Fs01Template,
                            Fs01Payload = template1.Fs01Payload,
                            Fs01SlotNr = template1.Fs01SlotNr,
                            Fs01Prem = template1.Fs01Prem,
                            Fs01Exist = template1.Fs01Exist,
                            Fs02Template = template1.Fs02Template,
                            Fs02Payload = template1.Fs02Payload,
                            Fs02SlotNr = template1.Fs02SlotNr,
                            Fs02Prem = template1.Fs02Prem,
                            Fs02Exist = template1.Fs02Exist
                        });
                    // AddedUsers is read again here by the same index, and the relation type
                    // decides the record layout. A relation type outside these cases writes
                    // nothing for the user.
                    switch (lockToProgram.AddedUsers[(int)index6].Item2.ToRelationType())
                    {
                        case UserToLockRelationType.Code:
                            IUser obj1 = lockToProgram.AddedUsers[(int)index6].Item1;
                            string str3 = obj1.NickName;
                            string nickname1 = obj1.NickName;
                            byte num17 = (byte)obj1.Right;
                            byte[] numArray10 = new byte[3];
                            byte[] numArray11 = Enumerable.ToArray<byte>((IEnumerable<byte>)obj1.EKeySerialNumber);
                            byte[] numArray12 = Enumerable.ToArray<byte>((IEnumerable<byte>)obj1.EKeyCode);
                            byte[] serialNumber = Enumerable.ToArray<byte>((IEnumerable<byte>)obj1.TransponderSerialNumber);
                            byte[] code = Enumerable.ToArray<byte>((IEnumerable<byte>)obj1.TransponderCode);
                            byte type = Convert.ToByte(obj1.TransponderType);
                            bool faceKeyAssigned = false;
                            // The name field is at most 15 characters. A longer nickname is cut,
                            // so "AAAAAAAAAAAAAAAAAAAA" (20 characters) becomes its first 15.
                            if (nickname1.Length > 15)
                                str3 = nickname1.Substring(0, 15);
                            // For AppVersion.Two, the name "Admin" replaces the nickname only when
                            // all four conditions hold: the lock's Name equals the user's
                            // LastName, Right is 0 and FirstName is exactly "Admin". That also
                            // sets isAdmin for the following UserDeltaPrepare calls.
                            if (version == AppVersion.Two && lockToProgram.Name == obj1.LastName && ((int)obj1.Right == 0 && obj1.FirstName == "Admin"))
                            {
                                str3 = "Admin";
                                isAdmin = true;
                            }
                            string str4 = nickname1.ToString();

                            // A nickname that starts with "FA_" is compared in full, without the
                            // 15-character cut, against an id built for each FaceRecognition unit.
                            // The id is "FA_" followed by the unit's first four serial bytes as
                            // zero-padded decimals joined by "_", so serial bytes 1,2,3,4 give
                            // "FA_01_02_03_04". A byte of 100 or more gives three digits.
                            if (str4.Length >= 3 && str4.Substring(0, 3) == "FA_")
                            {
                                for (byte index3 = 0; (int)index3 < lockToProgram.Units.Count; ++index3)
                                {
                                    if (lockToProgram.Units[(int)index3].Type == UnitType.FaceRecognition)
                                    {
                                        string str5 = str4.Substring(3, str4.Length - 3);
                                        string uidByLock = "FA_" + string.Format("{0:00}", (object)lockToProgram.Units[(int)index3].SerialNumber[0]) + "_" + string.Format("{0:00}", (object)lockToProgram.Units[(int)index3].SerialNumber[1]);
                                        string str6 = uidByLock + "_" + string.Format("{0:00}", (object)lockToProgram.Units[(int)index3].SerialNumber[2]) + "_" + string.Format("{0:00}", (object)lockToProgram.Units[(int)index3].SerialNumber[3]);
                                        // On a match, a new random 16-byte key is drawn from the
                                        // cryptographic generator, stored in LastFaceData together
                                        // with the unit's serial number and MAC, and added to
                                        // FaceDataSets as a new entry. When several units match,
                                        // each one gets its own key and entry, and LastFaceData
                                        // keeps the last one.
                                        if (string.Compare(str4, str6) == 0)
                                        {
                                            LastFaceData.VirtualUsername = str6;
                                            byte[] numArray13 = new byte[16];
                                            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
                                                random.GetBytes(numArray13);
                                            LastFaceData.FACE_Key = numArray13;
                                            LastFaceData.SerialNumber = lockToProgram.Units[(int)index3].SerialNumber;
                                            LastFaceData.MacId = lockToProgram.Units[(int)index3].MacAddress;
                                            FaceDataSets.Add(new FaceDataSet()
                                            {
                                                SerialNumber = LastFaceData.SerialNumber,
                                                MacId = LastFaceData.MacId,
                                                FACE_Key = LastFaceData.FACE_Key,
                                                VirtualUsername = LastFaceData.VirtualUsername
                                            });
                                            faceKeyAssigned = true;
                                        }
                                    }
                                }
                            }

                            char[] charArray5 = str3.ToCharArray();
                            byte[] numArray14;
                            // The empty test runs first, but a null code also fails the second
                            // test, so both null and "" take the default branch, which writes
                            // three bytes of 238.
                            if (obj1.OpeningCode != "" && obj1.OpeningCode != null)
                            {
                                char[] charArray6 = obj1.OpeningCode.ToCharArray();
                                numArray14 = dataFileSetting.File_AdminConvert(charArray6);
                            }
                            else
                            {
                                numArray14 = new byte[3];
                                numArray14[0] = (byte)238;
                                numArray14[1] = (byte)238;
                                numArray14[2] = (byte)238;
                            }
                            // Only the first three converted bytes are used. If File_AdminConvert
                            // returns fewer than three, indexing throws IndexOutOfRangeException,
                            // and any extra bytes are dropped.
                            byte[] numArray15 = new byte[3]
                            {
                                Convert.ToByte(numArray14[0]),
                                Convert.ToByte(numArray14[1]),
                                Convert.ToByte(numArray14[2])
                            };
                            // A code record has these fields, each followed by a separator: the
                            // name characters, the converted right byte, three timer bytes from
                            // userDataSet, three opening code bytes, and a medium type byte. The
                            // type byte's own data follows it.
                            foreach (char ch in charArray5)
                                binaryWriter.Write(ch);
                            binaryWriter.Write(byte.MaxValue);
                            // Data_RightConvert turns the user's Right into the byte the record
                            // stores. The byte is also kept in data1, which is then overwritten by
                            // the medium type.
                            data1 = Data_RightConvert(num17);
                            binaryWriter.Write(data1);
                            binaryWriter.Write(byte.MaxValue);
                            Array.Copy((Array)userDataSet.UserTimerAssignment, (Array)numArray10, 3);
                            foreach (byte num19 in numArray10)
                                binaryWriter.Write(num19);
                            binaryWriter.Write(byte.MaxValue);
                            foreach (byte num19 in numArray15)
                                binaryWriter.Write(num19);
                            binaryWriter.Write(byte.MaxValue);
                            // The medium types are checked in order: eKey (2) first, then
                            // transponder (1), then face key (5), and none (0) last. A user with
                            // both an eKey and a transponder is written with the eKey only.
                            if (obj1.EKeySerialNumber.Count > 0 && obj1.EKeySerialNumber != null)
                            {
                                data1 = (byte)2;
                                binaryWriter.Write(data1);
                                binaryWriter.Write(byte.MaxValue);
                                foreach (byte num19 in numArray11)
                                    binaryWriter.Write(num19);
                                binaryWriter.Write(byte.MaxValue);
                                // Exactly 16 EKeyCode bytes are written. A shorter code throws
                                // IndexOutOfRangeException, and bytes past the sixteenth are
                                // ignored.
                                for (int index3 = 0; index3 < 16; ++index3)
                                    binaryWriter.Write(numArray12[index3]);
                                binaryWriter.Write(byte.MaxValue);
                            }
                            else if (obj1.TransponderSerialNumber.Count > 0 && obj1.TransponderSerialNumber.Count != 0)
                            {
                                data1 = (byte)1;
                                binaryWriter.Write(data1);
                                binaryWriter.Write(byte.MaxValue);
                                // Transponder serial and code are written at whatever length the
                                // user's collections have, each ending with a separator.
                                foreach (byte num19 in serialNumber)
                                    binaryWriter.Write(num19);
                                binaryWriter.Write(byte.MaxValue);
                                foreach (byte num19 in code)
                                    binaryWriter.Write(num19);
                                binaryWriter.Write(byte.MaxValue);
                            }
                            else if (faceKeyAssigned && FaceDataSets.Count > 0)
                            {
                                data1 = (byte)5;
                                binaryWriter.Write(data1);
                                binaryWriter.Write(byte.MaxValue);
                                foreach (byte num19 in LastFaceData.FACE_Key)
                                    binaryWriter.Write(num19);
                                binaryWriter.Write(byte.MaxValue);
                            }
                            else
                            {
                                // With no medium, only the type byte 0 and its separator are
                                // written, with no medium data after them.
                                data1 = (byte)0;
                                binaryWriter.Write(data1);
                                binaryWriter.Write(byte.MaxValue);
                            }
                            break;
                        case UserToLockRelationType.OneFinger:
                        case UserToLockRelationType.TwoFingers:
                            {
                                // Finger-only users have no opening code, so the three bytes of
                                // 238 always stand in its place.
                                byte num20 = (byte)lockToProgram.AddedUsers[(int)index6].Item1.Right;
                                byte[] numArray16 = new byte[3];
                                byte[] numArray18 = new byte[3]
                                {
                                    (byte) 238,
                                    (byte) 238,
                                    (byte) 238
                                };
                                byte[] numArray19 = new byte[3]
                                {
                                    Convert.ToByte(numArray18[0]),
                                    Convert.ToByte(numArray18[1]),
                                    Convert.ToByte(numArray18[2])
                                };
                                // The finger record is written only when UserDeltaPrepare set
                                // FingerS1. Otherwise nothing is written for this user, although
                                // the user was counted above.
                                if (userDataSet.FingerS1)
                                {
                                    // A finger record has these fields: the fingerprint name from
                                    // userDataSet, the right byte, the timer bytes, the three 238
                                    // bytes, medium type 4, then two slot bytes with SlotNr1[1]
                                    // written before SlotNr1[0], and finally 28 payload bytes.
                                    // Each of these groups ends with a separator.
                                    foreach (char userName in userDataSet.UserName_FP)
                                        binaryWriter.Write(userName);
                                    binaryWriter.Write(byte.MaxValue);
                                    data1 = Data_RightConvert(num20);
                                    binaryWriter.Write(data1);
                                    binaryWriter.Write(byte.MaxValue);
                                    Array.Copy((Array)userDataSet.UserTimerAssignment, (Array)numArray16, 3);
                                    foreach (byte num22 in numArray16)
                                        binaryWriter.Write(num22);
                                    binaryWriter.Write(byte.MaxValue);

                                    foreach (byte num22 in numArray19)
                                        binaryWriter.Write(num22);
                                    binaryWriter.Write(byte.MaxValue);
                                    data1 = (byte)4;
                                    binaryWriter.Write(data1);
                                    binaryWriter.Write(byte.MaxValue);
                                    binaryWriter.Write(userDataSet.SlotNr1[1]);
                                    binaryWriter.Write(userDataSet.SlotNr1[0]);
                                    binaryWriter.Write(byte.MaxValue);
                                    // Exactly 28 payload bytes are written. A shorter Payload1
                                    // throws IndexOutOfRangeException.
                                    for (byte index3 = 0; (int)index3 < 28; ++index3)
                                        binaryWriter.Write(userDataSet.Payload1[(int)index3]);
                                    binaryWriter.Write(byte.MaxValue);
                                }
                                break;
                            }
                        // A combined user gets a code record built as in the Code case, but
                        // without the face-key check or the admin name. When FingerS1 is set, a
                        // finger record follows it, which matches the count of 2 added per
                        // combined user.
                        case UserToLockRelationType.CodeAndTwoFingers:
                        case UserToLockRelationType.CodeAndOneFinger:
                            {
                                IUser obj2 = lockToProgram.AddedUsers[(int)index6].Item1;
                                string str7 = obj2.NickName;
                                string nickname2 = obj2.NickName;
                                byte num24 = (byte)obj2.Right;
                                byte[] numArray20 = new byte[3];
                                byte[] numArray21 = Enumerable.ToArray<byte>((IEnumerable<byte>)obj2.EKeySerialNumber);
                                byte[] numArray22 = Enumerable.ToArray<byte>((IEnumerable<byte>)obj2.EKeyCode);
                                byte[] serialNumber1 = Enumerable.ToArray<byte>((IEnumerable<byte>)obj2.TransponderSerialNumber);
                                byte[] code1 = Enumerable.ToArray<byte>((IEnumerable<byte>)obj2.TransponderCode);
                                byte type1 = Convert.ToByte(obj2.TransponderType);
                                if (nickname2.Length > 15)
                                    str7 = nickname2.Substring(0, 15);
                                char[] charArray7 = str7.ToCharArray();
                                byte[] numArray23;
                                if (obj2.OpeningCode != "" && obj2.OpeningCode != null)
                                {
                                    char[] charArray6 = obj2.OpeningCode.ToCharArray();
                                    numArray23 = dataFileSetting.File_AdminConvert(charArray6);
                                }
                                else
                                {
                                    numArray23 = new byte[3];
                                    numArray23[0] = (byte)238;
                                    numArray23[1] = (byte)238;
                                    numArray23[2] = (byte)238;
                                }
                                byte[] numArray24 = new byte[3]
                                {
                                    Convert.ToByte(numArray23[0]),
                                    Convert.ToByte(numArray23[1]),
                                    Convert.ToByte(numArray23[2])
                                };
                                foreach (char ch in charArray7)
                                    binaryWriter.Write(ch);
                                binaryWriter.Write(byte.MaxValue);
                                data1 = Data_RightConvert(num24);
                                binaryWriter.Write(data1);
                                binaryWriter.Write(byte.MaxValue);
                                Array.Copy((Array)userDataSet.UserTimerAssignment, (Array)numArray20, 3);
                                foreach (byte num19 in numArray20)
                                    binaryWriter.Write(num19);
                                binaryWriter.Write(byte.MaxValue);
                                foreach (byte num19 in numArray24)
                                    binaryWriter.Write(num19);
                                binaryWriter.Write(byte.MaxValue);
                                if (obj2.EKeySerialNumber.Count > 0 && obj2.EKeySerialNumber != null)
                                {
                                    data1 = (byte)2;
                                    binaryWriter.Write(data1);
                                    binaryWriter.Write(byte.MaxValue);
                                    foreach (byte num19 in numArray21)
                                        binaryWriter.Write(num19);
                                    binaryWriter.Write(byte.MaxValue);
                                    for (int index3 = 0; index3 < 16; ++index3)
                                        binaryWriter.Write(numArray22[index3]);
                                    binaryWriter.Write(byte.MaxValue);
                                }
                                else if (obj2.TransponderSerialNumber.Count > 0 && obj2.TransponderSerialNumber.Count != 0)
                                {
                                    data1 = (byte)1;
                                    binaryWriter.Write(data1);
                                    binaryWriter.Write(byte.MaxValue);
                                    foreach (byte num19 in serialNumber1)
                                        binaryWriter.Write(num19);
                                    binaryWriter.Write(byte.MaxValue);
                                    foreach (byte num19 in code1)
                                        binaryWriter.Write(num19);
                                    binaryWriter.Write(byte.MaxValue);
                                }
                                else
                                {
                                    data1 = (byte)0;
                                    binaryWriter.Write(data1);
                                    binaryWriter.Write(byte.MaxValue);
                                }
                                // The finger record repeats the user's right byte and timer bytes,
                                // and puts three 238 bytes in place of the opening code, just as
                                // the finger-only case does.
                                if (userDataSet.FingerS1)
                                {
                                    foreach (char userName in userDataSet.UserName_FP)
                                        binaryWriter.Write(userName);
                                    binaryWriter.Write(byte.MaxValue);
                                    data1 = Data_RightConvert(num24);
                                    binaryWriter.Write(data1);
                                    binaryWriter.Write(byte.MaxValue);
                                    Array.Copy((Array)userDataSet.UserTimerAssignment, (Array)numArray20, 3);
                                    foreach (byte num22 in numArray20)
                                        binaryWriter.Write(num22);
                                    binaryWriter.Write(byte.MaxValue);
                                    byte[] numArray25 = new byte[3]
                                    {
                                        (byte) 238,
                                        (byte) 238,
                                        (byte) 238
                                    };
                                    byte[] numArray26 = new byte[3]
                                    {
                                        Convert.ToByte(numArray25[0]),
                                        Convert.ToByte(numArray25[1]),
                                        Convert.ToByte(numArray25[2])
                                    };
                                    foreach (byte num22 in numArray26)
                                        binaryWriter.Write(num22);
                                    binaryWriter.Write(byte.MaxValue);
                                    data1 = (byte)4;
                                    binaryWriter.Write(data1);
                                    binaryWriter.Write(byte.MaxValue);
                                    binaryWriter.Write(userDataSet.SlotNr1[1]);
                                    binaryWriter.Write(userDataSet.SlotNr1[0]);
                                    binaryWriter.Write(byte.MaxValue);
                                    for (byte index3 = 0; (int)index3 < 28; ++index3)
                                        binaryWriter.Write(userDataSet.Payload1[(int)index3]);
                                    binaryWriter.Write(byte.MaxValue);
                                }
                                break;
                            }
                    }
                    ++index6;
                }
                while ((int)index6 < addedUsers.Count && (int)index6 < hardwareAdminstration.MaxAnzahl_Benutzer);
            }
            else
            {
                // With no added users, the count is written as two zero bytes and no records
                // follow.
                binaryWriter.Write((byte)0);
                binaryWriter.Write((byte)0);
                binaryWriter.Write(byte.MaxValue);
            }
            // ToArray copies everything written to the stream, from the first serial-number byte
            // to the last record separator.
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Simulates a transmission. Failures are reported through exceptions or per-unit status,
        /// and the method always returns true. With a null transmitResult nothing is simulated and
        /// SetDataSetId runs.
        /// </summary>
        public bool ProgramLock(
      Adapter pluggedDongle,
      byte comPortNumber,
      string adminCode,
      string databaseIndentifier,
      byte[] unitSerialNumber,
      byte[] unitMacAddress,
      bool overwriteFingerscans,
      ICommonProgrammingData programmingData,
      ILock lockToProgram,
      IHardwareTransmissionAsyncResult transmitResult,
      IDictionary<string, string> keypadStrings,
      AppVersion version)
        {
            // flag becomes true when any unit is marked as failed, and that stops the data set id
            // from being stored.
            bool flag = false;
            if (transmitResult != null)
            {
                // About one call in five throws AlrolioHardwareUnitNotFoundException, because
                // Next(10) < 2 is true for 0 or 1.
                if (_random.Next(10) < 2)
                    throw new AlrolioHardwareUnitNotFoundException();
                // The simulated unit holds at most five users, so a lock with 6 users throws here.
                // This check comes after the random not-found check, so even a valid lock can
                // throw first.
                if (lockToProgram.Users.Count > 5)
                    throw new LockUserNumberExceededException(5, lockToProgram.Users.Count);
                // Cancellation is checked once before any progress is reported, and again before
                // each unit.
                transmitResult.ThrowIfCancelled();
                // Next(101) gives a progress value from 0 to 100 inclusive. The same value is used
                // for the overall report and for every unit report.
                int progress = _random.Next(101);
                // This generator is seeded with the current millisecond, 0 to 999. Two calls
                // within the same millisecond therefore produce the same sequence.
                Random random = new Random(DateTime.Now.Millisecond);
                // A null index reports progress for the whole transmission, and the per-unit calls
                // below pass the unit index.
                SetArgsObject(transmitResult, random, progress, (int?)null);
                // The overall status is set to Ok before the units run, and nothing here changes
                // it when a unit fails later.
                transmitResult.SetTramsmissionStatus(LockItemTransmissionStatus.Ok);
                for (int index = 0; index < lockToProgram.Units.Count; ++index)
                {
                    transmitResult.ThrowIfCancelled();
                    // Each unit is announced as started before its outcome is decided, so a failed
                    // unit still gets a start event.
                    transmitResult.OnUnitTransmissionStarted(index);
                    // Each unit fails independently with the same one-in-five chance, using the
                    // shared _random. A failed unit gets no progress report and keeps its keypad
                    // flag.
                    if (_random.Next(10) < 2)
                    {
                        transmitResult.SetTramsmissionUnitStatus(index, LockItemTransmissionStatus.Error);
                        flag = true;
                    }
                    else
                    {
                        SetArgsObject(transmitResult, random, progress, (int?)index);
                        IUnit unit = lockToProgram.Units[index];
                        // After a successful simulated transfer, ProgKeypadLanguage is cleared on
                        // the unit object itself, so the next programming run sees it as false.
                        if (unit.ProgKeypadLanguage)
                            unit.ProgKeypadLanguage = false;
                        transmitResult.SetTramsmissionUnitStatus(index, LockItemTransmissionStatus.Ok);
                    }
                }
            }
            // SetDataSetId runs only when no unit failed.
            if (!flag)
                SetDataSetId(unitSerialNumber, lockToProgram.DataSetId);
            return true;
        }

        /// <summary>
        /// The result depends only on _random after a fixed wait. No parameter is read, and
        /// verifyResult receives no progress.
        /// </summary>
        public bool CheckDataSet(
      Adapter pluggedDongle,
      byte comPortNumber,
      string adminCode,
      string databaseIndentifier,
      byte[] unitSerialNumber,
      byte[] unitMacAddress,
      bool overwriteFingerscans,
      ICommonProgrammingData programmingData,
      ILock lockToProgram,
      IHardwareVerificationAsyncResult verifyResult,
      IDictionary<string, string> keypadStrings,
      out string dataSetErrorMessage)
        {
            // The out message is null on success and is set only on the failure path.
            string message = null;
            dataSetErrorMessage = message;
            int miliseconds = 100;
            // Thread.Sleep blocks the calling thread for 100 ms on every call.
            Thread.Sleep(miliseconds);
            // Next(5) returns 0 to 4, so the data set is rejected when the result is 0, which
            // happens in about one call in five. The failure is returned as false with a fixed
            // message, not thrown.
            if (_random.Next(5) == 0)
            {
                dataSetErrorMessage = "Als fehlerhaft erkannt";
                return false;
            }
            return true;
        }
    }
}
