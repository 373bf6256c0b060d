using System;
using System.Linq;
using System.Text;
using System.Threading;

using System.Runtime.InteropServices;

using ALROLIO.Localization.LocalizationFiles.HST;


namespace ALROLIO.HW.LockProgramming
{
    /// <summary>
    /// Builds and sends single command packets over the USB radio dongle to one lock unit,
    /// identified by its 4-byte serial number SnE. Every method sets up its own ComDataSet and
    /// ComProtocol, so calls share no state. In a reply, RxData[2] echoes the command identifier
    /// (TxD_STB), RxData[4] holds the RSSI and RxData[5] the LQI. Data_Transmit returning 1 is
    /// treated as a successful exchange.
    /// </summary>
    public class DataTransmDongle
    {
        #region Win_DLL AES-128 Crypto_Operations


        #region AES-128 CBC Mode

        /// <summary>
        /// Beschreibung: Implementierung des CBC (Cipher-Block Chaining) Mode.
        /// 
        /// Um diese Beispiel zu compilieren und zu starten, muss die DLL entsprechend des OS (32 oder 64 Bit) ausgewählt werden.
        /// DLL für Win7-64: "BW_CRYPT.dll"
        /// </summary>
        [DllImport("BW_CRYPT.dll")]
        public static extern UInt16 encryptData(byte[] Data, byte[] key);

        /// <summary>
        /// Beschreibung: Implementierung des CBC (Cipher-Block Chaining) Mode.
        /// 
        /// Um diese Beispiel zu compilieren und zu starten, muss die DLL entsprechend des OS (32 oder 64 Bit) ausgewählt werden.
        /// DLL für Win7-64: "BW_CRYPT.dll"
        /// </summary>
        [DllImport("BW_CRYPT.dll")]
        public static extern UInt16 decryptData(byte[] Data, byte[] key);

        #endregion


        #endregion

        #region Aw_to_Read_Unit

        //---------------------------------------
        // Aufruf aus Schloss-Programmieren
        // Vor dem Übertragen und Speichern von Parametern an das Schloss, wird der "AW" an die
        // "Lese-Einheit" Übertragen

        // Übernahme der AW-SN zur Lese-Einheit, die eine entsprechende Zeit auf den CC-EL aufmerksam macht.
        // Diese Zeit ist abhängig vom Entfernungszähler des CC's
        // Lesereichweiten: Shar=0.5m,mitAntenne=1.5m,HighPower=3.0m
        public void WorTransmit(byte[] SnE, byte WorChannel, byte WorTxDType, SerialComPort.EmpfEinh EmpfType)
        {
            // Same packet setup as the other commands, but Antwort is false, so nothing is read
            // back and the only result is the fixed wait at the end.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();


            // All exceptions are swallowed, so a short SnE or a dongle failure cannot be told
            // apart from success.
            try
            {
                pacData.Antwort = false;
                pacData.AntwZeit = 160;
                pacData.AnzWiedhlng = 1;
                pacData.ConectType = 0;//USB
                pacData.ProtklType = 3;//Dongle
                pacData.EmpfType = (byte)EmpfType;//0=WOR
                //  0=nur eigene QR
                //  1=auch Comp + (Bau  539)
                //  2=auf WOR antwort
                //  3=auf Spez Unit antwort
                pacData.DongleCrypt = 0;//0=keineVerschlüsselung,1=Chn3-0+Rword9-0+Kennung,2=Aktuelle Zeit,3=AW-Sn


                // Only SnE[0..3] and NtzD[0..1] are filled, so SnE needs at least 4 elements.
                pacData.TxD_len = 0x10;
                pacData.TxD_STB = 0x6F;
                //Seriennummer EE   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // WOR-Channel
                pacData.TxD_NtzD[0] = WorChannel;
                // WOR-Protokoll-Typ
                pacData.TxD_NtzD[1] = WorTxDType;
                pcLib.Data_Transmit(pacData);
                // The two sleeps add up to 3.2 s. The method returns only after that time, so a
                // command sent right after it is not sent too early.
                Thread.Sleep(1800);
                Thread.Sleep(1400);
            }
            catch
            {
            }
        }

        #endregion

        //**************************  Tastenfeld zu EE  ******************
        //
        // Quittiert BT-Key oder Fingerscan, u.dgl.  

