/*
 * Shield power-up that keeps its availability flag and level in PlayerPrefs, uses a three-entry
 * duration table and sets prices by the current level. Through the base Update it feeds the
 * remaining seconds to the BeShieldTime animator parameter.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillShield : Skill
{
	private const string IS_AVAILABLE_KEY = "IS_SHIELD_AVAILABLE";
	private const string LEVEL_KEY = "SHIELD_LEVEL";

	/// <summary>
	/// Static and shared by every shield instance; index Level - 1 holds the current duration.
	/// </summary>
	public static List<float> durations = new List<float>() {
		1, 2, 3
	};

	public static List<int> prices = new List<int>() {
		0, 400, 800
	};

	public static bool IsAvailable()
	{
		return PlayerPrefs.GetInt(IS_AVAILABLE_KEY, 0) == 1;
	}

	public static void SetAvailable(bool value)
	{
		PlayerPrefs.SetInt(IS_AVAILABLE_KEY, value ? 1 : 0);
	}

	protected override bool IsAvailable_private() { return IsAvailable(); }

	protected override List<float> GetDurations_private() { return durations; }

	protected override string GetAnimatorVariable()
	{
		return "BeShieldTime";
	}

	public static int GetLevel()
	{
		return PlayerPrefs.GetInt(LEVEL_KEY, 1);
	}

	protected override int GetLevel_private() { return GetLevel(); }

	protected override void SaveLevel()
	{
		PlayerPrefs.SetInt(LEVEL_KEY, Level);
	}

	protected override int LevelUpPrice()
	{
		// prices[Level] is the cost of reaching the next level: level 1 pays 400 for level 2. At
		// level 3 the table has no entry, so -1 marks the maximum.
		if (prices.Count <= Level)
			return -1;

		return prices[Level];
	}

	protected override float NextLevelDurationUpgrade()
	{
		// Gain from the next level: at level 1, 2 - 1 = 1 second. At level 3 there is no entry
		// at Level, so -1 is returned.
		if (Level >= durations.Count)
			return -1;

		return durations[Level] - durations[Level - 1];
	}

	public override void ReceiveMenuData(MenuDataReceiver receiver)
	{
		if (receiver.MenuData != null) {
		}
	}
}
