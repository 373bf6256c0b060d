namespace ALROLIO.BL.Tests
{
    /// <summary>
    /// The tests build as an .exe: ALROLIO.Localization finds its text files (here the keypad
    /// texts the lock export reads) next to the program's .exe, and this assembly takes its place.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
        }
    }
}
