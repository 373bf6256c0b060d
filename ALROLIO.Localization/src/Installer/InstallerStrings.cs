/*
 * Supplies the installer's localized texts as static properties, each read at run time from XML
 * files in a LocalizationFiles\Installer folder beside the running executable. A getter hands its
 * key to the nested manager's ReadString. ReadItem reloads both documents through Initialize if
 * the UI culture changed since the last load, then takes the item from the culture-specific file
 * when present and otherwise from the default file. The documents and the cached culture name live
 * in the manager's static fields, shared by all properties. Load and lookup failures inside the
 * manager are caught and returned as readable error text.
 */
#pragma warning disable 1591

using System.Linq;

namespace ALROLIO.Localization.LocalizationFiles.Installer {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static class InstallerStrings {
        /// <summary>
        /// The first read of any property runs the manager's static constructor, which loads the
        /// files. Later reads still go through ReadString, since nothing is cached at this level.
        /// </summary>
        public static string VersionCheckFormCaption {
            // Makes the debugger step over this getter rather than into it.
            [System.Diagnostics.DebuggerStepThrough]
            get {
                // The key must match, case for case, a child element name under Strings, because
                // XML names are case-sensitive. A key in neither file returns "Error while reading
                // the item 'VersionCheckFormCaption'".
                return __ResourceManager.ReadString("VersionCheckFormCaption");
            }
        }
        
