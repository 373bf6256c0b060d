/*
 * Holds a key's serial number and key bytes. The patterns match four and sixteen colon-separated
 * uppercase hex pairs.
 */
namespace ALROLIO.UI.Functionality.Common.Keys
{
	public class EKeyData
	{
		public const string SerialNumberPattern = "([0-9A-F]{2}:){3}[0-9A-F]{2}";

		public const string KeyPattern = "([0-9A-F]{2}:){15}[0-9A-F]{2}";

		public byte[] SerialNumber { get; set; }

		public byte[] Key { get; set; }
	}
}
