using ALROLIO.Common;
using ALROLIO.Installation.Const;

namespace ALROLIO.Installation.Utils
{
    /// <summary>
    /// Installation parameters helper
    /// </summary>
    internal class SettingsHelper
    {
        #region Write

        /// <summary>
        /// Saves the value
        /// </summary>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="param">The param.</param>
        /// <param name="value">The value.</param>
        /// <param name="isCommon">if set to <c>true</c> [is common].</param>
        public static void Write<TValue>(string param, TValue value, bool isCommon = false)
        {
            // Common values go to the shared folder for every user; all others go to the per-user
            // folder.
            var folder = isCommon
                             ? DirectoryHelper.AlrolioCommonSettingsFolder
                             : DirectoryHelper.AlrolioSettingsFolder;
            // A key is looked up only in the folder picked here, so a value written with one
            // isCommon setting is not found when read with the other.
            ParamStoreHelper.Write(param, value, folder);
        }

        /// <summary>
        /// Reads the specified param.
        /// </summary>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="param">The param.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="isCommon">if set to <c>true</c> [is common].</param>
        /// <returns></returns>
        public static TValue Read<TValue>(string param, TValue defaultValue, bool isCommon = false)
        {
            var folder = isCommon
                             ? DirectoryHelper.AlrolioCommonSettingsFolder
                             : DirectoryHelper.AlrolioSettingsFolder;
            // The default is returned when nothing is stored under the key in that folder.
            return ParamStoreHelper.Read(param, defaultValue, folder);
        }

        #endregion
    }
}
