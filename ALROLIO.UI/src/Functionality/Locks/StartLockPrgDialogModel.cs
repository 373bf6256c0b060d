/*
 * View model for a dialog that confirms and configures a unit data transmission (programming, unit
 * or keypad search, history readout, guest card programming) before it runs. The caller sets
 * DataTransmissionAction first. OnInitView then picks a title, fills the adapter list, loads the
 * admin code and database identifier from settings, and decides which options are enabled. The
 * bound properties collect the adapter, admin code, time delay, fingerscan overwrite and history
 * start date. StartActionCommand, enabled by canStartPrg, writes them back into the same action
 * object and closes with DialogResult true, so the caller reads the choices from the action it
 * passed in.
 */
namespace ALROLIO.UI.Functionality.Locks
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;

    using Unity;

    using ALROLIO.Common.Modules.BlServices;
    using ALROLIO.Dal.Entities;
    using ALROLIO.UI.Common;
    using ALROLIO.UI.Functionality.Locks.EditProxies;

    internal class StartLockPrgDialogModel : DialogViewModel<StartLockPrgDialog, DataTransmissionViewModel>
    {
        /// <summary>
        /// Backing field for SelectedAdapter. It stays null when no adapter was found for a kind
        /// without a predefined entry, and that keeps the start command disabled.
        /// </summary>
        private NetworkAdapterProxy _selectedAdapter;

        /// <summary>
        /// Only written through UseTimeDelay, which throws unless AllowTimeDelay is true.
        /// </summary>
        private bool _useTimeDelay;

        /// <summary>
        /// Only written through OverwriteFingerscans, which throws unless AllowOverwriteFingerscans
        /// is true.
        /// </summary>
        private bool _overwriteFingerscans;

        private DelegateCommand<object> _startPrg;

        private DelegateCommand<object> _cancell;

        /// <summary>
        /// Injected by Unity property injection and must be present before OnInitView, which reads
        /// AdminCode and DatabaseIdentifier from it. IsReadHistoryPasswordRequired and
        /// ValidateReadHistoryPassword also read it.
        /// </summary>
        [Dependency]
        public ISettingsService Settings { get; set; }

        [Dependency]
        public IUnitsInteractionService InteractionService { get; set; }

        /// <summary>
        /// The commands are built here so StartActionCommand and CancelActionCommand are not null
        /// by the time the view binds to them.
        /// </summary>
        public StartLockPrgDialogModel()
        {
            InitializeCommands();
        }

        /// <summary>
        /// The order matters: the title and adapter list come first, and setDefaultAdapter needs
        /// the filled list. The option flags are set before the user can touch UseTimeDelay or
        /// OverwriteFingerscans, whose setters check them.
        /// </summary>
        protected override void OnInitView(StartLockPrgDialog view)
        {
            // DataTransmissionAction must be assigned before the view is initialised, for example
            // in the callback passed when the dialog is activated.
            if (DataTransmissionAction == null)
            {
                throw new InvalidOperationException();
            }

            // A kind that none of these branches covers keeps the empty initial Title.
            if (DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.Programming)
            {
                Title = Localization.LocalizationFiles.UI.LocksViewStrings.StartLockPrgDialogTitle;
            }
            else if (DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.SearchLocks)
            {
                Title = Localization.LocalizationFiles.UI.LocksViewStrings.StartUnitSearchDialogTitle;
            }
            else if (DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.ReadoutHistory)
            {
                Title = Localization.LocalizationFiles.UI.LocksViewStrings.StartReadoutHistoryDialogTitle;
            }
            else if (DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.SearchKeyPad
                || DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.SearchReadUnit
                || DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.SearchFaceUnit)
            {
                Title = Localization.LocalizationFiles.UI.LocksViewStrings.StartUnitSearchDialogTitle;
            }
            else if (DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.GuestCardProgramming)
            {
                Title = Localization.LocalizationFiles.UI.LocksViewStrings.StartGuestCardProgrammingTitle;
            }
            AvailableAdapters = new System.Collections.Generic.List<NetworkAdapterProxy>();
            // Guest card programming lists enrollment units. Every other kind lists network
            // adapters. Either way each item is wrapped in a NetworkAdapterProxy.
            var adapters = DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.GuestCardProgramming ?
                                InteractionService.GetAvailbaleEnrollmentUnits() : InteractionService.GetAvailableAdapters();
            foreach (var adapter in adapters)
            {
                AvailableAdapters.Add(new NetworkAdapterProxy(adapter));
            }
            // This must follow the fill loop, because it may insert an entry at index 0 and then
            // selects index 0.
            setDefaultAdapter();

            // The stored admin code is preloaded only for kinds that use an admin code. The
            // database identifier is loaded for every kind.
            if (AllowAdministrationCode)
            {
                AdministrationCode = Settings.AdminCode;
            }
            DatabaseIdentifier = Settings.DatabaseIdentifier;

            // The time delay and fingerscan options are enabled only for Programming. For other
            // kinds, setting UseTimeDelay or OverwriteFingerscans throws.
            AllowTimeDelay = DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.Programming;
            AllowOverwriteFingerscans = DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.Programming;

            // When the action asks for a history readout, the start date defaults to DateTime.Now
            // minus 20 days and the latest allowed date is today. Opened at 10:30, the default is
            // 20 days earlier at 10:30. Otherwise the date is today and readout stays disabled.
            AllowReadoutHistory = false;
            if (DataTransmissionAction.ReadoutHistory)
            {
                ReadHistoryFromDate = defaultReadoutHistoryData();
                AllowReadoutHistory = true;
                ReadHistoryFromDateMaximal = DateTime.Today;
            }
            else
            {
                ReadHistoryFromDate = DateTime.Today;
            }
            // One lock shows its name and serial number, using a caption when the serial number is
            // empty. Several locks show the batch caption in both fields. A null or empty list
            // shows the blank captions.
            if (DataTransmissionAction.Locks != null
                && DataTransmissionAction.Locks.Count > 0)
            {
                if (DataTransmissionAction.Locks.Count == 1)
                {
                    var lockItem = DataTransmissionAction.Locks.First();
                    LockName = lockItem.Name;
                    LockSerialNumber = string.IsNullOrEmpty(lockItem.SerialNumber) ? Localization.LocalizationFiles.UI.LocksViewStrings.SerialNumberUnspecifiedCaption : lockItem.SerialNumber;
                }
                else
                {
                    LockName = Localization.LocalizationFiles.UI.LocksViewStrings.StartLockPrgDlg_LockBatchNamevalue;
                    LockSerialNumber = Localization.LocalizationFiles.UI.LocksViewStrings.StartLockPrgDlg_LockBatchNamevalue;
                }
            }
            else
            {
                LockName = Localization.LocalizationFiles.UI.LocksViewStrings.BlankLockName;
                LockSerialNumber = Localization.LocalizationFiles.UI.LocksViewStrings.BlankSerialNumberName;
            }
        }

        /// <summary>
        /// Programming and ReadoutHistory always get a predefined adapter entry prepended and
        /// selected, even when no adapters were found. Other kinds select the first found adapter,
        /// or leave SelectedAdapter null when the list is empty, which disables start.
        /// </summary>
        private void setDefaultAdapter()
        {
            if ((DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.Programming)
                || (DataTransmissionAction.DataTransmissionKind == UnitDataTransmissionKind.ReadoutHistory))
            {
                AvailableAdapters.Insert(0, new PredefinedNetworkAdapterProxy());
                SelectedAdapter = AvailableAdapters[0];
            }
            else
            {
                if (AvailableAdapters.Count > 0)
                {
                    SelectedAdapter = AvailableAdapters[0];
                }
            }
        }

        /// <summary>
        /// Returns DateTime.Now minus 20 days and keeps the current time of day, unlike the
        /// DateTime.Today used for the other bounds.
        /// </summary>
        private DateTime defaultReadoutHistoryData()
        {
            return DateTime.Now.AddDays(-20);
        }

        /// <summary>
        /// Input and output at once: OnInitView reads the kind, flags and locks from it, and
        /// onStartPrg writes the user's choices into it.
        /// </summary>
        public UnitDataTransmissionAction DataTransmissionAction { get; set; }

        private string _title = string.Empty;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// A plain auto-property with no change notification. It is filled once in OnInitView, and
        /// setDefaultAdapter may insert into it.
        /// </summary>
        public System.Collections.Generic.IList<NetworkAdapterProxy> AvailableAdapters { get; set; }

        public NetworkAdapterProxy SelectedAdapter
        {
            get
            {
                return _selectedAdapter;
            }
            set
            {
                _selectedAdapter = value;
                RaisePropertyChanged("SelectedAdapter");
            }
        }

        private string _lockName = string.Empty;
        public string LockName
        {
            get
            {
                return _lockName;
            }
            set
            {
                _lockName = value;
                RaisePropertyChanged("LockName");
            }
        }

        private string _lockSerialNumber = string.Empty;
        public string LockSerialNumber
        {
            get
            {
                return _lockSerialNumber;
            }
            set
            {
                _lockSerialNumber = value;
                RaisePropertyChanged("LockSerialNumber");
            }
        }

        /// <summary>
        /// No change notification. It is set only in OnInitView, and onStartPrg copies
        /// ReadHistoryFromDate into the action only when it is true.
        /// </summary>
        public bool AllowReadoutHistory { get; set; }

        private DateTime _readHistoryFromDate = DateTime.Now.Date;
        public DateTime ReadHistoryFromDate
        {
            get
            {
                return _readHistoryFromDate;
            }
            set
            {
                _readHistoryFromDate = value;
                RaisePropertyChanged("ReadHistoryFromDate");
            }
        }

        /// <summary>
        /// Checked against Settings.ReadHistoryPassword by ValidateReadHistoryPassword, which
        /// canStartPrg calls.
        /// </summary>
        public string ReadHistoryPassword { get; set; }

        private DateTime _readHistoryFromDateMaximal = DateTime.Now.Date;
        public DateTime ReadHistoryFromDateMaximal
        {
            get
            {
                return _readHistoryFromDateMaximal;
            }
            set
            {
                _readHistoryFromDateMaximal = value;
                RaisePropertyChanged("ReadHistoryFromDateMaximal");
            }
        }

        private bool _allowTimeDelay = true;
        public bool AllowTimeDelay
        {
            get
            {
                return _allowTimeDelay;
            }
            set
            {
                _allowTimeDelay = value;
                RaisePropertyChanged("AllowTimeDelay");
            }
        }

        /// <summary>
        /// Single stored value behind TimeDelay, TimeDelayDate, TimeDelayHours and
        /// TimeDelayMinutes. The three editable properties each replace one part of it.
        /// </summary>
        private DateTime _programmingTimeDelay = DateTime.Now;
        /// <summary>
        /// Read-only view of the full value. onStartPrg sends it only when UseTimeDelay is true.
        /// </summary>
        public DateTime TimeDelay
        {
            get
            {
                return _programmingTimeDelay;
            }
        }

        public DateTime TimeDelayDate
        {
            get
            {
                // Reads back midnight of the stored day. The setter replaces only the day and
                // keeps the stored hour and minute.
                return _programmingTimeDelay.Date;
            }
            set
            {
                // Seconds are dropped here. A stored 14:37:52 given a new day becomes that day at
                // 14:37:00.
                _programmingTimeDelay = value.Date.AddHours(_programmingTimeDelay.Hour).AddMinutes(_programmingTimeDelay.Minute);
                RaisePropertyChanged("TimeDelayDate");
            }
        }

        public int TimeDelayHours
        {
            get
            {
                return _programmingTimeDelay.Hour;
            }
            set
            {
                // Sets the hour by adding the difference. For a stored 14:37 and value 9 it adds
                // -5 hours, giving 09:37. A value of 25 adds 11 hours, giving 01:37 on the next
                // day.
                _programmingTimeDelay = _programmingTimeDelay.AddHours(_programmingTimeDelay.Hour * -1 + value);
                RaisePropertyChanged("TimeDelayDate");
                RaisePropertyChanged("TimeDelayHours");
            }
        }

        public int TimeDelayMinutes
        {
            get
            {
                return _programmingTimeDelay.Minute;
            }
            set
            {
                // Same approach for minutes. For a stored 14:37 and value 5 it adds -32 minutes,
                // giving 14:05. Values past 59 carry into the hour.
                _programmingTimeDelay = _programmingTimeDelay.AddMinutes(_programmingTimeDelay.Minute * -1 + value);
                RaisePropertyChanged("TimeDelayMinutes");
            }
        }

        private void useTimeDelayChanged()
        {
            // The date is set first, keeping the stored hour and minute, then those are
            // replaced. Turning the delay off keeps the old value, but onStartPrg
            // then sends null.
            if (_useTimeDelay)
            {
                TimeDelayDate = DateTime.Now.Date;
                TimeDelayHours = DateTime.Now.Hour;
                TimeDelayMinutes = DateTime.Now.Minute;
            }
        }

        public bool UseTimeDelay
        {
            get
            {
                return _useTimeDelay;
            }
            set
            {
                // The view must keep this option disabled when AllowTimeDelay is false, or the
                // binding hits this exception.
                if (!AllowTimeDelay)
                {
                    throw new InvalidOperationException();
                }
                _useTimeDelay = value;
                RaisePropertyChanged("UseTimeDelay");
                // Runs after the flag is stored, since useTimeDelayChanged checks _useTimeDelay to
                // decide whether to reset the value to now.
                useTimeDelayChanged();
            }
        }

        private bool _allowOverwriteFingerscans = true;
        public bool AllowOverwriteFingerscans
        {
            get
            {
                return _allowOverwriteFingerscans;
            }
            set
            {
                _allowOverwriteFingerscans = value;
                RaisePropertyChanged("AllowOverwriteFingerscans");
            }
        }

        public bool OverwriteFingerscans
        {
            get
            {
                return _overwriteFingerscans;
            }
            set
            {
                // As with UseTimeDelay, setting this throws for any kind other than Programming.
                if (!AllowOverwriteFingerscans)
                {
                    throw new InvalidOperationException();
                }
                _overwriteFingerscans = value;
                RaisePropertyChanged("OverwriteFingerscans");
            }
        }

        /// <summary>
        /// True for every kind except SearchKeyPad, SearchFaceUnit and GuestCardProgramming, so
        /// SearchReadUnit still asks for an admin code. It reads DataTransmissionAction and
        /// therefore needs it set.
        /// </summary>
        public bool AllowAdministrationCode
        {
            get
            {
                return DataTransmissionAction.DataTransmissionKind != UnitDataTransmissionKind.SearchKeyPad
                    && DataTransmissionAction.DataTransmissionKind != UnitDataTransmissionKind.SearchFaceUnit
                    && DataTransmissionAction.DataTransmissionKind != UnitDataTransmissionKind.GuestCardProgramming;
            }
        }

        public string _administrationCode = string.Empty;
        public string AdministrationCode
        {
            get
            {
                return _administrationCode;
            }
            set
            {
                _administrationCode = value;
                RaisePropertyChanged("AdministrationCode");
            }
        }

        string _databaseIdentifier = string.Empty;
        public string DatabaseIdentifier
        {
            get { return _databaseIdentifier; }
            set
            {
                _databaseIdentifier = value;
                RaisePropertyChanged("DatabaseIdentifier");
            }
        }

        public int MaxAdminCodeLength
        {
            get
            {
                return 6;
            }
        }

        /// <summary>
        /// A password is needed only when the action reads history and the settings turn the
        /// history password on.
        /// </summary>
        public bool IsReadHistoryPasswordRequired
        {
            get
            {
                return DataTransmissionAction.ReadoutHistory && Settings.UseReadHistoryPassword;
            }
        }

        private void InitializeCommands()
        {
            _startPrg = new DelegateCommand<object>(onStartPrg, canStartPrg);
            _cancell = new DelegateCommand<object>(onCancell, canCancell);
        }

        public ICommand StartActionCommand
        {
            get
            {
                return _startPrg;
            }
        }

        /// <summary>
        /// Runs only after canStartPrg has allowed it, which guarantees SelectedAdapter is not null
        /// when it is dereferenced below. For kinds without an admin code, AdministrationCode is
        /// cleared to null while DatabaseIdentifier keeps whatever the action already held.
        /// </summary>
        private void onStartPrg(object arg)
        {
            if (AllowAdministrationCode)
            {
                DataTransmissionAction.AdministrationCode = AdministrationCode;
                DataTransmissionAction.DatabaseIdentifier = DatabaseIdentifier;
            }
            else
            {
                DataTransmissionAction.AdministrationCode = null;
            }

            DataTransmissionAction.Adapter = SelectedAdapter.Adapter;
            DataTransmissionAction.OverwriteFingerscans = OverwriteFingerscans;
            DataTransmissionAction.UseTimeDelay = UseTimeDelay;

            // Sending null when the delay is off keeps a value that was edited and later switched
            // off from reaching the action.
            if (UseTimeDelay)
            {
                DataTransmissionAction.TimeDelay = TimeDelay;
            }
            else
            {
                DataTransmissionAction.TimeDelay = null;
            }

            // Without readout, the action's ReadHistoryFromDate is left as it was.
            if (AllowReadoutHistory)
            {
                DataTransmissionAction.ReadHistoryFromDate = ReadHistoryFromDate;
            }

            // DialogResult is set before Close, so onCancell, if it runs while the window closes,
            // sees true and returns without overwriting the result.
            View.DialogResult = true;
            View.Close();
        }

        /// <summary>
        /// Returns the localized error text, or null when the password matches or is not required.
        /// It is an ordinal string comparison, so a null entered password fails against any
        /// non-null stored one.
        /// </summary>
        public string ValidateReadHistoryPassword()
        {
            if (IsReadHistoryPasswordRequired)
            {
                if (ReadHistoryPassword != Settings.ReadHistoryPassword)
                {
                    return Localization.LocalizationFiles.Common.UiCommon.PasswordIncorrectMessage;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Start needs a selected adapter, a non-empty admin code where one applies, and a valid
        /// history password where one is required. A SearchKeyPad action with an adapter selected
        /// can start with an empty admin code.
        /// </summary>
        private bool canStartPrg(object arg)
        {
            if (SelectedAdapter == null)
            {
                return false;
            }
            if (AllowAdministrationCode && string.IsNullOrEmpty(AdministrationCode))
            {
                return false;
            }
            if (ValidateReadHistoryPassword() != null)
            {
                return false;
            }
            return true;
        }

        public ICommand CancelActionCommand
        {
            get
            {
                return _cancell;
            }
        }

        /// <summary>
        /// After a successful start, nothing changes. A call with a CancelEventArgs argument, as
        /// from a closing event, only sets DialogResult false instead of closing again. Any other
        /// argument closes the view directly.
        /// </summary>
        private void onCancell(object arg)
        {
            if (View.DialogResult == true)
            {
                return;
            }
            if (!(arg is CancelEventArgs))
            {
                View.Close();
                return;
            }
            View.DialogResult = false;
        }

        /// <summary>
        /// Cancel is always available.
        /// </summary>
        private bool canCancell(object arg)
        {
            return true;
        }
    }
}
