using System;

namespace ALROLIO.Common
{
    public static class EnumHelper
    {
        /// <summary>
        /// The number of bits set in a [Flags] enum value: 0 for none, 1 for a single flag.
        /// </summary>
        public static int CountFlagsSet(Enum value)
        {
            var bits = Convert.ToUInt64(value);
            var count = 0;
            while (bits != 0)
            {
                bits &= bits - 1;
                count++;
            }
            return count;
        }
    }
}
