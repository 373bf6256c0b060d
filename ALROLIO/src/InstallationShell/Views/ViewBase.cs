/*
 * Base class for installer wizard pages. It supplies a header, the shared context, navigator and
 * core, and overridable hooks for opening a page and moving back or forward; by default the hooks
 * do nothing and both directions are allowed.
 */
using System.Windows.Controls;

namespace ALROLIO.InstallationShell.Views
{
    public abstract class ViewBase : UserControl, IInstallationView
    {
        public abstract string Header { get; }

        public virtual InstallationContext Context { get; set; }

        public virtual InstallationNavigator Navigator { get; set; }

        public virtual InstallationCore Core { get; set; }


        public virtual IInstallationView NextView { get; set; }

        public virtual IInstallationView PrevView { get; set; }

        public virtual void OnViewOpen()
        {
        }

        public virtual void OnBack()
        {
        }

        public virtual void OnNext()
        {
        }

        public virtual bool CanReturn { get { return true; } }

        public virtual bool CanContinue { get { return true; } }


        /// <summary>
        /// Registers TView as this page's successor through the navigator, so Navigator must be set
        /// first.
        /// </summary>
        protected void SetNext<TView>() where TView : class, IInstallationView
        {
            Navigator.SetNextView<TView>(this);
        }
    }
}
