/*
 * Runs the shell's single-view navigation: menu items and a home view are registered first, then
 * Attach hooks into the host window and its navigation control. From then on at most one
 * functionality view is open at a time. Opening resolves the view and view model from a fresh
 * child Unity container and loads them into the shared ViewHandler; closing offers to save pending
 * changes, tears the view down and disposes that container. Item selection, the close command and
 * host window closing all pass through CloseCurrentView, and each is cancelled when it returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.NavBar;
using Unity;
using ALROLIO.Common;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.UI.Common;
using ALROLIO.UI.Controls;

namespace ALROLIO.UI.Navigation
{
    public sealed class NavigationService
    {
        private NavigationControl _navControl;

        private readonly IUnityContainer _container;

        private readonly IUINotificationsService _notificationService;

        /// <summary>
        /// A new child container is created for each opened view, so the view and view model are
        /// resolved in their own scope.
        /// </summary>
        private IUnityContainer _currentViewContainer;

        /// <summary>
        /// Null until SetHomeView is called; SetCurrentView ignores null, so without a home view,
        /// closing and Attach leave nothing open.
        /// </summary>
        private IViewData _homeViewData;

        private readonly DelegateCommand _closeCommand;

        private readonly ViewHandler _currentViewHandler = new ViewHandler();

        private readonly Dictionary<string, NavBarGroup> _groups = new Dictionary<string, NavBarGroup>();

        public NavigationService(IUnityContainer container, IUINotificationsService notificationService)
        {
            _container = container;
            _notificationService = notificationService;
            _closeCommand = new DelegateCommand(CloseExecute);
            _currentViewHandler.CloseCommand = _closeCommand;
        }

        private void CloseExecute()
        {
            // If the user cancels or the close is refused, the current view stays open and the
            // home view is not loaded.
            if (!CloseCurrentView())
            {
                return;
            }
            SetCurrentView(_homeViewData);
        }

        public void Attach(INavigationHost host)
        {
            host.Closing += Host_Closing;
            _navControl = host.NavigationControl;
            _navControl.DataContext = _currentViewHandler;
            _navControl.navMenu.View.ItemSelecting += View_ItemSelecting;
            // Groups reach the menu only here, so groups that AddMenuView creates after Attach are
            // not shown; SetHomeView must also come before Attach for the home view to open now.
            foreach (var group in _groups.Values)
            {
                _navControl.navMenu.Groups.Add(group);
            }
            SetCurrentView(_homeViewData);
        }

        public void SetHomeView<TView, TViewModel>()
            where TView : FunctionalityView
            where TViewModel : FunctionalityViewModel
        {
            _homeViewData = new ViewData<TView, TViewModel>
            {
                IsHome = true
            };
        }

        public void AddMenuView<TView, TViewModel>(string groupName, string caption, string imageUri, Func<string> validateCanOpen = null)
            where TView : FunctionalityView
            where TViewModel : FunctionalityViewModel
        {
            NavBarGroup group;
            if (!_groups.TryGetValue(groupName, out group))
            {
                group = new NavBarGroup
                {
                    Header = groupName
                };
                _groups[groupName] = group;
            }

            // The ViewData in Tag is the item's identity from here on: View_ItemSelecting reads it
            // back to run ValidateCanOpen and to compare it with the open view.
            var item = new NavBarItem
            {
                Content = caption,
                ImageSource = ImageManager.GetImage(imageUri),
                Tag = new ViewData<TView, TViewModel>
                {
                    Caption = caption,
                    ValidateCanOpen = validateCanOpen
                },
                ImageSettings = new ImageSettings
                {
                    Width = 32,
                    Height = 32
                }
            };

            group.Items.Add(item);
        }

        public event EventHandler HostClosing;

        private void Host_Closing(object sender, CancelEventArgs e)
        {
            // Closing the host runs the same save prompt; Cancel or a refused close keeps the
            // window open, and HostClosing is raised only after the view has closed.
            e.Cancel = !CloseCurrentView();
            if (!e.Cancel)
            {
                HostClosing?.Invoke(this, EventArgs.Empty);
            }
        }

        private void View_ItemSelecting(object sender, NavBarItemSelectingEventArgs e)
        {
            if (e.NewItem == null)
            {
                return;
            }

            var data = (IViewData)e.NewItem.Tag;

            string errorMsg;
            using (CursorOverrider.Wait())
            {
                // ValidateCanOpen returns null to allow opening or a message to refuse it, and
                // with no validator errorMsg stays null. It runs before the current view is
                // closed, so a refusal leaves that view untouched.
                errorMsg = data.ValidateCanOpen?.Invoke();
            }
            if (errorMsg != null)
            {
                e.Cancel = true;
                _notificationService.ShowError(errorMsg);
                return;
            }

            // Reselecting the open view's item does nothing; the check compares the ViewData
            // instance stored in the item's Tag.
            if (_currentViewHandler.ViewData == data)
            {
                return;
            }

            // Cancelling the selection when the close is refused keeps the menu on the view that
            // stays open.
            e.Cancel = !CloseCurrentView();
            if (e.Cancel)
            {
                return;
            }
            SetCurrentView(data);
        }

        /// <summary>
        /// Returns true when nothing is open or the open view was torn down. Returns false when the
        /// user picks Cancel or the view model refuses after a Yes-save. Answering No discards the
        /// changes and closes.
        /// </summary>
        private bool CloseCurrentView()
        {
            // No current view
            if (_currentViewHandler.View == null)
            {
                return true;
            }

            // Current view has unsaved changes
            if (_currentViewHandler.SaveCommand.CanExecute(null))
            {
                var result = _notificationService.RequireYNC(ShellStrings.RequestSaveFunctionalityChanges);
                if (result == MessageBoxResult.Cancel)
                {
                    return false;
                }
                if (result == MessageBoxResult.Yes)
                {
                    _currentViewHandler.SaveCommand.Execute(null);
                    // FunctionalityClosing lets the view model veto closing after the save, for
                    // example when the save itself failed its own check.
                    if (!_currentViewHandler.ViewModel.FunctionalityClosing())
                    {
                        return false;
                    }
                }
            }

            // Deselect navbar items
            _navControl.navMenu.Groups.ToList().ForEach(g => g.SelectedItem = null);

            // Detach and dispose all
            // ButtonsControl exists?
            if (_currentViewHandler.ButtonsControl != null)
            {
                // Teardown clears DataContexts and handler fields; setting ViewModel to null also
                // unhooks the handler from the closing view model's save command before the child
                // container is disposed.
                _currentViewHandler.ButtonsControl.DataContext = null;
                _currentViewHandler.ButtonsControl = null;
            }
            _currentViewHandler.ViewModel.FunctionalityClosed();
            ClearViewActionsButtonItems();
            ((FrameworkElement)_currentViewHandler.View).DataContext = null;
            _currentViewHandler.View = null;
            _currentViewHandler.ViewModel = null;
            _currentViewHandler.ViewData = null;
            _currentViewContainer?.Dispose();
            return true;
        }

        private void SetCurrentView(IViewData data)
        {
            if (data == null)
            {
                return;
            }

            // Prepare load
            var cursor = CursorOverrider.Wait();
            // The wait cursor opened above is disposed only in the view's Loaded handler, so it
            // spans resolution through first layout. CloseEnabled and ButtonsPanelEnabled switch
            // to the new data before the view is built.
            _currentViewHandler.ViewData = data;
            _currentViewContainer = _container.CreateChildContainer();

            // Create Functionality
            var view = (FunctionalityView)_currentViewContainer.Resolve(data.ViewType);
            var viewModel = (FunctionalityViewModel)_currentViewContainer.Resolve(data.ViewModelType);
            view.ViewModel = viewModel;

            // Loaded = finish load - close the loading cursor
            ((FrameworkElement)view).Loaded += (s, e) => cursor.Dispose();

            // ButtonsControl exists?
            var buttonsControl = viewModel.RegisterButtonsControl();
            if (buttonsControl != null)
            {
                buttonsControl.DataContext = viewModel;
                _currentViewHandler.ButtonsControl = buttonsControl;
            }

            // Load
            SetViewActionsButtonItems(viewModel.ViewActionsButtonItems);
            // Assigning ViewModel raises the SaveCommand, SaveEnabled, ViewActionsEnabled and
            // Caption notifications and subscribes to the new save command; FunctionalityStarted
            // runs only once the handler holds both view and view model.
            _currentViewHandler.View = view;
            _currentViewHandler.ViewModel = viewModel;
            _currentViewHandler.ViewModel.FunctionalityStarted();
        }

        private void SetViewActionsButtonItems(IEnumerable<ViewActionItem> items)
        {
            var viewActionsButton = _navControl.ddbViewActions;
            viewActionsButton.ClearMenuItems();
            foreach (var item in items)
            {
                if (item.IsSeparator)
                {
                    // A separator is added only after at least one menu item, so a leading
                    // separator is dropped; TimerSetsViewModel starts its list with one when only
                    // CSV printing is available.
                    if (viewActionsButton.MenuItems.Count > 0)
                    {
                        viewActionsButton.AddSeparator();
                    }
                }
                else
                {
                    viewActionsButton.AddMenuItem(item.Caption, item.Command);
                }
            }
        }

        private void ClearViewActionsButtonItems()
        {
            _navControl.ddbViewActions.ClearMenuItems();
        }
    }
}
