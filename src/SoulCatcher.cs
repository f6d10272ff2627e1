using System;
using UnityEngine;

/// <summary>
/// On the player: catches the Soul-tagged objects it touches.
/// </summary>
public class SoulCatcher : MonoBehaviour
{
	public event Action onLightCatched;
	public event Action onSoulCatched;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!Evil.Tag.SOUL.Equals(other.gameObject.tag))
		{
			return;
		}

		ProgressSaver.current.GetProgress().countOfCatchedLights++;
		other.gameObject.SetActive(false);

		if (onSoulCatched != null)
			onSoulCatched();

		if (onLightCatched != null)
			onLightCatched();
	}
}
