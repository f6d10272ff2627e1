/*
 * Drives this Rigidbody2D's gravity scale every frame from its Start value or a nonzero custom
 * scale, negated when gravityInvert is set.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class GravityUtilsComponent : MonoBehaviour {
    public bool gravityInvert;
    public float customGravity;

    private float startGravity;

    Rigidbody2D rigidbody;

    void Start() {
        rigidbody = GetComponent<Rigidbody2D>();
        // Captured once, so any other change to gravityScale is overwritten on the next Update.
        startGravity = rigidbody.gravityScale;
    }

    void Update() {
        // Zero means no custom scale, so a custom scale of exactly zero cannot be chosen; a start
        // scale of 2 inverts to -2.
        if (customGravity == 0) {
            rigidbody.gravityScale = gravityInvert ? startGravity * -1 : startGravity;
        } else {
            rigidbody.gravityScale = gravityInvert ? customGravity * -1 : customGravity;
        }
    }

    public void SetGravityInvert(bool value) {
        gravityInvert = value;
    }
}
