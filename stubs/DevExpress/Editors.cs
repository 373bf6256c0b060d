// Stand-in for DevExpress.Xpf.Editors (and .Settings, .Validation): the data editors the project's
// XAML and code use, as plain WPF controls with the properties and events they set and handle.
// Properties that XAML binds are dependency properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Editors.Validation;

namespace DevExpress.Xpf.Editors
{
    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class EditValueChangingEventArgs : RoutedEventArgs
    {
        public EditValueChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
        public bool IsCancel { get; set; }
    }

    /// <summary>Raised to validate an editor's value: set IsValid/ErrorContent or call SetError.</summary>
    public class ValidationEventArgs : RoutedEventArgs
    {
        public ValidationEventArgs(object value)
        {
            Value = value;
            IsValid = true;
        }

        public object Value { get; set; }
        public bool IsValid { get; set; }
        public object ErrorContent { get; set; }

        public void SetError(object errorContent)
        {
            IsValid = false;
            ErrorContent = errorContent;
        }
    }

    public class CustomDisplayTextEventArgs : RoutedEventArgs
    {
        public object EditValue { get; set; }
        public string DisplayText { get; set; }
    }

    public enum PopupCloseMode { Normal, Cancel }

    public class ClosePopupEventArgs : RoutedEventArgs
    {
        public ClosePopupEventArgs(PopupCloseMode closeMode, object editValue)
        {
            CloseMode = closeMode;
            EditValue = editValue;
        }

        public PopupCloseMode CloseMode { get; }
        public object EditValue { get; }
    }

    public enum MaskType { None, Numeric, DateTime, RegEx, Simple, Regular }

    /// <summary>Replaces the captions of the editors' built-in texts.</summary>
    public class EditorLocalizer
    {
        public static EditorLocalizer Active { get; set; }
    }

    public static class ValidationService
    {
        /// <summary>True when the element, or an editor inside it, has a validation error.</summary>
        public static bool GetHasValidationError(DependencyObject element)
        {
            var edit = element as BaseEdit;
            if (edit != null)
                return edit.HasValidationError;
            foreach (var child in LogicalTreeHelper.GetChildren(element))
            {
                var childElement = child as DependencyObject;
                if (childElement != null && GetHasValidationError(childElement))
                    return true;
            }
            return false;
        }
    }

