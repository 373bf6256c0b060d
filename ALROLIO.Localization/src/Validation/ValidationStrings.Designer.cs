namespace ALROLIO.Localization.LocalizationFiles.Validation {
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection.Emit;
    using System.Xml.Linq;
    
    public static class ValidationStrings {
        
        public static string StringMaxLengthError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("StringMaxLengthError");
            }
        }
        
        public static string StringMinLengthError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("StringMinLengthError");
            }
        }
        
        public static string StringEmptyError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("StringEmptyError");
            }
        }
        
        public static string UserCodeError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UserCodeError");
            }
        }
        
        public static string UserCodeExistenceError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UserCodeExistenceError");
            }
        }
        
        public static string UserNickNameExistenceError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UserNickNameExistenceError");
            }
        }
        
        public static string UserLastNameExistenceError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UserLastNameExistenceError");
            }
        }
        
        public static string NonVirtualUserFirstNameError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("NonVirtualUserFirstNameError");
            }
        }
        
        public static string GroupNameExistenceError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("GroupNameExistenceError");
            }
        }
        
        public static string TimerNameExistenceError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("TimerNameExistenceError");
            }
        }
        
        public static string OffsetTimerNameExistenceError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("OffsetTimerNameExistenceError");
            }
        }
        
        public static string ValueLengthError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ValueLengthError");
            }
        }
        
        public static string ValueIncorrectError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ValueIncorrectError");
            }
        }
        
        public static string AdminCodeConfirmationError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("AdminCodeConfirmationError");
            }
        }
        
        public static string BlankNameForLockError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("BlankNameForLockError");
            }
        }
        
        public static string EmptyNetworkAdapterForLockError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("EmptyNetworkAdapterForLockError");
            }
        }
        
        public static string SafeLockDelayTimeOutOfRangeError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("SafeLockDelayTimeOutOfRangeError");
            }
        }
        
        public static string ImageResolutionError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ImageResolutionError");
            }
        }
        
        public static string ImageSizeError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ImageSizeError");
            }
        }
        
        public static string LockNameIsNotUniqueError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("LockNameIsNotUniqueError");
            }
        }
        
        public static string AccessRightNameError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("AccessRightNameError");
            }
        }
        
        public static string InvalidUnitInteractionParameters_HistoryFolderIsNotSpecifiedError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("InvalidUnitInteractionParameters_HistoryFolderIsNotSpecifiedError");
            }
        }
        
        public static string InvalidUnitInteractionParameters_HistoryStartDateIsGreatherThanCurrenrError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("InvalidUnitInteractionParameters_HistoryStartDateIsGreatherThanCurrenrError");
            }
        }
        
        public static string InvalidUnitInteractionParameters_Message {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("InvalidUnitInteractionParameters_Message");
            }
        }
        
        public static string UnitInteraction_UnitNotFoundMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitInteraction_UnitNotFoundMessage");
            }
        }
        
        public static string UnitParametersUnitAssignedToAnotherLockMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitParametersUnitAssignedToAnotherLockMessage");
            }
        }
        
        public static string UnitParametersUnitAlreadyExistsMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitParametersUnitAlreadyExistsMessage");
            }
        }
        
        public static string UnitIntercation_WrongAdminCodeMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitIntercation_WrongAdminCodeMessage");
            }
        }
        
        public static string UnitSerialNumberIsEmptyMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitSerialNumberIsEmptyMessage");
            }
        }
        
        public static string UnitSerialNumberIsInvalid {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitSerialNumberIsInvalid");
            }
        }
        
        public static string EnteredValueIsNotADigit {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("EnteredValueIsNotADigit");
            }
        }
        
        public static string ValueIsOutOfRangeError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ValueIsOutOfRangeError");
            }
        }
        
        public static string InconsistentTypeOfUnitForALROLIOControlTimer {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("InconsistentTypeOfUnitForALROLIOControlTimer");
            }
        }
        
        public static string VisitorsGroupStartDateIsGreaterThanEndDate {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VisitorsGroupStartDateIsGreaterThanEndDate");
            }
        }
        
        public static string VisitorsGroupEndDateIsLessThanStartDate {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("VisitorsGroupEndDateIsLessThanStartDate");
            }
        }
        
        public static string UserRelationDataEmpty {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UserRelationDataEmpty");
            }
        }
        
        public static string UserRelationF2WithoutF1 {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UserRelationF2WithoutF1");
            }
        }
        
        public static string UserRelationViaGroupRemove {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UserRelationViaGroupRemove");
            }
        }
        
        public static string UnitTypeUnspecified {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnitTypeUnspecified");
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

            private const string ResourceFileName = "ValidationStrings";
            private const string ResourceRelativeFolder = "LocalizationFiles\\Validation";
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
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);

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

                    var result = (string)valueElement.Attribute(ItemTextAttribute);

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
                        .Select((v) => (string)v.Attribute(ItemTextAttribute)).ToArray();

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
