using System;
using ALROLIO.Common.Application;

namespace ALROLIO.Installation.Settings
{
    /// <summary>
    /// Installer settings
    /// </summary>
    public interface IInstallerSettings : IConnectionSettings
    {
        /// <summary>
        /// Defines if the installation has been performed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if installed; otherwise, <c>false</c>.
        /// </value>
        bool IsInstalled { get; set; }

        /// <summary>
        /// Last accessed client
        /// </summary>
        string LastAccessedClient { get; set; }

        /// <summary>
        /// Last used folder to export models
        /// </summary>
        string LastExportFolder { get; set; }

        /// <summary>
        /// Last selected export option
        /// </summary>
        string LastExportOption { get; set; }

        /// <summary>
        /// Last path to the rooms data exported file
        /// </summary>
        string LastRoomsExportPath { get; set; }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        /// <value>The culture.</value>
        string Culture { get; set; }

        /// <summary>
        /// Gets or sets the theme.
        /// </summary>
        /// <value>The theme.</value>
        string Theme { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance can change.
        /// </summary>
        /// <value><c>true</c> if this instance can change; otherwise, <c>false</c>.</value>
        bool CanChange { get; }

        /// <summary>
        /// Id of the installation
        /// </summary>
        Guid InstallId { get; set; }

        /// <summary>
        /// Id of the user selected associated with the installation
        /// </summary>
        Guid UserInstallId { get; set; }
    }
}
