/*
 * Drives the main window's navigation bar so that only one view and view model pair is open at a
 * time. AddMenuItem builds grouped bar items whose Tag carries the item data. When the user
 * selects an item, View_ItemSelecting checks the USB and client state, closes the open
 * functionality, and calls setCurrentView. setCurrentView resolves the new pair from a child Unity
 * container that closeCurrentView disposes. The window's save command is a wrapper that forwards
 * to the current view model's SaveCommand. Each re-check of whether saving is possible also
 * updates the caption, adding a trailing "*" while there are unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALROLIO.UI.Common;
using Microsoft.Practices.Unity;
using DevExpress.Xpf.NavBar;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using System.Windows;
using ALROLIO.Common.Modules.Interfaces;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.Common.Modules.BlServices;

namespace ALROLIO.Navigation
{
    public class NavBarNavigationService: INavigationService
    {
        /// <summary>
        /// The window whose current view, caption, save command and button state this service keeps
        /// set.
        /// </summary>
        MainWindow _mainWindow;
        NavBarControl _navBar;
        Dictionary<string, NavBarGroup> _groups;
        Dictionary<INavMenuItem, Type> _itemToViewMap;
        ResourceDictionary _navBarStyles;
        INavMenuItem _selectedItemData;
        /// <summary>
        /// Child container made for each opened functionality and disposed when that functionality
        /// closes, so its registrations last only as long as the view.
        /// </summary>
        IUnityContainer _runningFunctionalityContainer;
        FunctionalityView _currentView;
        Control _currentButtonsControl;
        /// <summary>
        /// The save command handed to the window; it delegates to whichever view model is current.
        /// </summary>
        DelegateCommand<object> _saveCommand;
        ViewModel _currentViewModel;
        string _currentViewCaption;

        /// <summary>
        /// The injected properties are set by Unity after construction, so the constructor touches
        /// none of them.
        /// </summary>
        [Dependency]
        public IUnityContainer Container { get; set; }

        [Dependency]
        public IRegionManager RegionManager { get; set; }

        [Dependency]
        public IUINotificationsService UINotificationsService { get; set; }

        [Dependency]
        public IClientsManager ClientsManager { get; set; }

        #region INavigationService Members

        public void AddMenuItem<TView, TViewModel>(NavMenuItemData<TView,TViewModel> itemData)
            where TView : FunctionalityView, new()
            where TViewModel : ViewModel, new()
        {
            // Groups are created on first use by name; groups declared in the window's markup are
            // already in _groups from the constructor.
            if (!_groups.ContainsKey(itemData.GroupName))
            {
                NavBarGroup group = new NavBarGroup() 
                { 
                    Header = itemData.GroupName,
                    ItemVisualStyle = (Style)_navBarStyles["ItemLargeImageStyle"]
                };
                _groups[itemData.GroupName] = group;
                _navBar.Groups.Add(group);
            }
            // Tag holds the item data, which View_ItemSelecting casts back to INavMenuItem when
            // the item is chosen.
            var newItem = new NavBarItem() 
            { 
                Content = itemData.Caption,
                ImageSource = new BitmapImage(new Uri(itemData.ImageUri, UriKind.RelativeOrAbsolute)),
                Tag = itemData
            };
            _groups[itemData.GroupName].Items.Add(newItem);

            // Dictionary.Add throws if the same item data instance is added twice.
            _itemToViewMap.Add(itemData, typeof(TView));
        }

        public void SetCurrentMenuItem(string groupName, string itemName)
        {
            // Throws KeyNotFoundException for an unknown group; SingleOrDefault yields null when
            // no caption matches and throws when two items share the caption.
            NavBarGroup group = _groups[groupName];
            var item = group.Items.Cast<NavBarItem>().SingleOrDefault(i => (string)i.Content == itemName);
            group.SelectedItem = item;
        }

        #endregion

        /// <summary>
        /// Returns false only when the user cancels, or answers Yes and the view model then refuses
        /// to close. When nothing is unsaved, the view closes without asking. On No, the close
        /// result is ignored because the view model gets no chance to refuse.
        /// </summary>
        bool closeCurrentFunctionality()
        {
            bool result = true;
            if (_saveCommand.CanExecute(null))
            {
                switch (UINotificationsService.RequireYNC(ShellStrings.RequestSaveFunctionalityChanges))
                {
                    case MessageBoxResult.Yes:
                        // Saves before closing, passing a closing indicator so the view model can
                        // tell this save comes from a close.
                        _saveCommand.Execute(new ViewModelClosingIndicatorType());
                        result = closeCurrentView(true);
                        break;
                    case MessageBoxResult.No:
                        closeCurrentView(false);
                        break;
                    case MessageBoxResult.Cancel:
                        result = false;
                        break;
                }
            }
            else
            {
                closeCurrentView(false);
            }
            return result;
        }

        public NavBarNavigationService(MainWindow mainWindow)
        {
            _saveCommand = new DelegateCommand<object>(saveCommandExecuted, saveCommandCanExecute);

            _mainWindow = mainWindow;

            _mainWindow.currentViewCaption = null;

            // The window's close request reports back through an out flag, so the window can keep
            // running when the user cancels or the view model refuses.
            _mainWindow.CurrentFunctionalityClosed += (out bool allowClose) =>
                {
                    allowClose = closeCurrentFunctionality();
                };


            _navBar = mainWindow.navMenu;
            _navBar.View.ItemSelected += View_ItemSelected;
            _navBar.View.ItemSelecting += View_ItemSelecting;


            _navBarStyles = new ResourceDictionary();
            _navBarStyles.Source = new Uri("/secuENTRY;component/Navigation/NavBarStyles.xaml", UriKind.RelativeOrAbsolute);

            _groups = new Dictionary<string, NavBarGroup>();
            _itemToViewMap = new Dictionary<INavMenuItem, Type>();

            // Groups already present in the bar are indexed by header text, so AddMenuItem adds
            // items to them instead of creating duplicates.
            foreach (var group in _navBar.Groups)
            {
                _groups[group.Header.ToString()] = group;
            }
        }

        /// <summary>
        /// Returns true at once when nothing is open. Only when canViewModeCancelClosing is true
        /// may the view model refuse, through FunctionalityClosing.
        /// </summary>
        private bool closeCurrentView(bool canViewModeCancelClosing)
        {
            if (_currentView == null)
            {
                return true;
            }
            if (canViewModeCancelClosing)
            {
                if (!_currentViewModel.FunctionalityClosing()) {
                    return false;
                }
            }

            _currentView.ClearContext();
            _mainWindow.currentView = null;
    
            if (_currentButtonsControl != null)
            {
                functionalityButtonsRegion.Remove(_currentButtonsControl);
                _currentButtonsControl.DataContext = null;
                _currentButtonsControl = null;
            }

            // Unsubscribing stops a closed view model from still raising the shared save command's
            // CanExecuteChanged.
            _currentViewModel.SaveCommand.CanExecuteChanged -= viewModelCommand_CanExecuteChanged;

            // Disposing the child container releases what was resolved for this functionality.
            _runningFunctionalityContainer.Dispose();
            _mainWindow.currentViewCaption = null;
            _mainWindow.CommonSaveCommand = null;
            // Clears the selection in every group, so no item stays highlighted once its
            // functionality is closed.
            _navBar.Groups.ToList().ForEach((g) => { g.SelectedItem = null; });

            // FunctionalityClosed runs after the teardown, and the fields are cleared last, so a
            // later close finds _currentView null and returns true.
            _currentViewModel.FunctionalityClosed();
            _currentViewModel = null;
            _currentView = null;
            _selectedItemData = null;
            return true;
        }

        private void setCurrentView(INavMenuItem item)
        {
            // The wait cursor stays until view_Loaded fires for the new view.
            Mouse.OverrideCursor = Cursors.Wait;

            _runningFunctionalityContainer = Container.CreateChildContainer();
            _currentViewModel = (ViewModel) _runningFunctionalityContainer.Resolve(item.ViewModelType);
            // The instance is registered under the ViewModel type so the view resolved next from
            // the same container can receive this same instance.
            _runningFunctionalityContainer.RegisterInstance(_currentViewModel);

            FunctionalityView view = (FunctionalityView)_runningFunctionalityContainer.Resolve(item.ViewType);
            view.Loaded += view_Loaded;

            // A functionality may supply no buttons control; then the buttons region is left
            // unchanged.
            _currentButtonsControl = _currentViewModel.RegisterButtonsControl();
            if (_currentButtonsControl != null)
            {
                _currentButtonsControl.DataContext = _currentViewModel;
                functionalityButtonsRegion.Add(_currentButtonsControl);
            }

            // Changes to the view model's save state are relayed through _saveCommand, which in
            // turn refreshes the caption.
            _currentViewModel.SaveCommand.CanExecuteChanged += viewModelCommand_CanExecuteChanged;
            _currentViewModel.FunctionalityStarted();

            _currentView = view;
            _mainWindow.currentView = view;
            _mainWindow.CommonSaveCommand = _saveCommand;
            _mainWindow.IsSaveCommandEnabled = _currentViewModel.IsSaveCommandEnabled;
            _mainWindow.IsViewActionsButtonVisible = _currentViewModel.IsViewActionsButtonVisible;
            _mainWindow.SetViewActionsButtonItems(_currentViewModel.ViewActionsButtonItems);
            

            _currentViewCaption = item.Caption;
            // For a caption "Clients" with changes to save, the window shows "Clients*".
            updateViewCaption(_saveCommand.CanExecute(null));
        }

        IRegion functionalityButtonsRegion
        {
            get
            {
                // The region is looked up by name on every access.
                return RegionManager.Regions["ButtonsControlRegion"];
            }
        }

        /// <summary>
        /// Besides answering CanExecute, this refreshes the window caption, so every re-check of
        /// the command keeps the "*" marker current. With no view model open it returns false.
        /// </summary>
        private bool saveCommandCanExecute(object parameter)
        {
            bool canExecute;
            if (_currentViewModel == null)
            {
                canExecute = false;
            }
            else
            {
                canExecute = _currentViewModel.SaveCommand.CanExecute(null);
            }
            updateViewCaption(canExecute);
            return canExecute;
        }

        void updateViewCaption(bool canExecute)
        {
            _mainWindow.currentViewCaption = _currentViewCaption + (canExecute ? "*" : string.Empty);
        }

        void viewModelCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            _saveCommand.RaiseCanExecuteChanged();
        }

        private void saveCommandExecuted(object parameter)
        {
            // The flag is read before saving, so the application shuts down only when this save
            // switched it from false to true.
            bool appShutdowRequired = _currentViewModel.AppShutdownOnViewModelCloseRequire;

            _currentViewModel.SaveCommand.Execute(parameter);

            if (_currentViewModel.AppShutdownOnViewModelCloseRequire && !appShutdowRequired)
            {
                Application.Current.Shutdown();
            }
        }


        void view_Loaded(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = null;
        }
        
        void View_ItemSelected(object sender, NavBarItemSelectedEventArgs e)
        {
        }


        /// <summary>
        /// Runs before the selection changes; setting e.Cancel keeps the previous item selected.
        /// </summary>
        void View_ItemSelecting(object sender, NavBarItemSelectingEventArgs e)
        {
            if (e.NewItem == null)
            {
                _selectedItemData = null;
                return;
            }
            
            // The USB check comes first and blocks every selection, even re-selecting the current
            // item.
            if (!_mainWindow.IsUsbStateOk)
            {
                UINotificationsService.ShowError(ShellStrings.UsbStateError);
                e.Cancel = true;
                return;
            }
            
            var currentItem = (INavMenuItem)((NavBarItem)e.NewItem).Tag;

            // Items with IsClientRequired open only once a client is initialized.
            if (currentItem.IsClientRequired && !ClientsManager.IsClientInitialized)
            {
                UINotificationsService.ShowError(Localization.LocalizationFiles.UI.ClientsViewStrings.ClientIsNotOpenedError);
                e.Cancel = true;
                return;
            }


            // Re-selecting the open item does nothing; otherwise the open functionality must close
            // before the new one opens.
            if (_selectedItemData != currentItem)
            {
                bool canOpenNewFunctionality = closeCurrentFunctionality();
                if (canOpenNewFunctionality)
                {
                    _selectedItemData = currentItem;
                    setCurrentView(currentItem);
                }
                e.Cancel = !canOpenNewFunctionality;
            }
        }
    }
}
