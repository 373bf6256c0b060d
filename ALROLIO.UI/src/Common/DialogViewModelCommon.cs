using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using ALROLIO.Common;
using Unity;
using Unity.Lifetime;

namespace ALROLIO.UI.Common
{
	/// <summary>
	/// View model of a dialog window: Activate creates the window, calls OnInitView, makes this
	/// its DataContext (so the bindings find what OnInitView set up), shows it modally and returns
	/// true when it was closed with OK (CloseDialog(true)). Dialogs it opens itself are resolved
	/// through Unity like FunctionalityViewModel's.
	/// </summary>
	public abstract class DialogViewModelCommon<TView> : NotificationObject, IDialogViewModelCommon, IDialogViewModelActivator
		where TView : DXWindow, new()
	{
		[Dependency]
		public IUnityContainer Container { get; set; }

		public TView View { get; private set; }

		public bool Activate()
		{
			View = new TView();
			var owner = Application.Current == null ? null
				: Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != View);
			if (owner != null)
				View.Owner = owner;
			View.ContentRendered += view_ContentRendered;
			OnInitView(View);
			View.DataContext = this;
			return View.ShowDialog() == true;
		}

		private void view_ContentRendered(object sender, EventArgs e)
		{
			View.ContentRendered -= view_ContentRendered;
			OnViewShown();
		}

		/// <summary>Called after the window is made, before it is shown.</summary>
		protected virtual void OnInitView(TView view)
		{
		}

		/// <summary>Called once the window is shown.</summary>
		protected virtual void OnViewShown()
		{
		}

		/// <summary>Closes the window with the given result; may be called from any thread.</summary>
		protected void CloseDialog(bool? result)
		{
			if (View == null)
				return;
			if (!View.Dispatcher.CheckAccess())
			{
				View.Dispatcher.Invoke(new Action(() => CloseDialog(result)));
				return;
			}
			View.DialogResult = result;
		}

		/// <summary>Brings the window to the front; may be called from any thread.</summary>
		protected void activateView()
		{
			if (View == null)
				return;
			if (!View.Dispatcher.CheckAccess())
			{
				View.Dispatcher.Invoke(new Action(activateView));
				return;
			}
			View.Activate();
		}

		public bool ActivateDialogViewModelCommon<TDialogViewModel>(Action<TDialogViewModel> initAction = null) where TDialogViewModel : IDialogViewModelCommon
		{
			Container.RegisterType<TDialogViewModel>(new HierarchicalLifetimeManager());
			using (var childContainer = Container.CreateChildContainer())
			{
				TDialogViewModel vm = childContainer.Resolve<TDialogViewModel>();
				if (initAction != null)
					initAction(vm);
				return vm.Activate();
			}
		}

		/// <summary>Opens a dialog that is given parentViewModel as its parent.</summary>
		public bool ActivateDialogViewModel<TDialogViewModel>(object parentViewModel, Action<TDialogViewModel> initAction = null) where TDialogViewModel : IDialogViewModel
		{
			Container.RegisterType<TDialogViewModel>(new HierarchicalLifetimeManager());
			using (var childContainer = Container.CreateChildContainer())
			{
				TDialogViewModel vm = childContainer.Resolve<TDialogViewModel>();
				vm.ParentViewModelUntyped = parentViewModel;
				if (initAction != null)
					initAction(vm);
				return vm.Activate();
			}
		}
	}
}
