namespace ALROLIO.Localization.LocalizationFiles.UI
{
    using System;
    using System.Linq;
    using System.IO;
    using System.Reflection.Emit;
    using System.Windows.Markup;
    using System.Xml.Linq;
    
    public static class ClientsViewStrings
    {
        public static string ClientIsNotOpenedError {
            get {
                return ResourceManager.ReadString("ClientIsNotOpenedError");
            }
        }

        public static string ErrClientReadError {
            get {
                return ResourceManager.ReadString("ErrClientReadError");
            }
        }

        public static string ErrClientDbChangedError {
            get {
                return ResourceManager.ReadString("ErrClientDbChangedError");
            }
        }

        public static string ErrClientVersionGreater {
            get {
                return ResourceManager.ReadString("ErrClientVersionGreater");
            }
        }

        public static string ErrClientVersionLess {
            get {
                return ResourceManager.ReadString("ErrClientVersionLess");
            }
        }

        public static string ClientVersionUpgradeConfirmation {
            get {
                return ResourceManager.ReadString("ClientVersionUpgradeConfirmation");
            }
        }

        public static string ConfirmClientVersionUpgrade {
            get {
                return ResourceManager.ReadString("ConfirmClientVersionUpgrade");
            }
        }

        public static string ClientOpenSuccess {
            get {
                return ResourceManager.ReadString("ClientOpenSuccess");
            }
        }

        public static string ClientGenerateSuccess {
            get {
                return ResourceManager.ReadString("ClientGenerateSuccess");
            }
        }

        public static string ClientOpenError {
            get {
                return ResourceManager.ReadString("ClientOpenError");
            }
        }

        public static string ClientGenerateError {
            get {
                return ResourceManager.ReadString("ClientGenerateError");
            }
        }

        public static string ConnectionCaption {
            get {
                return ResourceManager.ReadString("ConnectionCaption");
            }
        }

        public static string ChangeButtonCaption {
            get {
                return ResourceManager.ReadString("ChangeButtonCaption");
            }
        }

        public static string BrowseButtonCaption {
            get {
                return ResourceManager.ReadString("BrowseButtonCaption");
            }
        }

        public static string MakeBackupCaption {
            get {
                return ResourceManager.ReadString("MakeBackupCaption");
            }
        }

        public static string BackupFolderCaption {
            get {
                return ResourceManager.ReadString("BackupFolderCaption");
            }
        }

        public static string ClientTypeCaption_Local {
            get {
                return ResourceManager.ReadString("ClientTypeCaption_Local");
            }
        }

        public static string ClientTypeCaption_SqlServer {
            get {
                return ResourceManager.ReadString("ClientTypeCaption_SqlServer");
            }
        }

        public static string OpenClientButtonCaption {
            get {
                return ResourceManager.ReadString("OpenClientButtonCaption");
            }
        }

        public static string GenerateClientButtonCaption {
            get {
                return ResourceManager.ReadString("GenerateClientButtonCaption");
            }
        }

        public static string OpenClientText {
            get {
                return ResourceManager.ReadString("OpenClientText");
            }
        }

        public static string GenerateClientText {
            get {
                return ResourceManager.ReadString("GenerateClientText");
            }
        }

        public static string GeneratedGroupNameBase {
            get {
                return ResourceManager.ReadString("GeneratedGroupNameBase");
            }
        }

        public static string GenerateParametersHeader {
            get {
                return ResourceManager.ReadString("GenerateParametersHeader");
            }
        }

        public static string GenerateParametersGroupsNumberCaption {
            get {
                return ResourceManager.ReadString("GenerateParametersGroupsNumberCaption");
            }
        }

        public static string GenerateParametersChannelCaption {
            get {
                return ResourceManager.ReadString("GenerateParametersChannelCaption");
            }
        }

        public static string GenerateOpenClientCaption {
            get {
                return ResourceManager.ReadString("GenerateOpenClientCaption");
            }
        }

        public static string CurrentClientCaption {
            get {
                return ResourceManager.ReadString("CurrentClientCaption");
            }
        }

        public static string UndefinedClientCaption {
            get {
                return ResourceManager.ReadString("UndefinedClientCaption");
            }
        }
        
        public static string SqlClientLocationPattern {
            get {
                return ResourceManager.ReadString("SqlClientLocationPattern");
            }
        }

