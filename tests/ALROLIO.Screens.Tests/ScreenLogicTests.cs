/*
 * Tests screen logic that needs no database or window: paging a lock list, writing locks to CSV,
 * the guest-timer column of the timer grid, AES key entry on the unit editor and the letters shown
 * for a user's premium flags. Entities are made through their non-public constructors and filled
 * by hand, and each test builds its own objects, so tests share no state.
 */
using System;
using System.IO;
using System.Linq;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Functionality.Locks;
using ALROLIO.UI.Functionality.Locks.EditProxies;
using ALROLIO.UI.Functionality.TimerSets;
using ALROLIO.UI.Functionality.Users;
using Xunit;

namespace ALROLIO.Screens.Tests
{
    public class ScreenLogicTests
    {
        /// <summary>
        /// Passing true lets Activator use a non-public parameterless constructor; tests that link
        /// entities assign the collections themselves before use.
        /// </summary>
        private static T NewEntity<T>() where T : class
        {
            // The data layer's entity factory makes entities; their constructors are protected.
            return (T)Activator.CreateInstance(typeof(T), true);
        }

        private static Lock NewLock(string name)
        {
            var lk = NewEntity<Lock>();
            lk.Name = name;
            return lk;
        }

        [Fact]
        public void LocksList_RemovingTheWholeLastPageShowsThePreviousPage()
        {
            // 25 locks at 10 per page give three pages; PageIndex is zero-based, so page 2 shows
            // L21–L25.
            var locks = Enumerable.Range(1, 25).Select(i => new LockViewModel(NewLock("L" + i))).ToList();
            var source = new PagedLocksSource(locks, 10) { PageIndex = 2 };
            Assert.Equal(new[] { "L21", "L22", "L23", "L24", "L25" }, source.CurrentLocks.Select(l => l.Name));

            // Removing all five locks of the last page leaves 20, which fill pages 0 and 1, so the
            // source steps back to page 1 with L11–L20.
            source.Remove(source.CurrentLocks.ToList());

            Assert.Equal(1, source.PageIndex);
            Assert.Equal(20, source.TotalLocksCount);
            Assert.Equal("L11", source.CurrentLocks.First().Name);
            Assert.Equal(10, source.CurrentLocks.Count);
        }

        [Fact]
        public void LocksCsvPrint_WritesOneRowPerLockWithTheTimerNames()
        {
            var timer = NewEntity<Timer>();
            var first = NewLock("Entrance");
            first.TimerAdjustment = true;
            first.PermanentTimer = timer;
            var second = NewLock("Office");
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                new CsvLocksPrinter
                {
                    Locks = new[] { first, second },
                    PermanentTimersData = new[] { Tuple.Create("<none>", (Timer)null), Tuple.Create("Day", timer) },
                    OffsetTimersData = new[] { Tuple.Create("<none>", (OffsetTimer)null) }
                }.PrintToFile(file);

                // Skip(1) drops the header row; fields are separated by semicolons.
                var rows = File.ReadAllLines(file).Skip(1).Select(l => l.Split(';')).ToList();
                Assert.Equal(2, rows.Count);
                Assert.Equal(new[] { "1", "Entrance" }, rows[0].Take(2));
                Assert.Equal("X", rows[0][4]);
                Assert.Equal("Day", rows[0][10]);
                Assert.Equal(new[] { "2", "Office" }, rows[1].Take(2));
                Assert.Equal("", rows[1][4]);
                Assert.Equal("<none>", rows[1][10]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TimerSets_GuestTimerColumnLinksOnlyGuestIntervals()
        {
            var timer = NewEntity<Timer>();
            timer.Intervals = new System.Collections.Generic.List<Interval>();
            var guestInterval = NewEntity<Interval>();
            var otherInterval = NewEntity<Interval>();
            guestInterval.Timers = new System.Collections.Generic.List<Timer>();
            otherInterval.Timers = new System.Collections.Generic.List<Timer>();
            // The column links intervals to this timer, and only intervals in the guest-available
            // list may be linked.
            var column = new TimerRelationPropertyDescriptor("Timer1", timer)
            {
                TimerType = TimerRelationPropertyDescriptor.TimerCreationType.GuestTimer,
                IsGuestTimerAvailable = new IsIntervalGuestAvailablePropertyDescriptor(new[] { guestInterval })
            };

            column.SetValue(guestInterval, true);
            // otherInterval is not in the guest-available list, so this call leaves it unlinked,
            // as the asserts below show.
            column.SetValue(otherInterval, true);

            Assert.Equal(true, column.GetValue(guestInterval));
            Assert.Equal(new[] { guestInterval }, timer.Intervals);
            Assert.Equal(false, column.GetValue(otherInterval));

            // Unchecking removes the link on both sides: from the timer's intervals and from the
            // interval's timers.
            column.SetValue(guestInterval, false);
            Assert.Empty(timer.Intervals);
            Assert.Empty(guestInterval.Timers);
        }

        [Fact]
        public void UnitEdit_AesKeyWithSeventeenPairsIsRefused()
        {
            var unit = new ALROLIOUnitEditProxy();
            // Sixteen "0A" pairs joined by colons is the longest key accepted; 16 bytes reach
            // AesCode_n.
            var sixteen = string.Join(":", Enumerable.Repeat("0A", 16));

            unit.AesCodeString = sixteen;
            Assert.Equal(16, unit.AesCode_n.Length);

            // A seventeenth pair throws ArgumentException, and the previous text is kept.
            Assert.Throws<ArgumentException>(() => unit.AesCodeString = sixteen + ":0B");
            Assert.Equal(sixteen, unit.AesCodeString);
        }

        [Fact]
        public void Users_PremiumFlagRefreshesItsShownLetter()
        {
            var user = new UserViewModel(NewEntity<User>());
            var changed = new System.Collections.Generic.List<string>();
            user.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            user.IsFsPremium1 = true;
            user.User.IsFsPremium2 = false;
            // One call with 1 raises change notifications for both formatted flags; true shows
            // "P", false shows "S".
            user.RaiseFsChanged(1);

            Assert.Contains("IsFsPremium1Formatted", changed);
            Assert.Contains("IsFsPremium2Formatted", changed);
            Assert.Equal("P", user.IsFsPremium1Formatted);
            Assert.Equal("S", user.IsFsPremium2Formatted);
        }
    }
}
