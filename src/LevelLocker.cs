using System;
using System.Globalization;
using UnityEngine;

public static class LevelLocker
{
	const string UNLOCK_TIME_KEY = "_unlockTime";

	/// <summary>
	/// The saved unlock time (round-trip date text), or DateTime.MinValue when none is saved.
	/// </summary>
	public static DateTime GetUnlockTime(string levelName)
	{
		DateTime time;
		string saved = PlayerPrefs.GetString(levelName + UNLOCK_TIME_KEY, string.Empty);
		return DateTime.TryParse(saved, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time) ? time : DateTime.MinValue;
	}
}