        public static string BackupDirCannotChangeMessage {
            get {
                return ResourceManager.ReadString("BackupDirCannotChangeMessage");
            }
        }

        public static string ClientDirCannotChangeMessage {
            get {
                return ResourceManager.ReadString("ClientDirCannotChangeMessage");
            }
        }

        public static string CannotOpenClietnWithSafeUnitsErrorMessage {
            get {
                return ResourceManager.ReadString("CannotOpenClietnWithSafeUnitsErrorMessage");
            }
        }

        public static string ClientAdjustmentConfirmation {
            get {
                return ResourceManager.ReadString("ClientAdjustmentConfirmation");
            }
        }

        private static class ResourceManager
        {
            private static readonly string _applicationDirectory;
            private static XDocument _defaultLangDoc;
            private static XElement _defaultLangDocRoot;
            private static string _defaultCultureName;
            private static string _defaultCultureResFile;
            private static XDocument _currentLangDoc;
            private static XElement _currentLangDocRoot;
            private static string _currentCultureName;
            private static string _currentCultureResFile;

            private const string ResourceFileName = "ClientsViewStrings";
            private const string ResourceRelativeFolder = @"LocalizationFiles\UI";

            private const string RootElement = "Strings";
            private const string ItemTextAttribute = "Text";
            private const string ValueElementName = "Value";
            private const string DefaultCultureAttribute = "DefaultCulture";

            private const string ReadItemError = "Error while reading the item '{0}'";
            private const string ReadFileError = "Error while reading the file '{0}'";

            static ResourceManager()
            {
                _applicationDirectory = AppDomain.CurrentDomain.GetAssemblies()
                                                               .Where(assembly =>
                                                                !assembly.IsDynamic &&
                                                                !(assembly is AssemblyBuilder) &&
                                                                assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" &&
                                                                assembly.CodeBase.EndsWith(".exe"))
                                                               .Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath)).FirstOrDefault();
                Initialize();
            }

            private static void Initialize()
            {
                try
                {
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, "ClientsViewStrings.xml");

                    _defaultLangDoc = XDocument.Load(_defaultCultureResFile);
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);

                    _currentCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;

                    if (string.Compare(_currentCultureName, _defaultCultureName, true) == 0)
                    {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else
                    {
                        _currentCultureResFile = Path.Combine(_applicationDirectory,
                                                              ResourceRelativeFolder,
                                                              string.Format("{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }

                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
                    
                    if (File.Exists(_currentCultureResFile))
                    {
                        try
                        {
                            _currentLangDoc = XDocument.Parse(File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        }
                        catch (Exception)
                        {
                            // we cannot read or parse current language resources
                        }
                    }
                }
                catch (Exception)
                {
                    _defaultLangDoc = null;
                }
            }

            public static string ReadString(string itemName)
            {
                try
                {
                    string error;
                    string postfix;
                    var item = ReadItem(itemName, out error, out postfix);

                    if (error != null)
                    {
                        return error;
                    }

                    var result = (string)item.Attribute(ItemTextAttribute);

                    if (postfix != null)
                    {
                        result += " " + postfix;
                    }

                    return result;
                }
                catch (Exception)
                {
                    return string.Format(ReadItemError, itemName);
                }
            }

            public static string[] ReadStrings(string itemName)
            {
                try
                {
                    string error;
                    string postfix;
                    var item = ReadItem(itemName, out error, out postfix);

                    if (error != null)
                    {
                        return new[] { error };
                    }

                    var result = item.Elements(ValueElementName).Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();

                    if (postfix != null)
                    {
                        for (int i = 0; i < result.Length; i++)
                        {
                            result[i] += " " + postfix;
                        }
                    }

                    return result;
                }
                catch (Exception)
                {
                    return new[] { string.Format(ReadItemError, itemName) };
                }
            }

            private static XElement ReadItem(string itemName, out string error, out string postfix)
            {
                if (_currentCultureName != System.Globalization.CultureInfo.CurrentUICulture.Name)
                {
                    Initialize();
                }

                error = null;
                postfix = null;

                if (_defaultLangDocRoot == null)
                {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }

                if (_currentLangDocRoot == null || _currentLangDocRoot.Element(itemName) == null)
                {
                    return _defaultLangDocRoot.Element(itemName);
                }

                return _currentLangDocRoot.Element(itemName);
            }
        }
    }
}
