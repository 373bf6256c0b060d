using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic;
using ALROLIO.CommunicationInformation;
using ALROLIO.HW.Data;
using ALROLIO.HW.DataAccess;
using ALROLIO.HW.Interfaces;
using ALROLIO.HW.Network;
using ALROLIO.HW.SerialComPort;
using ALROLIO.HW.SerialComPort.Network;
using ALROLIO.HW.SerialComPort.Usb;
using ALROLIO.Localization;
using ALROLIO.Versioning;

namespace ALROLIO.HW
{
    public partial class Hardware : IHardwareEntry
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Hardware(ALROLIO.CommunicationInformation.IProgrammingController ctr)
        {
            // The controller is held only through ISerializedSerialHardwareMethods, so every
            // member of this class forwards to it and adds at most the choice of adapter.
            Controller = ctr;
        }

        /// <summary>
        /// Never reassigned after construction; a null controller passed in makes every later call
        /// throw NullReferenceException.
        /// </summary>
        ISerializedSerialHardwareMethods Controller;

        /// <summary>
        /// returns a list of all available adapters
        /// </summary>
        public Adapter[] AvailableAdapters
        {
            get
            {
                // Not cached: each read asks the controller again, so two reads in one method can
                // see different adapter lists if a device is plugged or pulled in between.
                return Controller.GetAdapters();
            }
        }

        /// <summary>
        /// Returns a list of all ComPorts
        /// </summary>
        public ComPort[] GetComPorts()
        {
            return Controller.GetComPorts();
        }

        /// <summary>
        /// Sends a dongle test t the specified serial port
        /// </summary>
        public bool TestComPortAdapterManual(byte comPortNumber)
        {
            return Controller.TestComPortAdapterManual(comPortNumber);
        }

        public bool RenameAdapter(byte ComNumber, string name)
        {
            return Controller.RenameAdapter(ComNumber, name);
        }

        /// <summary>
        /// Returns the actualy pluged Dongle.
        /// </summary>
        public Adapter DonglePlugged
        {
            get
            {
                // Picks the dongle whose ComPort_n equals ComInterface.NULL_BYTE. SingleOrDefault
                // returns null when none matches and throws InvalidOperationException when two
                // dongles match.
                return (from x in AvailableAdapters
                        where (x.AdapterType == AdapterType.Dongle) &&
                              (x.ComPort_n == ComInterface.NULL_BYTE)
                        select x).SingleOrDefault<Adapter>();
            }
        }

        /// <summary>
        /// returns the type of the AES-hardware device used as software-license
        /// </summary>
        /// <param name="comPortNumber">numeber of suggested serial port</param>
        /// <param name="adminCode">simple SHA1-password based encrypte with a protocoll password</param>
        /// <param name="databaseIdentifier">MAC:address identifier. 6 different values!</param>
        /// <param name="unitSerialNumber">11 digit serial number arriving in binary AA AA 0C XX XX XX XX XX XX XX</param>
        /// <param name="channelId">channel used to conected to the unit. in most cases null</param>
        /// <param name="unitType">controller, lock or keypad</param>
        public bool FindUnitDongle(byte comPortNumber, string adminCode, string databaseIdentifier, int channelId, byte[] unitSerialNumber, out UnitType unitType)
        {
            // databaseIdentifier is accepted for the public signature but is not passed on; the
            // controller method has no such parameter.
            return Controller.FindUnitDongle(comPortNumber, adminCode, channelId, unitSerialNumber, out unitType);
        }

        /// <summary>
        /// @see SerialMethods.FindUnitNetworkAdapter
        /// </summary>
        /// <param name="comPortNumber">only needed to know how to cast
        /// the general interface to something real</param>
        public bool FindUnitNetworkAdapter(byte comPortNumber, string adminCode,
                                            int? deafultChannelId, byte[] unitSerialNumber, out int channelId, out UnitType unitType)
        {
            // comPortNumber is passed through unchanged; the choice of adapter behind it is made
            // by the controller.
            return Controller.FindUnitNetworkAdapter(comPortNumber, adminCode, deafultChannelId, unitSerialNumber, out channelId, out unitType);
        }

