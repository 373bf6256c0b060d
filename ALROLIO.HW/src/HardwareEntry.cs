/*
 * Gives callers one object for the hardware layer. Most calls are forwarded to a single CManage
 * instance, and this class adds only adapter selection. The constructor creates that manager and
 * reads the channel list once. The adapter list is read lazily on first use of AvailableAdapters
 * and stays cached until LoadAdapters is called again. Operations that need a particular device
 * look up the first cached adapter of dongle, network or enrollment type and pass it, possibly
 * null, to the manager. A static RS232 object is shared by every instance and by the serial
 * protocol's Data_Transmit. A small data class carries per-transmission radio and battery values,
 * with -1 marking the unset unit id and battery status.
 */
namespace ALROLIO.HW
{
    #region using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Com = SerialComPort.RS232HdwCore;
    using Interfaces;

    using ALROLIO.Versioning;
    using ALROLIO.HW.Data;
    using ALROLIO.HW.SerialComPort;

    #endregion using Directives

    /// <summary>
    /// Class HardwareEntry.
    /// </summary>
    public class HardwareEntry : IHardwareEntry
    {
        /// <summary>
        /// Constructs a new entry point object.
        /// </summary>
        public HardwareEntry()
        {
            // The manager must exist before the channel list can be read from it. Channels are
            // fetched only here, so the array is fixed for the life of this instance.
            this.management = new CManage();

            this.channels = this.management.GetAllChannels();
        }

        /// <summary>
        /// Static, so every HardwareEntry instance and ComProtocol.Data_Transmit send through this
        /// one port object, whichever instance was created first.
        /// </summary>
        public static RS232HdwCore RS232 = new RS232HdwCore();

        /// <summary>
        /// Re-reads the adapter list from the manager and replaces the cache. The Plugged
        /// properties only scan this cached array, so adapter changes show up there only after this
        /// runs.
        /// </summary>
        public void LoadAdapters()
        {
            this.adapters = this.management.GetAllAdapters();
        }

        public Adapter[] AvailableAdapters
        {
            get
            {
                // Lazy load: the first read fetches the adapters, and later reads return the same
                // cached array until LoadAdapters replaces it.
                if (this.adapters == null)
                {
                    this.LoadAdapters();
                }

                return this.adapters;
            }
        }

        public bool TestComPortAdapterManual(byte comPortNumber)
        {
            return this.management.TestComPortAdapterManual(comPortNumber);
        }

        public bool RenameAdapter(byte ComNumber, string name)
        {
            return this.management.RenameAdapter(ComNumber, name);
        }

        public Adapter DonglePlugged
        {
            get
            {
                // Returns the first cached adapter of dongle type, or null when there is none. The
                // array is scanned again on each read; the network and enrollment properties below
                // work the same way.
                return this.AvailableAdapters.FirstOrDefault(a => a.AdapterType == AdapterType.Dongle);
            }
        }

        public Adapter NetWorkPlugged
        {
            get
            {
                return this.AvailableAdapters.FirstOrDefault(a => a.AdapterType == AdapterType.Network);
            }
        }

        public Adapter EnrollmentPlugged
        {
            get
            {
                return this.AvailableAdapters.FirstOrDefault(a => a.AdapterType == AdapterType.Enrollment);
            }
        }

        public Channel[] Channels
        {
            get
            {
                return this.channels;
            }
        }

        public Unit[] FindUnits(string administrationCode, byte comPortNumber, UnitType unitType = UnitType.None)
        {
            return this.management.FindUnits(administrationCode, comPortNumber, unitType);
        }

        /// <summary>
        /// The caller's unitType is handed to the manager as an out argument, so its value on entry
        /// is replaced by whatever the manager assigns.
        /// </summary>
        public bool FindUnitDongle(byte comPortNumber, string adminCode, string databaseIdentifier, int channelId, byte[] unitSerialNumber, ref UnitType unitType)
        {
            return this.management.FindUnitDongle(comPortNumber, adminCode, channelId, unitSerialNumber, out unitType);
        }

