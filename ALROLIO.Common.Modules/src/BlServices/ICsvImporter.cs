/*
 * Contract for reading a CSV file into users, with import errors returned through an out list.
 */
using System.Collections.Generic;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;

namespace ALROLIO.Common.Modules.BlServices
{
    public interface ICsvImporter
    {
        List<User> ImportMobileClientInfo(string filePath, out IList<CsvImportError> errorsLog);
    }
}
