/*
 * Builds one user's lock programming data and the summary tables for a whole lock. A UserDataSet
 * instance holds one user's name, packed keypad code, e-key or RFID bytes, right code, timer
 * bitmask and two fingerprint slots. UserDataPrepare reads an entry of a lock's Users and
 * UserDeltaPrepare reads an entry of a delta's AddedUsers. Both run the same steps, overwrite
 * these properties and return a Template that carries its own copies of the fingerprint bytes,
 * while the caller's ref counters TmpCnt and HtlKeyUser carry state from one call to the next.
 * AnzTempPack turns a template's length header into a count of 32-byte packets. NetwDataCheck
 * counts users and packets for the whole lock and encodes timers and holidays into fixed 128-byte
 * tables.
 */
using System;

using System.Linq;


using ALROLIO.HW.Interfaces;
using ALROLIO.Versioning;


namespace ALROLIO.HW.LockProgramming
{
    public class UserDataSet
    {

        /// <summary>
        /// NetwDataCheck divides the summed Biocode1 lengths by this value and rounds up to get
        /// GesAnzPackTemplates, so it is the number of template bytes counted per packet.
        /// </summary>
        const UInt16 GesLaengTemplate_Maximum = 1056;
        const UInt16 GesAnzPackvorh_Maximum = 19;

        #region public Attributes (6) 

        /// <summary>
        /// Allocated with 17 chars, but both prepare methods replace the array with the nickname's
        /// own chars, at most 8 of them, so after a call its length follows the nickname.
        /// </summary>
        private char[] userName = new char[17];
        /// <summary>
        /// Replaced with the nickname plus a slot suffix, such as "Anna.FP_007.", only for users
        /// whose relation type is not Code; for Code users it keeps whatever it held before.
        /// </summary>
        private char[] userName_FP = new char[17];
        /// <summary>
        /// When the user has an opening code, the prepare methods replace this array with the
        /// 6-byte result of AdminConvert. Otherwise they write 238 into bytes 0 to 4 of the
        /// existing array and leave byte 5 as it is.
        /// </summary>
        private byte[] userCode = new byte[6];
        private bool eKey = false;
        /// <summary>
        /// The prepare methods copy only 4 serial bytes into this array and 16 key bytes into
        /// eKeyKy. Both arrays are written only when the user has an e-key code, so the last byte
        /// of each stays untouched.
        /// </summary>
        private byte[] eKeySN = new byte[5];
        private byte[] eKeyKy = new byte[17];
        /// <summary>
        /// Copied from TransponderType only in the RFID branch; eKey and userRfid are set so that
        /// at most one of them is true after a prepare call.
        /// </summary>
        private byte rfidTyp = 0;
        private bool userRfid = false;
        /// <summary>
        /// Receives 10 bytes of TransponderSerialNumber, and rfidKy receives 16 bytes of
        /// TransponderCode. Both are written only when the user has no e-key code but does have a
        /// transponder code.
        /// </summary>
        private byte[] rfidSN = new byte[11];
        private byte[] rfidKy = new byte[17];
        /// <summary>
        /// Device right code mapped from the user's Right value in the prepare methods, for example
        /// Right 2 becomes 6 and any value outside 0 to 5 becomes 12.
        /// </summary>
        private byte userRight = 0;
        /// <summary>
        /// Bitmask of assigned user timer intervals. Byte 2 holds interval indices 0 to 7, byte 1
        /// holds 8 to 15 and byte 0 holds 16 to 23. Byte 3 is never written by the prepare methods.
        /// </summary>
        private byte[] userTimeAssignment = new byte[4];
        /// <summary>
        /// The prepare methods fill entries 0 to 27 from bytes 70 to 97 of Biocode1; entries 28 and
        /// 29 keep their earlier values.
        /// </summary>
        private byte[] payload1 = new byte[30];
        private byte[] template1 = new byte[500];
        /// <summary>
        /// Set to true when the user's SlotNr1 is above 0. It tells which of slotnr1 and payload1
        /// were written for the latest user, because those arrays are only written on that branch.
        /// </summary>
        bool flFS1 = false;
        bool flFS1prem = false;
        /// <summary>
        /// Slot number in little-endian order: byte 0 is the low byte and byte 1 the high byte, and
        /// byte 2 is never written here. Slot 300, for example, is stored as 44, 1.
        /// </summary>
        byte[] slotnr1 = new byte[3];
        /// <summary>
        /// Second fingerprint slot, filled from Biocode2 and SlotNr2 exactly as payload1 and
        /// slotnr1 are filled from the first finger.
        /// </summary>
        private byte[] payload2 = new byte[30];
        private byte[] template2 = new byte[500];
        bool flFS2 = false;
        bool flFS2prem = false;
        byte[] slotnr2 = new byte[3];

        /// <summary>
        /// The public properties below hand out the backing arrays themselves, so a caller writing
        /// into an array changes this instance's data.
        /// </summary>
        public char[] UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        public char[] UserName_FP
        {
            get { return userName_FP; }
            set { userName_FP = value; }
        }
        public byte[] UserCode
        {
            get { return userCode; }
            set { userCode = value; }
        }
        public bool EKey
        {
            get { return eKey; }
            set { eKey = value; }
        }
        public byte[] EkeySN
        {
            get { return eKeySN; }
            set { eKeySN = value; }
        }
        public byte[] EkeyKy
        {
            get { return eKeyKy; }
            set { eKeyKy = value; }
        }
        public byte RfidTyp
        {
            get { return rfidTyp; }
            set { rfidTyp = value; }
        }
        public bool Rfid
        {
            get { return userRfid; }
            set { userRfid = value; }
        }
        public byte[] RfidSN
        {
            get { return rfidSN; }
            set { rfidSN = value; }
        }
        public byte[] RfidKy
        {
            get { return rfidKy; }
            set { rfidKy = value; }
        }

        public byte UserRight
        {
            get { return userRight; }
            set { userRight = value; }
        }


        public byte[] Payload1
        {
            get { return payload1; }
            set { payload1 = value; }
        }
        public byte[] Template1
        {
            get { return template1; }
            set { template1 = value; }
        }
        public bool FingerS1
        {
            get { return flFS1; }
            set { flFS1 = value; }
        }
        public bool FsPremium1
        {
            get { return flFS1prem; }
            set { flFS1prem = value; }
        }

        public byte[] SlotNr1
        {
            get { return slotnr1; }
            set { slotnr1 = value; }
        }
        public byte[] Payload2
        {
            get { return payload2; }
            set { payload2 = value; }
        }
        public byte[] Template2
        {
            get { return template2; }
            set { template2 = value; }
        }
        public bool FingerS2
        {
            get { return flFS2; }
            set { flFS2 = value; }
        }

        public bool FsPremium2
        {
            get { return flFS2prem; }
            set { flFS2prem = value; }
        }

        public byte[] SlotNr2
        {
            get { return slotnr2; }
            set { slotnr2 = value; }
        }
        public byte[] UserTimerAssignment
        {
            get { return userTimeAssignment; }
            set { userTimeAssignment = value; }
        }

        #endregion Public Attributes
        #region Private Attributes (6) 

        /// <summary>
        /// Relation of the user to the lock, copied from the user entry at the start of each
        /// prepare call.
        /// </summary>
        UserToLockRelationType userTyp;

        #region Public Accessors (1) 

        public UserToLockRelationType UserTyp
        {
            get { return userTyp; }
            set { userTyp = value; }
        }

        #endregion Public Accessors 

        #endregion Private Attributes 

        #region Constructors (1) 

