using System;
using System.Globalization;

public static class DateTimeConverter
{
    /// <summary>
    /// How long ago a server time was, in Vietnamese ("5 phút trước"). A time that does not parse
    /// is shown as it came.
    /// </summary>
    public static string ToNow(string time)
    {
        DateTime t;
        if (!DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
            return time;
        TimeSpan ago = DateTime.Now - t;
        if (ago.TotalMinutes < 1) return "Vừa xong";
        if (ago.TotalHours < 1) return (int)ago.TotalMinutes + " phút trước";
        if (ago.TotalDays < 1) return (int)ago.TotalHours + " giờ trước";
        return (int)ago.TotalDays + " ngày trước";
    }
}