        public bool FindUnitNetworkAdapter(byte comPortNumber, string adminCode, int? deafultChannelId, byte[] unitSerialNumber, out int channelId, out UnitType unitType)
        {
            return this.management.FindUnitNetworkAdapter(comPortNumber, adminCode, deafultChannelId, unitSerialNumber, out channelId, out unitType);
        }

        public string GetLockHistory(byte comPortNumber, string adminCode, string databaseIndentifier, byte[] unitSerialNumber, byte channelId, DateTime startDate, string historyDirectory, bool overwriteFingerscans, IHardwareTransmissionAsyncResult transmitResult)
        {
            // Passes both the dongle and the network adapter, either of which may be null,
            // together with the port number.
            return this.management.GetLockHistory(this.DonglePlugged, this.NetWorkPlugged, comPortNumber, adminCode, databaseIndentifier, unitSerialNumber, channelId, startDate, historyDirectory, overwriteFingerscans, transmitResult);
        }

        public bool ExportLock(string folderPath, string adminCode, string databaseIndentifier, byte[] unitSerialNumber, bool overwriteFingerscans, ICommonProgrammingData programmingData, ILock lockToProgram, IHardwareTransmissionAsyncResult transmitResult, IDictionary<string, string> keypadStrings, AppVersion version, bool adminCodeChange, string oldAdminCode, string newAdminCode, ICollection<string> fileNames, bool useReadHistoryPassword, bool useDisplayHistoryPassword, string displayHistoryPassword, out string error)
        {
            // error is cleared before delegating, and success or failure comes back only through
            // the returned bool.
            error = null;
            return this.management.ExportLock(folderPath, adminCode, databaseIndentifier, unitSerialNumber, overwriteFingerscans, programmingData, lockToProgram, transmitResult, keypadStrings, version, adminCodeChange, oldAdminCode, newAdminCode, fileNames);
        }

        public bool ExportLockDelta(string folderPath, string adminCode, string databaseIndentifier, byte[] unitSerialNumber, bool overwriteFingerscans, ICommonProgrammingData programmingData, ILockDelta lockToProgram, IHardwareTransmissionAsyncResult transmitResult, IDictionary<string, string> keypadStrings, AppVersion version, bool adminCodeChange, string oldAdminCode, string newAdminCode, ICollection<string> fileNames, bool useReadHistoryPassword, bool useDisplayHistoryPassword, string displayHistoryPassword, out string error)
        {
            error = null;
            return this.management.ExportLockDelta(folderPath, adminCode, databaseIndentifier, unitSerialNumber, overwriteFingerscans, programmingData, lockToProgram, transmitResult, keypadStrings, version, adminCodeChange, oldAdminCode, newAdminCode, fileNames);
        }

        public bool ProgramLock(byte comPortNumber, string adminCode, string databaseIndentifier, byte[] unitSerialNumber, byte[] unitMacAddress, bool overwriteFingerscans, ICommonProgrammingData programmingData, ILock lockToProgram, IHardwareTransmissionAsyncResult transmitResult, IDictionary<string, string> keypadStrings, AppVersion version)
        {
            // Programming passes only the dongle adapter; when no dongle is cached the manager
            // receives null.
            return this.management.ProgramLock(this.DonglePlugged, comPortNumber, adminCode, databaseIndentifier, unitSerialNumber, unitMacAddress, overwriteFingerscans, programmingData, lockToProgram, transmitResult, keypadStrings, version);
        }

        public bool CheckDataSet(byte comPortNumber, string adminCode, string databaseIndentifier, byte[] unitSerialNumber, byte[] unitMacAddress, bool overwriteFingerscans, ICommonProgrammingData programmingData, ILock lockToProgram, IHardwareVerificationAsyncResult verifyResult, IDictionary<string, string> keypadStrings, ref string dataSetErrorMessage)
        {
            // The ref message is passed on as out, so the manager must assign it and the value it
            // held on entry is discarded.
            return this.management.CheckDataSet(this.DonglePlugged, comPortNumber, adminCode, databaseIndentifier, unitSerialNumber, unitMacAddress, overwriteFingerscans, programmingData, lockToProgram, verifyResult, keypadStrings, out dataSetErrorMessage);
        }

