/*
 * Keeps a fixed, read-only list of six application themes and switches the running application to
 * one of them by name. The static constructor builds the list once, and Initialize exists only to
 * trigger it early. SetCurrentTheme checks the name against the list, sets the DevExpress
 * application theme name, then swaps the application's resource dictionary for the matching theme
 * XAML.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Xpf.Core;
using System.Windows;

namespace ALROLIO.UI
{
    /// <summary>
    /// Switches the application theme.
    /// </summary>
    public static class AppThemeManager
    {
        static AppThemeManager()
        {
            // SetCurrentTheme accepts only names from this list.
            Themes = new ReadOnlyCollection<Theme>(new List<Theme>
                                                       {
                                                           Theme.DeepBlue,
                                                           Theme.LightGray,
                                                           Theme.Office2007Black,
                                                           Theme.Office2007Blue,
                                                           Theme.Office2007Silver,
                                                           // The installer's and the new database's default theme.
                                                           new Theme("MetropolisDark"),
                                                       });
        }

        /// <summary>
        /// Called once at start, before any window: runs the static constructor, which fixes the
        /// theme list, on the UI thread.
        /// </summary>
        public static void Initialize()
        {
        }

        /// <summary>
        /// {0} is the theme name, so each listed theme needs its own XAML file here; e.g.
        /// "MetropolisDark" gives /ALROLIO.UI;component/Styles/Themes/MetropolisDark.xaml.
        /// </summary>
        private const string ThemePathTemplate = "/ALROLIO.UI;component/Styles/Themes/{0}.xaml";

        public static ReadOnlyCollection<Theme> Themes { get; private set; }

        public static void SetCurrentTheme(string themeName)
        {
            // The match is exact and case-sensitive, and an unknown name throws before anything is
            // changed.
            if (Themes.All(t => t.Name != themeName))
                throw new System.InvalidOperationException(string.Format("Theme '{0}' is incorrect.", themeName));
            
            ThemeManager.ApplicationThemeName = themeName;
            var path = string.Format(ThemePathTemplate, themeName);
            // Assigning Resources outright drops whatever the previous application dictionary
            // held.
            Application.Current.Resources = new ResourceDictionary
                                                {
                                                    Source = new System.Uri(path, System.UriKind.RelativeOrAbsolute)
                                                };
        }
    }
}