        /// <summary>
        /// Starts as a code-only user with no e-key, no RFID, no first finger and right 0. The
        /// remaining flags keep their field defaults of false.
        /// </summary>
        public UserDataSet()
        {

            UserTyp = UserToLockRelationType.Code;
            EKey = false;
            Rfid = false;
            FingerS1 = false;
            UserRight = 0;

        }

        #endregion Constructors 

        #region Public Methods (2) 
        /// <summary>
        /// Umwandlung Zahleneingabe in HEX 
        /// </summary>
        public byte[] AdminConvert(Char[] AdmCode)
        {
            // Each pair of input characters packs into one byte: the first character gives the
            // high nibble and the second gives the low nibble. Byte 5 is never written, so it
            // stays 0.
            byte[] Code = new byte[6];

            for (int j = 0; j < AdmCode.Length; j++)
            {
                byte x = 0;

                // Letters map to digits as on a phone keypad. '0', ':', ';' and '_' give 10, while
                // '+', ',', '-', '.' and '1' give 1. Any other character leaves x at 0, so it
                // contributes nothing to the packed byte.
                switch (AdmCode[j])
                {
                    case '+':
                    case ',':
                    case '-':
                    case '.':
                    case '1': x = 1; break;
                    case '2':
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'a':
                    case 'b':
                    case 'c': x = 2; break;
                    case '3':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'd':
                    case 'e':
                    case 'f': x = 3; break;
                    case '4':
                    case 'G':
                    case 'H':
                    case 'I':
                    case 'g':
                    case 'h':
                    case 'i': x = 4; break;
                    case '5':
                    case 'J':
                    case 'K':
                    case 'L':
                    case 'j':
                    case 'k':
                    case 'l': x = 5; break;
                    case '6':
                    case 'M':
                    case 'N':
                    case 'O':
                    case 'm':
                    case 'n':
                    case 'o': x = 6; break;
                    case '7':
                    case 'P':
                    case 'Q':
                    case 'R':
                    case 'S':
                    case 'p':
                    case 'q':
                    case 'r':
                    case 's': x = 7; break;
                    case '8':
                    case 'T':
                    case 'U':
                    case 'V':
                    case 't':
                    case 'u':
                    case 'v': x = 8; break;
                    case '9':
                    case 'W':
                    case 'X':
                    case 'Y':
                    case 'Z':
                    case 'w':
                    case 'x':
                    case 'y':
                    case 'z': x = 9; break;
                    case '0':
                    case ':':
                    case ';':
                    case '_': x = 10; break;
                }

                // Only positions 0 to 5 are packed, so characters beyond the sixth are read but
                // ignored. With an odd length the last byte holds only a high nibble. Example:
                // "1205" gives 0x12, then 0x0A from '0' (10) as high nibble plus 5, that is 0xA5.
                switch (j)
                {
                    // x is at most 10, so x * 16 is at most 160 and always fits in a byte.
                    case 0: Code[0] = Convert.ToByte(x * 16); break;

                    case 1: Code[0] += x; break;


                    case 2: Code[1] = Convert.ToByte(x * 16); break;

                    case 3: Code[1] += x; break;

                    case 4: Code[2] = Convert.ToByte(x * 16); break;

                    case 5: Code[2] += x; break;
                }

            }

            // Bytes 3 and 4 always get 238, the same value the prepare methods write when a user
            // has no opening code.
            Code[3] = 238;
            Code[4] = 238;

            return Code;

        }
        /// <summary>
        /// Returns the first i characters, or the whole string when i is larger than its length. An
        /// i equal to the length also returns the whole string.
        /// </summary>
        private static string CutString(string s, int i)
        {
            return (i <= s.Length) ? s.Substring(0, i) : s;
        }
        /// <summary>
        /// Fills this instance from lockToProgram.Users[EntNmb] and returns a Template. The
        /// template is numbered and filled only when the user has a fingerprint slot and a relation
        /// type whose numeric value is not 0; otherwise a default Template comes back and TmpCnt is
        /// unchanged. EntNmb must be a valid index into Users.
        /// </summary>
        public Template UserDataPrepare(ILock lockToProgram, ICommonProgrammingData TimerData, UInt16 EntNmb, ref UInt16 TmpCnt, ref Boolean HtlKeyUser, AppVersion version)
        {
            Template FPTemplate1 = new Template();

            // These two arrays are only used for their lengths, which size the fingerprint copies
            // below to the full Biocode lengths.
            Byte[] fingerStream1 = new byte[lockToProgram.Users[EntNmb].Item1.Biocode1.Count];
            Byte[] fingerStream2 = new byte[lockToProgram.Users[EntNmb].Item1.Biocode2.Count];

            Byte[] fingerTemp1 = new byte[fingerStream1.Length];
            // These locals become the template's own arrays. Copying into them keeps the template
            // independent of Payload1, Payload2, SlotNr1 and SlotNr2, which the next prepare call
            // overwrites.
            Byte[] fingerPayload1 = new byte[Payload1.Length];
            Boolean ispremium1 = false;
            Byte[] sltnr1 = new byte[3];

            Byte[] fingerTemp2 = new byte[fingerStream2.Length];
            Byte[] fingerPayload2 = new byte[Payload2.Length];
            Boolean ispremium2 = false;
            Byte[] sltnr2 = new byte[3];


            string nickname;

            UserTyp = lockToProgram.Users[EntNmb].Item2.ToRelationType(); // Typ des Benutzers

            // For the HTL version, the first user whose last name equals the lock name, whose
            // Right is 0 and whose first name is "Htl" gets a fixed name. Setting the caller's
            // HtlKeyUser flag stops any later call from assigning that name again.
            if (version == AppVersion.HTL)
            {
                if ((lockToProgram.Name == lockToProgram.Users[EntNmb].Item1.LastName) && (lockToProgram.Users[EntNmb].Item1.Right == 0) && (lockToProgram.Users[EntNmb].Item1.FirstName == "Htl") && (HtlKeyUser == false))
                {
                    // Builds the name from "Htl", a character with code 0 and "Key", so the name
                    // holds an embedded zero character.
                    nickname = "Htl" + Convert.ToChar(0) + "Key";
                    HtlKeyUser = true;
                }
                else
                {
                    // Nicknames are cut to 8 characters. The else branch keeps a shorter nickname
                    // unchanged, since CutString with the full length returns the whole string.
                    if (lockToProgram.Users[EntNmb].Item1.NickName.Length > 8)
                    {
                        nickname = CutString(lockToProgram.Users[EntNmb].Item1.NickName, 8);
                    }
                    else
                    {
                        nickname = CutString(lockToProgram.Users[EntNmb].Item1.NickName, lockToProgram.Users[EntNmb].Item1.NickName.Length);
                    }
                }
            }
            else
            {
                if (lockToProgram.Users[EntNmb].Item1.NickName.Length > 8)
                {
                    nickname = CutString(lockToProgram.Users[EntNmb].Item1.NickName, 8);
                }
                else
                {
                    nickname = CutString(lockToProgram.Users[EntNmb].Item1.NickName, lockToProgram.Users[EntNmb].Item1.NickName.Length);
                }
            }
            // Replaces the UserName array, so its length becomes the nickname length rather than
            // the 17 allocated at construction.
            UserName = nickname.ToCharArray();
            string addname;
            // The suffix always uses SlotNr1, even when only the second finger is set. Slots below
            // 1000 are padded to three digits, so 7 gives ".FP_007." and 45 gives ".FP_045.".
            if (lockToProgram.Users[EntNmb].Item2.ToRelationType() != UserToLockRelationType.Code)
            {
                // The slot number is cast to UInt16 before formatting, so only values in that
                // range appear in the suffix.
                UInt16 slotnr = (UInt16)lockToProgram.Users[EntNmb].Item1.SlotNr1;
                if (slotnr < 10)
                {
                    addname = ".FP_00" + Convert.ToString(slotnr) + ".";
                }
                else if (slotnr < 100)
                {
                    addname = ".FP_0" + Convert.ToString(slotnr) + ".";
                }
                else if (slotnr < 1000)
                {
                    addname = ".FP_" + Convert.ToString(slotnr) + ".";
                }
                else
                {
                    // Slots of 1000 or more use a different tag with no padding, for example 1234
                    // gives ".FPprem1234.".
                    addname = ".FPprem" + Convert.ToString(slotnr) + ".";
                }
                nickname += addname;
                UserName_FP = nickname.ToCharArray();

            }
            //Benutzer Code 
            if ((lockToProgram.Users[EntNmb].Item1.OpeningCode != "") && (lockToProgram.Users[EntNmb].Item1.OpeningCode != null))
            {
                // The opening code is packed by AdminConvert, and only its first six characters
                // count. For example, "123456" becomes 0x12, 0x34, 0x56, 238, 238, 0.
                string s = lockToProgram.Users[EntNmb].Item1.OpeningCode;
                char[] letters;
                letters = new char[6];
                // ToArray replaces the 6-char array allocated just above, so letters has the
                // code's own length when it reaches AdminConvert.
                letters = s.ToArray();
                UserCode = AdminConvert(letters);
            }
            else
            {
                // Without a code, bytes 0 to 4 of the current UserCode array are set to 238 in
                // place and byte 5 keeps its earlier value.
                UserCode[0] = 238;
                UserCode[1] = 238;
                UserCode[2] = 238;
                UserCode[3] = 238;
                UserCode[4] = 238;
            }

            // Maps the stored Right value to the device right code. Unknown values fall to the
            // default and get the same code as case 1.
            int userright = lockToProgram.Users[EntNmb].Item1.Right;
            switch (userright)
            {
                //Standard-Benutzer 
                case 0:
                    UserRight = 0; break;
                //Superuser 
                case 1:
                    UserRight = 12; break;
                //Timer 
                case 2:
                    UserRight = 6; break;
                //Doorbell 
                case 3:
                    UserRight = 4; break;
                //SuperDuper 
                case 4:
                    UserRight = 13; break;
                //TimerAL 
                case 5:
                    UserRight = 10; break;

                default:
                    UserRight = 12;
                    break;
            }

            //Benutzer Zeitprogrammzuweisungen 

            Byte[] userTimeAssign;
            // Collected in a local and then copied into UserTimerAssignment, so the property array
            // keeps its identity and byte 3 is left alone.
            userTimeAssign = new byte[4];
            userTimeAssign[0] = 0;
            userTimeAssign[1] = 0;
            userTimeAssign[2] = 0;

            if (lockToProgram.Users[EntNmb].Item1.Timer != null)
            {
                Byte userZPassignment = 0;
                Byte[] usProgramm = new byte[24];
                // For each of the user's timer intervals, the loop searches the common
                // UserIntervals list for the first entry with equal start, end and day range. The
                // index of that entry is recorded. The do-while reads entry 0 before it checks the
                // count, and it stops at the first match, so each user interval adds at most one
                // index.
                for (int i = 0; i < lockToProgram.Users[EntNmb].Item1.Timer.Intervals.Count; i++)
                {
                    UInt16 j = 0;
                    Boolean equ = false;
                    do
                    {
                        // The casts to object make the day-range check a reference comparison.
                        // Only the same DaysRange instance matches, and an equal copy does not.
                        if ((lockToProgram.Users[EntNmb].Item1.Timer.Intervals[i].StartDateTime == TimerData.UserIntervals[j].StartDateTime)
                            && (lockToProgram.Users[EntNmb].Item1.Timer.Intervals[i].EndDateTime == TimerData.UserIntervals[j].EndDateTime)
                            && ((object)lockToProgram.Users[EntNmb].Item1.Timer.Intervals[i].DaysRange == (object)TimerData.UserIntervals[j].DaysRange))
                        {
                            // usProgramm has 24 slots and the index is stored as a byte, in line
                            // with the three bitmask bytes built below.
                            usProgramm[userZPassignment] = (Byte)j;
                            userZPassignment++;
                            equ = true;
                        }
                        j++;
                    } while (j < TimerData.UserIntervals.Count && equ == false);

                }

                if (userZPassignment > 0)
                {
                    // Each recorded index sets one bit. For example, index 3 sets 0x08 in byte 2,
                    // index 10 sets 0x04 in byte 1 and index 17 sets 0x02 in byte 0. Indices of 24
                    // or above set nothing.
                    for (byte i = 0; i < userZPassignment; i++)
                    {
                        if ((usProgramm[i] >= 0) && (usProgramm[i] < 8))
                        {
                            Byte hb = 1;
                            hb <<= usProgramm[i];
                            userTimeAssign[2] |= hb;
                        }
                        else if ((usProgramm[i] >= 8) && (usProgramm[i] < 16))
                        {
                            Byte hb = 1;
                            hb <<= (usProgramm[i] - 8);
                            userTimeAssign[1] |= hb;
                        }
                        else if ((usProgramm[i] >= 16) && (usProgramm[i] < 24))
                        {
                            Byte hb = 1;
                            hb <<= (usProgramm[i] - 16);
                            userTimeAssign[0] |= hb;
                        }
                    }
                }
                else
                {
                    userTimeAssign[0] = 0;
                    userTimeAssign[1] = 0;
                    userTimeAssign[2] = 0;
                }
            }
            else
            {
                userTimeAssign[0] = 0;
                userTimeAssign[1] = 0;
                userTimeAssign[2] = 0;

            }


            // Only bytes 0 to 2 are copied into the existing property array.
            UserTimerAssignment[0] = userTimeAssign[0];
            UserTimerAssignment[1] = userTimeAssign[1];
            UserTimerAssignment[2] = userTimeAssign[2];

            // An e-key takes priority over a transponder: when EKeyCode has entries, the RFID data
            // is ignored and Rfid is cleared. EKeySerialNumber must then hold at least 4 entries
            // and EKeyCode at least 16.
            if (lockToProgram.Users[EntNmb].Item1.EKeyCode.Count > 0)
            {
                EkeySN[0] = (Byte)lockToProgram.Users[EntNmb].Item1.EKeySerialNumber[0];
                EkeySN[1] = (Byte)lockToProgram.Users[EntNmb].Item1.EKeySerialNumber[1];
                EkeySN[2] = (Byte)lockToProgram.Users[EntNmb].Item1.EKeySerialNumber[2];
                EkeySN[3] = (Byte)lockToProgram.Users[EntNmb].Item1.EKeySerialNumber[3];

                // The loop reads indices 0 to 15, so exactly 16 key bytes are copied whatever the
                // length of EKeyCode.
                for (int i = 0; i <= 15; i++)
                {
                    EkeyKy[i] = (Byte)lockToProgram.Users[EntNmb].Item1.EKeyCode[i];
                }

                EKey = true;
                Rfid = false;

            }
            // RFID Transponder/Karten                           
            else if (lockToProgram.Users[EntNmb].Item1.TransponderCode.Count > 0)
            {
                // The RFID branch copies 10 serial bytes and 16 key bytes, so
                // TransponderSerialNumber must hold at least 10 entries and TransponderCode at
                // least 16.
                for (int i = 0; i < 10; i++)
                {
                    RfidSN[i] = (Byte)lockToProgram.Users[EntNmb].Item1.TransponderSerialNumber[i];
                }

                for (int i = 0; i <= 15; i++)
                {
                    RfidKy[i] = (Byte)lockToProgram.Users[EntNmb].Item1.TransponderCode[i];
                }

                RfidTyp = (Byte)lockToProgram.Users[EntNmb].Item1.TransponderType;
                EKey = false;
                Rfid = true;

            }
            else
            {
                EKey = false;
                Rfid = false;
            }


            // A first finger counts as present only when SlotNr1 is above 0. Slot 0 leaves the
            // finger-1 arrays of the template zero-filled and clears FingerS1.
            if (lockToProgram.Users[EntNmb].Item1.SlotNr1 > 0)
            {
                // Slots above 255 are split into low and high bytes. For example, 300 gives 300 &
                // 0xFF = 44 and 300 >> 8 = 1. Smaller slots fill byte 0 and clear byte 1.
                if (lockToProgram.Users[EntNmb].Item1.SlotNr1 > 255)
                {
                    UInt16 slt1 = (UInt16)lockToProgram.Users[EntNmb].Item1.SlotNr1;

                    SlotNr1[0] = Convert.ToByte(slt1 & 0x00ff);
                    SlotNr1[1] = Convert.ToByte((slt1 >>= 8) & 0x00ff);
                }
                else
                {
                    SlotNr1[0] = (Byte)lockToProgram.Users[EntNmb].Item1.SlotNr1;
                    SlotNr1[1] = 0;

                }

                // All three bytes are copied, so sltnr1[2] receives whatever SlotNr1[2] holds.
                Array.Copy(SlotNr1, sltnr1, 3);

                // A null premium flag counts as not premium.
                bool? prem1 = lockToProgram.Users[EntNmb].Item1.IsFsPremium1;
                if (prem1 == true)
                {
                    ispremium1 = true;
                }
                else
                {
                    ispremium1 = false;
                }

                // Payload erstellen
                for (int i = 0; i < 28; i++)
                {
                    // Bytes 70 to 97 of Biocode1 form the payload, so Biocode1 must hold at least
                    // 98 bytes when a slot is set.
                    Payload1[i] = lockToProgram.Users[EntNmb].Item1.Biocode1[70 + i];
                }
                // Copies the whole 30-byte Payload1, including its two trailing bytes that were
                // not written above.
                Array.Copy(Payload1, fingerPayload1, Payload1.Length);

                //Fingerdaten für Snap der Programmierdaten
                for (int i = 0; i < lockToProgram.Users[EntNmb].Item1.Biocode1.Count; i++)
                {
                    // The full Biocode1 is copied into fingerTemp1, whose length was taken from
                    // Biocode1 at the start.
                    fingerTemp1[i] = lockToProgram.Users[EntNmb].Item1.Biocode1[i];
                }
                FingerS1 = true;
            }
            else
            {
                FingerS1 = false;
            }



            //------------ Finger 2 --------------
            if (lockToProgram.Users[EntNmb].Item1.SlotNr2 > 0)
            {
                // The second finger follows the same steps as the first, using SlotNr2,
                // IsFsPremium2 and Biocode2.
                if (lockToProgram.Users[EntNmb].Item1.SlotNr2 > 255)
                {
                    UInt16 slt2 = (UInt16)lockToProgram.Users[EntNmb].Item1.SlotNr2;

                    SlotNr2[0] = Convert.ToByte(slt2 & 0x00ff);
                    SlotNr2[1] = Convert.ToByte((slt2 >>= 8) & 0x00ff);
                }
                else
                {
                    SlotNr2[0] = (Byte)lockToProgram.Users[EntNmb].Item1.SlotNr2;
                    SlotNr2[1] = 0;

                }

                Array.Copy(SlotNr2, sltnr2, 3);

                bool? prem2 = lockToProgram.Users[EntNmb].Item1.IsFsPremium2;
                if (prem2 == true)
                {
                    ispremium2 = true;
                }
                else
                {
                    ispremium2 = false;
                }

                // Payload erstellen
                for (int i = 0; i < 28; i++)
                {
                    Payload2[i] = lockToProgram.Users[EntNmb].Item1.Biocode2[70 + i];
                }
                Array.Copy(Payload2, fingerPayload2, Payload2.Length);

                //Fingerdaten für Snap der Programmierdaten
                for (int i = 0; i < lockToProgram.Users[EntNmb].Item1.Biocode2.Count; i++)
                {
                    fingerTemp2[i] = lockToProgram.Users[EntNmb].Item1.Biocode2[i];
                }
                FingerS2 = true;
            }
            else
            {
                FingerS2 = false;
            }



            // Compares the relation type with the literal 0. The template is filled when either
            // finger is present and the relation value is not 0, and finger arrays for an absent
            // slot go in zero-filled with their Exist flag false.
            if (((FingerS1 == true) || (FingerS2 == true)) && (lockToProgram.Users[EntNmb].Item2.ToRelationType() != 0)) //FingerS1..2
            {
                // TmpCnt is incremented before assignment, so with TmpCnt at 0 on entry, the first
                // filled template gets number 1 and the caller's counter also becomes 1.
                TmpCnt++;
                FPTemplate1.TemplateNumber = TmpCnt;

                // Finger1 - eMerkmal1
                FPTemplate1.Fs01Template = fingerTemp1;

                // Finger1 - Stuktur
                FPTemplate1.Fs01Payload = fingerPayload1;

                // Finger1 - Slotnummer in dem es gespeichert wird/wurde
                FPTemplate1.Fs01SlotNr = sltnr1;

                // Finger1 - Premium oder nicht 
                FPTemplate1.Fs01Prem = ispremium1;

                // Finger1 - vorhanden oder leer
                FPTemplate1.Fs01Exist = FingerS1;

                //Finger2----------------------------------
                // Finger2 - eMerkmal1
                FPTemplate1.Fs02Template = fingerTemp2;

                // Finger2 - Stuktur
                FPTemplate1.Fs02Payload = fingerPayload2;

                // Finger2 - Slotnummer in dem es gespeichert wird/wurde
                FPTemplate1.Fs02SlotNr = sltnr2;

                // Finger2 - Premium oder nicht 
                FPTemplate1.Fs02Prem = ispremium2;

                // Finger2 - vorhanden oder leer
                FPTemplate1.Fs02Exist = FingerS2;

            }
            // A Template returned without fingerprints keeps its defaults and has no number
            // assigned.
            return FPTemplate1;
        } //UserDataPrepare

