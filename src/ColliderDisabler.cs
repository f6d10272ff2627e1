/*
 * Turns off this object's own 2D collider at its first collision contact.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class ColliderDisabler : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D other)
    {
        GetComponent<Collider2D>().enabled = false;
    }
}
