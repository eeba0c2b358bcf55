using System;

public static class DateUtil
{
	/// <summary>
	/// Server times are milliseconds since 1970-01-01 UTC; the result is in local time, like DateTime.Now.
	/// </summary>
	public static DateTime ConvertServerTimeToDateTime(long ms)
	{
		return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime;
	}
}
