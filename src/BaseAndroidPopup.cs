/*
 * Popup base that raises ActionComplete with a result; dismissal reports CLOSED, then destroys the
 * popup's GameObject.
 */
using UnityEngine;
using System;

public class BaseAndroidPopup : MonoBehaviour {

    public event Action<AndroidDialogResult> ActionComplete = (res)=> {};


    public string title;
    public string message;

    public void onDismissed(string data) {
        ActionComplete(AndroidDialogResult.CLOSED);
        // Handlers run before the destroy is requested.
        Destroy(gameObject);
    }


    /// <summary>
    /// Dispatches the action.
    /// </summary>
    protected void DispatchAction(AndroidDialogResult res) {
        ActionComplete(res);
    }
}
