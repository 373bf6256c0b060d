/*
 * Builds the key edit dialog's fields at run time from the view model's KeyItems. Each item
 * becomes a grid row with a label and a masked text editor bound two-way to the view-model
 * property it names. Empty input fails validation. OK closes with a true DialogResult and Cancel
 * just closes, so callers read the view model's Data after a true result.
 */
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.UI.Functionality.Users.Keys
{
    /// <summary>
    /// Interaction logic for EditKeyDialog.xaml
    /// </summary>
    public partial class EditKeyDialog : DevExpress.Xpf.Core.DXWindow
    {
        public EditKeyDialog()
        {
            InitializeComponent();
            // Fields are built when a view model is assigned as DataContext, not in the
            // constructor.
            DataContextChanged += EditEkeyDialog_DataContextChanged;
        }

        private void EditEkeyDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Row definitions are cleared first. A null DataContext leaves the grid with none.
            gridResultItems.RowDefinitions.Clear();
            if (e.NewValue == null)
            {
                return;
            }

            // The cast throws if the DataContext does not implement IEditKeyDialogViewModel.
            var viewModel = (IEditKeyDialogViewModel)e.NewValue;

            var row = 0;
            foreach (var item in viewModel.KeyItems)
            {
                var rowDef = new RowDefinition();
                rowDef.Height = new GridLength(0, GridUnitType.Auto);
                gridResultItems.RowDefinitions.Add(rowDef);

                var textBlock = new TextBlock();
                textBlock.VerticalAlignment = VerticalAlignment.Center;
                textBlock.SetBinding(TextBlock.TextProperty, new Binding("Label")
                {
                    Mode = BindingMode.OneWay
                });
                // The label binds to the KeyItem, while the editor below binds to the view model.
                textBlock.DataContext = item;
                Grid.SetRow(textBlock, row);
                Grid.SetColumn(textBlock, 0);
                gridResultItems.Children.Add(textBlock);

                // Upper-case casing turns typed lowercase hex into the A–F the masks expect.
                // AllowLeaveEditor lets focus move away while the value is still invalid.
                var textEdit = new TextEdit()
                {
                    AllowNullInput = false,
                    CharacterCasing = CharacterCasing.Upper,
                    FontFamily = new FontFamily("Consolas"),
                    MaskType = MaskType.RegEx,
                    Margin = new Thickness(4.0, 2, 0, 2),
                    InvalidValueBehavior = DevExpress.Xpf.Editors.Validation.InvalidValueBehavior.AllowLeaveEditor,
                    Mask = item.Pattern
                };
                textEdit.Validate += TextEdit_Validate;
                // Binds by the property name in RawProperty and pushes every change to the view
                // model immediately.
                textEdit.SetBinding(TextEdit.EditValueProperty, new Binding(item.RawProperty)
                {
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
                textEdit.DataContext = viewModel;
                Grid.SetRow(textEdit, row);
                Grid.SetColumn(textEdit, 1);
                gridResultItems.Children.Add(textEdit);

                row++;
            }
        }

        private void TextEdit_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // Empty or null input is marked invalid and shows the localized empty-string error.
            if (string.IsNullOrEmpty((string)e.Value))
            {
                e.IsValid = false;
                e.ErrorContent = ValidationStrings.StringEmptyError;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // A true DialogResult lets the caller tell OK from Cancel.
            this.DialogResult = true;
            Close();
        }
    }
}