        public bool KeypadChannelAdjust(Byte GlobalChannel, byte[] SnE, out Byte ERSSI, out Byte ELQI)
        {
            // Checks the radio link, switches the unit to the channel and then checks the link
            // again. It uses the same three-step 0x28 / 0x66 / 0x29 sequence as ChannelAdjust, but
            // with EmpfType 1 and a single retry.
            bool Transmit_Ok = false;
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            // Fehlerbehandlung einer Exception, die sich z.B. aus einem IndexOutOfRange-Zugriff ergibt
            try
            {
                // do { ... break; } while (false) runs exactly once and only gives the block a
                // single exit point.
                do
                {
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 160;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 1;
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 1;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                    pacData.TxD_len = (byte)(4 + 3 + 5 + 2);//SnE - STB - RxNr - RSSI - LQI - crc
                    //Kennung  
                    pacData.TxD_STB = (byte)(0x28);
                    //Seriennummer EE   
                    pacData.TxD_SNE[0] = SnE[0];
                    pacData.TxD_SNE[1] = SnE[1];
                    pacData.TxD_SNE[2] = SnE[2];
                    pacData.TxD_SNE[3] = SnE[3];
                    // Aw-Channel
                    if (GlobalChannel > 0)
                    {
                        // The channel goes on the air as GlobalChannel - 1, so inputs 0 and 1 both
                        // send channel 0.
                        pacData.TxD_NtzD[0] = (byte)(GlobalChannel - 1);
                    }
                    else
                    {
                        pacData.TxD_NtzD[0] = GlobalChannel;
                    }
                    // The first step (0x28) must be answered and echoed before the channel is
                    // changed. Only then are ERSSI and ELQI taken from that reply.
                    if (pcLib.Data_Transmit(pacData) == 1 && pacData.RxData[2] == pacData.TxD_STB)
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        // The channel-set packet (0x66) is sent without waiting for a reply, and
                        // its return value is not checked.
                        pacData.Antwort = false;
                        pacData.TxD_len = (byte)(16);//SnE - STB - Channel - crc
                        pacData.TxD_STB = (byte)(0x66);
                        if (GlobalChannel > 0)
                        {
                            pacData.TxD_NtzD[0] = (byte)(GlobalChannel - 1);
                            pacData.TxD_NtzD[0] = (byte)(GlobalChannel - 1);
                        }
                        else
                        {
                            pacData.TxD_NtzD[0] = GlobalChannel;
                            pacData.TxD_NtzD[0] = GlobalChannel;
                        }
                        pcLib.Data_Transmit(pacData);

                        // Short pause between the unanswered channel change and the confirming
                        // query.
                        Thread.Sleep(50);

                        // The final 0x29 query decides the result: it is true only if the unit
                        // answers on the new setting and echoes 0x29.
                        pacData.Antwort = true;
                        pacData.TxD_len = (byte)(14);//SnE - STB - RxNr - crc
                        pacData.TxD_STB = (byte)(0x29);
                        // Aw-Channel
                        if (GlobalChannel > 0)
                        {
                            pacData.TxD_NtzD[0] = (byte)(GlobalChannel - 1);
                        }
                        else
                        {
                            pacData.TxD_NtzD[0] = GlobalChannel;
                        }
                        if (pcLib.Data_Transmit(pacData) == 1)
                        {
                            if (pacData.RxData[2] == pacData.TxD_STB)
                            {
                                Transmit_Ok = true;
                            }
                        }
                    }
                    break;
                } while (false);
            }
            catch (IndexOutOfRangeException)
            {
                // Only IndexOutOfRangeException is caught here. Other exceptions from
                // Data_Transmit reach the caller.
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- AW-Schlüssel an das Schloss lesen ---
        public bool AwSnToEE(byte[] SnE, byte[] SnAW, out byte ERSSI, out byte ELQI)
        {
            // Sends the 4-byte AW serial (SnAW[0..3]) with identifier 0x49 and up to 3 retries.
            // Returns true only on an echoed reply.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 1;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(17);
                // Kennung für Seriennummer einlesen
                pacData.TxD_STB = (byte)(0x49);
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // AW-SN in den TxD_Puffer schreiben
                pacData.TxD_NtzD[0] = SnAW[0];
                pacData.TxD_NtzD[1] = SnAW[1];
                pacData.TxD_NtzD[2] = SnAW[2];
                pacData.TxD_NtzD[3] = SnAW[3];

                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Raumschlüssel an das Schloss lesen ---
        public bool TxAesKeyToEE(byte[] SnE, ref byte[] AESK, out byte ERSSI, out byte ELQI)
        {
            // Creates a fresh 16-byte key, sends it to the unit with identifier 0x48 and returns
            // it to the caller in AESK.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 1;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(4 + 23 + 2);
                // Kennung für AES-Schlüssel
                pacData.TxD_STB = (byte)(0x48);
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // RANDOM-Key in den TxD_Puffer schreiben
                using (System.Security.Cryptography.RNGCryptoServiceProvider Rand = new System.Security.Cryptography.RNGCryptoServiceProvider())
                {
                    // Each key byte is drawn from RNGCryptoServiceProvider again while it is 254
                    // or 255, so every byte lies in 0..253.
                    byte[] RandByte = new byte[1];
                    for (int i = 0; i < 16; i++)
                    {
                        do
                        {
                            Rand.GetBytes(RandByte);
                        } while (RandByte[0] >= 254);
                        // The same byte is written to the packet, to pacData.AesKey and to the
                        // caller's AESK. AESK must therefore hold at least 16 bytes. It holds the
                        // new key even when the transmission then fails.
                        pacData.TxD_NtzD[i] = RandByte[0];
                        pacData.AesKey[i] = pacData.TxD_NtzD[i];
                        AESK[i] = pacData.TxD_NtzD[i];
                    }
                }
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];

                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Admincode an das Schloss lesen ---
        public bool TxAdminCodeToEE(byte[] SnE, string AdmCode, out byte ERSSI, out byte ELQI)
        {
            // Sends the admin code with identifier 0xFE and a long 1000 ms receive time.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            UserDataSet UserCode = new UserDataSet();
            char[] Zeichen = new char[7];
            byte[] ByteEle = new byte[3];
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 1000;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 1;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(20);//SnE - STB - Data -crc
                // Kennung für Admincode
                pacData.TxD_STB = (byte)0xFE;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // Admincode in den TxD_Puffer schreiben
                Zeichen = AdmCode.ToArray();
                // AdminConvert packs the code string into 3 bytes. The packet carries those 3
                // bytes followed by the fixed filler 0xEE 0xEE and the trailer 0xAA 0x55.
                ByteEle = UserCode.AdminConvert(Zeichen);
                // Admincode in den TxD_Puffer schreiben
                pacData.TxD_NtzD[0] = ByteEle[0];
                pacData.TxD_NtzD[1] = ByteEle[1];
                pacData.TxD_NtzD[2] = ByteEle[2];
                pacData.TxD_NtzD[3] = 0xEE;
                pacData.TxD_NtzD[4] = 0xEE;
                // Trailerbytes für Proxy-Kommunikation 
                pacData.TxD_NtzD[5] = 0xAA;
                pacData.TxD_NtzD[6] = 0x55;
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- EE-Reset ---
        public bool EE_Reset(byte[] SnE, out byte ERSSI, out byte ELQI)
        {
            // Sends identifier 0x27 with data byte 0. LiteModus uses the same identifier 0x27,
            // with the data byte carrying the mode instead.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 1;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(14);//SnE - STB - Data - crc
                // Kennung für EE-Reset
                pacData.TxD_STB = (byte)0x27;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                pacData.TxD_NtzD[0] = 0;
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Template an das EE senden ---
        public bool TxTempPack(Template FsTempl, byte FsNr, int AnzTemp, int NumTempl, byte FsPckNr, byte[] AESk, byte[] SnE, out byte TxSt, out byte ERSSI, out byte ELQI)
        {
            // Sends one 32-byte chunk of fingerprint template FsNr (2 = second finger, anything
            // else = first) as packet FsPckNr. The chunk is encrypted with AESk.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            SerialComPort.CrC CrCSendeteil = new SerialComPort.CrC();
            bool Transmit_Ok = false;
            // The buffer is 33 bytes. Only the first 32 carry template data, and byte 32 is always
            // 0.
            byte[] TempTransData = new byte[32 + 1];
            byte PremitTransmi = 0;
            byte SlotNr_Merker = 0, SlotNr_Planzahl = 0;
            int d = 0;
            int lenTemp = 0;
            int Copylen = 0;
            ERSSI = 0;
            ELQI = 0;
            // TxSt stays 0xFF unless a valid reply arrives. On success it is set to RxData[14].
            TxSt = 0xFF;
            try
            {
                //-------------------------------------------------------------------
                // Testfingerabdruck 1
                if (FsNr == 2)
                {
                    if (FsTempl.Fs02Exist == true)
                    {
                        byte[] Templ = new byte[(FsTempl.Fs02Template).Length];
                        Array.Copy(FsTempl.Fs02Template, Templ, FsTempl.Fs02Template.Length);
                        // gespeicherter Templet-Datensatz vorhanden
                        if (Templ.Length != 0)
                        {
                            if (FsPckNr > 0)
                            {
                                // The chunk offset is FsPckNr * 32. Example: packet 3 starts at
                                // byte 96. With a 100-byte template the chunk is 100 - 96 = 4
                                // bytes, and the rest of TempTransData stays 0.
                                d = (int)FsPckNr;
                                d = d * 32;
                                lenTemp = Templ.Length;
                                if (lenTemp - d >= 32)
                                {
                                    Copylen = 32;
                                }
                                else
                                {
                                    Copylen = lenTemp - d;
                                }
                                Array.Copy(Templ, d, TempTransData, 0, Copylen);
                            }
                            else
                            {
                                // Packet 0 always copies 32 bytes. A template shorter than 32
                                // bytes makes Array.Copy throw, which the catch turns into false.
                                d = 0;
                                Copylen = 32;
                                Array.Copy(Templ, d, TempTransData, 0, Copylen);
                            }
                            // Premitted für EE übernehmen
                            if (FsTempl.Fs02Prem)
                            {
                                PremitTransmi = 1;
                            }
                            else
                            {
                                PremitTransmi = 0;
                            }
                            // FS-Slot-Nr für EE übernehmen
                            SlotNr_Merker = FsTempl.Fs02SlotNr[1];
                            SlotNr_Planzahl = FsTempl.Fs02SlotNr[0];
                        }
                    }
                }
                //-------------------------------------------------------------------
                // Testfingerabdruck 0
                else
                {
                    if (FsTempl.Fs01Exist == true)
                    {
                        byte[] Templ = new byte[(FsTempl.Fs01Template).Length];
                        Array.Copy(FsTempl.Fs01Template, Templ, FsTempl.Fs01Template.Length);
                        // gespeicherter Templet-Datensatz vorhanden
                        if (Templ.Length != 0)
                        {
                            if (FsPckNr > 0)
                            {
                                d = (int)FsPckNr;
                                d = d * 32;
                                if (Templ[1] > 0)
                                {
                                    // For the first finger, the length comes from the template's
                                    // own first two bytes, low byte first. Example: [0]=0x20,
                                    // [1]=0x01 gives 0x0120 = 288. For the second finger the array
                                    // length is used instead.
                                    lenTemp = Templ[0] + Templ[1] * 0x0100;
                                }
                                else
                                {
                                    lenTemp = Templ[0];
                                }
                                if (lenTemp - d >= 32)
                                {
                                    Copylen = 32;
                                }
                                else
                                {
                                    Copylen = lenTemp - d;
                                }
                                Array.Copy(Templ, d, TempTransData, 0, Copylen);
                            }
                            else
                            {
                                d = 0;
                                Copylen = 32;
                                Array.Copy(Templ, d, TempTransData, 0, Copylen);
                            }
                            if (FsTempl.Fs01Prem)
                            {
                                PremitTransmi = 1;
                            }
                            else
                            {
                                PremitTransmi = 0;
                            }
                            SlotNr_Merker = FsTempl.Fs01SlotNr[1];
                            SlotNr_Planzahl = FsTempl.Fs01SlotNr[0];

                        }
                    }
                }
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 220;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 1;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(55);//SnE - STB - Data - crc
                // Kennung Template-Paket
                pacData.TxD_STB = (byte)0x4A;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];

                // NtzD[0] is a constant 1.
                pacData.TxD_NtzD[0] = 1;
                //ValidCount->[1] und [2]
                if (AnzTemp > 255)
                {
                    pacData.TxD_NtzD[1] = (byte)((AnzTemp >> 8) & 0xFF);
                    pacData.TxD_NtzD[2] = (byte)(AnzTemp & 0xFF);
                }
                else
                {
                    pacData.TxD_NtzD[1] = 0;
                    pacData.TxD_NtzD[2] = (byte)(AnzTemp & 0xFF);
                }
                //FS-Templat-Nr [3] und [4]
                if (NumTempl > 255)
                {
                    pacData.TxD_NtzD[3] = (byte)((NumTempl >> 8) & 0xFF);
                    pacData.TxD_NtzD[4] = (byte)(NumTempl & 0xFF);
                }
                else
                {
                    pacData.TxD_NtzD[3] = 0;
                    pacData.TxD_NtzD[4] = (byte)(NumTempl & 0xFF);
                }
                //FS-Pakete [5]
                pacData.TxD_NtzD[5] = FsPckNr;
                //Premited [6]
                pacData.TxD_NtzD[6] = PremitTransmi;
                //SlotNr_Merker [7]
                pacData.TxD_NtzD[7] = SlotNr_Merker;
                //SlotNr_Planzahl [8]
                pacData.TxD_NtzD[8] = SlotNr_Planzahl;
                //Templat-Daten ab [9]
                for (byte i = 0; i < TempTransData.Length; i++)
                {
                    // Copies all 33 buffer bytes to NtzD[9..41]. The CRC below then overwrites
                    // NtzD[41].
                    pacData.TxD_NtzD[i + 9] = TempTransData[i];
                }
                // The CRC covers NtzD[0..40] with the template still in plain text, so it must be
                // computed before the encryption below replaces NtzD[9..40]. Only the low byte of
                // the CRC is stored.
                pacData.TxD_NtzD[9 + 32] = (byte)(CrCSendeteil.CrC16(pacData.TxD_NtzD, 9 + 32) & 0xFF);

                byte[] Daten = new byte[16];
                byte[] Key = new byte[16];
                // AESk must hold at least 16 bytes. The key is copied so the native call cannot
                // change the caller's array.
                Array.Copy(AESk, Key, 16);

                #region Encrypt TempTransData
                Array.Copy(TempTransData, 0, Daten, 0, 16);
                // encryptData works in place on Daten. The return value is not checked.
                encryptData(Daten, Key);
                for (byte i = 0; i < Daten.Length; i++)
                {
                    // The first 16 bytes of ciphertext go to NtzD[9..24] and the second 16 to
                    // NtzD[25..40], exactly over the plain-text chunk.
                    pacData.TxD_NtzD[i + 9] = Daten[i];
                }
                Array.Copy(TempTransData, 16, Daten, 0, 16);
                encryptData(Daten, Key);
                for (byte i = 0; i < Daten.Length; i++)
                {
                    pacData.TxD_NtzD[i + 25] = Daten[i];
                }
                #endregion

                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    // RxData[14] carries the unit's status for this packet and is passed back as
                    // TxSt.
                    TxSt = pacData.RxData[14];
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Kanaleinstellung und Signalstärke abfragen

        public bool ChannelAdjust(Byte GlobalChannel, Byte ComChannel, byte[] SnE, out Byte ERSSI, out Byte ELQI)
        {
            // Moves the unit to GlobalChannel using the three steps 0x28 query, 0x66 set, 0x29
            // confirm.
            bool Transmit_Ok = false;
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            // Fehlerbehandlung einer Exception, die sich z.B. aus einem IndexOutOfRange-Zugriff ergibt
            try
            {
                do
                {
                    // If the channel is already set, nothing is sent and the result is true. ERSSI
                    // and ELQI then stay 0.
                    if (GlobalChannel == ComChannel)
                    {
                        Transmit_Ok = true;
                        break;
                    }
                    do
                    {
                        pacData.Antwort = true;
                        // Empfangszeit
                        pacData.AntwZeit = 160;
                        // Anz. der Sendewiederholungen bei Fehler
                        pacData.AnzWiedhlng = 3;
                        //USB
                        pacData.ConectType = 0;
                        //Dongle
                        pacData.ProtklType = 3;
                        pacData.EmpfType = 0;
                        pacData.DongleCrypt = 0;
                        // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                        pacData.TxD_len = (byte)(4 + 3 + 5 + 2);//SnE - STB - RxNr - RSSI - LQI - crc
                        //Kennung  
                        pacData.TxD_STB = (byte)(0x28);
                        //Seriennummer EE   
                        pacData.TxD_SNE[0] = SnE[0];
                        pacData.TxD_SNE[1] = SnE[1];
                        pacData.TxD_SNE[2] = SnE[2];
                        pacData.TxD_SNE[3] = SnE[3];
                        // Aw-Channel
                        if (GlobalChannel > 0)
                        {
                            pacData.TxD_NtzD[0] = (byte)(GlobalChannel - 1);
                        }
                        else
                        {
                            pacData.TxD_NtzD[0] = GlobalChannel;
                        }
                        // Unlike KeypadChannelAdjust, the first reply is not checked for the 0x28
                        // echo. Any successful exchange leads on to the channel change.
                        if (pcLib.Data_Transmit(pacData) == 1)
                        {
                            ERSSI = pacData.RxData[4];
                            ELQI = pacData.RxData[5];
                            // Fire-and-forget channel change (0x66). Only the 0x29 echo after the
                            // pause decides the result.
                            pacData.Antwort = false;
                            pacData.TxD_len = (byte)(16);//SnE - STB - Channel - crc
                            pacData.TxD_STB = (byte)(0x66);
                                    if (GlobalChannel > 0)
                                    {
                                        pacData.TxD_NtzD[0] = (byte)(GlobalChannel - 1);
                                        pacData.TxD_NtzD[0] = (byte)(GlobalChannel - 1);
                                    }
                                    else
                                    {
                                        pacData.TxD_NtzD[0] = GlobalChannel;
                                        pacData.TxD_NtzD[0] = GlobalChannel;
                                    }
                            pcLib.Data_Transmit(pacData);

                            // Pause between setting the channel and the confirming query.
                            Thread.Sleep(50);

                            pacData.Antwort = true;
                            pacData.TxD_len = (byte)(14);//SnE - STB - RxNr - crc
                            pacData.TxD_STB = (byte)(0x29);
                            // Aw-Channel
                            if (GlobalChannel > 0)
                            {
                                pacData.TxD_NtzD[0] = (byte)(GlobalChannel - 1);
                            }
                            else
                            {
                                pacData.TxD_NtzD[0] = GlobalChannel;
                            }
                            if (pcLib.Data_Transmit(pacData) == 1)
                            {
                                if (pacData.RxData[2] == pacData.TxD_STB)
                                {
                                    Transmit_Ok = true;
                                }
                            }
                        }
                        break;
                    } while (false);
                    break;
                } while (false);
            }
            catch (IndexOutOfRangeException)
            {
                // Only IndexOutOfRangeException is caught here. Other exceptions reach the caller.
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Batteriespannung abfragen ---
        public byte BattStatus(byte[] SnE, out Byte ERSSI, out Byte ELQI)
        {
            // Returns the battery charge in percent (10, 25, 50, 75 or 100), or 101 when no level
            // could be read.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            // 101 is the "no value" marker. It lies outside 0..100, so callers can tell it apart
            // from a real percentage.
            byte Transmit_Ret = 101;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(4 + 5 + 5);//SnE - STB - RxNr - RSSI - LQI - crc
                // Kennung Batteriespannung einlesen
                pacData.TxD_STB = (byte)0x17;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                pacData.TxD_NtzD[0] = 0;
                ERSSI = 0;
                ELQI = 0;
                // Batteriestatus nur einmal anfordern. Die allg. Status-Abfrage sollte die Batt-LED auch blinken lassen 
                // wenn das EE dieses ungefragt meldet
                for (int i = 0; i < 20; i++)
                {
                    if (pcLib.Data_Transmit(pacData) == 1)
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        // RxData[35] equal to 0xFF marks an invalid record. Otherwise its upper
                        // nibble is the battery level and its lower nibble the event type.
                        if (pacData.RxData[35] != 0xFF)
                        {
                            byte BattJetzt = (byte)(pacData.RxData[35] & 0xF0);
                            if (BattJetzt != 0x00)
                            {
                                switch (BattJetzt)
                                {
                                    // Upper nibble to percent: 0x10=10, 0x20=25, 0x30=50, 0x40=75,
                                    // 0x50=100. Any other nonzero value also counts as 100.
                                    case 0x10:
                                        Transmit_Ret = 10;
                                        break;

                                    case 0x20:
                                        Transmit_Ret = 25;
                                        break;

                                    case 0x30:
                                        Transmit_Ret = 50;
                                        break;

                                    case 0x40:
                                        Transmit_Ret = 75;
                                        break;

                                    case 0x50:
                                        Transmit_Ret = 100;
                                        break;
                                    default:
                                        Transmit_Ret = 100;
                                        break;

                                }
                                return Transmit_Ret;
                            }
                            else
                            {
                                // Auslesen des Events musste warscheinlich mehrmals versucht werden, auch wenn es ja noch nicht angekommen ist.
                                pacData.TxD_NtzD[0] = 2;
                            }
                        }
                        else
                        {
                            return Transmit_Ret;
                        }
                    }
                    else
                    {
                        return Transmit_Ret;
                    }
                }
                return Transmit_Ret;
            }
            catch
            {
                // Exceptions are rethrown unchanged, unlike the bool methods, which return false.
                throw;
            }
        }

        //--- Logbuch des EE lesen ---
        public String ReadHistory(byte[] SnE, byte EintNr, out byte ABat, out byte ERSSI, out byte ELQI)
        {
            // Reads one history record and formats it as text with name, date, time, event and
            // battery level. Returns an empty string when there is no valid reply.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(4 + 5 + 5);//SnE - STB - RxNr - RSSI - LQI - crc
                // Kennung Batteriespannung einlesen
                pacData.TxD_STB = (byte)0x17;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];

                if ((EintNr == 0) || (EintNr == 1))
                {
                    // Only 0 and 1 are sent as given. Any other EintNr is sent as request 2.
                    pacData.TxD_NtzD[0] = EintNr;
                }
                else
                {
                    // keine der beiden, also immer wieder den ersten Datensatz abrufen
                    pacData.TxD_NtzD[0] = 2;
                }
                ERSSI = 0;
                ELQI = 0;
                // ABat stays 200 unless a nonzero battery nibble is decoded. 200 is the "no
                // battery value" marker.
                ABat = 200;
                String Text = "";
                // Datentransmission zum EE
                if (pcLib.Data_Transmit(pacData) == 1)//Datenübergabe zum EE und Antwort abwarten
                {
                    if (pacData.RxData[2] == pacData.TxD_STB)//Antwort-Kennung überprüfen
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        if (pacData.RxData[35] != 0xFF)//'Daten gültig
                        {
                            String Transmit_Day;
                            String Transmit_Time;
                            String Eregnis;
                            String Batrie;
                            UInt16 Temp0;
                            UInt16 Temp1, Temp2;

                            // Date layout in the reply: [14] day, [15] month, [16] years since
                            // 2000, [17] hour, [18] minute. Example: 15, 6, 24, 9, 30 gives
                            // 2024-06-15 09:30.
                            Temp0 = Convert.ToUInt16(pacData.RxData[14]);//Tag
                            Temp1 = Convert.ToUInt16(pacData.RxData[15]);//Monat
                            Temp2 = Convert.ToUInt16(pacData.RxData[16]);//Jahr
                            Temp2 = (UInt16)(Temp2 + 2000);
                            UInt16 Temp3 = Convert.ToUInt16(pacData.RxData[17]);//Stunden
                            UInt16 Temp4 = Convert.ToUInt16(pacData.RxData[18]);//Minuten
                            // An impossible date, such as day 0 or month 13, makes this
                            // constructor throw. The catch below rethrows it to the caller.
                            DateTime Datum = new DateTime(Temp2, Temp1, Temp0, Temp3, Temp4, 0);
                            Transmit_Day = Datum.ToShortDateString();
                            Transmit_Time = Datum.ToShortTimeString();
                            Text = "";
                            // Bytes 19..33 hold up to 15 name characters. Zero bytes are skipped
                            // rather than ending the name, and each byte becomes one character.
                            for (int i = 0; i <= (15 - 1); i++)//Comp
                            {
                                if (pacData.RxData[19 + i] != 0)
                                {
                                    Text = Text + Convert.ToChar((pacData.RxData[19 + i])).ToString();
                                }
                            }
                            byte Eregnis_Bat = pacData.RxData[35];
                            // The low nibble of RxData[35] is the event code (1..0x0B). Unknown
                            // codes give an empty event text.
                            byte Eregnis_Comp = (byte)(pacData.RxData[35] & 0x0F);
                            switch (Eregnis_Comp)
                            {
                                case (0x01):
                                    {
                                        Eregnis = HistoryViewStrings.CodeEntry;
                                        break;
                                    }
                                case (0x02):
                                    {
                                        Eregnis = HistoryViewStrings.Ekey;
                                        break;
                                    }
                                case (0x03):
                                    {
                                        Eregnis = HistoryViewStrings.ReleaseOpening;
                                        break;
                                    }
                                case (0x04):
                                    {
                                        Eregnis = HistoryViewStrings.Blocking;
                                        break;
                                    }
                                case (0x05):
                                    {
                                        Eregnis = HistoryViewStrings.BlockReleaseOtherFunc;
                                        break;
                                    }
                                case (0x06):
                                    {
                                        Eregnis = HistoryViewStrings.TimeDateOld;
                                        break;
                                    }
                                case (0x07):
                                    {
                                        Eregnis = HistoryViewStrings.TimeDateNew;
                                        break;
                                    }
                                case (0x08):
                                    {
                                        Eregnis = HistoryViewStrings.CodeChange;
                                        break;
                                    }
                                case (0x09):
                                    {
                                        Eregnis = HistoryViewStrings.PermanentOpenEnd;
                                        break;
                                    }
                                case (0x0A):
                                    {
                                        Eregnis = HistoryViewStrings.FpScRejected;
                                        break;
                                    }
                                case (0x0B):
                                    {
                                        Eregnis = HistoryViewStrings.RfidRejected;
                                        break;
                                    }
                                default:
                                    {
                                        Eregnis = "";
                                        break;
                                    }
                            }
                            // The high nibble of the same byte is the battery level, with the same
                            // mapping as in BattStatus.
                            Eregnis_Bat = (byte)(Eregnis_Bat & 0xF0);
                            if (Eregnis_Bat == 0)
                            {
                                Batrie = "";
                            }
                            else
                            {
                                switch (Eregnis_Bat)
                                {
                                    case (0x10):
                                        {
                                            Batrie = HistoryViewStrings.Battery10;
                                            ABat = 10;//Rest-Batteriekapazität
                                            break;
                                        }
                                    case (0x20):
                                        {
                                            Batrie = HistoryViewStrings.Battery25;
                                            ABat = 25;//Rest-Batteriekapazität
                                            break;
                                        }
                                    case (0x30):
                                        {
                                            Batrie = HistoryViewStrings.Battery50;
                                            ABat = 50;//Rest-Batteriekapazität
                                            break;
                                        }
                                    case (0x40):
                                        {
                                            Batrie = HistoryViewStrings.Battery75;
                                            ABat = 75;//Rest-Batteriekapazität
                                            break;
                                        }
                                    case (0x50):
                                        {
                                            Batrie = HistoryViewStrings.Battery100;
                                            ABat = 100;//Rest-Batteriekapazität
                                            break;
                                        }
                                    default:
                                        {
                                            Batrie = HistoryViewStrings.Battery100;
                                            ABat = 100;//Rest-Batteriekapazität
                                            break;
                                        }
                                }
                            }
                            // The parts are joined with the localized Date, Batt and Sep strings.
                            // HistoryViewStrings.Date is used as the separator between name, date,
                            // time and event.
                            Text = (((((((((Text + HistoryViewStrings.Date) + Transmit_Day) + HistoryViewStrings.Date) + Transmit_Time) + HistoryViewStrings.Date) + Eregnis) + HistoryViewStrings.Batt) + Batrie) + HistoryViewStrings.Sep);
                        }
                    }
                }
                return Text;
            }
            catch
            {
                throw;
            }
        }
        #region Funktionen des EE programmieren

        //--- Neuen Daten-Code setzen und alten Löschen ---
        public bool AdminCodeChange(byte[] SnE, String oldCode, String newCode)
        {
            // Replaces the code in one packet that carries both the old and the new code.
            // Identifier 0x12, with the fixed lead-in 0x33 0x33.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            UserDataSet UserCode = new UserDataSet();
            char[] Zeichen = new char[7];
            byte[] ByteEle = new byte[3];

            char[] Zeichen2 = new char[7];
            byte[] ByteEle2 = new byte[3];

            bool Transmit_Ok = false;
            try
            {
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(25);//SnE - STB - Data -crc
                // Kennung Daten-Code
                pacData.TxD_STB = 0x12;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // Admincode in den TxD_Puffer schreiben
                pacData.TxD_NtzD[0] = 0x33;
                // Admincode in den TxD_Puffer schreiben
                pacData.TxD_NtzD[1] = 0x33;
                // The old code goes to bytes 2..6 (3 packed bytes, then 0xEE 0xEE). The new code
                // goes to bytes 7..11 in the same layout.
                Zeichen = oldCode.ToArray();
                ByteEle = UserCode.AdminConvert(Zeichen);
                // Admincode in den TxD_Puffer schreiben
                pacData.TxD_NtzD[2] = ByteEle[0];
                pacData.TxD_NtzD[3] = ByteEle[1];
                pacData.TxD_NtzD[4] = ByteEle[2];
                // Trailerbytes bisher Admin_Code
                pacData.TxD_NtzD[5] = 0xEE;
                pacData.TxD_NtzD[6] = 0xEE;
                //
                // Enrollees Code für die EE-Programmierung
                Zeichen2 = newCode.ToArray();
                ByteEle2 = UserCode.AdminConvert(Zeichen2);
                // Admincode in den TxD_Puffer schreiben
                pacData.TxD_NtzD[7] = ByteEle2[0];
                pacData.TxD_NtzD[8] = ByteEle2[1];
                pacData.TxD_NtzD[9] = ByteEle2[2];
                pacData.TxD_NtzD[10] = 0xEE;
                pacData.TxD_NtzD[11] = 0xEE;

                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    // Success needs both the echoed identifier and status byte 0x04 in RxData[14].
                    // No signal values are returned here.
                    if (pacData.RxData[14] == 0x04)
                    {
                        Transmit_Ok = true;
                    }
                    else
                    {
                        Transmit_Ok = false;
                    }
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Admin-Code einlesen ---
        public bool AdminCode(byte[] SnE, String AdminCode)
        {
            // Sends the admin code (identifier 0x04) with a 120 ms receive time. It succeeds only
            // if RxData[14] reports 0x04.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            UserDataSet UserCode = new UserDataSet();
            char[] Zeichen = new char[7];
            byte[] ByteEle = new byte[3];
            bool Transmit_Ok = false;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 120;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(20);//SnE - STB - Data -crc
                // Kennung für Admincode
                pacData.TxD_STB = (byte)0x04;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // Admincode in den TxD_Puffer schreiben
                Zeichen = AdminCode.ToArray();
                ByteEle = UserCode.AdminConvert(Zeichen);
                // Admincode in den TxD_Puffer schreiben
                pacData.TxD_NtzD[0] = ByteEle[0];
                pacData.TxD_NtzD[1] = ByteEle[1];
                pacData.TxD_NtzD[2] = ByteEle[2];
                pacData.TxD_NtzD[3] = 0xEE;
                pacData.TxD_NtzD[4] = 0xEE;
                // Trailerbytes für Proxy-Kommunikation
                // Diese Bytes werden für USB nicht verwendet, dass, da der CC die
                // Länge der Nutzdaten aus dem von der Drive erzeugten Device Path erkennt   
                pacData.TxD_NtzD[5] = 0xAA;
                pacData.TxD_NtzD[6] = 0x55;
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    if (pacData.RxData[14] == 0x04)
                    {
                        Transmit_Ok = true;
                    }
                    else
                    {
                        Transmit_Ok = false;
                    }
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Nur Beutzer Code ändern ---
        public bool UserCodeChange(byte[] SnE, bool CodeChange, out Byte ERSSI, out Byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(4 + 3 + 5 + 2);//SnE - STB - Data -crc
                // Kennung für Benutzercode-Änderung
                pacData.TxD_STB = (byte)0x23;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // Code-Änderung in den TxD_Puffer schreiben
                if (CodeChange)
                {
                    pacData.TxD_NtzD[0] = 1;
                }
                else
                {
                    pacData.TxD_NtzD[0] = 0;
                }
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];

                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Datum des PC an das XS-Lock übernehmen ---
        public bool DateAdjust(byte[] SnE, out Byte ERSSI, out Byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(16);//SnE - STB - Data -crc
                // Kennung für Datumseinstellung
                pacData.TxD_STB = (byte)0x07;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];

                // Uses the PC's local date. The year is sent as an offset from 2000, so 2024
                // becomes 24.
                DateTime today_date = DateTime.Now;

                pacData.TxD_NtzD[0] = (byte)(today_date.Day);
                pacData.TxD_NtzD[1] = (byte)(today_date.Month);
                pacData.TxD_NtzD[2] = (byte)(today_date.Year - 2000);
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    Transmit_Ok = true;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Zeit PC an das XS-Lock übernehmen ---

        public static bool TimeAdjust(byte[] SnE, out byte ERSSI, out byte ELQI)
        {
            // Static, like PriorityAdjust and EMI, so it can be called without an instance.
            var pacData = new SerialComPort.ComDataSet();
            var pcLib = new SerialComPort.ComProtocol();
            var Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(16);//SnE - STB - Data -crc
                // Kennung für Zeiteinstellung
                pacData.TxD_STB = (byte)0x09;
                // Seriennummer vom EE in Gruppe speichern   

                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                //-----------------------------------------------------------------------
                // aktuelle Zeit in den TxD_Puffer schreiben
                var CurZeit = DateTime.Now;
                pacData.TxD_NtzD[0] = (byte)(CurZeit.Hour);
                pacData.TxD_NtzD[1] = (byte)(CurZeit.Minute);
                pacData.TxD_NtzD[2] = (byte)(CurZeit.Second);
                //-----------------------------------------------------------------------
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    Transmit_Ok = true;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Wichtung der Zutrittsmedien einstellen ---
        public static bool PriorityAdjust(byte[] SnE, byte ValPrio, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(14);//SnE - STB - Data -crc
                // Kennung für Wichtung
                pacData.TxD_STB = (byte)0x2F;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                //-----------------------------------------------------------------------
                // Wichtung in den TxD_Puffer schreiben
                if (ValPrio > 1 && ValPrio < 6)
                {
                    pacData.TxD_NtzD[0] = ValPrio;
                }
                else
                {
                    pacData.TxD_NtzD[0] = 3;
                }
                //-----------------------------------------------------------------------
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    Transmit_Ok = true;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Lite-Modus vom EE setzen ---
        public bool LiteModus(byte[] SnE, bool FP_Reset, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            // Holds the result of each Data_Transmit call, the first one and every follow-up poll.
            Byte Transmit_Num = 0;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                do
                {
                    // Antwort vom EE?
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 160;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 3;
                    // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                    // Datenübergabe an die Dongle = Seriel) 
                    // Einstellung für die Datenpakete = AW-Antworten
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 0;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                    pacData.TxD_len = (byte)(4 + 3 + 5 + 2);//SnE - STB - Data -crc
                    // Kennung für Lite-Modus
                    pacData.TxD_STB = (byte)0x27;
                    // Seriennummer vom EE in Gruppe speichern   
                    pacData.TxD_SNE[0] = SnE[0];
                    pacData.TxD_SNE[1] = SnE[1];
                    pacData.TxD_SNE[2] = SnE[2];
                    pacData.TxD_SNE[3] = SnE[3];
                    //-----------------------------------------------------------------------
                    // Modus in den TxD_Puffer schreiben
                    //True=PassReset=EE-verwendete Codes auch auf On_Line Codes übertragen
                    if (FP_Reset)
                    {
                        // FP_Reset true sends 0, false sends 1.
                        pacData.TxD_NtzD[0] = 0;//FP_Reset
                    }
                    else
                    {
                        pacData.TxD_NtzD[0] = 1;//NO_FP_Reset


                        //-----------------------------------------------------------------------
                        // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                    }
                    Transmit_Num = pcLib.Data_Transmit(pacData);
                    if ((Transmit_Num == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        Transmit_Ok = true;
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        // After the mode is accepted, polls with identifier 0x08 up to 7 times at
                        // 1 s intervals until one exchange succeeds. These polls do not change the
                        // return value.
                        for (byte x = 0; x <= 6; x++)
                        {
                            Thread.Sleep(1000);
                            // The polls reuse the packet with only length, identifier and receive
                            // time changed, so NtzD[0] still carries the mode byte.
                            pacData.TxD_len = (byte)(4 + 2 + 5 + 2);
                            pacData.TxD_STB = (byte)(0x08);
                            pacData.AntwZeit = (ushort)(0xA0);
                            Transmit_Num = pcLib.Data_Transmit(pacData);
                            if (Transmit_Num == 1)
                            {
                                break;
                            }
                        }
                    }
                    break;
                } while (false);
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Automatische MEZ-Umstellung einstellen ---
        public bool MESZ(byte[] SnE, bool AutMESZ, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Serial) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(14);//SnE - STB - Data -crc
                // Kennung für MEZ-Umstellung
                pacData.TxD_STB = (byte)0x25;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                //-----------------------------------------------------------------------
                // Zeitumschaltung MEZ Automatik in den TxD_Puffer schreiben
                if (AutMESZ)
                {
                    pacData.TxD_NtzD[0] = 1;
                }
                else
                {
                    pacData.TxD_NtzD[0] = 0;
                }
                //-----------------------------------------------------------------------
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Reset automatische MEZ-Umstellung ---
        public bool Reset_Timer(byte[] SnE, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten

                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(13);//SnE - STB - Data -crc
                // Kennung für MEZ-Reset
                pacData.TxD_STB = (byte)0x26;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- LED-Boot-Betrieb einstellen ---
        public static bool EMI(byte[] SnE, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(14);//SnE - STB - Data -crc
                // Kennung für EMI
                pacData.TxD_STB = (byte)0x32;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                //-----------------------------------------------------------------------
                pacData.TxD_NtzD[0] = 10;
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    Transmit_Ok = true;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- PWM Betrieb einstellen ---
        public bool PWM_Mode(byte[] SnE, byte ValPWM, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(14);//SnE - STB - Data -crc
                // Kennung für PWM-Betrieb
                pacData.TxD_STB = (byte)0x39;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                //-----------------------------------------------------------------------
                // PWM-Betriebsmode einstellen
                if (ValPWM >= 0 && ValPWM <= 2)
                {
                    pacData.TxD_NtzD[0] = ValPWM;
                }
                else
                {
                    pacData.TxD_NtzD[0] = 0;
                }
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    Transmit_Ok = true;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- CC-Power einstellen ---
        public bool CC_Power(byte[] SnE, byte ValTxPower, byte ValWorLevel, bool StateWorLevel, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(17);//SnE - STB - Data -crc
                // Kennung für CC-Power
                pacData.TxD_STB = (byte)0x3B;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                //-----------------------------------------------------------------------
                // Sendeleistung und WOR-Level einstellen
                pacData.TxD_NtzD[0] = 1;
                // A byte is always in 0..255, so ValTxPower is always sent unchanged.
                if (ValTxPower >= 0 && ValTxPower <= 255)
                {
                    pacData.TxD_NtzD[1] = ValTxPower;
                }
                else
                {
                    pacData.TxD_NtzD[1] = 255;
                }
                // WOR levels 0..3 are passed on. Larger values become 0.
                if (ValWorLevel >= 0 && ValWorLevel <= 3)
                {
                    pacData.TxD_NtzD[2] = ValWorLevel;
                }
                else
                {
                    pacData.TxD_NtzD[2] = 0;
                }
                if (StateWorLevel == true)
                {
                    pacData.TxD_NtzD[3] = 1;
                }
                else
                {
                    pacData.TxD_NtzD[3] = 0;
                }

                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    Transmit_Ok = true;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- XS-Lock Modus übertragen ---
        public bool AlrolioCntrlSetup(Interfaces.ILock Cntrlsetup, byte[] SnE, out byte ERSSI, out byte ELQI)
        {
            // Sends the switching cycle with identifier 0x33: a random-function flag and the cycle
            // time in seconds.
            bool Transmit_Ok = false;
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            try
            {
                do
                {
                    do
                    {
                        pacData.Antwort = true;
                        // Empfangszeit
                        pacData.AntwZeit = 160;
                        // Anz. der Sendewiederholungen bei Fehler
                        pacData.AnzWiedhlng = 3;
                        //USB
                        pacData.ConectType = 0;
                        //Dongle
                        pacData.ProtklType = 3;
                        pacData.EmpfType = 0;
                        pacData.DongleCrypt = 0;
                        // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                        pacData.TxD_len = (byte)(18);//SnE - STB - Data -crc
                        //Kennung
                        pacData.TxD_STB = (byte)(0x33);
                        //Seriennummer EE   
                        pacData.TxD_SNE[0] = SnE[0];
                        pacData.TxD_SNE[1] = SnE[1];
                        pacData.TxD_SNE[2] = SnE[2];
                        pacData.TxD_SNE[3] = SnE[3];
                        pacData.TxD_NtzD[0] = 0;//Schaltperiode (0=nur BT ist Standard)//
                        if (Cntrlsetup.CycleTime_UseRandomFunction)
                        {
                            pacData.TxD_NtzD[1] = 1;
                        }
                        else
                        {
                            pacData.TxD_NtzD[1] = 0;
                        }
                        // Converts to seconds: 1 h 2 min 3 s = 3600 + 120 + 3 = 3723 = 0x0E8B. The
                        // UInt16 cast wraps times above 65535 s (18 h 12 min 15 s).
                        UInt16 WorkZeit = (UInt16)((Cntrlsetup.CycleTime_ValueStd * 3600) + (Cntrlsetup.CycleTime_ValueMin * 60) + (Cntrlsetup.CycleTime_ValueSec));
                        // The low byte goes to NtzD[3] and the high byte to NtzD[2]. In the
                        // example, [2]=0x0E and [3]=0x8B.
                        pacData.TxD_NtzD[3] = (byte)WorkZeit;
                        byte Temp = (byte)(WorkZeit = (UInt16)(WorkZeit >> 8));
                        pacData.TxD_NtzD[2] = (byte)Temp;
                        if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                        {
                            ERSSI = pacData.RxData[4];
                            ELQI = pacData.RxData[5];
                            Transmit_Ok = true;
                        }
                        else
                        {
                            Transmit_Ok = false;
                        }
                        break;
                    } while (false);
                    break;
                } while (false);
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- ALROLIO-Control reaktions-Delay Zeit übertragen ---
        public bool TrsDelay_Mode(byte[] SnE, byte DelTime, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(14);//SnE - STB - Data -crc
                //Kennung
                pacData.TxD_STB = (byte)(0x4E);
                //Seriennummer EE   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // DelTime is sent unchanged, with no range check.
                pacData.TxD_NtzD[0] = DelTime;//
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    Transmit_Ok = true;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- AW-Schlüssel in das Feld der Lesestelle speichern ---
        public bool SnAWtoReadUnit(byte[] SnE, byte[] SnAw, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            UserDataSet UserCode = new UserDataSet();
            char[] Zeichen = new char[7];
            byte[] ByteEle = new byte[3];
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(17);
                // Kennung für Passwort-Schlüssel
                pacData.TxD_STB = (byte)0x3D;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // AW-Schlüssel in den TxD_Puffer schreiben
                pacData.TxD_NtzD[0] = SnAw[0];
                pacData.TxD_NtzD[1] = SnAw[1];
                pacData.TxD_NtzD[2] = SnAw[2];
                pacData.TxD_NtzD[3] = SnAw[3];
                // Stores the 4 AW serial bytes in the reading unit's field (identifier 0x3D).
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                }
                else
                {
                    Transmit_Ok = false;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }
        // Hilfsfunktion, die den DaysRange-Tag aus dem ICommonProgrammingData-Objekt als Dongle-spezifischen Bytewert zurückgibt
        private static Byte getDayRangeAsByte(Interfaces.ICommonProgrammingData LockPara, Byte nInt)
        {
            // Maps an interval's weekdays to one code. Combinations are tested first: 10 = Mon and
            // Sun set (daily), 9 = Sat and Sun set without Mon, 8 = Mon to Fri without Sat. After that,
            // the first set single day wins, 1=Mon to 7=Sun. Example: Tue and Wed gives 2. Returns
            // 0 for no day or an index above 23.
            if (nInt <= 23)
            {
                // Spezialabfragen für die Tage
                if (LockPara.UserIntervals[nInt].DaysRange.Monday == true && LockPara.UserIntervals[nInt].DaysRange.Sunday == true)
                {
                    return 10;//(die Tagebankette Mo-So wird als "Täglich" kodiert)
                }

                if (LockPara.UserIntervals[nInt].DaysRange.Monday == false && LockPara.UserIntervals[nInt].DaysRange.Saturday == true && LockPara.UserIntervals[nInt].DaysRange.Sunday == true)
                {
                    return 9;
                }
                if (LockPara.UserIntervals[nInt].DaysRange.Monday == true && LockPara.UserIntervals[nInt].DaysRange.Friday == true && LockPara.UserIntervals[nInt].DaysRange.Saturday == false)
                {
                    return 8;//(die Tagebankette Mo-Fr wird als "Werktags" kodiert)
                }
                if (LockPara.UserIntervals[nInt].DaysRange.Monday == true)
                {
                    return 1;
                }
                if (LockPara.UserIntervals[nInt].DaysRange.Tuesday == true)
                {
                    return 2;
                }
                if (LockPara.UserIntervals[nInt].DaysRange.Wednesday == true)
                {
                    return 3;
                }
                if (LockPara.UserIntervals[nInt].DaysRange.Thursday == true)
                {
                    return 4;
                }
                if (LockPara.UserIntervals[nInt].DaysRange.Friday == true)
                {
                    return 5;
                }
                if (LockPara.UserIntervals[nInt].DaysRange.Saturday == true)
                {
                    return 6;
                }
                if (LockPara.UserIntervals[nInt].DaysRange.Sunday == true)
                {
                    return 7;
                }
            }

            return 0;
        }

        //--- Oeffnungsbereich des Schlosses programmiert ---
        public bool UserTimerAdjust(Interfaces.ICommonProgrammingData TimerData, byte[] SnE, ref byte TimCnt, out byte ERSSI, out byte ELQI)
        {
            // Sends the user time windows in three consecutive packets. Pass TimCnt as 0 first;
            // each call advances it 0 -> 1 -> 2 -> 0. Any other value sets TimCnt to 0xFF and
            // sends nothing.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            byte TxCnt = 0;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(54);//SnE - STB - Data -crc
                // Kennung für Anwender Zeitprogramm
                pacData.TxD_STB = (byte)0x19;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];

                // Clears the data area first, so slots without an interval go out as zeros.
                for (int i = 0; i < (60); i++)
                {
                    pacData.TxD_NtzD[i] = 0;
                }
                switch (TimCnt)
                {
                    case 0:
                        {
                            TxCnt = 0;
                            if (TimerData.UserIntervals.Count > 0)
                            {
                                //Zeitzonentypen einschließlich Endzeit
                                for (byte i = 0; i < TimerData.UserIntervals.Count; i++)
                                {
                                    //Spezialabfrage für die Tage
                                    Byte BuffDay = getDayRangeAsByte(TimerData, i);
                                    // Each interval takes 5 bytes: day code, start hour, start
                                    // minute, end hour, end minute. A day code of 0 makes the
                                    // whole entry zero.
                                    if (BuffDay != 0)
                                    {
                                        pacData.TxD_NtzD[TxCnt++] = BuffDay;
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.UserIntervals[i].StartDateTime.Hour);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.UserIntervals[i].StartDateTime.Minute);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.UserIntervals[i].EndDateTime.Hour);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)((TimerData.UserIntervals[i].EndDateTime.Minute));
                                    }
                                    else
                                    {
                                        // Wenn der Timer an diesem Tage nicht benutzt wird, dann alles auf jeden Fall löschen
                                        pacData.TxD_NtzD[TxCnt++] = 0;// 0 = Tag nicht benutzt
                                        pacData.TxD_NtzD[TxCnt++] = 0;//00:00
                                        pacData.TxD_NtzD[TxCnt++] = 0;
                                        pacData.TxD_NtzD[TxCnt++] = 0;//00:00
                                        pacData.TxD_NtzD[TxCnt++] = 0;
                                    }

                                    // Maximal 8 Timer übertragen (5 Byte * 8 = 40 Byte + 19 Byte Header in ersten 64 Bytes dieses Paketes)
                                    if (i >= 8)
                                    {
                                        break;// die for-Schleife
                                    }
                                }
                            }
                            // NtzD[40] tells the unit which page this packet is: 0, 1 or 2.
                            pacData.TxD_NtzD[40] = 0;
                            TimCnt = 1;
                        };
                        break;
                    case 1:
                        {
                            TxCnt = 0;
                            // Page 1 starts at interval 8. It is only filled when there are more
                            // than 7 intervals.
                            if (TimerData.UserIntervals.Count > 7)
                            {
                                //Zeitzonentypen einschließlich Endzeit
                                for (byte i = 8; i < TimerData.UserIntervals.Count; i++)
                                {
                                    //Spezialabfrage für die Tage
                                    Byte BuffDay = getDayRangeAsByte(TimerData, i);
                                    if (BuffDay != 0)
                                    {
                                        pacData.TxD_NtzD[TxCnt++] = BuffDay;
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.UserIntervals[i].StartDateTime.Hour);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.UserIntervals[i].StartDateTime.Minute);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.UserIntervals[i].EndDateTime.Hour);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)((TimerData.UserIntervals[i].EndDateTime.Minute));
                                    }
                                    else
                                    {
                                        // Wenn der Timer an diesem Tage nicht benutzt wird, dann alles auf jeden Fall löschen
                                        pacData.TxD_NtzD[TxCnt++] = 0;// 0 = Tag nicht benutzt
                                        pacData.TxD_NtzD[TxCnt++] = 0;//00:00
                                        pacData.TxD_NtzD[TxCnt++] = 0;
                                        pacData.TxD_NtzD[TxCnt++] = 0;//00:00
                                        pacData.TxD_NtzD[TxCnt++] = 0;
                                    }

                                    // Maximal 8 Timer übertragen (5 Byte * 8 = 40 Byte + 19 Byte Header in ersten 64 Bytes dieses Paketes)
                                    if (i >= 16)
                                    {
                                        break;// die for-Schleife
                                    }
                                }
                            }
                            pacData.TxD_NtzD[40] = 1;
                            TimCnt = 2;
                        };
                        break;
                    case 2:
                        {
                            TxCnt = 0;
                            // Page 2 starts at interval 16. getDayRangeAsByte returns 0 from index
                            // 24 on.
                            if (TimerData.UserIntervals.Count > 15)
                            {
                                //Zeitzonentypen einschließlich Endzeit
                                for (byte i = 16; i < TimerData.UserIntervals.Count; i++)
                                {

                                    //Spezialabfrage für die Tage
                                    Byte BuffDay = getDayRangeAsByte(TimerData, i);
                                    if (BuffDay != 0)
                                    {
                                        pacData.TxD_NtzD[TxCnt++] = BuffDay;
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.UserIntervals[i].StartDateTime.Hour);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.UserIntervals[i].StartDateTime.Minute);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.UserIntervals[i].EndDateTime.Hour);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)((TimerData.UserIntervals[i].EndDateTime.Minute));

                                    }
                                    else
                                    {
                                        // Wenn der Timer an diesem Tage nicht benutzt wird, dann alles auf jeden Fall löschen
                                        pacData.TxD_NtzD[TxCnt++] = 0;// 0 = Tag nicht benutzt
                                        pacData.TxD_NtzD[TxCnt++] = 0;//00:00
                                        pacData.TxD_NtzD[TxCnt++] = 0;
                                        pacData.TxD_NtzD[TxCnt++] = 0;//00:00
                                        pacData.TxD_NtzD[TxCnt++] = 0;
                                    }

                                    // Maximal 8 Timer übertragen (5 Byte * 8 = 40 Byte + 19 Byte Header in ersten 64 Bytes dieses Paketes)
                                    if (i >= 24)
                                    {
                                        break;// die for-Schleife
                                    }
                                }
                            }
                            pacData.TxD_NtzD[40] = 2;
                            TimCnt = 0;
                        };
                        break;
                    default:
                        {
                            TimCnt = 0xFF;
                        };
                        break;
                }
                // TimCnt 0xFF means the page number was out of range. Nothing is sent and false is
                // returned.
                if (TimCnt != 0xFF)
                {
                    // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                    if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        Transmit_Ok = true;
                    }
                }
                else
                {
                    Transmit_Ok = false;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        // Hilfsfunktion, die den DaysRange-Tag aus dem ILock-Objekt (Dauergeöffnet-Timer) als Dongle-spezifischen Bytewert zurückgibt
        private byte getDayRangeAsByte(Interfaces.ILock LockPara, Byte nInt)
        {
            // Same day coding as for user intervals, but only the first 14 permanent-open
            // intervals are mapped. Higher indexes give 0.
            if (nInt < 14)
            {
                // Spezialabfragen für die Tage
                if (LockPara.PermanentTimer.Intervals[nInt].DaysRange.Monday == true && LockPara.PermanentTimer.Intervals[nInt].DaysRange.Sunday == true)
                {
                    return 10;//(die Tagebankette Mo-So wird als "Täglich" kodiert)
                }

                if (LockPara.PermanentTimer.Intervals[nInt].DaysRange.Monday == false && LockPara.PermanentTimer.Intervals[nInt].DaysRange.Saturday == true && LockPara.PermanentTimer.Intervals[nInt].DaysRange.Sunday == true)
                {
                    return 9;
                }
                if (LockPara.PermanentTimer.Intervals[nInt].DaysRange.Monday == true && LockPara.PermanentTimer.Intervals[nInt].DaysRange.Friday == true && LockPara.PermanentTimer.Intervals[nInt].DaysRange.Saturday == false)
                {
                    return 8;//(die Tagebankette Mo-Fr wird als "Werktags" kodiert)
                }
                if (LockPara.PermanentTimer.Intervals[nInt].DaysRange.Monday == true)
                {
                    return 1;
                }
                if (LockPara.PermanentTimer.Intervals[nInt].DaysRange.Tuesday == true)
                {
                    return 2;
                }
                if (LockPara.PermanentTimer.Intervals[nInt].DaysRange.Wednesday == true)
                {
                    return 3;
                }
                if (LockPara.PermanentTimer.Intervals[nInt].DaysRange.Thursday == true)
                {
                    return 4;
                }
                if (LockPara.PermanentTimer.Intervals[nInt].DaysRange.Friday == true)
                {
                    return 5;
                }
                if (LockPara.PermanentTimer.Intervals[nInt].DaysRange.Saturday == true)
                {
                    return 6;
                }
                if (LockPara.PermanentTimer.Intervals[nInt].DaysRange.Sunday == true)
                {
                    return 7;
                }
            }

            return 0;
        }

        //--- Dauergeöffnet-Oeffnungsbereich des Schlosses programmiert ---
        public bool PermTimerAdjust(Interfaces.ILock TimerData, byte[] SnE, ref byte TimCnt, out byte ERSSI, out byte ELQI)
        {
            // Sends the permanent-open windows in pages, with identifier 0x1B. TimCnt goes 0 -> 1
            // -> 2. From 2 on, TimCnt becomes 0xFF and nothing is sent.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            byte TxCnt = 0;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                for (int i = 0; i < (60); i++)
                {
                    pacData.TxD_NtzD[i] = 0;
                }
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(54);//SnE - STB - Data -crc
                // Kennung für PermanentTimer
                pacData.TxD_STB = (byte)0x1b;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // Page 0 writes every interval at 5 bytes each, with no cap. Page 1 starts again
                // at interval 8.
                switch (TimCnt)
                {
                    case 0:
                        {
                            //Zeitzonentypen einschließlich Endzeit
                            if (TimerData.PermanentTimer.Intervals.Count > 0)
                            {
                                // Zeitzonentypen einschließlich Endzeit
                                for (byte i = 0; i < TimerData.PermanentTimer.Intervals.Count; i++)
                                {
                                    //Spezialabfrage für die Tage
                                    Byte BuffDay = getDayRangeAsByte(TimerData, i);
                                    if (BuffDay != 0)
                                    {
                                        pacData.TxD_NtzD[TxCnt++] = BuffDay;
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.PermanentTimer.Intervals[i].StartDateTime.Hour);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.PermanentTimer.Intervals[i].StartDateTime.Minute);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.PermanentTimer.Intervals[i].EndDateTime.Hour);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)((TimerData.PermanentTimer.Intervals[i].EndDateTime.Minute));
                                    }
                                    else
                                    {
                                        // Wenn der Timer an diesem Tage nicht benutzt wird, dann alles auf jeden Fall löschen
                                        pacData.TxD_NtzD[TxCnt++] = 0;// 0 = Tag nicht benutzt
                                        pacData.TxD_NtzD[TxCnt++] = 0;//00:00
                                        pacData.TxD_NtzD[TxCnt++] = 0;
                                        pacData.TxD_NtzD[TxCnt++] = 0;//00:00
                                        pacData.TxD_NtzD[TxCnt++] = 0;
                                    }
                                }
                            }
                            pacData.TxD_NtzD[40] = 0;
                            TimCnt = 1;
                        };
                        break;
                    case 1:
                        {
                            //Zeitzonentypen einschließlich Endzeit
                            if (TimerData.PermanentTimer.Intervals.Count > 0)
                            {
                                TxCnt = 0;
                                if (TimerData.PermanentTimer.Intervals.Count > 7)
                                {
                                    //Zeitzonentypen einschließlich Endzeit
                                    for (byte i = 8; i < TimerData.PermanentTimer.Intervals.Count; i++)
                                    {
                                        //Spezialabfrage für die Tage
                                        Byte BuffDay = getDayRangeAsByte(TimerData, i);
                                        if (BuffDay != 0)
                                        {
                                            pacData.TxD_NtzD[TxCnt++] = BuffDay;
                                            pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.PermanentTimer.Intervals[i].StartDateTime.Hour);
                                            pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.PermanentTimer.Intervals[i].StartDateTime.Minute);
                                            pacData.TxD_NtzD[TxCnt++] = (byte)(TimerData.PermanentTimer.Intervals[i].EndDateTime.Hour);
                                            pacData.TxD_NtzD[TxCnt++] = (byte)((TimerData.PermanentTimer.Intervals[i].EndDateTime.Minute));
                                        }
                                        else
                                        {
                                            // Wenn der Timer an diesem Tage nicht benutzt wird, dann alles auf jeden Fall löschen
                                            pacData.TxD_NtzD[TxCnt++] = 0;// 0 = Tag nicht benutzt
                                            pacData.TxD_NtzD[TxCnt++] = 0;//00:00
                                            pacData.TxD_NtzD[TxCnt++] = 0;
                                            pacData.TxD_NtzD[TxCnt++] = 0;//00:00
                                            pacData.TxD_NtzD[TxCnt++] = 0;
                                        }
                                    }
                                }
                            }
                            // The page number in NtzD[40] is written after the interval data, so
                            // it takes priority over whatever the loop put there.
                            pacData.TxD_NtzD[40] = 1;
                            TimCnt = 2;
                        };
                        break;
                    default:
                        {
                            TimCnt = 0xFF;
                        };
                        break;
                }
                if (TimCnt != 0xFF)
                {
                    // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                    if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        Transmit_Ok = true;
                    }
                }
                else
                {
                    Transmit_Ok = false;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        // Hilfsfunktion, die den DaysRange-Tag aus dem ILock-Objekt (Control-Timer) als Dongle-spezifischen Bytewert zurückgibt
        private static Byte getDayRangeAsByte2(Interfaces.ILock LockPara, Byte nInt)
        {
            // Same day coding for the control timer. Indexes 8 and above give 0.
            if (nInt < 8)
            {
                // Spezialabfragen für die Tage
                if (LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Monday == true && LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Sunday == true)
                {
                    return 10;//(die Tagebankette Mo-So wird als "Täglich" kodiert) 
                }

                if (LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Monday == false && LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Saturday == true && LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Sunday == true)
                {
                    return 9;
                }
                if (LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Monday == true && LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Friday == true && LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Saturday == false)
                {
                    return 8;//(die Tagebankette Mo-Fr wird als "Werktags" kodiert)
                }
                if (LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Monday == true)
                {
                    return 1;
                }
                if (LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Tuesday == true)
                {
                    return 2;
                }
                if (LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Wednesday == true)
                {
                    return 3;
                }
                if (LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Thursday == true)
                {
                    return 4;
                }
                if (LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Friday == true)
                {
                    return 5;
                }
                if (LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Saturday == true)
                {
                    return 6;
                }
                if (LockPara.ALROLIOControlTimer.Intervals[nInt].DaysRange.Sunday == true)
                {
                    return 7;
                }
            }

            return 0;
        }

        //--- ALROLIO-Control enable-Timer programmiert ---
        public bool CntrlTimerAdjust(Interfaces.ILock LockPara, byte[] SnE, out byte ERSSI, out byte ELQI)
        {
            // Sends all control-timer intervals in one packet (identifier 0x57), 5 bytes each,
            // plus a bit mask of the slots present in NtzD[40].
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            byte TxDay = 0;
            byte ActivTimer = 0;
            byte BuffActivTim = 0;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + 5 * 8 Byte Timerdaten + CRC 2-Byte)
                pacData.TxD_len = (byte)(54);//SnE - STB - Data -crc
                // Kennung für ALROLIO-Control Timer
                pacData.TxD_STB = (byte)0x57;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];

