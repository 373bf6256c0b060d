/*
 * Finds serial adapters that sit behind one USB-to-serial device entry in the Windows registry,
 * sends each a challenge over the shared RS232 port, and turns the replies it accepts into Adapter
 * records. The rest of the class returns fixed channel and COM port lists, plus simulated units
 * and results that use delays and random outcomes. GetAdapters and AdapterExists both run
 * DetectAdapters. It pairs serenum enumeration values with USB instance keys, reads each PortName,
 * reconfigures and opens HardwareEntry.RS232, sends five random bytes through ComProtocol and
 * range-checks the unmasked reply. Every probe rewrites the one static RS232 object, so the scan
 * ends by reopening it on the first Dongle adapter, or by running a bundled executable on newer
 * Windows when nothing was found. Channel, COM port and sample unit lists are built on first
 * request and cached in fields, and the simulated methods draw from the shared _random source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Microsoft.VisualBasic;
using Microsoft.Win32;

using ALROLIO.HW.Data;
using ALROLIO.HW.Exceptions;
using ALROLIO.HW.LockProgramming;
using ALROLIO.HW.SerialComPort;

namespace ALROLIO.HW
{
    /** Этот класс предоставляет инструменты для настройки и управления координаторами и блоками. Блоки представлены классом [Unit] (ALROLIO.HW.Data.Unit.html) .
  * Каждый канал включает в себя один или несколько комплектов WSK, которые непосредственно связаны с координатором или подключены к сети с помощью NWSK.
 */
    internal partial class HardwareCore : HardwareCoreBase
    {
        /** Тестовая переменная, содержимое которой отображается в тестовых формах. */
        public static FaceDataSet LastFaceData = new FaceDataSet();
        /** Класс для данных, переданных в IC DUO */
        public static List<FaceDataSet> FaceDataSets = new List<FaceDataSet>();
        /** Статус получения списка данных WSK DUO */
        public static bool AdminCodeChanged;
        /** Тестовая переменная для отображения содержимого в тестовых формах. */
        public static string NewAdminCode;

        private const string UsbDeviceKeyPath = "SYSTEM\\CurrentControlSet\\Enum\\USB\\Vid_067b&Pid_2303";
        private const string SerenumEnumKeyPath = "SYSTEM\\CurrentControlSet\\Services\\serenum\\Enum";

        private const byte ChallengeMask0 = 0x3C;
        private const byte ChallengeMask1 = 0x1A;
        private const byte ChallengeMask2 = 0x89;
        private const byte ChallengeMask3 = 0x5E;
        private const byte ChallengeMask4 = 0x48;
        private const byte jx = 0x36;
        private const byte jy = 0x2A;
        private const byte jz = 0xA1;
        private const byte ka = 0x24;
        private const byte kb = 0x29;
        private const byte kc = 0xF7;
        private const byte kd = 0xC6;
        private const byte ke = 0x48;
        private const byte kf = 0x80;
        private const byte kg = 0x61;
        private const byte kh = 0x5B;
        private const byte ki = 0xD6;
        private const byte kj = 0x9A;
        private const byte kk = 0xEE;
        private const byte kl = 0x57;
        private const byte km = 0x38;

        private const UInt16 kn = 0x1FFF;
        private const UInt16 ko = 0x0000;
        private const UInt16 kp = 0x7FFF;
        private const UInt16 kq = 0x4000;
        private const UInt16 kr = 0x3FFF;
        private const UInt16 ks = 0x2000;
        private const UInt16 kt = 0x1FFF;
        private const UInt16 ku = 0x0000;
        private const UInt16 kv = 0x3FFF;
        private const UInt16 kw = 0x2000;
        private const UInt16 kx = 0x7FFF;
        private const UInt16 ky = 0x4000;

        private const int kz = 100;
        private const int la = 50;

        private static String lc;
        /// <summary>
        /// Static, so all HardwareCore instances share this 511-byte buffer and the length that
        /// goes with it.
        /// </summary>
        private static byte[] _scanBuffer = new byte[511];
        private static Int32 _scanBufferLength;

        private Int32 _scanGroupNumber;
        private Int32 _swipeNumber;
        private Int32 _transferOffset;
        private Int32 _blockNumber;
        private Int32 lj;
        private Int32 _fullPacketCount;

        private Byte _lastPacketLength; //статус связи: 0-  не подключен к COM-порту; 1 - подключен
        private static byte[,] _foundLocks = new byte[13, 7];
        private static byte[] _strongestLockMac = new byte[6]; //Массив для записи адреса локации и принятых с нее данных

        private Byte _strongestSignalLevel;    //трансляционный адрес Комбоксов

        /// <summary>
        /// Null until GetChannels first runs. After that it holds the same twelve-element array for
        /// the life of the instance.
        /// </summary>
        private Channel[] _channels;
        private IList<Adapter> lq;
        /// <summary>
        /// Null until GetComPorts first runs. It then holds ninety-nine entries.
        /// </summary>
        private ComPort[] _comPorts;
        /// <summary>
        /// Null until GetSampleUnits first runs. It then holds 120 units, twenty for each of six
        /// unit types.
        /// </summary>
        private Unit[] _sampleUnits;

        private static readonly IDictionary<UnitType, string> lu;

        private Tuple<Byte[], Byte[]>[] _simulatedEKeys; //запись данных в DataDevice: данные и приемник

        private const int lx = 0x04;
        private const int ly = 0x10;

        /*данные, принятые последним сеансом связи: байты 1-5; байты 6-21; слово статуса*/
        private Tuple<Byte[], Byte[], int>[] _lastSessionData;

        private const int ma = 0xA;
        private const int mb = 0x10;

        //сборка для формы APACS
        private bool _remoteAllocated;
        //сборка для формы Passage
        private bool _fingerprintMatched;

        /** Метод для кодирования данных для записи в WSK
         * p0 - указатель на массив, в котором лежат расшифрованные данные
         * p1 - указатель на массив, в который будет записан закодированный массив данных */
        [DllImport("BW_CRYPT.dll", EntryPoint = "encryptData")]
        public extern static UInt16 EncryptData(Byte[] p0, Byte[] p1);

        /** Метод для декодирования данных с электронного ключа WSK
         * p0 - указатель на массив, в котором лежат необработанные данные с ключа
         * p1 - указатель на массив, в который будет записан расшифрованный массив данных */
        [DllImport("BW_CRYPT.dll", EntryPoint = "decryptData")]
        public extern static UInt16 DecryptData(Byte[] p0, Byte[] p1);

        /// <summary>
        /// Builds the 12 channels once and caches them in _channels. Channels 1 to 6 get prefix "009.", 7
        /// to 12 get "010.", and the suffix is the number plus 3. So channel 1 gives "Вход 009.4
        /// №1" and channel 7 gives "Вход 010.10 №7".
        /// </summary>
        public Channel[] GetChannels()
        {
            // The same array and Channel objects go back to every caller after the first call, so
            // a change one caller makes to a Channel is seen by all later callers.
            return _channels ?? (_channels = Enumerable.Range(1, 12).Select(number => new Channel
            {
                ChannelId = (byte)number,
                ChannelName = string.Format("Канал {0}", number),
                Description = string.Format("Вход {0}{1} №{2}", number > 6 ? "010." : "009.", number + 3, number)
            }).ToArray());
        }

        public Adapter[] GetAdapters()
        {
            // Each call runs a full hardware detection, which opens ports and sends challenges, so
            // the result is not cached. DetectAdapters already sorts by port number, so this
            // second sort leaves the order as it was.
            return DetectAdapters()
                .OrderBy(adapter => adapter.ComPortNumber)
                .ToArray();
        }

        /// <summary>
        /// Returns one Adapter per port whose challenge reply passes the range checks, sorted by
        /// COM port number. Ports that fail to answer, answer with a failure code or fail the
        /// checks are left out and raise no error. A PortName with no digits, or with a number
        /// above 255, makes Convert.ToByte throw. That exception is not caught here.
        /// </summary>
        private IList<Adapter> DetectAdapters()
        {
            // comData and the arrays below are created once and reused for every port, so each
            // field a probe depends on is written again before each send.
            var comData = new ComDataSet();
            var protocol = new ComProtocol();
            var random = new Random();

            // After masking, the first five bytes of challenge also serve as the keystream that
            // unmasks the reply.
            var challenge = new byte[6];
            // Holds the ten reply bytes being unmasked. Slots 0 to 9 are filled for each port.
            var response = new byte[11];

            // Five 16-bit values, each built from a pair of unmasked reply bytes. Their ranges
            // decide the adapter kind.
            var words = new ushort[5];

            // Declared once for the whole scan. Each value changes only where a branch assigns it,
            // so a branch that does not assign one keeps the value from an earlier port.
            var name = string.Empty;
            var adapterKind = byte.MinValue;
            var dongleKind = byte.MinValue;
            var dongleVersion = byte.MaxValue;
            var version = string.Empty;

            var adapters = new List<Adapter>();

            // If the USB device key is missing, the whole probe loop is skipped and the method
            // goes straight to the post-scan block with an empty list.
            using (var usbKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB\\Vid_067b&Pid_2303")) // Прописываем правильный путь к USB Устройству
            {
                if (usbKey != null)
                {
                    // Each subkey name is one device instance id. It is matched against the ends
                    // of the serenum values below.
                    var BlockDevices = usbKey.GetSubKeyNames();
                    int j = 0;

                    // Reads serenum values named "0", "1", "2" and so on in turn. The loop ends
                    // only at the first index with no value, or when the serenum key cannot be
                    // opened.
                    for (;;) // ищем RS232 порты
                    {
                        using (var SubKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\serenum\\Enum"))
                        {
                            if (SubKey == null)
                            {
                                break;
                            }

                            // The value is a device path. A port is probed only if this path ends
                            // with one of the USB instance ids.
                            var enumValue = SubKey.GetValue(j.ToString());

                            if (enumValue == null)
                            {
                                // Устройств COM не найдено
                                break;
                            }

                            // A continue inside this foreach skips to the next instance id for the
                            // same serenum index, not to the next index.
                            foreach (var i in BlockDevices)
                            {
                                if (!enumValue.ToString().EndsWith(i))
                                {
                                    continue;
                                }

                                // The Device Parameters key of the matched instance carries the
                                // PortName value, such as "COM5". If the key or the value is
                                // absent, that instance is skipped without probing.
                                using (var SubKey2 = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB\\Vid_067b&Pid_2303\\" + i + "\\Device Parameters"))
                                {
                                    if (SubKey2 == null)
                                    {
                                        continue;
                                    }

                                    var portName = SubKey2.GetValue("PortName");

                                    if (portName == null)
                                    {
                                        continue;
                                    }

                                    // These settings go on the static HardwareEntry.RS232 object,
                                    // which is shared. After the loop it still names the last port
                                    // probed, which is why the post-scan block reopens it on the
                                    // dongle.
                                    ALROLIO.HW.HardwareEntry.RS232.Parity = "None";
                                    ALROLIO.HW.HardwareEntry.RS232.StopBits = "One";
                                    ALROLIO.HW.HardwareEntry.RS232.DataBits = "8";
                                    ALROLIO.HW.HardwareEntry.RS232.PortName = Convert.ToString(portName);
                                    ALROLIO.HW.HardwareEntry.RS232.BaudRate = "57600";
                                    ALROLIO.HW.HardwareEntry.RS232.OpenComPort();

                                    // Next(1, 0xFF) excludes the upper bound, so each challenge
                                    // byte lies between 1 and 254 and is never 0x00 or 0xFF.
                                    for (byte b = 0; b < 5; b++)
                                    {
                                        challenge[b] = Convert.ToByte(random.Next(1, 0xFF));
                                    }

                                    // Written again for every port because comData is reused. A
                                    // send on this port must not depend on what an earlier port's
                                    // probe left behind.
                                    comData.Antwort = true;
                                    comData.AntwZeit = 10;
                                    comData.AnzWiedhlng = 3;
                                    comData.ConectType = 0;
                                    comData.ProtklType = 3;
                                    comData.TxD_len = 11;
                                    comData.TxD_STB = 0;

                                    //Тестирование Duo
                                    comData.TxD_NtzD[0] = challenge[0];
                                    comData.TxD_NtzD[1] = challenge[1];
                                    comData.TxD_NtzD[2] = challenge[2];
                                    comData.TxD_NtzD[3] = challenge[3];
                                    comData.TxD_NtzD[4] = challenge[4];

                                    // Only a return of 1 counts as an answer. Any other result
                                    // skips this port, and no adapter is added for it.
                                    if (protocol.Data_Transmit(comData) == 1)
                                    {
                                        // Reply byte 1 chooses between two decode paths. Both
                                        // unmask the reply the same way but accept different
                                        // adapter kinds.
                                        if (comData.RxData[1] == 0x18)
                                        {
                                            // The challenge is masked in place with the same five
                                            // values as the constants ChallengeMask0..ChallengeMask4. The masked bytes are
                                            // then the keystream for unmasking the reply.
                                            // challenge is reused for the next port, but it is
                                            // refilled with fresh random bytes first.
                                            challenge[0] ^= 0x3C;
                                            challenge[1] ^= 0x1A;
                                            challenge[2] ^= 0x89;
                                            challenge[3] ^= 0x5E;
                                            challenge[4] ^= 0x48;

                                            // Copies reply bytes 5 through 14 into response[0..9]
                                            // before unmasking, so RxData itself is left
                                            // unchanged.
                                            for (int n = 5; n <= 14; n++)
                                            {
                                                response[n - 5] = comData.RxData[n];
                                            }

                                            // Each reply byte is XORed with a fixed pick from the
                                            // masked challenge. For example, if challenge[4] was
                                            // 0x10, it became 0x10^0x48=0x58, and a reply byte
                                            // 0x7A at RxData[5] unmasks to 0x7A^0x58=0x22.
                                            response[0] ^= challenge[4];
                                            response[1] ^= challenge[0];
                                            response[2] ^= challenge[2];
                                            response[3] ^= challenge[3];
                                            response[4] ^= challenge[0];
                                            response[5] ^= challenge[1];
                                            response[6] ^= challenge[0];
                                            response[7] ^= challenge[4];
                                            response[8] ^= challenge[1];
                                            response[9] ^= challenge[3];

                                            // Byte pairs are joined big-endian: words[k] =
                                            // response[2k] << 8 | response[2k+1]. For example,
                                            // 0x22 and 0x05 give 0x2205, which falls inside
                                            // 0x2000..0x3FFF. A byte shifted by eight stays at or
                                            // below 0xFF00, so the ushort never overflows.
                                            words[0] = Convert.ToUInt16(response[0]);
                                            words[0] <<= 0x8;
                                            words[0] |= Convert.ToUInt16(response[1]);
                                            words[1] = Convert.ToUInt16(response[2]);
                                            words[1] <<= 0x8;
                                            words[1] |= Convert.ToUInt16(response[3]);
                                            words[2] = Convert.ToUInt16(response[4]);
                                            words[2] <<= 0x8;
                                            words[2] |= Convert.ToUInt16(response[5]);
                                            words[3] = Convert.ToUInt16(response[6]);
                                            words[3] <<= 0x8;
                                            words[3] |= Convert.ToUInt16(response[7]);
                                            words[4] = Convert.ToUInt16(response[8]);
                                            words[4] <<= 0x8;
                                            words[4] |= Convert.ToUInt16(response[9]);

                                            // The two version bytes are written as decimal text,
                                            // so bytes 2 and 11 give "2.11". Bytes 21 and 22 are
                                            // read as they arrive, without unmasking.
                                            version = Convert.ToString(comData.RxData[19]) + "." + Convert.ToString(comData.RxData[20]);
                                            adapterKind = comData.RxData[21];
                                            dongleKind = comData.RxData[22];

                                            // Kinds 0x03 to 0x06 each need their own ranges for
                                            // words[0..3]. When those ranges hold, words[4] picks
                                            // the kind's code: 0x00, 0x01, 0x02 or 0x04 in that
                                            // order, and 0xFF otherwise. For example, kind 0x04
                                            // with words 0x5000, 0x0100, 0x6000, 0x2500, 0x4100
                                            // gives 0x01. Any other kind gives 0xFF.
                                            switch (dongleKind) // Проверка на Duo
                                            {
                                                case 0x03:
                                                    if (words[0] >= 0x2000 && words[0] <= 0x3FFF &&
                                                        words[1] >= 0x0000 && words[1] <= 0x1FFF &&
                                                        words[2] >= 0x2000 && words[2] <= 0x3FFF &&
                                                        words[3] >= 0x4000 && words[3] <= 0x7FFF)
                                                    {
                                                        if (words[4] >= 0x0000 && words[4] <= 0x1FFF)
                                                        {
                                                            dongleVersion = 0x00;
                                                        }
                                                        else
                                                        {
                                                            dongleVersion = 0xFF;
                                                        }
                                                    }
                                                    break;
                                                case 0x04:
                                                    if (words[0] >= 0x4000 && words[0] <= 0x7FFF &&
                                                        words[1] >= 0x0000 && words[1] <= 0x1FFF &&
                                                        words[2] >= 0x4000 && words[2] <= 0x7FFF &&
                                                        words[3] >= 0x2000 && words[3] <= 0x3FFF)
                                                    {
                                                        if (words[4] >= 0x4000 && words[4] <= 0x7FFF)
                                                        {
                                                            dongleVersion = 0x01;
                                                        }
                                                        else
                                                        {
                                                            dongleVersion = 0xFF;
                                                        }
                                                    }
                                                    break;
                                                case 0x05:
                                                    if (words[0] >= 0x2000 && words[0] <= 0x3FFF &&
                                                        words[1] >= 0x2000 && words[1] <= 0x3FFF &&
                                                        words[2] >= 0x4000 && words[2] <= 0x7FFF &&
                                                        words[3] >= 0x0000 && words[3] <= 0x1FFF)
                                                    {
                                                        if (words[4] >= 0x2000 && words[4] <= 0x3FFF)
                                                        {
                                                            dongleVersion = 0x02;
                                                        }
                                                        else
                                                        {
                                                            dongleVersion = 0xFF;
                                                        }
                                                    }
                                                    break;
                                                case 0x06:
                                                    if (words[0] >= 0x2000 && words[0] <= 0x3FFF &&
                                                        words[1] >= 0x0000 && words[1] <= 0x1FFF &&
                                                        words[2] >= 0x4000 && words[2] <= 0x7FFF &&
                                                        words[3] >= 0x4000 && words[3] <= 0x7FFF)
                                                    {
                                                        if (words[4] >= 0x2000 && words[4] <= 0x3FFF)
                                                        {
                                                            dongleVersion = 0x04;
                                                        }
                                                        else
                                                        {
                                                            dongleVersion = 0xFF;
                                                        }
                                                    }
                                                    break;
                                                default:
                                                    dongleVersion = 0xFF;
                                                    break;
                                            }

                                            // Если Duo
                                            if (dongleVersion <= 0x03)
                                            {
                                                // Reached by the codes 0x00, 0x01 and 0x02 that the
                                                // switch gives for kinds 0x03, 0x04 and 0x05.
                                                // UnitKey stays sixteen zero bytes.
                                                byte[] GetKey = new byte[5];
                                                byte[] UnitKey = new byte[16];
                                                name = "BlueWay Duo";

                                                // The five-byte serial number is reply bytes 15 to
                                                // 18 with the kind byte from position 22 added as
                                                // the fifth byte.
                                                GetKey[0] = comData.RxData[15];
                                                GetKey[1] = comData.RxData[16];
                                                GetKey[2] = comData.RxData[17];
                                                GetKey[3] = comData.RxData[18];
                                                GetKey[4] = comData.RxData[22];

                                                // ComPortNumber keeps only the digits of PortName,
                                                // so "COM12" becomes 12. An adapterKind of 0x00
                                                // makes a Dongle, and any other value makes a
                                                // Network adapter. Code 0x02 maps to SystemPlus,
                                                // 0x01 to System, 0x00 to Light, and anything else
                                                // to Enterprise.
                                                adapters.Add(new Adapter
                                                {
                                                    ComPortNumber = Convert.ToByte(new string(portName.ToString().Where(Char.IsDigit).ToArray())),
                                                    SerialNumber = GetKey,
                                                    Name = name,
                                                    AdapterType = adapterKind == 0x00 ? AdapterType.Dongle : AdapterType.Network,
                                                    UsbDongleVersion = dongleVersion == 0x02 ? ALROLIO.Versioning.AppVersion.SystemPlus : dongleVersion == 0x01 ? ALROLIO.Versioning.AppVersion.System : dongleVersion == 0x00 ? ALROLIO.Versioning.AppVersion.Light : ALROLIO.Versioning.AppVersion.Enterprise,
                                                    Connected = true,
                                                    AESKeyNetworkunit = UnitKey,
                                                    AdapterVersion = version
                                                });

                                                // Goes on to the next instance id, so this port's
                                                // reply is not checked again by the test below.
                                                continue;
                                            }

                                            // Если SEv4
                                            if (dongleVersion == 0x04)
                                            {
                                                // Code 0x04 comes only from kind 0x06 in the switch.
                                                // It falls through every version comparison to
                                                // Enterprise, and the Dongle or Network choice still
                                                // follows adapterKind.
                                                byte[] GetKey = new byte[5];
                                                byte[] UnitKey = new byte[16];
                                                name = "BlueWay SEv4";

                                                GetKey[0] = comData.RxData[15];
                                                GetKey[1] = comData.RxData[16];
                                                GetKey[2] = comData.RxData[17];
                                                GetKey[3] = comData.RxData[18];
                                                GetKey[4] = comData.RxData[22];

                                                adapters.Add(new Adapter
                                                {
                                                    ComPortNumber = Convert.ToByte(new string(portName.ToString().Where(Char.IsDigit).ToArray())),
                                                    SerialNumber = GetKey,
                                                    Name = name,
                                                    AdapterType = adapterKind == 0x00 ? AdapterType.Dongle : AdapterType.Network,
                                                    UsbDongleVersion = dongleVersion == 0x02 ? ALROLIO.Versioning.AppVersion.SystemPlus : dongleVersion == 0x01 ? ALROLIO.Versioning.AppVersion.System : dongleVersion == 0x00 ? ALROLIO.Versioning.AppVersion.Light : ALROLIO.Versioning.AppVersion.Enterprise,
                                                    Connected = true,
                                                    AESKeyNetworkunit = UnitKey,
                                                    AdapterVersion = version
                                                });
                                            }
                                        }
                                        else
                                        {
                                            // Same masking, unmasking and word assembly as the
                                            // branch above. Any change to the exchange format has
                                            // to be made in both copies.
                                            challenge[0] ^= 0x3C;
                                            challenge[1] ^= 0x1A;
                                            challenge[2] ^= 0x89;
                                            challenge[3] ^= 0x5E;
                                            challenge[4] ^= 0x48;

                                            for (int n = 5; n <= 14; n++)
                                            {
                                                response[n - 5] = comData.RxData[n];
                                            }

                                            response[0] ^= challenge[4];
                                            response[1] ^= challenge[0];
                                            response[2] ^= challenge[2];
                                            response[3] ^= challenge[3];
                                            response[4] ^= challenge[0];
                                            response[5] ^= challenge[1];
                                            response[6] ^= challenge[0];
                                            response[7] ^= challenge[4];
                                            response[8] ^= challenge[1];
                                            response[9] ^= challenge[3];

                                            words[0] = Convert.ToUInt16(response[0]);
                                            words[0] <<= 0x8;
                                            words[0] |= Convert.ToUInt16(response[1]);
                                            words[1] = Convert.ToUInt16(response[2]);
                                            words[1] <<= 0x8;
                                            words[1] |= Convert.ToUInt16(response[3]);
                                            words[2] = Convert.ToUInt16(response[4]);
                                            words[2] <<= 0x8;
                                            words[2] |= Convert.ToUInt16(response[5]);
                                            words[3] = Convert.ToUInt16(response[6]);
                                            words[3] <<= 0x8;
                                            words[3] |= Convert.ToUInt16(response[7]);
                                            words[4] = Convert.ToUInt16(response[8]);
                                            words[4] <<= 0x8;
                                            words[4] |= Convert.ToUInt16(response[9]);

                                            // Only these two bytes are read in this branch. The
                                            // version string is not taken from this reply.
                                            adapterKind = comData.RxData[21];
                                            dongleKind = comData.RxData[22];

                                            // Проверка на SEv3
                                            if (words[0] >= 0x0000 && words[0] <= 0x1FFF &&
                                                words[1] >= 0x2000 && words[1] <= 0x3FFF &&
                                                words[2] >= 0x4000 && words[2] <= 0x7FFF &&
                                                words[3] >= 0x0000 && words[3] <= 0x1FFF)
                                            {
                                                // Once the four ranges hold, words[4] between 0x0000
                                                // and 0x1FFF sets code 0x04, and any other value
                                                // sets 0xFF.
                                                if (words[4] >= 0x0000 && words[4] <= 0x1FFF)
                                                {
                                                    dongleVersion = 0x04;
                                                }
                                                else
                                                {
                                                    dongleVersion = 0xFF;
                                                }
                                            }

                                            // Accepts the reply only when adapterKind is 0x01, the
                                            // kind byte is 0x06 and the range checks gave 0x04.
                                            // Because adapterKind is 0x01, an adapter added here
                                            // is always Network and maps to Enterprise.
                                            if (adapterKind == 0x01 && dongleKind == 0x06 && dongleVersion == 0x04)
                                            {
                                                byte[] GetKey = new byte[5];
                                                byte[] UnitKey = new byte[16];
                                                name = "BlueWay SEv3";

                                                GetKey[0] = comData.RxData[15];
                                                GetKey[1] = comData.RxData[16];
                                                GetKey[2] = comData.RxData[17];
                                                GetKey[3] = comData.RxData[18];
                                                GetKey[4] = comData.RxData[22];

                                                adapters.Add(new Adapter
                                                {
                                                    ComPortNumber = Convert.ToByte(new string(portName.ToString().Where(Char.IsDigit).ToArray())),
                                                    SerialNumber = GetKey,
                                                    Name = name,
                                                    AdapterType = adapterKind == 0x00 ? AdapterType.Dongle : AdapterType.Network,
                                                    UsbDongleVersion = dongleVersion == 0x02 ? ALROLIO.Versioning.AppVersion.SystemPlus : dongleVersion == 0x01 ? ALROLIO.Versioning.AppVersion.System : dongleVersion == 0x00 ? ALROLIO.Versioning.AppVersion.Light : ALROLIO.Versioning.AppVersion.Enterprise,
                                                    Connected = true,
                                                    AESKeyNetworkunit = UnitKey,
                                                    AdapterVersion = version
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Moves to the next serenum value name after all instance ids have been
                        // compared against this one.
                        j++;
                    }
                }
            }

            // The probes left the shared RS232 object on whichever port was tested last. Reopening
            // it on the first Dongle returns it to the local adapter, so port 3 becomes "COM3".
            // Baud rate, parity, data bits and stop bits keep the values set during probing.
            var localAdapter = adapters.FirstOrDefault(adapter => adapter.AdapterType == AdapterType.Dongle);

            if (localAdapter != null)
            {
                ALROLIO.HW.HardwareEntry.RS232.PortName = "COM" + localAdapter.ComPortNumber;
                ALROLIO.HW.HardwareEntry.RS232.OpenComPort();
            }

            else if(adapters.Count == 0)
            {
                // OSVersion is a dotted string such as "6.1.7601" or "10.0.19045". Only its first
                // two parts are parsed.
                var cominfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
                version = cominfo.OSVersion;

                // версия Windows 6.1 - 7; 6.2 - 8, 8.1; 10.0 - 10
                if (version.Length > 3)
                {
                    // Convert.ToByte throws if either part is not a number from 0 to 255. The
                    // length check above skips only strings of three characters or fewer.
                    string[] versionParts = version.Split('.');
                    byte major = Convert.ToByte(versionParts[0]);
                    byte minor = 0;
                    if (versionParts.Length > 1)
                    {
                        minor = Convert.ToByte(versionParts[1]);
                    }
                    // Если версия ОС 6.2 и выше, то запустить драйвер ftdi
                    if (major > 0x06 || (major == 0x06 && minor >= 0x02))
                    {
                        // The path is built from the current working directory, not the program's
                        // own folder, so it only resolves when the process runs from a folder that
                        // holds Res. WaitForExit blocks until the program ends, and then the empty
                        // list is returned.
                        Process process = new Process();
                        String currentDirectory = Environment.CurrentDirectory;
                        process.StartInfo.FileName = currentDirectory + "\\Res\\driver_ftdi\\FTDIUnins223.exe";
                        process.StartInfo.Arguments = "/s";
                        process.Start();
                        process.WaitForExit();
                    }
                }
            }

            // Sorting by port number makes the order independent of serenum enumeration order.
            return adapters
                .OrderBy(adapter => adapter.ComPortNumber)
                .ToArray();
        }

        /// <summary>
        /// Lists matching ports without talking to them. The first port found becomes the Dongle
        /// with a fixed serial number and version "1.0"; any further ones become Network with random
        /// serial numbers.
        /// </summary>
        private IList<Adapter> FindNetworkAdapters()
        {
            // Uses the same registry walk as DetectAdapters but sends nothing, so every instance
            // with a PortName becomes an adapter.
            var adapters = new List<Adapter>();

            using (RegistryKey usbKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB\\Vid_067b&Pid_2303")) // Прописываем правильный путь к USB Устройству
            {
                if (usbKey == null)
                {
                    return adapters;
                }

                string[] deviceNames = usbKey.GetSubKeyNames();
                int index = 0;

                // Ends at the first missing serenum index or when the serenum key cannot be
                // opened, the same way as the walk in DetectAdapters.
                for (;;) // ищем USB Устройство
                {
                    using (RegistryKey enumKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\serenum\Enum"))
                    {
                        if (enumKey == null)
                        {
                            break;
                        }

                        var enumValue = enumKey.GetValue(index.ToString());

                        if (enumValue == null)
                        {
                            // Устройств COM не найдено
                            break;
                        }

                        foreach (var i in deviceNames)
                        {
                            if (!enumValue.ToString().EndsWith(i))
                            {
                                continue; // ищем подключенное устройство
                            }

                            using (RegistryKey parametersKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\Vid_067b&Pid_2303\" + i + @"\Device Parameters"))
                            {
                                if (parametersKey == null) // проверяем ключ на существование
                                {
                                    continue; // продолжаем цикл
                                }

                                // Значение ключа
                                var portName = parametersKey.GetValue("PortName");

                                if (portName == null)
                                {
                                    continue; // продолжаем цикл
                                }

                                // adapters.Count is read for each property before Add runs, so all
                                // four conditionals see the same count. The first match, such as
                                // "COM4", becomes Dongle "Локальный" with version "1.0" and the
                                // fixed serial. A later "COM7" becomes Network "СетевойCOM7" with
                                // a random five-byte serial and an empty version.
                                adapters.Add(new Adapter
                                {
                                    ComPortNumber = Convert.ToByte(
                                        new string(portName.ToString().Where(Char.IsDigit).ToArray())
                                    ),
                                    SerialNumber = adapters.Count == 0
                                        ? new byte[]
                                        {
                                            0xAF, 0x22, 0x62, 0x17, 0xEA
                                        }
                                        : CreateRandomBytes(5),
                                    Name = adapters.Count == 0
                                        ? "Локальный"
                                        : ("Сетевой" + portName.ToString()), // адаптер локальный или сетевой
                                    AdapterType = adapters.Count == 0 ? AdapterType.Dongle : AdapterType.Network, // первый адаптер локальный, последующие сетевые
                                    Connected = true, // подключен, так как нашли
                                    AdapterVersion = adapters.Count == 0
                                        ? "1.0"
                                        : String.Empty
                                });
                            }
                        }
                    }

                    index++;
                }
            }

            // Not sorted, so the order follows the serenum indices, and the first one found is the
            // one treated as local.
            return adapters;
        }

        /// <summary>
        /// Builds COM 1..99 once and caches them in _comPorts.
        /// </summary>
        public ComPort[] GetComPorts()
        {
            // The same array goes back on every call after the first. Names have a space, as in
            // "COM 1", while the RS232 port name is built as "COM1".
            return _comPorts ?? (_comPorts = Enumerable.Range(1, 99).Select(number => new ComPort
            {
                ComPortNumber = (byte) number,
                Name = $"COM {number}"
            }).ToArray());
        }

        public bool AdapterExists(byte comPortNumber)
        {
            // Runs a full detection on every call, which means opening ports, sending challenges
            // and possibly starting the bundled executable. Calling this in a loop repeats all of
            // that each time.
            return GetAdapters().Any(adapter => adapter.ComPortNumber == comPortNumber);
        }

        /// <summary>
        /// Returns length bytes filled by _random.NextBytes.
        /// </summary>
        private byte[] CreateRandomBytes(int length)
        {
            // A length of zero gives an empty array, and a negative length makes the array
            // allocation throw OverflowException.
            var bytes = new byte[length];
            _random.NextBytes(bytes);
            return bytes;
        }

        /// <summary>
        /// Does not use its arguments. It always waits one second and fails when _random.Next(10)
        /// returns 0.
        /// </summary>
        public Boolean RenameAdapter(Byte ComNumber, String name)
        {
            // Next(10) gives a value from 0 to 9, so on average one call in ten returns false,
            // after the full one-second wait.
            System.Threading.Thread.Sleep(1000);
            if (_random.Next(10) == 0)
            {
                return false;
            }
            return true;
        }

        #region MethodsForWorkWithUnits - методы для работы с юнитами
        //метод для выдачи списка
        private Unit[] GetSampleUnits()
        {
            // Built once. Every unit's serial and MAC are checked against the units already added,
            // including those from earlier AddUnits calls, so uniqueness holds across all six
            // types.
            if (_sampleUnits == null)
            {
                var units = new List<Unit>();
                AddUnits(units, UnitType.CardReader, 20);
                AddUnits(units, UnitType.CardReaderKeypad, 20);
                AddUnits(units, UnitType.VideoUnit, 20);
                AddUnits(units, UnitType.Keypad, 20);
                AddUnits(units, UnitType.Read, 20);
                AddUnits(units, UnitType.FaceRecognition, 20);

                _sampleUnits = units.ToArray();
            }

            return _sampleUnits;
        }

        /// <summary>
        /// Units go straight into the shared list, so each uniqueness check inside the loop also
        /// sees the units added earlier in this same loop.
        /// </summary>
        private void AddUnits(IList<Unit> units, UnitType unitType, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                units.Add(new Unit
                {
                    SerialNumber = GetUniqueSerialNumber(units),
                    MacAddress = GetUniqueMac(units),
                    AesCode = GetRandomGuidBytes(),
                    UnitType = unitType
                });
            }
        }

        private byte[] GetRandomGuidBytes()
        {
            // Always sixteen bytes, from a freshly generated Guid.
            return Guid.NewGuid().ToByteArray();
        }

        private byte[] GetUniqueSerialNumber(IEnumerable<Unit> units)
        {
            while (true)
            {
                // Tries four random bytes until none of the existing units blocks the candidate.
                // The inner All repeats IsByteEqual(unit.SerialNumber, serialNumber) once per
                // byte, so for a serial of four or more bytes it equals that single test. Units
                // with shorter serials never block, and an empty list accepts the first candidate.
                var serialNumber = CreateRandomBytes(4);
                if (units.All(unit =>
                    !(unit.SerialNumber.Length >= 4 && unit.SerialNumber.All(
                          b => IsByteEqual(unit.SerialNumber, serialNumber)))))
                {
                    return serialNumber;
                }
            }
        }

        /// <summary>
        /// Uses the same retry rule as GetUniqueSerialNumber, applied to 6-byte MAC addresses.
        /// </summary>
        private byte[] GetUniqueMac(IEnumerable<Unit> units)
        {
            while (true)
            {
                byte[] macAddress;
                // The assignment inside the call creates the six-byte array that NextBytes fills.
                // Acceptance then follows the same rule as serials, applied to MACs of six or more
                // bytes.
                _random.NextBytes(macAddress = new byte[6]);
                if (units.All(unit =>
                    !(unit.MacAddress.Length >= 6 && unit.MacAddress.All(
                          b => IsByteEqual(unit.MacAddress, macAddress)))))
                {
                    return macAddress;
                }
            }
        }

        //выдача юнита
        public Unit[] FindUnits(String administrationCode, Byte comPortNumber, UnitType unitType = UnitType.None) //FaundUnitThroughNetworkAdapter
        {
            // Waits between 500 and 1499 ms. Next(10) returning 1 gives an empty result about one
            // call in ten.
            System.Threading.Thread.Sleep(500 + _random.Next(1000));
            if (_random.Next(10) == 1)
            {
                return new Unit[] { };
            }
            // count runs from 0 to 12, and 0 also gives an empty array. Each unit gets empty
            // serial and MAC arrays, which are too short to block the uniqueness checks in
            // GetUniqueSerialNumber and GetUniqueMac.
            var count = _random.Next(13);
            return Enumerable.Range(1, count).Select(number => new Unit
            {
                SerialNumber = new byte[] { },
                MacAddress = new byte[] { },
                AesCode =
                    Guid.NewGuid().ToByteArray(),
                UnitType = unitType,
            }).ToArray();
        }

        //проверка связи с юнитом по серийному номеру, Преподготовка к записи
        public bool FindUnitDongle(Byte comPortNumber, String adminCode, Int32 channelId, Byte[] unitSerialNumber, out UnitType unitType) //PreparationToRecord
        {
            // After a 300 ms wait, about one call in twenty throws AdminCodeIncorrectException
            // before unitType is set. Callers must handle that exception besides the true or false
            // result.
            System.Threading.Thread.Sleep(300);
            if (_random.Next(20) == 1)
            {
                throw new AdminCodeIncorrectException();
            }
            unitType = this.GetUnitType(unitSerialNumber);
            // Next(5) returning 1 gives true on average one time in five, and false otherwise.
            if (_random.Next(5) == 1)
            {
                return true;
            }
            return false;
        }

        //проверка связи с юнитом по серийному номеру
        public bool FindUnitNetworkAdapter(Byte comPortNumber, String adminCode, Int32? deafultChannelId, Byte[] unitSerialNumber, out Int32 channelId, out UnitType unitType)
        {
            System.Threading.Thread.Sleep(300);

            // unitType is set before the random draw, so both return paths leave it assigned.
            unitType = this.GetUnitType(unitSerialNumber);

            // _random.Next(20) gives 0..19. Values 13..19 report no channel with -1, and 0..12 are
            // returned as the channel id. deafultChannelId is ignored.
            var channel = _random.Next(20);
            if (channel > 12)
            {
                channelId = -1;
                return false;
            }

            channelId = channel;
            return true;
        }
        #endregion
    }
}
