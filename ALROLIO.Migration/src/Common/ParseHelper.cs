/*
 * Supplies the text helpers that the record parsers share: reading fixed-width fields while
 * advancing a position, treating blank, NUL-filled or dash fields as empty, splitting
 * colon-separated byte lists, and parsing dates and times with a German culture that the static
 * constructor sets once.
 */
using System;
using System.Globalization;
using System.Linq;
using ALROLIO.Migration.Data;

namespace ALROLIO.Migration.Common
{
    internal static class ParseHelper
    {
        public const string CheckMark = "X";
        public const string ZeroMark = "\0";
        public const string EmptyMark = "-";

        private static readonly char[] _strBytesSeparators;
        private static CultureInfo _parseCulture;

        static ParseHelper()
        {
            _strBytesSeparators = new char[] { ':' };
            // German culture, so ParseDate expects the day before the month.
            _parseCulture = new CultureInfo("de-de");
        }

        public static bool IsChecked(char value)
        {
            return value.ToString().ToUpper() == CheckMark;
        }

        public static bool IsChecked(string value, int num)
        {
            // A null string or an out-of-range index counts as unchecked instead of throwing.
            if (value == null || num >= value.Length || num < 0)
            {
                return false;
            }
            return IsChecked(value[num]);
        }

        public static bool IsChecked(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            return value.ToUpper() == CheckMark;
        }

        public static bool IsZero(string value)
        {
            // Returns true for an empty string, because All over no characters is true.
            return value.All(c => c.ToString() == ZeroMark);
        }

        public static bool IsEmpty(string value)
        {
            if (string.IsNullOrWhiteSpace(value) || IsZero(value))
            {
                return true;
            }
            var val = RemoveZeroMarks(value.Trim());
            // After trimming and stripping NULs, "-" or "--" also counts as empty.
            if (val == EmptyMark || val == EmptyMark + EmptyMark)
            {
                return true;
            }
            return false;
        }

        public static string RemoveZeroMarks(string value)
        {
            return value.Replace(ZeroMark, string.Empty);
        }

        public static string ReadString(string value, ref int pos, int length)
        {
            string val = value.Substring(pos, length);
            pos = pos + length;
            return val;
        }

        public static RawData ReadRawData(string value, ref int pos, int length)
        {
            // The field keeps its offset within value for error reports, and pos moves past it for
            // the next read.
            RawData rd = new RawData(value.Substring(pos, length), pos);
            pos = pos + length;
            return rd;
        }

        public static RawData ReadRawData(string[] values, ref int pos)
        {
            RawData rd = new RawData(values[pos], pos);
            pos = pos + 1;
            return rd;
        }

        public static byte[] ParseBytes(string data)
        {
            if (IsEmpty(data))
            {
                return null;
            }
            // An empty field gives null. Otherwise "12:0:255" gives {12, 0, 255}, empty entries
            // between colons are dropped, and a part over 255 or not numeric makes byte.Parse
            // throw.
            return data.Trim().Split(_strBytesSeparators, StringSplitOptions.RemoveEmptyEntries).Select(s => byte.Parse(s)).ToArray();
        }

        public static string GetInnerText(string data, string begin, string end)
        {
            // Skips exactly one character past begin. With "#2-ID#5", "#" and "-ID#": start is 1,
            // end is 2, and the result is "2".
            int startPos = data.IndexOf(begin) + 1;
            int endPos = data.IndexOf(end, startPos);
            return data.Substring(startPos, endPos - startPos);
        }

        public static DateTime ParseDate(string date)
        {
            return DateTime.Parse(date, _parseCulture);
        }

        public static TimeSpan ParseTime(string time)
        {
            return TimeSpan.Parse(time, _parseCulture);
        }
    }
}
