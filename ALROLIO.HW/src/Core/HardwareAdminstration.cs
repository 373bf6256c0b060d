/*
 * Classifies a unit by its four-byte serial number and derives settings from it. Each query reads
 * the serial big-endian into a uint and tests it against the range constants in a fixed order,
 * returning on the first match: ModulType yields the unit type, MaximaleAnzahlBenutzer the user
 * limit, and the other checks yield feature flags and a fingerprint user-name value.
 * Hdw_GesamtStatus runs all serial-based checks and stores the results in properties, while
 * FpResetStatus looks at the lock's user list instead. Apart from those two methods, the queries
 * leave the fields untouched.
 */
using System.IO.Ports;
using ALROLIO.HW.Data;
using ALROLIO.HW.Interfaces;
using System.Threading;
using ALROLIO.HW.Exceptions;

namespace ALROLIO.HW.Core
{
    public class HardwareAdminstration
    {
        //SN9 wert bei secuENTRY

        // bei secuENTRYpro
        public const uint secuENTRY_Start_Sn = 0x102D0001;      // 271.384.577 
        /// <summary>
        /// Each FPname_Start constant marks the start of an upper sub-range inside its family's
        /// range; only FP_UserName uses them, to decide which serials get a fingerprint user-name
        /// value.
        /// </summary>
        public const uint secuENTRY_FPname_Start_Sn = 0x10310000;
        public const uint secuENTRY_End_Sn = 0x1031FFFF;        // 271.712.255

        public const uint secuENTRYpro_Start_Sn = 0x10320001;   // 271.712.257
        public const uint secuENTRYpro_FPname_Start_Sn = 0x10360000;
        public const uint secuENTRYpro_End_Sn = 0x1036FFFF;     // 272.039.935
        public const uint ENTRY_TWIN_7010_Start_Sn = 0x107A0000;
        public const uint ENTRY_TWIN_7010_FPname_Start_Sn = 0x107E0000;
        public const uint ENTRY_TWIN_7010_End_Sn = 0x107EFFFF;
        //SN10 wert bei secuENTRYeasy
        public const uint secuENTRYeasy_Start_Sn = 0x10600001;  // 274.726.913 
        public const uint secuENTRYeasy_End_Sn = 0x106000D9;    // 274.727.129
        public const uint secuENTRYeasy_Start_SnV2 = 0x106000DA;  // 274.727.130
        public const uint secuENTRYeasy_FPname_Start_Sn = 0x10640000;
        public const uint secuENTRYeasy_End_SnV2 = 0x1064FFFF;  // 275.054.591

        public const uint secuENTRYproEasy_Start_Sn = 0x10650001; // 275.054.593
        public const uint secuENTRYproEasy_End_Sn = 0x10650029;   // 275.054.633  
        public const uint secuENTRYproEasy_Start_SnV2 = 0x10650030;  // 275.054.640
        public const uint secuENTRYproEasy_FPname_Start_SnV2 = 0x10690000;
        public const uint secuENTRYproEasy_End_SnV2 = 0x1069FFFF; // 275.382.271

        public const uint secuENTRY_Duo_Start_Sn = 0x10800000;        // 276.824.064
        public const uint secuENTRY_Duo_FPname_Start_Sn = 0x10807000;
        public const uint secuENTRY_Duo_End_Sn = 0x10807FFF;        // 276.856.831

        public const uint secuENTRY_Relay_Start = 0x10500001;   // 273.678.337
        /// <summary>
        /// Relay_End equals Relay_StartV2, so the relay checks that compare with &lt; end the first
        /// range one below where the second begins; a const may refer to one declared further down.
        /// </summary>
        public const uint secuENTRY_Relay_End = secuENTRY_Relay_StartV2;
        public const uint secuENTRY_Relay_StartV2 = 0x10500031;   // 273.678.385
        public const uint secuENTRY_Relay_FPname_StartV2 = 0x10540001;
        public const uint secuENTRY_Relay_EndV2 = 0x1054FFFF; // 274.006.015

        public const uint secuENTRY_Keypad_Start = 0x100A0001;      // 269.090.817 / Keypad
        public const uint secuENTRY_Keypad_End = 0x100EFFFF;        // 269.418.495
        
        public const uint secuENTRY_KeypadFP_Start = 0x100F0001;    // 269.418.497 / Keypad und Fingerprint
        public const uint secuENTRY_KeypadFP_End = 0x1009FFFF;      // 269.090.815 


        //MaxUserNr
        private ushort iMaxAnzahl_Benutzer;
        /// <summary>
        /// Backs FingerPrint_UserName and is filled from FP_UserName by Hdw_GesamtStatus.
        /// </summary>
        private ushort userName;

