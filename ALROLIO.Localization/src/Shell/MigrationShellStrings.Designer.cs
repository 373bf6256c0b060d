namespace ALROLIO.Localization.LocalizationFiles.Shell {
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public static class MigrationShellStrings {
        public static string MainWindowTitle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("MainWindowTitle");
            }
        }

        public static string SourceGroupHeader
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("SourceGroupHeader");
            }
        }

        public static string DatabasePathCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DatabasePathCaption");
            }
        }

        public static string NewDatabasePathCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("NewDatabasePathCaption");
            }
        }

        public static string PasswordCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("PasswordCaption");
            }
        }

        public static string NewPasswordCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("NewPasswordCaption");
            }
        }

        public static string ConfirmPasswordCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ConfirmPasswordCaption");
            }
        }

        public static string UserNameCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("UserNameCaption");
            }
        }

        public static string TargetGroupHeader
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("TargetGroupHeader");
            }
        }

        public static string DatabaseNameCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DatabaseNameCaption");
            }
        }

        public static string ServerNameCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ServerNameCaption");
            }
        }

        public static string MigrationButtonCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("MigrationButtonCaption");
            }
        }

        public static string BrowseButtonCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("BrowseButtonCaption");
            }
        }

        public static string DatabaseFileCorruptedError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DatabaseFileCorruptedError");
            }
        }

        public static string DatabaseFileNotFoundError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DatabaseFileNotFoundError");
            }
        }

        public static string DatabaseIncorrectPasswordError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DatabaseIncorrectPasswordError");
            }
        }

        public static string DatabaseNameExistsError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DatabaseNameExistsError");
            }
        }

        public static string DatabaseFileExistsError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DatabaseFileExistsError");
            }
        }

        public static string DatabaseFormatInvalidError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DatabaseFormatInvalidError");
            }
        }

        public static string OpenDatabaseError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("OpenDatabaseError");
            }
        }

        public static string ServerUnavailableError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ServerUnavailableError");
            }
        }

        public static string LoginFailedError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("LoginFailedError");
            }
        }

        public static string MigrationError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("MigrationError");
            }
        }

        public static string MigrationSuccessfullMessage
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("MigrationSuccessfullMessage");
            }
        }

        public static string SwitchToDbCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("SwitchToDbCaption");
            }
        }

        public static string ConnectionCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ConnectionCaption");
            }
        }

        public static string ConnectionGroupHeader
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ConnectionGroupHeader");
            }
        }

        public static string DataSourceCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DataSourceCaption");
            }
        }

        public static string ChangeButtonCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ChangeButtonCaption");
            }
        }

        public static string ChangeConnectionDialogTitle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ChangeConnectionDialogTitle");
            }
        }

        public static string SaveButtonCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("SaveButtonCaption");
            }
        }

        public static string CancelButtonCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CancelButtonCaption");
            }
        }

        public static string WindowsAuthCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("WindowsAuthCaption");
            }
        }

        public static string SqlServerAuthCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("SqlServerAuthCaption");
            }
        }

        public static string SourceConnectionEmptyError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("SourceConnectionEmptyError");
            }
        }

        public static string TargetConnectionEmptyError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("TargetConnectionEmptyError");
            }
        }

        public static string IncorrectSourceConnectionTypeError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("IncorrectSourceConnectionTypeError");
            }
        }

        public static string CheckConnectionError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CheckConnectionError");
            }
        }

        public static string PasswordConfirmationError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("PasswordConfirmationError");
            }
        }

        public static string DataSourceExistingSqlServerCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DataSourceExistingSqlServerCaption");
            }
        }

        public static string DataSourceNewSqlServerCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DataSourceNewSqlServerCaption");
            }
        }

        public static string DataSourceExistingLocalDbCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DataSourceExistingLocalDbCaption");
            }
        }

        public static string DataSourceNewLocalDbCaption
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DataSourceNewLocalDbCaption");
            }
        }

        public static string EnteredPathIsIncorrectError
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("EnteredPathIsIncorrectError");
            }
        }

        static class __ResourceManager {
            static readonly string _applicationDirectory = AppDomain.CurrentDomain.GetAssemblies()
                 .Where(assembly => (!assembly.IsDynamic) && !(assembly is System.Reflection.Emit.AssemblyBuilder) &&
                    assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" &&
                     assembly.CodeBase.EndsWith(".exe"))
                 .Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath))
                 .FirstOrDefault();

            static XDocument _defaultLangDoc;
            static XElement _defaultLangDocRoot;
            static string _defaultCultureName;
            static string _defaultCultureResFile;

            static XDocument _currentLangDoc;
            static XElement _currentLangDocRoot;
            static string _currentCultureName;
            static string _currentCultureResFile;

            const string ResourceFileName = "MigrationShellStrings";
            const string ResourceRelativeFolder = "LocalizationFiles\\Shell";
            const string RootElement = "Strings";
            const string ItemTextAttribute = "Text";
            const string ValueElementName = "Value";
            const string DefaultCultureAttribute = "DefaultCulture";

            const string ReadItemError = "Error while reading the item '{0}'";
            const string ReadFileError = "Error while reading the file '{0}'";

            static __ResourceManager() {              
                Initialize();
            }

            static void Initialize() {
                try {
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, ResourceFileName + ".xml");
                    _defaultLangDoc = XDocument.Load(_defaultCultureResFile);
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);

                    _currentCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;
                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
                    if (string.Compare(_currentCultureName, _defaultCultureName, true) == 0) {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else {
                        _currentCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, string.Format("{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }
                    if (File.Exists(_currentCultureResFile)) {
                        // Try to read a culture-specific resource file. if it's broken, ignore it.
                        try {
                            _currentLangDoc = XDocument.Parse(File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        }
                        catch (Exception) {
                        }
                    }
                }
                catch (Exception) {
                    // Set the resource manager to a fallback state.
                    _defaultLangDoc = null;
                }
            }

            public static string ReadString(string itemName) {
                try {
                    string error;
                    string postfix;
                    XElement result = ReadItem(itemName, out error, out postfix);

                    if (error != null)
                        return error;

                    string returnStr = (string)result.Attribute(ItemTextAttribute);
                    if (postfix != null)
                        returnStr = returnStr + " " + postfix;

                    return returnStr;
                }
                catch (Exception) {
                    return string.Format(ReadItemError, itemName);
                }
            }

            public static string[] ReadStrings(string itemName) {
                try {
                    string error;
                    string postfix;
                    XElement resultElement = ReadItem(itemName, out error, out postfix);

                    if (error != null)
                        return new string[] { error };

                    string[] returnStrings = resultElement.Elements(ValueElementName)
                        .Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();

                    if (postfix != null) {
                        for (int i = 0; i < returnStrings.Length; i++)
                            returnStrings[i] = returnStrings[i] + " " + postfix;
                    }

                    return returnStrings;
                }
                catch (Exception) {
                    return new string[] { string.Format(ReadItemError, itemName) };
                }
            }

            static XElement ReadItem(string itemName, out string error, out string postfix) {
                if (_currentCultureName != System.Globalization.CultureInfo.CurrentUICulture.Name) {
                    Initialize();
                }
                error = null;
                postfix = null;
                if (_defaultLangDocRoot == null) {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }

                if ((_currentLangDocRoot == null) || (_currentLangDocRoot.Element(itemName) == null)) {
                    return _defaultLangDocRoot.Element(itemName);
                } else
                    return _currentLangDocRoot.Element(itemName);
            }
        }
    }
}
