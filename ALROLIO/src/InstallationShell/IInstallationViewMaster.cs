using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ALROLIO.Constants;
using ALROLIO.InstallationShell.Views;
using ALROLIO.Localization;
using ALROLIO.Migration;
using ALROLIO.Versioning;
using ALROLIO.Common.Modules;
using ALROLIO.SqlMigration;

namespace ALROLIO.InstallationShell
{
    /// <summary>
    /// Navigation object for Installation
    /// </summary>
    public interface IInstallationViewMaster
    {
        /// <summary>
        /// Gets or sets the navigator.
        /// </summary>
        /// <value>The navigator.</value>
        InstallationNavigator Navigator { get; set; }

        /// <summary>
        /// Gets or sets the current view.
        /// </summary>
        /// <value>The current view.</value>
        IInstallationView CurrentView { get; set; }

        /// <summary>
        /// Updates the localization culture. Refreshes all currently open views.
        /// </summary>
        void UpdateCulture();
    }
}