        //Modul TYPE
        private UnitType modType;

        //FingerPrintReset
        private bool fpReset;

        //StatusAbfrage
        private bool statusabfrage;
        /// <summary>
        /// These backing fields have names that differ from their properties: timeActive backs
        /// ControllActiveTimer, setModUsPeTm backs EnergyOption and usePowerRelayTimer backs
        /// RfidPrtkl.
        /// </summary>
        private bool timeActive;
        private bool setModUsPeTm;
        private bool usePowerRelayTimer;
        
        //E Key Reset
        private bool reset_Aw_Ekey;

        /// <summary>
        /// Back UsPeTimer and TRSEVerzogZeit; nothing in this class sets them except those property
        /// setters.
        /// </summary>
        private bool usPeTimer;
        private bool trseVerzogZeit;

        /// <summary>
        /// Reads the first four bytes as a big-endian unsigned number, e.g. {0x10, 0x32, 0x00,
        /// 0x01} gives 0x10320001, the first secuENTRYpro serial. The array needs at least four
        /// bytes; any further bytes are ignored.
        /// </summary>
        private uint intvalueConvert(byte[] bytevalue)
        {
            uint part1 = (uint)bytevalue[0] << 24;
            uint part2 = (uint)(bytevalue[1] << 16);
            uint combined12 = ((part1) | (part2));
            uint part3 = (uint)(bytevalue[2] << 8);
            uint combined123 = (combined12 | part3);
            uint result = (combined123 | bytevalue[3]);

            return result;
        }

        //MUSS SN eingeben
        //liefert max Anzahl der Benutzer zurück
        public ushort MaximaleAnzahlBenutzer(byte[] Serial)
        {
            // Returns 49 for the secuENTRY and secuENTRYeasy families and 1999 for the pro, TWIN,
            // proEasy, Duo and relay families, stopping at the first matching range. The relay
            // ranges use an exclusive upper bound, so a serial equal to secuENTRY_Relay_EndV2 gets
            // the default 49.
            uint snTemp = intvalueConvert(Serial);
            ushort maxUser;

            //Abfrage welcher Schlosstyp vorliegt
            //"secuENTRY" Schloss von der Tastatur ohne fingerprint
            if (snTemp >= secuENTRY_Start_Sn && snTemp <= secuENTRY_End_Sn)
            {
                maxUser = 49;
                return maxUser;
            }
            //"secuENTRYpro" Schloss 
            if (snTemp >= secuENTRYpro_Start_Sn && snTemp <= secuENTRYpro_End_Sn)
            {
                maxUser = 1999; // intern werden auch 9 benutzer benötigt wenn der Maximale Benutzer 1990 ist.
                return maxUser;
            }

            if (snTemp >= ENTRY_TWIN_7010_Start_Sn && snTemp <= ENTRY_TWIN_7010_End_Sn)
            {
                maxUser = 1999; // intern werden auch 9 benutzer benötigt wenn der Maximale Benutzer 1990 ist.
                return maxUser;
            }

            if (snTemp >= secuENTRYeasy_Start_Sn && snTemp <= secuENTRYeasy_End_Sn)
            {
                maxUser = 49;
                return maxUser;
            }

            if (snTemp >= secuENTRYeasy_Start_SnV2 && snTemp <= secuENTRYeasy_End_SnV2)
            {
                maxUser = 49;
                return maxUser;
            }

            if (snTemp >= secuENTRYproEasy_Start_Sn && snTemp <= secuENTRYproEasy_End_Sn)
            {
                maxUser = 1999;
                return maxUser;
            }

            if (snTemp >= secuENTRYproEasy_Start_SnV2 && snTemp <= secuENTRYproEasy_End_SnV2)
            {
                maxUser = 1999;
                return maxUser;
            }

            if (snTemp >= secuENTRY_Duo_Start_Sn && snTemp <= secuENTRY_Duo_End_Sn)
            {
                maxUser = 1999;
                return maxUser;
            }

            //Powerrelay

            if (snTemp >= secuENTRY_Relay_Start && snTemp < secuENTRY_Relay_End)
            {
                maxUser = 1999;
                return maxUser;
            }

            //Powerrelay V2
            if (snTemp >= secuENTRY_Relay_StartV2 && snTemp < secuENTRY_Relay_EndV2)
            {
                maxUser = 1999;
                return maxUser;
            }

            //im Zweifelsfall auf einen kleinen Wert setzen falls Schlossfamilie nicht hinterlegt ist
            maxUser = 49;
            return maxUser;
        }

