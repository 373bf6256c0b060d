/*
 * Code-behind for a dialog view whose constructor only builds its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.Common.Modules.Common;
using System.Windows;
using ALROLIO.UI.Functionality.Locks;
using ALROLIO.Dal.Entities;
using Unity;
using ALROLIO.HW.Data;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
    public partial class ProgramViaBluetoothDialog
    {
        public ProgramViaBluetoothDialog()
        {
            InitializeComponent();
        }
    }

}
