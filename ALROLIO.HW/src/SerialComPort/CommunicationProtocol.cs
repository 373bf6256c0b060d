/*
 * Builds serial frames from a ComDataSet, sends them over the shared HardwareEntry.RS232 port and
 * waits for a status that marks a reply. InterfaceSetup keeps the retry count and reply flag per
 * instance. Its timeout, length, status, connection type and transmit and receive buffers are
 * static, so every instance, including each ComDataSet, reads and writes the same values.
 * ComDataSet adds the transmit fields of one request and, also as static fields, the values of the
 * last received reply. ComProtocol.Data_Transmit lays out the header and payload in the shared
 * transmit buffer, stores a checksum from CrC, then sends once or retries while polling Status.
 * Because the state is static, two exchanges running at once would use the same buffer and status.
 */
namespace ALROLIO.HW.SerialComPort
{
    #region using Directives

    using System;
    using System.Threading;

    using Com = HardwareEntry;

    #endregion using Directives

    /// <summary>
    /// Class ComDataSet.
    /// </summary>
    public class ComDataSet : InterfaceSetup
    {
        #region Private Datenelemente

        /// <summary>
        /// Total frame length in bytes, header and checksum included. Data_Transmit writes it to
        /// byte 1 and sends exactly this many bytes, so it has to fit in a byte.
        /// </summary>
        private ushort txD_len;
        private ushort laeTemplt;
        /// <summary>
        /// Static: the header byte written at frame index 2 is shared by all ComDataSet instances,
        /// so setting TxD_STB on one changes it for every other.
        /// </summary>
        private static byte sTB;
        private static bool stxCheck;
        /// <summary>
        /// A static 16-byte array shared by all instances; the AesKey setter replaces the array
        /// reference for every instance at once.
        /// </summary>
        private static byte[] AES_Key = new byte[16];
        /// <summary>
        /// Four-byte serial-number and six-byte address buffers. The setters store the caller's
        /// array reference rather than copying into these arrays.
        /// </summary>
        private byte[] txD_SNS = new byte[4];
        private byte[] txD_MCS = new byte[6];
        private byte[] txD_SNE = new byte[4];
        private byte[] txD_MCE = new byte[6];
        private byte[] txD_SNUn00 = new byte[4];
        private byte[] txD_MacUn00 = new byte[6];
        private byte[] txD_SNUn01 = new byte[4];
        private byte[] txD_MacUn01 = new byte[6];
        private byte[] txD_SNUn02 = new byte[4];
        private byte[] txD_MacUn02 = new byte[6];
        private byte[] txD_SNUn03 = new byte[4];
        private byte[] txD_MacUn03 = new byte[6];
        /// <summary>
        /// Payload that Data_Transmit copies into the frame. It is 100 bytes, the same size as the
        /// static transmit buffer.
        /// </summary>
        private byte[] txD_NtzD = new byte[100];
        private byte paketZaehler;
        private byte gesamtZahlPakete;
        private byte verschluesselung;
        private byte typeStatus;
        private byte anzVorgaenge;
        /// <summary>
        /// Frame layout selector. A value of 2 puts the payload right after the header byte at
        /// index 2. Any other value keeps fixed bytes at 3 and 4 and starts the payload at 5. Both
        /// constructors set 1.
        /// </summary>
        private byte protklType;
        private byte dongleCrypt;
        private byte empfType;
        #endregion Private Datenelemente

        #region Konstruktoren

        /// <summary>
        /// The default InterfaceSetup constructor runs first, so there are 3 attempts, a reply is
        /// expected and the shared Status is reset to 3.
        /// </summary>
        public ComDataSet()
        {
            this.txD_len = 0;
            this.protklType = 1;
            this.dongleCrypt = 0;
            this.empfType = 0;
        }

        /// <summary>
        /// The base constructor caps the attempt count at 10 and raises the shared reply timeout to
        /// at least 80 polls. It leaves the shared Status unchanged.
        /// </summary>
        public ComDataSet(byte AnzahlWiederholungen, bool Antwort, ushort AntwortZeit)
            : base(AnzahlWiederholungen, Antwort, AntwortZeit)
        {
            this.txD_len = 0;
            this.protklType = 1;
            this.dongleCrypt = 0;
            this.empfType = 0;
        }

