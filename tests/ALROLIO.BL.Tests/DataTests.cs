/*
 * Exercises the screens' data services against the client database the host generates: users with
 * codes and fingerprints, locks with units, groups that relate the two, timers, vacations and the
 * hotel visitors group. Most tests edit through services resolved from one child container and
 * call SaveChanges. They then read through fresh services from another container, so the
 * assertions see stored rows, not cached entities. Some tests stay within one screen to check
 * validation that is reported through IDataErrorInfo, or exceptions thrown before anything is
 * saved.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using Unity;
using Xunit;

namespace ALROLIO.BL.Tests
{
    /// <summary>
    /// The data jobs of the screens: each edit is made in one screen's services and read back in
    /// another screen's, that is from the database.
    /// </summary>
    [Trait("Needs", "SQLite")]
    public class DataTests : BlHost
    {
        [Fact]
        public void UserWithDetailsAndCodeIsStored()
        {
            var users = Screen<IUserDataService>();
            var user = NewUser(users, "Anna", "Berg");
            // GenerateCode reports success with true, and the stored code must then be exactly six
            // digits.
            Assert.True(users.GenerateCode(user));
            user.SmartDeviceKey = "key-1";
            users.SaveChanges();

            // Single relies on the client holding no other user, so it finds the one just added
            // and saved.
            var stored = Screen<IUserDataService>().Users.Single();
            Assert.Equal("Berg", stored.UserDetail.LastName);
            Assert.Equal(user.NumOpeningCode, stored.NumOpeningCode);
            Assert.Matches("^[0-9]{6}$", stored.NumOpeningCode);
            Assert.Equal("key-1", stored.SmartDeviceKey);
            // Admin is expected although the test never set an access right, so it comes from
            // creating or saving the user.
            Assert.Equal(AccessRight.Admin, stored.AccessRight);
        }

        [Fact]
        public void UserTakenFromAnotherClientLosesItsCodeBeforeSaving()
        {
            var source = Screen<IUserDataService>();
            source.GenerateCode(NewUser(source, "Anna", "Berg"));
            source.SaveChanges();

            // Generating a second client makes B.sdf the current one, so the first client, Client,
            // serves only as the import source.
            Container.Resolve<IClientsManager>().GenerateClient(LocalClient("B.sdf"), 0, true);
            var users = Screen<IUserDataService>();
            var user = users.ImportUsersFromAnotherClient(Client).Single();
            users.AddUser(user);
            // DeleteCode takes a confirmation callback; answering true lets it clear the code the
            // imported user brought along.
            Assert.True(users.DeleteCode(user, () => true));
            Assert.Null(user.OpeningCode);
        }

        [Fact]
        public void GroupsRelateUsersAndLocks()
        {
            var users = Screen<IUserDataService>();
            NewUser(users, "Anna", "Berg");
            users.GenerateCode(users.Users.Single());
            users.SaveChanges();

            var locks = Locks();
            var lk = NewLock(locks, "Door 1", 1);
            // The added group is a third one beside the two the client was generated with, hence
            // the count of 3 below.
            var group = locks.AddGroup();
            var user = locks.Users.Single();
            locks.SetUserToGroupRelations(user, group, UserToGroupRelationTypes.Code);
            locks.AssignGroupToLock(group, lk, true);
            locks.SaveChanges();

            locks = Locks();
            // The group is found again by name, because the entity from the first screen belongs
            // to another context.
            group = locks.Groups.Single(g => g.Name == group.Name);
            lk = locks.Locks.Single();
            Assert.Equal(3, locks.Groups.Count());
            Assert.Equal(UserToGroupRelationTypes.Code, locks.GetUserToGroupRelations(locks.Users.Single(), group));
            Assert.True(locks.IsGroupToLockAssigned(group, lk));
            // Assigning a group to the lock and saving leaves the lock marked as needing
            // programming.
            Assert.True(lk.IsProgrammingRequired);
            // The user has a generated code but no learnt transponder, and switching the relation
            // to Transponder is refused with ValidationException.
            Assert.Throws<ValidationException>(() => locks.SetUserToGroupRelations(locks.Users.Single(), group, UserToGroupRelationTypes.Transponder));
        }

        [Fact]
        public void LockWithUnitIsStored()
        {
            var locks = Locks();
            var lk = NewLock(locks, "Door 1", 1);
            var keypad = locks.CreateALROLIOUnitReference(ALROLIOUnitType.KeyPad, new byte[] { 9, 9, 9, 1 }, new byte[] { 8, 8, 8, 8, 8, 1 }, new byte[16]);
            locks.AssignUnitToLock(lk, keypad, false);
            locks.SaveChanges();

            lk = Locks().Locks.Single();
            Assert.Equal("Door 1", lk.Name);
            // SerialNumber shows the four bytes set in NewLock as two-digit hex joined by dots:
            // 0x10, 0x20, 0x30, 1 gives 10.20.30.01.
            Assert.Equal("10.20.30.01", lk.SerialNumber);
            Assert.Equal(ALROLIOUnitType.KeyPad, lk.Units.Single().ProductTypeTyped);
            // A second keypad reference with the stored keypad's serial, and with no MAC or code,
            // is refused with BlException.
            Assert.Throws<ALROLIO.Common.Exceptions.BlException>(() => Locks().CreateALROLIOUnitReference(ALROLIOUnitType.KeyPad, new byte[] { 9, 9, 9, 1 }, null, null));
        }

        [Fact]
        public void TimerWithIntervalIsStored()
        {
            var timers = Screen<ITimerDataService>();
            // Intervals are not created; the client holds a pool of them. The test takes the first
            // user interval by Order and fills it in.
            var interval = timers.UserIntervals.Where(i => i.IntervalType == IntervalTimerType.User).OrderBy(i => i.Order).First();
            interval.IntervalDaysRangeId = 1;
            interval.StartTime = new TimeSpan(8, 0, 0);
            interval.EndTime = new TimeSpan(17, 30, 0);
            var timer = timers.CreateUserTimer();
            timer.Name = "Office";
            timer.Intervals.Add(interval);
            timers.AddTimer(timer);
            timers.SaveChanges();

            var stored = Screen<ITimerDataService>().UserTimers.Single(t => t.Name == "Office");
            Assert.Equal(IntervalTimerType.User, stored.TimerType);
            Assert.Equal(new TimeSpan(17, 30, 0), stored.Intervals.Single().EndTime);
        }

        [Fact]
        public void VacationsAreStoredUpToTheEditionLimit()
        {
            var calendars = Screen<ICalendarsDataService>();
            var vacation = calendars.CreatePermanentVacation();
            vacation.DateStart = new DateTime(2030, 12, 24);
            vacation.DateEnd = new DateTime(2030, 12, 26);
            calendars.SaveChanges();

            calendars = Screen<ICalendarsDataService>();
            // A service in a new screen must load its permanent vacations before
            // GetPermanentVacations returns them.
            calendars.RefreshPermanentVacationData();
            Assert.Equal(new DateTime(2030, 12, 26), calendars.GetPermanentVacations().Single().DateEnd);
            // With the stored one, the loop brings the count to 21 without error, so the next, the
            // 22nd, exceeds this edition's limit.
            for (var i = 1; i < 21; i++)
                calendars.CreatePermanentVacation();
            Assert.Throws<VersionLimitationsViolationException>(() => calendars.CreatePermanentVacation());
        }

        [Fact]
        public void VisitorsGroupOfTheHotelModeIsStored()
        {
            var settings = Screen<ISettingsService>();
            settings.OperationMode = OperationMode.Hotel;
            settings.SaveChanges();

            var locks = Locks();
            var lk = NewLock(locks, "Room 101", 1);
            var group = locks.GetPredefinedVisitorsGroup();
            locks.AssignLocksToVisitorsGroup(new[] { lk }, group);
            locks.SaveChanges();

            locks = Locks();
            // Same, not Equal: the predefined visitors group is the very entity held in
            // VisitorsGroups.
            Assert.Same(locks.VisitorsGroups.Single(), locks.GetPredefinedVisitorsGroup());
            Assert.Equal(OperationMode.Hotel, locks.VisitorsGroups.Single().GroupOperationMode);
        }

        [Fact]
        public void UserAddedRemovedAndAddedAgainToTheLocksGroupIsProgrammedIntoTheLock()
        {
            var users = Screen<IUserDataService>();
            NewUser(users, "Anna", "Berg");
            users.GenerateCode(users.Users.Single());
            users.SaveChanges();
            var locks = Locks();
            var group = locks.AddGroup();
            locks.AssignGroupToLock(group, NewLock(locks, "Door 1", 1), true);
            locks.SaveChanges();

            // The relation goes Code, None, Code, each set in a fresh screen and saved, so the
            // user leaves the group and joins it again between saves.
            foreach (var relation in new[] { UserToGroupRelationTypes.Code, UserToGroupRelationTypes.None, UserToGroupRelationTypes.Code })
            {
                locks = Locks();
                locks.SetUserToGroupRelations(locks.Users.Single(), locks.Groups.Single(g => g.Name == group.Name), relation);
                locks.SaveChanges();
            }

            // The delta of the lock, as programming the lock asks for it.
            var screen = Screen();
            locks = screen.Resolve<ILocksDataService>();
            locks.RefreshData();
            // The delta service interface is reached by name through reflection, then resolved
            // from the same screen container as the locks service.
            var deltaService = typeof(BlModule).Assembly.GetType("ALROLIO.BL.Common.IDeltaProgrammingService");
            var delta = (ALROLIO.HW.Interfaces.ILockDelta)deltaService.GetMethod("GetLockProgData").Invoke(screen.Resolve(deltaService), new object[] { locks.Locks.Single() });
            // After being removed and added back, the user must still appear as added in the
            // lock's delta; NickName is first plus last name, as set in NewUser.
            Assert.Equal("AnnaBerg", delta.AddedUsers.Single().Item1.NickName);
        }

        [Fact]
        public void NameOfALaterTimerIsReportedOnTheRenamedTimer()
        {
            var timers = Screen<ITimerDataService>();
            var office = timers.CreateUserTimer();
            office.Name = "Office";
            timers.AddTimer(office);
            var night = timers.CreateUserTimer();
            night.Name = "Night";
            timers.AddTimer(night);
            // Office is renamed to the name of Night, a timer added after it; the duplicate is
            // reported on Office, the timer that changed.
            office.Name = "Night";

            // A non-null string from the IDataErrorInfo indexer means the field has an error.
            Assert.NotNull(((IDataErrorInfo)office)[EntityAttributes.Timer_Name]);

            // Offset timers have a validator of their own.
            var early = timers.CreateOffsetTimer();
            early.Name = "Early";
            timers.AddOffsetTimer(early);
            var late = timers.CreateOffsetTimer();
            late.Name = "Late";
            timers.AddOffsetTimer(late);
            // The same duplicate, checked through the offset timer's own name field.
            early.Name = "Late";

            Assert.NotNull(((IDataErrorInfo)early)[EntityAttributes.OffsetTimer_Name]);
        }

        [Fact]
        public void SecondFingerprintSlotStillHeldIsNotGivenToAnotherUser()
        {
            var users = Screen<IUserDataService>();
            var anna = NewUser(users, "Anna", "Berg");
            var ben = NewUser(users, "Ben", "Dahl");
            users.LearnFs1(anna, new byte[] { 1 }, 1, true);
            users.LearnFs2(anna, new byte[] { 2 }, 2, true);
            // Only the first fingerprint of the first user is deleted, so that user's second slot
            // stays held.
            Assert.True(users.DeleteFs1(anna, () => true));

            users.LearnFs1(ben, new byte[] { 3 }, 1, true);
            users.LearnFs2(ben, new byte[] { 4 }, 2, true);
            // The second user's second fingerprint must not take the slot the first user still
            // holds.
            Assert.NotEqual(anna.SlotNr2, ben.SlotNr2);
        }

        [Fact]
        public void CodeOfALaterUserIsReportedOnTheChangedUser()
        {
            var users = Screen<IUserDataService>();
            var anna = NewUser(users, "Anna", "Berg");
            var ben = NewUser(users, "Ben", "Dahl");
            users.GenerateCode(ben);
            // The first user takes the code that the second user got earlier; the error must show
            // on the user who changed, not on the earlier holder.
            anna.NumOpeningCode = ben.NumOpeningCode;

            Assert.NotNull(((IDataErrorInfo)anna)[EntityAttributes.User_Code]);
        }
    }
}
