/*
 * Drives the user-management screen. When the functionality starts, it loads the users from
 * UserDataService into a paged list of UserViewModel wrappers. It also exposes lazily created
 * commands that the view binds to: adding, removing, saving, importing and exporting users, and
 * learning, editing, cutting, pasting and deleting the identifiers attached to the selected user.
 * Most command handlers act on SelectedUser, pass the real work to the injected services, and then
 * raise change notifications on the wrapper so the grid shows the new state. FunctionalityStarted
 * fills _users, the nickname generator and PagedSource, which most commands read, and
 * FunctionalityClosing returns a flag that SaveUsersExecute sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CommonServiceLocator;
using Unity;
using Microsoft.Win32;
using ALROLIO.Common;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Helpers;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;
using ALROLIO.UI.Functionality.Common.ChangeConnection;
using ALROLIO.UI.Functionality.Common.QrScanner;
using ALROLIO.UI.Functionality.Common.ScanQrCodeModels;
using ALROLIO.UI.Functionality.Common.SelectLock;
using ALROLIO.UI.Functionality.Users.Keys;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.Users
{
  public partial class UsersViewModel : FunctionalityViewModel
  {
    /// <summary>
    /// Unity fills each [Dependency] property after the object is constructed, so none of these
    /// services can be used in the constructor below, which only builds the static choice lists.
    /// </summary>
    [Dependency]
    public ITimerDataService TimerDataService { get; set; }
    [Dependency]
    public IUserDataService UserDataService { get; set; }
    [Dependency]
    public ILocksDataService LockDataService { get; set; }
    [Dependency]
    public IVersionStrategy VersionStrategy { get; set; }
    [Dependency]
    public IUINotificationsService UINotificationsService { get; set; }
    [Dependency]
    public IEntityFactory EntityFactory { get; set; }
    [Dependency]
    public ISettingsService SettingsService { get; set; }
    [Dependency]
    public IClientsManager ClientsManager { get; set; }
    [Dependency]
    public IMobileClientCsvImporter CsvImporter { get; set; }
    [Dependency]
    public IHotelSetupService HotelSetupService { get; set; }

    /// <summary>
    /// Pairs a boolean gender value with its localized caption for a picker; the constructor makes
    /// true the male entry and false the female one.
    /// </summary>
    public class Gender
    {
      public bool Value { get; set; }
      public string Text { get; set; }
    }
    /// <summary>
    /// Pairs an AccessRight value with its display text; the ARights list built from these is also
    /// handed to the CSV printer.
    /// </summary>
    public class ARight
    {
      public AccessRight Value { get; set; }
      public string Text { get; set; }
    }
    /// <summary>
    /// Pairs a Timer with its caption; FunctionalityStarted uses Timer.Empty for the first,
    /// "nothing" entry.
    /// </summary>
    public class TimerDescr
    {
      public Timer Value { get; set; }
      public string Text { get; set; }
    }
    /// <summary>
    /// Index values passed as the int parameter of the fingerprint commands, 0 and 1.
    /// LearnFingerprintCanExecute and DeleteFingerprintCanExecute give FS1 its own slot checks and
    /// treat every other value like FS2.
    /// </summary>
    public const int FS1 = 0;
    public const int FS2 = 1;

    #region Constructor
    /// <summary>
    /// Builds the fixed choice lists for the user grid. ARights is a mutable List so
    /// FunctionalityStarted can append an entry to it later.
    /// </summary>
    public UsersViewModel()
    {
      // The order of this list is the order the five fixed rights are offered in;
      // AccessRight.FsPlus is not here and is appended at start-up only when fingerscan management
      // is enabled.
      ARights = new List<ARight>
        {
            new ARight
            {
                Value = AccessRight.Individual,
                Text = UsersViewStrings.AccessRight_Individual,
            },
            new ARight
            {
                Value = AccessRight.No,
                Text = UsersViewStrings.AccessRight_No
            },
            new ARight
            {
                Value = AccessRight.PersonAddit1,
                Text = UsersViewStrings.AccessRight_PersonAddit1,
            },
            new ARight
            {
                Value = AccessRight.PersonAddit2,
                Text = UsersViewStrings.AccessRight_PersonAddit2,
            },
            new ARight
            {
                Value = AccessRight.Admin,
                Text = UsersViewStrings.AccessRight_Admin,
            },
        };

      Genders = new List<Gender>
        {
            new Gender
            {
                Value=true,
                Text = UsersViewStrings.UserGender_Male,
            },
            new Gender
            {
                Value=false,
                Text = UsersViewStrings.UserGender_Female,
            },
        };

      // Salutations comes directly from the localized strings rather than being built here.
      Salutations = UsersViewStrings.SalutationValues;
    }
    #endregion

    public IList<string> Salutations { get; private set; }

    public IList<Gender> Genders { get; private set; }
    public IList<ARight> ARights { get; private set; }
    /// <summary>
    /// TimerDescrs stays null until FunctionalityStarted builds it, so bindings see no timers
    /// before then.
    /// </summary>
    public IList<TimerDescr> TimerDescrs { get; private set; }

    /// <summary>
    /// Set from UserDataService.Users in FunctionalityStarted and read by export, hotel setup and
    /// several can-execute checks; PagedSource holds the wrappers and is updated separately through
    /// Add and Remove.
    /// </summary>
    private ObservableCollection<User> _users;
    /// <summary>
    /// One generator is shared by every wrapper, so each generated nickname is produced from the
    /// same generator, which was built over the users loaded at start-up.
    /// </summary>
    private UserNickNameGenerator _nickNameGenerator;

    /// <summary>
    /// Holds the UserViewModel wrappers in pages of SettingsService.PageSize. TotalUsersCount feeds
    /// the user-limit checks, AllUsers covers every page and CurrentUsers only the visible one.
    /// </summary>
    private PagedUsersSource _pagedSource;

    public PagedUsersSource PagedSource
    {
      get { return _pagedSource; }
      set
      {
        SetProperty(ref _pagedSource, value);
      }
    }

    /// <summary>
    /// Bound to the grid's current row. Most handlers below read it directly, and only the
    /// CanExecute checks that test it for null disable those commands when no row is selected.
    /// </summary>
    private UserViewModel _selectedUser;

    public UserViewModel SelectedUser
    {
      get { return _selectedUser; }
      set
      {
        SetProperty(ref _selectedUser, value);
      }
    }

    #region AddUser & RemoveUser
    private ICommand _addUserCommand;

    /// <summary>
    /// Each command is created on first get and cached in its backing field, so every binding
    /// receives the same instance and its CanExecute delegate.
    /// </summary>
    public ICommand AddUserCommand
    {
      get { return _addUserCommand ?? (_addUserCommand = new DelegateCommand(AddUserExecute, AddUserCanExecute)); }
    }

    /// <summary>
    /// Its backing field _removeUserCommand is declared further down, next to the hotel-user
    /// command field.
    /// </summary>
    public ICommand RemoveUserCommand
    {
      get { return _removeUserCommand ?? (_removeUserCommand = new DelegateCommand(RemoveUserExecute, RemoveUserCanExecute)); }
    }
    #endregion

    #region Save Command
    private ICommand _saveUsersCommand;
    /// <summary>
    /// The value FunctionalityClosing returns; in this class only SaveUsersExecute writes it.
    /// </summary>
    private bool _allowViewModelClose;

    /// <summary>
    /// Enabled only while UserDataService reports unsaved user changes, so the save button follows
    /// the data service rather than the wrappers' HasChanges flags.
    /// </summary>
    public override ICommand SaveCommand
    {
      get { return _saveUsersCommand ?? (_saveUsersCommand = new DelegateCommand(SaveUsersExecute, () => UserDataService.UsersHaveChanges)); }
    }
    #endregion

    #region Import/Export Commands
    private ICommand _importUsersCommand;
    /// <summary>
    /// Imports users from a CSV file; the view-actions menu lists it only when the version allows
    /// import and export.
    /// </summary>
    public ICommand ImportUsersCommand
    {
      get { return _importUsersCommand ?? (_importUsersCommand = new DelegateCommand(ImportUsersExecute)); }
    }
    private ICommand _exportUsersCommand;
    /// <summary>
    /// Enabled once users are loaded and at least one exists; the menu lists it together with the
    /// import entry.
    /// </summary>
    public ICommand ExportUsersCommand
    {
      get { return _exportUsersCommand ?? (_exportUsersCommand = new DelegateCommand(ExportUsersExecute, ExportUsersCanExecute)); }
    }

    private ICommand _importUsersFromAnotherClientCommand;
    /// <summary>
    /// Replaces the current non-virtual users with users read from another database; the menu lists
    /// it only when the version allows it.
    /// </summary>
    public ICommand ImportUsersFromAnotherClientCommand
    {
      get
      {
        return _importUsersFromAnotherClientCommand ?? (_importUsersFromAnotherClientCommand =
                new DelegateCommand(ImportUsersFromAnotherClientExecute));
      }
    }

    #endregion

    #region EKeys and Transponders Commands

    #region Learn

    private ICommand _learnEKeyCommand;
    private ICommand _learnTransponderCommand;
    public ICommand LearnEKeyCommand
    {
      get { return _learnEKeyCommand ?? (_learnEKeyCommand = new DelegateCommand(LearnEKeyExecute)); }
    }

    public ICommand LearnTransponderCommand
    {
      get { return _learnTransponderCommand ?? (_learnTransponderCommand = new DelegateCommand(LearnTransponderExecute)); }
    }

    #endregion

    #region Delete

    private ICommand _deleteEKeyCommand;
    private ICommand _deleteTransponderCommand;
    private ICommand _deleteRemoteKeyCommand;
    private ICommand _deleteSmartDeviceCommand;

    public ICommand DeleteEKeyCommand
    {
      get { return _deleteEKeyCommand ?? (_deleteEKeyCommand = new DelegateCommand(DeleteEKeyExecute, DeleteEKeyCanExecute)); }
    }

    public ICommand DeleteTransponderCommand
    {
      get { return _deleteTransponderCommand ?? (_deleteTransponderCommand = new DelegateCommand(DeleteTransponderExecute, DeleteTransponderCanExecute)); }
    }

    public ICommand DeleteRemoteKeyCommand
    {
      get { return _deleteRemoteKeyCommand ?? (_deleteRemoteKeyCommand = new DelegateCommand(DeleteRemoteKeyExecute, DeleteRemoteKeyCanExecute)); }
    }

    public ICommand DeleteSmartDeviceCommand
    {
      get { return _deleteSmartDeviceCommand ?? (_deleteSmartDeviceCommand = new DelegateCommand(DeleteSmartDeviceExecute, DeleteSmartDeviceCanExecute)); }
    }
    #endregion

    #region Cut

    private ICommand _cutEKeyCommand;
    private ICommand _cutTransponderCommand;
    private ICommand _cutRemoteKeyCommand;
    private ICommand _cutSmartDeviceCommand;
    /// <summary>
    /// The user whose identifier was cut. All four cut/paste pairs share it, and ClearCutMode
    /// resets it, so only one cut is pending at a time.
    /// </summary>
    private UserViewModel _userToCutKeyData;

    public ICommand CutEKeyCommand
    {
      get { return _cutEKeyCommand ?? (_cutEKeyCommand = new DelegateCommand(CutEKeyExecute, CutEKeyCanExecute)); }
    }

    public ICommand CutTransponderCommand
    {
      get { return _cutTransponderCommand ?? (_cutTransponderCommand = new DelegateCommand(CutTransponderExecute, CutTransponderCanExecute)); }
    }

    public ICommand CutRemoteKeyCommand
    {
      get { return _cutRemoteKeyCommand ?? (_cutRemoteKeyCommand = new DelegateCommand(CutRemoteKeyExecute, CutRemoteKeyCanExecute)); }
    }

    public ICommand CutSmartDeviceCommand
    {
      get { return _cutSmartDeviceCommand ?? (_cutSmartDeviceCommand = new DelegateCommand(CutSmartDeviceExecute, CutSmartDeviceCanExecute)); }
    }

    #endregion

    #region Paste

    private ICommand _pasteEKeyCommand;
    private ICommand _pasteTransponderCommand;
    private ICommand _pasteRemoteKeyCommand;
    private ICommand _pasteSmartDeviceCommand;

    public ICommand PasteEKeyCommand
    {
      get { return _pasteEKeyCommand ?? (_pasteEKeyCommand = new DelegateCommand(PasteEKeyExecute, PasteEKeyCanExecute)); }
    }
    
    public ICommand PasteTransponderCommand
    {
      get { return _pasteTransponderCommand ?? (_pasteTransponderCommand = new DelegateCommand(PasteTransponderExecute, PasteTransponderCanExecute)); }
    }

    public ICommand PasteRemoteKeyCommand
    {
      get { return _pasteRemoteKeyCommand ?? (_pasteRemoteKeyCommand = new DelegateCommand(PasteRemoteKeyExecute, PasteRemoteKeyCanExecute)); }
    }

    public ICommand PasteSmartDeviceCommand
    {
      get { return _pasteSmartDeviceCommand ?? (_pasteSmartDeviceCommand = new DelegateCommand(PasteSmartDeviceExecute, PasteSmartDeviceCanExecute)); }
    }
    #endregion

    #region Scan
    private ICommand _scanQrEkeyCommand;
    private ICommand _scanQrTransponderCommand;
    private ICommand _scanQrRemoteKeyCommand;

    public ICommand ScanQrEKeyCommand
    {
      get { return _scanQrEkeyCommand ?? (_scanQrEkeyCommand = new DelegateCommand(ScanQrEKeyExecute)); }
    }

    public ICommand ScanQrTransponderCommand
    {
      get { return _scanQrTransponderCommand ?? (_scanQrTransponderCommand = new DelegateCommand(ScanQrTransponderExecute)); }
    }

    public ICommand ScanQrRemoteKeyCommand
    {
      get { return _scanQrRemoteKeyCommand ?? (_scanQrRemoteKeyCommand = new DelegateCommand(ScanQrRemoteKeyExecute)); }
    }
    #endregion

    #region Edit

    private ICommand _editEKeyCommand;
    private ICommand _editTransponderCommand;
    private ICommand _editRemoteKeyCommand;

    public ICommand EditEKeyCommand
    {
      get { return _editEKeyCommand ?? (_editEKeyCommand = new DelegateCommand(EditEKeyExecute)); }
    }

    public ICommand EditTransponderCommand
    {
      get { return _editTransponderCommand ?? (_editTransponderCommand = new DelegateCommand(EditTransponderExecute)); }
    }

    public ICommand EditRemoteKeyCommand
    {
      get { return _editRemoteKeyCommand ?? (_editRemoteKeyCommand = new DelegateCommand(EditRemoteKeyExecute)); }
    }
    #endregion

    #region Search

    private ICommand _searchQrEkeyCommand;
    private ICommand _searchQrTransponderCommand;
    private ICommand _searchQrRemoteKeyCommand;
    
    /// <summary>
    /// These two export commands share one routine that writes user-to-lock relations for one user
    /// or for every loaded user.
    /// </summary>
    private ICommand _exportTheRelationsOfKeyToLocksCommand;
    private ICommand _exportTheRelationsOfKeyToLocksForAllUsersCommand;

    private ICommand _searchEKeyCommand;
    private ICommand _searchTransponderCommand;



    public ICommand SearchQrEKeyCommand
    {
      get { return _searchQrEkeyCommand ?? (_searchQrEkeyCommand = new DelegateCommand(SearchQrEKeyExecute)); }
    }

    public ICommand SearchQrTransponderCommand
    {
      get { return _searchQrTransponderCommand ?? (_searchQrTransponderCommand = new DelegateCommand(SearchQrTransponderExecute)); }
    }

    public ICommand SearchQrRemoteKeyCommand
    {
      get { return _searchQrRemoteKeyCommand ?? (_searchQrRemoteKeyCommand = new DelegateCommand(SearchQrRemoteKeyExecute)); }
    }

    public ICommand ExportTheRelationsOfKeyToLocksCommand
    {
      get
      {
        return _exportTheRelationsOfKeyToLocksCommand ?? (_exportTheRelationsOfKeyToLocksCommand =
            new DelegateCommand(ExportTheRelationsOfKeyToLocksExecute, ExportTheRelationsOfKeyToLocksCanExecute));
      }
    }

    public ICommand ExportTheRelationsOfKeyToLocksForAllUsersCommand
    {
      get
      {
        return _exportTheRelationsOfKeyToLocksForAllUsersCommand ?? (_exportTheRelationsOfKeyToLocksForAllUsersCommand =
            new DelegateCommand(ExportTheRelationsOfKeyToLocksForAllUsersExecute, ExportTheRelationsOfKeyToLocksForAllUsersCanExecute));
      }
    }

    public ICommand SearchEKeyCommand
    {
      get { return _searchEKeyCommand ?? (_searchEKeyCommand = new DelegateCommand(SearchEKeyExecute)); }
    }

    public ICommand SearchTransponderCommand
    {
      get { return _searchTransponderCommand ?? (_searchTransponderCommand = new DelegateCommand(SearchTransponderExecute)); }
    }
    #endregion

    #endregion

    #region Lock Allocation Commands
    /// <summary>
    /// Allocation commands work on the remote-key lock stored on the user entity.
    /// </summary>
    private ICommand _allocateLockCommand = null;

    public ICommand AllocateLockCommand
    {
      get { return _allocateLockCommand ?? (_allocateLockCommand = new DelegateCommand(AllocateLockExecute, AllocateLockCanExecute)); }
    }

    private ICommand _removeAllAllocationsCommand = null;

    public ICommand RemoveAllAllocationsCommand
    {
      get { return _removeAllAllocationsCommand ?? (_removeAllAllocationsCommand = new DelegateCommand(RemoveAllAllocationsExecute, RemoveAllAllocationsCanExecute)); }
    }
    #endregion

    #region Fingerprint

    private ICommand _learnFingerprintCommand;
    private ICommand _premiumFingerprintCommand;
    private ICommand _standardFingerprintCommand;
    private ICommand _switchFingerprintModeCommand;
    private ICommand _deleteFingerprintCommand;
    private ICommand _compareFingerprintCommand;

    public ICommand LearnFingerprintCommand
    {
      get
      {
        return _learnFingerprintCommand ??
               (_learnFingerprintCommand = new DelegateCommand<int>(LearnFingerprintExecute, LearnFingerprintCanExecute));
      }
    }

    /// <summary>
    /// GetIsFsPremium returns a nullable flag; this command is enabled only when it is explicitly
    /// false, never when it is null, and it sets the flag to true for the given index.
    /// </summary>
    public ICommand PremiumFingerprintCommand
    {
      get
      {
        return _premiumFingerprintCommand ??
               (_premiumFingerprintCommand = new DelegateCommand<int>(fs => SelectedUser.SetIsFsPremium(fs, true),
                   fs =>
                     this.SelectedUser != null &&
                     this.SelectedUser.GetIsFsPremium(fs) != null &&
                     this.SelectedUser.GetIsFsPremium(fs) == false));
      }
    }

    /// <summary>
    /// Toggles the premium flag by trying premium first. A false flag becomes true, a true flag is
    /// set to false by the standard command, and a null flag passes neither check, so nothing
    /// happens. Example: GetIsFsPremium(FS2) == true makes the premium check fail, and the standard
    /// command sets it to false.
    /// </summary>
    public ICommand SwitchFingerprintModeCommand
    {
      get
      {
        return _switchFingerprintModeCommand ??
               (_switchFingerprintModeCommand =
                 new DelegateCommand<int>(FS =>
                 {
                   if (PremiumFingerprintCommand.CanExecute(FS))
                     PremiumFingerprintCommand.Execute(FS);
                   else if (StandardFingerprintCommand.CanExecute(FS))
                     StandardFingerprintCommand.Execute(FS);
                 }));
      }
    }

    public ICommand DeleteFingerprintCommand
    {
      get
      {
        return _deleteFingerprintCommand ??
               (_deleteFingerprintCommand = new DelegateCommand<int>(DeleteFingerprintExecute, DeleteFingerprintCanExecute));
      }
    }

    public ICommand CompareFingerprintCommand
    {
      get
      {
        return _compareFingerprintCommand ??
               (_compareFingerprintCommand = new DelegateCommand<int>(CompareFingerprintExecute, CompareFingerprintCanExecute));
      }
    }

    /// <summary>
    /// Mirror of the premium command: enabled only when the flag is exactly true, and it sets the
    /// flag to false.
    /// </summary>
    public ICommand StandardFingerprintCommand
    {
      get
      {
        return _standardFingerprintCommand ??
                 (_standardFingerprintCommand = new DelegateCommand<int>(FS => SelectedUser.SetIsFsPremium(FS, false),
                                                                         FS =>
                                                                         SelectedUser != null && SelectedUser.GetIsFsPremium(FS) != null &&
                                                                         SelectedUser.GetIsFsPremium(FS) != false));
      }
    }

    #endregion
    #region Opening Code

    /// <summary>
    /// Code generation covers the current page; deleting a code works on the selected user.
    /// </summary>
    private ICommand _generateOpeningCodeCommand;
    private ICommand _deleteOpeningCodeCommand;

    public ICommand GenerateOpeningCodeCommand
    {
      get { return _generateOpeningCodeCommand ?? (_generateOpeningCodeCommand = new DelegateCommand(GenerateOpeningCodeExecute)); }
    }

    public ICommand DeleteOpeningCodeCommand
    {
      get { return _deleteOpeningCodeCommand ?? (_deleteOpeningCodeCommand = new DelegateCommand(DeleteOpeningCodeExecute, DeleteOpeningCodeCanExecute)); }
    }

    #endregion
    #region CsvPrintCommand
    private ICommand _csvPrintUsersCommand = null;

    public ICommand CsvPrintUsersCommand
    {
      get
      {
        return _csvPrintUsersCommand ?? (_csvPrintUsersCommand = new DelegateCommand(CsvPrintUsersExecute));
      }
    }
    #endregion

    #region Import From Mobile Client Command
    private DelegateCommand _importCsvFileGeneratedOnMobileClientCommand = null;

    /// <summary>
    /// Imports a single user from a mobile-client CSV file as a new user; AddUser generates its
    /// nickname.
    /// </summary>
    public ICommand ImportCsvFielGeneratedOnMobileClientCommand
    {
      get
      {
        return _importCsvFileGeneratedOnMobileClientCommand
            ?? (_importCsvFileGeneratedOnMobileClientCommand = new DelegateCommand(ImportCsvFielGeneratedOnMobileClientExecute));
      }
    }
    private DelegateCommand _importCsvFileGeneratedOnMobileClientForUserCommand = null;

    /// <summary>
    /// Applies a mobile-client CSV file to the selected user instead of creating a new one;
    /// disabled while no user is selected.
    /// </summary>
    public ICommand ImportCsvFielGeneratedOnMobileClientForUserCommand
    {
      get
      {
        return _importCsvFileGeneratedOnMobileClientForUserCommand
            ?? (_importCsvFileGeneratedOnMobileClientForUserCommand = new DelegateCommand(ImportCsvGeneratedOnMobileClientForUserExecute, ImportCsvGeneratedOnMobileClientForUserCanExecute));
      }
    }
    #endregion
    #region Show details

    private bool _isShowDetails;

    /// <summary>
    /// A plain bound flag; nothing in this class reads it, so its effect lies with the view that
    /// binds to it.
    /// </summary>
    public bool IsShowDetails
    {
        get { return _isShowDetails; }
        set { SetProperty(ref _isShowDetails, value); }
    }
    #endregion

    #region Command СreateHotelUsersAndAssociateThemToLocks

    private DelegateCommand _createHotelUsersAndAssociateThemToLocksCommand;
    private ICommand _removeUserCommand;

    public ICommand СreateHotelUsersAndAssociateThemToLocksCommand
    {
      get
      {
        return _createHotelUsersAndAssociateThemToLocksCommand 
            ?? (_createHotelUsersAndAssociateThemToLocksCommand = 
                new DelegateCommand(СreateHotelUsersAndAssociateThemToLocksExecute, СreateHotelUsersAndAssociateThemToLocksCanExecute));
      }
    }

    /// <summary>
    /// HotelSetupService builds users from the current _users. An empty result is reported as "not
    /// created"; otherwise all of them are added in one batch without nickname generation.
    /// </summary>
    private void СreateHotelUsersAndAssociateThemToLocksExecute()
    {
        var hotelUsers = HotelSetupService.СreateHotelUsersAndAssociateThemToLocks(_users);

        if (hotelUsers.Any())
        {
            this.AddUsers(hotelUsers, false);
        }
        else
        {
            this.UINotificationsService.ShowInformation(UsersViewStrings.HotelUsersWereNotCreated);
        }
    }

    /// <summary>
    /// Enabled when at least one hotel room has both a lock id and a hotel key assigned.
    /// </summary>
    private bool СreateHotelUsersAndAssociateThemToLocksCanExecute()
    {
        return HotelSetupService.Rooms.Any(r => r.LockId != null && r.HotelKey != null);
    }


    #endregion

    #region View Actions Button

    /// <summary>
    /// The actions button is always shown, because the mobile-client import item is always present
    /// in the list below.
    /// </summary>
    public override bool IsViewActionsButtonVisible
    {
      get { return true; }
    }

    /// <summary>
    /// Built afresh on every get. Import and export come first when the version allows them, then
    /// the mobile-client CSV import, which is always added, then the optional import from another
    /// client. Hotel setup and CSV print each come with a separator before them. Example: with only
    /// CSV print enabled, the array holds the mobile import, a separator and the print item.
    /// </summary>
    public override IList<ViewActionItem> ViewActionsButtonItems
    {
      get
      {
        List<ViewActionItem> result = new List<ViewActionItem>();
        if (VersionStrategy.IsImportExportAvailable)
        {
          result.AddRange(new ViewActionItem[]
                        {
                            new ViewActionItem
                            {
                                Caption = UsersViewStrings.ButtonCaption_Import,
                                Command = this.ImportUsersCommand,
                            },
                            new ViewActionItem
                            {
                                Caption = UsersViewStrings.ButtonCaption_Export,
                                Command = this.ExportUsersCommand,
                            },
                        });
        }
        
        result.Add(new ViewActionItem
        {
            Caption = UsersViewStrings.ImportFromMobileClientCsv,
            Command = this.ImportCsvFielGeneratedOnMobileClientCommand,
        });

        if (VersionStrategy.IsImportFromAnotherClientAvailable)
        {
          result.Add(new ViewActionItem
          {
              Caption = UsersViewStrings.ButtonCaption_ImportFromAnotherClient,
              Command = this.ImportUsersFromAnotherClientCommand,
          });
        }

        if (VersionStrategy.HotelCodeSetupAvailable)
        {
            result.Add(new ViewActionItem { IsSeparator = true });
            result.Add(new ViewActionItem
            {
              Caption = UsersViewStrings.ButtonCaption_СreateHotelUsersAndAssociateThemToLocks,
              Command = СreateHotelUsersAndAssociateThemToLocksCommand,
            });
        }

        if (VersionStrategy.IsCsvPrintAvailable)
        {
            result.Add(new ViewActionItem { IsSeparator = true });
            result.Add(new ViewActionItem
            {
                Caption = UsersViewStrings.CsvPrintMenuItemCaption,
                Command = CsvPrintUsersCommand,
            });
        }

        return result.ToArray();
      }
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Supplies the toolbar control shown alongside this view.
    /// </summary>
    public override System.Windows.Controls.Control RegisterButtonsControl()
    {
      return new UsersViewButtonsControl();
    }

    /// <summary>
    /// Loads what the commands depend on: the timer choices, the optional FsPlus right, the user
    /// collection, the nickname generator and the paged source of wrappers.
    /// </summary>
    public override void FunctionalityStarted()
    {
      var timerDescrs = new List<TimerDescr>();
      // The empty-timer entry comes first so a user can be given no timer, and guest timers are
      // left out of the choices.
      timerDescrs.Add(new TimerDescr {Value = Timer.Empty, Text=UsersViewStrings.TimerNothingCaption});
      timerDescrs.AddRange(
        TimerDataService.UserTimers.Where(t => !t.IsGuestTimer).Select(t => new TimerDescr {Value = t, Text = t.Name}).ToList());
      TimerDescrs = timerDescrs;
      // TimerDescrs has a plain auto-property setter, so the change is announced here by name for
      // the bindings.
      RaisePropertyChanged("TimerDescrs");

      // Appends FsPlus after the five fixed rights when the version enables fingerscan management.
      if (VersionStrategy.FingerscanManagementIsEnabled)
        ARights.Add(new ARight
          {
            Value = AccessRight.FsPlus,
            Text = UsersViewStrings.AccessRight_FsPlus
          });

      // The lock ids are fetched once so every wrapper can check its remote-key allocation without
      // another query.
      var locksIds = LockDataService.GetLockIds();

      _users = UserDataService.Users;
      _nickNameGenerator = new UserNickNameGenerator(_users);
      this.PagedSource = new PagedUsersSource(_users.Select(u =>
      {
          var userViewModel = new UserViewModel(u);
          // A user with no remote-key lock counts as validly allocated; otherwise its lock id must
          // still exist. Example: RemoteKeyLockId 7 with lock ids {3, 5} gives false until
          // AllocateLock or RemoveAllAllocations sets it to true.
          userViewModel.IsAllocationValid = !userViewModel.User.RemoteKeyLockId.HasValue || locksIds.Contains(userViewModel.User.RemoteKeyLockId.Value);
          userViewModel.NickNameGenerator = _nickNameGenerator;
          // The wrapper gets this view model's delete routine, so deleting a code from a row goes
          // through the same confirmation and error handling as the command.
          userViewModel.DeleteCode = DeleteOpeningCode;
          return userViewModel;
      }), SettingsService.PageSize);
    }

    private void AddUserExecute()
    {
      // The entity comes from the data service, then receives the localized default first and last
      // names before it is added.
      var newUser = UserDataService.CreateUser();

      newUser.UserDetail.FirstName = UsersViewStrings.UserFirstNameDefaultValue;
      newUser.UserDetail.LastName = UsersViewStrings.UserLastNameDefaultValue;
      AddUser(newUser);
      
    }

    /// <summary>
    /// Registers the user with the data service, wraps it as changed and validly allocated,
    /// optionally generates a nickname, appends it to the paged source and selects its row. Callers
    /// passing false leave the user's nickname as it is.
    /// </summary>
    private void AddUser(User user, bool generateNickName = true)
    {
      UserDataService.AddUser(user);
      var userViewModel = new UserViewModel(user) { HasChanges = true, IsAllocationValid = true, NickNameGenerator = _nickNameGenerator };
      userViewModel.DeleteCode = DeleteOpeningCode;
      if (generateNickName)
      {
        userViewModel.GenerateNickName();
      }
      PagedSource.Add(userViewModel);
      View<UsersView>().GridRowSelector.SelectRow(userViewModel);
    }
    /// <summary>
    /// Runs the whole loop inside BatchUpdate so one fill-data bracket on the view covers all the
    /// additions.
    /// </summary>
    private void AddUsers(IEnumerable<User> users, bool generateNickName = true)
    {
      BatchUpdate(() =>
      {
        foreach (var user in users)
        {
          AddUser(user, generateNickName);
        }
      });
    }
    /// <summary>
    /// Brackets an update with the view's BeginFillData and EndFillData; the finally makes
    /// EndFillData run even when the action throws.
    /// </summary>
    private void BatchUpdate(Action updateAction)
    {
        View<UsersView>().BeginFillData();

        try
        {
            updateAction.Invoke();
        }
        finally
        {
            View<UsersView>().EndFillData();
        }
    }

    /// <summary>
    /// Caps users at the version's AvailableUsersCount: with a limit of 100 and 100 users, adding
    /// is disabled. It is also false before FunctionalityStarted sets PagedSource.
    /// </summary>
    private bool AddUserCanExecute()
    {
      return this.PagedSource != null && this.PagedSource.TotalUsersCount < VersionStrategy.AvailableUsersCount;
    }

    /// <summary>
    /// Asks for confirmation, naming the user, then removes the user from both the data service and
    /// the paged source and reselects by the old row index.
    /// </summary>
    private void RemoveUserExecute()
    {
      if (UINotificationsService.RequireConfirmation(
        string.Format(UsersViewStrings.UserDeleteConfirmationMessage, SelectedUser.FirstName, SelectedUser.LastName)))
      {
        // The index is read before removal, while the deleted row is still current.
        var index = View<UsersView>().GridRowSelector.CurrentRowIndex;
        UserDataService.RemoveUser(SelectedUser.User);
        PagedSource.Remove(SelectedUser);
        View<UsersView>().GridRowSelector.SelectRow(index);
      }
    }

    /// <summary>
    /// Virtual users cannot be removed with this command.
    /// </summary>
    private bool RemoveUserCanExecute()
    {
      return this.SelectedUser != null && !this.SelectedUser.IsVirtual;
    }

    /// <summary>
    /// Refuses to save when the paged list holds more users than the version allows, showing the
    /// limit and blocking close. Otherwise it saves through the data service and clears every
    /// wrapper's HasChanges flag. Example: 51 users with a limit of 50 shows the error with 50 and
    /// saves nothing.
    /// </summary>
    private void SaveUsersExecute()
    {
      // Set first so a successful save permits closing; the limit check below turns it back off.
      _allowViewModelClose = true;

      if (this.PagedSource.TotalUsersCount > VersionStrategy.AvailableUsersCount)
      {
        UINotificationsService.ShowError(string.Format(UsersViewStrings.UsersCountError, VersionStrategy.AvailableUsersCount));
        _allowViewModelClose = false;
        return;
      }

      UserDataService.SaveChanges();

      foreach (UserViewModel user in this.PagedSource.AllUsers)
      {
        user.HasChanges = false;
      }
    }
    /// <summary>
    /// Two-step import. The options dialog picks the mode and cancelling it aborts; a file dialog
    /// then picks the CSV. The parsed users are added with nickname generation, and a report dialog
    /// shows the count and the row errors.
    /// </summary>
    private void ImportUsersExecute()
    {
        UsersImportExportDialogViewModel viewModel = null;
        if (!this.ActivateDialogViewModel<UsersImportExportDialogViewModel>(vm => 
        {
            vm.IsImport = true;
            // The dialog view model is captured so its ImportExportMode can be read after the
            // dialog closes.
            viewModel = vm;
        }))
        {
            return;
        }

        var ofd = new OpenFileDialog
                      {
                          DefaultExt = ".csv",
                          Filter = ALROLIO.Localization.LocalizationFiles.Common.UiCommon.CsvImportFilter
                      };

        if (ofd.ShowDialog() == true)
        {
            IList<User> impUsers = null;
            IList<CsvImportError> errorsLog;
            try
            {
                using (CursorOverrider.Wait())
                {
                    impUsers = UserDataService.ImportUsersFromCsv(ofd.FileName, viewModel.ImportExportMode, out errorsLog);
                    this.AddUsers(impUsers, true);
                }

                // The report dialog is reached only when the import and the additions both
                // succeeded, so impUsers and errorsLog are assigned by then.
                this.ActivateDialogViewModel<ImportReportDialogViewModel<UsersViewModel>>(vm =>
                {
                    vm.ImportedEntriesCount = impUsers.Count;
                    vm.Errors = errorsLog;
                });
            }
            catch (Exception ex)
            {
                // Failures from parsing or from adding rows go to the shared UI handler; users
                // added before the failure stay in the list.
                ExceptionHelper.HandleUiNotify(ex);
            }
        }
    }

    /// <summary>
    /// Uses the same options dialog with IsImport false, then a save dialog with the localized
    /// default file name; every user in _users is written in the chosen mode.
    /// </summary>
    private void ExportUsersExecute()
    {
        UsersImportExportDialogViewModel viewModel = null;
        if (!this.ActivateDialogViewModel<UsersImportExportDialogViewModel>(vm =>
        {
            vm.IsImport = false;
            viewModel = vm;
        }))
        {
            return;
        }

        var sfd = new SaveFileDialog
                      {
                          FileName = UsersViewStrings.DefaultUserCsvExportName,
                          DefaultExt = ".csv",
                          Filter = ALROLIO.Localization.LocalizationFiles.Common.UiCommon.CsvExportFilter
                      };

        if (sfd.ShowDialog() == true)
        {
            try
            {
                using (CursorOverrider.Wait())
                {
                    UserDataService.ExportUsersToCsv(sfd.FileName, _users, viewModel.ImportExportMode);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleUiNotify(ex);
            }
        }
    }

    private bool ExportUsersCanExecute()
    {
      return _users != null && _users.Count > 0;
    }

    /// <summary>
    /// Reads users from another database. The operator picks an existing SQL Server or local
    /// connection and confirms a migration if one is needed. The source is then migrated, the
    /// imported names are verified, and only after that are the current non-virtual users removed
    /// and the imported ones added.
    /// </summary>
    private void ImportUsersFromAnotherClientExecute()
    {      
      var changeConnElement = ServiceLocator.Current.GetInstance<ChangeConnectionDialog>();
      changeConnElement.ConnectionTypeChoices = ConnectionType.SqlServerExist |
          ConnectionType.LocalExist;
      changeConnElement.Owner = System.Windows.Application.Current.MainWindow;

      bool? changeConnDialogResult = changeConnElement.ShowDialog();
      // Only an explicit false cancels; a null dialog result continues with the import.
      if (changeConnDialogResult == false)
        return;

      try
      {
          using (CursorOverrider.Wait())
          {
            var connectionSettings = changeConnElement.ConnectionSettings;

            // The confirmation comes before ExecuteMigrationIfRequired, so declining returns
            // before any migration is run.
            if (ClientsManager.IsMigrationRequired(connectionSettings, null))
            {
                if (!this.UINotificationsService.RequireConfirmation(ALROLIO.Localization.LocalizationFiles.Common.UiCommon.MigrationRequiredConfirmation))
                    return;
            }

            ClientsManager.ExecuteMigrationIfRequired(connectionSettings, null);

            var users = UserDataService.ImportUsersFromAnotherClient(connectionSettings);

            // VerifyUsersNames can ask the operator through the callback; a false result stops the
            // import before any current user is removed.
            if (!VirtualUserHelper.VerifyUsersNames(users, ALROLIO.Localization.LocalizationFiles.Common.UiCommon.UserNamesModificationConfirmation,
                message => this.UINotificationsService.RequireConfirmation(message)))
            {
                return;
            }

            // Virtual users stay; all others are removed before the imported users are added
            // without nickname generation.
            RemoveUsers(false);

            AddUsers(users, false);
          }
      }
      catch (Exception ex)
      {
        ExceptionHelper.HandleUiNotify(ex);
      }
    }
    /// <summary>
    /// Удаляет всех пользователей.
    /// </summary>
    /// <param name="removeVirtualUsers">
    /// Указывает, следует ли удалить виртуальных пользователей.
    /// </param>
    private void RemoveUsers(bool removeVirtualUsers = true)
    {
        // A user is kept for deletion when it is not virtual, or when virtual users are to be
        // removed as well. ToArray takes a snapshot, so removing from the paged source cannot
        // disturb the loop.
        var usersToDelete = PagedSource.AllUsers.Where(u => !u.IsVirtual || removeVirtualUsers).ToArray();

        foreach (var user in usersToDelete)
        {
            UserDataService.RemoveUser(user.User);
        }

        PagedSource.Remove(usersToDelete);
    }


    /// <summary>
    /// Asks for confirmation, then the data service learns an EKey into the selected user and the
    /// wrapper raises its EKey change. Business exceptions show their own message, and anything
    /// else goes to the shared handler.
    /// </summary>
    private void LearnEKeyExecute()
    {
      if (!this.UINotificationsService.RequireConfirmation(UsersViewStrings.EKeyLearnConfirmationMessage))
      {
        return;
      }

      try
      {
          using (CursorOverrider.Wait())
          {
            UserDataService.LearnEKey(SelectedUser.User);
            SelectedUser.RaiseEKeyChanged();
          }
      }
      catch (BlException ex)
      {
        UINotificationsService.ShowError(ex.Message);
      }
      catch (Exception ex)
      {
        ExceptionHelper.HandleUiNotify(ex);
      }

    }

    /// <summary>
    /// Same flow as LearnEKeyExecute but without a confirmation step, and it raises the transponder
    /// change instead.
    /// </summary>
    private void LearnTransponderExecute()
    {
        try
        {
            using (CursorOverrider.Wait())
            {
                UserDataService.LearnTransponder(SelectedUser.User);
                SelectedUser.RaiseTransponderChanged();
            }
        }
        catch (BlException ex)
        {
          UINotificationsService.ShowError(ex.Message);
        }
        catch (Exception ex)
        {
            ExceptionHelper.HandleUiNotify(ex);
        }
    }

    private void ExportTheRelationsOfKeyToLocksExecute()
    {
        ExportTheRelationsOfKeyToLocks(SelectedUser.User);
    }
    /// <summary>
    /// Enabled only for a selected user that qualifies under IsAppropriateUserForExport.
    /// </summary>
    private bool ExportTheRelationsOfKeyToLocksCanExecute()
    {
        return SelectedUser != null && IsAppropriateUserForExport(SelectedUser.User);
    }

    private void ExportTheRelationsOfKeyToLocks(User user)
    {
        ExportTheRelationsOfKeyToLocks(new[] { SelectedUser.User });
    }
    /// <summary>
    /// Asks for a target file and returns when none is chosen. The hotel service then writes the
    /// relations of the given users, and the written file is packed into a zip in the same folder
    /// for an email message. Business failures are logged and shown as a generic export error.
    /// </summary>
    private void ExportTheRelationsOfKeyToLocks(IEnumerable<User> users)
    {
        var filePath = PathSelectionHelper.SelectFile("Relations of key to locks", ALROLIO.Localization.LocalizationFiles.Common.UiCommon.XmlExportFilter, true);
        if (string.IsNullOrEmpty(filePath))
        {
            return;
        }

        try
        {
            this.HotelSetupService.ExportRelationshipsBetweenUsersAndLocks(users, filePath);

            var excelFileName = System.IO.Path.GetFileName(filePath);
            // ChangeExtension turns the fixed title into "Relations of key to locks.zip".
            var zipFileName = System.IO.Path.ChangeExtension("Relations of key to locks", ".zip");
            var folderPath = System.IO.Path.GetDirectoryName(filePath);

            MailMessageHelper.CreateZipAndEmailMessage(excelFileName, folderPath, zipFileName);
        }
        catch (BlException ex)
        {
            ExceptionHelper.HandleLog(ex);
            this.UINotificationsService.ShowError(UsersViewStrings.ExportFailed);
        }
        catch (Exception ex)
        {
            ExceptionHelper.HandleUiNotify(ex);
        }

    }

    /// <summary>
    /// A user qualifies when it has a non-empty smart-device key and belongs to at least one user
    /// group.
    /// </summary>
    private bool IsAppropriateUserForExport(User user)
    {
        return !string.IsNullOrEmpty(user.SmartDeviceKey) && user.UserGroups.Any();
    }

    private void ExportTheRelationsOfKeyToLocksForAllUsersExecute()
    {
        // Passes the full _users collection; the can-execute check only requires that one of them
        // qualifies.
        ExportTheRelationsOfKeyToLocks(_users);
    }
    private bool ExportTheRelationsOfKeyToLocksForAllUsersCanExecute()
    {
        return _users != null && _users.Any(u => IsAppropriateUserForExport(u));
    }

    /// <summary>
    /// The delete commands reuse CutCanExecute, so each is enabled when the selected user has a
    /// non-empty serial number of that identifier type.
    /// </summary>
    private bool DeleteEKeyCanExecute()
    {
        return this.CutCanExecute(u => u.EKeySerialNumber);
    }

    private bool DeleteTransponderCanExecute()
    {
        return this.CutCanExecute(u => u.TransponderSerialNumber);
    }

    private bool DeleteRemoteKeyCanExecute()
    {
        return this.CutCanExecute(u => u.RemoteKeySerialNumber);
    }

    private bool DeleteSmartDeviceCanExecute()
    {
        return this.CutCanExecute(u => u.SmartDeviceSerialNumber);
    }

    /// <summary>
    /// Shared body of the identifier delete handlers. After the general confirmation, deleteAction
    /// receives the selected user and a callback for asking about related data. The change
    /// notification runs only when deleteAction reports a deletion.
    /// </summary>
    private void DeleteExecute(Func<User, Func<bool>, bool> deleteAction, Action<UserViewModel> raiseSnChangedAction)
    {

        if (!this.UINotificationsService.RequireConfirmation(UsersViewStrings.KeyDataDeleteConfirmationMessage))
        {
            return;
        }

        try
        {
            using (CursorOverrider.Wait())
            {
              if (deleteAction(SelectedUser.User, DeleteRelationsConfirmation))
              {
                raiseSnChangedAction(SelectedUser);
              }
            }
        }
        catch (BlException ex)
        {
          UINotificationsService.ShowError(ex.Message);
        }
        catch (Exception ex)
        {
            ExceptionHelper.HandleUiNotify(ex);
        }
    }

    /// <summary>
    /// Same test as CutCanExecute: a selected user with a non-empty serial number.
    /// </summary>
    private bool DeleteCanExecute(Func<UserViewModel, string> getSerialNumber)
    {
      if (SelectedUser == null)
        return false;

      return !String.IsNullOrEmpty(getSerialNumber(SelectedUser));
    }

    /// <summary>
    /// Passed as the Func&lt;bool&gt; callback to deletes, reassignments and code deletion, so the
    /// data layer can ask the operator before removing relations.
    /// </summary>
    private bool DeleteRelationsConfirmation()
    {
        return this.UINotificationsService.RequireConfirmation(UsersViewStrings.DeleteIdentifierRelationsConfirmation);
    }

    /// <summary>
    /// Resets all four cut flags on the remembered user, not only the one that was set, and then
    /// forgets that user.
    /// </summary>
    private void ClearCutMode()
    {
        if (_userToCutKeyData != null)
        {
            _userToCutKeyData.IsEKeyInCutMode = false;
            _userToCutKeyData.IsTransponderInCutMode = false;
            _userToCutKeyData.IsRemoteKeyInCutMode = false;
            _userToCutKeyData.IsSmartDeviceInCutMode = false;
        }

        _userToCutKeyData = null;
    }

    /// <summary>
    /// Clears any earlier cut before remembering the selected user, so setting a new cut never
    /// leaves two rows marked.
    /// </summary>
    private void SetCutMode(Action<UserViewModel> setAction)
    {
        ClearCutMode();

        _userToCutKeyData = SelectedUser;

        setAction(_userToCutKeyData);
    }

    private void CutEKeyExecute()
    {
        SetCutMode(u => u.IsEKeyInCutMode = true);
    }

    private bool CutEKeyCanExecute()
    {
        return this.CutCanExecute(u => u.EKeySerialNumber);
    }

    private void CutTransponderExecute()
    {
        SetCutMode(u => u.IsTransponderInCutMode = true);
    }

    private bool CutTransponderCanExecute()
    {
        return this.CutCanExecute(u => u.TransponderSerialNumber);
    }

    private void CutRemoteKeyExecute()
    {
        SetCutMode(u => u.IsRemoteKeyInCutMode = true);
    }

    private bool CutRemoteKeyCanExecute()
    {
        return this.CutCanExecute(u => u.RemoteKeySerialNumber);
    }

    private void CutSmartDeviceExecute()
    {
        SetCutMode(u => u.IsSmartDeviceInCutMode = true);
    }

    private bool CutSmartDeviceCanExecute()
    {
        return this.CutCanExecute(u => u.SmartDeviceSerialNumber);
    }

    /// <summary>
    /// Cut is enabled when a user is selected and the chosen serial number is neither null nor
    /// empty.
    /// </summary>
    private bool CutCanExecute(Func<UserViewModel, string> getSerialNumber)
    {
        if (this.SelectedUser == null)
            return false;

        return !String.IsNullOrEmpty(getSerialNumber(this.SelectedUser));
    }

    private bool PasteEKeyCanExecute()
    {
        return this.PasteCanExecute(u => u.IsEKeyInCutMode);
    }

    private bool PasteTransponderCanExecute()
    {
        return this.PasteCanExecute(u => u.IsTransponderInCutMode);
    }

    private bool PasteRemoteKeyCanExecute()
    {
        return this.PasteCanExecute(u => u.IsRemoteKeyInCutMode);
    }

    private bool PasteSmartDeviceCanExecute()
    {
        return this.PasteCanExecute(u => u.IsSmartDeviceInCutMode);
    }

    /// <summary>
    /// Moves the cut identifier from the remembered user to the selected one and raises the change
    /// on both wrappers when reassignAction reports success. Pasting onto the same row reassigns
    /// nothing but still ends cut mode. Because ClearCutMode is inside the try, an exception leaves
    /// the cut pending.
    /// </summary>
    private void PasteExecute(Func<User, User, Func<bool>, bool> reassignAction, Action<UserViewModel> raiseSnChangedAction)
    {
        try
        {
            using (CursorOverrider.Wait())
            {
                // Compares the wrappers by reference, so the same row means no reassignment.
                if (_userToCutKeyData != this.SelectedUser)
                {
                    if (reassignAction(_userToCutKeyData.User, this.SelectedUser.User, DeleteRelationsConfirmation))
                    {
                        raiseSnChangedAction(_userToCutKeyData);
                        raiseSnChangedAction(this.SelectedUser);
                    }
                }
                this.ClearCutMode();
            }
        }
        catch (Exception ex)
        {
            ExceptionHelper.HandleUiNotify(ex);
        }
    }

    /// <summary>
    /// Enabled only while a cut of that identifier type is pending; the selected user is not tested
    /// here.
    /// </summary>
    private bool PasteCanExecute(Func<UserViewModel, bool> getInCutMode)
    {
        return _userToCutKeyData != null && getInCutMode(_userToCutKeyData);
    }

    /// <summary>
    /// Runs the QR scanner and stores the scanned data in the selected user's EKey data.
    /// </summary>
    private void ScanQrEKeyExecute()
    {
        QrScanRunner.Run<EkeyQrScanResultModel>(this, r => SelectedUser.EKeyData = r.Data);
    }

    private void ScanQrTransponderExecute()
    {
        QrScanRunner.Run<TransponderQrScanResultModel>(this, r => SelectedUser.TransponderData = r.Data);
    }

    private void ScanQrRemoteKeyExecute()
    {
        // Remote keys are scanned with the EKey result model, so their QR data is read in the same
        // form as an EKey.
        QrScanRunner.Run<EkeyQrScanResultModel>(this, r => SelectedUser.RemoteKeyData = r.Data);
    }

    /// <summary>
    /// Scans a code, looks up the user owning its serial number and selects that user's row.
    /// </summary>
    private void SearchQrEKeyExecute()
    {
        SearchExecute<EkeyQrScanResultModel>(r => UserDataService.GetUserByEKey(r.Data.SerialNumber));
    }

    private void SearchQrTransponderExecute()
    {
        SearchExecute<TransponderQrScanResultModel>(r => UserDataService.GetUserByTransponder(r.Data.SerialNumber));
    }

    private void SearchQrRemoteKeyExecute()
    {
        SearchExecute<EkeyQrScanResultModel>(r => UserDataService.GetUserByRemoteKey(r.Data.SerialNumber));
    }

    /// <summary>
    /// Scans a QR code of the given model type and turns the result into a user through getUser
    /// before selecting it.
    /// </summary>
    private void SearchExecute<TResultModel>(Func<TResultModel, User> getUser) where TResultModel : ScanResultModel, new()
    {
        QrScanRunner.Run<TResultModel>(this, r => SelectSearchResult(getUser(r)));
    }

    /// <summary>
    /// Runs a lookup without scanning. The wait cursor covers only the lookup, not the selection or
    /// the messages that follow.
    /// </summary>
    private void SearchExecute(Func<User> getUser)
    {
        try
        {
            User user = null;
            using (CursorOverrider.Wait())
            {
                user = getUser();
            }

            SelectSearchResult(user);
        }
        catch (BlException ex)
        {
          UINotificationsService.ShowError(ex.Message);
        }
        catch (Exception ex)
        {
            ExceptionHelper.HandleUiNotify(ex);
        }
    }

    /// <summary>
    /// Moves the paged source to the page that holds the found user and selects its row; a null
    /// user shows the not-found message.
    /// </summary>
    private void SelectSearchResult(User user)
    {
        if (user != null)
        {
            UserViewModel vm = this.PagedSource.SelectUserPage(user);
            this.View<UsersView>().GridRowSelector.SelectRow(vm);
        }
        else
        {
            this.UINotificationsService.ShowInformation(UsersViewStrings.UserNotFoundMessage);
        }
    }

    /// <summary>
    /// FS1 can be learned only while slot number 1 is absent; any other index needs slot number 0
    /// to exist. Example: a user with only slot 0 can learn both, and once slot 1 exists FS1 is
    /// disabled.
    /// </summary>
    private bool LearnFingerprintCanExecute(int fs)
    {
      if (SelectedUser == null)
        return false;

      if (fs == FS1)
        return !SelectedUser.SlotNumberExists(1);
      else
        return SelectedUser.SlotNumberExists(0);
    }

    /// <summary>
    /// Needs a biocode for the index; FS1 also needs slot number 1 to be absent, while any other
    /// index is checked only for the biocode.
    /// </summary>
    private bool DeleteFingerprintCanExecute(int fs)
    {
      return SelectedUser != null && SelectedUser.GetBiocode(fs) != null && (fs != FS1 || !SelectedUser.SlotNumberExists(1));
    }

    /// <summary>
    /// Compares the stored biocode, in its premium or standard mode, with a fingerprint read by the
    /// hardware and records the result on the wrapper. On a mismatch it offers to relearn when
    /// LearnFingerprintCanExecute allows it, and otherwise shows an error.
    /// </summary>
    private void CompareFingerprintExecute(int fs)
    {
        using (CursorOverrider.Wait())
        {
            var compareResult = UserDataService.CompareToHardwareFingerprint(SelectedUser.GetIsFsPremium(fs), SelectedUser.GetBiocode(fs));

            SelectedUser.SetIsFsCompareSucceeded(fs, compareResult);

            // The default cursor is restored inside the wait scope so the messages and the relearn
            // prompt are not shown under the wait cursor.
            using (CursorOverrider.Default())
            {
                if (compareResult)
                {
                    UINotificationsService.ShowInformation(UsersViewStrings.FSCompareSuccessMessage);
                }
                else
                {
                    if (this.LearnFingerprintCanExecute(fs))
                    {
                        if (this.UINotificationsService.RequireConfirmation(UsersViewStrings.FSCompareFailureRetryMessage))
                        {
                            this.LearnFingerprintExecute(fs);
                        }
                    }
                    else
                    {
                        UINotificationsService.ShowError(UsersViewStrings.FSCompareFailureMessage);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Comparison needs a stored biocode for that index.
    /// </summary>
    private bool CompareFingerprintCanExecute(int fs)
    {
      return this.SelectedUser != null && this.SelectedUser.GetBiocode(fs) != null;
    }

    /// <summary>
    /// True only for a selected user whose EKey serial number is not empty.
    /// </summary>
    private bool SynchronizeEKeyCanExecute()
    {
      if (SelectedUser == null)
        return false;

      return !string.IsNullOrEmpty(SelectedUser.EKeySerialNumber);
    }

    /// <summary>
    /// Opens the EKey edit dialog on the current data and writes the result back only when the
    /// dialog is confirmed; cancelling leaves the user unchanged.
    /// </summary>
    private void EditEKeyExecute()
    {
      var dvm = GetDialogViewModelCommon<EditEkeyDialogViewModel>();

      dvm.Title = UsersViewStrings.UserEKeySerialNumberGridHeader;
      dvm.Data = SelectedUser.EKeyData;

      if (dvm.Activate())
        SelectedUser.EKeyData = dvm.Data;
    }

    /// <summary>
    /// Remote keys use the EKey edit dialog, titled with the remote-key column header.
    /// </summary>
    private void EditRemoteKeyExecute()
    {
      var dvm = GetDialogViewModelCommon<EditEkeyDialogViewModel>();

      dvm.Title = UsersViewStrings.UserRemoteKeySerialNumberGridHeader;
      dvm.Data = SelectedUser.RemoteKeyData;

      if (dvm.Activate())
        SelectedUser.RemoteKeyData = dvm.Data;
    }

    private void EditTransponderExecute()
    {
      var dvm = GetDialogViewModelCommon<EditTransponderDialogViewModel>();

      dvm.Title = UsersViewStrings.UserTransponderSerialNumberGridHeader;
      dvm.Data = SelectedUser.TransponderData;

      if (dvm.Activate())
        SelectedUser.TransponderData = dvm.Data;
    }

    /// <summary>
    /// Shows the lock picker preset to the user's current remote-key lock. On confirmation the data
    /// service allocates the chosen lock, and the wrapper's allocation is marked valid before the
    /// success message.
    /// </summary>
    private void AllocateLockExecute()
    {
        AllocateLockViewModel viewModel = null;

        try
        {
            if (this.ActivateDialogViewModelCommon<AllocateLockViewModel>(vm =>
            {
                viewModel = vm;
                viewModel.AllocatedLockId = this.SelectedUser.User.RemoteKeyLockId;
            }))
            {
                using (CursorOverrider.Wait())
                {
                    this.UserDataService.AllocateRemote(this.SelectedUser.User, viewModel.SelectedLock);
                    this.SelectedUser.IsAllocationValid = true;
                }

                UINotificationsService.ShowInformation(UsersViewStrings.AllocateLockSuccessMessage);
            }
        }
        catch (BlException ex)
        {
            UINotificationsService.ShowError(ex.Message);
        }
        catch (Exception ex)
        {
            ExceptionHelper.HandleUiNotify(ex);
        }
    }

    /// <summary>
    /// Allocation needs a remote-key serial number and code that are both non-null and non-empty;
    /// Any() checks for at least one element.
    /// </summary>
    private bool AllocateLockCanExecute()
    {
        var user = this.SelectedUser?.User;

        if (user == null)
            return false;

        if (user.RemoteKeySerialNumber == null || user.RemoteKeyCode == null)
            return false;

        return user.RemoteKeySerialNumber.Any() && user.RemoteKeyCode.Any();
    }

    /// <summary>
    /// After confirmation, clears the remote-key lock on every user in the paged source and marks
    /// each allocation valid; the entities are changed directly rather than through a data-service
    /// call.
    /// </summary>
    private void RemoveAllAllocationsExecute()
    {
        if (!this.UINotificationsService.RequireConfirmation(UsersViewStrings.AllocationLockRemoveAllAllocationsConfirmationMessage))
        {
            return;
        }

        try
        {
            using (CursorOverrider.Wait())
            {
                var allocatedUsers = this.PagedSource.AllUsers;

                foreach (var user in allocatedUsers)
                {
                    user.User.RemoteKeyLockId = null;
                    user.IsAllocationValid = true;
                }
            }
            UINotificationsService.ShowInformation(UsersViewStrings.AllocationLockAllAllocationsRemovedSuccessMessage);
        }
        catch (BlException ex)
        {
            UINotificationsService.ShowError(ex.Message);
        }
        catch (Exception ex)
        {
            ExceptionHelper.HandleUiNotify(ex);
        }
    }

    /// <summary>
    /// Enabled while any loaded user still has a remote-key lock.
    /// </summary>
    private bool RemoveAllAllocationsCanExecute()
    {
        return _users != null && _users.Any(u => u.RemoteKeyLockId != null);
    }

    /// <summary>
    /// Generates codes only for users on the current page, raising the code change on each user for
    /// which the data service reports success.
    /// </summary>
    private void GenerateOpeningCodeExecute()
    {
        foreach (var userViewModel in this.PagedSource.CurrentUsers)
        {
            if (this.UserDataService.GenerateCode(userViewModel.User))
            {
                userViewModel.RaiseCodeChanged();
            }
        }
    }

    private void DeleteOpeningCodeExecute()
    {
        if (this.SelectedUser == null)
            return;

        if (this.DeleteOpeningCode(this.SelectedUser.User))
        {
            this.SelectedUser.RaiseCodeChanged();
        }
    }

    /// <summary>
    /// Enabled when the selected user has a non-empty symbol code; with no selection the
    /// null-conditional yields null, which counts as empty.
    /// </summary>
    private bool DeleteOpeningCodeCanExecute()
    {
        return !String.IsNullOrEmpty(this.SelectedUser?.SymbolCode);
    }

    /// <summary>
    /// Shared by the command and by each wrapper's DeleteCode delegate. It returns whether the data
    /// service deleted the code and turns errors into a message and false, so callers only need the
    /// boolean.
    /// </summary>
    private bool DeleteOpeningCode(User user)
    {
        try
        {
            return this.UserDataService.DeleteCode(user, this.DeleteRelationsConfirmation);
        }
        catch (BlException ex)
        {
            UINotificationsService.ShowError(ex.Message);
            return false;
        }
        catch (Exception ex)
        {
            ExceptionHelper.HandleUiNotify(ex);
            return false;
        }
    }

    /// <summary>
    /// Prints every user, not only the current page, through a file dialog helper; the printer also
    /// receives the timer and access-right lists.
    /// </summary>
    private void CsvPrintUsersExecute()
    {
        CsvPrintHelper.ExecuteFileDialog(UsersViewStrings.CsvPrintDataFileName, UsersViewStrings.CsvPrintSuccessMessage, this.UINotificationsService,
            file =>
            {
                var printer = new CsvUsersPrinter {Users = PagedSource.AllUsers, TimerDescrs = TimerDescrs, AcessRights = ARights};
                printer.PrintToFile(file);
            });
    }

  private bool ImportCsvGeneratedOnMobileClientForUserCanExecute()
  {
      return SelectedUser != null;
  }

  /// <summary>
  /// Rejects images wider than 640 or taller than 480 pixels, then source streams longer than 100 *
  /// 1024 = 102400 bytes, showing the matching error. A 640x480 image of exactly 102400 bytes
  /// passes, because both checks use strict greater-than.
  /// </summary>
  internal bool ValidateImage(BitmapImage image)
    {
        const int MAX_WIDTH = 640;
        const int MAX_HEIGHT = 480;
        const int MAX_KILOBYTES = 100;
        const int BYTES_IN_KILOBYTE = 1024;

        if (image.PixelWidth > MAX_WIDTH
            || image.PixelHeight > MAX_HEIGHT)
        {
            this.UINotificationsService.ShowError(
                string.Format(ALROLIO.Localization.LocalizationFiles.Validation.ValidationStrings.ImageResolutionError, MAX_WIDTH, MAX_HEIGHT));
            return false;
        }

        if (image.StreamSource.Length > MAX_KILOBYTES * BYTES_IN_KILOBYTE)
        {
            this.UINotificationsService.ShowError(
                string.Format(ALROLIO.Localization.LocalizationFiles.Validation.ValidationStrings.ImageSizeError, MAX_KILOBYTES));
            return false;
        }

        return true;
    }

  /// <summary>
  /// Applies an imported smart device to the selected user. It refuses when another user already
  /// owns the serial number and asks before overwriting a differing name. It then copies the names
  /// and smart-device fields and raises the change.
  /// </summary>
  private void ImportCsvGeneratedOnMobileClientForUserExecute()
  {
      ImportFromMobileClientExecute(user =>
      {
          // SequenceEqual compares the serial numbers element by element, and SingleOrDefault
          // expects at most one owner. Users without a serial number never match, because the
          // null-conditional yields null rather than true.
          var existedUser = UserDataService.Users.SingleOrDefault(u => u.SmartDeviceSerialNumber?.SequenceEqual(user.SmartDeviceSerialNumber) == true);
          if (existedUser != null && existedUser != SelectedUser.User)
          {
              this.UINotificationsService.ShowError(UsersViewStrings.ImportFromMobileClientSerialNumberError);
              return;
          }

          if ((user.UserDetail.FirstName != this.SelectedUser.FirstName
              || user.UserDetail.LastName != this.SelectedUser.LastName)
              && !this.UINotificationsService.RequireConfirmation(UsersViewStrings.UserNameDiffersFromNameInCsvFile))
          {
              return;
          }

          SelectedUser.FirstName = user.UserDetail.FirstName;
          SelectedUser.LastName = user.UserDetail.LastName;
          SelectedUser.User.SmartDeviceSerialNumber = user.SmartDeviceSerialNumber;
          SelectedUser.User.SmartDeviceCode = user.SmartDeviceCode;
          SelectedUser.User.SmartDeviceKey = user.SmartDeviceKey;
          SelectedUser.RaiseSmartDeviceChanged();
      });
  }

  /// <summary>
  /// Adds the imported user as a new user unless an existing user already has the same smart-device
  /// serial number.
  /// </summary>
  private void ImportCsvFielGeneratedOnMobileClientExecute()
  {
      ImportFromMobileClientExecute(user =>
      {
          if (UserDataService.Users.Any(u => u.SmartDeviceSerialNumber?.SequenceEqual(user.SmartDeviceSerialNumber) == true))
          {
              this.UINotificationsService.ShowError(UsersViewStrings.ImportFromMobileClientSerialNumberError);
              return;
          }

          this.AddUser(user);
      });
  }

  /// <summary>
  /// File step shared by both mobile-client imports, using the Windows Forms dialog. The callback
  /// runs only when the file holds exactly one user, and row errors are reported afterwards even
  /// when the count check failed.
  /// </summary>
  private void ImportFromMobileClientExecute(Action<User> onComplete)
  {
    var ofd = new System.Windows.Forms.OpenFileDialog
    {
        Title = UsersViewStrings.CsvFileDialogTitle,
        Filter = ALROLIO.Localization.LocalizationFiles.Common.UiCommon.CsvImportFilter,
        Multiselect = false
    };

    if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
    {
      try
      {
        List<CsvImportError> csvImportErrors;
        var users = CsvImporter.Import(ofd.FileName, out csvImportErrors);
        // Example: a file with two users shows the "more than one" error and calls nothing, yet
        // the report still lists its parse errors with a count of 2.
        if (users.Count == 0)
            this.UINotificationsService.ShowError(UsersViewStrings.FileHasNoUsers);
        else if (users.Count > 1)
            this.UINotificationsService.ShowError(UsersViewStrings.FileHasMoreThanOneUser);
        else
            onComplete(users.Single());

        if (csvImportErrors.Count > 0)
        {
            this.ActivateDialogViewModelCommon<ImportReportDialogViewModel<UsersViewModel>>(vm =>
            {
                vm.ImportedEntriesCount = users.Count;
                vm.Errors = csvImportErrors;
            });
        }
      }
      catch (Exception ex)
      {
        // Any failure, including one raised inside the callback, is shown as its plain message.
        this.UINotificationsService.ShowError(ex.Message);
      }
    }
  }

  /// <summary>
  /// Returning false keeps the functionality open; here the flag turns true only through
  /// SaveUsersExecute passing its limit check.
  /// </summary>
  public override bool FunctionalityClosing()
    {
        return this._allowViewModelClose;
    }
    #endregion
    }
}
