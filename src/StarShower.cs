using UnityEngine;

/// <summary>
/// Shows as many of its stars as the level has earned.
/// </summary>
public class StarShower : MonoBehaviour
{
	public string levelName;
	public GameObject[] stars;

	public void Refresh()
	{
		int count = ProgressSaver.Load(levelName).CountOfStars();
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(i < count);
		}
	}
}
