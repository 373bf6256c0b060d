using System;
using System.IO;
using System.Linq;
using ALROLIO.BL.Tests;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using Unity;
using Xunit;

namespace ALROLIO.Menu.Tests
{
    /// <summary>
    /// The service calls of the screens written for the menu entries (UserLocks, Calendars,
    /// GuestCardSetup, Clients), in the order their view models make them. The screens' view
    /// models need WPF, which Mono lacks, so the tests call the services they call.
    /// </summary>
    [Trait("Needs", "SQLite")]
    public class MenuScreensTests : BlHost
    {
        public MenuScreensTests() : base(groupsCount: 1)
        {
        }

        /// <summary>
        /// UsersLocksViewModel: a cell shows every type the user has on the lock; an edit keeps the
        /// types of a group and stores the rest as the direct relation.
        /// </summary>
        [Fact]
        public void UserToLockRelations_EditKeepsTheGroupsTypesAndStoresTheRestDirectly()
        {
            var users = Screen<IUserDataService>();
            var newUser = NewUser(users, "Anna", "Berg");
            users.GenerateCode(newUser);
            newUser.TransponderSerialNumber = new byte[] { 1, 2, 3, 4 };
            users.SaveChanges();

            var locks = Locks();
            var lk = NewLock(locks, "Door 1", 1);
            var group = locks.Groups.Single();
            var user = locks.Users.Single();
            locks.SetUserToGroupRelations(user, group, UserToGroupRelationTypes.Code);
            locks.AssignGroupToLock(group, lk, true);
            locks.SaveChanges();

            locks = Locks();
            user = locks.Users.Single();
            lk = locks.Locks.Single();
            Assert.Equal(UserToGroupRelationTypes.Code, locks.GetAllUserToLockRelations(user, lk));
            Assert.False(locks.UserLockRelationsHaveChanges);
            // The group's code can only be taken away on the group; an empty key is refused.
            Assert.Throws<ValidationException>(() => locks.ValidateAllUserToLockRelations(user, lk, UserToGroupRelationTypes.Transponder));
            Assert.Throws<ValidationException>(() => locks.ValidateAllUserToLockRelations(user, lk, UserToGroupRelationTypes.Code | UserToGroupRelationTypes.EKey));
            locks.SetAllUserToLockRelations(user, lk, UserToGroupRelationTypes.Code | UserToGroupRelationTypes.Transponder);
            Assert.True(locks.UserLockRelationsHaveChanges);
            locks.SaveChanges();

            locks = Locks();
            user = locks.Users.Single();
            lk = locks.Locks.Single();
            Assert.Equal(UserToGroupRelationTypes.Code | UserToGroupRelationTypes.Transponder, locks.GetAllUserToLockRelations(user, lk));
            // Without the group only the direct relation is left.
            locks.AssignGroupToLock(locks.Groups.Single(g => !g.Hidden), lk, false);
            Assert.Equal(UserToGroupRelationTypes.Transponder, locks.GetAllUserToLockRelations(user, lk));
        }

        /// <summary>
        /// OneTimeVacationsViewModel: expired vacations are listed only when asked for; deleting
        /// one is a change to save.
        /// </summary>
        [Fact]
        public void OneTimeVacations_ExpiredAreListedOnlyWhenAskedForAndDeletionIsSaved()
        {
            var calendars = Screen<ICalendarsDataService>();
            calendars.RefreshOneTimeVacationData();
            var expired = calendars.CreateOneTimeVacation();
            expired.DateStart = DateTime.Today.AddDays(-10);
            expired.DateEnd = DateTime.Today.AddDays(-8);
            var current = calendars.CreateOneTimeVacation();
            current.DateEnd = DateTime.Today.AddDays(2);
            Assert.True(calendars.CalendarsDataIsChanged);
            calendars.SaveChanges();

            calendars = Screen<ICalendarsDataService>();
            calendars.RefreshOneTimeVacationData();
            Assert.Equal(3, calendars.GetOneTimeVacations(false).Single().Days);
            Assert.Equal(2, calendars.GetOneTimeVacations(true).Count());
            Assert.Empty(calendars.GetPermanentVacations());
            calendars.DeleteVacation(calendars.GetOneTimeVacations(false).Single());
            Assert.True(calendars.CalendarsDataIsChanged);
            calendars.SaveChanges();

            calendars = Screen<ICalendarsDataService>();
            calendars.RefreshOneTimeVacationData();
            Assert.Empty(calendars.GetOneTimeVacations(false));
            Assert.True(calendars.GetOneTimeVacations(true).Single().Expired);
        }

