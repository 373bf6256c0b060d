namespace ALROLIO.Localization.LocalizationFiles.UI {
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection.Emit;
    using System.Xml.Linq;
    
    
    /// <summary>
    ///   Provides the localized UI strings for TimerSetsView.
    /// </summary>
    public static class TimerSetsViewStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Add Timer&apos; button caption.
        /// </summary>
        public static string AddButtonCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("AddButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Rename Timer&apos; button caption.
        /// </summary>
        public static string EditButtonCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("EditButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Delete Timer&apos; button caption.
        /// </summary>
        public static string RemoveButtonCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("RemoveButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Save Timer&apos; button caption.
        /// </summary>
        public static string SaveButtonCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("SaveButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The pane header displays when the user has selected a name for timer and the names of its periods are being documented.
        /// </summary>
        public static string PeriodsColumnHeader {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("PeriodsColumnHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Header for the column with period numerals.
        /// </summary>
        public static string NumericColumnHeader {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("NumericColumnHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guest Card label.
        /// </summary>
        public static string GuestCardHeader {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("GuestCardHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Button caption which applies user selections.
        /// </summary>
        public static string ApplyButtonCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ApplyButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Rename Timer&apos; message caption.
        /// </summary>
        public static string RenameTimerCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("RenameTimerCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Delete Timer&apos; message caption.
        /// </summary>
        public static string DeleteTimerCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DeleteTimerCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An instructional message telling the user to supply/edit a timer name.
        /// </summary>
        public static string EnterTimerNameCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("EnterTimerNameCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Guest Timer.
        /// </summary>
        public static string GuestTimerName {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("GuestTimerName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timer
        /// </summary>
        public static string GeneratedTimerNamePrefix {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("GeneratedTimerNamePrefix");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Guest Card label to display only when the current user’s account is the Guest account.
        /// </summary>
        public static string UnavailableGuestIntervalLabel {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UnavailableGuestIntervalLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The caption for the menu item called &apos;All&apos;.
        /// </summary>
        public static string IntervalFilterAllCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("IntervalFilterAllCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The caption for the menu item called &apos;Selected&apos;.
        /// </summary>
        public static string IntervalFilterSelectedCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("IntervalFilterSelectedCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The caption for the menu item called &apos;Unselected&apos;.
        /// </summary>
        public static string IntervalFilterUnselectedCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("IntervalFilterUnselectedCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The caption for the menu item called &apos;Import&apos;.
        /// </summary>
        public static string ImportCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ImportCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The caption for the menu item called &apos;Export&apos;.
        /// </summary>
        public static string ExportCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ExportCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The default name for timer CSV export.
        /// </summary>
        public static string DefaultCsvExportName {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("DefaultCsvExportName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Caption for user timer delete confirmation window.
        /// </summary>
        public static string TimerDeleteConfirmationCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("TimerDeleteConfirmationCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message for user timer delete confirmation window.
        /// </summary>
        public static string TimerDeleteConfirmationMessage {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("TimerDeleteConfirmationMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message for error raised when attempting to import time interval data from file.
        /// </summary>
        public static string ErrImportTimersData {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ErrImportTimersData");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Too many timers defined. Please up the number of using timers to more than 15, limit the number of timers to 15 or delete unused timers.
        /// </summary>
        public static string TimersCountError {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("TimersCountError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The timer that you are trying to delete is referenced by one or more users on the Users tab. Either remove the timer from each user or delete all users that use this timer.
        /// </summary>
        public static string TimersReferencedByUsersError {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("TimersReferencedByUsersError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The timer that you are trying to delete is referenced by one or more locks on the User Locks or Timer Locks tab. Either remove the timer from each lock and ensure the lock has no timers before removing the lock or delete all locks that use this timer.
        /// </summary>
        public static string TimersReferencedByLocksError {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("TimersReferencedByLocksError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CSV file error: the first row must follow this format, exactly: Setting Name, Setting HHMMSS-HHMMSS, Setting HHMMSS-HHMMSS, ... Any number of intervals can follow. Ex: Weekday 073000-090000, Weekday 113000-133000.
        /// </summary>
        public static string ImpErrCsvFileHeader {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ImpErrCsvFileHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CSV file error: at least one interval in this file does not belong to any of the imported timers. Please remove all intervals that should not be imported to resolve this error. For reference, an interval belonging to a timer named &apos;Work Time&apos; looks like this: Work Time 073000-090000.
        /// </summary>
        public static string ImpErrIntervalMustBelong2Timer {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ImpErrIntervalMustBelong2Timer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CSV file error: the specified timer already exists in the ALROLIO installation on this machine. Please rename the timer to resolve this error.
        /// </summary>
        public static string ImpErrTimerAlreadyExists {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ImpErrTimerAlreadyExists");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CSV file error: an empty interval definition was found in this file. All interval definitions must be formatted as follows: Time Interval Name and 12 digits (6 each representing the start time followed by the end time of the interval) separated by a hyphen, without any separating white space. For reference, an interval belonging to a timer named &apos;Work Time&apos; looks like this: Work Time 073000-090000.
        /// </summary>
        public static string ImpErrNotAppropriateEmptyInterval {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ImpErrNotAppropriateEmptyInterval");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CSV file error: permanent timer not found. Please examine the file and try again.
        /// </summary>
        public static string ImpErrPermanentCorrespondenceError {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ImpErrPermanentCorrespondenceError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Select an existing permanent timer or create your own timer name.&apos;.
        /// </summary>
        public static string CaptionPermanentTimer {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionPermanentTimer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;User timers&apos; header.
        /// </summary>
        public static string CaptionUserTimer {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionUserTimer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;ALROLIO enforced timers&apos; header.
        /// </summary>
        public static string CaptionALROLIOControlTimer {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionALROLIOControlTimer");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;Print&apos; label in the context menu.
        /// </summary>
        public static string CsvPrintMenuItemCaption {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CsvPrintMenuItemCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inform the user about the successful export.
        /// </summary>
        public static string CsvPrintSuccessMessage {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CsvPrintSuccessMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default name for the file in the Timer Sets report.
        /// </summary>
        public static string CsvPrintDataFileName {
            [DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CsvPrintDataFileName");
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
            
            private const string ResourceFileName = "TimerSetsViewStrings";
            private const string ResourceRelativeFolder = "LocalizationFiles\\UI";
            private const string RootElement = "Strings";
            private const string ItemTextAttribute = "Text";
            private const string ValueElementName = "Value";
            private const string DefaultCultureAttribute = "DefaultCulture";
            private const string ReadItemError = "Error while reading the item '{0}'";
            private const string ReadFileError = "Error while reading the file '{0}'";
            
            static __ResourceManager() {
                _applicationDirectory = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(assembly => !assembly.IsDynamic
                        && !(assembly is AssemblyBuilder)
                        && assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder"
                        && assembly.CodeBase.EndsWith(".exe"))
                    .Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath))
                    .FirstOrDefault();
                Initialize();
            }
            
            private static void Initialize() {
                try {
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, "TimerSetsViewStrings.xml");
                    _defaultLangDoc = XDocument.Load(_defaultCultureResFile);
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);
                    _currentCultureName = CultureInfo.CurrentUICulture.Name;
                    if (string.Compare(_currentCultureName, _defaultCultureName, true) == 0) {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else {
                        _currentCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, string.Format("{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }
                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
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
                    string error, postfix;
                    XElement item = ReadItem(itemName, out error, out postfix);
                    if (error != null) {
                        return error;
                    }
                    string text = (string)item.Attribute(ItemTextAttribute);
                    if (postfix != null) {
                        text = text + " " + postfix;
                    }
                    return text;
                }
                catch (Exception) {
                    return string.Format(ReadItemError, itemName);
                }
            }
            
            public static string[] ReadStrings(string itemName) {
                try {
                    string error, postfix;
                    XElement item = ReadItem(itemName, out error, out postfix);
                    if (error != null) {
                        return new string[] { error };
                    }
                    string[] values = item.Elements(ValueElementName)
                        .Select(value => (string)value.Attribute(ItemTextAttribute))
                        .ToArray();
                    if (postfix != null) {
                        for (int i = 0; i < values.Length; i++) {
                            values[i] = values[i] + " " + postfix;
                        }
                    }
                    return values;
                }
                catch (Exception) {
                    return new string[] { string.Format(ReadItemError, itemName) };
                }
            }
            
            private static XElement ReadItem(string itemName, out string error, out string postfix) {
                if (_currentCultureName != CultureInfo.CurrentUICulture.Name) {
                    Initialize();
                }
                error = null;
                postfix = null;
                if (_defaultLangDocRoot == null) {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }
                if (_currentLangDocRoot == null || _currentLangDocRoot.Element(itemName) == null) {
                    return _defaultLangDocRoot.Element(itemName);
                }
                return _currentLangDocRoot.Element(itemName);
            }
        }
    }
}