        /// <summary>
        /// FsNr selects the finger, and 1 and 2 are the only values that read a template. The first
        /// two template bytes form a little-endian length, which is rounded up to whole 32-byte
        /// packets. A missing finger or any other FsNr gives 0.
        /// </summary>
        public static Byte AnzTempPack(Template FsTempl, Byte FsNr)
        {
            Byte ret = 0;
            UInt16 templength = 0;
            if (FsNr == 1)
            {
                if (FsTempl.Fs01Exist == true)
                {
                    if (FsTempl.Fs01Template[1] > 0)
                    {
                        // Length from low byte plus 256 times high byte. For example, bytes 0x20
                        // and 0x03 give 32 + 768 = 800. The else branch gives the same result when
                        // the high byte is 0.
                        templength = (UInt16)(FsTempl.Fs01Template[0] + FsTempl.Fs01Template[1] * 256);
                    }
                    else
                    {
                        templength = FsTempl.Fs01Template[0];
                    }
                }
            }
            else if (FsNr == 2)
            {
                if (FsTempl.Fs02Exist == true)
                {
                    if (FsTempl.Fs02Template[1] > 0)
                    {
                        templength = (UInt16)(FsTempl.Fs02Template[0] + FsTempl.Fs02Template[1] * 256);
                    }
                    else
                    {
                        templength = FsTempl.Fs02Template[0];
                    }
                }
            }
            if (templength > 0)
            {
                // Ceiling division by 32: 800 gives exactly 25 packets, while 801 leaves a
                // remainder of 1 and gives 26. The result is cast to a byte.
                Int32 rest = templength % 32;
                Int32 x = 0;
                if (rest > 0)
                {
                    x = (templength / 32 + 1);
                }
                else
                {
                    x = templength / 32;
                }
                ret = (Byte)x;
            }
            else
            {
                ret = 0;
            }
            return ret;
        }
        /// <summary>
        /// Same steps as UserDataPrepare, but it reads lockToProgram.AddedUsers[EntNmb] of a delta.
        /// Changes to one method's encoding usually belong in the other as well, or the full and
        /// delta programming would differ.
        /// </summary>
        public Template UserDeltaPrepare(ILockDelta lockToProgram, ICommonProgrammingData TimerData, UInt16 EntNmb, ref UInt16 TmpCnt, ref Boolean HtlKeyUser, AppVersion version)
        {
            Template FPTemplate1 = new Template();

            Byte[] fingerStream1 = new byte[lockToProgram.AddedUsers[EntNmb].Item1.Biocode1.Count];
            Byte[] fingerStream2 = new byte[lockToProgram.AddedUsers[EntNmb].Item1.Biocode2.Count];

            Byte[] fingerTemp1 = new byte[fingerStream1.Length];
            Byte[] fingerPayload1 = new byte[Payload1.Length];
            Boolean ispremium1 = false;
            Byte[] sltnr1 = new byte[3];

            Byte[] fingerTemp2 = new byte[fingerStream2.Length];
            Byte[] fingerPayload2 = new byte[Payload2.Length];
            Boolean ispremium2 = false;
            Byte[] sltnr2 = new byte[3];


            string nickname;

            // UserTyp is set before any other step, and the later relation checks read the entry
            // again rather than this property.
            UserTyp = lockToProgram.AddedUsers[EntNmb].Item2.ToRelationType(); // Typ des Benutzers

            // The HTL name rule matches the full path: it takes effect only while HtlKeyUser is
            // still false, and it sets the flag on success.
            if (version == AppVersion.HTL)
            {
                if ((lockToProgram.Name == lockToProgram.AddedUsers[EntNmb].Item1.LastName) && (lockToProgram.AddedUsers[EntNmb].Item1.Right == 0) && (lockToProgram.AddedUsers[EntNmb].Item1.FirstName == "Htl") && (HtlKeyUser == false))
                {
                    nickname = "Htl" + Convert.ToChar(0) + "Key";
                    HtlKeyUser = true;
                }
                else
                {
                    if (lockToProgram.AddedUsers[EntNmb].Item1.NickName.Length > 8)
                    {
                        nickname = CutString(lockToProgram.AddedUsers[EntNmb].Item1.NickName, 8);
                    }
                    else
                    {
                        nickname = CutString(lockToProgram.AddedUsers[EntNmb].Item1.NickName, lockToProgram.AddedUsers[EntNmb].Item1.NickName.Length);
                    }
                }
            }
            else
            {
                if (lockToProgram.AddedUsers[EntNmb].Item1.NickName.Length > 8)
                {
                    nickname = CutString(lockToProgram.AddedUsers[EntNmb].Item1.NickName, 8);
                }
                else
                {
                    nickname = CutString(lockToProgram.AddedUsers[EntNmb].Item1.NickName, lockToProgram.AddedUsers[EntNmb].Item1.NickName.Length);
                }
            }
            UserName = nickname.ToCharArray();
            string addname;
            // As in the full path, the suffix uses SlotNr1 and is appended only for users whose
            // relation type is not Code.
            if (lockToProgram.AddedUsers[EntNmb].Item2.ToRelationType() != UserToLockRelationType.Code)
            {
                UInt16 slotnr = (UInt16)lockToProgram.AddedUsers[EntNmb].Item1.SlotNr1;
                if (slotnr < 10)
                {
                    addname = ".FP_00" + Convert.ToString(slotnr) + ".";
                }
                else if (slotnr < 100)
                {
                    addname = ".FP_0" + Convert.ToString(slotnr) + ".";
                }
                else if (slotnr < 1000)
                {
                    addname = ".FP_" + Convert.ToString(slotnr) + ".";
                }
                else
                {
                    addname = ".FPprem" + Convert.ToString(slotnr) + ".";
                }
                nickname += addname;
                UserName_FP = nickname.ToCharArray();

            }
            //Benutzer Code 
            if ((lockToProgram.AddedUsers[EntNmb].Item1.OpeningCode != "") && (lockToProgram.AddedUsers[EntNmb].Item1.OpeningCode != null))
            {
                // The code from the added user is packed by AdminConvert into a new 6-byte array
                // that replaces UserCode.
                string s = lockToProgram.AddedUsers[EntNmb].Item1.OpeningCode;
                char[] letters;
                letters = new char[6];
                letters = s.ToArray();
                UserCode = AdminConvert(letters);
            }
            else
            {
                UserCode[0] = 238;
                UserCode[1] = 238;
                UserCode[2] = 238;
                UserCode[3] = 238;
                UserCode[4] = 238;
            }

            int userright = lockToProgram.AddedUsers[EntNmb].Item1.Right;
            switch (userright)
            {
                //Standard-Benutzer 
                case 0:
                    UserRight = 0; break;
                //Superuser 
                case 1:
                    UserRight = 12; break;
                //Timer 
                case 2:
                    UserRight = 6; break;
                //Doorbell 
                case 3:
                    UserRight = 4; break;
                //SuperDuper 
                case 4:
                    UserRight = 13; break;
                //TimerAL 
                case 5:
                    UserRight = 10; break;

                default:
                    UserRight = 12;
                    break;
            }

            //Benutzer Zeitprogrammzuweisungen 

            Byte[] userTimeAssign;
            userTimeAssign = new byte[4];
            userTimeAssign[0] = 0;
            userTimeAssign[1] = 0;
            userTimeAssign[2] = 0;

            // The timer intervals of the added user are matched against the common UserIntervals
            // by start, end and the same DaysRange instance, then folded into three bitmask bytes.
            if (lockToProgram.AddedUsers[EntNmb].Item1.Timer != null)
            {
                Byte userZPassignment = 0;
                Byte[] usProgramm = new byte[24];
                for (int i = 0; i < lockToProgram.AddedUsers[EntNmb].Item1.Timer.Intervals.Count; i++)
                {
                    UInt16 j = 0;
                    Boolean equ = false;
                    do
                    {
                        if ((lockToProgram.AddedUsers[EntNmb].Item1.Timer.Intervals[i].StartDateTime == TimerData.UserIntervals[j].StartDateTime)
                            && (lockToProgram.AddedUsers[EntNmb].Item1.Timer.Intervals[i].EndDateTime == TimerData.UserIntervals[j].EndDateTime)
                            && ((object)lockToProgram.AddedUsers[EntNmb].Item1.Timer.Intervals[i].DaysRange == (object)TimerData.UserIntervals[j].DaysRange))
                        {
                            usProgramm[userZPassignment] = (Byte)j;
                            userZPassignment++;
                            equ = true;
                        }
                        j++;
                    } while (j < TimerData.UserIntervals.Count && equ == false);

                }

                if (userZPassignment > 0)
                {
                    for (byte i = 0; i < userZPassignment; i++)
                    {
                        if ((usProgramm[i] >= 0) && (usProgramm[i] < 8))
                        {
                            Byte hb = 1;
                            hb <<= usProgramm[i];
                            userTimeAssign[2] |= hb;
                        }
                        else if ((usProgramm[i] >= 8) && (usProgramm[i] < 16))
                        {
                            Byte hb = 1;
                            hb <<= (usProgramm[i] - 8);
                            userTimeAssign[1] |= hb;
                        }
                        else if ((usProgramm[i] >= 16) && (usProgramm[i] < 24))
                        {
                            Byte hb = 1;
                            hb <<= (usProgramm[i] - 16);
                            userTimeAssign[0] |= hb;
                        }
                    }
                }
                else
                {
                    userTimeAssign[0] = 0;
                    userTimeAssign[1] = 0;
                    userTimeAssign[2] = 0;
                }
            }
            else
            {
                userTimeAssign[0] = 0;
                userTimeAssign[1] = 0;
                userTimeAssign[2] = 0;

            }


            UserTimerAssignment[0] = userTimeAssign[0];
            UserTimerAssignment[1] = userTimeAssign[1];
            UserTimerAssignment[2] = userTimeAssign[2];

            // The e-key check comes before the transponder check, so a user with both gets only
            // the e-key data and Rfid false.
            if (lockToProgram.AddedUsers[EntNmb].Item1.EKeyCode.Count > 0)
            {
                EkeySN[0] = (Byte)lockToProgram.AddedUsers[EntNmb].Item1.EKeySerialNumber[0];
                EkeySN[1] = (Byte)lockToProgram.AddedUsers[EntNmb].Item1.EKeySerialNumber[1];
                EkeySN[2] = (Byte)lockToProgram.AddedUsers[EntNmb].Item1.EKeySerialNumber[2];
                EkeySN[3] = (Byte)lockToProgram.AddedUsers[EntNmb].Item1.EKeySerialNumber[3];

                for (int i = 0; i <= 15; i++)
                {
                    EkeyKy[i] = (Byte)lockToProgram.AddedUsers[EntNmb].Item1.EKeyCode[i];
                }

                EKey = true;
                Rfid = false;

            }
            // RFID Transponder/Karten                           
            else if (lockToProgram.AddedUsers[EntNmb].Item1.TransponderCode.Count > 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    RfidSN[i] = (Byte)lockToProgram.AddedUsers[EntNmb].Item1.TransponderSerialNumber[i];
                }

                for (int i = 0; i <= 15; i++)
                {
                    RfidKy[i] = (Byte)lockToProgram.AddedUsers[EntNmb].Item1.TransponderCode[i];
                }

                RfidTyp = (Byte)lockToProgram.AddedUsers[EntNmb].Item1.TransponderType;
                EKey = false;
                Rfid = true;

            }
            else
            {
                EKey = false;
                Rfid = false;
            }


