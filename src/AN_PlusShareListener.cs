/*
 * Parses a string share result into an AN_PlusShareResult and hands it to the one attached
 * callback, a no-op until AttachBuilderCallback replaces it.
 */
using UnityEngine;

public class AN_PlusShareListener : MonoBehaviour {

    public delegate void PlusShareCallback(AN_PlusShareResult result);
    private PlusShareCallback builderCallback = (res) => {};

    public void AttachBuilderCallback(PlusShareCallback callback) {
        builderCallback = callback;
    }


    private void OnPlusShareCallback(string res) {
        // Text other than true or false throws here, so the callback never runs.
        bool status = bool.Parse(res);

        AN_PlusShareResult result = new AN_PlusShareResult(status);
        builderCallback(result);
    }
}
