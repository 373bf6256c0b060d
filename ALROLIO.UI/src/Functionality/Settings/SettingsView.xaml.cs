/*
 * Code-behind for the settings view. It connects three check boxes to SettingsViewModel methods
 * that ask for confirmation or a password. It also lets the view model force the history-folder
 * editor to re-read its bound value.
 */
using System.Windows;
using DevExpress.Xpf.Editors;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;

namespace ALROLIO.UI.Functionality.Settings
{
    public partial class SettingsView
    {
        private readonly CheckEditValueChangingHandler<SettingsViewModel> _checkEditValueChangingHandler;

        public SettingsView()
        {
            InitializeComponent();

            // Each Handle call routes a check box's value change, with the value it is changing
            // to, to a view-model method that returns true to accept the change and false to
            // refuse it.
            _checkEditValueChangingHandler = new CheckEditValueChangingHandler<SettingsViewModel>(this)
                .Handle(chbShowAdminCodePlainText, (vm, val) => vm.ChangeShowAdminCodeInPlainText(val))
                .Handle(chbUseReadHistPwd, (vm, val) => vm.ChangeUseReadHistoryPassword(val))
                .Handle(chbUseDisplayHistPwd, (vm, val) => vm.ChangeUseDisplayHistoryPassword(val));
        }

        /// <summary>
        /// UpdateTarget pulls the current source value into the editor without waiting for a change
        /// notification from the source.
        /// </summary>
        public void Refresh()
        {
            // kludge to update bindings of text box
            _historyFolderBox.GetBindingExpression(BaseEdit.EditValueProperty).UpdateTarget();
        }
    }
}
