/*
 * Carries the choices made across the installer pages as plain settable properties. The navigator
 * creates one instance and hands it to the core and to each page it builds, and the core reads it
 * during installation.
 */
using System;
using ALROLIO.Versioning;

namespace ALROLIO.InstallationShell
{
    public class InstallationContext
    {
        public string CultureName { get; set; }
        public string Theme { get; set; }
        public AppVersion Version { get; set; }
        public bool IsLocalMode { get; set; }
        public byte ChannelId { get; set; }
        public int GroupsNumber { get; set; }

        /// <summary>
        /// Picks the branch that InstallationCore.Install takes, and so which of the connection and
        /// password pairs below are read.
        /// </summary>
        public DbInstallationType DbInstallationType { get; set;}

        [Obsolete("As legacy database now is sql server (full or compact) - we need connection string")]
        public string LegacyDatabasePath { get; set; }

        public string LegacyDatabaseConnectionString { get; set; }
        public string LegacyDatabasePassword { get; set; }

        public string SourceConnectionString { get; set; }
        public string SourcePassword { get; set; }

        public string TargetConnectionString { get; set; }
        public string TargetPassword { get; set; }
    }
}
