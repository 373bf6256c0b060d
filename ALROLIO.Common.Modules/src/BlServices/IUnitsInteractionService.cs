/*
 * Declares hardware interaction with lock units through an Adapter: listing adapters, searching
 * units, programming, verifying and exporting locks, reading history, and file transfer over USB
 * or Bluetooth. Many calls take an admin code and database identifier and report progress through
 * ProgressNotifyCallback, whose argument carries a ProgressNotifyStages value.
 */
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.HW.Data;
using ALROLIO.HW.Interfaces;

using System;
using System.Collections.Generic;

namespace ALROLIO.Common.Modules.BlServices
{
    public interface IUnitsInteractionService
    {
        IEnumerable<Adapter> GetAvailableAdapters();
        IEnumerable<Adapter> GetAvailbaleEnrollmentUnits();

        void ProgrammGuestCards(string adminCode, string databaseIdentifier, Adapter adapter, IList<VisitorsGroup> targetVisitorsGroups, ProgressNotifyCallback progressCallback = null);

        Tuple<byte, ALROLIOUnitType> GetChannelForUnit(string adminCode, string databaseIdentifier, Adapter adapter, string unitName, string serialNumberString, byte[] serialNumber, ProgressNotifyCallback progressCallback = null);

        /// <summary>
        /// result is passed by ref, so the method may replace the caller's list instead of only
        /// filling it; read the variable after the call.
        /// </summary>
        void SearchExecutiveUnits(string adminCode, string databaseIdentifier, Adapter adapter, ref IList<UnitSearchResultItem> result, ProgressNotifyCallback progressCallback = null);
        void SearchUnits(string adminCode, string databaseIdentifier, Adapter adapter, ALROLIOUnitType unitType, ref IList<UnitSearchResultItem> result, ProgressNotifyCallback progressCallback = null);

        /// <summary>
        /// results and files are out parameters, so the method assigns both; each LockExportResult
        /// records one item's success and message.
        /// </summary>
        void ExportLocks(string folderPath, ICommonProgrammingData commonProgrammingData, string adminCode, string databaseIdentifier, Adapter adapter, bool adminCodeChange, string oldAdminCode, string newAdminCode, bool overWriteFingerscans,
            ref IList<Common.ILockPrgItem> units, out List<LockExportResult> results, out ICollection<string> files, string historyFolder = null, DateTime? readoutHistoryFrom = null, RequestAdminCodeCallback adminCodeRequestCallback = null, ProgressNotifyCallback progressCallback = null);

        /// <summary>
        /// units is passed by ref, so the list the caller holds afterwards may be a different
        /// instance.
        /// </summary>
        void ProgramUnits(ICommonProgrammingData commonProgrammingData, string adminCode, string databaseIdentifier, Adapter adapter, bool overWriteFingerscans, ref IList<Common.ILockPrgItem> units, string historyFolder = null, DateTime? readoutHistoryFrom = null, RequestAdminCodeCallback adminCodeRequestCallback = null, ProgressNotifyCallback progressCallback = null);

        void VerifyUnits(ICommonProgrammingData commonProgrammingData, string adminCode, string databaseIdentifier, Adapter adapter, bool overWriteFingerscans, ref IList<Common.ILockPrgItem> units, ProgressNotifyCallback progressCallback = null);

        void ReadoutHistory(string adminCode, string databaseIdentifier, Adapter adapter, bool overWriteFingerscans, string historyFolder, DateTime readFrom, ref IList<Common.ILockPrgItem> units, RequestAdminCodeCallback adminCodeRequestCallback = null, ProgressNotifyCallback progressCallback = null);

        /// <summary>
        /// Progress comes back through PercentageWithMessageCallback as a TransmissionStateArg, and
        /// originalLock is received as an IInteractionAsyncResult.
        /// </summary>
        void ProgramLockViaBluetooth(Adapter pluggedDongle, byte comPortNumber, byte[] macAddress, byte[] md5, string adminCode, byte[] file, int fileSize, string unitType, ALROLIO.Common.Modules.Common.IInteractionAsyncResult originalLock, PercentageWithMessageCallback callback);

        bool CancelCurrentOperation();

        void ChangeAdminCode(byte[] unitSerialNumber, string oldCode, string newCode);

        void RenameAdapter(Adapter adapter, string name);

        ALROLIOUnitType GetUnitType(byte[] serialNumber);

        /// <summary>
        /// Unlike the ProgressNotifyCallback members, progress here is reported through a plain
        /// Action of two bools and a string.
        /// </summary>
        void ReadLockHistory(Adapter adapter, byte comPortNumber, string adminCode, byte[] macAddressBytes, DateTime startDate, string historyFolder, Action<bool, bool, string> progressCallback);

        /// <summary>
        /// This callback adds an int between the two bools and the string, and length is passed
        /// separately from the byte array.
        /// </summary>
        void FileTransmission_UsbAdapter(Adapter adapter, byte comPortNumber, byte[] macAddressBytes, byte[] md5, string adminCode, byte[] bytes, int length, string unitType, Action<bool, bool, int, string> progressPercentageCallback);
    }

    /// <summary>
    /// Progress arguments carry a ProgressNotifyStages Stage plus object-typed UnitData and
    /// ChannelData.
    /// </summary>
    public delegate void ProgressNotifyCallback(UnitsInteractionProgressNotifyArg arg);
    public enum ProgressNotifyStages
    {
        Initialization,
        NextStep,
        GotoStep,
        NextUnit,
        Finalization
    }
    /// <returns>true if admin code should be sent to lock; false - otherwise</returns>
    public delegate bool RequestAdminCodeCallback(ALROLIO.Common.Modules.Common.ILockPrgItem item);
}
