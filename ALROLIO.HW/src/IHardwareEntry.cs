using System;
using System.Collections.Generic;

using ALROLIO.HW.SerialComPort;
using ALROLIO.HW.Interfaces;
using ALROLIO.Versioning;
using System.IO;
using ALROLIO.Localization;
using Microsoft.VisualBasic;
using ALROLIO.HW.Data;
using System.Linq;

namespace ALROLIO.HW
{
    /// <summary>
    /// Public entry to the hardware layer. Hardware implements it by choosing the plugged adapter
    /// itself, so callers pass no Adapter except for history reading and file transfer.
    /// </summary>
    public interface IHardwareEntry
    {
        /// <summary>
        /// Retrieves adapter information
        /// </summary>
        void LoadAdapters();

        /// <summary>
        /// Gets a list of all available adapters
        /// </summary>
        Adapter[] AvailableAdapters
        {
            get;
        }

        /// <summary>
        /// Sends a dongle test to the specified serial port
        /// </summary>
        /// <param name="comPortNumber">Address of the port on the computer</param>
        bool TestComPortAdapterManual(byte comPortNumber);

        /// <summary>
        /// ComNumber selects the adapter to rename by its port.
        /// </summary>
        bool RenameAdapter(byte ComNumber, string name);

        /// <summary>
        /// Returns the actualy pluged Dongle.
        /// </summary>       
        Adapter DonglePlugged { get; }


        /// <summary>
        /// Gets all channels
        /// </summary>
        Channel[] Channels { get; }

        /// <summary>
        /// Lists ports, which can include ports with no adapter behind them.
        /// </summary>
        ComPort[] GetComPorts();

        /// <summary>
        /// Returns all AES-devices connected to the suggested port
        /// </summary>
        /// <param name="administrationCode">Company AES Code 12</param>
        /// <param name="comPortNumber">port on PC</param>
        /// <param name="unitType">type of the devices to find</param>
        /// <returns>list with units found in access-range of adapter</returns>
        Unit[] FindUnits(string administrationCode, byte comPortNumber, UnitType unitType = UnitType.None);

        /// <summary>
        /// returns the type of the AES-hardware device used as software-license
        /// </summary>
        /// <param name="comPortNumber">numeber of suggested serial port</param>
        /// <param name="adminCode">simple SHA1-password based encrypte with a protocoll password</param>
        /// <param name="databaseIdentifier">MAC:address identifier. 6 different values!</param>
        /// <param name="channelId">channel used to conected to the unit. in most cases null</param>
        /// <param name="unitSerialNumber">11 digit serial number arriving in binary AA AA 0C XX XX XX XX XX XX XX</param>
        /// <param name="unitType">controller, lock or keypad</param>
        /// <returns>true on sucess</returns>
        bool FindUnitDongle(byte comPortNumber, string adminCode, string databaseIdentifier, int channelId, byte[] unitSerialNumber, ref UnitType unitType);

        /// <summary>
        /// @see SerialMethods.FindUnitNetworkAdapter
        /// </summary>
        /// <param name="comPortNumber">only needed to know how to cast
        /// the general interface to something real</param>
        bool FindUnitNetworkAdapter(byte comPortNumber, string adminCode, int? deafultChannelId, byte[] unitSerialNumber, out int channelId, out UnitType unitType);

        /// <summary>
        /// Only the serial number is used; no device is contacted in this signature.
        /// </summary>
        UnitType GetUnitType(byte[] serialNumber);

        /// <summary>
        /// comPortNumber is nullable here but not in
        /// ISerializedSerialHardwareMethods.ChangeAdminCode, so an implementation must map null to
        /// a port.
        /// </summary>
        bool ChangeAdminCode(byte? comPortNumber, byte[] unitSerialNumber, string oldCode, string newCode);

        /// <summary>
        /// Gets the history file from an access control unit
        /// </summary>
        /// <param name="comPortNumber">numeber of suggested serial port</param>
        /// <param name="adminCode">simple SHA1-password based encrypte with a protocoll password</param>
        /// <param name="databaseIdentifier">MAC:address identifier. 6 different values!</param>
        /// <param name="unitSerialNumber">11 digit serial number arriving in binary AA AA 0C XX XX XX XX XX XX XX</param>
        /// <param name="channelId">channel used to conected to the unit. in most cases null</param>
        /// <param name="startDate">start date</param>
        /// <param name="historyDirectory">directory where the export will be placed at</param>
        /// <param name="overwriteFingerscans">change identifier to ignore finger scanned history entries</param>
        /// <param name="transmitResult">IHardwareTransmissionAsyncResult to inform waiting process about actual progress</param>
        /// <returns>Path of history file, or error message on error</returns>
        string GetLockHistory(byte comPortNumber, string adminCode, string databaseIdentifier, byte[] unitSerialNumber, byte channelId, DateTime startDate, string historyDirectory, bool overwriteFingerscans, IHardwareTransmissionAsyncResult transmitResult);


