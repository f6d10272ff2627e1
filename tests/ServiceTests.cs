/*
 * Tests the achievement triggers, the sign-in button and the leaderboard display against the
 * game-service and Play Games instances. Each test starts with an active collider tagged as the
 * player, and triggers are fired by sending OnTriggerEnter2D with it. Progress, scores and sign-in
 * times pass through PlayerPrefs, and the asserts read them back through the service's progress,
 * leaderboard and connection state.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : EngineTest
{
	readonly Collider2D player;

	public ServiceTests()
	{
		GameObject go = Make("Player", Evil.Tag.PLAYER);
		player = go.AddComponent<Collider2D>();
		go.SetActive(true);
	}

	/// <summary>
	/// Builds an active trigger for the "Explorer" achievement whose single animator sits on the
	/// trigger's own object, so tests can check its "animate" flag.
	/// </summary>
	AchieveTrigger MakeAchieveTrigger(AchieveTrigger.AchieveType type, float progress, bool login = false)
	{
		GameObject go = Make("Achievement");
		AchieveTrigger trigger = go.AddComponent<AchieveTrigger>();
		trigger.achieveKey = "Explorer";
		trigger.achieveType = type;
		trigger.progress = progress;
		trigger.login = login;
		trigger.animators = new[] { go.AddComponent<Animator>() };
		go.SetActive(true);
		return trigger;
	}

	[Theory]
	[InlineData(AchieveTrigger.AchieveType.Unlock, 30, 100)]
	[InlineData(AchieveTrigger.AchieveType.IncrementProgress, 30, 70)]
	[InlineData(AchieveTrigger.AchieveType.SetProgress, 100, 100)]
	[InlineData(AchieveTrigger.AchieveType.SetProgress, 30, 40)]
	public void AchieveTriggerAdvancesTheAchievementFrom40Percent(AchieveTrigger.AchieveType type, float progress, float expected)
	{
		// Login is on, and the step runs before 40 is added, so the trigger's action starts from
		// 40 percent.
		AchieveTrigger trigger = MakeAchieveTrigger(type, progress, true);
		Host.Step();
		UM_GameServiceManager.Instance.IncrementAchievement("Explorer", 40);

		trigger.gameObject.SendMessage("OnTriggerEnter2D", player);

		// Unlock jumps to 100 and an increment of 30 gives 70. SetProgress with 100 gives 100, but
		// with 30 it leaves the 40 in place instead of lowering it.
		Assert.Equal(expected, UM_GameServiceManager.Instance.GetAchievementProgress("Explorer"), 3);
		Assert.Equal(progress, PlayerPrefs.GetFloat("Explorer"));
		Assert.True(trigger.animators[0].GetBool("animate"));
	}

	[Fact]
	public void AchieveTriggerIgnoresVisitorsRepeatsAndADisconnectedService()
	{
		AchieveTrigger trigger = MakeAchieveTrigger(AchieveTrigger.AchieveType.IncrementProgress, 10);
		GameObject visitor = Make("Visitor");
		visitor.SetActive(true);
		// This first entry comes while the service is not connected, and it is expected to leave
		// no progress.
		trigger.gameObject.SendMessage("OnTriggerEnter2D", player);
		Assert.False(UM_GameServiceManager.Instance.IsConnected);

		ConnectGameService();
		trigger.gameObject.SendMessage("OnTriggerEnter2D", visitor.AddComponent<Collider2D>());
		trigger.gameObject.SendMessage("OnTriggerEnter2D", player);
		trigger.gameObject.SendMessage("OnTriggerEnter2D", player);

		// Only one of the three entries after connecting counts: the untagged visitor is ignored
		// and the repeat by the player adds nothing, so progress stays at 10.
		Assert.Equal(10, UM_GameServiceManager.Instance.GetAchievementProgress("Explorer"));
	}

	[Theory]
	[InlineData(AchiveTrigger.AchiveType.ReportProgress, true, 70.0, 0)]
	[InlineData(AchiveTrigger.AchiveType.IncrementAchievement, true, 0.0, 3)]
	[InlineData(AchiveTrigger.AchiveType.ReportProgress, false, 0.0, 0)]
	public void AchiveTriggerReportsToPlayGamesWhileSignedIn(AchiveTrigger.AchiveType type, bool tryLogin, double reported, int steps)
	{
		GameObject go = Make("Achive");
		AchiveTrigger trigger = go.AddComponent<AchiveTrigger>();
		trigger.achiveKey = "Seeker";
		trigger.achiveType = type;
		trigger.progress = 70;
		trigger.increment = 3;
		trigger.tryLogin = tryLogin;
		go.SetActive(true);

		// With tryLogin set, ReportProgress sends 70 and IncrementAchievement sends 3 steps.
		// Without it nothing is sent and no PlayerPrefs key is written.
		trigger.gameObject.SendMessage("OnTriggerEnter2D", player);

		Assert.Equal(reported, PlayGamesPlatform.Instance.progress.TryGetValue("Seeker", out double p) ? p : 0);
		Assert.Equal(steps, PlayGamesPlatform.Instance.steps.TryGetValue("Seeker", out int s) ? s : 0);
		Assert.Equal(tryLogin, PlayerPrefs.HasKey("Seeker"));
	}

	[Theory]
	[InlineData(0, 30 * 60, true)]
	[InlineData(10, 30 * 60, false)]
	[InlineData(10, 5, true)]
	public void SignInButtonShowsWhileDisconnectedAndAsksAfterTheDelay(int minutesSinceTry, float delay, bool asks)
	{
		// The last sign-in attempt is stored as whole minutes since 1970. A case with 0 minutes
		// stores nothing, so the button has no earlier attempt to wait on.
		int now = (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalMinutes;
		if (minutesSinceTry > 0)
			PlayerPrefs.SetInt("signIn", now - minutesSinceTry);
		GameObject authorized = Make("Leaderboards");
		GameObject go = Make("Sign in");
		GooglePlayButtons buttons = go.AddComponent<GooglePlayButtons>();
		buttons.key = "signIn";
		buttons.connectRequestDelay = delay;
		buttons.activeWhenAuthorized = new[] { authorized };
		go.SetActive(true);
		Assert.True(go.activeSelf);
		Host.Step();

		// An attempt 10 minutes back with a delay of 1800 is still waited out, while a delay of 5
		// has passed. When the button asks, the service connects, the button hides and the
		// authorized objects show.
		Assert.Equal(asks, UM_GameServiceManager.Instance.IsConnected);
		Assert.Equal(!asks, go.activeSelf);
		Assert.Equal(asks, authorized.activeSelf);
	}

	/// <summary>
	/// A null id skips the data object, and an empty id still creates one. The rank text starts at
	/// "7" so that a change is visible, and 70 short frames let the display finish before the
	/// asserts run.
	/// </summary>
	LeaderboardShower MakeLeaderboard(string id)
	{
		if (id != null)
		{
			SceneDataTransfer transfer = Make("Data").AddComponent<SceneDataTransfer>();
			transfer.data[SceneDataTransfer.LEADERBOARD_ID] = id;
			transfer.gameObject.SetActive(true);
		}
		SceneManager.LoadScene("Results");
		GameObject go = Make("Leaderboard");
		LeaderboardShower shower = go.AddComponent<LeaderboardShower>();
		go.AddComponent<Animator>();
		shower.rank = new[] { Make("Rank").AddComponent<TextNumberAnimator>() };
		shower.rank[0].GetComponent<Text>().text = "7";
		shower.rank[0].gameObject.SetActive(true);
		go.SetActive(true);
		Host.Step(70, 1 / 60f);
		return shower;
	}

	[Fact]
	public void LeaderboardSubmitsTheChapterScoreAndShowsTheRank()
	{
		PlayerPrefs.SetFloat("chapter1", 12.7f);
		ConnectGameService();
		LeaderboardShower shower = MakeLeaderboard("chapter1");

		UM_Score score = UM_GameServiceManager.Instance.GetLeaderboard("chapter1").GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
		// The stored 12.7 comes out as a score of 1200, and 3 comes out as 300 in the disconnected
		// test. The rank then shows 1 and the animator flags success.
		Assert.Equal(1200, score.LongScore);
		Assert.Equal("1", shower.rank[0].GetComponent<Text>().text);
		Assert.True(shower.GetComponent<Animator>().GetBool("achieved"));
		shower.ShowUI();
		Assert.Contains("would open leaderboard chapter1", log.ToString());
	}

	[Fact]
	public void LeaderboardWithAnEmptyIdFailsAndBlanksTheRank()
	{
		ConnectGameService();
		// An empty id is expected to log an error, set the "fail" flag and clear the rank text
		// rather than leave the "7".
		LeaderboardShower shower = MakeLeaderboard("");

		Assert.Contains("leaderboardId isn't valid", log.ToString());
		Assert.True(shower.GetComponent<Animator>().GetBool("fail"));
		Assert.Equal(string.Empty, shower.rank[0].GetComponent<Text>().text);
	}

	[Fact]
	public void DisconnectedLeaderboardHidesAndShowUIConnectsThenSubmits()
	{
		PlayerPrefs.SetFloat("chapter1", 3f);
		LeaderboardShower shower = MakeLeaderboard("chapter1");
		// With no connection the display deactivates itself. ShowUI then connects and submits the
		// stored score.
		Assert.False(shower.gameObject.activeSelf);

		shower.ShowUI();
		Host.Step();

		Assert.True(UM_GameServiceManager.Instance.GetLeaderboard("chapter1").CurrentPlayerScoreLoaded);
		Assert.Equal(300, UM_GameServiceManager.Instance.GetLeaderboard("chapter1").GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL).LongScore);
	}
}
