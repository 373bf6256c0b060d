namespace ALROLIO.Localization.LocalizationFiles.UI {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static class GuestCardSetupViewStrings {
        public static string SaveButtonCaption {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("SaveButtonCaption");
            }
        }
        
        public static string AddOffsetButtonCaption {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("AddOffsetButtonCaption");
            }
        }
        
        public static string RemoveOffsetButtonCaption {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("RemoveOffsetButtonCaption");
            }
        }
        
        public static string AccessTimeHeader {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("AccessTimeHeader");
            }
        }
        
        public static string StartAccessTimeCaption {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("StartAccessTimeCaption");
            }
        }
        
        public static string EndAccessTimeCaption {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("EndAccessTimeCaption");
            }
        }
        
        public static string OperatingModeHeader {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OperatingModeHeader");
            }
        }
        
        public static string OperatingModeCaption {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OperatingModeCaption");
            }
        }
        
        public static string OperatingModeObject {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OperatingModeObject");
            }
        }
        
        public static string OperatingModeHotel {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OperatingModeHotel");
            }
        }
        
        public static string OffsetTimersLabel {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OffsetTimersLabel");
            }
        }
        
        public static string OffsetTimersEntryStart {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OffsetTimersEntryStart");
            }
        }
        
        public static string OffsetTimersEntryEnd {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OffsetTimersEntryEnd");
            }
        }
        
        public static string OffsetTimerNameGridHeader {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OffsetTimerNameGridHeader");
            }
        }
        
        public static string OffsetTimerEntryGridHeader {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OffsetTimerEntryGridHeader");
            }
        }
        
        public static string OffsetTimerShiftGridHeader {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OffsetTimerShiftGridHeader");
            }
        }
        
        public static string OffsetTimerDefaultName {
            [global::System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OffsetTimerDefaultName");
            }
        }
        
        private static class __ResourceManager {
            
            private static readonly global::System.String _applicationDirectory = global::System.Linq.Enumerable.FirstOrDefault(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(global::System.AppDomain.CurrentDomain.GetAssemblies(), assembly => !assembly.IsDynamic && !(assembly is global::System.Reflection.Emit.AssemblyBuilder) && assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" && assembly.CodeBase.EndsWith(".exe")), assembly => global::System.IO.Path.GetDirectoryName(new global::System.Uri(assembly.EscapedCodeBase).LocalPath)));
            
            private static global::System.Xml.Linq.XDocument _defaultLangDoc = null;
            
            private static global::System.Xml.Linq.XElement _defaultLangDocRoot = null;
            
            private static global::System.String _defaultCultureName;
            
            private static global::System.String _defaultCultureResFile;
            
            private static global::System.Xml.Linq.XDocument _currentLangDoc = null;
            
            private static global::System.Xml.Linq.XElement _currentLangDocRoot = null;
            
            private static global::System.String _currentCultureName;
            
            private static global::System.String _currentCultureResFile;
            
            private const global::System.String ResourceFileName = "GuestCardSetupViewStrings";
            
            private const global::System.String ResourceRelativeFolder = @"LocalizationFiles\UI";
            
            private const global::System.String RootElement = "Strings";
            
            private const global::System.String ItemTextAttribute = "Text";
            
            private const global::System.String ValueElementName = "Value";
            
            private const global::System.String DefaultCultureAttribute = "DefaultCulture";
            
            // Strings in this class
            private const global::System.String ReadItemError = "Error while reading the item '{0}'";
            
            private const global::System.String ReadFileError = "Error while reading the file '{0}'";
            
            static __ResourceManager() {
                Initialize();
            }

            private static void Initialize() {
                try {
                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
                    _defaultCultureResFile = global::System.IO.Path.Combine(_applicationDirectory, 
                            ResourceRelativeFolder, 
                            ResourceFileName + ".xml");
                    _defaultLangDoc = global::System.Xml.Linq.XDocument.Load(_defaultCultureResFile);
                    
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    _defaultCultureName = (global::System.String)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);

                    _currentCultureName = global::System.Globalization.CultureInfo.CurrentUICulture.Name;
                    if (global::System.String.Compare(_currentCultureName, _defaultCultureName, true) == 0) {
                        _currentCultureResFile = _defaultCultureResFile;
                    } else { 
						_currentCultureResFile = global::System.IO.Path.Combine(_applicationDirectory, 
							    ResourceRelativeFolder, global::System.String.Format("{0}.{1}.xml", ResourceFileName,_currentCultureName));
					}

                    // Load current culture resource file if it exists
                    // and parse its content
                    if (global::System.IO.File.Exists(_currentCultureResFile)) {
                        try {
                            _currentLangDoc = global::System.Xml.Linq.XDocument.Parse(global::System.IO.File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        } catch(global::System.Exception)
                        { }
                    }
                } catch (global::System.Exception) {
                    // ignore all exceptions during initialisation of resource strings
                    _defaultLangDoc = null;
                }
            }
            
            public static global::System.String ReadString(global::System.String itemName) {
                try {
                    global::System.String error;
                    global::System.String postfix;
                    global::System.Xml.Linq.XElement item = ReadItem(itemName, out error, out postfix);
                    if (error != null)
                        return error;

                    global::System.String result = (global::System.String)item.Attribute(ItemTextAttribute);
                    if(postfix != null)
                        result += " " + postfix;
                    return result;
                } catch (global::System.Exception) {
                    return global::System.String.Format(ReadItemError, itemName);
                }
            }
            
            public static global::System.String[] ReadStrings(global::System.String itemName) {
                try {
                    global::System.String error;
                    global::System.String postfix;
                    global::System.Xml.Linq.XElement item = ReadItem(itemName, out error, out postfix);
                    if (error != null)
                        return new global::System.String[] { error };

                    global::System.String[] result = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Select(item.Elements(ValueElementName), value => (global::System.String)value.Attribute(ItemTextAttribute)));
                    if(postfix != null) {
                        for (int i = 0; i < result.Length; i++)
                            result[i] += " " + postfix;
                    }
                    return result;
                } catch (global::System.Exception) {
                    return new global::System.String[] { global::System.String.Format(ReadItemError, itemName) };
                }
            }
            
            private static global::System.Xml.Linq.XElement ReadItem(global::System.String itemName, out global::System.String error, out global::System.String postfix) {
                if (_currentCultureName != global::System.Globalization.CultureInfo.CurrentUICulture.Name)
                    Initialize();

                error = null;
                postfix = null;
                if (_defaultLangDocRoot == null) {
                    error = global::System.String.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }
                if (_currentLangDocRoot == null || _currentLangDocRoot.Element(itemName) == null)
                    return _defaultLangDocRoot.Element(itemName);
                return _currentLangDocRoot.Element(itemName);
            }
        }
    }
}