                //-----------------------------------------------------------------------
                //Zeitzonen 1-8
                ActivTimer = 0;
                for (byte i = 0; i < LockPara.ALROLIOControlTimer.Intervals.Count; i++)
                {
                    // Null intervals are skipped completely. They leave no 5-byte gap and set no
                    // bit in the mask, so the following entries move up.
                    if (LockPara.ALROLIOControlTimer.Intervals[i] != null)
                    {
                        //Getrennte Behandlung wochentags und Wocheanddays
                        Byte BuffDay = getDayRangeAsByte2(LockPara, i);
                        if (BuffDay != 0)
                        {
                            pacData.TxD_NtzD[TxDay++] = BuffDay;
                            pacData.TxD_NtzD[TxDay++] = (byte)(LockPara.ALROLIOControlTimer.Intervals[i].StartDateTime.Hour);
                            pacData.TxD_NtzD[TxDay++] = (byte)(LockPara.ALROLIOControlTimer.Intervals[i].StartDateTime.Minute);
                            pacData.TxD_NtzD[TxDay++] = (byte)(LockPara.ALROLIOControlTimer.Intervals[i].EndDateTime.Hour);
                            pacData.TxD_NtzD[TxDay++] = (byte)((LockPara.ALROLIOControlTimer.Intervals[i].EndDateTime.Minute));
                        }
                        else
                        {
                            // Wenn der Autoschalt-Timer an diesem Tage nicht benutzt wird, dann alles auf jeden Fall löschen
                            pacData.TxD_NtzD[TxDay++] = 0;// 0 = AutoTimer inaktiv
                            pacData.TxD_NtzD[TxDay++] = 0;//00:00
                            pacData.TxD_NtzD[TxDay++] = 0;
                            pacData.TxD_NtzD[TxDay++] = 0;//00:00
                            pacData.TxD_NtzD[TxDay++] = 0;
                        }
                        BuffActivTim = 1;
                        // Bit i marks interval i. Example: intervals 0 and 2 present give 0x05.
                        // The byte cast drops bits for i of 8 or more.
                        BuffActivTim = (byte)(BuffActivTim << i);
                        ActivTimer = (byte)(ActivTimer | BuffActivTim);
                    }
                }
                pacData.TxD_NtzD[40] = ActivTimer;
                //-----------------------------------------------------------------------
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    Transmit_Ok = true;

                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Einmalige Ausnahmetimer programmieren ---
        public bool OneTimVacatAdjust(Interfaces.ICommonProgrammingData Ovc, byte[] SnE, ref byte VacCnt, out byte ERSSI, out byte ELQI)
        {
            // Sends the one-time exceptions in pages of up to 7 entries (identifier 31). VacCnt
            // goes 0 -> 1 -> 2 -> 3. The packet is sent for every call, even the default case that
            // sets VacCnt to 0xFF.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            byte TxCnt = 0;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(56);//SnE - STB - Data -crc
                // Kennung für einmalige Ausnahmetimer
                pacData.TxD_STB = (byte)31;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];

