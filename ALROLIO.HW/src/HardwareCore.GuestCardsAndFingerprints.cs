/*
 * Builds guest-card packets from the first card's lock list and sends them through a
 * DataTransmDongle. It also runs fingerprint capture and comparison exchanges over the shared
 * HardwareEntry.RS232 port. ProgrammGuestCards fills a 60-byte packet buffer, sends up to three
 * packets and follows the device's reply codes, restoring the previous port name on each normal
 * return. StartFingerprintScanning sends a start frame, and ScanNextFinger is then called once per
 * reply: 0xA2 blocks build up _scanBuffer, and an 0xA1 frame is checked and classified.
 * CancelFingerprintScanning resets the scan counters, and CompareFingerprint streams a biocode in
 * 45-byte blocks and polls for a verdict.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using ALROLIO.Versioning;
using ALROLIO.HW.Data;
using ALROLIO.HW.Interfaces;
using ALROLIO.HW.SerialComPort;
using ALROLIO.HW.LockProgramming;

namespace ALROLIO.HW
{
    partial class HardwareCore : HardwareCoreBase
    {
        /// <summary>
        /// Programs guest cards using the specified parameters.
        /// </summary>
        /// <param name="comPortNumber">The COM port number.</param>
        /// <param name="adminCode">The admin code.</param>
        /// <param name="databaseIndentifier">The database indentifier.</param>
        /// <param name="cards">The guest cards.</param>
        /// <param name="guestAllocation">The guest allocation.</param>
        /// <param name="version">The software version.</param>
        /// <returns><see langword="true" /> if successful, otherwise <see langword="false" />.</returns>
        public bool ProgrammGuestCards(byte comPortNumber, string adminCode, string databaseIndentifier, ALROLIO.HW.Interfaces.IGuestCard[] cards, byte guestAllocation, ALROLIO.Versioning.AppVersion version)
        {
            // Every normal path inside the try block returns directly, so this value is read only
            // after the catch block, where it is false.
            bool functionReturnValue = false;

            byte MaxSerialnumberCounter;
            byte i;
            byte j;
            byte perCounter = 0;
            byte perTimeCounter = 0;
            byte tmpDataCheck;
            byte DataCheck = 0;
            byte Anzahl_der_Daten = 0;
            byte PacketCounter = 0;
            byte RamPointer = 0;
            byte RamAddress;
            // Write cursor for serial-number bytes in the first packet. It starts at offset 30,
            // after header bytes 0 to 21 and the four timer pairs at 22 to 29.
            byte PreTrans = 30;
            byte CardModeAddress;
            byte TimerCounter;
            byte SerialCounter = 0;
            byte DataCheckAddress = 0;
            string ComPort_old;
            // Holds one packet at a time and is cleared before each later packet. The highest
            // index written is 50, the mode byte after five 4-byte entries from offset 30, so 60
            // bytes is enough.
            byte[] GastKarteRam_Data = new byte[60];
            // Row table of 4-byte serial numbers; its 27 rows bound every check against 27 below.
            // Row 0 is a reserved slot, rows 1 to 4 take always-programmed locks, and normal locks
            // follow from row 5. For a version other than FiftyEight or FiftySix, no row is filled
            // and all entries stay zero.
            byte[,] PerSnrRam_Data = new byte[27, 4];

            // The same DataTransmDongle instance sends every packet of this call, and its out
            // RamPointer drives the packet loop below.
            DataTransmDongle ddt = new DataTransmDongle();

            try
            {
                // Every normal return passes this name to RestoreCommSetting, so the caller gets
                // the earlier port back after the cards are written.
                ComPort_old = HardwareEntry.RS232.PortName;

                // The port is closed and reconfigured only when the requested name differs. For
                // example, comPortNumber 3 yields CommonResources.PortName followed by "3", and
                // the port stays open as is when that name already matches.
                if (CommonResources.PortName + Convert.ToString(comPortNumber) != HardwareEntry.RS232.PortName)
                {
                    HardwareEntry.RS232.CloseComport();

                    // The parity, stop bits, data bits and baud rate are taken from fixed indices
                    // of CommonResources.AllowedComportParameter. These indices match the ones the
                    // fingerprint methods below use.
                    HardwareEntry.RS232.Parity = CommonResources.AllowedComportParameter[0];
                    HardwareEntry.RS232.StopBits = CommonResources.AllowedComportParameter[1];
                    HardwareEntry.RS232.DataBits = CommonResources.AllowedComportParameter[11];
                    HardwareEntry.RS232.PortName = CommonResources.PortName + Convert.ToString(comPortNumber);
                    HardwareEntry.RS232.BaudRate = CommonResources.AllowedComportParameter[2];

                    HardwareEntry.RS232.OpenComPort();
                }

                // Only cards[0] is read anywhere in this method. An empty cards array throws here,
                // and the catch turns that into false. More than 27 locks cannot fit the 27 rows
                // of PerSnrRam_Data.
                if (cards[0].Locks.Count > 27)
                {
                    RestoreCommSetting(ComPort_old);
                    return false;
                }

                // Splits the locks into two counts: normal locks go into Anzahl_der_Daten, and
                // ProgrammCardsAlways locks go into PacketCounter. Both counts size the row table
                // below.
                for (i = 0; i < cards[0].Locks.Count; i++)
                {
                    if (!cards[0].Locks[i].ProgrammCardsAlways)
                    {
                        Anzahl_der_Daten += (byte)1;
                    }
                    else if (cards[0].Locks[i].ProgrammCardsAlways)
                    {
                        PacketCounter += (byte)1;
                    }
                    else
                    {
                        RestoreCommSetting(ComPort_old);
                        return false;
                    }
                }

                // MaxSerialnumberCounter is recomputed right after this block. Only the extra
                // count added to Anzahl_der_Daten lasts, and it reserves row 0 for the
                // visitors-group entry in non-classical FiftyEight mode and in FiftySix.
                if (version == AppVersion.FiftyEight)
                {
                    if (cards[0].OperatingMode == (int)OperatingMode.ClassicalCardOperation) //operation model
                    {
                        MaxSerialnumberCounter = (byte)cards[0].Locks.Count;
                    }
                    else
                    {
                        MaxSerialnumberCounter = (byte)(cards[0].Locks.Count + 1);
                        Anzahl_der_Daten += (byte)1;
                    }
                }
                else if (version == AppVersion.FiftySix)
                {
                    MaxSerialnumberCounter = (byte)(cards[0].Locks.Count + 1);
                    Anzahl_der_Daten += (byte)1;
                }
                else
                {
                    MaxSerialnumberCounter = (byte)cards[0].Locks.Count;
                }

                // With no normal lock and no reserved row, there is nothing to write, so the call
                // ends before any packet is sent.
                if (Anzahl_der_Daten == 0)
                {
                    RestoreCommSetting(ComPort_old);
                    return false;
                }

                // Always-programmed locks take at least four rows, because SerialCounter is later
                // raised to 5. The total is therefore Anzahl_der_Daten plus the larger of 4 and
                // PacketCounter. Example: FiftySix with 2 normal locks and 1 always lock gives 3
                // plus 4, which is 7 rows.
                if (PacketCounter < 4)
                {
                    MaxSerialnumberCounter = (byte)(Anzahl_der_Daten + 4);
                }
                else
                {
                    MaxSerialnumberCounter = (byte)(Anzahl_der_Daten + PacketCounter);
                }

                // The computed row count must fit the table, or row writes at index SerialCounter
                // would run past row 26.
                if (MaxSerialnumberCounter > 27)
                {
                    RestoreCommSetting(ComPort_old);
                    return false;
                }

                // Chooses the packet count from the row total. Up to 5 rows fit in one packet.
                // From 6 to 16 rows, two packets carry rows 0 to 4 and 5 to 15. From 17 to 27
                // rows, a third packet takes rows 16 onward.
                if (MaxSerialnumberCounter > 5)
                {
                    if (MaxSerialnumberCounter > 16)
                    {
                        perCounter = 3; // Max-Anzahl der Pakete
                    }
                    else
                    {
                        perCounter = 2;
                    }

                    // For several packets, the first packet always holds five rows, so its mode
                    // byte sits at 30 + 5 * 4 = 50.
                    perTimeCounter = 64;
                    CardModeAddress = 50;
                }
                else
                {
                    perCounter = 1;
                    // For a single packet, both values grow with the row count. Example: 3 rows
                    // give perTimeCounter 40 + 4 * 4 = 56 and CardModeAddress 30 + 12 = 42, the
                    // byte right after the last serial entry.
                    perTimeCounter = (byte)(40 + ((MaxSerialnumberCounter + 1) * 4));
                    CardModeAddress = (byte)(30 + (MaxSerialnumberCounter * 4));
                }

                // Byte 1 carries RamPointer, which is 0 for the first packet. Later packets write
                // 1 or 3 there.
                GastKarteRam_Data[0] = perCounter;  // Anzahl der Pakete
                GastKarteRam_Data[1] = RamPointer;

                GastKarteRam_Data[2] = MaxSerialnumberCounter;  // Max Seriennummer in der Datei
                // A nonzero guestAllocation stores the row count and the allocation in bytes 3 and
                // 4. Otherwise both bytes are zero. Byte 5 is 1 either way.
                if (guestAllocation != 0)
                {
                    GastKarteRam_Data[3] = MaxSerialnumberCounter;
                    GastKarteRam_Data[4] = guestAllocation;
                    GastKarteRam_Data[5] = 1;
                }
                else
                {
                    GastKarteRam_Data[3] = 0;
                    GastKarteRam_Data[4] = 0;
                    GastKarteRam_Data[5] = 1;
                }

                // Bytes 6 to 8 hold the start date. A year after 2000 is stored as an offset, so
                // 2024 becomes 24. A year of 2000 or below is cast as is and keeps only its low
                // eight bits.
                GastKarteRam_Data[6] = (byte)cards[0].AccessPeriod_Start.Day;
                GastKarteRam_Data[7] = (byte)cards[0].AccessPeriod_Start.Month;
                if (cards[0].AccessPeriod_Start.Year > 2000)
                {
                    GastKarteRam_Data[8] = (byte)(cards[0].AccessPeriod_Start.Year - 2000);
                }
                else
                {
                    GastKarteRam_Data[8] = (byte)cards[0].AccessPeriod_Start.Year;
                }
                // Hours and Minutes are TimeSpan components, 0 to 23 and 0 to 59 for a
                // non-negative time, so each fits one byte.
                GastKarteRam_Data[9] = (byte)cards[0].AccessTime_Start.Hours;
                GastKarteRam_Data[10] = (byte)cards[0].AccessTime_Start.Minutes;

                // Bytes 11 to 15 repeat the same date and time layout for the end of the access
                // period.
                GastKarteRam_Data[11] = (byte)cards[0].AccessPeriod_End.Day;
                GastKarteRam_Data[12] = (byte)cards[0].AccessPeriod_End.Month;
                if (cards[0].AccessPeriod_End.Year > 2000)
                {
                    GastKarteRam_Data[13] = (byte)(cards[0].AccessPeriod_End.Year - 2000);
                }
                else
                {
                    GastKarteRam_Data[13] = (byte)cards[0].AccessPeriod_End.Year;
                }
                GastKarteRam_Data[14] = (byte)cards[0].AccessTime_End.Hours;
                GastKarteRam_Data[15] = (byte)cards[0].AccessTime_End.Minutes;

                // Bytes 16 to 19 hold a 32-bit value, most significant byte first. Classical
                // FiftyEight mode uses the first lock's HotelLockCounter. Every other case uses a
                // day count.
                if (cards[0].OperatingMode == (int)OperatingMode.ClassicalCardOperation && version == AppVersion.FiftyEight)
                {
                    uint hotelCounter = (uint)cards[0].Locks[0].HotelLockCounter;

                    GastKarteRam_Data[19] = (byte)hotelCounter;
                    // The >>= both shifts and stores, so each following byte takes the next higher
                    // 8 bits. Example: 9000 is 0x00002328, which gives bytes 16 to 19 as 00 00 23
                    // 28.
                    GastKarteRam_Data[18] = (byte)(hotelCounter >>= 8);
                    GastKarteRam_Data[17] = (byte)(hotelCounter >>= 8);
                    GastKarteRam_Data[16] = (byte)(hotelCounter >>= 8);
                }
                else
                {
                    // Whole local days since 1 January 2000. Math.Round rounds a fraction of .5 or
                    // more up, so from noon onward the count is one day higher.
                    uint days = Convert.ToUInt32(Math.Round((DateTime.Now - new DateTime(2000, 1, 1)).TotalDays));

                    GastKarteRam_Data[19] = (byte)days;
                    GastKarteRam_Data[18] = (byte)(days >>= 8);
                    GastKarteRam_Data[17] = (byte)(days >>= 8);
                    GastKarteRam_Data[16] = (byte)(days >>= 8);
                }

                // Bytes 20 and 21 are fresh random values in the range 1 to 254 on every call.
                GastKarteRam_Data[20] = GetRandomCardByte();
                GastKarteRam_Data[21] = GetRandomCardByte();

                // TimerCounter counts timer pairs already written. tmpDataCheck and DataCheck
                // serve as the hours and minutes bytes of the current pair.
                TimerCounter = 0;
                tmpDataCheck = 0;
                DataCheck = 0;

                // Writes one hours/minutes pair for each of the first four ProgrammCardsAlways
                // locks, at offsets 22 to 29. DataCheckAddress is still 0 at this point, so the
                // offsets are fixed.
                for (i = 0; i < cards[0].Locks.Count; i++)
                {
                    if (cards[0].Locks[i].ProgrammCardsAlways)
                    {
                        if (cards[0].Locks[i].OffsetTimer != null)
                        {
                            // A negative TimeSpan has both Hours and Minutes negative, so the
                            // magnitudes are stored and bit 0x80 marks the sign. Example: -2:30
                            // with IsBegin gives hours 2 | 0x80 | 0x40 = 0xC2 and minutes 30.
                            if (cards[0].Locks[i].OffsetTimer.Shift.Hours < 0 || cards[0].Locks[i].OffsetTimer.Shift.Minutes < 0)
                            {
                                byte hours = 0;
                                byte minuts = 0;

                                if (cards[0].Locks[i].OffsetTimer.Shift.Hours < 0)
                                {
                                    hours = (byte)Math.Abs(cards[0].Locks[i].OffsetTimer.Shift.Hours);
                                }
                                else
                                {
                                    hours = (byte)cards[0].Locks[i].OffsetTimer.Shift.Hours;
                                }

                                if (cards[0].Locks[i].OffsetTimer.Shift.Minutes < 0)
                                {
                                    minuts = (byte)Math.Abs(cards[0].Locks[i].OffsetTimer.Shift.Minutes);
                                }
                                else
                                {
                                    minuts = (byte)cards[0].Locks[i].OffsetTimer.Shift.Minutes;
                                }

                                // Hours is at most 23, which is below 0x20, so the flag bits 0x80,
                                // 0x40 and 0x20 never overlap the value.
                                hours = (byte)(hours | 0x80);

                                // IsBegin sets 0x40 and clears 0x20. Otherwise 0x40 is cleared and
                                // 0x20 set, so exactly one of the two bits is on.
                                if (cards[0].Locks[i].OffsetTimer.IsBegin)
                                {
                                    hours = (byte)(hours | 0x40); //true
                                    hours = (byte)(hours & 0xDF);
                                }
                                else
                                {
                                    hours = (byte)(hours & 0xBF); // falsh
                                    hours = (byte)(hours | 0x20);
                                }

                                tmpDataCheck = hours;
                                DataCheck = minuts;
                            }
                            else
                            {
                                // Positive or zero shift: bit 0x80 is cleared. Example: +1:15 with
                                // IsBegin false gives 0x01 & 0x7F | 0x20 = 0x21 and minutes 15.
                                byte hours = (byte)cards[0].Locks[i].OffsetTimer.Shift.Hours;

                                hours = (byte)(hours & 0x7F);
                                if (cards[0].Locks[i].OffsetTimer.IsBegin)
                                {
                                    hours = (byte)(hours | 0x40); //true
                                    hours = (byte)(hours & 0xDF);
                                }
                                else
                                {
                                    hours = (byte)(hours & 0xBF); // falsh
                                    hours = (byte)(hours | 0x20);
                                }

                                tmpDataCheck = hours;
                                DataCheck = (byte)cards[0].Locks[i].OffsetTimer.Shift.Minutes;
                            }
                        }
                        else
                        {
                            // A lock without OffsetTimer still uses a slot, which is written as a
                            // zero pair.
                            tmpDataCheck = 0;
                            DataCheck = 0;
                        }

                        // TimerCounter picks the pair offset (0 gives 22/23, up to 3 giving 28/29)
                        // and advances by one after each write.
                        switch (TimerCounter)
                        {
                            case 0:
                                GastKarteRam_Data[22 + DataCheckAddress] = tmpDataCheck;
                                GastKarteRam_Data[23 + DataCheckAddress] = DataCheck;
                                ++TimerCounter;
                                break;
                            case 1:
                                GastKarteRam_Data[24 + DataCheckAddress] = tmpDataCheck;
                                GastKarteRam_Data[25 + DataCheckAddress] = DataCheck;
                                ++TimerCounter;
                                break;
                            case 2:
                                GastKarteRam_Data[26 + DataCheckAddress] = tmpDataCheck;
                                GastKarteRam_Data[27 + DataCheckAddress] = DataCheck;
                                ++TimerCounter;
                                break;
                            case 3:
                                GastKarteRam_Data[28 + DataCheckAddress] = tmpDataCheck;
                                GastKarteRam_Data[29 + DataCheckAddress] = DataCheck;
                                ++TimerCounter;
                                break;
                        }
                    }

                    // Stops after four pairs, since the packet has room for only four timer slots.
                    if (TimerCounter > 3)
                    {
                        break;
                    }
                }

                // Fills PerSnrRam_Data. Always-programmed locks take rows from 1, the row counter
                // jumps to 5, and normal locks follow. What row 0 holds depends on version and
                // operating mode.
                if (version == AppVersion.FiftyEight)
                {
                    if (cards[0].OperatingMode == (int)OperatingMode.ClassicalCardOperation)
                    {
                        // Classical FiftyEight: the first normal lock goes to row 0 and the rest
                        // from row 5. That gives Anzahl_der_Daten + 4 rows when there are four or
                        // fewer always locks, matching MaxSerialnumberCounter.
                        DataCheckAddress = 0;
                        SerialCounter = 1;
                        for (i = 0; i < cards[0].Locks.Count; i++)
                        {
                            if (cards[0].Locks[i].ProgrammCardsAlways)
                            {
                                PerSnrRam_Data[SerialCounter, 0] = cards[0].Locks[i].SerialNumber[0];
                                PerSnrRam_Data[SerialCounter, 1] = cards[0].Locks[i].SerialNumber[1];
                                PerSnrRam_Data[SerialCounter, 2] = cards[0].Locks[i].SerialNumber[2];
                                PerSnrRam_Data[SerialCounter, 3] = cards[0].Locks[i].SerialNumber[3];
                                SerialCounter++;
                                DataCheckAddress++;
                            }
                        }

                        // Rows between the last always lock and row 5 stay all-zero, padding the
                        // four always slots.
                        if (SerialCounter < 5)
                        {
                            SerialCounter = 5;
                        }

                        // Marks that row 0 is still free, so only the first normal lock lands
                        // there.
                        bool first_use_entry = true;

                        for (i = 0; i < cards[0].Locks.Count; i++)
                        {
                            if (!cards[0].Locks[i].ProgrammCardsAlways && first_use_entry)
                            {
                                PerSnrRam_Data[0, 0] = cards[0].Locks[i].SerialNumber[0];
                                PerSnrRam_Data[0, 1] = cards[0].Locks[i].SerialNumber[1];
                                PerSnrRam_Data[0, 2] = cards[0].Locks[i].SerialNumber[2];
                                PerSnrRam_Data[0, 3] = cards[0].Locks[i].SerialNumber[3];
                                first_use_entry = false;
                            }
                            else if (!cards[0].Locks[i].ProgrammCardsAlways)
                            {
                                PerSnrRam_Data[SerialCounter, 0] = cards[0].Locks[i].SerialNumber[0];
                                PerSnrRam_Data[SerialCounter, 1] = cards[0].Locks[i].SerialNumber[1];
                                PerSnrRam_Data[SerialCounter, 2] = cards[0].Locks[i].SerialNumber[2];
                                PerSnrRam_Data[SerialCounter, 3] = cards[0].Locks[i].SerialNumber[3];
                                SerialCounter++;
                            }
                        }
                    }
                    else
                    {
                        // Row 0 holds three zero bytes followed by the low byte of
                        // VisitorsGroupNumber, the row reserved by the extra count added earlier.
                        PerSnrRam_Data[0, 0] = 0;
                        PerSnrRam_Data[0, 1] = 0;
                        PerSnrRam_Data[0, 2] = 0;

                        PerSnrRam_Data[0, 3] = (byte)cards[0].VisitorsGroupNumber;

                        SerialCounter = 1;

                        for (i = 0; i < cards[0].Locks.Count; i++)
                        {
                            if (cards[0].Locks[i].ProgrammCardsAlways)
                            {
                                PerSnrRam_Data[SerialCounter, 0] = cards[0].Locks[i].SerialNumber[0];
                                PerSnrRam_Data[SerialCounter, 1] = cards[0].Locks[i].SerialNumber[1];
                                PerSnrRam_Data[SerialCounter, 2] = cards[0].Locks[i].SerialNumber[2];
                                PerSnrRam_Data[SerialCounter, 3] = cards[0].Locks[i].SerialNumber[3];
                                SerialCounter++;
                                DataCheckAddress++;
                            }
                        }

                        // Same padding as above: normal locks always start at row 5.
                        if (SerialCounter < 5)
                        {
                            SerialCounter = 5;
                        }

                        // Write Normal Locks
                        for (i = 0; i < cards[0].Locks.Count; i++)
                        {
                            if (!cards[0].Locks[i].ProgrammCardsAlways)
                            {
                                PerSnrRam_Data[SerialCounter, 0] = cards[0].Locks[i].SerialNumber[0];
                                PerSnrRam_Data[SerialCounter, 1] = cards[0].Locks[i].SerialNumber[1];
                                PerSnrRam_Data[SerialCounter, 2] = cards[0].Locks[i].SerialNumber[2];
                                PerSnrRam_Data[SerialCounter, 3] = cards[0].Locks[i].SerialNumber[3];
                                SerialCounter++;
                            }
                        }
                    }
                }
                else if (version == AppVersion.FiftySix)
                {
                    // FiftySix uses the same row layout as non-classical FiftyEight; only the
                    // order of writing row 0 differs.
                    SerialCounter = 1;

                    for (i = 0; i < cards[0].Locks.Count; i++)
                    {
                        if (cards[0].Locks[i].ProgrammCardsAlways)
                        {
                            PerSnrRam_Data[SerialCounter, 0] = cards[0].Locks[i].SerialNumber[0];
                            PerSnrRam_Data[SerialCounter, 1] = cards[0].Locks[i].SerialNumber[1];
                            PerSnrRam_Data[SerialCounter, 2] = cards[0].Locks[i].SerialNumber[2];
                            PerSnrRam_Data[SerialCounter, 3] = cards[0].Locks[i].SerialNumber[3];
                            SerialCounter++;
                            DataCheckAddress++;
                        }
                    }

                    if (SerialCounter < 5)
                    {
                        SerialCounter = 5;
                    }

                    PerSnrRam_Data[0, 0] = 0;
                    PerSnrRam_Data[0, 1] = 0;
                    PerSnrRam_Data[0, 2] = 0;

                    PerSnrRam_Data[0, 3] = (byte)cards[0].VisitorsGroupNumber;

                    // Write Normal Locks
                    for (i = 0; i < cards[0].Locks.Count; i++)
                    {
                        if (!cards[0].Locks[i].ProgrammCardsAlways)
                        {
                            PerSnrRam_Data[SerialCounter, 0] = cards[0].Locks[i].SerialNumber[0];
                            PerSnrRam_Data[SerialCounter, 1] = cards[0].Locks[i].SerialNumber[1];
                            PerSnrRam_Data[SerialCounter, 2] = cards[0].Locks[i].SerialNumber[2];
                            PerSnrRam_Data[SerialCounter, 3] = cards[0].Locks[i].SerialNumber[3];
                            SerialCounter++;
                        }
                    }
                }

                // With several packets, the first one carries only rows 0 to 4 at offsets 30 to
                // 49, and the mode byte goes to 50. The remaining rows go out in later packets.
                if (perCounter > 1)
                {
                    for (int k = 0; k < 5; k++)
                    {
                        GastKarteRam_Data[PreTrans++] = PerSnrRam_Data[k, 0];
                        GastKarteRam_Data[PreTrans++] = PerSnrRam_Data[k, 1];
                        GastKarteRam_Data[PreTrans++] = PerSnrRam_Data[k, 2];
                        GastKarteRam_Data[PreTrans++] = PerSnrRam_Data[k, 3];
                    }

                    // The mode byte is 128 for classical FiftyEight and 129 otherwise.
                    if (cards[0].OperatingMode == (int)OperatingMode.ClassicalCardOperation && version == AppVersion.FiftyEight)
                    {
                        GastKarteRam_Data[CardModeAddress] = 128;
                    }
                    else
                    {
                        GastKarteRam_Data[CardModeAddress] = 129;
                    }
                }
                else
                {
                    // A single packet carries every row, from row 0 up to MaxSerialnumberCounter -
                    // 1.
                    for (i = 0; i < MaxSerialnumberCounter; i++)
                    {
                        GastKarteRam_Data[PreTrans++] = PerSnrRam_Data[i, 0];
                        GastKarteRam_Data[PreTrans++] = PerSnrRam_Data[i, 1];
                        GastKarteRam_Data[PreTrans++] = PerSnrRam_Data[i, 2];
                        GastKarteRam_Data[PreTrans++] = PerSnrRam_Data[i, 3];
                    }

                    // This branch compares OperatingMode with the literal 1, where the branch
                    // above uses OperatingMode.ClassicalCardOperation.
                    if (cards[0].OperatingMode == 1 && version == AppVersion.FiftyEight)
                    {
                        GastKarteRam_Data[CardModeAddress] = 128;
                    }
                    else
                    {
                        GastKarteRam_Data[CardModeAddress] = 129;
                    }

                    // After the increment, the value passed to ProgGastKarte points one past the
                    // mode byte for a single packet. With several packets, 50 is passed unchanged.
                    ++CardModeAddress;
                }

                // Sends the first packet. The reply code returned in RamPointer decides whether to
                // send the next packet, report success or fail.
                ddt.ProgGastKarte(GastKarteRam_Data, perTimeCounter, CardModeAddress, out RamPointer);

                // j counts packets sent, and the loop allows at most perCounter packets and never
                // more than three.
                j = 1;
                do
                {
                    // Reply 1 asks for the second packet, 2 for the third, and 209 ends with
                    // success. 210 to 212 and any other code end with false.
                    switch (RamPointer)
                    {
                        case 1:
                            {
                                Array.Clear(GastKarteRam_Data, 0, GastKarteRam_Data.Length);

                                if (perCounter > 1)
                                {
                                    // The second packet header uses RamPointer 1. DataCheck is now
                                    // reused as its row count: 11 when there are more than 16
                                    // rows, otherwise the rows beyond the first five.
                                    RamPointer = 1;

                                    if (MaxSerialnumberCounter > 16)
                                    {
                                        DataCheck = 11;
                                    }
                                    else
                                    {
                                        DataCheck = (byte)(MaxSerialnumberCounter - 5);
                                    }

                                    // Example: 12 rows give DataCheck 7, rows 5 to 11,
                                    // perTimeCounter 16 + 28 = 44, and RamAddress ending at 2 + 28
                                    // = 30.
                                    perTimeCounter = (byte)(16 + (DataCheck * 4));

                                    GastKarteRam_Data[0] = perCounter;       //Anzahl der Pakete = Max 3
                                    GastKarteRam_Data[1] = RamPointer;

                                    RamAddress = 2;

                                    // Serial entries in later packets start at offset 2, right
                                    // after the two header bytes.
                                    for (i = 5; i < (5 + DataCheck); i++)
                                    {
                                        GastKarteRam_Data[RamAddress++] = PerSnrRam_Data[i, 0];
                                        GastKarteRam_Data[RamAddress++] = PerSnrRam_Data[i, 1];
                                        GastKarteRam_Data[RamAddress++] = PerSnrRam_Data[i, 2];
                                        GastKarteRam_Data[RamAddress++] = PerSnrRam_Data[i, 3];
                                    }

                                    // RamAddress, one past the last written byte, is passed as the
                                    // length-like argument, and the reply replaces RamPointer for
                                    // the next loop pass.
                                    ddt.ProgGastKarte(GastKarteRam_Data, perTimeCounter, RamAddress, out RamPointer);
                                }

                                // If reply 1 arrives for a one-packet card, nothing is sent. The
                                // loop condition then fails, and the method returns false below.
                                break;
                            }
                        case 2:
                            {
                                Array.Clear(GastKarteRam_Data, 0, GastKarteRam_Data.Length);
                                if (perCounter > 2)
                                {
                                    // The third packet header uses RamPointer 3. perCounter above
                                    // 2 means MaxSerialnumberCounter is above 16, so DataCheck is
                                    // always set here. Example: 20 rows send rows 16 to 19 with
                                    // perTimeCounter 32.
                                    RamPointer = 3;

                                    if (MaxSerialnumberCounter > 16)
                                    {
                                        DataCheck = (byte)(MaxSerialnumberCounter - 16);
                                    }

                                    perTimeCounter = (byte)(16 + (DataCheck * 4));

                                    GastKarteRam_Data[0] = perCounter;       //Anzahl der Pakete = Max 3
                                    GastKarteRam_Data[1] = RamPointer;

                                    RamAddress = 2;

                                    for (i = 16; i < (16 + DataCheck); i++)
                                    {
                                        GastKarteRam_Data[RamAddress++] = PerSnrRam_Data[i, 0];
                                        GastKarteRam_Data[RamAddress++] = PerSnrRam_Data[i, 1];
                                        GastKarteRam_Data[RamAddress++] = PerSnrRam_Data[i, 2];
                                        GastKarteRam_Data[RamAddress++] = PerSnrRam_Data[i, 3];
                                    }

                                    ddt.ProgGastKarte(GastKarteRam_Data, perTimeCounter, RamAddress, out RamPointer);
                                }
                                break;
                            }
                        // Reply 209 is the only code that makes this method return true.
                        case 209:
                            RestoreCommSetting(ComPort_old);
                            return true;
                        case 210:
                        case 211:
                        case 212:
                            RestoreCommSetting(ComPort_old);
                            return false;
                        default:
                            RestoreCommSetting(ComPort_old);
                            return false;
                    }

                    j++;
                } while (j < perCounter + 1 && j < 4);

                // Reached when the loop runs out of packets without a 209 reply, for example when
                // reply 1 arrives after the last packet.
                RestoreCommSetting(ComPort_old);
                return false;
            }
            catch
            {
                // Any exception, such as an empty cards array or a missing lock serial number,
                // makes the method return false.
                functionReturnValue = false;
            }

            return functionReturnValue;
        }


        /// <summary>
        /// Random outcomes of the simulated paths; random card bytes come from _cryptoRandom.
        /// </summary>
        private readonly Random _random = new Random(DateTime.Now.Millisecond);
        /// <summary>
        /// One static generator is shared by all instances and feeds both GetRandomCardByte and
        /// GetRandomByteArray.
        /// </summary>
        private static readonly RNGCryptoServiceProvider _cryptoRandom = new RNGCryptoServiceProvider();

        /// <summary>
        /// Returns a random byte in the range 1 to 254.
        /// </summary>
        private byte GetRandomCardByte()
        {
            var buffer = new byte[1];
            do
            {
                // Redraws until the byte is neither 0 nor 255. Since 254 of 256 values are
                // accepted, a second draw is rarely needed.
                _cryptoRandom.GetBytes(buffer);
            } while (buffer[0] == 0 || buffer[0] == 255);
            return buffer[0];
        }
        private readonly ALROLIO.HW.Data.UnitType[] _fallbackUnitTypes = new ALROLIO.HW.Data.UnitType[] { UnitType.Control, UnitType.Executive };

        private readonly Dictionary<string, Guid> _dataSetIds = new Dictionary<string, Guid>();

        /// <summary>
        /// Starts the fingerprint scanning on the specified fingerscan adapter.
        /// </summary>
        /// <param name="pluggedEnrollunit">The plugged enrollment unit.</param>
        /// <exception cref="System.InvalidOperationException">A scan is already in progress.</exception>
        public void StartFingerprintScanning(Adapter pluggedEnrollunit)
        {
            // A nonzero _scanGroupNumber means a scan group is still active, and CancelFingerprintScanning
            // clears it.
            if (_scanGroupNumber != 0)
            {
                // The exception is thrown before any port setting is touched, so an active scan
                // keeps its connection.
                throw new InvalidOperationException(CommonResources.FingerscanScanGroupNumberNotValied);
            }

            var ComProtData = new ComDataSet();
            var ComProt = new ComProtocol();
            // A null adapter leaves the port settings as they are, and the frame goes out on
            // whatever port is currently configured.
            if (pluggedEnrollunit != null)
            {
                HardwareEntry.RS232.Parity = CommonResources.AllowedComportParameter[0];
                HardwareEntry.RS232.StopBits = CommonResources.AllowedComportParameter[1];
                HardwareEntry.RS232.DataBits = CommonResources.AllowedComportParameter[11];

                HardwareEntry.RS232.PortName = CommonResources.PortName + Convert.ToString(pluggedEnrollunit.ComPortNumber);
                HardwareEntry.RS232.BaudRate = CommonResources.AllowedComportParameter[2];

                HardwareEntry.RS232.OpenComPort();
            }
            // Antwort is false, so no reply is awaited here. Replies are read afterwards by
            // ScanNextFinger, which looks for the same 0xA1 value in RxData[2].
            ComProtData.Antwort = false;
            ComProtData.AntwZeit = 0x0A;
            ComProtData.AnzWiedhlng = 1;
            ComProtData.ConectType = 0;
            ComProtData.ProtklType = 3;
            ComProtData.TxD_len = 0x06;
            ComProtData.TxD_STB = 0xA1;
            ComProt.Data_Transmit(ComProtData);
        }

        /// <summary>
        /// Creates a byte array of the given length filled with random values.
        /// </summary>
        private byte[] GetRandomByteArray(int length)
        {
            // A length of 0 gives an empty array. GetBytes fills every element.
            var result = new byte[length];
            _cryptoRandom.GetBytes(result);
            return result;
        }

        /// <summary>
        /// Waits up to four seconds for one reply frame and maps it to an FsScanResult. Callers
        /// repeat the call after StartFingerprintScanning: 0xA2 blocks return a result with
        /// ResultCode left unset, and the final 0xA1 frame carries the outcome. After a template or
        /// a timeout, the scan counters are reset through CancelFingerprintScanning.
        /// </summary>
        public FsScanResult ScanNextFinger()
        {
            FsScanResult res = new FsScanResult();
            ComDataSet ComProtData = new ComDataSet();
            // Start time for the four-second limit. The loop below spins without sleeping until
            // that limit passes or Status changes.
            DateTime startTime = DateTime.Now;

            while (true)
            {
                DateTime s_Time = DateTime.Now;

                // This busy-waits for up to 40,000,000 ticks, which is 4 seconds, for Status 1.
                // Status and RxData are InterfaceSetup's static fields, shared by every ComDataSet:
                // creating ComProtData set Status to 3, and RS232HdwCore's DataReceived handler
                // sets it to 1 (FDONE) once a frame has arrived.
                if ((s_Time.Ticks - startTime.Ticks) > 40000000 || ComProtData.Status == 1)
                {
                    break;
                }
            }

            // Status still not 1 after the wait means no frame arrived. The scan counters are
            // reset, so a new StartFingerprintScanning is allowed.
            if (ComProtData.Status != 1)
            {
                res.ResultCode = FingerscanMessage.TimeoutError;

                CancelFingerprintScanning();

                return res;
            }

            // RxData[2] separates the final 0xA1 frame from intermediate 0xA2 blocks. Any other
            // value returns res unchanged without resetting Status.
            if (ComProtData.RxData[2] == 0xA1)
            {
                // The final frame ends assembly. The bytes already in _scanBuffer stay in place
                // for the checks below.
                _scanBufferLength = 0;

                switch (ComProtData.RxData[5])
                {
                    case 0x0A://GT_TX_SGFPM_IMAGE_OK
                        // The assembled buffer _scanBuffer must be at most 511 bytes long. Its first two
                        // bytes give the length in little-endian order, so length = _scanBuffer[0] + _scanBuffer[1]
                        // * 256.
                        if (_scanBuffer[1] <= 1)
                        {
                            // FsData starts as 210 random bytes and is replaced with real data
                            // only on the GetTemplate path. Every other outcome in this case
                            // carries the random bytes.
                            res.FsData = GetRandomByteArray(210);

                            // Example: _scanBuffer[0] = 0xF4 and _scanBuffer[1] = 0x01 give 244 +
                            // 256 = 500. Copying from offset 0 means the two length bytes are part
                            // of the copied data and of the checksummed bytes.
                            var scanDataLen = _scanBuffer[0] + (_scanBuffer[1] * 256);
                            var fingerScanData = new byte[scanDataLen];
                            Array.Copy(_scanBuffer, fingerScanData, scanDataLen);

                            // Bytes 6 to 21 of the reply hold a 16-byte checksum. It is compared
                            // as uppercase hex without dashes against the string returned by
                            // GetMd5Hex.
                            var checkSumBytes = ComProtData.RxData.Skip(6).Take(16).ToArray();

                            // The checksum covers exactly the copied bytes, length prefix
                            // included, so a block lost during assembly shows up as a mismatch.
                            var calculatedCheckSum = GetMd5Hex(fingerScanData);

                            var checkSum = System.BitConverter.ToString(checkSumBytes).Replace("-", "");

                            // Equal strings mean the assembled buffer matches what the unit
                            // reported. A mismatch is reported as TimeoutError.
                            if (checkSum.CompareTo(calculatedCheckSum) == 0)
                            {

                                // Collect Data
                                var size = scanDataLen - 10;
                                // Sums the last ten bytes of the data. Example: 500 bytes sums
                                // indexes 499 down to 490. A sum of zero is reported as
                                // TimeoutError instead of a template.
                                int tmp = 0;
                                for (int j = scanDataLen - 1; j >= size; j--)
                                {
                                    tmp += _scanBuffer[j];
                                }

                                if (tmp != 0)
                                {
                                    res.FsData = fingerScanData;
                                    res.ResultCode = FingerscanMessage.GetTemplate;
                                    CancelFingerprintScanning();
                                }
                                else
                                {
                                    res.ResultCode = FingerscanMessage.TimeoutError;
                                    CancelFingerprintScanning();
                                }
                            }
                            else
                            {
                                res.ResultCode = FingerscanMessage.TimeoutError;
                                CancelFingerprintScanning();
                            }
                        }
                        else
                        {
                            res.ResultCode = FingerscanMessage.TimeoutError;
                            CancelFingerprintScanning();
                        }

                        break;
                    //GT_TX_SGFPM_NO_FINGER = 0x0D
                    case 0x0D:
                        res.ResultCode = FingerscanMessage.NextFinger;
                        break;
                    //GT_TX_SGFPM_NO_CAPTURE = 0x0E
                    case 0x0E:
                        res.ResultCode = FingerscanMessage.NextFinger;
                        break;
                    //GT_TX_SGFPM_FINGER_TOO_FAST = 0x1C
                    case 0x1C:
                        res.ResultCode = FingerscanMessage.TooFast;
                        break;
                    //GT_TX_SGFPM_FINGER_TOO_DIAGONAL = 0x1D
                    case 0x1D:
                        res.ResultCode = FingerscanMessage.TooDiagonal;
                        break;
                    //GT_TX_SGFPM_FINGER_TOO_SHORT = 0x1E
                    case 0x1E:
                        res.ResultCode = FingerscanMessage.TooShort;
                        break;
                    //GT_TX_SGFPM_FINGER_NOT_CENTERED = 0x24
                    case 0x24:
                        res.ResultCode = FingerscanMessage.NotCenter;
                        break;
                    //GT_TX_SGFPM_INVALID_TEMPLATE = 0x26
                    case 0x26:
                        res.ResultCode = FingerscanMessage.NextFinger;
                        break;
                    //GT_TX_SGFPM_DB_TOO_HIGH_SCORE = 0x27
                    case 0x27:
                        res.ResultCode = FingerscanMessage.NextFinger;
                        break;
                    default:
                        res.ResultCode = FingerscanMessage.NotCenter;
                        break;
                }

                // Setting Status back to 3 makes the next call wait for a new frame instead of
                // reading this one again.
                ComProtData.Status = 3;

                if (res.ResultCode == FingerscanMessage.GetTemplate)
                {
                    // Only a delivered template advances the swipe count. Example: after a reset,
                    // the first template gets SwipeNumber 1.
                    res.SwipeNumber = ++_swipeNumber;
                }
            }
            else if (ComProtData.RxData[2] == 0xA2)
            {
                //Zwischblöcke
                var blkIdx = ComProtData.RxData[5];
                // Block 1 restarts assembly at offset 0. Each block appends blkLen bytes taken
                // from offset 7 of the reply into _scanBuffer.
                var blkLen = ComProtData.RxData[6];

                // Block index 1 starts a new assembly at offset 0. Later indexes append after the
                // bytes already held.
                if (blkIdx == 1)
                {
                    _scanBufferLength = 0;
                }

                // Example: two blocks of 40 bytes leave _scanBufferLength at 80, and the final
                // frame then reads the length from the first two bytes.
                Array.Copy(ComProtData.RxData, 7, _scanBuffer, _scanBufferLength, blkLen);
                _scanBufferLength += blkLen;

                // The result returned for an intermediate block has no ResultCode set, so the
                // caller is expected to call again for the next frame.
                ComProtData.Status = 3;
            }

            return res;
        }



        /// <summary>
        /// Cancels the fingerprint scanning.
        /// </summary>
        public void CancelFingerprintScanning()
        {
            // Clearing _scanGroupNumber lets StartFingerprintScanning run again, and zeroing
            // _swipeNumber restarts numbering at 1.
            _scanGroupNumber = 0;
            _swipeNumber = 0;
        }

        /// <summary>
        /// Compares the fingerprints.
        /// </summary>
        /// <param name="pluggedEnrollunit">The plugged enrollment unit.</param>
        /// <param name="isFsPremium"><c>true</c> if it is a premium unit.</param>
        /// <param name="biocode">The biocode.</param>
        /// <returns><c>true</c> if the fingerprint matches, otherwise <c>false</c>.</returns>
        public bool CompareFingerprint(Adapter pluggedEnrollunit, bool? isFsPremium, IList<byte> biocode)
        {
            // The send buffer has exactly as many bytes as the biocode, and the length check below
            // ensures the copy loop fills it.
            byte[] readDataBuffer = new byte[biocode.Count];
            var comProtData = new ComDataSet();
            var comProt = new ComProtocol();

            if (pluggedEnrollunit != null)
            {
                HardwareEntry.RS232.Parity = CommonResources.AllowedComportParameter[0];
                HardwareEntry.RS232.StopBits = CommonResources.AllowedComportParameter[1];
                HardwareEntry.RS232.DataBits = CommonResources.AllowedComportParameter[11];

                HardwareEntry.RS232.PortName = CommonResources.PortName + Convert.ToString(pluggedEnrollunit.ComPortNumber);
                HardwareEntry.RS232.BaudRate = CommonResources.AllowedComportParameter[2];

                HardwareEntry.RS232.OpenComPort();
            }

            _fingerprintMatched = !_fingerprintMatched;

            // The first two biocode bytes are its total length, low byte first, and must equal the
            // element count. Example: 0x5A, 0x01 means 346 bytes.
            short taddLng = biocode[0];
            short addLng = (short)((biocode[1] << 8) | taddLng);
            _fingerprintMatched = false;
            // A length mismatch returns false before anything is sent.
            if (addLng != biocode.Count)
            {
                return _fingerprintMatched;
            }

            for (int i = 0; i < addLng; i++)
            {
                readDataBuffer[i] = biocode[i];
            }

            byte blockCount;
            // Splits the data into 45-byte blocks plus one partial block. Example: 346 bytes give
            // 7 full blocks and a rest of 31, so blockCount is 8, while 315 bytes give exactly 7
            // blocks.
            var restBytes = (byte)(addLng % 45);
            if (restBytes > 0)
            {
                blockCount = (byte)(((addLng - restBytes) / 45) + 1);
            }
            else
            {
                blockCount = (byte)((addLng - restBytes) / 45);
            }

            // Whole seconds since 1 January 2000, the base for the 35-second limit on the outer
            // retry loop.
            var funcTimer = Convert.ToUInt32(Math.Round((DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds));

            // Unlike the start frame of the scan, each block here waits for a reply through
            // Data_Transmit.
            comProtData.Antwort = true;
            comProtData.AntwZeit = 800;
            comProtData.AnzWiedhlng = 1;
            comProtData.ConectType = 0;
            comProtData.ProtklType = 2;
            // rxdPointer numbers the full blocks from 1, and the last partial block is marked 0xFF
            // instead. rxdPointerStart is the read offset into readDataBuffer.
            var rxdPointer = (byte)1;
            var rxdPointerStart = 0;
            comProtData.TxD_len = 0x0B;
            comProtData.TxD_STB = 0xA4;
            comProtData.TxD_NtzD[0] = 0x00;
            comProtData.TxD_NtzD[1] = 0x00;
            var compareResultOk = false;
            var compareDataFormatError = false;
            uint elapsedTime;

            do
            {
                // Each block is preceded by a 100 ms pause. TxD_NtzD holds two zero bytes, the
                // block marker, the payload count, then the data from index 4.
                for (int i = 1; i <= blockCount; i++)
                {
                    if ((restBytes > 0) && (i == blockCount))
                    {
                        Thread.Sleep(100);
                        var bytesToSend = (byte)(8 + restBytes);
                        // TxD_len is 8 plus the payload count, so 31 rest bytes give 39.
                        comProtData.TxD_len = bytesToSend;
                        comProtData.TxD_NtzD[2] = 0xFF; // Letzter Block

                        comProtData.TxD_NtzD[3] = restBytes;
                        Array.Copy(readDataBuffer, rxdPointerStart, comProtData.TxD_NtzD, 4, restBytes);
                        rxdPointerStart += restBytes;
                    }
                    else
                    {
                        Thread.Sleep(100);
                        // 0x35 is 53, which is 8 plus a full 45-byte payload.
                        comProtData.TxD_len = 0x35;
                        comProtData.TxD_NtzD[2] = rxdPointer++;
                        comProtData.TxD_NtzD[3] = 45;
                        Array.Copy(readDataBuffer, rxdPointerStart, comProtData.TxD_NtzD, 4, 45);
                        rxdPointerStart += 45;
                    }

                    // A return of 1 counts as answered. Any other result sets the match to false
                    // and stops this pass, and the outer loop retries from the first block until
                    // 35 seconds have passed.
                    if (comProt.Data_Transmit(comProtData) == 1)
                    {
                        switch (comProtData.RxData[5])
                        {
                            // Reply 0x00 accepts the block, and the header fields are set back
                            // before the next block is built.
                            case 0x00:
                                comProtData.TxD_len = 0x0B;
                                comProtData.TxD_STB = 0xA4;
                                comProtData.TxD_NtzD[0] = 0x00;
                                comProtData.TxD_NtzD[1] = 0x00;
                                break;
                            // Reply 0xF1 switches to a 0xA5 request with a longer reply time and
                            // then polls for the verdict. Setting compareDataFormatError ends the
                            // outer loop after this pass.
                            case 0xF1:
                                compareDataFormatError = true;
                                comProtData.AntwZeit = 10000;
                                comProtData.TxD_len = 6;
                                comProtData.TxD_STB = 0xA5;
                                comProtData.TxD_NtzD[0] = 0x00;
                                comProtData.TxD_NtzD[1] = 0x00;
                                comProt.Data_Transmit(comProtData);
                                var funcTimer2 = Convert.ToUInt32(Math.Round((DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds));
                                do
                                {
                                    // compareResultOk is cleared on every pass. Codes 0x1C, 0x1D,
                                    // 0x1E, 0x24 and 0x3D keep polling, while 0x00, 0x3E, 0x42 and
                                    // any other code end it.
                                    compareResultOk = false;
                                    if (comProtData.Status == 1)
                                    {
                                        // Status is set to 0 after reading, so the same reply is
                                        // not evaluated twice.
                                        comProtData.Status = 0;
                                        switch (comProtData.RxData[5])
                                        {
                                            case 0x00:
                                                _fingerprintMatched = true;
                                                compareResultOk = true;
                                                break;
                                            case 0x1C:
                                                _fingerprintMatched = false;
                                                break;
                                            case 0x1D:
                                                _fingerprintMatched = false;
                                                break;
                                            case 0x1E:
                                                _fingerprintMatched = false;
                                                break;
                                            case 0x24:
                                                _fingerprintMatched = false;
                                                break;
                                            case 0x3D:
                                                _fingerprintMatched = false;
                                                break;
                                            case 0x3E:
                                                _fingerprintMatched = false;
                                                compareResultOk = true;
                                                break;
                                            case 0x42:
                                                _fingerprintMatched = false;
                                                compareResultOk = true;
                                                break;
                                            default:
                                                _fingerprintMatched = false;
                                                compareResultOk = true;
                                                break;
                                        }
                                    }

                                    // Polling stops on a match or after 30 seconds. Example:
                                    // funcTimer2 at 1000 and now at 1031 gives 31, which breaks
                                    // out.
                                    var waitTime = Convert.ToUInt32(Math.Round((DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds)) - funcTimer2;
                                    if (_fingerprintMatched || (waitTime >= 30))
                                    {
                                        break;
                                    }
                                } while (!compareResultOk);

                                break;
                        }
                    }
                    else
                    {
                        _fingerprintMatched = false;
                        break;
                    }
                }

                // Elapsed seconds for the outer loop. Example: 36 seconds after funcTimer, the
                // loop ends even without a verdict.
                elapsedTime = Convert.ToUInt32(Math.Round((DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds)) - funcTimer;

                // Resets block numbering and the read offset, so a retry pass resends the whole
                // biocode from its first byte.
                rxdPointer = 1;
                rxdPointerStart = 0;
            } while (!compareDataFormatError && elapsedTime < 35);

            // Returns true only when a 0x00 reply was read in the polling loop. Every other path
            // leaves the value false.
            return _fingerprintMatched;
        }

        public partial class UnitFile
        {
            /// <summary>
            /// Each field backs one property directly, and the setters store any string, null
            /// included, without checks.
            /// </summary>
            private string _name;
            private string _mac;
            private string _type;
            private string _plainChecksum;
            private string _encryptedChecksum;

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public string Mac
            {
                get { return _mac; }
                set { _mac = value; }
            }

            public string Type
            {
                get { return _type; }
                set { _type = value; }
            }

            public string PlainChecksum
            {
                get { return _plainChecksum; }
                set { _plainChecksum = value; }
            }

            public string EncryptedChecksum
            {
                get { return _encryptedChecksum; }
                set { _encryptedChecksum = value; }
            }
        }
    }
}
