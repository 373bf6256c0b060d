/*
 * Each property returns one hardware message text by asking the shared reader for the element of
 * its own name, so the text follows the current UI culture.
 */
using System.Diagnostics;

namespace ALROLIO.Localization {
    /// <summary>
    /// Texts of the hardware messages, read from LocalizationFiles\HW\Translation.xml like the other
    /// string classes.
    /// </summary>
    public static class Translation {
        /// <summary>
        /// All properties share this reader and its lock, so its files load once per culture.
        /// </summary>
        private static readonly XmlStringsReader Reader = new XmlStringsReader(@"LocalizationFiles\HW", "Translation");

        public static string HW_AdminCodeIncorrectException { [DebuggerStepThrough] get => Reader.ReadString("HW_AdminCodeIncorrectException"); }
        public static string HW_NoControllerFound { [DebuggerStepThrough] get => Reader.ReadString("HW_NoControllerFound"); }
        public static string HW_TooManyMaintanceUsersOnLockException { [DebuggerStepThrough] get => Reader.ReadString("HW_TooManyMaintanceUsersOnLockException"); }
        /// <summary>
        /// A misspelled item name returns the reader's item error text, not an exception.
        /// </summary>
        public static string HW_CancelledException { [DebuggerStepThrough] get => Reader.ReadString("HW_CancelledException"); }
    }
}
