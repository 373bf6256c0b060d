/*
 * Holds the key names under which installation settings are stored, and the fallback values
 * returned when a key has no stored value. The settings class pairs each key with its matching
 * default on every read.
 */
using System;

namespace ALROLIO.Installation.Const
{
    /// <summary>
    /// Installation constants
    /// </summary>
    internal class CConstants
    {
        #region Param names

        public const string ParamCulture = "Culture";
        public const string ParamTheme = "Theme";
        public const string ParamPassword = "Mode";
        public const string ParamInstalled = "Inst";
        public const string ParamLocalMode = "Local";
        public const string ParamConnectionString = "ConnStr";
        public const string ParamLastClient = "LastClient";
        public const string ParamLastExportFolder = "LastExportFolder";
        public const string ParamLastExportOption = "LastExportOption";
        /// <summary>
        /// Also used as a file name: the rooms export path is kept as a plain text file with this
        /// name in the common settings folder.
        /// </summary>
        public const string ParamLastRoomsExportPath = "LastRoomsExportPath";
        public const string ParamInstallId = "InstId";
        public const string ParamUserInstallId = "UserInstId";

        #endregion

        #region Default values

        public const string DefaultCulture = "en-us";
        public const string DefaultTheme = "MetropolisDark";
        public const bool DefaultLocalDatabaseMode = true;
        public const string DefaultPassword = "123456";
        public const bool DefaultInstalled = false;
        public const string DefaultConnectionString = "";
        public const string DefaultLastClient = "";
        public const string DefaultLastExportOption = "Nothing";
        /// <summary>
        /// Declared static readonly because a Guid cannot be a compile-time constant.
        /// </summary>
        public static readonly Guid DefaultInstallId = Guid.Empty;
        public static readonly Guid DefaultUserInstallId = Guid.Empty;

        #endregion
    }
}
