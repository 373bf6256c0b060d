using ALROLIO.Versioning;

namespace ALROLIO.Migration.Tests
{
    /// <summary>
    /// An edition for the tests: the edition name and the interval counts the installer seeds, with a
    /// guest timer; nothing else is read on the migration path.
    /// </summary>
    public class TestEdition : IVersionStrategy
    {
        public TestEdition(AppVersion version) { CurrentVersion = version; }

        public AppVersion CurrentVersion { get; }
        public bool IsSqlServerAvailable => CurrentVersion == AppVersion.SystemPlus;
        public bool IsClientManagementAvailable => false;
        public bool IsImportFromAnotherClientAvailable => false;
        public bool IsImportExportAvailable => false;
        public bool IsCsvPrintAvailable => false;
        public bool IsDeltaProgrammingAvailable => false;
        public bool IsDataTransmissionBatchOperationsAvailable => false;
        public bool IsPermanentTimersAvailable => CurrentVersion != AppVersion.Light;
        public bool IsALROLIOControlTimersAvailable => true;
        public bool IsOpeningCodeGenerationAvailable => false;
        public bool IsHistoryPasswordsAvailable => false;
        public bool GuestCardManagementIsEnabled => true;
        public bool FingerscanManagementIsEnabled => false;
        public bool DoorModeManagementIsEnabled => false;
        public bool UserToLockDirectAssignmentIsAvailable => false;
        public bool LocksGroupingIsAvailable => CurrentVersion == AppVersion.SystemPlus;
        public bool HotelCodeSetupAvailable => false;
        public bool ShowExtendedTransmissionIndicatorsInfo => false;
        public int AvailableUsersCount => 250;
        public int AvailableLocksCount => 200;
        public int AvailableUserTimersCount => 7;
        public int AvailablePermanentTimersCount => 5;
        public int AvailableALROLIOControlTimersCount => 5;
        public int AvailableOneTimeVacationsCount => 10;
        public int AvailablePermanentVacationsCount => 10;
        public int UserIntervalCount => 2;
        public int PermanentIntervalCount => 2;
        public int ALROLIOControlIntervalCount => 2;
        public int GuestTimerPeriodsCount => 8;
        public int MaxHotelRoomsCount => 0;
        public int MaxHotelLevelsCount => 0;
    }
}
