/*
 * Formats timers and coin counts the same way whatever the device's culture.
 */
using System;
using System.Globalization;

public static class TextUtils
{
	/// <summary>
	/// "hh:mm:ss"; the hours go past 24.
	/// </summary>
	public static string BonusLevelLockTimer(TimeSpan time)
	{
		// For 26 h 5 min 3 s this gives "26:05:03", because TotalHours is truncated, not taken mod
		// 24.
		return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}

	public static string Coins(int coins)
	{
		return coins.ToString(CultureInfo.InvariantCulture);
	}
}
