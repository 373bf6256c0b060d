// Stand-in for LumenWorks.Framework.IO.Csv.MissingFieldAction (LumenWorks CSV reader, not served).
// Only what the project uses.
namespace LumenWorks.Framework.IO.Csv
{
    /// <summary>
    /// What the reader does when a field past the end of the current record is asked for.
    /// </summary>
    public enum MissingFieldAction
    {
        /// <summary>Throws an exception.</summary>
        ParseError,
        /// <summary>Answers an empty string.</summary>
        ReplaceByEmpty
    }
}