    /// <summary>Base of the editors: an edit value, validation and read-only state.</summary>
    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(BaseEdit), new FrameworkPropertyMetadata(false));

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public bool ValidateOnTextInput { get; set; }
        /// <summary>
        /// Never set to true in this stub, as no validation runs; DevExpress's BaseEdit sets it
        /// from the result of validating the edit value.
        /// </summary>
        public bool HasValidationError { get; protected set; }
        public InvalidValueBehavior InvalidValueBehavior { get; set; }

        /// <summary>
        /// EditValueChanged, EditValueChanging and Validate are never raised in this stub, unlike
        /// DevExpress, which raises them as the edit value changes and is validated.
        /// </summary>
        public event EditValueChangedEventHandler EditValueChanged;
        public event EventHandler<EditValueChangingEventArgs> EditValueChanging;
        public event EventHandler<ValidationEventArgs> Validate;

        /// <summary>
        /// The editor an element belongs to: each editor sets itself, and the elements of its
        /// template inherit the value (bound as (dxe:BaseEdit.OwnerEdit) in the project's XAML).
        /// </summary>
        public static readonly DependencyProperty OwnerEditProperty =
            DependencyProperty.RegisterAttached("OwnerEdit", typeof(BaseEdit), typeof(BaseEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public BaseEdit()
        {
            SetValue(OwnerEditProperty, this);
        }

        /// <summary>The editor that contains the element, or null.</summary>
        public static BaseEdit GetOwnerEdit(DependencyObject element)
        {
            var owner = element == null ? null : element.GetValue(OwnerEditProperty) as BaseEdit;
            if (owner != null)
                return owner;
            while (element != null && !(element is BaseEdit))
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            return (BaseEdit)element;
        }
    }

    public class TextEdit : BaseEdit
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TextEdit), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Text and EditValue are separate properties here and do not follow each other, whereas a
        /// DevExpress TextEdit keeps its text and edit value in step.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// MaxLength, CharacterCasing and Mask are stored but not applied to input in this stub;
        /// DevExpress applies them while the user types.
        /// </summary>
        public int MaxLength { get; set; }
        public bool AllowNullInput { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public string Mask { get; set; }
        public MaskType MaskType { get; set; }
        int selectionLength;

        public int SelectionStart { get; set; }

        public void Select(int start, int length)
        {
            SelectionStart = start;
            selectionLength = length;
        }
    }

    public class PasswordBoxEdit : TextEdit
    {
    }

    public class SpinEdit : TextEdit
    {
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(decimal?), typeof(SpinEdit));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(decimal?), typeof(SpinEdit));

        /// <summary>
        /// MinValue and MaxValue do not limit the value in this stub; DevExpress's SpinEdit keeps
        /// its value inside them.
        /// </summary>
        public decimal? MinValue
        {
            get { return (decimal?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public decimal? MaxValue
        {
            get { return (decimal?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public bool IsFloatValue { get; set; }
    }

    /// <summary>An editor with a drop-down.</summary>
    public class PopupBaseEdit : TextEdit
    {
        public event EventHandler<ClosePopupEventArgs> PopupClosed;

        bool isPopupOpen;

        /// <summary>
        /// Only sets a flag that nothing reads, and no drop-down opens, unlike DevExpress, where
        /// ShowPopup opens the editor's popup.
        /// </summary>
        public void ShowPopup()
        {
            isPopupOpen = true;
        }

        public void ClosePopup()
        {
            ClosePopup(PopupCloseMode.Normal);
        }

        public void CancelPopup()
        {
            ClosePopup(PopupCloseMode.Cancel);
        }

        void ClosePopup(PopupCloseMode mode)
        {
            isPopupOpen = false;
            PopupClosed?.Invoke(this, new ClosePopupEventArgs(mode, EditValue));
        }
    }

    public class DateEdit : PopupBaseEdit
    {
        public DateTime? MinValue { get; set; }
        public DateTime? MaxValue { get; set; }
    }

    public class ImageEdit : BaseEdit
    {
    }

    /// <summary>An editor that picks a value from a list.</summary>
    public class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(LookUpEditBase));

        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(LookUpEditBase), new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public bool IsTextEditable { get; set; } = true;

        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();

        /// <summary>
        /// SelectedItem, SelectedIndex, ItemsSource and EditValue are not linked here, and
        /// SelectedIndexChanged is never raised; in DevExpress, selecting an item updates all of
        /// them and raises the event.
        /// </summary>
        public object SelectedItem { get; set; }

        /// <summary>The selected item's ValueMember value (the item itself without a ValueMember).</summary>
        public object SelectedItemValue
        {
            get
            {
                if (SelectedItem == null || string.IsNullOrEmpty(ValueMember))
                    return SelectedItem;
                var property = SelectedItem.GetType().GetProperty(ValueMember);
                return property == null ? null : property.GetValue(SelectedItem, null);
            }
        }

        public event RoutedEventHandler SelectedIndexChanged;
    }

    public class ComboBoxEdit : LookUpEditBase
    {
    }

    public class ListBoxEdit : BaseEdit
    {
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(ListBoxEdit), new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public object ItemsSource { get; set; }
        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();

        /// <summary>
        /// Never raised, and SelectedIndex is not tied to Items, ItemsSource or EditValue, unlike
        /// DevExpress's ListBoxEdit.
        /// </summary>
        public event RoutedEventHandler SelectedIndexChanged;
    }

    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(CheckEdit), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(CheckEdit));

        /// <summary>
        /// IsChecked is not tied to EditValue, and Checked/Unchecked are never raised in this stub;
        /// DevExpress's CheckEdit keeps both in step and raises them when the state changes.
        /// </summary>
        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;
    }

    /// <summary>Base of the look of a progress bar.</summary>
    public class BaseEditStyleSettings : DependencyObject
    {
    }

    public class ProgressBarStyleSettings : BaseEditStyleSettings
    {
    }

    public class ProgressBarMarqueeStyleSettings : ProgressBarStyleSettings
    {
    }

    public class TrackBarStyleSettings : BaseEditStyleSettings
    {
    }

    public class TrackBarRangeStyleSettings : TrackBarStyleSettings
    {
    }

    /// <summary>An editor over a numeric range.</summary>
    public class RangeBaseEdit : BaseEdit
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(RangeBaseEdit), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum { get; set; }
        public double Maximum { get; set; } = 100;
        public BaseEditStyleSettings StyleSettings { get; set; }
    }

    public class ProgressBarEdit : RangeBaseEdit
    {
        /// <summary>
        /// Never raised in this stub, so the display text is not customised; DevExpress raises it
        /// to let handlers set the shown text.
        /// </summary>
        public event EventHandler<CustomDisplayTextEventArgs> CustomDisplayText;
    }

    public class TrackBarEdit : RangeBaseEdit
    {
        public static readonly DependencyProperty SelectionStartProperty =
            DependencyProperty.Register("SelectionStart", typeof(double), typeof(TrackBarEdit), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectionEndProperty =
            DependencyProperty.Register("SelectionEnd", typeof(double), typeof(TrackBarEdit), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public double SelectionStart
        {
            get { return (double)GetValue(SelectionStartProperty); }
            set { SetValue(SelectionStartProperty, value); }
        }

        public double SelectionEnd
        {
            get { return (double)GetValue(SelectionEndProperty); }
            set { SetValue(SelectionEndProperty, value); }
        }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>What a grid column's in-place editor is made of.</summary>
    public class BaseEditSettings : DependencyObject
    {
    }

    public class TextEditSettings : BaseEditSettings
    {
    }

    public class PopupBaseEditSettings : TextEditSettings
    {
        public bool IsTextEditable { get; set; } = true;
        public ControlTemplate PopupContentTemplate { get; set; }
    }

    public class ComboBoxEditSettings : PopupBaseEditSettings
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(ComboBoxEditSettings));

        /// <summary>The choices; bound in XAML to the grid's data context.</summary>
        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
    }
}

namespace DevExpress.Xpf.Editors.Validation
{
    public enum InvalidValueBehavior { WaitForValidValue, AllowLeaveEditor }
}
