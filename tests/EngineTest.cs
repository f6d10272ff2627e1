using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine, with the game's static state back at its start; the log is kept.
/// </summary>
public abstract class EngineTest
{
	protected readonly StringWriter log = new StringWriter();

	protected EngineTest()
	{
		Host.Reset();
		ForgetLoadedCoins();
		BoostHelper.time = 0;
		Console.SetOut(log);
	}

	/// <summary>Wallet loads its coins from prefs again on the next read.</summary>
	protected static void ForgetLoadedCoins()
	{
		typeof(Wallet).GetField("coins", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
	}

	/// <summary>An inactive object, so its fields can be filled before Awake as a scene does.</summary>
	protected static GameObject Make(string name, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.SetActive(false);
		return go;
	}

	/// <summary>Plays a level of that many souls and saves it as finished.</summary>
	protected static void PlayLevel(string scene, int souls, int caught, int deaths)
	{
		SceneManager.LoadScene(scene);
		for (int i = 0; i < souls; i++)
			Make("Soul", Evil.Tag.SOUL).SetActive(true);
		ProgressSaver saver = Make("Saver").AddComponent<ProgressSaver>();
		saver.gameObject.SetActive(true);
		Host.Step();
		saver.GetProgress().countOfCatchedLights = caught;
		saver.GetProgress().countOfDeath = deaths;
		saver.Save();
	}

	protected static void ConnectGameService()
	{
		UM_GameServiceManager.Instance.Connect();
		Host.Step();
	}
}
