using System.IO;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.UI;
using Xunit;

namespace ALROLIO.Tests
{
    /// <summary>
    /// The string classes read LocalizationFiles\&lt;folder&gt;\&lt;Class&gt;.xml next to the program's .exe
    /// (this test assembly; the project copies 003's LocalizationFiles there). They take the folder
    /// from the .exe's CodeBase, a file:// URI, as a local path.
    /// </summary>
    public class LocalizationTests
    {
        public LocalizationTests()
        {
            Directory.SetCurrentDirectory("/");
            LangsManager.SetCurrentCulture("en-US");
        }

        [Fact]
        public void StringClassReadsItsTextFromItsFile()
        {
            Assert.Equal("Количество пользователей не должно быть больше 15.", UsersViewStrings.UsersCountError);
        }

        [Fact]
        public void StringClassFindsItsFileFromAnyCurrentDirectory()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Assert.Equal("Export success", DataTransmissionViewModelStrings.ExportSuccess);
        }
    }
}
