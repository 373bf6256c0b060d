using System.Security.Cryptography;
using System.Text;

namespace ALROLIO.Common
{
    /// <summary>
    /// Encodes secrets (the stored database password) so that they are not kept as plain text.
    /// </summary>
    public static class SecurityHelper
    {
        private const string Passphrase = "ALROLIO.Settings";
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("ALROLIO.Salt.v1");

        private static readonly object SyncRoot = new object();
        private static byte[] _key;
        private static byte[] _iv;

        /// <summary>
        /// Prepares the key; called once at start. Encode and Decode prepare it too if needed.
        /// </summary>
        public static void Initialize()
        {
            lock (SyncRoot)
            {
                if (_key != null)
                {
                    return;
                }
                using (var derive = new Rfc2898DeriveBytes(Passphrase, Salt, 1000))
                {
                    _key = derive.GetBytes(32);
                    _iv = derive.GetBytes(16);
                }
            }
        }

        public static byte[] Encode(string value)
        {
            Initialize();
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(_key, _iv))
            {
                var data = Encoding.UTF8.GetBytes(value);
                return encryptor.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static string Decode(byte[] value)
        {
            Initialize();
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(_key, _iv))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(value, 0, value.Length));
            }
        }
    }
}
