/*
 * Builds the application's navigation menu: one home view plus menu entries sorted into
 * administration, locks, timer, calendar, configuration and client-management groups. Initialize
 * reads feature flags from the version strategy to decide which optional entries are registered,
 * and pairs each entry's view type with a view model. Every menu entry gets a delegate to
 * ValidateCanOpen. That delegate checks the USB state through CheckUsbStateFunc and, for most
 * entries, whether a client is open through the clients manager. Because the delegates read
 * CheckUsbStateFunc only when they run, the property can be assigned after Initialize.
 */
using System;
using Unity;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Functionality.GuestCardSetup;
using ALROLIO.UI.Functionality.Home;
using ALROLIO.UI.Functionality.HotelSetup;
using ALROLIO.UI.Functionality.Locks;
using ALROLIO.UI.Functionality.Settings;
using ALROLIO.UI.Functionality.Users;
using ALROLIO.UI.Functionality.UserGroups;
using ALROLIO.UI.Functionality.UserLocks;
using ALROLIO.UI.Navigation;
using ALROLIO.Versioning;
using LocksGroupsView = ALROLIO.UI.Functionality.Locks.GroupsView;
using LocksGroupsViewModel = ALROLIO.UI.Functionality.Locks.GroupsViewModel;
using IntervalsView = ALROLIO.UI.IntervalsView;
using PermanentIntervalsViewModel = ALROLIO.UI.PermanentIntervalsViewModel;
using OpenClientView = ALROLIO.UI.Functionality.Clients.OpenClientView;
using OpenClientViewModel = ALROLIO.UI.Functionality.Clients.OpenClientViewModel;
using GenerateClientView = ALROLIO.UI.Functionality.Clients.GenerateClientView;
using GenerateClientViewModel = ALROLIO.UI.Functionality.Clients.GenerateClientViewModel;
using Calendars = ALROLIO.UI.Functionality.Calendars;
using TimerSetsView = ALROLIO.UI.TimerSetsView;
using UserTimerSetsViewModel = ALROLIO.UI.UserTimerSetsViewModel;
using PermanentTimerSetsViewModel = ALROLIO.UI.PermanentTimerSetsViewModel;
using ALROLIOControlIntervalsViewModel = ALROLIO.UI.Functionality.Intervals.ALROLIOControlIntervalsViewModel;
using ALROLIOControlTimerSetsViewModel = ALROLIO.UI.Functionality.TimerSets.ALROLIOControlTimerSetsViewModel;
using UserIntervalsViewModel = ALROLIO.UI.UserIntervalsViewModel;

namespace ALROLIO.Navigation
{
	/// <summary>Service used for initializing the navigation (for all client versions).</summary>
	internal class NavigationInitializer
	{
		private readonly NavigationService _navService;
		private readonly IVersionStrategy _versionStrategy;
		/// <summary>
		/// Used only by ValidateCanOpen, to check whether a client database is currently
		/// initialized.
		/// </summary>
		private readonly IClientsManager _clientsManager;

		public NavigationInitializer(NavigationService navService, IVersionStrategy versionStrategy, IClientsManager clientsManager)
		{
			_navService = navService;
			_versionStrategy = versionStrategy;
			_clientsManager = clientsManager;
		}