        public UnitType GetUnitType(byte[] serialNumber)
        {
            return Controller.GetUnitType(serialNumber);
        }

        /// <summary>
        /// Gets the history file from an access control unit
        /// </summary>
        /// <param name="comPortNumber">numeber of suggested serial port</param>
        /// <param name="adminCode">simple SHA1-password based encrypte with a protocoll password</param>
        /// <param name="databaseIndentifier">MAC:address identifier. 6 different values!</param>
        /// <param name="unitSerialNumber">11 digit serial number arriving in binary AA AA 0C XX XX XX XX XX XX XX</param>
        /// <param name="channelId">channel used to conected to the unit. in most cases null</param>
        /// <param name="startDate">start date</param>
        /// <param name="historyDirectory">directory where the export will be placed at</param>
        /// <param name="overwriteFingerscans">change identifier to ignore finger scanned history entries</param>
        /// <param name="transmitResult">IHardwareTransmissionAsyncResult to inform waiting process about actual progress</param>
        /// <returns>Path of history file, or error message on error</returns>
        public string GetLockHistory(byte comPortNumber, string adminCode, string databaseIndentifier, byte[] unitSerialNumber, byte channelId, DateTime startDate, string historyDirectory, bool overwriteFingerscans, IHardwareTransmissionAsyncResult transmitResult)
        {
            try
            {
                // Single throws InvalidOperationException when no dongle or more than one dongle
                // is listed, so history reading needs exactly one dongle.
                Adapter pluggedDongle = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Dongle);
                // A network adapter is also required here, even if the unit is reached through the
                // dongle; without exactly one, the call throws before any transfer starts.
                Adapter pluggedNetWork = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Network);

