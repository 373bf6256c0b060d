// Stand-in for DevExpress.Xpf.NavBar: the navigation menu (groups of items) and the selection
// events that the project's navigation service handles.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.NavBar
{
    public class ImageSettings
    {
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
    }

    public class NavBarItem : FrameworkContentElement
    {
        public object Content { get; set; }
        public ImageSource ImageSource { get; set; }
        public ImageSettings ImageSettings { get; set; }
    }

    public class NavBarGroup : FrameworkContentElement
    {
        public object Header { get; set; }
        public Style ItemVisualStyle { get; set; }
        public ObservableCollection<NavBarItem> Items { get; set; } = new ObservableCollection<NavBarItem>();
        public object SelectedItem { get; set; }
    }

    public class NavBarItemSelectingEventArgs : EventArgs
    {
        public NavBarItem NewItem { get; set; }
        public bool Cancel { get; set; }
    }

    public class NavBarItemSelectedEventArgs : EventArgs
    {
        public NavBarItem Item { get; set; }
    }

    /// <summary>How the groups are laid out; raises the item selection events.</summary>
    public class NavBarViewBase : Control
    {
        /// <summary>
        /// Nothing in this stub raises ItemSelecting or ItemSelected, so their handlers never run;
        /// the DevExpress view raises them when the user picks an item, and ItemSelecting can
        /// cancel the change.
        /// </summary>
        public event EventHandler<NavBarItemSelectingEventArgs> ItemSelecting;
        public event EventHandler<NavBarItemSelectedEventArgs> ItemSelected;
    }

    public class NavigationPaneView : NavBarViewBase
    {
    }

    public class NavBarControl : Control
    {
        public ObservableCollection<NavBarGroup> Groups { get; set; } = new ObservableCollection<NavBarGroup>();
        public NavBarViewBase View { get; set; } = new NavigationPaneView();
    }
}