        /// <summary>
        /// GuestCardSetupViewModel: guest times, operating mode and offset timers are saved by one
        /// screen; a new visitors group takes the guest times over; removing an offset timer takes
        /// it off the locks that use it.
        /// </summary>
        [Fact]
        public void GuestCardSetup_SettingsAndOffsetTimersAreSavedAndUsed()
        {
            var screen = Screen();
            var settings = screen.Resolve<ISettingsService>();
            var timers = screen.Resolve<ITimerDataService>();
            var offsetTimers = timers.OffsetTimers;
            settings.StartGuestTime = new TimeSpan(14, 0, 0);
            settings.EndGuestTime = new TimeSpan(11, 0, 0);
            settings.OperationMode = OperationMode.Hotel;
            var timer = timers.CreateOffsetTimer();
            timer.Name = "Offset 1";
            timer.IsBegin = false;
            timer.Shift = new TimeSpan(0, 30, 0);
            timers.AddOffsetTimer(timer);
            Assert.Same(timer, offsetTimers.Single());
            Assert.True(timers.OffsetTimersHaveChanges);
            timers.SaveChanges();
            settings.SaveChanges();

            var locks = Locks();
            var group = locks.GetPredefinedVisitorsGroup();
            Assert.Equal(new TimeSpan(14, 0, 0), group.AccessTime_Start);
            Assert.Equal(new TimeSpan(11, 0, 0), group.AccessTime_End);
            var lk = NewLock(locks, "Room 101", 2);
            lk.OffsetTimerId = timer.OffsetTimerId;
            locks.SaveChanges();

            screen = Screen();
            timers = screen.Resolve<ITimerDataService>();
            timer = timers.OffsetTimers.Single();
            Assert.False(timer.IsBegin);
            Assert.Equal(new TimeSpan(0, 30, 0), timer.Shift);
            Assert.Equal(OperationMode.Hotel, screen.Resolve<ISettingsService>().OperationMode);
            timers.RemoveOffsetTimer(timer);
            timers.SaveChanges();

            Assert.Empty(Screen<ITimerDataService>().OffsetTimers);
            Assert.Null(Locks().Locks.Single().OffsetTimerId);
        }

        /// <summary>
        /// GenerateClientViewModel without opening, then OpenClientViewModel with a backup: the
        /// new client becomes the current one only when opened.
        /// </summary>
        [Fact]
        public void Clients_GeneratedClientIsOpenedWithABackup()
        {
            var clients = Screen<IClientsManager>();
            var current = clients.GetCurrentClientLocation();
            var second = LocalClient("Second.sdf");
            clients.GenerateClient(second, 3, false);
            Assert.Equal(current, clients.GetCurrentClientLocation());

            var backupFolder = Path.Combine(Folder, "backup");
            Directory.CreateDirectory(backupFolder);
            clients = Screen<IClientsManager>();
            Assert.False(clients.IsMigrationRequired(second));
            Assert.False(clients.IsVersionUpgradeRequired(second));
            clients.OpenClient(second, backupFolder);
            Assert.True(clients.VerifyUsers(second, null, message => false));

            Assert.True(clients.IsClientInitialized);
            Assert.Equal(Path.Combine(Folder, "Second.sdf"), clients.GetCurrentClientLocation());
            Assert.Single(Directory.GetFiles(backupFolder, "Second_*.sdf"));
            var locks = Locks();
            Assert.Equal(3, locks.Groups.Count());
        }
    }
}
