/*
 * Reports an achievement to the game service manager singleton when this trigger fires. Awake logs
 * setup errors for a SceneChangeTrigger on the same object or an empty key, and starts a
 * connection when login is set. OnDetect passes a detection on to the base class only when
 * connected and, with achieveOnce, only the first time. ExecuteAnimation unlocks the achievement
 * or adds progress to it, then stores the configured progress in PlayerPrefs.
 */
using System;
using UnityEngine;

using SA.Pattern;

public class AchieveTrigger : AnimationTrigger
{
	public enum AchieveType { Unlock, IncrementProgress, SetProgress }
	[Space]
	public bool login;
	public string achieveKey;
	public AchieveType achieveType;

	/// <summary>
	/// Set on the first detection that gets past the connection check and never cleared here, so
	/// with achieveOnce later detections are ignored.
	/// </summary>
	bool wasAchived;
	[Range(0, 100)]
	public float progress = 100;
	public bool achieveOnce = true;

	protected override void Awake()
	{
		base.Awake();

		bool hasSceneChangeTrigger = (GetComponent<SceneChangeTrigger>() != null);

		if (hasSceneChangeTrigger)
		{
			gameObject.LogError("Invisible Achievement. Don't put achievement with SceneChangeTrigger");
		}

		if (achieveKey == null || achieveKey.Length == 0)
		{
			gameObject.LogError("AchiveKey is empty");
		}

		if (login)
		{
			Singleton<UM_GameServiceManager>.Instance.Connect();
		}
	}

	protected override void OnDetect(GameObject gObject)
	{
		if (!Singleton<UM_GameServiceManager>.Instance.IsConnected)
		{
			return;
		}

		if (achieveOnce && wasAchived)
		{
			return;
		}

		wasAchived = true;

		base.OnDetect(gObject);
	}

	protected override void ExecuteAnimation()
	{
		base.ExecuteAnimation();

		// Without a connection nothing is reported and nothing is written to PlayerPrefs.
		if (Singleton<UM_GameServiceManager>.Instance.IsConnected)
		{
			if (achieveType == AchieveType.Unlock)
			{
				Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(achieveKey);
			}
			if (achieveType == AchieveType.IncrementProgress)
			{
				Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(achieveKey, progress);
			}
			if (achieveType == AchieveType.SetProgress)
			{
				// Only the positive difference from the current progress is sent; if progress is
				// already at or above the target, nothing is sent. Example: a target of 100 with
				// 40 current sends 60.
				float realIncrement = progress - Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress(achieveKey);
				if (realIncrement > 0)
				{
					gameObject.Log("Increment on " + realIncrement);
					Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(achieveKey, realIncrement);
				}
			}
			// Written for every achieve type under achieveKey, even when SetProgress sent nothing
			// because the target was already reached.
			PlayerPrefs.SetFloat(achieveKey, progress);
		}
	}
}
