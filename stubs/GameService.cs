// Stand-in for the mobile game service plug-in (sign-in, achievements, leaderboards) and its
// SA.Pattern.Singleton base. No service is reached: Connect succeeds on the next frame, and
// achievements and scores are kept in memory for this run.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Pattern;

namespace SA.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		/// <summary>Finds the one T, or creates it on an object kept over scene loads.</summary>
		public static T Instance
		{
			get
			{
				if (!instance) instance = FindObjectOfType<T>();
				if (!instance)
				{
					var go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
				return instance;
			}
		}
	}
}

public enum UM_TimeSpan { ALL_TIME }

public enum UM_CollectionType { GLOBAL }

public class UM_Error
{
	public UM_Error(int code, string description) { Code = code; Description = description; }
	public int Code { get; private set; }
	public string Description { get; private set; }
}

public class UM_Score
{
	public long LongScore;
	/// <summary>Players ahead of this one.</summary>
	public int Rank;
}

public class UM_Leaderboard
{
	readonly string id;
	readonly Dictionary<string, long> scores;

	public UM_Leaderboard(string id, Dictionary<string, long> scores) { this.id = id; this.scores = scores; }

	public bool IsValid { get { return !string.IsNullOrEmpty(id); } }
	public bool CurrentPlayerScoreLoaded { get { return IsValid && scores.ContainsKey(id); } }

	/// <summary>The player is alone on the stand-in's leaderboards, so nobody is ahead.</summary>
	public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collectionType)
	{
		return CurrentPlayerScoreLoaded ? new UM_Score { LongScore = scores[id], Rank = 0 } : null;
	}
}

public class UM_LeaderboardResult
{
	public UM_LeaderboardResult(UM_Leaderboard leaderboard, UM_Error error) { Leaderboard = leaderboard; Error = error; }
	public UM_Leaderboard Leaderboard { get; private set; }
	public UM_Error Error { get; private set; }
	public bool IsSucceeded { get { return Error == null; } }
}

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;
	public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

	static UM_GameServiceManager()
	{
		Host.resets += () => { OnPlayerConnected = null; OnPlayerDisconnected = null; ActionScoreSubmitted = null; };
	}

	readonly Dictionary<string, float> achievements = new Dictionary<string, float>();
	readonly Dictionary<string, long> scores = new Dictionary<string, long>();
	bool connecting;

	public bool IsConnected { get; private set; }

	public void Connect()
	{
		connecting = !IsConnected;
	}

	void Update()
	{
		if (!connecting) return;
		connecting = false;
		IsConnected = true;
		Debug.Log("Game service: player connected");
		if (OnPlayerConnected != null) OnPlayerConnected();
	}

	public void UnlockAchievement(string id) { achievements[id] = 100; }

	/// <summary>Progress is in percent, 100 being unlocked.</summary>
	public void IncrementAchievement(string id, float percent)
	{
		achievements[id] = Mathf.Min(100, GetAchievementProgress(id) + percent);
	}

	public float GetAchievementProgress(string id)
	{
		return achievements.TryGetValue(id, out float p) ? p : 0;
	}

	public void SubmitScore(string id, long score)
	{
		UM_Error error = null;
		if (!IsConnected) error = new UM_Error(1, "Player is not connected");
		else if (string.IsNullOrEmpty(id)) error = new UM_Error(2, "Unknown leaderboard");
		else scores[id] = score;
		if (ActionScoreSubmitted != null) ActionScoreSubmitted(new UM_LeaderboardResult(GetLeaderboard(id), error));
	}

	public UM_Leaderboard GetLeaderboard(string id) { return new UM_Leaderboard(id, scores); }

	public void ShowLeaderBoardUI(string id) { Debug.Log("Game service: would open leaderboard " + id); }
}
