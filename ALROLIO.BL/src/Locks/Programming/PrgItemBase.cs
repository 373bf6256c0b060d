/*
 * Holds the observable state of one item in a lock programming run. This covers whether it is
 * included, full or delta mode, transmission and verification progress, battery level,
 * administration code and signal buffers. Every setter raises PropertyChanged only when the value
 * actually changes. ForceFullProgramming and IsDeltaProgrammingMode exclude each other and both
 * drive Include, and ResetItem returns the item and its RelatedUnits to a starting state.
 */
using System.Collections.Generic;

using ALROLIO.Common;
using ALROLIO.Common.Modules.Common;
using ALROLIO.HW;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.BL.Locks.Programming
{
    public abstract class PrgItemBase : NotificationObject
    {
        private string _dataTransmissionMessage = string.Empty;
        private string _verificationMessage = string.Empty;
        /// <summary>
        /// -1 is both the starting value and the value ResetItem restores.
        /// </summary>
        private int _batteryStatus = -1;

        private bool _include;
        private bool _forceFullProgramming;
        private LockItemTransmissionStatus _dataTransmissionStatus;
        private LockItemVerificationStatus _verificationStatus;
        private string _administrationCode;
        private bool _isDeltaProgrammingMode;

        /// <summary>
        /// ResetItem walks this list and resets each related unit too; null means there are none.
        /// </summary>
        public IList<IPrgItem> RelatedUnits { get; set; }

        /// <summary>
        /// This also changes as a side effect of setting ForceFullProgramming or
        /// IsDeltaProgrammingMode.
        /// </summary>
        public bool Include
        {
            get { return _include; }
            set
            {
                if (_include != value)
                {
                    _include = value;
                    RaisePropertyChanged(nameof(Include));
                }
            }
        }

        /// <summary>
        /// Setting this to true turns delta mode off first, and then Include follows the new value.
        /// Example: with delta on, setting this to true calls the delta setter with false, which
        /// sets Include to false. Include is then set back to true. The guard on
        /// _isDeltaProgrammingMode stops the two setters from calling each other again.
        /// </summary>
        public bool ForceFullProgramming
        {
            get { return _forceFullProgramming; }
            set
            {
                if (_forceFullProgramming != value)
                {
                    _forceFullProgramming = value;

                    if (_forceFullProgramming && _isDeltaProgrammingMode)
                    {
                        IsDeltaProgrammingMode = false;
                    }

                    Include = value;
                    RaisePropertyChanged(nameof(ForceFullProgramming));
                }
            }
        }

        public LockItemTransmissionStatus DataTransmissionStatus
        {
            get { return _dataTransmissionStatus; }
            set
            {
                if (_dataTransmissionStatus != value)
                {
                    _dataTransmissionStatus = value;
                    RaisePropertyChanged(nameof(DataTransmissionStatus));
                }
            }
        }

        public string DataTransmissionMessage
        {
            get { return _dataTransmissionMessage; }
            set
            {
                if (_dataTransmissionMessage != value)
                {
                    _dataTransmissionMessage = value;
                    RaisePropertyChanged(nameof(DataTransmissionMessage));
                }
            }
        }

        public LockItemVerificationStatus VerificationStatus
        {
            get { return _verificationStatus; }
            set
            {
                if (_verificationStatus != value)
                {
                    _verificationStatus = value;
                    RaisePropertyChanged(nameof(VerificationStatus));
                }
            }
        }

        public string VerificationMessage
        {
            get { return _verificationMessage; }
            set
            {
                if (_verificationMessage != value)
                {
                    _verificationMessage = value;
                    RaisePropertyChanged(nameof(VerificationMessage));
                }
            }
        }

        public int BatteryStatus
        {
            get { return _batteryStatus; }
            set
            {
                if (_batteryStatus != value)
                {
                    _batteryStatus = value;
                    RaisePropertyChanged(nameof(BatteryStatus));
                }
            }
        }

        public string AdministrationCode
        {
            get { return _administrationCode; }
            set
            {
                if (_administrationCode != value)
                {
                    _administrationCode = value;
                    RaisePropertyChanged(nameof(AdministrationCode));
                }
            }
        }

        /// <summary>
        /// This is null until ResetItem or a derived class assigns it, and replacing it raises no
        /// change notification.
        /// </summary>
        public ITransmitIndicatorsBuffer RSSI { get; protected set; }

        public ITransmitIndicatorsBuffer LQI { get; protected set; }

        /// <summary>
        /// Mirrors ForceFullProgramming: turning delta on switches full programming off, and
        /// turning delta off also clears Include.
        /// </summary>
        public bool IsDeltaProgrammingMode
        {
            get { return _isDeltaProgrammingMode; }
            set
            {
                if (_isDeltaProgrammingMode != value)
                {
                    _isDeltaProgrammingMode = value;

                    if (_isDeltaProgrammingMode && _forceFullProgramming)
                    {
                        ForceFullProgramming = false;
                    }

                    Include = value;
                    RaisePropertyChanged(nameof(IsDeltaProgrammingMode));
                }
            }
        }

        /// <summary>
        /// Computed on each read from IsDeltaProgrammingMode, returning either the localized delta
        /// caption or the full caption.
        /// </summary>
        public string ProgrammingModeCaption
        {
            get
            {
                return IsDeltaProgrammingMode
                        ? LocksViewStrings.TransmissionProgressDilaog_ProgrammingModeDeltaCaption
                        : LocksViewStrings.TransmissionProgressDilaog_ProgrammingModeFullCaption;
            }
        }

        /// <summary>
        /// Rebuilds both signal buffers, clears the messages, statuses and administration code, and
        /// resets each related unit through its own ResetItem. The property setters still raise
        /// change notifications for any value that differed.
        /// </summary>
        public void ResetItem()
        {
            RSSI = new TransmitIndicatorsBuffer(10, 50, new TransmitIndicatorValue(0, 0), true);

            LQI = new TransmitIndicatorsBuffer(10, 50, new TransmitIndicatorValue(0, 0), true);

            BatteryStatus = -1;

            VerificationMessage = string.Empty;
            VerificationStatus = LockItemVerificationStatus.NotVerified;

            DataTransmissionMessage = string.Empty;
            DataTransmissionStatus = LockItemTransmissionStatus.NotStarted;

            AdministrationCode = null;

            if (RelatedUnits != null)
            {
                foreach (var prgItem in RelatedUnits)
                {
                    prgItem.ResetItem();
                }
            }
        }

        #region IPrgItem Members

        public event DataPortionTransmittedHandler DataPortionTransmitted;

        /// <summary>
        /// The item is passed in explicitly rather than taken from this. When no handler is
        /// subscribed, the call does nothing.
        /// </summary>
        protected void RaiseDataPortionTransmitted(IPrgItem progItem, HardwareTransmitAsyncResultDataPortion dataPortion)
        {
            if (DataPortionTransmitted != null)
            {
                DataPortionTransmitted(progItem, dataPortion);
            }
        }

        #endregion
    }
}
