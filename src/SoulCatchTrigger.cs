/*
 * Counts souls caught through the scene's SoulCatcher event and invokes onTrigger when the count
 * reaches the saved souls count.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SoulCatchTrigger : MonoBehaviour
{
	public Button.ButtonClickedEvent onTrigger;
	public bool all = true;
	int countOfCatchedSouls = 0;

	void Start() {
		var soulCatcher = GameObject.FindObjectOfType<SoulCatcher>();
		soulCatcher.onSoulCatched += OnCharacterCatchedSoul;
	}

	public void Enter ()
	{
		if (onTrigger != null) {
			onTrigger.Invoke ();
		}
	}

	void OnCharacterCatchedSoul() 
	{
		countOfCatchedSouls++;
		// With 3 saved souls, Enter runs on catch 3 and every later catch.
		if (ProgressSaver.current.souls.Count <= countOfCatchedSouls) 
		{
			Enter();
		}
	}
}
