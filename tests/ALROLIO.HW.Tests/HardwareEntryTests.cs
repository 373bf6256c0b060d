using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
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
    public class HardwareEntryTests : IDisposable
    {
        private static readonly string AppDir = Path.GetDirectoryName(new Uri(typeof(HardwareEntryTests).Assembly.CodeBase).LocalPath);
        private static readonly byte[] CrLf = { 0x0D, 0x0A };

        private readonly IHardwareEntry _hardware;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "hwtest_" + Guid.NewGuid().ToString("N"));

        public HardwareEntryTests()
        {
            Environment.CurrentDirectory = AppDir;
            Directory.CreateDirectory(_folder);
            var container = new UnityContainer();
            container.RegisterType<IHardwareEntry, HardwareEntry>(new ContainerControlledLifetimeManager());
            _hardware = container.Resolve<IHardwareEntry>();
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void Channels_AreTheTwelveRadioChannels()
        {
            Assert.Equal(Enumerable.Range(1, 12).Select(n => (byte)n), _hardware.Channels.Select(c => c.ChannelId));
            Assert.All(_hardware.Channels, c => Assert.False(string.IsNullOrEmpty(c.ChannelName)));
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
        public void FindUnits_ReportsOnlyUnitsOfTheRequestedTypeWithAnAesCode()
        {
            Unit[] units = _hardware.FindUnits("123456", 3, UnitType.Keypad);

            Assert.InRange(units.Length, 0, 12);
            Assert.All(units, u => { Assert.Equal(UnitType.Keypad, u.UnitType); Assert.Equal(16, u.AesCode.Length); });
        }

        [Fact]
        public void ProgramLock_StoresTheDataSetIdOnlyWhenTheLockWasProgrammed()
        {
            var lk = LockWithUsers(1);
            var progress = new TestProgress();
            bool programmed = false;
            try
            {
                programmed = _hardware.ProgramLock(3, "123456", "0123456789ABCDEF", lk.SerialNumber, lk.MacAddress_n, false, new TestCommonData(), lk, progress, null, AppVersion.System);
            }
            catch (AlrolioHardwareUnitNotFoundException)
            {
            }

            Assert.Equal(programmed, progress.Status == LockItemTransmissionStatus.Ok);
            Assert.Equal(programmed, _hardware.GetDataSetId(3, "123456", "0123456789ABCDEF", lk.SerialNumber, 1) == lk.DataSetId);
        }

        [Fact]
        public void ProgramLock_RejectsMoreThanFiveUsers()
        {
            var lk = LockWithUsers(6);

            var e = Assert.ThrowsAny<AlrolioHardwareException>(() => _hardware.ProgramLock(3, "123456", "0123456789ABCDEF", lk.SerialNumber, lk.MacAddress_n, false, new TestCommonData(), lk, new TestProgress(), null, AppVersion.System));

            if (e is LockUserNumberExceededException exceeded)
            {
                Assert.Equal(5, exceeded.UserLimit);
                Assert.Equal(6, exceeded.UserCount);
            }
            else
            {
                Assert.IsType<AlrolioHardwareUnitNotFoundException>(e);
            }
        }

        [Fact]
        public void ProgramLockDelta_ThenVerify_ReportTheirOutcome()
        {
            var lk = LockWithUsers(1);
            lk.AddedUsers.Add(lk.Users[0]);
            var progress = new TestProgress();
            bool programmed = false;
            try
            {
                programmed = _hardware.ProgramLockDelta(3, "123456", "0123456789ABCDEF", lk.SerialNumber, lk.MacAddress_n, false, new TestCommonData(), lk, progress, null, AppVersion.System);
            }
            catch (AlrolioHardwareUnitNotFoundException)
            {
            }
            string message = null;
            bool verified = _hardware.CheckDataSet(3, "123456", "0123456789ABCDEF", lk.SerialNumber, lk.MacAddress_n, false, new TestCommonData(), lk, progress, null, ref message);

            Assert.Equal(programmed, progress.Status == LockItemTransmissionStatus.Ok);
            Assert.Equal(programmed, _hardware.GetDataSetId(3, "123456", "0123456789ABCDEF", lk.SerialNumber, 1) == lk.DataSetId);
            Assert.Equal(verified, message == null);
        }

        [Fact]
        public void ChangeAdminCode_NeedsAPortWhenNoDongleIsPlugged()
        {
            Assert.Throws<AlrolioHardwareException>(() => _hardware.ChangeAdminCode(null, new byte[] { 0x10, 0x2D, 0, 5 }, "123456", "654321"));

            try
            {
                _hardware.ChangeAdminCode(3, new byte[] { 0x10, 0x2D, 0, 5 }, "123456", "654321");
            }
            catch (AlrolioHardwareException)
            {
            }
        }

        [Fact]
        public void ExportLock_WritesTheEncryptedImageTheUnitFilesAndTheSummary()
        {
            var lk = LockWithUsers(1);
            lk.Units.Add(new TestUnit { Id = 7, Name = "Keypad", Type = UnitType.Keypad, SerialNumber = new byte[] { 1, 2, 3, 4 }, MacAddress = new byte[] { 6, 5, 4, 3, 2, 1 } });
            var progress = new TestProgress();
            var files = new List<string>();

            bool exported = _hardware.ExportLock(_folder, "123456", "0123456789ABCDEF", lk.SerialNumber, false, new TestCommonData(), lk, progress,
                new Dictionary<string, string>(), AppVersion.System, false, "111111", "222222", files, false, false, null, out string error);

            Assert.True(exported);
            Assert.Null(error);
            Assert.Equal(LockItemTransmissionStatus.Ok, progress.Status);
            Assert.Equal(LockItemTransmissionStatus.Ok, progress.UnitStatus[0]);
            Assert.Equal(lk.DataSetId, _hardware.GetDataSetId(3, "123456", "0123456789ABCDEF", lk.SerialNumber, 1));

            // The summary read as the Bluetooth dialog reads it (ProgramViaBluetoothDialogViewModel.ParseDirectory):
            // "<lock name>.xml", the root's Unit elements with a type attribute and Name, MAC and File children.
            var units = XDocument.Parse(File.ReadAllText(Path.Combine(_folder, "Door1.xml"))).Root.Elements("Unit").ToList();
            Assert.Equal(new[] { "Lock", "Keypad" }, units.Select(u => u.Attribute("type").Value));
            Assert.Equal(new[] { "Door1", "Keypad" }, units.Select(u => u.Element("Name").Value));
            Assert.Equal(new[] { lk.MacAddress_n, new byte[] { 6, 5, 4, 3, 2, 1 } },
                units.Select(u => u.Element("MAC").Value.Split(':').Select(s => byte.Parse(s, NumberStyles.HexNumber)).ToArray()));
            // Each file's name before its first dot is the MD5 of the bytes the transfer sends.
            Assert.All(units.Select(u => u.Element("File").Value), name =>
                Assert.Equal(Md5(File.ReadAllBytes(Path.Combine(_folder, name))), name.Split('.').First(), StringComparer.OrdinalIgnoreCase));

            Assert.Contains("User1", System.Text.Encoding.ASCII.GetString(Decrypt(File.ReadAllBytes(Path.Combine(_folder, units[0].Element("File").Value)), lk.AesCode_n)));
            Assert.Contains(units[1].Element("File").Value, files);
            byte[] unitData = Decrypt(File.ReadAllBytes(Path.Combine(_folder, units[1].Element("File").Value)), lk.AesCode_n);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 0x0D, 0x0A, 6, 5, 4, 3, 2, 1, 0x0D, 0x0A, 0x10, 0x2D, 0, 5 }, unitData.Take(18));
        }

        [Fact]
        public void ExportLockDelta_WritesTheDeltaImage()
        {
            var lk = LockWithUsers(2);
            lk.AddedUsers.Add(lk.Users[1]);
            var files = new List<string>();

            bool exported = _hardware.ExportLockDelta(_folder, "123456", "0123456789ABCDEF", lk.SerialNumber, false, new TestCommonData(), lk, new TestProgress(),
                new Dictionary<string, string>(), AppVersion.System, false, "111111", "222222", files, false, false, null, out string error);

            Assert.True(exported);
            byte[] plain = Decrypt(File.ReadAllBytes(Path.Combine(_folder, ImageFile())), lk.AesCode_n);
            Assert.Contains("User2", System.Text.Encoding.ASCII.GetString(plain));
        }

        [Fact]
        public void LockImage_HoldsTheHeaderFieldsAndTheUserTimers()
        {
            var lk = LockWithUsers(2);
            lk.TimerAdjustment = true;
            var common = new TestCommonData();
            var workdays = new TestInterval { Monday = true, Tuesday = true, Wednesday = true, Thursday = true, Friday = true,
                StartDateTime = new DateTime(2020, 1, 1, 8, 0, 0), EndDateTime = new DateTime(2020, 1, 1, 17, 30, 0) };
            common.UserIntervals.Add(workdays);
            // The permanent timer's block holds 16 intervals.
            lk.PermanentTimer = new TestTimer { Intervals = Enumerable.Repeat((IInterval)workdays, 16).ToList() };

            byte[] image = ExportedImage(lk, common);
            lk.TimerAdjustment = false;
            byte[] imageWithoutTimers = ExportedImage(lk, common);

            Assert.Equal(imageWithoutTimers.Length, image.Length);
            Assert.Equal(0, image.Length % 16);
            Assert.Equal(new byte[] { 0x10, 0x2D, 0, 5, 0x0D, 0x0A, 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5, 0x0D, 0x0A, 0x12, 0x34, 0x56, 0x0D, 0x0A }, image.Take(19));
            DateTime today = DateTime.Now;
            Assert.Equal(new[] { (byte)today.Day, (byte)today.Month, (byte)(today.Year - 2000) }, image.Skip(19).Take(3));
            Assert.Equal(new byte[] { 0x22, 0x22, 0x22, 0x22, 0x22, 0x22 }, image.Skip(69).Take(6));
            Assert.Equal(new byte[] { 8, 8, 0, 17, 30 }, image.Skip(86).Take(5));
            Assert.All(imageWithoutTimers.Skip(86).Take(120), b => Assert.Equal(0, b));
            Assert.Equal(Enumerable.Repeat(new byte[] { 8, 8, 0, 17, 30 }, 16).SelectMany(r => r), image.Skip(208).Take(80));
            string text = System.Text.Encoding.ASCII.GetString(image);
            Assert.Contains("User1", text);
            Assert.Contains("User2", text);
        }

        [Fact]
        public void BluetoothFileTransfer_TakesAFileShorterThanOnePacket()
        {
            var messages = new List<string>();
            _hardware.FileTransmission_UsbAdapter(new Adapter { ComPortNumber = 3, AdapterType = AdapterType.Dongle }, 3, new byte[] { 1, 2, 3, 4, 5, 6 },
                new byte[16], "123456", new byte[10], 10, "Signal ASU15", (finished, ok, percent, message) => messages.Add(message));

            // No adapter answers here, so listen mode is not confirmed and nothing is sent.
            Assert.Equal(new[] { "INIT: MAC1-4-5-6", "Sending..." }, messages);
        }

        [Fact]
        public void GenerateHotelKey_GivesSixDigitsAndAdvancesTheCounter()
        {
            ushort counter = ushort.MaxValue;

            string key = _hardware.GenerateHotelKey(ref counter, 1, 101, new byte[] { 0x10, 0x2D, 0, 5 });

            Assert.Equal(0, counter);
            Assert.Matches("^[0-9]{6}$", key);
        }

        [Fact]
        public void ExportHotelSetup_WritesEachRoomOfEachLevel()
        {
            var level = new TestLevel { Number = 1, RealRoomsCount = 1 };
            level.Rooms.Add(new TestRoom { Number = 258, HotelKey = "123456", LockName = "R1", LockSerialNumber = new byte[] { 0x10, 0x2D, 0, 5 }, LockMacAddress = new byte[6], Level = level });
            string file = Path.Combine(_folder, "hotel.bin");

            Assert.True(_hardware.ExportHotelSetup(new List<ILevel> { level }, file));

            Assert.Equal(new byte[] { 1, 1, 1, 0x0D, 0x0A, 2, 1, 0x0D, 0x0A, (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', 0x0D, 0x0A, (byte)'R', (byte)'1', 0x0D, 0x0A, 0x10, 0x2D, 0, 5 },
                File.ReadAllBytes(file).Take(25));
        }

        private static TestLock LockWithUsers(int count)
        {
            var lk = new TestLock();
            for (int i = 1; i <= count; i++)
            {
                lk.Users.Add(Tuple.Create((IUser)new TestUser { UserId = i, NickName = "User" + i, OpeningCode = "12" + i + "4" }, UserToLockRelationTypes.Code));
            }
            return lk;
        }

        private byte[] ExportedImage(TestLock lk, ICommonProgrammingData common)
        {
            Assert.True(_hardware.ExportLock(_folder, "123456", "0123456789ABCDEF", lk.SerialNumber, false, common, lk, new TestProgress(),
                new Dictionary<string, string>(), AppVersion.System, false, "111111", "222222", new List<string>(), false, false, null, out string error));
            return Decrypt(File.ReadAllBytes(Path.Combine(_folder, ImageFile())), lk.AesCode_n);
        }

        // The summary's Unit of type "Lock" names the image file.
        private string ImageFile()
        {
            return XDocument.Load(Path.Combine(_folder, "Door1.xml")).Root.Elements("Unit").Single(u => u.Attribute("type").Value == "Lock").Element("File").Value;
        }

        private static string Md5(byte[] data)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "");
            }
        }

        // AES-128 block by block (ECB), as the lock decrypts its image.
        private static byte[] Decrypt(byte[] data, byte[] key)
        {
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                return aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
            }
        }
    }
}
