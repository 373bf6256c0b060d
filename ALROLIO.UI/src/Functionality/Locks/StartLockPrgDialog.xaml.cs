/*
 * Code-behind for the lock programming start window. Its one handler forwards the typed
 * read-history password to the bound StartLockPrgDialogModel and shows that model's validation
 * result on the editor.
 */
using System.Windows;
using System.Windows.Controls;
using ALROLIO.Common.Extensions;
using ALROLIO.Dal.Entities;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;

namespace ALROLIO.UI.Functionality.Locks
{
    /// <summary>
    /// Interaction logic for StartLockPrgDialog.xaml
    /// </summary>
    public partial class StartLockPrgDialog : DXWindow
    {
        public StartLockPrgDialog()
        {
            InitializeComponent();
        }

        private void pbeReadHstPassword_Validate(object sender, ValidationEventArgs e)
        {
            var model = (StartLockPrgDialogModel)DataContext;

            // No bound model means no validation. Otherwise the value is stored first, so the
            // model validates the newly typed text.
            if (model != null)
            {
                model.ReadHistoryPassword = (string)e.Value;
                e.SetError(model.ValidateReadHistoryPassword());
            }
        }
    }
}
