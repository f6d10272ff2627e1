/*
 * Pans this object sideways with a TouchKit pan gesture. Finger movement in pixels becomes world
 * units of the main orthographic camera, and x is clamped to rightBorder. Enabling stores the
 * position, applies AdditionalOffset and registers the recognizer. Disabling unregisters it and
 * restores the stored position.
 */
using UnityEngine;

public class TouchKitMover : MonoBehaviour {

	public bool Pause {
		get;
		set;
	}

	public Transform rightBorder;
	public Vector3 AdditionalOffset { get; set; }
	Vector3 startPosition = Vector3.zero;

	TKPanRecognizer recognizer = new TKPanRecognizer(0.5f);

	void Awake (){
		if(  Application.platform == RuntimePlatform.IPhonePlayer) {
			// On iPhone, panning needs two fingers.
			recognizer.minimumNumberOfTouches = 2;
		}

		recognizer.gestureRecognizedEvent += (r) => {
			if(!Pause){
				float cameraHeightAtDepth = Camera.main.orthographicSize * 2;
				float cameraWidthAtDepth = cameraHeightAtDepth * (Screen.width/(float)Screen.height);
				// Example: ortho size 5 on a 1920×1080 screen gives a view about 17.8 units wide,
				// so a 192 px drag moves about 1.78 units.
				float moveCoef = cameraWidthAtDepth * (recognizer.deltaTranslation.x/Screen.width);
				// The object moves opposite to the finger and never goes right of rightBorder; y
				// and z are reset to 0.
				var newPosition = Mathf.Min(transform.position.x - moveCoef, rightBorder.position.x);
				transform.position = new Vector3(newPosition, 0f, 0f);
			}
		};
	}

	void OnEnable () {
		gameObject.Log("TouchKitMover Enable " + AdditionalOffset);
		startPosition = transform.position;
		transform.position += AdditionalOffset;

		TouchKit.addGestureRecognizer(recognizer);
	}

	void OnDisable () {
		gameObject.Log("TouchKitMover Disable " + AdditionalOffset);
		TouchKit.removeGestureRecognizer(recognizer);
		transform.position = startPosition;
	}

	public void SetPause(bool value) {
		Pause = value;
	}

	public void ClearAdditionalOffset() {
		gameObject.Log("TouchKitMover ClearAdditionalOffset");
		AdditionalOffset = Vector3.zero;
	}
}
