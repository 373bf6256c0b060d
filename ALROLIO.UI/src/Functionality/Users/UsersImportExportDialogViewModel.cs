/*
 * Holds the import/export dialog's state: whether it imports, and which mode the code-behind
 * writes from the column selector.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Localization.LocalizationFiles.Common;
using ALROLIO.UI.Common;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.UI.Functionality.Users
{
    class UsersImportExportDialogViewModel : DialogViewModel<UsersImportExportDialog, UsersViewModel>
    {
        public bool IsImport { get; set; }
        public UserExportImportMode ImportExportMode { get; set; }
    }
}
