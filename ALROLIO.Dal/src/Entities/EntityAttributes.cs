/*
 * Holds the string names used for the attributes of VisitorsGroup, Group, Lock, ALROLIOUnit,
 * LockPrgItem, UnitSearchResultItem, User, Timer, OffsetTimer, Vacation, HistoryEntry and
 * Interval. The names are grouped by entity, and each field is prefixed with its entity's name.
 * The class has no methods and no state beyond these static readonly fields, so a caller reads a
 * field to get the string instead of writing it inline. Because the fields are static readonly
 * rather than const, they are set when the type is initialized and cannot serve as switch case
 * labels or attribute arguments. For the same reason, other assemblies read the current value at
 * run time. Several fields in different groups hold the same string, so a value alone does not
 * show which entity it belongs to.
 */
namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// Статический класс для хранения имен атрибутов сущностей ALROLIO.
    /// </summary>
    public static class EntityAttributes
    {
        /// <summary>
        /// Список имен атрибутов сущности VisitorsGroup.
        /// </summary>
        public static readonly string VisitorsGroup_AccessPeriod_Start = "AccessPeriod_Start";
        /// <summary>
        /// This pairs with AccessPeriod_Start above. AccessTime below uses the same Start/End
        /// split, so each range is addressed as two separate attribute names rather than one.
        /// </summary>
        public static readonly string VisitorsGroup_AccessPeriod_End = "AccessPeriod_End";
        public static readonly string VisitorsGroup_GroupName = "GroupName";
        public static readonly string VisitorsGroup_GroupNumber = "GroupNumber";
        public static readonly string VisitorsGroup_GroupOperationMode = "GroupOperationMode";
        public static readonly string VisitorsGroup_AccessTime_Start = "AccessTime_Start";
        public static readonly string VisitorsGroup_AccessTime_End = "AccessTime_End";


        /// <summary>
        /// Список имен атрибутов сущности Group.
        /// </summary>
        public static readonly string Group_Name = "Name";


        /// <summary>
        /// Список имен атрибутов сущности Lock.
        /// </summary>
        public static readonly string Lock_Id = "LockId";
        /// <summary>
        /// The value is "Name", the same string held by Group_Name, LockPrgItem_LockName,
        /// Timer_Name and OffsetTimer_Name. Only the field name ties it to a lock, and that field
        /// name (LockName) differs from the value.
        /// </summary>
        public static readonly string Lock_LockName = "Name";
        /// <summary>
        /// This names the whole serial number; the four q-suffixed names further down name its
        /// parts separately.
        /// </summary>
        public static readonly string Lock_SerialNumber = "SerialNumber";
        public static readonly string Lock_TimerAdjustment = "TimerAdjustment";
        public static readonly string Lock_CalendarAdjustment = "CalendarAdjustment";
        public static readonly string Lock_BlockCodeChangeEnabled = "BlockCodeChangeEnabled";
        /// <summary>
        /// The value "CurrentPcDate" drops the "Use" that the field name carries, so anything
        /// matching by string must use the value, not the field name.
        /// </summary>
        public static readonly string Lock_UseCurrentPcDate = "CurrentPcDate";
        public static readonly string Lock_UseDaylightSavingTimeAdjustment = "DaylightSavingTimeAdjustment";
        public static readonly string Lock_Priority = "Priority";
        /// <summary>
        /// The unit type has three names: "ProductType_DB", "ProductType" for the typed one and
        /// "ProductTypeString". The typed value equals ALROLIOUnit_ProductType, whereas
        /// ALROLIOUnit_ProductTypeTyped holds "ProductTypeTyped".
        /// </summary>
        public static readonly string Lock_UnitType = "ProductType_DB";
        public static readonly string Lock_UnitTypeTyped = "ProductType";
        public static readonly string Lock_UnitTypeString = "ProductTypeString";
        /// <summary>
        /// Unlike the unit type above, the typed door mode keeps a "Typed" suffix in its value
        /// ("DoorModeTyped").
        /// </summary>
        public static readonly string Lock_DoorMode = "DoorMode";
        public static readonly string Lock_DoorModeTyped = "DoorModeTyped";
        public static readonly string Lock_PermanentTimer = "PermanentTimer";
        public static readonly string Lock_OffsetTimer = "OffsetTimer";
        /// <summary>
        /// The serial number is split into four names, q1 to q4, alongside the single
        /// Lock_SerialNumber.
        /// </summary>
        public static readonly string Lock_SerialNumber_q1 = "SerialNumber_q1";
        public static readonly string Lock_SerialNumber_q2 = "SerialNumber_q2";
        public static readonly string Lock_SerialNumber_q3 = "SerialNumber_q3";
        public static readonly string Lock_SerialNumber_q4 = "SerialNumber_q4";
        /// <summary>
        /// The MAC address is split into six names, q1 to q6, while UnitSearchResultItem_MacAddress
        /// uses one name for the whole address.
        /// </summary>
        public static readonly string Lock_MacAddress_q1 = "MacAddress_q1";
        public static readonly string Lock_MacAddress_q2 = "MacAddress_q2";
        public static readonly string Lock_MacAddress_q3 = "MacAddress_q3";
        public static readonly string Lock_MacAddress_q4 = "MacAddress_q4";
        public static readonly string Lock_MacAddress_q5 = "MacAddress_q5";
        public static readonly string Lock_MacAddress_q6 = "MacAddress_q6";
        public static readonly string Lock_EnableEnergySavingMode = "EnableEnergySavingMode";
        /// <summary>
        /// These four CycleTime fields sit in the Lock group but have no Lock_ prefix. Their values
        /// are the same strings as UnitSearchResultItem_UseRandomFunction, _ValueStd, _ValueMin and
        /// _ValueSec.
        /// </summary>
        public static readonly string CycleTime_UseRandomFunction = "CycleTime_UseRandomFunction";
        public static readonly string CycleTime_ValueStd = "CycleTime_ValueStd";
        public static readonly string CycleTime_ValueMin = "CycleTime_ValueMin";
        public static readonly string CycleTime_ValueSec = "CycleTime_ValueSec";
        public static readonly string Lock_ProgrammCardsAlways = "ProgrammCardsAlways";
        public static readonly string Lock_NetworkAdapterSN = "NetworkAdapterSN";
        /// <summary>
        /// The value carries a "_Min" suffix that the field name does not.
        /// </summary>
        public static readonly string Lock_SafeLockDelayTime = "SafeLockDelayTime_Min";
        public static readonly string Lock_ALROLIOControlTimer = "ALROLIOControlTimer";

        /// <summary>
        /// Список имен атрибутов сущности ALROLIOUnit.
        /// </summary>
        public static readonly string ALROLIOUnit_Id = "ALROLIOUnitId";
        public static readonly string ALROLIOUnit_ProductType = "ProductType";
        public static readonly string ALROLIOUnit_ProductTypeString = "ProductTypeString";
        public static readonly string ALROLIOUnit_ProductTypeTyped = "ProductTypeTyped";
        public static readonly string ALROLIOUnit_Lock = "Lock";

        /// <summary>
        /// Список имен атрибутов сущности LockPrgItem.
        /// </summary>
        public static readonly string LockPrgItem_LockName = "Name";
        /// <summary>
        /// "Name" and "SerialNumber" here are the same strings as Lock_LockName and
        /// Lock_SerialNumber.
        /// </summary>
        public static readonly string LockPrgItem_SerialNumber = "SerialNumber";
        public static readonly string LockPrgItem_Include = "Include";
        public static readonly string LockPrgItem_DataTransmissionStatus = "DataTransmissionStatus";
        public static readonly string LockPrgItem_DataTransmissionMessage = "DataTransmissionMessage";
        public static readonly string LockPrgItem_VerificationStatus = "VerificationStatus";
        public static readonly string LockPrgItem_VerificationMessage = "VerificationMessage";
        public static readonly string LockPrgItem_BatteryStatus = "BatteryStatus";
        public static readonly string LockPrgItem_AdministrationCode = "AdministrationCode";
        /// <summary>
        /// The parsed serial number uses "SerialNumber_n", which is kept distinct from the plain
        /// "SerialNumber" above.
        /// </summary>
        public static readonly string LockPrgItem_SerialNumberParsed = "SerialNumber_n";
        /// <summary>
        /// "RSSI" is the same string as UnitSearchResultItem_RSSI.
        /// </summary>
        public static readonly string LockPrgItem_RSSI = "RSSI";
        public static readonly string LockPrgItem_LQI = "LQI";
        public static readonly string LockPrgItem_ProgrammingModeCaption = "ProgrammingModeCaption";

        /// <summary>
        /// Список имен атрибутов сущности UnitSearchResultItem.
        /// </summary>
        public static readonly string UnitSearchResultItem_ChannelName = "ChannelName";
        /// <summary>
        /// The channel has two names, "ChannelName" and "Channel", each held separately.
        /// </summary>
        public static readonly string UnitSearchResultItem_Channel = "Channel";
        public static readonly string UnitSearchResultItem_SerialNumber = "SerialNumber";
        public static readonly string UnitSearchResultItem_MacAddress = "MacAddress";
        public static readonly string UnitSearchResultItem_RSSI = "RSSI";
        public static readonly string UnitSearchResultItem_CodeSuccess = "CodeSuccess";
        /// <summary>
        /// Here the type is named "UnitType"/"UnitTypeString", whereas Lock and ALROLIOUnit use
        /// "ProductType" strings for what their fields also call the unit or product type.
        /// </summary>
        public static readonly string UnitSearchResultItem_UnitType = "UnitType";
        public static readonly string UnitSearchResultItem_UnitTypeString = "UnitTypeString";
        /// <summary>
        /// These four values repeat the CycleTime_* strings in the Lock group, so both groups
        /// resolve to identical attribute names.
        /// </summary>
        public static readonly string UnitSearchResultItem_UseRandomFunction = "CycleTime_UseRandomFunction";
        public static readonly string UnitSearchResultItem_ValueStd = "CycleTime_ValueStd";
        public static readonly string UnitSearchResultItem_ValueMin = "CycleTime_ValueMin";
        public static readonly string UnitSearchResultItem_ValueSec = "CycleTime_ValueSec";

        /// <summary>
        /// Список имен атрибутов сущности User.
        /// </summary>
        public static readonly string User_UserId = "UserId";
        public static readonly string User_Photo = "Photo";
        public static readonly string User_NickName = "NickName";
        public static readonly string User_FirstName = "FirstName";
        public static readonly string User_LastName = "LastName";
        public static readonly string User_Timer = "Timer";
        /// <summary>
        /// The field is User_Code, but its value is "OpeningCode".
        /// </summary>
        public static readonly string User_Code = "OpeningCode";
        public static readonly string User_AccessRight = "AccessRight";
        public static readonly string User_Description = "Description";
        public static readonly string User_DisplayName = "DisplayName";
        /// <summary>
        /// There is one serial-number name per key kind. The RemoteKey and SmartDevice strings
        /// match the columns that the SnColumns migration adds to dbo.Users.
        /// </summary>
        public static readonly string User_TransponderSerialNumber = "TransponderSerialNumber";
        public static readonly string User_EKeySerialNumber = "EKeySerialNumber";
        public static readonly string User_RemoteKeySerialNumber = "RemoteKeySerialNumber";
        public static readonly string User_SmartDeviceSerialNumber = "SmartDeviceSerialNumber";


        /// <summary>
        /// Список имен атрибутов сущности Timer.
        /// </summary>
        public static readonly string Timer_Id = "TimerId";
        public static readonly string Timer_Name = "Name";
        /// <summary>
        /// "IsPermanent" is also the value of Vacation_IsPermanent.
        /// </summary>
        public static readonly string Timer_IsPermanent = "IsPermanent";
        public static readonly string Timer_IsGuestTimer = "IsGuestTimer";


        /// <summary>
        /// Список имен атрибутов сущности OffsetTimer.
        /// </summary>
        public static readonly string OffsetTimer_Id = "OffsetTimerId";
        /// <summary>
        /// "Name" again, shared with Group, Lock, LockPrgItem and Timer.
        /// </summary>
        public static readonly string OffsetTimer_Name = "Name";
        public static readonly string OffsetTimer_IsBegin = "IsBegin";
        public static readonly string OffsetTimer_ShiftDateTime = "ShiftDateTime";
        public static readonly string OffsetTimer_Shift = "Shift";


        /// <summary>
        /// Список имен атрибутов сущности Vacation.
        /// </summary>
        public static readonly string Vacation_Id = "VacationId";
        public static readonly string Vacation_DateStart = "DateStart";
        public static readonly string Vacation_DateEnd = "DateEnd";
        public static readonly string Vacation_IsPermanent = "IsPermanent";
        public static readonly string Vacation_Days = "Days";


        /// <summary>
        /// Список имен атрибутов сущности HistoryEntry.
        /// </summary>
        public static readonly string HistoryEntry_UserName = "UserName";
        /// <summary>
        /// Date and Time are kept as two separate names rather than one combined value.
        /// </summary>
        public static readonly string HistoryEntry_Date = "Date";
        public static readonly string HistoryEntry_Time = "Time";
        public static readonly string HistoryEntry_History = "History";


        /// <summary>
        /// Список имен атрибутов сущности Interval.
        /// </summary>
        public static readonly string Interval_IntervalDaysRangeId = "IntervalDaysRangeId";
        /// <summary>
        /// StartTime and EndTime below bound the interval; this Id names the days range it belongs
        /// to.
        /// </summary>
        public static readonly string Interval_StartTime = "StartTime";
        public static readonly string Interval_EndTime = "EndTime";
    }
}
