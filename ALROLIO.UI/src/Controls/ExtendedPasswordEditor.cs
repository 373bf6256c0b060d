using System;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace ALROLIO.UI.Controls
{
    /// <summary>
    /// A password box whose check is given as a delegate: ValidateDelegate gets the typed text and
    /// returns an error message, or null or an empty string when the text is valid. The check runs
    /// on every change of the text and when DoValidate is called.
    /// </summary>
    public class ExtendedPasswordEditor : PasswordBoxEdit
    {
        public Func<string, string> ValidateDelegate { get; set; }

        /// <summary>
        /// The message of the last check; null or empty when it passed.
        /// </summary>
        public string ValidationError { get; private set; }

        public void DoValidate()
        {
            ValidationError = ValidateDelegate == null ? null : ValidateDelegate(Text);
            HasValidationError = !string.IsNullOrEmpty(ValidationError);
            ToolTip = ValidationError;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == TextProperty)
                DoValidate();
        }
    }
}
