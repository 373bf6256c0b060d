/*
 * Drives lock hardware through HardwareEntry for the business layer: finding adapters and units,
 * verifying and programming locks in full or delta mode, reading out history, exporting lock data
 * to files and programming guest cards. Each long public operation registers its own manual-reset
 * completion handle on entry and sets it on exit, reports progress through an optional callback,
 * and checks a shared cancel marker between units. CancelCurrentOperation raises that marker,
 * blocks until every registered handle is set, then clears it. Verification must run before
 * programming, because ProgramUnits only transmits units whose verification status is Passed. Most
 * per-unit failures are written onto the unit's status and message rather than thrown, so one bad
 * lock does not stop the batch.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using LumenWorks.Framework.IO.Csv;
using Microsoft.Practices.ObjectBuilder2;
using Unity;
using ALROLIO.BL.Common;
using ALROLIO.BL.Locks.Programming;
using ALROLIO.Common;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Exceptions;
using ALROLIO.HW;
using ALROLIO.HW.Data;
using ALROLIO.HW.Exceptions;
using ALROLIO.HW.Interfaces;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Localization.LocalizationFiles.Validation;
using ALROLIO.Versioning;

#endregion

namespace ALROLIO.BL.Locks
{
    /// <summary>
    /// Different operations may overlap, each with its own handle, but starting the same operation
    /// again while its handle is still registered throws InvalidOperationException.
    /// </summary>
    internal class UnitsInteractionService: IUnitsInteractionService, IDisposable
    {
        /// <summary>
        /// Unity injects these as properties after construction, so the constructor cannot use
        /// them. Every operation reaches the hardware only through HardwareEntry.
        /// </summary>
        [Dependency]
        public IHardwareEntry HardwareEntry { get; set; }

        [Dependency]
        public ISettingsService SettingsService { get; set; }

        /// <summary>
        /// Database context, read here for the guest timer and its intervals when building the
        /// guest timer mask.
        /// </summary>
        [Dependency]
        public AlrolioContext Context { get; set; }

        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }

        /// <summary>
        /// Supplies the lock data and common data for a lock when ProgramLockCore takes the delta
        /// path.
        /// </summary>
        [Dependency]
        public IDeltaProgrammingService DeltaProgrammingService { get; set; }

        /// <summary>
        /// Each public long-running operation owns one of these six manual-reset handles. The
        /// handle is reset while the operation runs and set when it leaves. CancelCurrentOperation
        /// waits on these handles.
        /// </summary>
        private readonly EventWaitHandle _searchExecutiveUnitsCompletedSignal = new EventWaitHandle(false, EventResetMode.ManualReset); 
        private readonly EventWaitHandle _searchUnitsCompletedSignal = new EventWaitHandle(false, EventResetMode.ManualReset);
        private readonly EventWaitHandle _programLockCompletedSignal = new EventWaitHandle(false, EventResetMode.ManualReset);
        private readonly EventWaitHandle _readoutHistoryCompletedSignal = new EventWaitHandle(false, EventResetMode.ManualReset);
        private readonly EventWaitHandle _unitVerificationCompletedSignal = new EventWaitHandle(false, EventResetMode.ManualReset);
        private readonly EventWaitHandle _guestCardProgrammingCompletedSignal = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Handles of the operations currently running. Membership marks an operation as active.
        /// Access goes through a lock on the list itself.
        /// </summary>
        private readonly List<EventWaitHandle> _actualCompletedSignals = new List<EventWaitHandle>();

        /// <summary>
        /// Shared cancel flag. IsCancel reads it at loop points in every operation, and only
        /// CancelCurrentOperation sets and clears it.
        /// </summary>
        private readonly ThreadSafeMarker _cancelAllOperations = new ThreadSafeMarker();

        #region Constructors

        public UnitsInteractionService()
        {
            
        }
        #endregion

        #region Adapters

        /// <summary>
        /// Lazy iterator that yields exactly one adapter for the manually configured COM port. If
        /// that adapter was detected, it is yielded. Otherwise a placeholder Dongle entry is
        /// yielded, named as not available, so manual selection never gives an empty sequence.
        /// </summary>
        private IEnumerable<Adapter> GetPredefinedAdapters()
        {
            var adapter = HardwareEntry.AvailableAdapters.FirstOrDefault(a => a.ComPortNumber == SettingsService.AdapterComPortNumber);
            if (adapter != null)
                yield return adapter;
            else
                yield return new Adapter
                {
                    AdapterType = AdapterType.Dongle,
                    ComPortNumber = SettingsService.AdapterComPortNumber,
                    Name = string.Format("Manually selected adapter on port '{0}' (not available)", SettingsService.AdapterComPortNumber)
                };
        }

        public IEnumerable<Adapter> GetAvailableAdapters()
        {
            // Automatic selection returns every detected adapter except enrollment units. Manual
            // selection returns the single configured adapter.
            return SettingsService.AutomaticAdapterSelection
                ? HardwareEntry.AvailableAdapters.Where(a => a.AdapterType != AdapterType.Enrollment)
                : GetPredefinedAdapters();
        }

        public IEnumerable<Adapter> GetAvailbaleEnrollmentUnits()
        {
            // Returns only enrollment-type adapters. An empty detected array is returned as it is.
            return HardwareEntry.AvailableAdapters.Length == 0
                ? HardwareEntry.AvailableAdapters
                : HardwareEntry.AvailableAdapters.Where(a => a.AdapterType == AdapterType.Enrollment);
        }

        #endregion

        #region Operation progress

        /// <summary>
        /// Stage wrappers. unitData and channelData pass through untouched, so their meaning
        /// depends on the caller: a unit count at start, or a channel count or channel name on
        /// later steps.
        /// </summary>
        private void ProgressStart(ProgressNotifyCallback progressCallback, object unitData, object channelData)
        {
            ProgressNotifyStage(ProgressNotifyStages.Initialization, progressCallback, unitData, channelData);
        }

        private void ProgressNextStep(ProgressNotifyCallback progressCallback, ILockPrgItem unit, object channelData)
        {
            // Formats a unit as "Name [SerialNumber]". A null unit gives null unitData.
            var unitData = unit != null ? string.Format("{0} [{1}]", unit.Name, unit.SerialNumber) : null;
            ProgressNextStep(progressCallback, unitData, channelData);
        }

        private void ProgressNextStep(ProgressNotifyCallback progressCallback, object unitData, object channelData)
        {
            ProgressNotifyStage(ProgressNotifyStages.NextStep, progressCallback, unitData, channelData);
        }

        private void ProgressFinalize(ProgressNotifyCallback progressCallback, object unitData = null, object channelData = null)
        {
            ProgressNotifyStage(ProgressNotifyStages.Finalization, progressCallback, unitData, channelData);
        }

        private void ProgressGotoStep(ProgressNotifyCallback progressCallback, object unitData, object channelData)
        {
            ProgressNotifyStage(ProgressNotifyStages.GotoStep, progressCallback, unitData, channelData);
        }

        private void ProgressNextUnit(ProgressNotifyCallback progressCallback, int lockIndex, int relatedUnitIndex = -1)
        {
            // Packs the position as Tuple(lockIndex, relatedUnitIndex). The default -1 is used for
            // steps about the lock itself. The transmission hook set in ProgramUnitsInternal
            // passes a related-unit id instead.
            ProgressNotifyStage(ProgressNotifyStages.NextUnit, progressCallback, Tuple.Create(lockIndex, relatedUnitIndex), null);
        }

        private static void ProgressNotifyStage(ProgressNotifyStages stage, ProgressNotifyCallback progressCallback, object unitData,
            object channelData)
        {
            // A null callback turns every progress call into a no-op, which is why the callbacks
            // are optional throughout.
            if (progressCallback == null)
                return;
            progressCallback(new UnitsInteractionProgressNotifyArg
            {
                Stage = stage,
                UnitData = unitData,
                ChannelData = channelData
            });
        }

        #endregion
        
        #region Public

        /// <summary>
        /// Sends each visitors group to the enrollment adapter in its own call, in list order. A
        /// failed call throws BlException and stops the remaining groups, while a cancel returns
        /// quietly. In both cases the groups already sent stay programmed. The finally block then
        /// sets the completion handle and reports finalization.
        /// </summary>
        public void ProgrammGuestCards(string adminCode, string databaseIdentifier, Adapter adapter, IList<VisitorsGroup> targetVisitorsGroups,
                                            ProgressNotifyCallback progressCallback = null)
        {
            // Validation runs before the handle is activated, so bad arguments never register an
            // operation. Every group must have at least one lock.
            if (adapter == null)
                throw new ArgumentNullException("adapter");
            if (targetVisitorsGroups == null || targetVisitorsGroups.Count == 0)
                throw new ArgumentException("visitors group is empty");
            if (adapter.AdapterType != AdapterType.Enrollment)
                throw new InvalidOperationException("Wrong type of the adapter. Should be 'Enrollment'");
            if (targetVisitorsGroups.Any(g => g.Locks.Count == 0))
                throw new InvalidOperationException("There are no locks associated with guest card.");

            ActivateCompletedSignal(_guestCardProgrammingCompletedSignal);
            try
            {
                // Start reports the number of groups as unitData, and one step follows for each
                // group.
                ProgressStart(progressCallback, targetVisitorsGroups.Count, null);

                foreach (var g in targetVisitorsGroups)
                {
                    if (IsCancel())
                        return;

                    ProgressNextStep(progressCallback, g, null);

                    // GetGuestTimerAllocation runs its database queries again for every group.
                    if (!HardwareEntry.ProgrammGuestCards(adapter.ComPortNumber, adminCode, databaseIdentifier, new IGuestCard[] { g }, GetGuestTimerAllocation(), VersionStrategy.CurrentVersion))
                        throw new BlException(LocksViewStrings.GuestCardsProgrammingError);
                }
            }
            finally
            {
                DeactivateCompletedSignal(_guestCardProgrammingCompletedSignal);
                ProgressFinalize(progressCallback);
            }
        }

        /// <summary>
        /// Builds a one-byte mask of the user intervals that belong to the single guest timer. User
        /// intervals are ordered by Order, and at most BitHelper.BitsInByte of them are considered.
        /// Bit index i stands for the i-th of those intervals. Example: if the guest timer holds
        /// the first and third intervals, indices 0 and 2 are set and all others stay clear.
        /// SingleOrDefault throws if more than one timer is marked as the guest timer.
        /// </summary>
        private byte GetGuestTimerAllocation()
        {
            var timer = Context.Timers.SingleOrDefault(t => t.IsGuestTimer);
            if (timer == null)
                throw new InvalidOperationException("Guest timer does not exist.");

            var intervals = Context.Intervals
                .Where(i => i.IntervalType_DB == (byte)IntervalTimerType.User)
                .OrderBy(i => i.Order)
                .Take(BitHelper.BitsInByte).ToList();

            byte result = 0;

            for (int i = 0; i < intervals.Count; i++)
            {
                if (timer.Intervals.Contains(intervals[i]))
                    BitHelper.Set(ref result, i, true);
            }

            return result;
        }

        /// <summary>
        /// Finds the channel on which a unit answers, together with its type. For a dongle,
        /// channels are tried in order and the first hit wins. A network adapter needs a single
        /// lookup that returns an index. Returns null when nothing is found or a cancel stops the
        /// scan, and other adapter types throw NotSupportedException. No completion handle is
        /// registered, so CancelCurrentOperation does not wait for this method.
        /// </summary>
        public Tuple<byte, ALROLIOUnitType> GetChannelForUnit(string adminCode, string databaseIdentifier, Adapter adapter, 
            string unitName, string serialNumberString, byte[] serialNumber, ProgressNotifyCallback progressCallback = null)
        {
            try
            {
                if (adapter == null)
                    throw new ArgumentNullException("adapter is null");

                Tuple<byte, ALROLIOUnitType> result = null;

                if (adapter.AdapterType == AdapterType.Dongle)
                {
                    var availableChannels = HardwareEntry.Channels;
                    ProgressStart(progressCallback, null, availableChannels.Length);

                    foreach (var channel in availableChannels)
                    {
                        // Breaking out on a cancel leaves result null, and finalization is still
                        // reported below.
                        if (IsCancel())
                            break;

                        ProgressNextStep(progressCallback, null, channel.ChannelName);

                        // The hardware call fills this in only when the unit is found.
                        UnitType unitType = default(UnitType);
                        if (HardwareEntry.FindUnitDongle(adapter.ComPortNumber, adminCode, databaseIdentifier,
                            channel.ChannelId, serialNumber, ref unitType))
                        {
                            result = Tuple.Create(channel.ChannelId, unitType.ToALROLIOUnitType());
                            break;
                        }
                    }
                }
                else if (adapter.AdapterType == AdapterType.Network)
                {
                    ProgressStart(progressCallback, null, 1);

                    int index;
                    UnitType unitType;
                    // Convert.ToByte throws OverflowException if the returned index is outside 0
                    // to 255.
                    if (HardwareEntry.FindUnitNetworkAdapter(adapter.ComPortNumber, adminCode, null, serialNumber, out index, out unitType))
                        result = Tuple.Create(Convert.ToByte(index), unitType.ToALROLIOUnitType());
                }
                else
                {
                    throw new NotSupportedException();
                }

                ProgressFinalize(progressCallback);
                return result;
            }
            catch (AdminCodeIncorrectException)
            {
                // An incorrect admin code reported by the hardware layer is rethrown as
                // WrongAdminCodeException naming this unit.
                throw new WrongAdminCodeException(unitName, serialNumberString);
            }
        }

        /// <summary>
        /// Verifies each unit against the device and records Passed or Failed on the unit and
        /// all of its related units. Failures do not stop the loop. Only a cancel ends it early.
        /// </summary>
        public void VerifyUnits(ICommonProgrammingData commonProgrammingData, string adminCode, string databaseIdentifier, Adapter adapter, 
            bool overWriteFingerscans, ref IList<ILockPrgItem> units, ProgressNotifyCallback progressCallback = null)
        {
            ActivateCompletedSignal(_unitVerificationCompletedSignal);

            // Start reports units.Count. Each unit then gets a NextUnit step with its index and a
            // NextStep with its formatted name.
            ProgressStart(progressCallback, units.Count, null);

            try
            {
                foreach (var unitIndPair in units.Select((u, i) => new {Unit = u, Ind = i}))
                {
                    var item = unitIndPair.Unit;

                    if (IsCancel())
                        return;

                    ProgressNextUnit(progressCallback, unitIndPair.Ind);
                    ProgressNextStep(progressCallback, item, null);

                    // When no adapter was passed, the unit's adapter is looked up by its network
                    // adapter serial number. If none is found, the unit is marked Failed with a
                    // message showing that serial, and the loop moves on.
                    adapter = GetAdapterForUnit(item, adapter);

                    if (adapter == null)
                    {
                        var messageForUi = string.Format(LocksViewStrings.DataTransmission_AdapterIsNotAvailable,
                            SerialNumberFormatter.ToString(item.Lock.NetworkAdapterSN, "."));
                        SetVerificationSatus(item, LockItemVerificationStatus.Failed, messageForUi);
                        continue;
                    }
                    
                    // A unit's own admin code takes precedence over the batch code. Every per-unit
                    // hardware call makes this same choice.
                    var administratorCode = string.IsNullOrEmpty(item.AdministrationCode) ? adminCode : item.AdministrationCode;

                    string errorMessage = null;
                    // CheckDataSet checks the unit on the device against the data that would be
                    // programmed. On failure, its errorMessage becomes the verification message
                    // for the unit and all its related units.
                    if (!HardwareEntry.CheckDataSet(adapter.ComPortNumber, administratorCode, databaseIdentifier,
                        item.SerialNumber_n, item.MacAddress_n, overWriteFingerscans, commonProgrammingData, item.Lock, 
                        item, GetKeypadStrings(), ref errorMessage))
                    {
                        SetVerificationSatus(item, LockItemVerificationStatus.Failed, errorMessage);
                        continue;
                    }

                    SetVerificationSatus(item, LockItemVerificationStatus.Passed, LocksViewStrings.TransmissionProgressDialog_VerificationPassedMessage);
                }
            }
            finally
            {
                DeactivateCompletedSignal(_unitVerificationCompletedSignal);
                ProgressFinalize(progressCallback);
            }
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so result must be non-null. Progress
        /// is a single step. A cancel seen before that step returns with nothing added.
        /// </summary>
        public void SearchUnits(string adminCode, string databaseIdentifier, Adapter adapter, ALROLIOUnitType unitType, 
            ref IList<UnitSearchResultItem> result, ProgressNotifyCallback progressCallback = null)
        {
            if (adapter == null)
                throw new ArgumentNullException("adapter");

            ActivateCompletedSignal(_searchUnitsCompletedSignal);
            try
            {
                ProgressStart(progressCallback, null, 1);
                if (IsCancel())
                    return;
                ProgressNextStep(progressCallback, null, null);

                SearchUnits(adminCode, databaseIdentifier, adapter.ComPortNumber, new[] { unitType.ToUnit() })
                    .ForEach(result.Add);
            }
            finally
            {
                DeactivateCompletedSignal(_searchUnitsCompletedSignal);
                ProgressFinalize(progressCallback);
            }
        }

        /// <summary>
        /// The kinds of unit a lock itself is: door lock, relay and safe.
        /// </summary>
        private static readonly ALROLIOUnitType[] ExecutiveUnitTypes = { ALROLIOUnitType.STE, ALROLIOUnitType.AWE, ALROLIOUnitType.SafeUnit };

        /// <summary>
        /// Like SearchUnits, over every kind of unit a lock can be.
        /// </summary>
        public void SearchExecutiveUnits(string adminCode, string databaseIdentifier, Adapter adapter,
            ref IList<UnitSearchResultItem> result, ProgressNotifyCallback progressCallback = null)
        {
            if (adapter == null)
                throw new ArgumentNullException("adapter");

            ActivateCompletedSignal(_searchExecutiveUnitsCompletedSignal);
            try
            {
                ProgressStart(progressCallback, null, 1);
                if (IsCancel())
                    return;
                ProgressNextStep(progressCallback, null, null);

                // Searches STE, AWE and safe units in that order, so matches are appended grouped
                // by type.
                SearchUnits(adminCode, databaseIdentifier, adapter.ComPortNumber, ExecutiveUnitTypes.Select(t => t.ToUnit()))
                    .ForEach(result.Add);
            }
            finally
            {
                DeactivateCompletedSignal(_searchExecutiveUnitsCompletedSignal);
                ProgressFinalize(progressCallback);
            }
        }

        /// <summary>
        /// Makes one FindUnits call per type, all on the same COM port. Each found unit is wrapped
        /// in a UnitSearchResultItem, and results keep the order in which the types are given.
        /// </summary>
        private IList<UnitSearchResultItem> SearchUnits(string adminCode, string databaseIdentifier, byte comPortNumber, IEnumerable<UnitType> unitTypes)
        {
            var result = new List<UnitSearchResultItem>();
            foreach (var unitType in unitTypes)
            {
                HardwareEntry.FindUnits(adminCode, comPortNumber, unitType).ForEach(unit => result.Add(new UnitSearchResultItem(unit)));
            }
            return result;
        }

        public void ProgramUnits(ICommonProgrammingData commonProgrammingData, string adminCode, string databaseIdentifier, Adapter adapter, 
            bool overWriteFingerscans, ref IList<ILockPrgItem> units,
            string historyFolder = null, DateTime? readoutHistoryFrom = null, 
            RequestAdminCodeCallback adminCodeRequestCallback = null, ProgressNotifyCallback progressCallback = null)
        {
            // A history start date without a folder is rejected before the operation registers its
            // handle.
            if (readoutHistoryFrom != null && string.IsNullOrEmpty(historyFolder))
                throw new InvalidUnitInteractionParameters(ValidationStrings.InvalidUnitInteractionParameters_HistoryFolderIsNotSpecifiedError);

            ActivateCompletedSignal(_programLockCompletedSignal);
            try
            {
                // The finally block below sets the completion handle and reports finalization,
                // whether programming ends normally, by cancel or by exception.
                ProgramUnitsInternal(commonProgrammingData, adminCode, databaseIdentifier, adapter, overWriteFingerscans,
                    units, historyFolder, readoutHistoryFrom, adminCodeRequestCallback, progressCallback);
            }
            finally
            {
                DeactivateCompletedSignal(_programLockCompletedSignal);
                ProgressFinalize(progressCallback);
            }
        }

        private Adapter GetAdapterForUnit(ILockPrgItem item, Adapter defaultAdapter)
        {
            // An adapter passed in always wins. Only when it is null is an adapter chosen from
            // GetAvailableAdapters, by byte comparison of its serial number with the lock's
            // network adapter serial. Returns null if none matches.
            return defaultAdapter ?? 
                GetAvailableAdapters().FirstOrDefault(a => SerialNumberComparer.CompareBytes(a.SerialNumber, item.Lock.NetworkAdapterSN));
        }

        /// <summary>
        /// For each unit: skip it unless verification Passed, resolve the adapter, find the
        /// channel, then transmit. A BlException from these steps is recorded on the unit as Error,
        /// and the loop continues. A cancel ends the whole loop, whether seen by IsCancel or raised
        /// as TransmissionCancelledException. Other exception types propagate out to ProgramUnits.
        /// </summary>
        private void ProgramUnitsInternal(ICommonProgrammingData commonProgrammingData, string adminCode, string databaseIdentifier, Adapter adapter, 
            bool overWriteFingerscans, 
            IList<ILockPrgItem> units, string historyFolder, DateTime? readoutHistoryFrom, 
            RequestAdminCodeCallback adminCodeRequestCallback, ProgressNotifyCallback progressCallback)
        {
            var availableChannels = HardwareEntry.Channels;
            ProgressStart(progressCallback, units.Count, availableChannels.Length);

            foreach (var unitIndPair in units.Select((u, i) => new {Unit = u, Ind = i}))
            {
                var item = unitIndPair.Unit;

                if (IsCancel())
                    return;

                ProgressNextUnit(progressCallback, unitIndPair.Ind);
                ProgressNextStep(progressCallback, item, null);

                // Only units that passed VerifyUnits reach the hardware. Any other unit is marked
                // Skipped, and so are all its related units.
                if (item.VerificationStatus != LockItemVerificationStatus.Passed)
                {
                    SetTransmissionSatus(item, LockItemTransmissionStatus.Skipped, LocksViewStrings.TransmissionProgressDialog_UnitWasSkippedDueToVerErrorMessage);
                    continue;
                }

                adapter = GetAdapterForUnit(item, adapter);

                if (adapter == null)
                {
                    var messageForUi = string.Format(LocksViewStrings.DataTransmission_AdapterIsNotAvailable,
                        SerialNumberFormatter.ToString(item.Lock.NetworkAdapterSN, "."));
                    SetTransmissionSatus(item, LockItemTransmissionStatus.Error, messageForUi);
                    continue;
                }

                try
                {
                    var channel = FindChannelForUnit(adminCode, databaseIdentifier, adapter, item, availableChannels, progressCallback);

                    // FindChannelForUnit returns null on cancel, so this check must come before
                    // channel is used.
                    if (IsCancel())
                        return;

                    // These hooks let the hardware layer report each related unit as it starts and
                    // poll for cancellation during the transfer. The lambda captures this unit's
                    // index for progress.
                    item.RelatedUnitTransmissionStartedAction = new Action<int>(relatedUnitId => ProgressNextUnit(progressCallback, unitIndPair.Ind, relatedUnitId));
                    item.TransmissionCancelledFunc = () => IsCancel();

                    TransmitDataForUnit(commonProgrammingData, adminCode, databaseIdentifier, adapter, channel.ChannelId, overWriteFingerscans,
                        item, historyFolder, readoutHistoryFrom, adminCodeRequestCallback, progressCallback);
                }
                catch (TransmissionCancelledException)
                {
                    return;
                }
                catch (BlException e)
                {
                    SetTransmissionSatus(item, LockItemTransmissionStatus.Error, e.Message);
                }
            }
        }

        /// <summary>
        /// Optionally reads history first, then programs the lock. Both phases loop until the
        /// hardware call succeeds. An empty history result or a false from ProgramLock is treated
        /// as a rejected admin code. The loop repeats only while adminCodeRequestCallback returns
        /// true; otherwise WrongAdminCodeException is thrown. A user-limit error becomes a
        /// BlException, which the caller records on the unit. A hardware not-found error becomes
        /// UnitNotFoundException.
        /// </summary>
        private void TransmitDataForUnit(ICommonProgrammingData commonProgrammingData, string adminCode, string databaseIdentifier, Adapter adapter, 
            byte channelId, bool overwriteFingerscans, ILockPrgItem unit, string historyFolder = null, DateTime? readoutHistoryFrom = null, 
            RequestAdminCodeCallback adminCodeRequestCallback = null, ProgressNotifyCallback progressCallback = null)
        {
            try
            {
                if (readoutHistoryFrom != null)
                {
                    // The comparison uses the date only, so any time today is accepted.
                    if (readoutHistoryFrom.Value.Date > DateTime.Today)
                        throw new InvalidUnitInteractionParameters(ValidationStrings.InvalidUnitInteractionParameters_HistoryStartDateIsGreatherThanCurrenrError);

                    if (string.IsNullOrEmpty(historyFolder))
                        throw new InvalidUnitInteractionParameters(ValidationStrings.InvalidUnitInteractionParameters_HistoryFolderIsNotSpecifiedError);

                    bool rhCompleted = false;
                    while (!rhCompleted)
                    {
                        // Recomputed on every pass, because the admin code callback may change the
                        // unit's own code before a retry.
                        var administratorCode = string.IsNullOrEmpty(unit.AdministrationCode) ? adminCode : unit.AdministrationCode;
                        var historyResult = HardwareEntry.GetLockHistory(adapter.ComPortNumber, administratorCode, databaseIdentifier,
                            unit.SerialNumber_n, channelId, readoutHistoryFrom.Value, 
                            historyFolder, overwriteFingerscans, null);
                        if (string.IsNullOrEmpty(historyResult))
                        {
                            if (adminCodeRequestCallback == null || !adminCodeRequestCallback(unit))
                                throw new WrongAdminCodeException(unit.Name, unit.SerialNumber);
                        }
                        else
                            rhCompleted = true;
                    }
                }

                // If the unit is already marked Error, programming is not attempted.
                if (unit.DataTransmissionStatus == LockItemTransmissionStatus.Error)
                    return;

                bool completed = false;
                while (!completed)
                {
                    // Each attempt calls ProgramLock, which repeats the delta decision and
                    // generates a new data set id.
                    if (ProgramLock(commonProgrammingData, adminCode, databaseIdentifier, adapter, channelId, overwriteFingerscans, unit))
                    {
                        SetTransmissionSatus(unit, LockItemTransmissionStatus.Ok, LocksViewStrings.TransmissionProgressDialog_DataTransmissionCompletedMessage);
                        completed = true;
                    }
                    else
                    {
                        if (adminCodeRequestCallback == null || !adminCodeRequestCallback(unit))
                            throw new WrongAdminCodeException(unit.Name, unit.SerialNumber);
                    }
                }
            }
            catch (LockUserNumberExceededException e)
            {
                throw new BlException(string.Format(LocksViewStrings.ErrLockUserLimitExceeded, e.UserLimit, e.UserCount));
            }
            catch (AlrolioHardwareUnitNotFoundException e)
            {
                throw new UnitNotFoundException(unit.Name, unit.SerialNumber, e);
            }
        }

        /// <summary>
        /// Writes each unit's data to files in folderPath instead of transmitting it. Every unit
        /// gets one LockExportResult and a transmission status. Any exception from one unit is
        /// caught and recorded as a failure, so the remaining units continue. File names are
        /// collected only from successful units. No completion handle is registered, and
        /// cancellation is not checked here.
        /// </summary>
        public void ExportLocks(string folderPath, ICommonProgrammingData commonProgrammingData, string adminCode, string databaseIdentifier, 
            Adapter adapter, bool adminCodeChange, string oldAdminCode, string newAdminCode, bool overWriteFingerscans, ref IList<ILockPrgItem> units, 
            out List<LockExportResult> results, out ICollection<string> files, 
            string historyFolder = null, DateTime? readoutHistoryFrom = null,
            RequestAdminCodeCallback adminCodeRequestCallback = null, ProgressNotifyCallback progressCallback = null)
        {
            results = new List<LockExportResult>();
            files = new Collection<string>();

            foreach (var unit in units)
            {
                try
                {
                    string error;
                    ICollection<string> unitFiles;
                    bool isSuccess = ExportLock(folderPath, commonProgrammingData, adminCode, databaseIdentifier, overWriteFingerscans, adminCodeChange, oldAdminCode, newAdminCode, unit, out unitFiles, out error);

                    results.Add(new LockExportResult
                    {
                        Item = unit,
                        IsSuccess = isSuccess,
                        Name = unit.Name,
                        SerialNumber = unit.SerialNumber,
                        ResultMessage = isSuccess ? ExportLockDatabaseDialogViewModelStrings.SuccessfullyExported : error
                    });

                    if (isSuccess)
                    {
                        foreach (var f in unitFiles)
                        {
                            files.Add(f);
                        }
                        SetTransmissionSatus(unit, LockItemTransmissionStatus.Ok, ExportLockDatabaseDialogViewModelStrings.SuccessfullyExported);
                    }
                    else
                    {
                        SetTransmissionSatus(unit, LockItemTransmissionStatus.Error, ExportLockDatabaseDialogViewModelStrings.ExportFailed);
                    }
                }
                catch (Exception e)
                {
                    results.Add(new LockExportResult
                    {
                        Item = unit,
                        IsSuccess = false,
                        Name = unit.Name,
                        SerialNumber = unit.SerialNumber,
                        ResultMessage = e.Message
                    });
                    SetTransmissionSatus(unit, LockItemTransmissionStatus.Error, ExportLockDatabaseDialogViewModelStrings.ExportFailed);
                }
            }
        }

        private bool ExportLock(string folderPath, ICommonProgrammingData commonProgrammingData, string adminCode, string databaseIdentifier, bool overwriteFingerscans, bool adminCodeChange, string oldAdminCode, string newAdminCode, ILockPrgItem unit, out ICollection<string> fileNames, out string error)
        {
            // ExportLocks catches this exception and records it as a failed result carrying this
            // message.
            if (string.IsNullOrEmpty(unit.Lock.AesCode))
            {
                throw new Exception(ExportLockDatabaseDialogViewModelStrings.NoAesCodeExceptionMessage);
            }

            var administratorCode = string.IsNullOrEmpty(unit.AdministrationCode) ? adminCode : unit.AdministrationCode;

            // With no device to query, the choice between delta and full depends only on
            // ForceFullProgramming. ProgramLock also checks the device.
            bool isDelta = !unit.ForceFullProgramming;

            // The same collection is handed to both export calls and returned as fileNames, so any
            // file names they add reach the caller.
            var fns = new Collection<string>();
            fileNames = fns;

            var result = ProgramLockCore(
                unit, isDelta, 
                lockProgData =>
                {
                    string coreError;
                    var res = HardwareEntry.ExportLock(folderPath, adminCode, databaseIdentifier, unit.SerialNumber_n,
                        overwriteFingerscans, commonProgrammingData, lockProgData, unit, GetKeypadStrings(),
                        VersionStrategy.CurrentVersion, adminCodeChange, oldAdminCode, newAdminCode, fns, SettingsService.UseReadHistoryPassword, SettingsService.UseDisplayHistoryPassword, SettingsService.DisplayHistoryPassword, out coreError);
                    return Tuple.Create(res, coreError);
                },
                (commProgData, lockProgData) =>
                {
                    string coreError;
                    var res = HardwareEntry.ExportLockDelta(folderPath, administratorCode, databaseIdentifier,
                        unit.SerialNumber_n, overwriteFingerscans, commProgData, lockProgData,
                        unit, GetKeypadStrings(), VersionStrategy.CurrentVersion, adminCodeChange, oldAdminCode, newAdminCode, fns,
                        SettingsService.UseReadHistoryPassword, SettingsService.UseDisplayHistoryPassword, SettingsService.DisplayHistoryPassword, out coreError);
                    return Tuple.Create(res, coreError);
                });

            // Item1 is the success flag. Item2 is the hardware error text, which ExportLocks shows
            // as the failure message.
            error = result.Item2;
            return result.Item1;
        }

        /// <summary>
        /// Chooses delta or full programming from the device state, then runs the matching
        /// HardwareEntry call through ProgramLockCore. The error text is always empty here, and
        /// only the success flag is returned. TransmitDataForUnit treats false as a rejected admin
        /// code.
        /// </summary>
        private bool ProgramLock(ICommonProgrammingData commonProgrammingData, string adminCode, string databaseIdentifier, Adapter adapter, byte channelId, bool overwriteFingerscans, ILockPrgItem unit)
        {
            var administratorCode = string.IsNullOrEmpty(unit.AdministrationCode) ? adminCode : unit.AdministrationCode;

            bool isDelta = IsExecuteDeltaProgramming(unit, administratorCode, databaseIdentifier, adapter, channelId);

            var result = ProgramLockCore(
                unit, isDelta,
                lockProgData =>
                    Tuple.Create(
                        HardwareEntry.ProgramLock(adapter.ComPortNumber, administratorCode, databaseIdentifier,
                            unit.SerialNumber_n,
                            unit.MacAddress_n, overwriteFingerscans, commonProgrammingData, lockProgData, unit,
                            GetKeypadStrings(), VersionStrategy.CurrentVersion), string.Empty),
                (commProgData, lockProgData) =>
                    Tuple.Create(
                        HardwareEntry.ProgramLockDelta(adapter.ComPortNumber, administratorCode, databaseIdentifier,
                            unit.SerialNumber_n, unit.MacAddress_n,
                            overwriteFingerscans, commProgData, lockProgData, unit, GetKeypadStrings(),
                            VersionStrategy.CurrentVersion), string.Empty));

            return result.Item1;
        }

        /// <summary>
        /// Shared by programming and export. It builds the data to send, tags it with a fresh data
        /// set id, runs the delta or the full action, and on success records the new state on the
        /// unit. progAction gets a LockProgData built from the lock, and progDeltaAction gets data
        /// from DeltaProgrammingService. On failure nothing is recorded and the generated id is
        /// dropped.
        /// </summary>
        private Tuple<bool, string> ProgramLockCore(ILockPrgItem unit, bool isDelta, Func<ILock, Tuple<bool, string>> progAction, Func<ICommonProgrammingData, ILockDelta, Tuple<bool, string>> progDeltaAction)
        {
            var newDataSetId = Guid.NewGuid();

            // The unit is told the chosen mode before either action runs.
            unit.SetIsDeltaProgrammingMode(isDelta);

            Tuple<bool, string> result;

            if (isDelta)
            {
                var lockProgData = DeltaProgrammingService.GetLockProgData(unit.Lock);
                var commonProgData = DeltaProgrammingService.GetDeltaCommonProgrammingData(unit.Lock);

                // Overwriting DataSetId means the id sent to the device is the same id later
                // stored as NewDataSetId on success.
                lockProgData.DataSetId = newDataSetId;

                result = progDeltaAction(commonProgData, lockProgData);
            }
            else
            {
                var lockProgData = new LockProgData(unit.Lock);
                lockProgData.DataSetId = newDataSetId;

                result = progAction(lockProgData);
            }

            if (result.Item1)
            {
                // A delta success advances the counter by one, and full programming restarts it at
                // 0. Example: a counter of 4 becomes 5 after delta. The byte cast wraps, so 255
                // would give 0. IsExecuteDeltaProgramming checks
                // IsNextDeltaProgrammingCounterAvailable before delta is chosen for transmission.
                unit.NewDeltaProgrammingCounter = isDelta ? (byte)(unit.Lock.DeltaProgrammingCounter + 1) : (byte)0;
                unit.NewDataSetId = newDataSetId;
                // The time point comes from SettingsService, and SaveChanges persists it right
                // away for each successful unit.
                unit.NewProgrammingTimePoint = SettingsService.GetNextTimePoint();
                SettingsService.SaveChanges();
            }

            return result;
        }

        /// <summary>
        /// Delta is chosen only if the version allows it, the unit is not forced to full, the
        /// lock's counter can advance, and the device's data set id, when it reports one, matches
        /// the id on record. Example: the device reports an id that differs from
        /// unit.Lock.DataSetId, so full programming is used. The device reports null, so delta is
        /// used. The earlier checks return before any hardware call is made.
        /// </summary>
        private bool IsExecuteDeltaProgramming(ILockPrgItem unit, string adminCode, string databaseIdentifier, Adapter adapter, byte channelId)
        {
            if (!VersionStrategy.IsDeltaProgrammingAvailable)
                return false;

            if (unit.ForceFullProgramming)
                return false;

            if (!unit.Lock.IsNextDeltaProgrammingCounterAvailable)
                return false;

            var deviceDataSetId = HardwareEntry.GetDataSetId(adapter.ComPortNumber, adminCode, databaseIdentifier, unit.SerialNumber_n, channelId);

            if (deviceDataSetId != null)
            {
                var computerDataSetId = unit.Lock.DataSetId;

                if (computerDataSetId != deviceDataSetId)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// For a dongle, the lock's stored channel is tried first, then every channel in order. A
        /// network adapter uses channel 0 without a lookup. Throws UnitNotFoundException when no
        /// channel answers and NotSupportedException for other adapter types. Returns null only
        /// when a cancel interrupts the scan. Progress jumps to step 0 first and to the channel
        /// count at the end.
        /// </summary>
        private Channel FindChannelForUnit(string adminCode, string databaseIdentifier, Adapter adapter, ILockPrgItem unit, IList<Channel> availableChannels, ProgressNotifyCallback progressCallback = null)
        {
            try
            {
                ProgressGotoStep(progressCallback, null, 0);

                Channel result = null;
                if (adapter.AdapterType == AdapterType.Dongle)
                {
                    if (unit.Lock.IsDefaultChannelDefined())
                    {
                        UnitType unitType = default(UnitType);
                        if (HardwareEntry.FindUnitDongle(adapter.ComPortNumber, adminCode, databaseIdentifier,
                            unit.Lock.ChannelId.Value, unit.SerialNumber_n, ref unitType))
                        {
                            // If the stored channel answers but is missing from availableChannels,
                            // result stays null and the full scan below runs.
                            result = availableChannels.FirstOrDefault(c => c.ChannelId == unit.Lock.ChannelId.Value);
                        }
                    }

                    if (result == null)
                    {
                        foreach (var channel in availableChannels)
                        {
                            if (IsCancel())
                                return null;

                            ProgressNextStep(progressCallback, null, channel.ChannelName);

                            UnitType unitType = default(UnitType);
                            if (HardwareEntry.FindUnitDongle(adapter.ComPortNumber, adminCode, databaseIdentifier,
                                channel.ChannelId, unit.SerialNumber_n, ref unitType))
                            {
                                result = channel;
                                break;
                            }
                        }
                    }
                }
                else if (adapter.AdapterType == AdapterType.Network)
                {
                    result = new Channel { ChannelId = 0 };
                }
                else
                {
                    throw new NotSupportedException();
                }

                // Reported even when no channel was found, before the not-found exception is
                // thrown.
                ProgressGotoStep(progressCallback, null, availableChannels.Count);

                if (result == null)
                    throw new UnitNotFoundException(unit.Name, unit.SerialNumber);

                return result;
            }
            catch (AdminCodeIncorrectException e)
            {
                // Wrapped so the caller sees which unit rejected the admin code.
                throw new WrongAdminCodeException(unit.Name, unit.SerialNumber, e);
            }
        }

        public byte FileTransmission_UsbAdapter(Adapter pluggedDongle, byte comPortNumber, byte[] MacID, byte[] md5, string adminCode,
            byte[] file, int fileSize, string unitType, IHardwareTransmissionAsyncResult transmitResult, PercentageWithMessageCallback callback)
        {

            foreach (var counter in Enumerable.Range(1, 100))
            {
                Thread.Sleep(100);

                callback(new TransmissionStateArg
                {
                    Percentage = counter,
                    Message = string.Format("it's about {0}", counter)
                });
            }

            return 0;
        }

        public void ReadoutHistory(string adminCode, string databaseIdentifier, Adapter adapter, bool overWriteFingerscans, string historyFolder, DateTime readFrom, 
            ref IList<ILockPrgItem> units, RequestAdminCodeCallback adminCodeRequestCallback = null, ProgressNotifyCallback progressCallback = null)
        {
            // Both checks run before the handle is registered. A folder is required, and the start
            // date may not be later than today, compared by date.
            if (string.IsNullOrEmpty(historyFolder))
                throw new InvalidUnitInteractionParameters(ValidationStrings.InvalidUnitInteractionParameters_HistoryFolderIsNotSpecifiedError);

            if (readFrom.Date > DateTime.Now.Date)
                throw new InvalidUnitInteractionParameters(ValidationStrings.InvalidUnitInteractionParameters_HistoryStartDateIsGreatherThanCurrenrError);

            ActivateCompletedSignal(_readoutHistoryCompletedSignal);
            try
            {
                // The finally block below always signals completion and reports finalization,
                // however the readout ends.
                ReadoutHistoryInternal(adminCode, databaseIdentifier, adapter, overWriteFingerscans, historyFolder, readFrom, units, adminCodeRequestCallback, progressCallback);
            }
            finally
            {
                DeactivateCompletedSignal(_readoutHistoryCompletedSignal);
                ProgressFinalize(progressCallback);
            }
        }
        public void ProgramLockViaBluetooth(Adapter pluggedDongle, byte comPortNumber, byte[] macAddress, byte[] md5, string adminCode,
            byte[] file, int fileSize, string unitType, IInteractionAsyncResult originalLock, PercentageWithMessageCallback callback)
        {
            if (callback != null)
            {
                foreach (var counter in Enumerable.Range(1, 100))
                {
                    Thread.Sleep(100);
                    originalLock.TransmitDataPortion(new HardwareTransmitAsyncResultDataPortion { BatteryStatus = counter });
                    callback(new TransmissionStateArg
                    {
                        Message = counter.ToString(CultureInfo.InvariantCulture),
                        Percentage = counter
                    });
                }
            }
        }

        /// <summary>
        /// Follows the same per-unit pattern as ProgramUnitsInternal but has no verification gate:
        /// resolve the adapter, find the channel, read history. A BlException marks the unit Error
        /// and the loop continues. A cancel ends the loop.
        /// </summary>
        private void ReadoutHistoryInternal(string adminCode, string databaseIdentifier, Adapter adapter, bool overWriteFingerscans, string historyFolder, DateTime readFrom,
            IList<ILockPrgItem> units,
            RequestAdminCodeCallback adminCodeRequestCallback, ProgressNotifyCallback progressCallback)
        {
            var availableChannels = HardwareEntry.Channels;
            ProgressStart(progressCallback, units.Count, availableChannels.Length);

            foreach (var unitIndPair in units.Select((u, i) => new {Unit = u, Ind = i}))
            {
                if (IsCancel())
                    return;

                var item = unitIndPair.Unit;

                ProgressNextUnit(progressCallback, unitIndPair.Ind);
                ProgressNextStep(progressCallback, item, null);

                adapter = GetAdapterForUnit(item, adapter);

                if (adapter == null)
                {
                    var messageForUi = string.Format(LocksViewStrings.DataTransmission_AdapterIsNotAvailable,
                        SerialNumberFormatter.ToString(item.Lock.NetworkAdapterSN, "."));
                    SetTransmissionSatus(item, LockItemTransmissionStatus.Error, messageForUi);
                    continue;
                }

                try
                {
                    var channel = FindChannelForUnit(adminCode, databaseIdentifier, adapter, item, availableChannels, progressCallback);

                    if (IsCancel())
                        return;

                    ReadoutHistoryForUnit(adminCode, databaseIdentifier, adapter, channel.ChannelId, item, overWriteFingerscans, historyFolder, readFrom, adminCodeRequestCallback, progressCallback);
                }
                catch (BlException e)
                {
                    SetTransmissionSatus(item, LockItemTransmissionStatus.Error, e.Message);
                }
            }
        }

        /// <summary>
        /// Retries while the admin code callback returns true. An empty result from GetLockHistory
        /// counts as a rejected admin code. Success marks the unit Ok. Cancel is checked before
        /// each attempt and returns without changing the status.
        /// </summary>
        private void ReadoutHistoryForUnit(string adminCode, string databaseIdentifier, Adapter adapter, byte channelId, ILockPrgItem unit, bool overWriteFingerscans, string historyFolder,
            DateTime readFrom,  RequestAdminCodeCallback adminCodeRequestCallback, ProgressNotifyCallback progressCallback)
        {
            bool completed = false;
            try
            {
                while (!completed)
                {
                    if (IsCancel())
                        return;

                    var administratorCode = string.IsNullOrEmpty(unit.AdministrationCode) ? adminCode : unit.AdministrationCode;

                    if (string.IsNullOrEmpty(HardwareEntry.GetLockHistory(adapter.ComPortNumber, administratorCode, databaseIdentifier,
                                unit.SerialNumber_n, channelId, readFrom, historyFolder, overWriteFingerscans, unit)))
                    {
                        if (adminCodeRequestCallback == null || !adminCodeRequestCallback(unit))
                            throw new WrongAdminCodeException(unit.Name, unit.SerialNumber);
                    }
                    else
                    {
                        SetTransmissionSatus(unit, LockItemTransmissionStatus.Ok,
                            LocksViewStrings.TransmissionProgressDialog_DataTransmissionCompletedMessage);
                        completed = true;
                    }
                }
            }
            catch (AlrolioHardwareUnitNotFoundException e)
            {
                throw new UnitNotFoundException(unit.Name, unit.SerialNumber, e);
            }
        }

        /// <summary>
        /// Writes the same status and message to the unit and to each of its related units by
        /// index.
        /// </summary>
        private void SetVerificationSatus(ILockPrgItem unit, LockItemVerificationStatus status, string message)
        {
            unit.SetVerificationStatus(status);
            unit.SetVerificationMessage(message);

            for (int i = 0; i < unit.RelatedUnits.Count; i++)
            {
                unit.SetVerificationUnitStatus(i, status);
                unit.SetVerificationUnitMessage(i, message);
            }
        }

        /// <summary>
        /// Any status other than Ok marks every related unit as Skipped. On success the
        /// related units keep whatever status the hardware layer set.
        /// </summary>
        private void SetTransmissionSatus(ILockPrgItem unit, LockItemTransmissionStatus status, string message)
        {
            unit.SetTramsmissionStatus(status);
            unit.SetTramsmissionMessage(message);
            if (status != LockItemTransmissionStatus.Ok)
            {
                for (int i = 0; i < unit.RelatedUnits.Count; i++)
                {
                    unit.SetTramsmissionUnitStatus(i, LockItemTransmissionStatus.Skipped);
                }
            }
        }

        #endregion

        /// <summary>
        /// Passes the configured COM port only when manual adapter selection is active; otherwise
        /// null is passed. A false result is reported as a wrong old code. Hardware exceptions go
        /// through ExceptionHelper.HandleBlRethrow with a unit type message.
        /// </summary>
        public void ChangeAdminCode(byte[] unitSerialNumber, string oldCode, string newCode)
        {
            if (unitSerialNumber == null)
                throw new ArgumentNullException("unitSerialNumber");

            try
            {
                var comPort = !SettingsService.AutomaticAdapterSelection ? SettingsService.AdapterComPortNumber : (byte?)null;

                if (!HardwareEntry.ChangeAdminCode(comPort, unitSerialNumber, oldCode, newCode))
                    throw new BlException(LocksViewStrings.ChangeLockAdminCode_OldCodeError);
            }
            catch (AlrolioHardwareException e)
            {
                ExceptionHelper.HandleBlRethrow(e, LocksViewStrings.ChangeLockAdminCode_UnitTypeError);
            }
        }

        /// <summary>
        /// Only network adapters can be renamed. For any other type res stays false and BlException
        /// is thrown. The local Name changes only after the device call succeeds.
        /// </summary>
        public void RenameAdapter(Adapter adapter, string name)
        {
            bool res = false;
            if (adapter == null)
                throw new ArgumentNullException("adapter");

            if (adapter.AdapterType == AdapterType.Network)
                res = HardwareEntry.RenameAdapter(adapter.ComPortNumber, name);

            if (!res)
                throw new BlException(SettingsViewStrings.RenameAdapterError);
            
            adapter.Name = name;
        }

        public ALROLIOUnitType GetUnitType(byte[] serialNumber)
        {
            if (serialNumber == null)
                throw new ArgumentNullException("serialNumber");

            return HardwareEntry.GetUnitType(serialNumber).ToALROLIOUnitType();
        }

        /// <summary>
        /// Direct pass-through to HardwareEntry. No completion handle, progress stage or cancel
        /// check applies here.
        /// </summary>
        public void ReadLockHistory(Adapter adapter, byte comPortNumber, string adminCode, byte[] macAddressBytes, DateTime startDate, string historyFolder, Action<bool, bool, string> progressCallback)
        {
            HardwareEntry.ReadLockHistory(adapter, comPortNumber, adminCode, macAddressBytes, startDate, historyFolder, progressCallback);
        }

        public void FileTransmission_UsbAdapter(Adapter adapter, byte comPortNumber, byte[] macAddressBytes, byte[] md5, string adminCode, byte[] bytes, int length, string unitType, Action<bool, bool, int, string> progressPercentageCallback)
        {
            HardwareEntry.FileTransmission_UsbAdapter(adapter, comPortNumber, macAddressBytes, md5, adminCode, bytes, length, unitType, progressPercentageCallback);
        }

        /// <summary>
        /// Registers an operation. It is refused while a cancel is in progress or when this handle
        /// is already registered. Reset makes the handle unsignaled, so a cancel waiting on it
        /// blocks until DeactivateCompletedSignal runs.
        /// </summary>
        private void ActivateCompletedSignal(EventWaitHandle signal)
        {
            if (IsCancel())
                throw new InvalidOperationException("Cannot activate a signal because 'Cancel' operation is in process");
            lock (_actualCompletedSignals)
            {
                if (_actualCompletedSignals.FirstOrDefault(s => s.Equals(signal)) != null)
                    throw new InvalidOperationException("Signal already activated");

                _actualCompletedSignals.Add(signal);
                signal.Reset();
            }
        }

        /// <summary>
        /// Removing the handle and then setting it releases a waiting cancel. A handle that is not
        /// registered is ignored, so a second call has no effect.
        /// </summary>
        private void DeactivateCompletedSignal(EventWaitHandle signal)
        {
            lock (_actualCompletedSignals)
            {
                if (_actualCompletedSignals.FirstOrDefault(s => s.Equals(signal)) != null)
                {
                    _actualCompletedSignals.Remove(signal);
                    signal.Set();
                }
            }
        }

        private bool IsCancel()
        {
            return _cancelAllOperations.IsSet();
        }

        /// <summary>
        /// Raises the cancel marker, then blocks until every registered operation has reached its
        /// finally block and set its handle. Operations notice the marker only at their IsCancel
        /// checks or through TransmissionCancelledFunc, so the wait lasts at least until the
        /// current hardware call returns. While the marker is up, new operations cannot start. The
        /// finally block clears it in every case. Calling this during another cancel throws.
        /// </summary>
        public bool CancelCurrentOperation()
        {
            if (IsCancel())
                throw new InvalidOperationException("The operation was already cancelled");

            try
            {
                _cancelAllOperations.Set();

                if (_actualCompletedSignals.Count > 0)
                {
                    // WaitAll takes an array, so a snapshot of the list is passed. With no active
                    // operation, the method returns true without waiting.
                    var operationsArray = _actualCompletedSignals.ToArray();
                    return WaitHandle.WaitAll(operationsArray);
                }

                return true;
            }
            finally
            {
                _cancelAllOperations.Reset();
            }
        }

        private IDictionary<string, string> GetKeypadStrings()
        {
            // Looked up on every call from the keypad culture in settings, so a culture change
            // applies to the next hardware call.
            return LangsManager.GetKeypadStrings(SettingsService.KeypadCulture);
        }

        #region IDisposable interface
        /// <summary>
        /// Disposes the six completion handles. An operation still running would call Set on a
        /// disposed handle in its finally block, which throws ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            _searchExecutiveUnitsCompletedSignal.Dispose();
            _searchUnitsCompletedSignal.Dispose();
            _programLockCompletedSignal.Dispose();
            _readoutHistoryCompletedSignal.Dispose();
            _unitVerificationCompletedSignal.Dispose();
            _guestCardProgrammingCompletedSignal.Dispose();
        }
        #endregion 
    }
}
