/*
 * Loads data into the AlrolioContext in one of two ways: by reading tables from a SQL Server
 * Compact database, or by parsing data files into groups, locks, users, timers, periods and
 * settings. Each table row becomes a DTO, and ToEntity then builds the entity and records it in an
 * old-id map before the caller adds it to the context. Later conversions look up references in
 * those maps, so loads must run in dependency order: intervals before timers, timers before users,
 * and users and groups before user-group links. The file path builds entities with the Add helpers
 * and links them with the Bind methods, using dictionaries the caller passes from step to step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Helpers;
using ALROLIO.Migration.Data;
using ALROLIO.Migration.Data.Dto;
using ALROLIO.Migration.Exceptions;
using ALROLIO.Versioning;
using OffsetTimer = ALROLIO.Dal.Entities.OffsetTimer;
using DoorMode = ALROLIO.Migration.Data.DoorMode;

namespace ALROLIO.Migration.Logic
{
    /// <summary>
    /// Base for concrete migration strategies, which implement MigrateData by calling these helpers
    /// in the order their source needs. Each instance keeps its own old-id maps, so an instance
    /// serves one migration run.
    /// </summary>
    internal abstract class MigrationStrategy
    {
        #region Properties
        
        protected AlrolioContext _context;            
        protected IEntityFactory _entityFactory;
        protected IVersionStrategy _versionStrategy;     
        /// <summary>
        /// Maps a source TimerId to the Timer built for it. ToEntity(TimerDto) fills it and
        /// ToEntity(UserDto) reads it, so timers must be loaded before users for the timer links to
        /// be set.
        /// </summary>
        private readonly Dictionary<int, Timer> _idToTimer = new Dictionary<int, Timer>();
        /// <summary>
        /// Maps a source GroupId to its new Group. ToEntity(UserGroupDto) reads it, and a group id
        /// that is missing here leaves that link's Group unset.
        /// </summary>
        private readonly Dictionary<int, Group> _idToGroup = new Dictionary<int, Group>();
        /// <summary>
        /// Maps a source UserId to its new User. Users skipped by the filter in LoadUsers never
        /// enter this map, so their user-group rows are dropped later.
        /// </summary>
        private readonly Dictionary<int, User> _idToUser = new Dictionary<int, User>();
        /// <summary>
        /// Maps a source IntervalId to its new Interval. ToEntity(TimerDto) indexes it directly, so
        /// loading a timer before its intervals throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, Interval> _idToInterval = new Dictionary<int, Interval>();
        /// <summary>
        /// Default lock priority.
        /// </summary>
        protected const int DefaultLockPriority = 3;
        /// <summary>
        /// Step in minutes to which AddOffsetTimer rounds each offset timer shift through
        /// AdjustTimeShift.
        /// </summary>
        protected const int OffsetTimerAdjustment = 30;
        /// <summary>
        /// Built over the context's local Users collection, which also reflects users added to the
        /// context later.
        /// </summary>
        private UserNickNameGenerator _userNickNameGenerator;

        #endregion
        #region C'tor

        protected MigrationStrategy(AlrolioContext context, IEntityFactory entityFactory, IVersionStrategy versionStrategy)
        {
            _context = context;            
            _entityFactory = entityFactory;
            _versionStrategy = versionStrategy;            
            // Local is the context's in-memory view of tracked users and does not query the
            // database.
            _userNickNameGenerator = new UserNickNameGenerator(_context.Users.Local);
            // Enumerating each set queries the stored rows, and Remove marks each one for deletion
            // in the context, so the migrated groups, timers and intervals replace rather than add
            // to them.
            _context.Groups.ForEach(group => _context.Groups.Remove(group));
            _context.Timers.ForEach(timer => _context.Timers.Remove(timer));
            _context.Intervals.ForEach(interval => _context.Intervals.Remove(interval));
        }

        #endregion
        #region Methods

        /// <summary>
        /// Same pipeline as LoadPermanentVacations, written through LoadFromQuery. Vacations carry
        /// no old id, so no map is filled and nothing else references them.
        /// </summary>
        protected void LoadOneTimerVacations(SqlCeConnection connection)
        {
            LoadFromQuery("select * from Vacations where IsPermanent=0", connection, GetVacation, ToEntity,
                entity => _context.Vacations.Add(entity));
        }
        
        /// <summary>
        /// Entry point for a concrete strategy. It decides which of the load, add and bind helpers
        /// run and in what order.
        /// </summary>
        public abstract void MigrateData(bool isLocalMode, string connectionString, string password);

        /// <summary>
        /// Generic row pipeline: runs the query, turns each row into a DTO, converts it to an
        /// entity and hands the entity to the action. Rows are processed in the order the adapter
        /// returns them.
        /// </summary>
        protected void LoadFromQuery<TDto, TEntity>(string query, SqlCeConnection connection,
            Func<DataRow, TDto> getDto, Func<TDto, TEntity> toEntity, Action<TEntity> action)
        {
            // DataRows has already materialised every row, so the query finishes before any
            // conversion starts.
            DataRows(query, connection).Select(getDto).Select(toEntity).ForEach(action);
        }

        protected void LoadPermanentVacations(SqlCeConnection connection)
        {
            // Only rows with IsPermanent=1 are read, and each becomes a new Vacation added to the
            // context.
            DataRows("select * from Vacations where IsPermanent=1", connection)
                .Select(GetVacation)               
                .Select(ToEntity)
                .ForEach(vacation => _context.Vacations.Add(vacation));
        }

        protected void LoadGroups(SqlCeConnection connection)
        {
            // Groups must be loaded before LoadUserGroups, because ToEntity(GroupDto) registers
            // each one in _idToGroup under its GroupId.
            DataRows("select * from groups", connection)
                .Select(GetGroup)
                .Select(ToEntity)
                .ForEach(group => _context.Groups.Add(group));
        }

        /// <summary>
        /// Needs LoadUsers and LoadGroups to have run first. A link whose user could not be
        /// resolved is dropped, while a link with an unresolved group is still added with Group
        /// unset.
        /// </summary>
        protected void LoadUserGroups(SqlCeConnection connection)
        {
            DataRows("select * from UserGroups", connection)
                .Select(GetUserGroup)
                .Select(ToEntity)
                .Where(userGroup => userGroup.User != null)
                .ForEach(userGroup => _context.UserGroups.Add(userGroup));
        }

        /// <summary>
        /// UserId and GroupId may be DBNull and map to null ids. RelationType_DB and Order are cast
        /// directly, so a DBNull in either throws InvalidCastException.
        /// </summary>
        protected UserGroupDto GetUserGroup(DataRow row)
        {
            var userId = row["UserId"];
            var groupId = row["GroupId"];

            return new UserGroupDto
            {
                OldUserId = userId == DBNull.Value ? (int?)null : (int) userId,
                OldGroupId = groupId == DBNull.Value ? (int?)null : (int) groupId,
                RelationTypeDb = (int) row["RelationType_DB"],
                Order = (long) row["Order"]                
            };
        }

        /// <summary>
        /// All four columns are cast directly, so each one must be non-null in the source row.
        /// </summary>
        protected GroupDto GetGroup(DataRow row)
        {
            return new GroupDto()
                   {
                       OldId = (int) row["GroupId"],
                       Hidden = (bool) row["Hidden"],
                       Name = (string) row["Name"],
                       Order = (long) row["Order"]
                   };
        }

        protected VacationDto GetVacation(DataRow row)
        {
            return new VacationDto()
                   {
                       DateStart = (DateTime) row["DateStart"], 
                       DateEnd = (DateTime) row["DateEnd"], 
                       IsPermanent = (bool) row["IsPermanent"],
                       Order = (long) row["Order"]
                   };
        }

        /// <summary>
        /// All three timer loaders share LoadTimers and differ only in the TimerType_DB filter.
        /// Each must run after the matching intervals are loaded.
        /// </summary>
        protected void LoadAlrolioControlTimers(SqlCeConnection connection)
        {
            // The type codes match IntervalType_DB in ClearNonAlrolioPeriods: 2 marks ALROLIO Control, 0
            // marks user and 1 marks permanent.
            LoadTimers(connection, 2);
        }

        protected void LoadUserTimers(SqlCeConnection connection)
        {
            LoadTimers(connection, 0);
        }

        protected void LoadPermanentTimers(SqlCeConnection connection)
        {
            LoadTimers(connection, 1);
        }

        /// <summary>
        /// For each timer row, GetTimer runs one more query against IntervalTimers on the same
        /// connection to collect its interval ids.
        /// </summary>
        private void LoadTimers(SqlCeConnection connection, int timerType)
        {
            // timerType is an int formatted into the SQL text, not a parameter.
            DataRows(string.Format("select * from Timers where TimerType_DB={0}", timerType), connection)
                .Select(row => GetTimer(row, connection))
                .Select(ToEntity)
                .ForEach(timer => _context.Timers.Add(timer));
        }

        /// <summary>
        /// Intervals for every type should be loaded before the timers that reference them.
        /// </summary>
        protected void LoadAlrolioControlIntervals(SqlCeConnection connection)
        {
            LoadIntervals(connection, 2);
        }

        protected void LoadUserIntervals(SqlCeConnection connection)
        {
            LoadIntervals(connection, 0);
        }

        protected void LoadPermanentIntervals(SqlCeConnection connection)
        {
            LoadIntervals(connection, 1);
        }

        /// <summary>
        /// Each interval row is registered in _idToInterval under its IntervalId before any timer
        /// conversion reads that map.
        /// </summary>
        private void LoadIntervals(SqlCeConnection connection, int intervalType)
        {
            DataRows(string.Format("select * from intervals where IntervalType_DB={0}", intervalType), connection)
                .Select(GetInterval)
                .Select(ToEntity)
                .ForEach(interval => _context.Intervals.Add(interval));
        }

        /// <summary>
        /// Users are read one row at a time, and each row may trigger a UserDetails lookup in
        /// GetUser. Rows whose detail first name is exactly "VU_" are skipped before conversion, so
        /// they never get an entity or a map entry. Users without a detail are kept.
        /// </summary>
        protected void LoadUsers(SqlCeConnection connection)
        {
            DataRows("select * from Users", connection)
                .Select(row => GetUser(row, connection))
                .Where(user => user.UserDetail == null || !"VU_".Equals(user.UserDetail.FirstName))
                .Select(ToEntity)
                .ForEach(user => _context.Users.Add(user));
        }

        /// <summary>
        /// The source column StartDateTime is stored in the DTO property spelled StarDateTime,
        /// which ToEntity(IntervalDto) reads back.
        /// </summary>
        protected IntervalDto GetInterval(DataRow row)
        {
            return new IntervalDto()
                   {
                       OldId = (int) row["IntervalId"],
                       IntervalDaysRangeId = (int) row["IntervalDaysRangeId"],
                       StarDateTime = (DateTime) row["StartDateTime"],
                       EndDateTime = (DateTime) row["EndDateTime"],
                       IntervalTypeDb = (int) row["IntervalType_DB"],
                       Order = (long) row["Order"]
                   };
        }

        /// <summary>
        /// Fills the timer's interval id list from the IntervalTimers join table. Each id must
        /// already be in _idToInterval by the time ToEntity(TimerDto) runs.
        /// </summary>
        private TimerDto GetTimer(DataRow row, SqlCeConnection connection)
        {
            var timer = new TimerDto()
                        {
                            OldId = (int) row["TimerId"],
                            Name = (string) row["Name"],
                            TimerDbType = (int) row["TimerType_DB"],
                            IsGuestTimer = (bool) row["IsGuestTimer"],
                            Order = (long) row["Order"]
                        };

            // timer.OldId is an int formatted into the SQL text. A timer with no join rows gets an
            // empty list and ends up with no intervals.
            var intervalIds = DataRows(
                string.Format("select Interval_IntervalId from IntervalTimers where Timer_TimerId={0}",
                    timer.OldId), connection)
                .Select(r => (int) r["Interval_IntervalId"])                
                .ToList();

            timer.IntervalIds = intervalIds;

            return timer;
        }


        /// <summary>
        /// Fills a DataSet from the query and returns the first table's rows as a fully built list,
        /// so callers can enumerate it and issue further queries on the same connection.
        /// </summary>
        private static IEnumerable<DataRow> DataRows(string query, SqlCeConnection connection)
        {
            var da = new SqlCeDataAdapter(new SqlCeCommand(query, connection));
            var ds = new DataSet();

            da.Fill(ds);
            var table = ds.Tables[0];

            return Enumerable.Range(0, table.Rows.Count).Select(index => table.Rows[index]).ToList();
        }

        #region Convert Dtos To Entities


        /// <summary>
        /// Throws ArgumentException if two group rows share a GroupId, because Dictionary.Add
        /// rejects duplicate keys.
        /// </summary>
        public Group ToEntity(GroupDto dto) 
        {
            var group = _entityFactory.CreateEntity<Group>();
            group.Name = dto.Name;
            group.Hidden = dto.Hidden;
            group.Order = dto.Order;

            _idToGroup.Add(dto.OldId, group);

            return group;
        }

        /// <summary>
        /// Each side is linked only when its old id is present and already mapped. Otherwise that
        /// navigation property keeps whatever value the entity factory gave it.
        /// </summary>
        public UserGroup ToEntity(UserGroupDto dto)
        {
            var userGroup = _entityFactory.CreateEntity<UserGroup>();

            if (dto.OldGroupId.HasValue && _idToGroup.ContainsKey(dto.OldGroupId.Value))
                userGroup.Group = _idToGroup[dto.OldGroupId.Value];
            
            if (dto.OldUserId.HasValue && _idToUser.ContainsKey(dto.OldUserId.Value))
                userGroup.User = _idToUser[dto.OldUserId.Value];

            userGroup.RelationType_DB = dto.RelationTypeDb;            
            userGroup.Order = dto.Order;

            return userGroup;
        }

        /// <summary>
        /// Always gives the user a fresh UserDetail, even when the source had none. Nullable
        /// numbers default to 0 and nullable hand flags to false. Throws ArgumentException on a
        /// duplicate UserId.
        /// </summary>
        public User ToEntity(UserDto dto)
        {
            var user = _entityFactory.CreateEntity<User>();
            user.UserDetail  = _entityFactory.CreateEntity<UserDetail>();
            user.NickName = dto.NickName;
            user.OpeningCode = dto.OpeningCode;
            user.Right = dto.Right ?? 0;
            user.SlotNr1 = dto.SlotNr1 ?? 0;
            user.SlotNr2 = dto.SlotNr2 ?? 0;
            user.IsFsPremium1 = dto.IsFsPremium1;
            user.IsFsPremium2 = dto.IsFsPremium2;
            user.FingerType1 = dto.FingerType1 ?? 0;
            user.FingerType2 = dto.FingerType2 ?? 0;
            user.RightHand1 = dto.RightHand1 ?? false;
            user.RightHand2 = dto.RightHand2 ?? false;
            user.Biocode1 = dto.BioCode1;
            user.Biocode2 = dto.BioCode2;
            user.TransponderType = dto.TransponderType;
            user.Order = dto.Order; 

            // A missing or not uniquely found detail row leaves dto.UserDetail null and yields
            // empty first and last names.
            if (dto.UserDetail != null)
            {
                user.UserDetail.FirstName = dto.UserDetail.FirstName;
                user.UserDetail.LastName = dto.UserDetail.LastName;
            }
            else
            {
                user.UserDetail.FirstName = string.Empty;
                user.UserDetail.LastName = string.Empty;
            }

            // The timer link is set only when the source TimerId was loaded by an earlier
            // LoadTimers call. An unknown or null id leaves the user without a timer.
            if (dto.TimerId != null && _idToTimer.ContainsKey(dto.TimerId.Value))
                user.Timer = _idToTimer[dto.TimerId.Value];

            _idToUser.Add(dto.OldId, user);

            return user;
        }

        /// <summary>
        /// Vacations are not entered into any old-id map, because nothing else in the migration
        /// refers to them.
        /// </summary>
        public Vacation ToEntity(VacationDto dto)
        {
            var vacation = _entityFactory.CreateEntity<Vacation>();
            vacation.DateStart = dto.DateStart;
            vacation.DateEnd = dto.DateEnd;
            vacation.IsPermanent = dto.IsPermanent;
            vacation.Order = dto.Order;

            return vacation;
        }

        public Interval ToEntity(IntervalDto dto)
        {
            var interval = _entityFactory.CreateEntity<Interval>();
            interval.IntervalDaysRangeId = dto.IntervalDaysRangeId;
            interval.StartDateTime = dto.StarDateTime;
            interval.EndDateTime = dto.EndDateTime;            
            interval.IntervalType_DB = dto.IntervalTypeDb;
            interval.Order = dto.Order;

            _idToInterval.Add(dto.OldId, interval);

            return interval;
        }

        /// <summary>
        /// Resolves each interval id through _idToInterval and then registers the timer under its
        /// old TimerId for later user conversion.
        /// </summary>
        public Timer ToEntity(TimerDto dto)
        {
            var timer = _entityFactory.CreateEntity<Timer>();
            timer.Name = dto.Name;
            timer.IsGuestTimer = dto.IsGuestTimer;
            timer.Order = dto.Order;
            timer.TimerType_DB = dto.TimerDbType;
            timer.Intervals = new List<Interval>();
            
            // The indexer throws KeyNotFoundException for an id whose interval was not loaded, for
            // example when a timer references an interval of a type that has not been loaded yet.
            dto.IntervalIds.ForEach(id => timer.Intervals.Add(_idToInterval[id]));

            _idToTimer.Add(dto.OldId, timer);

            return timer;
        }

        /// <summary>
        /// Builds the user DTO from the Users row, then fetches at most one UserDetails row by
        /// UserDetailId through a parameterised query on the same connection.
        /// </summary>
        protected UserDto GetUser(DataRow row, SqlCeConnection connection)
        {
            var user = new UserDto
                       {
                           OldId = (int) row["UserId"],
                           NickName = (string) row.GetOrNull("NickName"),
                           OpeningCode = (string) row.GetOrNull("OpeningCode"),
                           Right = (int?) row.GetOrNull("Right"),
                           SlotNr1 = (int?) row.GetOrNull("SlotNr1"),
                           SlotNr2 = (int?) row.GetOrNull("SlotNr2"),
                           IsFsPremium1 = (bool?) row.GetOrNull("IsFsPremium1"),
                           IsFsPremium2 = (bool?) row.GetOrNull("IsFsPremium2"),
                           FingerType1 = (int?) row.GetOrNull("FingerType1"),
                           FingerType2 = (int?) row.GetOrNull("FingerType2"),
                           RightHand1 = (bool?) row.GetOrNull("RightHand1"),
                           RightHand2 = (bool?) row.GetOrNull("RightHand2"),
                           BioCode1 = (byte[]) row.GetOrNull("BioCode1"),
                           BioCode2 = (byte[]) row.GetOrNull("BioCode2"),
                           TransponderType = (int) row.GetOrNull("TransponderType"),
                           TimerId = (int?) row.GetOrNull("TimerId"),
                           Order = (long) row.GetOrNull("Order"),                           
                       };

            var detailId = row["UserDetailId"];

            // A DBNull UserDetailId skips the lookup entirely, leaving UserDetail null.
            if (!DBNull.Value.Equals(detailId))
            {
                var command = new SqlCeCommand("select * from UserDetails where UserDetailId = @UserDetailId", connection);
                command.Parameters.AddWithValue("@UserDetailId", detailId);
                var da = new SqlCeDataAdapter(command);
                var ds = new DataSet();

                da.Fill(ds);
                var details = ds.Tables[0].Rows;

                // Zero or several matching detail rows are both ignored, so the user keeps a null
                // detail and gets empty names during conversion.
                if (details.Count == 1)
                {
                    user.UserDetail = GetUserDetail(details[0]);
                }
            }

            return user;
        }

        /// <summary>
        /// Null first or last names become empty strings, so the resulting detail never carries
        /// null names.
        /// </summary>
        protected UserDetailDto GetUserDetail(DataRow row)
        {
            return new UserDetailDto
            {
                FirstName = (string) row.GetOrNull("FirstName") ?? string.Empty,
                LastName = (string) row.GetOrNull("LastName") ?? string.Empty,
            };
        }

        #endregion

        /// <summary>
        /// Rounds a shift to the nearest multiple of adjMinutes, with halves rounding away from
        /// zero. Example with 30: 47 min gives remainder 17, which is at least 15, so 30 rounds up
        /// to 60. 40 min gives remainder 10, so it rounds to 30. -47 min gives remainder -17, so it
        /// rounds to -60. An adjMinutes of zero throws DivideByZeroException.
        /// </summary>
        protected static TimeSpan AdjustTimeShift(TimeSpan shift, int adjMinutes)
        {
            // The cast truncates fractional minutes only for the remainder. The fraction stays in
            // the result, so 47.5 min becomes 60.5 min.
            var minutesDiff = (int) shift.TotalMinutes % adjMinutes;
            if (minutesDiff == 0)
                return shift;

            var tShift = shift - TimeSpan.FromMinutes(minutesDiff);
            // With an odd adjMinutes the integer half rounds down. For 15, half is 7, so a
            // remainder of 7 already rounds away from zero.
            if (Math.Abs(minutesDiff) >= adjMinutes / 2)
            {
                return minutesDiff > 0
                           ? tShift + TimeSpan.FromMinutes(adjMinutes)
                           : tShift - TimeSpan.FromMinutes(adjMinutes);
            }
            return tShift;
        }

        /// <summary>
        /// Returns the path of the first file whose name ends with fileExt, in whatever order
        /// Directory.GetFiles lists them. Returns null when the folder does not exist or nothing
        /// matches.
        /// </summary>
        protected static string GetFile(string folder, string fileExt)
        {
            if (!Directory.Exists(folder))
                return null;
            var lFiles = Directory.GetFiles(folder, "*" + fileExt);
            return lFiles.Length == 0 ? null : lFiles[0];
        }

        /// <summary>
        /// A null path, a missing file and a zero-length file all count as empty, because
        /// File.Exists returns false for null. The file loaders use this to skip absent input.
        /// </summary>
        protected static bool IsFileNullOrEmpty(string filePath)
        {
            if (!File.Exists(filePath))
                return true;
            var fi = new FileInfo(filePath);
            return fi.Length == 0;
        }

        #endregion        
        #region Protected Methods

        /// <summary>
        /// Copies the calendar entry's permanence flag and date range into a new Vacation and adds
        /// it to the context.
        /// </summary>
        protected Vacation AddVacation(HolidayCalendar calend)
        {
            var vacation = _entityFactory.CreateEntity<Vacation>();
            vacation.IsPermanent = calend.IsPermanent;
            vacation.DateStart = calend.DateBegin;
            vacation.DateEnd = calend.DateEnd;            
            _context.Vacations.Add(vacation);

            return vacation;
        }

        /// <summary>
        /// Timers created here are never guest timers. The guest timer must already exist in the
        /// database for LoadPeriods.
        /// </summary>
        protected Timer AddTimer(string name, IntervalTimerType timerType)
        {
            var timer = _entityFactory.CreateEntity<Timer>();
            timer.Name = name;
            timer.IsGuestTimer = false;
            timer.TimerType = timerType;
            _context.Timers.Add(timer);

            return timer;
        }

        /// <summary>
        /// Day is stored as the interval's IntervalDaysRangeId. Timers starts as an empty list so
        /// that LoadPeriods can attach timer sets and the guest timer.
        /// </summary>
        protected Interval AddInterval(Period period, IntervalTimerType type)
        {
            var interval = _entityFactory.CreateEntity<Interval>();
            interval.IntervalDaysRangeId = (int)period.Day;
            interval.StartTime = period.BeginTime;
            interval.EndTime = period.EndTime;
            interval.IntervalType = type;
            interval.Timers = new List<Timer>();
            _context.Intervals.Add(interval);

            return interval;
        }

        /// <summary>
        /// Example: a shift of 1 h 44 min, which is 104 minutes, leaves remainder 14, below 15, so
        /// it is stored as 1 h 30 min. A shift of 1 h 46 min becomes 2 h.
        /// </summary>
        protected OffsetTimer AddOffsetTimer(Data.OffsetTimer timer, OffsetTimerInitialFile offsInitFile)
        {
            var offsetTimer = _entityFactory.CreateEntity<OffsetTimer>();
            offsetTimer.Name = timer.KeyName;
            offsetTimer.IsBegin = timer.IsBeginShift(offsInitFile);
            offsetTimer.Shift = AdjustTimeShift(timer.Shift, OffsetTimerAdjustment);
            _context.OffsetTimers.Add(offsetTimer);

            return offsetTimer;
        }

        /// <summary>
        /// Serial number quarters are copied only when the source serial is not empty. Priority
        /// starts at DefaultLockPriority, and AssignDataToLock may later replace it from the
        /// priorities list.
        /// </summary>
        protected Lock AddLock(LockData lkd)
        {
            var lock_ = _entityFactory.CreateEntity<Lock>();
            lock_.Name = lkd.LockName;            
            if (!lkd.SerialNumber.IsEmpty)
            {
                lock_.SerialNumber_q1 = lkd.SerialNumber.Q1;
                lock_.SerialNumber_q2 = lkd.SerialNumber.Q2;
                lock_.SerialNumber_q3 = lkd.SerialNumber.Q3;
                lock_.SerialNumber_q4 = lkd.SerialNumber.Q4;
            }
            lock_.TimerAdjustment = lkd.TimerProgramming;
            lock_.CalendarAdjustment = lkd.CalenderProgramming;
            lock_.BlockCodeChangeEnabled = lkd.UserCodeChange;            
            lock_.CurrentPcDate = lkd.AcceptCurrentTime;            
            lock_.DaylightSavingTimeAdjustment = lkd.AutomaticTimeSwitchover;            
            lock_.Priority = DefaultLockPriority;
             _context.Locks.Add(lock_);

            return lock_;
        }

        /// <summary>
        /// Creates one unit entity per unit configuration entry and adds it to the context. The
        /// caller attaches it to its lock.
        /// </summary>
        protected ALROLIOUnit AddUnit(UnitConfigLock confUnit)
        {
            var unit = _entityFactory.CreateEntity<ALROLIOUnit>();
            unit.Name = confUnit.Name;
            if (!confUnit.SerialNumber.IsEmpty)
            {
                unit.SerialNumber_q1 = confUnit.SerialNumber.Q1;
                unit.SerialNumber_q2 = confUnit.SerialNumber.Q2;
                unit.SerialNumber_q3 = confUnit.SerialNumber.Q3;
                unit.SerialNumber_q4 = confUnit.SerialNumber.Q4;
            }
            unit.ProductTypeTyped = confUnit.UnitType;            
             _context.Units.Add(unit);

            return unit;
        }

        /// <summary>
        /// For RFID users the e-key serial and code are cleared and the transponder type, serial
        /// number and code are taken from the RFID data. When IsFsPremium has any value, true or
        /// false, the description is cleared and the slot number is set.
        /// </summary>
        protected User AddUser(UserData user)
        {
            var usr = AddUserLight(user);
            if (user.IsRfid)
            {
                usr.EKeySerialNumber = null;
                usr.EKeyCode = null;                
                usr.TransponderType = (int) user.RfidType;
                usr.TransponderSerialNumber = user.EKeyRfidSerialNumber;
                usr.TransponderCode = user.EKeyRfidCode;
            }
            usr.IsFsPremium1 = user.IsFsPremium;
            if (user.IsFsPremium.HasValue)
            {
                usr.Description = null;
                usr.SlotNr1 = user.SlotNumber;
            }
            return usr;
        }

        /// <summary>
        /// Creates a user with an empty UserDetail and registers both in the context. Callers fill
        /// in the user's fields afterwards.
        /// </summary>
        protected User AddUserLight(IUserDataLight user)
        {
            var usr = _entityFactory.CreateEntity<User>();
            usr.UserDetail = _entityFactory.CreateEntity<UserDetail>();
            _context.Users.Add(usr);

            return usr;
        }

        protected Group AddGroup(GroupAdjustment grp)
        {
            return AddGroup(grp.Name, false);
        }

        /// <summary>
        /// Locks starts as an empty list so that BindGroupsToLocks can add to it.
        /// </summary>
        protected Group AddGroup(string name, bool isHidden)
        {
            var group = _entityFactory.CreateEntity<Group>();
            group.Name = name;
            group.Hidden = isHidden;
            group.Locks = new List<Lock>();
            _context.Groups.Add(group);

            return group;
        }

        /// <summary>
        /// A fingerprint-enabled assignment gets relation type Finger1, and any other gets Code.
        /// </summary>
        protected void AddGroupToUser(User user, Group group, bool isFingerprintEnabled)
        {
            var userGroup = _entityFactory.CreateEntity<UserGroup>();
            userGroup.User = user;
            userGroup.Group = group;
            userGroup.RelationTypes = isFingerprintEnabled
                 ? UserToGroupRelationTypes.Finger1
                 : UserToGroupRelationTypes.Code;
            _context.UserGroups.Add(userGroup);
        }

        /// <summary>
        /// Cycle time hours, minutes and seconds are written only when the random function is off.
        /// With it on, the lock keeps its previous cycle time values.
        /// </summary>
        protected void AssignUnitConfigToLockLight(Lock lockData, IUnitConfigurationLight unitConfig)
        {
            lockData.ProductType = unitConfig.UnitType;
            lockData.CycleTime_UseRandomFunction = unitConfig.IsRandomFunction;
            if (!unitConfig.IsRandomFunction)
            {
                lockData.CycleTime_ValueStd = (int)unitConfig.CycleTimeHour;
                lockData.CycleTime_ValueMin = (int)unitConfig.CycleTimeMinute;
                lockData.CycleTime_ValueSec = (int)unitConfig.CycleTimeSecond;
            }
        }

        /// <summary>
        /// Each unit entry becomes a new unit added to the context and to lockData.Units, which
        /// must already be non-null.
        /// </summary>
        protected void AssignUnitConfigToLock(Lock lockData, UnitConfiguration unitConfig)
        {
            AssignUnitConfigToLockLight(lockData, unitConfig);

            foreach (var unit in unitConfig.Units)
            {
                lockData.Units.Add(AddUnit(unit));
            }
        }

        protected void ClearNonAlrolioPeriods()
        {
            // Loading the non-ALROLIO intervals and then clearing Local marks them all for deletion.
            // Intervals with type 2 are kept.
            _context.Intervals.Where(p => p.IntervalType_DB != 2).Load();
            _context.Intervals.Local.Clear();
        }

        #endregion
        #region Private Data Processing Routines

        protected void InitCommonSettings(InitialFile1 initFile1, InitialFile2 initFile2)
        {
            InitCommonSettings(initFile1, initFile2, null, null);
        }

        /// <summary>
        /// Each source is optional: a null file or mode leaves its settings unchanged. Exactly one
        /// Settings row is required. None throws MigrationException, and more than one makes
        /// SingleOrDefault throw InvalidOperationException.
        /// </summary>
        protected void InitCommonSettings(InitialFile1 initFile1, InitialFile2 initFile2, OffsetTimerInitialFile offsInitFile, RfidMode rfidMode)
        {
            var setting = _context.Settings.SingleOrDefault();
            if (setting == null)
                throw new MigrationException("The database is in incorrect state. Settings do not exist.");
            if (initFile1 != null)
            {
                setting.CurrentCulture = initFile1.Culture;
                // Automatic adapter selection is used only when initFile2 exists and requests port
                // auto-detection. Otherwise the fixed COM port from initFile1 is stored and
                // auto-selection turns off.
                if (initFile2 != null && initFile2.IsAutoDetectComPort)
                    setting.AutomaticAdapterSelection = true;
                else
                {
                    setting.AutomaticAdapterSelection = false;
                    setting.AdapterComPortNumber = initFile1.ComPort;
                }
            }
            if (offsInitFile != null)
            {
                setting.StartGuestTime = offsInitFile.StartOpeningTime;
                setting.EndGuestTime = offsInitFile.EndOpeningTime;
            }
            if (rfidMode != null)
            {
                setting.OperationMode = rfidMode.Mode;
            }
        }

        /// <summary>
        /// Links the user to each assigned lock through that lock's group. A lock with no group
        /// gets a hidden unnamed group first, so later users assigned to the same lock reuse it.
        /// </summary>
        protected void BindLocksToUser(User user, IUserDataLight userData, Dictionary<LockData, Lock> locksDict)
        {
            foreach (var i in locksDict)
            {
                if (!userData.IsLockAssigned(i.Key.Index))
                    continue;
                var groups = i.Value.Groups;
                if (groups.Count == 0)
                {
                    groups.Add(AddGroup(null, true));
                }
                // Single throws InvalidOperationException if the lock already has more than one
                // group. Links made here always use the Code relation.
                AddGroupToUser(user, groups.Single(), false);
            }
        }

        /// <summary>
        /// Position i in the enumeration of groupsDict is treated as group index i in the user's
        /// assignment data, and IsGroupAssigned also reports whether that assignment is by
        /// fingerprint.
        /// </summary>
        protected void BindGroupsToUser(User user, UserData userData, Dictionary<GroupAdjustment, Group> groupsDict)
        {
            for (var i = 0; i < groupsDict.Count; i++)
            {
                bool isFingerPrint;
                if (userData.IsGroupAssigned(i, out isFingerPrint))
                    AddGroupToUser(user, groupsDict.ElementAt(i).Value, isFingerPrint);
            }
        }

        /// <summary>
        /// Compares every group with every lock and adds the lock to each group whose lock set
        /// contains that lock's index.
        /// </summary>
        protected void BindGroupsToLocks(Dictionary<GroupAdjustment, Group> groupsDict, Dictionary<LockData, Lock> locksDict)
        {
            foreach (var grp in groupsDict)
            {
                foreach (var lk in locksDict)
                {
                    if (grp.Key.IsLockInSet(lk.Key.Index))
                    {
                        grp.Value.Locks.Add(lk.Value);
                    }
                }
            }
        }

        /// <summary>
        /// A missing or empty calendar file adds nothing. Otherwise every calendar entry becomes
        /// one vacation in the context.
        /// </summary>
        protected void LoadCalendars(string calendsFile)
        {
            if (IsFileNullOrEmpty(calendsFile))
                return;
            var calends = HolidayCalendar.Load(calendsFile);
            foreach (var calend in calends)
            {
                AddVacation(calend);
            }
        }

        /// <summary>
        /// A missing or empty file yields no sets and no timers. Otherwise each set gets a new
        /// timer of the given type, stored in timersDict under that set. The returned sets are what
        /// LoadPeriods and AssignDataToLock look up later.
        /// </summary>
        protected IList<TimerSet> LoadTimerSets(string tsFile, IntervalTimerType timerType, int maxTsCount, int periodsCount, Dictionary<TimerSet, Timer> timersDict)
        {
            var tss = IsFileNullOrEmpty(tsFile)
                          ? new List<TimerSet>()
                          : TimerSet.Load(tsFile, periodsCount);
            if (tss.Count > maxTsCount)
            {
                // Any type other than ALROLIOControl and User is reported as Permanent in the
                // error message.
                var message = "Permanent";
                if (timerType == IntervalTimerType.ALROLIOControl)
                    message = "ALROLIO Control";
                else if (timerType == IntervalTimerType.User)
                    message = "User";
                throw new MigrationException(
                    string.Format("The number of user timer sets does not match the current version. {0} timer sets number must be at most {1}.", message,
                                  maxTsCount));
            }
            foreach (var ts in tss)
            {
                // The indexer overwrites rather than throws, so a set that compares equal to an
                // earlier one replaces that one's entry while both timers stay in the context.
                timersDict[ts] = AddTimer(ts.Name, timerType);
            }
            return tss;
        }

        /// <summary>
        /// The file lists all user periods first and then all permanent periods. Example: with 20
        /// user and 10 permanent periods the file must hold 30, and entry 25 becomes permanent
        /// period 5, tested with IsPeriodInSet(5). Every set passed in must already be a key in
        /// timersDict, or the lookup throws.
        /// </summary>
        protected void LoadPeriods(string periodsFile, int permanentPeriodsCount, int userPeriodsCount, IEnumerable<TimerSet> userTimerSets, IEnumerable<TimerSet> permTimerSets, RfidMode rfidMode, Dictionary<TimerSet, Timer> timersDict)
        {
            if (IsFileNullOrEmpty(periodsFile))
                return;
            // Existing non-ALROLIO intervals are marked for deletion before the file is validated,
            // so the count check below runs after that removal.
            ClearNonAlrolioPeriods();
            var periods = Period.Load(periodsFile);
            if (periods.Count != userPeriodsCount + permanentPeriodsCount)
                throw new MigrationException(
                    string.Format("The number of periods does not match the current version. User periods number must be {0}, permanent periods number must be {1}.", userPeriodsCount,
                                  permanentPeriodsCount));
            // Requires exactly one guest timer in the database. Two or more make SingleOrDefault
            // throw InvalidOperationException.
            var timer = _context.Timers.SingleOrDefault(t => t.IsGuestTimer);
            if (timer == null)
                throw new MigrationException("The database is in incorrect state. Guest Timer does not exist.");
            for (var i = 0; i < userPeriodsCount; i++)
            {
                var period = periods[i];
                var interval = AddInterval(period, IntervalTimerType.User);
                foreach (var ts in userTimerSets)
                {
                    if (ts.IsPeriodInSet(i))
                    {
                        interval.Timers.Add(timersDict[ts]);
                    }
                }
                // Only user periods can receive the guest timer, and only when an RFID mode is
                // supplied and marks that period index.
                if (rfidMode != null && rfidMode.IsPeriodInGuestTimer(i))
                {
                    interval.Timers.Add(timer);
                }
            }
            var permIndexStart = userPeriodsCount;
            for (var i = 0; i < permanentPeriodsCount; i++)
            {
                var period = periods[i + permIndexStart];
                var interval = AddInterval(period, IntervalTimerType.Permanent);
                foreach (var ts in permTimerSets)
                {
                    if (ts.IsPeriodInSet(i))
                    {
                        interval.Timers.Add(timersDict[ts]);
                    }
                }
            }
        }

        /// <summary>
        /// Without an offset initial file no offset timers are loaded, even if offsFile has
        /// content. Each loaded timer is added through AddOffsetTimer and recorded in
        /// offsetTimersDict for AssignDataToLock.
        /// </summary>
        protected IList<Data.OffsetTimer> LoadOffsetTimers(string offsFile, OffsetTimerInitialFile offsInitFile, int offsetTimersCount, Dictionary<Data.OffsetTimer, OffsetTimer> offsetTimersDict)
        {
            if (offsInitFile == null)
                return new List<Data.OffsetTimer>();
            var offsetTimers = IsFileNullOrEmpty(offsFile)
                ? new List<Data.OffsetTimer>()
                : Data.OffsetTimer.Load(offsFile);
            if (offsetTimers.Count > offsetTimersCount)
                throw new MigrationException(
                    string.Format("The number of offset timers does not match the current version. Offset timers number must be at most {0}.", offsetTimersCount));
            foreach (var timer in offsetTimers)
            {
                offsetTimersDict[timer] = AddOffsetTimer(timer, offsInitFile);
            }
            return offsetTimers;
        }

        /// <summary>
        /// Every per-lock list is indexed by lkd.Index. A null list, or one too short for that
        /// index, leaves the lock field as it was. Example: with 4 priorities, lock index 5 keeps
        /// DefaultLockPriority. permTimerSets and offsetTimers are used without a null check and
        /// must be non-null.
        /// </summary>
        protected void AssignDataToLock(Lock lockData, LockData lkd, LockEmi locksEmi, IList<LockPriority> priorities, IList<UnitConfiguration> unitConfigs, IList<RadioChannel> radioChannels, IList<DoorMode> doorModes, IList<LockPermanentTimer> lockPermTimers, IList<TimerSet> permTimerSets, Dictionary<TimerSet, Timer> timersDict, IList<Data.OffsetTimer> offsetTimers, Dictionary<Data.OffsetTimer, OffsetTimer> offsetTimersDict)
        {
            if (locksEmi != null)
                lockData.EnableEnergySavingMode = locksEmi.IsLockEmi(lkd.Index);
            if (priorities != null && lkd.Index < priorities.Count)
                lockData.Priority = (int)priorities[lkd.Index].Priority;
            if (unitConfigs != null && lkd.Index < unitConfigs.Count)
                AssignUnitConfigToLock(lockData, unitConfigs[lkd.Index]);
            if (radioChannels != null && lkd.Index < radioChannels.Count)
                lockData.ChannelId = radioChannels[lkd.Index].LockChannel;
            if (doorModes != null && lkd.Index < doorModes.Count)
                lockData.DoorModeTyped = doorModes[lkd.Index].Mode;
            if (lockPermTimers != null && lkd.Index < lockPermTimers.Count)
            {
                var lockPermTimer = lockPermTimers[lkd.Index];
                // The lock's permanent timer is matched by TimerSetId, not by position. No
                // matching set leaves PermanentTimer unset.
                var permTimerSet = permTimerSets.FirstOrDefault(ts => ts.TimerSetId == lockPermTimer.TimerSetId);
                if (permTimerSet != null)
                    lockData.PermanentTimer = timersDict[permTimerSet];
            }
            // The offset timer is matched by OffsetTimerId. No match leaves the lock without an
            // offset timer.
            var offsetTimer = offsetTimers.FirstOrDefault(t => t.OffsetTimerId == lkd.OffsetTimerId);
            if (offsetTimer != null)
                lockData.OffsetTimer = offsetTimersDict[offsetTimer];
        }
        #endregion
    }
}
