// Stand-in for DevExpress.Xpf.Bars: the bar manager, bars, popup menus, bar items and the links
// that place items by name, as the project's XAML declares them and its code adds them to grid menus.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    /// <summary>Base of the bar items (buttons, split buttons, sub menus).</summary>
    public class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(BarItem));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(BarItem));

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(BarItem));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public bool IsVisible { get; set; } = true;
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarSplitButtonItem : BarButtonItem
    {
        /// <summary>The drop-down shown by the split part (a PopupMenu).</summary>
        public object PopupControl { get; set; }
    }

    public class BarSubItem : BarItem
    {
    }

    /// <summary>Base of the links that place bar items in a bar or menu.</summary>
    public class BarItemLinkBase : FrameworkContentElement
    {
    }

    /// <summary>A link to the bar item whose x:Name is BarItemName.</summary>
    public class BarItemLink : BarItemLinkBase
    {
        public string BarItemName { get; set; }
    }

    public class BarButtonItemLink : BarItemLink
    {
    }

    public class BarSplitButtonItemLink : BarButtonItemLink
    {
    }

    public class BarSubItemLink : BarItemLink
    {
    }

    public class BarItemLinkSeparator : BarItemLinkBase
    {
    }

    public class BarItemLinkCollection : ObservableCollection<BarItemLinkBase>
    {
    }

    /// <summary>The position of an item or link added to a menu.</summary>
    public static class BarItemLinkActionBase
    {
        public static readonly DependencyProperty ItemLinkIndexProperty =
            DependencyProperty.RegisterAttached("ItemLinkIndex", typeof(int), typeof(BarItemLinkActionBase), new PropertyMetadata(-1));

        public static void SetItemLinkIndex(DependencyObject d, int value)
        {
            d.SetValue(ItemLinkIndexProperty, value);
        }
    }

    /// <summary>Items and links to add to a menu.</summary>
    public class BarManagerActionCollection : ObservableCollection<FrameworkContentElement>
    {
    }

    public enum BarContainerType { None, Top, Bottom, Left, Right, Floating }

    public class BarDockInfo : DependencyObject
    {
        public BarContainerType ContainerType { get; set; }
    }

    [ContentProperty("ItemLinks")]
    public class Bar : FrameworkContentElement
    {
        public BarDockInfo DockInfo { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    [ContentProperty("ItemLinks")]
    public class PopupMenu : FrameworkContentElement
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    /// <summary>Holds the bar items and bars of the content it wraps.</summary>
    public class BarManager : ContentControl
    {
        public static readonly DependencyProperty DXContextMenuProperty =
            DependencyProperty.RegisterAttached("DXContextMenu", typeof(PopupMenu), typeof(BarManager));

        public static PopupMenu GetDXContextMenu(DependencyObject d)
        {
            return (PopupMenu)d.GetValue(DXContextMenuProperty);
        }

        public static void SetDXContextMenu(DependencyObject d, PopupMenu value)
        {
            d.SetValue(DXContextMenuProperty, value);
        }

        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
        public ObservableCollection<Bar> Bars { get; } = new ObservableCollection<Bar>();
    }
}
