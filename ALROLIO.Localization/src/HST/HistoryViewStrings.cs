/*
 * Serves the history view's localized texts, read at run time from XML files in a
 * LocalizationFiles\HST folder beside the running executable, with one static property per text
 * key. Each getter passes its key to the nested manager's ReadString. ReadItem first reloads
 * through Initialize when the current UI culture differs from the cached one, then takes the item
 * from the culture-specific file and falls back, key by key, to the default file. The loaded
 * documents and the cached culture name sit in static fields that every property shares. Load and
 * lookup failures inside the manager are caught and come back as error text.
 */
#pragma warning disable 1591

using System.Linq;

namespace ALROLIO.Localization.LocalizationFiles.HST {
    /// <summary>
    /// Contains static strings.
    /// </summary>
    public static class HistoryViewStrings {
        /// <summary>
        /// Static ResourceManager class. Reads string from resource.
        /// </summary>
        private static class __ResourceManager {
            /// <summary>
            /// Directory of the first loaded non-dynamic assembly whose code base ends in .exe.
            /// FirstOrDefault gives null when none qualifies, which makes Path.Combine in
            /// Initialize throw, so every key then reports the file error. The dynamic checks come
            /// first so CodeBase is not read for in-memory assemblies.
            /// </summary>
            private static readonly string _applicationDirectory = System.AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic && assembly is System.Reflection.Emit.AssemblyBuilder == false && assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" && assembly.CodeBase.EndsWith(".exe")).Select(assembly => System.IO.Path.GetDirectoryName(new System.Uri(assembly.EscapedCodeBase).LocalPath)).FirstOrDefault();

            private static System.Xml.Linq.XDocument _defaultLangDoc;
            /// <summary>
            /// Root Strings element of the default file; while it is null, ReadItem answers every
            /// key with the file error text instead of a lookup.
            /// </summary>
            private static System.Xml.Linq.XElement _defaultLangDocRoot;
            private static string _defaultCultureName;
            private static string _defaultCultureResFile;

            private static System.Xml.Linq.XDocument _currentLangDoc;
            /// <summary>
            /// Null when the culture file is absent, unparsable or lacks a Strings root; every key
            /// then comes from the default file.
            /// </summary>
            private static System.Xml.Linq.XElement _currentLangDocRoot;
            /// <summary>
            /// Culture the documents were loaded for, compared with CurrentUICulture.Name on every
            /// read. It is assigned only after the default file loads, so while loading fails each
            /// read runs Initialize again.
            /// </summary>
            private static string _currentCultureName;
            private static string _currentCultureResFile;

            private const string ResourceFileName = "HistoryViewStrings";
            private const string ResourceRelativeFolder = @"LocalizationFiles\HST";
            private const string RootElement = "Strings";
            private const string ItemTextAttribute = "Text";
            private const string ValueElementName = "Value";
            private const string DefaultCultureAttribute = "DefaultCulture";
            private const string ReadItemError = "Error while reading the item '{0}'";
            private const string ReadFileError = "Error while reading the file '{0}'";

            /// <summary>
            /// Runs Initialize once, before the first property read reaches the manager.
            /// </summary>
            static __ResourceManager() {
                Initialize();
            }

