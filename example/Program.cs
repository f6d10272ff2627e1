// The start: does the engine's part for one small level and the menu after it, and prints what the
// game's components did.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// The object starts inactive, so components added to it get no Awake or OnEnable until
	/// SetActive(true), and their fields can be filled first.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.SetActive(false);
		return go;
	}

	static void Main()
	{
		// Clears the objects, prefs and services left over, so the run starts with an empty engine
		// and no saved progress.
		Host.Reset();
		SceneManager.LoadScene("Forest");

		// The level: a player that catches souls, two souls, a time-change pickup and the saver.
		GameObject player = Make("Player", Evil.Tag.PLAYER);
		player.AddComponent<SoulCatcher>();
		GameObject[] souls = { Make("Soul 1", Evil.Tag.SOUL), Make("Soul 2", Evil.Tag.SOUL) };
		GameObject pickup = Make("Faster");
		BoostTimeChange boost = pickup.AddComponent<BoostTimeChange>();
		boost.moreTimeSpeed = true;
		boost.disableCollider = true;
		boost.animators = new[] { pickup.AddComponent<Animator>() };
		GameObject level = Make("Level");
		ProgressSaver saver = level.AddComponent<ProgressSaver>();
		AllLightsCachedTrigger allLights = level.AddComponent<AllLightsCachedTrigger>();
		allLights.animators = new[] { level.AddComponent<Animator>() };
		foreach (GameObject go in new[] { player, souls[0], souls[1], pickup, level })
			go.SetActive(true);
		// The first frame runs Start, where ProgressSaver collects the two active souls, so the
		// level counts 2 lights. That list still holds the souls after they are caught and hidden.
		Host.Step();

		foreach (GameObject soul in souls)
		{
			// SoulCatcher counts a light only for a Soul-tagged object and deactivates it, so this
			// prints 1/2 and then 2/2, with the soul no longer shown.
			player.SendMessage("OnTriggerEnter2D", soul.AddComponent<Collider2D>());
			Host.Step();
			Progress run = saver.GetProgress();
			Console.WriteLine("Caught " + soul.name + ": lights " + run.countOfCatchedLights + "/" + run.totalCountOfLights + ", soul shown " + soul.activeSelf);
		}
		Console.WriteLine("All lights animation played: " + allLights.animators[0].GetBool(allLights.trigger));
		pickup.SendMessage("OnCollisionEnter2D", new Collision2D(player));
		Console.WriteLine("Pickup touched: time change " + BoostHelper.time + ", collider on " + pickup.GetComponent<Collider2D>().enabled);

		saver.Save();
		// Save marks the run done and stores it as JSON under the scene's name. Read back, it
		// earns 3 stars: 1 for done, 1 for 2 of 2 lights, and 1 for no death.
		Progress saved = ProgressSaver.Load("Forest");
		Console.WriteLine("Saved " + saved.sceneName + ": done " + saved.Done() + ", stars " + saved.CountOfStars());

		// The menu: the level's button with its stars, and the quest dialog.
		SceneManager.LoadScene("Map");
		GameObject button = Make("Forest");
		Level forest = button.AddComponent<Level>();
		forest.levelName = button.AddComponent<Text>();
		GameObject[] stars = { Make("Star 1"), Make("Star 2"), Make("Star 3") };
		StarShower shower = button.AddComponent<StarShower>();
		shower.stars = stars;
		forest.stars = new[] { shower };
		forest.onAvailable.AddListener(() => Console.WriteLine("Level " + forest.levelName.text + " is available"));
		button.SetActive(true);
		Console.WriteLine("Stars shown: " + Array.FindAll(stars, s => s.activeSelf).Length);

		GameObject dialog = Make("Quests");
		QuestManager manager = dialog.AddComponent<QuestManager>();
		var actors = new QuestActor[3];
		for (int i = 0; i < actors.Length; i++)
		{
			GameObject row = Make("Quest " + i);
			row.transform.SetParent(dialog.transform);
			row.SetActive(true);
			actors[i] = row.AddComponent<QuestActor>();
			actors[i].text = row.AddComponent<Text>();
			actors[i].progress = row.AddComponent<Image>();
			actors[i].progress.fillAmount = 0;
			actors[i].questManager = manager;
			actors[i].questIndex = i;
			// Each pass needs its own copy, because otherwise every lambda would capture i, which
			// is 3 after the loop.
			int index = i;
			actors[i].onQuestCompletedAnimationDone.AddListener(() => Console.WriteLine("Quest " + index + " completed"));
		}
		// Activating the dialog wakes QuestManager before the rows under it, so the quests are
		// loaded before any actor wakes. The rows were active but hidden by their inactive parent
		// until now.
		dialog.SetActive(true);
		// This runs 120 frames of 1/30 s, which is 4 seconds of game time. QuestManager was
		// created before the rows, so its Start fills them before their own Start runs.
		Host.Step(120, 1 / 30f);
		foreach (QuestActor actor in actors)
			Console.WriteLine(actor.text.text + ", bar " + actor.progress.fillAmount.ToString("0.00"));

		// The coin count is read before the reward so that the change can be printed.
		int coins = Wallet.Coins;
		Text rewardText = actors[2].gameObject.AddComponent<Text>();
		actors[2].SetButtonGetRewardText(rewardText);
		Console.WriteLine(rewardText.text);
		actors[2].GetReward();
		Host.Step(120, 1 / 30f);
		Console.WriteLine("Reward taken: coins " + coins + " -> " + Wallet.Coins + ", quest level " + manager.GetActiveQuests()[2].CurrentLevel + ", " + actors[2].text.text);
	}
}
