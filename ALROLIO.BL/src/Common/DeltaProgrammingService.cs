/*
 * Records which tracked entities changed into DeltaLogEntry rows, then reads those rows back for
 * one lock to work out what must be programmed into it since its last programming. On the write
 * side, UpdateDeltaChangesBegin inspects the context's pending changes before a save and adds
 * stamped entries, keeping them in _currentUpdateChanges. UpdateDeltaChangesEnd copies database
 * ids into the entries after the save; UpdateDeltaChangesAndSave runs begin, save, end, save in
 * that order. On the read side, GetDeltaCommonProgrammingData and GetLockProgData look only at
 * entries newer than the lock's LastProgrammingTimePoint, and an entity both added and deleted in
 * that window counts as unchanged. The two clear methods delete entries by lock or by time point.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Unity;
using ALROLIO.BL.Locks.Programming;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.BL.Common
{
    /// <summary>
    /// Contains methods of work with delta programming and lock synchronization
    /// </summary>
    internal class DeltaProgrammingService : IDeltaProgrammingService
    {
        private readonly AlrolioContext _context;
        private readonly IEntityFactory _entityFactory;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// BoundData markers on Vacations entries; GetAreVacationsChanged filters on the same two
        /// strings, so writer and reader must keep using these constants.
        /// </summary>
        private const string PermanentVacationTypeString = "Permanent";
        private const string OneTimeVacationTypeString = "OneTime";
        /// <summary>
        /// Entries created by the current UpdateDeltaChangesBegin call. UpdateDeltaChangesEnd walks
        /// this list to fill in ids, and the user steps search it to avoid writing the same change
        /// twice in one cycle.
        /// </summary>
        private readonly IList<DeltaLogEntry> _currentUpdateChanges = new List<DeltaLogEntry>();

        /// <summary>
        /// All three dependencies are injected by Unity through the Dependency attribute; the
        /// context is the one whose pending changes are logged and whose DeltaLogEntries are
        /// queried.
        /// </summary>
        public DeltaProgrammingService([Dependency] AlrolioContext context, [Dependency] IEntityFactory entityFactory, [Dependency] ISettingsService settingsService)
        {
            _context = context;
            _entityFactory = entityFactory;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Returns the data that must be unconditionally programmed into a locks before any delta.
        /// </summary>
        /// <returns>Common programming data based on delta algorithm.</returns>
        public CommonProgrammingData GetDeltaCommonProgrammingData(Lock lockData)
        {
            // Starts from the common data built from the context, then sets one flag per vacation
            // kind and per interval and timer type. Each flag is true when at least one entity of
            // that kind has entries newer than the lock's last programming that are not cancelled
            // by an add/delete pair.
            CommonProgrammingData result = CommonProgrammingData.CreateFromDb(_context);
            result.PermanentVacationsChanged = GetAreVacationsChanged(lockData, true);
            result.OneTimeVacationsChanged = GetAreVacationsChanged(lockData, false);
            result.UserIntervalsChanged = GetAreIntervalsChanged(lockData, IntervalTimerType.User);
            result.PermanentIntervalsChanged = GetAreIntervalsChanged(lockData, IntervalTimerType.Permanent);
            result.ControlIntervalsChanged = GetAreIntervalsChanged(lockData, IntervalTimerType.ALROLIOControl);
            // Timer flags here count only entries with no LockId, that is, timer definitions
            // added, deleted or changed; a timer being assigned to or removed from this lock is
            // reported by GetLockProgData instead.
            result.UserTimersChanged = GetAreTimersChanged(lockData, IntervalTimerType.User);
            result.PermanentTimersChanged = GetAreTimersChanged(lockData, IntervalTimerType.Permanent);
            result.ControlTimersChanged = GetAreTimersChanged(lockData, IntervalTimerType.ALROLIOControl);

            return result;
        }

        /// <summary>
        /// Returns the data that must be unconditionally programmed into a lock before any delta.
        /// </summary>
        /// <returns>Lock programming data based on delta algorithm.</returns>
        public LockProgData GetLockProgData(Lock lockData)
        {
            LockProgData result = new LockProgData(lockData);
            // Units and users are filled first, and the three timer flags are set next, because
            // GetIsProgramUitsOnly reads all of them and must therefore stay last.
            FillUnits(lockData, result);
            FillUsers(lockData, result);
            result.PermanentTimerChanged = GetIsLockTimerChanged(lockData, IntervalTimerType.Permanent);
            result.ALROLIOControlTimerChanged = GetIsLockTimerChanged(lockData, IntervalTimerType.ALROLIOControl);
            result.OffsetTimerChanged = GetIsLockOffsetTimerChanged(lockData);
            // The lock's counter is copied through unchanged; nothing in this service increments
            // it.
            result.DeltaProgrammingCounter = lockData.DeltaProgrammingCounter;
            result.ProgramUnitsOnly = GetIsProgramUitsOnly(lockData, result);

            return result;
        }

        /// <summary>
        /// Updates delta changes. Must be called before the context to be saved.
        /// </summary>
        public void UpdateDeltaChangesBegin()
        {
            // Clearing first limits UpdateDeltaChangesEnd and the duplicate checks to entries made
            // in this cycle.
            _currentUpdateChanges.Clear();
            UpdateVacationsChanges();
            UpdateIntervalsChanges();
            UpdateTimersChanges();
            UpdateUnitsChanges();
            // Runs before UpdateUsersChanges, so Users entries written for changed user timers are
            // already in _currentUpdateChanges when the user steps check it for duplicates and
            // skip users already logged.
            UpdateChangesByTimers();
            UpdateUsersChanges();
            UpdateLocksChanges();
        }

        /// <summary>
        /// Updates related ids of delta changes. Must be called after the context was saved.
        /// </summary>
        public void UpdateDeltaChangesEnd()
        {
            // Entries for added timers, units, intervals and vacations were created before their
            // entity had a database id, so they hold RelatedEntity; its Id is only known now and
            // is copied into EntityId. Entries without RelatedEntity keep the EntityId set
            // earlier.
            foreach (DeltaLogEntry entry in _currentUpdateChanges)
            {
                if (entry.RelatedEntity != null)
                {
                    entry.EntityId = entry.RelatedEntity.Id;
                }
            }
        }

        /// <summary>
        /// Saves the current context changes and updates the delta entries.
        /// </summary>
        public void UpdateDeltaChangesAndSave()
        {
            UpdateDeltaChangesBegin();
            // The first save gives added entities and the new log entries their ids; the second
            // save writes the EntityId values that UpdateDeltaChangesEnd copied in.
            _context.SaveChanges();
            UpdateDeltaChangesEnd();
            _context.SaveChanges();
        }

        /// <summary>
        /// Clears the delta changes for the passed locks.
        /// </summary>
        public void ClearLocksChanges(IEnumerable<int> lockIds)
        {
            // With no ids the statement below would end in an empty "in ()" list, so nothing is
            // sent to the database.
            if (lockIds.Count() == 0)
            {
                return;
            }

            // The ids are joined into the statement text; for ids 3 and 7 it becomes "delete from
            // DeltaLogEntries where LockId in (3,7)".
            _context.Database.ExecuteSqlCommand($"delete from DeltaLogEntries where LockId in ({string.Join(",", lockIds.Select(id => id.ToString()))})");
        }

        /// <summary>
        /// Clears the delta changes which costs less than the specified time point.
        /// </summary>
        public void ClearChangesBelowTimePoint(long timePoint)
        {
            // The {0} placeholder is passed as a command parameter. Entries whose TimePoint equals
            // timePoint are kept; only strictly smaller ones go.
            _context.Database.ExecuteSqlCommand("delete from DeltaLogEntries where TimePoint < {0}", timePoint);
        }

        #region Locks

        private void UpdateLocksChanges()
        {
            // Offset timer edits are turned into per-lock entries first, then the locks' own field
            // changes, including swapped timer ids, are logged.
            UpdateLocksChangesByOffsetTimers();
            UpdateLocksByLocks();
        }

        private void UpdateLocksChangesByOffsetTimers()
        {
            // Only edited offset timers are considered here; changes to which offset timer a lock
            // uses come through the lock's OffsetTimerId in UpdateLocksByLocks.
            var offsetTimerEntries = _context.GetChangedEntityEntries<OffsetTimer>()
                                            .Where(e => e.State == EntityState.Modified)
                                            .ToList();
            foreach (var entry in offsetTimerEntries)
            {
                // An entry can be in the Modified state with no real difference, so only a changed
                // IsBegin or ShiftDateTime produces entries.
                if (!HasChangesInProps(entry, _offsetTimerFieldsForModifyCheck))
                {
                    continue;
                }

                OffsetTimer timer = entry.Entity;
                // Updating lock changes for all locks using the current timer.
                var relatedLocks = _context.Locks
                                            .Where(lk => lk.OffsetTimerId == timer.OffsetTimerId)
                                            .ToList();
                foreach (Lock lockData in relatedLocks)
                {
                    // No timer type is passed, so the entry goes to the OffsetTimers table with
                    // this lock's id; GetIsLockOffsetTimerChanged later finds it by that LockId.
                    AddTimerLogEntry(DeltaChangeType.Modified, timer.OffsetTimerId, lockData.LockId);
                }
            }
        }

        private void UpdateLocksByLocks()
        {
            var lockEntries = _context.GetChangedEntityEntries<Lock>()
                                        .Where(e => e.State == EntityState.Modified)
                                        .ToList();
            foreach (var entry in lockEntries)
            {
                // Skips locks where none of the listed fields actually differs from its original
                // value.
                if (!HasChangesInProps(entry, _lockFieldsForModifyCheck))
                {
                    continue;
                }
                
                // The three timer id properties are checked separately. OffsetTimerId passes no
                // type, so its entries go to OffsetTimers, while the other two go to Timers with
                // their type in BoundData.
                ProcessLockTimerChanges(entry, "OffsetTimerId");
                ProcessLockTimerChanges(entry, "PermanentTimerId", IntervalTimerType.Permanent);
                ProcessLockTimerChanges(entry, "ALROLIOControlTimerId", IntervalTimerType.ALROLIOControl);

                Lock lockData = entry.Entity;
                // Besides any timer entries, one Locks entry is written with both EntityId and
                // LockId set to the lock; GetIsProgramUitsOnly looks for it by EntityId.
                var lockLogEntry = AddLogEntry(TableNames.Locks, DeltaChangeType.Modified);
                lockLogEntry.LockId = lockData.LockId;
                lockLogEntry.EntityId = lockData.LockId;
            }
        }

        private void ProcessLockTimerChanges(DbEntityEntry<Lock> entry, string timerIdProperty, IntervalTimerType? timerType = null)
        {
            Lock lockData = entry.Entity;
            // Returns when this particular timer id did not change, even though other lock fields
            // did.
            if (!HasChangesInProps(entry, new[] { timerIdProperty }))
            {
                return;
            }

            int? origTimerId = (int?)entry.OriginalValues[timerIdProperty];
            int? currentTimerId = (int?)entry.CurrentValues[timerIdProperty];
            // A swap from timer 4 to timer 6 writes Deleted for 4 and Added for 6. Removing the
            // timer writes only Deleted. Because the check above found a difference, the two
            // values are not both null, so the last branch means the original was null and the
            // current value is set.
            if (origTimerId.HasValue && currentTimerId.HasValue)
            {
                AddTimerLogEntry(DeltaChangeType.Deleted, origTimerId.Value, lockData.LockId, timerType);
                AddTimerLogEntry(DeltaChangeType.Added, currentTimerId.Value, lockData.LockId, timerType);
            }
            else if (origTimerId.HasValue)
            {
                AddTimerLogEntry(DeltaChangeType.Deleted, origTimerId.Value, lockData.LockId, timerType);
            }
            else
            {
                AddTimerLogEntry(DeltaChangeType.Added, currentTimerId.Value, lockData.LockId, timerType);
            }
        }

        /// <summary>
        /// Determines whether only units info should be programmed.
        /// </summary>
        private bool GetIsProgramUitsOnly(Lock lockData, LockProgData lockProgData)
        {
            // Units-only programming is chosen when nothing else is pending: no Locks entry for
            // this lock is newer than its last programming, no users were added or deleted, and no
            // timer flag is set. For example, a Locks entry at point 105 with
            // LastProgrammingTimePoint 100 makes the result false.
            bool unitChangesAreActual = _context.DeltaLogEntries.Any(e => e.TableName == TableNames.Locks &&
                                                                          e.EntityId == lockData.LockId &&
                                                                          e.TimePoint > lockData.LastProgrammingTimePoint);
            bool usersAreChanged = lockProgData.AddedUsers.Count > 0 || lockProgData.DeletedUsersData.Count > 0;
            bool timersAreChanged = lockProgData.PermanentTimerChanged || lockProgData.ALROLIOControlTimerChanged || lockProgData.OffsetTimerChanged;
            return !unitChangesAreActual && !usersAreChanged && !timersAreChanged;
        }

        private bool GetIsLockTimerChanged(Lock lockData, IntervalTimerType type)
        {
            // AddTimerLogEntry stores the timer type as its integer in text form, so the filter
            // builds the same text to compare against.
            string typeStr = ((int)type).ToString();
            // Unlike GetAreTimersChanged, this looks only at entries tied to this lock, that is,
            // assignments and edits of timers the lock uses.
            var entries = _context.DeltaLogEntries.Where(e => e.TableName == TableNames.Timers &&
                                                            e.LockId == lockData.LockId &&
                                                            e.TimePoint > lockData.LastProgrammingTimePoint &&
                                                            e.BoundData == typeStr);
            return AreChangesActual(entries);
        }

        private bool GetIsLockOffsetTimerChanged(Lock lockData)
        {
            // Offset timer entries carry no BoundData, so lock and time point are the only
            // filters.
            var entries = _context.DeltaLogEntries.Where(e => e.TableName == TableNames.OffsetTimers &&
                                                            e.LockId == lockData.LockId &&
                                                            e.TimePoint > lockData.LastProgrammingTimePoint);
            return AreChangesActual(entries);
        }

        #endregion

        #region Timers

        private void UpdateTimersChanges()
        {
            // Added and deleted timers are logged globally with no LockId; edits of existing
            // timers are found through their intervals further down.
            var timerEntries = _context.GetChangedEntityEntries<Timer>()
                                            .Where(e => e.State == EntityState.Added || e.State == EntityState.Deleted)
                                            .ToList();
            foreach (var entry in timerEntries)
            {
                DeltaChangeType changeType = ToDeltaChangeType(entry.State);
                Timer timer = entry.Entity;

                var timerEntry = AddTimerLogEntry(changeType, timer.TimerId, null, timer.TimerType);
                if (changeType == DeltaChangeType.Added)
                {
                    // An added timer has no id yet, so the entry keeps the entity and
                    // UpdateDeltaChangesEnd fills in EntityId after the save.
                    timerEntry.RelatedEntity = timer;
                }
            }

            foreach (Timer timer in GetModifiedTimers())
            {
                // A global Modified entry for each timer whose intervals changed;
                // GetAreTimersChanged sees it through its null LockId.
                AddTimerLogEntry(DeltaChangeType.Modified, timer.TimerId, null, timer.TimerType);
            }
        }

        private void UpdateChangesByTimers()
        {
            // Turns each changed timer into per-lock changes: user timers through the users that
            // use them, permanent and control timers through the locks that reference them.
            foreach (Timer timer in GetModifiedTimers())
            {
                if (timer.TimerType == IntervalTimerType.User)
                {
                    // User timers don't match with locks directly so we need to
                    // update lock changes by users.
                    var tmr = timer;
                    var relatedUsers = _context.Users.Where(u => u.TimerId == tmr.TimerId).ToList();
                    foreach (User user in relatedUsers)
                    {
                        // Writes a Users Modified entry for every lock the user reaches through
                        // its groups, so the lock reprograms that user with the new timer.
                        UpdateUsersChangesByUser(user);
                    }
                }
                else if (timer.TimerType == IntervalTimerType.Permanent)
                {
                    // The timer type is passed on, so these per-lock entries land in Timers with
                    // BoundData set and are counted by GetIsLockTimerChanged.
                    UpdateLocksTimerChanges(lk => lk.PermanentTimerId == timer.TimerId, timer);
                }
                else if (timer.TimerType == IntervalTimerType.ALROLIOControl)
                {
                    UpdateLocksTimerChanges(lk => lk.ALROLIOControlTimerId == timer.TimerId, timer);
                }
            }
        }

        private void UpdateLocksTimerChanges(Func<Lock, bool> locksFilter, Timer timer)
        {
            // The filter is a Func rather than an expression, so this is the in-memory Where:
            // every lock is loaded, and the filter runs against the tracked lock objects.
            var offsetTimerLocks = _context.Locks.Where(locksFilter).ToList();
            foreach(Lock lockData in offsetTimerLocks)
            {
                AddTimerLogEntry(DeltaChangeType.Modified, timer.TimerId, lockData.LockId, timer.TimerType);
            }
        }

        private DeltaLogEntry AddTimerLogEntry(DeltaChangeType changeType, int timerId, int? lockId, IntervalTimerType? timerType = null)
        {
            // The presence of a timer type selects the table: with a type the entry goes to Timers
            // with the type in BoundData; without one it goes to OffsetTimers. A null lockId marks
            // a global change to the timer itself.
            string tableName = timerType.HasValue ? TableNames.Timers : TableNames.OffsetTimers;
            var timerEntry = AddLogEntry(tableName, changeType);
            timerEntry.EntityId = timerId;
            timerEntry.LockId = lockId;
            if (timerType.HasValue)
            {
                timerEntry.BoundData = ((int)timerType.Value).ToString();
            }

            return timerEntry;
        }

        private IList<Timer> GetModifiedTimers()
        {
            // Timers being added or deleted in this save are already logged as Added or Deleted,
            // so they are excluded from the modified set.
            HashSet<int> timersToIgnore = new HashSet<int>(_context.GetChangedEntityEntries<Timer>()
                                                                    .Where(e => e.State == EntityState.Added || e.State == EntityState.Deleted)
                                                                    .Select(e => e.Entity.TimerId));
            // The changed timer-interval relations are read through the context helper, and the
            // timer of each pair is taken.
            return _context.GetChangedEntitiesByMultipleRelation<Timer, Interval>()
                            .Select(e => e.Item1)
                            .Where(t => !timersToIgnore.Contains(t.TimerId))
                            .ToList();
        }
        
        private bool GetAreTimersChanged(Lock lockData, IntervalTimerType type)
        {
            string typeStr = ((int)type).ToString();
            // The null LockId keeps only global timer changes of this type; per-lock assignments
            // are left to GetIsLockTimerChanged.
            var entries = _context.DeltaLogEntries.Where(e => e.TableName == TableNames.Timers &&
                                                            e.TimePoint > lockData.LastProgrammingTimePoint &&
                                                            e.BoundData == typeStr &&
                                                            e.LockId == null);
            return AreChangesActual(entries);
        }

        #endregion

        #region Users

        private void UpdateUsersChanges()
        {
            // Direct user edits come first so that the detail step can skip users already logged,
            // followed by membership changes and then group-to-lock link changes.
            UpdateUsersChangesByUsers();
            UpdateUsersChangesByUserDetails();
            UpdateUsersChangesByUserGroups();
            UpdateUsersChangesByGroups();
        }

        private void UpdateUsersChangesByUsers()
        {
            var modifiedUserEntries = _context.GetChangedEntityEntries<User>().Where(e => e.State == EntityState.Modified).ToList();
            foreach (var entry in modifiedUserEntries)
            {
                // Only edits to the listed user fields count, for example NickName, the
                // transponder data, slot numbers or TimerId.
                if (!HasChangesInProps(entry, _userFieldsForModifyCheck))
                {
                    continue;
                }

                User user = entry.Entity;
                // The entry is passed along so the bound data uses the nickname from before the
                // edit, which is the one the lock still holds.
                UpdateUsersChangesByUser(user, entry);
            }
        }

        private void UpdateUsersChangesByUserDetails()
        {
            var modifiedUserDetailEntries = _context.GetChangedEntityEntries<UserDetail>().Where(e => e.State == EntityState.Modified).ToList();
            foreach (var entry in modifiedUserDetailEntries)
            {
                if (!HasChangesInProps(entry, _userDetailFieldsForModifyCheck))
                {
                    continue;
                }

                int userDetailId = entry.Entity.UserDetailId;
                // Single requires exactly one user for the detail id and throws if there is none
                // or more than one.
                User user = _context.Users.Single(u => u.UserDetailId == userDetailId);
                // If the user already has a Users entry in this cycle, for example from a NickName
                // edit in the same save, no further entries are added for it.
                if (_currentUpdateChanges.Any(c => c.TableName == TableNames.Users && c.EntityId == user.UserId))
                {
                    continue;
                }

                UpdateUsersChangesByUser(user);
            }
        }
        
        /// <summary>
        /// Updates users changes by the passed user entity.
        /// </summary>
        /// <param name="entry">Optional changed user entity</param>
        private void UpdateUsersChangesByUser(User user, DbEntityEntry<User> entry = null)
        {
            // Condider all related locks for the passed user.
            var relatedUserGroups = _context.UserGroups.Where(ug => ug.UserId == user.UserId).ToList();
            // Each of the user's memberships leads to every lock of that group, and one Modified
            // entry is written per lock.
            foreach (UserGroup userGroup in relatedUserGroups)
            {
                // Memberships whose User or Group navigation is null are skipped, since no locks
                // can be reached through them.
                if (userGroup.User == null || userGroup.Group == null)
                    continue;

                foreach (Lock lockData in userGroup.Group.Locks)
                {
                    // The bound data is "relation|nickname", using the original nickname when an
                    // entry is given; a relation value of 3 and nickname X give "3|X".
                    string boundData = CreateUserBoundData(entry != null ? (string)entry.OriginalValues[nameof(User.NickName)] : user.NickName, userGroup.RelationTypes);
                    if (_currentUpdateChanges.Any(c => c.TableName == TableNames.Users && c.EntityId == user.UserId && c.LockId == lockData.LockId && c.BoundData == boundData))
                    {
                        // The change was added by another user.
                        continue;
                    }
                    // The Modified entry is read back in FillUsers as "delete the old identity,
                    // then add the current user".
                    var userLogEntry = AddLogEntry(TableNames.Users, DeltaChangeType.Modified);
                    userLogEntry.LockId = lockData.LockId;
                    userLogEntry.EntityId = user.UserId;
                    userLogEntry.BoundData = boundData;
                    // Slot numbers come from the user's current values, while the nickname may be
                    // the original one.
                    userLogEntry.SlotNr1 = user.SlotNr1;
                    userLogEntry.SlotNr2 = user.SlotNr2;
                }
            }
        }

        private void UpdateUsersChangesByUserGroups()
        {
            // Membership changes are grouped per user. Added rows have no original values, so
            // their user id is read from the entity; modified and deleted rows use the original
            // UserId.
            var modifiedUserRelations = _context.GetChangedEntityEntries<UserGroup>().GroupBy(e => e.State == EntityState.Added ? e.Entity.UserId : (int?)e.OriginalValues[nameof(UserGroup.UserId)]);
            foreach (var modifiedUserRelationGroup in modifiedUserRelations)
            {
                // A null or zero user id is skipped, so the Single lookup below never runs for it.
                if (!modifiedUserRelationGroup.Key.HasValue)
                    continue;
                int userId = modifiedUserRelationGroup.Key.Value;
                if (userId == 0)
                    continue;
                var user = _context.Users.Single(u => u.UserId == userId);
                // The affected group ids are taken the same way: from the entity for added rows
                // and from the original values otherwise.
                var groupIds = modifiedUserRelationGroup.Select(e => e.State == EntityState.Added ? e.Entity.GroupId : (int?)e.OriginalValues[nameof(UserGroup.GroupId)]).ToList();

                // Only groups already loaded in the context's Local view are searched, and each
                // lock reached through them is processed once.
                var modifiedLocks = _context.Groups.Local.Where(g => groupIds.Contains(g.GroupId)).SelectMany(g => g.Locks).Distinct().ToList();
                foreach (Lock lockData in modifiedLocks)
                {
                    var lockGroupIds = lockData.Groups.Select(g => (int?)g.GroupId).ToList();
                    // The original relations come from a database query, which reflects the saved
                    // memberships, while the current ones come from the user's in-memory
                    // UserGroups; the difference between them is the change the save will make.
                    var origRelations = _context.UserGroups.Where(ug => ug.UserId == userId && lockGroupIds.Contains(ug.GroupId)).Select(ug => ug.RelationType_DB).Distinct().ToList();
                    var curRelations = user.UserGroups.Where(ug => lockGroupIds.Contains(ug.GroupId)).Select(ug => ug.RelationType_DB).Distinct().ToList();
                    UpdateUserToLockRelationsChanges(user, lockData, origRelations, curRelations);
                }
            }
        }

        private void UpdateUsersChangesByGroups()
        {
            // Finds the locks whose group links change in this save, each lock once.
            var modifiedLocks = _context.GetChangedEntitiesByMultipleRelation<Group, Lock>()
                                        .Select(e => e.Item2)
                                        .Distinct()
                                        .ToList();
            foreach (Lock lockData in modifiedLocks)
            {
                // The original groups come from the saved links in the database, and the current
                // groups from the lock's in-memory Groups; their union covers users in both
                // removed and added groups.
                var origGroupIds = _context.Groups.Where(g => g.Locks.Any(lk => lk.LockId == lockData.LockId))
                                                    .Select(g => (int?)g.GroupId)
                                                    .ToList();
                var curGroupIds = lockData.Groups.Select(g => (int?)g.GroupId).ToList();
                var lockGroupIds = origGroupIds.Union(curGroupIds).ToList();
                var relatedUsers = _context.UserGroups.Where(ug => lockGroupIds.Contains(ug.GroupId))
                                                        .Select(ug => ug.User)
                                                        .ToArray()
                                                        .Distinct()
                                                        .ToList();
                foreach (User user in relatedUsers)
                {
                    int userId = user.UserId;
                    // For each affected user, relations reached through the original groups are
                    // compared with those reached through the current groups, both read from saved
                    // memberships.
                    var origRelations = _context.UserGroups.Where(ug => ug.UserId == userId && origGroupIds.Contains(ug.GroupId)).Select(ug => ug.RelationType_DB).Distinct().ToList();
                    var curRelations = _context.UserGroups.Where(ug => ug.UserId == userId && curGroupIds.Contains(ug.GroupId)).Select(ug => ug.RelationType_DB).Distinct().ToList();
                    UpdateUserToLockRelationsChanges(user, lockData, origRelations, curRelations);
                }
            }
        }

        private void UpdateUserToLockRelationsChanges(User user, Lock lockData, IEnumerable<int> origRelations, IEnumerable<int> curRelations)
        {
            // The relation values are combined with Merge and broken apart with Split, so Except
            // compares individual parts. If the parts are {a, b} before and {b, c} after, the
            // Added entry carries Merge({c}) and the Deleted entry carries Merge({a}).
            var origSplitedRelations = UserToGroupRelationTypesExtensions.Split(UserToGroupRelationTypesExtensions.Merge(((System.Collections.IEnumerable)origRelations).Cast<UserToGroupRelationTypes>()));
            var curSplitedRelations = UserToGroupRelationTypesExtensions.Split(UserToGroupRelationTypesExtensions.Merge(((System.Collections.IEnumerable)curRelations).Cast<UserToGroupRelationTypes>()));
            var addedRelations = UserToGroupRelationTypesExtensions.Merge(curSplitedRelations.Except(origSplitedRelations));
            // An Added entry is written only when some part was gained, and a Deleted entry below
            // only when some part was lost; a single change can produce both.
            if (addedRelations != 0)
            {
                var userLogEntry = AddLogEntry(TableNames.Users, DeltaChangeType.Added);
                userLogEntry.LockId = lockData.LockId;
                userLogEntry.EntityId = user.UserId;
                userLogEntry.BoundData = CreateUserBoundData(user.NickName, addedRelations);
                userLogEntry.SlotNr1 = user.SlotNr1;
                userLogEntry.SlotNr2 = user.SlotNr2;
            }

            var deletedRelations = UserToGroupRelationTypesExtensions.Merge(origSplitedRelations.Except(curSplitedRelations));
            if (deletedRelations != 0)
            {
                var userLogEntry = AddLogEntry(TableNames.Users, DeltaChangeType.Deleted);
                userLogEntry.LockId = lockData.LockId;
                userLogEntry.EntityId = user.UserId;
                userLogEntry.BoundData = CreateUserBoundData(user.NickName, deletedRelations);
                userLogEntry.SlotNr1 = user.SlotNr1;
                userLogEntry.SlotNr2 = user.SlotNr2;
            }
        }

        private void FillUsers(Lock lockData, LockProgData lockProgData)
        {
            // The lists are emptied so that calling this twice on the same object does not double
            // the users.
            lockProgData.AddedUsers.Clear();
            lockProgData.DeletedUsersData.Clear();
            // Entries are grouped by the parsed relation type together with the user id, so the
            // same user's changes under different relation types are handled separately.
            ProcessLockChangesForTable(
                lockData,
                TableNames.Users,
                entry => Tuple.Create(ParseUserBoundData(entry.BoundData).Item2, entry.EntityId),
                addChange =>
                {
                    // An added user is loaded from the database with its current data; Single
                    // throws if the row no longer exists.
                    User user = _context.Users.Single(u => u.UserId == addChange.EntityId);
                    var userToLockRelationType = ParseUserBoundData(addChange.BoundData).Item2;
                    lockProgData.AddedUsers.Add(Tuple.Create((IUser)user, userToLockRelationType));
                },
                modChange =>
                {
                    var origBoundData = ParseUserBoundData(modChange.BoundData);
                    // For a modified user, the identity the lock knows (original nickname and
                    // stored slots) is deleted and the current user is added again with the same
                    // relation type.
                    var origUserIdentity = new UserIdentity(modChange.EntityId, origBoundData.Item1, modChange.SlotNr1, modChange.SlotNr2, origBoundData.Item2);
                    lockProgData.DeletedUsersData.Add(origUserIdentity);

                    User user = _context.Users.Single(u => u.UserId == modChange.EntityId);
                    lockProgData.AddedUsers.Add(Tuple.Create((IUser)user, origBoundData.Item2));
                },
                delChange =>
                {
                    var origBoundData = ParseUserBoundData(delChange.BoundData);
                    // A deleted user is described only from the entry's stored data, since the
                    // user row may be gone.
                    var origUserIdentity = new UserIdentity(delChange.EntityId, origBoundData.Item1, delChange.SlotNr1, delChange.SlotNr2, origBoundData.Item2);
                    lockProgData.DeletedUsersData.Add(origUserIdentity);
                });   
        }

        private static string CreateUserBoundData(string nickName, UserToGroupRelationTypes relationType)
        {
            // The relation goes first as an integer because ParseUserBoundData splits at the first
            // "|"; a nickname containing "|" therefore comes back intact.
            return $"{(int)relationType}|{nickName}";
        }

        private static Tuple<string, UserToLockRelationTypes> ParseUserBoundData(string boundData)
        {
            try
            {
                // Bound data without "|" is treated as the older "access;nickname" format.
                int delimIndex = boundData.IndexOf("|");
                if (delimIndex < 0)
                {
                    // We use such additional handling just because it was required for the release version
                    // where the bound data was generated in the previous format.
                    return ParseOldUserBoundData(boundData);
                }

                // A non-numeric prefix or null input fails here, and the catch below turns it, or
                // any failure in the old-format parser, into an InvalidOperationException that
                // includes the text.
                int accessType = int.Parse(boundData.Substring(0, delimIndex));
                string nickName = boundData.Substring(delimIndex + 1);
                UserToGroupRelationTypes relationType = (UserToGroupRelationTypes)accessType;
                // The stored group relation is converted into the hardware relation type through
                // ToHwTypes.
                return Tuple.Create(nickName, relationType.ToHwTypes());
            }
            catch(Exception ex)
            {
                throw new InvalidOperationException($"The user bound data is incorrect '{boundData}'", ex);
            }
        }

        private static Tuple<string, UserToLockRelationTypes> ParseOldUserBoundData(string boundData)
        {
            // If there is no ";", IndexOf returns -1 and Substring throws; ParseUserBoundData
            // wraps that error.
            int delimIndex = boundData.IndexOf(";");
            int accessType = int.Parse(boundData.Substring(0, delimIndex));
            string nickName = boundData.Substring(delimIndex + 1);
            // Due to the miss of the information about ValidDate, ValidArea and ValveExtSwitching
            // in the passed bound data we just map np to ds, rs to pd and trs to pdv.
            // It's enough because common lock data is sent unconditionally so all by-group relantions are deleted.
            var userRelationType = UserToGroupRelationTypes.NotPermitted;
            // Codes 1 to 5 are mapped to a relation type; any other code stays NotPermitted.
            switch (accessType)
            {
                case 1:
                    userRelationType = UserToGroupRelationTypes.DeadSwitch;
                    break;
                case 2:
                    userRelationType = UserToGroupRelationTypes.PermanentDoorRelease;
                    break;
                case 3:
                    userRelationType = UserToGroupRelationTypes.ReleaseSwitch;
                    break;
                case 4:
                    userRelationType = UserToGroupRelationTypes.PermantDoorReleaseAndValveSwitching;
                    break;
                case 5:
                    userRelationType = UserToGroupRelationTypes.PermanentAccess;
                    break;
            }

            return Tuple.Create(nickName, userRelationType.ToHwTypes());
        }

        #endregion

        #region Units

        private void UpdateUnitsChanges()
        {
            // Every changed unit is logged with its lock id, so units are tracked per lock rather
            // than globally.
            var entities = _context.GetChangedEntityEntries<ALROLIOUnit>();
            foreach (var entry in entities)
            {
                DeltaChangeType changeType = ToDeltaChangeType(entry.State);
                if (changeType == DeltaChangeType.Added)
                {
                    // An added unit has no id yet; UpdateDeltaChangesEnd sets EntityId from
                    // RelatedEntity after the save.
                    var unitLogEntry = AddLogEntry(TableNames.Units, changeType);
                    unitLogEntry.LockId = entry.Entity.LockId;
                    unitLogEntry.RelatedEntity = entry.Entity;
                }
                else if (changeType == DeltaChangeType.Modified)
                {
                    // A unit edit is logged only when its serial number, product type or keypad
                    // language actually changed.
                    if (HasChangesInProps(entry, _unitFieldsForModifyCheck))
                    {
                        var unitLogEntry = AddLogEntry(TableNames.Units, changeType);
                        unitLogEntry.LockId = entry.Entity.LockId;
                        unitLogEntry.EntityId = entry.Entity.ALROLIOUnitId;
                        // The original serial number is kept so FillUnits can tell the lock which
                        // unit identity to remove.
                        unitLogEntry.BoundData = (string)entry.OriginalValues[nameof(ALROLIOUnit.SerialNumber)];
                    }
                }
                else if (changeType == DeltaChangeType.Deleted)
                {
                    // We cannot use an entry property to get the original value because it returns
                    // either null or the initial value of one.
                    var unitLogEntry = AddLogEntry(TableNames.Units, changeType);
                    unitLogEntry.LockId = (int?)entry.OriginalValues[nameof(ALROLIOUnit.LockId)];
                    unitLogEntry.EntityId = entry.Entity.ALROLIOUnitId;
                    unitLogEntry.BoundData = (string)entry.OriginalValues[nameof(ALROLIOUnit.SerialNumber)];
                }
            }
        }

        private void FillUnits(Lock lockData, LockProgData lockProgData)
        {
            lockProgData.AddedUnits.Clear();
            lockProgData.DeletedUnitsData.Clear();
            // Unit entries are grouped by unit id, and each group yields at most one add, delete
            // or modify action.
            ProcessLockChangesForTable(
                lockData,
                TableNames.Units,
                entry => entry.EntityId,
                addChange =>
                {
                    ALROLIOUnit unit = _context.Units.Single(u => u.ALROLIOUnitId == addChange.EntityId);
                    lockProgData.AddedUnits.Add(unit);
                },
                modChange =>
                {
                    // For a modified unit, the old identity built from the original serial number
                    // is deleted and the current unit is added again.
                    var origALROLIOUnitIdentity = new UnitIdentity(modChange.BoundData);
                    lockProgData.DeletedUnitsData.Add(origALROLIOUnitIdentity);
                    ALROLIOUnit unit = _context.Units.Single(u => u.ALROLIOUnitId == modChange.EntityId);
                    lockProgData.AddedUnits.Add(unit);
                },
                delChange =>
                {
                    // A deleted unit is described only by the serial number stored in the entry.
                    var origUnitIdentity = new UnitIdentity(delChange.BoundData);
                    lockProgData.DeletedUnitsData.Add(origUnitIdentity);
                }
            );
        }

        #endregion

        #region Intervals

        private void UpdateIntervalsChanges()
        {
            // Every added, modified or deleted interval is logged globally with no LockId and no
            // field check, with its interval type number as BoundData.
            var entities = _context.GetChangedEntityEntries<Interval>();
            foreach (var entry in entities)
            {
                DeltaChangeType changeType = ToDeltaChangeType(entry.State);
                var logEntry = AddLogEntry(TableNames.Intervals, changeType);
                logEntry.EntityId = entry.Entity.IntervalId;
                logEntry.LockId = null;
                logEntry.BoundData = ((int)entry.Entity.IntervalType).ToString();
                if (changeType == DeltaChangeType.Added)
                {
                    // We update them on the earlier stage because we cannot do it from the client assembly.
                    logEntry.RelatedEntity = entry.Entity;
                }
            }
        }

        private bool GetAreIntervalsChanged(Lock lockData, IntervalTimerType type)
        {
            string typeStr = ((int)type).ToString();
            // The filter matches the type number written by UpdateIntervalsChanges, so every lock
            // sees the same interval changes.
            var entries = _context.DeltaLogEntries.Where(e => e.TableName == TableNames.Intervals &&
                                                            e.TimePoint > lockData.LastProgrammingTimePoint &&
                                                            e.BoundData == typeStr);
            return AreChangesActual(entries);
        }

        #endregion

        #region Vacations

        private void UpdateVacationsChanges()
        {
            // Vacations are logged globally like intervals, with BoundData set to the permanent or
            // one-time marker.
            var entities = _context.GetChangedEntityEntries<Vacation>();
            foreach(var entry in entities)
            {
                DeltaChangeType changeType = ToDeltaChangeType(entry.State);
                var logEntry = AddLogEntry(TableNames.Vacations, changeType);
                logEntry.EntityId = entry.Entity.VacationId;
                logEntry.LockId = null;
                logEntry.BoundData = entry.Entity.IsPermanent ? PermanentVacationTypeString : OneTimeVacationTypeString;
                if (changeType == DeltaChangeType.Added)
                {
                    // We update them on the earlier stage because we cannot do it from the client assembly.
                    logEntry.RelatedEntity = entry.Entity;
                }
            }
        }

        private bool GetAreVacationsChanged(Lock lockData, bool isPermanent)
        {
            string typeStr = isPermanent ? PermanentVacationTypeString : OneTimeVacationTypeString;
            // Vacation entries have no LockId, so only the time point and the vacation kind decide
            // the result.
            var entries = _context.DeltaLogEntries.Where(e => e.TableName == TableNames.Vacations &&
                                                            e.TimePoint > lockData.LastProgrammingTimePoint &&
                                                            e.BoundData == typeStr);
            return AreChangesActual(entries);
        }

        #endregion

        private void ProcessLockChangesForTable<TKey>(
            Lock lockData,
            string tableName,
            Func<DeltaLogEntry, TKey> groupFunc,
            Action<DeltaLogEntry> addChangeHandler,
            Action<DeltaLogEntry> modifyChangeHandler,
            Action<DeltaLogEntry> deleteChangeHandler)
        {
            // The matching entries are loaded into a list before grouping, so groupFunc, including
            // the bound data parsing in FillUsers, runs in memory.
            var unitEntries = _context.DeltaLogEntries.Where(e => e.TableName == tableName &&
                                                                e.TimePoint > lockData.LastProgrammingTimePoint &&
                                                                e.LockId == lockData.LockId)
                                                    .ToList()
                                                    .GroupBy(groupFunc);
            foreach (var unitGroup in unitEntries.ToList())
            {
                var logChangeTypes = unitGroup.Select(e => e.DeltaChangeType).ToList();
                // An entity both added and deleted since the last programming never reached the
                // lock in a state it still has, so nothing is sent for it unless it was added
                // again last.
                if (logChangeTypes.Contains(DeltaChangeType.Added) && logChangeTypes.Contains(DeltaChangeType.Deleted))
                {
                    // Modified entries are ignored, and the add and delete entries are put in time
                    // order.
                    var addDeleteEntries = unitGroup.Where(c => c.DeltaChangeType != DeltaChangeType.Modified)
                                                    .OrderBy(c => c.TimePoint)
                                                    .ToList();
                    // Example: Added at 10, Deleted at 15 and Added at 20 start and end with
                    // Added, so the add handler gets the entry at 20. Deleted at 5 followed by
                    // Added at 8 starts with Deleted, so no handler runs for that group.
                    if (addDeleteEntries.First().DeltaChangeType == DeltaChangeType.Added &&
                        addDeleteEntries.Last().DeltaChangeType == DeltaChangeType.Added)
                    {
                        addChangeHandler(addDeleteEntries.Last());
                    }

                    // The entity was deleted and added manually in the SqlServer.
                    continue;
                }

                if (logChangeTypes.Contains(DeltaChangeType.Added))
                {
                    // It means that there is only the change info about adding.
                    var logEntry = unitGroup.Single(c => c.DeltaChangeType == DeltaChangeType.Added);
                    addChangeHandler(logEntry);
                }
                else if (logChangeTypes.Contains(DeltaChangeType.Deleted))
                {
                    // Only one such change should be, but we just get the first one.
                    var logEntry = unitGroup.Where(c => c.DeltaChangeType == DeltaChangeType.Modified || c.DeltaChangeType == DeltaChangeType.Deleted)
                                            .OrderBy(c => c.TimePoint)
                                            .First();
                    deleteChangeHandler(logEntry);
                }
                else if (logChangeTypes.Contains(DeltaChangeType.Modified))
                {
                    // The earliest edit carries the original identity; the handler reads the
                    // current data from the database itself.
                    var logEntry = unitGroup.Where(c => c.DeltaChangeType == DeltaChangeType.Modified)
                                            .OrderBy(c => c.TimePoint)
                                            .First();
                    modifyChangeHandler(logEntry);
                }
            }
        }

        private bool AreChangesActual(IEnumerable<DeltaLogEntry> entries)
        {
            // Entries are grouped per entity, and the result is true as soon as one entity does
            // not have both Added and Deleted. For example, entity 4 with {Added, Deleted} and
            // entity 9 with {Modified} gives true because of entity 9. An empty sequence, or one
            // where every entity was both added and deleted, gives false.
            var entitiesLogEntres = entries.GroupBy(e => e.EntityId).ToList();
            foreach (var entityLogEntries in entitiesLogEntres)
            {
                var logEntryTypes = entityLogEntries.Select(e => e.DeltaChangeType).ToList();
                if (!logEntryTypes.Contains(DeltaChangeType.Added) || !logEntryTypes.Contains(DeltaChangeType.Deleted))
                {
                    return true;
                }
            }

            return false;
        }

        private static DeltaChangeType ToDeltaChangeType(EntityState state)
        {
            // Only Added, Modified and Deleted map to a change type; any other state throws.
            switch(state)
            {
                case EntityState.Added:
                    return DeltaChangeType.Added;
                case EntityState.Modified:
                    return DeltaChangeType.Modified;
                case EntityState.Deleted:
                    return DeltaChangeType.Deleted;
            }

            throw new InvalidOperationException($"Unsupported entity state '{state}'");
        }

        private static bool HasChangesInProps<TEntity>(DbEntityEntry<TEntity> entry, IEnumerable<string> propNames) where TEntity : class, IEntityBase
        {
            foreach (var prop in propNames)
            {
                // Despite its name, currentValue holds the original value, which is compared with
                // the current one for each listed property.
                object currentValue = entry.OriginalValues[prop];
                object newValue = entry.CurrentValues[prop];

                // Two nulls count as equal; exactly one null counts as a change.
                if (currentValue != null || newValue != null)
                {
                    if (currentValue == null || newValue == null)
                    {
                        return true;
                    }

                    // Values are compared by their type: strings by text, numbers, booleans and
                    // dates by value, and byte arrays by content. A value of any other type is not
                    // compared and never reports a change.
                    if (currentValue is string)
                    {
                        if (Convert.ToString(currentValue) != Convert.ToString(newValue))
                            return true;
                    }
                    else if (currentValue is byte)
                    {
                        if (Convert.ToByte(currentValue) != Convert.ToByte(newValue))
                            return true;
                    }
                    else if (currentValue is int)
                    {
                        if (Convert.ToInt32(currentValue) != Convert.ToInt32(newValue))
                            return true;
                    }
                    else if (currentValue is long)
                    {
                        if (Convert.ToInt64(currentValue) != Convert.ToInt64(newValue))
                            return true;
                    }
                    else if (currentValue is bool)
                    {
                        if (Convert.ToBoolean(currentValue) != Convert.ToBoolean(newValue))
                            return true;
                    }
                    else if (currentValue is byte[])
                    {
                        if (!((byte[])currentValue).SequenceEqual((byte[])newValue))
                            return true;
                    }
                    else if (currentValue is DateTime)
                    {
                        if (Convert.ToDateTime(currentValue) != Convert.ToDateTime(newValue))
                            return true;
                    }
                }
            }

            return false;
        }

        private DeltaLogEntry AddLogEntry(string tableName, DeltaChangeType changeType)
        {
            // Every entry takes the next time point from the settings service. The readers compare
            // these points with LastProgrammingTimePoint and use them to order entries within a
            // group.
            var changeLogEntry = _entityFactory.CreateEntity<DeltaLogEntry>();
            changeLogEntry.TableName = tableName;
            changeLogEntry.ChangeType = (int)changeType;
            changeLogEntry.TimePoint = _settingsService.GetNextTimePoint();

            // The entry is added to the context, so it is saved with the next SaveChanges, and is
            // also remembered for this cycle.
            _context.DeltaLogEntries.Add(changeLogEntry);
            _currentUpdateChanges.Add(changeLogEntry);

            return changeLogEntry;
        }

        /// <summary>
        /// Table names.
        /// </summary>
        private static class TableNames
        {
            /// <summary>
            /// These strings are stored in the TableName column and used by every reader as a
            /// filter, so changing one would cut off existing rows.
            /// </summary>
            public const string Vacations = "Vacations";
            public const string Intervals = "Intervals";
            public const string Timers = "Timers";
            public const string OffsetTimers = "OffsetTimers";
            public const string Units = "ALROLIOUnits";
            public const string Users = "Users";
            public const string Locks = "Locks";
        }

        /// <summary>
        /// Only changes to these lock properties create Locks entries. The three timer id
        /// properties are listed so that swapping a timer reaches ProcessLockTimerChanges.
        /// </summary>
        private static readonly string[] _lockFieldsForModifyCheck =
            new[] { nameof(Lock.TimerAdjustment),
                    nameof(Lock.CalendarAdjustment),
                    nameof(Lock.BlockCodeChangeEnabled),
                    nameof(Lock.CurrentPcDate),
                    nameof(Lock.DaylightSavingTimeAdjustment),
                    nameof(Lock.Priority),
                    nameof(Lock.DoorMode),
                    nameof(Lock.HotelLockCounter),
                    nameof(Lock.EnableEnergySavingMode),
                    nameof(Lock.EnableKeypadForIndoorApplication),
                    nameof(Lock.PermanentTimerId),
                    nameof(Lock.OffsetTimerId),
                    nameof(Lock.ALROLIOControlTimerId),
                    nameof(Lock.ProgrammCardsAlways),
                    nameof(Lock.ProductType_DB),
                    nameof(Lock.CycleTime_UseRandomFunction),
                    nameof(Lock.CycleTime_ValueStd),
                    nameof(Lock.CycleTime_ValueMin),
                    nameof(Lock.CycleTime_ValueSec),
                    nameof(Lock.SafeLockDelayTime_Min),
                    nameof(Lock.Name),
                    nameof(Lock.SerialNumber),
                    nameof(Lock.NetworkAdapterSN),
                    nameof(Lock.ChannelId),
                    nameof(Lock.MacAddress),
                    nameof(Lock.AesCode)
                    };
        /// <summary>
        /// An offset timer edit counts only if one of these two fields changed.
        /// </summary>
        private static readonly string[] _offsetTimerFieldsForModifyCheck =
            new[] { nameof(OffsetTimer.IsBegin),
                    nameof(OffsetTimer.ShiftDateTime) };
        /// <summary>
        /// User edits outside this list, for example to fields not programmed into a lock, produce
        /// no entries; TimerId is included, so changing a user's timer is logged.
        /// </summary>
        private static readonly string[] _userFieldsForModifyCheck =
            new[] { nameof(User.NickName),
                    nameof(User.Right),
                    nameof(User.OpeningCode),
                    nameof(User.TransponderType),
                    nameof(User.TransponderSerialNumber),
                    nameof(User.TransponderCode),
                    nameof(User.EKeySerialNumber),
                    nameof(User.EKeyCode),
                    nameof(User.SmartDeviceSerialNumber),
                    nameof(User.SmartDeviceCode),
                    nameof(User.SmartDeviceKey),
                    nameof(User.RemoteKeySerialNumber),
                    nameof(User.RemoteKeyCode),
                    nameof(User.IsFsPremium1),
                    nameof(User.IsFsPremium2),
                    nameof(User.Biocode1),
                    nameof(User.Biocode2),
                    nameof(User.SlotNr1),
                    nameof(User.SlotNr2),
                    nameof(User.FingerType1),
                    nameof(User.FingerType2),
                    nameof(User.RightHand1),
                    nameof(User.RightHand2),
                    nameof(User.TimerId)
                    };
        /// <summary>
        /// A name change in the detail record is logged through the owning user.
        /// </summary>
        private static readonly string[] _userDetailFieldsForModifyCheck =
            new[] { nameof(UserDetail.FirstName),
                    nameof(UserDetail.LastName)
                    };
        /// <summary>
        /// Unit edits are logged only for these three properties.
        /// </summary>
        private static readonly string[] _unitFieldsForModifyCheck =
            new[] { nameof(ALROLIOUnit.SerialNumber),
                    nameof(ALROLIOUnit.ProductType),
                    nameof(ALROLIOUnit.ProgKeypadLanguage)
                    };
    }
}
