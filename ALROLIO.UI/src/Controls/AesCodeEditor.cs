using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Editors;

namespace ALROLIO.UI.Controls
{
    /// <summary>
    /// Edits an AES key in the text form of LockEditProxy.AesCodeString: 16 two-digit hex groups
    /// joined by colons, or empty for no key.
    /// </summary>
    public class AesCodeEditor : UserControl
    {
        public static readonly DependencyProperty AesCodeProperty =
            DependencyProperty.Register(
                "AesCode", typeof(string), typeof(AesCodeEditor),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The same format that LockEditProxy.AesCodeString accepts.
        /// </summary>
        private static readonly Regex AesCodeFormat = new Regex(@"^([0-9A-F]{2}:){15}[0-9A-F]{2}$", RegexOptions.IgnoreCase);

        private readonly TextEdit _aesCodeEdit = new TextEdit { MaxLength = 47 };

        public AesCodeEditor()
        {
            _aesCodeEdit.SetBinding(TextEdit.TextProperty, new Binding("AesCode") { Source = this, Mode = BindingMode.TwoWay });
            Content = _aesCodeEdit;
        }

        public string AesCode
        {
            get { return (string)GetValue(AesCodeProperty); }
            set { SetValue(AesCodeProperty, value); }
        }

        /// <summary>
        /// True while the text is neither empty nor a whole key.
        /// </summary>
        public bool HasValidationErrors
        {
            get { return !string.IsNullOrEmpty(AesCode) && !AesCodeFormat.IsMatch(AesCode); }
        }
    }
}
