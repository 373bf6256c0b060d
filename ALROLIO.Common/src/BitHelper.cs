namespace ALROLIO.Common
{
    public static class BitHelper
    {
        public const int BitsInByte = 8;

        /// <summary>
        /// Sets (value true) or clears bit number bit (0 = lowest) of target.
        /// </summary>
        public static void Set(ref byte target, int bit, bool value)
        {
            if (value)
                target = (byte)(target | (1 << bit));
            else
                target = (byte)(target & ~(1 << bit));
        }
    }
}