        public bool ProgramLockDelta(byte comPortNumber, string adminCode, string databaseIndentifier, byte[] unitSerialNumber, byte[] unitMacAddress, bool overwriteFingerscans, ICommonProgrammingData programmingData, ILockDelta lockToProgram, IHardwareTransmissionAsyncResult transmitResult, IDictionary<string, string> keypadStrings, AppVersion version)
        {
            return this.management.ProgramLockDelta(this.DonglePlugged, comPortNumber, adminCode, databaseIndentifier, unitSerialNumber, unitMacAddress, overwriteFingerscans, programmingData, lockToProgram, transmitResult, keypadStrings, version);
        }

        public Guid? GetDataSetId(byte comPortNumber, string adminCode, string databaseIndentifier, byte[] lockSerialNumber, byte channelId)
        {
            return this.management.GetDataSetId(this.DonglePlugged, this.NetWorkPlugged, comPortNumber, adminCode, databaseIndentifier, lockSerialNumber, channelId);
        }

        public UnitType GetUnitType(byte[] serialNumber)
        {
           return management.GetUnitType(serialNumber);
        }

        public bool ProgrammGuestCards(byte comPortNumber, string adminCode, string databaseIndentifier, IGuestCard[] cards, byte guestAllocation, AppVersion version)
        {
            return this.management.ProgrammGuestCards(comPortNumber, adminCode, databaseIndentifier, cards, guestAllocation, version);
        }

        public ComPort[] GetComPorts()
        {
            return this.management.GetComPorts();
        }

        public bool LearnEKey(bool EkeyChanBlock, out byte[] serialNumber, out byte[] code)
        {
            return this.management.LearnEKey(this.DonglePlugged, EkeyChanBlock, out serialNumber, out code);
        }

        public bool LearnTransponder(bool blockEKeyChannel, out byte[] serialNumber, out byte[] code, out int transponderType)
        {
           // The enrollment adapter is passed here, not the dongle as in LearnEKey.
           return management.LearnTransponder( this.EnrollmentPlugged, out serialNumber, out code, out transponderType);
        }

        public bool AllocateRemote(byte[] lockSerialNumber, byte[] lockMacAddress, byte[] ekeySerialNumber, byte[] ekeyCode)
        {
            return this.management.AllocateRemote(this.DonglePlugged, lockSerialNumber, lockMacAddress, ekeySerialNumber, ekeyCode);
        }

        public bool SynchronizeEKey(byte[] serialNumber)
        {
            return this.management.SynchronizeEKey(this.DonglePlugged, serialNumber);
        }

        public bool ChangeAdminCode(byte? comPortNumber, byte[] unitSerialNumber, string oldCode, string newCode)
        {
            // A port number is required unless a dongle is cached. With neither, an
            // AlrolioHardwareException is thrown before the manager is reached.
            if (!comPortNumber.HasValue && !this.IsUsbDonglePlugged())
                throw new Exceptions.AlrolioHardwareException(Localization.TextId.HardwareActionWhileNoPortNumberAndNoDonglePluggedException);

            // Example: with comPortNumber null and a dongle on port 4, the change goes through
            // port 4; an explicit 3 is used even when a dongle is present.
            return this.management.ChangeAdminCode(comPortNumber ?? this.DonglePlugged.ComPortNumber, unitSerialNumber, oldCode, newCode);
        }

        public bool IsUsbDonglePlugged()
        {
            // Checks only the cached adapter list, so a dongle plugged in after the list was
            // loaded is not seen until the adapters are reloaded.
            return this.DonglePlugged != null;
        }

        public AppVersion GetCurrentVersionFromUsb()
        {
            // Reads the version straight from the cached dongle adapter. DonglePlugged is null
            // when no dongle is cached, so check IsUsbDonglePlugged first.
            return this.DonglePlugged.UsbDongleVersion;
        }

