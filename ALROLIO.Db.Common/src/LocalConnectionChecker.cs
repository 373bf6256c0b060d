/*
 * Shared checks that file-based checkers use to accept a path for a database that is about to be
 * created.
 */
using System;
using System.IO;
using System.Linq;

namespace ALROLIO.Db.Common
{
    public abstract class LocalConnectionChecker
    {
        /// <summary>
        /// Returns null when the path is usable: its folder exists, its file name has no invalid
        /// characters and no file is there yet.
        /// </summary>
        protected CheckConnectionError CheckNewConnectionPath(string filePath)
        {
            if (!ValidateFilePath(filePath))
            {
                return CheckConnectionError.EnteredPathIsIncorrectError();
            }

            if (File.Exists(filePath))
            {
                return CheckConnectionError.DatabaseFileExistsError();
            }

            return null;
        }

        protected static bool ValidateFilePath(string path)
        {
            try
            {
                // A bare name such as a.db gives an empty directory name, which Directory.Exists
                // reports as false, so the path is rejected.
                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    return false;
                }

                string fileName = Path.GetFileName(path);
                return Path.GetInvalidFileNameChars().All(c => !fileName.Contains(c));
            }
            catch (Exception)
            {
                // Exceptions from malformed paths count as an invalid path instead of escaping to
                // the caller.
                return false;
            }
        }
    }
}
