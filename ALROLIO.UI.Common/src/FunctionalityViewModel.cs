/*
 * Base view model for a screen. It is bound to its view once, exposes overridable hooks, and
 * supplies toolbar defaults: save is disabled and there are no view actions. It also opens dialog
 * view models resolved from the injected Unity container.
 */
using System.Windows.Controls;
using Unity;
using Unity.Lifetime;
using System.Windows.Input;
using ALROLIO.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ALROLIO.UI.Common
{
	public abstract class FunctionalityViewModel : NotificationObject, IDialogViewModelActivator
	{
		private FunctionalityView _view;

        [Dependency]
		public IUnityContainer Container { get; set; }

		/// <summary>
		/// A second call throws InvalidOperationException, even when it passes the same view.
		/// </summary>
		public void AssignView(FunctionalityView view)
		{
			if (_view != null)
				throw new InvalidOperationException();
			_view = view;
		}

		/// <summary>
		/// Returns null when no view is assigned or the view is of another type.
		/// </summary>
		protected T View<T>() where T : FunctionalityView
		{
			return _view as T;
		}

		public virtual void FunctionalityStarted()
		{
		}

		public virtual Control RegisterButtonsControl()
		{
			return null;
		}

		public virtual bool IsSaveCommandEnabled
		{
			get { return true; }
		}

		/// <summary>
		/// Shared by all instances; its can-execute is always false, so the default save never
		/// runs.
		/// </summary>
		private static readonly ICommand _defaultSaveCommand =
			new DelegateCommand(() => { }, () => false);

		public virtual ICommand SaveCommand
		{
			get { return _defaultSaveCommand; }
		}

		public virtual bool IsViewActionsButtonVisible
		{
			get { return false; }
		}

		public virtual IList<ViewActionItem> ViewActionsButtonItems
		{
			// A new empty array on each read.
			get { return new ViewActionItem[] { }; }
		}

		public virtual void FunctionalityClosed()
		{
		}

		public virtual bool FunctionalityClosing()
		{
			return true;
		}

		public virtual void OnViewReady()
		{
		}

		public virtual void OnPropertyChanged(PropertyDescriptor sender)
		{
		}

		#region Dialog Handling
		public bool ActivateDialogViewModel<TDialogViewModel>(Action<TDialogViewModel> initAction = null) where TDialogViewModel : IDialogViewModel
		{
			// With a hierarchical lifetime, each child container holds its own instance, and
			// disposing the child at the end of the using block disposes that instance if it is
			// disposable.
			Container.RegisterType<TDialogViewModel>(new HierarchicalLifetimeManager());
			using (var childContainer = this.Container.CreateChildContainer()) 
            {
				TDialogViewModel vm = childContainer.Resolve<TDialogViewModel>();
				// The parent link is set before the init callback runs, so the callback can use
				// it.
				vm.ParentViewModelUntyped = this;
				if (initAction != null)
					initAction(vm);
				return vm.Activate();
			}
		}
		
		public bool ActivateDialogViewModelCommon<TDialogViewModel>(Action<TDialogViewModel> initAction = null) where TDialogViewModel : IDialogViewModelCommon
		{
			Container.RegisterType<TDialogViewModel>(new HierarchicalLifetimeManager());
			using (var childContainer = this.Container.CreateChildContainer())
			{
				TDialogViewModel vm = childContainer.Resolve<TDialogViewModel>();
				if (initAction != null)
					initAction(vm);
				return vm.Activate();
			}
		}

		/// <summary>
		/// Resolves from the parent container without registering the type or creating a child
		/// container, so the lifetime depends on whatever registration already exists.
		/// </summary>
		public TDialogViewModel GetDialogViewModelCommon<TDialogViewModel>() where TDialogViewModel : IDialogViewModelCommon
        {
			return Container.Resolve<TDialogViewModel>();
		}
		#endregion
	}
}
