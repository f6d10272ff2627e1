/*
 * Base class for one-shot pickups. The first 2D collision with a player-tagged object plays the
 * animation, runs the subclass's OnBoost, and optionally disables the collider.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public abstract class Boost : AnimateObjects
{
	public bool disableCollider;

	bool used;

	protected abstract void OnBoost();

	private void OnCollisionEnter2D(Collision2D other)
	{
		if (!used && Evil.Tag.PLAYER.Equals(other.gameObject.tag))
		{
			used = true;
			Animate();
			OnBoost();
			if (disableCollider)
			{
				GetComponent<Collider2D>().enabled = false;
			}
		}
	}
}
