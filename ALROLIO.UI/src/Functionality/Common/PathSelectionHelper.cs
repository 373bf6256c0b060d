/*
 * Wraps the WinForms save-file and folder-browser dialogs so that a caller gets the chosen path
 * back as a plain string. An empty string stands for a cancelled dialog.
 */
using System.Windows.Forms;

namespace ALROLIO.UI.Functionality.Common
{
    public static class PathSelectionHelper
    {
        public static string SelectFile(string defaultFileName, string filter, bool overwritePrompt = true, string initialDirectory = null)
        {
            SaveFileDialog sfd = new SaveFileDialog()
            {
                FileName = defaultFileName,
                Filter = filter,
                OverwritePrompt = overwritePrompt,
                InitialDirectory = initialDirectory
            };

            var dialogResult = sfd.ShowDialog();
            // Any result other than OK, including Cancel or closing the dialog, gives
            // string.Empty, so callers test for an empty string rather than null.
            return dialogResult == DialogResult.OK ? sfd.FileName : string.Empty;
        }

        public static string SelectFolder(bool showNewFolderButton, string lastFolder)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog()
            {
                ShowNewFolderButton = showNewFolderButton,
                SelectedPath = lastFolder
            };

            var dialogResult = fbd.ShowDialog();
            return dialogResult == DialogResult.OK ? fbd.SelectedPath : string.Empty;
        }
    }
}
