/*
 * Keeps the links between users, groups and locks in step inside an Entity Framework context, and
 * flags the locks that need reprogramming after changes. A lock's per-user relations live in one
 * hidden group attached to that lock, so the user-to-lock calls go through the group calls. Link
 * edits update both navigation collections and add or remove tracked join rows, but nothing here
 * calls SaveChanges; the caller saves. UpdateLocksProgrammingDemand walks from each changed timer,
 * interval, group, membership, user, detail or unit to the locks it reaches and sets
 * IsProgrammingRequired on them.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Helpers;
using Unity;
using Entities = ALROLIO.Dal.Entities;

namespace ALROLIO.BL.Common
{
    internal class BLCoreFunctionsService
    {
        #region Private Members

        /// <summary>
        /// Not readonly, because SetContext replaces it; every later call, including the
        /// programming-demand walk, uses whichever context was set last.
        /// </summary>
        private AlrolioContext _context;
        private readonly IEntityFactory _entityFactory;

        #endregion

        #region Constructor

        public BLCoreFunctionsService([Dependency] AlrolioContext context,
                                      [Dependency] IEntityFactory entityFactory)
        {
            _context = context;
            _entityFactory = entityFactory;
        }

        #endregion

        #region Public Functions
        /// <summary>
        /// Only the context reference changes; entities the caller already holds from the earlier
        /// context are not moved to this one.
        /// </summary>
        public void SetContext(AlrolioContext context)
        {
            _context = context;
        }
        #region User/Lock
        public UserToGroupRelationTypes GetUserToLockRelation(User user, Entities.Lock lk)
        {
            // A lock is expected to have at most one hidden group: SingleOrDefault throws on two.
            // A null Groups list gives a null group, and GetUserToGroupRelation then returns None.
            var hdnGrp = lk.Groups?.SingleOrDefault(g => g.Hidden);
            return GetUserToGroupRelation(user, hdnGrp);
        }

        public void SetUserToLockRelation(User user, Entities.Lock lk,
                                          UserToGroupRelationTypes relationTypes)
        {
            var hdnGrp = lk.Groups?.SingleOrDefault(g => g.Hidden);
            // None deletes the user's membership row in the hidden group, if there is one; the
            // hidden group itself stays attached to the lock even when it becomes empty.
            if (relationTypes == UserToGroupRelationTypes.None)
            {
                RemoveUserGroup(user, hdnGrp);
                return;
            }

            // The hidden group is created on the first relation other than None, and is linked to
            // the lock on both sides before the membership is written.
            if (hdnGrp == null)
            {
                hdnGrp = CreateHiddenGroup(lk);
                AssignGroupToLock(hdnGrp, lk, true);
            }

            SetUserToGroupRelation(user, hdnGrp, relationTypes);
        }
        #endregion

        #region User/Group
        public UserToGroupRelationTypes GetUserToGroupRelation(User user, Group group)
        {
            // No membership row, a null user or a null group all give None.
            return GetUserGroup(user, group)?.RelationTypes ?? UserToGroupRelationTypes.None;
        }

        public void SetUserToGroupRelation(User user, Group group,
                                           UserToGroupRelationTypes relationTypes)
        {
            // None is never stored as a row: setting None deletes the membership, so a row exists
            // only while it carries a real relation.
            if (relationTypes == UserToGroupRelationTypes.None)
            {
                RemoveUserGroup(user, group);
                return;
            }

            var userGroup = GetUserGroup(user, group);
            if (userGroup == null)
            {
                // A new join row is wired to both ends here, and then added to each side's list,
                // creating the lists first when they are null.
                userGroup = _entityFactory.CreateEntity<UserGroup>(ug =>
                                                                   {
                                                                       ug.User = user;
                                                                       ug.Group =
                                                                           group;
                                                                       return;
                                                                   });
                if (user.UserGroups == null)
                {
                    user.UserGroups = new List<UserGroup>();
                }
                user.UserGroups.Add(userGroup);

                if (group.GroupUsers == null)
                {
                    group.GroupUsers = new List<UserGroup>();
                }
                group.GroupUsers.Add(userGroup);

                // Adding to Local makes the context track the row as Added, so it is inserted when
                // the caller saves.
                _context.UserGroups.Local.Add(userGroup);
            }
            // For an existing row the relation is overwritten, not combined with the old value.
            userGroup.RelationTypes = relationTypes;
        }

        public void RemoveAllUsersFromGroup(Group group)
        {
            // ToArray takes a snapshot, because RemoveUserGroup removes from group.GroupUsers;
            // looping over the live collection would fail once it changes.
            var users = group.GroupUsers?.Select(gu => gu.User).ToArray();
            if (users == null)
            {
                return;
            }

            foreach (var user in users)
            {
                RemoveUserGroup(user, group);
            }
        }
        #endregion

        #region User
        public void RemoveAllGroupsFromUser(User user)
        {
            // Snapshot for the same reason: RemoveUserGroup removes entries from user.UserGroups
            // during the loop.
            var groups = user.UserGroups?.Select(ug => ug.Group).ToArray();
            if (groups == null)
            {
                return;
            }

            foreach (var group in groups)
            {
                RemoveUserGroup(user, group);
            }
        }
        #endregion

        #region Group

        public void RemoveAllLocksFromGroup(Group group)
        {
           // Each lock's back-reference is removed first, and only then is the group's own list
           // cleared, since removing from group.Locks inside the loop would change the collection
           // being enumerated.
           if (group.Locks != null)
            {
                foreach (var lk in group.Locks)
                {
                    lk.Groups.Remove(group);
                }

                group.Locks.Clear();
            }
        }

        #endregion


        #region All - User/Group
        /// <summary>
        /// Removes the join row from both navigation lists and from the DbSet, which marks it for
        /// deletion on save. A missing row, or a null user or group, leaves everything unchanged.
        /// </summary>
        private void RemoveUserGroup(User user, Group group)
        {
            var userGroup = GetUserGroup(user, group);
            if (userGroup == null)
            {
                return;
            }

            user.UserGroups?.Remove(userGroup);
            group.GroupUsers?.Remove(userGroup);
            _context.UserGroups.Remove(userGroup);
        }

        private UserGroup GetUserGroup(User user, Group group)
        {
            // Matches the group by reference, so the group must be the same tracked instance; two
            // rows for one group make SingleOrDefault throw.
            return (user?.UserGroups == null || group == null) ? null : user.UserGroups.SingleOrDefault(ug => ug.Group == group);
        }
        #endregion

        #region All - Group/Lock
        public void AssignGroupToLock(Group group, Entities.Lock lk, bool assign)
        {
            // Unassigning removes the lock and group from each other's lists; an item that is not
            // there is ignored.
            if (!assign)
            {
                group.Locks?.Remove(lk);
                lk.Groups?.Remove(group);
                return;
            }

            if (group.Locks == null)
            {
                group.Locks = new List<Entities.Lock>();
            }
            if (lk.Groups == null)
            {
                lk.Groups = new List<Group>();
            }

            // The Contains checks keep either side free of duplicates, so assigning the same pair
            // twice changes nothing.
            if (!group.Locks.Contains(lk))
            {
                group.Locks.Add(lk);
            }
            if(!lk.Groups.Contains(group))
            {
                lk.Groups.Add(group);
            }
        }

        public bool IsGroupToLockAssigned(Group group, Entities.Lock lk)
        {
            // Only the group's side is checked, and a null Locks list counts as not assigned.
            return group.Locks?.Contains(lk) ?? false;
        }
        #endregion

        #region All - Create/Remove Group
        public Group CreateGroup(bool isHidden)
        {
            // Both collections start empty so callers can add to them without null checks; the
            // group is not added to the context here.
            return _entityFactory.CreateEntity<Group>(g => 
            { 
                g.Hidden = isHidden; 
                g.GroupUsers = new List<UserGroup>(); 
                g.Locks = new List<Entities.Lock>(); 
            });
        }

        private Group CreateHiddenGroup(Entities.Lock lk) 
        {
            var hdnGrp = CreateGroup(true);
            // The name is built from the lock's id and name; for example lock 7 named Front gives
            // "<lock:7:Front>".
            hdnGrp.Name = $"<lock:{lk.LockId}:{lk.Name}>";
            return hdnGrp;
        }
        #endregion

        #region All - User/Timer
        public void DetachOffsetTimerFromLocks(OffsetTimer timer)
        {
            // All locks are loaded only when none are tracked yet. Enumerating the set then
            // queries the store and returns the tracked instances, so setting the id changes
            // tracked state, which is saved later.
            if (_context.Locks.Local.Count == 0)
            {
                _context.Locks.Load();
            }
            foreach (var lk in _context.Locks)
            {
                if (lk.OffsetTimerId == timer.OffsetTimerId)
                {
                    lk.OffsetTimerId = null;
                }
            }
        }

        /// <summary>
        /// Same pattern as the offset timer, matched on the permanent timer id.
        /// </summary>
        public void DetachPermanentTimerFromLocks(Timer timer)
        {
            if (_context.Locks.Local.Count == 0)
            {
                _context.Locks.Load();
            }
            foreach (var lk in _context.Locks)
            {
                if (lk.PermanentTimerId == timer.TimerId)
                {
                    lk.PermanentTimerId = null;
                }
            }
        }

        /// <summary>
        /// Same pattern again, matched on the ALROLIO control timer id.
        /// </summary>
        public void DetachAlrolioTimerFromLocks(Timer timer)
        {
            if (_context.Locks.Local.Count == 0)
            {
                _context.Locks.Load();
            }
            foreach (var lk in _context.Locks)
            {
                if (lk.ALROLIOControlTimerId == timer.TimerId)
                {
                    lk.ALROLIOControlTimerId = null;
                }
            }
        }

        /// <summary>
        /// Same pattern applied to users: every user that points at this timer has its timer id
        /// cleared.
        /// </summary>
        public void DetachUserTimerFromUsers(Timer timer)
        {
            if (_context.Users.Local.Count == 0)
            {
                _context.Users.Load();
            }
            foreach (var user in _context.Users)
            {
                if (user.TimerId == timer.TimerId)
                {
                    user.TimerId = null;
                }
            }
        }
        public Timer GetUserTimerByName(string name)
        {
            // Only user-type timers that are not guest timers are searched; two with the same name
            // make SingleOrDefault throw.
            return _context.Timers.SingleOrDefault(t => t.TimerType_DB == (int)IntervalTimerType.User && !t.IsGuestTimer && t.Name == name);
        }

        #endregion

        #region User - User
       public User CreateUser()
        {
            // A new user always gets its own empty detail entity and starts with
            // AccessRight.Admin; neither entity is added to the context here.
            return _entityFactory.CreateEntity<User>(user =>
                                                     {
                                                         user.UserDetail =
                                                             _entityFactory
                                                                .CreateEntity
                                                                <UserDetail>();
                                                          user.AccessRight = AccessRight.Admin; 
                                                     });
        }
        #endregion

        #region Virtual User
        /// <summary>
        /// The new user is bound to the unit serial number and registered with the context as
        /// Added.
        /// </summary>
        public User AddVirtualUser(string unitSerialNumber)
        {
            var suser = CreateUser();
            VirtualUserHelper.BindVirtualUser(suser, unitSerialNumber);
            _context.Users.Local.Add(suser);
            return suser;
        }

        public void UpdateVirtualUser(string oldUnitSerialNumber,
                                      string newUnitSerialNumber)
        {
            // Only users the context already tracks are searched, not the database; if no user is
            // bound to the old serial, a new user is created for the new serial instead of
            // failing.
            var suser =
                _context.Users.Local.SingleOrDefault(
                                                     u =>
                                                     VirtualUserHelper
                                                       .IsBoundVirtualUser(u,
                                                             oldUnitSerialNumber));
            if (suser == null)
            {
                AddVirtualUser(newUnitSerialNumber);
                return;
            }

            VirtualUserHelper.BindVirtualUser(suser, newUnitSerialNumber);
        }

        public void DeleteVirtualUser(string unitSerialNumber)
        {
            // Searches tracked users only; if no user is bound to the serial, nothing is deleted.
            var suser =
                _context.Users.Local.SingleOrDefault(
                                                     u =>
                                                     VirtualUserHelper
                                                       .IsBoundVirtualUser(u,
                                                             unitSerialNumber));
            if (suser == null)
            {
                return;
            }

           RemoveUser(suser);
        }

        /// <summary>
        /// Memberships are removed first so their join rows are deleted together with the user;
        /// then the detail and the user are removed from the tracked sets.
        /// </summary>
        public void RemoveUser(User user)
        {
            RemoveAllGroupsFromUser(user);
            _context.UserDetails.Local.Remove(user.UserDetail);
            _context.Users.Local.Remove(user);
        }
        #endregion

        #region All - Programming Demand
        public void UpdateLocksProgrammingDemand()
        {
            // Each step flags locks directly or through a chain of lookups. Relation pairs are
            // handled in their own steps: for Interval–Timer pairs the timer is walked, and for
            // Group–Lock pairs the lock is flagged.
            UpdateProgrammingLocks(_context.GetChangedEntities<Entities.Lock>());
            UpdateProgrammingUnits(_context.GetChangedEntityEntries<ALROLIOUnit>());
            UpdateProgrammingOffsetTimers(_context.GetChangedEntities<OffsetTimer>());
            UpdateProgrammingTimers(_context.GetChangedEntities<Timer>());
            UpdateProgrammingIntervals(_context.GetChangedEntities<Interval>());
            UpdateProgrammingTimers(_context.GetChangedEntitiesByMultipleRelation<Interval, Timer>().Select(r => r.Item2));
            UpdateProgrammingGroups(_context.GetChangedEntities<Group>());
            UpdateProgrammingLocks(_context.GetChangedEntitiesByMultipleRelation<Group, Entities.Lock>().Select(r => r.Item2));
            UpdateProgrammingUserGroups(_context.GetChangedEntityEntries<UserGroup>());
            UpdateProgrammingUsers(_context.GetChangedEntities<User>());
            UpdateProgrammingUserDetails(_context.GetChangedEntities<UserDetail>());
        }

        private void UpdateProgrammingLocks(IEnumerable<Entities.Lock> locks)
        {
            foreach (var lk in locks)
            {
                lk.IsProgrammingRequired = true;
            }
        }

        private void UpdateProgrammingUnits(IEnumerable<DbEntityEntry<ALROLIOUnit>> units)
        {
            // Current LockId is taken from units not being deleted, original LockId from units not
            // newly added, so a unit moved from lock 3 to lock 5 flags both locks.
            var lockIds = units.Where(u => u.State != EntityState.Deleted).Select(u => u.Entity.LockId).ToList();
            var oldLockIds = units.Where(u => u.State != EntityState.Added).Select(u => (int?) u.OriginalValues["LockId"]).ToList();
            
            lockIds.AddRange(oldLockIds);
            // One query loads every lock on the combined id list; duplicate ids are harmless.
            var locksTmp = _context.Locks.Where(lk => lockIds.Contains(lk.LockId)).ToList();
            UpdateProgrammingLocks(locksTmp);
        }

        private void UpdateProgrammingOffsetTimers(IEnumerable<OffsetTimer> timers)
        {
            foreach (var timer in timers)
            {
                var timerTmp = timer;
                // One query per changed offset timer, flagging each lock that uses it.
                var locksTmp =
                    _context.Locks.Where(lk => lk.OffsetTimerId == timerTmp.OffsetTimerId)
                            .ToList();
                UpdateProgrammingLocks(locksTmp);
            }
        }

        private void UpdateProgrammingTimers(IEnumerable<Timer> timers)
        {
            // ToList fixes the input before the loop runs its own queries. Permanent and control
            // timers map to locks by their matching id column, user timers map to users and then
            // on to those users' locks, and any other timer type is skipped.
            foreach (var timer in timers.ToList())
            {
                if (timer.TimerType == IntervalTimerType.Permanent)
                {
                    var timerTmp = timer;
                    var locksTmp =
                        _context.Locks.Where(lk => lk.PermanentTimerId == timerTmp.TimerId)
                                .ToList();
                    UpdateProgrammingLocks(locksTmp);
                }
                else if (timer.TimerType == IntervalTimerType.ALROLIOControl)
                {
                    var timerTmp = timer;
                    var locksTmp =
                        _context.Locks.Where(
                                             lk =>
                                             lk.ALROLIOControlTimerId == timerTmp.TimerId)
                                .ToList();
                    UpdateProgrammingLocks(locksTmp);
                }
                else if (timer.TimerType == IntervalTimerType.User)
                {
                    var timerTmp = timer;
                    var usersTmp =
                        _context.Users.Where(user => user.TimerId == timerTmp.TimerId).ToList();
                    UpdateProgrammingUsers(usersTmp);
                }
            }
        }

        private void UpdateProgrammingIntervals(IEnumerable<Interval> intervals)
        {
            foreach (var interval in intervals)
            {
                // An interval reaches locks only through the timers it belongs to.
                UpdateProgrammingTimers(interval.Timers);
            }
        }

        private void UpdateProgrammingGroups(IEnumerable<Group> groups)
        {
            foreach (var group in groups)
            {
                // Flags every lock in the group through its Locks collection.
                UpdateProgrammingLocks(group.Locks);
            }
        }

        private void UpdateProgrammingUserGroups(IEnumerable<DbEntityEntry<UserGroup>> userGroups)
        {
            // Added rows give their current GroupId; deleted and modified rows give their original
            // GroupId, so a row moved from group 2 to group 4 flags group 2's locks.
            var groupIds = userGroups.Where(ug => ug.State == EntityState.Added).Select(ug => ug.Entity.GroupId).ToList();

            var oldGroupIds = userGroups.Where(ug => ug.State != EntityState.Added).Select(ug => (int?) ug.OriginalValues["GroupId"]).ToList();

            groupIds.AddRange(oldGroupIds);
            var groupsTmp = _context.Groups.Where(g => groupIds.Contains(g.GroupId)).ToList();
            UpdateProgrammingGroups(groupsTmp);
        }

        private void UpdateProgrammingUserGroups(IEnumerable<UserGroup> userGroups)
        {
            // Overload for plain rows: only the current GroupId of each row is used.
            var groupIds = userGroups.Select(ug => ug.GroupId).ToList();
            var groupsTmp = _context.Groups.Where(g => groupIds.Contains(g.GroupId)).ToList();
            UpdateProgrammingGroups(groupsTmp);
        }

        private void UpdateProgrammingUsers(IEnumerable<User> users)
        {
            foreach (var user in users)
            {
                var userTmp = user;
                // Memberships are queried from the database per user, so rows that are added but
                // not yet saved are not found here; the chain is user, then rows, then groups,
                // then locks.
                var userGroupsTmp = _context.UserGroups.Where(ug => ug.UserId == userTmp.UserId).ToList();
                UpdateProgrammingUserGroups(userGroupsTmp);
            }
        }

        private void UpdateProgrammingUserDetails(IEnumerable<UserDetail> userDetails)
        {
            var userDetailIds = userDetails.Select(ud => ud.UserDetailId).ToList();
            // A changed detail is mapped to the users that reference it, and then through their
            // memberships to locks.
            var usersTmp = _context.Users.Where(user => userDetailIds.Contains((int)user.UserDetailId)).ToList();
            UpdateProgrammingUsers(usersTmp);
        }
        #endregion
        #endregion
    }
}
