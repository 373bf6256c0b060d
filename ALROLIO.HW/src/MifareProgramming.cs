/*
 * Turns one lock's programming delta into a flat byte image, encrypts it and passes it on to be
 * written out. WriteProgramData appends fields in a fixed order to a BinaryWriter over a
 * MemoryStream, and closes each field or group with a 0xFC byte. The connected unit's type picks
 * the tail. Face-recognition units get fixed bytes and keys. Every other type gets admin settings,
 * deleted-user and added-user slot records and an optional keypad text table. The finished image
 * is copied into a zeroed buffer of the size calcSize returns, checksummed, encrypted in place and
 * handed to SchreibeDaten and SchreibeHashwerte. The result reports the unit name, the MAC in hex,
 * the product id and the CRCs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ALROLIO.HW.Data;
using ALROLIO.HW.Core;
using ALROLIO.HW.Interfaces;
using System.IO;
using ALROLIO.HW.LockProgramming;

namespace ALROLIO.HW
{
    partial class MifareProgramming : LockProgrammingBase
    {
        /// <summary>
        /// The field order and byte counts form the layout that ends up encrypted. Inserting,
        /// dropping or reordering any write, including a 0xFC, moves every later field. Most values
        /// come from lockDelta and connectedUnit; resources is read only for the keypad text table.
        /// </summary>
        private WriteProgramDataResult WriteProgramData(string serialnumber, string database, IUnit connectedUnit, byte[] data, string progusb, ILockDelta lockDelta, IDictionary<string, string> resources)
        {
            DataFileSetting m_DataFileSetting = new DataFileSetting();
            // This object is read only for MaxAnzahl_Benutzer. That value caps how many deleted
            // and added users the four user loops below visit.
            HardwareAdminstration hardware = new HardwareAdminstration(47, false, false);

            // Every field goes into this stream until ms.ToArray() near the end. Nothing reaches
            // the device until that point, so the image is assembled completely before it is
            // sized, checksummed and encrypted.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);


            byte[] m_DatabaseKey = new byte[16];

            // The serial and MAC arrays are written with whatever length they have. An array of a
            // different length shifts every field that follows it.
            byte[] _serial = lockDelta.SerialNumber;

            byte[] unitSerial = connectedUnit.SerialNumber;
            byte[] unitMAC = connectedUnit.MacAddress;

            byte[] m_DatabaseIndentifier = new byte[6];
            // Both reference values come from the delta's *_n members. The MAC goes into the
            // common header for every unit type, while the code is written only in the
            // face-recognition tail.
            byte[] unitRefMAC = lockDelta.MacAddress_n;
            byte[] unitRefCode = lockDelta.AesCode_n;
            // These are scratch buffers reused by every slot record. Only elements 0 and 1 are
            // used, and each record sets both before writing them, so no value carries over from
            // the previous user.
            byte[] userdata1 = new byte[3];
            byte[] userdata2 = new byte[3];
            // The clock is read once, so the date and time bytes always describe the same instant.
            // The value is local time.
            DateTime dNow = DateTime.Now;

            // The year is stored as Year - 2000 in one byte. Convert.ToByte throws
            // OverflowException for any part outside 0..255. Example for the time line: 14:05:09
            // becomes 0x0E 0x05 0x09.
            byte[] programmingDate = new byte[] { Convert.ToByte(dNow.Day), Convert.ToByte(dNow.Month), Convert.ToByte(dNow.Year - 2000) };
            byte[] programmingTime = new byte[] { Convert.ToByte(dNow.Hour), Convert.ToByte(dNow.Minute), Convert.ToByte(dNow.Second) };

            // This list reference is taken once here. It is used only for the null check and the
            // loop bound of the added-user record loop; the records themselves index
            // lockDelta.AddedUsers.
            IList<Tuple<IUser, UserToLockRelationType>> allAddedUsers = lockDelta.AddedUsers;

            // The identifier written later is derived from serialnumber, and the key is derived
            // from database. Both replace the arrays allocated above, so the written lengths are
            // whatever these two calls return, not 6 and 16.
            m_DatabaseIndentifier = m_DataFileSetting.File_AdminConvert(serialnumber.ToCharArray());
            m_DatabaseKey = m_DataFileSetting.File_databaseIndentifier(database.ToCharArray());

            //Seriennummer und etwas später der MAC schreiben (immer 6 Bytes)
            foreach (byte b in unitSerial)
                bw.Write(b);
            // Header order: unit serial, unit MAC, delta serial, reference MAC, identifier, date,
            // time, key. Each field is closed by a 0xFC byte.
            bw.Write((byte)0xFC);
            foreach (byte b in unitMAC)
                bw.Write(b);
            bw.Write((byte)0xFC);

            foreach (byte b in _serial)
                bw.Write(b);
            bw.Write((byte)0xFC);
            foreach (byte b in unitRefMAC)
                bw.Write(b);
            bw.Write((byte)0xFC);

            foreach (byte b in m_DatabaseIndentifier)
                bw.Write(b);
            bw.Write((byte)0xFC);

            foreach (byte b in programmingDate)
                bw.Write(b);
            bw.Write((byte)0xFC);
            foreach (byte b in programmingTime)
                bw.Write(b);
            bw.Write((byte)0xFC);

            foreach (byte b in m_DatabaseKey)
                bw.Write(b);
            bw.Write((byte)0xFC);

            #region Energiesparmodus
            // This group holds seven bytes under a single closing 0xFC written after the Sabbath
            // pair. The first two bytes depend on both the energy-saving flag and the unit type,
            // the third only on the flag, and the MRD and Sabbath pairs are constant. Example,
            // energy saving on with a non-face unit: 06 40 03 00 0F 00 1E FC.
            if (lockDelta.EnableEnergySavingMode)
            {
                // Face-recognition units always get 0x00 as the first byte, followed by a seconds
                // value: 100 with energy saving on, 50 with it off.
                if (connectedUnit.Type == UnitType.FaceRecognition)
                {

                    bw.Write((byte)0x00);
                    bw.Write((byte)100);     //Zeit Programmiermodus [Zeit in Sekunden]
                }
                else
                {
                    bw.Write((byte)6);      // 6
                    bw.Write((byte)64);     //Zeit Programmiermodus [Zeit in Sekunden]
                }

                // The third mode byte depends only on the flag: 3 when energy saving is on, 4 when
                // it is off.
                bw.Write((byte)3);      // 3
            }
            else
            {
                if (connectedUnit.Type == UnitType.FaceRecognition)
                {
                    bw.Write((byte)0x00);
                    bw.Write((byte)50);      // Zeit [Sekunden]
                }
                else
                {
                    bw.Write((byte)3);      // 3
                    bw.Write((byte)0);      // Zeit [Sekunden]
                }

                bw.Write((byte)4);      // 4
            }
            //MRD-Faktor
            bw.Write((byte)0);
            bw.Write((byte)15);

            //Sabbath
            bw.Write((byte)0);
            bw.Write((byte)30);

            #endregion

            bw.Write((byte)0xFC);   // CRC


            // A FaceRecognition unit gets a short fixed tail with no user records or keypad table.
            // Every other UnitType falls through to the default branch, which carries all the user
            // data.
            switch (connectedUnit.Type)
            {
                // Face tail layout: nine zero bytes, a 0xFC, the single offline-passage byte, and
                // another 0xFC.
                case UnitType.FaceRecognition:

                    //RFU_24
                    for (int x = 0; x < 9; x++)
                        bw.Write((byte)0);

                    bw.Write((byte)0xFC);      //CRC

                    // Neu: Offline-Passagemode
                    bw.Write((byte)0x00);      // 1 Byte zusätzlich Offline-Passagemode für SMA 0=Normal / 1=dauerhafte Passage 

                    // After this marker come the FACE_Key bytes of FACE_facedata_set and then
                    // unitRefCode (lockDelta.AesCode_n). Each ends with its own 0xFC, and that
                    // completes the face tail.
                    bw.Write((byte)0xFC);      //CRC

                    //FACE_Key
                    foreach (byte b in FACE_facedata_set.FACE_Key)
                        bw.Write(b);

                    bw.Write((byte)0xFC);      // CRC

                    //Neu: SMA-Code zum schreiben
                    foreach (byte b in unitRefCode)
                        bw.Write(b);

                    bw.Write((byte)0xFC);      // CRC

                    break;
                // Default tail order: admin mode byte, keypad lighting pair, delta counter, three
                // zero bytes, version, deleted users, added users, and the optional keypad table.
                // Each part ends with a 0xFC.
                default:

                    //Admin-Programmiermodus
                    if (connectedUnit.ProgKeypadLanguage)
                    {
                        // The admin byte is 1 exactly when ProgKeypadLanguage is set. The same
                        // flag later decides whether the keypad text table is appended, so the two
                        // always agree.
                        bw.Write((byte)1);
                        bw.Write((byte)0xFC); //CRC
                    }
                    else
                    {
                        bw.Write((byte)0);
                        bw.Write((byte)0xFC); //CRC
                    }

                    //Tastaturbeleuchtungsmodus
                    if (lockDelta.EnableEnergySavingMode)
                    {
                        // Only the seconds byte differs between the two lighting cases: 40 with
                        // energy saving on, 120 with it off. The first byte is 0 either way.
                        bw.Write((byte)0);      // Keypad Ein
                        bw.Write((byte)40);      // Zeit [Sekunden]
                        bw.Write((byte)0xFC);     //CRC
                    }
                    else
                    {
                        bw.Write((byte)0);      // Keypad Ein
                        bw.Write((byte)120);      // Zeit [Sekunden]
                        bw.Write((byte)0xFC);	  //CRC
                    }

                    //Admin-Programmierung
                    bw.Write((byte)(lockDelta.DeltaProgrammingCounter + 1));
                    // The byte before this marker is DeltaProgrammingCounter + 1, cast to byte. In
                    // the default unchecked context a counter of 255 therefore becomes 0.
                    bw.Write((byte)0xFC);     //CRC

                    //exchangeKeysDone (work around for bug in U1 and U2)
                    for (int x = 0; x < 3; x++)
                        bw.Write((byte)0);
                    bw.Write((byte)0xFC);     //CRC

                    // The three zero bytes before this are closed by their own 0xFC. The version
                    // byte that follows is always 1.
                    bw.Write((byte)1);  // Version Nummer
                    bw.Write((byte)0xFC); //CRC

                    // There are separate counters for the deleted-user and added-user sections.
                    // Each one counts how many slot records its section contributes, not how many
                    // users are in it.
                    ushort _userrights = 0;
                    ushort userrights = 0;

                    #region Benutzer löschen

                    // The single ushort index is shared by all four user loops, and it is reset to
                    // 0 before each one.
                    ushort i = 0;

                    // With no deleted users the section is just 00 00 FC, written in the else
                    // branch. The do/while loops below run their body before testing, so this
                    // guard is what keeps an empty list from being indexed.
                    if (lockDelta.DeletedUsersData.Count > 0)
                    {
                        // First pass: it adds up slot records per relation type (Code 0,
                        // one-finger types 1, two-finger types 2). i++ sits inside the switch
                        // expression. Example: OneFinger, TwoFingers and Code give 1 + 2 + 0 = 3.
                        // The pass stops at the list count or MaxAnzahl_Benutzer, whichever comes
                        // first.
                        do
                        {
                            switch (lockDelta.DeletedUsersData[i++].RelationType)
                            {
                                case UserToLockRelationType.Code:
                                    _userrights += 0;
                                    break;
                                case UserToLockRelationType.OneFinger:
                                    _userrights++;
                                    break;
                                case UserToLockRelationType.TwoFingers:
                                    _userrights += 2;
                                    break;
                                case UserToLockRelationType.CodeAndOneFinger:
                                    _userrights++;
                                    break;
                                case UserToLockRelationType.CodeAndTwoFingers:
                                    _userrights += 2;
                                    break;
                                default:
                                    break;
                            }
                        }
                        while ((i < lockDelta.DeletedUsersData.Count) && (i < hardware.MaxAnzahl_Benutzer));

                        // The count is always written as two bytes, high byte first, and both
                        // branches produce the same layout. Example: 3 gives 00 03 FC, and 300
                        // gives 01 2C FC. The masks keep each Convert.ToByte value within 0..255.
                        if (_userrights > 255)
                        {
                            byte high_byte = Convert.ToByte((_userrights >> 8) & 0x00FF);
                            byte low_byte = Convert.ToByte(_userrights & 0x00FF);

                            bw.Write(high_byte);
                            bw.Write(low_byte);
                            bw.Write((byte)0xFC);		// CRC 
                        }
                        else
                        {
                            byte low_bytesingle = Convert.ToByte(_userrights & 0x00FF);
                            bw.Write((byte)0);
                            bw.Write(low_bytesingle);
                            bw.Write((byte)0xFC);		// CRC 
                        }

                        // Rechte aller zu löschenden User schreiben
                        i = 0;
                        // Second pass over the same users with the same cap. It writes exactly the
                        // records the first pass counted, so the count header matches the records
                        // that follow it.
                        do
                        {
                            switch (lockDelta.DeletedUsersData[i].RelationType)
                            {
                                case UserToLockRelationType.OneFinger:
                                    // Slot numbers are written as two bytes, high then low.
                                    // Example: 300 = 0x012C puts 0x2C in userdata1[0] and 0x01 in
                                    // userdata1[1], and the bytes go out as 01 2C FC. A slot of
                                    // 255 or less goes out as 00 nn.
                                    if (lockDelta.DeletedUsersData[i].SlotNr1 > 255)
                                    {
                                        ushort tmp = (ushort)lockDelta.DeletedUsersData[i].SlotNr1;
                                        userdata1[0] = (byte)(tmp & 0x00FF);
                                        userdata1[1] = (byte)((tmp >>= 8) & 0x00FF);
                                    }
                                    else
                                    {
                                        userdata1[0] = (byte)lockDelta.DeletedUsersData[i].SlotNr1;
                                        userdata1[1] = 0;
                                    }

                                    bw.Write(userdata1[1]);
                                    bw.Write(userdata1[0]);
                                    bw.Write((byte)0xFC);		// CRC 

                                    break;
                                // Two-finger users produce two records, first SlotNr1 and then
                                // SlotNr2, each with the same two-byte encoding and its own 0xFC.
                                case UserToLockRelationType.TwoFingers:
                                    if (lockDelta.DeletedUsersData[i].SlotNr1 > 255)
                                    {
                                        ushort tmp = (ushort)lockDelta.DeletedUsersData[i].SlotNr1;
                                        userdata1[0] = (byte)(tmp & 0x00FF);
                                        userdata1[1] = (byte)((tmp >>= 8) & 0x00FF);
                                    }
                                    else
                                    {
                                        userdata1[0] = (byte)lockDelta.DeletedUsersData[i].SlotNr1;
                                        userdata1[1] = 0;
                                    }

                                    bw.Write(userdata1[1]);
                                    bw.Write(userdata1[0]);
                                    bw.Write((byte)0xFC);		// CRC 

                                    if (lockDelta.DeletedUsersData[i].SlotNr2 > 255)
                                    {
                                        ushort tmp = (ushort)lockDelta.DeletedUsersData[i].SlotNr2;
                                        userdata2[0] = (byte)(tmp & 0x00FF);
                                        userdata2[1] = (byte)((tmp >>= 8) & 0x00FF);
                                    }
                                    else
                                    {
                                        userdata2[0] = (byte)lockDelta.DeletedUsersData[i].SlotNr2;
                                        userdata2[1] = 0;
                                    }

                                    bw.Write(userdata2[1]);
                                    bw.Write(userdata2[0]);
                                    bw.Write((byte)0xFC);		// CRC 

                                    break;

                                // This case is byte-for-byte the same as OneFinger: one record
                                // from SlotNr1.
                                case UserToLockRelationType.CodeAndOneFinger:
                                    if (lockDelta.DeletedUsersData[i].SlotNr1 > 255)
                                    {
                                        ushort tmp = (ushort)lockDelta.DeletedUsersData[i].SlotNr1;
                                        userdata1[0] = (byte)(tmp & 0x00FF);
                                        userdata1[1] = (byte)((tmp >>= 8) & 0x00FF);
                                    }
                                    else
                                    {
                                        userdata1[0] = (byte)lockDelta.DeletedUsersData[i].SlotNr1;
                                        userdata1[1] = 0;
                                    }

                                    bw.Write(userdata1[1]);
                                    bw.Write(userdata1[0]);
                                    bw.Write((byte)0xFC);		// CRC 

                                    break;
                                // This case is byte-for-byte the same as TwoFingers: records for
                                // SlotNr1 and then SlotNr2.
                                case UserToLockRelationType.CodeAndTwoFingers:
                                    if (lockDelta.DeletedUsersData[i].SlotNr1 > 255)
                                    {
                                        ushort tmp = (ushort)lockDelta.DeletedUsersData[i].SlotNr1;
                                        userdata1[0] = (byte)(tmp & 0x00FF);
                                        userdata1[1] = (byte)((tmp >>= 8) & 0x00FF);
                                    }
                                    else
                                    {
                                        userdata1[0] = (byte)lockDelta.DeletedUsersData[i].SlotNr1;
                                        userdata1[1] = 0;
                                    }

                                    bw.Write(userdata1[1]);
                                    bw.Write(userdata1[0]);
                                    bw.Write((byte)0xFC);		// CRC 

                                    if (lockDelta.DeletedUsersData[i].SlotNr2 > 255)
                                    {
                                        ushort tmp = (ushort)lockDelta.DeletedUsersData[i].SlotNr2;
                                        userdata2[0] = (byte)(tmp & 0x00FF);
                                        userdata2[1] = (byte)((tmp >>= 8) & 0x00FF);
                                    }
                                    else
                                    {
                                        userdata2[0] = (byte)lockDelta.DeletedUsersData[i].SlotNr2;
                                        userdata2[1] = 0;
                                    }

                                    bw.Write(userdata2[1]);
                                    bw.Write(userdata2[0]);
                                    bw.Write((byte)0xFC);		// CRC 

                                    break;
                                // Code-only users add nothing to the count and write no record.
                                case UserToLockRelationType.Code:
                                    break;
                                default:
                                    break;
                            }
                            // The increment sits here because the switch above indexes with i,
                            // unlike the counting pass, which increments inside its index
                            // expression.
                            i++;
                        }
                        while ((i < lockDelta.DeletedUsersData.Count) && (i < hardware.MaxAnzahl_Benutzer));
                    }
                    else
                    {
                        bw.Write((byte)0);
                        bw.Write((byte)0);
                        bw.Write((byte)0xFC);		// CRC 
                    }

                    #endregion

                    // Benutzer hinzufügen /////////////////////////////////////////////////////////////////////////////////
                    i = 0;
                    // Counting for added users starts fresh. userrights must be 0 here, because it
                    // also decides below whether the record loop runs at all.
                    userrights = 0;

                    // Added users are counted with the same per-type weights as deleted users,
                    // using Item2 of each tuple as the relation type.
                    if (lockDelta.AddedUsers.Count > 0)
                    {
                        do
                        {
                            switch (lockDelta.AddedUsers[i++].Item2)
                            {
                                case UserToLockRelationType.Code:
                                    userrights += 0;
                                    break;
                                case UserToLockRelationType.OneFinger:
                                    userrights++;
                                    break;
                                case UserToLockRelationType.TwoFingers:
                                    userrights += 2;
                                    break;
                                case UserToLockRelationType.CodeAndOneFinger:
                                    userrights++;
                                    break;
                                case UserToLockRelationType.CodeAndTwoFingers:
                                    userrights += 2;
                                    break;
                                default:
                                    break;
                            }
                        }
                        while ((i < lockDelta.AddedUsers.Count) && (i < hardware.MaxAnzahl_Benutzer));

                        // The count is written in the same two-byte, high-first form as the
                        // deleted-user count. Example: 2 gives 00 02 FC.
                        if (userrights > 255)
                        {
                            byte high_byte = Convert.ToByte((userrights >> 8) & 0x00FF);
                            byte low_byte = Convert.ToByte(userrights & 0x00FF);

                            bw.Write(high_byte);
                            bw.Write(low_byte);
                            bw.Write((byte)0xFC);		// CRC 
                        }
                        else
                        {
                            byte low_bytesingle = Convert.ToByte(userrights & 0x00FF);
                            bw.Write((byte)0);
                            bw.Write(low_bytesingle);
                            bw.Write((byte)0xFC);		// CRC 
                        }
                    }
                    else
                    {
                        // With no added users the section is 00 00 FC. userrights stays 0, so the
                        // record loop below is skipped.
                        bw.Write((byte)0);
                        bw.Write((byte)0);
                        bw.Write((byte)0xFC);		// CRC 
                    }

                    // Records are written only when the list is non-null and the count is above 0.
                    // If every added user is Code-only, the section is just the 00 00 header with
                    // no records.
                    if ((allAddedUsers != null) && userrights > 0)
                    {
                        i = 0;
                        do
                        {
                            switch (lockDelta.AddedUsers[i].Item2)
                            {
                                case UserToLockRelationType.OneFinger:
                                    // One finger record contains a premium byte and 0xFC, the slot
                                    // in two bytes and 0xFC, and optionally a biometric block. The
                                    // whole record is skipped when SlotNr1 is 0 or less.
                                    if (lockDelta.AddedUsers[i].Item1.SlotNr1 > 0)
                                    {
                                        // The premium byte is 1 only when IsFsPremium1 has the
                                        // value true. Both null and false write 0.
                                        if ((lockDelta.AddedUsers[i].Item1.IsFsPremium1 != null) && ((bool)lockDelta.AddedUsers[i].Item1.IsFsPremium1 == true))
                                            bw.Write((byte)1);
                                        else
                                            bw.Write((byte)0);
                                        bw.Write((byte)0xFC);		// CRC 

                                        if (lockDelta.AddedUsers[i].Item1.SlotNr1 > 255)
                                        {
                                            ushort tmp = (ushort)lockDelta.AddedUsers[i].Item1.SlotNr1;
                                            userdata1[0] = (byte)(tmp & 0x00FF);
                                            userdata1[1] = (byte)((tmp >>= 8) & 0x00FF);
                                        }
                                        else
                                        {
                                            userdata1[0] = (byte)lockDelta.AddedUsers[i].Item1.SlotNr1;
                                            userdata1[1] = 0;
                                        }

                                        bw.Write(userdata1[1]);
                                        bw.Write(userdata1[0]);
                                        bw.Write((byte)0xFC);		// CRC 

                                        byte temp, zaehler1;
                                        temp = zaehler1 = (byte)0;
                                        ushort zaehler2 = 0;
                                        // The biometric block is written only when Biocode1 is
                                        // non-null and non-empty. Otherwise the record ends after
                                        // the slot bytes.
                                        if ((lockDelta.AddedUsers[i].Item1.Biocode1 != null) && (lockDelta.AddedUsers[i].Item1.Biocode1.Count > 0))
                                        {
                                            // Elements 0 and 1 form a little-endian length.
                                            // Example: Biocode1[0] = 0x10 and Biocode1[1] = 0x02
                                            // give zaehler2 = 0x0210 = 528. The shift and mask
                                            // place temp in the high byte before zaehler1 is ORed
                                            // in.
                                            zaehler1 = lockDelta.AddedUsers[i].Item1.Biocode1[0];
                                            temp = lockDelta.AddedUsers[i].Item1.Biocode1[1];

                                            zaehler2 = (ushort)temp;
                                            zaehler2 = (ushort)(((ushort)(zaehler2 <<= 8)) & 0xFF00);
                                            zaehler2 |= (ushort)zaehler1;

                                            // The length is written high byte first (02 10 in the
                                            // example). The loop after the marker then writes the
                                            // first zaehler2 elements starting at index 0, so the
                                            // two length bytes appear again at the start of the
                                            // payload. A final 0xFC closes the block.
                                            bw.Write(temp);
                                            bw.Write(zaehler1);
                                            bw.Write((byte)0xFC);		// CRC 

                                            for (int x = 0; x < zaehler2; x++)
                                                bw.Write(lockDelta.AddedUsers[i].Item1.Biocode1[x]);

                                            bw.Write((byte)0xFC);		// CRC 
                                        }

                                    }
                                    break;
                                // The first finger record is identical to the OneFinger case. The
                                // second finger uses SlotNr2, IsFsPremium2 and Biocode2, and each
                                // finger has its own slot > 0 guard.
                                case UserToLockRelationType.TwoFingers:
                                    if (lockDelta.AddedUsers[i].Item1.SlotNr1 > 0)
                                    {
                                        if ((lockDelta.AddedUsers[i].Item1.IsFsPremium1 != null) && ((bool)lockDelta.AddedUsers[i].Item1.IsFsPremium1 == true))
                                            bw.Write((byte)1);
                                        else
                                            bw.Write((byte)0);
                                        bw.Write((byte)0xFC);		// CRC 

                                        if (lockDelta.AddedUsers[i].Item1.SlotNr1 > 255)
                                        {
                                            ushort tmp = (ushort)lockDelta.AddedUsers[i].Item1.SlotNr1;
                                            userdata1[0] = (byte)(tmp & 0x00FF);
                                            userdata1[1] = (byte)((tmp >>= 8) & 0x00FF);
                                        }
                                        else
                                        {
                                            userdata1[0] = (byte)lockDelta.AddedUsers[i].Item1.SlotNr1;
                                            userdata1[1] = 0;
                                        }

                                        bw.Write(userdata1[1]);
                                        bw.Write(userdata1[0]);
                                        bw.Write((byte)0xFC);		// CRC 

                                        byte temp, zaehler1;
                                        temp = zaehler1 = (byte)0;
                                        ushort zaehler2 = 0;
                                        if ((lockDelta.AddedUsers[i].Item1.Biocode1 != null) && (lockDelta.AddedUsers[i].Item1.Biocode1.Count > 0))
                                        {
                                            zaehler1 = lockDelta.AddedUsers[i].Item1.Biocode1[0];
                                            temp = lockDelta.AddedUsers[i].Item1.Biocode1[1];

                                            zaehler2 = (ushort)temp;
                                            zaehler2 = (ushort)(((ushort)(zaehler2 <<= 8)) & 0xFF00);
                                            zaehler2 |= (ushort)zaehler1;

                                            bw.Write(temp);
                                            bw.Write(zaehler1);
                                            bw.Write((byte)0xFC);		// CRC 

                                            for (int x = 0; x < zaehler2; x++)
                                                bw.Write(lockDelta.AddedUsers[i].Item1.Biocode1[x]);

                                            bw.Write((byte)0xFC);		// CRC 
                                        }
                                    }
                                    // The second finger record has the same layout as the first,
                                    // built from the *2 members. It is skipped when SlotNr2 is 0
                                    // or less, even if the first record was written.
                                    if (lockDelta.AddedUsers[i].Item1.SlotNr2 > 0)
                                    {
                                        if ((lockDelta.AddedUsers[i].Item1.IsFsPremium2 != null) && ((bool)lockDelta.AddedUsers[i].Item1.IsFsPremium2 == true))
                                            bw.Write((byte)1);
                                        else
                                            bw.Write((byte)0);

                                        bw.Write((byte)0xFC);		// CRC 

                                        if (lockDelta.AddedUsers[i].Item1.SlotNr2 > 255)
                                        {
                                            ushort tmp = (ushort)lockDelta.AddedUsers[i].Item1.SlotNr2;
                                            userdata2[0] = (byte)(tmp & 0x00FF);
                                            userdata2[1] = (byte)((tmp >>= 8) & 0x00FF);
                                        }
                                        else
                                        {
                                            userdata2[0] = (byte)lockDelta.AddedUsers[i].Item1.SlotNr2;
                                            userdata2[1] = 0;
                                        }

                                        bw.Write(userdata2[1]);
                                        bw.Write(userdata2[0]);
                                        bw.Write((byte)0xFC);		// CRC 

                                        byte temp, zaehler1;
                                        temp = zaehler1 = (byte)0;
                                        ushort zaehler2 = 0;
                                        if ((lockDelta.AddedUsers[i].Item1.Biocode2 != null) && (lockDelta.AddedUsers[i].Item1.Biocode2.Count > 0))
                                        {
                                            zaehler1 = lockDelta.AddedUsers[i].Item1.Biocode2[0];
                                            temp = lockDelta.AddedUsers[i].Item1.Biocode2[1];

                                            zaehler2 = (ushort)temp;
                                            zaehler2 = (ushort)(((ushort)(zaehler2 <<= 8)) & 0xFF00);
                                            zaehler2 |= (ushort)zaehler1;

                                            bw.Write(temp);
                                            bw.Write(zaehler1);
                                            bw.Write((byte)0xFC);		// CRC 

                                            for (int x = 0; x < zaehler2; x++)
                                                bw.Write(lockDelta.AddedUsers[i].Item1.Biocode2[x]);

                                            bw.Write((byte)0xFC);		// CRC 
                                        }
                                    }
                                    break;
                                // The record bytes here match the OneFinger case exactly.
                                case UserToLockRelationType.CodeAndOneFinger:
                                    if (lockDelta.AddedUsers[i].Item1.SlotNr1 > 0)
                                    {
                                        if ((lockDelta.AddedUsers[i].Item1.IsFsPremium1 != null) && ((bool)lockDelta.AddedUsers[i].Item1.IsFsPremium1 == true))
                                            bw.Write((byte)1);
                                        else
                                            bw.Write((byte)0);
                                        bw.Write((byte)0xFC);		// CRC 

                                        if (lockDelta.AddedUsers[i].Item1.SlotNr1 > 255)
                                        {
                                            ushort tmp = (ushort)lockDelta.AddedUsers[i].Item1.SlotNr1;
                                            userdata1[0] = (byte)(tmp & 0x00FF);
                                            userdata1[1] = (byte)((tmp >>= 8) & 0x00FF);
                                        }
                                        else
                                        {
                                            userdata1[0] = (byte)lockDelta.AddedUsers[i].Item1.SlotNr1;
                                            userdata1[1] = 0;
                                        }

                                        bw.Write(userdata1[1]);
                                        bw.Write(userdata1[0]);
                                        bw.Write((byte)0xFC);		// CRC 

                                        byte temp, zaehler1;
                                        temp = zaehler1 = (byte)0;
                                        ushort zaehler2 = 0;
                                        if ((lockDelta.AddedUsers[i].Item1.Biocode1 != null) && (lockDelta.AddedUsers[i].Item1.Biocode1.Count > 0))
                                        {
                                            zaehler1 = lockDelta.AddedUsers[i].Item1.Biocode1[0];
                                            temp = lockDelta.AddedUsers[i].Item1.Biocode1[1];

                                            zaehler2 = (ushort)temp;
                                            zaehler2 = (ushort)(((ushort)(zaehler2 <<= 8)) & 0xFF00);
                                            zaehler2 |= (ushort)zaehler1;

                                            bw.Write(temp);
                                            bw.Write(zaehler1);
                                            bw.Write((byte)0xFC);		// CRC 

                                            for (int x = 0; x < zaehler2; x++)
                                                bw.Write(lockDelta.AddedUsers[i].Item1.Biocode1[x]);

                                            bw.Write((byte)0xFC);		// CRC 
                                        }
                                    }
                                    break;
                                // The record bytes here match the TwoFingers case exactly,
                                // including the separate guards for each slot.
                                case UserToLockRelationType.CodeAndTwoFingers:
                                    if (lockDelta.AddedUsers[i].Item1.SlotNr1 > 0)
                                    {
                                        if ((lockDelta.AddedUsers[i].Item1.IsFsPremium1 != null) && ((bool)lockDelta.AddedUsers[i].Item1.IsFsPremium1 == true))
                                            bw.Write((byte)1);
                                        else
                                            bw.Write((byte)0);
                                        bw.Write((byte)0xFC);		// CRC 

                                        if (lockDelta.AddedUsers[i].Item1.SlotNr1 > 255)
                                        {
                                            ushort tmp = (ushort)lockDelta.AddedUsers[i].Item1.SlotNr1;
                                            userdata1[0] = (byte)(tmp & 0x00FF);
                                            userdata1[1] = (byte)((tmp >>= 8) & 0x00FF);
                                        }
                                        else
                                        {
                                            userdata1[0] = (byte)lockDelta.AddedUsers[i].Item1.SlotNr1;
                                            userdata1[1] = 0;
                                        }

                                        bw.Write(userdata1[1]);
                                        bw.Write(userdata1[0]);
                                        bw.Write((byte)0xFC);		// CRC 

                                        byte temp, zaehler1;
                                        temp = zaehler1 = (byte)0;
                                        ushort zaehler2 = 0;
                                        if ((lockDelta.AddedUsers[i].Item1.Biocode1 != null) && (lockDelta.AddedUsers[i].Item1.Biocode1.Count > 0))
                                        {
                                            zaehler1 = lockDelta.AddedUsers[i].Item1.Biocode1[0];
                                            temp = lockDelta.AddedUsers[i].Item1.Biocode1[1];

                                            zaehler2 = (ushort)temp;
                                            zaehler2 = (ushort)(((ushort)(zaehler2 <<= 8)) & 0xFF00);
                                            zaehler2 |= (ushort)zaehler1;

                                            bw.Write(temp);
                                            bw.Write(zaehler1);
                                            bw.Write((byte)0xFC);		// CRC 

                                            for (int x = 0; x < zaehler2; x++)
                                                bw.Write(lockDelta.AddedUsers[i].Item1.Biocode1[x]);

                                            bw.Write((byte)0xFC);		// CRC 
                                        }
                                    }
                                    if (lockDelta.AddedUsers[i].Item1.SlotNr2 > 0)
                                    {
                                        if ((lockDelta.AddedUsers[i].Item1.IsFsPremium2 != null) && ((bool)lockDelta.AddedUsers[i].Item1.IsFsPremium2 == true))
                                            bw.Write((byte)1);
                                        else
                                            bw.Write((byte)0);

                                        bw.Write((byte)0xFC);		// CRC 

                                        if (lockDelta.AddedUsers[i].Item1.SlotNr2 > 255)
                                        {
                                            ushort tmp = (ushort)lockDelta.AddedUsers[i].Item1.SlotNr2;
                                            userdata2[0] = (byte)(tmp & 0x00FF);
                                            userdata2[1] = (byte)((tmp >>= 8) & 0x00FF);
                                        }
                                        else
                                        {
                                            userdata2[0] = (byte)lockDelta.AddedUsers[i].Item1.SlotNr2;
                                            userdata2[1] = 0;
                                        }

                                        bw.Write(userdata2[1]);
                                        bw.Write(userdata2[0]);
                                        bw.Write((byte)0xFC);		// CRC 

                                        byte temp, zaehler1;
                                        temp = zaehler1 = (byte)0;
                                        ushort zaehler2 = 0;
                                        if ((lockDelta.AddedUsers[i].Item1.Biocode2 != null) && (lockDelta.AddedUsers[i].Item1.Biocode2.Count > 0))
                                        {
                                            zaehler1 = lockDelta.AddedUsers[i].Item1.Biocode2[0];
                                            temp = lockDelta.AddedUsers[i].Item1.Biocode2[1];

                                            zaehler2 = (ushort)temp;
                                            zaehler2 = (ushort)(((ushort)(zaehler2 <<= 8)) & 0xFF00);
                                            zaehler2 |= (ushort)zaehler1;

                                            bw.Write(temp);
                                            bw.Write(zaehler1);
                                            bw.Write((byte)0xFC);		// CRC 

                                            for (int x = 0; x < zaehler2; x++)
                                                bw.Write(lockDelta.AddedUsers[i].Item1.Biocode2[x]);

                                            bw.Write((byte)0xFC);		// CRC 
                                        }
                                    }
                                    break;
                                // Code-only users write no added-user record, which matches their
                                // zero weight in the count.
                                case UserToLockRelationType.Code:
                                    break;
                                default:
                                    break;
                            }
                            // The loop bound uses the list read at the start of the method, while
                            // the records above index lockDelta.AddedUsers. The cap is still
                            // MaxAnzahl_Benutzer, as in the counting pass.
                            i++;
                        }
                        while ((i < allAddedUsers.Count) && (i < hardware.MaxAnzahl_Benutzer));
                    }

                    // Tastatursprachtabelle
                    if (connectedUnit.ProgKeypadLanguage)
                    {
                        // The keypad table is written only when ProgKeypadLanguage is set. The
                        // first block is exactly the first 16 characters of the "zFEZT_1_1"
                        // resource; a shorter string throws IndexOutOfRangeException.
                        // BinaryWriter.Write(char) encodes each character with the writer's
                        // encoding, which is UTF-8 for this constructor, so a non-ASCII character
                        // takes more than one byte.
                        Char[] zeichenfolge = new Char[32];

                        zeichenfolge = resources["zFEZT_1_1"].ToCharArray();

                        for (Byte j = 0; j < 16; j++)
                            bw.Write(zeichenfolge[j]);

                        bw.Write((byte)0xFC);		// CRC 

                        // Keys are built from j with three prefixes. For example j = 1 gives
                        // "zFEZT_1_1", j = 10 gives "zFEZT_10_10" and j = 100 gives
                        // "zFEZT_100_100". Because j = 1 rebuilds the first key, that text is
                        // written again in full after the 16-character block. The number of
                        // entries read depends on resources.Count.
                        for (int j = 1; j < resources.Count; j++)
                        {
                            string text;

                            if (j < 10)
                                text = "zFEZT_1_" + Convert.ToString(j);
                            else if ((j >= 10) && (j < 100))
                                text = "zFEZT_10_" + Convert.ToString(j);
                            else
                                text = "zFEZT_100_" + Convert.ToString(j);

                            // Each entry's whole string is written, whatever its length, followed
                            // by a 0xFC.
                            zeichenfolge = resources[text].ToCharArray();

                            foreach (Char w in zeichenfolge)
                                bw.Write(w);

                            bw.Write((byte)0xFC);		// CRC 
                        }
                    }

                    break;
            }

            // Only the first 16 bytes of the unit's AesCode are used as the encryption key.
            // Array.Copy throws ArgumentException if AesCode is shorter than that.
            byte[] macroHlpKey = new byte[16];

            Array.Copy(connectedUnit.AesCode, macroHlpKey, 16);

            //prepare data
            byte[] temp_data = ms.ToArray();
            // calcSize decides the final image length. The stream bytes are copied into a buffer
            // of that length, so any bytes past the written data stay zero. Array.Copy throws if
            // calcSize returns less than temp_data.Length.
            Byte[] lockData = new byte[(uint)this.calcSize(ref temp_data)];
            Array.Clear(lockData, 0, lockData.Length);
            Array.Copy(temp_data, lockData, temp_data.Length);

            // The plaintext CRC has to be taken before the next call. That call encrypts lockData
            // in place through ref, so afterwards only ciphertext remains.
            string crcPlain = this.CrcString(lockData);

            this.VerschluesselungAES(ref lockData, macroHlpKey);

            // This CRC is computed over the ciphertext and is what the result returns as Crc. The
            // plaintext CRC goes to the write routines and into Msg.
            string crcEncrypted = this.CrcString(lockData);

            // The encrypted buffer and the plaintext CRC go to progusb first. Then the hash values
            // are written together with the product id.
            SchreibeDaten(progusb, crcPlain, lockData);

            // Unit types missing from productnames get the fixed text "Unknown Product_ID" instead
            // of throwing.
            string productId = productnames.ContainsKey(connectedUnit.Type) ? productnames[connectedUnit.Type] : "Unknown Product_ID";

            // schreibe Hashwerte
            SchreibeHashwerte(progusb, crcPlain, lockData, productId);

            // The MAC is rendered as uppercase hex with no separators. Example: { 0x00, 0x1A, 0xFF
            // } gives "001AFF".
            string macText = string.Join("", connectedUnit.MacAddress.Select(b => b.ToString("X2")));

            string progText = string.Format("Prog_CRC: {0} Prog_ID {1}",
                crcPlain,
                productId);

            // Serial carries the unit's Name, not a serial number. Msg combines the plaintext CRC
            // and the product id, while Crc holds the ciphertext CRC.
            return new WriteProgramDataResult
            {
                Serial = connectedUnit.Name,
                Mac = macText,
                Pid = productId,
                Msg = progText,
                Crc = crcEncrypted
            };
        }
    }
}
