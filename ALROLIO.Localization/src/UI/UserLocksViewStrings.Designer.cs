namespace ALROLIO.Localization.LocalizationFiles.UI {
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection.Emit;
    using System.Xml.Linq;
    
    
    /// <summary>
    ///   Provides the localized UI strings for UserLocksView.
    /// </summary>
    public static class UserLocksViewStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to Menu Caption &apos;Save User Locks&apos;.
        /// </summary>
        public static string SaveButtonCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("SaveButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Column Header.
        /// </summary>
        public static string UserNameColumnHeader {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UserNameColumnHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Toggle: display locks in separate row.
        /// </summary>
        public static string ToggleView_DisplayLocksInRow {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ToggleView_DisplayLocksInRow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ToolTip to advise the user that the current view is configured to present locks for users.
        /// </summary>
        public static string ToggleView_LockToUserToolTip {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ToggleView_LockToUserToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ToolTip to advise the user that the current view is configured to present users for locks.
        /// </summary>
        public static string ToggleView_UserToLockToolTip {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ToggleView_UserToLockToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Menu Caption &apos;All&apos;.
        /// </summary>
        public static string FilterMenu_AllValuesItem {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("FilterMenu_AllValuesItem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Menu Caption &apos;Assigned&apos;.
        /// </summary>
        public static string FilterMenu_AssignedItem {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("FilterMenu_AssignedItem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Menu Caption &apos;Not Assigned&apos;.
        /// </summary>
        public static string FilterMenu_NotAssignedItem {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("FilterMenu_NotAssignedItem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Print&apos; label in the context menu.
        /// </summary>
        public static string CsvPrintMenuItemCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CsvPrintMenuItemCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inform the user about the successful export.
        /// </summary>
        public static string CsvPrintSuccessMessage {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CsvPrintSuccessMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default name for the file in the User Locks report.
        /// </summary>
        public static string CsvPrintDataFileName {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CsvPrintDataFileName");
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
            
            private const string ResourceFileName = "UserLocksViewStrings";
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
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, "UserLocksViewStrings.xml");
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
