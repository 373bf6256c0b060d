/*
 * Header content for a grid column that shows either one caption or a two-row caption, chosen from
 * whatever DataContext it receives. A DataContext change sends a string or a ColumnDescription
 * through setHeader, which parses the text and switches between the single-label area and the
 * two-row stack. Boolean columns also show a header check box, whose value changes are raised
 * again as the bubbling HeaderCheckedChanged routed event. TextRotateAngle rotates only the
 * single-line text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using ALROLIO.UI.Common;

namespace ALROLIO.UI.Controls
{
    /// <summary>
    /// Interaction logic for BiValueGridColumnHeader.xaml
    /// </summary>
    public partial class BiValueGridColumnHeader : UserControl
    {
        public BiValueGridColumnHeader()
        {
            this.InitializeComponent();
            // Subscribed once here, so the header is rebuilt on every later DataContext change,
            // not only the first one.
            this.DataContextChanged += this.BiValueGridColumnHeader_DataContextChanged;
        }

        /// <summary>
        /// A change callback applies the rotation whenever the value changes, including when the
        /// dependency property is set directly.
        /// </summary>
        public static readonly DependencyProperty TextRotateAngleProperty =
            DependencyProperty.Register("TextRotateAngle", typeof(Double), typeof(BiValueGridColumnHeader),
                new PropertyMetadata(0.0, new PropertyChangedCallback(textRotateAnglePropertyChanged)));

        private static void textRotateAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BiValueGridColumnHeader)d).onTextRotateAngleChanged();
        }

        private void onTextRotateAngleChanged()
        {
            // A LayoutTransform changes the measured size along with the rotation; for example, 90
            // degrees turns a wide label into a tall one.
            this._text.LayoutTransform = new RotateTransform(TextRotateAngle);
        }

        public Double TextRotateAngle
        {
            get
            {
                return Convert.ToDouble(this.GetValue(TextRotateAngleProperty));
            }
            set
            {
                this.SetValue(TextRotateAngleProperty, value);
                // The rotation is applied here as well as in the change callback, so it also runs
                // when the new value equals the old one, a case the callback skips.
                this.onTextRotateAngleChanged();
            }
        }

        private void BiValueGridColumnHeader_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext == null)
            {
                // Only these two parts are hidden; _gridLabel and the check box keep their last
                // visibility.
                this._text.Visibility = Visibility.Collapsed;
                this._st.Visibility = Visibility.Collapsed;
            }
            else if (this.DataContext is string)
            {
                string temp = this.DataContext.ToString();

                // A plain string goes straight to parsing, so a two-part string works here too;
                // the check box is left as it was.
                setHeader(temp);
            }
            else if (this.DataContext is ColumnDescription)
            {
                // Header and SecondaryHeader are joined into one string and then split again in
                // setHeader, so both DataContext kinds share the same parsing path.
                setHeader(
                    GridControlHelper.BuildBiValueColumnHeader(
                        (this.DataContext as ColumnDescription).Header,
                        (this.DataContext as ColumnDescription).SecondaryHeader));

                if ((this.DataContext as ColumnDescription).DataType == typeof(Boolean))
                {
                    this.chbCheckingHeader.Visibility = Visibility.Visible;
                }
                else
                {
                    this.chbCheckingHeader.Visibility = Visibility.Collapsed;
                }

            }
        }

        private void setHeader(String str)
        {
            var temp = GridControlHelper.ParseBiValueColumnHeader(str);

            // A null or empty second part means a single caption, so only _text is used, and it
            // also serves as its own tooltip.
            if (String.IsNullOrEmpty(temp.Item2))
            {
                this._gridLabel.Visibility = Visibility.Visible;
                this._st.Visibility = Visibility.Collapsed;
                this._text.Visibility = Visibility.Visible;
                this._text.Text = temp.Item1;
                this._text.ToolTip = temp.Item1;
            }
            else
            {
                this._st.Visibility = Visibility.Visible;
                this._gridLabel.Visibility = Visibility.Collapsed;

                // Item1 fills the bottom row and Item2 the top row.
                this._textBottom.Text = temp.Item1;
                this._textTop.Text = temp.Item2;
            }
        }

        public static readonly RoutedEvent HeaderCheckedChangedEvent =
            EventManager.RegisterRoutedEvent("HeaderCheckedChanged", RoutingStrategy.Bubble, typeof(EditValueChangedEventHandler), typeof(BiValueGridColumnHeader));

        public event EditValueChangedEventHandler HeaderCheckedChanged
        {
            add { this.AddHandler(HeaderCheckedChangedEvent, value); }
            remove { this.RemoveHandler(HeaderCheckedChangedEvent, value); }
        }

        private void chbCheckingHeader_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Raise a WPF routed event (bubbling up) when the header check box value changes.
            EditValueChangedEventArgs newEventArgs =
                new EditValueChangedEventArgs(e.OldValue, e.NewValue) { RoutedEvent = BiValueGridColumnHeader.HeaderCheckedChangedEvent, Source = this };

            // The new args copy the old and new values but name this header as Source, so handlers
            // higher in the tree see the header rather than the inner check box.
            this.RaiseEvent(newEventArgs);
        }
    }
}