            // SlotNr1 above 0 marks the first finger present; slots above 255 are stored as low
            // byte then high byte.
            if (lockToProgram.AddedUsers[EntNmb].Item1.SlotNr1 > 0)
            {
                if (lockToProgram.AddedUsers[EntNmb].Item1.SlotNr1 > 255)
                {
                    UInt16 slt1 = (UInt16)lockToProgram.AddedUsers[EntNmb].Item1.SlotNr1;

                    SlotNr1[0] = Convert.ToByte(slt1 & 0x00ff);
                    SlotNr1[1] = Convert.ToByte((slt1 >>= 8) & 0x00ff);
                }
                else
                {
                    SlotNr1[0] = (Byte)lockToProgram.AddedUsers[EntNmb].Item1.SlotNr1;
                    SlotNr1[1] = 0;

                }

                Array.Copy(SlotNr1, sltnr1, 3);

                bool? prem1 = lockToProgram.AddedUsers[EntNmb].Item1.IsFsPremium1;
                if (prem1 == true)
                {
                    ispremium1 = true;
                }
                else
                {
                    ispremium1 = false;
                }

                // Payload erstellen
                for (int i = 0; i < 28; i++)
                {
                    // Biocode1 of the added user needs at least 98 bytes, because bytes 70 to 97
                    // become the payload.
                    Payload1[i] = lockToProgram.AddedUsers[EntNmb].Item1.Biocode1[70 + i];
                }
                Array.Copy(Payload1, fingerPayload1, Payload1.Length);

                //Fingerdaten für Snap der Programmierdaten
                for (int i = 0; i < lockToProgram.AddedUsers[EntNmb].Item1.Biocode1.Count; i++)
                {
                    fingerTemp1[i] = lockToProgram.AddedUsers[EntNmb].Item1.Biocode1[i];
                }
                FingerS1 = true;
            }
            else
            {
                FingerS1 = false;
            }



