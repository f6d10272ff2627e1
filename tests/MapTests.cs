/*
 * Tests the map screen. It covers Level lock states and stars built from saved progress, time
 * locks read from PlayerPrefs, opening a level, the preview carousel built from the Resources
 * !screens files, panning with TouchKitMover, timed deactivation and screen sleep. Each Level made
 * here writes its state changes into the events list, so tests compare them in order. Time locks
 * and timers are checked against the wall clock, so two tests wait with Thread.Sleep before
 * stepping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : EngineTest
{
	readonly List<string> events = new List<string>();

	/// <summary>
	/// Returns an inactive level with a Text for its name; each of its four events appends
	/// "&lt;name&gt; &lt;state&gt;" to events.
	/// </summary>
	Level MakeLevel(string name, Level previous = null)
	{
		GameObject go = Make(name);
		Level level = go.AddComponent<Level>();
		level.previousLevel = previous;
		level.levelName = go.AddComponent<Text>();
		level.onLock.AddListener(() => events.Add(name + " lock"));
		level.onTimeLock.AddListener(() => events.Add(name + " time lock"));
		level.onAvailable.AddListener(() => events.Add(name + " available"));
		level.onUnlock.AddListener(() => events.Add(name + " unlock"));
		return level;
	}

	[Fact]
	public void LevelShowsItsNameAndStarsAndIsLockedBehindThePreviousLevel()
	{
		Level forest = MakeLevel("Forest");
		forest.gameObject.SetActive(true);
		Level cave = MakeLevel("Cave", forest);
		cave.gameObject.SetActive(true);
		// Loading the Cave scene destroys the first Forest and Cave objects, because they are root
		// objects. Cave is then saved with 1 of 2 souls caught and no deaths.
		PlayLevel("Cave", 2, 1, 0);
		SceneManager.LoadScene("Map");
		forest = MakeLevel("Forest");
		forest.gameObject.SetActive(true);
		cave = MakeLevel("Cave", forest);
		StarShower shower = cave.gameObject.AddComponent<StarShower>();
		shower.stars = new[] { Make("Star"), Make("Star"), Make("Star") };
		cave.stars = new[] { shower };
		cave.gameObject.AddComponent<SceneChangeTrigger>();
		cave.gameObject.SetActive(true);

		// Both map builds are expected to give the same pair: Cave stays locked, even with its
		// saved progress, while Forest is unfinished.
		Assert.Equal(new[] { "Forest available", "Cave lock", "Forest available", "Cave lock" }, events);
		Assert.Equal("Cave", cave.levelName.text);
		Assert.Equal("Cave", cave.GetComponent<SceneChangeTrigger>().sceneName);
		// The saved 1 of 2 souls with no deaths is expected to show two of the three stars.
		Assert.Equal(new[] { true, true, false }, shower.stars.Select(s => s.activeSelf));

		// Once Forest is saved as finished, a new Cave behind it must report available.
		PlayLevel("Forest", 1, 1, 0);
		MakeLevel("Cave", forest).gameObject.SetActive(true);
		Assert.Equal("Cave available", events.Last());
	}

	[Fact]
	public void TimeLockedLevelShowsTheTimeLeftAndUnlocksOnce()
	{
		// Unlock times are stored as round-trip "o" strings under "<level>_unlockTime": Lake
		// unlocks 0.3 s from now and Bonus in 30 hours.
		PlayerPrefs.SetString("Lake_unlockTime", DateTime.Now.AddSeconds(0.3).ToString("o"));
		PlayerPrefs.SetString("Bonus_unlockTime", DateTime.Now.AddHours(30).ToString("o"));
		Level lake = MakeLevel("Lake");
		Level bonus = MakeLevel("Bonus");
		foreach (Level level in new[] { lake, bonus })
		{
			level.levelLockTimer = Make("Timer").AddComponent<Text>();
			level.gameObject.SetActive(true);
		}
		Host.Step();

		Assert.Equal(new[] { "Lake time lock", "Bonus time lock" }, events);
		// Thirty hours minus the moment already passed shows as 29:59:59, so hours are not wrapped
		// into days and the partial second is dropped.
		Assert.Equal("29:59:59", bonus.levelLockTimer.text);
		Assert.True(lake.levelLockTimer.gameObject.activeSelf);
		// Sleeping past Lake's 0.3 s and stepping twice must unlock it exactly once, giving 3
		// events, and hide its timer.
		Thread.Sleep(400);
		Host.Step();
		Host.Step();

		Assert.Equal("Lake unlock", events.Last());
		Assert.Equal(3, events.Count);
		Assert.False(lake.levelLockTimer.gameObject.activeSelf);
	}

	[Fact]
	public void OpenGoesThroughTheDialogOrTheSceneChangeElseReportsTheError()
	{
		Level withDialog = MakeLevel("Forest");
		withDialog.boostsDialog = Make("Boosts").AddComponent<Dialog>();
		withDialog.boostsSceneChanger = withDialog.boostsDialog.gameObject.AddComponent<SceneChangeTrigger>();
		Level plain = MakeLevel("Cave");
		plain.gameObject.AddComponent<SceneChangeTrigger>();
		Level broken = MakeLevel("Lake");
		foreach (Level level in new[] { withDialog, plain, broken })
			level.gameObject.SetActive(true);

		// With a boosts dialog, Open shows the dialog and hands the level name to the dialog's
		// scene changer instead of loading a scene. Without any SceneChangeTrigger it logs the
		// error and a Flurry event; with one it loads the scene named after the level.
		withDialog.Open();
		Assert.True(withDialog.boostsDialog.gameObject.activeSelf);
		Assert.Equal("Forest", withDialog.boostsSceneChanger.sceneName);
		broken.Open();
		Assert.Contains("Error: GameObject: Lake, Can't open scene no assigned SceneChangeTrigger", log.ToString());
		Assert.Contains("Flurry event: error_Lake_Can't open scene", log.ToString());
		plain.Open();
		Assert.Equal("Cave", SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The template has a Button, Image and Text plus an active child Picture with its own Image.
	/// The carousel is expected to build one preview from it for each screen file, and the step
	/// lets that happen.
	/// </summary>
	Carousel MakeCarousel()
	{
		GameObject template = Make("Preview");
		template.AddComponent<Button>();
		template.AddComponent<Image>();
		template.AddComponent<Text>();
		GameObject picture = Make("Picture");
		picture.transform.SetParent(template.transform);
		picture.SetActive(true);
		picture.AddComponent<Image>();
		GameObject go = Make("Carousel");
		go.AddComponent<SceneChangeTrigger>();
		Carousel carousel = go.AddComponent<Carousel>();
		carousel.entityTemplate = template;
		go.SetActive(true);
		Host.Step();
		return carousel;
	}

	static GameObject[] Previews(Carousel carousel)
	{
		return carousel.GetComponentsInChildren<Button>().Select(b => b.gameObject).ToArray();
	}

	static string Centred(Carousel carousel)
	{
		// Runs 120 frames of 1/60 s, two seconds, so the motion settles. The centred preview is
		// taken to be the one with the largest x scale.
		Host.Step(120, 1 / 60f);
		return Previews(carousel).OrderBy(p => p.transform.localScale.x).Last().name;
	}

	[Fact]
	public void CarouselShowsThePreviewsAndMovesByButtonsDragAndTaps()
	{
		Carousel carousel = MakeCarousel();
		GameObject[] previews = Previews(carousel);

		Assert.Equal(new[] { "Forest", "Cave", "Lake" }, previews.Select(p => p.GetComponentInChildren<Text>().text));
		Assert.Equal("Lake", previews[2].GetComponentsInChildren<Image>().Last().sprite.name);
		// It starts centred on Lake, the last. Right then two Lefts ends on Forest, which expects
		// Right to stop at the end rather than wrap; a wrap would have ended back on Lake.
		Assert.Equal("Lake", Centred(carousel));
		carousel.Right();
		carousel.Left();
		carousel.Left();
		Assert.Equal("Forest", Centred(carousel));
		Assert.Equal(0, carousel.transform.localPosition.x, 0);

		// Moving the touch from x 600 to 300 must shift the carousel's local x by -300, one unit
		// per touch pixel. After release it settles on Cave.
		Input.SetTouches(new Vector2(600, 300));
		carousel.OnDragBegin();
		Input.SetTouches(new Vector2(300, 300));
		Host.Step();
		Assert.Equal(-300, carousel.transform.localPosition.x, 0);
		carousel.OnDragEnd();
		Input.SetTouches();
		Assert.Equal("Cave", Centred(carousel));

		// The first click on a preview that is not centred only centres it. A second click enters
		// it, loading Lake and destroying the carousel with the scene.
		previews[2].GetComponent<Button>().OnPointerClick(null);
		Assert.Equal("Lake", Centred(carousel));
		previews[2].GetComponent<Button>().OnPointerClick(null);
		Assert.Equal("Lake", SceneManager.GetActiveScene().name);
		Assert.False(carousel);
	}

	[Fact]
	public void CarouselWithAGapInTheIndicesEntersTheLastPreview()
	{
		string screens = Path.Combine(AppContext.BaseDirectory, "Resources", "!screens");
		// Renaming Cave's file from index 1 to 3 leaves a gap at 1; the finally block restores it
		// so later tests find the usual three screens.
		File.Move(Path.Combine(screens, "1_Cave.png"), Path.Combine(screens, "3_Cave.png"));
		try
		{
			Carousel carousel = MakeCarousel();
			Assert.Equal(new[] { "Forest", "Lake" }, Previews(carousel).Select(p => p.name));
			carousel.Enter();
		}
		finally
		{
			File.Move(Path.Combine(screens, "3_Cave.png"), Path.Combine(screens, "1_Cave.png"));
		}

		Assert.Contains("No sprite in carousel at index: 1", log.ToString());
		Assert.Equal("Lake", SceneManager.GetActiveScene().name);
	}

	static TouchKitMover MakeMap()
	{
		// A landscape 1920x1080 screen with a main camera at the default orthographic size of 5;
		// the map starts at (0, 1) with a right border at x 2 and an extra offset of 0.5.
		Screen.width = 1920;
		Screen.height = 1080;
		Camera.main = Make("Camera").AddComponent<Camera>();
		GameObject border = Make("Border");
		border.transform.position = new Vector3(2, 0);
		GameObject map = Make("Map");
		map.transform.position = new Vector3(0, 1);
		TouchKitMover mover = map.AddComponent<TouchKitMover>();
		mover.rightBorder = border.transform;
		mover.AdditionalOffset = new Vector3(0.5f, 0);
		map.SetActive(true);
		return mover;
	}

	/// <summary>
	/// One pan takes three frames: touch down, move by dx pixels, then release.
	/// </summary>
	static void Pan(float dx, int fingers = 1)
	{
		Input.SetTouches(Enumerable.Repeat(new Vector2(900, 500), fingers).ToArray());
		Host.Step();
		Input.SetTouches(Enumerable.Repeat(new Vector2(900 + dx, 500), fingers).ToArray());
		Host.Step();
		Input.SetTouches();
		Host.Step();
	}

	[Fact]
	public void MapPansWithOneFingerClampedAtTheRightBorderUnlessPaused()
	{
		TouchKitMover mover = MakeMap();
		Transform map = mover.transform;

		Pan(192);
		// The camera spans 10 world units over 1080 pixels, so 192 px is 1.7778 units. Panning
		// right moves the map left from the 0.5 offset and sets its y to 0.
		Assert.Equal(0.5f - 1.7778f, map.position.x, 3);
		Assert.Equal(0, map.position.y);
		Pan(-960);
		// Panning -960 px, about 8.89 units, would pass the border, so x is expected to clamp at
		// 2.
		Assert.Equal(2, map.position.x, 3);
		mover.SetPause(true);
		Pan(192);
		Assert.Equal(2, map.position.x, 3);
		// While paused, pans are ignored; deactivating the map must put it back at its starting
		// (0, 1).
		mover.gameObject.SetActive(false);
		Assert.Equal(new Vector3(0, 1), map.position);
	}

	[Fact]
	public void OnIPhoneTheMapPansWithTwoFingers()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		Transform map = MakeMap().transform;

		// On iPhone, one finger moves nothing and only the 0.5 offset is applied; two fingers give
		// the same 1.7778 shift as one finger elsewhere.
		Pan(192);
		Assert.Equal(0.5f, map.position.x, 3);
		Pan(192, 2);
		Assert.Equal(0.5f - 1.7778f, map.position.x, 3);
	}

	[Fact]
	public void TimedObjectShowsForItsTimeThenHides()
	{
		GameObject go = Make("Offer");
		ObjectTimeDeactivator deactivator = go.AddComponent<ObjectTimeDeactivator>();
		deactivator.timeToLife = 0.3f;
		deactivator.deactivateTimeKey = "offer";
		go.SetActive(true);
		// Before StartTimer runs, the first step must hide the object.
		Host.Step();
		Assert.False(go.activeSelf);

		deactivator.StartTimer();
		Host.Step();
		GameObject again = Make("Offer again");
		// A second deactivator that shares the "offer" key is expected to show while the first
		// timer runs, and both hide once its 0.3 s is past.
		again.AddComponent<ObjectTimeDeactivator>().deactivateTimeKey = "offer";
		again.SetActive(true);
		Host.Step();
		Assert.True(go.activeSelf);
		Assert.True(again.activeSelf);
		Thread.Sleep(400);
		Host.Step();

		Assert.False(go.activeSelf);
		Assert.False(again.activeSelf);
	}

	[Theory]
	[InlineData(true, 0, SleepTimeout.NeverSleep)]
	[InlineData(false, 30, 30)]
	public void ScreenSleepAppliesItsTimeout(bool neverSleep, int timeout, int applied)
	{
		ScreenSleep sleep = Make("Sleep").AddComponent<ScreenSleep>();
		sleep.neverSleep = neverSleep;
		sleep.sleepTimeout = timeout;
		sleep.gameObject.SetActive(true);
		Host.Step();

		Assert.Equal(applied, Screen.sleepTimeout);
	}
}
