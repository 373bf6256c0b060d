using System.Data.Entity;
using System.Linq;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Db.Common.Sqlite;
using Xunit;

namespace ALROLIO.Db.Tests
{
    [Trait("Needs", "SQLite")]
    public class HotelSetupContextTests
    {
        [Fact]
        public void HotelSetupIsWrittenAndReadBack()
        {
            using (var folder = new TempFolder())
            {
                string connectionString = SqliteConnectionHelper.CreateConnectionString(folder.File("setup.sqlite"));
                using (var context = new HotelSetupContext(connectionString))
                {
                    context.Create();
                    var level = new LevelSetup { Number = 1, RealRoomsCount = 2 };
                    level.Rooms.Add(new RoomSetup { Number = 101, HotelKey = "AB12", LockSerialNumber = new byte[] { 1, 2, 3, 4 }, LockBookingCounter = 7 });
                    level.Rooms.Add(new RoomSetup { Number = 102, HotelKey = "AB13" });
                    context.Levels.Add(level);
                    context.SaveChanges();
                }

                using (var context = new HotelSetupContext(connectionString))
                {
                    Assert.True(context.IsDbTypeValid);
                    var level = context.Levels.Include(l => l.Rooms).Single();
                    Assert.Equal(new[] { 101, 102 }, level.Rooms.Select(r => r.Number).OrderBy(n => n));
                    var room = level.Rooms.Single(r => r.Number == 101);
                    Assert.Equal(new byte[] { 1, 2, 3, 4 }, room.LockSerialNumber);
                    Assert.Equal(7, room.LockBookingCounter);

                    context.ClearData();
                    Assert.Empty(context.Rooms);
                    Assert.Empty(context.Levels);
                }
            }
        }
    }
}
