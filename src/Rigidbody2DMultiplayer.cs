/*
 * Multiplies the attached Rigidbody2D's mass, gravity scale and drags once, in Awake, by the given
 * factors.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Rigidbody2DMultiplayer : MonoBehaviour
{
    public float mass = 1;
    public float gravityScale = 1;
    public float linearDrag = 1;
    public float angularDrag = 1;

    private void Awake()
    {
        Rigidbody2D r2 = GetComponent<Rigidbody2D>();
        // Factors of 1 leave the body unchanged, and a mass of 2 with factor 1.5 becomes 3.
        r2.mass *= mass;
        r2.gravityScale *= gravityScale;
        r2.drag *= linearDrag;
        r2.angularDrag *= angularDrag;
    }
}
