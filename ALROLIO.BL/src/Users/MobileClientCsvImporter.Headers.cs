using System.Linq;
using LumenWorks.Framework.IO.Csv;

namespace ALROLIO.BL.Users
{
    public partial class MobileClientCsvImporter
    {
        /// <summary>
        /// Accepts the header row of the new mobile program version (all six headers) or of the old
        /// one (the same without Key-ID), in any order. usedHeaders are the headers of the file.
        /// </summary>
        private bool ValidateHeaders(CsvReader reader, out string[] usedHeaders)
        {
            usedHeaders = reader.GetFieldHeaders();

            if (usedHeaders.Length != NewVersionHeadersNumber && usedHeaders.Length != OldVersionHeadersNumber)
                return false;

            if (usedHeaders.Distinct().Count() != usedHeaders.Length || usedHeaders.Any(h => !_headers.Contains(h)))
                return false;

            // Of the six, only Key-ID may be missing.
            return usedHeaders.Length == NewVersionHeadersNumber || !usedHeaders.Contains(KeyIdHeader);
        }
    }
}
