using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries data from one scene to the next.
/// </summary>
public class SceneDataTransfer : MonoBehaviour
{
	public const string LEADERBOARD_ID = "leaderboardId";

	public Dictionary<string, string> data = new Dictionary<string, string>();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
