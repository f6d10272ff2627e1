/*
 * Shows this object as a connect button while the game service player is disconnected; once
 * connected, it hides itself and shows activeWhenAuthorized instead. Awake subscribes to both
 * connection events before syncing visibility, then may start a connection. The minute of each
 * connection request is saved under key to space out automatic prompts.
 */
using System;
using UnityEngine;

public class GooglePlayButtons : MonoBehaviour
{
	public GameObject[] activeWhenAuthorized;
	public string key;

	public float
		connectRequestDelay = 30 * 60;

	public bool autoConnect = true;

	private void Awake()
	{
		UM_GameServiceManager.OnPlayerConnected += OnPlayerConnectionUpdate;
		UM_GameServiceManager.OnPlayerDisconnected += OnPlayerConnectionUpdate;

		Refresh();

		if (autoConnect && IsNeedToAskReconnection()) {
			GooglePlayAuthorize();
		}
	}

	private void OnDestroy()
	{
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnectionUpdate;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerConnectionUpdate;
	}

	private bool IsNeedToAskReconnection()
	{
		float lastConnectionTime = PlayerPrefs.GetInt(key, 0);

		// True when no request time was stored, or when the stored minute count plus
		// connectRequestDelay lies before the current minute count.
		return lastConnectionTime == 0 || (lastConnectionTime + connectRequestDelay) < GetTime();
	}

	private int GetTime()
	{
		var UnixStartTime = new DateTime(1970, 1, 1);
		var minutes = (int)(DateTime.Now - UnixStartTime).TotalMinutes;

		return minutes;
	}

	public void GooglePlayAuthorize()
	{
		UM_GameServiceManager.Instance.Connect(); 
		PlayerPrefs.SetInt(key, GetTime());
	}

	private void OnPlayerConnectionUpdate()
	{
		Refresh();
	}

	private void Refresh()
	{
		bool enabled = UM_GameServiceManager.Instance.IsConnected;

		foreach (var go in activeWhenAuthorized) {
			go.SetActive(enabled);
		}

		gameObject.SetActive(!enabled);
	}

}
