/*
 * Builds the byte fields used to program a lock from its user list and timer setup. For each user,
 * UserDataPrepare refills the instance fields with a shortened name, an opening code packed into
 * nibbles by AdminConvert, a mapped right value, a 3-byte timer bitmask, electronic key or
 * transponder data and up to two fingerprint slots. It returns a Template that holds copies of the
 * finger data. Callers pass a template counter and a ZALBETOR flag by ref through these per-user
 * calls. NetwDataCheck works over the whole lock: it counts users by relation type, derives packet
 * counts, and encodes the user intervals, the permanent timer and both holiday lists as 128-byte
 * tables through DayChange and PTDayChange.
 */
using System;
using System.Linq;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.HW.LockProgramming
{
    /// <summary>
    /// An instance holds one user's record at a time, and each UserDataPrepare call overwrites its
    /// fields. A field the call does not write keeps what an earlier call or the constructor left
    /// in it: payload bytes 28 and 29, SlotNr byte 2, the fourth timer byte, the unused key bytes,
    /// and UserName_FP for code users. The returned Template holds its own copies of the finger
    /// arrays, so it stays valid after the instance moves on to the next user.
    /// </summary>
    public class FileUserDataSet
    {

        // String Definitions

        #region Definitions

        // wird für die Zusammenstellung der Memory-Daten benötigt
        // entsprechende Zeilen-Nummerierungen. Jede Zeile liefert "19" Bytes (= ein "Block")

        private const ushort TemplatePacketSize = 1056;
        private const ushort MemoryBlockSize = 19;

        #endregion

        // Interne Variablen

        #region Memory Layout
        private char[] _userName = new char[17];                        // Benutzername
        /// <summary>
        /// Written only for users whose relation type is not Code. It then holds the name plus a
        /// slot suffix such as "(I05)", while UserName holds the name alone.
        /// </summary>
        private char[] _userName_FP = new char[17];                     // Benutzername FingerPrint
        /// <summary>
        /// Replaced by the 6-byte array from AdminConvert when the user has an opening code.
        /// Otherwise bytes 0 to 4 of the current array are set to 0xEE.
        /// </summary>
        private byte[] _userCode = new byte[6];                         // Öffnungscode + 2 Bytes "ff"
        private bool _eKey = false;                                     // EKey vorhanden (temporär für Export)
        /// <summary>
        /// UserDataPrepare writes bytes 0 to 3 from the user's key serial number; byte 4 is not
        /// written there.
        /// </summary>
        private byte[] _eKeySN = new byte[5];                           // Seriennnummer des elektronischen Schlüssels
        /// <summary>
        /// Bytes 0 to 15 are taken from EKeyCode; the 17th byte is not written by UserDataPrepare.
        /// </summary>
        private byte[] _eKeyKy = new byte[17];                          // Verschlüsselungs-Key des elektronischen Schlüssels
        /// <summary>
        /// Set only in the transponder branch, from TransponderType. It is not reset when a later
        /// user has an electronic key or neither.
        /// </summary>
        private byte _rfidTyp = 0;                                      // Transpondertyp
        private bool _rfid = false;                                     // Transponder vorhanden (temporär für Export)
        /// <summary>
        /// Bytes 0 to 9 come from TransponderSerialNumber and bytes 0 to 15 of the key come from
        /// TransponderCode; the last byte of each is not written.
        /// </summary>
        private byte[] _rfidSN = new byte[11];                          // Seriennnummer des Transponders
        private byte[] _rfidKy = new byte[17];                          // Verschlüsselungs-Key des Transponders
        /// <summary>
        /// Holds the mapped value from UserDataPrepare, not the user's raw Right. For example,
        /// right 1 becomes 12.
        /// </summary>
        private byte _userRight = 0x00;                                 // Benutzerrechte
        /// <summary>
        /// Bytes 0 to 2 form a 24-bit mask of matched user interval indices, with byte 0 holding
        /// the highest eight; byte 3 is not written.
        /// </summary>
        private byte[] _userTimerAssignment = new byte[4];              // Zuordnung zu Verknüpfungen


        /// <summary>
        /// Only bytes 0 to 27 are filled, from Biocode1 entries 70 to 97.
        /// </summary>
        private byte[] _payload1 = new byte[30];                        // Fingerabdruck-Payload 1
        /// <summary>
        /// Not written by UserDataPrepare, which builds the returned Template from a full copy of
        /// Biocode1 instead.
        /// </summary>
        private byte[] _template1 = new byte[500];                      // Fingerabdruck-Template 1
        private bool _fingerS1 = false;                                 // Fingerabdruck 1 vorhanden (temporär für Export)
        private bool _fsPremium1 = false;                               // Fingerabdruck 1 Premium
        /// <summary>
        /// Bytes 0 and 1 hold the slot number low byte first; byte 2 is not written.
        /// </summary>
        private byte[] _slotNr1 = new byte[3];                          // SlotNr für FS-Template 1 im Schloss


        /// <summary>
        /// Filled the same way as Payload1, from Biocode2 entries 70 to 97.
        /// </summary>
        private byte[] _payload2 = new byte[30];                        // Fingerabdruck-Payload 2
        private byte[] _template2 = new byte[500];                      // Fingerabdruck-Template 2
        private bool _fingerS2 = false;                                 // Fingerabdruck 2 vorhanden (temporär für Export)
        private bool _fsPremium2 = false;                               // Fingerabdruck 2 Premium
        private byte[] _slotNr2 = new byte[3];                          // SlotNr für FS-Template 2 im Schloss
        #endregion

        // Public Methoden,Eigenschaften usw.

        public FileUserDataSet()
        {
            // UserDataPrepare overwrites UserTyp, EKey, Rfid, FingerS1 and UserRight for every
            // user it prepares.
            UserTyp = UserToLockRelationType.Code;
            EKey = false;
            Rfid = false;
            FingerS1 = false;
            UserRight = 0x00;
        }

        #region Properties

        /// <summary>
        /// Like every array property here, the getter hands out the instance's own array, so a
        /// caller writing into it changes this object. The setter replaces the array without
        /// checking its length.
        /// </summary>
        public char[] UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        public char[] UserName_FP
        {
            get { return _userName_FP; }
            set { _userName_FP = value; }
        }

        public byte[] UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
        }
        public bool EKey
        {
            get { return _eKey; }
            set { _eKey = value; }
        }
        public byte[] EkeySN
        {
            get { return _eKeySN; }
            set { _eKeySN = value; }
        }
        public byte[] EkeyKy
        {
            get { return _eKeyKy; }
            set { _eKeyKy = value; }
        }
        public byte RfidTyp
        {
            get { return _rfidTyp; }
            set { _rfidTyp = value; }
        }

        public bool Rfid
        {
            get { return _rfid; }
            set { _rfid = value; }
        }

        public byte[] RfidSN
        {
            get { return _rfidSN; }
            set { _rfidSN = value; }
        }
        public byte[] RfidKy
        {
            get { return _rfidKy; }
            set { _rfidKy = value; }
        }

        public byte UserRight
        {
            get { return _userRight; }
            set { _userRight = value; }
        }
        public byte[] Payload1
        {
            get { return _payload1; }
            set { _payload1 = value; }
        }
        public byte[] Template1
        {
            get { return _template1; }
            set { _template1 = value; }
        }
        public bool FingerS1
        {
            get { return _fingerS1; }
            set { _fingerS1 = value; }
        }
        public bool FsPremium1
        {
            get { return _fsPremium1; }
            set { _fsPremium1 = value; }
        }
        public byte[] SlotNr1
        {
            get { return _slotNr1; }
            set { _slotNr1 = value; }
        }
        public byte[] Payload2
        {
            get { return _payload2; }
            set { _payload2 = value; }
        }
        public byte[] Template2
        {
            get { return _template2; }
            set { _template2 = value; }
        }
        public bool FingerS2
        {
            get { return _fingerS2; }
            set { _fingerS2 = value; }
        }
        public bool FsPremium2
        {
            get { return _fsPremium2; }
            set { _fsPremium2 = value; }
        }
        public byte[] SlotNr2
        {
            get { return _slotNr2; }
            set { _slotNr2 = value; }
        }
        public byte[] UserTimerAssignment
        {
            get { return _userTimerAssignment; }
            set { _userTimerAssignment = value; }
        }


        /// <summary>
        /// Set from the relation type of the prepared user. UserDataPrepare reads the relation type
        /// again from the lock when it decides on the slot suffix and the Template.
        /// </summary>
        public UserToLockRelationType UserTyp { get; set; }



        #endregion

        #region Data Conversions
        public byte[] AdminConvert(char[] AdmCode)
        {
            // Bytes 0 to 2 each receive two digit values, high nibble first, and byte 5 stays 0.
            // Example: "123456" gives 0x12, 0x34, 0x56, 0xEE, 0xEE, 0x00.
            byte[] temp = new byte[6];

            // Every character is classified, but only positions 0 to 5 are stored, because later
            // positions match no case in the second switch. A shorter code leaves the remaining
            // packed bytes at 0, and an odd length leaves the last low nibble at 0.
            for (int s = 0; s < AdmCode.Length; s++)
            {
                byte b;

                // Letters are grouped three or four per digit in alphabetical order, regardless of
                // case. A few punctuation marks share digits 1 and 0, and any other character
                // gives 0.
                switch (AdmCode[s])
                {
                    case '1':
                    case '+':
                    case ',':
                    case '-':
                    case '.':
                        b = 1;
                        break;

                    case '2':
                    case 'A':
                    case 'B':
                    case 'C':

                    case 'a':
                    case 'b':
                    case 'c':
                        b = 2;
                        break;


                    case '3':
                    case 'D':
                    case 'E':
                    case 'F':

                    case 'd':
                    case 'e':
                    case 'f':
                        b = 3;
                        break;

                    case '4':
                    case 'G':
                    case 'H':
                    case 'I':

                    case 'g':
                    case 'h':
                    case 'i':
                        b = 4;
                        break;


                    case '5':
                    case 'J':
                    case 'K':
                    case 'L':

                    case 'j':
                    case 'k':
                    case 'l':
                        b = 5;
                        break;


                    case '6':
                    case 'M':
                    case 'N':
                    case 'O':

                    case 'm':
                    case 'n':
                    case 'o':
                        b = 6;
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
                        b = 7;
                        break;


                    case '8':
                    case 'T':
                    case 'U':
                    case 'V':
                    case 't':
                    case 'u':
                    case 'v':
                        b = 8;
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
                        b = 9;
                        break;

                    // '0' maps to 10 and is packed as nibble 0xA, so it differs from the value 0
                    // given to unknown characters. Example: "05" gives 0xA5.
                    case '0':
                    case ':':
                    case ';':
                    case '_':
                        b = 10;
                        break;

                    default:
                        b = 0;
                        break;
                }

                switch (s)
                {
                    case 0:
                        // b is at most 10, so b * 16 is at most 160 and fits in a byte.
                        temp[0] = Convert.ToByte(b * 16);
                        break;
                    case 1:
                        // Adds the low nibble to the high nibble written at the even position just
                        // before.
                        temp[0] = temp[0] += b;
                        break;
                    case 2:
                        temp[1] = Convert.ToByte(b * 16);
                        break;
                    case 3:
                        temp[1] = temp[1] += b;
                        break;
                    case 4:
                        temp[2] = Convert.ToByte(b * 16);
                        break;
                    case 5:
                        temp[2] = temp[2] += b;
                        break;

                }
            }

            // Bytes 3 and 4 are fixed to 0xEE after the packed digits, whatever the code's length.
            temp[3] = 0xEE;
            temp[4] = 0xEE;

            return temp;
        }

        /// <summary>
        /// Returns the first ibyte characters, or the whole string when ibyte exceeds its length.
        /// Callers pass 8 or the string's own length, so the result is the name cut to at most 8
        /// characters. Example: "ABCDEFGHIJ" gives "ABCDEFGH".
        /// </summary>
        private static string AdmTruncCode(string adcomma, int ibyte)
        {
            string s;

            int ii = ibyte;
            int jj = adcomma.Length;

            // An ibyte equal to the length takes the Substring path and returns the full string.
            if (ii <= jj)
                s = adcomma.Substring(0, ibyte);
            else
                s = adcomma;

            return s;

        }
        #endregion

        /// <summary>
        /// Fills this instance with the data of user EntNmb and returns a Template. The Template
        /// holds finger data only when the user has a finger and is not code-only. Otherwise it is
        /// returned empty. TmpCnt and ZalbetorKeyUser carry state across calls for the same lock,
        /// so callers must pass the same variables for every user.
        /// </summary>
        public Template UserDataPrepare(ILock lockToProgram, ICommonProgrammingData TimerData, ushort EntNmb, ref ushort TmpCnt,
                                        ref bool ZalbetorKeyUser, ALROLIO.Versioning.AppVersion version)
        {
            // Returned as constructed unless the finger check near the end fills it.
            Template Template = new Template();

            // Sized to the full biocode lists; these arrays become the template arrays of the
            // returned Template.
            byte[] i1 = new byte[lockToProgram.Users[EntNmb].Item1.Biocode1.Count];
            byte[] i2 = new byte[lockToProgram.Users[EntNmb].Item1.Biocode2.Count];

            byte[] i8 = new byte[3];
            // Payloads and slot numbers go into the Template as separate copies. The instance
            // arrays Payload1, SlotNr1 and the rest are overwritten when the next user is
            // prepared.
            byte[] i7 = new byte[Payload1.Length];
            byte[] i9 = new byte[3];
            byte[] i10 = new byte[Payload2.Length];
            bool f1 = false;
            bool f2 = false;
            string nickName;

            UserTyp = lockToProgram.Users[EntNmb].Item2;

            switch (version)
            {
                case Versioning.AppVersion.ZALBETOR:
                    {
                        // The special ZALBETOR key user needs all four conditions. The ref flag
                        // lets only the first match in a run get the fixed name.
                        if (lockToProgram.Name == lockToProgram.Users[EntNmb].Item1.LastName &&  //V2.0: 1) ZALBETORByte abfragen
                            lockToProgram.Users[EntNmb].Item1.Right == 0 &&                //V2.0: 2) Userrecht 0 abfragen
                            lockToProgram.Users[EntNmb].Item1.FirstName == "ZALBETOR" &&        //V2.0: 3) "ZALBETOR" im First name abfragen   
                            !ZalbetorKeyUser)                                                      //V2.0: 4) Sicherstellen dass es nur einmal vorkommt
                        {
                            string s1 = "ZALBETOR";
                            string s2 = "$";
                            // The name is "ZALBETOR", a NUL character, then "$". The embedded zero
                            // byte is part of the name as sent.
                            nickName = s1 + Convert.ToChar(0) + s2;
                            ZalbetorKeyUser = true;
                        }
                        else
                        {
                            // Names longer than 8 characters are cut to 8; shorter names pass
                            // through AdmTruncCode unchanged.
                            if (lockToProgram.Users[EntNmb].Item1.NickName.Length > 8)
                            {
                                //V2.8: NickName und LastName nun 20-zeichig möglich
                                //V2.8: nur aus Kompatibilitätsgründen einkürzen
                                nickName = AdmTruncCode(lockToProgram.Users[EntNmb].Item1.NickName, 8);  // Username (14/16/20 Zeichen)
                            }
                            else
                            {
                                nickName = AdmTruncCode(lockToProgram.Users[EntNmb].Item1.NickName, lockToProgram.Users[EntNmb].Item1.NickName.Length);
                            }
                        }

                        break;
                    }

                default:
                    {
                        if (lockToProgram.Users[EntNmb].Item1.NickName.Length > 8)
                        {
                            //V2.8: NickName und LastName nun 20-zeichig möglich
                            //V2.8: nur aus Kompatibilitätsgründen einkürzen
                            nickName = AdmTruncCode(lockToProgram.Users[EntNmb].Item1.NickName, 8);  // Username (14/16/20 Zeichen)
                        }
                        else nickName = AdmTruncCode(lockToProgram.Users[EntNmb].Item1.NickName, lockToProgram.Users[EntNmb].Item1.NickName.Length);  // Username (14/16/20 Zeichen)
                        break;
                    }

            }



            // UserName gets the name without the slot suffix; the suffix is added only to
            // UserName_FP below.
            UserName = nickName.ToCharArray();

            //V2.5: Bestehende NickNames entsprechend der SlotNr ergänzen 
            if (lockToProgram.Users[EntNmb].Item2 != UserToLockRelationType.Code)
            {
                //V2.0: Statt char[] ein string s1 - dient der Sortierung der NutzerTemplates
                string s1;
                // The suffix is built from SlotNr1 only, even for users with two fingers.
                // Examples: slot 5 gives "(I05)", 42 gives "(I42)", 123 gives "(I0123)" and 1234
                // gives "(I1234)".
                ushort slotnr = (ushort)lockToProgram.Users[EntNmb].Item1.SlotNr1;

                if (slotnr < 10)
                {
                    s1 = "(I0" + Convert.ToString(slotnr) + ")";
                }
                else if (slotnr < 100)
                {
                    s1 = "(I" + Convert.ToString(slotnr) + ")";
                }
                else if (slotnr < 1000)
                {
                    s1 = "(I0" + Convert.ToString(slotnr) + ")";
                }
                else
                {
                    s1 = "(I" + Convert.ToString(slotnr) + ")";
                }

                nickName = nickName + s1;

                UserName_FP = nickName.ToCharArray();
            }

            // Empty and null opening codes both take the else branch.
            if (lockToProgram.Users[EntNmb].Item1.OpeningCode != "" && lockToProgram.Users[EntNmb].Item1.OpeningCode != null)
            {
                string s = lockToProgram.Users[EntNmb].Item1.OpeningCode;
                char[] chars = new char[6];
                // ToArray replaces the 6-element array, so AdminConvert receives exactly the
                // code's characters, however many there are.
                chars = s.ToArray<char>();
                UserCode = AdminConvert(chars);
            }
            else
            {
                // Without a code, bytes 0 to 4 of the current UserCode array become 0xEE and byte
                // 5 keeps its value. AdminConvert also puts 0xEE in bytes 3 and 4, so both paths
                // agree there.
                UserCode[0] = 0xEE;
                UserCode[1] = 0xEE;
                UserCode[2] = 0xEE;
                UserCode[3] = 0xEE;
                UserCode[4] = 0xEE;
            }

            // Maps the stored right to the byte kept in UserRight. 0 stays 0, 1 becomes 12, 2
            // becomes 6, 3 becomes 4, 4 becomes 13 and 5 becomes 10. Any other value falls back to
            // 12, the same as right 1.
            switch (lockToProgram.Users[EntNmb].Item1.Right)       // User Right
            {
                case 0:
                    UserRight = 0;
                    break;

                case 1:
                    UserRight = 12;
                    break;

                case 2:
                    UserRight = 6;
                    break;

                case 3:
                    UserRight = 4;
                    break;

                case 4:
                    UserRight = 13;
                    break;

                case 5:
                    UserRight = 10;
                    break;

                default:
                    UserRight = 12;
                    break;

            }

            //-- Benutzer->Verknüpfungen: Zeitzonen-Zuordnung

            byte[] s = new byte[4];
            // s[3] is never set, and only s[0] to s[2] are copied into UserTimerAssignment.
            s[0] = 0x00;
            s[1] = 0x00;
            s[2] = 0x00;

            // A null Timer leaves all three mask bytes at 0.
            if (lockToProgram.Users[EntNmb].Item1.Timer != null)
            {
                byte k = 0;
                // Holds the TimerData index of each matched user interval, for up to 24 matches.
                byte[] UserTimeZone = new byte[24];
                for (int i = 0; i < lockToProgram.Users[EntNmb].Item1.Timer.Intervals.Count; i++)
                {
                    ushort j = 0;
                    bool z = false;
                    // A linear search for the first entry of TimerData.UserIntervals whose start,
                    // end and days equal the user's interval; an interval with no match adds
                    // nothing. Because this is a do-while, TimerData.UserIntervals must hold at
                    // least one entry whenever the user has intervals.
                    do
                    {
                        if (lockToProgram.Users[EntNmb].Item1.Timer.Intervals[i].StartDateTime == TimerData.UserIntervals[j].StartDateTime
                            && lockToProgram.Users[EntNmb].Item1.Timer.Intervals[i].EndDateTime == TimerData.UserIntervals[j].EndDateTime
                            && lockToProgram.Users[EntNmb].Item1.Timer.Intervals[i].DaysRange == TimerData.UserIntervals[j].DaysRange)
                        {
                            // NetwDataCheck writes this interval's 5-byte record into the person
                            // timer table at this same index, so a set bit and a table record
                            // refer to the same interval.
                            UserTimeZone[k] = (byte)j;
                            k += 1;
                            z = true;
                        }
                        j += 1;
                    } while (j < TimerData.UserIntervals.Count && !z);

                }

                if (k > 0)
                {
                    byte o;
                    byte val;
                    byte val2;
                    byte val3;
                    // Each recorded index sets one bit: indices below 8 go into s[2], 8 to 15 go
                    // into s[1] as (index - 8), and 16 to 23 go into s[0] as (index - 16).
                    for (o = 0; o < k; o++)
                    {
                        // Example: index 3 sets s[2] to 0x08, index 10 sets bit 2 of s[1] (0x04),
                        // and index 17 sets bit 1 of s[0] (0x02). Indices of 24 or more set no
                        // bit.
                        if (UserTimeZone[o] >= 0 && UserTimeZone[o] < 8)
                        {
                            val = 1;
                            val <<= UserTimeZone[o];
                            s[2] |= val;
                        }
                        else if (UserTimeZone[o] > (byte)7 && UserTimeZone[o] < (byte)16)
                        {
                            val2 = 1;
                            val2 <<= (UserTimeZone[o] - 8);
                            s[1] |= val2;
                        }
                        else if (UserTimeZone[o] > (byte)15 && UserTimeZone[o] < (byte)24)
                        {
                            val3 = 1;
                            val3 <<= UserTimeZone[o] - 16;
                            s[0] |= val3;
                        }
                    }
                }
                else
                {
                    // No matched interval gives an all-zero mask, the same result as having no
                    // Timer.
                    s[0] = 0x00;
                    s[1] = 0x00;
                    s[2] = 0x00;
                }
            }
            else
            {
                s[0] = 0x00;
                s[1] = 0x00;
                s[2] = 0x00;
            }


            UserTimerAssignment[0] = s[0];
            UserTimerAssignment[1] = s[1];
            UserTimerAssignment[2] = s[2];



            // String-Bearbeitung & -Umwandlung zum ALROLIO120 String
            if (lockToProgram.Users[EntNmb].Item1.EKeyCode.Count > 0)
            {
                // Seriennummer in die Payload schreiben
                EkeySN[0] = lockToProgram.Users[EntNmb].Item1.EKeySerialNumber[0];
                EkeySN[1] = lockToProgram.Users[EntNmb].Item1.EKeySerialNumber[1];
                EkeySN[2] = lockToProgram.Users[EntNmb].Item1.EKeySerialNumber[2];
                EkeySN[3] = lockToProgram.Users[EntNmb].Item1.EKeySerialNumber[3];

                // Schlüssel in die Payload schreiben
                for (int i = 0; i <= 15; i++)
                {
                    // Only the first 16 entries of EKeyCode and the first 4 of EKeySerialNumber
                    // are read, so both lists need at least that many.
                    EkeyKy[i] = lockToProgram.Users[EntNmb].Item1.EKeyCode[i];
                }
                // The electronic key takes precedence. A user who also has transponder data is
                // exported with EKey set and Rfid cleared, and the transponder fields keep their
                // earlier contents.
                EKey = true;
                Rfid = false;
            }
            else if (lockToProgram.Users[EntNmb].Item1.TransponderCode.Count > 0)
            {
                // Seriennummer in die Payload schreiben
                for (int i = 0; i < 10; i++)
                {
                    // TransponderSerialNumber needs at least 10 entries and TransponderCode at
                    // least 16.
                    RfidSN[i] = lockToProgram.Users[EntNmb].Item1.TransponderSerialNumber[i];
                }

                // Schlüssel in die Payload schreiben
                for (int i = 0; i <= 15; i++)
                {
                    RfidKy[i] = lockToProgram.Users[EntNmb].Item1.TransponderCode[i];
                }

                //V3.1: Umstellung von bool-Wert auf Byte zur Angabe des Transponder-Typs
                RfidTyp = (byte)lockToProgram.Users[EntNmb].Item1.TransponderType;

                EKey = false;
                Rfid = true;
            }
            else
            {
                // Payload auf EKey=false setzen wenn kein EKey vorhanden
                EKey = false;
                // With neither a key nor a transponder, both flags are cleared, but the serial and
                // key arrays keep their previous contents.
                Rfid = false;
            }




            // Finger 1 => nur wenn SlotNr1 größer 0
            if (lockToProgram.Users[EntNmb].Item1.SlotNr1 > 0)
            {

                // Slot numbers above 255 are split low byte first. Example: slot 300 gives
                // SlotNr1[0] = 0x2C and SlotNr1[1] = 0x01.
                if (lockToProgram.Users[EntNmb].Item1.SlotNr1 > 255)
                {
                    ushort b = (ushort)lockToProgram.Users[EntNmb].Item1.SlotNr1;
                    SlotNr1[0] = Convert.ToByte(b & 255); b = (ushort)(b >> 8);
                    SlotNr1[1] = Convert.ToByte(b & 255); // 1
                }
                else { SlotNr1[0] = (byte)lockToProgram.Users[EntNmb].Item1.SlotNr1; SlotNr1[1] = 0; }

                Array.Copy(SlotNr1, i8, 3);

                if (lockToProgram.Users[EntNmb].Item1.IsFsPremium1 == true)
                    f1 = true;
                else
                    f1 = false;

                // The 28 payload bytes are read from Biocode1 positions 70 to 97, so a finger
                // biocode must have at least 98 entries. Payload1 bytes 28 and 29 stay as they
                // were.
                for (int i = 0; i < 28; i++)
                {
                    Payload1[i] = lockToProgram.Users[EntNmb].Item1.Biocode1[70 + i];
                }

                Array.Copy(Payload1, i7, Payload1.Length);

                // i1 was sized to Biocode1.Count, so this copies the whole biocode, including the
                // bytes already taken for the payload.
                for (int i = 0; i < lockToProgram.Users[EntNmb].Item1.Biocode1.Count; i++)
                {
                    i1[i] = lockToProgram.Users[EntNmb].Item1.Biocode1[i];
                }
                FingerS1 = true;
            }
            else
            {
                FingerS1 = false;
            }

            // Finger 2 => nur wenn SlotNr2 größer 0
            if (lockToProgram.Users[EntNmb].Item1.SlotNr2 > 0)
            {
                // Same split as for finger 1. FsPremium1 and FsPremium2 are not set here; only the
                // local f1 and f2, which go into the Template, are.
                if (lockToProgram.Users[EntNmb].Item1.SlotNr2 > 255)
                {
                    ushort c = (ushort)lockToProgram.Users[EntNmb].Item1.SlotNr2;
                    SlotNr2[0] = Convert.ToByte(c & 255); c = (ushort)(c >> 8);
                    SlotNr2[1] = Convert.ToByte(c & 255); // 1
                }
                else { SlotNr2[0] = (byte)lockToProgram.Users[EntNmb].Item1.SlotNr2; SlotNr2[1] = 0; }

                Array.Copy(SlotNr2, i9, 3);

                if (lockToProgram.Users[EntNmb].Item1.IsFsPremium2 == true)
                    f2 = true;
                else
                    f2 = false;


                for (int i = 0; i < 28; i++)
                {
                    Payload2[i] = lockToProgram.Users[EntNmb].Item1.Biocode2[70 + i];
                }

                Array.Copy(Payload2, i10, Payload2.Length);


                for (int i = 0; i < lockToProgram.Users[EntNmb].Item1.Biocode2.Count; i++)
                {
                    i2[i] = lockToProgram.Users[EntNmb].Item1.Biocode2[i];
                }

                FingerS2 = true;
            }
            else
            {
                FingerS2 = false;
            }

            //Die Vorbereitung bezieht sich nur auf vorhandene User                    
            if ((FingerS1 == true || FingerS2 == true) && lockToProgram.Users[EntNmb].Item2 != UserToLockRelationType.Code)
            {
                TmpCnt = (ushort)(TmpCnt + 1);   // Bei jeder neuen Bearbeitung hochzählen für eindeutige Sortierung der vorbereiteten Templates

                // The Template is filled only when a finger slot is set and the relation type is
                // not Code, so a Code user with slots, or a finger user with both slots at 0, gets
                // an empty Template. TmpCnt advances only for filled Templates, so numbers run 1,
                // 2, 3 across them when the caller starts at 0.
                Template.TemplateNumber = TmpCnt;
                Template.Fs01Template = i1;  //Template 1 speichern
                Template.Fs01Payload = i7;
                Template.Fs01SlotNr = i8;

                //V2.0: Payload und SlotNr-Daten für ZALBETOR Drucksachenausgabe in die Liste einordnen
                Template.Fs01Prem = f1;
                Template.Fs01Exist = FingerS1;
                Template.Fs02Template = i2;  //Template 2 speichern
                Template.Fs02Payload = i10;
                Template.Fs02SlotNr = i9;
                Template.Fs02Prem = f2;
                Template.Fs02Exist = FingerS2;
            }

            return Template;

        }

        /// <summary>
        /// This function calculates the number of 32-byte packets of a finger template
        /// </summary>
        /// <param name="FsTempl">finger templates of the user</param>
        /// <param name="FsNr">finger number: 2 = finger 2, otherwise finger 1</param>
        /// <returns>number of packets</returns>
        public static byte AnzTempPack(Template FsTempl, byte FsNr)
        {
            // The first two template bytes are read as a little-endian length; the branch on byte
            // 1 gives the same value either way. The length is rounded up to whole 32-byte
            // packets. Example: 0x20, 0x03 gives 800 and 25 packets, and 0x21, 0x03 gives 801 and
            // 26. The result is cast to byte, keeping only the low 8 bits.
            byte erg = 0;
            int cnt = 0;

            // Finger-Templates => Paket-Anzahl errechnen 
            byte b = FsNr;
            // Any FsNr other than 2, including 0, selects finger 1. A missing finger or a zero
            // length gives 0 packets.
            if (b == 2)
            {
                if (FsTempl.Fs02Exist) //check for finger2 data existence
                {
                    if (FsTempl.Fs02Template[1] > 0)
                        cnt = FsTempl.Fs02Template[0] + FsTempl.Fs02Template[1] * 256;
                    else
                        cnt = FsTempl.Fs02Template[0];
                }
            }
            else //check for finger1 data existence
            {
                if (FsTempl.Fs01Exist)
                {
                    if (FsTempl.Fs01Template[1] > 0)
                        cnt = FsTempl.Fs01Template[0] + FsTempl.Fs01Template[1] * 256;
                    else
                        cnt = FsTempl.Fs01Template[0];
                }
            }


            if (cnt > 0) //if count greater than zero
            {
                int erg1 = (cnt) % 32;
                int erg2 = 0;
                if (erg1 > 0)
                    erg2 = cnt / 32 + 1;
                else
                    erg2 = cnt / 32;

                erg = (byte)erg2;
            }
            return erg;
        }

        private byte DayChange(ICommonProgrammingData DaysChk, byte intsNr)
        {
            // Turns the day flags of user interval intsNr into one code, and the first true test
            // wins. Monday with Sunday gives 10, Saturday and Sunday without Monday give 9, and
            // Monday and Friday without Saturday give 8. Otherwise the earliest flagged weekday
            // gives 1 (Monday) to 7 (Sunday). Example: Tuesday with Thursday gives 2. No flag, or
            // an index above 23, gives 0.
            byte result;

            if (intsNr > 23)
                result = 0;
            else if (DaysChk.UserIntervals[intsNr].DaysRange.Monday && DaysChk.UserIntervals[intsNr].DaysRange.Sunday)
                result = 10;            // für die ZALBETOR Version 7 Tage
            else if (!DaysChk.UserIntervals[intsNr].DaysRange.Monday && DaysChk.UserIntervals[intsNr].DaysRange.Saturday && DaysChk.UserIntervals[intsNr].DaysRange.Sunday)
                result = 9;             // für die ZALBETOR Version Sa-So
            else if (DaysChk.UserIntervals[intsNr].DaysRange.Monday && DaysChk.UserIntervals[intsNr].DaysRange.Friday && !DaysChk.UserIntervals[intsNr].DaysRange.Saturday)
                result = 8;             // für die ZALBETOR Version Mo-Sa
            else if (DaysChk.UserIntervals[intsNr].DaysRange.Monday)
                result = 1;
            else if (DaysChk.UserIntervals[intsNr].DaysRange.Tuesday)
                result = 2;
            else if (DaysChk.UserIntervals[intsNr].DaysRange.Wednesday)
                result = 3;
            else if (DaysChk.UserIntervals[intsNr].DaysRange.Thursday)
                result = 4;
            else if (DaysChk.UserIntervals[intsNr].DaysRange.Friday)
                result = 5;
            else if (DaysChk.UserIntervals[intsNr].DaysRange.Saturday)
                result = 6;
            else if (DaysChk.UserIntervals[intsNr].DaysRange.Sunday)
                result = 7;
            else
                result = 0;

            return result;
        }

        private byte PTDayChange(ILock PermDays, byte intsNr)
        {
            // Same coding as DayChange, applied to the lock's permanent timer intervals; indices
            // 14 and above give 0.
            byte result;

            if (intsNr >= 14)
                result = 0;
            else if (PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Monday && PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Sunday)
                result = 10;            // für die ZALBETOR Version 7 Tage
            else if (!PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Monday && PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Saturday && PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Sunday)
                result = 9;             // für die ZALBETOR Version Sa-So
            else if (PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Monday && PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Friday && !PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Saturday)
                result = 8;             // für die ZALBETOR Version Mo-Sa
            else if (PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Monday)
                result = 1;
            else if (PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Tuesday)
                result = 2;
            else if (PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Wednesday)
                result = 3;
            else if (PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Thursday)
                result = 4;
            else if (PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Friday)
                result = 5;
            else if (PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Saturday)
                result = 6;
            else if (PermDays.PermanentTimer.Intervals[intsNr].DaysRange.Sunday)
                result = 7;
            else
                result = 0;

            return result;
        }

        public NetwDataSet NetwDataCheck(ILock lockToProgram, ICommonProgrammingData TimerData)
        {
            // The count fields are set only when the consistency check below passes; otherwise
            // they keep whatever a new NetwDataSet holds.
            NetwDataSet NetDtSt = new NetwDataSet();


            // tCd counts one entry per code and one per finger set, so a code-and-finger user
            // counts twice. tFg counts users with a code, tZhlFg users with fingers, and
            // tZhlPackFg sums the Biocode1 lengths.
            ushort tFg, tCd;
            tFg = tCd = 0;
            ushort tZhlFg, tZhlPackFg;
            tZhlFg = tZhlPackFg = 0;
            byte[] TDayPb = new byte[128];

            byte[] TDayPm;
            byte[] FeierE;
            byte[] FeierM;



            // Relation types not listed in the switch add nothing to any counter.
            for (int tUser = 0; tUser < lockToProgram.Users.Count; tUser++)
            {
                switch (lockToProgram.Users[tUser].Item2)
                {
                    case UserToLockRelationType.Code:
                        tCd++;
                        tFg++;
                        break;
                    case UserToLockRelationType.CodeAndTwoFingers:
                    case UserToLockRelationType.CodeAndOneFinger:
                        tCd++;
                        tZhlFg++;
                        tCd++;
                        tFg++;
                        // Only Biocode1 lengths are summed, also for users with two fingers.
                        tZhlPackFg += (ushort)lockToProgram.Users[tUser].Item1.Biocode1.Count;
                        break;
                    case UserToLockRelationType.OneFinger:
                    case UserToLockRelationType.TwoFingers:
                        tCd++;
                        tZhlFg++;
                        tZhlPackFg += (ushort)lockToProgram.Users[tUser].Item1.Biocode1.Count;
                        break;
                }
            }
            // Each case above adds as much to tCd as to tZhlFg + tFg, so this holds unless a
            // ushort counter wraps. Example: one Code user, one CodeAndOneFinger user and one
            // TwoFingers user give tCd 4, tFg 2 and tZhlFg 2.
            if (tCd == tZhlFg + tFg)
            {
                NetDtSt.GesAnzBenutzer = tCd;
                NetDtSt.GesAnzKeyBenutzer = tFg;
                NetDtSt.GesAnzFsBenutzer = tZhlFg;
                NetDtSt.GesLaengTemplate = tZhlPackFg;
                // The first packet holds 9 users, the second 19 more, so up to 28 users need 2
                // packets. Beyond that the count is 1 + ceil((users - 9) / 19). Example: 48 users
                // give 1 + ceil(39 / 19) = 4.
                if (tCd > 9)
                {
                    if (tCd > 28) // 3 Packages
                    {

                        // Example: 47 users leave 38, a multiple of 19, so 38 / 19 + 1 = 3
                        // packets. 29 users leave 20, so 20 / 19 + 2 = 3 packets.
                        if ((ushort)(tCd - 9) % 19 > 0)
                            NetDtSt.GesAnzPackBenutzer = (ushort)((tCd - 9) / 19 + 2);
                        else
                            NetDtSt.GesAnzPackBenutzer = (ushort)((tCd - 9) / 19 + 1);
                    }
                    else
                        NetDtSt.GesAnzPackBenutzer = 2; // 2 Packages
                }
                else if (tCd > 0)
                    NetDtSt.GesAnzPackBenutzer = 1;
                else
                    NetDtSt.GesAnzPackBenutzer = 0;

                if (tZhlPackFg > 0)
                {
                    // The template length is divided into packets of TemplatePacketSize bytes, rounded up.
                    // Example: 2000 bytes give 2 packets.
                    if ((ushort)(tZhlPackFg % TemplatePacketSize) > 0)
                        NetDtSt.GesAnzPackTemplates = (ushort)(tZhlPackFg / TemplatePacketSize + 1);
                    else
                        NetDtSt.GesAnzPackTemplates = (ushort)(tZhlPackFg / TemplatePacketSize);
                }
                else
                    NetDtSt.GesAnzPackTemplates = 0;
            }

            /*------ TimerPersBez füllen --------*/
            TDayPb = new byte[128];
            byte tag = 0;
            byte cnt = 0;

            // Each user interval takes a 5-byte record at offset 5 * i: day code, start hour,
            // start minute, end hour, end minute. An interval with day code 0 still takes 5 zero
            // bytes, so record positions keep matching the interval indices of the bitmask in
            // UserDataPrepare. The 128-byte table fits 25 records.
            for (byte i = 0; i < TimerData.UserIntervals.Count; i++)
            {
                tag = DayChange(TimerData, i);
                if (tag != 0)
                {
                    TDayPb[cnt] = tag;
                    cnt += 1;
                    TDayPb[cnt] = (byte)TimerData.UserIntervals[i].StartDateTime.Hour;
                    cnt += 1;
                    TDayPb[cnt] = (byte)TimerData.UserIntervals[i].StartDateTime.Minute;
                    cnt += 1;
                    TDayPb[cnt] = (byte)TimerData.UserIntervals[i].EndDateTime.Hour;
                    cnt += 1;
                    TDayPb[cnt] = (byte)TimerData.UserIntervals[i].EndDateTime.Minute;
                    cnt += 1;
                }
                else
                {
                    TDayPb[cnt] = 0x00;
                    cnt += 1;
                    TDayPb[cnt] = 0x00;
                    cnt += 1;
                    TDayPb[cnt] = 0x00;
                    cnt += 1;
                    TDayPb[cnt] = 0x00;
                    cnt += 1;
                    TDayPb[cnt] = 0x00;
                    cnt += 1;
                }
            }
            NetDtSt.PersbezogeTimer = TDayPb;

            /*------ TDayPm füllen --------*/
            TDayPm = new byte[128];
            cnt = 0;

            // A null permanent timer leaves the table all zeros; both branches hand over the same
            // 128-byte array.
            if (lockToProgram.PermanentTimer != null)
            {
                // Records use the same 5-byte layout as the person timer. PTDayChange returns 0
                // from index 14 on, so later intervals become zero records.
                for (byte p = 0; p < lockToProgram.PermanentTimer.Intervals.Count; p++)
                {
                    tag = PTDayChange(lockToProgram, p);
                    if (tag != 0)
                    {
                        TDayPm[cnt] = tag;
                        cnt += 1;
                        TDayPm[cnt] = (byte)lockToProgram.PermanentTimer.Intervals[p].StartDateTime.Hour;
                        cnt += 1;
                        TDayPm[cnt] = (byte)lockToProgram.PermanentTimer.Intervals[p].StartDateTime.Minute;
                        cnt += 1;
                        TDayPm[cnt] = (byte)lockToProgram.PermanentTimer.Intervals[p].EndDateTime.Hour;
                        cnt += 1;
                        TDayPm[cnt] = (byte)lockToProgram.PermanentTimer.Intervals[p].EndDateTime.Minute;
                        cnt += 1;
                    }
                    else
                    {
                        TDayPm[cnt] = 0x00;
                        cnt += 1;
                        TDayPm[cnt] = 0x00;
                        cnt += 1;
                        TDayPm[cnt] = 0x00;
                        cnt += 1;
                        TDayPm[cnt] = 0x00;
                        cnt += 1;
                        TDayPm[cnt] = 0x00;
                        cnt += 1;
                    }
                }
                NetDtSt.PermanentTimer = TDayPm;
            }
            else
            {
                NetDtSt.PermanentTimer = TDayPm;
            }

            /*------ FeierE füllen --------*/
            FeierE = new byte[128];
            cnt = 0;

            if (TimerData.OneTimeVacations != null && TimerData.OneTimeVacations.Count > 0)
            {
                // Each one-time vacation writes start day, month and year minus 2000, then the
                // same for the end; a year 2000 + n is stored as n. A year byte is written only
                // for years after 2000, so a record is 6 bytes only when both years are after
                // 2000. A shorter record shifts all the following ones.
                for (int z1 = 0; z1 < (byte)TimerData.OneTimeVacations.Count; z1++)
                {

                    FeierE[cnt] = (byte)TimerData.OneTimeVacations[z1].DateStart.Day;
                    cnt += 1;
                    FeierE[cnt] = (byte)TimerData.OneTimeVacations[z1].DateStart.Month;
                    cnt += 1;
                    if (TimerData.OneTimeVacations[z1].DateStart.Year > 2000)
                    {
                        FeierE[cnt] = (byte)(TimerData.OneTimeVacations[z1].DateStart.Year - 2000);
                        cnt += 1;
                    }

                    FeierE[cnt] = (byte)TimerData.OneTimeVacations[z1].DateEnd.Day;
                    cnt += 1;
                    FeierE[cnt] = (byte)TimerData.OneTimeVacations[z1].DateEnd.Month;
                    cnt += 1;
                    if (TimerData.OneTimeVacations[z1].DateEnd.Year > 2000)
                    {
                        FeierE[cnt] = (byte)(TimerData.OneTimeVacations[z1].DateEnd.Year - 2000);
                        cnt += 1;
                    }
                }
            }
            NetDtSt.EinzelFeiertage = FeierE;

            /*------ FeierM füllen --------*/
            FeierM = new byte[128];
            cnt = 0;

            if (TimerData.PermanentVacations != null && TimerData.PermanentVacations.Count > 0)
            {
                // Each permanent vacation takes 6 bytes: start day, start month, a fixed 0x63
                // byte, end day, end month and 0x63 again. The 0x63 bytes sit where one-time
                // records carry the year offset, and 21 records fit in the 128 bytes.
                for (int k = 0; k < (byte)TimerData.PermanentVacations.Count; k++)
                {
                    FeierM[cnt] = (byte)TimerData.PermanentVacations[k].DateStart.Day;
                    cnt += 1;
                    FeierM[cnt] = (byte)TimerData.PermanentVacations[k].DateStart.Month;
                    cnt += 1;
                    FeierM[cnt] = 0x63;
                    cnt += 1;
                    FeierM[cnt] = (byte)TimerData.PermanentVacations[k].DateEnd.Day;
                    cnt += 1;
                    FeierM[cnt] = (byte)TimerData.PermanentVacations[k].DateEnd.Month;
                    cnt += 1;
                    FeierM[cnt] = 0x63;
                    cnt += 1;
                }
            }
            NetDtSt.PermanentFeiertage = FeierM;

            return NetDtSt;
        }
    }
}
