namespace ALROLIO.Localization.LocalizationFiles.UI {
    using System;
    using System.CodeDom.Compiler;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection.Emit;
    using System.Xml.Linq;
    
    
    public static class HotelSetupViewStrings {
        
        public static string RoomsGridHeader_Level {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RoomsGridHeader_Level");
            }
        }
        
        public static string RoomsGridHeader_RoomNumber {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RoomsGridHeader_RoomNumber");
            }
        }
        
        public static string RoomsGridHeader_LockName {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RoomsGridHeader_LockName");
            }
        }
        
        public static string RoomsGridHeader_LockSn {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RoomsGridHeader_LockSn");
            }
        }
        
        public static string RoomsGridHeader_Key {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RoomsGridHeader_Key");
            }
        }
        
        public static string GenerateRoomsButtonCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("GenerateRoomsButtonCaption");
            }
        }
        
        public static string ExportButtonCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ExportButtonCaption");
            }
        }
        
        public static string CreateKeysMenuItem {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CreateKeysMenuItem");
            }
        }
        
        public static string CreateKeysInMarkedAreaMenuItem {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CreateKeysInMarkedAreaMenuItem");
            }
        }
        
        public static string ShowRoomsGeneratorButtonCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ShowRoomsGeneratorButtonCaption");
            }
        }
        
        public static string HideRoomsGeneratorButtonCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("HideRoomsGeneratorButtonCaption");
            }
        }
        
        public static string RoomsGeneratorGridHeader_Level {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RoomsGeneratorGridHeader_Level");
            }
        }
        
        public static string RoomsGeneratorGridHeader_RoomsCount {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RoomsGeneratorGridHeader_RoomsCount");
            }
        }
        
        public static string RoomsGeneratorHint {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RoomsGeneratorHint");
            }
        }
        
        public static string RoomsGeneratorMinLevelCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RoomsGeneratorMinLevelCaption");
            }
        }
        
        public static string RoomsGeneratorMaxLevelCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RoomsGeneratorMaxLevelCaption");
            }
        }
        
        public static string ApplyLevelsRangeButtonCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ApplyLevelsRangeButtonCaption");
            }
        }
        
        public static string GenerateRoomsConfirmation {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("GenerateRoomsConfirmation");
            }
        }
        
        public static string ExportFailed {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ExportFailed");
            }
        }
        
        public static string ExportHotelSetupSuccessMessage {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ExportHotelSetupSuccessMessage");
            }
        }
        
        public static string DefaultHotelSetupExportFilename {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DefaultHotelSetupExportFilename");
            }
        }
        
        public static string ExportHotelSetup_TitleCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ExportHotelSetup_TitleCaption");
            }
        }
        
        public static string ExportHotelSetup_Confirmation {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ExportHotelSetup_Confirmation");
            }
        }
        
        public static string CancelButton_Caption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CancelButton_Caption");
            }
        }
        
        public static string OkButton_Caption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("OkButton_Caption");
            }
        }
        
        public static string ValidationError_LockSelection {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ValidationError_LockSelection");
            }
        }
        
        public static string HotelSetupExportFilter {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("HotelSetupExportFilter");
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
            
            private const string ResourceFileName = "HotelSetupViewStrings";
            
            private const string ResourceRelativeFolder = "LocalizationFiles\\UI";
            
            private const string RootElement = "Strings";
            
            private const string ItemTextAttribute = "Text";
            
            private const string ValueElementName = "Value";
            
            private const string DefaultCultureAttribute = "DefaultCulture";
            
            private const string ReadItemError = "Error while reading the item \'{0}\'";
            
            private const string ReadFileError = "Error while reading the file \'{0}\'";

            static __ResourceManager() {
                _applicationDirectory = AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic && !(assembly is AssemblyBuilder) && assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" && assembly.CodeBase.EndsWith(".exe")).Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath)).FirstOrDefault();
                Initialize();
            }

            private static void Initialize() {
                _currentLangDoc = null;
                _currentLangDocRoot = null;
                try {
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, "HotelSetupViewStrings.xml");
                    _defaultLangDoc = XDocument.Load(_defaultCultureResFile);
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);
                    _currentCultureName = CultureInfo.CurrentUICulture.Name;
                    if ((string.Compare(_currentCultureName, _defaultCultureName, true) == 0)) {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else {
                        _currentCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, string.Format("{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }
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
                    string error;
                    string postfix;
                    XElement xItem = ReadItem(itemName, out error, out postfix);
                    if ((error != null)) {
                        return error;
                    }
                    string str = (string)xItem.Attribute(ItemTextAttribute);
                    if ((postfix != null)) {
                        str = (str + (" " + postfix));
                    }
                    return str;
                }
                catch (Exception) {
                    return string.Format(ReadItemError, itemName);
                }
            }

            public static string[] ReadStrings(string itemName) {
                try {
                    string error;
                    string postfix;
                    XElement xItem = ReadItem(itemName, out error, out postfix);
                    if ((error != null)) {
                        return new string[1] {
                        error};
                    }
                    string[] values = xItem.Elements(ValueElementName).Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();
                    if ((postfix != null)) {
                        for (int i = 0; (i < values.Length); i++) {
                            values[i] = (values[i] + (" " + postfix));
                        }
                    }
                    return values;
                }
                catch (Exception) {
                    return new string[1] {
                    string.Format(ReadItemError, itemName)};
                }
            }

            private static XElement ReadItem(string itemName, out string error, out string postfix) {
                if ((_currentCultureName != CultureInfo.CurrentUICulture.Name)) {
                    Initialize();
                }
                error = null;
                postfix = null;
                if ((_defaultLangDocRoot == null)) {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }
                if (((_currentLangDocRoot == null) || (_currentLangDocRoot.Element(itemName) == null))) {
                    return _defaultLangDocRoot.Element(itemName);
                }
                return _currentLangDocRoot.Element(itemName);
            }
        }
    }
}
