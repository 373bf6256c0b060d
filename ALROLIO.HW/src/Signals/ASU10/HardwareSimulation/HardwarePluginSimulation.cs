/*
 * Simulates programming a lock and pairs that with real serial-port sequences for reading a lock's
 * history and uploading a file to it. ProgramLockDelta fakes the transfer: it fails at random,
 * streams made-up signal readings through the transmission result, and stores the data set id in
 * _dataSetIds under a hex key built from the unit serial number, which GetDataSetId then reads
 * back. ReadLockHistory and FileTransmission_UsbAdapter follow the same handshake: sendListenMode,
 * get_ListenMode, get_AdminReq, EgSetAlRdLamp, then EgutSetAdmCode. After that they either read
 * history records or send packets, call startListenMode on failure and finish with stopListenMode.
 * Each low-level helper sets HardwareEntry.RS232 to 9600 baud, 8N1, opens the port, sends one
 * ComDataSet frame and returns RxData[5], or 0xFF when Data_Transmit does not return 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALROLIO.HW;
using ALROLIO.HW.Data;
using ALROLIO.HW.Exceptions;
using ALROLIO.HW.Interfaces;
using ALROLIO.HW.LockProgramming;
using ALROLIO.HW.SerialComPort;
using ALROLIO.Versioning;

namespace ALROLIO.HW
{

    /// <summary>
    /// Behavior of the hardware interface will be simulated, the sending of packages and callbacks will be simulated
    /// </summary>
    partial class HardwareCore
    {
        /// <summary>
        /// Simulated lock programming. A null transmitResult only records the data set id and
        /// returns true, with no random failure and no user-count check. Otherwise it can throw,
        /// streams fake data portions, and sets a status for every unit.
        /// </summary>
        public bool ProgramLockDelta(ALROLIO.HW.Data.Adapter pluggedDongle, byte comPortNumber, string adminCode,
            string databaseIndentifier, byte[] unitSerialNumber, byte[] unitMacAddress, bool overwriteFingerscans, ICommonProgrammingData programmingData,
            ILockDelta lockToProgram, IHardwareTransmissionAsyncResult transmitResult, IDictionary<string, string> keypadStrings, AppVersion version)
        {
            IHardwareTransmissionAsyncResult args = transmitResult;

            if (args == null)
            {
                // Without a transmission result there is nothing to report progress to, so only
                // the id is recorded for later GetDataSetId calls.
                SetDataSetId(unitSerialNumber, lockToProgram.DataSetId);
                return true;
            }

            // _random.Next(10) yields 0..9, so values 0 and 1 make this throw for about one call
            // in five.
            if (_random.Next(10) < 2)
            {
                throw new AlrolioHardwareUnitNotFoundException();
            }
            // Up to five users are accepted; a sixth user throws and reports both the limit and
            // the actual count.
            if (lockToProgram.Users.Count > 5)
            {
                throw new LockUserNumberExceededException(5, lockToProgram.Users.Count);
            }

            transmitResult.ThrowIfCancelled();
            
            int num2;
            // A separate generator seeded from the current millisecond supplies RSSI and LQI
            // values. The battery level is drawn once from 0..100 (Next(0x65) excludes 101), so
            // every portion of this call reports the same level.
            var instance = new Random(DateTime.Now.Millisecond);
            var fixedBatteryLevel = _random.Next(0x65);
            
            if (!lockToProgram.ProgramUnitsOnly)
            {
                
                // User data is simulated as 50 portions with no unit id, taking about five seconds
                // because of the 100 ms sleep per portion.
                SetArgsObject(transmitResult, instance, fixedBatteryLevel);
                foreach (IUserIdentity identity in lockToProgram.DeletedUsersData)
                {
                }
                foreach (Tuple<IUser, UserToLockRelationTypes> tuple in lockToProgram.AddedUsers)
                {
                }
                transmitResult.SetTramsmissionStatus(LockItemTransmissionStatus.Ok);
            }
            foreach (IUnitIdentity identity2 in lockToProgram.DeletedUnitsData)
            {
            }
            bool flag = false;
            // num2 holds the last index and i becomes num2 + 1, so this steps through every unit
            // exactly once.
            for (int i = 0; i < lockToProgram.Units.Count; i = num2 + 1)
            {
                transmitResult.ThrowIfCancelled();
                IUnit unitObtained = lockToProgram.Units[i];
                // Only units listed in AddedUnits (matched by Id) go through a simulated transfer.
                // Every other unit is marked Ok straight away.
                if (!(from e in lockToProgram.AddedUnits select e.Id).Any(e => (e == unitObtained.Id)))
                {
                    transmitResult.SetTramsmissionUnitStatus(i, LockItemTransmissionStatus.Ok);
                }
                else
                {
                    transmitResult.OnUnitTransmissionStarted(i);
                    // Values 0..3 out of 0..9 mark roughly 40 % of added units as failed. The loop
                    // still continues with the remaining units.
                    if (_random.Next(10) < 4)
                    {
                        transmitResult.SetTramsmissionUnitStatus(i, LockItemTransmissionStatus.Error);
                        flag = true;
                    }
                    else
                    {
                        SetArgsObject(transmitResult, instance, fixedBatteryLevel, i);
                        if (unitObtained.ProgKeypadLanguage)
                        {
                            // The keypad-language flag is cleared on the unit object itself, so
                            // the caller sees it as already programmed.
                            unitObtained.ProgKeypadLanguage = false;
                        }
                       
                        transmitResult.SetTramsmissionUnitStatus(i, LockItemTransmissionStatus.Ok);
                    }
                }
                num2 = i;
            }
            // If any unit failed, the method returns before SetDataSetId. GetDataSetId then keeps
            // returning the previously stored id, or a new random one, for this serial.
            if (flag)
            {
                return flag;
            }

            SetDataSetId(unitSerialNumber, lockToProgram.DataSetId);

            return true;
        }

        /// <summary>
        /// Sends 50 fake data portions, checking for cancellation before each one and sleeping 100
        /// ms after each. When unitCounter is given, every portion carries it as RelatedUnitId.
        /// </summary>
        private void SetArgsObject(IHardwareTransmissionAsyncResult transmitResult, Random random, int fixedBatteryLevel, int? unitCounter = null)
        {
            for (int batteryStatus = 0; batteryStatus < 50; batteryStatus++)
            {
                transmitResult.ThrowIfCancelled();
                var argsObj = new HardwareTransmitAsyncResultDataPortion();

                // Next(100, 0x78) gives 100..119 and Next(80, 140) gives 80..139, so
                // Convert.ToByte never overflows.
                argsObj.RSSI = Convert.ToByte(random.Next(100, 0x78));
                argsObj.LQI = Convert.ToByte(random.Next(80, 140));
                argsObj.BatteryStatus = fixedBatteryLevel;
                if (unitCounter != null)
                {
                    HardwareTransmitAsyncResultDataPortion local1 = argsObj;
                    int num3 = unitCounter.Value;
                    local1.RelatedUnitId = num3;
                
                    transmitResult.TransmitDataPortion(argsObj);
                }
                else
                {
                    transmitResult.TransmitDataPortion(argsObj);
                }
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Returns the id stored by SetDataSetId for this lock serial. An unknown serial gets a
        /// fresh random Guid on each call; that Guid is not stored, so two calls return different
        /// values.
        /// </summary>
        public Guid? GetDataSetId(
            ALROLIO.HW.Data.Adapter pluggedDongle,
            ALROLIO.HW.Data.Adapter pluggedNetWork,
            byte comPortNumber, 
            string adminCode,
            string databaseIndentifier,
            byte[] lockSerialNumber,
            byte channelId)
        {
            var serialNumberString = GetLockSerialNumberString(lockSerialNumber);
            
            if (!_dataSetIds.ContainsKey(serialNumberString))
            {
                return new Guid?(Guid.NewGuid());
            }
        
            return new Guid?(_dataSetIds[serialNumberString]);
        }

        private void SetDataSetId(byte[] lockSerialNumber, Guid dataSetId)
        {
            string key = GetLockSerialNumberString(lockSerialNumber);
            // The indexer overwrites any earlier id for the same serial instead of throwing on a
            // duplicate key.
            _dataSetIds[key] = dataSetId;
        }

        private string GetLockSerialNumberString(byte[] lockSerialNumber)
        {
            // Each byte is written as uppercase hex without padding and joined with colons. For
            // example, {0x0A, 0x1F, 0x03} gives "A:1F:3". The colons keep keys such as {0x01,
            // 0x23} ("1:23") and {0x12, 0x03} ("12:3") distinct.
            string key = string.Join(":", from b in lockSerialNumber select b.ToString("X"));
            return key;
        }   
        
        ///<summary>ReadLockHistory</summary>
        public void ReadLockHistory(Adapter adapter, byte comPortNumber, string adminCode, byte[] macAddressBytes,
            DateTime startDate, string historyFolder, Action<bool, bool, string> progressCallback)
        {
            // Reads a lock's history over the serial adapter into a new .mac file in
            // historyFolder, reporting text progress through progressCallback. Its first argument
            // only becomes true once cntLockCycle reaches maxLockCycle, which happens only when
            // the lock sends "END".
            var o = new DataFileSetting();
            var historyFile = new fileIO();
            byte result_code = 0;
            byte packetsLo = 0;
            byte packetsHi = 0;
            byte lastPacketLength = 0;
            int cntLockCycle = 0;
            // The 1200 here matches the loop bound and the value set on completion, and it is the
            // value that makes the callback's first argument true.
            int maxLockCycle = 1200;
            string mac_str = "";
            byte[] adminCode_byte = new byte[6];
            char[] char_Encode = adminCode.ToCharArray();
            byte[] respCode = new byte[6];
            byte[] respMD5 = new byte[15];
            byte[] pakcode_answ = new byte[16];
            byte[] histData = new byte[30];
            bool listenOk = false;
            bool failed = false;
            bool readHistory = false;
            string fileName = "";
            string histLine = "";

            // Listen mode is requested and given two seconds to settle before any lock is
            // addressed; its return code is not checked.
            sendListenMode(comPortNumber);
            System.Threading.Thread.Sleep(2000);

            // lock name from the last three bytes of the MAC address
            string lockName = "MAC";
            // Bytes 3 to 5 become lowercase, zero-padded hex. For example, 0x0A, 0xB1, 0x05 gives
            // "MAC0a-b1-05".
            for (int i = 3; i < 6; i++)
            {
                string hexPart = Convert.ToString(macAddressBytes[i], 16).Trim();
                if (hexPart.Length < 2)
                {
                    hexPart = "0" + hexPart;
                }
                lockName += hexPart;
                if (i < 5)
                {
                    lockName += "-";
                }
            }

            // The file name is lockName_Y-M-D_H-M-S.mac in local time. Month, day and time parts
            // are not zero-padded.
            fileName = historyFolder + "\\" + lockName + "_";
            fileName += Convert.ToString(DateTime.Now.Year) + "-" + Convert.ToString(DateTime.Now.Month) + "-" + Convert.ToString(DateTime.Now.Day);
            fileName += "_" + Convert.ToString(DateTime.Now.Hour) + "-" + Convert.ToString(DateTime.Now.Minute) + "-" + Convert.ToString(DateTime.Now.Second) + ".mac";

            histLine = lockName;
            histLine += ";";

            // Unlike lockName, this display string is not zero-padded, so 0x05 shows as "5".
            mac_str = "MAC1-" + Convert.ToString(macAddressBytes[3], 16);
            mac_str += "-" + Convert.ToString(macAddressBytes[4], 16);
            mac_str += "-" + Convert.ToString(macAddressBytes[5], 16);

            adminCode_byte = o.File_AdminConvert(char_Encode);

            progressCallback(cntLockCycle == maxLockCycle, true, string.Format("INIT: " + mac_str));

            // scan_Locks returns 1 only when the lock with this MAC appears in the scan result, or
            // when the first three MAC bytes are zero.
            result_code = scan_Locks(comPortNumber, macAddressBytes);

            if (result_code == 1)
            {
                // Mode 0 sends the full MAC with the listen request. Only a response of 1 lets the
                // sequence continue.
                result_code = get_ListenMode(comPortNumber, macAddressBytes, 0);

                switch (result_code)
                {
                    case 0x00:
                        mac_str = "Fail";
                        listenOk = false;
                        break;
                    case 0x01:
                        mac_str = "Success";
                        listenOk = true;
                        break;
                    case 0x02:
                        mac_str = "Wrong";
                        listenOk = false;
                        break;
                    default:
                        mac_str = "Sending...";
                        listenOk = false;
                        break;
                }

                progressCallback(cntLockCycle == maxLockCycle, true, string.Format(mac_str));
                System.Threading.Thread.Sleep(50);
            }
            else
            {
                mac_str = "No connection!";
                failed = true;
            }

            // This branch also runs after a failed scan, so "No connection!" replaces "Fail" or
            // "Wrong" from get_ListenMode.
            if (listenOk)
            {
                result_code = get_AdminReq(comPortNumber, ref respCode, ref respMD5);

                if (result_code == 1)
                {
                    result_code = EgSetAlRdLamp(comPortNumber, ref pakcode_answ, ref packetsLo, ref packetsHi, ref lastPacketLength);

                    if (result_code == 1)
                    {
                        // failed is set first so that only reply 4 from EgutSetAdmCode clears it;
                        // replies 1 to 3 and any other value leave the attempt marked as failed.
                        failed = true;

                        result_code = EgutSetAdmCode(comPortNumber, respCode, respMD5, pakcode_answ, adminCode_byte);

                        switch (result_code)
                        {
                            case 1:
                                mac_str = "IMMOBILISER OFF!";
                                break;
                            case 2:
                                mac_str = "Admin Code Wrong!";
                                break;
                            case 3:
                                mac_str = "MD5 Wrong!";
                                break;
                            case 4:
                                mac_str = "Data Transmission";
                                // The file is created with the lock name line before any history
                                // record is appended.
                                historyFile.saveText(fileName, histLine);
                                failed = false;
                                readHistory = true;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        mac_str = "Transmission fail!!!!";
                        failed = true;
                    }
                }
            }
            else
            {
                mac_str = "No connection!";
                failed = true;
            }

            if (readHistory)
            {
                // The first record is requested with mode 0 and all later ones with mode 2. A
                // failed first request does not stop the loop below from trying mode 2.
                result_code = EgSetClear(comPortNumber, 0, ref histData, ref histLine);
                if (result_code == 1)
                {
                    cntLockCycle = 1;
                    progressCallback(cntLockCycle == maxLockCycle, true, string.Format("Read {0}", cntLockCycle));
                    historyFile.appendText(fileName, histLine);
                }

                // The loop stops on "END", on any result other than 1, or after 1200 requests, so
                // a lock that never sends "END" cannot keep it running forever.
                ushort cycle = 0;
                do
                {
                    result_code = EgSetClear(comPortNumber, 2, ref histData, ref histLine);
                    // The "END" marker itself is not counted or written to the file.
                    if (result_code == 1 && histLine != "END")
                    {
                        cntLockCycle++;
                        progressCallback(cntLockCycle == maxLockCycle, true, string.Format("Read {0}", cntLockCycle));
                        historyFile.appendText(fileName, histLine);
                    }
                    cycle++;
                }
                while (histLine != "END" && cycle < 1200 && result_code == 1);
            }

            // Every run that did not end with "END" counts as a failure, including the path where
            // get_AdminReq failed and set no message of its own.
            if (histLine == "END")
            {
                cntLockCycle = 1200;
                progressCallback(cntLockCycle == maxLockCycle, true, string.Format("History complete"));
            }
            else
            {
                mac_str = "Transmission fail!!!!";
                failed = true;
            }

            // On failure the lock is put back into listen mode and given two seconds. The
            // callback's first argument compares against 500 while the counter is 0, so it reports
            // false.
            if (failed)
            {
                startListenMode(comPortNumber);
                System.Threading.Thread.Sleep(2000);
                cntLockCycle = 0;

                progressCallback(cntLockCycle == 500, true, string.Format(mac_str));
                System.Threading.Thread.Sleep(50);
            }

            // stopListenMode runs on every path, whether the read succeeded or failed.
            stopListenMode(comPortNumber);
        }


        public void FileTransmission_UsbAdapter(Adapter adapter, byte comPortNumber, byte[] macAddressBytes, byte[] md5, string adminCode,
            byte[] bytes, int length, string unitType, Action<bool, bool, int, string> progressPercentageCallback)
        {
            // Uploads bytes to a lock in 32-byte packets after the same listen and admin-code
            // handshake as ReadLockHistory, reporting percentages through
            // progressPercentageCallback. Unlike ReadLockHistory it does not call scan_Locks
            // first.
            var o = new DataFileSetting();
            byte[] respCode = new byte[6];
            byte[] respMD5 = new byte[15];
            byte[] pakcode_answ = new byte[16];
            byte packetsLo = 0;
            byte packetsHi = 0;
            byte lastPacketLength = 0;
            bool listenOk = false;
            bool failed = false;
            bool transmit = false;

            string mac_str;

            uint result_code;
            int messageIndex;
            int percent = 0;
            ushort progress = 0;

            sendListenMode(comPortNumber);
            System.Threading.Thread.Sleep(1000);

            // Worked example: length 100 gives a remainder of 4 and 3 full packets. The announced
            // count is rounded up to 4 below, while progress is based on the 3 full packets.
            byte tNumOfPkt = Convert.ToByte(length % 32);
            int t_number_paket = (length - tNumOfPkt) / 32;
            byte loOfLength = 0;
            byte hiOfLength = 0;
            double fProgressRep = 0;
            ushort stepRep = 0;
            double fProgressAcum = 0;

            // _fullPacketCount holds only the count of full packets and _lastPacketLength the remainder, before the count is
            // rounded up.
            _fullPacketCount = t_number_paket;
            _lastPacketLength = tNumOfPkt;

            
            if (tNumOfPkt > 0)
            {
                t_number_paket += 1;
            }

            messageIndex = t_number_paket;

            // GetBytes on a little-endian machine puts the least significant byte first, so
            // hiOfLength gets the low byte and loOfLength the next one. For 300 packets (0x012C),
            // hiOfLength = 0x2C and loOfLength = 0x01. The big-endian branch reverses the array
            // first, so it assigns the first two array elements in the same way.
            byte[] byte_1 = BitConverter.GetBytes(t_number_paket);

            if (BitConverter.IsLittleEndian)
            {
                hiOfLength = byte_1[0];
                loOfLength = byte_1[1];
            }
            else
            {
                Array.Reverse(byte_1);
                hiOfLength = byte_1[0];
                loOfLength = byte_1[1];
            }

            // From here on t_number_paket is the full-packet count again, and only that feeds the
            // progress step.
            t_number_paket = _fullPacketCount;
            
            double fNumber_paket = Convert.ToDouble(t_number_paket);
            // Math.Max avoids dividing by zero when there are no full packets. With 3 full packets
            // the step is 33.33 and stepRep becomes 33; with 200 the step is 0.5 and stepRep is
            // forced to 1.
            fProgressRep = 100 / Math.Max(fNumber_paket, 1);
            if(fProgressRep>1)
            {
                stepRep = Convert.ToUInt16(fProgressRep);
            }
            else
            {
                stepRep = 1;
            }
            
            mac_str = "MAC1-" + Convert.ToString(macAddressBytes[3], 16);
            mac_str += "-" + Convert.ToString(macAddressBytes[4], 16);
            mac_str += "-" + Convert.ToString(macAddressBytes[5], 16);

            // conv to byte from the given Admin code
            char[] char_Encode;

            byte[] adminCode_byte = new byte[6];
            // For the two named unit types NewAdminCode replaces the given admin code whenever AdminCodeChanged is set and
            // NewAdminCode is present.
            if (AdminCodeChanged && NewAdminCode != null)
            {
                // For any other unit type the given adminCode is used even when a new code is
                // pending.
                if (unitType == "Signal ASU14-DT" || unitType == "Signal ASU15")
                {
                    char_Encode = NewAdminCode.ToCharArray();
                    adminCode_byte = o.File_AdminConvert(char_Encode);
                }
                else
                {                    
                    char_Encode = adminCode.ToCharArray();
                    adminCode_byte = o.File_AdminConvert(char_Encode);
                }
            }
            else
            {                
                char_Encode = adminCode.ToCharArray();
                adminCode_byte = o.File_AdminConvert(char_Encode);
            }          

            progressPercentageCallback(percent == 100, true, percent, "INIT: " + mac_str);

            result_code = get_ListenMode(comPortNumber, macAddressBytes, 0);

            switch(result_code)
            {
                case 0x00:
                    mac_str = "Fail";
                    listenOk = false;
                    break;
                case 0x01:
                    mac_str = "Success";
                    listenOk = true;
                    break;
                case 0x02:
                    mac_str = "Wrong";
                    listenOk = false;
                    break;
                default:
                    mac_str = "Sending...";
                    listenOk = false;
                    break;                          
            }

            progressPercentageCallback(percent == 100, true, percent, string.Format(mac_str));
            System.Threading.Thread.Sleep(50);

            // If listen mode is not confirmed, neither transmit nor failed is set, so the method
            // goes straight to stopListenMode without a failure message.
            if (listenOk)
            {
                result_code = get_AdminReq(comPortNumber, ref respCode, ref respMD5);
                
                if (result_code == 0x1)
                {
                    result_code = EgSetAlRdLamp(comPortNumber, ref pakcode_answ, ref packetsLo, ref packetsHi, ref lastPacketLength);
                    if (result_code == 0x1)
                    {
                        // As in ReadLockHistory, only reply 4 from EgutSetAdmCode clears failed
                        // and allows the upload.
                        failed = true;

                        result_code = EgutSetAdmCode(comPortNumber, respCode, respMD5, pakcode_answ, adminCode_byte);

                        switch(result_code)
                        {
                            case 1:
                                mac_str = "IMMOBILISER OFF!";
                                break;
                            case 2:
                                mac_str = "Admin Code Wrong!";
                                break;
                            case 3:
                                mac_str = "MD5 Wrong!"; 
                                break;
                            case 4:
                                mac_str = "Data Transmission";
                                failed = false;
                                transmit = true;
                                break;
                            default:
                                break;
                        }
                        
                    }
                    else
                    {
                        mac_str = "Transmission fail!!!!";
                        failed = true;
                    }
                }
                else
                {
                    mac_str = "Transmission fail!!!!";
                    failed = true;
                }
            }

            if (transmit)
            {
                progressPercentageCallback(percent == 100, true, percent, string.Format(mac_str));

                // The rounded-up packet count (in the byte order described above) and the md5 are
                // sent before any data packet.
                result_code = EgSetTDConst(comPortNumber, loOfLength, hiOfLength, md5);

                if (result_code == 0x1)
                {
                    // Both shared transfer counters start at zero for each upload, before the
                    // first EgSetHTag call.
                    _transferOffset = 0;
                    _blockNumber = 0;

                    // messageIndex is the rounded-up count, so a trailing partial packet gets its
                    // own iteration. The whole buffer is passed on every call.
                    for (int i = 0; i < messageIndex; i++)
                    {
                        result_code = EgSetHTag(comPortNumber, bytes);

                        if (result_code == 0x1)
                        {
                            System.Threading.Thread.Sleep(5);

                            // With 3 full packets the accumulator runs 33.3, 66.7, 100. progress
                            // becomes 33, 66 and 99, and all three are reported. A fourth packet
                            // would raise progress to 132, which is not reported because only
                            // values under 100 are.
                            fProgressAcum += fProgressRep;

                            if (fProgressAcum > progress)
                            {
                                progress += stepRep;
                                if (progress < 100)
                                {
                                    progressPercentageCallback(percent == 100, true, progress, "REPEAT!!! " + string.Format("{0:f0}", progress));
                                }
                            }
                                                        
                        }
                        else if (result_code == 2)
                        {
                            result_code = EgSetBuildIn(comPortNumber);

                            if (result_code == 0x1)
                            {
                                percent = 100;
                                progressPercentageCallback(percent == 100, true, percent, "100%");
                            }
                            else
                            {
                                mac_str = "Transmission fail!!!!";
                                failed = true;
                                break;
                            }
                        }
                        else
                        {
                            mac_str = "Transmission fail!!!!";
                            failed = true;
                            break;
                        }
                    }
                }
                else
                {
                    mac_str = "Transmission fail!";
                    progressPercentageCallback(percent == 100, true, percent, string.Format(mac_str));
                    failed = true;
                    // After reporting the failure, the method waits 20 seconds; the message shown
                    // by the failure block below is then "Sending fail!!!".
                    System.Threading.Thread.Sleep(20000);
                    mac_str = "Sending fail!!!";
                }
            }

            // On failure the lock is returned to listen mode for two seconds, and the final
            // message is reported at 0 %.
            if (failed)
            {
                startListenMode(comPortNumber);
                System.Threading.Thread.Sleep(2000);
                percent = 0;

                progressPercentageCallback(percent == 100, true, percent, string.Format(mac_str));
                System.Threading.Thread.Sleep(50);
            }
            stopListenMode(comPortNumber);
        }

        /// <summary>
        /// Sends a four-byte frame with TxD_STB 254 and no repeats. Returns response byte 5 when
        /// Data_Transmit returns 1, otherwise 0xFF.
        /// </summary>
        public byte sendListenMode(byte comPort)
        {
            ALROLIO.HW.SerialComPort.ComDataSet comData = new ALROLIO.HW.SerialComPort.ComDataSet();
            ALROLIO.HW.SerialComPort.ComProtocol comProtocol = new ALROLIO.HW.SerialComPort.ComProtocol();

            byte return_code = 0;

            HardwareEntry.RS232.Parity = "None";
            HardwareEntry.RS232.StopBits = "One";
            HardwareEntry.RS232.DataBits = "8";            
            HardwareEntry.RS232.PortName = "COM" + System.Convert.ToString(comPort);
            HardwareEntry.RS232.BaudRate = "9600";
            HardwareEntry.RS232.OpenComPort();

            comData.Antwort = true;
            comData.AntwZeit = 600;
            comData.AnzWiedhlng = 0;
            comData.ConectType = 0;
            comData.ProtklType = 3;  // Hard_type;
            comData.TxD_len = 4;
            comData.TxD_STB = 254;
            comData.TxD_NtzD[0] = 0;
            comData.TxD_NtzD[1] = 0;

            return_code = 0xFF;
            byte retVal = comProtocol.Data_Transmit(comData);

            if (retVal == 1)
            {
                return_code = Convert.ToByte(comData.RxData[5]);
            }
            else
            {
                return_code = 0xFF;
            }
            return (return_code);
        }

        /// <summary>
        /// Identical to sendListenMode except that TxD_STB is 255; the failure paths in both upload
        /// methods use it.
        /// </summary>
        public byte startListenMode(byte comPort)
        {
            ALROLIO.HW.SerialComPort.ComDataSet comData = new ALROLIO.HW.SerialComPort.ComDataSet();
            ALROLIO.HW.SerialComPort.ComProtocol comProtocol = new ALROLIO.HW.SerialComPort.ComProtocol();

            byte return_code = 0;

            HardwareEntry.RS232.Parity = "None";
            HardwareEntry.RS232.StopBits = "One";
            HardwareEntry.RS232.DataBits = "8";           
            HardwareEntry.RS232.PortName = "COM" + System.Convert.ToString(comPort);
            HardwareEntry.RS232.BaudRate = "9600";
            HardwareEntry.RS232.OpenComPort();

            comData.Antwort = true;
            comData.AntwZeit = 600;
            comData.AnzWiedhlng = 0;
            comData.ConectType = 0;
            comData.ProtklType = 3;  // Hard_type;
            comData.TxD_len = 4;
            comData.TxD_STB = 255;
            comData.TxD_NtzD[0]= 0;
            comData.TxD_NtzD[1] = 0;

            return_code = 0xFF;
            byte retVal = comProtocol.Data_Transmit(comData);

            if (retVal == 1)
            {
                return_code = Convert.ToByte(comData.RxData[5]);
            }
            else
            {
                return_code = 0xFF;
            }
            return (return_code);
        }

        /// <summary>
        /// Asks the adapter for nearby locks and records every reported lock in _foundLocks,
        /// tracking the one with the highest first byte. Returns 1 when the target MAC is found, or
        /// when any successful scan was requested with a zero MAC prefix, and 0 otherwise,
        /// including when transmission fails.
        /// </summary>
        public byte scan_Locks(byte comPort, byte[] MacAdr)
        {
            ALROLIO.HW.SerialComPort.ComDataSet comData = new ALROLIO.HW.SerialComPort.ComDataSet();
            ALROLIO.HW.SerialComPort.ComProtocol comProtocol = new ALROLIO.HW.SerialComPort.ComProtocol();

            byte return_code = 0;
            byte[] foundMac = new byte[6];
            byte lockCount;
            bool scanAll = false;

            HardwareEntry.RS232.Parity = "None";
            HardwareEntry.RS232.StopBits = "One";
            HardwareEntry.RS232.DataBits = "8";
            HardwareEntry.RS232.PortName = "COM" + System.Convert.ToString(comPort);
            HardwareEntry.RS232.BaudRate = "9600";
            HardwareEntry.RS232.OpenComPort();

            comData.Antwort = true;
            // This frame waits longer (1200) and repeats up to three times, unlike the listen-mode
            // frames.
            comData.AntwZeit = 1200;
            comData.AnzWiedhlng = 3;
            comData.ConectType = 0;
            comData.ProtklType = 3;  // Hard_type;
            comData.TxD_len = 13;
            comData.TxD_STB = 2;

            // A MAC whose first three bytes are zero switches to scanning for all locks: flag byte
            // 0 and six zero bytes. Otherwise flag byte 1 is followed by the six MAC bytes.
            if (MacAdr[0] == 0 && MacAdr[1] == 0 && MacAdr[2] == 0)
            {
                for (int i = 0; i < 7; i++)
                {
                    comData.TxD_NtzD[i] = 0;
                }
                scanAll = true;
            }
            else
            {
                comData.TxD_NtzD[0] = 1;
                for (int i = 0; i < 6; i++)
                {
                    comData.TxD_NtzD[i + 1] = MacAdr[i];
                }
                scanAll = false;
            }

            // Reset before every scan so that a lock from an earlier scan never counts as the
            // strongest.
            _strongestSignalLevel = 0;

            byte retVal = comProtocol.Data_Transmit(comData);

            if (retVal == 1)
            {
                if (scanAll)
                {
                    return_code = 1;
                }

                // The lock count is at response byte 5 and the records start at byte 8, seven
                // bytes each. With two locks, record 0 uses bytes 8..14 and record 1 uses bytes
                // 15..21.
                lockCount = comData.RxData[5];
                byte index = 8;

                for (int lockIdx = 0; lockIdx < lockCount; lockIdx++)
                {
                    // signal level followed by the MAC address of the found lock
                    _foundLocks[lockIdx, 0] = comData.RxData[index++];
                    for (int j = 1; j < 7; j++)
                    {
                        _foundLocks[lockIdx, j] = comData.RxData[index++];
                        foundMac[j - 1] = _foundLocks[lockIdx, j];
                    }

                    // Keeps the highest first record byte in _strongestSignalLevel and that lock's MAC in _strongestLockMac.
                    if (_strongestSignalLevel < _foundLocks[lockIdx, 0])
                    {
                        _strongestSignalLevel = _foundLocks[lockIdx, 0];
                        for (int j = 0; j < 6; j++)
                        {
                            _strongestLockMac[j] = _foundLocks[lockIdx, j + 1];
                        }
                    }

                    // A targeted scan stops at the first record whose MAC matches, so later
                    // records are neither stored nor compared for strength.
                    if (!scanAll && MacAdr.SequenceEqual(foundMac))
                    {
                        return_code = 1;
                        break;
                    }
                }
            }
            return (return_code);
        }

        /// <summary>
        /// Requests listen mode with TxD_STB 3. Mode 0 sends 14 bytes ending with the six MAC
        /// bytes; any other mode sends an 8-byte frame with only the flag bytes 1, 0. Returns
        /// response byte 5 or 0xFF.
        /// </summary>
        public byte get_ListenMode(byte comPort, byte[] MacAdr, byte mode)
        {
            ALROLIO.HW.SerialComPort.ComDataSet comData = new ALROLIO.HW.SerialComPort.ComDataSet();
            ALROLIO.HW.SerialComPort.ComProtocol comProtocol = new ALROLIO.HW.SerialComPort.ComProtocol();

            byte return_code = 0;

            HardwareEntry.RS232.Parity = "None";
            HardwareEntry.RS232.StopBits = "One";
            HardwareEntry.RS232.DataBits = "8";            
            HardwareEntry.RS232.PortName = "COM" + System.Convert.ToString(comPort);
            HardwareEntry.RS232.BaudRate = "9600";
            HardwareEntry.RS232.OpenComPort();

            comData.Antwort = true;
            comData.AntwZeit = 600;
            comData.AnzWiedhlng = 3;
            comData.ConectType = 0;
            comData.ProtklType = 3;  // Hard_type;
            if (mode == 0)
            {
                comData.TxD_len = 14;
                comData.TxD_STB = 3;
                comData.TxD_NtzD[0] = 1;
                comData.TxD_NtzD[1] = 0;
                comData.TxD_NtzD[2] = MacAdr[0];
                comData.TxD_NtzD[3] = MacAdr[1];
                comData.TxD_NtzD[4] = MacAdr[2];
                comData.TxD_NtzD[5] = MacAdr[3];
                comData.TxD_NtzD[6] = MacAdr[4];
                comData.TxD_NtzD[7] = MacAdr[5];
            }
            else
            {
                comData.TxD_len = 8;
                comData.TxD_STB = 3;
                comData.TxD_NtzD[0] = 1;
                comData.TxD_NtzD[1] = 0;
            }

            return_code = 0xFF;
            byte retVal = comProtocol.Data_Transmit(comData);

            if (retVal == 1)
            {
                return_code = Convert.ToByte(comData.RxData[5]);
            }
            else
            {
                return_code = 0xFF;
            }
            return (return_code);
        }

        /// <summary>
        /// Uses the same TxD_STB 3 and length 8 as the non-MAC get_ListenMode frame, but with flag
        /// bytes 0, 0 and no repeats.
        /// </summary>
        public byte stopListenMode(byte comPort)
        {
            ALROLIO.HW.SerialComPort.ComDataSet comData = new ALROLIO.HW.SerialComPort.ComDataSet();
            ALROLIO.HW.SerialComPort.ComProtocol comProtocol = new ALROLIO.HW.SerialComPort.ComProtocol();

            byte return_code = 0;

            HardwareEntry.RS232.Parity = "None";
            HardwareEntry.RS232.StopBits = "One";
            HardwareEntry.RS232.DataBits = "8";
            HardwareEntry.RS232.PortName = "COM" + System.Convert.ToString(comPort);
            HardwareEntry.RS232.BaudRate = "9600";
            HardwareEntry.RS232.OpenComPort();

            comData.Antwort = true;
            comData.AntwZeit = 600;
            comData.AnzWiedhlng = 0;
            comData.ConectType = 0;
            comData.ProtklType = 3;  // Hard_type;
            comData.TxD_len = 8;
            comData.TxD_STB = 3;
            comData.TxD_NtzD[0] = 0;
            comData.TxD_NtzD[1] = 0;

            return_code = 0xFF;
            byte retVal = comProtocol.Data_Transmit(comData);

            if (retVal == 1)
            {
                return_code = Convert.ToByte(comData.RxData[5]);
            }
            else
            {
                return_code = 0xFF;
            }
            return (return_code);
        }

        /// <summary>
        /// Requests the lock's admin challenge with TxD_STB 161 and one repeat. It fills respCode
        /// and respMD5 in place, so they must hold at least 6 and 15 bytes. Returns 1 on success,
        /// 255 otherwise.
        /// </summary>
        public byte get_AdminReq(byte comPort, ref byte[] respCode, ref byte[] respMD5)
        {
            ALROLIO.HW.SerialComPort.ComDataSet comData = new ALROLIO.HW.SerialComPort.ComDataSet();
            ALROLIO.HW.SerialComPort.ComProtocol comProtocol = new ALROLIO.HW.SerialComPort.ComProtocol();

            byte return_code = 0;
            
            HardwareEntry.RS232.Parity = "None";
            HardwareEntry.RS232.StopBits = "One";
            HardwareEntry.RS232.DataBits = "8";
            HardwareEntry.RS232.PortName = "COM" + System.Convert.ToString(comPort);
            HardwareEntry.RS232.BaudRate = "9600";
            HardwareEntry.RS232.OpenComPort();

            comData.Antwort = true;
            comData.AntwZeit = 600;
            comData.AnzWiedhlng = 1;
            comData.ConectType = 0;
            comData.ProtklType = 3;  // Hard_type;
            comData.TxD_len = 8;
            comData.TxD_STB = 161;
            comData.TxD_NtzD[0] = 0;
            comData.TxD_NtzD[1] = 0;

            return_code = 255;
            byte retVal = comProtocol.Data_Transmit(comData);

            if (retVal == 1)
            {
                // Response bytes 5..10 form the code and bytes 11..25 the 15-byte MD5 field; both
                // are later passed to EgutSetAdmCode.
                for (int i = 0; i < 6; i++)
                {
                    respCode[i] = comData.RxData[i + 5];
                }

                for (int i = 0; i < 15; i++)
                {
                    respMD5[i] = comData.RxData[i + 11];
                }
                return_code = 1;
            }
            return (return_code);

        }  
    }
}
