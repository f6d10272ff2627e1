using UnityEngine;

public static class ChapterUtils
{
	/// <summary>
	/// The chapter score saved under the leaderboard id; 0 when none is saved.
	/// </summary>
	public static float LoadChapterScore(GameObject gameObject, string leaderboardId)
	{
		if (!PlayerPrefs.HasKey(leaderboardId))
		{
			gameObject.LogError("No chapter score for " + leaderboardId);
			return 0;
		}

		return PlayerPrefs.GetFloat(leaderboardId);
	}
}
