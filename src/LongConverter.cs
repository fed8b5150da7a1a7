/*
 * Formats long amounts with Vietnamese digit grouping, shortening large values with a K or M
 * suffix.
 */
using System.Globalization;

public static class LongConverter
{
    public static string ToK(long value)

    {
        // Integer division drops the remainder: 123,456,789,012 becomes 123456, printed as
        // 123.456M.
        if (value > 99999999999)
        {
            return (value / 1000000).ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + "M";

        }
        else if (value > 99999999)
        {
            // For example 150,000,000 divides to 150000 and prints as 150.000K.
            return (value / 1000).ToString("N0", new System.Globalization.CultureInfo("vi-VN")) + "K";

        }

        return value.ToString("N0", new System.Globalization.CultureInfo("vi-VN"));

    }
}
