/// <summary>
/// One run of a level; a saved Progress is a finished level.
/// </summary>
[System.Serializable]
public class Progress
{
	public string sceneName;
	public int countOfCatchedLights;
	public int totalCountOfLights;
	public int countOfDeath;
	public bool done;

	public bool Done()
	{
		return done;
	}

	/// <summary>
	/// One star for finishing, one for every light caught, one for no death.
	/// </summary>
	public int CountOfStars()
	{
		if (!Done())
		{
			return 0;
		}

		return 1 + (countOfCatchedLights >= totalCountOfLights ? 1 : 0) + (countOfDeath == 0 ? 1 : 0);
	}
}
