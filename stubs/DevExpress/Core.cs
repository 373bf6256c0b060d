// Stand-in for DevExpress.Xpf.Core (and DevExpress.Xpf.Core.Native, imported without use):
// DXWindow, DXTabControl/DXTabItem, DXMessageBox and its localizer, themes, DXGridDataController.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Utils.Localization;

namespace DevExpress.Xpf.Core
{
    /// <summary>The project's dialog and shell window base.</summary>
    public class DXWindow : Window
    {
    }

    public class DXTabControl : TabControl
    {
    }

    public class DXTabItem : TabItem
    {
    }

    /// <summary>Message box; shows the framework's message box.</summary>
    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(messageBoxText, caption, button);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);
        }
    }

    public enum DXMessageBoxStringId { Ok, Cancel, Yes, No }

    /// <summary>The captions of DXMessageBox's buttons.</summary>
    public class DXMessageBoxLocalizer : XtraLocalizer<DXMessageBoxStringId>
    {
    }

    /// <summary>A named visual theme.</summary>
    public class Theme
    {
        public Theme(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static readonly Theme DeepBlue = new Theme("DeepBlue");
        public static readonly Theme LightGray = new Theme("LightGray");
        public static readonly Theme Office2007Black = new Theme("Office2007Black");
        public static readonly Theme Office2007Blue = new Theme("Office2007Blue");
        public static readonly Theme Office2007Silver = new Theme("Office2007Silver");

        public override string ToString()
        {
            return Name;
        }
    }

    public static class ThemeManager
    {
        /// <summary>The name of the theme the application's controls use.</summary>
        public static string ApplicationThemeName { get; set; }
    }

    public static class DXGridDataController
    {
        public static bool DisableThreadingProblemsDetection { get; set; }
    }
}

namespace DevExpress.Xpf.Core.Native
{
    // Imported by files of the project; nothing in it is used.
    internal static class NamespaceMarker { }
}
