/*
 * Code-behind for a DevExpress dialog window and the view model that drives it. The view model's
 * OK and Cancel commands close the dialog through the base class, passing true or false. Each
 * entry in its room list is a read-only wrapper that exposes one room's level, number, lock name,
 * dotted lock serial number and key for display.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

using ALROLIO.Common;
using ALROLIO.HW.Interfaces;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;


namespace ALROLIO.UI.Functionality.HotelSetup
{
    /// <summary>
    /// Interaction logic for ExportHotelSetupDialog.xaml
    /// </summary>
    public partial class ExportHotelSetupDialog : DXWindow
    {
        public ExportHotelSetupDialog()
        {
            InitializeComponent();
        }
    }

    internal class ExportHotelSetupDialogViewModel : DialogViewModelCommon<ExportHotelSetupDialog>
    {
        /// <summary>
        /// Nothing in this class assigns this list; it is set from outside and holds one wrapper
        /// per room shown in the dialog.
        /// </summary>
        public ObservableCollection<ExportRoomViewModel> NonConfiguredRooms { get; set; }

        #region command - DoOk
        System.Windows.Input.ICommand _okCommand;
        /// <summary>
        /// The command is created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public System.Windows.Input.ICommand OkCommand
        {
            get
            {
                if( _okCommand == null )
                {
                    _okCommand = new DelegateCommand( OkCommandExecute );
                }

                return _okCommand;
            }
        }

        void OkCommandExecute()
        {
            // True becomes the dialog result, which lets the caller tell confirmation apart from
            // cancel.
            CloseDialog( true );
        }
        #endregion
        #region command - DoCancel
        System.Windows.Input.ICommand _cancelClicked;
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                if( _cancelClicked == null )
                {
                    _cancelClicked = new DelegateCommand( CancelCommandExecute );
                }

                return _cancelClicked;
            }
        }

        void CancelCommandExecute()
        {
            CloseDialog( false );
        }
        #endregion
    }

    /// <summary>
    /// Every property reads the wrapped room on each access, so the values are not a snapshot taken
    /// when the wrapper was built.
    /// </summary>
    internal class ExportRoomViewModel
    {
        readonly IRoom _room;

        public ExportRoomViewModel( IRoom room )
        {
            _room = room;
        }

        public int LevelNumber => _room.Level.Number;

        public int RoomNumber => _room.Number;

        public string LockName => _room.LockName;

        /// <summary>
        /// The lock serial bytes are formatted with a dot between parts.
        /// </summary>
        public string LockSn => SerialNumberFormatter.ToString( _room.LockSerialNumber, "." );

        public string Key => _room.HotelKey;
    }
}