        //Schlosstyp
        public UnitType ModulType(byte[] Serial)
        {
            // Maps the serial to a UnitType in the same range order as MaximaleAnzahlBenutzer; the
            // TWIN range yields secuENTRYproTWIN, the Duo range secuENTRYproEasyDUO, and a serial
            // in no range, such as 0x1065002A between the two proEasy ranges, yields
            // UnitType.None.
            uint snTemp = intvalueConvert(Serial);

            UnitType modeType;

            //Abfrage welcher Schlosstyp vorliegt
            //"secuENTRY" Schloss von der Tastatur ohne fingerprint
            if (snTemp >= secuENTRY_Start_Sn && snTemp <= secuENTRY_End_Sn)
            {
                modeType = UnitType.secuENTRY;
                return modeType;
            }

            //"secuENTRYpro" Schloss 
            if (snTemp >= secuENTRYpro_Start_Sn && snTemp <= secuENTRYpro_End_Sn)
            {
                modeType = UnitType.secuENTRYpro;
                return modeType;
            }

            if (snTemp >= ENTRY_TWIN_7010_Start_Sn && snTemp <= ENTRY_TWIN_7010_End_Sn)
            {
                modeType = UnitType.secuENTRYproTWIN;
                return modeType;
            }
            //"Entry easy"
            if (snTemp >= secuENTRYeasy_Start_Sn && snTemp <= secuENTRYeasy_End_Sn)
            {
                modeType = UnitType.secuENTRYeasy;
                return modeType;
            }

            if (snTemp >= secuENTRYeasy_Start_SnV2 && snTemp <= secuENTRYeasy_End_SnV2)
            {
                modeType = UnitType.secuENTRYeasyV2;
                return modeType;
            }

            //"Entry proEasy"
            if (snTemp >= secuENTRYproEasy_Start_Sn && snTemp <= secuENTRYproEasy_End_Sn)
            {
                modeType = UnitType.secuENTRYproeasy;
                return modeType;
            }
            if (snTemp >= secuENTRYproEasy_Start_SnV2 && snTemp <= secuENTRYproEasy_End_SnV2)
            {
                modeType = UnitType.secuENTRYproeasyV2;
                return modeType;
            }

            if (snTemp >= secuENTRY_Duo_Start_Sn && snTemp <= secuENTRY_Duo_End_Sn)
            {
                modeType = UnitType.secuENTRYproEasyDUO;
                return modeType;
            }

            //Powerrelay
            if (snTemp >= secuENTRY_Relay_Start && snTemp < secuENTRY_Relay_End)
            {
                // With the exclusive upper bound, 0x10500030 is still Control while 0x10500031,
                // the value of Relay_StartV2, already falls to ControlV2.
                modeType = UnitType.Control;
                return modeType;
            }

            //V2 Powerrelay
            if (snTemp >= secuENTRY_Relay_StartV2 && snTemp < secuENTRY_Relay_EndV2)
            {
                modeType = UnitType.ControlV2;
                return modeType;
            }

            modeType = UnitType.None;
            return modeType;
        }

        //FingerprintReset
        public bool FpResetStatus(byte[] Serial, ILock lockToProgram)
        {
            // Returns true as soon as any user of the lock has a one- or two-finger relation, also
            // storing the result in FpReset. The local modType hides the field of the same name,
            // so ModType is not changed here.
            UnitType modType = ModulType(Serial);
            fpReset = false;

            if (modType == UnitType.secuENTRY_keypad)
            {
                fpReset = false;
                return false;
            }

            // An empty user list skips the loop and gives false, with FpReset left false.
            for (int k = 0; k < lockToProgram.Users.Count; k++)
            {
                //User der gelöscht werden sollen (Finger 1)
                if (lockToProgram.Users[k].Item2.ToRelationType() == UserToLockRelationType.OneFinger || lockToProgram.Users[k].Item2.ToRelationType() == UserToLockRelationType.TwoFingers)
                {
                    fpReset = true;
                    return true;
                }
            }

            return false;
        }

        //Activierungs Timer wird überprüft 
        public bool CntActiveTimer(byte[] Serial)
        {
            // True only for the two relay ranges. Unlike the other checks, both bounds are
            // inclusive here, but since both branches return true, the shared boundary value
            // Relay_End gives true either way.
            uint snTemp = intvalueConvert(Serial);

            //Abfrage welcher Schlosstyp vorliegt
            //Powerrelay Ändeung ReturnTiming
            if (snTemp >= secuENTRY_Relay_Start && snTemp <= secuENTRY_Relay_End)
            {
                return true;
            }

            //Powerrelay V2 Ändeung ReturnTiming
            if (snTemp >= secuENTRY_Relay_StartV2 && snTemp <= secuENTRY_Relay_EndV2)
            {
                return true;
            }

            return false;
        }

