/*
 * Describes one programmable unit: identity, include and programming flags, transmission and
 * verification status with messages, battery status, and RSSI and LQI buffers for signal readings.
 * Buffers hand out frames of observable points, so bound views update as values are added.
 */
using System.Collections.Generic;

using ALROLIO.Dal.Entities;
using ALROLIO.HW;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.Common.Modules.Common
{
    /// <summary>
    /// Raised through DataPortionTransmitted with the item and the data portion just sent.
    /// </summary>
    public delegate void DataPortionTransmittedHandler(IPrgItem progItem, HardwareTransmitAsyncResultDataPortion dataPortion);

    public interface IPrgItem
    {
        string Name { get; }
        string SerialNumber { get; }
        byte[] SerialNumber_n { get; }

        bool Include { get; set; }
        bool IsProgrammingRequired { get; set; }

        LockItemTransmissionStatus DataTransmissionStatus { get; set; }
        string DataTransmissionMessage { get; set; }

        LockItemVerificationStatus VerificationStatus { get; set; }
        string VerificationMessage { get; set; }

        int BatteryStatus { get; set; }

        string AdministrationCode { get; set; }

        ITransmitIndicatorsBuffer RSSI { get; }
        ITransmitIndicatorsBuffer LQI { get; }

        /// <summary>
        /// RelatedUnits holds further IPrgItem entries, letting an item nest its related units.
        /// </summary>
        bool CanHaveRelatedUnits { get; }
        IList<IPrgItem> RelatedUnits { get; set; }

        void ResetItem();

        bool IsDeltaProgrammingMode { get; set; }
        string ProgrammingModeCaption { get; }

        event DataPortionTransmittedHandler DataPortionTransmitted;
    }

    public interface ITransmitIndicatorValue
    {
        double Value { get; set; }
        double Step { get; set; }
    }

    public interface ITransmitIndicatorsFrame
    {
        /// <summary>
        /// Points is an ObservableCollection, which raises CollectionChanged on changes so bound
        /// views refresh.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<ITransmitIndicatorValue> Points { get; }
        int CurrentStep { get; }
        int CurrentPosition { get; }
        double MinValue { get; set; }
        double MaxValue { get; set; }

        /// <summary>
        /// SetPoint and AddPoint both return the ITransmitIndicatorValue they touch.
        /// </summary>
        ITransmitIndicatorValue SetPoint(double value);

        ITransmitIndicatorValue AddPoint(double value);
    }

    public interface ITransmitIndicatorsBuffer
    {
        ITransmitIndicatorValue AddValue(double value);
        ITransmitIndicatorsFrame CurrentFrame { get; }
    }
}
