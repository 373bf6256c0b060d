/*
 * Provides the text for a QR-code scanning dialog (camera errors, button captions and result
 * labels) by key from XML files under LocalizationFiles\UI beside the executable. Properties
 * delegate to the nested __ResourceManager, whose static constructor finds the executable's
 * directory and loads the default-language file, plus a matching culture file when the UI culture
 * differs. Each read takes the item from the culture file when present and from the default file
 * otherwise. If the UI culture has changed since the last load, both files are reloaded first.
 * Failures surface as English error strings returned in place of the text.
 */
namespace ALROLIO.Localization.LocalizationFiles.UI {
    using System.Linq;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static class ScanQrCodeDialogStrings {
        /// <summary>
        /// Resolves the element named CameraNotFound; like every property here, it returns error
        /// text rather than throwing when the item or the default file cannot be read.
        /// </summary>
        public static string CameraNotFound {
            // The debugger steps over getters marked this way, so stepping through a caller does
            // not stop inside these one-line lookups.
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CameraNotFound");
            }
        }
        
        public static string CannotRetrieveWebCameraImage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CannotRetrieveWebCameraImage");
            }
        }
        
        public static string CaptureButton_Caption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptureButton_Caption");
            }
        }
        
        public static string CancelButton_Caption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CancelButton_Caption");
            }
        }
        
        public static string WrongQrCodeFormat {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("WrongQrCodeFormat");
            }
        }
        
        public static string EkeyResultLabel_Sn {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("EkeyResultLabel_Sn");
            }
        }
        
        public static string EkeyResultLabel_Key {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("EkeyResultLabel_Key");
            }
        }
        
        public static string TransponderResultLabel_Sn {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("TransponderResultLabel_Sn");
            }
        }
        
        public static string TransponderResultLabel_Key {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("TransponderResultLabel_Key");
            }
        }
        
        public static string TransponderResultLabel_Type {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("TransponderResultLabel_Type");
            }
        }
        
        public static string UnitResultLabel_Sn {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitResultLabel_Sn");
            }
        }
        
        public static string UnitResultLabel_Mac {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitResultLabel_Mac");
            }
        }
        
        public static string UnitResultLabel_Aes {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitResultLabel_Aes");
            }
        }
        
        public static string UnitResultLabel_Type {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitResultLabel_Type");
            }
        }

        /// <summary>
        /// Shares its loaded XML state among all properties of ScanQrCodeDialogStrings; nothing is
        /// read until the first property access triggers the static constructor.
        /// </summary>
        private static class __ResourceManager {
            private static readonly string _applicationDirectory;

            /// <summary>
            /// Object representation of the default language XML document.
            /// </summary>
            private static System.Xml.Linq.XDocument _defaultLangDoc;

            /// <summary>
            /// The XML element of the default language document.
            /// </summary>
            private static System.Xml.Linq.XElement _defaultLangDocRoot;

            /// <summary>
            /// The name of the default culture.
            /// </summary>
            private static string _defaultCultureName;

            /// <summary>
            /// The resource file for the default culture.
            /// </summary>
            private static string _defaultCultureResFile;

            /// <summary>
            /// Object representation of the current culture language XML document.
            /// </summary>
            private static System.Xml.Linq.XDocument _currentLangDoc;

            /// <summary>
            /// The XML element of the current culture language document.
            /// </summary>
            private static System.Xml.Linq.XElement _currentLangDocRoot;

            /// <summary>
            /// The name of the current culture.
            /// </summary>
            private static string _currentCultureName;

            /// <summary>
            /// The resource file for the current culture.
            /// </summary>
            private static string _currentCultureResFile;

            /// <summary>
            /// Combined with the culture name, this gives ScanQrCodeDialogStrings.xml for the
            /// default file and, for a UI culture of de-DE, ScanQrCodeDialogStrings.de-DE.xml.
            /// </summary>
            private const string ResourceFileName = "ScanQrCodeDialogStrings";

            /// <summary>
            /// Relative to the executable's directory; Path.Combine joins it between that directory
            /// and the file name.
            /// </summary>
            private const string ResourceRelativeFolder = @"LocalizationFiles\UI";

            /// <summary>
            /// Expected layout: a Strings root with a DefaultCulture attribute, one child element
            /// per key carrying a Text attribute, and optional Value children for multi-string
            /// items.
            /// </summary>
            private const string RootElement = "Strings";

            private const string ItemTextAttribute = "Text";

            private const string ValueElementName = "Value";

            private const string DefaultCultureAttribute = "DefaultCulture";
            
            /// <summary>
            /// Format for the text returned when an item cannot be read, with the item name in {0};
            /// ReadFileError names the default file path instead.
            /// </summary>
            private const string ReadItemError = "Error while reading the item '{0}'";

            private const string ReadFileError = "Error while reading the file '{0}'";

            static __ResourceManager() {
                // Dynamic assemblies and emitted builders are excluded before CodeBase is read, as
                // they lack one. Among the rest, the first whose code base ends in ".exe" supplies
                // the directory, after its URI is converted to a local path. With no match,
                // FirstOrDefault gives null.
                _applicationDirectory = System.AppDomain.CurrentDomain.GetAssemblies()
                    .Where(assembly => (!assembly.IsDynamic) &&
                                    (!(assembly is System.Reflection.Emit.AssemblyBuilder)) &&
                                    (assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder"))
                    .Where(assembly => assembly.CodeBase.EndsWith(".exe"))
                    .Select(assembly => System.IO.Path.GetDirectoryName(new System.Uri(assembly.EscapedCodeBase).LocalPath)).FirstOrDefault();

                Initialize();
            }

            private static void Initialize() {
                try {
                    // Reset before loading so that a reload for a new culture with no usable file
                    // of its own cannot keep serving the previous culture's strings.
                    _currentLangDoc = null;
                    _currentLangDocRoot = null;

                    _defaultCultureResFile = System.IO.Path.Combine(_applicationDirectory, ResourceRelativeFolder, ResourceFileName + ".xml");

                    // Load throws when the file is missing or malformed; the outer catch then
                    // leaves the manager without a usable default document.
                    _defaultLangDoc = System.Xml.Linq.XDocument.Load(_defaultCultureResFile);
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);
                    // Stored so ReadItem can detect a later change of CurrentUICulture and call
                    // this method again.
                    _currentCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;

                    // When the UI culture equals the file's declared default culture, ignoring
                    // case, the default file's own path is used rather than a culture-suffixed
                    // one.
                    if (string.Compare(_currentCultureName, _defaultCultureName, ignoreCase: true) == 0) {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else {
                        // Example: UI culture pl-PL yields the application directory plus
                        // LocalizationFiles\UI\ScanQrCodeDialogStrings.pl-PL.xml; whether that
                        // file exists is checked next.
                        _currentCultureResFile = System.IO.Path.Combine(_applicationDirectory, ResourceRelativeFolder, string.Format("{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }

                    if (System.IO.File.Exists(_currentCultureResFile)) {
                        try {
                            // The text is read whole and parsed. Any error is ignored here,
                            // leaving _currentLangDocRoot null so every item falls back to the
                            // default file.
                            _currentLangDoc = System.Xml.Linq.XDocument.Parse(System.IO.File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        }
                        catch (System.Exception) { }
                    }
                }
                catch (System.Exception) {
                    // Any failure above ends here, including a null application directory, an
                    // absent default file or a missing Strings root.
                    _defaultLangDoc = null;
                }
            }

            /// <summary>
            /// Reads a string resource tagged with the given name.
            /// </summary>
            /// <param name="itemName">The name of the string resource</param>
            /// <returns>The read item name or an error message</returns>
            public static string ReadString(string itemName) {
                try {
                    // ReadItem either fills error, and that message becomes the result, or returns
                    // an element that may be null; a null element makes the attribute read throw,
                    // which the catch below handles.
                    System.Xml.Linq.XElement value = ReadItem(itemName, out string error, out string postfix);

                    if (error != null) {
                        return error;
                    }
                    else {
                        // The Text attribute is returned as is, or null if the element lacks it; a
                        // non-null postfix is appended after a single space.
                        return postfix == null ? (string)value.Attribute(ItemTextAttribute) : (string)value.Attribute(ItemTextAttribute) + " " + postfix;
                    }
                }
                catch (System.Exception) {
                    // Covers an item found in neither file, among other failures: for
                    // "CameraNotFound" the result is "Error while reading the item
                    // 'CameraNotFound'".
                    return string.Format(ReadItemError, itemName);
                }
            }

            /// <summary>
            /// Reads a set of string resources tagged with the given name.
            /// This is used when several string items are provided for a resource.
            /// </summary>
            /// <param name="itemName">The name of the string resource</param>
            /// <returns>An array with all the items read or an error array</returns>
            public static string[] ReadStrings(string itemName) {
                try {
                    System.Xml.Linq.XElement parentNode = ReadItem(itemName, out string error, out string postfix);

                    if (error != null) {
                        return new string[] { error };
                    }
                    else {
                        // Reads Text from each Value child in order; a postfix, if present, is
                        // then appended to every entry after a space.
                        string[] values = parentNode.Elements(ValueElementName).Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();

                        if (postfix != null) {
                            for (int i = 0; i < values.Length; i++) {
                                values[i] += " " + postfix;
                            }
                        }

                        return values;
                    }
                }
                catch (System.Exception) {
                    // On failure the result is an array holding the single error message, so a
                    // failure gives one element rather than none.
                    return new string[] { string.Format(ReadItemError, itemName) };
                }
            }

            private static System.Xml.Linq.XElement ReadItem(string itemName, out string error, out string postfix ) {
                // Runs on every read: if CurrentUICulture.Name differs from the name captured by
                // the last Initialize, both files are reloaded first.
                if (_currentCultureName != System.Globalization.CultureInfo.CurrentUICulture.Name) {
                    Initialize();
                }

                error = null;
                postfix = null;

                // A null default root means the default file never loaded; the error then names
                // _defaultCultureResFile in place of the text.
                if (_defaultLangDocRoot == null) {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }

                // Per-item choice: the culture file's element is used only if that document loaded
                // and contains the key. Otherwise the default file's element is returned, which
                // may itself be null.
                if (_currentLangDocRoot == null || _currentLangDocRoot.Element(itemName) == null) {
                    return _defaultLangDocRoot.Element(itemName);
                }
                else {
                    return _currentLangDocRoot.Element(itemName);
                }
            }
        }
    }
}
