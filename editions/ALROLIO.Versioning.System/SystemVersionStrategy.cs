namespace ALROLIO.Versioning.Editions {

	/// <summary>
	/// The System edition: a local installation with the older system's System format limits
	/// (250 users, 200 locks, 10 user and 5 permanent periods, 7 user and 5 permanent timer sets,
	/// 4 offset timers; 011 SystemMigrationStrategy). Its files add RFID mode with the guest
	/// timer, fingerprints, door modes and permanent timers (011 FileNames), but no groups: users
	/// are assigned to locks directly. Local database only, one client.
	/// </summary>
	public class SystemVersionStrategy : IVersionStrategy {

		public AppVersion CurrentVersion => AppVersion.System;

		public bool IsSqlServerAvailable => false;
		public bool IsClientManagementAvailable => false;
		public bool IsImportFromAnotherClientAvailable => false;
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
		public bool LocksGroupingIsAvailable => false;
		public bool HotelCodeSetupAvailable => false;
		public bool ShowExtendedTransmissionIndicatorsInfo => true;

		public int AvailableUsersCount => 250;
		public int AvailableLocksCount => 200;
		public int AvailableUserTimersCount => 7;
		public int AvailablePermanentTimersCount => 5;
		public int AvailableALROLIOControlTimersCount => 4;
		// A lock holds 21 vacations of each kind (126 bytes of 6-byte records, 008 DataFileSetting).
		public int AvailableOneTimeVacationsCount => 21;
		public int AvailablePermanentVacationsCount => 21;
		public int UserIntervalCount => 10;
		public int PermanentIntervalCount => 5;
		// A lock takes 8 control intervals (40 bytes, 008 DataFileSetting.File_CntrlTimerAdjust).
		public int ALROLIOControlIntervalCount => 8;
		// The RFID mode file selects the guest timer's periods among the first 8.
		public int GuestTimerPeriodsCount => 8;
		public int MaxHotelRoomsCount => 0;
		public int MaxHotelLevelsCount => 0;

	}

}
