/*
 * Tests level pieces that react to the player: time-change pickups, soul catching with its end
 * triggers, collider disabling, gravity setters, rigidbody multipliers, revert movers and
 * Stooponator. Collisions and triggers are delivered with SendMessage instead of simulated
 * physics, so each contact happens exactly when the test sends it. The shared player object mostly
 * serves as the tagged gameObject of those contacts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelObjectTests : EngineTest
{
	readonly GameObject player;

	public LevelObjectTests()
	{
		// Left inactive; only the soul test adds a component to it and activates it, while the
		// others use it only for its PLAYER tag in a Collision2D.
		player = Make("Player", Evil.Tag.PLAYER);
	}

	[Fact]
	public void TimeChangePickupsWorkOnTheFirstPlayerTouchOnly()
	{
		var pickups = new List<BoostTimeChange>();
		// Index 0 speeds time up and disables its collider on use; indexes 1 and 2 slow time down
		// and keep their colliders.
		foreach (bool faster in new[] { true, false, false })
		{
			GameObject go = Make(faster ? "Faster" : "Slower");
			BoostTimeChange boost = go.AddComponent<BoostTimeChange>();
			boost.moreTimeSpeed = faster;
			boost.disableCollider = faster;
			boost.animators = new[] { go.AddComponent<Animator>() };
			go.SetActive(true);
			pickups.Add(boost);
		}

		// The third pickup is touched only by an untagged rock, so its animator must stay unset.
		pickups[2].gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(Make("Rock")));
		// Each of the first two pickups is touched twice and the first once more. A
		// BoostHelper.time of 0 afterwards expects one speed-up and one slow-down to cancel, with
		// the repeat touches adding nothing.
		foreach (BoostTimeChange boost in pickups.GetRange(0, 2))
		{
			boost.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(player));
			boost.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(player));
		}
		pickups[0].gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(player));

		Assert.Equal(0, BoostHelper.time);
		Assert.True(pickups[1].animators[0].GetBool("animate"));
		Assert.False(pickups[2].animators[0].GetBool("animate"));
		Assert.False(pickups[0].GetComponent<Collider2D>().enabled);
		Assert.True(pickups[1].GetComponent<Collider2D>().enabled);
		// The slower pickup's collider is still on, yet another player touch must still leave time
		// at 0, so its effect is expected to be spent after the first use.
		pickups[1].gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(player));
		Assert.Equal(0, BoostHelper.time);
	}

	[Fact]
	public void CatchingSoulsCountsLightsAndFiresTheTriggersAtTheLast()
	{
		SoulCatcher catcher = player.AddComponent<SoulCatcher>();
		var souls = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			souls.Add(Make("Soul", Evil.Tag.SOUL));
			souls[i].AddComponent<Collider2D>();
			souls[i].SetActive(true);
		}
		GameObject level = Make("Level");
		level.AddComponent<ProgressSaver>();
		AllLightsCachedTrigger allLights = level.AddComponent<AllLightsCachedTrigger>();
		allLights.animators = new[] { level.AddComponent<Animator>() };
		SoulCatchTrigger exit = level.AddComponent<SoulCatchTrigger>();
		int triggered = 0, soulEvents = 0;
		exit.onTrigger.AddListener(() => triggered++);
		catcher.onSoulCatched += () => soulEvents++;
		player.SetActive(true);
		level.SetActive(true);
		// One step lets the level's components start before any soul is caught; totalCountOfLights
		// is later expected to be 3, the number of active souls.
		Host.Step();

		// A trigger from the level's own new collider, which is not a soul, must count nothing.
		player.SendMessage("OnTriggerEnter2D", level.AddComponent<Collider2D>());
		for (int i = 0; i < 2; i++)
			player.SendMessage("OnTriggerEnter2D", souls[i].GetComponent<Collider2D>());
		// After two of the three souls, neither the all-lights animation nor the exit trigger may
		// have fired.
		Assert.False(allLights.animators[0].GetBool("animate"));
		Assert.Equal(0, triggered);
		player.SendMessage("OnTriggerEnter2D", souls[2].GetComponent<Collider2D>());

		Assert.Equal(3, ProgressSaver.current.GetProgress().countOfCatchedLights);
		Assert.Equal(3, ProgressSaver.current.GetProgress().totalCountOfLights);
		Assert.Equal(3, soulEvents);
		// The caught soul is expected to be deactivated, not destroyed.
		Assert.False(souls[2].activeSelf);
		Assert.True(allLights.animators[0].GetBool("animate"));
		Assert.Equal(1, triggered);
	}

	[Fact]
	public void ColliderDisablerTurnsItsColliderOffOnContact()
	{
		GameObject go = Make("Bridge");
		go.AddComponent<ColliderDisabler>();
		go.SetActive(true);

		go.SendMessage("OnCollisionEnter2D", new Collision2D(player));

		Assert.False(go.GetComponent<Collider2D>().enabled);
	}

	[Theory]
	[InlineData(true, 0, 0, 0, 9.81f)]
	[InlineData(false, 2, 1, 2, 1)]
	[InlineData(true, 2, 1, -2, -1)]
	public void GravityUtilsSetsTheGlobalGravity(bool invert, float customX, float customY, float x, float y)
	{
		GravityUtils gravity = Make("Gravity").AddComponent<GravityUtils>();
		gravity.customGravity = new Vector3(customX, customY);
		gravity.gameObject.SetActive(true);
		// Steps both before and after SetGravityInvert, so start-up and the next frame both run
		// before gravity is read.
		Host.Step();
		gravity.SetGravityInvert(invert);
		Host.Step();

		Assert.Equal(x, Physics2D.gravity.x, 3);
		Assert.Equal(y, Physics2D.gravity.y, 3);
	}

	[Theory]
	[InlineData(true, 0, -2)]
	[InlineData(true, 3, -3)]
	[InlineData(false, 3, 3)]
	public void GravityUtilsComponentSetsTheBodysGravityScale(bool invert, float custom, float scale)
	{
		GameObject go = Make("Body");
		go.AddComponent<Rigidbody2D>().gravityScale = 2;
		GravityUtilsComponent gravity = go.AddComponent<GravityUtilsComponent>();
		gravity.customGravity = custom;
		go.SetActive(true);
		Host.Step();
		gravity.SetGravityInvert(invert);
		Host.Step();

		Assert.Equal(scale, go.GetComponent<Rigidbody2D>().gravityScale);
	}

	[Fact]
	public void Rigidbody2DMultiplayerScalesTheBody()
	{
		GameObject go = Make("Body");
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.mass = 3;
		body.drag = 0.5f;
		Rigidbody2DMultiplayer multiplier = go.AddComponent<Rigidbody2DMultiplayer>();
		multiplier.mass = 2;
		multiplier.gravityScale = 0.5f;
		multiplier.linearDrag = 4;
		go.SetActive(true);

		// No step is taken, so the scaling is expected on activation alone. Mass 3 × 2 = 6,
		// gravityScale 1 × 0.5 = 0.5, drag 0.5 × 4 = 2, and angularDrag keeps its 0.05 default.
		Assert.Equal(new[] { 6f, 0.5f, 2f, 0.05f }, new[] { body.mass, body.gravityScale, body.drag, body.angularDrag });
	}

	[Fact]
	public void RevertableMoverPutsItsTargetOrItselfBackAtTheMarker()
	{
		GameObject marker = Make("Marker");
		marker.transform.position = new Vector3(1, 2, 3);
		// Only z is set, so checking z alone shows the rotation was copied.
		marker.transform.rotation = new Quaternion { z = 1 };
		marker.transform.localScale = new Vector3(2, 2, 2);
		GameObject crate = Make("Crate");
		RevertableMover self = Make("Mover").AddComponent<RevertableMover>();
		RevertableMover other = Make("Mover").AddComponent<RevertableMover>();
		self.revertTransform = other.revertTransform = marker.transform;
		other.targetObject = crate;

		// self has no target and must move itself, while other moves the crate and is expected to
		// stay at the origin.
		self.Revert();
		other.Revert();

		foreach (Transform t in new[] { self.transform, crate.transform })
		{
			Assert.Equal(new Vector3(1, 2, 3), t.position);
			Assert.Equal(1, t.rotation.z);
			Assert.Equal(new Vector3(2, 2, 2), t.localScale);
		}
		Assert.Equal(Vector3.zero, other.transform.position);
	}

	[Fact]
	public void StooponatorPointsAwayFromItsTargetOrUp()
	{
		Stooponator stooponator = Make("Player").AddComponent<Stooponator>();
		// At (3, 4) the distance from the origin is 5. With no target, Up gives Vector2.up; with a
		// target at the origin it should give (3, 4) / 5 = (0.6, 0.8), pointing away from the
		// target.
		stooponator.transform.position = new Vector3(3, 4);
		Assert.Equal(Vector2.up, stooponator.Up());

		stooponator.SetTarget(Make("Ground").transform);

		Assert.Equal(new Vector2(0.6f, 0.8f), stooponator.Up());
	}
}