                //-----------------------------------------------------------------------
                // Formatieren Buffer(50 Byte)
                for (int i = 0; i < (50); i++)
                {
                    pacData.TxD_NtzD[i] = 0;
                }
                switch (VacCnt)
                {
                    case 0:
                        {
                            if (Ovc.OneTimeVacations.Count > 0)
                            {
                                byte Vac_Anzahl = (byte)(Ovc.OneTimeVacations.Count);
                                TxCnt = 0;//wie "i"
                                //Zeitzonentypen einschließlich Endzeit
                                byte n = 0;
                                // NtzD[0] is the page number (0, 1 or 2). The entries follow at 6
                                // bytes each: start day, month, year - 2000, then the same for the
                                // end.
                                pacData.TxD_NtzD[TxCnt++] = n;
                                if (Vac_Anzahl > 0)
                                {
                                    do
                                    {
                                        // 4 Byte Startdatum: Tag.Monat.Jahr.  und 4 Byte Enddatum
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(Ovc.OneTimeVacations[n].DateStart.Day);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(Ovc.OneTimeVacations[n].DateStart.Month);
                                        // The year byte is written only for years after 2000. For
                                        // years up to 2000 the entry is 2 bytes shorter, and every
                                        // later entry moves forward.
                                        if (Ovc.OneTimeVacations[n].DateStart.Year > 2000)
                                        {
                                            pacData.TxD_NtzD[TxCnt++] = (byte)(Ovc.OneTimeVacations[n].DateStart.Year - 2000);
                                        }
                                        // The end date is sent as the day after the stored end.
                                        // Example: 31.12.2024 goes out as 1.1.25.
                                        DateTime DatePlus = new DateTime(Ovc.OneTimeVacations[n].DateEnd.Year, Ovc.OneTimeVacations[n].DateEnd.Month, Ovc.OneTimeVacations[n].DateEnd.Day);
                                        //Um ein Tag erhöhen (muss bei EE so sein)
                                        DatePlus = DatePlus.AddDays(1.0d);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Day);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Month);
                                        if (DatePlus.Year > 2000)
                                        {
                                            pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Year - 2000);
                                        }
                                        n++;
                                    } while (!(n >= 7) && n < Vac_Anzahl);
                                }
                            }
                            VacCnt = 1;
                        };
                        break;
                    case 1:
                        {
                            if (Ovc.OneTimeVacations.Count > 7)
                            {
                                // Transfer der 2. 7 Urlaubtstage
                                byte Vac_Anzahl = (byte)(Ovc.OneTimeVacations.Count);
                                TxCnt = 0;
                                //Zeitzonentypen einschließlich Endzeit
                                byte n = 7;
                                // Page 1 covers entries 7 to 13. Without more than 7 entries, only
                                // the page number 1 is sent.
                                pacData.TxD_NtzD[TxCnt++] = (byte)(1);
                                do
                                {
                                    // 4 Byte Startdatum: Tag.Monat.Jahr.  und 4 Byte Enddatum
                                    pacData.TxD_NtzD[TxCnt++] = (byte)(Ovc.OneTimeVacations[n].DateStart.Day);
                                    pacData.TxD_NtzD[TxCnt++] = (byte)(Ovc.OneTimeVacations[n].DateStart.Month);
                                    if (Ovc.OneTimeVacations[n].DateStart.Year > 2000)
                                    {
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(Ovc.OneTimeVacations[n].DateStart.Year - 2000);
                                    }
                                    DateTime DatePlus = new DateTime(Ovc.OneTimeVacations[n].DateEnd.Year, Ovc.OneTimeVacations[n].DateEnd.Month, Ovc.OneTimeVacations[n].DateEnd.Day);
                                    //Um ein Tag erhöhen (muss bei EE so sein)
                                    DatePlus = DatePlus.AddDays(1.0d);
                                    pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Day);
                                    pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Month);
                                    if (DatePlus.Year > 2000)
                                    {
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Year - 2000);
                                    }

                                    n++;
                                    if (n >= 14)
                                    {
                                        break;// die for-Schleife verlassen
                                    }
                                } while (n < Vac_Anzahl);
                            }
                            else
                            {
                                pacData.TxD_NtzD[0] = 1;
                            }
                            VacCnt = 2;
                        };
                        break;
                    case 2:
                        {
                            if (Ovc.OneTimeVacations.Count > 14)
                            {
                                // Transfer der 3. 7 Urlaubtstage
                                byte Vac_Anzahl = (byte)(Ovc.OneTimeVacations.Count);
                                TxCnt = 0;
                                //Zeitzonentypen einschließlich Endzeit
                                byte n = 14;
                                // Page 2 starts at entry 14 and stops after entry 19, so it holds
                                // at most 6 entries.
                                pacData.TxD_NtzD[TxCnt++] = (byte)(2);
                                do
                                {
                                    // 4 Byte Startdatum: Tag.Monat.Jahr.  und 4 Byte Enddatum
                                    pacData.TxD_NtzD[TxCnt++] = (byte)(Ovc.OneTimeVacations[n].DateStart.Day);
                                    pacData.TxD_NtzD[TxCnt++] = (byte)(Ovc.OneTimeVacations[n].DateStart.Month);
                                    if (Ovc.OneTimeVacations[n].DateStart.Year > 2000)
                                    {
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(Ovc.OneTimeVacations[n].DateStart.Year - 2000);
                                    }
                                    DateTime DatePlus = new DateTime(Ovc.OneTimeVacations[n].DateEnd.Year, Ovc.OneTimeVacations[n].DateEnd.Month, Ovc.OneTimeVacations[n].DateEnd.Day);
                                    //Um ein Tag erhöhen (muss bei EE so sein)
                                    DatePlus = DatePlus.AddDays(1.0d);
                                    pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Day);
                                    pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Month);
                                    if (DatePlus.Year > 2000)
                                    {
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Year - 2000);
                                    }

                                    n++;
                                    if (n >= 20)
                                    {
                                        break;// die for-Schleife verlassen
                                    }

                                } while (n < Vac_Anzahl);
                            }
                            else
                            {
                                pacData.TxD_NtzD[0] = 2;
                            }
                            VacCnt = 3;
                        };
                        break;
                    default:
                        {
                            VacCnt = 0xFF;
                        };
                        break;
                }
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    Transmit_Ok = true;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Dauerhafte Ausnahmetimer programmieren ---
        public bool PermVacatAdjust(Interfaces.ICommonProgrammingData Pvc, byte[] SnE, ref byte VacCnt, out byte ERSSI, out byte ELQI)
        {
            // Sends the recurring exceptions in the same page layout as OneTimVacatAdjust
            // (identifier 33). The year byte is always 99, which marks the date as yearly.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            byte TxCnt = 0;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 160;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(56);//SnE - STB - Data -crc
                // Kennung für dauerhafte Ausnahmetimer
                pacData.TxD_STB = (byte)33;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];

                //-----------------------------------------------------------------------
                // Formatieren Buffer(50 Byte)
                for (int i = 0; i < (50); i++)
                {
                    pacData.TxD_NtzD[i] = 0;
                }
                switch (VacCnt)
                {
                    case 0:
                        {
                            // 99 = Datesum
                            if (Pvc.PermanentVacations.Count > 0)
                            {
                                // Transfer der 1. 7 Urlaubtstage
                                byte Vac_Anzahl = (byte)(Pvc.PermanentVacations.Count);
                                TxCnt = 0;//wie "i"
                                //Zeitzonentypen einschließlich Endzeit
                                byte n = 0;
                                pacData.TxD_NtzD[TxCnt++] = (byte)(0);
                                if (Vac_Anzahl > 0)
                                {
                                    do
                                    {
                                        // 4 Byte Startdatum: Tag.Monat.Jahr.  und 4 Byte Enddatum
                                        Byte BuffDay1 = (byte)(Pvc.PermanentVacations[n].DateStart.Day);
                                        Byte BuffMonth1 = (byte)(Pvc.PermanentVacations[n].DateStart.Month);
                                        pacData.TxD_NtzD[TxCnt++] = BuffDay1;
                                        pacData.TxD_NtzD[TxCnt++] = BuffMonth1;
                                        // 99 in place of a year marks a date that repeats every
                                        // year.
                                        pacData.TxD_NtzD[TxCnt++] = 99;
                                        // The year is still needed here so that AddDays(1) can
                                        // roll over correctly. Example: 28.2 becomes 1.3 in a
                                        // non-leap year and 29.2 in a leap year.
                                        DateTime DatePlus = new DateTime(Pvc.PermanentVacations[n].DateEnd.Year, Pvc.PermanentVacations[n].DateEnd.Month, Pvc.PermanentVacations[n].DateEnd.Day);
                                        //Um ein Tag erhöhen (muss bei EE so sein)
                                        DatePlus = DatePlus.AddDays(1.0d);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Day);
                                        pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Month);
                                        pacData.TxD_NtzD[TxCnt++] = 99;
                                        n++;
                                    } while (!(n >= 7) && n < Vac_Anzahl);
                                }
                            }
                            VacCnt = 1;
                        };
                        break;
                    case 1:
                        {
                            // 99 = Datesum
                            if (Pvc.PermanentVacations.Count > 7)
                            {
                                // Transfer der 2. 7 Urlaubtstage
                                byte Vac_Anzahl = (byte)(Pvc.PermanentVacations.Count);
                                TxCnt = 0;
                                //Zeitzonentypen einschließlich Endzeit
                                byte n = 7;
                                pacData.TxD_NtzD[TxCnt++] = (byte)(1);
                                do
                                {
                                    // 4 Byte Startdatum: Tag.Monat.Jahr.  und 4 Byte Enddatum
                                    Byte BuffDay1 = (byte)(Pvc.PermanentVacations[n].DateStart.Day);
                                    Byte BuffMonth1 = (byte)(Pvc.PermanentVacations[n].DateStart.Month);
                                    pacData.TxD_NtzD[TxCnt++] = BuffDay1;
                                    pacData.TxD_NtzD[TxCnt++] = BuffMonth1;
                                    pacData.TxD_NtzD[TxCnt++] = 99;
                                    DateTime DatePlus = new DateTime(Pvc.PermanentVacations[n].DateEnd.Year, Pvc.PermanentVacations[n].DateEnd.Month, Pvc.PermanentVacations[n].DateEnd.Day);
                                    //Um ein Tag erhöhen (muss bei EE so sein)
                                    DatePlus = DatePlus.AddDays(1.0d);
                                    pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Day);
                                    pacData.TxD_NtzD[TxCnt++] = (byte)(DatePlus.Month);
                                    pacData.TxD_NtzD[TxCnt++] = 99;

                                    n++;
                                    if (n >= 14)
                                    {
                                        break;// die for-Schleife verlassen
                                    }
                                } while (n < Vac_Anzahl);
                            }
                            else
                            {
                                pacData.TxD_NtzD[0] = (byte)(1);
                            }
                            VacCnt = 2;
                        };
                        break;
                    case 2:
                        {
                            // 99 = Datesum
                            if (Pvc.PermanentVacations.Count > 14)
                            {
                                // Transfer der 3. 7 Urlaubtstage
                                byte Vac_Anzahl = (byte)(Pvc.PermanentVacations.Count);
                                TxCnt = 0;
                                //Zeitzonentypen einschließlich Endzeit
                                byte n = 14;
                                pacData.TxD_NtzD[TxCnt++] = (byte)(2);
                                do
                                {
                                    // 4 Byte Startdatum: Tag.Monat.Jahr.  und 4 Byte Enddatum
                                    Byte BuffDay1 = (byte)(Pvc.PermanentVacations[n].DateStart.Day);
                                    Byte BuffMonth1 = (byte)(Pvc.PermanentVacations[n].DateStart.Month);
                                    // This page sends the end date with the extra day added, as
                                    // on pages 0 and 1.
                                    DateTime DatePlus = new DateTime(Pvc.PermanentVacations[n].DateEnd.Year, Pvc.PermanentVacations[n].DateEnd.Month, Pvc.PermanentVacations[n].DateEnd.Day);
                                    //Um ein Tag erhöhen (muss bei EE so sein)
                                    DatePlus = DatePlus.AddDays(1.0d);
                                    Byte BuffDay2 = (byte)(DatePlus.Day);
                                    Byte BuffMonth2 = (byte)(DatePlus.Month);
                                    pacData.TxD_NtzD[TxCnt++] = BuffDay1;
                                    pacData.TxD_NtzD[TxCnt++] = BuffMonth1;
                                    pacData.TxD_NtzD[TxCnt++] = 99;
                                    pacData.TxD_NtzD[TxCnt++] = BuffDay2;
                                    pacData.TxD_NtzD[TxCnt++] = BuffMonth2;
                                    pacData.TxD_NtzD[TxCnt++] = 99;
                                    n++;
                                    if (n >= 20)
                                    {
                                        break;// die for-Schleife verlassen
                                    }
                                } while (n < Vac_Anzahl);
                            }
                            else
                            {
                                pacData.TxD_NtzD[0] = (byte)(2);
                            }
                            VacCnt = 3;
                        };
                        break;
                    default:
                        {
                            VacCnt = 0xFF;
                        };
                        break;
                }
                // Datenübergabe zum Dongle, Dongle sendet an EE und wartetet bis der EE wieder antwortet.  
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                    Transmit_Ok = true;
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Platznummer auslesen ---
        public UInt16 PaltzNummerAnfordern(byte[] SnE, ref byte[] pzlN, out byte ERSSI, out byte ELQI)
        {
            // Returns the place number as a 16-bit value and also copies its two bytes into pzlN,
            // which must hold at least 2 bytes. Returns 0 on failure.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            pzlN[0] = 0;
            pzlN[1] = 0;
            try
            {
                do
                {
                    // Antwort vom EE?
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 400;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 3;
                    // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                    // Datenübergabe an die Dongle = Seriel) 
                    // Einstellung für die Datenpakete = AW-Antworten
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 0;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe
                    pacData.TxD_len = (byte)(13);//SnE - STB - RxNr - RSSI - LQI - crc
                    // Kennung für Platznummer
                    pacData.TxD_STB = (byte)10;
                    // Seriennummer vom EE in Gruppe speichern   
                    pacData.TxD_SNE[0] = SnE[0];
                    pacData.TxD_SNE[1] = SnE[1];
                    pacData.TxD_SNE[2] = SnE[2];
                    pacData.TxD_SNE[3] = SnE[3];
                    //-------------------------------------
                    if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        // High byte first: RxData[14]=0x01 and RxData[15]=0x2C give 300.
                        UInt16 EEDinstl = (UInt16)(pacData.RxData[14] << 8);
                        EEDinstl |= (byte)(pacData.RxData[15]);
                        pzlN[0] = pacData.RxData[14];
                        pzlN[1] = pacData.RxData[15];
                        return EEDinstl;
                    }
                    else
                    {
                        break;
                    }
                } while (false);
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        //--- prüfen ob der Name vom Gerät benutzt wird ---
        public bool BenNameVorhanden(byte[] SnE, char[] Name, out byte ERSSI, out byte ELQI)
        {
            // Sends a name with identifier 11. Returns true if the unit answers, without reading
            // any found/not-found flag from the reply.
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            try
            {
                do
                {
                    // Antwort vom EE?
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 400;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 3;
                    // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                    // Datenübergabe an die Dongle = Seriel) 
                    // Einstellung für die Datenpakete = AW-Antworten
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 0;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe
                    pacData.TxD_len = (byte)(29);//SnE - STB - RxNr - RSSI - LQI - crc
                    // Kennung für Namensprüfung
                    pacData.TxD_STB = (byte)11;
                    // Seriennummer vom EE in Gruppe speichern   
                    pacData.TxD_SNE[0] = SnE[0];
                    pacData.TxD_SNE[1] = SnE[1];
                    pacData.TxD_SNE[2] = SnE[2];
                    pacData.TxD_SNE[3] = SnE[3];
                    // The name field is 16 bytes, filled with spaces and ending with 0 right after
                    // the name. A 16-character name puts that 0 in byte 16.
                    for (int i = 0; i < (16); i++)
                    {
                        pacData.TxD_NtzD[i] = (byte)(' ');
                    }
                    for (int i = 0; i < Name.Length; i++)
                    {
                        // Convert.ToByte throws on characters above 255. The catch turns that into
                        // false.
                        pacData.TxD_NtzD[i] = Convert.ToByte(Name[i]);
                    }
                    pacData.TxD_NtzD[Name.Length] = 0;
                    //-------------------------------------
                    if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        return true;
                    }
                    else
                    {
                        break;
                    }
                } while (false);
                return false;
            }
            catch
            {
                return false;
            }
        }

        //--- Namen im ED zu einem Eintrag speichern ---
        public Boolean BenNameSpeichern(byte[] SnE, char[] Name, byte[] PlNr, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            try
            {
                do
                {
                    // Antwort vom EE?
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 160;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 3;
                    // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                    // Datenübergabe an die Dongle = Seriel) 
                    // Einstellung für die Datenpakete = AW-Antworten
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 0;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe
                    pacData.TxD_len = (byte)(31);//SnE - STB - RxNr - RSSI - LQI - crc
                    // Kennung für Namen speichern
                    pacData.TxD_STB = (byte)13;
                    // Seriennummer vom EE in Gruppe speichern   
                    pacData.TxD_SNE[0] = SnE[0];
                    pacData.TxD_SNE[1] = SnE[1];
                    pacData.TxD_SNE[2] = SnE[2];
                    pacData.TxD_SNE[3] = SnE[3];
                    // The 2-byte place number comes first. The name field then starts at byte 2.
                    pacData.TxD_NtzD[0] = PlNr[0];
                    pacData.TxD_NtzD[1] = PlNr[1];
                    for (int i = 0; i < (16); i++)
                    {
                        pacData.TxD_NtzD[i + 2] = (byte)(' ');
                    }
                    for (int i = 2; i < Name.Length + 2; i++)
                    {
                        pacData.TxD_NtzD[i] = Convert.ToByte(Name[i - 2]);
                    }
                    pacData.TxD_NtzD[Name.Length + 2] = 0;
                    //-------------------------------------
                    if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        return true;
                    }
                    else
                    {
                        break;
                    }
                } while (false);
                return false;
            }
            catch
            {
                return false;
            }
        }

        //--- Benutzerdaten an einem bestimmten Platz speichern ---
        public Boolean BenDatenSpeichern(byte[] SnE, UserDataSet Ben, byte[] PlNr, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            try
            {
                do
                {
                    // Antwort vom EE?
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 200;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 3;
                    // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                    // Datenübergabe an die Dongle = Seriel) 
                    // Einstellung für die Datenpakete = AW-Antworten
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 0;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe
                    pacData.TxD_len = (byte)(23);//SnE - STB - RxNr - RSSI - LQI - crc
                    // Kennung für Benutzerdaten
                    pacData.TxD_STB = (byte)14;
                    // Seriennummer vom EE in Gruppe speichern   
                    pacData.TxD_SNE[0] = SnE[0];
                    pacData.TxD_SNE[1] = SnE[1];
                    pacData.TxD_SNE[2] = SnE[2];
                    pacData.TxD_SNE[3] = SnE[3];
                    pacData.TxD_NtzD[0] = PlNr[0];
                    pacData.TxD_NtzD[1] = PlNr[1];
                    // Layout: place number (2 bytes), 5 code bytes, 0, user right, EKey flag. With
                    // an EKey, 4 serial and 16 key bytes follow, and the packet grows from 23 to
                    // 43 bytes.
                    for (int i = 0; i < 5; i++)
                    {
                        pacData.TxD_NtzD[i + 2] = Ben.UserCode[i];
                    }
                    pacData.TxD_NtzD[7] = 0;
                    pacData.TxD_NtzD[8] = Ben.UserRight;
                    pacData.TxD_NtzD[9] = 0;
                    if (Ben.EKey == true)
                    {
                        pacData.TxD_NtzD[9] = 1;
                        for (byte i = 0; i < 4; i++)
                        {
                            pacData.TxD_NtzD[i + 10] = Ben.EkeySN[i];
                        }
                        for (int i = 0; i < 16; i++)
                        {
                            pacData.TxD_NtzD[i + 14] = Ben.EkeyKy[i];
                        }
                        pacData.TxD_len = (byte)(43);
                    }
                    else
                    {
                        pacData.TxD_NtzD[9] = 0;
                    }
                    //-------------------------------------
                    if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        return true;
                    }
                    else
                    {
                        break;
                    }
                } while (false);
                return false;
            }
            catch
            {
                return false;
            }
        }

        //--- Payload an einem bestimmten Platz speichern ---
        public Boolean BenPaylodSpeichern(byte[] SnE, UserDataSet Ben, byte FsNr, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            try
            {
                do
                {
                    // Antwort vom EE?
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 200;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 3;
                    // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                    // Datenübergabe an die Dongle = Seriel) 
                    // Einstellung für die Datenpakete = AW-Antworten
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 0;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe
                    pacData.TxD_len = (byte)(4 + 49 + 7);//SnE - STB - RxNr - RSSI - LQI - crc
                    // Kennung für Payload
                    pacData.TxD_STB = (byte)64;
                    // Seriennummer vom EE in Gruppe speichern   
                    pacData.TxD_SNE[0] = SnE[0];
                    pacData.TxD_SNE[1] = SnE[1];
                    pacData.TxD_SNE[2] = SnE[2];
                    pacData.TxD_SNE[3] = SnE[3];
                    // SpeFlag stays false when the selected finger slot is not in use. Then
                    // nothing is sent and the result is false.
                    bool SpeFlag = false;
                    if (FsNr == 2)
                    {
                        if (Ben.FingerS2 == true)
                        {
                            // Slot bytes go high index first, as in TxTempPack.
                            pacData.TxD_NtzD[0] = Ben.SlotNr2[1];
                            pacData.TxD_NtzD[1] = Ben.SlotNr2[0];
                            for (int i = 0; i < (16); i++)
                            {
                                pacData.TxD_NtzD[i + 2] = (byte)(' ');
                            }
                            for (int i = 0; i < Ben.UserName_FP.Length; i++)
                            {
                                pacData.TxD_NtzD[i + 2] = Convert.ToByte(Ben.UserName_FP[i]);
                            }
                            // The payload starts at byte 18. The user right is written at byte 46
                            // afterwards, so a payload longer than 28 bytes has that byte
                            // replaced.
                            for (int i = 0; i < Ben.Payload2.Length; i++)
                            {
                                pacData.TxD_NtzD[i + 18] = Ben.Payload2[i];
                            }
                            pacData.TxD_NtzD[18 + 28] = Ben.UserRight;
                            SpeFlag = true;
                        }
                    }
                    else
                    {
                        if (Ben.FingerS1 == true)
                        {
                            pacData.TxD_NtzD[0] = Ben.SlotNr1[1];
                            pacData.TxD_NtzD[1] = Ben.SlotNr1[0];
                            for (int i = 0; i < (16); i++)
                            {
                                pacData.TxD_NtzD[i + 2] = (byte)(' ');
                            }
                            for (int i = 0; i < Ben.UserName_FP.Length; i++)
                            {
                                pacData.TxD_NtzD[i + 2] = Convert.ToByte(Ben.UserName_FP[i]);
                            }
                            for (int i = 0; i < Ben.Payload1.Length; i++)
                            {
                                pacData.TxD_NtzD[i + 18] = Ben.Payload1[i];
                            }
                            pacData.TxD_NtzD[18 + 28] = Ben.UserRight;
                            SpeFlag = true;
                        }
                    }
                    if (SpeFlag == true)
                    {
                        //-------------------------------------
                        if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                        {
                            ERSSI = pacData.RxData[4];
                            ELQI = pacData.RxData[5];
                            return true;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                } while (false);
                return false;
            }
            catch
            {
                return false;
            }
        }

        //--- Meister-Slave Zeitfenster speichern (30.01.2013) ---
        public Boolean UsertimerAssignm(byte[] SnE, UserDataSet Ben, byte[] PlNr, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            try
            {
                do
                {
                    // Antwort vom EE?
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 200;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 3;
                    // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                    // Datenübergabe an die Dongle = Seriel) 
                    // Einstellung für die Datenpakete = AW-Antworten
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 0;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe
                    pacData.TxD_len = (byte)(18);//SnE - STB - RxNr - RSSI - LQI - crc
                    // Kennung für Masterzeitfenster
                    pacData.TxD_STB = (byte)55;
                    // Seriennummer vom EE in Gruppe speichern   
                    pacData.TxD_SNE[0] = SnE[0];
                    pacData.TxD_SNE[1] = SnE[1];
                    pacData.TxD_SNE[2] = SnE[2];
                    pacData.TxD_SNE[3] = SnE[3];
                    // Place number followed by 3 assignment bytes from UserTimerAssignment[0..2].
                    pacData.TxD_NtzD[0] = PlNr[0];
                    pacData.TxD_NtzD[1] = PlNr[1];
                    pacData.TxD_NtzD[2] = Ben.UserTimerAssignment[0];
                    pacData.TxD_NtzD[3] = Ben.UserTimerAssignment[1];
                    pacData.TxD_NtzD[4] = Ben.UserTimerAssignment[2];
                    //-------------------------------------
                    if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        return true;
                    }
                    else
                    {
                        break;
                    }
                } while (false);
                return false;
            }
            catch
            {
                return false;
            }
        }

        //--- RFID-Card Seriennummer einstellen 14.06.2013 ---
        public Boolean RfidSnPkt01(byte[] SnE, UserDataSet Ben, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            try
            {
                do
                {
                    // Antwort vom EE?
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 2800;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 3;
                    // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                    // Datenübergabe an die Dongle = Seriel) 
                    // Einstellung für die Datenpakete = AW-Antworten
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 0;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe
                    pacData.TxD_len = (byte)(32);//SnE - STB - RxNr - RSSI - LQI - crc
                    // Kennung für RFID
                    pacData.TxD_STB = (byte)0x43;
                    // Seriennummer vom EE in Gruppe speichern   
                    pacData.TxD_SNE[0] = SnE[0];
                    pacData.TxD_SNE[1] = SnE[1];
                    pacData.TxD_SNE[2] = SnE[2];
                    pacData.TxD_SNE[3] = SnE[3];
                    // Sub-command 1/1 sends the RFID type and a 16-byte key. The long 2800 ms
                    // receive time leaves room for the unit's card handling. Success needs
                    // RxData[16] == 0x01.
                    pacData.TxD_NtzD[0] = 1;
                    pacData.TxD_NtzD[1] = 1;
                    pacData.TxD_NtzD[2] = Ben.RfidTyp;
                    for (int i = 0; i < 16; i++)
                    {
                        pacData.TxD_NtzD[i + 3] = Ben.RfidKy[i];
                    }
                    //-------------------------------------
                    if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        if (pacData.RxData[16] == 0x01)
                        {
                            return true;
                        }
                    }
                    return false;
                } while (false);
            }
            catch
            {
                return false;
            }
        }

        //--- RFID-Key einem Benutzer zuordnen ---
        public Boolean RfidKeyPkt02(byte[] SnE, UserDataSet Ben, byte[] PlNr, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            ERSSI = 0;
            ELQI = 0;
            try
            {
                do
                {
                    // Antwort vom EE?
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 2800;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 3;
                    // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                    // Datenübergabe an die Dongle = Seriel) 
                    // Einstellung für die Datenpakete = AW-Antworten
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 0;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe
                    pacData.TxD_len = (byte)(28);//SnE - STB - RxNr - RSSI - LQI - crc
                    // Kennung für RFID
                    pacData.TxD_STB = (byte)0x43;
                    // Seriennummer vom EE in Gruppe speichern   
                    pacData.TxD_SNE[0] = SnE[0];
                    pacData.TxD_SNE[1] = SnE[1];
                    pacData.TxD_SNE[2] = SnE[2];
                    pacData.TxD_SNE[3] = SnE[3];
                    pacData.TxD_NtzD[0] = 1;
                    // Sub-command 1/2 links a 10-byte card serial to a place number. It succeeds
                    // only when RxData[16] == 0x03.
                    pacData.TxD_NtzD[1] = 2;
                    pacData.TxD_NtzD[2] = Ben.RfidTyp;
                    pacData.TxD_NtzD[3] = PlNr[0];
                    pacData.TxD_NtzD[4] = PlNr[1];
                    for (int i = 0; i < 10; i++)
                    {
                        pacData.TxD_NtzD[i + 5] = Ben.RfidSN[i];
                    }
                    //-------------------------------------
                    if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        ERSSI = pacData.RxData[4];
                        ELQI = pacData.RxData[5];
                        if (pacData.RxData[16] == 0x03)
                        {
                            return true;
                        }
                    }
                    return false;
                } while (false);
            }
            catch
            {
                return false;
            }
        }

        //--- EE-Reorganisieren ---
        public bool Reorganisieren(byte[] SnE, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 120;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Seriel) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(13);//SnE - STB - Data -crc
                // Kennung für Reorganisieren
                pacData.TxD_STB = (byte)21;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];

                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;

        }

        //-------------------------------------
        // AdminProgVerlassen
        public bool AdminProgVerlassen(byte[] SnE, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // Antwort vom EE?
                pacData.Antwort = true;
                // Empfangszeit
                pacData.AntwZeit = 36000;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 3;
                // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                // Datenübergabe an die Dongle = Serial) 
                // Einstellung für die Datenpakete = AW-Antworten
                //USB
                pacData.ConectType = 0;
                //Dongle
                pacData.ProtklType = 3;
                pacData.EmpfType = 0;
                pacData.DongleCrypt = 0;
                // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                pacData.TxD_len = (byte)(13);//SnE - STB - Data -crc
                // Kennung für Adminprogrammierung verlassen
                pacData.TxD_STB = (byte)5;
                // Seriennummer vom EE in Gruppe speichern   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];

                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- EE-Ausschalten ---
        public bool SlaveAusschalten(byte[] SnE, out byte ERSSI, out byte ELQI)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            ERSSI = 0;
            ELQI = 0;
            try
            {
                // No reply is requested. The result still depends on Data_Transmit returning 1 and
                // on RxData[2] matching.
                pacData.Antwort = false;
                // Empfangszeit
                pacData.AntwZeit = 80;
                // Anz. der Sendewiederholungen bei Fehler
                pacData.AnzWiedhlng = 1;
                pacData.ConectType = 0;//USB
                pacData.ProtklType = 3;//Dongle
                pacData.EmpfType = 0;//0=WOR
                //  0=nur eigene QR
                //  1=auch Comp + (Bau  539)
                //  2=auf WOR antwort
                //  3=auf Spez Unit antwort
                pacData.DongleCrypt = 0;//0=keineVerschlüsselung,1=Chn3-0+Rword9-0+Kennung,2=Aktuelle Zeit,3=AW-Sn
                pacData.TxD_len = (byte)(13);//SnE - STB - Data -crc
                pacData.TxD_STB = (byte)3;
                //Seriennummer EE   
                pacData.TxD_SNE[0] = SnE[0];
                pacData.TxD_SNE[1] = SnE[1];
                pacData.TxD_SNE[2] = SnE[2];
                pacData.TxD_SNE[3] = SnE[3];
                // WOR-Channel wird in der Funktion "SendDataToDongle()" aufgefuellt
                // Datentransfer zum EE
                if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                {
                    Transmit_Ok = true;
                    ERSSI = pacData.RxData[4];
                    ELQI = pacData.RxData[5];
                }
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }

        //--- Gastkarte programmieren ---
        public bool ProgGastKarte(Byte[] GstkDaten, Byte Gesatmlaenge, Byte AnzNutzdaten, out Byte GastkAntw)
        {
            SerialComPort.ComDataSet pacData = new SerialComPort.ComDataSet();
            SerialComPort.ComProtocol pcLib = new SerialComPort.ComProtocol();
            bool Transmit_Ok = false;
            // 0xD4 is returned when there is no valid reply. On success the byte comes from
            // RxData[5].
            GastkAntw = 0xD4;
            try
            {
                do
                {
                    // Antwort vom EE?
                    pacData.Antwort = true;
                    // Empfangszeit
                    pacData.AntwZeit = 600;
                    // Anz. der Sendewiederholungen bei Fehler
                    pacData.AnzWiedhlng = 3;
                    // Einstellung für die Hardware (Kommunikationsart zum EE = USB, Datenprotokoll = EE, 
                    // Datenübergabe an die Dongle = Seriel) 
                    // Einstellung für die Datenpakete = AW-Antworten
                    //USB
                    pacData.ConectType = 0;
                    //Dongle
                    pacData.ProtklType = 3;
                    pacData.EmpfType = 0;
                    pacData.DongleCrypt = 0;
                    // Größe der Dongle-Datenübergabe (Seriennummer + Kennung + Eigentliche Daten + CRC 2-Byte)
                    pacData.TxD_len = Gesatmlaenge;//
                    // Kennung für Gastkartenprogrammierung
                    pacData.TxD_STB = (byte)(0x6F);
                    // The bound is inclusive: AnzNutzdaten + 1 bytes are copied, so GstkDaten
                    // needs at least that many.
                    for (byte i = 0; i <= AnzNutzdaten; i++)
                    {
                        pacData.TxD_NtzD[i] = GstkDaten[i];
                    }
                    if ((pcLib.Data_Transmit(pacData) == 1) && (pacData.RxData[2] == pacData.TxD_STB))
                    {
                        Transmit_Ok = true;
                        GastkAntw = pacData.RxData[5];
                    }
                    else
                    {
                        break;
                    }
                } while (false);
            }
            catch
            {
                Transmit_Ok = false;
            }
            return Transmit_Ok;
        }
        #endregion
    }
}
