/*
 * Defines four types: a fixed catalogue of weekday ranges looked up by id, a lock entity, a
 * settings entity with default constants, and a helper that holds cycle-time values. The lock
 * entity persists its configuration through data-annotation mapping and also exposes it read-only
 * through the explicit ILock members. Assigning the lock's ProductType_DB pushes the unit type
 * into its SwitchingTimeFunction, which then resets or clamps its cycle-time fields. The lock's
 * CycleTime_* setters skip writes the helper would refuse, while the helper's own setters throw.
 * The settings entity converts several stored columns to typed values through NotMapped
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using ALROLIO.Common;
using ALROLIO.HW.Interfaces;
using ALROLIO.HW.Data;

namespace ALROLIO.Dal.Entities
{
    /// <summary>
    /// Eleven shared instances with ids 0 to 10: 0 is no day, 1 to 7 are Monday to Sunday, 8 is
    /// Monday to Friday, 9 is Saturday and Sunday, and 10 is every day. The IDaysRange flags are
    /// computed from Id alone.
    /// </summary>
    public class IntervalDaysRange : IDaysRange
    {
        /// <summary>
        /// The Lazy builds the dictionary once, on first use, so the Name and ShortName resource
        /// strings are read at that moment and kept afterwards. ToDictionary throws on a repeated
        /// Id, so any new entry needs an unused id.
        /// </summary>
        private static readonly Lazy<Dictionary<int, IntervalDaysRange>> _intervalWeekRangeDictionary = new Lazy<Dictionary<int, IntervalDaysRange>>(() => new List<IntervalDaysRange>() 
        {
            new IntervalDaysRange() { Id = 0, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Nothing, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Nothing_Short },
            new IntervalDaysRange() { Id = 1, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Monday, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Monday_Short },
            new IntervalDaysRange() { Id = 2, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Tuesday, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Tuesday_Short },
            new IntervalDaysRange() { Id = 3, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Wednesday, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Wednesday_Short },
            new IntervalDaysRange() { Id = 4, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Thursday, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Thursday_Short },
            new IntervalDaysRange() { Id = 5, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Friday, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Friday_Short },
            new IntervalDaysRange() { Id = 6, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Saturday, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Saturday_Short },

            new IntervalDaysRange() { Id = 7, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Sunday, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_Sunday_Short },

            new IntervalDaysRange() { Id = 8, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_MondayFriday, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_MondayFriday_Short },
            new IntervalDaysRange() { Id = 9, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_SaturdaySunday, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_SaturdaySunday_Short },
            new IntervalDaysRange() { Id = 10, Name = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_MondaySunday, ShortName = Localization.LocalizationFiles.UI.IntervalsViewStrings.DaysRange_MondaySunday_Short }
        }
        .ToDictionary(r => r.Id, r => r));

        /// <summary>
        /// Matches the entry with Id 0, whose seven IDaysRange flags are all false.
        /// </summary>
        public const int NothingId = 0;

        /// <summary>
        /// The setter is public, but GetRange and Ranges hand out the shared cached instances, so
        /// changing Id on one of them changes its day flags for every caller.
        /// </summary>
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }

        #region Public Attributes/Methods/Operators
        /// <summary>
        /// Looks the id up in the cached dictionary. An unknown id throws instead of returning
        /// null, e.g. GetRange(8) gives the Monday to Friday entry and GetRange(11) throws
        /// InvalidOperationException.
        /// </summary>
        public static IntervalDaysRange GetRange(int id)
        {
            IntervalDaysRange range = null;
            if (GetRanges().TryGetValue(id, out range))
                return range;

            throw new InvalidOperationException("IntervalDaysRange. Range id is not exist");
        }

        /// <summary>
        /// Returns the dictionary's value collection, which holds the same shared instances that
        /// GetRange returns.
        /// </summary>
        public static IEnumerable<IntervalDaysRange> Ranges { get { return GetRanges().Values; } }
        #endregion Public Attributes/Methods/Operators

        #region Private Methods
        private static Dictionary<int, IntervalDaysRange> GetRanges()
        {
            return _intervalWeekRangeDictionary.Value;
        }
        #endregion Private Methods

        #region IDaysRange
        /// <summary>
        /// These flags are reachable only through IDaysRange. For example, Id 8 sets Monday to
        /// Friday true and Saturday and Sunday false, Id 10 sets all seven true, and Id 0 or any id
        /// outside 0 to 10 sets none.
        /// </summary>
        bool IDaysRange.Monday    { get { return this.Id == 1 || this.Id == 8 || this.Id == 10; } } // 1 - Monday, 8 - Monday-Friday, 10 - Monday-Sunday
        bool IDaysRange.Tuesday   { get { return this.Id == 2 || this.Id == 8 || this.Id == 10; } } // 2 - Tuesday, 8 - Monday-Friday, 10 - Monday-Sunday
        bool IDaysRange.Wednesday { get { return this.Id == 3 || this.Id == 8 || this.Id == 10; } } // 3 - Wednesday, 8 - Monday-Friday, 10 - Monday-Sunday
        bool IDaysRange.Thursday  { get { return this.Id == 4 || this.Id == 8 || this.Id == 10; } } // 4 - Thursday, 8 - Monday-Friday, 10 - Monday-Sunday
        bool IDaysRange.Friday    { get { return this.Id == 5 || this.Id == 8 || this.Id == 10; } } // 5 - Friday, 8 - Monday-Friday, 10 - Monday-Sunday
        bool IDaysRange.Saturday  { get { return this.Id == 6 || this.Id == 9 || this.Id == 10; } } // 6 - Saturday, 9 - Saturday-Sunday, 10 - Monday-Sunday
        bool IDaysRange.Sunday    { get { return this.Id == 7 || this.Id == 9 || this.Id == 10; } } // 7 - Sunday, 9 - Saturday-Sunday, 10 - Monday-Sunday
        #endregion IDaysRange

    }

    /// <summary>
    /// Lock entity whose mapped properties are persisted, and whose ILock members expose the same
    /// values read-only, with a few conversions.
    /// </summary>
    public class Lock : ALROLIOUnitBase<Lock>, ILock, ILockEntity
    {
        #region VisitorsGroups, Units

        public virtual int LockId { get; set; }

        public virtual bool TimerAdjustment { get; set; }

        public virtual bool CalendarAdjustment { get; set; }

        public virtual bool BlockCodeChangeEnabled { get; set; }

        public virtual bool CurrentPcDate { get; set; }

        public virtual bool DaylightSavingTimeAdjustment { get; set; }

        public virtual int Priority { get; set; }

        public virtual int DoorMode { get; set; }

        /// <summary>
        /// The constructor starts this at -1, not 0.
        /// </summary>
        public virtual long HotelLockCounter { get; set; }

        public virtual bool EnableEnergySavingMode { get; set; }

        public virtual bool EnableKeypadForIndoorApplication { get; set; }

        /// <summary>
        /// The constructor sets this to true, so a newly created lock starts out flagged for
        /// programming.
        /// </summary>
        public virtual bool IsProgrammingRequired { get; set; }

        #region Constants

        /// <summary>
        /// Both byte arrays are produced once, when the type initializes, by
        /// SerialNumberFormatter.Parse with '.' as the group separator.
        /// </summary>
        public static byte[] NullSerialNumber = ALROLIO.Common.SerialNumberFormatter.Parse("00.00.00.00", ".");
        public static byte[] NullMacAddress = ALROLIO.Common.SerialNumberFormatter.Parse("00.00.00.00.00.00", ".");

        #endregion

        #region PermanentTimer

        /// <summary>
        /// The ForeignKey attribute pairs this nullable id with the PermanentTimer navigation. Null
        /// means no permanent timer is assigned.
        /// </summary>
        [ForeignKey("PermanentTimer")]
        public virtual int? PermanentTimerId { get; set; }
        public virtual Timer PermanentTimer { get; set; }

        #endregion PermanentTimer

        #region OffsetTimer

        /// <summary>
        /// Pairs this nullable id with the OffsetTimer navigation. Null leaves the lock without an
        /// offset timer.
        /// </summary>
        [ForeignKey("OffsetTimer")]
        public virtual int? OffsetTimerId { get; set; }
        public virtual OffsetTimer OffsetTimer { get; set; }

        #endregion OffsetTimer

        #region ALROLIOControlTimer

        /// <summary>
        /// Pairs this nullable id with the ALROLIOControlTimer navigation, which ILock exposes as
        /// an ITimer.
        /// </summary>
        [ForeignKey("ALROLIOControlTimer")]
        public virtual int? ALROLIOControlTimerId { get; set; }
        public virtual Timer ALROLIOControlTimer { get; set; }

        #endregion ALROLIOControlTimer

        #region Units

        /// <summary>
        /// The constructor sets this to an empty list, so a new lock has a non-null Units
        /// collection unless it is replaced.
        /// </summary>
        public virtual IList<ALROLIOUnit> Units { get; set; }

        #endregion Units

        #region Groups

        /// <summary>
        /// Read by ILock.Users, which flattens the users of every group. The constructor sets it to
        /// an empty list.
        /// </summary>
        public virtual IList<Group> Groups { get; set; }

        #endregion Groups

        #region OnlineInfo

        /// <summary>
        /// Nullable in storage. ILock.DataSetId reports null as Guid.Empty.
        /// </summary>
        public virtual Guid? DataSetId { get; set; }
        public virtual long LastProgrammingTimePoint { get; set; }
        public virtual byte DeltaProgrammingCounter { get; set; }

        /// <summary>
        /// True while one more increment still fits in a byte, e.g. 254 gives true and 255 gives
        /// false, because incrementing 255 would wrap to 0.
        /// </summary>
        public bool IsNextDeltaProgrammingCounterAvailable { get { return DeltaProgrammingCounter < 255; } }
        public virtual bool ProgrammCardsAlways { get; set; }

        #endregion OnlineInfo

        #region VisitorsGroups

        public virtual IList<VisitorsGroup> VisitorsGroups { get; set; }

        #endregion VisitorsGroups

        #region SwitchingTimeFunction

        /// <summary>
        /// This is the stored form of the product type. Its setter also passes the type to
        /// SwitchingTimeFunction, which resets or clamps the cycle-time fields. This relies on the
        /// constructor having created SwitchingTimeFunction first. Until this property is assigned,
        /// the helper holds the enum's default value, so cycle-time values set earlier are kept
        /// only if that default is STE.
        /// </summary>
        public virtual int ProductType_DB
        {
            get { return _unitType; }
            set
            {
                _unitType = value;
                this.SwitchingTimeFunction.UnitType = (ALROLIOUnitType)_unitType;
            }
        }
        /// <summary>
        /// Backing field for ProductType_DB. It is cast to ALROLIOUnitType without a range check.
        /// </summary>
        int _unitType;

        [NotMapped]
        public virtual ALROLIOUnitType ProductType { get { return (ALROLIOUnitType)ProductType_DB; } set { ProductType_DB = (int)value; } }
        [NotMapped]
        public virtual string ProductTypeString { get { return ProductType.Format(); } }

        /// <summary>
        /// When the helper is not defined for the current unit type, the setter returns silently
        /// instead of letting SwitchingTimeFunction throw. The getter always reads through, so a
        /// non-STE lock reports false.
        /// </summary>
        public virtual bool CycleTime_UseRandomFunction
        {
            get { return this.SwitchingTimeFunction.UseRandomFunction; }
            set
            {
                if (!this.SwitchingTimeFunction.IsDefined)
                    return;

                this.SwitchingTimeFunction.UseRandomFunction = value;
            }
        }

        /// <summary>
        /// A write is ignored unless the unit type allows a switching time function. For a non-STE
        /// type the getter returns the -1 that the helper stored on reset.
        /// </summary>
        public virtual int CycleTime_ValueStd
        {
            get { return this.SwitchingTimeFunction.CycleTime_Std; }
            set
            {
                if (!this.SwitchingTimeFunction.IsDefined)
                    return;

                this.SwitchingTimeFunction.CycleTime_Std = value;
            }
        }

        /// <summary>
        /// Same guard as CycleTime_ValueStd. It reads and writes the helper's minute value, whose
        /// offered range is 0 to 59.
        /// </summary>
        public virtual int CycleTime_ValueMin
        {
            get { return this.SwitchingTimeFunction.CycleTime_Minutes; }
            set
            {
                if (!this.SwitchingTimeFunction.IsDefined)
                    return;

                this.SwitchingTimeFunction.CycleTime_Minutes = value;
            }
        }

        /// <summary>
        /// Same guard again, for the seconds value. It is not checked against
        /// CycleTime_SecondsRange here.
        /// </summary>
        public virtual int CycleTime_ValueSec
        {
            get { return this.SwitchingTimeFunction.CycleTime_Seconds; }
            set
            {
                if (!this.SwitchingTimeFunction.IsDefined)
                    return;

                this.SwitchingTimeFunction.CycleTime_Seconds = value;
            }
        }

        /// <summary>
        /// Not persisted itself. Its values reach storage only through the CycleTime_* properties
        /// above, and it can be replaced only inside this class.
        /// </summary>
        [NotMapped]
        public virtual SwitchingTimeFunction SwitchingTimeFunction
        {
            get; private set;
        }

        #endregion SwitchingTimeFunction

        #region LockAdapterInfo

        /// <summary>
        /// The constructor sets this to an empty array rather than null.
        /// </summary>
        public virtual byte[] NetworkAdapterSN { get; set; }

        #endregion LockAdapterInfo

        #region SafeLockDelayTime

        /// <summary>
        /// No range check on assignment. The UI list below offers 0 to 99.
        /// </summary>
        public virtual int SafeLockDelayTime_Min { get; set; }

        [NotMapped]
        public static IEnumerable<int> SafeLockDelayTimeRange_Min { get { return getSafeLockDelayTimeRangeMin(); } }

        /// <summary>
        /// Filled on the first call to getSafeLockDelayTimeRangeMin while it is empty, then
        /// returned as the same shared list with 100 entries, 0 to 99.
        /// </summary>
        static List<int> _safeLockDelayTimeRangeMin = new List<int>();
        static IEnumerable<int> getSafeLockDelayTimeRangeMin()
        {
            if (_safeLockDelayTimeRangeMin.Count == 0)
            {
                for (int i = 0; i <= 99; ++i) _safeLockDelayTimeRangeMin.Add(i);
            }

            return _safeLockDelayTimeRangeMin;
        }

        #endregion SafeLockDelayTime

        #region DoorMode

        /// <summary>
        /// Casts the stored int to and from DoorMode without validation.
        /// </summary>
        [NotMapped]
        public virtual DoorMode DoorModeTyped{ get { return (DoorMode)DoorMode; } set { DoorMode = (int)value; } }

        #endregion DoorMode

        #region Ctor

        /// <summary>
        /// SwitchingTimeFunction is created before anything else, because the ProductType_DB setter
        /// dereferences it. ChannelId, which is not declared in this class, is set to null. Each
        /// collection starts empty.
        /// </summary>
        protected Lock()
        {
            SwitchingTimeFunction = new SwitchingTimeFunction();

            HotelLockCounter = -1;
            ChannelId = null;
            VisitorsGroups = new List<VisitorsGroup>();
            Units = new List<ALROLIOUnit>();
            Groups = new List<Group>();
            NetworkAdapterSN = new byte[] { };
            IsProgrammingRequired = true;
        }

        #endregion Ctor

        #endregion VisitorsGroups, Units

		#region ILock impl
		/// <summary>
		/// A null DataSetId is reported as Guid.Empty.
		/// </summary>
		Guid ILock.DataSetId { get { return DataSetId ?? Guid.Empty; } }
        string ILock.Name { get { return Name; } }
		byte[] ILock.SerialNumber { get { return SerialNumber_n; } }
        bool ILock.TimerAdjustment { get { return TimerAdjustment; } }
        bool ILock.CalendarAdjustment { get { return CalendarAdjustment; } }
        bool ILock.BlockCodeChangeEnabled { get { return BlockCodeChangeEnabled; } }
        bool ILock.CurrentPcDate { get { return CurrentPcDate; } }
        bool ILock.DaylightSavingTimeAdjustment { get { return DaylightSavingTimeAdjustment; } }
        int ILock.Priority { get { return Priority; } }
        int ILock.DoorMode { get { return DoorMode; } }
        long ILock.HotelLockCounter { get { return HotelLockCounter; } }
        bool ILock.EnableEnergySavingMode { get { return EnableEnergySavingMode; } }
        bool ILock.EnableKeypadForIndoorApplication { get { return EnableKeypadForIndoorApplication; } }
        bool ILock.ProgrammCardsAlways { get { return ProgrammCardsAlways; } }
        HW.Interfaces.ITimer ILock.PermanentTimer { get { return PermanentTimer; } }
        HW.Interfaces.ITimer ILock.ALROLIOControlTimer { get { return ALROLIOControlTimer; } }
        HW.Interfaces.IOffsetTimer ILock.OffsetTimer { get { return OffsetTimer; } }

		/// <summary>
		/// Each user appears once, even when reached through several groups: the relation types
		/// from all of that user's groups are combined by Merge, converted by ToHwTypes, and the
		/// results are sorted by NickName. A new list is built on every read.
		/// </summary>
		IList<Tuple<IUser, UserToLockRelationTypes>> ILock.Users
			{
			get
				{
				return Groups.SelectMany(g => g.GroupUsers) // make in-memory collection of pairs and then select user with relation types
					.GroupBy(ug => ug.User, ug => ug.RelationTypes) // result is IGrouping<User, UserToGroupRelationTypes>
					.Select(g => Tuple.Create((IUser) g.Key, g.Merge().ToHwTypes()))
					.OrderBy(u => u.Item1.NickName)
					.ToList();
				}
			}
        /// <summary>
        /// Builds a new list of the units, cast to IUnit, on each read.
        /// </summary>
        IList<HW.Interfaces.IUnit> ILock.Units { get { return Units.Select(u => (HW.Interfaces.IUnit)u).ToList(); } }
        /// <summary>
        /// Converts ProductType through ToUnit, so it follows whatever ProductType_DB holds.
        /// </summary>
        UnitType ILock.Type { get { return ProductType.ToUnit(); } }
        int ILock.SafeLockDelayTime { get { return SafeLockDelayTime_Min; } }

        /// <summary>
        /// These four forward to the Lock properties above, which read the SwitchingTimeFunction
        /// values, including -1 for a unit type that cannot be defined.
        /// </summary>
        bool ILock.CycleTime_UseRandomFunction { get { return this.CycleTime_UseRandomFunction; } }
        int ILock.CycleTime_ValueStd { get { return this.CycleTime_ValueStd; } }
        int ILock.CycleTime_ValueMin { get { return this.CycleTime_ValueMin; } }
        int ILock.CycleTime_ValueSec { get { return this.CycleTime_ValueSec; } }
		#endregion ILock impl
    }

    /// <summary>
    /// Settings entity. The constant defaults below are not applied by its constructor.
    /// </summary>
    public class Setting : Common.EntityBase<Setting>, ISettings
    {
        #region SystemSettings

        /// <summary>
        /// HotelKeyCounter
        /// </summary>
        public virtual int HotelKeyCounter { get; set; }

        #endregion SystemSettings

        #region Single

        public virtual int SettingId { get; set; }

        /// <summary>
        /// The stored DateTime backs the NotMapped StartGuestTime, and EndGuestDateTime backs
        /// EndGuestTime.
        /// </summary>
        public virtual DateTime StartGuestDateTime { get; set; }
        public virtual DateTime EndGuestDateTime { get; set; }

        /// <summary>
        /// Stored form of OperationMode.
        /// </summary>
        public virtual int Mode { get; set; }
        public virtual string CurrentCulture { get; set; }
        public virtual string KeypadCulture { get; set; }
        public virtual bool ProgKeypadLanguage { get; set; }
        public virtual bool IsEnergySavingModeOn { get; set; }
        public virtual bool IsBlockEKeyChannel { get; set; }
        public virtual bool ShowAdminCodeInPlainText { get; set; }
        public virtual string AdminCode { get; set; }
        public virtual string DatabaseIdentifier { get; set; }

        public virtual string ReadHistoryPassword { get; set; }
        public virtual bool UseReadHistoryPassword { get; set; }

        public virtual string DisplayHistoryPassword { get; set; }
        public virtual bool UseDisplayHistoryPassword { get; set; }

        public virtual string CurrentTheme { get; set; }

        public virtual byte AdapterComPortNumber { get; set; }

        public virtual bool AutomaticAdapterSelection { get; set; }

        public virtual string HistoryFolder { get; set; }

        /// <summary>
        /// Stored form of DatabaseVersion.
        /// </summary>
        public virtual int DbVersion { get; set; }

        public virtual long OrderCounter { get; set; }

        public virtual long TimePointCounter { get; set; }

        public virtual int PageSize { get; set; }
        #endregion Single

        #region NotMapped Properties

        /// <summary>
        /// Converts through the DT2Span and Span2DT extensions, so setting the TimeSpan rewrites
        /// the stored DateTime.
        /// </summary>
        [NotMapped]
        public TimeSpan StartGuestTime { get { return StartGuestDateTime.DT2Span(); } set { StartGuestDateTime = value.Span2DT(); } }
        [NotMapped]
        public TimeSpan EndGuestTime { get { return EndGuestDateTime.DT2Span(); } set { EndGuestDateTime = value.Span2DT(); } }
        /// <summary>
        /// A plain cast between Mode and OperationMode, with no range check.
        /// </summary>
        [NotMapped]
        public OperationMode OperationMode { get { return (OperationMode)Mode; } set { Mode = (int)value; } }

        /// <summary>
        /// A cast between the stored int and AppVersion, with no check that the int is a defined
        /// version.
        /// </summary>
        [NotMapped]
        public ALROLIO.Versioning.AppVersion DatabaseVersion { get { return (ALROLIO.Versioning.AppVersion)DbVersion; } set { DbVersion = (int)value; } }
        #endregion NotMapped Properties

        #region Constants

        /// <summary>
        /// None of these defaults is applied inside this class. Whoever creates a Setting has to
        /// assign them.
        /// </summary>
        public const byte DefaultAdapterComPortNumber = 1;

        public const byte DefaultChannelId = 1;
        /// <summary>
        /// A TimeSpan of 9:30, in the same form as StartGuestTime. The default end below is 15:00.
        /// </summary>
        public readonly static TimeSpan DefaultStartGuestTime = new TimeSpan(9, 30, 0);
        public readonly static TimeSpan DefaultEndGuestTime = new TimeSpan(15, 0, 0);
        public const string DefaultCurrentCulture = "en-us";
        public const string DefaultAdminCode = "123456";
        public const string DefaultDatabaseIdentifier = "1234567890123456";
        public const bool DefaultShowAdminCodeInPlainText = false;
        public const string DefaultReadHistoryPassword = "123456";
        public const bool DefaultUseReadHistoryPassword = false;
        public const string DefaultDisplayHistoryPassword = "123456";
        public const bool DefaultUseDisplayHistoryPassword = false;
        public const string DefaultCurrentTheme = "MetropolisDark";

        public const bool DefaultIsBlockEKeyChannel = false;

        public const bool DefaultIsEnergySavingModeOn = false;

        public const bool DefaultAutomaticAdapterSelection = true;

        public const OperationMode DefaultOperationMode = OperationMode.Object;

        /// <summary>
        /// Defined from DefaultCurrentCulture, so changing that constant changes this one too.
        /// </summary>
        public const string DefaultKeypadCulture = DefaultCurrentCulture;

        public const bool DefaultProgKeypadLanguage = false;

        public const int DefaultHotelKeyCounter = 103;

        public const int DefaultPageSize = 100;

        #endregion Constants

    #region Ctor

        /// <summary>
        /// The constructor is empty, so properties keep their type defaults until they are
        /// assigned.
        /// </summary>
        protected Setting() { }

        #endregion Ctor
    }

    /// <summary>
    /// Holds a random flag and a cycle time split into std, minute and second parts, usable only
    /// while UnitType passes CanBeDefinedForUnit. Otherwise UnitType's setter parks the values at
    /// false and -1.
    /// </summary>
    public class SwitchingTimeFunction
    {
        #region UseRandomFunction

        private bool _useRandomFunction;
        public virtual bool UseRandomFunction
        {
            get { return _useRandomFunction; }
            set
            {
                // Throws rather than storing a value for a unit type that does not allow it. The
                // Lock wrappers check IsDefined first to avoid this.
                if (!IsDefined)
                    throw new InvalidOperationException("A switching time function is not defined");

                _useRandomFunction = value;
            }
        }

        #endregion UseRandomFunction

        #region CycleTime_Std

        private int _cycleTime_std;
        public virtual int CycleTime_Std
        {
            get { return _cycleTime_std; }
            set
            {
                if (!IsDefined)
                    throw new InvalidOperationException("A switching time function is not defined");

                _cycleTime_std = value;
            }
        }
        /// <summary>
        /// Each enumeration yields 0 through 17, 18 values, and is generated afresh without
        /// caching.
        /// </summary>
        [NotMapped]
        public static IEnumerable<int> CycleTime_StdRange {get { for (int i = 0; i <= 17; ++i) yield return i; } }

        #endregion CycleTime_Std

        #region CycleTime_Minutes

        private int _cycleTime_Minutes;
        public virtual int CycleTime_Minutes 
        { 
            get { return _cycleTime_Minutes; }
            set
            {
                if (!IsDefined)
                    throw new InvalidOperationException("A switching time function is not defined");

                _cycleTime_Minutes = value;
            }
        }

        /// <summary>
        /// Yields 0 through 59 on each enumeration.
        /// </summary>
        [NotMapped]
        public static IEnumerable<int> CycleTime_MinutesRange { get { for (int i = 0; i <= 59; ++i) yield return i; } }

        #endregion CycleTime_Minutes

        #region CycleTime_Seconds

        private int _cycleTime_Seconds;
        public virtual int CycleTime_Seconds 
        {
            get { return _cycleTime_Seconds; }
            set
            {
                if (!IsDefined)
                    throw new InvalidOperationException("A switching time function is not defined");

                _cycleTime_Seconds = value;
            }
        }

         /// <summary>
         /// Yields 0 through 59, the same as the minutes range.
         /// </summary>
         [NotMapped]
        public static IEnumerable<int> CycleTime_SecondsRange { get { for (int i = 0; i <= 59; ++i) yield return i; } }

        #endregion CycleTime_Seconds

        #region UnitType

        private ALROLIOUnitType _unitType;
        /// <summary>
        /// The new type is stored before IsDefined is checked, since IsDefined reads it. If the
        /// type cannot be defined, the setter writes false and -1 straight to the fields, bypassing
        /// the throwing setters. If it can, negative values are raised to 0 and non-negative ones
        /// are kept, e.g. -1, -1, -1 becomes 0, 0, 0 when switching to STE.
        /// </summary>
        internal virtual ALROLIOUnitType UnitType
        {
            get { return _unitType; }
            set 
            {
                _unitType = value;
                if (!IsDefined)
                {
                    _useRandomFunction = false;
                    _cycleTime_std = -1;
                    _cycleTime_Minutes = -1;
                    _cycleTime_Seconds = -1;
                    return;
                }

                if (_cycleTime_std < 0)
                    _cycleTime_std = 0;
                if (_cycleTime_Minutes < 0)
                    _cycleTime_Minutes = 0;
                if (_cycleTime_Seconds < 0)
                    _cycleTime_Seconds = 0;
            }
        }

        /// <summary>
        /// STE is the only type in the array, so every other value returns false.
        /// </summary>
        public static bool CanBeDefinedForUnit(ALROLIOUnitType unitType)
        {
            return new[]{ALROLIOUnitType.STE}.Contains(unitType);
        }

        /// <summary>
        /// Recomputed from the current UnitType on each read.
        /// </summary>
        public virtual bool IsDefined { get { return CanBeDefinedForUnit(UnitType); } }

        #endregion UnitType
    }
}
