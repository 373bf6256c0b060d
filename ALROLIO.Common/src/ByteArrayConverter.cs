using System.Text;

namespace ALROLIO.Common
{
    public static class ByteArrayConverter
    {
        /// <summary>
        /// Two uppercase hex digits per byte, no separator; null gives an empty string.
        /// </summary>
        public static string ByteArrayToHex2String(byte[] bytes)
        {
            if (bytes == null)
                return string.Empty;
            var builder = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
                builder.Append(b.ToString("X2"));
            return builder.ToString();
        }
    }
}
