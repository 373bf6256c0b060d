/*
 * Packs lock programming data into fixed-size byte blocks: an admin code into three nibble-packed
 * bytes, a database identifier into sixteen digit bytes, user, permanent and control timer
 * intervals into five-byte records, one-time and permanent vacations into six-byte date records,
 * and a control cycle time into three bytes. Each public method fills a local scratch buffer and
 * then copies a fixed-length prefix of it into the caller's array. That array must be at least
 * that long, and its bytes past the prefix are left as they were. The three private day-type
 * helpers turn an interval's weekday flags into the code byte that the matching timer method
 * writes first in each record. The methods share no state and can be called in any order.
 */
using System;
using ALROLIO.HW.Data;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.HW.LockProgramming
{
    /// <summary>
    /// Has no fields; every method works only on its arguments and its own local buffers.
    /// </summary>
    public class DataFileSetting
    {
        /// <summary>
        /// Turns up to six characters into three bytes, two values per byte. Each character becomes
        /// a value from 0 to 10. Digits map to themselves, letters map in groups of three or four
        /// under the digits 2 to 9 regardless of case, and some punctuation maps to 1 or 10.
        /// Characters past the sixth are still mapped but never stored, and a shorter input leaves
        /// the remaining bytes 0.
        /// </summary>
        public byte[] File_AdminConvert(Char[] AdmCode)
        {
            int j = 0;
            byte Cvl = 0;
            byte[] NewCode = new byte[3];
            for (j = 0; j < AdmCode.Length; j++)
            {
                // Any character not listed falls to default and counts as 0, so it cannot be told
                // apart from a missing character in the output.
                switch (AdmCode[j])
                {
                    case '1':
                    case '+':
                    case ',':
                    case '-':
                    case '.':
                        Cvl = 1;
                        break;
                    case '2':
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'a':
                    case 'b':
                    case 'c':
                        Cvl = 2;
                        break;
                    case '3':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'd':
                    case 'e':
                    case 'f':
                        Cvl = 3;
                        break;
                    case '4':
                    case 'G':
                    case 'H':
                    case 'I':
                    case 'g':
                    case 'h':
                    case 'i':
                        Cvl = 4;
                        break;
                    case '5':
                    case 'J':
                    case 'K':
                    case 'L':
                    case 'j':
                    case 'k':
                    case 'l':
                        Cvl = 5;
                        break;
                    case '6':
                    case 'M':
                    case 'N':
                    case 'O':
                    case 'm':
                    case 'n':
                    case 'o':
                        Cvl = 6;
                        break;
                    case '7':
                    case 'P':
                    case 'Q':
                    case 'R':
                    case 'S':
                    case 'p':
                    case 'q':
                    case 'r':
                    case 's':
                        Cvl = 7;
                        break;
                    case '8':
                    case 'T':
                    case 'U':
                    case 'V':
                    case 't':
                    case 'u':
                    case 'v':
                        Cvl = 8;
                        break;
                    case '9':
                    case 'W':
                    case 'X':
                    case 'Y':
                    case 'Z':
                    case 'w':
                    case 'x':
                    case 'y':
                    case 'z':
                        Cvl = 9;
                        break;
                    // Here '0' and its group give 10 rather than 0, so an explicit zero differs
                    // from an unmapped character (0); 10 still fits in a nibble.
                    case '0':
                    case ':':
                    case ';':
                    case '_':
                        Cvl = 10;
                        break;
                    default:
                        Cvl = 0;
                        break;
                }
                // Even positions assign the high nibble, overwriting the byte, and odd positions
                // add the low nibble, so positions must be processed in order. Example: "1A9"
                // gives 0x12 (1*16+2), then 0x90 (9*16), and NewCode[2] stays 0.
                switch (j)
                {
                    case 0:
                        // The largest value is 10*16 = 160, plus 10 gives 170, so neither
                        // Convert.ToByte nor the byte additions below can overflow.
                        NewCode[0] = Convert.ToByte(Cvl * 16);
                        break;
                    case 1:
                        NewCode[0] += Cvl;
                        break;
                    case 2:
                        NewCode[1] = Convert.ToByte(Cvl * 16);
                        break;
                    case 3:
                        NewCode[1] += Cvl;
                        break;
                    case 4:
                        NewCode[2] = Convert.ToByte(Cvl * 16);
                        break;
                    case 5:
                        NewCode[2] += Cvl;
                        break;
                }
            }


            return NewCode;
        }


        /// <summary>
        /// Converts each character to one value per byte, using the same letter groups as
        /// File_AdminConvert, without any packing. Example: "Ab9" gives 2, 2, 9 followed by
        /// thirteen zeros. An input longer than 16 characters indexes past NewIdent and throws
        /// IndexOutOfRangeException.
        /// </summary>
        public byte[] File_databaseIndentifier(Char[] DtIdent)
        {
            int j = 0;
            byte Cvl = 0;
            byte[] NewIdent = new byte[16];
            for (j = 0; j < DtIdent.Length; j++)
            {
                switch (DtIdent[j])
                {
                    case '1':
                    case '+':
                    case ',':
                    case '-':
                    case '.':
                        Cvl = 1;
                        break;
                    case '2':
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'a':
                    case 'b':
                    case 'c':
                        Cvl = 2;
                        break;
                    case '3':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'd':
                    case 'e':
                    case 'f':
                        Cvl = 3;
                        break;
                    case '4':
                    case 'G':
                    case 'H':
                    case 'I':
                    case 'g':
                    case 'h':
                    case 'i':
                        Cvl = 4;
                        break;
                    case '5':
                    case 'J':
                    case 'K':
                    case 'L':
                    case 'j':
                    case 'k':
                    case 'l':
                        Cvl = 5;
                        break;
                    case '6':
                    case 'M':
                    case 'N':
                    case 'O':
                    case 'm':
                    case 'n':
                    case 'o':
                        Cvl = 6;
                        break;
                    case '7':
                    case 'P':
                    case 'Q':
                    case 'R':
                    case 'S':
                    case 'p':
                    case 'q':
                    case 'r':
                    case 's':
                        Cvl = 7;
                        break;
                    case '8':
                    case 'T':
                    case 'U':
                    case 'V':
                    case 't':
                    case 'u':
                    case 'v':
                        Cvl = 8;
                        break;
                    case '9':
                    case 'W':
                    case 'X':
                    case 'Y':
                    case 'Z':
                    case 'w':
                    case 'x':
                    case 'y':
                    case 'z':
                        Cvl = 9;
                        break;
                    // Unlike File_AdminConvert, '0' and its group give 0 here, the same as an
                    // unmapped character, so every output byte is 0 to 9.
                    case '0':
                    case ':':
                    case ';':
                    case '_':
                        Cvl = 0;
                        break;
                    default:
                        Cvl = 0;
                        break;
                }
                // Input position j lands at output position j, so the identifier keeps its
                // character order.
                NewIdent[j] = Cvl;
            }
            return NewIdent;
        }


        /// <summary>
        /// Reduces the weekday flags of UserIntervals[j] to one code: 10, 9 or 8 for the three
        /// combined patterns tested first, otherwise 1 to 7 for the first set day from Monday to
        /// Sunday, or 0 when no day is set. Example: Tuesday and Thursday give 2; Monday, Friday
        /// and Saturday without Sunday miss the 8 test and give 1.
        /// </summary>
        private static byte GetUserIntervalDayType(ICommonProgrammingData ltimData, byte j)
        {
            byte dytype = 0;
            // Both loops only repeat the same evaluation of interval j, so the result depends on
            // that interval alone. When j is above 23 the inner loop never runs and the method
            // returns 0, which makes the caller write an all-zero record.
            for (byte i = j; i <= j; i++)
            {
                for (byte n = j; n <= 23; n++)
                {
                    // Order matters: the combined tests must come before the single-day tests, or
                    // every pattern that includes Monday would stop at 1.
                    if (ltimData.UserIntervals[j].DaysRange.Monday == true && ltimData.UserIntervals[j].DaysRange.Sunday == true)
                    {
                        dytype = 10;
                    }
                    else
                    {
                        if (ltimData.UserIntervals[j].DaysRange.Monday == false && ltimData.UserIntervals[j].DaysRange.Saturday == true && ltimData.UserIntervals[j].DaysRange.Sunday == true)
                        {
                            dytype = 9;
                        }
                        else
                        {
                            if (ltimData.UserIntervals[j].DaysRange.Monday == true && ltimData.UserIntervals[j].DaysRange.Friday == true && ltimData.UserIntervals[j].DaysRange.Saturday == false)
                            {
                                dytype = 8;
                            }
                            else
                            {
                                if (ltimData.UserIntervals[j].DaysRange.Monday)
                                {
                                    dytype = 1;
                                }
                                else
                                {
                                    if (ltimData.UserIntervals[j].DaysRange.Tuesday)
                                    {
                                        dytype = 2;
                                    }
                                    else
                                    {
                                        if (ltimData.UserIntervals[j].DaysRange.Wednesday)
                                        {
                                            dytype = 3;
                                        }
                                        else
                                        {
                                            if (ltimData.UserIntervals[j].DaysRange.Thursday)
                                            {
                                                dytype = 4;
                                            }
                                            else
                                            {
                                                if (ltimData.UserIntervals[j].DaysRange.Friday)
                                                {
                                                    dytype = 5;
                                                }
                                                else
                                                {
                                                    if (ltimData.UserIntervals[j].DaysRange.Saturday)
                                                    {
                                                        dytype = 6;
                                                    }
                                                    else
                                                    {
                                                        if (ltimData.UserIntervals[j].DaysRange.Sunday)
                                                        {
                                                            dytype = 7;
                                                        }
                                                        else
                                                        {
                                                            dytype = 0;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dytype;
        }


        /// <summary>
        /// Writes one five-byte record per user interval: day code, start hour, start minute, end
        /// hour, end minute. Record i starts at byte 5*i. Only the first 120 bytes, which is 24
        /// records, are copied to UsTimStr. Returns false when the list is null or empty, but
        /// UsTimStr still receives 120 zero bytes.
        /// </summary>
        public bool File_UserTimerAdjust(ICommonProgrammingData TimerData, ref byte[] UsTimStr)
        {
            bool ret = false;
            byte j = 0;
            byte ptyp = 0;
            // The buffer holds 130 bytes, but only 120 are cleared and copied; records from index
            // 24 onward get day code 0 from the helper and are written as zeros beyond the copied
            // range.
            byte[] Strtm = new byte[130];
            j = 0;
            Array.Clear(Strtm, 0, 120);
            if (TimerData.UserIntervals != null && TimerData.UserIntervals.Count > 0)
            {
                ret = true;


                // The loop counter is a byte and is passed as the index to GetUserIntervalDayType,
                // which reads UserIntervals[i] itself rather than receiving the interval.
                for (byte i = 0; i < TimerData.UserIntervals.Count; i++)
                {
                    ptyp = GetUserIntervalDayType(TimerData, i);
                    // An interval with no recognised days is blanked to five zeros rather than
                    // skipped, so every later record stays at its fixed 5*i offset. Example:
                    // interval 2, Monday to Friday 08:00 to 17:30, gives bytes 10 to 14 = 8, 8, 0,
                    // 17, 30.
                    if (ptyp != 0)
                    {
                        Strtm[j++] = ptyp;
                        Strtm[j++] = (byte)TimerData.UserIntervals[i].StartDateTime.Hour;
                        Strtm[j++] = (byte)TimerData.UserIntervals[i].StartDateTime.Minute;
                        Strtm[j++] = (byte)TimerData.UserIntervals[i].EndDateTime.Hour;
                        Strtm[j++] = (byte)TimerData.UserIntervals[i].EndDateTime.Minute;

                    }
                    else
                    {
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                    }
                }
            }
            // Copies into the caller's existing array, which must hold at least 120 bytes.
            Array.Copy(Strtm, UsTimStr, 120);
            return ret;

        }
        /// <summary>
        /// Same day-code rules as GetUserIntervalDayType, applied to PermanentTimer.Intervals[j];
        /// because the inner loop runs only while n &lt; 16, any j of 16 or more returns 0.
        /// </summary>
        private byte GetPermanentIntervalDayType(ILock ltimData, byte j)
        {
            byte dytype = 0;
            for (byte i = j; i <= j; i++)
            {
                for (byte n = j; n < 16; n++)
                {
                    if (ltimData.PermanentTimer.Intervals[j].DaysRange.Monday == true && ltimData.PermanentTimer.Intervals[j].DaysRange.Sunday == true)
                    {
                        dytype = 10;
                    }
                    else
                    {
                        if (ltimData.PermanentTimer.Intervals[j].DaysRange.Monday == false && ltimData.PermanentTimer.Intervals[j].DaysRange.Saturday == true && ltimData.PermanentTimer.Intervals[j].DaysRange.Sunday == true)
                        {
                            dytype = 9;
                        }
                        else
                        {
                            if (ltimData.PermanentTimer.Intervals[j].DaysRange.Monday == true && ltimData.PermanentTimer.Intervals[j].DaysRange.Friday == true && ltimData.PermanentTimer.Intervals[j].DaysRange.Saturday == false)
                            {
                                dytype = 8;
                            }
                            else
                            {
                                if (ltimData.PermanentTimer.Intervals[j].DaysRange.Monday)
                                {
                                    dytype = 1;
                                }
                                else
                                {
                                    if (ltimData.PermanentTimer.Intervals[j].DaysRange.Tuesday)
                                    {
                                        dytype = 2;
                                    }
                                    else
                                    {
                                        if (ltimData.PermanentTimer.Intervals[j].DaysRange.Wednesday)
                                        {
                                            dytype = 3;
                                        }
                                        else
                                        {
                                            if (ltimData.PermanentTimer.Intervals[j].DaysRange.Thursday)
                                            {
                                                dytype = 4;
                                            }
                                            else
                                            {
                                                if (ltimData.PermanentTimer.Intervals[j].DaysRange.Friday)
                                                {
                                                    dytype = 5;
                                                }
                                                else
                                                {
                                                    if (ltimData.PermanentTimer.Intervals[j].DaysRange.Saturday)
                                                    {
                                                        dytype = 6;
                                                    }
                                                    else
                                                    {
                                                        if (ltimData.PermanentTimer.Intervals[j].DaysRange.Sunday)
                                                        {
                                                            dytype = 7;
                                                        }
                                                        else
                                                        {
                                                            dytype = 0;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dytype;
        }


        /// <summary>
        /// Builds the permanent timer block the same way as File_UserTimerAdjust, with five-byte
        /// records in interval order, but only 80 bytes (16 records) reach PeTimStr. When
        /// PermanentTimer is null or has no intervals it returns false and copies 80 zeros.
        /// </summary>
        public bool File_PermTimerAdjust(ILock TimerData, ref byte[] PeTimStr)
        {
            bool ret = false;
            byte j = 0;
            byte ptyp = 0;
            // Bytes 80 to 89 are a spare area; records from index 16 on are zero-filled there and
            // not copied.
            byte[] Strtm = new byte[90];
            j = 0;
            Array.Clear(Strtm, 0, 80);
            if (TimerData.PermanentTimer != null && TimerData.PermanentTimer.Intervals.Count > 0)
            {
                ret = true;


                for (byte i = 0; i < TimerData.PermanentTimer.Intervals.Count; i++)
                {
                    // Each record's position is fixed at 5*i, so a zero day code still uses up its
                    // five bytes.
                    ptyp = GetPermanentIntervalDayType(TimerData, i);
                    if (ptyp != 0)
                    {
                        Strtm[j++] = ptyp;
                        Strtm[j++] = (byte)TimerData.PermanentTimer.Intervals[i].StartDateTime.Hour;
                        Strtm[j++] = (byte)TimerData.PermanentTimer.Intervals[i].StartDateTime.Minute;
                        Strtm[j++] = (byte)TimerData.PermanentTimer.Intervals[i].EndDateTime.Hour;
                        Strtm[j++] = (byte)TimerData.PermanentTimer.Intervals[i].EndDateTime.Minute;

                    }
                    else
                    {
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                    }
                }
            }
            // PeTimStr must have room for at least 80 bytes.
            Array.Copy(Strtm, PeTimStr, 80);
            return ret;

        }


        /// <summary>
        /// Same day-code rules applied to ALROLIOControlTimer.Intervals[j]; the inner loop bound of
        /// 8 makes any j of 8 or more return 0.
        /// </summary>
        private byte GetControlIntervalDayType(ILock ltimData, byte j)
        {
            byte dytype = 0;
            for (byte i = j; i <= j; i++)
            {
                for (byte n = j; n < 8; n++)
                {
                    if (ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Monday == true && ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Sunday == true)
                    {
                        dytype = 10;
                    }
                    else
                    {
                        if (ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Monday == false && ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Saturday == true && ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Sunday == true)
                        {
                            dytype = 9;
                        }
                        else
                        {
                            if (ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Monday == true && ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Friday == true && ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Saturday == false)
                            {
                                dytype = 8;
                            }
                            else
                            {
                                if (ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Monday)
                                {
                                    dytype = 1;
                                }
                                else
                                {
                                    if (ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Tuesday)
                                    {
                                        dytype = 2;
                                    }
                                    else
                                    {
                                        if (ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Wednesday)
                                        {
                                            dytype = 3;
                                        }
                                        else
                                        {
                                            if (ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Thursday)
                                            {
                                                dytype = 4;
                                            }
                                            else
                                            {
                                                if (ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Friday)
                                                {
                                                    dytype = 5;
                                                }
                                                else
                                                {
                                                    if (ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Saturday)
                                                    {
                                                        dytype = 6;
                                                    }
                                                    else
                                                    {
                                                        if (ltimData.ALROLIOControlTimer.Intervals[j].DaysRange.Sunday)
                                                        {
                                                            dytype = 7;
                                                        }
                                                        else
                                                        {
                                                            dytype = 0;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dytype;
        }


        /// <summary>
        /// Writes up to eight five-byte control timer records into CntTimStr (40 bytes) and returns
        /// in CntrlTimSel a bitmask with bit i set for each non-null interval i. A present interval
        /// sets its bit even when its day code is 0. Example: interval 0 present, interval 1 null,
        /// interval 2 present gives records 0 and 2 filled, record 1 zeroed, and CntrlTimSel =
        /// 0b101 = 5.
        /// </summary>
        public bool File_CntrlTimerAdjust(ILock TimerData, ref byte[] CntTimStr, ref byte CntrlTimSel)
        {

            bool ret = false;

            byte j = 0;
            byte tmelct = 0;
            byte pckwd = 0;
            byte ptyp = 0;
            // 50 bytes leave room for ten records, but only the first 40 bytes are copied out.
            byte[] Strtm = new byte[50];
            j = 0;
            tmelct = 0;
            pckwd = 0;

            // The whole buffer is cleared, so every slot without an interval ends up as zeros.
            Array.Clear(Strtm, 0, Strtm.Length);
            if (TimerData.ALROLIOControlTimer != null && TimerData.ALROLIOControlTimer.Intervals.Count > 0)
            {
                ret = true;

                for (byte i = 0; i < TimerData.ALROLIOControlTimer.Intervals.Count; i++)
                {
                    // Unlike the user and permanent timers, null entries are handled here, and
                    // they leave their bit in the mask clear.
                    if (TimerData.ALROLIOControlTimer.Intervals[i] != null)
                    {
                        ptyp = GetControlIntervalDayType(TimerData, i);
                        if (ptyp != 0)
                        {
                            Strtm[j++] = ptyp;
                            Strtm[j++] = (byte)TimerData.ALROLIOControlTimer.Intervals[i].StartDateTime.Hour;
                            Strtm[j++] = (byte)TimerData.ALROLIOControlTimer.Intervals[i].StartDateTime.Minute;
                            Strtm[j++] = (byte)TimerData.ALROLIOControlTimer.Intervals[i].EndDateTime.Hour;
                            Strtm[j++] = (byte)TimerData.ALROLIOControlTimer.Intervals[i].EndDateTime.Minute;


                        }
                        else
                        {
                            Strtm[j++] = (byte)0;
                            Strtm[j++] = (byte)0;
                            Strtm[j++] = (byte)0;
                            Strtm[j++] = (byte)0;
                            Strtm[j++] = (byte)0;
                        }
                        // The shift runs as an int and is stored back into a byte, so for i of 8
                        // or more the bit falls outside the byte, tmelct becomes 0, and nothing is
                        // added to the mask.
                        tmelct = 1;
                        tmelct <<= i;
                        pckwd |= tmelct;
                    }
                    else
                    {
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                        Strtm[j++] = (byte)0;
                    }
                }
            }
            // CntrlTimSel is set even when the timer is null or empty, in which case it becomes 0
            // and CntTimStr gets 40 zeros.
            Array.Copy(Strtm, CntTimStr, 40);
            CntrlTimSel = pckwd;
            return ret;
        }
        /// <summary>
        /// Writes each one-time vacation as start day, start month, start year minus 2000, then the
        /// same three values for the day after DateEnd. Example: 24 Dec 2023 to 31 Dec 2023 gives
        /// 24, 12, 23, 1, 1, 24. Only 126 bytes, which is 21 six-byte records, are copied to
        /// OneTmVacStr. Returns false for an empty list, but zeros are still copied.
        /// </summary>
        public bool File_OneTimVacatAdjust(ICommonProgrammingData OtmVac, ref byte[] OneTmVacStr)

        {

            bool ret = false;
            byte j = 0;
            byte[] StrWk = new byte[130];
            // The two outer loops run only once each; the inner for below reuses i, so when it
            // finishes i is at least 1 and the enclosing loop ends.
            for (byte k = 0; k < 1; k++)
            {
                for (byte i = 0; i < 1; i++)
                {
                    j = 0;
                    Array.Clear(StrWk, 0, StrWk.Length);
                    if (OtmVac.OneTimeVacations.Count > 0)
                    {
                        ret = true;


                        for (i = 0; i < OtmVac.OneTimeVacations.Count; i++)
                        {
                            StrWk[j++] = (byte)OtmVac.OneTimeVacations[i].DateStart.Day;
                            StrWk[j++] = (byte)OtmVac.OneTimeVacations[i].DateStart.Month;
                            // The year byte is written only for years after 2000; for an earlier
                            // year the record loses that byte and every later record moves up by
                            // one.
                            if (OtmVac.OneTimeVacations[i].DateStart.Year > 2000)
                                StrWk[j++] = (byte)(OtmVac.OneTimeVacations[i].DateStart.Year - 2000);

                            // Rebuilding from year, month and day drops any time of day. AddDays
                            // then rolls over months and years, so an end of 31 Dec becomes 1 Jan
                            // of the next year, as the worked example shows.
                            System.DateTime p = new DateTime(OtmVac.OneTimeVacations[i].DateEnd.Year, OtmVac.OneTimeVacations[i].DateEnd.Month, OtmVac.OneTimeVacations[i].DateEnd.Day);
                            p = p.AddDays(1);
                            StrWk[j++] = (byte)p.Day;
                            StrWk[j++] = (byte)p.Month;
                            if (p.Year > 2000)
                                StrWk[j++] = (byte)(p.Year - 2000);

                        }
                    }

                }
                // OneTmVacStr must hold at least 126 bytes; bytes 126 to 129 of the scratch buffer
                // are never copied.
                Array.Copy(StrWk, OneTmVacStr, 126);
            }
            return ret;

        }
        /// <summary>
        /// Writes each permanent vacation as start day, start month, 99, then the day and month
        /// after DateEnd and 99 again, so every record is exactly six bytes and the real years are
        /// not stored. Example: 1 Aug to 15 Aug gives 1, 8, 99, 16, 8, 99. As with one-time
        /// vacations, only 126 bytes (21 records) are copied to PermVacStr.
        /// </summary>
        public bool File_PermVacatAdjust(ICommonProgrammingData PermVac, ref byte[] PermVacStr)

        {

            bool ret = false;
            byte j = 0;
            byte[] StrWk = new byte[130];
            // Single-pass loops as in File_OneTimVacatAdjust; the inner for reuses i as its
            // counter.
            for (byte k = 0; k < 1; k++)
            {
                for (byte i = 0; i < 1; i++)
                {
                    j = 0;
                    Array.Clear(StrWk, 0, StrWk.Length);
                    if (PermVac.PermanentVacations.Count > 0)
                    {
                        ret = true;


                        for (i = 0; i < PermVac.PermanentVacations.Count; i++)
                        {
                            StrWk[j++] = (byte)PermVac.PermanentVacations[i].DateStart.Day;
                            StrWk[j++] = (byte)PermVac.PermanentVacations[i].DateStart.Month;
                            StrWk[j++] = 99;

                            // The end year is used only to compute the next day correctly, for
                            // example across month ends and 29 February in leap years; it is not
                            // written out.
                            System.DateTime p = new DateTime(PermVac.PermanentVacations[i].DateEnd.Year, PermVac.PermanentVacations[i].DateEnd.Month, PermVac.PermanentVacations[i].DateEnd.Day);
                            p = p.AddDays(1);
                            StrWk[j++] = (byte)p.Day;
                            StrWk[j++] = (byte)p.Month;
                            StrWk[j++] = 99;

                        }
                    }

                }
                // The whole buffer was cleared first, so any trailing records past the vacation
                // count are zeros.
                Array.Copy(StrWk, PermVacStr, 126);
            }
            return ret;

        }
        /// <summary>
        /// Writes three bytes: a random-function flag (1 or 0), then the cycle time in total
        /// seconds as a 16-bit value, high byte first. For a unit that is not a Control type the
        /// three bytes are zeros. The method returns true in both cases.
        /// </summary>
        public bool File_CntrlSetupValue(ILock Cntrl, ref byte[] CntrlValue)
        {

            bool ret = false;
            UInt16 w = 0;
            byte[] snh = new byte[3];

            // Both loops run exactly once; the result depends only on Cntrl.Type.
            for (byte i = 0; i < 1; i++)
            {
                for (byte j = 0; j < 1; j++)
                {
                    if (Cntrl.Type == UnitType.Control)
                    {
                        if (Cntrl.CycleTime_UseRandomFunction)
                        {
                            snh[0] = (byte)1;
                        }
                        else
                        {
                            snh[0] = (byte)0;
                        }
                        // Each part is added only when it is positive, so zero or negative parts
                        // contribute nothing. The total fits in 16 bits only up to 18 h 12 min 15
                        // s, which is 65535 seconds.
                        if (Cntrl.CycleTime_ValueStd > 0)
                        {
                            w = (UInt16)(Cntrl.CycleTime_ValueStd * 3600);
                        }
                        if (Cntrl.CycleTime_ValueMin > 0)
                        {
                            w += (UInt16)(Cntrl.CycleTime_ValueMin * 60);
                        }
                        if (Cntrl.CycleTime_ValueSec > 0)
                        {
                            w += (UInt16)Cntrl.CycleTime_ValueSec;
                        }
                        // Big-endian split. Example: 1 h 30 min 15 s is 3600 + 1800 + 15 = 5415 =
                        // 0x1527, so snh[1] = 0x15 (21) and snh[2] = 0x27 (39).
                        snh[2] = (byte)w;
                        snh[1] = (byte)(w >>= 8);


                        // CntrlValue must hold at least three bytes; only those three are
                        // overwritten.
                        Array.Copy(snh, CntrlValue, snh.Length);
                        ret = true;
                    }
                    else
                    {
                        // snh is newly allocated and already zero, so after clearing, a
                        // non-Control unit always gets three zero bytes.
                        Array.Clear(snh, 0, snh.Length);

                        Array.Copy(snh, CntrlValue, snh.Length);
                        ret = true;
                    }
                }

            }

            return ret;
        }
    }
}
