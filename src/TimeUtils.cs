using UnityEngine;

/// <summary>
/// The game's time scale, applied to Time.timeScale each frame.
/// </summary>
public class TimeUtils : MonoBehaviour
{
	public float timeScale = 1;

	void Update()
	{
		Time.timeScale = timeScale;
	}
}
