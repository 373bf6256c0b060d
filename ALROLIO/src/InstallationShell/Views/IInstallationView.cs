using ALROLIO.Migration;

namespace ALROLIO.InstallationShell.Views
{
    /// <summary>
    /// Defines the Interface for Installation View
    /// </summary>
    public interface IInstallationView
    {
        /// <summary>
        /// Gets or sets the context. Single wizard session shared data item to be exchanged between views.
        /// </summary>
        /// <value>The context.</value>
        InstallationContext Context { get; set; }

        /// <summary>
        /// Gets or sets the navigator.
        /// </summary>
        /// <value>The navigator.</value>
        InstallationNavigator Navigator { get; set; }

        /// <summary>
        /// Gets or sets the core.
        /// </summary>
        /// <value>The core.</value>
        InstallationCore Core { get; set; }

        /// <summary>
        /// Optional Next View. Will be opened on return.
        /// </summary>
        /// <value>The next view.</value>
        IInstallationView NextView { get; set; }

        /// <summary>
        /// Optional Previous View. Will be opened on return or going back.
        /// </summary>
        /// <value>The previous view.</value>
        IInstallationView PrevView { get; set; }

        /// <summary>
        /// The localised Header for the View
        /// </summary>
        /// <value>The header.</value>
        string Header { get; }

        /// <summary>
        /// Events on view opening
        /// </summary>
        void OnViewOpen();

        /// <summary>
        /// Events on Going back event
        /// </summary>
        void OnBack();

        /// <summary>
        /// Events on Going forward event
        /// </summary>
        void OnNext();

        /// <summary>
        /// Gets a value indicating whether this instance can return.
        /// </summary>
        /// <value><c>true</c> if this instance can return; otherwise, <c>false</c>.</value>
        bool CanReturn
        {
            // Get-only in this contract, so a host holding the interface can read it but never set
            // it; each view decides for itself whether going back is allowed.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether this instance can continue.
        /// </summary>
        /// <value><c>true</c> if this instance can continue; otherwise, <c>false</c>.</value>
        bool CanContinue
        {
            // Also get-only; an implementation may compute it from its current input on each read,
            // so a copy kept elsewhere can be out of date.
            get;
        }
    }
}
