namespace ALROLIO.Localization.LocalizationFiles.UI {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection.Emit;
    using System.Xml.Linq;
    
    public static class CalendarsViewStrings {
        
        public static string SaveButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("SaveButtonCaption");
            }
        }
        
        public static string DeleteVacationButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DeleteVacationButtonCaption");
            }
        }
        
        public static string AddVacationButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("AddVacationButtonCaption");
            }
        }
        
        public static string ShowExpiredPeriodsCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ShowExpiredPeriodsCaption");
            }
        }
        
        public static string StartDateAttributeCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("StartDateAttributeCaption");
            }
        }
        
        public static string EndDateAttributeCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("EndDateAttributeCaption");
            }
        }
        
        public static string VacationLengthDaysCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VacationLengthDaysCaption");
            }
        }
        
        public static string EndBeforeStartMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("EndBeforeStartMessage");
            }
        }
        
        public static string VacationPeriodIsExpieredMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VacationPeriodIsExpieredMessage");
            }
        }
        
        public static string MaximalCountOfPermanentVacationsIsReachedMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MaximalCountOfPermanentVacationsIsReachedMessage");
            }
        }
        
        public static string MaximalCountOfOneTimeVactionsIsReachedMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MaximalCountOfOneTimeVactionsIsReachedMessage");
            }
        }

        public static string CsvPrintMenuItemCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CsvPrintMenuItemCaption");
            }
        }
        public static string CsvPrintSuccessMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CsvPrintSuccessMessage");
            }
        }

        public static string CsvPrintDataFileName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CsvPrintDataFileName");
            }
        }

        private static class __ResourceManager
        {
            #region Private properties

            private static readonly string _applicationDirectory;
            private static XDocument _defaultLangDoc;
            private static XElement _defaultLangDocRoot;
            private static string _defaultCultureName;
            private static string _defaultCultureResFile;
            private static XDocument _currentLangDoc;
            private static XElement _currentLangDocRoot;
            private static string _currentCultureName;
            private static string _currentCultureResFile;

            #endregion

            #region Constants

            private const string ResourceFileName = "CalendarsViewStrings";
            private const string ResourceRelativeFolder = "LocalizationFiles\\UI";
            private const string RootElement = "Strings";
            private const string ItemTextAttribute = "Text";
            private const string ValueElementName = "Value";
            private const string DefaultCultureAttribute = "DefaultCulture";
            private const string ReadItemError = "Error while reading the item '{0}'";
            private const string ReadFileError = "Error while reading the file '{0}'";

            #endregion

            #region Static constructor

            static __ResourceManager()
            {
                _applicationDirectory = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(
                        assembly => !assembly.IsDynamic && !(assembly is AssemblyBuilder)
                                                        && assembly.GetType().FullName !=
                                                        "System.Reflection.Emit.InternalAssemblyBuilder"
                                                        && assembly.CodeBase.EndsWith(".exe"))
                    .Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath))
                    .FirstOrDefault();

                Initialize();
            }

            #endregion

            #region Private methods

        private static void Initialize()
                {
                    try
                    {
                        _defaultCultureResFile = Path.Combine(
                            _applicationDirectory
                            , ResourceRelativeFolder
                            , ResourceFileName + ".xml");
                        _defaultLangDoc = XDocument.Load(_defaultCultureResFile);
                        _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                        _defaultCultureName = (string) _defaultLangDocRoot.Attribute(DefaultCultureAttribute);

                        _currentCultureName = CultureInfo.CurrentUICulture.Name;
                        if (string.Compare(_currentCultureName, _defaultCultureName, true) == 0)
                        {
                            _currentCultureResFile = _defaultCultureResFile;
                        }
                        else
                        {
                            _currentCultureResFile = Path.Combine(
                                _applicationDirectory
                                , ResourceRelativeFolder
                                , String.Format("{0}.{1}.xml",
                                    ResourceFileName, _currentCultureName));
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
                            }
                        }
                    }
                    catch (Exception)
                    {
                        _defaultLangDoc = null;
                    }
                }

                private static XElement ReadItem(string itemName, out string error, out string postfix)
                {
                    if (_currentCultureName != CultureInfo.CurrentUICulture.Name)
                    {
                        Initialize();
                    }

                    error = null;
                    postfix = null;

                    if (_defaultLangDocRoot == null)
                    {
                        error = String.Format(ReadFileError, _defaultCultureResFile);
                        return null;
                    }

                    if (_currentLangDocRoot == null || _currentLangDocRoot.Element(itemName) == null)
                    {
                        return _defaultLangDocRoot.Element(itemName);
                    }

                    return _currentLangDocRoot.Element(itemName);
                }
                #endregion

                #region Public methods

                public static string ReadString(string itemName)
                {
                    try
                    {
                        string error, postfix;
                        var valueElement = ReadItem(itemName, out error, out postfix);
                        if (error != null)
                        {
                            return error;
                        }

                        var result = (string) valueElement.Attribute(ItemTextAttribute);

                        if (postfix != null)
                        {
                            result += " " + postfix;
                        }

                        return result;
                    }
                    catch (Exception)
                    {
                        return String.Format(ReadItemError, itemName);
                    }
                }
                public static string[] ReadStrings(string itemName)
                {
                    try
                    {
                        string error, postfix;
                        var rootElement = ReadItem(itemName, out error, out postfix);
                        if (error != null)
                        {
                            return new[] {error};
                        }

                        var result = rootElement.Elements(ValueElementName)
                            .Select((v) => (string) v.Attribute(ItemTextAttribute)).ToArray();

                        if (postfix != null)
                        {
                            for (var i = 0; i < result.Length; i++)
                            {
                                result[i] = result[i] + " " + postfix;
                            }
                        }

                        return result;
                    }
                    catch (Exception)
                    {
                        return new[] {String.Format(ReadItemError, itemName)};
                    }
                }
            #endregion
        }
    }
}
