namespace ALROLIO.Localization.LocalizationFiles.UI {
    
    
    /// <summary>
    ///   Represents a strongly typed management class to get localized strings.
    /// </summary>
    public static class UsersViewStrings {
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ошибка при импорте файла с данными пользователей.
        /// В соответствие с данными, полученными из файла, не имеется сопоставления ни одного пользователя к ни одному серийному номеру.
        /// Пожалуйста, выберите корректный файл и повторите попытку..
        /// </summary>
        public static string ImportFromMobileClientSerialNumberError {
            // DebuggerStepThrough on every getter makes the debugger step over these one-line
            // lookups. Every getter passes its own property name as the item key, so renaming a
            // property without renaming the XML element breaks only that text.
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                // When this item is missing from the XML files, the text shown is the "Error while
                // reading the item" message, not an empty string.
                return __ResourceManager.ReadString("ImportFromMobileClientSerialNumberError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на {файл в формате csv, сформированном мобильным клиентом (client.csv)}.
        /// </summary>
        public static string ImportFromMobileClientCsv {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ImportFromMobileClientCsv");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Создать пользователей и привязать их к замкам.
        /// </summary>
        public static string ButtonCaption_СreateHotelUsersAndAssociateThemToLocks {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ButtonCaption_СreateHotelUsersAndAssociateThemToLocks");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ошибка связи с сервером. Пользователи не были созданы!.
        /// </summary>
        public static string HotelUsersWereNotCreated {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("HotelUsersWereNotCreated");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Документ должен включать данные для только одного пользователя!.
        /// </summary>
        public static string FileHasMoreThanOneUser {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FileHasMoreThanOneUser");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Документ не должен быть пустым!.
        /// </summary>
        public static string FileHasNoUsers {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FileHasNoUsers");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Имя пользователя, уже загруженного, отличается от имени, которое вы хотите загрузить из файла CSV. 
        ///Пожалуйста, подтвердите загрузку из файла CSV.
        ///.
        /// </summary>
        public static string UserNameDiffersFromNameInCsvFile {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserNameDiffersFromNameInCsvFile");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Добавить пользователя.
        /// </summary>
        public static string AddButtonCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AddButtonCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Удалить пользователя.
        /// </summary>
        public static string RemoveButtonCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RemoveButtonCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Сохранить пользователя.
        /// </summary>
        public static string SaveButtonCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SaveButtonCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на №.
        /// </summary>
        public static string UserIdGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserIdGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Имя.
        /// </summary>
        public static string UserFirstNameGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserFirstNameGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Фамилия.
        /// </summary>
        public static string UserLastNameGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserLastNameGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ник.
        /// </summary>
        public static string UserNickNameGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserNickNameGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Код.
        /// </summary>
        public static string UserCodeGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserCodeGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Описание.
        /// </summary>
        public static string UserDescriptionGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDescriptionGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Серийный номер мобильного идентификатора.
        /// </summary>
        public static string UserMobileSerialNumberHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserMobileSerialNumberHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Идентификатор производителя телефона (IDFV).
        /// </summary>
        public static string UserIdForVendorHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserIdForVendorHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Фото.
        /// </summary>
        public static string UserPhotoGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserPhotoGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Группы пользователя.
        /// </summary>
        public static string UserGroupsGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserGroupsGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Таймер.
        /// </summary>
        public static string UserTimerGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserTimerGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Допустимы ли корректировки в подсистеме управления правами доступа.
        /// </summary>
        public static string UserAccessRightGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserAccessRightGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отображаемое имя.
        /// </summary>
        public static string UserDisplayNameGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDisplayNameGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Серийный номер транспондера.
        /// </summary>
        public static string UserTransponderSerialNumberGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserTransponderSerialNumberGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Серийный номер электронного ключа.
        /// </summary>
        public static string UserEKeySerialNumberGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserEKeySerialNumberGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Серийный номер ключа дистанционного управления.
        /// </summary>
        public static string UserRemoteKeySerialNumberGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserRemoteKeySerialNumberGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Серийный номер смартфона.
        /// </summary>
        public static string UserSmartDeviceSerialNumberGridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserSmartDeviceSerialNumberGridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отпечаток пальца (слот # 1).
        /// </summary>
        public static string FSGridHeader1 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSGridHeader1");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отпечаток пальца (слот # 2).
        /// </summary>
        public static string FSGridHeader2 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSGridHeader2");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на № слота FS1.
        /// </summary>
        public static string FSSlotNr1GridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSSlotNr1GridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на № слота FS2.
        /// </summary>
        public static string FSSlotNr2GridHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSSlotNr2GridHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Редактировать группы пользователя.
        /// </summary>
        public static string EditGroupsButtonCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("EditGroupsButtonCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на ►.
        /// </summary>
        public static string HideDetailsCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("HideDetailsCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на ▼.
        /// </summary>
        public static string ShowDetailsCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ShowDetailsCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Нет.
        /// </summary>
        public static string AccessRight_No {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AccessRight_No");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отдельный пользователь.
        /// </summary>
        public static string AccessRight_Individual {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AccessRight_Individual");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Два пользователя.
        /// </summary>
        public static string AccessRight_PersonAddit1 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AccessRight_PersonAddit1");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Наблюдатель.
        /// </summary>
        public static string AccessRight_PersonAddit2 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AccessRight_PersonAddit2");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Администратор.
        /// </summary>
        public static string AccessRight_Admin {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AccessRight_Admin");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Администратор с правами ***.
        /// </summary>
        public static string AccessRight_FsPlus {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AccessRight_FsPlus");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Мужчина.
        /// </summary>
        public static string UserGender_Male {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserGender_Male");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Женщина.
        /// </summary>
        public static string UserGender_Female {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserGender_Female");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на {господин, госпожа, семья}.
        /// </summary>
        public static string[] SalutationValues {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                // Returns an array read from Value child elements rather than a single Text
                // attribute. The item must use that layout in the XML.
                return __ResourceManager.ReadStrings("SalutationValues");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Имя: .
        /// </summary>
        public static string UserDetail_FirstNameCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_FirstNameCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Фамилия: .
        /// </summary>
        public static string UserDetail_LastNameCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_LastNameCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Пол: .
        /// </summary>
        public static string UserDetail_GenderCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_GenderCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на День рождения: .
        /// </summary>
        public static string UserDetail_BirthDayCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_BirthDayCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Телефон 1: .
        /// </summary>
        public static string UserDetail_FirstPhoneCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_FirstPhoneCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Телефон 2: .
        /// </summary>
        public static string UserDetail_SecondPhoneCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_SecondPhoneCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Адрес: .
        /// </summary>
        public static string UserDetail_AddressCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_AddressCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на E-mail: .
        /// </summary>
        public static string UserDetail_EmailCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_EmailCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Описание 1: .
        /// </summary>
        public static string UserDetail_Detail1Caption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_Detail1Caption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Описание 2: .
        /// </summary>
        public static string UserDetail_Detail2Caption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_Detail2Caption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Описание 3: .
        /// </summary>
        public static string UserDetail_Detail3Caption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_Detail3Caption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Описание 4: .
        /// </summary>
        public static string UserDetail_Detail4Caption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_Detail4Caption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Описание 5: .
        /// </summary>
        public static string UserDetail_Detail5Caption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_Detail5Caption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Описание 6: .
        /// </summary>
        public static string UserDetail_Detail6Caption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_Detail6Caption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Состояние сравнения отпечатка пальца (слот FS1).
        /// </summary>
        public static string UserDetail_FS1CompareStatusCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_FS1CompareStatusCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Состояние сравнения отпечатка пальца (слот FS2).
        /// </summary>
        public static string UserDetail_FS2CompareStatusCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_FS2CompareStatusCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на не выполнено.
        /// </summary>
        public static string FSCompareStatusNone {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSCompareStatusNone");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на успешно сравнен.
        /// </summary>
        public static string FSCompareStatusSucceeded {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSCompareStatusSucceeded");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на сбой сравнения.
        /// </summary>
        public static string FSCompareStatusFailed {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSCompareStatusFailed");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Сравнение параметра отпечатков пальцев (Слот# {0}) с терминалом успешно завершено!.
        /// </summary>
        public static string FSCompareSuccessMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                // The text holds a {0} placeholder for the slot number. Callers are expected to
                // pass it through string.Format, and any XML translation must keep {0}.
                return __ResourceManager.ReadString("FSCompareSuccessMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Сравнение параметра отпечатков пальцев (Слот# {0}) с терминалом не удалось!.
        /// </summary>
        public static string FSCompareFailureMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                // Holds a {0} placeholder for the slot number, filled in with string.Format.
                return __ResourceManager.ReadString("FSCompareFailureMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Сравнение параметра отпечатков пальцев (Слот# {0}) с терминалом не удалось!
        ///Повторить попытку?.
        /// </summary>
        public static string FSCompareFailureRetryMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                // Holds a {0} slot placeholder, and the line break in the text separates the
                // question from the message.
                return __ResourceManager.ReadString("FSCompareFailureRetryMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Salutation: .
        /// </summary>
        public static string UserDetail_SalutationCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDetail_SalutationCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Дополнительные сведения.
        /// </summary>
        public static string UserAdditionalDetailsHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserAdditionalDetailsHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Детали отпечатка пальца.
        /// </summary>
        public static string UserFingerprintDetailsHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserFingerprintDetailsHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Адрес.
        /// </summary>
        public static string UserAddiressDetailsHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserAddiressDetailsHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Гость.
        /// </summary>
        public static string UserFirstNameDefaultValue {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserFirstNameDefaultValue");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отель.
        /// </summary>
        public static string UserLastNameDefaultValue {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserLastNameDefaultValue");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Hotel-Name-Room-Number.
        /// </summary>
        public static string UserCodeDefaultValue {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserCodeDefaultValue");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на с ключом 000.
        /// </summary>
        public static string UserEKeyNameDefaultValue {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserEKeyNameDefaultValue");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Все.
        /// </summary>
        public static string FilterPopupInGroupAndNot {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FilterPopupInGroupAndNot");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на В пользовательской группе.
        /// </summary>
        public static string FilterPopupInGroup {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FilterPopupInGroup");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Не входит в пользовательскую группу.
        /// </summary>
        public static string FilterPopupNotInGroup {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FilterPopupNotInGroup");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Все.
        /// </summary>
        public static string FilterPopupIsFingerprintAndNot {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FilterPopupIsFingerprintAndNot");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Содержит отпечатки пальцев.
        /// </summary>
        public static string FilterPopupIsFingerprint {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FilterPopupIsFingerprint");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Не содержит отпечатки пальцев.
        /// </summary>
        public static string FilterPopupIsNotFingerprint {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FilterPopupIsNotFingerprint");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Группы.
        /// </summary>
        public static string InGroupHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("InGroupHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Название группы.
        /// </summary>
        public static string GroupNameHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("GroupNameHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Пальцы.
        /// </summary>
        public static string FingerprintEnabledHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FingerprintEnabledHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Произошли ошибки, которые помешали импорту пользователей из CSV-файла..
        /// </summary>
        public static string ErrImportUsersData {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ErrImportUsersData");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Расширение имени файла некорректно. Пожалуйста, выберете другой файл..
        /// </summary>
        public static string ErrImportUsersData_IncorrectExtension {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ErrImportUsersData_IncorrectExtension");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на {Файл не соответствует структуре с пользователями. Выберите другой файл .csv.}.
        /// </summary>
        public static string ErrImportUsersData_IncorrectFile {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ErrImportUsersData_IncorrectFile");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Файл, сгенерированный для другого клиента. Пожалуйста, используйте правильный файл что бы выполнить операцию..
        /// </summary>
        public static string ErrImportUsersDataAnotherClient {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ErrImportUsersDataAnotherClient");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Произошли ошибки, которые помешали экспорту пользователей в CSV-файл..
        /// </summary>
        public static string ErrExportUsersData {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ErrExportUsersData");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Users.
        /// </summary>
        public static string DefaultUserCsvExportName {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DefaultUserCsvExportName");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Экспортировать пользователей.
        /// </summary>
        public static string DialogImpExpTitle_Export {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpTitle_Export");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Импортировать пользователей.
        /// </summary>
        public static string DialogImpExpTitle_Import {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpTitle_Import");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Столбцы.
        /// </summary>
        public static string DialogImpExpColumnsGroupName {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumnsGroupName");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Номер пользователя; Имя; Фамилия.
        /// </summary>
        public static string DialogImpExpColumns_Mode1 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumns_Mode1");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Номер пользователя; Имя; Фамилия; Доступ; Таймер.
        /// </summary>
        public static string DialogImpExpColumns_Mode2 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumns_Mode2");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Номер пользователя; Имя; Фамилия; Код.
        /// </summary>
        public static string DialogImpExpColumns_Mode3 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumns_Mode3");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Номер пользователя; Имя; Фамилия; Код; Доступ; Таймер.
        /// </summary>
        public static string DialogImpExpColumns_Mode4 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumns_Mode4");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Номер пользователя; Имя; Фамилия; Код; Ключ доступа.
        /// </summary>
        public static string DialogImpExpColumns_Mode5 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumns_Mode5");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Номер пользователя.
        /// </summary>
        public static string DialogImpExpColumnHeader_Num {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumnHeader_Num");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Имя.
        /// </summary>
        public static string DialogImpExpColumnHeader_FirstName {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumnHeader_FirstName");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Фамилия.
        /// </summary>
        public static string DialogImpExpColumnHeader_LastName {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumnHeader_LastName");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Таймер.
        /// </summary>
        public static string DialogImpExpColumnHeader_Timer {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumnHeader_Timer");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Доступ.
        /// </summary>
        public static string DialogImpExpColumnHeader_AccessRight {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumnHeader_AccessRight");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Код.
        /// </summary>
        public static string DialogImpExpColumnHeader_Code {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumnHeader_Code");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ключ доступа.
        /// </summary>
        public static string DialogImpExpColumnHeader_EKeyName {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpColumnHeader_EKeyName");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Импортировать.
        /// </summary>
        public static string DialogImpExpButton_Import {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpButton_Import");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Экспорт.
        /// </summary>
        public static string DialogImpExpButton_Export {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpButton_Export");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отменить.
        /// </summary>
        public static string DialogImpExpButton_Cancel {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("DialogImpExpButton_Cancel");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Один или более необходимых столбцов отсутствует в файле. Пожалуйста, выберете другой файл..
        /// </summary>
        public static string UsersCsvImportError_ColumnExistence {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UsersCsvImportError_ColumnExistence");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Номер таймера некорректен для {0}-го пользователя. Номер должен быть цифровым или должны отсутствовать данные..
        /// </summary>
        public static string UsersCsvImportError_TimerExistense {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                // Holds {0} for the user's position in the CSV, filled in with string.Format.
                return __ResourceManager.ReadString("UsersCsvImportError_TimerExistense");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Импортировать.
        /// </summary>
        public static string ButtonCaption_Import {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ButtonCaption_Import");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Экспорт.
        /// </summary>
        public static string ButtonCaption_Export {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ButtonCaption_Export");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Импорт из другого клиента.
        /// </summary>
        public static string ButtonCaption_ImportFromAnotherClient {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ButtonCaption_ImportFromAnotherClient");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Импорт из другого файла (сгенерирован на мобильном клиенте)….
        /// </summary>
        public static string ButtonCaption_ImportFromFileGeneratedOnMobileClient {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ButtonCaption_ImportFromFileGeneratedOnMobileClient");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Удалить пользователя?.
        /// </summary>
        public static string UserDeleteConfirmationMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserDeleteConfirmationMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на {Операция обучения электронного ключа на терминале не удалась.
        ///Пожалуйста, поместите оба ключа из комплекта внутрь магнитного поля и повторите попытку.}.
        /// </summary>
        public static string LearnEKeyError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("LearnEKeyError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ошибка связи с сервером.
        ///Невозможно обучить транспондер..
        /// </summary>
        public static string LearnEKeyExistError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("LearnEKeyExistError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ошибка связи с сервером. Невозможно обучить транспондер..
        /// </summary>
        public static string LearnTransponderError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("LearnTransponderError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ошибка связи с сервером. Невозможно обучить электронный ключ..
        /// </summary>
        public static string LearnTransponderExistError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("LearnTransponderExistError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обнаружить электронный ключ не удалось.
        ///Пожалуйста, попробуйте приблизить его к считывающему устройству и повторите. Если ошибка остается, попробуйте другой электронный ключ..
        /// </summary>
        public static string SearchEKeyError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SearchEKeyError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Пожалуйста, попробуйте приблизить его к считывающему устройству и повторите. Если ошибка остается, попробуйте другой транспондер..
        /// </summary>
        public static string SearchTransponderError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SearchTransponderError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обнаружение транспондерного ключа на терминале не удалось.
        ///Пожалуйста, поднесите транспондерный ключ к накопителю на магнитной основе.
        ///Для получения более подробной информации о работе системы ключей с магнитной накопительной базой, пожалуйста, обратитесь к руководству..
        /// </summary>
        public static string SynchronizeEKeyError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SynchronizeEKeyError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Информация с данным серийным номером не найдена. Пожалуйста, попробуйте другой похожий ключ или воспользуйтесь сканером штриход-кода..
        /// </summary>
        public static string UserNotFoundMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserNotFoundMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обучить....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_Learn {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_Learn");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обучение ключа доступа....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_EKeyLearn {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_EKeyLearn");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обучение транспондера....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_TransponderLearn {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_TransponderLearn");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Поиск ключа доступа....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_EKey {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_EKey");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Поиск транспондера....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_Transponder {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_Transponder");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обучение ключу доступа по штриход-коду....
        /// </summary>
        public static string SerilaNumberCellMenuItemCaption_ScanQrIdent {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerilaNumberCellMenuItemCaption_ScanQrIdent");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обучение запираемой оболочки по штриход-коду....
        /// </summary>
        public static string SerilaNumberCellMenuItemCaption_ScanQrEKeySwitch {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerilaNumberCellMenuItemCaption_ScanQrEKeySwitch");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обучение транспондера по штриход-коду....
        /// </summary>
        public static string SerilaNumberCellMenuItemCaption_ScanQrTransponder {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerilaNumberCellMenuItemCaption_ScanQrTransponder");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обучение ключа удаленного доступа по штриход-коду....
        /// </summary>
        public static string SerilaNumberCellMenuItemCaption_ScanQrRemoteKey {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerilaNumberCellMenuItemCaption_ScanQrRemoteKey");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Сканировать штриход-код для ключа доступа....
        /// </summary>
        public static string SerilaNumberCellMenuItemCaption_SearchQrIdent {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerilaNumberCellMenuItemCaption_SearchQrIdent");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Сканировать штриход-код для запираемой оболочки....
        /// </summary>
        public static string SerilaNumberCellMenuItemCaption_SearchQrEKeySwitch {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerilaNumberCellMenuItemCaption_SearchQrEKeySwitch");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Сканировать штриход-код для транспондера….
        /// </summary>
        public static string SerilaNumberCellMenuItemCaption_SearchQrTransponder {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerilaNumberCellMenuItemCaption_SearchQrTransponder");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Сканировать штриход-код для ключа дистанционного доступа....
        /// </summary>
        public static string SerilaNumberCellMenuItemCaption_SearchQrRemoteKey {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerilaNumberCellMenuItemCaption_SearchQrRemoteKey");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Удалить....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_Delete {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_Delete");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Вырезать.
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_Cut {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_Cut");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Экспорт доступных замков….
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_ExportTheRelationsOfKeyToLocks {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_ExportTheRelationsOfKeyToLocks");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Экспорт доступных замков всем пользователям….
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_ExportTheRelationsOfKeyToLocksForAllUsers {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_ExportTheRelationsOfKeyToLocksForAllUsers");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Вставить.
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_Paste {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_Paste");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Поиск....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_Search {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_Search");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обнаружить ключ доступа....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_EKeySearch {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_EKeySearch");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обнаружать транспондер....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_TransponderSearch {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_TransponderSearch");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Синхронизировать ключ доступа....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_EKeySync {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_EKeySync");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Синхронизировать ключ доступа по касанию....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_EKeySyncLight {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_EKeySyncLight");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Удалить все доступы….
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_RemoveAllAllocations {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_RemoveAllAllocations");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Выделить доступ к замку....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_AllocateLock {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_AllocateLock");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Редактировать ключ доступа….
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_EKeyEdit {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_EKeyEdit");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Редактировать ключ дистанционного управления....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_RemoteKeyEdit {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_RemoteKeyEdit");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Редактировать транспондер....
        /// </summary>
        public static string SerialNumberCellMenuItemCaption_TransponderEdit {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SerialNumberCellMenuItemCaption_TransponderEdit");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Экспорт не удался.
        ///{0}
        ///.
        /// </summary>
        public static string ExportFailed {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                // Holds {0} on its own line for the failure detail, filled in with string.Format.
                return __ResourceManager.ReadString("ExportFailed");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Количество пользователей не должно быть больше 15..
        /// </summary>
        public static string UsersCountError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UsersCountError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Удалить данные ключа?.
        /// </summary>
        public static string KeyDataDeleteConfirmationMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("KeyDataDeleteConfirmationMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Выбранный ключ был отмечен как неискомый. Идентификатор не может быть считан во время операции, кроме стандартных мастер-ключей Legic и ключей управления доступом Legic в ланской базе данных, если они не найдены на вашей базе данных. Команда будет выполняться без идентификации Legic. Вы хотите продолжить?.
        /// </summary>
        public static string EkeyPrepareConfirmationMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("EkeyPrepareConfirmationMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Вы уверены, что хотите удалить этот отпечаток пальца из базы?.
        /// </summary>
        public static string FSDeleteConfirmation {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDeleteConfirmation");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на После начала обучения, следуйте инструкциям на прилагаемом терминале, касающиеся помещения электронных ключей.
        ///Если программирование прошло успешно, Вы можете удалить ключ, используя соответствующую кнопку в строке ключа..
        /// </summary>
        public static string EKeyLearnConfirmationMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("EKeyLearnConfirmationMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Никакой.
        /// </summary>
        public static string UserToGroupRelationType_None {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationType_None");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Палец.
        /// </summary>
        public static string UserToGroupRelationType_OneFinger {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationType_OneFinger");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Два пальца.
        /// </summary>
        public static string UserToGroupRelationType_BothFingers {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationType_BothFingers");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Код.
        /// </summary>
        public static string UserToGroupRelationType_Code {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationType_Code");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Код + 2 пальца.
        /// </summary>
        public static string UserToGroupRelationType_CodeTwoFingers {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationType_CodeTwoFingers");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Код + 1 палец.
        /// </summary>
        public static string UserToGroupRelationType_CodeOneFinger {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationType_CodeOneFinger");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Никакой.
        /// </summary>
        public static string UserToGroupRelationTypeImageText_None {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypeImageText_None");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Палец.
        /// </summary>
        public static string UserToGroupRelationTypeImageText_OneFinger {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypeImageText_OneFinger");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Два пальца.
        /// </summary>
        public static string UserToGroupRelationTypeImageText_BothFingers {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypeImageText_BothFingers");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Код.
        /// </summary>
        public static string UserToGroupRelationTypeImageText_Code {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypeImageText_Code");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Код + 2 пальца.
        /// </summary>
        public static string UserToGroupRelationTypeImageText_CodeTwoFingers {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypeImageText_CodeTwoFingers");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Код + 1 палец.
        /// </summary>
        public static string UserToGroupRelationTypeImageText_CodeOneFinger {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypeImageText_CodeOneFinger");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Код.
        /// </summary>
        public static string UserToGroupRelationTypesShort_Code {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesShort_Code");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Палец1.
        /// </summary>
        public static string UserToGroupRelationTypesShort_Finger1 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesShort_Finger1");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Палец2.
        /// </summary>
        public static string UserToGroupRelationTypesShort_Finger2 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesShort_Finger2");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Транс.
        /// </summary>
        public static string UserToGroupRelationTypesShort_Transponder {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesShort_Transponder");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ключ.
        /// </summary>
        public static string UserToGroupRelationTypesShort_EKey {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesShort_EKey");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Смарт.
        /// </summary>
        public static string UserToGroupRelationTypesShort_SmartDevice {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesShort_SmartDevice");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Удаленнный.
        /// </summary>
        public static string UserToGroupRelationTypesShort_RemoteKey {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesShort_RemoteKey");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Код.
        /// </summary>
        public static string UserToGroupRelationTypesLong_Code {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesLong_Code");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Палец1.
        /// </summary>
        public static string UserToGroupRelationTypesLong_Finger1 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesLong_Finger1");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Палец2.
        /// </summary>
        public static string UserToGroupRelationTypesLong_Finger2 {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesLong_Finger2");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Транспондер.
        /// </summary>
        public static string UserToGroupRelationTypesLong_Transponder {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesLong_Transponder");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ключ доступа.
        /// </summary>
        public static string UserToGroupRelationTypesLong_EKey {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesLong_EKey");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ключ смартфона.
        /// </summary>
        public static string UserToGroupRelationTypesLong_SmartDevice {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesLong_SmartDevice");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Удаленный.
        /// </summary>
        public static string UserToGroupRelationTypesLong_RemoteKey {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroupRelationTypesLong_RemoteKey");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Актив.
        /// </summary>
        public static string RelationEditControl_RelationColumnHeader {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RelationEditControl_RelationColumnHeader");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на _OK.
        /// </summary>
        public static string RelationEditControl_OkButtonCaprion {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RelationEditControl_OkButtonCaprion");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на _Отменить.
        /// </summary>
        public static string RelationEditControl_CancelButtonCaprion {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("RelationEditControl_CancelButtonCaprion");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на _OK.
        /// </summary>
        public static string EditKeyDialog_OkButtonCaprion {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("EditKeyDialog_OkButtonCaprion");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отменить.
        /// </summary>
        public static string EditKeyDialog_CancelButtonCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("EditKeyDialog_CancelButtonCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на № СЛОТ.
        /// </summary>
        public static string SlotNrCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SlotNrCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Обучение.
        /// </summary>
        public static string FSLearnCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSLearnCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Удалить.
        /// </summary>
        public static string FSDeleteCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDeleteCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Сравнить.
        /// </summary>
        public static string FSCompareCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSCompareCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на FS2.
        /// </summary>
        public static string FSPremiumCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSPremiumCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на FS1.
        /// </summary>
        public static string FSStandardCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSStandardCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Новый отпечаток будет обучен на основе индекса слота и отпечатка {}, заявленного вверху. Выбранный слот будет перезаписан!.
        /// </summary>
        public static string FS2LearnMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                // The text contains "{}", which string.Format rejects as an invalid format item.
                // It can therefore be shown only as is, not passed to string.Format.
                return __ResourceManager.ReadString("FS2LearnMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отображать группы в строке (или столбец).
        /// </summary>
        public static string ToggleView_DisplayGroupsInRow {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("ToggleView_DisplayGroupsInRow");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Не может обучить: на устройстве нет пустых слотов..
        /// </summary>
        public static string SlotNrLearnNoSlotsErrorMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("SlotNrLearnNoSlotsErrorMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Без изменений.
        /// </summary>
        public static string TimerNothingCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("TimerNothingCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отпечатки пальцев.
        /// </summary>
        public static string FSDialog_Title {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_Title");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Параметры.
        /// </summary>
        public static string FSDialog_ParametersTitle {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_ParametersTitle");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на _OK.
        /// </summary>
        public static string FSDialog_OkButtonCaprion {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_OkButtonCaprion");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отменить.
        /// </summary>
        public static string FSDialog_CancelButtonCaprion {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_CancelButtonCaprion");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на № Большой палец.
        /// </summary>
        public static string FSDialog_FingerType_Thumb {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerType_Thumb");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на № Указательный палец.
        /// </summary>
        public static string FSDialog_FingerType_Fore {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerType_Fore");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на № Безымянный палец.
        /// </summary>
        public static string FSDialog_FingerType_Middle {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerType_Middle");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на № Средний палец.
        /// </summary>
        public static string FSDialog_FingerType_Ring {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerType_Ring");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на № Мизинец.
        /// </summary>
        public static string FSDialog_FingerType_Little {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerType_Little");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на № Правая.
        /// </summary>
        public static string FSDialog_FingerHand_Right {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerHand_Right");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на № Левая.
        /// </summary>
        public static string FSDialog_FingerHand_Left {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerHand_Left");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отведите палец от считывателя... и не забудьте слегка провести пальцем по нему.
        /// </summary>
        public static string FSDialog_FingerscanMessage_Swipe {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerscanMessage_Swipe");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на время ожидания для сканера истекло. Попробуйте снова и отведите палец от считывателя, если он связан с ним слишком долго..
        /// </summary>
        public static string FSDialog_FingerscanMessage_TimeoutError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerscanMessage_TimeoutError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Слишком быстро....
        /// </summary>
        public static string FSDialog_FingerscanMessage_TooFast {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerscanMessage_TooFast");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Слишком диагонально... слегка проведите пальцем вертикально по сканеру отпечатка пальца..
        /// </summary>
        public static string FSDialog_FingerscanMessage_TooDiagonal {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerscanMessage_TooDiagonal");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Слишком коротко... слегка проведите пальцем вертикально по сканеру отпечатка пальца..
        /// </summary>
        public static string FSDialog_FingerscanMessage_TooShort {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerscanMessage_TooShort");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Не по центру... отпечаток должен быть в центре края считывателя..
        /// </summary>
        public static string FSDialog_FingerscanMessage_NotCenter {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("FSDialog_FingerscanMessage_NotCenter");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Удалить.
        /// </summary>
        public static string OpeningCodeCellMenuItemCaption_Delete {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("OpeningCodeCellMenuItemCaption_Delete");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Создать новый код.
        /// </summary>
        public static string OpeningCodeCellMenuItemCaption_Generate {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("OpeningCodeCellMenuItemCaption_Generate");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Печатать" в CSV..
        /// </summary>
        public static string CsvPrintMenuItemCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CsvPrintMenuItemCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Файл документа со связями между пользователями и замками сформирован..
        /// </summary>
        public static string CsvPrintSuccessMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CsvPrintSuccessMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Пользователи-Замки.
        /// </summary>
        public static string CsvPrintDataFileName {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CsvPrintDataFileName");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Сохранить связи между пользователями и замками как….
        /// </summary>
        public static string CsvFileDialogTitle {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CsvFileDialogTitle");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Файл документа не соответствует структуре связей между пользователями и замками . Пожалуйста, выберете другой файл..
        /// </summary>
        public static string CsvWrongHeadersError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("CsvWrongHeadersError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Печатать как CSV....
        /// </summary>
        public static string UserToGroup_CsvPrintMenuItemCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroup_CsvPrintMenuItemCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Файл, содержащий данные о правах доступа пользователей сгенерирован..
        /// </summary>
        public static string UserToGroup_CsvPrintSuccessMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroup_CsvPrintSuccessMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Пользователи-Отношения пользователей.
        /// </summary>
        public static string UserToGroup_CsvPrintDataFileName {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UserToGroup_CsvPrintDataFileName");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Выделить замок.
        /// </summary>
        public static string AllocateLockDialog_Title {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AllocateLockDialog_Title");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Выделить.
        /// </summary>
        public static string AllocateLockDialog_AllocateButtonCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AllocateLockDialog_AllocateButtonCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Отменить.
        /// </summary>
        public static string AllocateLockDialog_CancelButtonCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AllocateLockDialog_CancelButtonCaption");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на ***.
        /// </summary>
        public static string AllocateLockDialog_FakeLockName {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AllocateLockDialog_FakeLockName");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Ошибка при выделении замка..
        /// </summary>
        public static string AllocateLockErrorMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AllocateLockErrorMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Замок был успешно выделен.
        ///Нажмите кнопку &quot;Сохранить пользователя&quot;, чтобы применить внесенные изменения в таблицу пользователей..
        /// </summary>
        public static string AllocateLockSuccessMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AllocateLockSuccessMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Выбранный пользователь будет удален из таблицы пользователей.
        ///После нажатия кнопки OK, пожалуйста, нажмите кнопку &quot;Сохранить пользователя&quot;.
        ///Нажмите кнопку &quot;Отменить&quot;, чтобы закрыть окно без внесения изменений в таблицу пользователей. Вы уверены, что хотите удалить выделения доступа к замку?.
        /// </summary>
        public static string AllocationLockRemoveAllAllocationsConfirmationMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AllocationLockRemoveAllAllocationsConfirmationMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Выбранный пользователь был успешно удален из списка выделений замков.
        ///Нажмите кнопку &quot;Сохранить пользователя&quot;, чтобы применить внесенные изменения в таблицу пользователей..
        /// </summary>
        public static string AllocationLockAllAllocationsRemovedSuccessMessage {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("AllocationLockAllAllocationsRemovedSuccessMessage");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Terminal не поддерживает обучение для более чем одного отпечатка пальца..
        /// </summary>
        public static string LearnFs_Fs2ExistError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("LearnFs_Fs2ExistError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Данный слот не существует. Пожалуйста, выберете другой слот..
        /// </summary>
        public static string LearnFs_FreeSlotNotExistError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("LearnFs_FreeSlotNotExistError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Техническая ошибка.
        ///Невозможно обучить отпечаток пальца..
        /// </summary>
        public static string LearnFs_Fs1NotExistError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("LearnFs_Fs1NotExistError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Pовторить попытку до появления сообщения.
        ///&quot;Отпечаток пальца подходит&quot; и currect значение слота будет заполнено в строке.
        ///Нажмите кнопку &quot;Сохранить имя пользователя&quot;, чтобы применить внесенные изменения в таблицу пользователей..
        /// </summary>
        public static string LearnFs_Fs1SlotNotExistError {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("LearnFs_Fs1SlotNotExistError");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на Удалить из базы данных. Вы уверены, что хотите удалить отпечаток пальца слота №{0}?.
        /// </summary>
        public static string DeleteIdentifierRelationsConfirmation {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                // Holds {0} for the slot number, filled in with string.Format.
                return __ResourceManager.ReadString("DeleteIdentifierRelationsConfirmation");
            }
        }
        
        /// <summary>
        /// Ищет локализованную строку, похожую на пользователи.
        /// </summary>
        public static string UsersPagerCaption {
            [System.Diagnostics.DebuggerStepThrough()]
            get {
                return __ResourceManager.ReadString("UsersPagerCaption");
            }
        }
        
        /// <summary>
        /// A lookup for this class's texts over two XML files, held in static fields. All state is
        /// static and filled lazily on first use.
        /// </summary>
        private static class __ResourceManager {
            
            private static readonly string _applicationDirectory;
            
            private static System.Xml.Linq.XDocument _defaultLangDoc;
            
            private static System.Xml.Linq.XElement _defaultLangDocRoot;
            
            private static string _defaultCultureName;
            
            private static string _defaultCultureResFile;
            
            private static System.Xml.Linq.XDocument _currentLangDoc;
            
            private static System.Xml.Linq.XElement _currentLangDocRoot;
            
            private static string _currentCultureName;
            
            private static string _currentCultureResFile;
            
            /// <summary>
            /// Base name of the per-culture files. The default file path below spells the same name
            /// out directly.
            /// </summary>
            private const string ResourceFileName = "UsersViewStrings";
            
            private const string ResourceRelativeFolder = "LocalizationFiles\\UI";
            
            private const string RootElement = "Strings";
            
            /// <summary>
            /// The attribute read for single texts and for each list entry.
            /// </summary>
            private const string ItemTextAttribute = "Text";
            
            /// <summary>
            /// The child element name used for list items read by ReadStrings.
            /// </summary>
            private const string ValueElementName = "Value";
            
            private const string DefaultCultureAttribute = "DefaultCulture";
            
            private const string ReadItemError = "Error while reading the item \'{0}\'";
            
            private const string ReadFileError = "Error while reading the file \'{0}\'";
            
            static __ResourceManager() {
                _applicationDirectory = System.Linq.Enumerable.FirstOrDefault<string>(System.Linq.Enumerable.Select<System.Reflection.Assembly, string>(System.Linq.Enumerable.Where<System.Reflection.Assembly>(System.AppDomain.CurrentDomain.GetAssemblies(), new System.Func<System.Reflection.Assembly, bool>((System.Reflection.Assembly assembly) => 
                        ((((assembly.IsDynamic == false) 
                                    && (assembly is System.Reflection.Emit.AssemblyBuilder == false)) 
                                    && (assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder")) 
                                    && assembly.CodeBase.EndsWith(".exe")))), new System.Func<System.Reflection.Assembly, string>((System.Reflection.Assembly assembly) => System.IO.Path.GetDirectoryName(new System.Uri(assembly.EscapedCodeBase).LocalPath))));
                // Loads the files once, when any string is first read. ReadItem calls Initialize
                // again whenever the display language changes.
                Initialize();
            }
            
            /// <summary>
            /// Loads the default-language file, which is required, and the file for the current UI
            /// culture, which is optional. Any failure while loading the default file is swallowed.
            /// Reads then return the ReadFileError text instead of throwing from a property getter.
            /// </summary>
            private static void Initialize() {
                try {
                    // The default file has no culture suffix: <program
                    // folder>\LocalizationFiles\UI\UsersViewStrings.xml.
                    _defaultCultureResFile = System.IO.Path.Combine(_applicationDirectory, ResourceRelativeFolder, "UsersViewStrings.xml");
                    _defaultLangDoc = System.Xml.Linq.XDocument.Load(_defaultCultureResFile);
                    // The root element must be named "Strings". If it is missing,
                    // _defaultLangDocRoot is null and every read reports ReadFileError.
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    // The default file names its own culture in the DefaultCulture attribute. If
                    // the attribute is absent, this is null and the comparison below never matches
                    // a real culture name.
                    _defaultCultureName = ((string)(_defaultLangDocRoot.Attribute(DefaultCultureAttribute)));
                    // Stored so ReadItem can tell when CurrentUICulture has changed since the last
                    // load.
                    _currentCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;
                    // The comparison ignores case, so "ru-RU" and "RU-ru" both reuse the default
                    // file rather than looking for a separate one.
                    if ((string.Compare(_currentCultureName, _defaultCultureName, true) == 0)) {
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else {
                        // Builds the per-culture file name as <name>.<culture>.xml; for example,
                        // culture "de-DE" gives LocalizationFiles\UI\UsersViewStrings.de-DE.xml.
                        _currentCultureResFile = System.IO.Path.Combine(_applicationDirectory, ResourceRelativeFolder, string.Format("{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }
                    // The culture file is optional. When it is absent or unreadable, every item
                    // falls back to the default file.
                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
                    if (System.IO.File.Exists(_currentCultureResFile)) {
                        // A broken culture file is ignored on its own, so it does not discard the
                        // default file already loaded.
                        try {
                            _currentLangDoc = System.Xml.Linq.XDocument.Parse(System.IO.File.ReadAllText(_currentCultureResFile));
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        }
                        catch (System.Exception ) {
                        }
                    }
                }
                catch (System.Exception ) {
                    // Marks the default document as unavailable. ReadItem tests
                    // _defaultLangDocRoot, not this field, to decide whether to report a file
                    // error.
                    _defaultLangDoc = null;
                }
            }
            
            /// <summary>
            /// Returns the Text attribute of the named item, preferring the current-language file
            /// and falling back to the default file. This method never throws. On any failure it
            /// returns a readable error text naming the item, so the screen shows that text instead
            /// of crashing.
            /// </summary>
            public static string ReadString(string itemName) {
                try {
                    string strError;
                    string strPostfix;
                    System.Xml.Linq.XElement item = ReadItem(itemName, out strError, out strPostfix);
                    // When the default file could not be loaded, the returned text names that file
                    // path.
                    if ((strError != null)) {
                        return strError;
                    }
                    // If neither file has the item, item is null and this line throws. The catch
                    // below then returns "Error while reading the item '<name>'".
                    string text = ((string)(item.Attribute(ItemTextAttribute)));
                    // A postfix, when present, is appended after one space, for example "Имя" +
                    // "X" gives "Имя X".
                    if ((strPostfix != null)) {
                        text = (text + (" " + strPostfix));
                    }
                    return text;
                }
                catch (System.Exception ) {
                }
                return string.Format(ReadItemError, itemName);
            }
            
            /// <summary>
            /// Array form of ReadString for items that hold a list, such as SalutationValues. Each
            /// &lt;Value Text="..."/&gt; child becomes one entry, in document order. An item with
            /// no Value children gives an empty array, not an error. Errors come back as a
            /// one-element array holding the error text.
            /// </summary>
            public static string[] ReadStrings(string itemName) {
                try {
                    string strError;
                    string strPostfix;
                    System.Xml.Linq.XElement item = ReadItem(itemName, out strError, out strPostfix);
                    if ((strError != null)) {
                        return new string[] {
                                strError};
                    }
                    // A Value element without a Text attribute yields a null entry rather than an
                    // error.
                    string[] output = System.Linq.Enumerable.ToArray<string>(System.Linq.Enumerable.Select<System.Xml.Linq.XElement, string>(item.Elements(ValueElementName), (System.Xml.Linq.XElement v) => ((string)(v.Attribute(ItemTextAttribute)))));
                    if ((strPostfix != null)) {
                        // The postfix is applied to every entry, each separated by one space.
                        for (int i = 0; (i < output.Length); i = (i + 1)) {
                            output[i] = (output[i] + (" " + strPostfix));
                        }
                    }
                    return output;
                }
                catch (System.Exception ) {
                }
                // Any exception, including a missing item, produces a single-entry array, so
                // callers that index [0] still get a text.
                return new string[] {
                        string.Format(ReadItemError, itemName)};
            }
            
            /// <summary>
            /// Finds the XML element for itemName. It returns null with error set when the default
            /// file is unusable, and null with no error when neither file has the item.
            /// </summary>
            private static System.Xml.Linq.XElement ReadItem(string itemName, out string error, out string postfix) {
                // Reloads both files if the UI culture changed after the last load, so texts
                // follow a language switch at run time.
                if ((_currentCultureName != System.Globalization.CultureInfo.CurrentUICulture.Name)) {
                    Initialize();
                }
                error = null;
                postfix = null;
                // The default file is the required baseline. Without it, nothing is looked up,
                // even if a culture file would have the item.
                if ((_defaultLangDocRoot == null)) {
                    error = string.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }
                // Per-item fallback: a culture file may translate only some items, and any item it
                // lacks comes from the default file.
                if (((_currentLangDocRoot != null) 
                            && (_currentLangDocRoot.Element(itemName) != null))) {
                    return _currentLangDocRoot.Element(itemName);
                }
                return _defaultLangDocRoot.Element(itemName);
            }
        }
    }
}
