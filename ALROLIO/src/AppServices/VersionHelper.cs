using System;
using ALROLIO.Localization.LocalizationFiles.Shell;
using ALROLIO.Versioning;

namespace ALROLIO.AppServices
{
    /// <summary>
    /// Helper class to get current version names (fully qualified and compact)
    /// </summary>
    internal static class VersionHelper
    {
        /// <summary>
        /// Retrieves the localized version string.
        /// </summary>
        /// <param name="versionStrategy">The version strategy.</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">Version is not recognized</exception>
        public static string GetVersionString(IVersionStrategy versionStrategy)
        {
            // Reads CurrentVersion once; a null versionStrategy throws NullReferenceException
            // here.
            switch (versionStrategy.CurrentVersion)
            {
                case AppVersion.Light:
                    return ShellStrings.LightVersionCaption;
                case AppVersion.System:
                    return ShellStrings.SystemVersionCaption;
                case AppVersion.SystemPlus:
                    return ShellStrings.SystemPlusVersionCaption;
                // Any AppVersion value without its own case, including one added later, ends here
                // and throws rather than returning a fallback caption.
                default:
                    throw new InvalidOperationException("Version is not recognized");
            }
        }
    }
}
