/*
 * Describes one edition as a fixed set of feature switches and numeric limits. Each shown strategy
 * (Light, System, SystemPlus) answers every member with a constant, and one strategy is registered
 * per edition through its version module.
 */
namespace ALROLIO.Versioning {

	/// <summary>
	/// The limits and features of one edition. Each edition registers its own implementation through
	/// a VersionModuleBase subclass.
	/// </summary>
	public interface IVersionStrategy {

		AppVersion CurrentVersion { get; }

		bool IsSqlServerAvailable { get; }
		bool IsClientManagementAvailable { get; }
		bool IsImportFromAnotherClientAvailable { get; }
		bool IsImportExportAvailable { get; }
		bool IsCsvPrintAvailable { get; }
		bool IsDeltaProgrammingAvailable { get; }
		bool IsDataTransmissionBatchOperationsAvailable { get; }
		bool IsPermanentTimersAvailable { get; }
		bool IsALROLIOControlTimersAvailable { get; }
		bool IsOpeningCodeGenerationAvailable { get; }
		bool IsHistoryPasswordsAvailable { get; }
		bool GuestCardManagementIsEnabled { get; }
		bool FingerscanManagementIsEnabled { get; }
		bool DoorModeManagementIsEnabled { get; }
		bool UserToLockDirectAssignmentIsAvailable { get; }
		bool LocksGroupingIsAvailable { get; }
		bool HotelCodeSetupAvailable { get; }
		bool ShowExtendedTransmissionIndicatorsInfo { get; }

		/// <summary>
		/// In the shown strategies a count is zero where its feature switch is off. For example,
		/// Light has IsPermanentTimersAvailable false and 0 permanent timers and intervals, and
		/// System has HotelCodeSetupAvailable false and 0 hotel rooms and levels.
		/// </summary>
		int AvailableUsersCount { get; }
		int AvailableLocksCount { get; }
		int AvailableUserTimersCount { get; }
		int AvailablePermanentTimersCount { get; }
		int AvailableALROLIOControlTimersCount { get; }
		int AvailableOneTimeVacationsCount { get; }
		int AvailablePermanentVacationsCount { get; }
		int UserIntervalCount { get; }
		int PermanentIntervalCount { get; }
		int ALROLIOControlIntervalCount { get; }
		int GuestTimerPeriodsCount { get; }
		int MaxHotelRoomsCount { get; }
		int MaxHotelLevelsCount { get; }

	}

}
