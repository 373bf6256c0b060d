namespace ALROLIO.Versioning.Editions {

	/// <summary>
	/// The SystemPlus edition: everything the System edition has, with the older system's
	/// SystemPlus limits (2000 users, 300 locks, 24 user and 16 permanent periods, 50 user and
	/// 50 permanent timer sets, 50 groups; 011 SystemPlusMigrationStrategy), lock groups, SQL
	/// Server databases, several clients and the hotel set-up. It is the only edition the
	/// installer offers a database type to (003 VersionCheckView).
	/// </summary>
	public class SystemPlusVersionStrategy : IVersionStrategy {

		public AppVersion CurrentVersion => AppVersion.SystemPlus;

		public bool IsSqlServerAvailable => true;
		public bool IsClientManagementAvailable => true;
		public bool IsImportFromAnotherClientAvailable => true;
		public bool IsImportExportAvailable => true;
		public bool IsCsvPrintAvailable => true;
		public bool IsDeltaProgrammingAvailable => true;
		public bool IsDataTransmissionBatchOperationsAvailable => true;
		public bool IsPermanentTimersAvailable => true;
		public bool IsALROLIOControlTimersAvailable => true;
		public bool IsOpeningCodeGenerationAvailable => true;
		public bool IsHistoryPasswordsAvailable => true;
		public bool GuestCardManagementIsEnabled => true;
		public bool FingerscanManagementIsEnabled => true;
		public bool DoorModeManagementIsEnabled => true;
		public bool UserToLockDirectAssignmentIsAvailable => true;
		public bool LocksGroupingIsAvailable => true;
		public bool HotelCodeSetupAvailable => true;
		public bool ShowExtendedTransmissionIndicatorsInfo => true;

		public int AvailableUsersCount => 2000;
		public int AvailableLocksCount => 300;
		public int AvailableUserTimersCount => 50;
		public int AvailablePermanentTimersCount => 50;
		public int AvailableALROLIOControlTimersCount => 4;
		// A lock holds 21 vacations of each kind (126 bytes of 6-byte records, 008 DataFileSetting).
		public int AvailableOneTimeVacationsCount => 21;
		public int AvailablePermanentVacationsCount => 21;
		// A lock takes 24 user, 16 permanent and 8 control intervals (008 DataFileSetting).
		public int UserIntervalCount => 24;
		public int PermanentIntervalCount => 16;
		public int ALROLIOControlIntervalCount => 8;
		// The RFID mode file selects the guest timer's periods among the first 8.
		public int GuestTimerPeriodsCount => 8;
		// Rooms are numbered level * 100 + room (001 HotelSetupViewModel.GenerateRoomsExecute), so a
		// level holds at most 99 rooms.
		public int MaxHotelRoomsCount => 99;
		public int MaxHotelLevelsCount => 99;

	}

}