                return Controller.GetLockHistory(pluggedDongle, pluggedNetWork, 
                    comPortNumber, adminCode, databaseIndentifier,
                    unitSerialNumber, channelId,
                    startDate, historyDirectory, overwriteFingerscans, transmitResult);
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method, so traces from
                // controller failures begin here.
                throw ex;
            }
        }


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
        /// <returns>true on sucess</returns>
        public bool ExportLock(
            string folderPath, 
            string adminCode,
            string databaseIdentifier,
            byte[] unitSerialNumber,
            bool overwriteFingerscans,
            ICommonProgrammingData programmingData,
            ILock lockToProgram,
            IHardwareTransmissionAsyncResult transmitResult,
            IDictionary<string, string> keypadStrings,
            AppVersion currentVersion,
            bool adminCodeChange,
            string oldAdminCode,
            string newAdminCode,
            ICollection<string> fileNames)
        {
            // No adapter lookup: export writes into folderPath and works with no dongle plugged.
            return Controller.ExportLock(folderPath, adminCode, databaseIdentifier, unitSerialNumber, overwriteFingerscans, programmingData, lockToProgram, transmitResult, keypadStrings, currentVersion, adminCodeChange, oldAdminCode, newAdminCode, fileNames);
        }

        public bool ExportLockDelta(
            string folderPath,
            string adminCode,
            string databaseIdentifier,
            byte[] unitSerialNumber,
            bool overwriteFingerscans,
            ICommonProgrammingData programmingData,
            ILockDelta lockToProgram,
            IHardwareTransmissionAsyncResult transmitResult,
            IDictionary<string, string> keypadStrings,
            AppVersion currentVersion,
            bool adminCodeChange,
            string oldAdminCode,
            string newAdminCode,
            ICollection<string> fileNames)
        {
            return Controller.ExportLockDelta(folderPath, adminCode, databaseIdentifier, unitSerialNumber, overwriteFingerscans, programmingData, lockToProgram, transmitResult, keypadStrings, currentVersion, adminCodeChange, oldAdminCode, newAdminCode, fileNames);
        }

        /// <summary>
        /// unit programming
        /// </summary>
        /// <param name="comPortNumber">numeber of suggested serial port</param>
        /// <param name="adminCode">simple SHA1-password based encrypte with a protocoll password</param>
        /// <param name="databaseIndentifier">MAC:address identifier. 6 different values!</param>
        /// <param name="unitSerialNumber">11 digit serial number arriving in binary AA AA 0C XX XX XX XX XX XX XX</param>
        /// <param name="unitMacAddress">6 digit unit mac address</param>
        /// <param name="overwriteFingerscans">indicates weather or not to overwrite the fingerscan data of the unit with that of the database</param>
        /// <param name="programmingData">lock settings</param>
        /// <param name="lockToProgram">given lock</param>
        /// <param name="transmitResult">IHardwareTransmissionAsyncResult to inform waiting process about actual progress</param>
        /// <param name="version">The version of the light or system </param>
        /// <returns>true if Data was transmitted successfully, false if not</returns>
        public bool ProgramLock(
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
            AppVersion version)
        {
            try
            {
                // Exactly one dongle must be listed, otherwise Single throws before programming
                // begins.
                Adapter pluggedDongle = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Dongle);
                return Controller.ProgramLock(pluggedDongle, comPortNumber, adminCode, databaseIndentifier, unitSerialNumber, unitMacAddress, overwriteFingerscans, programmingData, lockToProgram, transmitResult, keypadStrings, version);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool CheckDataSet(byte comPortNumber,
             string adminCode,
             string databaseIndentifier,
             byte[] unitSerialNumber,
             byte[] unitMacAddress,
             bool overwriteFingerscans,
             ICommonProgrammingData programmingData,
             ILock lockToProgram,
             IHardwareVerificationAsyncResult verifyResult,
             IDictionary<string, string> keypadStrings,
             out string dataSetErrorMessage)
        {
            try
            {
                // Verification needs the same single dongle as programming; zero or several
                // dongles throw.
                Adapter pluggedDongle = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Dongle);
                return Controller.CheckDataSet(pluggedDongle, comPortNumber, adminCode, databaseIndentifier, unitSerialNumber, unitMacAddress, overwriteFingerscans, programmingData, lockToProgram, verifyResult, keypadStrings, out dataSetErrorMessage);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool ProgramLockDelta(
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
            AppVersion version)
        {
            try
            {
                // Delta programming uses the same single-dongle rule as full programming.
                Adapter pluggedDongle = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Dongle);
                return Controller.ProgramLockDelta(pluggedDongle, comPortNumber, adminCode, databaseIndentifier, unitSerialNumber, unitMacAddress, overwriteFingerscans, programmingData, lockToProgram, transmitResult, keypadStrings, version);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets the DataSetId of the lock
        /// </summary>
        public Guid? GetDataSetId(
            byte comPortNumber,
            string adminCode,
            string databaseIndentifier,
            byte[] lockSerialNumber,
            byte channelId)
        {
            try
            {
                // Like GetLockHistory, this requires exactly one dongle and exactly one network
                // adapter at once.
                Adapter pluggedDongle = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Dongle);
                Adapter pluggedNetWork = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Network);

                return Controller.GetDataSetId(pluggedDongle, pluggedNetWork, comPortNumber, adminCode, databaseIndentifier, lockSerialNumber, channelId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the serial number of the pressed key inside the scan window
        /// </summary>
        public bool LearnEKey(bool EkeyChanBlock, out byte[] serialNumber, out byte[] code)
        {
            // Outside a try block; a missing or duplicated dongle surfaces directly as
            // InvalidOperationException.
            Adapter pluggedDongle = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Dongle);
            return Controller.LearnEKey(pluggedDongle, EkeyChanBlock, out serialNumber, out code);
        }

        public bool LearnTransponder(bool blockEKeyChannel, out byte[] serialNumber, out byte[] code, out int transponderType)
        {
            // blockEKeyChannel is not forwarded; transponders are learned through the single
            // enrolment adapter only.
            Adapter pluggedEnrollunit = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Enrollment);
            return Controller.LearnTransponder(pluggedEnrollunit, out serialNumber, out code, out transponderType);
        }

        public bool AllocateRemote(byte[] lockSerialNumber, byte[] lockMacAddress, byte[] ekeySerialNumber, byte[] ekeyCode)
        {
            Adapter pluggedDongle = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Dongle);
            return Controller.AllocateRemote(pluggedDongle, lockSerialNumber, lockMacAddress, ekeySerialNumber, ekeyCode);
        }

        public bool SynchronizeEKey(byte[] serialNumber)
        {
            Adapter pluggedDongle = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Dongle);
            return Controller.SynchronizeEKey(pluggedDongle, serialNumber);
        }

        public bool IsUsbDonglePlugged()
        {
            // Returns false when there is no dongle, but still throws when two dongles are listed,
            // because SingleOrDefault rejects duplicates.
            return this.AvailableAdapters.SingleOrDefault(p => p.AdapterType == AdapterType.Dongle) == null ? false : true;
        }

        public AppVersion GetCurrentVersionFromUsb()
        {
            Adapter pluggedDongle = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Dongle);
            // The version comes from the cached adapter record, not from a fresh read of the
            // device.
            return pluggedDongle.Version;
        }

        public bool ProgrammGuestCards(byte comPortNumber, string adminCode, string databaseIndentifier, IGuestCard[] cards, byte guestAllocation, AppVersion version)
        {
            // No adapter is chosen here; the com port number alone selects the target.
            return Controller.ProgrammGuestCards( comPortNumber, adminCode, databaseIndentifier, cards, guestAllocation, version);
        }

        /// <summary>
        /// Opens the communication to the fingerprice enroll unit.
        /// </summary>
        public void StartFingerprintScanning()
        {
            // Scanning is started against the single enrolment adapter; ScanNextFinger and
            // CancelFingerprintScanning take no adapter, so they depend on the controller state
            // set by this call.
            Adapter pluggedEnrollunit = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Enrollment);
            Controller.StartFingerprintScanning(pluggedEnrollunit);
        }

        public FsScanResult ScanNextFinger()
        {
            // Must follow StartFingerprintScanning, because no adapter is passed here.
            return Controller.ScanNextFinger();
        }

        public void CancelFingerprintScanning()
        {
            Controller.CancelFingerprintScanning();
        }

        public bool CompareFingerprint(bool? isFsPremium, IList<byte> biocode)
        {
            // Comparison looks up the enrolment adapter again and does not depend on an open
            // scanning session.
            Adapter pluggedEnrollunit = this.AvailableAdapters.Single(p => p.AdapterType == AdapterType.Enrollment);
            return Controller.CompareFingerprint(pluggedEnrollunit, isFsPremium, biocode);
        }

        /// <summary>
        /// Gets the history file from an access control unit
        /// </summary>
        /// <param name="comPortNumber">numeber of suggested serial port</param>
        /// <param name="adminCode">simple SHA1-password based encrypte with a protocoll password</param>
        /// <param name="macAddressBytes">the mac address</param>
        /// <param name="startDate">start date</param>
        /// <param name="historyFolder">directory where the export will be placed at</param>
        public void ReadLockHistory(Adapter adapter, byte comPortNumber, string adminCode, byte[] macAddressBytes, DateTime startDate, string historyFolder, Action<bool, bool, string> progressCallback)
        {
            // The caller supplies the adapter, so no Single lookup runs and none of its exceptions
            // can be raised here.
            Controller.ReadLockHistory(adapter, comPortNumber, adminCode, macAddressBytes, startDate, historyFolder, progressCallback);
        }

        public void FileTransmission_UsbAdapter(Adapter adapter, byte comPortNumber, byte[] macAddressBytes, byte[] md5, string adminCode, byte[] bytes, Int32 length, string unitType, Action<bool, bool, Int32, string> progressPercentageCallback)
        {
            // length is passed separately from bytes; the controller decides how many bytes of the
            // array are sent.
            Controller.FileTransmission_UsbAdapter(adapter, comPortNumber, macAddressBytes, md5, adminCode, bytes, length, unitType, progressPercentageCallback);
        }

    }
}