        public static string VersionCheckViewHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VersionCheckViewHeader");
            }
        }
        
        public static string VersionCheckViewText {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VersionCheckViewText");
            }
        }
        
        public static string VersionCheckViewDeterminedVersionCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VersionCheckViewDeterminedVersionCaption");
            }
        }
        
        /// <summary>
        /// Before each lookup the getter compares the cached culture with CurrentUICulture.Name.
        /// Once the files have loaded, a burst of reads after a culture switch reloads only once.
        /// </summary>
        public static string VersionNameLight {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VersionNameLight");
            }
        }
        
        public static string VersionNameSystem {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VersionNameSystem");
            }
        }
        
        public static string VersionNameSystemPlus {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VersionNameSystemPlus");
            }
        }
        
        public static string VersionNameUnknown {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VersionNameUnknown");
            }
        }
        
        public static string CheckVersionButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CheckVersionButtonCaption");
            }
        }
        
        public static string MasterViewTitle {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MasterViewTitle");
            }
        }
        
        public static string MasterBackButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MasterBackButtonCaption");
            }
        }
        
        public static string MasterNextButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MasterNextButtonCaption");
            }
        }
        
        public static string MasterCompleteButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MasterCompleteButtonCaption");
            }
        }
        
        /// <summary>
        /// Text read before a UI-culture change and kept by a caller stays in the old language;
        /// only reads made after the change use the reloaded documents.
        /// </summary>
        public static string LanguageViewHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("LanguageViewHeader");
            }
        }
        
        public static string LanguageViewText {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("LanguageViewText");
            }
        }
        
        public static string LanguageCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("LanguageCaption");
            }
        }
        
        public static string ThemeViewHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ThemeViewHeader");
            }
        }
        
        public static string ThemeViewText {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ThemeViewText");
            }
        }
        
        public static string ThemeCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ThemeCaption");
            }
        }
        
        public static string ThemeChangeNotice {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ThemeChangeNotice");
            }
        }
        
        /// <summary>
        /// Fallback works per key: if the culture file exists but lacks DbTypeViewHeader, this
        /// returns the default file's text while other keys still come from the culture file.
        /// </summary>
        public static string DbTypeViewHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DbTypeViewHeader");
            }
        }
        
        public static string DbTypeViewText {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DbTypeViewText");
            }
        }
        
        public static string DbTypeSqlServerCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DbTypeSqlServerCaption");
            }
        }
        
        public static string DbTypeLocalCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DbTypeLocalCaption");
            }
        }
        
        public static string DbTypeConfigLaterCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DbTypeConfigLaterCaption");
            }
        }
        
        public static string DbSettingsConnectionCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DbSettingsConnectionCaption");
            }
        }
        
        public static string DbSettingsSourceConnectionCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DbSettingsSourceConnectionCaption");
            }
        }
        
        public static string DbSettingsTargetConnectionCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DbSettingsTargetConnectionCaption");
            }
        }
        
        public static string DatabasePathCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DatabasePathCaption");
            }
        }
        
        public static string ChangeConnectionButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangeConnectionButtonCaption");
            }
        }
        
        public static string BrowseButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("BrowseButtonCaption");
            }
        }
        
        public static string LocalDbSettingsViewHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("LocalDbSettingsViewHeader");
            }
        }
        
        public static string LocalDbSettingsViewText {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("LocalDbSettingsViewText");
            }
        }
        
        public static string SqlServerDbSettingsViewHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("SqlServerDbSettingsViewHeader");
            }
        }
        
        public static string SqlServerDbSettingsViewText {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("SqlServerDbSettingsViewText");
            }
        }
        
        public static string MigrateFromLegacyDbCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MigrateFromLegacyDbCaption");
            }
        }
        
        public static string MigrateFromLocalDbCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MigrateFromLocalDbCaption");
            }
        }
        
        public static string NewLocalDbCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("NewLocalDbCaption");
            }
        }
        
        public static string ExistingLocalDbCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ExistingLocalDbCaption");
            }
        }
        
        public static string NewSqlServerDbCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("NewSqlServerDbCaption");
            }
        }
        
        public static string ExistingSqlServerDbCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ExistingSqlServerDbCaption");
            }
        }
        
        /// <summary>
        /// If the element exists but has no Text attribute, the cast in ReadString yields null, so
        /// this getter returns null rather than error text.
        /// </summary>
        public static string CompletionViewHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CompletionViewHeader");
            }
        }
        
        public static string CompletionViewText {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CompletionViewText");
            }
        }
        
        public static string CompletionProgressCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CompletionProgressCaption");
            }
        }
        
        public static string CompletionSuccessMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CompletionSuccessMessage");
            }
        }
        
        public static string CompletionErrorMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CompletionErrorMessage");
            }
        }
        
        public static string InitVersionErrorMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("InitVersionErrorMessage");
            }
        }
        
        public static string UseExistingDbErrorMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UseExistingDbErrorMessage");
            }
        }
        
        public static string CreateNewDbErrorMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CreateNewDbErrorMessage");
            }
        }
        
        public static string MigrateFromLegacyDbErrorMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MigrateFromLegacyDbErrorMessage");
            }
        }
        
        /// <summary>
        /// When the default file could not be loaded, this returns the file error text instead of
        /// throwing, like every getter here.
        /// </summary>
        public static string MigrateFromLocalDbErrorMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MigrateFromLocalDbErrorMessage");
            }
        }
        
        private static class __ResourceManager {
            
            /// <summary>
            /// Directory of the first loaded assembly that is not dynamic and whose code base ends
            /// in .exe. When none qualifies FirstOrDefault gives null, Path.Combine in Initialize
            /// throws, and every key reports the file error. The dynamic checks run before CodeBase
            /// is read.
            /// </summary>
            private static readonly string _applicationDirectory = System.AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic && assembly is System.Reflection.Emit.AssemblyBuilder == false && assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" && assembly.CodeBase.EndsWith(".exe")).Select(assembly => System.IO.Path.GetDirectoryName(new System.Uri(assembly.EscapedCodeBase).LocalPath)).FirstOrDefault();
            
            private static System.Xml.Linq.XDocument _defaultLangDoc;
            
            /// <summary>
            /// Stays null until a default file with a Strings root loads; ReadItem treats null as
            /// an unusable file.
            /// </summary>
            private static System.Xml.Linq.XElement _defaultLangDocRoot;
            
            /// <summary>
            /// Taken from the DefaultCulture attribute on the default root; null when the attribute
            /// is missing.
            /// </summary>
            private static string _defaultCultureName;
            
            private static string _defaultCultureResFile;
            
            private static System.Xml.Linq.XDocument _currentLangDoc;
            
            /// <summary>
            /// Null when the culture file is missing, fails to parse or has no Strings root;
            /// lookups then use only the default file.
            /// </summary>
            private static System.Xml.Linq.XElement _currentLangDocRoot;
            
            /// <summary>
            /// Culture the documents belong to, checked on every read. It is assigned only after
            /// the default file loads, so while loading fails each read retries Initialize.
            /// </summary>
            private static string _currentCultureName;
            
            private static string _currentCultureResFile;
            
            /// <summary>
            /// Used only to build the culture file name; the default file name is spelled out
            /// separately in Initialize, so a rename must change both.
            /// </summary>
            private const string ResourceFileName = "InstallerStrings";
            
            private const string ResourceRelativeFolder = @"LocalizationFiles\Installer";
            
            private const string RootElement = "Strings";
            
            private const string ItemTextAttribute = "Text";
            
            private const string ValueElementName = "Value";
            
            private const string DefaultCultureAttribute = "DefaultCulture";
            
            /// <summary>
            /// {0} receives the requested key, for example 'ThemeCaption'.
            /// </summary>
            private const string ReadItemError = "Error while reading the item '{0}'";
            
            /// <summary>
            /// {0} receives the default file path.
            /// </summary>
            private const string ReadFileError = "Error while reading the file '{0}'";
            
            /// <summary>
            /// Runs Initialize once, before the manager's first member is used.
            /// </summary>
            static __ResourceManager() {
                Initialize();
            }
            
            /// <summary>
            /// Also called from ReadItem after a culture change, so it sets every field it relies
            /// on again rather than assuming a fresh state.
            /// </summary>
            private static void Initialize() {
                try {
                    _defaultCultureResFile = System.IO.Path.Combine(_applicationDirectory, ResourceRelativeFolder, @"InstallerStrings.xml");
                    // Load throws when the file is missing or malformed, and the outer catch runs.
                    // On a first load the root stays null, so reads return the file error text.
                    _defaultLangDoc = System.Xml.Linq.XDocument.Load(_defaultCultureResFile);
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    // A file without a Strings root makes the root null and this line throw into
                    // the outer catch, with the same file-error outcome.
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);
                    _currentCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;
                    // The comparison ignores case: DefaultCulture "en-US" and UI culture "EN-us"
                    // reuse the default file path. A null default name never compares equal, so a
                    // culture file is probed.
                    if ((string.Compare(_currentCultureName, _defaultCultureName, true) == 0)) {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else {
                        // UI culture fr-FR gives InstallerStrings.fr-FR.xml next to the default
                        // file.
                        _currentCultureResFile = System.IO.Path.Combine(_applicationDirectory, ResourceRelativeFolder, string.Format(@"{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }
                    // Without this reset, a previous culture's document would keep answering after
                    // a switch to a culture that has no file.
                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
                    // Checking existence first lets the common untranslated case skip the parse
                    // entirely.
                    if (System.IO.File.Exists(_currentCultureResFile)) {
                        try {
                            // A failure here has its own catch, so the already loaded default file
                            // stays in use.
                            _currentLangDoc = System.Xml.Linq.XDocument.Parse(System.IO.File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        }
                        catch (System.Exception) {
                        }
                    }
                }
                catch (System.Exception) {
                    _defaultLangDoc = null;
                }
            }
            
            /// <summary>
            /// Returns the resolved item's Text attribute, or the file error text passed through
            /// unchanged. Any exception becomes the item error text, including the null item of an
            /// unknown key and a key that is not a valid XML name.
            /// </summary>
            public static string ReadString(string itemName) {
                try {
                    string error;
                    string postfix;
                    var item = ReadItem(itemName, out error, out postfix);
                    if ((error != null)) {
                        return error;
                    }
                    // Casting a missing attribute to string gives null, not an exception.
                    string result = (string)item.Attribute(ItemTextAttribute);
                    if ((postfix != null)) {
                        result = (result + (" " + postfix));
                    }
                    return result;
                }
                catch (System.Exception) {
                    return string.Format(ReadItemError, itemName);
                }
            }
            
            /// <summary>
            /// Errors come back as a one-element array holding the error text, so a failed read
            /// still has length 1.
            /// </summary>
            public static string[] ReadStrings(string itemName) {
                try {
                    string error;
                    string postfix;
                    var item = ReadItem(itemName, out error, out postfix);
                    if ((error != null)) {
                        return new string[] {
                                error};
                    }
                    // An item element with two Value children whose Text attributes are a and b
                    // gives {"a", "b"}. An item without Value children gives an empty array.
                    string[] result = item.Elements(ValueElementName).Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();
                    if ((postfix != null)) {
                        for (int i = 0; (i < result.Length); i = (i + 1)) {
                            result[i] = (result[i] + (" " + postfix));
                        }
                    }
                    return result;
                }
                catch (System.Exception) {
                    return new string[] {
                            string.Format(ReadItemError, itemName)};
                }
            }
            
            /// <summary>
            /// Reloads first if the UI culture changed. It sets error and returns null when the
            /// default file is unusable. Otherwise it returns the culture file's element when
            /// present, else the default file's, which is null for a key in neither.
            /// </summary>
            private static System.Xml.Linq.XElement ReadItem(string itemName, out string error, out string postfix) {
                if ((_currentCultureName != System.Globalization.CultureInfo.CurrentUICulture.Name)) {
                    Initialize();
                }
                error = null;
                postfix = null;
                // Checked after the reload, so a retry that succeeds is used at once.
                if ((_defaultLangDocRoot == null)) {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }
                // A culture file that is absent or lacks the key sends the lookup to the default
                // file.
                if (((_currentLangDocRoot == null) 
                            || (_currentLangDocRoot.Element(itemName) == null))) {
                    return _defaultLangDocRoot.Element(itemName);
                }
                return _currentLangDocRoot.Element(itemName);
            }
        }
    }
}