        /// <summary>
        /// Gets the given data out into xml files
        /// </summary>
        /// <param name="adminCode">simple SHA1-password based encrypte with a protocoll password</param>
        /// <param name="databaseIdentifier">MAC:address identifier. 6 different values!</param>
        /// <param name="unitSerialNumber">11 digit serial number arriving in binary AA AA 0C XX XX XX XX XX XX XX</param>
        /// <param name="overwriteFingerscans">indicates weather or not to overwrite the fingerscan data of the unit with that of the database</param>
        /// <param name="programmingData">lock settings</param>
        /// <param name="lockToProgram">given lock</param>
        /// <param name="transmitResult">IHardwareTransmissionAsyncResult to inform waiting process about actual progress</param>
        /// <param name="version">The version of the light or system </param>
        /// <returns>true on sucess</returns>
        bool ExportLock(string folderPath,
        string adminCode,
        string databaseIdentifier,
        byte[] unitSerialNumber,
        bool overwriteFingerscans,
        ICommonProgrammingData programmingData,
        ILock lockToProgram,
        IHardwareTransmissionAsyncResult transmitResult,
        IDictionary<string, string> keypadStrings,
        AppVersion version,
        bool adminCodeChange,
        string oldAdminCode,
        string newAdminCode,
        ICollection<string> fileNames,
        bool useReadHistoryPassword,
        bool useDisplayHistoryPassword,
        string displayHistoryPassword,
        out string error);

        /// <summary>
        /// Same file export as ExportLock, but takes an ILockDelta, which carries only the changed
        /// users and units.
        /// </summary>
        bool ExportLockDelta(
            string folderPath,
            string adminCode,
            string databaseIdentifier,
            byte[] unitSerialNumber,
            bool overwriteFingerscans,
            ICommonProgrammingData programmingData,
            ILockDelta lockToProgram,
            IHardwareTransmissionAsyncResult transmitResult,
            IDictionary<string, string> keypadStrings,
            AppVersion version,
            bool adminCodeChanger,
            string oldAdminCode,
            string newAdminCode,
            ICollection<string> fileNames,
            bool useReadHistoryPassword,
            bool useDisplayHistoryPassword,
            string displayHistoryPassword,
            out string error);

        /// <summary>
        /// unit programming
        /// </summary>
        /// <param name="comPortNumber">numeber of suggested serial port</param>
        /// <param name="adminCode">simple SHA1-password based encrypte with a protocoll password</param>
        /// <param name="databaseIdentifier">MAC:address identifier. 6 different values!</param>
        /// <param name="unitSerialNumber">11 digit serial number arriving in binary AA AA 0C XX XX XX XX XX XX XX</param>
        /// <param name="unitMacAddress">6 digit unit mac address</param>
        /// <param name="overwriteFingerscans">indicates weather or not to overwrite the fingerscan data of the unit with that of the database</param>
        /// <param name="programmingData">lock settings</param>
        /// <param name="lockToProgram">given lock</param>
        /// <param name="transmitResult">IHardwareTransmissionAsyncResult to inform waiting process about actual progress</param>
        /// <param name="version">The version of the light or system </param>
        /// <returns>true if Data was transmitted successfully, false if not</returns>
        bool ProgramLock(
            byte comPortNumber,
            string adminCode,
            string databaseIdentifier,
            byte[] unitSerialNumber,
            byte[] unitMacAddress,
            bool overwriteFingerscans,
            ICommonProgrammingData programmingData,
            ILock lockToProgram,
            IHardwareTransmissionAsyncResult transmitResult,
            IDictionary<string, string> keypadStrings,
            AppVersion version);

