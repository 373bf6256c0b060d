/*
 * Splits a serial number into four two-character hex edits, `_serialNum_q1` to `_serialNum_q4`,
 * and keeps `IsValid` in step with their validation state. Typed characters are filtered to hex
 * digits, and accepted ones move the caret through the parts in order. Every part must hold
 * exactly two characters, with no option to leave parts empty. After load, every value change and
 * every key release, `IsValid` is recomputed from the four parts' error flags.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

using DevExpress.Xpf.Editors.Validation;

using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.UI.Controls
{
    public partial class SerialNumberEditor
    {
        /// <summary>
        /// Starts false and only changes once `validateSerialNumber` runs, which first happens on
        /// load.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register(
                "IsValid", typeof(bool), typeof(SerialNumberEditor), new UIPropertyMetadata(false));

        public static readonly DependencyProperty TestSerialNumberCommandProperty =
            DependencyProperty.Register(
                "TestSerialNumberCommand", typeof(ICommand), typeof(SerialNumberEditor), new UIPropertyMetadata(null));

        /// <summary>
        /// Defaults to true, so a consumer has to turn it off explicitly.
        /// </summary>
        public static readonly DependencyProperty ShowTestButtonProperty =
            DependencyProperty.Register(
                "ShowTestButton", typeof(bool), typeof(SerialNumberEditor), new UIPropertyMetadata(true));


        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public ICommand TestSerialNumberCommand
        {
            get { return (ICommand)GetValue(TestSerialNumberCommandProperty); }
            set { SetValue(TestSerialNumberCommandProperty, value); }
        }

        /// <summary>
        /// Returns the same command as TestSerialNumberCommand.
        /// </summary>
        public ICommand TestSn
        {
            get { return TestSerialNumberCommand; }
        }

        public bool ShowTestButton
        {
            get { return (bool)GetValue(ShowTestButtonProperty); }
            set { SetValue(ShowTestButtonProperty, value); }
        }

        /// <summary>
        /// Matches any run of characters other than 0-9 and A-F; a match means the text is not pure
        /// hex.
        /// </summary>
        private Regex _hexSymbolsMatching = new Regex("[^0-9A-F]+");


        public SerialNumberEditor()
        {
            this.InitializeComponent();
        }
        
        private void serialNumPart_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            var editValue = (string) e.Value;
            // Every part must be exactly two characters long, so "7" or an empty part fails while
            // "7F" passes.
            e.IsValid = !string.IsNullOrEmpty(editValue) && editValue.Length == 2;
            if (!e.IsValid)
            {
                // Failed parts show the localized empty-serial-number message as their error.
                e.ErrorContent = ValidationStrings.UnitSerialNumberIsEmptyMessage;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            validateSerialNumber();
        }

        /// <summary>
        /// Returns true, if character is allowed 
        /// </summary>
        private bool isHexAllowedSymbol(string text)
        {
            // Empty text, including whitespace trimmed away by the caller, is never accepted.
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // Uppercasing first lets lowercase a-f through: "e" becomes "E" and does not match.
            return !_hexSymbolsMatching.IsMatch(text.ToUpper());
        }

        /// <summary>
        /// Implements overtype entry: when the caret is at `maxLength` focus moves to the first
        /// character of `nextEdit`, otherwise the character at the caret is selected so the
        /// keystroke replaces it.
        /// </summary>
        private void moveSerialNumberInputPosition(DevExpress.Xpf.Editors.TextEdit currentEdit, DevExpress.Xpf.Editors.TextEdit nextEdit, int maxLength)
        {
            if (currentEdit.SelectionStart == maxLength)
            {
                // A null `nextEdit` marks the final part, where typing at the end does not move
                // focus anywhere.
                if (nextEdit != null)
                {
                    nextEdit.Focus();
                    nextEdit.Select(0, 1);
                }
            }
            else
            {
                // For example, with the caret at 0 in a two-character part, this selects the first
                // character for replacement.
                currentEdit.Select(currentEdit.SelectionStart, 1);
            }
        }

        private void validateSerialNumber()
        {
            IsValid = !HasValidationErrors;
        }

        public bool HasValidationErrors
        {
            get
            {
                // True if any of the four parts currently has a validation error.
                return _serialNum_q1.HasValidationError || _serialNum_q2.HasValidationError || _serialNum_q3.HasValidationError || _serialNum_q4.HasValidationError;
            }
        }

        private void serialNum_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is DevExpress.Xpf.Editors.TextEdit)
            {
                if (isHexAllowedSymbol(e.Text.Trim()))
                {
                    // Each part hands its successor to `moveSerialNumberInputPosition`, and the
                    // last part passes null.
                    if (sender == _serialNum_q1)
                    {
                        moveSerialNumberInputPosition(_serialNum_q1, _serialNum_q2, _serialNum_q1.MaxLength);
                    }
                    else if (sender == _serialNum_q2)
                    {
                        moveSerialNumberInputPosition(_serialNum_q2, _serialNum_q3, _serialNum_q2.MaxLength);
                    }
                    else if (sender == _serialNum_q3)
                    {
                        moveSerialNumberInputPosition(_serialNum_q3, _serialNum_q4, _serialNum_q3.MaxLength);
                    }
                    else if (sender == _serialNum_q4)
                    {
                        moveSerialNumberInputPosition(_serialNum_q4, null, _serialNum_q4.MaxLength);
                    }
                }
                else
                {
                    // Handling the event discards the rejected character before it reaches the
                    // edit.
                    e.Handled = true;
                }
            }
        }

        private void serialNum_KeyUp(object sender, KeyEventArgs e)
        {
            validateSerialNumber();
        }

        private void serialNum_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            validateSerialNumber();
        }
    }
}
