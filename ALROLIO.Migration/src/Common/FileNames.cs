/*
 * Fixes the exact data file names for three variants, prefixed Light_, System_ and SystemPlus_,
 * each ending in an extension from FileExtensions. Many names repeat across the variants, such as
 * the two initial files and the lock EMI setup, lock priority and radio channel files, so choosing
 * by variant can give the same name. The SystemPlus set is the smallest and names no user data,
 * lock data, period, timer set or holiday calendar file.
 */
namespace ALROLIO.Migration.Common
{
    internal static class FileNames
    {
        public const string Light_InitialFile1 = "EST7CSB29A.I_1";
        public const string Light_InitialFile2 = "CHEUSB25C.I_2";
        /// <summary>
        /// Unlike the initial files, the user data name differs between Light and System, while the
        /// lock data name is the same in both.
        /// </summary>
        public const string Light_UserData = "BX10Y48WUI8.UBW";
        public const string Light_LockData = "C64UX12H3D.EBW";
        public const string Light_LockEmiSetup = "LSOEMIPART.LMT";
        public const string Light_LockPriority = "CPRT88X3FDA.PRT";
        /// <summary>
        /// Light has its own unit configuration name; System and SystemPlus share T6WRSSISN.TSD.
        /// </summary>
        public const string Light_UnitConfiguration = "DEVRSSISN.TSD";
        public const string Light_RadioChannel = "RFCHANDIF12.RFX";
        public const string Light_Period = "TX22Y57TUI8.TBW";
        public const string Light_HolidayCalendar = "KL10X49WTTI.CBW";

        public const string System_InitialFile1 = "EST7CSB29A.I_1";
        public const string System_InitialFile2 = "CHEUSB25C.I_2";
        public const string System_RfidMode = "ASWTIMTSELCK.FSN";
        /// <summary>
        /// This name and System_OffsetTimer both end in .FST, so only the full name tells them
        /// apart.
        /// </summary>
        public const string System_OffsetTimerInitialFile = "OFSTSETUPDT.FST";
        public const string System_UserData = "BX10X52WUJ9.UBW";
        public const string System_FingerprintData = "TEMPTCD0UPK.FSD";
        public const string System_LockData = "C64UX12H3D.EBW";
        public const string System_LockEmiSetup = "LSOEMIPART.LMT";
        public const string System_LockPriority = "CPRT88X3FDA.PRT";
        public const string System_DoorMode = "DOOR1MODEDT.DTA";
        public const string System_UnitConfiguration = "T6WRSSISN.TSD";
        public const string System_LockPermanentSetup = "SBSCLKZU.SB1";
        public const string System_RadioChannel = "RFCHANDIF12.RFX";
        public const string System_OffsetTimer = "T4OFFSETGST.FST";
        public const string System_Period = "TX33Y98BSG9.TBW";        
        public const string System_UserTimerSet = "TIMGRP33T7.PBG";
        public const string System_PermanentTimerSet = "TIMGRP44T8_S.SBS";
        public const string System_HolidayCalendar = "KL10X49WTTI.CBW";
        
        public const string SystemPlus_InitialFile1 = "EST7CSB29A.I_1";
        public const string SystemPlus_InitialFile2 = "CHEUSB25C.I_2";
        public const string SystemPlus_RfidMode = "ASWTIMTSELCK.FSN";
        public const string SystemPlus_OffsetTimerInitialFile = "OFSTSETUPDT.FST";
        public const string SystemPlus_FingerprintData = "TEMPTCD0UPK.FSD";
        public const string SystemPlus_LockEmiSetup = "LSOEMIPART.LMT";
        public const string SystemPlus_LockPriority = "CPRT88X3FDA.PRT";
        public const string SystemPlus_DoorMode = "DOOR1MODEDT.DTA";
        public const string SystemPlus_UnitConfiguration = "T6WRSSISN.TSD";
        public const string SystemPlus_LockPermanentSetup = "SBSCLKZU.SB1";
        public const string SystemPlus_RadioChannel = "RFCHANDIF12.RFX";
        public const string SystemPlus_OffsetTimer = "T4OFFSETGST.FST";
    }
}
