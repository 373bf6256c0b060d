namespace ALROLIO.Dal.Const
{
    public static class CConnectionStrings
    {
        /// <summary>
        /// Fill {0} with a folder via string.Format: "C:\Data" gives "C:\Data\ALROLIO.sdf".
        /// </summary>
        public const string FileNamePattern = "{0}\\ALROLIO.sdf";
    }
}
