/*
 * Immutable record of one CSV import problem with its message, row number and field name.
 */
namespace ALROLIO.Common.Modules.Common
{
    public sealed class CsvImportError
    {
        /// <summary>
        /// Row defaults to 0 when omitted.
        /// </summary>
        public CsvImportError(string error, int row = 0, string field = "")
        {
            Error = error;
            RowNumber = row;
            FieldName = field;
        }
        public string Error { get; private set; }
        public int RowNumber { get; private set; }
        public string FieldName { get; private set; }
    }
}
