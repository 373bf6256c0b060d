/*
 * Code-behind for the hotel setup grid. A left click in a LockId cell focuses the column and opens
 * its editor, and a combo box editor drops down at once, so one click starts choosing a lock. The
 * lock column's validation rejects a lock that another room already holds, and any change in that
 * column closes and commits the editor right away. The right-click menu on key cells gains two
 * items bound to the view model's key-creation commands.
 */
using System.Linq;
using System.Windows.Input;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;




namespace ALROLIO.UI.Functionality.HotelSetup
{
	/// <summary>
	/// Interaction logic for HotelSetupView.xaml
	/// </summary>
	public partial class HotelSetupView
	{


		public HotelSetupView()
		{
			this.InitializeComponent();
		}
		void TableView_PreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
		{
			TableView view = (sender as TableView);
			TableViewHitInfo info = view.CalcHitInfo(e.OriginalSource as System.Windows.DependencyObject);
			// The editor opens only for row cells of the LockId column; every other click keeps
			// the grid's default behavior.
			if ( info.InRowCell && info.Column.FieldName == "LockId" )
			{
				info.Column.Focus();
				view.ShowEditor();
			}

		}
		void TableView_ShownEditor( object sender, EditorEventArgs e )
		{
			ComboBoxEdit comboBox = e.Editor as ComboBoxEdit;
			if ( comboBox != null )
			{
				comboBox.ShowPopup();
			}
		}
		void TableView_ShowGridMenu( object sender, GridMenuEventArgs e )
		{


			// Only row-cell menus on a real column are extended; header and other menu types are
			// left unchanged.
			if ( (e.MenuInfo.Column != null) &&
				   (e.MenuType == GridMenuType.RowCell) )
			{
				if ( e.MenuInfo.Column == colKey )
				{
					var customization = e.Customizations;
					HotelSetupViewModel vm = this.ViewModelTyped<HotelSetupViewModel>();

					customization.Add( new BarButtonItem()
					{
						Content = HotelSetupViewStrings.CreateKeysMenuItem,
						Command = vm.CreateKeysCommand
					} );
					customization.Add( new BarButtonItem()
					{
						Content = HotelSetupViewStrings.CreateKeysInMarkedAreaMenuItem,
						Command = vm.CreateKeysInMarkedAreaCommand
					} );
				}
			}
		}

		public void RefreshRooms()
		{
			this.hotelGrid.RefreshData();
		}

		private void colLock_Validate( object sender, GridCellValidationEventArgs e )
		{
			HotelSetupViewModel viewModel = this.ViewModelTyped<HotelSetupViewModel>();

			// With no view model or a cleared value there is nothing to compare, so the edit is
			// accepted.
			if ( viewModel == null || e.Value == null )
				return;

			//finds a room with the same LockId
			RoomViewModel room = ( viewModel.Rooms.FirstOrDefault( r => r.LockId == (int?)e.Value ) );

			// A match on the row being edited is not a conflict. Choosing lock 5 again on the room
			// that already holds lock 5 passes, while choosing it on a different room sets the
			// error.
			if ( room != null && room != (RoomViewModel)e.Row )
			{ 
				//it's not the same room
				e.SetError( HotelSetupViewStrings.ValidationError_LockSelection );
			}
		}

		private void TableView_CellValueChanging( object sender, CellValueChangedEventArgs e )
		{
			if( e.Column == colLock )
			{
				TableView view = sender as TableView;

				// Closing and committing on each change pushes the chosen lock into the row
				// immediately, without waiting for the user to leave the cell.
				view.CloseEditor();
				view.CommitEditing();
			}
		}
	}
}
