/*
 * Carries the name, raw text and position of a field that failed to parse, so callers can build a
 * precise error message.
 */
using System;

namespace ALROLIO.Migration.Exceptions
{
    internal class ParseException : Exception
    {
        public ParseException(string field, string value, int position)
        {
            Field = field;
            Value = value;
            Position = position;
        }

        public string Field { get; private set; }

        public string Value { get; private set; }

        public int Position { get; private set; }
    }
}
