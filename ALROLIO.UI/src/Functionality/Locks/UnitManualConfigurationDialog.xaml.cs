/*
 * Code-behind for the manual unit configuration dialog. HasValidationErrors combines the error
 * state of five editors, which the view model checks before accepting, and two handlers validate
 * the unit name and unit type.
 */
namespace ALROLIO.UI.Functionality.Locks
{
    using System.Windows;

    using DevExpress.Xpf.Editors;
    using ALROLIO.Dal.Entities;

    using Validation = DevExpress.Xpf.Editors.Validation;
    using VldStrings = Localization.LocalizationFiles.Validation.ValidationStrings;

    using ALROLIO.UI.Controls;

    /// <summary>
    /// Interaction logic for UnitManualConfigurationDialog.xaml
    /// </summary>
    public partial class UnitManualConfigurationDialog
    {
        public UnitManualConfigurationDialog()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True if any of the five editors holds an error. The view model's CanAccept reads this,
        /// so any one invalid editor blocks acceptance.
        /// </summary>
        public bool HasValidationErrors
        {
            get
            {
                return macAddressEditor.HasValidationErrors ||
                    serialNumberEditor.HasValidationErrors ||
                    aesCodeEditor.HasValidationErrors ||
                    tbxName.HasValidationError || cmbType.HasValidationError;
            }
        }

        private void tbxName_Validate(object sender, ValidationEventArgs e)
        {
            // Uses the ALROLIOUnit Name rules. A null result means the value is valid.
            string validationResult = ALROLIO.Dal.Validation.ValidationHelper.ValidateString<ALROLIOUnit>("Name", (string)e.Value);
            e.IsValid = validationResult == null;
            e.ErrorContent = validationResult;
        }

        private void cmbType_Validate(object sender, ValidationEventArgs e)
        {
            // A null selection returns without touching e.IsValid, so it is not reported as an
            // error here.
            if (e.Value == null)
            {
                return;
            }
            var type = (ALROLIOUnitType)e.Value;
            // Only UnspecifiedType is rejected. Every other enum value is accepted.
            e.IsValid = type != ALROLIOUnitType.UnspecifiedType;
            if (!e.IsValid)
            {
                e.ErrorContent = ALROLIO.Localization.LocalizationFiles.Validation.ValidationStrings.UnitTypeUnspecified;
            }
        }
    }
}