            //------------ Finger 2 --------------
            if (lockToProgram.AddedUsers[EntNmb].Item1.SlotNr2 > 0)
            {
                if (lockToProgram.AddedUsers[EntNmb].Item1.SlotNr2 > 255)
                {
                    UInt16 slt2 = (UInt16)lockToProgram.AddedUsers[EntNmb].Item1.SlotNr2;

                    SlotNr2[0] = Convert.ToByte(slt2 & 0x00ff);
                    SlotNr2[1] = Convert.ToByte((slt2 >>= 8) & 0x00ff);
                }
                else
                {
                    SlotNr2[0] = (Byte)lockToProgram.AddedUsers[EntNmb].Item1.SlotNr2;
                    SlotNr2[1] = 0;

                }

                Array.Copy(SlotNr2, sltnr2, 3);

                bool? prem2 = lockToProgram.AddedUsers[EntNmb].Item1.IsFsPremium2;
                if (prem2 == true)
                {
                    ispremium2 = true;
                }
                else
                {
                    ispremium2 = false;
                }

                // Payload erstellen
                for (int i = 0; i < 28; i++)
                {
                    Payload2[i] = lockToProgram.AddedUsers[EntNmb].Item1.Biocode2[70 + i];
                }
                Array.Copy(Payload2, fingerPayload2, Payload2.Length);

                //Fingerdaten für Snap der Programmierdaten
                for (int i = 0; i < lockToProgram.AddedUsers[EntNmb].Item1.Biocode2.Count; i++)
                {
                    fingerTemp2[i] = lockToProgram.AddedUsers[EntNmb].Item1.Biocode2[i];
                }
                FingerS2 = true;
            }
            else
            {
                FingerS2 = false;
            }



