/*
 * Holds the shared static time counter that time-change boosts adjust.
 */
using UnityEngine;

public class BoostHelper : MonoBehaviour
{
	private const float MIN_TIME_CHANGE = 0.2f;
	public static int time;

	private void FixedUpdate()
	{
		
	}
}
