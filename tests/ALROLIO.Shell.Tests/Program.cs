namespace ALROLIO.Shell.Tests
{
    /// <summary>
    /// The tests build as an .exe: ALROLIO.Localization finds its text files next to the
    /// program's .exe.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
        }
    }
}
