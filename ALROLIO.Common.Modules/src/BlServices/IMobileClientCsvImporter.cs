/*
 * Declares reading users from a CSV file, returning them along with a list of CsvImportError
 * entries.
 */
using ALROLIO.Dal.Entities;
using System.Collections.Generic;

namespace ALROLIO.Common.Modules.BlServices
{
    public interface IMobileClientCsvImporter
    {
        List<User> Import(string filePath, out List<ALROLIO.Common.Modules.Common.CsvImportError> errorsLog);
    }
}
