namespace ALROLIO.Localization.LocalizationFiles.Shell {
    using System;
    using System.CodeDom.Compiler;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection.Emit;
    using System.Xml.Linq;
    
    
    public static class ShellStrings {
        
        public static string CaptionHomeTab {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CaptionHomeTab");
            }
        }
        
        public static string AdministrationGroup {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AdministrationGroup");
            }
        }
        
        public static string LocksManagementGroup {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("LocksManagementGroup");
            }
        }
        
        public static string NavUsersList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavUsersList");
            }
        }
        
        public static string NavGroupsList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavGroupsList");
            }
        }
        
        public static string NavLocksList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavLocksList");
            }
        }
        
        public static string RemoteUpdate {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RemoteUpdate");
            }
        }
        
        public static string NavDataTransmission {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavDataTransmission");
            }
        }
        
        public static string NavDataGuestCardsProgramming {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavDataGuestCardsProgramming");
            }
        }
        
        public static string NavHistory {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavHistory");
            }
        }
        
        public static string NavUserLocksList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavUserLocksList");
            }
        }
        
        public static string NavUserLocksListReadonly {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavUserLocksListReadonly");
            }
        }
        
        public static string NavUserToGroupsList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavUserToGroupsList");
            }
        }
        
        public static string TimerManagementGroup {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("TimerManagementGroup");
            }
        }
        
        public static string NavUserIntervalsList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavUserIntervalsList");
            }
        }
        
        public static string NavUserTimerSetsList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavUserTimerSetsList");
            }
        }
        
        public static string NavPermanentIntervalsList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavPermanentIntervalsList");
            }
        }
        
        public static string NavPermanentTimerSetsList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavPermanentTimerSetsList");
            }
        }
        
        public static string NavALROLIOControlIntervalsList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavALROLIOControlIntervalsList");
            }
        }
        
        public static string NavALROLIOControlTimerSetsList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavALROLIOControlTimerSetsList");
            }
        }
        
        public static string NavUserTimersList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavUserTimersList");
            }
        }
        
        public static string NavPermanentTimersList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavPermanentTimersList");
            }
        }
        
        public static string NavGuestCardSetup {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavGuestCardSetup");
            }
        }
        
        public static string NavHotelCodeSetup {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavHotelCodeSetup");
            }
        }

        public static string CalendarManagementGroup {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CalendarManagementGroup");
            }
        }
        
        public static string ClientManagementGroup {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ClientManagementGroup");
            }
        }
        
        public static string NavOpenClient {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavOpenClient");
            }
        }
        
        public static string NavGenerateClient {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavGenerateClient");
            }
        }    
        
        public static string CalendarManagement_OneTimeVacationList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CalendarManagement_OneTimeVacationList");
            }
        }
        
        public static string CalendarManagement_PermanentVacationList {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CalendarManagement_PermanentVacationList");
            }
        }
        
        public static string ConfigurationGroup {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ConfigurationGroup");
            }
        }
        
        public static string NavSettings {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("NavSettings");
            }
        }
        
        public static string CaptionInformationNotification {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CaptionInformationNotification");
            }
        }
        
        public static string CaptionErrorNotification {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CaptionErrorNotification");
            }
        }
        
        public static string CaptionExceptionNotification {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CaptionExceptionNotification");
            }
        }
        
        public static string CaptionConfirmationNotification {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CaptionConfirmationNotification");
            }
        }
        
        public static string CaptionSaveAction {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CaptionSaveAction");
            }
        }
        
        public static string RequestSaveFunctionalityChanges {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RequestSaveFunctionalityChanges");
            }
        }
        
        public static string ApplicationCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ApplicationCaption");
            }
        }

        public static string TxtVersion {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("TxtVersion");
            }
        }
        
        public static string LightVersionCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("LightVersionCaption");
            }
        }
        
        public static string SystemVersionCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SystemVersionCaption");
            }
        }
        
        public static string SystemPlusVersionCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SystemPlusVersionCaption");
            }
        }
        
        public static string ApplicationGreeting {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ApplicationGreeting");
            }
        }
        
        public static string ErrDatabaseFileNotCreated {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ErrDatabaseFileNotCreated");
            }
        }
        
        public static string ErrDatabaseReadError {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ErrDatabaseReadError");
            }
        }
        
        public static string ErrDatabaseVersionNotMatch {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ErrDatabaseVersionNotMatch");
            }
        }
        
        public static string ConfirmDatabaseVersionUpgrade {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ConfirmDatabaseVersionUpgrade");
            }
        }
        
        public static string ErrHelpFileNotExist {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ErrHelpFileNotExist");
            }
        }
        
        public static string ErrHelpFileRead {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ErrHelpFileRead");
            }
        }
        
        public static string DataSourceConfiguratorUnavailableError {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DataSourceConfiguratorUnavailableError");
            }
        }
        
        public static string UsbStateCaption {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UsbStateCaption");
            }
        }
        
        public static string UsbStateError {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UsbStateError");
            }
        }
        
        public static string WirelessAdapterVersionNotRecognizedPostfix {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("WirelessAdapterVersionNotRecognizedPostfix");
            }
        }
        
        public static string EnterDbPasswordDialogTitle {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("EnterDbPasswordDialogTitle");
            }
        }
        
        public static string EnterDbPasswordDialogText {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("EnterDbPasswordDialogText");
            }
        }
        
        public static string IncorrectPasswordError {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("IncorrectPasswordError");
            }
        }
        
        public static string DbVerificationText {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DbVerificationText");
            }
        }
        
        public static string DXMessageBox_Ok {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DXMessageBox_Ok");
            }
        }
        
        public static string DXMessageBox_Cancel {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DXMessageBox_Cancel");
            }
        }
        
        public static string DXMessageBox_Yes {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DXMessageBox_Yes");
            }
        }
        
        public static string DXMessageBox_No {
            [global::System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DXMessageBox_No");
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
            
            private const string ResourceFileName = "ShellStrings";
            
            private const string ResourceRelativeFolder = "LocalizationFiles\\Shell";
            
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
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, "ShellStrings.xml");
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
