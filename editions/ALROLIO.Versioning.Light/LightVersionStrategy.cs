namespace ALROLIO.Versioning.Editions {

	/// <summary>
	/// The Light edition: a small local installation. Its limits are those of the older system's
	/// Light format (15 users, 8 locks, 8 periods; 011 LightMigrationStrategy), whose files hold no
	/// permanent, offset or guest timers, fingerprints, door modes or groups (011 FileNames). Users
	/// are assigned to locks directly. Local database only, one client.
	/// </summary>
	public class LightVersionStrategy : IVersionStrategy {

		public AppVersion CurrentVersion => AppVersion.Light;

		public bool IsSqlServerAvailable => false;
		public bool IsClientManagementAvailable => false;
		public bool IsImportFromAnotherClientAvailable => false;
		public bool IsImportExportAvailable => false;
		public bool IsCsvPrintAvailable => true;
		public bool IsDeltaProgrammingAvailable => false;
		public bool IsDataTransmissionBatchOperationsAvailable => false;
		public bool IsPermanentTimersAvailable => false;
		public bool IsALROLIOControlTimersAvailable => false;
		public bool IsOpeningCodeGenerationAvailable => false;
		public bool IsHistoryPasswordsAvailable => false;
		public bool GuestCardManagementIsEnabled => false;
		public bool FingerscanManagementIsEnabled => false;
		public bool DoorModeManagementIsEnabled => false;
		public bool UserToLockDirectAssignmentIsAvailable => true;
		public bool LocksGroupingIsAvailable => false;
		public bool HotelCodeSetupAvailable => false;
		public bool ShowExtendedTransmissionIndicatorsInfo => false;

		public int AvailableUsersCount => 15;
		public int AvailableLocksCount => 8;
		// A Light user record carries a one-character timer set id.
		public int AvailableUserTimersCount => 8;
		public int AvailablePermanentTimersCount => 0;
		public int AvailableALROLIOControlTimersCount => 0;
		// A lock holds 21 vacations of each kind (126 bytes of 6-byte records, 008 DataFileSetting).
		public int AvailableOneTimeVacationsCount => 21;
		public int AvailablePermanentVacationsCount => 21;
		public int UserIntervalCount => 8;
		public int PermanentIntervalCount => 0;
		public int ALROLIOControlIntervalCount => 0;
		public int GuestTimerPeriodsCount => 0;
		public int MaxHotelRoomsCount => 0;
		public int MaxHotelLevelsCount => 0;

	}

}
