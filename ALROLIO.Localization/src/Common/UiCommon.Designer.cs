using System;
using System.IO;
using System.Linq;

namespace ALROLIO.Localization.LocalizationFiles.Common {
    public static class UiCommon {
        public static string UnhandledExceptionMessage => __ResourceManager.ReadString("UnhandledExceptionMessage");
        public static string QueryPasswordDialog_Title => __ResourceManager.ReadString("QueryPasswordDialog_Title");
        public static string QueryPasswordDialog_OkButtonCaption => __ResourceManager.ReadString("QueryPasswordDialog_OkButtonCaption");
        public static string QueryPasswordDialog_CancelButtonCaption => __ResourceManager.ReadString("QueryPasswordDialog_CancelButtonCaption");
        public static string QueryPasswordDialog_DefaultDialogText => __ResourceManager.ReadString("QueryPasswordDialog_DefaultDialogText");
        public static string WaitDialog_Title => __ResourceManager.ReadString("WaitDialog_Title");
        public static string WaitDialog_CancelButtonCaption => __ResourceManager.ReadString("WaitDialog_CancelButtonCaption");
        public static string PasswordIncorrectMessage => __ResourceManager.ReadString("PasswordIncorrectMessage");
        public static string CsvExportFilter => __ResourceManager.ReadString("CsvExportFilter");
        public static string CsvImportFilter => __ResourceManager.ReadString("CsvImportFilter");
        public static string XmlExportFilter => __ResourceManager.ReadString("XmlExportFilter");
        public static string LocalDbSqlCeFileFilter => __ResourceManager.ReadString("LocalDbSqlCeFileFilter");
        public static string LocalDbSqliteFileFilter => __ResourceManager.ReadString("LocalDbSqliteFileFilter");
        public static string MigrationRequiredConfirmation => __ResourceManager.ReadString("MigrationRequiredConfirmation");
        public static string UserNamesModificationConfirmation => __ResourceManager.ReadString("UserNamesModificationConfirmation");
        public static string DataPager_PageCaption => __ResourceManager.ReadString("DataPager_PageCaption");
        private static class __ResourceManager {
            const string ResourceFileName = "UiCommon";
            const string ResourceRelativeFolder = @"LocalizationFiles\Common";
            const string RootElement = "Strings";
            const string ItemTextAttribute = "Text";
            const string ValueElementName = "Value";
            const string DefaultCultureAttribute = "DefaultCulture";
            const string ReadItemError = "Error while reading the item '{0}'";
            const string ReadFileError = "Error while reading the file '{0}'";
            readonly static string _applicationDirectory = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => 
                    assembly.IsDynamic == false && 
                    assembly is System.Reflection.Emit.AssemblyBuilder == false && 
                    assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder" && 
                    assembly.CodeBase.EndsWith(".exe"))
                .Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath))
                .FirstOrDefault();
            static System.Xml.Linq.XDocument _defaultLangDoc;
            static System.Xml.Linq.XElement _defaultLangDocRoot;
            static string _defaultCultureName;
            static string _defaultCultureResFile;
            static System.Xml.Linq.XDocument _currentLangDoc;
            static System.Xml.Linq.XElement _currentLangDocRoot;
            static string _currentCultureName;
            static string _currentCultureResFile;
            static __ResourceManager() {
                Initialize();
            }
            static void Initialize() {
                try {
                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, $"{ResourceFileName}.xml");
                    _defaultLangDoc = System.Xml.Linq.XDocument.Load(_defaultCultureResFile);
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);
                    _currentCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;
                    if (string.Compare(_currentCultureName, _defaultCultureName, true) == 0) 
                        _currentCultureResFile = _defaultCultureResFile;
                    else
                        _currentCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, $"{ResourceFileName}.{_currentCultureName}.xml");
                    if (File.Exists(_currentCultureResFile)) {
                        try {
                            _currentLangDoc = System.Xml.Linq.XDocument.Parse(File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        } catch (Exception) { }
                    }
                    
                } catch (Exception) {
                    _defaultLangDoc = null;
                }
            }
            public static string ReadString(string itemName) {
                try {
                    System.Xml.Linq.XElement item = ReadItem(itemName, out string error, out string postfix);
                    if (error != null) return error;
                    string result = (string)item.Attribute(ItemTextAttribute);
                    if (postfix != null)
                        result += " " + postfix;
                    return result;
                } catch (Exception) {
                    return string.Format(ReadItemError, itemName);
                }
            }
            public static string[] ReadStrings(string itemName) {
                try {
                    System.Xml.Linq.XElement item = ReadItem(itemName, out string error, out string postfix);
                    if (error != null) return new string[] { error };
                    string[] result = item.Elements(ValueElementName).Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();
                    if (postfix != null)
                        for (int i = 0; i < result.Length; i++)
                            result[i] += " " + postfix;
                    return result;
                } catch (Exception) {
                    return new string[] { string.Format(ReadItemError, itemName) };
                }
            }
            static System.Xml.Linq.XElement ReadItem(string itemName, out string error, out string postfix) {
                if (_currentCultureName != System.Globalization.CultureInfo.CurrentUICulture.Name)
                    Initialize();
                error = null;
                postfix = null;
                if (_defaultLangDocRoot == null) {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }
                if (_currentLangDocRoot == null || _currentLangDocRoot.Element(itemName) == null) 
                    return _defaultLangDocRoot.Element(itemName);
                return _currentLangDocRoot.Element(itemName);
            }
        }
    }
}
