/*
 * Declares the callbacks through which long transfers and data-set checks report progress, plus
 * the status values they report. Hardware passes these objects straight through to its controller.
 */
using System;
using ALROLIO.HW.Data;
using ALROLIO.HW.Interfaces;
using ALROLIO.Versioning;

namespace ALROLIO.HW
{
    public interface IHardwareTransmissionAsyncResult
    {
        void TransmitDataPortion(HardwareTransmitAsyncResultDataPortion dataPortion);

        void SetTramsmissionStatus(LockItemTransmissionStatus status);

        void SetTramsmissionMessage(String message);

        /// <summary>
        /// The unit-level setters take the id of the unit that a status or message belongs to, next
        /// to the lock-wide setters above.
        /// </summary>
        void SetTramsmissionUnitStatus(int relatedUnitId, LockItemTransmissionStatus status);

        void SetTramsmissionUnitMessage(int relatedUnitId, String message);

        void OnUnitTransmissionStarted(int relatedUnitId);

        /// <summary>
        /// Non-throwing cancellation check; ThrowIfCancelled is the throwing counterpart.
        /// </summary>
        bool IsTransmissionCancelled { get; }

        /// <summary>
        /// Throws OperationCanceledException if transmission was cancelled.
        /// (Must be checked periodically in thread)
        /// </summary>
        void ThrowIfCancelled();
    }

    public interface IHardwareVerificationAsyncResult
    {
        void SetVerificationStatus(LockItemVerificationStatus status);

        void SetVerificationMessage(String message);

        void SetVerificationUnitStatus(int relatedUnitId, LockItemVerificationStatus status);

        void SetVerificationUnitMessage(int relatedUnitId, String message);

    }

    public enum LockItemTransmissionStatus
    {
        NotStarted = 0,
        Ok = 1,
        Error = 2,
        Skipped = 3
    }

    public enum LockItemVerificationStatus
    {
        NotVerified = 0,
        Passed = 1,
        Failed = 2,
        /// <summary>
        /// WrongAdminCode is its own outcome, so a verifier can report it apart from Failed.
        /// </summary>
        WrongAdminCode = 3
    }
}
