/*
 * Shows one button per unit of a lock; clicking a button opens a progress dialog that programs
 * that unit over Bluetooth. It also offers a history readout command. The caller must set Lock,
 * Adapter, AdminCode and the settings and notification services before activation, because
 * OnInitView and both commands read them.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Unity;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.HW.Data;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Localization.LocalizationFiles.Validation;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Locks;

namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
    /// <summary>
    /// Interaction logic for ProgramSingleLockViaBluetoothDialog.xaml
    /// </summary>
    public partial class ProgramSingleLockViaBluetoothDialog
    {
        public ProgramSingleLockViaBluetoothDialog()
        {
            InitializeComponent();
        }
    }

    public class ProgramSingleLockViaBluetoothDialogViewModel : DialogViewModelCommon<ProgramSingleLockViaBluetoothDialog>
    {
        [Dependency]
        public IUnitsInteractionService InteractionService { get; set; }
        public ProgramSingleLockViaBluetoothDialogViewModel()
        {
            ReadoutHistoryCommand = new DelegateCommand(() =>
            {
                // A null or empty history folder stops the readout with an error before any
                // password prompt.
                if (string.IsNullOrEmpty(SettingsService.HistoryFolder))
                {
                    UINotificationsService.ShowError(ValidationStrings.InvalidUnitInteractionParameters_HistoryFolderIsNotSpecifiedError);
                    return;
                }

                if (SettingsService.UseReadHistoryPassword)
                {
                    // The expected password is handed to the dialog. Any result other than true,
                    // such as cancelling, aborts the readout.
                    var queryPasswordDialog = new QueryPasswordDialog()
                    {
                        Owner = Application.Current.MainWindow,
                    };
                    queryPasswordDialog.SetPassword(SettingsService.ReadHistoryPassword);
                    queryPasswordDialog.SetDialogText(SettingsViewStrings.QueryReadHistoryPasswordDialog_Text);
                    if (queryPasswordDialog.ShowDialog() != true)
                    {
                        return;
                    }

                }

                var transmissionAction = new UnitDataTransmissionAction();

                new UndefinedProgressDialogViewModel
                {
                    AdminCode = AdminCode,
                    TransmissionAction = transmissionAction,
                    Adapter = Adapter,
                    UINotifications = UINotificationsService,
                    ProgrammingUnit = Lock.Units.First(u=>u.UnitType.Equals("Lock")),
                    SettingsService = SettingsService,
                    InteractionService = InteractionService,
                }.Activate();

                

               
            });


        }


        private void ProgramLockViaBluetooth(ProgramViaBluetoothDialogViewModel.ProgrammingUnit unit)
        {

                // Each click creates a fresh progress view model that carries this dialog's admin
                // code, adapter and services.
                new PercentageProgressDialogViewModel()
                {

                    AdminCode = AdminCode,
                    Adapter = Adapter,
                    Unit = unit,
                    SettingsService = SettingsService,
                    UINotifications = UINotificationsService,
                    InteractionService = InteractionService


                }.Activate();
        }

        public ProgramViaBluetoothDialogViewModel.ProgrammingLock Lock { get; set; }
        public ICommand ReadoutHistoryCommand { get; private set; }
        public string AdminCode { get; set; }
        public UINotificationsService UINotificationsService { get; set; }
        public ISettingsService SettingsService { get; set; }
        public Adapter Adapter { get; set; }

        private int _progress;
        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                RaisePropertyChanged("Progress");
            }
        }

        private string _label;
        public string Label
        {
            get { return _label; }
            set
            {
                _label = value;
                RaisePropertyChanged("Label");
            }
        }

        public ILockPrgItem OriginalLock { get; set; }

        protected override void OnInitView(ProgramSingleLockViaBluetoothDialog view)
        {
            base.OnInitView(view);
            view.Title = Lock.Name;

            // Each lambda invocation has its own unit parameter, so every button's command
            // programs the unit it is labelled with.
            Lock.Units.ForEach(unit => View.StackPanel.Children.Add(new System.Windows.Controls.Button
            {
                Content = string.Format(ProgramViaBluetoothDialogStrings.ProgramUnit_FormatString, unit.UnitType, unit.Name),
                Margin = new Thickness(10,5,10,5),
                Command = new DelegateCommand(() => ProgramLockViaBluetooth(unit))

            }));

            // With more than seven units, the scroll bar is forced visible; otherwise the
            // visibility set in the XAML applies.
            if (Lock.Units.Count() > 7)
            {
                View.ScrollViewer.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Visible;
            }

        }




    }
}
