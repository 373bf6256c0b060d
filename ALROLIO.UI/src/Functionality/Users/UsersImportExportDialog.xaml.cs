/*
 * Code-behind for the import/export dialog. The column selector decides which grid columns are
 * shown and copies the chosen mode into the dialog's view model, while the buttons set or leave
 * the dialog result.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using ALROLIO.UI.Common;
using ALROLIO.Common.Modules.Common;
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.Users
{
    public partial class UsersImportExportDialog : DXWindow
    {
        public UsersImportExportDialog()
        {
            InitializeComponent();
        }

        private void columnsSelector_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The selector index is cast straight to UserExportImportMode, so the selector's item
            // order must match the enum order. DataContext must be
            // UsersImportExportDialogViewModel.
            RefreshColumnsVisibility(columnsSelector.SelectedIndex);
            ((UsersImportExportDialogViewModel)DataContext).ImportExportMode = (UserExportImportMode)columnsSelector.SelectedIndex;
        }

        private void RefreshColumnsVisibility(int modeIndex)
        {
            fieldsGrid.BeginInit();
            // Each step reveals one more column. For example, index 2 shows Timer and Access but
            // hides Code and EKey.
            colTimer.Visible = modeIndex > 0;
            colAccess.Visible = modeIndex > 1;
            colCode.Visible = modeIndex > 2;
            colEKey.Visible = modeIndex > 3;
            fieldsGrid.EndInit();
        }

        private void TableView_ShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Marking the event handled suppresses the grid's context menu.
            e.Handled = true;
        }

        private void btnAction_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes the modal dialog and reports acceptance.
            this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
