/*
 * Holds a transponder's serial number, key and type. The patterns match ten and sixteen hex pairs
 * and a one- or two-digit hex type.
 */
namespace ALROLIO.UI.Functionality.Common.Keys
{
	public class TransponderData
	{
		public const string SerialNumberPattern = "([0-9A-F]{2}:){9}[0-9A-F]{2}";

		public const string KeyPattern = "([0-9A-F]{2}:){15}[0-9A-F]{2}";

		public const string TypePattern = "[0-9A-F]{1,2}";

		public byte[] SerialNumber { get; set; }

		public byte[] Key { get; set; }

		public byte Type { get; set; }
	}
}
