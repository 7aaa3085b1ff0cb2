namespace PriroLin.Common;

public static class Dates
{
    public static string FileTimestamp => DateTimeOffset.Now.ToString("yyyyMMdd-HHmmss");

    public static string ToLocalFullString(this DateTimeOffset offsetTime)
    {
        return $"{offsetTime.LocalDateTime.ToLocalTime():ddd, MMM d, yyyy \"at\" h:mm tt} {offsetTime.TimeZoneAbbreviation()}";
    }

    public static string ToLocalShortDateTimeString(this DateTimeOffset offsetTime)
    {
        return $"{offsetTime.LocalDateTime.ToLocalTime():MM/dd/yy h:mm:ss tt} {offsetTime.TimeZoneAbbreviation()}";
    }

    public static string ToLocalDateString(this DateTimeOffset offsetTime)
    {
        return offsetTime.LocalDateTime.ToLocalTime().ToString("ddd, MMM d, yyyy");
    }

    public static string ToLocalShortDateString(this DateTimeOffset offsetTime)
    {
        return offsetTime.LocalDateTime.ToLocalTime().ToString("MM/dd/yy");
    }

    public static string TimeZoneAbbreviation(this DateTimeOffset offsetTime)
    {
        var name = offsetTime.LocalDateTime.ToLocalTime().IsDaylightSavingTime()
            ? TimeZoneInfo.Local.DaylightName
            : TimeZoneInfo.Local.StandardName;

        var nameParts = name.Split(' ');
        if (nameParts.Length == 1)
        {
            return name;
        }

        return nameParts
            .Aggregate(string.Empty, (current, s) => current + s[..1]);
    }

    public static DateTimeOffset TruncateBelowSeconds(this DateTimeOffset dateTimeOffset)
    {
        return dateTimeOffset.AddTicks((long)((-dateTimeOffset.Millisecond + (int)dateTimeOffset.TimeOfDay.TotalMilliseconds - dateTimeOffset.TimeOfDay.TotalMilliseconds)*10000));
    }
}
