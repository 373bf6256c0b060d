using System;
using System.Globalization;
using System.Linq;

namespace ALROLIO.Common
{
    /// <summary>
    /// Serial numbers and MAC addresses as text: one two-digit hex part per byte, joined by a separator
    /// (e.g. "0A.1B.2C.3D").
    /// </summary>
    public static class SerialNumberFormatter
    {
        /// <summary>
        /// Splits the text into its parts; empty parts are kept, an empty text gives no parts.
        /// </summary>
        public static string[] SplitSerialNumberString(string value, string separator)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new string[0];
            }
            return value.Split(new[] { separator }, StringSplitOptions.None);
        }

        /// <summary>
        /// Parses the text into bytes, one hex part per byte.
        /// </summary>
        public static byte[] Parse(string value, string separator)
        {
            return ParseFromParts(SplitSerialNumberString(value, separator));
        }

        /// <summary>
        /// Parses each hex part into a byte; throws FormatException/OverflowException on a bad part.
        /// </summary>
        public static byte[] ParseFromParts(params string[] parts)
        {
            return parts.Select(p => byte.Parse(p, NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>
        /// The bytes as two-digit hex parts.
        /// </summary>
        public static string[] ToStrings(this byte[] value)
        {
            return value.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)).ToArray();
        }

        public static string ToString(byte[] value, string separator)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return string.Join(separator, ToStrings(value));
        }

        /// <summary>
        /// The bytes as decimal parts.
        /// </summary>
        public static string ToStringDec(byte[] value, string separator)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return string.Join(separator, value.Select(b => b.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// One part as typed by the user: trimmed and upper case.
        /// </summary>
        public static string NormalizeSerialNumberPartString(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return value.Trim().ToUpperInvariant();
        }
    }
}