            // The delta template is numbered from the same caller counter, so full and delta
            // templates share one sequence when the caller passes the same TmpCnt.
            if (((FingerS1 == true) || (FingerS2 == true)) && (lockToProgram.AddedUsers[EntNmb].Item2.ToRelationType() != 0)) //FingerS1..2
            {
                TmpCnt++;
                FPTemplate1.TemplateNumber = TmpCnt;

                // Finger1 - eMerkmal1
                FPTemplate1.Fs01Template = fingerTemp1;

                // Finger1 - Stuktur
                FPTemplate1.Fs01Payload = fingerPayload1;

                // Finger1 - Slotnummer in dem es gespeichert wird/wurde
                FPTemplate1.Fs01SlotNr = sltnr1;

                // Finger1 - Premium oder nicht 
                FPTemplate1.Fs01Prem = ispremium1;

                // Finger1 - vorhanden oder leer
                FPTemplate1.Fs01Exist = FingerS1;

                //Finger2----------------------------------
                // Finger2 - eMerkmal1
                FPTemplate1.Fs02Template = fingerTemp2;

                // Finger2 - Stuktur
                FPTemplate1.Fs02Payload = fingerPayload2;

                // Finger2 - Slotnummer in dem es gespeichert wird/wurde
                FPTemplate1.Fs02SlotNr = sltnr2;

                // Finger2 - Premium oder nicht 
                FPTemplate1.Fs02Prem = ispremium2;

                // Finger2 - vorhanden oder leer
                FPTemplate1.Fs02Exist = FingerS2;

            }
            // Without a fingerprint, the returned Template has default values and TmpCnt is left
            // unchanged.
            return FPTemplate1;
        } //UserDeltaPrepare


