using System;
using System.IO;
using ALROLIO.Common;
using ALROLIO.Installation;
using ALROLIO.Installation.Settings;
using Unity;
using Xunit;

namespace ALROLIO.Tests
{
    /// <summary>
    /// The installer settings as the program registers them (InstallerHelper.RegisterInstallerSettings).
    /// The per-user folder is redirected to a fresh folder (XDG_DATA_HOME under Mono).
    /// </summary>
    public class InstallerSettingsTests
    {
        private readonly IUnityContainer _container = new UnityContainer();

        public InstallerSettingsTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "alrolio-tests-" + Guid.NewGuid().ToString("N")));
            InstallerHelper.RegisterInstallerSettings(_container);
        }

        [Fact]
        public void PasswordIsNotStoredAsPlainText()
        {
            _container.Resolve<IInstallerSettings>().Password = "s3cret";

            foreach (var file in Directory.GetFiles(DirectoryHelper.AlrolioSettingsFolder))
            {
                Assert.DoesNotContain("s3cret", File.ReadAllText(file));
            }
        }
    }
}
