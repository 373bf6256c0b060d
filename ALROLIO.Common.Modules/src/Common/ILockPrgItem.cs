/*
 * Extends IPrgItem for a lock: it ties the item to its Lock entity and adds a MAC address, forced
 * full programming, new programming data fields and ApplyNewProgrammingData. Many members repeat
 * IPrgItem's signatures, so one implementation serves both interfaces.
 */
using System;
using System.Collections.Generic;

using ALROLIO.Dal.Entities;
using ALROLIO.HW;

namespace ALROLIO.Common.Modules.Common
{
    /// <summary>
    /// Listing IHardwareTransmissionAsyncResult and IHardwareVerificationAsyncResult again adds
    /// nothing, since IInteractionAsyncResult already extends both.
    /// </summary>
    public interface ILockPrgItem : IPrgItem, IInteractionAsyncResult, IHardwareTransmissionAsyncResult, IHardwareVerificationAsyncResult
    {
        Lock Lock { get; set; }

        IList<IPrgItem> RelatedUnits { get; set; }

        string Name { get; }
        string SerialNumber { get; }
        byte[] SerialNumber_n { get; }
        byte[] MacAddress_n { get; }

        bool Include { get; set; }
        bool ForceFullProgramming { get; set; }
        bool IsProgrammingRequired { get; set; }

        LockItemTransmissionStatus DataTransmissionStatus { get; set; }
        string DataTransmissionMessage { get; set; }

        LockItemVerificationStatus VerificationStatus { get; set; }
        string VerificationMessage { get; set; }

        int BatteryStatus { get; set; }

        ITransmitIndicatorsBuffer RSSI { get; }
        ITransmitIndicatorsBuffer LQI { get; }

        string AdministrationCode { get; set; }

        void ResetItem();

        bool IsDeltaProgrammingMode { get; set; }
        string ProgrammingModeCaption { get; }

        Guid NewDataSetId { get; set; }
        long NewProgrammingTimePoint { get; set; }
        /// <summary>
        /// The delta counter is a byte, so it holds 0 to 255.
        /// </summary>
        byte NewDeltaProgrammingCounter { get; set; }

        void ApplyNewProgrammingData();
    }
}
