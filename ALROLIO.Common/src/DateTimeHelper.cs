using System;
using System.Globalization;

namespace ALROLIO.Common
{
    /// <summary>
    /// Times of day are stored as DateTime columns: the time is kept as an offset from BaseDate.
    /// </summary>
    public static class DateTimeHelper
    {
        public static readonly DateTime BaseDate = new DateTime(1900, 1, 1);

        public static DateTime Span2DT(this TimeSpan span)
        {
            return BaseDate + span;
        }

        public static TimeSpan DT2Span(this DateTime dateTime)
        {
            return dateTime - BaseDate;
        }

        public static string GetCurrentTimeAsString()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
