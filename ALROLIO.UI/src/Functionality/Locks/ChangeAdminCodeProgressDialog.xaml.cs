/*
 * Code-behind for a progress dialog. It suppresses its grid's context menu. It also refuses to
 * close while the view model's close command cannot run, so the window stays open until the batch
 * it shows has finished.
 */
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace ALROLIO.UI.Functionality.Locks
{
  /// <summary>
  /// Interaction logic for ChangeAdminCodeProgressDialog.xaml
  /// </summary>
  public partial class ChangeAdminCodeProgressDialog : DXWindow
  {
    #region Constructors

    public ChangeAdminCodeProgressDialog()
    {
      InitializeComponent();
    }

    #endregion Constructors

    #region Handlers

    private void TableView_ShowGridMenu(object sender, GridMenuEventArgs e)
    {
      e.Handled = true;
    }

    private void DXWindow_Closing(object sender, CancelEventArgs e)
    {
      ChangeAdminCodeProgressDialogViewModel vm = (ChangeAdminCodeProgressDialogViewModel)DataContext;

      e.Cancel = !vm.CloseCommand.CanExecute(null);
    }

    #endregion Handlers
  }
}
