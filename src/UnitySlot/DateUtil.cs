using System;
using System.Globalization;

namespace UnitySlot
{
    /// <summary>
    /// Unix time helpers.
    /// </summary>
    public static class DateUtil
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static long currentTimeSeconds()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// A server timestamp as the device's local date and time in the given format, e.g.
        /// "dd.MM.yyyy  HH:mm". The server sends seconds or milliseconds depending on the call, so
        /// the caller says which (isMilliseconds). A timestamp out of range gives an empty string.
        /// </summary>
        public static string UnixTimestampToDate(long timestamp, string format, bool isMilliseconds)
        {
            try
            {
                DateTimeOffset time = isMilliseconds
                    ? DateTimeOffset.FromUnixTimeMilliseconds(timestamp)
                    : DateTimeOffset.FromUnixTimeSeconds(timestamp);
                return time.ToLocalTime().ToString(format, CultureInfo.InvariantCulture);
            }
            catch (ArgumentOutOfRangeException)
            {
                return string.Empty;
            }
        }
    }
}
