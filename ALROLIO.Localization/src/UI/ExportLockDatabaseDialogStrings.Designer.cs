namespace ALROLIO.Localization.LocalizationFiles.UI
{
    using System;
    using System.Linq;
    using System.IO;
    using System.Reflection.Emit;
    using System.Windows.Markup;
    using System.Xml.Linq;
    
    public static class ExportLockDatabaseDialogStrings
    {
        public static string ExportLockDatabase_TitleCaption {
            get {
                return ResourceManager.ReadString("ExportLockDatabase_TitleCaption");
            }
        }

        public static string ExportToFolder_Caption {
            get {
                return ResourceManager.ReadString("ExportToFolder_Caption");
            }
        }

        public static string CancelButton_Caption {
            get {
                return ResourceManager.ReadString("CancelButton_Caption");
            }
        }

        public static string BrowseButton_Caption {
            get {
                return ResourceManager.ReadString("BrowseButton_Caption");
            }
        }

        public static string ExportButton_Caption {
            get {
                return ResourceManager.ReadString("ExportButton_Caption");
            }
        }

        public static string ZipFile_Caption {
            get {
                return ResourceManager.ReadString("ZipFile_Caption");
            }
        }

        public static string ProgramViaBluetooth_Caption {
            get {
                return ResourceManager.ReadString("ProgramViaBluetooth_Caption");
            }
        }

        public static string ChangeAdminCode_Caption {
            get {
                return ResourceManager.ReadString("ChangeAdminCode_Caption");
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

            private const string ResourceFileName = "ExportLockDatabaseDialogStrings";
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
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, "ExportLockDatabaseDialogStrings.xml");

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
