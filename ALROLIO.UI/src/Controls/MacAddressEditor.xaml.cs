/*
 * Splits a MAC address into six two-character hex edits, `_macAddress_q1` to `_macAddress_q6`, and
 * keeps `IsValid` in step with their validation state. Typed text is filtered to hex digits before
 * it reaches an edit, and accepted characters drive the caret forward so input flows from one part
 * to the next. Each part is validated on its own, requiring exactly two characters unless
 * `AllowEmptyValues` is set. After load, every value change and every key release, `IsValid` is
 * recomputed from whether any part reports an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

using DevExpress.Xpf.Editors.Validation;

using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.UI.Controls
{
    public partial class MacAddressEditor
    {
        /// <summary>
        /// Defaults to true, so the parts may be left empty unless a consumer turns this off.
        /// </summary>
        public static readonly DependencyProperty AllowEmptyValuesProperty =
            DependencyProperty.Register(
                "AllowEmptyValues", typeof(bool), typeof(MacAddressEditor), new PropertyMetadata(true));

        /// <summary>
        /// Starts false and only becomes true once `ValidateMacAddress` runs, which first happens
        /// on load.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register(
                "IsValid", typeof(bool), typeof(MacAddressEditor), new UIPropertyMetadata(false));

        public static readonly DependencyProperty TestMacAddressCommandProperty =
            DependencyProperty.Register(
                "TestMacAddressCommand", typeof(ICommand), typeof(MacAddressEditor), new UIPropertyMetadata(null));


        public bool AllowEmptyValues
        {
            get { return (bool)GetValue(AllowEmptyValuesProperty); }
            set { SetValue(AllowEmptyValuesProperty, value); }
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public ICommand TestMacAddressCommand
        {
            get { return (ICommand)GetValue(TestMacAddressCommandProperty); }
            set { SetValue(TestMacAddressCommandProperty, value); }
        }


        /// <summary>
        /// Matches any run of characters outside 0-9 and A-F, so a match means the text holds
        /// something that is not a hex digit.
        /// </summary>
        private readonly Regex _hexSymbolsMatching = new Regex("[^0-9A-F]+");


        public MacAddressEditor()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ValidateMacAddress();
        }





        /// <summary>
        /// Returns true, if character is allowed 
        /// </summary>
        private bool IsHexAllowedSymbol(string text)
        {
            // Input is uppercased before matching, so "b" becomes "B" and is allowed, while "g"
            // becomes "G", matches the regex and is rejected; empty text is also rejected.
            return !string.IsNullOrEmpty(text)
                   && !_hexSymbolsMatching.IsMatch(text.ToUpper());
        }

        /// <summary>
        /// Gives the parts overtype behaviour: when the caret sits at `maxLength` the part is full
        /// and focus jumps to the start of `nextEdit`, otherwise the character under the caret is
        /// selected so the typed one replaces it.
        /// </summary>
        private void MoveMacAddressInputPosition(
            DevExpress.Xpf.Editors.TextEdit currentEdit,
            DevExpress.Xpf.Editors.TextEdit nextEdit,
            int maxLength)
        {
            if (currentEdit.SelectionStart == maxLength)
            {
                // The last part has no successor, so typing at its end leaves focus where it is.
                if (nextEdit != null)
                {
                    nextEdit.Focus();
                    nextEdit.Select(0, 1);
                }
            }
            else
            {
                // With `maxLength` 2 and the caret at 1, this selects the second character, which
                // the incoming keystroke then overwrites.
                currentEdit.Select(currentEdit.SelectionStart, 1);
            }
        }

        private void macAddress_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is DevExpress.Xpf.Editors.TextEdit)
            {
                // Whitespace-only input trims to empty and is refused here just like a non-hex
                // character.
                if (IsHexAllowedSymbol(e.Text.Trim()))
                {
                    // Maps each part to the one after it, with null for the last, so
                    // `MoveMacAddressInputPosition` knows where to go once a part is full.
                    var sendersDictionary = new Dictionary<DevExpress.Xpf.Editors.TextEdit, DevExpress.Xpf.Editors.TextEdit>
                    {
                        {_macAddress_q1, _macAddress_q2},
                        {_macAddress_q2, _macAddress_q3},
                        {_macAddress_q3, _macAddress_q4},
                        {_macAddress_q4, _macAddress_q5},
                        {_macAddress_q5, _macAddress_q6},
                        {_macAddress_q6, null}
                    };

                    var currentEdit = sender as DevExpress.Xpf.Editors.TextEdit;
                    // A sender that is not one of the six parts is let through without moving the
                    // caret.
                    if (sendersDictionary.ContainsKey(currentEdit))
                    {
                        var nextEdit = sendersDictionary[currentEdit];
                        MoveMacAddressInputPosition(currentEdit, nextEdit, currentEdit.MaxLength);
                    }
                }
                else
                {
                    // Marking the event handled stops the rejected character from ever reaching
                    // the edit.
                    e.Handled = true;
                }
            }
        }

        private void macAddress_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            ValidateMacAddress();
        }

        private void macAddress_keyUp(object sender, KeyEventArgs e)
        {
            ValidateMacAddress();
        }

        private void ValidateMacAddress()
        {
            IsValid = !HasValidationErrors;
        }

        public bool HasValidationErrors
        {
            get
            {
                // True as soon as one of the six parts currently reports a validation error.
                return new List<DevExpress.Xpf.Editors.TextEdit> { _macAddress_q1, _macAddress_q2, _macAddress_q3, _macAddress_q4, _macAddress_q5, _macAddress_q6 }.Any(
                    q => q.HasValidationError);
            }
        }
     
        private void macAddress_Validate(object sender, DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // When empty values are allowed, the result is left as it is, so no length rule is
            // applied to any part.
            if (AllowEmptyValues)
            {
                return;
            }

            var editValue = (string) e.Value;
            // Only a value of exactly two characters passes, so "A" or an empty part fails while
            // "0A" passes.
            e.IsValid = !string.IsNullOrEmpty(editValue) && editValue.Length == 2;
            if (!e.IsValid)
            {
                e.ErrorContent = ValidationStrings.StringEmptyError;
            }
        }
    }
}