        /// <summary>
        /// Result is reported through verifyResult; dataSetErrorMessage carries the failure text.
        /// </summary>
        bool CheckDataSet(byte comPortNumber,
             string adminCode,
             string databaseIdentifier,
             byte[] unitSerialNumber,
             byte[] unitMacAddress,
             bool overwriteFingerscans,
             ICommonProgrammingData programmingData,
             ILock lockToProgram,
             IHardwareVerificationAsyncResult verifyResult,
             IDictionary<string, string> keypadStrings,
             ref string dataSetErrorMessage);

        /// <summary>
        /// Delta form of ProgramLock; the lock carries added and deleted users and units plus
        /// change flags.
        /// </summary>
        bool ProgramLockDelta(
            byte comPortNumber,
            string adminCode,
            string databaseIdentifier,
            byte[] unitSerialNumber,
            byte[] unitMacAddress,
            bool overwriteFingerscans,
            ICommonProgrammingData programmingData,
            ILockDelta lockToProgram,
            IHardwareTransmissionAsyncResult transmitResult,
            IDictionary<string, string> keypadStrings,
            AppVersion version);

        /// <summary>
        /// Gets the DataSetId of the lock
        /// </summary>
        Guid? GetDataSetId(
            byte comPortNumber,
            string adminCode,
            string databaseIdentifier,
            byte[] lockSerialNumber,
            byte channelId);

        /// <summary>
        /// Returns the serial number of the pressed key inside the scan window
        /// </summary>
        bool LearnEKey(bool EkeyChanBlock, out byte[] serialNumber, out byte[] code);

        /// <summary>
        /// blockEKeyChannel is part of the signature, but Hardware does not forward it.
        /// </summary>
        bool LearnTransponder(bool blockEKeyChannel, out byte[] serialNumber, out byte[] code, out int transponderType);

        /// <summary>
        /// Pairs an e-key with a lock by serial number and MAC address using the dongle.
        /// </summary>
        bool AllocateRemote(byte[] lockSerialNumber, byte[] lockMacAddress, byte[] ekeySerialNumber, byte[] ekeyCode);

        /// <summary>
        /// Uses the dongle; only the e-key serial number is needed.
        /// </summary>
        bool SynchronizeEKey(byte[] serialNumber);

        /// <summary>
        /// False only when no dongle is listed; Hardware still throws when two dongles are listed.
        /// </summary>
        bool IsUsbDonglePlugged();

        /// <summary>
        /// Reads the version of the plugged dongle, which needs exactly one dongle in Hardware.
        /// </summary>
        AppVersion GetCurrentVersionFromUsb();

        /// <summary>
        /// guestAllocation is passed through as a single byte.
        /// </summary>
        bool ProgrammGuestCards(byte comPortNumber, string adminCode, string databaseIdentifier, IGuestCard[] cards, byte guestAllocation, AppVersion version);


        /// <summary>
        /// Begins a stateful session; ScanNextFinger and CancelFingerprintScanning act on it.
        /// </summary>
        void StartFingerprintScanning();
        /// <summary>
        /// Valid only after StartFingerprintScanning.
        /// </summary>
        FsScanResult ScanNextFinger();
        /// <summary>
        /// Ends the session opened by StartFingerprintScanning.
        /// </summary>
        void CancelFingerprintScanning();
        /// <summary>
        /// isFsPremium may be null when the kind of stored template is unknown.
        /// </summary>
        bool CompareFingerprint(bool? isFsPremium, IList<byte> biocode);

        /// <summary>
        /// The caller passes the adapter explicitly, unlike the other operations.
        /// </summary>
        void ReadLockHistory(Adapter adapter, byte comPortNumber, string adminCode, byte[] macAddressBytes, DateTime startDate, string historyFolder, Action<bool, bool, string> progressCallback);

        /// <summary>
        /// Writes the hotel setup (levels and rooms) as a binary file; false when it is not written.
        /// </summary>
        bool ExportHotelSetup(IEnumerable<ILevel> levels, string pathToFile);

        /// <summary>
        /// Advances counter and returns a new six-digit hotel key for the room's lock.
        /// </summary>
        string GenerateHotelKey(ref ushort counter, ushort level, ushort room, byte[] lockSerialNumber);

        /// <summary>
        /// length is given separately from bytes; md5 goes along with the data.
        /// </summary>
        void FileTransmission_UsbAdapter(Adapter adapter, byte comPortNumber, byte[] macAddressBytes, byte[] md5, string adminCode, byte[] bytes, Int32 length, string unitType, Action<bool, bool, Int32, string> progressPercentageCallback);
    }
}