        #endregion Public Methods 

        #region Private Methods (3) 

        /// <summary>
        /// Encodes the days of common interval id as one code. Monday with Sunday gives 10,
        /// Saturday and Sunday without Monday give 9, Monday to Friday without Saturday gives 8, otherwise
        /// the first set day from Monday (1) to Sunday (7) is used. No day set, or id above 23,
        /// gives 0. The checks run in order, so a range that matches an earlier rule never reaches
        /// the single-day codes.
        /// </summary>
        private Byte conTZwert(ICommonProgrammingData TimerData, Byte id)
        {
            Byte hb;

            // UserIntervals is read only for ids 0 to 23, so NetwDataCheck's loop over a longer
            // list gets 0 for the later entries.
            if (id > 23)
            {
                hb = 0;
            }
            else if (TimerData.UserIntervals[id].DaysRange.Monday == true && TimerData.UserIntervals[id].DaysRange.Sunday == true)
            {
                hb = 10;
            }
            else if (TimerData.UserIntervals[id].DaysRange.Monday == false && TimerData.UserIntervals[id].DaysRange.Saturday == true && TimerData.UserIntervals[id].DaysRange.Sunday == true)
            {
                hb = 9;
            }
            else if ((TimerData.UserIntervals[id].DaysRange.Monday == true) && (TimerData.UserIntervals[id].DaysRange.Friday == true) && (TimerData.UserIntervals[id].DaysRange.Saturday == false))
            {
                hb = 8;
            }
            else if (TimerData.UserIntervals[id].DaysRange.Monday == true)
            {
                hb = 1;
            }
            else if (TimerData.UserIntervals[id].DaysRange.Tuesday == true)
            {
                hb = 2;
            }
            else if (TimerData.UserIntervals[id].DaysRange.Wednesday == true)
            {
                hb = 3;
            }
            else if (TimerData.UserIntervals[id].DaysRange.Thursday == true)
            {
                hb = 4;
            }
            else if (TimerData.UserIntervals[id].DaysRange.Friday == true)
            {
                hb = 5;
            }
            else if (TimerData.UserIntervals[id].DaysRange.Saturday == true)
            {
                hb = 6;
            }
            else if (TimerData.UserIntervals[id].DaysRange.Sunday == true)
            {
                hb = 7;
            }
            else
            {
                hb = 0;
            }

            return hb;
        }