        //Log Save Option wird überprüft
        public bool EnergySaveOption(byte[] Serial)
        {
            // True for every keypad family and the first relay range, and false for relay V2 and
            // unknown serials. The easy and proEasy families are each tested as one span from the
            // first start to the V2 end, so serials between their two ranges, e.g. 0x1065002A to
            // 0x1065002F, also give true although ModulType returns None for them.
            uint snTemp = intvalueConvert(Serial);
            //Abfrage welcher Schlosstyp vorliegt
            //"secuENTRY" Schloss von der Tastatur ohne fingerprint
            if (snTemp >= secuENTRY_Start_Sn && snTemp <= secuENTRY_End_Sn)
            {
                return true;
            }

            //"secuENTRYpro" Schloss 
            if (snTemp >= secuENTRYpro_Start_Sn && snTemp <= secuENTRYpro_End_Sn)
            {
                return true;
            }

            if (snTemp >= ENTRY_TWIN_7010_Start_Sn && snTemp <= ENTRY_TWIN_7010_End_Sn)
            {
                return true;
            }

            //"secuENTRYeasy"Schlösser 
            if (snTemp >= secuENTRYeasy_Start_Sn && snTemp <= secuENTRYeasy_End_SnV2)
            {
                return true;
            }

            //"secuENTRYproEasy" Schlösser 
            if (snTemp >= secuENTRYproEasy_Start_Sn && snTemp <= secuENTRYproEasy_End_SnV2)
            {
                return true;
            }

            if (snTemp >= secuENTRY_Duo_Start_Sn && snTemp <= secuENTRY_Duo_End_Sn)
            {
                return true;
            }


            //Powerrelay
            if (snTemp >= secuENTRY_Relay_Start && snTemp < secuENTRY_Relay_End)
            {
                return true;
            }

            return false;
        }

        //Reset Option (Nur bei secuENTRY möglich)
        public bool RfidPrtklOption(byte[] Serial)
        {
            // Returns false for the first easy, proEasy and relay ranges and true for secuENTRY,
            // pro, easy V2, proEasy V2, Duo and relay V2; the TWIN range is not tested and, like
            // unknown serials, gives false.
            uint snTemp = intvalueConvert(Serial);

            if (snTemp >= secuENTRY_Start_Sn && snTemp <= secuENTRY_End_Sn)
            {
                //Abfrage welcher Schlosstyp vorliegt
                //"secuENTRY" Schloss von der Tastatur ohne fingerprint

                return true;
            }

            //"secuENTRYpro" Schloss 
            if (snTemp >= secuENTRYpro_Start_Sn && snTemp <= secuENTRYpro_End_Sn)
            {
                return true;
            }

            if (snTemp >= secuENTRYeasy_Start_Sn && snTemp <= secuENTRYeasy_End_Sn)
            {
                return false;
            }

            //"secuENTRYeasy" Schloss 
            if (snTemp >= secuENTRYeasy_Start_SnV2 && snTemp <= secuENTRYeasy_End_SnV2)
            {
                return true;
            }

            if (snTemp >= secuENTRYproEasy_Start_Sn && snTemp <= secuENTRYproEasy_End_Sn)
            {
                return false;
            }

            //"secuENTRYproEasy" Schloss
            if (snTemp >= secuENTRYproEasy_Start_SnV2 && snTemp <= secuENTRYproEasy_End_SnV2)
            {
                return true;
            }

            //"secuENTRY DUO" Schloss 
            if (snTemp >= secuENTRY_Duo_Start_Sn && snTemp <= secuENTRY_Duo_End_Sn)
            {
                return true;
            }


            //Powerrelay
            if (snTemp >= secuENTRY_Relay_Start && snTemp < secuENTRY_Relay_End)
            {
                return false;
            }

            //Powerrelay V2
            if (snTemp >= secuENTRY_Relay_StartV2 && snTemp < secuENTRY_Relay_EndV2)
            {
                return true;
            }

            return false;
        }