        #endregion Konstruktoren

        #region Zugriff auf Datenelemente

        public ushort TxD_len
        {
            set
            {
                this.txD_len = value;
            }
            get
            {
                return this.txD_len;
            }
        }

        public byte TxD_STB
        {
            set
            {
                sTB = value;
            }
            get
            {
                return sTB;
            }
        }

        public byte[] TxD_SNS
        {
            set
            {
                this.txD_SNS = value;
            }
            get
            {
                return this.txD_SNS;
            }
        }

        public byte[] TxD_MCS
        {
            set
            {
                this.txD_MCS = value;
            }
            get
            {
                return this.txD_MCS;
            }
        }

        public byte[] TxD_SNE
        {
            set
            {
                this.txD_SNE = value;
            }
            get
            {
                return this.txD_SNE;
            }
        }

        public byte[] TxD_MCE
        {
            set
            {
                this.txD_MCE = value;
            }
            get
            {
                return this.txD_MCE;
            }
        }

        public byte[] TxD_SNUn00
        {
            set
            {
                this.txD_SNUn00 = value;
            }
            get
            {
                return this.txD_SNUn00;
            }
        }

        public byte[] TxD_MacUn00
        {
            set
            {
                this.txD_MacUn00 = value;
            }
            get
            {
                return this.txD_MacUn00;
            }
        }

        public byte[] TxD_SNUn01
        {
            set
            {
                this.txD_SNUn01 = value;
            }
            get
            {
                return this.txD_SNUn01;
            }
        }

        public byte[] TxD_MacUn01
        {
            set
            {
                this.txD_MacUn01 = value;
            }
            get
            {
                return this.txD_MacUn01;
            }
        }

        public byte[] TxD_SNUn02
        {
            set
            {
                this.txD_SNUn02 = value;
            }
            get
            {
                return this.txD_SNUn02;
            }
        }

        public byte[] TxD_MacUn02
        {
            set
            {
                this.txD_MacUn02 = value;
            }
            get
            {
                return this.txD_MacUn02;
            }
        }

        public byte[] TxD_SNUn03
        {
            set
            {
                this.txD_SNUn03 = value;
            }
            get
            {
                return this.txD_SNUn03;
            }
        }

        public byte[] TxD_MacUn03
        {
            set
            {
                this.txD_MacUn03 = value;
            }
            get
            {
                return this.txD_MacUn03;
            }
        }

        public byte[] TxD_NtzD
        {
            set
            {
                this.txD_NtzD = value;
            }
            get
            {
                return this.txD_NtzD;
            }
        }

        public ushort LaeTemplt
        {
            get
            {
                return this.laeTemplt;
            }
            set
            {
                this.laeTemplt = value;
            }
        }

        public byte PaketZaehler
        {
            set
            {
                this.paketZaehler = value;
            }
            get
            {
                return this.paketZaehler;
            }
        }

        public byte GesamtZahlPakete
        {
            set
            {
                this.gesamtZahlPakete = value;
            }
            get
            {
                return this.gesamtZahlPakete;
            }
        }

        public byte Verschluesselung
        {
            set
            {
                this.verschluesselung = value;
            }
            get
            {
                return this.verschluesselung;
            }
        }

        public bool StxCheck
        {
            get
            {
                return stxCheck;
            }
            set
            {
                stxCheck = value;
            }
        }

        public byte TypeStatus
        {
            set
            {
                this.typeStatus = value;
            }
            get
            {
                return this.typeStatus;
            }
        }

        public byte AnzVorgaenge
        {
            set
            {
                this.anzVorgaenge = value;
            }
            get
            {
                return this.anzVorgaenge;
            }
        }

        public byte ProtklType
        {
            set
            {
                this.protklType = value;
            }
            get
            {
                return this.protklType;
            }
        }