		/// <summary>Initializes the navigation with the options for the current version and build.</summary>
		public void Initialize()
		{
			// The home view is registered without a validator, unlike every menu entry below.
			_navService.SetHomeView<HomeView, HomeViewModel>();

			#region Administration group

			// The Users entry is always registered; the next two administration entries depend on
			// version flags.
			_navService.AddMenuView<UsersView, UsersViewModel>(
				ShellStrings.AdministrationGroup,
				ShellStrings.NavUsersList, "MainMenu/User.png",
				() => ValidateCanOpen());

			// The same LocksGroupingIsAvailable flag also gates the lock groups entry in the locks
			// management group, so user groups and lock groups appear or vanish together.
			if (_versionStrategy.LocksGroupingIsAvailable) {
				_navService.AddMenuView<UsersGroupsView, UsersGroupsViewModel>(
					ShellStrings.AdministrationGroup,
					ShellStrings.NavUserToGroupsList, "MainMenu/UserToGroup.png",
					() => ValidateCanOpen());
			}

			if (_versionStrategy.UserToLockDirectAssignmentIsAvailable) {
				_navService.AddMenuView<UsersLocksView, UsersLocksViewModel>(
					ShellStrings.AdministrationGroup,
					ShellStrings.NavUserLocksList, "MainMenu/ViewUserToGroup.png",
					() => ValidateCanOpen());
			}

			#endregion

			#region Locks management group

			_navService.AddMenuView<LocksListView, LocksListViewModel>(
				ShellStrings.LocksManagementGroup,
				ShellStrings.NavLocksList, "MainMenu/ALROLIO_Lock.png",
				() => ValidateCanOpen());

			if (_versionStrategy.LocksGroupingIsAvailable) {
				_navService.AddMenuView<LocksGroupsView, LocksGroupsViewModel>(
					ShellStrings.LocksManagementGroup,
					ShellStrings.NavGroupsList, "MainMenu/Group.png",
					() => ValidateCanOpen());
			}

			_navService.AddMenuView<DataTransmissionView, DataTransmissionViewModel>(
				ShellStrings.LocksManagementGroup,
				ShellStrings.NavDataTransmission, "MainMenu/Transmission.png",
				() => ValidateCanOpen());

			// GuestCardManagementIsEnabled also gates the guest card setup entry in the
			// configuration group.
			if (_versionStrategy.GuestCardManagementIsEnabled) {
				_navService.AddMenuView<GuestCardProgrammingView, GuestCardProgrammingViewModel>(
					ShellStrings.LocksManagementGroup,
					ShellStrings.NavDataGuestCardsProgramming, "MainMenu/RFID.png",
					() => ValidateCanOpen());
			}

			_navService.AddMenuView<HistoryView, HistoryViewModel>(
				ShellStrings.LocksManagementGroup,
				ShellStrings.NavHistory, "MainMenu/History.png",
				() => ValidateCanOpen());

			#endregion

			#region Timer management group

			// IntervalsView and TimerSetsView are shared by several entries; the view model chosen
			// here decides whether user, permanent or control intervals and timer sets are shown.
			_navService.AddMenuView<IntervalsView, UserIntervalsViewModel>(
				ShellStrings.TimerManagementGroup,
				ShellStrings.NavUserIntervalsList, "MainMenu/UserInterval4.png",
				() => ValidateCanOpen());

			_navService.AddMenuView<TimerSetsView, UserTimerSetsViewModel>(
				ShellStrings.TimerManagementGroup,
				ShellStrings.NavUserTimersList, "MainMenu/UserTimer.png",
					() => ValidateCanOpen());

			// Permanent intervals and permanent timer sets are registered together, or neither is.
			if (_versionStrategy.IsPermanentTimersAvailable) {
				_navService.AddMenuView<IntervalsView, PermanentIntervalsViewModel>(
					ShellStrings.TimerManagementGroup,
					ShellStrings.NavPermanentIntervalsList, "MainMenu/PermanentTimer02.png",
					() => ValidateCanOpen());

				_navService.AddMenuView<TimerSetsView, PermanentTimerSetsViewModel>(
					ShellStrings.TimerManagementGroup,
					ShellStrings.NavPermanentTimersList, "MainMenu/PermanentTimerG02.png",
					() => ValidateCanOpen());
			}

			// The control intervals and timer sets form a pair under their own flag, separate from
			// the permanent timers.
			if (_versionStrategy.IsALROLIOControlTimersAvailable) {
				_navService.AddMenuView<IntervalsView, ALROLIOControlIntervalsViewModel>(
					ShellStrings.TimerManagementGroup,
					ShellStrings.NavALROLIOControlIntervalsList, "MainMenu/ControlTimer.png",
					() => ValidateCanOpen());

				_navService.AddMenuView<TimerSetsView, ALROLIOControlTimerSetsViewModel>(
					ShellStrings.TimerManagementGroup,
					ShellStrings.NavALROLIOControlTimerSetsList, "MainMenu/AlrolioControlTimers.png",
					() => ValidateCanOpen());
			}

			#endregion

			#region Calendar management group

			_navService.AddMenuView<Calendars.OneTimeVacationsView, Calendars.OneTimeVacationsViewModel>(
				ShellStrings.CalendarManagementGroup,
				ShellStrings.CalendarManagement_OneTimeVacationList, "MainMenu/Einzelfeiertage.png",
				() => ValidateCanOpen());

			_navService.AddMenuView<Calendars.PermanentVacationsView, Calendars.PermanentVacationsViewModel>(
				ShellStrings.CalendarManagementGroup,
				ShellStrings.CalendarManagement_PermanentVacationList, "MainMenu/KalenderPerman.png",
				() => ValidateCanOpen());

			#endregion

			#region Configuration group

			if (_versionStrategy.GuestCardManagementIsEnabled) {
				_navService.AddMenuView<GuestCardSetupView, GuestCardSetupViewModel>(
					ShellStrings.ConfigurationGroup,
					ShellStrings.NavGuestCardSetup, "MainMenu/RFIDsetup.png",
					() => ValidateCanOpen());
			}

			if (_versionStrategy.HotelCodeSetupAvailable) {
				_navService.AddMenuView<HotelSetupView, HotelSetupViewModel>(
					ShellStrings.ConfigurationGroup,
					ShellStrings.NavHotelCodeSetup, "MainMenu/HotelCodeSetup.png",
					() => ValidateCanOpen());
			}

			_navService.AddMenuView<SettingsView, SettingsViewModel>(
				ShellStrings.ConfigurationGroup,
				ShellStrings.NavSettings, "MainMenu/AlrolioSetup.png",
				() => ValidateCanOpen());

			#endregion

			#region Client Management group

			// These two entries pass false, so they need only the USB check and can open while no
			// client is initialized, e.g. to open or create the first one.
			if (_versionStrategy.IsClientManagementAvailable) {
				_navService.AddMenuView<OpenClientView, OpenClientViewModel>(
					ShellStrings.ClientManagementGroup,
					ShellStrings.NavOpenClient, "MainMenu/MandantOeffnen.png",
					() => ValidateCanOpen(false));

				_navService.AddMenuView<GenerateClientView, GenerateClientViewModel>(
					ShellStrings.ClientManagementGroup,
					ShellStrings.NavGenerateClient, "MainMenu/MandantErzeug.png",
					() => ValidateCanOpen(false));
			}

			#endregion
		}

		/// <summary>USB checking function added to validate for every UI's property.</summary>
		public Func<bool> CheckUsbStateFunc { get; set; }

		/// <summary>
		/// Returns null when the entry may open, otherwise a localized error string; the USB check
		/// is made first, so with both conditions failing the USB message is returned.
		/// </summary>
		private string ValidateCanOpen(bool clientRequired = true)
		{
			// If CheckUsbStateFunc was never set, ?.Invoke() yields null, which is not true, so
			// every entry reports the USB error until a function is assigned.
			if (CheckUsbStateFunc?.Invoke() != true) {
				return ShellStrings.UsbStateError;
			}
			// Skipped when clientRequired is false; otherwise an uninitialized client blocks the
			// entry.
			if (clientRequired && _clientsManager.IsClientInitialized == false) {
				return ClientsViewStrings.ClientIsNotOpenedError;
			}
			return null;
		}
	}
}