        /// <summary>
        /// Same day-range encoding as conTZwert, applied to the lock's PermanentTimer intervals.
        /// Ids of 14 and above give 0, so only the first 14 permanent intervals can be encoded.
        /// PermanentTimer must not be null; NetwDataCheck checks this before calling.
        /// </summary>
        private Byte conZTpermwert(ILock LoToProgr, Byte id)
        {
            Byte hb;
            if (id >= 14)
            {
                hb = 0;
            }
            else if (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Monday == true && LoToProgr.PermanentTimer.Intervals[id].DaysRange.Sunday == true)
            {
                hb = 10;
            }
            else if (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Monday == false && LoToProgr.PermanentTimer.Intervals[id].DaysRange.Saturday == true && LoToProgr.PermanentTimer.Intervals[id].DaysRange.Sunday == true)
            {
                hb = 9;
            }
            else if ((LoToProgr.PermanentTimer.Intervals[id].DaysRange.Monday == true) && (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Friday == true) && (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Saturday == false))
            {
                hb = 8;
            }
            else if (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Monday == true)
            {
                hb = 1;
            }
            else if (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Tuesday == true)
            {
                hb = 2;
            }
            else if (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Wednesday == true)
            {
                hb = 3;
            }
            else if (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Thursday == true)
            {
                hb = 4;
            }
            else if (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Friday == true)
            {
                hb = 5;
            }
            else if (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Saturday == true)
            {
                hb = 6;
            }
            else if (LoToProgr.PermanentTimer.Intervals[id].DaysRange.Sunday == true)
            {
                hb = 7;
            }
            else
            {
                hb = 0;
            }
            return hb;
        }
        /// <summary>
        /// Counts the lock's users by relation type and derives packet counts. It then encodes the
        /// common user intervals, the lock's permanent intervals, one-time holidays and permanent
        /// holidays into four 128-byte tables, which are stored in the returned NetwDataSet.
        /// </summary>
        public NetwDataSet NetwDataCheck(ILock lockToProgram, ICommonProgrammingData TimerData)
        {
            NetwDataSet NtDtAnalyse = new NetwDataSet();

            UInt16 AnzUser = 0;
            UInt16 AnzFS = 0;
            UInt16 AnzKEY = 0;
            UInt16 GesLaenge = 0;
            UInt16 GesAnzPackBenutzer = 0;
            UInt16 GesAnzPackTemplates = 0;

            // Code users count once, as key users. Code plus finger users count twice, once as key
            // and once as fingerprint users. Finger-only users count once as fingerprint users.
            // Relation types not listed are not counted at all.
            for (int i = 0; i < lockToProgram.Users.Count; i++)
            {
                switch (lockToProgram.Users[i].Item2.ToRelationType())
                {
                    case UserToLockRelationType.Code:
                        AnzUser++;
                        AnzKEY++;
                        break;
                    // Only Biocode1 lengths are added to GesLaenge, for two-finger types as well.
                    case UserToLockRelationType.CodeAndTwoFingers:
                        AnzUser++;
                        AnzFS++;
                        AnzUser++;
                        AnzKEY++;
                        GesLaenge += (UInt16)(lockToProgram.Users[i].Item1.Biocode1.Count);
                        break;
                    case UserToLockRelationType.CodeAndOneFinger:
                        AnzUser++;
                        AnzFS++;
                        AnzUser++;
                        AnzKEY++;
                        GesLaenge += (UInt16)(lockToProgram.Users[i].Item1.Biocode1.Count);
                        break;
                    case UserToLockRelationType.OneFinger:
                        AnzUser++;
                        AnzFS++;
                        GesLaenge += (UInt16)(lockToProgram.Users[i].Item1.Biocode1.Count);
                        break;
                    case UserToLockRelationType.TwoFingers:
                        AnzUser++;
                        AnzFS++;
                        GesLaenge += (UInt16)(lockToProgram.Users[i].Item1.Biocode1.Count);
                        break;
                }

            }
            // Each case raises AnzUser by exactly the number it adds to AnzFS and AnzKEY combined,
            // so the sums match. For example, two Code users and one CodeAndOneFinger user give
            // AnzUser 4, AnzKEY 3 and AnzFS 1.
            if (AnzUser == (AnzFS + AnzKEY))
            {
                NtDtAnalyse.GesAnzBenutzer = AnzUser;
                NtDtAnalyse.GesAnzKeyBenutzer = AnzKEY;
                NtDtAnalyse.GesAnzFsBenutzer = AnzFS;
                NtDtAnalyse.GesLaengTemplate = GesLaenge;
                // The first packet holds 9 users and each further packet holds 19. From 10 to 28
                // users this gives 2 packets. For 48 users it gives (48 - 9) / 19 = 2 with a
                // remainder, so 3 further packets after the first, 4 packets in total.
                if (AnzUser > 9)
                {
                    if (AnzUser > 28)
                    {
                        if (((AnzUser - 9) % 19) > 0)
                        {
                            GesAnzPackBenutzer = (UInt16)((AnzUser - 9) / 19 + 2);
                        }
                        else
                        {
                            GesAnzPackBenutzer = (UInt16)((AnzUser - 9) / 19 + 1);
                        }
                    }
                    else
                    {
                        GesAnzPackBenutzer = 2;
                    }
                }
                else if (AnzUser > 0)
                {
                    GesAnzPackBenutzer = 1;
                }
                else
                {
                    GesAnzPackBenutzer = 0;
                }
                NtDtAnalyse.GesAnzPackBenutzer = GesAnzPackBenutzer;

                // Ceiling division by GesLaengTemplate_Maximum: a GesLaenge of 2200 gives 2200 /
                // 1056 = 2 with remainder 88, so 3 packets. A GesLaenge of 0 leaves the count at
                // 0.
                if (GesLaenge > 0)
                {
                    if ((GesLaenge % GesLaengTemplate_Maximum) > 0)
                    {
                        GesAnzPackTemplates = (UInt16)(GesLaenge / GesLaengTemplate_Maximum + 1);
                    }
                    else
                    {
                        GesAnzPackTemplates = (UInt16)(GesLaenge / GesLaengTemplate_Maximum);
                    }
                }

                NtDtAnalyse.GesAnzPackTemplates = GesAnzPackTemplates;
            }


            //Benutzer Zeitprogrammzuweisungen 

            Byte[] persDZpa = new byte[128];
            // pos1 is shared by all four tables and reset before each of them; each user interval
            // takes 5 bytes, so 24 intervals use 120 of the 128 bytes.
            Byte pos1 = 0;
            Byte alloc = 0;
            // Every interval writes exactly 5 bytes, so the record for interval i always starts at
            // offset 5 × i, and disabled intervals keep their position as zeros.
            for (byte i = 0; i < TimerData.UserIntervals.Count; i++)
            {
                alloc = conTZwert(TimerData, i);
                if (alloc != 0)
                {
                    // Record layout is day code, start hour, start minute, end hour, end minute.
                    // An interval from Monday to Friday without Saturday, from 7:30 to 17:00, is
                    // written as 8, 7, 30, 17, 0.
                    persDZpa[pos1++] = alloc;
                    persDZpa[pos1++] = (Byte)(TimerData.UserIntervals[i].StartDateTime.Hour);
                    persDZpa[pos1++] = (Byte)(TimerData.UserIntervals[i].StartDateTime.Minute);
                    persDZpa[pos1++] = (Byte)(TimerData.UserIntervals[i].EndDateTime.Hour);
                    persDZpa[pos1++] = (Byte)(TimerData.UserIntervals[i].EndDateTime.Minute);
                }
                else
                {
                    persDZpa[pos1++] = 0; //Für Starttag + Zeitmodell
                    persDZpa[pos1++] = 0; //Starttime hh
                    persDZpa[pos1++] = 0; //min
                    persDZpa[pos1++] = 0; //Endtime hh
                    persDZpa[pos1++] = 0; //min
                }
            }
            NtDtAnalyse.PersbezogeTimer = persDZpa;

            // Permanent intervals use the same 5-byte layout. When the lock has no PermanentTimer,
            // the table stays all zeros.
            Byte[] permZTimer = new byte[128];
            {
                pos1 = 0;
                if (lockToProgram.PermanentTimer != null)
                {
                    for (byte i = 0; i < lockToProgram.PermanentTimer.Intervals.Count; i++)
                    {
                        // conZTpermwert returns 0 for index 14 and above, so those intervals are
                        // written as zero records.
                        alloc = conZTpermwert(lockToProgram, i);
                        if (alloc != 0)
                        {
                            permZTimer[pos1++] = alloc;
                            permZTimer[pos1++] = (Byte)(lockToProgram.PermanentTimer.Intervals[i].StartDateTime.Hour);
                            permZTimer[pos1++] = (Byte)(lockToProgram.PermanentTimer.Intervals[i].StartDateTime.Minute);
                            permZTimer[pos1++] = (Byte)(lockToProgram.PermanentTimer.Intervals[i].EndDateTime.Hour);
                            permZTimer[pos1++] = (Byte)(lockToProgram.PermanentTimer.Intervals[i].EndDateTime.Minute);
                        }
                        else
                        {
                            permZTimer[pos1++] = 0; //Für Starttag + Zeitmodell
                            permZTimer[pos1++] = 0; //Starttime hh
                            permZTimer[pos1++] = 0; //min
                            permZTimer[pos1++] = 0; //Endtime hh
                            permZTimer[pos1++] = 0; //min
                        }
                    }
                }
            }
            NtDtAnalyse.PermanentTimer = permZTimer;
            Byte[] spziDat = new byte[128];
            {
                pos1 = 0;
                // Each one-time holiday writes start day, start month and start year minus 2000,
                // then the same three values for the end. The loop bound casts the count to a
                // byte.
                if ((TimerData.OneTimeVacations != null) && (TimerData.OneTimeVacations.Count > 0))
                {
                    for (int i = 0; i < (Byte)TimerData.OneTimeVacations.Count; i++)
                    {
                        spziDat[pos1++] = (Byte)TimerData.OneTimeVacations[i].DateStart.Day;
                        spziDat[pos1++] = (Byte)TimerData.OneTimeVacations[i].DateStart.Month;
                        // A year byte is written only for years above 2000. A date in 2000 or
                        // earlier takes two bytes instead of three, which shifts every later entry
                        // forward.
                        if (TimerData.OneTimeVacations[i].DateStart.Year > 2000)
                        {
                            spziDat[pos1++] = (Byte)(TimerData.OneTimeVacations[i].DateStart.Year - 2000);
                        }
                        spziDat[pos1++] = (Byte)TimerData.OneTimeVacations[i].DateEnd.Day;
                        spziDat[pos1++] = (Byte)TimerData.OneTimeVacations[i].DateEnd.Month;
                        if (TimerData.OneTimeVacations[i].DateEnd.Year > 2000)
                        {
                            spziDat[pos1++] = (Byte)(TimerData.OneTimeVacations[i].DateEnd.Year - 2000);
                        }
                    }
                }
            }
            NtDtAnalyse.EinzelFeiertage = spziDat;
            Byte[] pferDat = new byte[128];
            {
                pos1 = 0;
                // Each permanent holiday takes 6 bytes, so 21 entries fit in 128 bytes.
                if ((TimerData.PermanentVacations != null) && (TimerData.PermanentVacations.Count > 0))
                {
                    for (int i = 0; i < (Byte)TimerData.PermanentVacations.Count; i++)
                    {
                        pferDat[pos1++] = (Byte)TimerData.PermanentVacations[i].DateStart.Day;
                        pferDat[pos1++] = (Byte)TimerData.PermanentVacations[i].DateStart.Month;
                        // 99 stands in the year position, so each record keeps the same 6-byte
                        // shape as a one-time holiday that has both years.
                        pferDat[pos1++] = 99;
                        pferDat[pos1++] = (Byte)TimerData.PermanentVacations[i].DateEnd.Day;
                        pferDat[pos1++] = (Byte)TimerData.PermanentVacations[i].DateEnd.Month;
                        pferDat[pos1++] = 99;
                    }
                }
            }
            NtDtAnalyse.PermanentFeiertage = pferDat;

            // If the user counts did not agree, the count and packet fields of NtDtAnalyse would
            // keep their defaults, while the four tables are always filled.
            return NtDtAnalyse;
        }

        #endregion Private Methods 

    }//Class
}//Namespace
