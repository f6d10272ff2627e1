/*
 * Shows a horizontal carousel of entries built from sprites, with one selected entry and a button
 * that opens its scene. Start loads the sprites, makes one entry per sprite index, matches each to
 * saved progress and lays them out. LateUpdate then either snaps the container to the selected
 * entry or makes it follow a drag, and scales the selected entry up. Right, Left and the entry
 * buttons change the selection. Enter passes the selected entry's name to the scene change trigger
 * on the same object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using UnityEngine.UI;

public class Carousel : MonoBehaviour {

	public GameObject entityTemplate;
	SceneChangeTrigger exit;
	List<Progress> progresses;

	public float smoothMoving = 5;
	public float smoothScaling = 8;
	public float otherScale = 0.85f;
	public float xOffset = 270;

	List<GameObject> scenes;

	int currentScene;
	Sprite locker;

	Vector2 startDragPos = Vector2.zero;
	Vector2 startDragCarouselPos = Vector2.zero;
	float startDragTime = -1;
	float userChangeSceneIndexTime;

	void Start () {
		scenes = new List<GameObject>();
		exit = GetComponent<SceneChangeTrigger> ();
		if (exit == null) {
			Debug.LogError ("Exit is null");
		}
		if (entityTemplate == null) {
			Debug.LogError ("entityTemplete is null");
		}
		// Sprite names are expected as "index_name": "3_Forest" is keyed by 3 and renamed to
		// "Forest". A name that doesn't parse or repeats an index is logged and skipped.
		Sprite[] loadedSprites = Resources.LoadAll<Sprite>("!screens");
		locker = Resources.Load<Sprite> ("locker");
		if (locker == null) {
			Debug.LogError ("locker is null");
		}
		List<Progress> parsed = ProgressSaver.LoadAll ();
		progresses = new List<Progress> ();
		Dictionary<int, Sprite> sprites = new Dictionary<int, Sprite> ();
		foreach (Sprite ss in loadedSprites) {
			try {
				string[] s = ss.name.Split ('_');
				ss.name = s [1];
				sprites.Add (int.Parse (s [0]), ss);
			} catch (System.Exception e) {
				Debug.LogException (e, gameObject);
				Debug.LogError ("Failed sprite name: " + ss.name);
			}

		}

		int count = 0;
		for (int k = 0; k < loadedSprites.Length; k++) {
			if (!sprites.ContainsKey (k)) {
				Debug.LogError ("No sprite in carousel at index: " + k);
				count++;
			} else {
				Sprite s = sprites [k];
				// The loop only tries indices below the loaded sprite count.
				GameObject go = (GameObject)Instantiate (entityTemplate, transform.position, Quaternion.identity); 
				go.transform.SetParent (transform);
				go.name = s.name;
				Image[] images = go.GetComponentsInChildren<Image> ();
				images [images.Length - 1].sprite = s;
				// Subtracting the skipped indices makes finalK match this entry's position in
				// scenes. For example, if index 1 is missing, index 2 gets finalK 1.
				int finalK = k - count;
				// A click on the selected entry enters its scene, and a click on any other entry
				// selects it.
				go.GetComponentInChildren<Button> ().onClick.AddListener (() => {
					if (finalK == currentScene) {
						Enter();
					} else {
						currentScene = finalK;
					}
					});
				go.GetComponentInChildren<Text> ().text = go.name;
				scenes.Add (go);
				Progress prog = null;
				// If several progress records have this name, the last one wins. If none has it,
				// null is stored, so progresses stays aligned with scenes.
				foreach (Progress pp in parsed) {
					if (pp != null && pp.sceneName == go.name) {
						prog = pp;
					}
				}
				progresses.Add (prog);
				if (IsLock (k)) {
					images [images.Length - 1].sprite = locker;
					Mask m = go.GetComponentInChildren<Mask> ();
					if (m != null) {
						m.gameObject.GetComponent<Image> ().enabled = false;
						m.enabled = false;
					}
				} else {
					// Every unlocked entry overwrites currentScene, so the selection starts on the
					// last unlocked one.
					currentScene = finalK;
				}
			}
		}
		BuildCarousel ();
			
	}

	bool IsLock(int index) {
		return false;
	}

	/// <summary>
	/// Places the entries xOffset apart from the container's local origin. The selected entry gets
	/// full scale and the others get otherScale.
	/// </summary>
	void BuildCarousel() {
		Vector3 pos = Vector3.zero;
		for (int k = 0; k < scenes.Count; k++) {
			scenes [k].transform.localPosition = pos;
			if (currentScene == k) {
				scenes [k].transform.localScale = Vector3.one;
			} else {
				scenes [k].transform.localScale = Vector3.one * otherScale;
			}
			pos.x += xOffset;
		}
	}


	void LateUpdate () {
		// A Right or Left press after the drag began, or no drag at all (startDragTime is -1),
		// makes the container ease toward -currentScene*xOffset. The result is cut to whole units.
		if (userChangeSceneIndexTime > startDragTime) {
			Vector3 pos = transform.localPosition;
			float x = (int)Mathf.Lerp (pos.x, -currentScene * xOffset, Time.deltaTime * smoothMoving);
			pos.x = x;
			transform.localPosition = pos;
		} else {
			Vector3 p = startDragCarouselPos;
			float dragOffset = GetTouchPos().x - startDragPos.x;
			p.x += dragOffset;
			transform.localPosition = p;
			// Rounds to the nearest entry. With xOffset 270, an x of -410 gives 1 with a remainder
			// of 140, which is over 135, so the selection becomes 2.
			currentScene = (int)(-p.x / xOffset);
			if ((-p.x % xOffset) > (xOffset/2f) ) {
				currentScene++;
			}
			currentScene = Mathf.Max (0, Mathf.Min (scenes.Count - 1, currentScene));
		}
		for (int k = 0; k < scenes.Count; k++) {
			bool right = k == currentScene;
			// Eases each entry's scale toward full size if it is selected, or toward otherScale if
			// it is not.
			scenes [k].transform.localScale = Vector3.Lerp (scenes [k].transform.localScale, right ? Vector3.one : Vector3.one * otherScale, Time.deltaTime * smoothScaling);
		}
	}

	public void Enter() {
		if (!IsLock (currentScene)) {
			exit.sceneName = scenes [currentScene].name;
			exit.Enter ();
		}

	}

	public void Right() {
		if (currentScene < scenes.Count - 1) {
			// The timestamp makes LateUpdate snap to the new entry even while a drag is in
			// progress.
			userChangeSceneIndexTime = Time.time;
			currentScene ++;
		}
	}

	public void Left() {
		if (currentScene > 0) {
			userChangeSceneIndexTime = Time.time;
			currentScene--;
		}
	}


	public void OnDragBegin() {
		startDragTime = Time.time;
		startDragCarouselPos = transform.localPosition;
		startDragPos = GetTouchPos ();
	}

	public void OnDragEnd() {
		startDragPos = Vector2.zero;
		// Resetting to -1 lets LateUpdate go back to snapping.
		startDragTime = -1;
	}

	/// <summary>
	/// Uses the first touch if there is one, and otherwise the mouse.
	/// </summary>
	Vector2 GetTouchPos() {
		if (Input.touchCount > 0) {
			return Input.touches [0].position;
		}
		return Input.mousePosition;
	}
}
