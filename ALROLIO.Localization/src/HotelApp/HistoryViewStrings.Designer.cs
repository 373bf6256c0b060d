namespace ALROLIO.Localization.LocalizationFiles.HotelApp
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using System.Globalization;
    using System.Diagnostics;

    /// <summary>
    ///   Represents the Localized String Resources
    /// </summary>
    public static class HistoryViewStrings
    {
        /// <summary>
        /// Export to CSV Button Caption
        /// </summary>
        public static string ExportToCsvCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ExportToCsvCaption");
            }
        }

        /// <summary>
        /// Log Date Column Name
        /// </summary>
        public static string LogDateColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("LogDateColumnCaption");
            }
        }

        /// <summary>
        /// Log Time Column Name
        /// </summary>
        public static string LogTimeColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("LogTimeColumnCaption");
            }
        }

        /// <summary>
        /// PC Name Column Name
        /// </summary>
        public static string ComputerNameColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ComputerNameColumnCaption");
            }
        }

        /// <summary>
        /// User Name Column Name
        /// </summary>
        public static string UserNameColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("UserNameColumnCaption");
            }
        }

        /// <summary>
        /// Software Type Column Name
        /// </summary>
        public static string SoftwareTypeColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("SoftwareTypeColumnCaption");
            }
        }

        /// <summary>
        /// Config Utility Release Version Name
        /// </summary>
        public static string ReleaseVersionColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ReleaseVersionColumnCaption");
            }
        }

        /// <summary>
        /// Room Number Column Name
        /// </summary>
        public static string RoomNumberColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomNumberColumnCaption");
            }
        }

        /// <summary>
        /// Arrival Date Column Name
        /// </summary>
        public static string ArrivalDateColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ArrivalDateColumnCaption");
            }
        }

        /// <summary>
        /// Departure Date Column Name
        /// </summary>
        public static string DepartureDateColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DepartureDateColumnCaption");
            }
        }

        /// <summary>
        /// Days Number Column Name
        /// </summary>
        public static string DaysNumberColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("DaysNumberColumnCaption");
            }
        }

        /// <summary>
        /// Code Type Column Name
        /// </summary>
        public static string CodeColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeColumnCaption");
            }
        }

        /// <summary>
        /// Operating Mode Column Name
        /// </summary>
        public static string OperatingModeColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("OperatingModeColumnCaption");
            }
        }

        /// <summary>
        /// Operating Option Column Name
        /// </summary>
        public static string OperatingOptionColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("OperatingOptionColumnCaption");
            }
        }

        /// <summary>
        /// Hotel Key Column Name
        /// </summary>
        public static string HotelKeyColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("HotelKeyColumnCaption");
            }
        }

        /// <summary>
        /// Lock Booking Counter Column Name
        /// </summary>
        public static string LockBookingCounterColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("LockBookingCounterColumnCaption");
            }
        }

        /// <summary>
        /// Lock Name Column Name
        /// </summary>
        public static string LockNameColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("LockNameColumnCaption");
            }
        }

        /// <summary>
        /// Lock Serial Number Column Name
        /// </summary>
        public static string LockSerialNumberColumnCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("LockSerialNumberColumnCaption");
            }
        }

        /// <summary>
        /// Load History Button Caption
        /// </summary>
        public static string LoadHistoryCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("LoadHistoryCaption");
            }
        }

        /// <summary>
        /// CSV Export file name
        /// </summary>
        public static string CsvExportDataFileName
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CsvExportDataFileName");
            }
        }

        /// <summary>
        /// CSV Export Success Message
        /// </summary>
        public static string CsvExportSuccessMessage
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CsvExportSuccessMessage");
            }
        }

        private static class __ResourceManager
        {
            private static readonly string _applicationDirectory =
                AppDomain.CurrentDomain.GetAssemblies().Where(
                    assembly => !assembly.IsDynamic 
                                && !(assembly is System.Reflection.Emit.AssemblyBuilder) 
                                && assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder"
                                && assembly.CodeBase.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)).Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath)).FirstOrDefault()
                ?? AppDomain.CurrentDomain.BaseDirectory;

            private static XDocument _defaultLangDoc;

            private static XElement _defaultLangDocRoot;

            private static string _defaultCultureName;

            private static string _defaultCultureResFile;

            private static XDocument _currentLangDoc;

            private static XElement _currentLangDocRoot;

            private static string _currentCultureName;

            private static string _currentCultureResFile;                     

            private const string ResourceFileName = "HistoryViewStrings";

            private const string ResourceRelativeFolder = "LocalizationFiles\\HotelApp";

            private const string RootElement = "Strings";

            private const string ItemTextAttribute = "Text";

            private const string ValueElementName = "Value";

            private const string DefaultCultureAttribute = "DefaultCulture";

            private const string ReadItemError = "Error while reading the item '{0}'";

            private const string ReadFileError = "Error while reading the file '{0}'";

            static __ResourceManager()
            {
                Initialize();
            }

            private static void Initialize()
            {
                try
                {
                    _currentLangDoc = null;

                    _currentLangDocRoot = null;

                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, ResourceFileName + ".xml");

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
                        _currentCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, string.Format("{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }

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

                    var value = (string)item.Attribute(ItemTextAttribute);

                    if (postfix != null)
                    {
                        value = value + " " + postfix;
                    }

                    return value;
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

                    var values = item.Elements(ValueElementName).Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();

                    if (postfix != null)
                    {
                        for (var i = 0; i < values.Length; i++)
                        {
                            values[i] = values[i] + " " + postfix;
                        }
                    }

                    return values;
                }
                catch (Exception)
                {
                    return new[] { string.Format(ReadItemError, itemName) };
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
