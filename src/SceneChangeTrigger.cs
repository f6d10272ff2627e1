/*
 * Enter loads whichever scene is named in sceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangeTrigger : MonoBehaviour
{
	public string sceneName;

	public void Enter()
	{
		SceneManager.LoadScene(sceneName);
	}
}
