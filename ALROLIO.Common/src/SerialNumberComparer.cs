using System.Linq;

namespace ALROLIO.Common
{
    public static class SerialNumberComparer
    {
        /// <summary>
        /// True when both numbers hold the same bytes (or both are null).
        /// </summary>
        public static bool CompareBytes(byte[] first, byte[] second)
        {
            if (first == null || second == null)
                return first == second;
            return first.SequenceEqual(second);
        }
    }
}
