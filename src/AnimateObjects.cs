/*
 * Sets the same trigger, "animate" unless changed, on every listed animator.
 */
using UnityEngine;

public class AnimateObjects : MonoBehaviour
{
	public Animator[] animators;
	public string trigger = "animate";

	public void Animate()
	{
		foreach (Animator animator in animators)
		{
			animator.SetTrigger(trigger);
		}
	}
}
