using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps this run's progress of the level and saves it when the level is finished.
/// </summary>
public class ProgressSaver : MonoBehaviour
{
	const string KEY = "progress_";
	const string SCENES_KEY = "progress_scenes";

	public static ProgressSaver current;

	public List<GameObject> souls = new List<GameObject>();

	Progress progress = new Progress();

	void Awake()
	{
		current = this;
	}

	void Start()
	{
		souls = new List<GameObject>(GameObject.FindGameObjectsWithTag(Evil.Tag.SOUL));
	}

	public Progress GetProgress()
	{
		progress.sceneName = SceneManager.GetActiveScene().name;
		progress.totalCountOfLights = souls.Count;
		return progress;
	}

	/// <summary>
	/// Saves the finished level under its scene name and hands it to each quest.
	/// </summary>
	public void Save()
	{
		Progress p = GetProgress();
		p.done = true;
		PlayerPrefs.SetString(KEY + p.sceneName, JsonUtility.ToJson(p));

		List<string> scenes = SavedScenes();
		if (!scenes.Contains(p.sceneName))
		{
			scenes.Add(p.sceneName);
			PlayerPrefs.SetString(SCENES_KEY, string.Join("\n", scenes));
		}

		foreach (Quest quest in QuestManager.LoadQuests())
		{
			quest.OnLevelDone(p);
		}
	}

	static List<string> SavedScenes()
	{
		string scenes = PlayerPrefs.GetString(SCENES_KEY, string.Empty);
		return new List<string>(scenes.Length == 0 ? new string[0] : scenes.Split('\n'));
	}

	public static Progress Load(string sceneName)
	{
		string json = PlayerPrefs.GetString(KEY + sceneName, string.Empty);
		return json.Length == 0 ? new Progress() : JsonUtility.FromJson<Progress>(json);
	}

	public static List<Progress> LoadAll()
	{
		return SavedScenes().ConvertAll(Load);
	}
}
