/*
 * Exposes the installer settings as properties that hold no state of their own: each getter and
 * setter goes straight to persistent storage, mostly through SettingsHelper under one parameter
 * key from CConstants. Reads fall back to the matching CConstants default when nothing is stored.
 * The installed flag and the install id pass true to use the common settings folder, while the
 * other keys use the default folder. The password is stored in an encoded form, and the last rooms
 * export path is kept as a file.
 */
using System;
using System.IO;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Installation.Const;
using ALROLIO.Installation.Utils;

namespace ALROLIO.Installation.Settings
{
    /// <summary>
    /// Installer settings
    /// </summary>
    internal class InstallerSettings : IInstallerSettings
    {
        #region IInstallerSettings Members

        public string Culture
        {
            get
            {
                return SettingsHelper.Read(CConstants.ParamCulture, CConstants.DefaultCulture);
            }
            set
            {
                SettingsHelper.Write(CConstants.ParamCulture, value);
            }
        }

        public string Theme
        {
            get
            {
                return SettingsHelper.Read(CConstants.ParamTheme, CConstants.DefaultTheme);
            }
            set
            {
                SettingsHelper.Write(CConstants.ParamTheme, value);
            }
        }

        public bool LocalDatabaseMode
        {
            get
            {
                return SettingsHelper.Read(CConstants.ParamLocalMode, CConstants.DefaultLocalDatabaseMode);
            }
            set
            {
                SettingsHelper.Write(CConstants.ParamLocalMode, value);
            }
        }

        public string ConnectionString
        {
            get
            {
                return SettingsHelper.Read(CConstants.ParamConnectionString, CConstants.DefaultConnectionString);
            }
            set
            {
                SettingsHelper.Write(CConstants.ParamConnectionString, value);
            }
        }

        /// <summary>
        /// Password to enter the application.
        /// </summary>
        public string Password
        {
            get
            {
                // Reads with a null default so that an absent entry can be told apart from a
                // stored one; only in that case is the built-in default password returned.
                var passHash = SettingsHelper.Read<byte[]>(CConstants.ParamPassword, null);
                if (passHash != null)
                {
                    return SecurityHelper.Decode(passHash);
                }
                return CConstants.DefaultPassword;
            }
            set
            {
                // Stores the SecurityHelper encoding of the value, which is the form the getter
                // reads back as a byte array and decodes.
                SettingsHelper.Write(CConstants.ParamPassword, SecurityHelper.Encode(value));
            }
        }

        /// <summary>
        /// Defines if the installation has been performed.
        /// </summary>
        public bool IsInstalled
        {
            get
            {
                // Passing true reads from the common settings folder; the setter passes true as
                // well, so both use the same location.
                return SettingsHelper.Read(CConstants.ParamInstalled, CConstants.DefaultInstalled, true);
            }
            set
            {
                SettingsHelper.Write(CConstants.ParamInstalled, value, true);
            }
        }

        public string LastAccessedClient
        {
            get
            {
                return SettingsHelper.Read(CConstants.ParamLastClient, CConstants.DefaultLastClient);
            }
            set
            {
                SettingsHelper.Write(CConstants.ParamLastClient, value);
            }
        }

        public string LastExportFolder
        {
            get
            {
                // The cast fixes the type parameter as string, since a bare null leaves nothing to
                // infer TValue from; with no default constant, a value never written reads as
                // null.
                return SettingsHelper.Read(CConstants.ParamLastExportFolder, (string)null);
            }
            set
            {
                SettingsHelper.Write(CConstants.ParamLastExportFolder, value);
            }
        }

        public string LastExportOption
        {
            get
            {
                return SettingsHelper.Read(CConstants.ParamLastExportOption, CConstants.DefaultLastExportOption);
            }
            set
            {
                SettingsHelper.Write(CConstants.ParamLastExportOption, value);
            }
        }

        public string LastRoomsExportPath
        {
            get
            {
                // Bypasses SettingsHelper: the value is the whole text of a file in the common
                // settings folder, named after the parameter key.
                var file = Path.Combine(DirectoryHelper.AlrolioCommonSettingsFolder, CConstants.ParamLastRoomsExportPath);
                if (!File.Exists(file))
                {
                    // A missing file yields an empty string, not null as LastExportFolder gives
                    // when unset.
                    return string.Empty;
                }
                return File.ReadAllText(file);
            }
            set
            {
                var file = Path.Combine(DirectoryHelper.AlrolioCommonSettingsFolder, CConstants.ParamLastRoomsExportPath);
                // Creates or overwrites the file; the common settings folder must already exist or
                // the write throws.
                File.WriteAllText(file, value);
            }
        }

        public Guid InstallId
        {
            get
            {
                // Stored in the common folder like IsInstalled, so the setter below must also pass
                // true.
                return SettingsHelper.Read(CConstants.ParamInstallId, CConstants.DefaultInstallId, true);
            }
            set
            {
                SettingsHelper.Write(CConstants.ParamInstallId, value, true);
            }
        }

        public Guid UserInstallId
        {
            get
            {
                // No common flag here, so unlike InstallId this id is read from and written to the
                // default settings folder.
                return SettingsHelper.Read(CConstants.ParamUserInstallId, CConstants.DefaultUserInstallId);
            }
            set
            {
                SettingsHelper.Write(CConstants.ParamUserInstallId, value);
            }
        }

        public bool CanChange
        {
            // Always true, so callers may treat every setting here as writable.
            get { return true; }
        }

        #endregion
    }
}
