/*
 * Drives the global 2D physics gravity every frame, using the value captured at Start or a custom
 * vector, and negates it when inverted.
 */
using UnityEngine;

public class GravityUtils : MonoBehaviour
{
    public bool gravityInvert;
    public Vector3 customGravity = Vector3.zero;

    private Vector3 startGravity;

    void Start() {
        startGravity = Physics2D.gravity;
    }

    void Update() {
        // A zero customGravity means use the captured gravity, so a captured (0,-9.81) becomes
        // (0,9.81) when inverted.
        if (customGravity == Vector3.zero) {
            Physics2D.gravity = gravityInvert ? startGravity * -1 : startGravity;
        } else {
            Physics2D.gravity = gravityInvert ? customGravity * -1 : customGravity;
        }
    }

    public void SetGravityInvert(bool value) {
        gravityInvert = value;
    }
}
