using System;
using System.Globalization;

namespace ALROLIO.HW
{
    /// <summary>
    /// Formats shared by the data files.
    /// </summary>
    internal static class DataCache
    {
        public static readonly IFormatProvider HexValuesFormat = CultureInfo.InvariantCulture;
    }
}
