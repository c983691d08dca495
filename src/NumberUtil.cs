using System;
using System.Globalization;

/// <summary>
/// Number helpers: Unix timestamps (seconds) and doubles written for the server.
/// </summary>
public static class NumberUtil
{
    // Date texts that GetTimestamp(string) reads, e.g. "2017-05-31 12:00:00" or "31.05.2017".
    private static readonly string[] DateFormats =
    {
        "yyyy-MM-dd HH:mm:ss",
        "yyyy-MM-dd HH:mm",
        "yyyy-MM-dd",
        "dd.MM.yyyy HH:mm:ss",
        "dd.MM.yyyy HH:mm",
        "dd.MM.yyyy"
    };

    /// <summary>
    /// Seconds since 1970-01-01 UTC. A local (or unspecified) time is taken as the device's local
    /// time.
    /// </summary>
    public static long GetTimestamp(DateTime date)
    {
        return new DateTimeOffset(date).ToUnixTimeSeconds();
    }

    /// <summary>
    /// The timestamp of a saved text: either the seconds themselves ("1496232000") or a date in
    /// one of DateFormats, read as local time like DateTime.Now. Text that is neither gives 0.
    /// </summary>
    public static long GetTimestamp(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return 0L;
        }
        text = text.Trim();
        long seconds;
        if (long.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out seconds))
        {
            return seconds;
        }
        DateTime date;
        if (DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        {
            try
            {
                return GetTimestamp(date);
            }
            catch (ArgumentOutOfRangeException)
            {
                // A date at the very edge of the calendar ("01.01.0001") has no UTC time here.
            }
        }
        return 0L;
    }

    /// <summary>
    /// A double as the server reads it: "." as the decimal point whatever the device language,
    /// no thousands separators and no exponent ("1500", "0.25").
    /// </summary>
    public static string FormatDouble(double value)
    {
        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        return value.ToString("0.###############", CultureInfo.InvariantCulture);
    }
}
