/*
 * Declares the internal operation set that Hardware delegates to through its Controller field.
 * Hardware looks up adapters from GetAdapters and hands them in. It passes a dongle for
 * programming, key learning and data-set checks, an enrollment adapter for transponders and
 * fingerprints, and both a dongle and a network adapter for history and data-set ids. Export,
 * guest-card and unit-search calls take no adapter at all.
 */
using System;
using System.Collections.Generic;
using ALROLIO.HW.SerialComPort;
using ALROLIO.HW.Interfaces;
using ALROLIO.Localization;
using ALROLIO.HW.Data;
using System.Net.Sockets;
using ALROLIO.Versioning;
using Microsoft.VisualBasic;

namespace ALROLIO.HW.Network
{
    interface ISerializedSerialHardwareMethods
    {

        Channel[] GetChannels();
        Adapter[] GetAdapters();
        ComPort[] GetComPorts();
        bool TestComPortAdapterManual(byte comPortNumber);
        bool RenameAdapter(byte ComNumber, string name);

        Unit[] FindUnits(string administrationCode, byte comPortNumber, UnitType unitType = UnitType.None);
        /// <summary>
        /// Takes no databaseIdentifier; Hardware.FindUnitDongle receives one and does not pass it
        /// on.
        /// </summary>
        bool FindUnitDongle(byte comPortNumber, string adminCode, int channelId, byte[] unitSerialNumber, out UnitType unitType);
        bool FindUnitNetworkAdapter(byte comPortNumber, string adminCode, int? deafultChannelId, byte[] unitSerialNumber, out int channelId, out UnitType unitType);
        UnitType GetUnitType(byte[] serialNumber);
        /// <summary>
        /// Takes a plain byte port, where IHardwareEntry.ChangeAdminCode declares byte?.
        /// </summary>
        bool ChangeAdminCode(byte comPortNumber, byte[] unitSerialNumber, string oldCode, string newCode);
        /// <summary>
        /// Hardware finds both adapters with Single, so the call only gets here when exactly one
        /// dongle and exactly one network adapter are listed. Otherwise Single throws
        /// InvalidOperationException before this method is reached.
        /// </summary>
        string GetLockHistory(
            Adapter pluggedDongle,
            Adapter pluggedNetWork,
            byte comPortNumber,
            string adminCode,
            string databaseIndentifier,
            byte[] unitSerialNumber,
            byte channelId,
            DateTime startDate,
            string historyDirectory,
            bool overwriteFingerscans,
            IHardwareTransmissionAsyncResult transmitResult);

        /// <summary>
        /// Unlike ProgramLock, the export calls receive a folder path and a fileNames collection
        /// instead of a port or adapter. They also take the admin-code change set of a flag, the
        /// old code and the new code.
        /// </summary>
        bool ExportLock(
            string folderPath,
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
            ICollection<string> fileNames);
        bool ExportLockDelta(
            string folderPath,
            string adminCode,
            string databaseIndentifier,
            byte[] unitSerialNumber,
            bool overwriteFingerscans,
            ICommonProgrammingData programmingData,
            ILockDelta lockToProgram,
            IHardwareTransmissionAsyncResult transmitResult,
            IDictionary<string, string> keypadStrings,
            AppVersion version,
            bool adminCodeChange,
            string oldAdminCode,
            string newAdminCode,
            ICollection<string> fileNames);
        bool ProgramLock(
            Adapter pluggedDongle,
            byte comPortNumber,
            string adminCode,
            string databaseIndentifier,
            byte[] unitSerialNumber,
            byte[] unitMacAddress,
            bool overwriteFingerscans,
            ICommonProgrammingData programmingData,
            ILock lockToProgram,
            IHardwareTransmissionAsyncResult transmitResult,
            IDictionary<string, string> keypadStrings,
            AppVersion version);
        /// <summary>
        /// Reports progress through IHardwareVerificationAsyncResult instead of the transmission
        /// callback, and returns details in dataSetErrorMessage.
        /// </summary>
        bool CheckDataSet(Adapter pluggedDongle, byte comPortNumber,
                          string adminCode,
                          string databaseIndentifier,
                          byte[] unitSerialNumber,
                          byte[] unitMacAddress,
                          bool overwriteFingerscans,
                          ICommonProgrammingData programmingData,
                          ILock lockToProgram,
                          IHardwareVerificationAsyncResult verifyResult,
                          IDictionary<string, string> keypadStrings,
                          out string dataSetErrorMessage);
        bool ProgramLockDelta(
            Adapter pluggedDongle,
            byte comPortNumber,
            string adminCode,
            string databaseIndentifier,
            byte[] unitSerialNumber,
            byte[] unitMacAddress,
            bool overwriteFingerscans,
            ICommonProgrammingData programmingData,
            ILockDelta lockToProgram,
            IHardwareTransmissionAsyncResult transmitResult,
            IDictionary<string, string> keypadStrings,
            AppVersion version);
        /// <summary>
        /// Same adapter lookup as GetLockHistory: exactly one dongle and one network adapter must
        /// be listed. The result is nullable.
        /// </summary>
        Guid? GetDataSetId(Adapter pluggedDongle,
                           Adapter pluggedNetWork,
                           byte comPortNumber,
                           string adminCode,
                           string databaseIndentifier,
                           byte[] lockSerialNumber,
                           byte channelId);
        bool LearnEKey(Adapter pluggedDongle, bool EkeyChanBlock, out byte[] serialNumber, out byte[] code);
        /// <summary>
        /// Receives the enrollment adapter, not the dongle; Hardware.LearnTransponder accepts
        /// blockEKeyChannel but does not forward it.
        /// </summary>
        bool LearnTransponder(Adapter pluggedEnrollunit, out byte[] serialNumber, out byte[] code, out int transponderType);
        bool AllocateRemote(Adapter pluggedDongle, byte[] lockSerialNumber, byte[] lockMacAddress, byte[] ekeySerialNumber, byte[] ekeyCode);
        bool SynchronizeEKey(Adapter pluggedDongle, byte[] serialNumber);
        bool ProgrammGuestCards(byte comPortNumber, string adminCode, string databaseIndentifier, IGuestCard[] cards, byte guestAllocation, AppVersion version);

        /// <summary>
        /// Only this call receives the enrollment adapter. ScanNextFinger and
        /// CancelFingerprintScanning take none, and Hardware forwards them without any adapter
        /// lookup.
        /// </summary>
        void StartFingerprintScanning(Adapter pluggedEnrollunit);
        FsScanResult ScanNextFinger();
        void CancelFingerprintScanning();
        bool CompareFingerprint(Adapter pluggedEnrollunit, bool? isFsPremium, IList<byte> biocode);

        /// <summary>
        /// Here the caller supplies the adapter directly, with no lookup by Hardware, and progress
        /// comes back through the callback instead of a return value.
        /// </summary>
        void ReadLockHistory(Adapter adapter, byte comPortNumber, string adminCode, byte[] macAddressBytes, DateTime startDate, string historyFolder, Action<bool, bool, string> progressCallback);

        void FileTransmission_UsbAdapter(Adapter adapter, byte comPortNumber, byte[] macAddressBytes, byte[] md5, string adminCode, byte[] bytes, int length, string unitType, Action<bool, bool, int, string> progressPercentageCallback);
    }

    /// <summary>
    /// A pair of ints with public fields. Being a struct, it is copied on assignment, so changing a
    /// copy leaves the source unchanged.
    /// </summary>
    struct ValuePair
    {
        public int First;
        public int Second;
    }
}