        public void StartFingerprintScanning()
        {
            // Only this fingerprint call passes an adapter (the enrollment one). ScanNextFinger
            // and CancelFingerprintScanning call the manager without any adapter.
            this.management.StartFingerprintScanning(this.EnrollmentPlugged);
        }

        public FsScanResult ScanNextFinger()
        {
            return this.management.ScanNextFinger();
        }

        public void CancelFingerprintScanning()
        {
            this.management.CancelFingerprintScanning();
        }

        public bool CompareFingerprint(bool? isFsPremium, IList<byte> biocode)
        {
            return this.management.CompareFingerprint(this.EnrollmentPlugged, isFsPremium, biocode);
        }

        public void ReadLockHistory(Adapter adapter, byte comPortNumber, string adminCode, byte[] macAddressBytes, DateTime startDate, string historyFolder, Action<bool, bool, string> progressCallback)
        {
            // Unlike GetLockHistory, the caller chooses the adapter here instead of it being
            // looked up from the cache.
            management.ReadLockHistory( adapter, comPortNumber, adminCode, macAddressBytes, startDate, historyFolder, progressCallback);
        }

        public void FileTransmission_UsbAdapter(Adapter adapter, byte comPortNumber, byte[] macAddressBytes, byte[] md5, string adminCode, byte[] bytes, int length, string unitType, Action<bool,bool,int, string> progressPercentageCallback)
        {
            management.FileTransmission_UsbAdapter( adapter, comPortNumber, macAddressBytes, md5, adminCode, bytes, length, unitType, progressPercentageCallback);
        }
        public bool ExportHotelSetup(IEnumerable<ILevel> levels, string pathToFile)
        {
            return this.management.ExportHotelSetup(levels, pathToFile);
        }

        public string GenerateHotelKey(ref ushort counter, ushort level, ushort room, byte[] lockSerialNumber)
        {
            // counter is passed by reference, so any change the manager makes to it reaches the
            // caller.
            return this.management.GenerateHotelKey(ref counter, level, room, lockSerialNumber);
        }

        #region Private Members

        /// <summary>
        /// The single manager used by every delegating call; it is readonly and set once in the
        /// constructor.
        /// </summary>
        private readonly CManage management;

        /// <summary>
        /// Null until first loaded, then replaced as a whole by each LoadAdapters call.
        /// </summary>
        private Adapter[] adapters;
        private readonly Channel[] channels;

        #endregion Privat Members
    }

    /// <summary>
    /// Class HardwareTransmitAsyncResultDataPortion.
    /// </summary>
    public class HardwareTransmitAsyncResultDataPortion
    {
        #region Zugriffs- und Testmethoden

        public int RelatedUnitId
        {
            get
            {
                return this.relatedUnitId;
            }
            set
            {
                this.relatedUnitId = value;
            }
        }

        public byte RSSI
        {
            get
            {
                return this.RSSI_Value;
            }
            set
            {
                this.RSSI_Value = value;
            }
        }

        public byte LQI
        {
            get
            {
                return this.LQI_Value;
            }
            set
            {
                this.LQI_Value = value;
            }
        }

        public int BatteryStatus
        {
            get
            {
                return this.batteryStatus;
            }
            set
            {
                this.batteryStatus = value;
            }
        }

        #endregion Zugriffs- und Testmethoden

        #region Standardwerte
        /// <summary>
        /// -1 marks a unit id or battery status that has not been filled in.
        /// </summary>
        public const int DefaultRelatedUnitId = -1;
        public const int DefaultBatteryStatus = -1;

        #endregion Standardwerte

        #region Lokale Daten

        private int relatedUnitId;
        private byte RSSI_Value;
        private byte LQI_Value;
        private int batteryStatus;

        #endregion Lokale Daten

        #region Konstruktoren

        /// <summary>
        /// Sets the unit id and battery status to -1 so an unset value can be told apart from a
        /// reading. RSSI and LQI keep the byte default of 0.
        /// </summary>
        public HardwareTransmitAsyncResultDataPortion()
        {
            this.RelatedUnitId = DefaultRelatedUnitId;
            this.BatteryStatus = DefaultBatteryStatus;
        }

        #endregion Konstruktoren

    }
}
