/*
 * Drives the hotel setup screen: building levels and rooms from a level range, assigning room-door
 * locks, generating hotel keys, exporting and saving. FunctionalityStarted loads locks and the
 * service's current rooms; ApplyLevelsRange turns MinLevel..MaxLevel into one LevelGenerationData
 * per level; GenerateRooms clears the service and adds rooms numbered level times adjustment plus
 * index, then rebuilds Rooms. Each RoomViewModel wraps a Room entity and resolves its lock through
 * a delegate back to this view model's lock list, so lock serials only resolve after
 * FunctionalityStarted. Edits go to the service's entities and are persisted only by SaveCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using ALROLIO.Common;
using ALROLIO.Common.Collections;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.Installation.Settings;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.HotelSetup {
    public class HotelSetupViewModel : FunctionalityViewModel {
        #region Fields

        /// <summary>
        /// Null until FunctionalityStarted fills it; GetLockById reads it.
        /// </summary>
        private IList<Lock> _locks;

        /// <summary>
        /// Set on start to true when the service holds no rooms yet.
        /// </summary>
        private bool _isGenerateRoomsMode;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// These three collections are created once and never replaced, so view bindings to them
        /// stay valid; LockItems is created later.
        /// </summary>
        public HotelSetupViewModel() {
            GeneratorData = new RoomsGeneratorData();
            Rooms = new RangedObservableCollection<RoomViewModel>();
            SelectedRooms = new ObservableCollection<RoomViewModel>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Injected by Unity after construction, so none of these services can be used in the
        /// constructor.
        /// </summary>
        [Dependency]
        public ILocksDataService LockDataService { get; set; }

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        [Dependency]
        public IHotelSetupService HotelSetupService { get; set; }

        [Dependency]
        public IInstallerSettings InstallerSettings { get; set; }

        [Dependency]
        public IVersionStrategy VersionStrategy { get; set; }

        public RangedObservableCollection<RoomViewModel> Rooms { get; private set; }

        public ObservableCollection<LockItem> LockItems { get; private set; }

        /// <summary>
        /// The limits come from the version strategy and are only exposed here, not checked against
        /// Rooms.
        /// </summary>
        public int MaxHotelRoomsCount {
            get { return VersionStrategy.MaxHotelRoomsCount; }
        }

        public int MaxHotelLevelsCount {
            get { return VersionStrategy.MaxHotelLevelsCount; }
        }

        public bool IsGenerateRoomsMode {
            get { return _isGenerateRoomsMode; }
            set { SetProperty(ref _isGenerateRoomsMode, value, "IsGenerateRoomsMode"); }
        }

        public RoomsGeneratorData GeneratorData { get; private set; }

        public ObservableCollection<RoomViewModel> SelectedRooms { get; private set; }

        #endregion

        #region Commands

        private ICommand _applyLevelsRangeCommand;
        private ICommand _generateRoomsCommand;
        private ICommand _exportCommand;
        private ICommand _createKeysCommand;
        private ICommand _createKeysInMarkedAreaCommand;
        private ICommand _saveCommand;

        /// <summary>
        /// Each command is created on first read and cached in its field.
        /// </summary>
        public ICommand ApplyLevelsRangeCommand {
            get { return _applyLevelsRangeCommand ?? (_applyLevelsRangeCommand = new DelegateCommand(ApplyLevelsRangeExecute, ApplyLevelsRangeCanExecute)); }
        }

        public ICommand GenerateRoomsCommand {
            get { return _generateRoomsCommand ?? (_generateRoomsCommand = new DelegateCommand(GenerateRoomsExecute, GenerateRoomsCanExecute)); }
        }

        public ICommand ExportCommand {
            get { return _exportCommand ?? (_exportCommand = new DelegateCommand(ExportExecute, ExportCanExecute)); }
        }

        public ICommand CreateKeysCommand {
            get { return _createKeysCommand ?? (_createKeysCommand = new DelegateCommand(CreateKeysExecute, CreateKeysCanExecute)); }
        }

        public ICommand CreateKeysInMarkedAreaCommand {
            get { return _createKeysInMarkedAreaCommand ?? (_createKeysInMarkedAreaCommand = new DelegateCommand(CreateKeysInMarkedAreaExecute, CreateKeysInMarkedAreaCanExecute)); }
        }

        private void ApplyLevelsRangeExecute() {
            GeneratorData.GenerateLevelsData();
        }

        private bool ApplyLevelsRangeCanExecute() {
            return true;
        }

        private void GenerateRoomsExecute() {
            // Confirmation is asked only when rooms already exist; declining leaves the service
            // and Rooms untouched.
            if (Rooms.Any() && !UINotificationsService.RequireConfirmation(HotelSetupViewStrings.GenerateRoomsConfirmation)) return;

            using (CursorOverrider.Wait()) {
                // Clearing first makes generation replace the setup rather than append. Level 2
                // with RoomsCount 3 and adjustment 100 adds rooms 201, 202 and 203.
                HotelSetupService.ClearData();
                foreach (var levelData in GeneratorData.LevelsData) {
                    for (int i = 1; i <= levelData.RoomsCount; i++) {
                        HotelSetupService.AddRoom(levelData.AdjustRoomNumber(i), levelData.Level);
                    }
                }

                // The list is rebuilt from the service so the view shows the entities it now
                // holds.
                var rooms = HotelSetupService.Rooms.Select(room => new RoomViewModel(room, GetLockById));
                Rooms.ReplaceAllRange(rooms);
            }
        }

        private bool GenerateRoomsCanExecute() {
            // Stays false until ApplyLevelsRange has produced level data.
            return GeneratorData.LevelsData.Any();
        }

        private void ExportExecute() {
            var nonConfiguredData = HotelSetupService.GetNonConfiguredExportData();
            // When some rooms lack configuration they are listed in a dialog, and export goes on
            // only if the dialog returns true; false or null cancels.
            if (nonConfiguredData.Any()) {
                bool? dialogResult = ActivateDialogViewModelCommon<ExportHotelSetupDialogViewModel>(
                    vm => vm.NonConfiguredRooms = new ObservableCollection<ExportRoomViewModel>(nonConfiguredData.SelectMany(l => l.Rooms).Select(r => new ExportRoomViewModel(r))));
                if (dialogResult != true) return;
            }

            // The picker starts in the folder of the last export path, or null when none is
            // stored.
            var initialPath = !string.IsNullOrEmpty(InstallerSettings.LastRoomsExportPath) ? System.IO.Path.GetDirectoryName(InstallerSettings.LastRoomsExportPath) : null;
            var dialogFileName = PathSelectionHelper.SelectFile(
                HotelSetupViewStrings.DefaultHotelSetupExportFilename,
                HotelSetupViewStrings.HotelSetupExportFilter,
                false,
                initialPath);

            // A null or empty name means the user cancelled the picker.
            if (string.IsNullOrEmpty(dialogFileName)) return;

            try {
                using (CursorOverrider.Wait()) {
                    HotelSetupService.ExportHotelSetup(dialogFileName);
                }

                UINotificationsService.ShowInformation(HotelSetupViewStrings.ExportHotelSetupSuccessMessage);
            }
            catch (BlException e) {
                e.HandleLog();
                UINotificationsService.ShowError(e.Message);
            }
            catch (Exception e) {
                e.HandleUiNotify();
            }
        }

        private bool ExportCanExecute() {
            return Rooms != null && Rooms.Count > 0;
        }

        private void CreateKeysExecute() {
            // Rooms without a lock are skipped rather than blocking the command.
            GenerateKeys(Rooms.Where(r => r.LockId.HasValue));
        }

        private bool CreateKeysCanExecute() {
            return Rooms.Any(r => r.LockId.HasValue);
        }

        private void CreateKeysInMarkedAreaExecute() {
            GenerateKeys(SelectedRooms);
        }

        private bool CreateKeysInMarkedAreaCanExecute() {
            // Unlike CreateKeys, every marked room must have a lock, otherwise the command is
            // disabled.
            return SelectedRooms.Count > 0 && SelectedRooms.All(r => r.LockId.HasValue);
        }

        private void GenerateKeys(IEnumerable<RoomViewModel> rooms) {
            foreach (var room in rooms) {
                // Level and room numbers are cast to ushort, which wraps values outside 0..65535;
                // 70000 becomes 4464.
                room.Key = HotelSetupService.GenerateHotelKey((ushort) room.LevelNumber, (ushort) room.RoomNumber, room.LockSerialNumber);
            }
            // The Key setter raises no change, so the view is told to refresh its rooms
            // explicitly.
            View<HotelSetupView>().RefreshRooms();
        }

        public override ICommand SaveCommand {
            get { return _saveCommand ?? (_saveCommand = new DelegateCommand(SaveExecute, SaveCanExecute)); }
        }

        private void SaveExecute() {
            HotelSetupService.SaveChanges();
        }

        private bool SaveCanExecute() {
            return HotelSetupService.HotelSetupHaveChanges;
        }

        #endregion

        public override Control RegisterButtonsControl() {
            return new HotelCodeSetupButtonsControl();
        }

        public override void FunctionalityStarted() {
            // Lock data is refreshed before filtering so newly added locks appear.
            LockDataService.RefreshData();
            // Only room-door locks are kept; this list also backs GetLockById, so a room holding
            // a lock in another mode shows no serial.
            _locks = LockDataService.Locks.Where(l => l.DoorModeTyped == DoorMode.RoomDoor).ToList();
            LockItems = new ObservableCollection<LockItem>(_locks.Select(l => new LockItem {
                Name = l.Name,
                LockId = l.LockId
            }));
            // A blank entry at index 0 with a null id lets the user clear a room's lock.
            LockItems.Insert(0, new LockItem {Name = string.Empty, LockId = null});
            // LockItems is replaced by a new collection, so its change is raised by name.
            RaisePropertyChanged("LockItems");

            IsGenerateRoomsMode = !HotelSetupService.Rooms.Any();
            var rooms = HotelSetupService.Rooms.Select(room => new RoomViewModel(room, GetLockById));
            Rooms.ReplaceAllRange(rooms);
        }

        private Lock GetLockById(int? lockId) {
            // Returns null when no kept lock matches, which makes LockSn empty; two locks with the
            // same id make SingleOrDefault throw.
            return _locks.SingleOrDefault(l => lockId == l.LockId);
        }

        public sealed class LockItem {
            public string Name { get; set; }
            public int? LockId { get; set; }
        }
    }

    public sealed class RoomsGeneratorData : NotificationObject {
        #region Fields

        private decimal _minLevel;
        private decimal _maxLevel;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// The defaults give two levels, 0 and 1, when the range is applied unchanged.
        /// </summary>
        public RoomsGeneratorData() {
            MinLevel = 0;
            MaxLevel = 1;
            LevelsData = new RangedObservableCollection<LevelGenerationData>();
        }

        #endregion

        #region Properties

        public decimal MinLevel {
            get { return _minLevel; }
            set { SetProperty(ref _minLevel, value, () => MinLevel); }
        }

        public decimal MaxLevel {
            get { return _maxLevel; }
            set { SetProperty(ref _maxLevel, value, () => MaxLevel); }
        }

        public RangedObservableCollection<LevelGenerationData> LevelsData { get; private set; }

        #endregion

        public void GenerateLevelsData() {
            // Both bounds are truncated to int: MinLevel 1 and MaxLevel 3 give a count of 3 and
            // levels 1, 2, 3, each with one room and adjustment 100. MaxLevel below MinLevel minus
            // one gives a negative count and Range throws.
            LevelsData.ReplaceAllRange(from lvl in Enumerable.Range((int) MinLevel, (int) (MaxLevel - MinLevel) + 1)
                                       select new LevelGenerationData {
                                           Level = lvl,
                                           RoomsCount = 1,
                                           LevelRoomAdjustment = 100
                                       });
        }
    }

    public sealed class LevelGenerationData {
        public int Level { get; set; }
        public int RoomsCount { get; set; }
        public int LevelRoomAdjustment { get; set; }

        public int AdjustRoomNumber(int num) {
            // Level 3 with adjustment 100 and index 7 gives room number 307.
            return Level*LevelRoomAdjustment + num;
        }
    }

    public sealed class RoomViewModel : NotificationObject {

        #region Fields

        private readonly Room _room;
        private readonly Level _level;
        private readonly Func<int?, Lock> _getLock;

        #endregion

        #region Constructors and Destructor

        public RoomViewModel(Room room, Func<int?, Lock> getLock) {
            _room = room;
            // The level is captured once, so LevelNumber keeps this entity even if the room's
            // Level changes later.
            _level = room.Level;
            _getLock = getLock;
        }

        #endregion

        #region Properties

        public int LevelNumber {
            get { return _level.Number; }
        }

        public int RoomNumber {
            get { return _room.Number; }
        }

        public int? LockId {
            get { return _room.LockId; }
            set {
                // Only a real change stores the id, resets the room's hotel key, which belongs to
                // the old lock, and refreshes LockSn.
                if (_room.LockId != value) {
                    _room.LockId = value;
                    _room.ResetHotelKey();
                    RaisePropertyChanged(() => LockSn);
                }
            }
        }

        public string LockSn {
            get {
                // The lock is looked up on every read through the delegate, so it reflects the
                // current lock list.
                var alrolioUnit = _getLock(LockId);
                return alrolioUnit != null ? alrolioUnit.SerialNumber : String.Empty;
            }
        }

        public byte[] LockSerialNumber {
            get { return _room.LockSerialNumber; }
        }

        public string Key {
            get { return _room.HotelKey; }
            // The new key is stored together with the room's current lock serial number.
            set { _room.SetHotelKey(value, _room.LockSerialNumber); }
        }

        public string HiddenKey {
            get { return Key; }
        }

        #endregion
    }
}
