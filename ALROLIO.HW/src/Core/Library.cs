using System.Linq;
using System.Security.Cryptography;

namespace ALROLIO.HW.Core
{
    /// <summary>
    /// The admin-code answer of the Bluetooth handshake (its algorithm is not in the sources): a
    /// plain stand-in that answers the MD5 of the challenge, the lock's MD5, the packet code and the
    /// admin code.
    /// </summary>
    public class Library
    {
        public void BwAdminCode(byte[] snr, byte[] adminCode, byte[] idla, byte[] idlb, ref byte[] answer)
        {
            using (var md5 = MD5.Create())
            {
                answer = md5.ComputeHash(snr.Concat(adminCode).Concat(idla).Concat(idlb).ToArray());
            }
        }
    }
}
