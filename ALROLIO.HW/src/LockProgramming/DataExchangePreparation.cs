/*
 * Builds one byte image of everything a lock is to be programmed with, and offers helpers that
 * name, save and hand out that image. GetFileContent makes two passes over the lock's users,
 * counting memory slots, flags and records, and returns an empty array if the lock cannot hold
 * them. Otherwise it writes into a MemoryStream a fixed-order header: lock data, MAC, admin pin,
 * date and time, database id, settings, timers, calendars, control and safe values, and user
 * counts. After that it writes one record per user, and a combined code-and-finger user gets two.
 * Every field is closed by the CrLf resource. macString, file1Write and File1Pass format the MAC,
 * store the image on disk and turn it into one payload per unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using ALROLIO.HW.Core;
using ALROLIO.HW.Data;
using ALROLIO.HW.LockProgramming;
using ALROLIO.HW.Interfaces;
using ALROLIO.Versioning;
using System.Threading;
using System.Collections;
using ALROLIO.Localization;
namespace ALROLIO.HW
{
    /// <summary>
    /// This class prepares data in a binary file 
    /// for sending via the serial interface.
    /// </summary>
    partial class HardwareCore
    {


        /// <summary>
        /// This method creates a binary data file 
        /// with all data of a lock to be programmed and 
        /// the specific values are stored in wanted order.
        /// </summary>
        /// <param name="adminPin">Administrator pin.</param>
        /// <param name="databaseIdentifier">Database identifier.</param>
        /// <param name="lockData">Lock data.</param>
        /// <param name="extendedProgramming">Additional programming option.</param>
        /// <param name="calendarCardInfo">Common programming data (timers and calendars).</param>
        /// <param name="userDataSet">User data set (Lock data).</param>
        /// <param name="asyncResult">Hardware transmission result.</param>
        /// <param name="mobileAccess">Mobile access data.</param>
        /// <param name="fwVersion">Firmware version.</param>
        /// <param name="mifareAcidConst">Mifare Acid.</param>
        /// <param name="masterUniqueIdentifier">Master identifier.</param>
        /// <param name="companyIdentifier">Company identifier.</param>
        /// <returns>Filled data file creation</returns>
        private static byte[] GetFileContent(
            string adminPin,
            string databaseIdentifier,
            byte[] lockData,
            bool extendedProgramming,
            ICommonProgrammingData calendarCardInfo,
            ALROLIO.HW.Interfaces.ILock userDataSet,
            IHardwareTransmissionAsyncResult asyncResult,
            IDictionary<string, string> mobileAccess,
            AppVersion fwVersion,
            bool mifareAcidConst,
            string masterUniqueIdentifier,
            string companyIdentifier)
        {
            // dfSet does the string, timer and calendar conversions into bytes. HdwAdmin only
            // yields meaningful ModType and MaxAnzahl_Benutzer after Hdw_GesamtStatus has read
            // lockData further down.
            DataFileSetting dfSet = new DataFileSetting();
            HardwareAdminstration HdwAdmin = new HardwareAdminstration(47, false, false);
            // Gets a copy of each prepared template that carries first- or second-slot fingerprint
            // data, built field by field from the template UserDataPrepare returns.
            List<Template> userByteFsProgramming = new List<Template>();

            // Every field is appended to this stream in order. Its ToArray result is the method's
            // output at both the no-user exit and the normal end.
            MemoryStream strm = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(strm);

            // The MAC bytes are written verbatim as the second header field, after the raw
            // lockData.
            byte[] macAddress = userDataSet.MacAddress_n;

            // Stays 0x00 for every lock type except Control, where it becomes 0xff. It is written
            // as the lead byte of the control setup field.
            byte cntrlCal_TemporaryAssignedValue = 0x00; //Adjusted value for control unit calender temporary program
            // Nothing in this method changes this value, so the control-active field is written as
            // 0x00 in both the user and no-user branches.
            byte cntrlActive = 0x00;
            // Scratch byte reused for each record's rights byte and key-type byte, and once to
            // hold the 0xee filler.
            byte key_Type = 0x00;

            // These initial arrays are replaced by the converter results below, so the number of
            // bytes written for pin, company code and database id is whatever dfSet returns, not
            // these sizes.
            byte[] databaseIdInBinary = new byte[16];
            char[] databaseIdChar = databaseIdentifier.ToCharArray();

            byte[] adminPinInBinary = new byte[6];
            char[] adminPinChar = adminPin.ToCharArray();

            char[] cmdMasterChar = masterUniqueIdentifier.ToCharArray();

            byte[] companyCodeInBinary = new byte[6];
            char[] companyCodeChar = companyIdentifier.ToCharArray();

            byte[] cntrlUtilityValue = new byte[3] { 0, 0, 0 };

            adminPinInBinary = dfSet.File_AdminConvert(adminPinChar);
            dfSet.File_AdminConvert(cmdMasterChar);
            companyCodeInBinary = dfSet.File_AdminConvert(companyCodeChar);
            databaseIdInBinary = dfSet.File_databaseIndentifier(databaseIdChar);

            // Local time is taken once, so the date and time fields describe the same instant.
            DateTime now = DateTime.Now;

            // Day, month, year minus 2000, then hour, minute, second, one byte each.
            // Convert.ToByte throws OverflowException if now.Year - 2000 falls outside 0–255.
            byte[] stDate = new byte[3] { Convert.ToByte(now.Day), Convert.ToByte(now.Month), Convert.ToByte(now.Year - 2000) };
            byte[] stTime = new byte[3] { Convert.ToByte(now.Hour), Convert.ToByte(now.Minute), Convert.ToByte(now.Second) };

            IList<Tuple<IUser, UserToLockRelationTypes>> users = userDataSet.Users;
            // Must run before secuEntryModel and the user loops, because both read ModType and
            // MaxAnzahl_Benutzer from the state this call fills.
            HdwAdmin.Hdw_GesamtStatus(lockData);

            // A transponder makes a user need an extra memory slot only on these four models. An
            // e-key counts on every model.
            bool secuEntryModel = HdwAdmin.ModType == UnitType.secuENTRY
                || HdwAdmin.ModType == UnitType.secuENTRYpro
                || HdwAdmin.ModType == UnitType.secuENTRYeasyV2
                || HdwAdmin.ModType == UnitType.secuENTRYproeasyV2;

            //Number of memory places needed by the users.
            ushort tempindex = 0;
            // Stays zero here and is counted in the second pass, after the memory check.
            short userCount = 0;
            short requiredMemory = 0;
            // First pass: counts memory slots for at most MaxAnzahl_Benutzer users. A key (e-key,
            // or transponder on secuENTRY models) plus an opening code adds a slot. Example: Code
            // with e-key and opening code gives 2, TwoFingers gives 2, CodeAndOneFinger without
            // key or code gives 1, for a total of 5. Relation types not listed add nothing.
            while (tempindex < users.Count && tempindex < HdwAdmin.MaxAnzahl_Benutzer)
            {
                IUser countUser = userDataSet.Users[tempindex].Item1;
                switch (userDataSet.Users[tempindex].Item2.ToRelationType())
                {
                    case UserToLockRelationType.Code:
                        // For a Code user, 2 slots only when a key and an opening code are both
                        // present. Otherwise 1.
                        if ((countUser.EKeySerialNumber.Count > 0 && countUser.EKeySerialNumber != null)
                            || (countUser.TransponderSerialNumber.Count > 0 && countUser.TransponderSerialNumber != null && secuEntryModel))
                        {
                            requiredMemory += (short)(countUser.OpeningCode != null ? 2 : 1);
                        }
                        else
                        {
                            requiredMemory++;
                        }
                        break;

                    case UserToLockRelationType.OneFinger:
                        requiredMemory++;
                        break;

                    case UserToLockRelationType.TwoFingers:
                        requiredMemory += 2;
                        break;

                    // Base need is one finger plus the code: 2 with an opening code, 1 without. A
                    // key raises both values by one.
                    case UserToLockRelationType.CodeAndOneFinger:
                        if ((countUser.EKeySerialNumber.Count > 0 && countUser.EKeySerialNumber != null)
                            || (countUser.TransponderSerialNumber.Count > 0 && countUser.TransponderSerialNumber != null && secuEntryModel))
                        {
                            requiredMemory += (short)(countUser.OpeningCode != null ? 3 : 2);
                        }
                        else
                        {
                            requiredMemory += (short)(countUser.OpeningCode != null ? 2 : 1);
                        }
                        break;

                    // Base need is two fingers plus the code: 3 with an opening code, 2 without. A
                    // key raises both by one.
                    case UserToLockRelationType.CodeAndTwoFingers:
                        if ((countUser.EKeySerialNumber.Count > 0 && countUser.EKeySerialNumber != null)
                            || (countUser.TransponderSerialNumber.Count > 0 && countUser.TransponderSerialNumber != null && secuEntryModel))
                        {
                            requiredMemory += (short)(countUser.OpeningCode != null ? 4 : 3);
                        }
                        else
                        {
                            requiredMemory += (short)(countUser.OpeningCode != null ? 3 : 2);
                        }
                        break;
                }
                tempindex++;
            }

            // If the users need more slots than the lock provides, nothing is written and a
            // zero-length array is returned. Callers must treat an empty result as "does not fit".
            if (requiredMemory > HdwAdmin.MaxAnzahl_Benutzer)
            {
                return new byte[0];
            }

            // Second pass over the same window of users. It sets the fingerprint and e-key flags
            // and counts records: combined code-and-finger users count 2, the others 1. Example:
            // Code, OneFinger and CodeAndTwoFingers give userCount 4. A transponder does not set
            // eKeyUsed.
            bool fingerprintUsed = false;
            bool eKeyUsed = false;
            tempindex = 0;
            userCount = 0;
            while (tempindex < users.Count && tempindex < HdwAdmin.MaxAnzahl_Benutzer)
            {
                IUser countUser = userDataSet.Users[tempindex].Item1;
                switch (userDataSet.Users[tempindex].Item2.ToRelationType())
                {
                    case UserToLockRelationType.Code:
                        if (countUser.EKeySerialNumber.Count > 0 && countUser.EKeySerialNumber != null)
                        {
                            eKeyUsed = true;
                        }
                        userCount++;
                        break;

                    case UserToLockRelationType.OneFinger:
                    case UserToLockRelationType.TwoFingers:
                        userCount++;
                        fingerprintUsed = true;
                        break;

                    case UserToLockRelationType.CodeAndOneFinger:
                    case UserToLockRelationType.CodeAndTwoFingers:
                        if (countUser.EKeySerialNumber.Count > 0 && countUser.EKeySerialNumber != null)
                        {
                            eKeyUsed = true;
                        }
                        userCount += 2;
                        fingerprintUsed = true;
                        break;
                }
                tempindex++;
            }

            // The header begins here. Field order and the CrLf after each field make up the
            // layout, so adding, dropping or resizing any field shifts every field after it.
            foreach (byte header in lockData)
            {
                writer.Write(header);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            foreach (byte macByte in macAddress)
            {
                writer.Write(macByte);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            // Write Admin Pin to file
            foreach (byte adminPinInBinary0 in adminPinInBinary)
            {
                writer.Write(adminPinInBinary0);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            foreach (byte dateByte in stDate)
            {
                writer.Write(dateByte);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            foreach (byte timeByte in stTime)
            {
                writer.Write(timeByte);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            //Database Identifier             
            foreach (byte databaseIdInBinary0 in databaseIdInBinary)
            {
                writer.Write(databaseIdInBinary0);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            // The number of bytes written here and for the next field depends on the declared type
            // of the property, through the BinaryWriter overload it selects.
            writer.Write(userDataSet.BlockCodeChangeEnabled);
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            writer.Write(userDataSet.DaylightSavingTimeAdjustment);
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            // Both branches write five fixed bytes plus CrLf, so the field length does not depend
            // on the energy-saving flag.
            if (userDataSet.EnableEnergySavingMode)
            {
                writer.Write((byte)0x01);
                writer.Write((byte)0x02);
                writer.Write((byte)0xF6);
                writer.Write((byte)0x07);
                writer.Write((byte)0x00);
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
            }
            else
            {
                writer.Write((byte)0x00);
                writer.Write((byte)0x02);
                writer.Write((byte)0x8a);
                writer.Write((byte)0x05);
                writer.Write((byte)0x01);
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
            }

            // Two identical two-byte constant fields follow.
            writer.Write((byte)0x00);
            writer.Write((byte)0x0f);
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            writer.Write((byte)0x00);
            writer.Write((byte)0x0f);
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            // The Mifare flag byte, then the company code written twice, share a single CrLf and
            // form one field.
            if (mifareAcidConst)
                writer.Write((byte)0x01);
            else
                writer.Write((byte)0x00);

            foreach (byte companyCode in companyCodeInBinary)
            {
                writer.Write(companyCode);
            }
            foreach (byte companyCode in companyCodeInBinary)
            {
                writer.Write(companyCode);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            // Priority byte. Any e-key user forces 0. Otherwise a priority of 1 or more is shifted
            // down by one (1 gives 0, 3 gives 2), and 0 is written as is. A negative value would
            // wrap in the default unchecked cast, so -1 gives 0xFF.
            if (eKeyUsed)
            {
                writer.Write((byte)0x00);
            }
            else if (userDataSet.Priority >= 1)
            {
                writer.Write((byte)(userDataSet.Priority - 1));
            }
            else
            {
                writer.Write((byte)userDataSet.Priority);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            // Four zero bytes form their own field.
            for (int i = 0; i < 4; i++)
            {
                writer.Write((byte)0x00);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            // Timer section: 120 user-timer bytes, then 80 permanent-timer bytes. When timer
            // adjustment is off, zeros of the same sizes keep every later field at the same
            // offset.
            if (userDataSet.TimerAdjustment)
            {
                byte[] userTimerAdjusted = new byte[120];
                byte[] permTimerAdjusted = new byte[80];
                // User timers come from the common calendar data, while permanent timers are
                // derived from the lock itself.
                dfSet.File_UserTimerAdjust(calendarCardInfo, ref userTimerAdjusted);

                // Write UserTimer Adjusted for temporary user to File                        
                foreach (byte userTimerAdjusted0 in userTimerAdjusted)
                {
                    writer.Write(userTimerAdjusted0);
                }
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                dfSet.File_PermTimerAdjust(userDataSet, ref permTimerAdjusted);

                // Write Perm TimerAdjust to File                         
                foreach (byte permTimerAdjust0 in permTimerAdjusted)
                {
                    writer.Write(permTimerAdjust0);
                }
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
            }
            else
            {
                for (int i = 0; i < 120; i++)
                {
                    writer.Write((byte)0x00);
                }
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                for (int i = 0; i < 80; i++)
                {
                    writer.Write((byte)0x00);
                }
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
            }


            // A 40-byte control calendar block. Only Control units get real content, and every
            // other lock type writes 40 zeros.
            if (userDataSet.Type == UnitType.Control)
            {
                byte[] cntrlCalAdjusted = new byte[40];

                // Any value the converter sets through the ref flag is replaced by 0xff on the
                // next line, so a Control lock always leads its control setup field with 0xff.
                dfSet.File_CntrlTimerAdjust(userDataSet, ref cntrlCalAdjusted, ref cntrlCal_TemporaryAssignedValue);

                cntrlCal_TemporaryAssignedValue = 0xff;
                for (int i = 0; i < cntrlCalAdjusted.Length; i++)
                {
                    writer.Write(cntrlCalAdjusted[i]);
                }

                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
            }
            else
            {
                for (int i = 0; i < 40; i++)
                {
                    writer.Write((byte)0x00);
                }
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            }

            // Calendar section: 126 one-time vacation bytes, then 126 permanent vacation bytes,
            // both from the common calendar data. Zeros of equal size replace them when calendar
            // adjustment is off.
            if (userDataSet.CalendarAdjustment)
            {
                byte[] oneTimeVacationAdjusted = new byte[126];
                byte[] permVacationAdjusted = new byte[126];
                dfSet.File_OneTimVacatAdjust(calendarCardInfo, ref oneTimeVacationAdjusted);

                // Write One Time Vacation Adjust to File                 
                foreach (byte oneTimVacatAdjust0 in oneTimeVacationAdjusted)
                {
                    writer.Write(oneTimVacatAdjust0);
                }
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                dfSet.File_PermVacatAdjust(calendarCardInfo, ref permVacationAdjusted);
                

                foreach (byte permVacatAdjust0 in permVacationAdjusted)
                {
                    writer.Write(permVacatAdjust0);
                }
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
            }
            else
            {
                for (int i = 0; i < 126; i++)
                {
                    writer.Write((byte)0x00);
                }
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                for (int i = 0; i < 126; i++)
                {
                    writer.Write((byte)0x00);
                }
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
            }

            // Written with no separator, so this byte and the three setup bytes below form one
            // field.
            writer.Write(cntrlCal_TemporaryAssignedValue);

            // Runs for every lock type, not only Control. Whatever it leaves in the three-element
            // array is written.
            dfSet.File_CntrlSetupValue(userDataSet, ref cntrlUtilityValue);

            for (int i = 0; i < cntrlUtilityValue.Length; i++)
            {
                writer.Write(cntrlUtilityValue[i]);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);


            // Safe delay byte: a Safe lock writes SafeLockDelayTime when it is between 0 and 99
            // (45 gives 0x2D), and 0 otherwise (120 gives 0). Any other lock type writes 0.
            if (userDataSet.Type == UnitType.Safe)
            {
                if ((userDataSet.SafeLockDelayTime >= 0) && (userDataSet.SafeLockDelayTime <= 99))
                {
                    writer.Write((byte)userDataSet.SafeLockDelayTime);
                    writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                }

                else
                {
                    writer.Write((byte)0x00);
                    writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                }

            }

            else
            {
                writer.Write((byte)0x00);
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
            }

            // Forty zero bytes form a separate field.
            for (int i = 0; i < 40; i++)
            {
                writer.Write((byte)0x00);
            }
            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

            //Number of users for lock to be programmed with.
            if (users.Count > 0)
            {
                // Fingerprint flag (1 if any user in the counted window has a finger relation),
                // then the control-active byte, then the record count as two bytes, high byte
                // first.
                if (fingerprintUsed == true)
                {
                    writer.Write((byte)0x01);
                }
                else
                {
                    writer.Write((byte)0x00);
                }
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                writer.Write(cntrlActive);
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                //Extended Actives
                byte Ext_Act_High = 0;
                byte Ext_Act_Low = 0;
                // Both branches write the high and low bytes. For 300 records the output is 0x01
                // 0x2C, and for 12 it is 0x00 0x0C.
                if (userCount > 255)
                {
                    Ext_Act_High = Convert.ToByte((userCount >> 8) & 0xff);
                    Ext_Act_Low = Convert.ToByte((userCount) & 0xff);
                    writer.Write(Ext_Act_High);
                    writer.Write(Ext_Act_Low);
                    writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                }
                else
                {
                    Ext_Act_Low = Convert.ToByte((userCount) & 0xff);
                    Ext_Act_High = 0x00;
                    writer.Write(Ext_Act_High);
                    writer.Write(Ext_Act_Low);
                    writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                }
            }
            else
            {
                // With no users, the same three fields are written as zeros, keeping the header
                // length the same.
                writer.Write((byte)0x00);
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                writer.Write(cntrlActive);
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                writer.Write((byte)0x00);
                writer.Write((byte)0x00);
                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
            }

            // The file ends after the header when no records were counted, for example when every
            // user has a relation type outside the handled cases.
            if (users == null || userCount <= 0)
            {
                return strm.ToArray();
            }

            // progCardExists and fsSlotIndex are passed by ref into every UserDataPrepare call, so
            // their values carry over from one user to the next.
            bool progCardExists = false;
            // A single instance is reused. Its UserTimerAssignment, FingerS1, UserName_FP, SlotNr1
            // and Payload1 describe only the user of the latest UserDataPrepare call, so each
            // record must be written before the next call.
            UserDataSet userData = new UserDataSet();
            ushort fsSlotIndex = 0;
            // tempindex is advanced at the bottom, together with a MaxAnzahl_Benutzer check, so
            // records cover the same users that the counting passes saw.
            for (tempindex = 0; tempindex < users.Count;)
            {
                Template template = userData.UserDataPrepare(userDataSet, calendarCardInfo, tempindex, ref fsSlotIndex, ref progCardExists, fwVersion);
                if (template.Fs01Exist || template.Fs02Exist)
                {
                    userByteFsProgramming.Add(new Template
                    {
                        TemplateNumber = template.TemplateNumber,
                        Fs01Template = template.Fs01Template,
                        Fs01Payload = template.Fs01Payload,
                        Fs01SlotNr = template.Fs01SlotNr,
                        Fs01Prem = template.Fs01Prem,
                        Fs01Exist = template.Fs01Exist,
                        Fs02Template = template.Fs02Template,
                        Fs02Payload = template.Fs02Payload,
                        Fs02SlotNr = template.Fs02SlotNr,
                        Fs02Prem = template.Fs02Prem,
                        Fs02Exist = template.Fs02Exist
                    });
                }

                // Record layout for each user: name characters, rights byte, three
                // timer-assignment bytes, three opening-code bytes, key-type byte and, depending
                // on the type, key data. Each part is closed by CrLf.
                switch (userDataSet.Users[tempindex].Item2.ToRelationType())
                {
                    case UserToLockRelationType.Code:
                        {
                            IUser usr = userDataSet.Users[tempindex].Item1;
                            // The name written is capped at 15 characters. The original nickname
                            // is kept in userNickName for the face match below.
                            string nickName = usr.NickName;
                            string userNickName = usr.NickName;
                            byte right = (byte)usr.Right;
                            byte[] userAssignData = new byte[3];
                            byte[] eSn = usr.EKeySerialNumber.ToArray();
                            byte[] eCode = usr.EKeyCode.ToArray();
                            byte[] tSn = usr.TransponderSerialNumber.ToArray();
                            byte[] tCode = usr.TransponderCode.ToArray();
                            byte transponderType = Convert.ToByte(usr.TransponderType);
                            bool ExistingUser_P3 = false;

                            if (userNickName.Length > 15)
                            {
                                nickName = userNickName.Substring(0, 15);
                            }

                            // A programming card is detected when its last name equals the lock
                            // name, its right is 0 and its first name is the literal shown. Its
                            // record then carries that literal as name, and the flag is shared
                            // with later UserDataPrepare calls.
                            if (userDataSet.Name == usr.LastName && usr.Right == 0 && usr.FirstName == "PROGRAMMING CARD")
                            {
                                nickName = "PROGRAMMING CARD";
                                progCardExists = true;
                            }

                            // A nickname starting with "---" is compared with an identifier built
                            // from the first four serial-number elements of each face recognition
                            // unit. Serial elements 12, 0, 255 and 7 give "---12-0-255-7".
                            string u = userNickName.ToString();
                            if (u.Length >= 3 && u.Substring(0, 3) == "---")
                            {
                                for (byte ii = 0; ii < userDataSet.Units.Count; ii++)
                                {

                                    if (userDataSet.Units[ii].Type == UnitType.FaceRecognition)
                                    {
                                        string faceID_Str;
                                        faceID_Str = "---" + string.Format("{0}", userDataSet.Units[ii].SerialNumber[0]) + "-" + string.Format("{0}", userDataSet.Units[ii].SerialNumber[1]);
                                        faceID_Str = faceID_Str + "-" + string.Format("{0}", userDataSet.Units[ii].SerialNumber[2]) + "-" + string.Format("{0}", userDataSet.Units[ii].SerialNumber[3]);

                                        // On a match, a fresh 16-byte random key is drawn and
                                        // stored in LastFaceData. A new entry is also appended to
                                        // FaceDataSets. Both are static, so they persist across
                                        // calls, and when several units match, LastFaceData holds
                                        // the last one.
                                        if (string.Compare(u, faceID_Str) == 0)
                                        {
                                            LastFaceData.VirtualUsername = faceID_Str;
                                            var tFACE_Key = new byte[16];
                                            using (var rng = new RNGCryptoServiceProvider())
                                            {
                                                rng.GetBytes(tFACE_Key);
                                            }
                                            LastFaceData.FACE_Key = tFACE_Key;
                                            LastFaceData.SerialNumber = userDataSet.Units[ii].SerialNumber;
                                            LastFaceData.MacId = userDataSet.Units[ii].MacAddress;
                                            FaceDataSets.Add(new FaceDataSet
                                            {
                                                SerialNumber = LastFaceData.SerialNumber,
                                                MacId = LastFaceData.MacId,
                                                FACE_Key = LastFaceData.FACE_Key,
                                                VirtualUsername = LastFaceData.VirtualUsername
                                            });
                                            ExistingUser_P3 = true;
                                        }
                                    }
                                }
                            }

                            char[] iChar = nickName.ToCharArray();
                            // A non-empty opening code is converted like the admin pin. Its first
                            // three bytes are read below, so the converter must return at least
                            // three. An empty or null code writes three 0xee bytes.
                            byte[] iCode = new byte[3];

                            //Convert opening code from decimal to hexadecimal.
                            if (usr.OpeningCode != "" && usr.OpeningCode != null)
                            {
                                char[] openingCodeChar = usr.OpeningCode.ToCharArray();
                                iCode = dfSet.File_AdminConvert(openingCodeChar);
                            }
                            else
                            {
                                iCode[0] = 0xee;
                                iCode[1] = 0xee;
                                iCode[2] = 0xee;
                            }

                            byte[] dummyUsrCode = new byte[3]{
                                Convert.ToByte(iCode[0]),
                                Convert.ToByte(iCode[1]),
                                Convert.ToByte(iCode[2])};

                            // Each char goes through BinaryWriter's text encoding (UTF-8 unless
                            // the writer was created with another), so characters outside ASCII
                            // take more than one byte.
                            foreach (char nickNameChar in iChar)
                            {
                                writer.Write(nickNameChar);
                            }
                            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                            // Rights are mapped through Data_RightConvert rather than written raw.
                            key_Type = Data_RightConvert(right);
                            writer.Write(key_Type);
                            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                            // The first three timer-assignment bytes that UserDataPrepare produced
                            // for this user.
                            Array.Copy(userData.UserTimerAssignment, userAssignData, 3);
                            foreach (byte UserTimerAssign in userAssignData)
                            {
                                writer.Write(UserTimerAssign);
                            }
                            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                            foreach (byte userCode in dummyUsrCode)
                            {
                                writer.Write(userCode);
                            }
                            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                            //Write e-key or Transponder Information.
                            if (usr.EKeySerialNumber.Count > 0 && usr.EKeySerialNumber != null)
                            {
                                // Key precedence: e-key (type 2, serial, then exactly 16 code
                                // bytes, which needs at least 16 to exist), then transponder (type
                                // 1, serial and code at their own lengths), then a face key
                                // matched for this user (type 5, 16 key bytes), and otherwise type
                                // 0 with no key data.
                                key_Type = 2;
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                foreach (byte eSnInfo in eSn)
                                {
                                    writer.Write(eSnInfo);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                for (int i = 0; i < 16; i++)
                                {
                                    writer.Write(eCode[i]);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                            }


                            else if ((usr.TransponderSerialNumber.Count > 0) && (usr.TransponderSerialNumber.Count != 0))
                            {
                                key_Type = 1;
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                foreach (byte tSnInfo in tSn)
                                {
                                    writer.Write(tSnInfo);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                foreach (byte trCode in tCode)
                                {
                                    writer.Write(trCode);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                            }
                            else if (ExistingUser_P3 == true && FaceDataSets.Count > 0)
                            {

                                // ExistingUser_P3 is local, so the face key is written only when
                                // this user's own nickname matched a unit above.
                                key_Type = 5;
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                                foreach (byte face_key in LastFaceData.FACE_Key)
                                {
                                    writer.Write(face_key);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                            }
                            else
                            {
                                key_Type = 0;
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                            }

                            break;
                        }

                    // A fingerprint-only record is written only when UserDataPrepare set FingerS1.
                    // Otherwise this user produces no bytes here.
                    case UserToLockRelationType.OneFinger:
                    case UserToLockRelationType.TwoFingers:
                        {
                            var right_FP = (byte)userDataSet.Users[tempindex].Item1.Right;
                            byte[] timerAssign = new byte[3];
                            byte[] dummyUsrCode_FP = new byte[3];

                            dummyUsrCode_FP[0] = 0xee;  //{Vacant in HEX}
                            dummyUsrCode_FP[1] = 0xee;
                            dummyUsrCode_FP[2] = 0xee;

                            byte[] dummyUsrCode_FP_Array = new byte[3]{
                                Convert.ToByte(dummyUsrCode_FP[0]),
                                Convert.ToByte(dummyUsrCode_FP[1]),
                                Convert.ToByte(dummyUsrCode_FP[2])};

                            // Name and timers come from UserDataPrepare, the code is the 0xee
                            // filler and the key type is 4.
                            if (userData.FingerS1 == true)
                            {
                                foreach (char iFP in userData.UserName_FP)
                                {
                                    writer.Write(iFP);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                key_Type = Data_RightConvert(right_FP);
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                Array.Copy(userData.UserTimerAssignment, timerAssign, 3);
                                foreach (byte userTmrAssignFP in timerAssign)
                                {
                                    writer.Write(userTmrAssignFP);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                foreach (byte userOpCdFP in dummyUsrCode_FP_Array)
                                {
                                    writer.Write(userOpCdFP);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                //Fingerprint type = 4.
                                key_Type = 4;
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                // Element 1 of SlotNr1 is written before element 0. With SlotNr1
                                // of {0x05, 0x00} the bytes are 0x00 then 0x05.
                                writer.Write(userData.SlotNr1[1]);
                                writer.Write(userData.SlotNr1[0]);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                // Exactly 28 payload bytes, so Payload1 must hold at least 28.
                                for (int i = 0; i < 28; i++)
                                {
                                    writer.Write(userData.Payload1[i]);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                            }
                            break;
                        }

                    // Writes a code record laid out as in the Code case, without the
                    // programming-card and face handling. When FingerS1 is set, it is followed by
                    // a fingerprint record that reuses this user's rights and timer assignment,
                    // which matches the two records counted for this user.
                    case UserToLockRelationType.CodeAndTwoFingers:
                    case UserToLockRelationType.CodeAndOneFinger:
                        {
                            IUser user_CFP = userDataSet.Users[tempindex].Item1;
                            string nickName_CFP = user_CFP.NickName;
                            string u_CFP = user_CFP.NickName;
                            byte right_CFP = (byte)user_CFP.Right;
                            byte[] userAssignData_CFP = new byte[3];
                            byte[] eSn_CFP = user_CFP.EKeySerialNumber.ToArray();
                            byte[] eCode_CFP = user_CFP.EKeyCode.ToArray();
                            byte[] tSn_CFP = user_CFP.TransponderSerialNumber.ToArray();
                            byte[] tCode_CFP = user_CFP.TransponderCode.ToArray();
                            byte transponderType_CFP = Convert.ToByte(user_CFP.TransponderType);


                            // Same 15-character cap as the Code case.
                            if (u_CFP.Length > 15)
                            {
                                nickName_CFP = u_CFP.Substring(0, 15);
                            }

                            char[] iChar1 = nickName_CFP.ToCharArray();
                            byte[] iCode1 = new byte[3];

                            if (user_CFP.OpeningCode != "" && user_CFP.OpeningCode != null)
                            {
                                char[] openingCodeChar1 = user_CFP.OpeningCode.ToCharArray();
                                iCode1 = dfSet.File_AdminConvert(openingCodeChar1);
                            }

                            else
                            {
                                // key_Type only carries the filler value here, and it is
                                // overwritten by the rights byte before anything is written from
                                // it.
                                key_Type = 0xee;

                                iCode1[0] = key_Type;
                                iCode1[1] = key_Type;
                                iCode1[2] = key_Type;
                            }

                            byte[] mydummyUsr = new byte[3]{
                                Convert.ToByte(iCode1[0]),
                                Convert.ToByte(iCode1[1]),
                                Convert.ToByte(iCode1[2])
                            };

                            foreach (char nickName1 in iChar1)
                            {
                                writer.Write(nickName1);
                            }
                            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                            key_Type = Data_RightConvert(right_CFP);
                            writer.Write(key_Type);
                            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                            Array.Copy(userData.UserTimerAssignment, userAssignData_CFP, 3);
                            foreach (byte UserTimerAssign1 in userAssignData_CFP)
                            {
                                writer.Write(UserTimerAssign1);
                            }
                            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                            foreach (byte userCode1 in mydummyUsr)
                            {
                                writer.Write(userCode1);
                            }
                            writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                            //Write e-key or Transponder Information.
                            if (user_CFP.EKeySerialNumber.Count > 0 && user_CFP.EKeySerialNumber != null)
                            {
                                // Same e-key, then transponder, then none order as the Code case,
                                // but there is no face-key branch.
                                key_Type = 2;
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                foreach (byte eSnInfo in eSn_CFP)
                                {
                                    writer.Write(eSnInfo);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                for (int i = 0; i < 16; i++)
                                {
                                    writer.Write(eCode_CFP[i]);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                            }

                            else if ((user_CFP.TransponderSerialNumber.Count > 0) && (user_CFP.TransponderSerialNumber.Count != 0))
                            {
                                key_Type = 1;
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                foreach (byte tSnInfo in tSn_CFP)
                                {
                                    writer.Write(tSnInfo);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                foreach (byte trCode in tCode_CFP)
                                {
                                    writer.Write(trCode);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                            }

                            else
                            {
                                key_Type = 0;
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                            }



                            // The second record of the pair uses the fingerprint user name from
                            // UserDataPrepare and the same slot and 28-byte payload layout as the
                            // fingerprint-only case.
                            if (userData.FingerS1 == true)
                            {
                                byte[] dummyUsrCode_FP = new byte[3];

                                foreach (char iFP in userData.UserName_FP)
                                {
                                    writer.Write(iFP);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                key_Type = Data_RightConvert(right_CFP);
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                Array.Copy(userData.UserTimerAssignment, userAssignData_CFP, 3);
                                foreach (byte userTmrAssignFP in userAssignData_CFP)
                                {
                                    writer.Write(userTmrAssignFP);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                dummyUsrCode_FP[0] = 0xee;  //{Vacant in HEX}
                                dummyUsrCode_FP[1] = 0xee;
                                dummyUsrCode_FP[2] = 0xee;
                                byte[] dummyUsrCode_FP_Array = new byte[3]{
                                    Convert.ToByte(dummyUsrCode_FP[0]),
                                    Convert.ToByte(dummyUsrCode_FP[1]),
                                    Convert.ToByte(dummyUsrCode_FP[2])};

                                foreach (byte userOpCdFP in dummyUsrCode_FP_Array)
                                {
                                    writer.Write(userOpCdFP);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                //Fingerprint type = 4.
                                key_Type = 4;
                                writer.Write(key_Type);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                writer.Write(userData.SlotNr1[1]);
                                writer.Write(userData.SlotNr1[0]);
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);

                                for (int i = 0; i < 28; i++)
                                {
                                    writer.Write(userData.Payload1[i]);
                                }
                                writer.Write(ALROLIO.HW.Properties.Resources.CrLf);
                            }
                            break;
                        }
                }
                tempindex++;
                // Stops after the last user, or once the lock's user capacity is reached, even if
                // users remain.
                if (tempindex >= users.Count) break;
                if (tempindex >= HdwAdmin.MaxAnzahl_Benutzer) break;
            }

            // The header plus all user records written above.
            return strm.ToArray();
        }

        /// <summary>
        /// Returns the MAC as two-digit uppercase hex values joined by hyphens, for example
        /// "00-1A-FF". A null MAC gives an empty string.
        /// </summary>
        private static string macString(ILock lk)
        {
            if (lk.MacAddress_n == null) return string.Empty;
            return string.Join("-", lk.MacAddress_n.Select(x => x.ToString("X02", DataCache.HexValuesFormat)));
        }

        /// <summary>
        /// Writes the image to a file in dipath whose name is built by inserting macString into the
        /// File1_BinaryName resource. File.Create replaces an existing file with that name, and the
        /// stream is closed when the write finishes.
        /// </summary>
        private static void file1Write(string dipath, string macString, byte[] retStream)
        {
            using (FileStream outputFileStream = System.IO.File.Create(Path.Combine(dipath, string.Format(ALROLIO.HW.Properties.Resources.File1_BinaryName, macString))))
            {
                outputFileStream.Write(retStream, 0, retStream.Length);
            }
        }

        /// <summary>
        /// Gives one payload per unit of the lock, in unit order. Every unit gets the same image,
        /// MAC string and mobile-access data, and ToList builds all payloads before returning.
        /// </summary>
        private IList<DrvPayload> File1Pass(string filePath, string macString, string driverName, ILock programData, byte[] retStream, IDictionary<string, string> mobileAccess)
        {
            return programData.Units.Select(unit => DrvPayloadBasedOnDeviceType(unit, filePath, macString, driverName, programData, retStream, mobileAccess)).ToList();
        }
    }
}
