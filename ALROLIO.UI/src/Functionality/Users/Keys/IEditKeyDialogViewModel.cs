/*
 * Dialog model contract for key editing that exposes a title and a list of KeyItem entries.
 */
using DevExpress.Mvvm;
using ALROLIO.Common;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.Users.Keys
{
    internal interface IEditKeyDialogViewModel
    {
        string Title { get; }

        System.Collections.Generic.IList<KeyItem> KeyItems { get; }
    }
}
