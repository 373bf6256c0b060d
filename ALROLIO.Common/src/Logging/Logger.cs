using System;
using System.IO;

namespace ALROLIO.Common.Logging
{
    /// <summary>
    /// Writes the program's log file.
    /// </summary>
    public static class Logger
    {
        private static readonly object SyncRoot = new object();
        private static string _logFile;

        /// <summary>
        /// Sets the file the log is written to. Nothing is logged before this is called.
        /// </summary>
        public static void Initialize(string folder, string fileName)
        {
            lock (SyncRoot)
            {
                Directory.CreateDirectory(folder);
                _logFile = Path.Combine(folder, fileName);
            }
        }

        /// <summary>
        /// Appends an exception with its time to the log.
        /// </summary>
        public static void Error(Exception ex)
        {
            lock (SyncRoot)
            {
                if (_logFile == null)
                {
                    return;
                }
                File.AppendAllText(_logFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} ERROR {1}{2}", DateTime.Now, ex, Environment.NewLine));
            }
        }
    }
}
