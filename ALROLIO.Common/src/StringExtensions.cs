namespace ALROLIO.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// The first count characters, or the whole text when it is shorter; null stays null.
        /// </summary>
        public static string BeginPart(this string value, int count)
        {
            if (value == null || value.Length <= count)
                return value;
            return value.Substring(0, count);
        }
    }
}
