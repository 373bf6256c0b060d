/*
 * Resolves HardwareEntry as a container-controlled singleton and drives it against the simulated
 * adapter, with test doubles supplying lock, user, interval and progress data. Because the
 * simulation sometimes reports no unit, unit search and lock programming are retried: FindUnits in
 * a loop, programming through UntilFound. The tests cover adapter detection, unit search, full and
 * delta programming followed by reading back the data set id, the five-user limit, packet counting
 * and day coding in UserDataSet.NetwDataCheck, the messages of a short file transfer, and a guest
 * card run that must fail while restoring the static RS232 port name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.HW;
using ALROLIO.HW.Data;
using ALROLIO.HW.Exceptions;
using ALROLIO.HW.Interfaces;
using ALROLIO.Versioning;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace ALROLIO.HW.Tests
{
    /// <summary>
    /// The hardware layer as the program registers it (003 Bootstrapper: a singleton IHardwareEntry
    /// in the Unity container). No adapter is attached here.
    /// </summary>
    public class HardwareEntryTests
    {
        /// <summary>
        /// CodeBase is a file URI; LocalPath turns it into a file system path, and its directory is
        /// the folder of the test assembly.
        /// </summary>
        private static readonly string AppDir = Path.GetDirectoryName(new Uri(typeof(HardwareEntryTests).Assembly.CodeBase).LocalPath);

        private readonly IHardwareEntry _hardware;

        public HardwareEntryTests()
        {
            // Set before resolving, so HardwareEntry is created with the test assembly's folder as
            // its working directory.
            Environment.CurrentDirectory = AppDir;
            var container = new UnityContainer();
            // xUnit builds a new class instance per test, so each test gets its own container and
            // therefore its own HardwareEntry; within one container every Resolve returns that
            // same instance.
            container.RegisterType<IHardwareEntry, HardwareEntry>(new ContainerControlledLifetimeManager());
            _hardware = container.Resolve<IHardwareEntry>();
        }

        [Fact]
        public void AdapterDetection_WithNoAdapterAttached_EndsWithAnEmptyList()
        {
            Assert.Empty(_hardware.AvailableAdapters);
            Assert.False(_hardware.IsUsbDonglePlugged());
            Assert.Null(_hardware.DonglePlugged);
            Assert.False(_hardware.TestComPortAdapterManual(3));
        }

        [Fact]
        public void FindUnits_ReportsUnitsOfTheRequestedTypeWithAnAesCode()
        {
            // The simulated adapter finds no unit now and then; the search is repeated as the user would.
            Unit[] units = new Unit[0];
            // At most 20 searches, stopping at the first non-empty result.
            for (int attempt = 0; attempt < 20 && units.Length == 0; attempt++)
            {
                units = _hardware.FindUnits("123456", 3, UnitType.Keypad);
            }

            Assert.NotEmpty(units);
            // Every unit found must be a keypad and carry a 16-byte AES code.
            Assert.All(units, u => { Assert.Equal(UnitType.Keypad, u.UnitType); Assert.Equal(16, u.AesCode.Length); });
        }

        [Fact]
        public void ProgramLock_StoresTheDataSetIdOfTheProgrammedLock()
        {
            var lk = LockWithUsers(1);
            var progress = new TestProgress();

            Assert.True(UntilFound(() => _hardware.ProgramLock(3, "123456", "0123456789ABCDEF", lk.SerialNumber, lk.MacAddress_n, false, new TestCommonData(), lk, progress, null, AppVersion.System)));

            Assert.Equal(LockItemTransmissionStatus.Ok, progress.Status);
            // GetDataSetId reads the id back from the lock; it must equal the DataSetId of the
            // data just programmed.
            Assert.Equal(lk.DataSetId, _hardware.GetDataSetId(3, "123456", "0123456789ABCDEF", lk.SerialNumber, 1));
        }

        [Fact]
        public void ProgramLock_RejectsMoreThanFiveUsers()
        {
            var lk = LockWithUsers(6);

            // UntilFound catches only the unit-not-found exception, so the user-limit exception
            // passes through it to Assert.Throws.
            var e = Assert.Throws<LockUserNumberExceededException>(() => UntilFound(() => _hardware.ProgramLock(3, "123456", "0123456789ABCDEF", lk.SerialNumber, lk.MacAddress_n, false, new TestCommonData(), lk, new TestProgress(), null, AppVersion.System)));

            Assert.Equal(5, e.UserLimit);
            Assert.Equal(6, e.UserCount);
        }

        [Fact]
        public void NetwDataCheck_CountsTheFirstNineUserPacket()
        {
            // 9 users in the first packet and 19 in each further one: 29 users need 3 packets.
            var data = new ALROLIO.HW.LockProgramming.UserDataSet().NetwDataCheck(LockWithUsers(29), new TestCommonData());

            // 9 + 19 = 28 users fit in two packets, so the 29th user opens a third.
            Assert.Equal(3, data.GesAnzPackBenutzer);
        }

        [Fact]
        public void ProgramLockDelta_StoresTheDataSetIdOfTheProgrammedLock()
        {
            var lk = LockWithUsers(1);
            // The single user is also listed as added, so the delta has a user to transmit.
            lk.AddedUsers.Add(lk.Users[0]);
            var progress = new TestProgress();

            Assert.True(UntilFound(() => _hardware.ProgramLockDelta(3, "123456", "0123456789ABCDEF", lk.SerialNumber, lk.MacAddress_n, false, new TestCommonData(), lk, progress, null, AppVersion.System)));

            Assert.Equal(LockItemTransmissionStatus.Ok, progress.Status);
            Assert.Equal(lk.DataSetId, _hardware.GetDataSetId(3, "123456", "0123456789ABCDEF", lk.SerialNumber, 1));
        }

        [Fact]
        public void ChangeAdminCode_NeedsAPortWhenNoDongleIsPlugged()
        {
            // With a null port and no dongle plugged, there is no port to use and the call throws.
            Assert.Throws<AlrolioHardwareException>(() => _hardware.ChangeAdminCode(null, new byte[] { 0x10, 0x2D, 0, 5 }, "123456", "654321"));
        }

        [Fact]
        public void BluetoothFileTransfer_TakesAFileShorterThanOnePacket()
        {
            var messages = new List<string>();
            // The 6-byte file is shorter than one packet; the callback keeps only each message
            // text, in order.
            _hardware.FileTransmission_UsbAdapter(new Adapter { ComPortNumber = 3, AdapterType = AdapterType.Dongle }, 3, new byte[] { 1, 2, 3, 4, 5, 6 },
                new byte[16], "123456", new byte[10], 10, "Signal ASU15", (finished, ok, percent, message) => messages.Add(message));

            // No adapter answers here, so listen mode is not confirmed and nothing is sent.
            Assert.Equal(new[] { "INIT: MAC1-4-5-6", "Sending..." }, messages);
        }

        [Fact]
        public void NetwDataCheck_CodesASaturdayIntervalAsSaturday()
        {
            var common = new TestCommonData();
            common.UserIntervals.Add(new TestInterval { DaysRange = new TestDays { Saturday = true } });
            common.UserIntervals.Add(new TestInterval { DaysRange = new TestDays { Saturday = true, Sunday = true } });

            var data = new ALROLIO.HW.LockProgramming.UserDataSet().NetwDataCheck(LockWithUsers(1), common);

            // Day code 6 is Saturday, 9 Saturday and Sunday; each interval takes 5 bytes.
            Assert.Equal(6, data.PersbezogeTimer[0]);
            Assert.Equal(9, data.PersbezogeTimer[5]);
        }

        [Fact]
        public void ProgrammGuestCards_WithMoreSerialRowsThanTheTableHolds_FailsAndRestoresThePort()
        {
            // 23 normal locks, the group row and the four reserved rows need 28 of the 27 rows.
            var card = new TestGuestCard();
            // Each lock gets its own serial number, differing only in the last byte (1 to 23).
            for (int i = 0; i < 23; i++)
            {
                card.Locks.Add(new TestLock { SerialNumber = new byte[] { 0x10, 0x2D, 0x00, (byte)(i + 1) } });
            }
            // RS232 is static and shared by every HardwareEntry, so its port name is saved here
            // and put back in the finally block even if an assertion fails.
            string portBefore = HardwareEntry.RS232.PortName;
            // The adapter's port, as set when the adapter is chosen; the card is programmed on COM9.
            HardwareEntry.RS232.PortName = "COM3";
            try
            {
                // The run fails because the serial rows do not fit in the table.
                Assert.False(_hardware.ProgrammGuestCards(9, "123456", "0123456789ABCDEF", new IGuestCard[] { card }, 0, AppVersion.FiftySix));

                // The card was programmed on COM9, yet after the failure the port name is back to
                // the COM3 set before the call.
                Assert.Equal("COM3", HardwareEntry.RS232.PortName);
            }
            finally
            {
                HardwareEntry.RS232.PortName = portBefore;
            }
        }

        /// <summary>
        /// The simulated adapter misses the lock about one call in five
        /// (AlrolioHardwareUnitNotFoundException); the call is repeated as the user would.
        /// </summary>
        private static T UntilFound<T>(Func<T> call)
        {
            // A unit-not-found exception is swallowed on attempts 1 to 19; on attempt 20 the
            // filter is false and it propagates, so the call runs at most 20 times. Any other
            // exception propagates at once.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    return call();
                }
                catch (AlrolioHardwareUnitNotFoundException) when (attempt < 20)
                {
                }
            }
        }

        private static TestLock LockWithUsers(int count)
        {
            var lk = new TestLock();
            for (int i = 1; i <= count; i++)
            {
                // User i gets the opening code "12" + i + "4": user 3 gets "1234" and user 12 gets
                // "12124". Each user is tied to the lock by code.
                lk.Users.Add(Tuple.Create((IUser)new TestUser { UserId = i, NickName = "User" + i, OpeningCode = "12" + i + "4" }, UserToLockRelationTypes.Code));
            }
            return lk;
        }
    }
}
