/*
 * Drives movement between installer pages. It owns the shared InstallationContext and
 * InstallationCore, and creates each page lazily, once per type, wiring it to the context, the
 * core and itself. It moves the master window to another page only when the current page allows
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;
using ALROLIO.InstallationShell.Views;
using ALROLIO.Localization;

namespace ALROLIO.InstallationShell
{
    public class InstallationNavigator
    {
        #region Fields
        private readonly InstallationContext _instContext;
        private readonly InstallationCore _instCore;
        private readonly IList<IInstallationView> _installationViews;
        private readonly IInstallationViewMaster _viewMaster;
        #endregion

        #region Constructor
        public InstallationNavigator(IInstallationViewMaster viewMaster)
        {
            _instContext = new InstallationContext();
            _instCore = ServiceLocator.Current.GetInstance<InstallationCore>();
            // Every page built below gets this same context, and the core reads it during
            // installation.
            _instCore.Context = _instContext;
            _installationViews = new List<IInstallationView>();
            _viewMaster = viewMaster;
            // This back-link lets the window's commands call Next and Back on this navigator.
            _viewMaster.Navigator = this;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Flag is that needed for return after installation completion from last page to 
        /// InstallationProgressView. To not update version settings again and again.
        /// </summary>
        public bool IsVersionInitialized
        {
            get;
            set;
        }
        #endregion

        #region Methods
        public void Reset()
        {
            // Reset always returns to English and the language page, dropping any pages built
            // before.
            LangsManager.SetCurrentCulture("en-us");
            OnCultureChanged();
            _viewMaster.CurrentView = GetView<SelectLanguageView>();
        }

        public void OnCultureChanged()
        {
            // Clearing the cache makes later GetView calls build new page instances under the
            // current culture.
            _installationViews.Clear();
            _viewMaster.UpdateCulture();
        }

        public void Next()
        {
            if (_viewMaster.CurrentView.CanContinue)
            {
                // OnNext runs before NextView is read, so a page can choose its successor there;
                // if NextView stays null, the window stays on that page.
                _viewMaster.CurrentView.OnNext();
                var nextView = _viewMaster.CurrentView.NextView;
                if (nextView != null)
                {
                    nextView.OnViewOpen();
                    _viewMaster.CurrentView = nextView;
                }
            }
        }

        public void Back()
        {
            if (_viewMaster.CurrentView.CanReturn)
            {
                _viewMaster.CurrentView.OnBack();
                var prevView = _viewMaster.CurrentView.PrevView;
                if (prevView != null)
                {
                    prevView.OnViewOpen();
                    _viewMaster.CurrentView = prevView;
                }
            }
        }

        public void SetNextView<T>(IInstallationView view) where T : class, IInstallationView
        {
            view.NextView = GetView<T>();
            // Links the pages both ways so that Back from the new page returns to this one; a type
            // that is already built is reused.
            view.NextView.PrevView = view;
        }

        private T GetView<T>() where T : class, IInstallationView
        {

            // GetView adds a type only when none is cached, so SingleOrDefault finds at most one.
            var view = _installationViews.OfType<T>().SingleOrDefault();

            if (view == null)
            {
                view = ServiceLocator.Current.GetInstance<T>();
                view.Context = _instContext;
                view.Core = _instCore;
                view.Navigator = this;
                _installationViews.Add(view);
            }

            return view;
        }
        #endregion
    }
}
