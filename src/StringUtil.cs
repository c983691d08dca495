using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Text helpers: money, phone and card numbers for the cashbox, hashes, and log dumps of
/// collections. Numbers are written the same on every device (invariant culture).
/// </summary>
public static class StringUtil
{
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    private static readonly Regex EmailRegex =
        new Regex(@"^[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,}$");

    #region Money

    /// <summary>
    /// Money as shown to the player: thousands separated by "," and two decimals ("1,234.50").
    /// With whole = true the sum is rounded to a whole number and shown without decimals
    /// ("1,235"); the cashbox uses that for deposit and payout sums.
    /// </summary>
    public static string FormatMoney(this double value, bool whole = false)
    {
        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            return value.ToString(Invariant);
        }
        return whole ? RoundMoney(value, 0).ToString("N0", Invariant) : RoundMoney(value, 2).ToString("N2", Invariant);
    }

    /// <summary>
    /// Money that the server sends as text (e.g. deposit limits). Text that is not a number is
    /// shown as it is.
    /// </summary>
    public static string FormatMoney(string value, bool whole = false)
    {
        double number;
        if (double.TryParse(value, NumberStyles.Float, Invariant, out number))
        {
            return FormatMoney(number, whole);
        }
        return value;
    }

    /// <summary>
    /// A sum in plain digits, without separators or exponent, with at most two decimals
    /// ("1000000", "150.5"): the form sent to the server and parsed back from coin labels.
    /// </summary>
    public static string FormatBigMoney(double value)
    {
        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            return value.ToString(Invariant);
        }
        return RoundMoney(value, 2).ToString("0.##", Invariant);
    }

    // Rounds half away from zero on the decimal value, so 1.005 gives 1.01 and not the 1.00 that
    // the binary double would give.
    private static double RoundMoney(double value, int decimals)
    {
        if (Math.Abs(value) < 7.9e27)
        {
            return (double) Math.Round((decimal) value, decimals, MidpointRounding.AwayFromZero);
        }
        return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
    }

    #endregion

    #region Phones and cards

    /// <summary>
    /// A mobile number as shown: "+7 (912) 345-67-89" for a Russian number (10 digits, or 11
    /// starting with 7 or 8), "+" and the digits for another country's (11 to 15 digits).
    /// Empty input gives an empty string; anything else that is not such a number gives null.
    /// Formatting a formatted number gives it back unchanged.
    /// </summary>
    public static string FormatMobile(this string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return string.Empty;
        }
        string digits = MobileDigits(value);
        if (digits == null)
        {
            return null;
        }
        if (digits.Length == 11 && digits[0] == '7')
        {
            return string.Format("+7 ({0}) {1}-{2}-{3}",
                digits.Substring(1, 3), digits.Substring(4, 3), digits.Substring(7, 2), digits.Substring(9, 2));
        }
        return "+" + digits;
    }

    /// <summary>
    /// A mobile number as stored and sent to the server: its digits with the country code
    /// ("79123456789"). Empty when the text is not a mobile number.
    /// </summary>
    public static string ShortMobile(this string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return string.Empty;
        }
        return MobileDigits(value) ?? string.Empty;
    }

    /// <summary>
    /// A card number in groups of four ("4111 1111 1111 1111"). The number has 13 to 19 digits;
    /// spaces and dashes between them are allowed. Empty input gives an empty string, anything
    /// else gives null.
    /// </summary>
    public static string FormatCreditCard(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return string.Empty;
        }
        string digits = ShortCreditCard(value);
        if (digits.Length < 13 || digits.Length > 19 || Regex.IsMatch(value, @"[^\d\s-]"))
        {
            return null;
        }
        var result = new StringBuilder();
        for (int i = 0; i < digits.Length; i++)
        {
            if (i > 0 && i % 4 == 0)
            {
                result.Append(' ');
            }
            result.Append(digits[i]);
        }
        return result.ToString();
    }

    /// <summary>
    /// The card number's digits alone, as sent to the server.
    /// </summary>
    public static string ShortCreditCard(string value)
    {
        return value == null ? string.Empty : Regex.Replace(value, @"\D", string.Empty);
    }

    // The digits of a mobile number with the country code, or null when the text is not one.
    // Only digits, spaces, "+", "-", "(" and ")" may appear.
    private static string MobileDigits(string value)
    {
        if (Regex.IsMatch(value, @"[^\d\s+()-]"))
        {
            return null;
        }
        string digits = Regex.Replace(value, @"\D", string.Empty);
        if (digits.Length == 10)
        {
            digits = "7" + digits;
        }
        else if (digits.Length == 11 && digits[0] == '8')
        {
            digits = "7" + digits.Substring(1);
        }
        return digits.Length >= 11 && digits.Length <= 15 ? digits : null;
    }

    #endregion

    #region Account

    public static bool ValidateEmail(string email)
    {
        return !string.IsNullOrEmpty(email) && EmailRegex.IsMatch(email);
    }

    /// <summary>
    /// The password of an account made for a device: the md5 of the login and the device id, so
    /// the same pair always gives the same password. A null login counts as empty.
    /// </summary>
    public static string GeneratePassword(string login, string udid)
    {
        return md5((login ?? string.Empty) + (udid ?? string.Empty));
    }

    /// <summary>
    /// Lowercase hex of the MD5 of the UTF-8 text (null counts as empty).
    /// </summary>
    public static string md5(string text)
    {
        using (var hash = MD5.Create())
        {
            return BytesToString(hash.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }
    }

    /// <summary>
    /// Lowercase hex of the bytes, two digits each.
    /// </summary>
    public static string BytesToString(byte[] bytes)
    {
        if (bytes == null)
        {
            return string.Empty;
        }
        var result = new StringBuilder(bytes.Length * 2);
        foreach (byte b in bytes)
        {
            result.Append(b.ToString("x2"));
        }
        return result.ToString();
    }

    /// <summary>
    /// The UTF-8 text of a base64 string. Empty or invalid input gives an empty string.
    /// </summary>
    public static string FromBase64(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }
        try
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
        catch (FormatException)
        {
            return string.Empty;
        }
    }

    #endregion

    #region Logs

    /// <summary>
    /// Turns the \uXXXX escapes of a JSON text into their characters, so Cyrillic server
    /// messages are readable in logs. An escaped backslash ("\\u0041") stays as it is, and so do
    /// the other escapes.
    /// </summary>
    public static string DecodeJson(string json)
    {
        if (string.IsNullOrEmpty(json) || json.IndexOf('\\') < 0)
        {
            return json;
        }
        var result = new StringBuilder(json.Length);
        int i = 0;
        while (i < json.Length)
        {
            char c = json[i];
            if (c == '\\' && i + 1 < json.Length)
            {
                int code;
                if (json[i + 1] == 'u' && i + 6 <= json.Length &&
                    int.TryParse(json.Substring(i + 2, 4), NumberStyles.AllowHexSpecifier, Invariant, out code))
                {
                    result.Append((char) code);
                    i += 6;
                    continue;
                }
                // Any other escape is copied with the character it escapes.
                result.Append(c).Append(json[i + 1]);
                i += 2;
                continue;
            }
            result.Append(c);
            i++;
        }
        return result.ToString();
    }

    /// <summary>
    /// "{key1=value1, key2=value2}"; a null dictionary gives "null".
    /// </summary>
    public static string Dic2Str<TKey, TValue>(IDictionary<TKey, TValue> dic)
    {
        if (dic == null)
        {
            return "null";
        }
        var parts = new List<string>();
        foreach (var pair in dic)
        {
            parts.Add(Item2Str(pair.Key) + "=" + Item2Str(pair.Value));
        }
        return "{" + string.Join(", ", parts) + "}";
    }

    /// <summary>
    /// "[item1, item2]"; a null list gives "null".
    /// </summary>
    public static string List2Str<T>(IEnumerable<T> list)
    {
        if (list == null)
        {
            return "null";
        }
        var parts = new List<string>();
        foreach (var item in list)
        {
            parts.Add(Item2Str(item));
        }
        return "[" + string.Join(", ", parts) + "]";
    }

    /// <summary>
    /// Same form as List2Str: "[1, 2, 3]"; a null array gives "null".
    /// </summary>
    public static string Array2Str<T>(IEnumerable<T> array)
    {
        return List2Str(array);
    }

    private static string Item2Str(object item)
    {
        if (item == null)
        {
            return "null";
        }
        var formattable = item as IFormattable;
        return formattable != null ? formattable.ToString(null, Invariant) : item.ToString();
    }

    #endregion
}
