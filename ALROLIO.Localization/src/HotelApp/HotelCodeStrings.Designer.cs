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
    public static class HotelCodeStrings
    {
        /// <summary>
        /// Rooms Grid Level Column Header
        /// </summary>
        public static string RoomsGridHeader_LevelNumber
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomsGridHeader_LevelNumber");
            }
        }


        /// <summary>
        /// Rooms Grid Lock Name Column Header
        /// </summary>
        public static string RoomsGridHeader_LockName
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomsGridHeader_LockName");
            }
        }


        /// <summary>
        /// Rooms Grid Lock Serial Number Header
        /// </summary>
        public static string RoomsGridHeader_LockSn
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomsGridHeader_LockSn");
            }
        }


        /// <summary>
        /// Rooms Grid Select Column Header
        /// </summary>
        public static string RoomsGridHeader_Select
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomsGridHeader_Select");
            }
        }


        /// <summary>
        /// Room Information Group Header
        /// </summary>
        public static string RoomInfo_GroupHeader
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomInfo_GroupHeader");
            }
        }


        /// <summary>
        /// Room Number
        /// </summary>
        public static string RoomInfo_RoomNumberCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomInfo_RoomNumberCaption");
            }
        }


        /// <summary>
        /// Arrival Date
        /// </summary>
        public static string RoomInfo_ArrivalDateCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomInfo_ArrivalDateCaption");
            }
        }


        /// <summary>
        /// Departure Date
        /// </summary>
        public static string RoomInfo_DepartureDateCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomInfo_DepartureDateCaption");
            }
        }


        /// <summary>
        /// State caption
        /// </summary>
        public static string RoomInfo_StateCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomInfo_StateCaption");
            }
        }


        /// <summary>
        /// Access Code Caption
        /// </summary>
        public static string RoomInfo_GuestAccessCodeCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomInfo_GuestAccessCodeCaption");
            }
        }


        /// <summary>
        /// Code Generation Group Header
        /// </summary>
        public static string CodeGen_GroupHeader
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeGen_GroupHeader");
            }
        }


        /// <summary>
        /// Arrival Date
        /// </summary>
        public static string CodeGen_ArrivalDateCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeGen_ArrivalDateCaption");
            }
        }


        /// <summary>
        /// Departure Date
        /// </summary>
        public static string CodeGen_DepartureDateCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeGen_DepartureDateCaption");
            }
        }


        /// <summary>
        /// Code Type Caption
        /// </summary>
        public static string CodeGen_CodeTypeCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeGen_CodeTypeCaption");
            }
        }


        /// <summary>
        /// Generate Button Caption
        /// </summary>
        public static string CodeGen_GenerateButtonCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeGen_GenerateButtonCaption");
            }
        }


        /// <summary>
        /// History Grid Title
        /// </summary>
        public static string HistoryGrid_Title
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("HistoryGrid_Title");
            }
        }


        /// <summary>
        /// Show History Button Caption
        /// </summary>
        public static string ShowHistoryButtonCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ShowHistoryButtonCaption");
            }
        }


        /// <summary>
        /// Hide History Button Caption
        /// </summary>
        public static string HideHistoryButtonCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("HideHistoryButtonCaption");
            }
        }


        /// <summary>
        /// Room state -> Free
        /// </summary>
        public static string RoomState_Free
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomState_Free");
            }
        }


        /// <summary>
        /// Room state -> Occupied
        /// </summary>
        public static string RoomState_Occupied
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomState_Occupied");
            }
        }


        /// <summary>
        /// Room state -> Invalid
        /// </summary>
        public static string RoomState_Invalid
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("RoomState_Invalid");
            }
        }


        /// <summary>
        /// Code Type -> Guest Access Code
        /// </summary>
        public static string CodeType_GuestAccess
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeType_GuestAccess");
            }
        }


        /// <summary>
        /// Code Type -> Lock Test
        /// </summary>
        public static string CodeType_Test
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeType_Test");
            }
        }


        /// <summary>
        /// Code Type -> Reset Code
        /// </summary>
        public static string CodeType_Reset
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeType_Reset");
            }
        }


        /// <summary>
        /// Code Type -> Reset All Rooms
        /// </summary>
        public static string CodeType_ResetAll
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeType_ResetAll");
            }
        }


        /// <summary>
        /// Confirmation -> "This room is occupied. Are you sure, that you would like to reset it's booking counter ?"
        /// </summary>
        public static string CodeGen_RoomOccupiedConfirmation
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeGen_RoomOccupiedConfirmation");
            }
        }


        /// <summary>
        /// Confirmation -> "Are you sure, that you would like to issue reset code for occupied rooms only ?"
        /// </summary>
        public static string CodeGen_ResetCodeConfirmation
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeGen_ResetCodeConfirmation");
            }
        }


        /// <summary>
        /// Confirmation -> "Are you sure, that you would like to issue test code for occupied rooms only ?"
        /// </summary>
        public static string CodeGen_TestCodeConfirmation
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("CodeGen_TestCodeConfirmation");
            }
        }


        /// <summary>
        /// Code Generation -> "Code Generation Result"
        /// </summary>
        public static string GenResultDlg_Title
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("GenResultDlg_Title");
            }
        }


        /// <summary>
        /// Code Generation -> "OK"
        /// </summary>
        public static string GenResultDlg_OkButtonCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("GenResultDlg_OkButtonCaption");
            }
        }


        /// <summary>
        /// Code Generation -> "Code was issued. Please, connect to the lock and enter the code."
        /// </summary>
        public static string GenResultDlg_Message
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("GenResultDlg_Message");
            }
        }


        /// <summary>
        /// Reset All Rooms Command -> "Reset All Rooms"
        /// </summary>
        public static string ResetAllRoomsButtonCaption
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ResetAllRoomsButtonCaption");
            }
        }


        /// <summary>
        /// Reset All Rooms Command -> "Are you sure that you would like to reset the hotel ?"
        /// </summary>
        public static string ResetAllRoomsConfirmation
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ResetAllRoomsConfirmation");
            }
        }


        /// <summary>
        /// Reset All Rooms Command -> "The hotel has been reset."
        /// </summary>
        public static string ResetAllRoomsSuccess
        {
            [DebuggerStepThrough]
            get
            {
                return __ResourceManager.ReadString("ResetAllRoomsSuccess");
            }
        }

        private static class __ResourceManager
        {
            private static readonly string _applicationDirectory =
                AppDomain.CurrentDomain.GetAssemblies().Where(
                    assembly => !assembly.IsDynamic 
                                && !(assembly is System.Reflection.Emit.AssemblyBuilder) 
                                && assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder"
	                            && assembly.CodeBase.EndsWith(".exe")).Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath)).FirstOrDefault();

            private static XDocument _defaultLangDoc;

            private static XElement _defaultLangDocRoot;

            private static string _defaultCultureName;

            private static string _defaultCultureResFile;

            private static XDocument _currentLangDoc;

            private static XElement _currentLangDocRoot;

            private static string _currentCultureName;

            private static string _currentCultureResFile;                     

            private const string ResourceFileName = "HotelCodeStrings";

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
