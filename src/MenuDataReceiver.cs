/*
 * Looks up a MenuDataTransfer in the scene on Awake and invokes onDateReceived only if one exists.
 */
using UnityEngine;
using UnityEngine.Events;

public class MenuDataReceiver : MonoBehaviour {
    public MenuDataTransfer MenuData { get; private set; }
	public UnityEvent onDateReceived;

    void Awake() {
        MenuData = FindObjectOfType<MenuDataTransfer>();
        if (MenuData != null && onDateReceived != null)
        {
            onDateReceived.Invoke();
        }
    }
}
