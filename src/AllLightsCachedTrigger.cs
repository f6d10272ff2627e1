/*
 * Plays the animation when the saved progress shows every light caught, checked on each
 * SoulCatcher light-caught event; Start subscribes and OnDestroy unsubscribes.
 */
using System;
using UnityEngine;

public class AllLightsCachedTrigger : AnimateObjects
{
	SoulCatcher soulCatcher;

	protected void Start()
	{
		soulCatcher = FindObjectOfType<SoulCatcher>();
		soulCatcher.onLightCatched += OnLightCatched;
	}

	void OnLightCatched()
	{
		Progress p = ProgressSaver.current.GetProgress();
		bool allCatched = p.countOfCatchedLights >= p.totalCountOfLights;

		if (allCatched)
		{
			Animate();
		}
	}

	private void OnDestroy()
	{
		soulCatcher.onLightCatched -= OnLightCatched;
	}
}
