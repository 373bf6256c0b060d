/*
 * Wraps a `Lock` entity as a programming item: name, serial number and MAC come straight from the
 * lock. Transmission, verification and delta-mode progress reported by hardware callbacks is
 * written either to this item or to one of its related units. Every such update goes through
 * `ExecuteContextAction`. That method runs the update inline on the creating thread's
 * `SynchronizationContext`, or posts it there when called from elsewhere. New programming data is
 * staged in the `New*` properties and reaches the lock only through `ApplyNewProgrammingData`.
 * Cancellation is polled through `TransmissionCancelledFunc`.
 */
using System;
using System.Threading;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.HW;
using ALROLIO.HW.Exceptions;

namespace ALROLIO.BL.Locks.Programming
{
    public class LockPrgItem : PrgItemBase, ILockPrgItem
    {
        /// <summary>
        /// Captured from the constructing thread, so the item is expected to be created on the
        /// thread that owns the bound UI state; off-thread updates are posted to this context.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public LockPrgItem(Lock lck)
        {
            // `ResetItem` runs while `Lock` is still null, so nothing it reaches may depend on the
            // lock.
            ResetItem();
            Lock = lck;
        }

        public Lock Lock { get; set; }

        public string Name
        {
            get { return Lock.Name; }
        }

        public string SerialNumber
        {
            get { return Lock.SerialNumber; }
        }

        public byte[] SerialNumber_n
        {
            get { return Lock.SerialNumber_n; }
        }

        public byte[] MacAddress_n
        {
            get { return Lock.MacAddress_n; }
        }

        public bool IsProgrammingRequired
        {
            get { return Lock.IsProgrammingRequired; }
            // Writes through to the entity and raises a change notification, so the UI and the
            // stored lock stay in step.
            set
            {
                Lock.IsProgrammingRequired = value;
                RaisePropertyChanged("IsProgrammingRequired");
            }
        }

        public bool CanHaveRelatedUnits
        {
            // A lock can always carry related units, unlike `UnitPrgItem`, which returns false.
            get { return true; }
        }

        #region New programming data
        /// <summary>
        /// Staged values; they stay separate from the lock until `ApplyNewProgrammingData`
        /// validates and copies them.
        /// </summary>
        public Guid NewDataSetId { get; set; }
        public Int64 NewProgrammingTimePoint { get; set; }
        public byte NewDeltaProgrammingCounter { get; set; }

        /// <summary>
        /// Commits the new data-set id, time point and counter to the lock. NewDataSetId must have
        /// been generated, and the time point must not go backwards.
        /// </summary>
        public void ApplyNewProgrammingData()
        {
            if (NewDataSetId == Guid.Empty)
            {
                throw new InvalidOperationException("NewDataSetId should be generated before applied to lock");
            }
            // Only a strictly smaller time point is rejected: with a last point of 100, a new
            // point of 100 is accepted.
            if (NewProgrammingTimePoint < Lock.LastProgrammingTimePoint)
            {
                throw new InvalidOperationException("NewProgrammingTimePoint should be greater than Lock.LastProgrammingTimePoint");
            }

            // The lock is written only after both checks pass, so a thrown exception leaves the
            // lock unchanged.
            Lock.DataSetId = NewDataSetId;
            Lock.LastProgrammingTimePoint = NewProgrammingTimePoint;
            Lock.DeltaProgrammingCounter = NewDeltaProgrammingCounter;

        }
        #endregion

        #region ILockPrgItem Members

        public void TransmitDataPortion(HardwareTransmitAsyncResultDataPortion dataPortion)
        {
            // `RelatedUnitId` -1 selects the lock itself; any other value indexes `RelatedUnits`,
            // for example 0 selects the first related unit.
            IPrgItem targetProgramItem = dataPortion.RelatedUnitId != -1 ? RelatedUnits[dataPortion.RelatedUnitId] : this;

            // Signal readings are added on the calling thread, outside `ExecuteContextAction`.
            targetProgramItem.RSSI.AddValue(Convert.ToDouble(dataPortion.RSSI));
            targetProgramItem.LQI.AddValue(Convert.ToDouble(dataPortion.LQI));

            ExecuteContextAction(() =>
            {
                // -1 marks the battery status as not yet known, so only the first reported status
                // is kept and later portions never overwrite it.
                if (targetProgramItem.BatteryStatus == -1)
                {
                    targetProgramItem.BatteryStatus = dataPortion.BatteryStatus;
                }
            });

            // Raised on the calling thread, possibly before the posted battery update has run.
            RaiseDataPortionTransmitted(targetProgramItem, dataPortion);
        }

