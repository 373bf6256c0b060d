/*
 * Abstract base for view models that Unity resolves. It holds the injected container, a one-time
 * link to its view, overridable hooks with do-nothing or fixed defaults, and helpers that resolve
 * and activate dialog view models from a child container.
 */
using System;
using System.ComponentModel;
using Unity;
using Unity.Lifetime;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Controls;

namespace ALROLIO.UI.Common
{
    public abstract class ViewModel
    {
        /// <summary>
        /// Filled by Unity property injection; the dialog helpers dereference it, so an instance
        /// not built by the container cannot use them.
        /// </summary>
        [Dependency]
        public IUnityContainer Container { get; set; }

        private FunctionalityView _view;
        public void AssignView(FunctionalityView view)
        {
            // A second call throws, so each view model is bound to at most one view.
            if (_view != null) throw new InvalidOperationException();
            _view = view;
        }

        /// <summary>
        /// Only RequireAppShutdownOnViewModelClose sets this, and nothing resets it.
        /// </summary>
        public bool AppShutdownOnViewModelCloseRequire { get; private set; }

        protected T View<T>() where T : FunctionalityView
        {
            // Yields null when no view is assigned yet or the view is not a T.
            return _view as T;
        }

        protected void RequireAppShutdownOnViewModelClose()
        {
            AppShutdownOnViewModelCloseRequire = true;
        }

        public virtual void FunctionalityStarted()
        {
            // Default: Nothing to do
        }

		public virtual Control RegisterButtonsControl()
		{
		    return null;
		}

        public virtual bool IsSaveCommandEnabled{ get { return true; } }

        public virtual ICommand SaveCommand
        {
            // Each get builds a new command whose CanExecute is always false, so by default save
            // never runs.
            get { return new DelegateCommand(()=>{}, () => false); }
        }

		public virtual bool IsViewActionsButtonVisible{ get { return false; } }
		
		public virtual IList<ViewActionItem> ViewActionsButtonItems
		{
			get { return new ViewActionItem[]{}; }
		}
		
        public virtual void FunctionalityClosed()
        {
            //Default : do nothing
        }

        public virtual bool FunctionalityClosing()
        {
            return true;
        }

        public virtual void OnViewReady()
        {
            // Default: Do nothing
        }

        public virtual void OnPropertyChanged(PropertyDescriptor sender)
        { 
            // Default: Do nothing
        }

        public bool ActivateDialogViewModel<TDialogViewModel>(Action<TDialogViewModel> initAction = null)
            where TDialogViewModel: IDialogViewModel
        {
            // Registers on the parent container on every call; the hierarchical lifetime gives
            // each child container its own instance.
            Container.RegisterType<TDialogViewModel> (new HierarchicalLifetimeManager ());
			
            // Disposing the child container after Activate also disposes the instance it resolved,
            // if that instance is disposable.
            using (var childContainer = Container.CreateChildContainer ()) {
                var dialogViewModel = childContainer.Resolve<TDialogViewModel> ();

                // The parent link is set before initAction runs, so init code can already use it.
                dialogViewModel.ParentViewModelUntyped = this;
                if (initAction != null)
                    initAction (dialogViewModel);
                return dialogViewModel.Activate ();
            }
        }

        /// <summary>
        /// Same flow as ActivateDialogViewModel, but no parent link is set.
        /// </summary>
        public bool ActivateDialogViewModelCommon<TDialogViewModel>(Action<TDialogViewModel> initAction = null)
            where TDialogViewModel : IDialogViewModelCommon
        {
            Container.RegisterType<TDialogViewModel>(new HierarchicalLifetimeManager());

            using (var childContainer = Container.CreateChildContainer())
            {
                var dialogViewModel = childContainer.Resolve<TDialogViewModel>();

                if (initAction != null)
                    initAction(dialogViewModel);

                return dialogViewModel.Activate();
            }
        }
    }
}
