using System.IO;
using ALROLIO.Common;
using Xunit;

namespace ALROLIO.Tests
{
    public class DirectoryHelperTests
    {
        [Fact]
        public void SettingsFolderExistsOnceAsked()
        {
            Assert.True(Directory.Exists(DirectoryHelper.AlrolioSettingsFolder));
        }
    }
}
