/*
 * Plays and saves levels, then builds a quest dialog of three QuestActor components on the Map
 * scene and checks what they show, count and pay. The other tests check how stars are counted from
 * a single Progress and how saved progress is stored and listed by scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class QuestTests : EngineTest
{
	[Fact]
	public void SavedLevelsMoveTheQuestsAndACompletedOnePaysItsReward()
	{
		// These two saves leave quest 0 at 4 of 5 seeds. Quests 1 and 2 reach their targets, so
		// two completion animations are expected.
		PlayLevel("Forest", 2, 2, 0);
		PlayLevel("Cave", 4, 2, 1);
		SceneManager.LoadScene("Map");
		GameObject dialog = Make("Quests");
		QuestManager manager = dialog.AddComponent<QuestManager>();
		var actors = new QuestActor[3];
		int completed = 0;
		for (int i = 0; i < 3; i++)
		{
			actors[i] = dialog.AddComponent<QuestActor>();
			actors[i].text = Make("Text").AddComponent<Text>();
			actors[i].progress = Make("Bar").AddComponent<Image>();
			actors[i].questManager = manager;
			actors[i].questIndex = i;
			actors[i].onQuestCompletedAnimationDone.AddListener(() => completed++);
		}
		dialog.SetActive(true);
		Host.Step(200, 0.05f);

		Assert.Equal("Catch seeds 4/5", actors[0].text.text);
		Assert.Equal(0.8f, actors[0].progress.fillAmount, 2);
		Assert.Equal("Earn stars 3/3", actors[1].text.text);
		Assert.Equal("Finish levels without dying 1/1", actors[2].text.text);
		Assert.Equal(2, completed);

		Text button = Make("Button").AddComponent<Text>();
		Text received = Make("Received").AddComponent<Text>();
		actors[1].SetButtonGetRewardText(button);
		actors[1].SetReceivedRewardText(received);
		// Quest 0 is still at 4/5, so its reward call must change nothing. Only quest 1 pays its
		// 100 coins, moves to level 2 and starts again at 0 of 6.
		actors[0].GetReward();
		actors[1].GetReward();
		Host.Step(200, 0.05f);

		Assert.Equal("Get 100", button.text);
		Assert.Equal("You received 100 coins", received.text);
		Assert.Equal(100, Wallet.Coins);
		Assert.Equal(2, manager.GetActiveQuests()[1].CurrentLevel);
		Assert.Equal("Earn stars 0/6", actors[1].text.text);
		Assert.Equal(0f, actors[1].progress.fillAmount, 2);
		Assert.Equal(1, manager.GetActiveQuests()[0].CurrentLevel);
		Assert.Equal("Catch seeds 4/5", actors[0].text.text);
	}

	[Theory]
	[InlineData(false, 3, 0, 0)]
	[InlineData(true, 1, 1, 1)]
	[InlineData(true, 3, 1, 2)]
	[InlineData(true, 3, 0, 3)]
	public void StarsCountFinishingAllLightsAndNoDeath(bool done, int caught, int deaths, int stars)
	{
		// The cases run from not done (0 stars), to done with one death and 1 of 3 lights (1), to
		// all lights with a death (2), to all lights and no death (3).
		var progress = new Progress { done = done, countOfCatchedLights = caught, totalCountOfLights = 3, countOfDeath = deaths };

		Assert.Equal(stars, progress.CountOfStars());
	}

	[Fact]
	public void ProgressIsKeptUnderItsSceneAndListedOnce()
	{
		PlayLevel("Forest", 2, 1, 0);
		PlayLevel("Forest", 2, 2, 0);
		PlayLevel("Cave", 1, 1, 1);

		// Lake was never saved, so it loads as not done. Forest was saved twice but is listed
		// once, in first-save order. Quest 0 sums the third argument of all three runs.
		Assert.False(ProgressSaver.Load("Lake").Done());
		Assert.Equal(new[] { "Forest", "Cave" }, ProgressSaver.LoadAll().ConvertAll(p => p.sceneName));
		Assert.Equal(3, ProgressSaver.Load("Forest").CountOfStars());
		Assert.Equal(1 + 2 + 1, QuestManager.LoadQuests()[0].CurrentAmount);
	}
}
