/*
 * Converts between DateTime and whole unix seconds. Input is converted to UTC first and fractions
 * are dropped, so 1.9 seconds after the epoch gives 1.
 */
using System;

//DateTime と unix時刻（秒）の変換
public static class UnixTimeLib
{
	private static readonly DateTime UNIX_EPOCH = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static long DateTimeToUnixTime (DateTime dt) {
		return (long)(dt.ToUniversalTime () - UNIX_EPOCH).TotalSeconds;
	}

	public static DateTime UnixTimeToDateTime (long unixTime) {
		// The result is a UTC DateTime.
		return UNIX_EPOCH.AddSeconds (unixTime);
	}
}
