using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ALROLIO.Localization {
    /// <summary>
    /// Reads the texts of one string file the way the string classes under LocalizationFiles do:
    /// "&lt;folder&gt;\&lt;name&gt;.xml" below the program directory holds the default language, and
    /// "&lt;name&gt;.&lt;culture&gt;.xml" beside it the current UI culture's texts, item by item over the
    /// default. It never throws: a missing file or item comes back as an error text.
    /// </summary>
    internal sealed class XmlStringsReader {
        /// <summary>
        /// The folder of the program's .exe, found as the string classes find it.
        /// </summary>
        internal static readonly string ApplicationDirectory = AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic && assembly is System.Reflection.Emit.AssemblyBuilder == false && assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" && assembly.CodeBase.EndsWith(".exe")).Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath)).FirstOrDefault();

        internal const string RootElement = "Strings";
        internal const string ItemTextAttribute = "Text";
        internal const string DefaultCultureAttribute = "DefaultCulture";
        private const string ReadItemError = "Error while reading the item '{0}'";
        private const string ReadFileError = "Error while reading the file '{0}'";

        private readonly string _relativeFolder;
        private readonly string _fileName;
        private readonly object _syncRoot = new object();

        private XElement _defaultLangDocRoot;
        private XElement _currentLangDocRoot;
        private string _defaultCultureResFile;
        private string _currentCultureName;

        public XmlStringsReader(string relativeFolder, string fileName) {
            _relativeFolder = relativeFolder;
            _fileName = fileName;
        }

        public string ReadString(string itemName) {
            lock (_syncRoot) {
                // The files are loaded on first use and again whenever the UI culture changed.
                if (_currentCultureName != CultureInfo.CurrentUICulture.Name) {
                    Initialize();
                }
                if (_defaultLangDocRoot == null) {
                    return string.Format(ReadFileError, _defaultCultureResFile);
                }
                var item = _currentLangDocRoot?.Element(itemName) ?? _defaultLangDocRoot.Element(itemName);
                if (item == null) {
                    return string.Format(ReadItemError, itemName);
                }
                return (string)item.Attribute(ItemTextAttribute);
            }
        }

        private void Initialize() {
            _defaultLangDocRoot = null;
            _currentLangDocRoot = null;
            _currentCultureName = CultureInfo.CurrentUICulture.Name;
            try {
                _defaultCultureResFile = Path.Combine(ApplicationDirectory, _relativeFolder, _fileName + ".xml");
                _defaultLangDocRoot = XDocument.Load(_defaultCultureResFile).Element(RootElement);
                var defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);
                if (string.Compare(_currentCultureName, defaultCultureName, true) == 0) {
                    return;
                }
                var currentCultureResFile = Path.Combine(ApplicationDirectory, _relativeFolder, $"{_fileName}.{_currentCultureName}.xml");
                if (File.Exists(currentCultureResFile)) {
                    _currentLangDocRoot = XDocument.Load(currentCultureResFile).Element(RootElement);
                }
            }
            catch (Exception) {
                // A missing or broken culture file leaves the default texts in force; a missing
                // default file turns every read into the file error text.
            }
        }
    }
}