        public byte DongleCrypt
        {
            set
            {
                this.dongleCrypt = value;
            }
            get
            {
                return this.dongleCrypt;
            }
        }

        public byte[] AesKey
        {
            get
            {
                return AES_Key;
            }
            set
            {
                AES_Key = value;
            }
        }

        public byte EmpfType
        {
            set
            {
                this.empfType = value;
            }
            get
            {
                return this.empfType;
            }
        }

        /// <summary>
        /// Each RxD_ property below reads or writes a static field, so it shows the last value
        /// stored through any instance; RxD_MCS is a static property as well.
        /// </summary>
        public ushort RxD_len
        {
            get
            {
                return rxD_len;
            }
            set
            {
                rxD_len = value;
            }
        }

        public byte RxD_STB
        {
            get
            {
                return rxD_STB;
            }
            set
            {
                rxD_STB = value;
            }
        }

        public byte RxD_LQI
        {
            get
            {
                return rxD_LQI;
            }
            set
            {
                rxD_LQI = value;
            }
        }

        public byte RxD_RSSI
        {
            get
            {
                return rxD_RSSI;
            }
            set
            {
                rxD_RSSI = value;
            }
        }

        public byte[] RxD_SNS
        {
            get
            {
                return rxD_SNS;
            }
            set
            {
                rxD_SNS = value;
            }
        }

        public static byte[] RxD_MCS
        {
            get
            {
                return rxD_MCS;
            }
            set
            {
                rxD_MCS = value;
            }
        }

        public byte[] RxD_NtzD
        {
            get
            {
                return rxD_NtzD;
            }
            set
            {
                rxD_NtzD = value;
            }
        }

        public byte RxD_Status
        {
            get
            {
                return rxD_Status;
            }
            set
            {
                rxD_Status = value;
            }
        }

        #endregion Zugriff auf Datenelemente

        #region Variablen empfangene Daten

        /// <summary>
        /// Static reply fields shared by all instances. The 600-byte payload matches the size of
        /// InterfaceSetup's static receive buffer.
        /// </summary>
        private static ushort rxD_len;
        private static byte rxD_STB;
        private static byte rxD_LQI;
        private static byte rxD_RSSI;
        private static byte[] rxD_SNS = new byte[4];
        private static byte[] rxD_MCS = new byte[6];
        private static byte[] rxD_NtzD = new byte[600];
        private static byte rxD_Status;

        #endregion Variablen empfangene Daten
    }

    /// <summary>
    /// Class ComProtocol.
    /// </summary>
    public class ComProtocol
    {
        /// <summary>
        /// Checksum helper applied to each frame as it is built.
        /// </summary>
        CrC CRC = new CrC();

        #region Protokoll eigentlicher Datenaustausch

