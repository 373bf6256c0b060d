/*
 * Replaces the OK, Cancel, Yes and No captions of DevExpress message boxes with strings from the
 * shell's localized resources.
 */
using DevExpress.Xpf.Core;
using ALROLIO.Localization.LocalizationFiles.Shell;

namespace ALROLIO.DXLocalization
{
    public class AlrolioDXMessageBoxLocalizer : DevExpress.Xpf.Core.DXMessageBoxLocalizer
    {
        protected override void PopulateStringTable()
        {
            // The base strings load first, so the four AddString calls override them while all
            // other ids keep their defaults.
            base.PopulateStringTable();

            AddString(DXMessageBoxStringId.Ok, ShellStrings.DXMessageBox_Ok);
            AddString(DXMessageBoxStringId.Cancel, ShellStrings.DXMessageBox_Cancel);
            AddString(DXMessageBoxStringId.Yes, ShellStrings.DXMessageBox_Yes);
            AddString(DXMessageBoxStringId.No, ShellStrings.DXMessageBox_No);
        }


    }
}
