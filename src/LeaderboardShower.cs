/*
 * Submits the saved chapter score to a leaderboard whose id comes from the previous scene's
 * transfer data, then shows the player's rank. OnEnable reads the id, subscribes to score results
 * and submits, or hides the object when not connected. The result handler animates the rank texts
 * on success. On failure it falls back to the manager's cached leaderboard, or sets "fail" and
 * clears the texts. ShowUI opens the native leaderboard, or connects first and submits once the
 * player is connected.
 */
using UnityEngine;

using SA.Pattern;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LeaderboardShower : SceneDataGetterPrevSceneName
{
	public TextNumberAnimator[] rank;
	private string leaderboardId;
	public UM_TimeSpan timeSpan = UM_TimeSpan.ALL_TIME;
	public UM_CollectionType collectionType = UM_CollectionType.GLOBAL;
	public bool submit = true;

	protected override void OnEnable()
	{
		base.OnEnable();

		UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;

		// If the key is absent, leaderboardId keeps the value from an earlier enable, or null the
		// first time.
		if (dataTransfer && dataTransfer.data.ContainsKey(SceneDataTransfer.LEADERBOARD_ID))
		{
			leaderboardId = dataTransfer.data[SceneDataTransfer.LEADERBOARD_ID];
		}

		if (leaderboardId == null || leaderboardId.Length == 0)
		{
			gameObject.LogError("leaderboardId isn't valid");
		}

		Refresh();
	}

	public void Refresh()
	{
		if (Singleton<UM_GameServiceManager>.Instance.IsConnected)
		{
			PostData();
		}
		else
		{
			// Deactivating runs OnDisable, which removes the score-submitted handler again.
			gameObject.SetActive(false);
		}
	}

	private void OnDisable()
	{
		UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
	}

	private void PostData()
	{
		if (submit)
		{
			// The cast drops any fraction before scaling: a saved 12.7 becomes 12 and is submitted
			// as 1200.
			long score = (long)ChapterUtils.LoadChapterScore(gameObject, leaderboardId);
			gameObject.Log("Post score: " + score);

			Singleton<UM_GameServiceManager>.Instance.SubmitScore(leaderboardId, score * 100);
		}
	}

	private void HandleActionScoreSubmitted(UM_LeaderboardResult res)
	{
		gameObject.Log("HandleActionScoreSubmitted");

		Animator animator = GetComponent<Animator>();

		if (res.IsSucceeded)
		{
			UM_Score s = res.Leaderboard.GetCurrentPlayerScore(timeSpan, collectionType);
			gameObject.Log("" + s.Rank);

			foreach (TextNumberAnimator r in rank)
			{
				// The rank is shown plus one, so a reported rank of 0 is displayed as 1.
				r.Animate(s.Rank + 1);
			}

			if (animator)
			{
				animator.SetTrigger("achieved");
			}
		}
		else
		{
			gameObject.LogError("Submit error code:" + res.Error.Code);
			gameObject.LogError("Submit error description:" + res.Error.Description);

			// A failed submit can still show a rank when the manager already holds a valid, loaded
			// player score for this id.
			UM_Leaderboard leaderboard = Singleton<UM_GameServiceManager>.Instance.GetLeaderboard(leaderboardId);

			if (leaderboard.CurrentPlayerScoreLoaded && leaderboard.IsValid)
			{
				UM_Score s = leaderboard.GetCurrentPlayerScore(timeSpan, collectionType);
				gameObject.Log("" + s.Rank);

				foreach (TextNumberAnimator r in rank)
				{
					r.Animate(s.Rank + 1);
				}

				if (animator)
				{
					animator.SetTrigger("achieved");
				}
			}
			else
			{
				if (animator)
				{
					animator.SetTrigger("fail");
				}

				foreach (TextNumberAnimator r in rank)
				{
					r.GetComponent<Text>().text = string.Empty;
				}
			}
		}
	}

	public void ShowUI()
	{
		if (Singleton<UM_GameServiceManager>.Instance.IsConnected)
		{
			Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(leaderboardId);
		}
		else
		{
			Singleton<UM_GameServiceManager>.Instance.Connect();
			// Subscribed once, only while connecting; the handler removes itself so a later connect
			// doesn't post twice, and so does OnDestroy.
			UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
			UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
		}
	}

	void OnDestroy()
	{
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
	}

	/// <summary>
	/// After connecting, this only submits the score; the leaderboard UI opens only on a later
	/// ShowUI call.
	/// </summary>
	void OnPlayerConnected()
	{
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		PostData();
	}
}
