namespace ALROLIO.Localization.LocalizationFiles.UI {
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection.Emit;
    using System.Xml.Linq;
    
    
    /// <summary>
    ///   Provides the localized UI strings for TimersView.
    /// </summary>
    public static class TimersViewStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to The display name of the &apos;add&apos; button on the Timers view.
        /// </summary>
        public static string CaptionAddButton {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionAddButton");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The display name of the &apos;Delete&apos; button on the Timers view.
        /// </summary>
        public static string CaptionRemoveButton {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionRemoveButton");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The display name of the &apos;Save&apos; button on the Timers view.
        /// </summary>
        public static string CaptionSaveButton {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionSaveButton");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The grid column header on the Timers view.
        /// </summary>
        public static string GridHeaderName {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("GridHeaderName");
            }
        }
        
        private static class __ResourceManager {
            
            private static readonly string _applicationDirectory;
            private static XDocument _defaultLangDoc;
            private static XElement _defaultLangDocRoot;
            private static string _defaultCultureName;
            private static string _defaultCultureResFile;
            private static XDocument _currentLangDoc;
            private static XElement _currentLangDocRoot;
            private static string _currentCultureName;
            private static string _currentCultureResFile;
            
            private const string ResourceFileName = "TimersViewStrings";
            private const string ResourceRelativeFolder = "LocalizationFiles\\UI";
            private const string RootElement = "Strings";
            private const string ItemTextAttribute = "Text";
            private const string ValueElementName = "Value";
            private const string DefaultCultureAttribute = "DefaultCulture";
            private const string ReadItemError = "Error while reading the item '{0}'";
            private const string ReadFileError = "Error while reading the file '{0}'";
            
            static __ResourceManager() {
                _applicationDirectory = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(assembly => !assembly.IsDynamic
                        && !(assembly is AssemblyBuilder)
                        && assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder"
                        && assembly.CodeBase.EndsWith(".exe"))
                    .Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath))
                    .FirstOrDefault();
                Initialize();
            }
            
            private static void Initialize() {
                try {
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, "TimersViewStrings.xml");
                    _defaultLangDoc = XDocument.Load(_defaultCultureResFile);
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);
                    _currentCultureName = CultureInfo.CurrentUICulture.Name;
                    if (string.Compare(_currentCultureName, _defaultCultureName, true) == 0) {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else {
                        _currentCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, string.Format("{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }
                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
                    if (File.Exists(_currentCultureResFile)) {
                        try {
                            _currentLangDoc = XDocument.Parse(File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        }
                        catch (Exception) {
                        }
                    }
                }
                catch (Exception) {
                    _defaultLangDoc = null;
                }
            }
            
            public static string ReadString(string itemName) {
                try {
                    string error, postfix;
                    XElement item = ReadItem(itemName, out error, out postfix);
                    if (error != null) {
                        return error;
                    }
                    string text = (string)item.Attribute(ItemTextAttribute);
                    if (postfix != null) {
                        text = text + " " + postfix;
                    }
                    return text;
                }
                catch (Exception) {
                    return string.Format(ReadItemError, itemName);
                }
            }
            
            public static string[] ReadStrings(string itemName) {
                try {
                    string error, postfix;
                    XElement item = ReadItem(itemName, out error, out postfix);
                    if (error != null) {
                        return new string[] { error };
                    }
                    string[] values = item.Elements(ValueElementName)
                        .Select(value => (string)value.Attribute(ItemTextAttribute))
                        .ToArray();
                    if (postfix != null) {
                        for (int i = 0; i < values.Length; i++) {
                            values[i] = values[i] + " " + postfix;
                        }
                    }
                    return values;
                }
                catch (Exception) {
                    return new string[] { string.Format(ReadItemError, itemName) };
                }
            }
            
            private static XElement ReadItem(string itemName, out string error, out string postfix) {
                if (_currentCultureName != CultureInfo.CurrentUICulture.Name) {
                    Initialize();
                }
                error = null;
                postfix = null;
                if (_defaultLangDocRoot == null) {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }
                if (_currentLangDocRoot == null || _currentLangDocRoot.Element(itemName) == null) {
                    return _defaultLangDocRoot.Element(itemName);
                }
                return _currentLangDocRoot.Element(itemName);
            }
        }
    }
}
