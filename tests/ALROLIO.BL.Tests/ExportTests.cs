/*
 * Covers the files the services write and read. CSV exports of users, groups and timers are
 * imported into a second client, and a mobile client CSV is read. The hotel set-up is written as
 * an SQLite database and as a binary file, and lock images are written encrypted, together with
 * the XML that lists them. The lock tests decrypt each image with the lock's own AES code and
 * compare bytes at fixed offsets. The programming tests check that exporting or skipping a lock
 * updates its stored programming state through UpdateLocksByProgItems.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ALROLIO.Common.Application;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Db.Common.Sqlite;
using ALROLIO.HW;
using ALROLIO.HW.Data;
using Unity;
using Xunit;

namespace ALROLIO.BL.Tests
{
    /// <summary>
    /// The files the program writes and reads: CSV, the hotel set-up database, lock exports.
    /// </summary>
    [Trait("Needs", "SQLite")]
    public class ExportTests : BlHost
    {
        /// <summary>
        /// A saved lock with a keypad, as the lock screen makes it.
        /// </summary>
        private void SaveLockWithKeypad(DoorMode doorMode = DoorMode.Unspecified)
        {
            var locks = Locks();
            var lk = NewLock(locks, "Door1", 1);
            // The hotel test passes RoomDoor here; the other callers keep Unspecified.
            lk.DoorModeTyped = doorMode;
            // The keypad's MAC bytes 8,8,8,8,8,1 reappear as 08:08:08:08:08:01 in the lock summary
            // that ExportedLocksAreRecordedAsProgrammed reads.
            var keypad = locks.CreateALROLIOUnitReference(ALROLIOUnitType.KeyPad, new byte[] { 9, 9, 9, 1 }, new byte[] { 8, 8, 8, 8, 8, 1 }, new byte[16]);
            locks.AssignUnitToLock(lk, keypad, false);
            locks.SaveChanges();
        }

        [Fact]
        public void UsersGroupsAndTimersMakeTheRoundTripThroughCsv()
        {
            // The services of one screen share one context, so the single SaveChanges on users
            // below stores the timer and the group as well.
            var screen = Screen();
            var timers = screen.Resolve<ITimerDataService>();
            var interval = timers.UserIntervals.First(i => i.IntervalType == IntervalTimerType.User);
            interval.IntervalDaysRangeId = 1;
            interval.EndTime = new TimeSpan(17, 0, 0);
            var timer = timers.CreateUserTimer();
            timer.Name = "Office";
            timer.Intervals.Add(interval);
            timers.AddTimer(timer);
            var users = screen.Resolve<IUserDataService>();
            NewUser(users, "Anna", "Berg").Timer = timer;
            var locks = screen.Resolve<ILocksDataService>();
            locks.AddGroup().Name = "Staff";
            users.SaveChanges();

            // IncludingTimer writes each user's timer, so the import can link the user to a timer
            // of the same name.
            users.ExportUsersToCsv(File("users.csv"), users.Users, UserExportImportMode.IncludingTimer);
            locks.ExportGroupsToCsv(File("groups.csv"), locks.Groups.Where(g => g.Name == "Staff"));
            timers.ExportTimers2Csv(File("timers.csv"), timers.UserTimers.Where(t => t.Name == "Office"));

            // Into a second client.
            Container.Resolve<IClientsManager>().GenerateClient(LocalClient("B.sdf"), 0, true);
            timers = Screen<ITimerDataService>();
            // The new client has no user timers apart from guest timers, but it already holds its
            // pool of intervals.
            Assert.Empty(timers.UserTimers.Where(t => !t.IsGuestTimer));
            Assert.NotEmpty(timers.UserIntervals);
            // Timers are imported and saved before users, so the users file's timer reference can
            // find Office in the second client.
            Assert.True(timers.ImportTimersFromCsv(File("timers.csv"), IntervalTimerType.User, out var timerErrors));
            Assert.Empty(timerErrors);
            timers.SaveChanges();
            locks = Screen<ILocksDataService>();
            Assert.Equal("Staff", locks.ImportGroupsFromCsv(File("groups.csv"), out var groupErrors).Single().Name);
            Assert.Empty(groupErrors);

            var imported = Screen<IUserDataService>().ImportUsersFromCsv(File("users.csv"), UserExportImportMode.IncludingTimer, out var userErrors).Single();
            Assert.Empty(userErrors);
            Assert.Equal("Berg", imported.UserDetail.LastName);
            Assert.Equal("Office", imported.Timer.Name);
            Assert.Equal(new TimeSpan(17, 0, 0), imported.Timer.Intervals.Single().EndTime);

            // A timer file without its two header rows is rejected.
            System.IO.File.WriteAllText(File("bad.csv"), "Office;False;0\r\n");
            Assert.False(Screen<ITimerDataService>().ImportTimersFromCsv(File("bad.csv"), IntervalTimerType.User, out timerErrors));
            // A rejected timer file yields a single error for the whole file.
            Assert.Single(timerErrors);
        }

        [Fact]
        public void TimerImportLeavesTheFreeIntervalsOfARejectedTimerFree()
        {
            var timers = Screen<ITimerDataService>();
            // An interval counts as free when it has no day range, a zero end time and no timer.
            Func<int> free = () => timers.UserIntervals.Count(i => i.IntervalDaysRangeId == 0 && i.EndTime == TimeSpan.Zero && i.Timers.Count == 0);
            int count = free();
            // Builds a timer's name row followed by the given number of interval rows; for
            // example, timer("One", 1) gives "One;False;0" and one ";1;08:00:00;09:00:00;0" row.
            Func<string, int, string> timer = (name, rows) => name + ";False;0\r\n" + string.Concat(Enumerable.Repeat(";1;08:00:00;09:00:00;0\r\n", rows));
            // Two header rows come first, then Big with count + 1 intervals and One with one; with
            // 16 free intervals, Big would ask for 17.
            System.IO.File.WriteAllText(File("t.csv"), "Name;IsGuest;IsPermanent\r\n;a;b;c;d\r\n" + timer("Big", count + 1) + timer("One", 1));

            // "Big" needs one interval more than are free: it is rejected, and "One" takes one free interval.
            Assert.True(timers.ImportTimersFromCsv(File("t.csv"), IntervalTimerType.User, out var errors));
            // RowNumber 3 is Big's name row, after the two header rows.
            Assert.Equal(3, errors.Single().RowNumber);
            Assert.Equal(new[] { "One" }, timers.UserTimers.Where(t => !t.IsGuestTimer).Select(t => t.Name));
            // Only One's interval leaves the pool; none stays with the rejected Big.
            Assert.Equal(count - 1, free());
        }

        [Fact]
        public void RowsOfOneImportFileWithTheSameGroupNameOrCodeAreNotBothTaken()
        {
            System.IO.File.WriteAllText(File("groups.csv"), "Staff\r\nStaff\r\n");
            Assert.Single(Screen<ILocksDataService>().ImportGroupsFromCsv(File("groups.csv"), out var groupErrors));
            // The second row is the duplicate that is refused; RowNumber 2 shows that this group
            // file has no header and that rows count from 1.
            Assert.Equal(2, groupErrors.Single().RowNumber);

            var users = Screen<IUserDataService>();
            NewUser(users, "Anna", "Berg");
            users.ExportUsersToCsv(File("users.csv"), users.Users, UserExportImportMode.IncludingAccessRights);
            // Takes the exported text, cuts its trailing separators and adds the code 123456 as an
            // extra field; writing it twice gives two rows with the same user and code.
            var row = System.IO.File.ReadAllText(File("users.csv")).TrimEnd().TrimEnd(';') + ";123456;";
            System.IO.File.WriteAllText(File("users.csv"), row + "\r\n" + row + "\r\n");
            Assert.Single(Screen<IUserDataService>().ImportUsersFromCsv(File("users.csv"), UserExportImportMode.IncludingCode, out var userErrors));
            Assert.Equal(2, userErrors.Single().RowNumber);
        }

        [Fact]
        public void MobileClientCsvGivesSmartDeviceUsers()
        {
            System.IO.File.WriteAllText(File("mobile.csv"),
                "First name;Last name;Serial number;Random key;Identifier for vendor;Key-ID\r\n" +
                "Anna;Berg;0A0B0C0D;00112233445566778899AABBCCDDEEFF;FFEEDDCCBBAA99887766554433221100;K1\r\n" +
                "Bert;Ohm;0A0B0C;00112233445566778899AABBCCDDEEFF;FFEEDDCCBBAA99887766554433221100;K2\r\n");
            System.IO.File.WriteAllText(File("wrong.csv"), "First name;Surname;Serial number\r\nAnna;Berg;0A0B0C0D\r\n");
            var importer = Screen<IMobileClientCsvImporter>();

            var user = importer.Import(File("mobile.csv"), out var errors).Single();
            Assert.Equal("Anna", user.UserDetail.FirstName);
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0x0C, 0x0D }, user.SmartDeviceSerialNumber);
            Assert.Equal(17, user.SmartDeviceCode.Length);
            Assert.Equal("K1", user.SmartDeviceKey);
            // Rows count from the header as 0, so Anna is row 1 and Bert row 2. Bert's serial
            // 0A0B0C has three bytes, not four, and his row is refused on Serial number.
            Assert.Equal(2, errors.Single().RowNumber);
            Assert.Equal("Serial number", errors.Single().FieldName);

            Assert.Empty(importer.Import(File("wrong.csv"), out errors));
            // Surname in place of Last name rejects the whole file, with a single error on row 0,
            // the header.
            Assert.Equal(0, errors.Single().RowNumber);
        }

        [Fact]
        public void HotelSetupIsExportedAsSqliteDatabaseAndBinaryFile()
        {
            SaveLockWithKeypad(DoorMode.RoomDoor);
            var screen = Screen();
            var hotel = screen.Resolve<IHotelSetupService>();
            hotel.AddRoom(101, 1);
            hotel.AddRoom(102, 1);
            hotel.AddRoom(201, 2);
            var locks = screen.Resolve<ILocksDataService>();
            locks.RefreshData();
            var lk = locks.Locks.Single();
            var room = hotel.Rooms.Single(r => r.Number == 101);
            room.Lock = lk;
            // The hotel key is made from level 1, room 101 and the lock's serial bytes, then
            // stored on the room with that serial.
            room.SetHotelKey(hotel.GenerateHotelKey(1, 101, lk.SerialNumber_n), lk.SerialNumber_n);
            hotel.SaveChanges();

            // The second export into the same file replaces the first.
            Screen<IHotelSetupService>().ExportHotelSetup(File("hotel.sqlite"));
            Screen<IHotelSetupService>().ExportHotelSetup(File("hotel.sqlite"));

            using (var setup = new HotelSetupContext(SqliteConnectionHelper.CreateConnectionString(File("hotel.sqlite"), null)))
            {
                var levels = setup.Levels.Include("Rooms").OrderBy(l => l.Number).ToList();
                // Ordered by level number: level 1 really holds two rooms (101 and 102), level 2
                // one (201).
                Assert.Equal(new[] { 2, 1 }, levels.Select(l => l.RealRoomsCount));
                // Level 2 exports rooms 201 and 202 although it really holds one, so the exported
                // rooms can outnumber the real count.
                Assert.Equal(new[] { 201, 202 }, levels[1].Rooms.Select(r => r.Number).OrderBy(n => n));
                var exported = levels[0].Rooms.Single(r => r.Number == 101);
                Assert.Equal("Door1", exported.LockName);
                Assert.Equal(room.HotelKey, exported.HotelKey);
            }

            // The binary form: each level's number, real and exported room counts, then its rooms.
            Screen<IHotelSetupService>().ExportHotelSetup(File("hotel.bin"));
            // Level 1, real count 2, exported count 2, CrLf; then room 101 as the two bytes 101
            // and 0, low byte first, CrLf; then its hotel key and lock name, each closed by CrLf.
            var room101 = new byte[] { 1, 2, 2, 0x0D, 0x0A, 101, 0, 0x0D, 0x0A }.Concat(System.Text.Encoding.ASCII.GetBytes(room.HotelKey + "\r\nDoor1\r\n"));
            Assert.Equal(room101, System.IO.File.ReadAllBytes(File("hotel.bin")).Take(room101.Count()));
        }

        [Fact]
        public void LockBinaryExportWritesTheFilesItsXmlLists()
        {
            SaveLockWithKeypad();
            var screen = Screen();
            var locks = screen.Resolve<ILocksDataService>();
            locks.RefreshData();
            var folder = Directory.CreateDirectory(File("bin")).FullName;

            screen.Resolve<ILockBinaryExporter>().Export(locks.Locks.ToList(), folder);

            var files = XDocument.Load(Path.Combine(folder, "lock-01.xml")).Descendants("File").ToList();
            // The lock's own file comes first, then its keypad's.
            Assert.Equal(new[] { "Lock", "KeyPad" }, files.Select(f => f.Attribute("type").Value));
            Assert.All(files, f => Assert.True(System.IO.File.Exists(Path.Combine(folder, f.Value)), f.Value));
            // Three files in the folder: lock-01.xml and the two files it lists.
            Assert.Equal(3, Directory.GetFiles(folder).Length);
        }

        [Fact]
        public void LockImageHoldsTheLockAndItsSixteenPermanentIntervals()
        {
            var screen = Screen();
            var timers = screen.Resolve<ITimerDataService>();
            var timer = timers.CreatePermanentTimer();
            timer.Name = "Office";
            foreach (var interval in timers.PermanentIntervals.Where(i => i.IntervalType == IntervalTimerType.Permanent).ToList())
            {
                interval.IntervalDaysRangeId = 8; // Monday to Friday
                interval.StartTime = new TimeSpan(8, 0, 0);
                interval.EndTime = new TimeSpan(17, 30, 0);
                timer.Intervals.Add(interval);
            }
            timers.AddTimer(timer);
            var locks = screen.Resolve<ILocksDataService>();
            locks.RefreshData();
            var lk = NewLock(locks, "Door1", 1);
            lk.PermanentTimer = timer;
            locks.SaveChanges();
            var folder = Directory.CreateDirectory(File("bin")).FullName;

            Screen<ILockBinaryExporter>().Export(Locks().Locks.ToList(), folder);

            // The single *.Lock.bin file is decrypted with the lock's 16-byte code (bytes 1 to 16,
            // set in NewLock).
            byte[] image = Decrypt(lk.AesCode_n, System.IO.File.ReadAllBytes(Directory.GetFiles(folder, "*.Lock.bin").Single()));
            // The image opens with serial 10 20 30 01, CrLf, MAC 1 2 3 4 5 1, CrLf: 4 + 2 + 6 + 2
            // = 14 bytes. The 16 interval records of 5 bytes each then fill bytes 208 to 287.
            Assert.Equal(new byte[] { 0x10, 0x20, 0x30, 1, 0x0D, 0x0A, 1, 2, 3, 4, 5, 1, 0x0D, 0x0A }, image.Take(14));
            // Monday to Friday (day type 8), 08:00 to 17:30, in each of the 16 records.
            Assert.Equal(Enumerable.Repeat(new byte[] { 8, 8, 0, 17, 30 }, 16).SelectMany(r => r), image.Skip(208).Take(80));
        }

        [Fact]
        public void LockImageWithoutCalendarAdjustmentKeepsTheHolidayBlockSizes()
        {
            var locks = Locks();
            var lk = NewLock(locks, "Door1", 1);
            lk.CalendarAdjustment = false;
            locks.SaveChanges();
            var folder = Directory.CreateDirectory(File("bin")).FullName;

            Screen<ILockBinaryExporter>().Export(Locks().Locks.ToList(), folder);

            byte[] image = Decrypt(lk.AesCode_n, System.IO.File.ReadAllBytes(Directory.GetFiles(folder, "*.Lock.bin").Single()));
            // After the control block (290 to 331) come the one-time and permanent holiday blocks,
            // 126 bytes each as with the adjustment on, each closed by CrLf.
            var holidays = new byte[126].Concat(new byte[] { 0x0D, 0x0A });
            // Two blocks of 126 zeros plus CrLf, 128 bytes each, make up the 256 bytes taken from
            // offset 332.
            Assert.Equal(holidays.Concat(holidays), image.Skip(332).Take(256));
        }

        /// <summary>
        /// The lock decrypts an exported file block by block (AES-128, ECB) with its own code.
        /// </summary>
        private static byte[] Decrypt(byte[] aesCode, byte[] encrypted)
        {
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Mode = System.Security.Cryptography.CipherMode.ECB;
                // With no padding, the encrypted file must be a whole number of 16-byte blocks, or
                // TransformFinalBlock throws.
                aes.Padding = System.Security.Cryptography.PaddingMode.None;
                // The key is the lock's 16-byte code, so the decryptor runs AES-128.
                aes.Key = aesCode;
                return aes.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
            }
        }

        [Fact]
        public void ExportedLocksAreRecordedAsProgrammed()
        {
            SaveLockWithKeypad();
            var screen = Screen();
            var locks = screen.Resolve<ILocksDataService>();
            locks.RefreshData();
            var item = locks.CreateLockPrgItem(locks.Locks.Single());
            // Forcing full programming makes this first export write the complete image, not a
            // delta.
            item.ForceFullProgramming = true;
            IList<ILockPrgItem> items = new List<ILockPrgItem> { item };
            var settings = screen.Resolve<ISettingsService>();

            screen.Resolve<IUnitsInteractionService>().ExportLocks(Folder, locks.CreateCommonProgrammingData(), settings.AdminCode, settings.DatabaseIdentifier,
                null, false, string.Empty, string.Empty, false, ref items, out var results, out var files);
            // On failure, the message shows the export's result text and the files it wrote.
            Assert.True(results.Single().IsSuccess, results.Single().ResultMessage + " / " + string.Join(",", files));
            Assert.Equal(LockItemTransmissionStatus.Ok, item.DataTransmissionStatus);
            // Copies the items' transmission results back onto the locks, so the next screen reads
            // them as programmed.
            locks.UpdateLocksByProgItems(items);

            locks = Locks();
            var stored = locks.Locks.Single();
            Assert.False(stored.IsProgrammingRequired);
            // The stored lock takes the new data set id that the export gave its item.
            Assert.Equal(item.NewDataSetId, stored.DataSetId);
            Assert.Contains(files, f => f.EndsWith(".bin"));
            // The summary as the Bluetooth dialog reads it: "<lock name>.xml", a Unit per file (the
            // lock's image first) with Name, MAC and File, each file named by the MD5 of its bytes
            // before encryption.
            var units = XDocument.Load(Path.Combine(Folder, "Door1.xml")).Root.Elements("Unit").ToList();
            Assert.Equal(new[] { "Lock", "Keypad" }, units.Select(u => u.Attribute("type").Value));
            Assert.Equal("08:08:08:08:08:01", units[1].Element("MAC").Value);
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // The part of each file name before the first dot must equal the hex MD5 of the
                // file's decrypted bytes, compared without regard to case.
                Assert.All(units.Select(u => u.Element("File").Value), name => Assert.Equal(name.Split('.')[0],
                    BitConverter.ToString(md5.ComputeHash(Decrypt(stored.AesCode_n, System.IO.File.ReadAllBytes(Path.Combine(Folder, name))))).Replace("-", ""), StringComparer.OrdinalIgnoreCase));
            }

            // Not forced, the next export writes the changes only (delta) and counts it.
            items = new List<ILockPrgItem> { locks.CreateLockPrgItem(stored) };
            screen.Resolve<IUnitsInteractionService>().ExportLocks(Folder, locks.CreateCommonProgrammingData(), settings.AdminCode, settings.DatabaseIdentifier,
                null, false, string.Empty, string.Empty, false, ref items, out results, out files);
            Assert.True(results.Single().IsSuccess, results.Single().ResultMessage);
            locks.UpdateLocksByProgItems(items);
            // The single delta export leaves the counter at 1.
            Assert.Equal(1, Locks().Locks.Single().DeltaProgrammingCounter);
        }
    

        [Fact]
        public void UnverifiedLockIsSkippedAndStaysToBeProgrammed()
        {
            SaveLockWithKeypad();
            var screen = Screen();
            var locks = screen.Resolve<ILocksDataService>();
            locks.RefreshData();
            IList<ILockPrgItem> items = new List<ILockPrgItem> { locks.CreateLockPrgItem(locks.Locks.Single()) };

            // Programming goes through a dongle adapter on COM port 1, and the lock's item is
            // expected to end as Skipped.
            screen.Resolve<IUnitsInteractionService>().ProgramUnits(locks.CreateCommonProgrammingData(), "123456", "1234567890123456",
                new Adapter { ComPortNumber = 1, AdapterType = AdapterType.Dongle }, false, ref items);
            Assert.Equal(LockItemTransmissionStatus.Skipped, items.Single().DataTransmissionStatus);
            locks.UpdateLocksByProgItems(items);

            locks = Locks();
            // A skipped item, written back, leaves the lock still marked as needing programming.
            Assert.True(locks.Locks.Single().IsProgrammingRequired);
        }
    }
}
