using UnityEngine;

public class MenuDataTransfer : MonoBehaviour {

	public int SlowmotionCount;
	public int SpeedUpCount;

	/// <summary>
	/// Keeps the newest copy: it takes the counts of every other instance, then destroys it, so the
	/// counts carried in win over the scene's own copy.
	/// </summary>
	void Start () {
		var otherInstances = FindObjectsOfType<MenuDataTransfer>();
		foreach (var instance in otherInstances) {
			if(instance != this) {
				SlowmotionCount = instance.SlowmotionCount;
				SpeedUpCount = instance.SpeedUpCount;
				Destroy(instance.gameObject);
			}
		}
	}

	public void DontDestroyOnLoad() {
		// DontDestroyOnLoad works only on root objects, so the parent is dropped first.
		transform.SetParent(null);
		DontDestroyOnLoad(gameObject);
	}
}
