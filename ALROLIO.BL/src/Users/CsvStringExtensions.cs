/*
 * Turns a hex string into bytes by scanning for successive two-digit pairs, skipping other
 * characters, so "0A:1B" yields 0x0A, 0x1B.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace ALROLIO.BL.Users
{
    static class StringExtensions
    {
        public static byte[] Hex2ByteArray(this string s)
        {
            return Regex.Matches(s, @"[0-9A-Fa-f]{2}")
                .Cast<Match>()
                .Select(match => byte.Parse(match.Value, System.Globalization.NumberStyles.HexNumber))
                .ToArray();
        }
    }
}
