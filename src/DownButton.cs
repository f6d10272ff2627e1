/*
 * A button that fires onClick on pointer press instead of on click; its click and release
 * overrides do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DownButton : Button
{
	public override void OnPointerClick(PointerEventData eventData) {
		
	}

	public override void OnPointerDown(PointerEventData eventData) {
		if (onClick != null) {
			onClick.Invoke();
		}
	}

	public override void OnPointerUp(PointerEventData eventData) {
		
	}
}
