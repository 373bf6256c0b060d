#pragma warning disable 1591
namespace ALROLIO.Constants
{
    /// <summary>
    /// Resource paths
    /// </summary>
    internal static class CResources
    {
        #region User
        /// <summary>
        /// Menu icon paths share the MainMenu prefix and use forward slashes.
        /// </summary>
        public const string UserIcon = @"MainMenu/User.png";
        public const string UserToGroupIcon = @"MainMenu/UserToGroup.png";
        public const string ViewUserToGroupIcon = @"MainMenu/ViewUserToGroup.png";
        #endregion

        public const string LockIcon = @"MainMenu/ALROLIO_Lock.png";

        #region Groups
        public const string GroupsIcon = @"MainMenu/Group.png";
        #endregion

        #region Data transmission
        public const string DataTransmission = @"MainMenu/Transmission.png";
        #endregion

        #region RFID cards
        public const string RfidCard = @"MainMenu/RFID.png";
        #endregion

        #region History
        public const string History = @"MainMenu/History.png";
        #endregion


        #region Timer intervals
        public const string TimerInterval = @"MainMenu/UserInterval4.png";
        public const string UserTimerInterval = @"MainMenu/UserTimer.png";
        public const string PermanentInterval = @"MainMenu/PermanentTimer02.png";
        public const string PermanentGroup = @"MainMenu/PermanentTimerG02.png";
        public const string ControlInterval = @"MainMenu/ControlTimer.png";

        #endregion

        #region TimerControl
        public const string ControlTimer = @"MainMenu/AlrolioControlTimers.png";

        #endregion

        #region Holidays
        public const string OneTimeHolidays = @"MainMenu/Einzelfeiertage.png";
        public const string PermanentHolidays = @"MainMenu/KalenderPerman.png";
        #endregion

        #region Setup
        public const string RFidSetup = @"MainMenu/RFIDsetup.png";
        public const string HotelCodeSetup = @"MainMenu/HotelCodeSetup.png";
        public const string SoftwareSetup = @"MainMenu/AlrolioSetup.png";
        #endregion


        #region File
        public const string OpenClient = @"MainMenu/MandantOeffnen.png";
        public const string NewClient = @"MainMenu/MandantErzeug.png";
        #endregion


        // Project based paths

        public const string Splash = @"Resources/Images/Splash.png";

        /// <summary>
        /// WPF component URI form: the styles XAML is loaded from the assembly named before
        /// ";component", not from a file on disk.
        /// </summary>
        public const string MainNavBarStylesUri = @"/secuENTRY;component/Navigation/NavBarStyles.xaml";

        #region Support

        /// <summary>
        /// Plain file name with no folder, so where it is found depends on the base location the
        /// caller resolves it against.
        /// </summary>
        public const string HelpFilePath = "Help.pdf";

        public const string WebSupportUrl = "https://www.vendor.example/service-downloads/";

        #endregion
    }
}
