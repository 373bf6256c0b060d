namespace ALROLIO.Tests
{
    /// <summary>
    /// The tests build as an .exe: the string classes of ALROLIO.Localization find their text files
    /// next to the program's .exe, and this assembly takes its place.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
        }
    }
}
