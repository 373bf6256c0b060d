/*
 * Lists the locks and visitors groups and programs guest cards for the selected group. On view
 * load, OnViewReady wraps each lock from ILocksDataService in a GuestCardPrgItem row and fills the
 * group list through InitializeVisitorsGroupList. Both collections live in GuestCardsDataSource,
 * and setting its SelectedGroup raises PropertyChanged, which this view model handles by
 * recomputing each row's IsInGroup flag. Programming assigns the checked locks to the group,
 * saves, opens a transmission dialog, runs the transfer behind a wait notification, and resets the
 * row checkboxes. Command availability depends on the operation mode: Hotel mode blocks generating
 * and deleting groups and needs exactly one main lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Extensions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Functionality.Locks {
    /// <summary>
    /// Screen for choosing locks and a visitors group and programming guest cards for that group.
    /// In Hotel mode exactly one programmed lock must be marked as main.
    /// </summary>
    public class GuestCardProgrammingViewModel : FunctionalityViewModel {
        /// <summary>
        /// Bindable state for the screen. The outer view model subscribes to its PropertyChanged
        /// and reacts only to the SelectedGroup notification.
        /// </summary>
        public class GuestCardsDataSource: NotificationObject {
            private ObservableCollection<GuestCardPrgItem> _locksList = new ObservableCollection<GuestCardPrgItem>();
            private GuestCardPrgItem _selectedLock;
            /// <summary>
            /// Item1 is the group number as text and Item2 the group. SelectVisitorsGroup parses
            /// Item1 back with Convert.ToInt32 to find an entry.
            /// </summary>
            private ObservableCollection<Tuple<string, VisitorsGroup>> _visitorsGroups = new ObservableCollection<Tuple<string, VisitorsGroup>>();
            private VisitorsGroup _selectedGroup;

            public GuestCardPrgItem SelectedLock { get { return _selectedLock; }
                set { _selectedLock = value;
                    RaisePropertyChanged("SelectedLock");
                }
            }

            public VisitorsGroup SelectedGroup {
                get { return _selectedGroup; }
                set { _selectedGroup = value;
                    // Uses the shared constant because DataSource_PropertyChanged matches on the
                    // same string. If only one side were renamed, OnSelectedGroupChanged would
                    // stop running.
                    RaisePropertyChanged(SelectedGroupProperty);
                }
            }

            public ObservableCollection<GuestCardPrgItem> LocksList
            {
                get { return _locksList; }
                set { _locksList = value;
                    RaisePropertyChanged("LocksList");
                }
            }

            public ObservableCollection<Tuple<string, VisitorsGroup>> VisitorsGroups {
                get { return _visitorsGroups; }
                set { _visitorsGroups = value;
                    RaisePropertyChanged("VisitorsGroups");
                }
            }
        }

        /// <summary>
        /// One grid row per lock. ProgrammCard, IsMain, IsInGroup and Highlighted exist only on the
        /// row. ProgrammCardAlways reads and writes the Lock entity itself.
        /// </summary>
        public class GuestCardPrgItem : NotificationObject {
            private readonly Lock _targetLock;
            private bool _programmCard;
            private bool _isMain;
            private bool _isInGroup;
            private bool _highlighted;
            
            public GuestCardPrgItem(Lock targetLock) {
                if (targetLock == null)
                {
                    throw new ArgumentNullException("targetLock");
                }

                _targetLock = targetLock;
                // Each row starts checked according to the lock's stored ProgrammCardsAlways flag.
                // ProgramGuestCards applies the same reset after a successful run.
                ProgrammCard = ProgrammCardAlways;
            }

            public Lock Lock { get { return _targetLock; } }

            public string Name { get { return _targetLock.Name; } }

            public string SerialNumber { get { return _targetLock.SerialNumber; } }

            public bool ProgrammCardAlways {
                get { return _targetLock.ProgrammCardsAlways; }
                // Writes to the wrapped Lock entity, not to a row field, so the value goes
                // wherever that entity is saved.
                set { _targetLock.ProgrammCardsAlways = value;
                    RaisePropertyChanged("ProgrammCardAlways");
                }
            }
            
            public bool ProgrammCard {
                get { return _programmCard; }
                set { _programmCard = value;
                    RaisePropertyChanged("ProgrammCard");
                    // ProgrammCardMode is derived from both flags, so each flag setter also raises
                    // its change.
                    RaisePropertyChanged("ProgrammCardMode");
                }
            }
            public bool IsMain {
                get { return _isMain; }
                set { _isMain = value;
                    RaisePropertyChanged("IsMain");
                    RaisePropertyChanged("ProgrammCardMode");
                }
            }

            /// <summary>
            /// Three-state view of the two flags: null means programmed and main, true means
            /// programmed but not main, false means not programmed. For example, ProgrammCard=true
            /// with IsMain=true reads null. With ProgrammCard=false it reads false whatever IsMain
            /// holds.
            /// </summary>
            public bool? ProgrammCardMode {
                get
                {
                    if(ProgrammCard && IsMain)
                    {
                        return null;
                    }
                    if(ProgrammCard && !IsMain)
                    {
                        return true;
                    }

                    return false;
                }
                set
                {
                    // A null value selects the main state. Setting true clears IsMain, and setting
                    // false clears both flags.
                    if(value == null)
                    {
                        ProgrammCard = true;
                        IsMain = true;
                    }
                    else if(value == true)
                    {
                        ProgrammCard = true;
                        IsMain = false;
                    }
                    else
                    {
                        ProgrammCard = false;
                        IsMain = false;
                    }

                    RaisePropertyChanged("ProgrammCardMode");
                }
            }

            /// <summary>
            /// Recomputed by OnSelectedGroupChanged each time a group is selected.
            /// </summary>
            public bool IsInGroup
            {
                get { return _isInGroup; }
                set
                {
                    _isInGroup = value;
                    RaisePropertyChanged("IsInGroup");
                }
            }

            /// <summary>
            /// Set by SelectLocks and ClearLocksSelection through SelectRowsCommand.
            /// </summary>
            public bool Highlighted {
                get { return _highlighted; }
                set
                {
                    _highlighted = value;
                    RaisePropertyChanged("Highlighted");
                }
            }
        }

        /// <summary>
        /// Shared by the SelectedGroup setter and DataSource_PropertyChanged, which compare the
        /// property name by this string.
        /// </summary>
        private const string SelectedGroupProperty = "SelectedGroup";

        [Dependency]
        public ILocksDataService DataService { get; set; }

        public GuestCardsDataSource DataSource { get; private set; }

        /// <summary>
        /// Substring used by SelectLocks. A null or empty value highlights every row. Matching uses
        /// string.Contains, which is case-sensitive.
        /// </summary>
        public string SelectionCondition { get; set; }

        #region Members, constructors

        [Dependency]
        public IUINotificationsService UINotifications { get; set; }
        [Dependency]
        public IUnitsInteractionService InteractionService { get; set; }

        [Dependency]
        public ISettingsService Settings { get; set; }

        private DelegateCommand<object> _saveCommand;
        private DelegateCommand<object> _generateVisitorsGroupCommand;
        private DelegateCommand<object> _deleteVisitorsGroupCommand;
        private DelegateCommand<object> _programmCardsCommand;
        private DelegateCommand<string> _selectRowsCommand;

        /// <summary>
        /// The PropertyChanged subscription lets a group picked in the view update row membership
        /// through OnSelectedGroupChanged.
        /// </summary>
        public GuestCardProgrammingViewModel() {
            InitializeCommands();

            DataSource = new GuestCardsDataSource();
            DataSource.PropertyChanged += DataSource_PropertyChanged;
        }

        void DataSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to the other data source properties are ignored here.
            if(e.PropertyName == SelectedGroupProperty)
            {
                OnSelectedGroupChanged();
            }
        }

        #endregion

        #region View-model overrider members

        public override System.Windows.Controls.Control RegisterButtonsControl() {
            return new GuestCardProgrammingViewButtonControl();
        }

        /// <summary>
        /// Refreshes the service data before any rows are built, so the wrappers and groups come
        /// from the refreshed lists. Groups are loaded with saving enabled, so SaveChanges runs
        /// right after the predefined group is obtained.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();

            DataService.RefreshData();

            // Rows are appended to the existing collection, so the LocksList setter is not used
            // and no LocksList change is raised.
            DataSource.LocksList.AddRange(DataService.Locks.Select(lk => new GuestCardPrgItem(lk)));

            InitializeVisitorsGroupList(true);
        }

        #endregion

        /// <summary>
        /// Marks a row as in the group when the selected group's Locks holds a lock with the same
        /// LockId, compared by id rather than by reference. When the selection is null it returns
        /// early, and rows keep their previous flags.
        /// </summary>
        private void OnSelectedGroupChanged()
        {
            if (DataSource.SelectedGroup == null) return;

            foreach (var item in DataSource.LocksList)
            {
                item.IsInGroup = DataSource.SelectedGroup.Locks.FirstOrDefault(lk => lk.LockId == item.Lock.LockId) != null;
            }
        }

        #region Programming methods

        /// <summary>
        /// Entries are appended in GroupNumber order: service groups numbered 3, 1, 2 appear as 1,
        /// 2, 3. The predefined group is selected when the service returns one. Otherwise a
        /// non-empty list must contain a group whose IsGroupsSequenceHead is true, because First
        /// throws when none matches.
        /// </summary>
        private void InitializeVisitorsGroupList(bool saveChanges) {
            VisitorsGroup predefinedGroup = DataService.GetPredefinedVisitorsGroup();
            if (saveChanges) {
                DataService.SaveChanges();
            }

            DataSource.VisitorsGroups.AddRange(DataService.VisitorsGroups.Select(vg => Tuple.Create(vg.GroupNumber.ToString(), vg)).OrderBy(i => i.Item2.GroupNumber));

            if (predefinedGroup != null) {
                // SelectVisitorsGroup also appends the predefined group when no list entry carries
                // its number.
                SelectVisitorsGroup(predefinedGroup);
            }
            else {
                if (DataSource.VisitorsGroups.Count > 0) {
                    SelectVisitorsGroup(DataSource.VisitorsGroups.First(i => i.Item2.IsGroupsSequenceHead).Item2);
                }
            }
        }

        /// <summary>
        /// Creates a group through the service and selects it. SelectVisitorsGroup adds it to the
        /// list if its number is not present yet.
        /// </summary>
        private void GenerateAndSelectVisitorsGroup() {
            var group = DataService.GenerateVisitorsGroup();
            SelectVisitorsGroup(group);
        }

        /// <summary>
        /// Finds the list entry by the number parsed from Item1. With no entry, the group is
        /// appended. An entry holding a different instance with the same number is replaced at the
        /// same index. An entry holding the same instance is left as is. A null group changes
        /// nothing in the list and clears the selection.
        /// </summary>
        private void SelectVisitorsGroup(VisitorsGroup group) {
            if (group != null) {
                var groupMenuItem = DataSource.VisitorsGroups.FirstOrDefault(i => Convert.ToInt32(i.Item1) == group.GroupNumber);
                if (groupMenuItem == null) {
                    DataSource.VisitorsGroups.Add(new Tuple<string, VisitorsGroup>(group.GroupNumber.ToString(), group));
                }
                else if (group != groupMenuItem.Item2) {
                    //We need to refresh visual appearence. 
                    int groupIndex = DataSource.VisitorsGroups.IndexOf(groupMenuItem);
                    // Remove followed by Insert at the same index raises collection changes for
                    // that position. Item2 is swapped for the new instance while the order stays
                    // the same.
                    DataSource.VisitorsGroups.RemoveAt(groupIndex);
                    DataSource.VisitorsGroups.Insert(groupIndex, new Tuple<string, VisitorsGroup>(@group.GroupNumber.ToString(), @group));
                }

            }

            // Assigning raises the SelectedGroup notification, which runs OnSelectedGroupChanged
            // for a non-null group.
            DataSource.SelectedGroup = group;
        }

        /// <summary>
        /// Deletes the group through the service first, then removes its list entry, which is found
        /// by reference, then moves the selection.
        /// </summary>
        private void RemoveVisitorsGroup() {
            DataService.DeleteVisitorsGroup(DataSource.SelectedGroup);

            var menuItemToRemove = DataSource.VisitorsGroups.FirstOrDefault(i => i.Item2 == DataSource.SelectedGroup);
            if (menuItemToRemove != null) {
                DataSource.VisitorsGroups.Remove(menuItemToRemove);
            }

            // When the list becomes empty, the selection is cleared.
            if (DataSource.VisitorsGroups.Count > 0) {
                // After a deletion the selection moves to the last remaining entry in the list.
                SelectVisitorsGroup(DataSource.VisitorsGroups.Last().Item2);
            }
            else {
                SelectVisitorsGroup(null);
            }
        }

        private void SelectLocks() {
            foreach (var lk in DataSource.LocksList) {
                // Example: the condition "10" highlights rows named "Room 101" and "Room 210" and
                // clears the highlight on every other row.
                lk.Highlighted = String.IsNullOrEmpty(SelectionCondition) || lk.Name.Contains(SelectionCondition);
            }
        }

        private void ClearLocksSelection() {
            foreach (var lk in DataSource.LocksList) {
                lk.Highlighted = false;
            }
        }

        /// <summary>
        /// Ensures a group exists, collects the checked locks, assigns them to the group and saves.
        /// It then lets StartLockPrgDialogModel confirm the transmission and runs it behind a wait
        /// notification. Only a successful run resets the rows and shows the completion message.
        /// </summary>
        private void ProgramGuestCards() {
            if (DataSource.SelectedGroup == null) {
                if (!UINotifications.RequireConfirmation(LocksViewStrings.GuestCardsView_CreateGroupBeforeProgrammingConfirmation)) {
                    return;
                }
                // Declining the confirmation returns before anything is assigned or saved.
                GenerateAndSelectVisitorsGroup();
            }

            var locksToProgramm = DataSource.LocksList.Where(g => g.ProgrammCard).Select(g => g.Lock).ToList();
            if(OperationMode == OperationMode.Hotel) {
                
                // Single throws unless exactly one row is both checked and main. In Hotel mode,
                // CanProgrammCards enables the command only in that case.
                var mainLock = DataSource.LocksList.Where(g => g.ProgrammCard && g.IsMain).Select(g => g.Lock).Single();

                // Moves the main lock to the front of the list. Checked rows A, M (main), B become
                // M, A, B before they are passed to AssignLocksToVisitorsGroup.
                locksToProgramm.Remove(mainLock);
                locksToProgramm.Insert(0, mainLock);
            }

            DataService.AssignLocksToVisitorsGroup(locksToProgramm, DataSource.SelectedGroup);
            // The assignment is saved before the dialog opens, so it stays stored even if the
            // transmission is cancelled.
            DataService.SaveChanges();

            // Only the selected group is transmitted. ProgrammCards later reads
            // AdministrationCode, DatabaseIdentifier and Adapter from this action, which the
            // dialog model receives.
            var action = new UnitDataTransmissionAction()
                             {
                                 DataTransmissionKind = UnitDataTransmissionKind.GuestCardProgramming, 
                                 VisitorsGroups = new[]{DataSource.SelectedGroup}
                             };

            // If the dialog does not confirm, the method returns with the assignment already
            // saved.
            if (!ActivateDialogViewModel<StartLockPrgDialogModel>(vm => vm.DataTransmissionAction = action)) return;
            // ShowWait runs ProgrammCards with CancelCardProgramm as its cancel callback. The
            // follow-up steps run only when it returns true.
            if (UINotifications.ShowWait(LocksViewStrings.GuestCardsView_CardProgrammingMessage, () => ProgrammCards(action), CancelCardProgramm)) {
                // Restores each row's check from its lock's ProgrammCardsAlways flag, so the next
                // run starts from the stored defaults.
                DataSource.LocksList.ForEach(i => i.ProgrammCard = i.ProgrammCardAlways);
                DataService.SaveChanges();

                // Recomputes IsInGroup, because the group's locks were just reassigned.
                OnSelectedGroupChanged();

                UINotifications.ShowInformation(LocksViewStrings.GuestCardsView_ProgrammingIsCompletedMessage);
            }
        }

        /// <summary>
        /// Forwards the action's fields to the interaction service. VisitorsGroups is the only one
        /// set in this view model.
        /// </summary>
        private void ProgrammCards(UnitDataTransmissionAction action) {
            InteractionService.ProgrammGuestCards(action.AdministrationCode, action.DatabaseIdentifier, action.Adapter, action.VisitorsGroups);
        }

        /// <summary>
        /// Cancel callback for the wait notification. It stops whatever operation the interaction
        /// service is running.
        /// </summary>
        private void CancelCardProgramm() {
            InteractionService.CancelCurrentOperation();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each command pairs an execute handler with a can-execute predicate defined in its region
        /// below.
        /// </summary>
        private void InitializeCommands() {
            _saveCommand = new DelegateCommand<object>(OnSave, CanSave);
            _generateVisitorsGroupCommand = new DelegateCommand<object>(OnGenerateGroup, CanGenerateGroup);
            _deleteVisitorsGroupCommand = new DelegateCommand<object>(OnDeleteGroup, CanDeleteGroup);
            _programmCardsCommand = new DelegateCommand<object>(OnProgrammCards, CanProgrammCards);
            _selectRowsCommand = new DelegateCommand<string>(OnSelectRow, CanSelectRow);
        }

        /// <summary>
        /// Read from Settings on every access, so a mode change is seen the next time a predicate
        /// is evaluated.
        /// </summary>
        public ALROLIO.Dal.Entities.OperationMode OperationMode { get { return Settings.OperationMode; } }

        #region SelectRows command

        public ICommand SelectRowsCommand
        {
            get { return _selectRowsCommand; }
        }

        /// <summary>
        /// Only the exact argument "select" highlights rows. Any other value, including null,
        /// clears all highlights.
        /// </summary>
        private void OnSelectRow(string args)
        {
            if (args == "select")
            {
                SelectLocks();
            }
            else
            {
                ClearLocksSelection();
            }
        }

        private bool CanSelectRow(string args)
        {
            return true;
        }
        
        #endregion

        #region ProgrammCards command

        public ICommand ProgrammCardsCommand
        {
            get { return _programmCardsCommand;}
        }

        private void OnProgrammCards(object arg) {
            ProgramGuestCards();
        }

        private bool CanProgrammCards(object arg) {
            if (OperationMode == OperationMode.Hotel) {
                // Hotel mode requires exactly one lock that is both programmed and main. Other
                // modes require at least one programmed lock.
                return DataSource.LocksList.Where(i => i.ProgrammCard && i.IsMain).Count() == 1;
            }
            // Outside Hotel mode IsMain is ignored, and any checked row enables programming.
            return DataSource.LocksList.Any(i => i.ProgrammCard);
        }

        #endregion

        #region DeleteVisitorsGroup command

        public ICommand DeleteVisitorsGroupCommand {
            get { return _deleteVisitorsGroupCommand;}
        }

        private void OnDeleteGroup(object arg) {
            // The confirmation text is formatted with the group number. CanDeleteGroup keeps
            // SelectedGroup non-null when the command runs.
            if (!UINotifications.RequireConfirmation(String.Format(LocksViewStrings.GuestCardsView_DeleteVisitorsGroupConfirmation, DataSource.SelectedGroup.GroupNumber))) {
                return;
            }

            RemoveVisitorsGroup();
        }

        private bool CanDeleteGroup(object arg) {
            // Groups cannot be deleted or generated in Hotel mode.
            return DataSource.SelectedGroup != null && Settings.OperationMode != OperationMode.Hotel;
        }

        #endregion

        #region GenerateVisitorsGroup command

        public ICommand GenerateVisitorsGroupCommand {
            get { return _generateVisitorsGroupCommand; }
        }

        private void OnGenerateGroup(object arg) {
            if (!UINotifications.RequireConfirmation(LocksViewStrings.GuestCardsView_CreateNewVisitorsGroupConfirmation)) {
                return;
            }

            GenerateAndSelectVisitorsGroup();
        }

        private bool CanGenerateGroup(object arg) {
            // Reads Settings directly, which gives the same value as the OperationMode property.
            return Settings.OperationMode != OperationMode.Hotel;
        }

        #endregion

        #region Save command

        public override ICommand SaveCommand {
            get { return _saveCommand; }
        }

        private void OnSave(object arg) {
            DataService.SaveChanges();
        }

        private bool CanSave(object arg) {
            // Saving is disabled while the selected group reports a validation error through
            // IDataErrorInfo.Error. Otherwise it is enabled only when the service reports pending
            // group or lock changes.
            if(DataSource.SelectedGroup != null && !String.IsNullOrEmpty(((System.ComponentModel.IDataErrorInfo)DataSource.SelectedGroup).Error)) return false;
            return DataService.VisitorsGroupsHaveChanges || DataService.LocksHaveChanges;
        }

        #endregion 

        #endregion
    }
}
