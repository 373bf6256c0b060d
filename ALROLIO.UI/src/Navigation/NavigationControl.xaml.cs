/*
 * Defines the navigation control's two bindable command properties and the ViewHandler object that
 * NavigationService sets as the control's DataContext. NavigationService owns one ViewHandler and
 * writes ViewData, View, ViewModel and ButtonsControl into it as views open and close. The handler
 * turns those into a tab caption and derived flags such as CloseEnabled, SaveEnabled and
 * ViewActionsEnabled. Setting ViewData or ViewModel raises change notifications for the derived
 * properties that read it. The handler also listens to the current view model's SaveCommand, so
 * the caption's unsaved-changes marker follows that command's CanExecute state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.NavBar;
using ALROLIO.Common;
using ALROLIO.Localization.LocalizationFiles.Common;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Navigation
{
    public partial class NavigationControl
    {
        /// <summary>
        /// Registered with a null default, so InfoCommand stays null until a value is set or bound.
        /// </summary>
        public static readonly DependencyProperty InfoCommandProperty = DependencyProperty.Register(
            nameof(InfoCommand),
            typeof(ICommand),
            typeof(NavigationControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Same shape as InfoCommandProperty: null by default, and read and written through the
        /// HelpCommand wrapper.
        /// </summary>
        public static readonly DependencyProperty HelpCommandProperty = DependencyProperty.Register(
            nameof(HelpCommand),
            typeof(ICommand),
            typeof(NavigationControl),
            new PropertyMetadata(null));

        public NavigationControl()
        {
            InitializeComponent();
        }

        public ICommand InfoCommand
        {
            get
            {
                return (ICommand)GetValue(InfoCommandProperty);
            }
            set
            {
                SetValue(InfoCommandProperty, value);
            }
        }

        public ICommand HelpCommand
        {
            get
            {
                return (ICommand)GetValue(HelpCommandProperty);
            }
            set
            {
                SetValue(HelpCommandProperty, value);
            }
        }
    }

    /// <summary>
    /// Holds the state of the one open view for the navigation control's bindings; the bool
    /// properties are computed afresh on each read rather than stored.
    /// </summary>
    internal sealed class ViewHandler : NotificationObject
    {
        private string _caption;

        private FunctionalityView _view;

        private FunctionalityViewModel _viewModel;

        private IViewData _viewData;

        private Control _buttonsControl;

        public ViewHandler()
        {
        }

        #region Caption

        public string Caption
        {
            get
            {
                // Without view data or a save command, the last computed caption is returned,
                // which is null before any caption has been computed.
                if (_viewData == null || SaveCommand == null)
                {
                    return _caption;
                }

                // The home view always shows the localized home-tab caption instead of its own
                // Caption.
                var title = _viewData.IsHome ? ShellStrings.CaptionHomeTab : _viewData.Caption;
                // Example: a non-home view captioned Timers whose save command can execute yields
                // Timers*, and once saved it yields Timers again.
                var dirty = SaveCommand.CanExecute(null) ? "*" : string.Empty;

                _caption = title + dirty;
                return _caption;
            }
        }

        #endregion

        #region View

        public FunctionalityView View
        {
            get
            {
                return _view;
            }
            set
            {
                SetProperty(ref _view, value, nameof(View));
            }
        }

        #endregion

        #region ViewModel

        public FunctionalityViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
            set 
            {
                // The handler moves from the old view model's SaveCommand to the new one, so only
                // the current command's CanExecuteChanged refreshes Caption; assigning null, as
                // CloseCurrentView does, only detaches it.
                if (SaveCommand != null)
                {
                    SaveCommand.CanExecuteChanged -= SaveCommand_CanExecuteChanged;
                }
                // These four properties all read _viewModel, so bindings to them are refreshed
                // only when SetProperty reports that the view model actually changed.
                if (SetProperty(ref _viewModel, value, nameof(ViewModel)))
                {
                    RaisePropertyChanged(nameof(SaveCommand));
                    RaisePropertyChanged(nameof(SaveEnabled));
                    RaisePropertyChanged(nameof(ViewActionsEnabled));
                    RaisePropertyChanged(nameof(Caption));
                }
                if (SaveCommand != null)
                {
                    SaveCommand.CanExecuteChanged += SaveCommand_CanExecuteChanged;
                }
            }
        }

        #endregion

        #region ViewData

        public IViewData ViewData
        {
            get
            {
                return _viewData;
            }
            set
            {
                // Caption, CloseEnabled and ButtonsPanelEnabled read _viewData and must be
                // refreshed whenever it changes.
                if (SetProperty(ref _viewData, value, nameof(ViewData)))
                {
                    RaisePropertyChanged(nameof(Caption));
                    RaisePropertyChanged(nameof(CloseEnabled));
                    RaisePropertyChanged(nameof(ButtonsPanelEnabled));
                }
            }
        }

        #endregion

        #region Commands

        public ICommand CloseCommand { get; set; }

        public bool CloseEnabled
        {
            get
            {
                return _viewData != null && !_viewData.IsHome;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return _viewModel?.SaveCommand;
            }
        }

        /// <summary>
        /// The home view can never be saved from here, whatever the view model's own flag says;
        /// with no view model, saving is off.
        /// </summary>
        public bool SaveEnabled
        {
            get
            {
                if (_viewData != null && _viewData.IsHome)
                {
                    return false;
                }
                return _viewModel != null && _viewModel.IsSaveCommandEnabled;
            }
        }

        /// <summary>
        /// CanExecuteChanged signals that unsaved changes appeared or vanished, which adds or drops
        /// the asterisk in Caption.
        /// </summary>
        private void SaveCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(Caption));
        }

        public bool ButtonsPanelEnabled
        {
            get
            {
                return _viewData != null && !_viewData.IsHome;
            }
        }

        public Control ButtonsControl
        {
            get
            {
                return _buttonsControl;
            }
            set
            {
                SetProperty(ref _buttonsControl, value, nameof(ButtonsControl));
            }
        }

        public bool ViewActionsEnabled
        {
            get
            {
                if (_viewData != null && _viewData.IsHome)
                {
                    return false;
                }
                return _viewModel != null && _viewModel.IsViewActionsButtonVisible;
            }
        }

        #endregion
    }
}
