using UnityEngine;

/// <summary>
/// Animates when a Player-tagged object enters its trigger.
/// </summary>
public class AnimationTrigger : AnimateObjects
{
	protected virtual void Awake()
	{
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (Evil.Tag.PLAYER.Equals(other.gameObject.tag))
		{
			OnDetect(other.gameObject);
		}
	}

	protected virtual void OnDetect(GameObject gObject)
	{
		ExecuteAnimation();
	}

	protected virtual void ExecuteAnimation()
	{
		Animate();
	}
}