        public byte Data_Transmit(ComDataSet CDts)
        {
            byte ConType = CDts.ConectType;
            byte Status_ = 0xFF;
            // Constructing this resets the static Status to 3. Its TxData is the same static array
            // every InterfaceSetup uses, so the frame below is built in that shared buffer.
            InterfaceSetup Port = new InterfaceSetup();

            #region encoded data
            try
            {
            Port.TxData[0] = 0x02;
            // Convert.ToByte throws when TxD_len exceeds 255, and the catch turns that into result
            // 2.
            Port.TxData[1] = Convert.ToByte(CDts.TxD_len);
            Port.TxData[2] = CDts.TxD_STB;
            Port.TxData[3] = 0x03;
            Port.TxData[4] = 0x00;

            // Protocol 2 copies from index 3 and overwrites the fixed bytes 0x03 and 0x00, while
            // other types start at 5. Both loops run up to TxD_len inclusive.
            if (CDts.ProtklType == 2)
            {
                for (int i = 3; i <= CDts.TxD_len; ++i)
                {
                    Port.TxData[i] = CDts.TxD_NtzD[i - 3];
                }
            }
            else
            {

                for (int i = 5; i <= CDts.TxD_len; ++i)
                {
                        Port.TxData[i] = CDts.TxD_NtzD[i - 5];
                    }
            }
            byte u = Port.TxData[1];
            // The checksum covers bytes 0 to len-2 and is stored at len-1, replacing any payload
            // copied there. Example with type 1 and TxD_len 8: payload bytes 0-3 land at 5-8, byte
            // 7 becomes the CRC of bytes 0-6, and Laenge 8 sends bytes 0-7. A length of 0 makes
            // u-1 negative, so Convert.ToByte throws and the result is 2.
            Port.TxData[Convert.ToByte(u - 1)] = Convert.ToByte(CRC.CrC16(Port.TxData, Convert.ToByte(u - 1)));
            Port.Laenge = Convert.ToByte(u);
            #endregion
            #region Tx Data
              // When a reply is expected, Status is cleared to 0. Each attempt sends the frame,
              // then polls every 5 ms until Status turns nonzero or AntwZeit polls have passed.
              // Since AntwZeit is at least 80, an attempt without a reply lasts at least about 400
              // ms.
              if (CDts.Antwort == true)
                {
                    CDts.Status = 0;
                    UInt16 i;
                    do
                    {
                            HardwareEntry.RS232.Transmit_Data(Port.TxData, Port.Laenge);
                        i = 0;
                        do
                        {
                            Thread.Sleep(5);
                            i++;
                        } while ((CDts.Status == 0) && (i < CDts.AntwZeit));

                        // The attempt count is used up on the caller's object. Starting from 3 the
                        // loop makes three attempts (3→2→1→0); starting from 0 it makes one
                        // attempt and never decrements. It repeats only while Status is 0 or 2.
                        if (CDts.AnzWiedhlng > 0)
                        {
                            CDts.AnzWiedhlng--;
                        }
                    } while ((CDts.AnzWiedhlng > 0) && ((CDts.Status == 0) || (CDts.Status == 2)));

                    // Success needs Status 1 and a reply header byte other than 0xF0. A timeout,
                    // any other status, or 0xF0 all give 2.
                    if ((CDts.Status == 1) && (CDts.RxD_STB != 0xF0))
                    {
                        Status_ = 1;
                    }
                    else
                    {
                        Status_ = 2;
                    }
                }
                else
                {
                        // With no reply expected, the frame is sent once and reported as 1, and
                        // Status keeps the 3 set by the Port constructor.
                        HardwareEntry.RS232.Transmit_Data(Port.TxData, Port.Laenge);
                    Status_ = 1;
                }
                 #endregion
            }
            catch
            {
                // Any exception while building or sending, such as an index past the 100-byte
                // buffer or past TxD_NtzD, ends as result 2.
                Status_ = 2;
            }

            return Status_;
        }
        #endregion
    }

    /// <summary>
    /// Produces the one-byte checksum that Data_Transmit stores just before the end of each frame.
    /// </summary>
    public class CrC
    {
        /// <summary>
        /// Folds the bytes in order. The running value is doubled and 255 is subtracted if it
        /// exceeds 255; then the byte is added and the same reduction is applied, which keeps the
        /// value within 0-255. The result is 0xFF minus that value. Example {0x02, 0x05}: 0→2, then
        /// 4+5=9, so the result is 0xFF-9=0xF6.
        /// </summary>
        public ushort CrC16(byte[] TxD_B, int TxD_length)
        {
            ushort CrC_Val;
            byte Shift, Val;
            ushort ShiftS;
            ushort achTemp;
            Shift = 0;
            ShiftS = 0;
            achTemp = 0;

            // With a length of 0 the loop is skipped and the checksum is 0xFF.
            for (int StD = 0; StD < TxD_length; StD++)
            {
                ShiftS <<= 1;

                if (ShiftS > 255)
                    ShiftS -= 255;

                Val = TxD_B[StD];
                ShiftS += Val;

                if (ShiftS > 0xFF)
                    ShiftS -= 255;
            }

            Shift = (byte)ShiftS;
            achTemp = (ushort)(0xff - Shift);

            // A result of 2 is replaced by 0xFD, so the checksum is never 2.
            if (achTemp == 2)
                achTemp = 0xFD;

            CrC_Val = achTemp;
            return CrC_Val;
        }
    }

