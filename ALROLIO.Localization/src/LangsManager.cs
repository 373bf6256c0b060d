using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace ALROLIO.Localization {
    /// <summary>
    /// The program's languages: those of the text files below "LocalizationFiles" in the program
    /// directory, and the switch of the UI culture that the string classes follow.
    /// </summary>
    public static class LangsManager {
        private const string LocalizationFolder = "LocalizationFiles";
        private const string KeypadFolder = "Keypad";
        private const string KeypadFileName = "KeypadStrings";

        /// <summary>
        /// The languages of the program's texts.
        /// </summary>
        public static IList<LanguageInfo> Languages {
            get {
                var folder = Path.Combine(XmlStringsReader.ApplicationDirectory, LocalizationFolder);
                if (!Directory.Exists(folder)) {
                    return new List<LanguageInfo>();
                }
                var files = Directory.GetDirectories(folder)
                    .Where(d => !string.Equals(Path.GetFileName(d), KeypadFolder, StringComparison.OrdinalIgnoreCase))
                    .SelectMany(d => Directory.GetFiles(d, "*.xml"));
                return GetLanguages(files);
            }
        }

        /// <summary>
        /// The languages that texts for the lock keypads exist in.
        /// </summary>
        public static IList<LanguageInfo> KeypadLanguages {
            get {
                var folder = Path.Combine(XmlStringsReader.ApplicationDirectory, LocalizationFolder, KeypadFolder);
                if (!Directory.Exists(folder)) {
                    return new List<LanguageInfo>();
                }
                return GetLanguages(Directory.GetFiles(folder, KeypadFileName + "*.xml"));
            }
        }

        /// <summary>
        /// Switches the UI culture of the running thread and of threads started later; the string
        /// classes read the new language on their next access.
        /// </summary>
        public static void SetCurrentCulture(string cultureName) {
            var culture = CultureInfo.GetCultureInfo(cultureName);
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        /// <summary>
        /// The keypad texts of a culture by item name: the default keypad file, with the items of
        /// the culture's own file over it.
        /// </summary>
        public static IDictionary<string, string> GetKeypadStrings(string culture) {
            var folder = Path.Combine(XmlStringsReader.ApplicationDirectory, LocalizationFolder, KeypadFolder);
            var result = new Dictionary<string, string>();
            var defaultRoot = XDocument.Load(Path.Combine(folder, KeypadFileName + ".xml")).Element(XmlStringsReader.RootElement);
            AddItems(result, defaultRoot);
            var cultureFile = Path.Combine(folder, $"{KeypadFileName}.{culture}.xml");
            if (string.Compare(culture, (string)defaultRoot.Attribute(XmlStringsReader.DefaultCultureAttribute), true) != 0
                && File.Exists(cultureFile)) {
                AddItems(result, XDocument.Load(cultureFile).Element(XmlStringsReader.RootElement));
            }
            return result;
        }

        private static void AddItems(IDictionary<string, string> target, XElement root) {
            foreach (var item in root.Elements()) {
                target[item.Name.LocalName] = (string)item.Attribute(XmlStringsReader.ItemTextAttribute);
            }
        }

        /// <summary>
        /// "Name.xml" is in the culture its root's DefaultCulture names; "Name.culture.xml" in that culture.
        /// </summary>
        private static IList<LanguageInfo> GetLanguages(IEnumerable<string> files) {
            var cultures = new List<string>();
            foreach (var file in files) {
                var name = Path.GetFileNameWithoutExtension(file);
                var dot = name.IndexOf('.');
                var culture = dot < 0
                    ? (string)XDocument.Load(file).Element(XmlStringsReader.RootElement)?.Attribute(XmlStringsReader.DefaultCultureAttribute)
                    : name.Substring(dot + 1);
                if (!string.IsNullOrEmpty(culture) && !cultures.Contains(culture, StringComparer.OrdinalIgnoreCase)) {
                    cultures.Add(culture);
                }
            }
            return cultures
                .Select(c => CultureInfo.GetCultureInfo(c))
                .Select(c => new LanguageInfo(c.NativeName, c.Name))
                .OrderBy(l => l.Name)
                .ToList();
        }
    }
}
