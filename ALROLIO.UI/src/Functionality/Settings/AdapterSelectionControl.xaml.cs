/*
 * A WPF control and its view models for picking a hardware adapter from a list, or for typing a
 * COM port number by hand and testing it. The control's SetAdapterManually and
 * SelectedComPortNumber dependency properties copy each new value into the ViewModel property as
 * it changes. Nothing is copied while ViewModel is null, and values set earlier are not copied
 * again when ViewModel is assigned later. A port change can mark the port test as required, and
 * VerifySelectedComPort then decides whether the test must run again before the choice is
 * accepted.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using ALROLIO.HW;

namespace ALROLIO.UI.Functionality.Settings
{
    /// <summary>
    /// Interaction logic for AdapterSelectionControl.xaml
    /// </summary>
    public partial class AdapterSelectionControl : UserControl
    {
        /// <summary>
        /// Defaults to false; the change callback copies each new value into the view model.
        /// </summary>
        public static readonly DependencyProperty SetAdapterManuallyProperty =
            DependencyProperty.Register("SetAdapterManually", typeof(bool), typeof(AdapterSelectionControl), new PropertyMetadata(false, SetAdapterManuallyPropertyChanged));

        /// <summary>
        /// Defaults to SelectedComPortNumberInitialValue, which the change handler treats as "no
        /// port chosen yet".
        /// </summary>
        public static readonly DependencyProperty SelectedComPortNumberProperty =
            DependencyProperty.Register("SelectedComPortNumber", typeof(byte), typeof(AdapterSelectionControl), new PropertyMetadata(SelectedComPortNumberInitialValue, SelectedComPortNumberPropertyChanged));

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(AdapterSelectionControlViewModel), typeof(AdapterSelectionControl), new PropertyMetadata(null));

        /// <summary>
        /// Port value that counts as unset, so moving away from it does not invalidate an earlier
        /// test result.
        /// </summary>
        private const byte SelectedComPortNumberInitialValue = 0;

        public AdapterSelectionControl()
        {
            InitializeComponent();
        }

        #region Adapter-related properties

        public bool SetAdapterManually
        {
            get { return (bool)GetValue(SetAdapterManuallyProperty); }
            set { SetValue(SetAdapterManuallyProperty, value); }
        }

        private static void SetAdapterManuallyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AdapterSelectionControl)d).OnSetAdapterManuallyPropertyChanged(e);
        }

        private void OnSetAdapterManuallyPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // With no view model the new value is dropped, not stored for later.
            if (ViewModel == null)
            {
                return;
            }

            ViewModel.SetAdapterManually = (bool)e.NewValue;
        }

        #endregion

        #region COM port-related properies

        public byte SelectedComPortNumber
        {
            get { return (byte)GetValue(SelectedComPortNumberProperty); }
            set { SetValue(SelectedComPortNumberProperty, value); }
        }

        private static void SelectedComPortNumberPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ((AdapterSelectionControl)d).OnSelectedComPortNumberPropertyChanged(e);
        }

        private void OnSelectedComPortNumberPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            ViewModel.SelectedComPortNumber = (byte)e.NewValue;

            // Only a change away from a real port marks the test as needed. For example, a first
            // assignment from 0 to 3 copies 3 and leaves the status alone, while a later change
            // from 3 to 4 sets TestRequired.
            if ((byte)e.OldValue != SelectedComPortNumberInitialValue)
            {
                ViewModel.ComPortTestStatus = ComPortTestStatus.TestRequired;
            }
        }

        #endregion

        public AdapterSelectionControlViewModel ViewModel
        {
            get { return (AdapterSelectionControlViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }
        private void adaptersGridView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            var c = e.MenuInfo.Column;
        }

        private void btnRefreshAdapters_Click(object sender, RoutedEventArgs e)
        {
            // Makes the grid read Adapters again, which queries the hardware entry for a fresh
            // adapter list.
            gridAdapters.GetBindingExpression(DataControlBase.ItemsSourceProperty).UpdateTarget();
        }
    }


    /// <summary>
    /// Holds the adapter and port choices and the port test state; only ComPortTestStatus raises
    /// change notifications.
    /// </summary>
    public sealed class AdapterSelectionControlViewModel : ALROLIO.Common.NotificationObject
    {
        private readonly IHardwareEntry _hardwareEntry;
        private ComPortTestStatus _comPortTestStatus;

        public AdapterSelectionControlViewModel(IHardwareEntry hardwareEntry)
        {
            _hardwareEntry = hardwareEntry;
        }

        /// <summary>
        /// Each read queries the hardware and builds new wrappers, so two reads never share
        /// AdapterViewModel instances.
        /// </summary>
        public System.Collections.Generic.IList<AdapterViewModel> Adapters =>
            _hardwareEntry.AvailableAdapters.Select(a => new AdapterViewModel(a)).ToList();

        public AdapterViewModel SelectedAdapter { get; set; }

        public bool SetAdapterManually { get; set; }

        public System.Collections.Generic.IList<HW.Data.ComPort> ComPorts =>
            _hardwareEntry.GetComPorts();

        public byte SelectedComPortNumber { get; set; }

        public ComPortTestStatus ComPortTestStatus
        {
            get { return _comPortTestStatus; }
            set { SetProperty(ref _comPortTestStatus, value); }
        }

        private System.Windows.Input.ICommand _testAdapterCommand;
        public System.Windows.Input.ICommand TestAdapterCommand => _testAdapterCommand ?? (_testAdapterCommand = new ALROLIO.UI.Common.DelegateCommand(TestAdapterExecute));

        private void TestAdapterExecute()
        {
            TestAdapter();
        }

        /// <summary>
        /// Runs the test on the selected port under a wait cursor, records Ok or Error, and returns
        /// the same result.
        /// </summary>
        private bool TestAdapter()
        {
            using (ALROLIO.Common.CursorOverrider.Wait())
            {
                var r = _hardwareEntry.TestComPortAdapterManual(SelectedComPortNumber);

                if (r)
                {
                    ComPortTestStatus = ComPortTestStatus.Ok;
                }
                else
                {
                    ComPortTestStatus = ComPortTestStatus.Error;
                }

                return r;
            }
        }

        /// <summary>
        /// Returns true without testing when manual mode is off, or when the status is Ok or None.
        /// In every other case, such as TestRequired after a change from port 3 to 4, it runs the
        /// test synchronously and returns that test's result.
        /// </summary>
        public bool VerifySelectedComPort()
        {
            if (!SetAdapterManually)
            {
                return true;
            }

            if (ComPortTestStatus == ComPortTestStatus.Ok || ComPortTestStatus == ComPortTestStatus.None)
            {
                return true;
            }

            return TestAdapter();
        }

        private System.Windows.Input.ICommand _renameAdapterCommand;
        public System.Windows.Input.ICommand RenameAdapterCommand => _renameAdapterCommand ?? (_renameAdapterCommand = new ALROLIO.UI.Common.DelegateCommand(RenameAdapterExecute));

        private void RenameAdapterExecute()
        {
            
        }
    }

    /// <summary>
    /// Exposes one hardware adapter to the grid; edits to Name go straight into the wrapped
    /// adapter.
    /// </summary>
    public class AdapterViewModel : ALROLIO.Common.NotificationObject
    {
        private readonly HW.Data.Adapter _adapter;

        public AdapterViewModel(HW.Data.Adapter adapter)
        {
            _adapter = adapter;
        }

        public HW.Data.Adapter Adapter => _adapter;

        public byte[] SerialNumber => _adapter.SerialNumber;

        public string Name
        {
            get { return _adapter.Name; }
            set
            {
                // Notifies only on a real change, so setting the same name again raises nothing.
                if (_adapter.Name != value)
                {
                    _adapter.Name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// For use when the adapter's name was changed without going through this wrapper.
        /// </summary>
        public void RaiseNameChanged()
        {
            RaisePropertyChanged(nameof(Name));
        }

        public byte ComPortNumber => _adapter.ComPortNumber;

        public HW.Data.AdapterType AdapterType => _adapter.AdapterType;

        public bool Connected => _adapter.Connected;
    }
}
