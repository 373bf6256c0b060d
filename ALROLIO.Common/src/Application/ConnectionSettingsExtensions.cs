namespace ALROLIO.Common.Application
{
    public static class ConnectionSettingsExtensions
    {
        /// <summary>
        /// True when no connection string is given.
        /// </summary>
        public static bool IsEmpty(this IConnectionSettings settings)
        {
            return string.IsNullOrWhiteSpace(settings.ConnectionString);
        }

        /// <summary>
        /// True when no connection string is given, or, with passwordRequired, no password.
        /// </summary>
        public static bool IsEmpty(this IConnectionSettings settings, bool passwordRequired)
        {
            return settings.IsEmpty() || (passwordRequired && string.IsNullOrEmpty(settings.Password));
        }
    }
}