    #region Protokoll Einstellungen
    /// <summary>
    /// Class InterfaceSetup.
    /// </summary>
    public class InterfaceSetup
    {
        #region Objekt deklaration
        private byte anzWiedhlng;
        private bool antwort;
        /// <summary>
        /// Static timeout counted in 5 ms polls and shared by all instances. The constructors and
        /// the setter keep it at 80 or more once any of them has run.
        /// </summary>
        public static ushort _AntwZeit;
        public static ushort _Laenge;
        /// <summary>
        /// Static reply status that Data_Transmit polls: 0 means no reply yet, the default
        /// constructor sets 3, 1 counts as success, and 0 or 2 triggers another attempt.
        /// </summary>
        public static byte _Status;
        public static byte _ConectType;
        /// <summary>
        /// Static 100-byte transmit and 600-byte receive buffers shared by every instance; the
        /// setters swap the array for all instances at once.
        /// </summary>
        private static byte[] txData = new byte[100];
        private static byte[] rxData = new byte[600];
        /// <summary>
        /// Defaults to three attempts with a reply expected. Resets the shared Status to 3 and
        /// raises the shared timeout to 80 only when it is lower, so a longer timeout set earlier
        /// is kept.
        /// </summary>
        public InterfaceSetup()
        {
            this.anzWiedhlng = 3;
            this.antwort = true;
            _Status = 3;
            if (_AntwZeit < 80)
            {
                _AntwZeit = 80;
            }
        }

        /// <summary>
        /// Caps the attempt count at 10 (15 becomes 10) and sets the shared timeout to AntwZ,
        /// raised to 80 if lower. Status is left as it was.
        /// </summary>
        public InterfaceSetup(byte AnzW, bool Antw, ushort AntwZ)
        {
            this.antwort = Antw;
            if (AnzW <= 10)
            {
                this.anzWiedhlng = AnzW;
            }
            else
            {
                this.anzWiedhlng = 10;
            }
            if (AntwZ < 80)
            {
                _AntwZeit = 80;
            }
            else
            {
                _AntwZeit = AntwZ;
            }
        }
        #endregion Objekt deklaration

        #region Zugriff auf Maschinen abhaengige Dialegkparameter
        /// <summary>
        /// Same cap of 10 as the constructor. Data_Transmit decrements this value while it retries.
        /// </summary>
        public byte AnzWiedhlng
        {
            get
            {
                return this.anzWiedhlng;
            }
            set
            {
                if (value > 10)
                {
                    this.anzWiedhlng = 10;
                }
                else
                {
                    this.anzWiedhlng = value;
                }
            }
        }

        public bool Antwort
        {
            get
            {
                return this.antwort;
            }
            set
            {
                this.antwort = value;
            }
        }

        /// <summary>
        /// Because the field is static, setting this on any instance changes the timeout for all of
        /// them; values under 80 become 80.
        /// </summary>
        public ushort AntwZeit
        {
            get
            {
                return _AntwZeit;
            }
            set
            {
                if (value < 80)
                {
                    _AntwZeit = 80;
                }
                else
                {
                    _AntwZeit = value;
                }
            }
        }

        /// <summary>
        /// Number of frame bytes Data_Transmit hands to the port; it is static like the buffers.
        /// </summary>
        public ushort Laenge
        {
            get
            {
                return _Laenge;
            }
            set
            {
                _Laenge = value;
            }
        }

        public byte[] TxData
        {
            set
            {
                txData = value;
            }
            get
            {
                return txData;
            }
        }

        public byte[] RxData
        {
            get
            {
                return rxData;
            }
            set
            {
                rxData = value;
            }
        }

        public byte ConectType
        {
            set
            {
                _ConectType = value;
            }
            get
            {
                return _ConectType;
            }
        }

        public byte Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }
        #endregion Zugriff auf Maschinen abhaengige Dialegkparameter
    }
    #endregion Protokoll Einstellungen
}
