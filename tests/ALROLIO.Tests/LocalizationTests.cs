using System;
using System.IO;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Localization.LocalizationFiles.Validation;
using Xunit;

namespace ALROLIO.Tests
{
    /// <summary>
    /// The string classes read LocalizationFiles\&lt;folder&gt;\&lt;Class&gt;.xml next to the program's .exe
    /// (this test assembly). They take the folder from the .exe's CodeBase with "file:///" cut off,
    /// which under Mono is a path relative to "/"; the default file is loaded through a URI ('\' read
    /// as '/'), the culture file by its literal path (a folder named "LocalizationFiles\UI" here).
    /// </summary>
    public class LocalizationTests
    {
        private static readonly string AppDir = Path.GetDirectoryName(new Uri(typeof(Program).Assembly.CodeBase).LocalPath);

        static LocalizationTests()
        {
            Directory.SetCurrentDirectory("/");
            WriteFile(Path.Combine(AppDir, "LocalizationFiles", "UI"), "UsersViewStrings.xml",
                "<Strings DefaultCulture=\"en-US\"><UsersCountError Text=\"Too many users\"/><LearnTransponderError Text=\"Learning failed\"/></Strings>");
            WriteFile(Path.Combine(AppDir, @"LocalizationFiles\UI"), "UsersViewStrings.de-DE.xml",
                "<Strings><UsersCountError Text=\"Zu viele Benutzer\"/></Strings>");
        }

        private static void WriteFile(string folder, string name, string text)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), text);
        }

        public LocalizationTests()
        {
            Directory.SetCurrentDirectory("/");
            LangsManager.SetCurrentCulture("en-US");
        }

        [Fact]
        public void StringClassReadsItsTextFromItsFile()
        {
            Assert.Equal("Too many users", UsersViewStrings.UsersCountError);
        }

        [Fact]
        public void MissingItemReadsAsItemError()
        {
            Assert.Equal("Error while reading the item 'SearchEKeyError'", UsersViewStrings.SearchEKeyError);
        }

        [Fact]
        public void MissingFileReadsAsFileError()
        {
            var text = ValidationStrings.UnitSerialNumberIsEmptyMessage;

            Assert.StartsWith("Error while reading the file '", text);
            Assert.EndsWith("ValidationStrings.xml'", text);
        }

        [Fact]
        public void SwitchingTheCultureSwitchesTheTexts()
        {
            LangsManager.SetCurrentCulture("de-DE");
            Assert.Equal("Zu viele Benutzer", UsersViewStrings.UsersCountError);
            // Items the culture file lacks come from the default file.
            Assert.Equal("Learning failed", UsersViewStrings.LearnTransponderError);

            // A culture without its own file shows the default texts again, not the previous language.
            LangsManager.SetCurrentCulture("fr-FR");
            Assert.Equal("Too many users", UsersViewStrings.UsersCountError);
        }
    }
}
