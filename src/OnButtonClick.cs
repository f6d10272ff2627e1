using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class OnButtonClick : MonoBehaviour {

	public KeyCode key;
	Button button;

	// Use this for initialization
	void Start () {
		button = GetComponent<Button> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Invokes the listeners directly, regardless of the button's interactable state.
		if (Input.GetKeyDown (key)) {
			if (button.onClick != null) {
				button.onClick.Invoke ();
			}
		}
	}
}
