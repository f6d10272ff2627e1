/*
 * Subclasses implement Revert; GetRevertableTransform defaults to the component's own transform.
 */
using UnityEngine;

public abstract class Revertable : MonoBehaviour
{
	public Transform revertTransform;

	public abstract void Revert();

	protected virtual Transform GetRevertableTransform()
	{
		return transform;
	}
}
