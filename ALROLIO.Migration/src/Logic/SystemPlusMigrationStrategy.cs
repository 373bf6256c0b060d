/*
 * Migrates legacy data into the context along two routes. MigrateData reads tables over a SQL
 * Server Compact or SQL Server connection, maps each row to a DTO and then to an entity, and adds
 * the entities to the context in a fixed order. The private folder loaders parse fixed-width files
 * and share state through fields: LoadCommon sets _rfidMode and _offsInitFile. LoadTimers fills
 * the timer sets and _timersDict, LoadOffsetTimers fills _offsetTimers, and LoadLocks fills
 * _locksDict. LoadUsers(string) reads all of these, so it needs them loaded first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Migration.Data;
using ALROLIO.Migration.Data.Dto;
using ALROLIO.Migration.Exceptions;
using ALROLIO.Versioning;
using TimerDto = ALROLIO.Migration.Data.Dto.TimerDto;
using OffsetTimer = ALROLIO.Migration.Data.OffsetTimer;
using DoorMode = ALROLIO.Migration.Data.DoorMode;

namespace ALROLIO.Migration.Logic
{
    internal class SystemPlusMigrationStrategy : MigrationStrategy
    {
        /// <summary>
        /// Maps each parsed timer set to the Timer entity created for it. LoadUsers(string) indexes
        /// it directly, so a user timer set without an entry throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<TimerSet, Timer> _timersDict;
        private IList<TimerSet> _userTimerSets;
        private IList<TimerSet> _permTimerSets;
        private readonly Dictionary<OffsetTimer, ALROLIO.Dal.Entities.OffsetTimer> _offsetTimersDict;
        private IList<OffsetTimer> _offsetTimers;
        /// <summary>
        /// Filled in LoadUsers(string) and passed to BindGroupsToLocks together with _locksDict.
        /// </summary>
        private readonly Dictionary<GroupAdjustment, Group> _groupsDict;
        /// <summary>
        /// Filled by LoadLocks; stays empty if LoadLocks has not run before LoadUsers(string) binds
        /// groups to locks.
        /// </summary>
        private readonly Dictionary<LockData, ALROLIO.Dal.Entities.Lock> _locksDict;
        private OffsetTimerInitialFile _offsInitFile;
        private RfidMode _rfidMode;

        /// <summary>
        /// Period and timer counts per set, plus the upper limits for users and locks that the
        /// folder loaders check against.
        /// </summary>
        private const int UserPeriodsCount = 24;
        private const int PermanentPeriodsCount = 16;
        private const int UserTimersCount = 50;
        private const int PermanentTimersCount = 50;
        private const int GroupsCount = 50;
        private const int OffsetTimersCount = 4;
        private const int LocksCount = 300;
        private const int UsersCount = 2000;

        private const string UsersFolderName = "USER";
        private const string LocksFolderName = "LOCK";
        private const string TimersFolderName = "TIMER";
        private const string MandantFolderName = "MAND";

        public SystemPlusMigrationStrategy(AlrolioContext context, IEntityFactory entityFactory, IVersionStrategy versionStrategy)
            : base(context, entityFactory, versionStrategy)
        {
            _timersDict = new Dictionary<TimerSet, Timer>();
            _offsetTimersDict = new Dictionary<OffsetTimer, ALROLIO.Dal.Entities.OffsetTimer>();
            _groupsDict = new Dictionary<GroupAdjustment, Group>();
            _locksDict = new Dictionary<LockData, ALROLIO.Dal.Entities.Lock>();

            _userTimerSets = new List<TimerSet>();
            _permTimerSets = new List<TimerSet>();
            _offsetTimers = new List<OffsetTimer>();
        }

        public override void MigrateData(bool isLocalMode, string connectionString, string password)
        {
            if (isLocalMode)
            {
                // The "***" marker in the connection string is replaced by the supplied password
                // before connecting.
                using (var connection = new SqlCeConnection(connectionString.Replace("***", password)))
                {
                    // Intervals load before timers, which carry interval ids. Timers load before
                    // users, which carry a timer id. Users and groups load before the user-group
                    // links.
                    LoadUserIntervals(connection);
                    LoadAlrolioControlIntervals(connection);
                    LoadPermanentIntervals(connection);

                    LoadUserTimers(connection);
                    LoadAlrolioControlTimers(connection);
                    LoadPermanentTimers(connection);

                    LoadOneTimerVacations(connection);
                    LoadPermanentVacations(connection);

                    LoadUsers(connection);
                    LoadGroups(connection);
                    LoadUserGroups(connection);
                }
            }
            else
            {
                using (var connection = new SqlConnection(connectionString.Replace("***", password)))
                {
                    LoadUserIntervals(connection);
                    LoadAlrolioControlIntervals(connection);
                    LoadPermanentIntervals(connection);

                    LoadUserTimers(connection);
                    LoadAlrolioControlTimers(connection);
                    LoadPermanentTimers(connection);

                    LoadOneTimerVacations(connection);
                    LoadPermanentVacations(connection);

                    LoadUsers(connection);
                    LoadGroups(connection);
                    LoadUserGroups(connection);
                }
            }
        }

        protected void LoadAlrolioControlTimers(SqlConnection connection)
        {
            LoadTimers(connection, (int)IntervalTimerType.ALROLIOControl);
        }

        protected void LoadUserTimers(SqlConnection connection)
        {
            LoadTimers(connection, (int)IntervalTimerType.User);
        }

        protected void LoadPermanentTimers(SqlConnection connection)
        {
            LoadTimers(connection, (int)IntervalTimerType.Permanent);
        }

        private void LoadTimers(SqlConnection connection, int timerType)
        {
            // TimerType_DB comes from an enum cast to int, so it is formatted directly into the
            // query text.
            DataRows(String.Format("select * from Timers where TimerType_DB={0}", timerType), connection)
                .Select(row => GetTimer(row, connection))
                .Select(ToEntity)
                .ForEach(timer =>
                {
                    _context.Timers.Add(timer);
                });
        }

        private TimerDto GetTimer(DataRow row, SqlConnection connection)
        {
            var timerDto = new TimerDto
            {
                OldId = (int)row["TimerId"],
                Name = (string)row["Name"],
                TimerDbType = (int)row["TimerType_DB"],
                IsGuestTimer = (bool)row["IsGuestTimer"],
                Order = (long)row["Order"],
            };
            // One extra query runs per timer to collect its interval ids; a timer with no rows
            // gets an empty list.
            var intervalIds =
                DataRows("select Interval_IntervalId from IntervalTimers where Timer_TimerId=" + timerDto.OldId, connection)
                .Select(r => (int)r["Interval_IntervalId"])
                .ToList();
            timerDto.IntervalIds = intervalIds;

            return timerDto;
        }

        protected void LoadAlrolioControlIntervals(SqlConnection connection)
        {
            LoadIntervals(connection, (int)IntervalTimerType.ALROLIOControl);
        }

        protected void LoadUserIntervals(SqlConnection connection)
        {
            LoadIntervals(connection, (int)IntervalTimerType.User);
        }

        protected void LoadPermanentIntervals(SqlConnection connection)
        {
            LoadIntervals(connection, (int)IntervalTimerType.Permanent);
        }

        private void LoadIntervals(SqlConnection connection, int intervalType)
        {
            DataRows(String.Format("select * from intervals where IntervalType_DB={0}", intervalType), connection)
                .Select(GetInterval)
                .Select(ToEntity)
                .ForEach(interval =>
                {
                    _context.Intervals.Add(interval);
                });
        }

        protected UserDto GetUser(DataRow row, SqlConnection connection)
        {
            // Nullable columns go through GetOrNull and nullable casts, while UserId is read
            // directly.
            var user = new UserDto
            {
                OldId = (int)row["UserId"],
                NickName = (string)row.GetOrNull("NickName"),
                OpeningCode = (string)row.GetOrNull("OpeningCode"),
                Right = (int?)row.GetOrNull("Right"),
                SlotNr1 = (int?)row.GetOrNull("SlotNr1"),
                SlotNr2 = (int?)row.GetOrNull("SlotNr2"),
                IsFsPremium1 = (bool?)row.GetOrNull("IsFsPremium1"),
                IsFsPremium2 = (bool?)row.GetOrNull("IsFsPremium2"),
                FingerType1 = (int?)row.GetOrNull("FingerType1"),
                FingerType2 = (int?)row.GetOrNull("FingerType2"),
                RightHand1 = (bool?)row.GetOrNull("RightHand1"),
                RightHand2 = (bool?)row.GetOrNull("RightHand2"),
                BioCode1 = (byte[])row.GetOrNull("BioCode1"),
                BioCode2 = (byte[])row.GetOrNull("BioCode2"),
                TransponderType = (int)row.GetOrNull("TransponderType"),
                TimerId = (int?)row.GetOrNull("TimerId"),
                Order = (long)row.GetOrNull("Order"),
            };

            var userDetailId = row["UserDetailId"];
            // The detail row is fetched with a parameterized query and used only when exactly one
            // row matches. With zero or several rows UserDetail stays null.
            if (!DBNull.Value.Equals(userDetailId))
            {
                var command = new SqlCommand("select * from UserDetails where UserDetailId = @UserDetailId", connection);
                command.Parameters.AddWithValue("@UserDetailId", userDetailId);
                var da = new SqlDataAdapter(command);
                var ds = new DataSet();
                da.Fill(ds);
                var rows = ds.Tables[0].Rows;
                if (rows.Count == 1)
                {
                    user.UserDetail = GetUserDetail(rows[0]);
                }
            }

            return user;
        }

        protected void LoadUsers(SqlConnection connection)
        {
            // Users whose detail has a first name exactly equal to "VU_" (a case-sensitive match)
            // are left out; users with no detail are always kept.
            DataRows("select * from Users", connection)
                .Select(row => GetUser(row, connection))
                .Where(user => user.UserDetail == null || !"VU_".Equals(user.UserDetail.FirstName))
                .Select(ToEntity)
                .ForEach(user =>
                {
                    _context.Users.Add(user);
                });
        }

        protected void LoadOneTimerVacations(SqlConnection connection)
        {
            LoadFromQuery<VacationDto, Vacation>("select * from Vacations where IsPermanent=0", connection, GetVacation, ToEntity,
                      entity =>
                      {
                          _context.Vacations.Add(entity);
                      });
        }

        /// <summary>
        /// Runs a query and pushes each row through the DTO mapper, the entity mapper and the final
        /// action, in that order.
        /// </summary>
        protected void LoadFromQuery<TDto, TEntity>(string query, SqlConnection connection, Func<DataRow, TDto> getDto,
                                          Func<TDto, TEntity> toEntity, Action<TEntity> action)
        {
            DataRows(query, connection)
            .Select(getDto)
            .Select(toEntity)
            .ForEach(action);
        }

        protected void LoadPermanentVacations(SqlConnection connection)
        {
            // Same pipeline as LoadOneTimerVacations, but for rows with IsPermanent=1.
            DataRows("select * from Vacations where IsPermanent=1", connection)
            .Select(GetVacation)
            .Select(ToEntity)
           .ForEach(vacation =>
           {
               _context.Vacations.Add(vacation);
           });
        }

        protected void LoadGroups(SqlConnection connection)
        {
            DataRows("select * from groups", connection)
                .Select(GetGroup)
                .Select(ToEntity)
                .ForEach(group =>
                {
                    _context.Groups.Add(group);
                });
        }

        protected void LoadUserGroups(SqlConnection connection)
        {
            DataRows("select * from UserGroups", connection)
                .Select(GetUserGroup)
                .Select(ToEntity)
                .Where(userGroup => userGroup.User != null)
                .ForEach(userGroup =>
                {
                    _context.UserGroups.Add(userGroup);
                });
        }

        private static IEnumerable<DataRow> DataRows(string query, SqlConnection connection)
        {
            // SqlDataAdapter.Fill opens a closed connection and closes it again, so callers need
            // not open it. Only the first result table is read.
            var command = new SqlCommand(query, connection);
            var da = new SqlDataAdapter(command);
            var ds = new DataSet();
            da.Fill(ds);
            var table = ds.Tables[0];

            // The rows are copied into a list, so callers get a finished collection rather than a
            // live view over the table.
            return Enumerable.Range(0, table.Rows.Count).Select(index => table.Rows[index]).ToList();
        }

        private void LoadCommon(string folder)
        {
            // Each of these files is optional; a missing or empty file passes null on to
            // InitCommonSettings.
            string initialFile1Path = Path.Combine(folder, "EST7CSB29A.I_1");
            var initialFile1 = !IsFileNullOrEmpty(initialFile1Path) ? InitialFile1.Load(initialFile1Path) : null;
            // The second initial file is looked up in the parent of the given folder, not in the
            // folder itself.
            string initialFile2Path = Path.Combine(folder, "..", "CHEUSB25C.I_2");
            var initialFile2 = !IsFileNullOrEmpty(initialFile2Path) ? InitialFile2.Load(initialFile2Path) : null;
            string rfidModeFile = Path.Combine(folder, "ASWTIMTSELCK.FSN");
            // _rfidMode and _offsInitFile are kept in fields because LoadTimers and
            // LoadOffsetTimers use them later.
            _rfidMode = !IsFileNullOrEmpty(rfidModeFile) ? RfidMode.Load(rfidModeFile) : null;
            string offsInitFilePath = Path.Combine(folder, "OFSTSETUPDT.FST");
            _offsInitFile = !IsFileNullOrEmpty(offsInitFilePath) ? OffsetTimerInitialFile.Load(offsInitFilePath) : null;

            InitCommonSettings(initialFile1, initialFile2, _offsInitFile, _rfidMode);
        }

        private void LoadUsers(string folder)
        {
            var file = GetFile(Path.Combine(folder, UsersFolderName), ".UBW");
            // Without a users file this returns before loading groups, so no groups are added or
            // bound to locks.
            if (IsFileNullOrEmpty(file))
            {
                return;
            }

            var users = UserData.Load(file, UserTimersCount);
            // More than 2000 users fails the whole migration; exactly 2000 is allowed.
            if (users.Count > UsersCount)
            {
                throw new MigrationException(
                    string.Format(
                        "The number of users does not match the current version. Users number is {0}, it must be at most {1}.",
                        users.Count, UsersCount));
            }

            var fingerprintPath = Path.Combine(folder, UsersFolderName, "TEMPTCD0UPK.FSD");
            // The fingerprint and group files are optional; a missing file gives an empty list.
            var fingerprints = IsFileNullOrEmpty(fingerprintPath) ? new List<FingerprintData>() : FingerprintData.Load(fingerprintPath);

            var table = GetFile(Path.Combine(folder, MandantFolderName), ".MBW");
            // Group records are parsed with 300 lock slots each, matching LocksCount.
            var groups = IsFileNullOrEmpty(table) ? new List<GroupAdjustment>() : GroupAdjustment.Load(table, LocksCount);

            foreach (var groupData in groups)
            {
                // Every group entity is created before any user, so BindGroupsToUser can find them
                // in _groupsDict.
                _groupsDict[groupData] = AddGroup(groupData);
            }

            foreach (var userData in users)
            {
                var user = AddUser(userData);

                // A linear search over the user timer sets. A user whose TimerSetId matches none
                // keeps no timer.
                var timer =
                    (_userTimerSets as IEnumerable<TimerSet>)
                    .FirstOrDefault(ts => ts.TimerSetId == userData.TimerSetId);
                if (timer != null)
                {
                    user.Timer = _timersDict[timer];
                }

                // Only the first fingerprint whose trimmed id equals the user's FsId is used, and
                // its template goes into Biocode1.
                var fp =
                    (fingerprints as IEnumerable<FingerprintData>)
                    .FirstOrDefault(tp => tp.FsId == userData.FsId);
                if (fp != null)
                {
                    user.Biocode1 = fp.FsTemplate;
                }

                BindGroupsToUser(user, userData, _groupsDict);
            }

            // This runs once after all users, and uses whatever locks LoadLocks has already put in
            // _locksDict.
            BindGroupsToLocks(_groupsDict, _locksDict);
        }

        private void LoadLocks(string folder)
        {
            var file = GetFile(Path.Combine(folder, LocksFolderName), ".EBW");
            if (IsFileNullOrEmpty(file))
            {
                return;
            }

            var locks = LockData.Load(file);
            // More than 300 locks fails the migration; exactly 300 is allowed.
            if (locks.Count > LocksCount)
            {
                throw new MigrationException(
                    string.Format(
                        "The number of locks does not match the current version. Locks number is {0}, it must be at most {1}.",
                        locks.Count, LocksCount));
            }

            var emiPath = Path.Combine(folder, LocksFolderName, "LSOEMIPART.LMT");
            // Each side file is optional and becomes null when missing or empty; AssignDataToLock
            // receives these values and may get null for any of them.
            var emi = !IsFileNullOrEmpty(emiPath) ? LockEmi.Load(emiPath) : null;
            var prtPath = Path.Combine(folder, LocksFolderName, "CPRT88X3FDA.PRT");
            var priorities = !IsFileNullOrEmpty(prtPath) ? LockPriority.Load(prtPath) : null;
            var doorModePath = Path.Combine(folder, LocksFolderName, "DOOR1MODEDT.DTA");
            var doorModes = !IsFileNullOrEmpty(doorModePath) ? DoorMode.Load(doorModePath) : null;
            var unitConfigPath = Path.Combine(folder, LocksFolderName, "T6WRSSISN.TSD");
            var unitConfigs = !IsFileNullOrEmpty(unitConfigPath) ? UnitConfiguration.Load(unitConfigPath) : null;
            var permTimerPath = Path.Combine(folder, LocksFolderName, "SBSCLKZU.SB1");
            var permTimers = !IsFileNullOrEmpty(permTimerPath) ? LockPermanentTimer.Load(permTimerPath) : null;
            var radioPath = Path.Combine(folder, LocksFolderName, "RFCHANDIF12.RFX");
            var radios = !IsFileNullOrEmpty(radioPath) ? RadioChannel.Load(radioPath) : null;

            foreach (var lockData in locks)
            {
                var lck = AddLock(lockData);

                // The permanent timer sets, _timersDict and the offset timers must already be
                // loaded, since they are passed in here.
                AssignDataToLock(lck, lockData, emi, priorities, unitConfigs, radios, doorModes, permTimers,
                                              _permTimerSets, _timersDict, _offsetTimers, _offsetTimersDict);
                // The record is stored here so that group-to-lock binding in LoadUsers(string) can
                // find this lock.
                _locksDict[lockData] = lck;
            }
        }

        private void LoadOffsetTimers(string folder)
        {
            var file = Path.Combine(folder, TimersFolderName, "T4OFFSETGST.FST");
            // Replaces the _offsetTimers list, which starts empty, and fills _offsetTimersDict. It
            // uses _offsInitFile, which stays null unless LoadCommon ran first.
            _offsetTimers = LoadOffsetTimers(file, _offsInitFile, OffsetTimersCount, _offsetTimersDict);
        }

        private void LoadTimers(string folder)
        {
            // The timer sets must exist before the periods file is read, because LoadPeriods fills
            // in the set lists and _timersDict built here.
            LoadTimerSets(folder);

            string periods = GetFile(Path.Combine(folder, TimersFolderName), ".TBW");
            LoadPeriods(periods, PermanentPeriodsCount, UserPeriodsCount, _userTimerSets, _permTimerSets,
                                 _rfidMode, _timersDict);
        }

        private void LoadTimerSets(string folder)
        {
            string userSetFile = GetFile(Path.Combine(folder, TimersFolderName), ".PBS");
            // User sets come from the .PBS file with 50 timers of 24 periods each.
            _userTimerSets = LoadTimerSets(userSetFile, IntervalTimerType.User, UserTimersCount,
                                           UserPeriodsCount, _timersDict);

            string permSetFile = GetFile(Path.Combine(folder, TimersFolderName), ".SBS");
            // Permanent sets come from the .SBS file with 50 timers of 16 periods each, sharing
            // _timersDict with the user sets.
            _permTimerSets = LoadTimerSets(permSetFile, IntervalTimerType.Permanent, UserTimersCount,
                                           PermanentPeriodsCount, _timersDict);
        }

        private void LoadVacations(string folder)
        {
            // Vacations are read from the calendar file with the .CBW extension in the timer
            // folder.
            string calendar = GetFile(Path.Combine(folder, TimersFolderName), ".CBW");
            LoadCalendars(calendar);
        }
    }
}
