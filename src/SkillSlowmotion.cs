/*
 * Slow-motion power-up that drives TimeUtils.timeScale along a curve while active. The scale eases
 * down from 1 to timeScale over the first 0.4 s, holds, then eases back to 1 over the last 0.4 s.
 * Level, availability and charge count follow the same PlayerPrefs and menu-data pattern as the
 * other skills. Reaching the top level unlocks an achievement when the game service is connected.
 */
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine;


public class SkillSlowmotion : Skill
{
	private const string IS_AVAILABLE_KEY = "IS_SLOWMOTION_AVAILABLE";
	private const string LEVEL_KEY = "SLOWMOTION_LEVEL";

	public float timeScale = 0.5f, deactivateSoundDuration = 0.5f;

	public static List<float> durations = new List<float>() {
		2, 4, 6, 8, 9, 10
	};

	public static List<int> prices = new List<int>() {
		0, 300, 1500, 5000, 15000, 25000
	};

	private const float startSmoothTime = 0.4f;
	private const float endSmoothTime = 0.4f;

	public UnityEvent onInDeactivation;

	/// <summary>
	/// Makes onInDeactivation fire once per activation; OnActivated clears it.
	/// </summary>
	private bool onInDeactivationActivated = false;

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
		if (prices.Count <= Level)
			return -1;

		return prices[Level];
	}

	protected override float NextLevelDurationUpgrade()
	{
		if (Level >= durations.Count)
			return -1;

		return durations[Level] - durations[Level - 1];
	}

	public override void ReceiveMenuData(MenuDataReceiver receiver)
	{
		if (receiver.MenuData != null) {
			Count = receiver.MenuData.SlowmotionCount;
		}
	}

	private TimeUtils timeUtils;
	private float unscaledStartTime;

	public override void BuyNextLevel()
	{
		base.BuyNextLevel();

		// Runs after every call, so the unlock is attempted whenever the level is at its top,
		// including when it already was.
		if (LevelUpPrice() < 0 && UM_GameServiceManager.Instance.IsConnected)
			UM_GameServiceManager.Instance.UnlockAchievement("MaxSlowmotion");
	}

	protected override void Start()
	{
		base.Start();

		// Looked up once here; OnInvoking writes to it on every active frame.
		timeUtils = FindObjectOfType<TimeUtils>();

		if (timeUtils == null)
			gameObject.LogError("timeUtils is null");
	}

	protected override void OnActivated()
	{	
		base.OnActivated();

		unscaledStartTime = Time.unscaledTime;
		onInDeactivationActivated = false;
	}

	protected override void OnInvoking(float percent)
	{
		base.OnInvoking(percent);

		float elapsed = Time.unscaledTime - unscaledStartTime;

		float timeScale;

		// With timeScale 0.25, 0.2 s into the run gives 1 - 0.5 * 0.75 = 0.625.
		if (elapsed < startSmoothTime)
			timeScale = 1 - (elapsed / startSmoothTime) * (1 - this.timeScale);
		else if (elapsed > GetDuration() - startSmoothTime) {
			// End ramp: with duration 4 and timeScale 0.5, elapsed 3.8 gives startEnd 3.6,
			// arcElapsed 0.2 and a scale of 0.5 + 0.5 * 0.5 = 0.75. Both smoothing constants are
			// 0.4, so the ramp reaches 1 exactly at the duration.
			float startEnd = GetDuration() - startSmoothTime;
			float arcElapsed = elapsed - startEnd;
			float arcDuration = endSmoothTime;

			timeScale = this.timeScale + (arcElapsed / arcDuration) * (1 - this.timeScale);
		} else
			timeScale = this.timeScale;

		if (elapsed > GetDuration() - deactivateSoundDuration
			&& !onInDeactivationActivated) {
			onInDeactivationActivated = true;

			if (onInDeactivation != null)
				onInDeactivation.Invoke();
		}

		timeUtils.timeScale = timeScale;

		// The base Update makes one more call when time is up, so normal speed is restored even if
		// the curve value from the last frame was below 1.
		if (elapsed >= GetDuration())
			timeUtils.timeScale = 1;
	}
}
