/*
 * Checks how the clients manager opens client databases. The client that the host generates is
 * already open and accepts only its own password. A client that is checked against a smaller
 * edition, or opened with a wrong password, is refused with OpenClientException. A client created
 * for a smaller edition is raised to this edition when it is opened. Each test takes the manager
 * from a fresh child container, while the client itself was made in the host's constructor.
 */
using System.Linq;
using ALROLIO.Common.Application;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Versioning.Editions;
using Unity;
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
            var locks = Locks();
            // Two groups, because the host generates the client with groupsCount 2.
            Assert.Equal(2, locks.Groups.Count());
            Assert.True(clients.VerifyClientPassword(Client, "123456"));
            Assert.False(clients.VerifyClientPassword(Client, "654321"));
            Assert.Null(clients.CheckClientVersion(Client));
        }

        [Fact]
        public void ClientOfAGreaterEditionOrWithAWrongPasswordIsNotOpened()
        {
            var clients = Screen<IClientsManager>();
            var smallerEdition = new SystemVersionStrategy();

            Assert.NotNull(clients.CheckClientVersion(Client, smallerEdition));
            // The client was generated under the host's edition, so a smaller edition passed in
            // refuses to open it.
            Assert.Throws<OpenClientException>(() => clients.OpenClient(Client, null, smallerEdition));
            var wrongPassword = new ConnectionSettings { LocalDatabaseMode = true, ConnectionString = Client.ConnectionString, Password = "654321" };
            Assert.Throws<OpenClientException>(() => clients.OpenClient(wrongPassword));
            // The refused open with the wrong password leaves the installer settings' password at
            // the host's 123456.
            Assert.Equal("123456", Container.Resolve<ALROLIO.Installation.Settings.IInstallerSettings>().Password);
        }

        [Fact]
        public void ClientOfASmallerEditionTakesThisEditionWhenOpened()
        {
            var clients = Screen<IClientsManager>();
            var smaller = LocalClient("System.sdf");
            ALROLIO.Installation.InstallerHelper.CreateDatabase(new SystemVersionStrategy(), smaller);
            // InstallerHelper creates this file under the smaller edition, so the current edition
            // sees it as needing an upgrade.
            Assert.True(clients.IsVersionUpgradeRequired(smaller));

            clients.OpenClient(smaller);

            // Opening it upgraded the file, which now fails the check against the smaller edition
            // it was made for.
            Assert.False(clients.IsVersionUpgradeRequired(smaller));
            Assert.NotNull(clients.CheckClientVersion(smaller, new SystemVersionStrategy()));
        }
    }
}
