using System;
using System.IO;

namespace ALROLIO.Common
{
    /// <summary>
    /// The folders the program keeps its data, settings, editions and logs in.
    /// </summary>
    public static class DirectoryHelper
    {
        /// <summary>Folder of the running program.</summary>
        public static string ApplicationDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>Per-user data folder (the local database lives here by default).</summary>
        public static string AlrolioAppDataFolder
        {
            get { return Ensure(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ALROLIO")); }
        }

        /// <summary>Machine-wide settings folder.</summary>
        public static string AlrolioCommonSettingsFolder
        {
            get { return Ensure(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ALROLIO", "Settings")); }
        }

        /// <summary>Per-user settings folder.</summary>
        public static string AlrolioSettingsFolder
        {
            get { return Ensure(Path.Combine(AlrolioAppDataFolder, "Settings")); }
        }

        /// <summary>Folder the installed edition's Version.dll is written to.</summary>
        public static string AlrolioVersionFolder
        {
            get { return Ensure(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ALROLIO", "Version")); }
        }

        /// <summary>Folder of the log files.</summary>
        public static string AlrolioLogFolder
        {
            get { return Ensure(Path.Combine(AlrolioAppDataFolder, "Logs")); }
        }

        /// <summary>True when the program runs from a removable drive (e.g. a USB stick).</summary>
        public static bool IsApplicationOnRemovableMedium
        {
            get { return new DriveInfo(Path.GetPathRoot(ApplicationDirectory)).DriveType == DriveType.Removable; }
        }

        private static string Ensure(string folder)
        {
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
