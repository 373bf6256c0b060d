namespace ALROLIO.Localization.LocalizationFiles.UI {
    using System;
    using System.IO;
    using System.Linq;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static class SettingsViewStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string SaveButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("SaveButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string LanguageCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("LanguageCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string MenuGeneral {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MenuGeneral");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Behaviour.
        /// </summary>
        public static string MenuBehaviour {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MenuBehaviour");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string MenuLanguage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MenuLanguage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Theme.
        /// </summary>
        public static string MenuTheme {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MenuTheme");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database.
        /// </summary>
        public static string MenuLocalDatabase {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MenuLocalDatabase");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note: Changing language in DST will affect the DST program only. Changing language and some special characters (non-latin) on locks are handled by the LockCommander software. In order to properly test this feature on the locks, the Lock Commander should be restarted after changing language in DST. .
        /// </summary>
        public static string CaptionLangChangeNotice {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionLangChangeNotice");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Theme change will be applied only to DST software.
        /// </summary>
        public static string CaptionThemeChangeNotice {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionThemeChangeNotice");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Energy Save Mode.
        /// </summary>
        public static string CaptionEnergyMode {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionEnergyMode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wireless Channel Block.
        /// </summary>
        public static string CaptionChannelBlock {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionChannelBlock");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin code.
        /// </summary>
        public static string GroupAdminCodeHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("GroupAdminCodeHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database Identifier.
        /// </summary>
        public static string GroupDatabaseIdentifierHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("GroupDatabaseIdentifierHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database Identifier change.
        /// </summary>
        public static string ChangeDatabaseIdentifier_Caption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangeDatabaseIdentifier_Caption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show in plain text.
        /// </summary>
        public static string ShowAdminCodeInPlainTextCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ShowAdminCodeInPlainTextCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Administrator Code.
        /// </summary>
        public static string QueryAdminCodeDialog_Title {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("QueryAdminCodeDialog_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the Administrator Code to see the value.
        /// </summary>
        public static string QueryAdminCodeDialog_Text {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("QueryAdminCodeDialog_Text");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The code you have entered is incorrect. Please repeat it.
        /// </summary>
        public static string QueryAdminCodeDialog_IncorrectCodeMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("QueryAdminCodeDialog_IncorrectCodeMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you hide the Administrator Code, you won&apos;t be able to change or see your password and the user privilege level from Administrator to User will be irreversible. Are you sure you want to hide the Administrator Code?.
        /// </summary>
        public static string HideAdminCodeConfirmation {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("HideAdminCodeConfirmation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Read History Password.
        /// </summary>
        public static string UseReadHistoryPasswordCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UseReadHistoryPasswordCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To change the password for reading History, enter the old password and the new one.
        /// </summary>
        public static string QueryReadHistoryPasswordDialog_Text {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("QueryReadHistoryPasswordDialog_Text");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Display History Password.
        /// </summary>
        public static string UseDisplayHistoryPasswordCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UseDisplayHistoryPasswordCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To change the password for displaying History, enter the old password and the new one.
        /// </summary>
        public static string QueryDisplayHistoryPasswordDialog_Text {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("QueryDisplayHistoryPasswordDialog_Text");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to discard this password? The database&apos;s Key and Permission entities will no longer be protected and their passwords won&apos;t be requested..
        /// </summary>
        public static string UsePasswordConfirmation {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("UsePasswordConfirmation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Password.
        /// </summary>
        public static string ChangePasswordButtonCapton {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangePasswordButtonCapton");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset Database Identifier.
        /// </summary>
        public static string ResetDatabaseIdentifierButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ResetDatabaseIdentifierButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current code.
        /// </summary>
        public static string CaptionAdminCode {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionAdminCode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passwords for reading and displaying History.
        /// </summary>
        public static string GroupHistoryPasswordsHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("GroupHistoryPasswordsHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read admin password.
        /// </summary>
        public static string CaptionReadHistoryPassword {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionReadHistoryPassword");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Display history password.
        /// </summary>
        public static string CaptionDisplayHistoryPassword {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionDisplayHistoryPassword");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Read History Password.
        /// </summary>
        public static string ChangeReadHistoryPasswordDialogTitle {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangeReadHistoryPasswordDialogTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Display History Password.
        /// </summary>
        public static string ChangeDisplayHistoryPasswordDialogTitle {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangeDisplayHistoryPasswordDialogTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm code.
        /// </summary>
        public static string CaptionConfirmCode {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionConfirmCode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Theme.
        /// </summary>
        public static string CaptionTheme {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionTheme");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Admin code.
        /// </summary>
        public static string ChangeAdminCodeDialogTitle {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangeAdminCodeDialogTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Local Database password.
        /// </summary>
        public static string ChangeLocalDatabasePasswordDialogTitle {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangeLocalDatabasePasswordDialogTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Old password.
        /// </summary>
        public static string ChangePasswordDialogCaption_OldPass {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangePasswordDialogCaption_OldPass");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New password.
        /// </summary>
        public static string ChangePasswordDialogCaption_NewPass {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangePasswordDialogCaption_NewPass");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm password.
        /// </summary>
        public static string ChangePasswordDialogCaption_ConfirmPass {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangePasswordDialogCaption_ConfirmPass");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string ChangePasswordDialogButtonCaption_Cancel {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangePasswordDialogButtonCaption_Cancel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change.
        /// </summary>
        public static string ChangePasswordDialogButtonCaption_Change {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangePasswordDialogButtonCaption_Change");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string ResetPasswordDialogButtonCaption_Change {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ResetPasswordDialogButtonCaption_Change");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New password confirmation does not match the new one. Repeat, please.
        /// </summary>
        public static string ChangePasswordConfirmationError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangePasswordConfirmationError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Old password is incorrect. Please, try again.
        /// </summary>
        public static string ChangePasswordOldIncorrectError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ChangePasswordOldIncorrectError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local Database password.
        /// </summary>
        public static string CaptionLocalDatabasePassword {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionLocalDatabasePassword");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adapter.
        /// </summary>
        public static string CaptionAdapter {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionAdapter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adapter name.
        /// </summary>
        public static string CaptionAdapterName {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionAdapterName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        public static string CaptionAdapterComPort {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionAdapterComPort");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial.
        /// </summary>
        public static string CaptionAdapterSerial {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionAdapterSerial");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Communication status.
        /// </summary>
        public static string CaptionAdapterComStatus {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionAdapterComStatus");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update adapters.
        /// </summary>
        public static string CaptionRefreshAdapters {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionRefreshAdapters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wireless channel.
        /// </summary>
        public static string CaptionWirelessChannel {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionWirelessChannel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adapter test done. Adapter is OK.
        /// </summary>
        public static string MessageAdapterTestOk {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MessageAdapterTestOk");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adapter test failed.
        /// </summary>
        public static string MessageAdapterTestNotOk {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MessageAdapterTestNotOk");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changing the adapter requires to test it before saving the settings. Put the adapter into programming mode and press TEST button.
        /// </summary>
        public static string MessageAdapterTestRequired {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MessageAdapterTestRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test.
        /// </summary>
        public static string CaptionTestButton {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionTestButton");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adapter does not respond. Make sure the adapter is in programming state.
        /// </summary>
        public static string MessageAdapterSaveError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MessageAdapterSaveError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database password has been changed. DST is going to be restarted.
        /// </summary>
        public static string MessageChangeDatabasePasswordRestartConfirmation {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MessageChangeDatabasePasswordRestartConfirmation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local database password has not been changed because the current database installation is on the SQL server.
        /// </summary>
        public static string ErrLocalDbPassNotChangedSqlServerUsed {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ErrLocalDbPassNotChangedSqlServerUsed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local database password has not been changed because the administrator rights required to change it are missing.
        /// </summary>
        public static string ErrLocalDbPassNotChangedAdminRequired {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ErrLocalDbPassNotChangedAdminRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application restart required.
        /// </summary>
        public static string MsgAppRestartRequired {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("MsgAppRestartRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to History Folder.
        /// </summary>
        public static string HistoryFolderCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("HistoryFolderCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set adapter manually.
        /// </summary>
        public static string SetAdapterManuallyCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("SetAdapterManuallyCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename.
        /// </summary>
        public static string RenameAdapterMenuCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("RenameAdapterMenuCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename adapter.
        /// </summary>
        public static string RenameAdapterDialogCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("RenameAdapterDialogCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to add additional adapter. The additional adapter does not eqaul to the current one.
        /// </summary>
        public static string RenameAdapterError {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("RenameAdapterError");
            }
        }
        
        public static string KeypadLanguageCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("KeypadLanguageCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reading Device Software...
        /// </summary>
        public static string ProgKeypadLanguageCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ProgKeypadLanguageCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keypad Language Value.
        /// </summary>
        public static string KeypadLanguageGroupHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("KeypadLanguageGroupHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Energy Mode.
        /// </summary>
        public static string EnergyModeGroupHeader {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("EnergyModeGroupHeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to change settings in the application? Doing so will interfere with the lock operation.
        /// </summary>
        public static string ApplySettingsConfirmation {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ApplySettingsConfirmation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings for locks successfully changed!.
        /// </summary>
        public static string ApplySettingsSuccessMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ApplySettingsSuccessMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings for locks doesn&apos;t change!.
        /// </summary>
        public static string ApplySettingsNoEffectMessage {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ApplySettingsNoEffectMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply to locks.
        /// </summary>
        public static string ApplyToLocksButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ApplyToLocksButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply to keypads.
        /// </summary>
        public static string ApplyToKeypadsButtonCaption {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("ApplyToKeypadsButtonCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page size.
        /// </summary>
        public static string CaptionPageSize {
            [System.Diagnostics.DebuggerStepThrough]
            get {
                return __ResourceManager.ReadString("CaptionPageSize");
            }
        }
        
        private static class __ResourceManager {
            private static readonly string _applicationDirectory = AppDomain.CurrentDomain.GetAssemblies()
                                                                            .Where(assembly => !assembly.IsDynamic &&
                                                                                               !(assembly is
                                                                                                   System.Reflection.Emit.
                                                                                                   AssemblyBuilder) &&
                                                                                               assembly.GetType()
                                                                                                       .FullName !=
                                                                                               "System.Reflection.Emit.InternalAssemblyBuilder" &&
                                                                                               assembly.CodeBase
                                                                                                       .EndsWith(".exe"))
                                                                            .Select(assembly =>
                                                                                        Path.GetDirectoryName(
                                                                                            new Uri(assembly.EscapedCodeBase).LocalPath))
                                                                            .FirstOrDefault();

            private static System.Xml.Linq.XDocument _defaultLangDoc;
            private static System.Xml.Linq.XElement _defaultLangDocRoot;
            private static string _defaultCultureName;
            private static string _defaultCultureResFile;
            private static System.Xml.Linq.XDocument _currentLangDoc;
            private static System.Xml.Linq.XElement _currentLangDocRoot;
            private static string _currentCultureName;
            private static string _currentCultureResFile;

            private const string ResourceFileName = "SettingsViewStrings";
            private const string ResourceRelativeFolder = "LocalizationFiles\\UI";
            private const string RootElement = "Strings";
            private const string ItemTextAttribute = "Text";
            private const string ValueElementName = "Value";
            private const string DefaultCultureAttribute = "DefaultCulture";

            private const string ReadItemError = "Error while reading the item '{0}'"; 
            private const string ReadFileError = "Error while reading the file '{0}'"; 
        
            static __ResourceManager() => Initialize();

            private static void Initialize()
            {
                try
                {
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, ResourceFileName + ".xml");
                    _defaultLangDoc = System.Xml.Linq.XDocument.Load(_defaultCultureResFile);

                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);

                    _defaultCultureName = (string)(_defaultLangDocRoot.Attribute(DefaultCultureAttribute));

                    _currentCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;

                    if (string.Compare(_currentCultureName, _defaultCultureName, true) == 0)
                    {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else
                    {
                        _currentCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, string.Format("{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }

                    _currentLangDoc = null;
                    _currentLangDocRoot = null;

                    if (File.Exists(_currentCultureResFile))
                    {
                        try
                        {
                            _currentLangDoc = System.Xml.Linq.XDocument.Parse(File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        }
                        catch (Exception)
                        {
                            // ignored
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
                    string error, postfix;
                    System.Xml.Linq.XElement item = ReadItem(itemName, out error, out postfix);

                    if (error != null)
                    {
                        return error;
                    }
                
                    string value = (string) item.Attribute(ItemTextAttribute);

                    if (postfix != null)
                    {
                        value = value + " " + postfix;
                    }

                    return value;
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
                    System.Xml.Linq.XElement item = ReadItem(itemName, out error, out postfix);

                    if (error != null)
                    {
                        return new []{error};
                    }

                    string[] value = item.Elements(ValueElementName).Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();

                    if (postfix != null)
                    {
                            for (int i = 0; i < value.Length; i++)
                            {
                                value[i] += " " + postfix;
                            }
                    }

                    return value;
                }
                catch (Exception)
                {
                    return new []{String.Format(ReadItemError, itemName)};
                }
            }

            private static System.Xml.Linq.XElement ReadItem(string itemName, out string error, out string postfix)
            {
                if (_currentCultureName != System.Globalization.CultureInfo.CurrentUICulture.Name)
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
        }
    }
}