        public ushort FP_UserName(byte[] Serial)
        {
            // Returns 1 when the serial lies in the FP sub-range at the top of a keypad family,
            // 1999 for the relay V2 FP sub-range, and 0 otherwise; e.g. 0x10310005 gives 1, while
            // 0x102D0001 from the same family gives 0.
            uint snTemp = intvalueConvert(Serial);
            ushort usrName;

            //Abfrage welcher Schlosstyp vorliegt
            //"secuENTRY" Schloss von der Tastatur ohne fingerprint
            if (snTemp >= secuENTRY_FPname_Start_Sn && snTemp <= secuENTRY_End_Sn)
            {
                usrName = 1;
                return usrName;
            }

            //"secuENTRYpro" Schloss 
            if (snTemp >= secuENTRYpro_FPname_Start_Sn && snTemp <= secuENTRYpro_End_Sn)
            {
                usrName = 1;
                return usrName;
            }

            if (snTemp >= ENTRY_TWIN_7010_FPname_Start_Sn && snTemp <= ENTRY_TWIN_7010_End_Sn)
            {
                usrName = 1;
                return usrName;
            }

            if (snTemp >= secuENTRYeasy_FPname_Start_Sn && snTemp <= secuENTRYeasy_End_SnV2)
            {
                //secuENTRYeasy"
                usrName = 1;
                return usrName;
            }

            //"secuENTRYproEasy" Schloss  
            if (snTemp >= secuENTRYproEasy_FPname_Start_SnV2 && snTemp <= secuENTRYproEasy_End_SnV2)
            {
                usrName = 1;
                return usrName;
            }

            if (snTemp >= secuENTRY_Duo_FPname_Start_Sn && snTemp <= secuENTRY_Duo_End_Sn)
            {
                usrName = 1;
                return usrName;
            }

            // The relay V2 sub-range returns 1999 instead of 1, and its end is exclusive, so
            // 0x1054FFFF itself gives 0.
            if (snTemp >= secuENTRY_Relay_FPname_StartV2 && snTemp < secuENTRY_Relay_EndV2)
            {
                usrName = 1999;
                return usrName;
            }

            return 0;
        }


        /// <summary>
        /// Recomputes every serial-based property in one pass and overwrites them. FpReset,
        /// Statusabfrage, AwEkeyReset, UsPeTimer and TRSEVerzogZeit keep their values, and
        /// FpResetStatus must be called separately for the fingerprint flag.
        /// </summary>
        public void Hdw_GesamtStatus(byte[] UnitSn)
        {
            MaxAnzahl_Benutzer = MaximaleAnzahlBenutzer(UnitSn);
            ModType = ModulType(UnitSn);
            ControllActiveTimer = CntActiveTimer(UnitSn);
            EnergyOption = EnergySaveOption(UnitSn);
            RfidPrtkl = RfidPrtklOption(UnitSn);
            FingerPrint_UserName = FP_UserName(UnitSn);
        }
        
        /// <summary>
        /// Until Hdw_GesamtStatus runs, MaxAnzahl_Benutzer holds the constructor value, 47 by
        /// default, rather than the 49 that MaximaleAnzahlBenutzer falls back to, and ModType is
        /// None.
        /// </summary>
        public HardwareAdminstration(ushort MaxUser = 47, bool StatusA = false, bool ActvTm = false)
        {
            MaxAnzahl_Benutzer = MaxUser;
            Statusabfrage = StatusA;
            ControllActiveTimer = ActvTm;
            this.modType = UnitType.None;
            FpReset = false;
            reset_Aw_Ekey = false;
        }

        #region Eigenschaften

        public ushort MaxAnzahl_Benutzer
        {
            get { return iMaxAnzahl_Benutzer; }
            set { iMaxAnzahl_Benutzer = value; }
        }

        public ushort FingerPrint_UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public bool Statusabfrage
        {
            get { return statusabfrage; }
            set { statusabfrage = value; }
        }

        public bool ControllActiveTimer
        {
            get { return timeActive; }
            set { timeActive = value; }
        }

        /// <summary>
        /// Besides this setter, FpResetStatus also writes the backing field.
        /// </summary>
        public bool FpReset
        {
            get { return fpReset; }
            set { fpReset = value; }
        }

        public UnitType ModType
        {
            get { return modType; }
            set { modType = value; }
        }

        public bool EnergyOption
        {
            get { return setModUsPeTm; }
            set { setModUsPeTm = value; }
        }

        public bool RfidPrtkl
        {
            get { return usePowerRelayTimer; }
            set { usePowerRelayTimer = value; }
        }

        public bool AwEkeyReset
        {
            get { return reset_Aw_Ekey; }
            set { reset_Aw_Ekey = value; }
        }

        public bool UsPeTimer
        {
            get { return usPeTimer; }
            set { usPeTimer = value; }
        }

        public bool TRSEVerzogZeit
        {
            get { return trseVerzogZeit; }
            set { trseVerzogZeit = value; }
        }

        #endregion

   }
}
