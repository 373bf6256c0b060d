/*
 * Converts between byte arrays and hex text. Parsing accepts "/", "." or ":" between bytes; output
 * always uses ":" with two uppercase digits.
 */
using System.Linq;

namespace ALROLIO.UI.Functionality.Common.Keys
{
	public static class KeyHelper
	{
		private static readonly string[] Separators = {"/", ".", ":"};

		private const string DefaultSeparator = ":";

		public static byte[] ToBytes(string data)
		{
			if (data == null)
			{
				return null;
			}
			// Example: "0a.FF/1" gives {0x0A, 0xFF, 0x01}. Any empty piece, such as in "" or
			// "0A::01", makes byte.Parse throw.
			return data.Split(Separators, System.StringSplitOptions.None)
				.Select(s => byte.Parse(s, System.Globalization.NumberStyles.HexNumber)).ToArray();
		}

		public static byte ToByte(string data)
		{
			// Throws unless the text holds exactly one byte; null text also throws, since Single
			// gets null.
			return ToBytes(data).Single();
		}

		public static string ToString(byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			// Example: {0x0A, 0xFF, 0x01} becomes "0A:FF:01".
			return string.Join(DefaultSeparator, data.Select(ToString).ToArray());
		}

		public static string ToString(byte data)
		{
			return data.ToString("X2");
		}
	}
}
