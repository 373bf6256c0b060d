using System;
using System.Collections.Generic;
using System.Linq;

namespace ALROLIO.HW
{
    internal static class ClassicZipExtension
    {
        /// <summary>
        /// Applies the selector to the pairs of elements at the same position.
        /// </summary>
        public static IEnumerable<bool> ClassicZip(this Func<byte, byte, bool> selector, IEnumerable<byte> first, IEnumerable<byte> second)
        {
            return first.Zip(second, selector);
        }
    }
}
