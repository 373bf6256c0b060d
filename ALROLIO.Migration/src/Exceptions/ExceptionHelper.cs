/*
 * Turns any exception raised while parsing a file into a MigrationException that names the file
 * and a position.
 */
using System;

namespace ALROLIO.Migration.Exceptions
{
    internal static class ExceptionHelper
    {
        public static void RaiseMigrationException(string filePath, int filePos, Exception ex)
        {
            // For a ParseException the reported position is the record offset plus the field's
            // Position, and the field and value are added. Any other exception reports only the
            // record offset. Both paths throw.
            var pex = ex as ParseException;
            if (pex != null)
            {
                throw new MigrationException(
                    String.Format("Parse error: File = '{0}', Position = {1}, Field = '{2}', Value = '{3}'",
                                  filePath,
                                  filePos + pex.Position,
                                  pex.Field,
                                  pex.Value),
                    pex);
            }

            throw new MigrationException(String.Format("Parse error: File = {0}, Position = {1}", filePath, filePos), ex);
        }
    }
}
