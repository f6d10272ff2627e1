// Replacement for the TouchKit gesture library: each frame the engine's touches reach the added
// recognizers; a pan recognizer reports the move of the touches' centre in pixels.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TouchKit : SA.Pattern.Singleton<TouchKit>
{
	readonly List<TKPanRecognizer> recognizers = new List<TKPanRecognizer>();

	public static void addGestureRecognizer(TKPanRecognizer recognizer) { Instance.recognizers.Add(recognizer); }
	public static void removeGestureRecognizer(TKPanRecognizer recognizer) { Instance.recognizers.Remove(recognizer); }

	void Update()
	{
		foreach (TKPanRecognizer r in recognizers.ToArray())
			r.Touches(Input.touches);
	}
}

public class TKPanRecognizer
{
	readonly float minimumDistance;
	public int minimumNumberOfTouches = 1;
	public Vector2 deltaTranslation;
	public event Action<TKPanRecognizer> gestureRecognizedEvent;

	int touchCount;
	bool recognized;
	Vector2 start, last;

	/// <summary>The touches must move minimumDistance pixels before the pan is recognized.</summary>
	public TKPanRecognizer(float minimumDistance) { this.minimumDistance = minimumDistance; }

	internal void Touches(Touch[] touches)
	{
		Vector2 centre = Vector2.zero;
		foreach (Touch t in touches) centre += t.position;
		if (touches.Length < minimumNumberOfTouches || touches.Length != touchCount)
		{
			// A new set of touches starts a new pan.
			touchCount = touches.Length;
			recognized = false;
			start = last = touchCount > 0 ? centre / touchCount : centre;
			return;
		}
		centre /= touchCount;
		recognized |= (centre - start).magnitude >= minimumDistance;
		deltaTranslation = centre - last;
		last = centre;
		if (recognized && deltaTranslation != Vector2.zero && gestureRecognizedEvent != null)
			gestureRecognizedEvent(this);
	}
}