            private static void Initialize() {
                try {
                    _defaultCultureResFile = System.IO.Path.Combine(_applicationDirectory, ResourceRelativeFolder, "HistoryViewStrings.xml");
                    _defaultLangDoc = System.Xml.Linq.XDocument.Load(_defaultCultureResFile);
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    // If the Strings root is missing, this line throws after the root field is
                    // already null, so reads report the file error. If DefaultCulture is absent
                    // the name is null and never matches below.
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);

                    _currentCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;

                    // The comparison ignores case: DefaultCulture "en-US" and UI culture "en-us"
                    // reuse the default file instead of probing for a culture file.
                    if (string.Compare(_currentCultureName, _defaultCultureName, true) == 0) {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else {
                        // UI culture de-DE gives HistoryViewStrings.de-DE.xml in the same folder.
                        _currentCultureResFile = System.IO.Path.Combine(_applicationDirectory, ResourceRelativeFolder, $"{ResourceFileName}.{_currentCultureName}.xml");
                    }

                    // Initialize also runs after culture changes, so both fields are cleared here.
                    // Otherwise the previous culture's document would keep serving texts when the
                    // new culture has no file.
                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
                    if (System.IO.File.Exists(_currentCultureResFile)) {
                        try {
                            // A parse failure is swallowed, leaving both fields null so lookups
                            // use the default file.
                            _currentLangDoc = System.Xml.Linq.XDocument.Parse(System.IO.File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        }
                        catch (System.Exception) {
                            // Don't handle exception
                        }
                    }
                }
                catch (System.Exception) {
                    // Don't handle exception
                    _defaultLangDoc = null;
                }
            }

            /// <summary>
            /// Returns the item's Text attribute, or the file error text when the default file is
            /// unusable. A key found in neither file yields a null item whose Attribute call
            /// throws, giving "Error while reading the item 'Date'" for key Date. An item without
            /// Text returns null.
            /// </summary>
            public static string ReadString(string itemName) {
                try {
                    var item = ReadItem(itemName, out var error, out var postfix);
                    if (error != null) {
                        return error;
                    }

                    var result = (string)item.Attribute(ItemTextAttribute);
                    if (postfix != null) {
                        result += " " + postfix;
                    }

                    return result;
                }
                catch (System.Exception) {
                    return string.Format(ReadItemError, itemName);
                }
            }

            /// <summary>
            /// Reads list of values from the specified item.
            /// </summary>
            public static string[] ReadStrings(string itemName) {
                try {
                    var item = ReadItem(itemName, out var error, out var postfix);
                    if (error != null) {
                        return new[] { error };
                    }

                    // Each Value child contributes its Text in document order. No Value children
                    // give an empty array, and a Value without Text gives a null entry.
                    var result = item.Elements(ValueElementName)
                        .Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();

                    if (postfix != null) {
                        for (int i = 0; i < result.Length; i++) {
                            result[i] += " " + postfix;
                        }
                    }

                    return result;
                }
                catch (System.Exception) {
                    return new[] { string.Format(ReadItemError, itemName) };
                }
            }

            /// <summary>
            /// The reload check runs first so a UI-culture switch takes effect on the next read of
            /// any key. A culture file may hold only some keys; the rest come from the default
            /// file, and a key in neither returns null.
            /// </summary>
            private static System.Xml.Linq.XElement ReadItem(string itemName, out string error, out string postfix) {
                if (_currentCultureName != System.Globalization.CultureInfo.CurrentUICulture.Name) {
                    Initialize();
                }

                error = null;
                postfix = null;

                if (_defaultLangDocRoot == null) {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }

                return _currentLangDocRoot == null || _currentLangDocRoot.Element(itemName) == null
                    ? _defaultLangDocRoot.Element(itemName)
                    : _currentLangDocRoot.Element(itemName);
            }
        }
        /// <summary>
        /// Each getter reads through the manager on every access without caching, so its text
        /// follows the current UI culture.
        /// </summary>
        public static string CodeEntry { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("CodeEntry"); }
        public static string ReleaseOpening { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("ReleaseOpening"); }
        public static string Blocking { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Blocking"); }
        public static string TimeDateOld { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("TimeDateOld"); }
        public static string TimeDateNew { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("TimeDateNew"); }
        public static string CodeChange { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("CodeChange"); }
        public static string PermanentOpenEnd { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("PermanentOpenEnd"); }
        public static string Ekey { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Ekey"); }
        public static string Transponder { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Transponder"); }
        public static string GuestCard { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("GuestCard"); }
        public static string TimeProgramm { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("TimeProgramm"); }
        public static string Service { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Service"); }
        public static string BlockReleaseOtherFunc { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("BlockReleaseOtherFunc"); }
        public static string FpScRejected { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("FpScRejected"); }
        public static string RfidRejected { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("RfidRejected"); }
        public static string Battery10 { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Battery10"); }
        public static string Battery25 { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Battery25"); }
        public static string Battery50 { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Battery50"); }
        public static string Battery75 { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Battery75"); }
        public static string Battery100 { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Battery100"); }
        public static string Batt { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Batt"); }
        public static string Date { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Date"); }
        public static string Sep { [System.Diagnostics.DebuggerStepThrough] get => __ResourceManager.ReadString("Sep"); }
    }
}
#pragma warning restore 1591
