/*
 * Each time it is enabled, it looks up an active SceneDataTransfer, or null when there is none.
 */
using UnityEngine;

public class SceneDataGetterPrevSceneName : MonoBehaviour
{
	protected SceneDataTransfer dataTransfer;

	protected virtual void OnEnable()
	{
		dataTransfer = FindObjectOfType<SceneDataTransfer>();
	}
}
