/*
 * Tests the coin wallet, the timed skills and their buying and shop texts, and how skill counts
 * chosen in the menu reach a level. Skills and their levels are set through PlayerPrefs and the
 * static SetAvailable calls before their objects are activated, and the tests then step time to
 * watch a skill run and restore what it changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SkillTests : EngineTest
{
	[Fact]
	public void WalletKeepsCoinsInPrefsAndTellsOnlyRealChanges()
	{
		var heard = new List<int>();
		// The listener first hears 0 and then the balance after each real change. Adding 0 is not
		// reported.
		Wallet.onChanged = c => heard.Add(c);
		Wallet.AddCoins(50);
		Wallet.RemoveCoins(20);
		Wallet.AddCoins(0);
		Wallet.onChanged = null;
		ForgetLoadedCoins();

		Assert.Equal(new[] { 0, 50, 30 }, heard);
		// The loaded coins are dropped first, so this 30 must come back from the saved prefs.
		Assert.Equal(30, Wallet.Coins);
	}

	/// <summary>
	/// Creates an active skill with the given count and steps once so that its start-up runs before
	/// the test uses it.
	/// </summary>
	T MakeSkill<T>(int count) where T : Skill
	{
		GameObject go = Make(typeof(T).Name);
		T skill = go.AddComponent<T>();
		skill.Count = count;
		go.SetActive(true);
		Host.Step();
		return skill;
	}

	[Theory]
	[InlineData(1, 1f)]
	[InlineData(2, 2f)]
	public void ShieldRunsForItsLevelsDurationAndWritesTheAnimator(int level, float duration)
	{
		SkillShield.SetAvailable(true);
		PlayerPrefs.SetInt("SHIELD_LEVEL", level);
		GameObject player = Make("Player");
		Animator animator = player.AddComponent<Animator>();
		GameObject go = Make("Shield");
		SkillShield shield = go.AddComponent<SkillShield>();
		shield.playerAnimator = animator;
		shield.Count = 1;
		int deactivated = 0;
		shield.onDeactivateLast.AddListener(() => deactivated++);
		go.SetActive(true);
		Host.Step(0.1f);

		// The second Activate is expected to be ignored. The count goes from 1 to 0 once, and
		// onDeactivateLast fires once.
		shield.Activate();
		shield.Activate();
		// For level 1 this is 9 steps of 0.1, so 0.1 of the second remains, which is the
		// BeShieldTime the animator holds. One more step ends the shield.
		Host.Step(Mathf.RoundToInt(duration * 10) - 1, 0.1f);
		Assert.True(shield.IsActive);
		Assert.Equal(0.1f, animator.GetFloat("BeShieldTime"), 3);
		Host.Step(0.1f);

		Assert.False(shield.IsActive);
		Assert.Equal(0, shield.Count);
		Assert.Equal(1, deactivated);
	}

	[Fact]
	public void SlowmotionEasesTimeDownToItsScaleAndBack()
	{
		GameObject time = Make("Time");
		TimeUtils timeUtils = time.AddComponent<TimeUtils>();
		time.SetActive(true);
		SkillSlowmotion.SetAvailable(true);
		GameObject go = Make("Slowmotion");
		SkillSlowmotion skill = go.AddComponent<SkillSlowmotion>();
		skill.timeScale = 0.25f;
		skill.Count = 1;
		go.SetActive(true);
		Host.Step(0.1f);

		skill.Activate();
		var scales = new List<float>();
		for (int i = 0; i < 20; i++)
		{
			Host.Step(0.1f);
			scales.Add(timeUtils.timeScale);
		}
		Host.Step(0.1f);

		// The asserted scales fall from 1 toward 0.25 by 0.1875 per step of 0.1, which is the 0.75
		// gap split into four steps. They hold at 0.25 and are back at 1 by the twentieth step.
		Assert.Equal(0.625f, scales[1], 3);
		Assert.Equal(0.4375f, scales[2], 3);
		Assert.Equal(0.25f, scales[3], 3);
		Assert.Equal(0.25f, scales[15], 3);
		Assert.Equal(1f, scales[19], 3);
		Assert.False(skill.IsActive);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void SpeedUpScalesTheEngineAndRestoresItExactly()
	{
		GameObject player = Make("Player");
		PlayerEngine engine = player.AddComponent<PlayerEngine>();
		engine.power = 10;
		engine.speed = 3;
		engine.xSmoothGoing = 0.3f;
		engine.xSmoothStopping = 0.7f;
		engine.ySmoothFlying = 0.11f;
		engine.ySmoothFalling = 0.13f;
		SkillSpeedUp.SetAvailable(true);
		GameObject go = Make("SpeedUp");
		SkillSpeedUp skill = go.AddComponent<SkillSpeedUp>();
		skill.engine = engine;
		skill.scaleY = 2;
		skill.Count = 1;
		go.SetActive(true);
		Host.Step(0.1f);

		skill.Activate();
		Host.Step(10, 0.1f);
		// After a second, speed and xSmoothGoing have grown by half (3 to 4.5, 0.3 to 0.45), while
		// power and ySmoothFalling are doubled by scaleY 2 (10 to 20, 0.13 to 0.26).
		Assert.Equal(4.5f, engine.speed, 4);
		Assert.Equal(0.45f, engine.xSmoothGoing, 4);
		Assert.Equal(20f, engine.power, 4);
		Assert.Equal(0.26f, engine.ySmoothFalling, 4);
		Host.Step(11, 0.1f);

		Assert.False(skill.IsActive);
		// Every engine field must come back exactly to its set value, not just close to it.
		Assert.Equal(new[] { 10f, 3f, 0.3f, 0.7f, 0.11f, 0.13f },
			new[] { engine.power, engine.speed, engine.xSmoothGoing, engine.xSmoothStopping, engine.ySmoothFlying, engine.ySmoothFalling });
	}

	[Fact]
	public void BuyingLevelsPaysCoinsUpToTheLastLevel()
	{
		SkillShield shield = MakeSkill<SkillShield>(0);
		int bought = 0, max = 0;
		shield.onBuy.AddListener(() => bought++);
		shield.onMaxLevel.AddListener(() => max++);
		// 300 coins cannot pay the 400 price, so the level stays at 1. After 1000 more coins, buys
		// at 400 and 800 reach level 3 and leave 1300 - 1200 = 100. The fourth call only fires
		// onMaxLevel.
		Wallet.AddCoins(300);

		shield.BuyNextLevel();
		Assert.Equal(1, shield.Level);
		Wallet.AddCoins(1000);
		shield.BuyNextLevel();
		shield.BuyNextLevel();
		shield.BuyNextLevel();

		Assert.Equal(3, shield.Level);
		Assert.Equal(3, SkillShield.GetLevel());
		Assert.Equal(100, Wallet.Coins);
		Assert.Equal(2, bought);
		Assert.Equal(1, max);
	}

	[Fact]
	public void LastLevelUnlocksItsAchievementOnlyWhileConnected()
	{
		// Starting from level 5, one buy reaches the last level. While disconnected, the
		// MaxSpeedUp achievement stays at 0.
		PlayerPrefs.SetInt("SPEEDUP_LEVEL", 5);
		SkillSpeedUp speedUp = MakeSkill<SkillSpeedUp>(0);
		Wallet.AddCoins(25000);
		speedUp.BuyNextLevel();
		Assert.Equal(0, UM_GameServiceManager.Instance.GetAchievementProgress("MaxSpeedUp"));

		PlayerPrefs.SetInt("SLOWMOTION_LEVEL", 5);
		SkillSlowmotion slowmotion = MakeSkill<SkillSlowmotion>(0);
		Wallet.AddCoins(25000);
		ConnectGameService();
		slowmotion.BuyNextLevel();

		Assert.Equal(6, slowmotion.Level);
		Assert.Equal(100, UM_GameServiceManager.Instance.GetAchievementProgress("MaxSlowmotion"));
	}

	[Fact]
	public void ShopTextsComeFromTheLanguageFile()
	{
		SkillShield shield = MakeSkill<SkillShield>(0);
		Text text = Make("Text").AddComponent<Text>();
		var texts = new List<string>();
		System.Action<System.Action<Text>> read = set => { set(text); texts.Add(text.text); };
		// The texts are read through each setter in turn. At the start the level shows 1, the next
		// level adds one second and costs 400. At the last level both the info and the price read
		// "Max level".
		read(shield.SetLevelText);
		read(shield.SetLevelUpInfoText);
		read(shield.SetLevelUpPriceText);
		Wallet.AddCoins(1200);
		shield.BuyNextLevel();
		read(shield.SetLevelUpInfoText);
		read(shield.SetLevelUpPriceText);
		shield.BuyNextLevel();
		read(shield.SetLevelUpInfoText);
		read(shield.SetLevelUpPriceText);
		read(shield.SetReceivedText);

		Assert.Equal(new[] { "Level 1", "+1 s", "400", "+1 s", "800", "Max level", "Max level", "Level 3 reached" }, texts);
	}

	[Fact]
	public void MenuCountsAreCarriedIntoTheLevel()
	{
		MenuDataTransfer transfer = Make("MenuData").AddComponent<MenuDataTransfer>();
		transfer.SlowmotionCount = 2;
		transfer.SpeedUpCount = 3;
		transfer.gameObject.SetActive(true);
		Host.Step();
		// The menu object is kept across the scene load, and the Forest scene then gets its own
		// transfer object as it would on arrival.
		transfer.DontDestroyOnLoad();
		SceneManager.LoadScene("Forest");
		Make("SceneMenuData").AddComponent<MenuDataTransfer>().gameObject.SetActive(true);
		Host.Step();

		GameObject level = Make("Skills");
		SkillSlowmotion slowmotion = level.AddComponent<SkillSlowmotion>();
		SkillSpeedUp speedUp = level.AddComponent<SkillSpeedUp>();
		MenuDataReceiver receiver = level.AddComponent<MenuDataReceiver>();
		// The listeners are added before the level object is activated, because the counts are
		// handed over when the receiver's event fires.
		receiver.onDateReceived.AddListener(() => slowmotion.ReceiveMenuData(receiver));
		receiver.onDateReceived.AddListener(() => speedUp.ReceiveMenuData(receiver));
		level.SetActive(true);

		Assert.Equal(2, slowmotion.Count);
		Assert.Equal(3, speedUp.Count);
	}
}