        public void SetTramsmissionStatus(LockItemTransmissionStatus status)
        {
            ExecuteContextAction(() => DataTransmissionStatus = status);
        }

        public void SetTramsmissionMessage(string message)
        {
            ExecuteContextAction(() => DataTransmissionMessage = message);
        }

        public void SetTramsmissionUnitStatus(int relatedUnitId, LockItemTransmissionStatus status)
        {
            // The unit is looked up on the calling thread, so an invalid id fails here rather than
            // inside the posted action.
            IPrgItem unit = RelatedUnits[relatedUnitId];
            ExecuteContextAction(() => unit.DataTransmissionStatus = status);
        }

        public void SetTramsmissionUnitMessage(int relatedUnitId, string message)
        {
            IPrgItem unit = RelatedUnits[relatedUnitId];
            ExecuteContextAction(() => unit.DataTransmissionMessage = message);
        }

        public void OnUnitTransmissionStarted(int relatedUnitId)
        {
            // With no handler there is nothing to marshal, so the call returns without posting.
            if (RelatedUnitTransmissionStartedAction == null)
            {
                return;
            }
            ExecuteContextAction(() => RelatedUnitTransmissionStartedAction(relatedUnitId));
        }

        public Action<int> RelatedUnitTransmissionStartedAction { get; set; }

        public Func<bool> TransmissionCancelledFunc { get; set; }

        public bool IsTransmissionCancelled
        {
            // With no cancellation function set, transmission is treated as never cancelled.
            get
            {
                if (TransmissionCancelledFunc == null)
                {
                    return false;
                }
                return TransmissionCancelledFunc();
            }
        }

        public void ThrowIfCancelled()
        {
            // Lets long-running hardware work stop at a checkpoint by throwing
            // `TransmissionCancelledException`.
            if (IsTransmissionCancelled)
            {
                throw new TransmissionCancelledException();
            }
        }

        #endregion

        #region IHardwareVerificationAsyncResult Members

        public void SetVerificationStatus(LockItemVerificationStatus status)
        {
            ExecuteContextAction(() => VerificationStatus = status);
        }

        public void SetVerificationMessage(string message)
        {
            ExecuteContextAction(() => VerificationMessage = message);
        }

        public void SetVerificationUnitStatus(int relatedUnitId, LockItemVerificationStatus status)
        {
            IPrgItem unit = RelatedUnits[relatedUnitId];
            ExecuteContextAction(() => unit.VerificationStatus = status);
        }

        public void SetVerificationUnitMessage(int relatedUnitId, string message)
        {
            IPrgItem unit = RelatedUnits[relatedUnitId];
            ExecuteContextAction(() => unit.VerificationMessage = message);
        }

        #endregion

        #region IHardwarePrgResultAsyncResult Members

        public void SetIsDeltaProgrammingMode(bool isDelta)
        {
            ExecuteContextAction(() => IsDeltaProgrammingMode = isDelta);
        }

        #endregion

        private void ExecuteContextAction(Action action)
        {
            // Runs inline when already on the captured context; otherwise `Post` queues the action
            // and returns before it has run.
            if (SynchronizationContext.Current == _synchronizationContext)
            {
                action();
                return;
            }
            _synchronizationContext.Post(InvokeAction, action);
        }

        /// <summary>
        /// Adapts an `Action` to the single-object-parameter callback shape that
        /// `SynchronizationContext.Post` expects.
        /// </summary>
        private static void InvokeAction(Object param)
        {
            ((Action)param)();
        }
    }
}
