/*
 * Speed-up power-up that scales the player engine's movement values from a snapshot taken at
 * activation. GetScale gives each axis an easing curve: up from 1 to its factor over the first 0.4
 * s, a hold, then back to 1 over the last 0.4 s. Multiply applies the two factors. Availability,
 * level and charges use the same PlayerPrefs and menu-data pattern as the other skills, and the
 * top level unlocks an achievement when connected.
 */
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine;

public class SkillSpeedUp : Skill
{
	private const string IS_AVAILABLE_KEY = "IS_SPEEDUP_AVAILABLE";
	private const string LEVEL_KEY = "SPEEDUP_LEVEL";

	public float scaleX = 1.5f, scaleY = 1.5f, deactivateSoundDuration = 0.5f;
	public PlayerEngine engine;

	public static List<float> durations = new List<float>() {
		2, 4, 6, 8, 9, 10
	};

	public static List<int> prices = new List<int>() {
		0, 300, 1500, 5000, 15000, 25000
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

	private const float startSmoothTime = 0.4f;
	private const float endSmoothTime = 0.4f;

	public UnityEvent onInDeactivation;

	/// <summary>
	/// Keeps onInDeactivation to one call per activation; OnActivated resets it.
	/// </summary>
	private bool onInDeactivationActivated = false;

	private float startPower;
	private float startSpeed;
	private float startxSmoothGoing;
	private float startxSmoothStopping;
	private float startySmoothFlying;
	private float startySmoothFalling;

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
			Count = receiver.MenuData.SpeedUpCount;
		}
	}

	public override void BuyNextLevel()
	{
		base.BuyNextLevel();

		// Runs whether or not the purchase went through, so any call at the top level retries the
		// unlock.
		if (LevelUpPrice() < 0 && UM_GameServiceManager.Instance.IsConnected)
			UM_GameServiceManager.Instance.UnlockAchievement("MaxSpeedUp");
	}

	private float unscaledStartTime;

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnActivated()
	{
		base.OnActivated();

		unscaledStartTime = Time.unscaledTime;
		onInDeactivationActivated = false;

		// The baseline is captured once per activation. Every later Multiply scales from these
		// values, so the factors never compound across frames.
		startPower = engine.power;
		startSpeed = engine.speed;
		startxSmoothGoing = engine.xSmoothGoing;
		startxSmoothStopping = engine.xSmoothStopping;
		startySmoothFlying = engine.ySmoothFlying;
		startySmoothFalling = engine.ySmoothFalling;
	}

	float GetScale(float elapsed, float scale)
	{
		float scaleX;

		// Start ramp: with scale 1.5, elapsed 0.2 gives 1 + 0.5 * 0.5 = 1.25.
		if (elapsed < startSmoothTime)
			scaleX = 1 + (elapsed / startSmoothTime) * (scale - 1);
		else if (elapsed > GetDuration() - startSmoothTime) {
			// End ramp: with duration 4 and scale 1.5, elapsed 3.9 gives arcElapsed 0.3 and a
			// scale of 1.5 + 0.75 * (1 - 1.5) = 1.125.
			float startEnd = GetDuration() - startSmoothTime;
			float arcElapsed = elapsed - startEnd;
			float arcDuration = endSmoothTime;

			scaleX = scale + (arcElapsed / arcDuration) * (1 - scale);
		} else
			scaleX = scale;

		return scaleX;
	}

	protected override void OnInvoking(float percent)
	{
		base.OnInvoking(percent);

		float elapsed = Time.unscaledTime - unscaledStartTime;
		float scaleX = GetScale(elapsed, this.scaleX);
		float scaleY = GetScale(elapsed, this.scaleY);

		if (elapsed > GetDuration() - deactivateSoundDuration
			&& !onInDeactivationActivated) {
			onInDeactivationActivated = true;

			if (onInDeactivation != null)
				onInDeactivation.Invoke();
		}

		Multiply(scaleX, scaleY);

		// The base Update makes one last call once time is up, and this call restores the snapshot
		// values exactly.
		if (elapsed >= GetDuration())
			Multiply(1, 1);
	}

	/// <summary>
	/// x scales speed and both horizontal smoothing values; y scales power and both vertical ones.
	/// </summary>
	private void Multiply(float x, float y)
	{
		engine.power = startPower * y;
		engine.speed = startSpeed * x;
		engine.xSmoothGoing = startxSmoothGoing * x;
		engine.xSmoothStopping = startxSmoothStopping * x;
		engine.ySmoothFlying = startySmoothFlying * y;
		engine.ySmoothFalling = startySmoothFalling * y;
	}
}
