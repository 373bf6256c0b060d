using System.Linq;
using ALROLIO.Common.Application;
using ALROLIO.Common.Modules.BlServices;
using Xunit;

namespace ALROLIO.BL.Tests
{
    [Trait("Needs", "SQLite")]
    public class ClientsTests : BlHost
    {
        [Fact]
        public void GeneratedClientIsOpenedAndRefusesAWrongPassword()
        {
            var clients = Screen<IClientsManager>();

            Assert.True(clients.IsClientInitialized);
            Assert.Equal(File("ALROLIO.sdf"), clients.GetCurrentClientLocation());
            var locks = Screen<ILocksDataService>();
            locks.RefreshData();
            Assert.Equal(2, locks.Groups.Count());
            Assert.True(clients.VerifyClientPassword(Client, "123456"));
            Assert.False(clients.VerifyClientPassword(Client, "654321"));
            Assert.Null(clients.CheckClientVersion(Client));
        }
    }
}
