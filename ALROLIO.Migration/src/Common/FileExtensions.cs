/*
 * Names the file extensions of the migration data files as constants, one per kind of data. Every
 * file name in FileNames ends with one of these, but an extension does not always pick out a
 * single file: .FST ends both the offset timer name and the offset timer initial file name.
 */
namespace ALROLIO.Migration.Common
{
    internal static class FileExtensions
    {
        public const string InitialFile1 = ".I_1";
        public const string InitialFile2 = ".I_2";
        public const string HolidayCalendar = ".CBW";
        public const string Period = ".TBW";
        public const string UserTimerSet = ".PBG";
        public const string UserTimerSet_SystemPlus = ".PBS";
        public const string PermanentTimerSet = ".SBS";
        public const string OffsetTimer = ".FST";
        public const string RfidMode = ".FSN";
        public const string UserData = ".UBW";
        public const string FingerprintData = ".FSD";
        public const string LockData = ".EBW";
        public const string LockPermanentSetup = ".SB1";
        public const string LockEmiSetup = ".LMT";
        public const string LockPriority = ".PRT";
        public const string DoorMode = ".DTA";
        public const string RadioChannel = ".RFX";
        public const string UnitConfiguration = ".TSD";
        public const string UserAssignment = ".MBW";
        public const string ProgrammingDemand = ".LRU";
    }
}
