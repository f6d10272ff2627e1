/*
 * Gives a unit up direction pointing away from an optional bottom target, or world up otherwise.
 */
using UnityEngine;

public class Stooponator : MonoBehaviour 
{
	public Transform bottomTarget;

	public Vector2 Up()
	{
		if(bottomTarget)
			return (transform.position - bottomTarget.position).normalized;
		else
			return Vector2.up;
	}

	public void SetTarget(Transform value)
	{
		bottomTarget = value;
	}
}
