/*
 * Tests small UI and platform helpers: a button that fires on press, a key that clicks a button,
 * touch analytics, a share callback, a dismissed popup and ad text keys. Each test builds inactive
 * objects with Make, fills their fields and then activates them. It drives frames with Host.Step
 * or calls handlers directly with SendMessage. Results are read from local counters or from the
 * console text captured in log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ButtonTests : EngineTest
{
	[Fact]
	public void DownButtonInvokesOnPressOnly()
	{
		DownButton button = Make("Jump").AddComponent<DownButton>();
		int pressed = 0;
		button.onClick.AddListener(() => pressed++);

		// Click and release come first, so a listener fired by either would already make pressed
		// nonzero at the first assert; only the press should count.
		button.OnPointerClick(null);
		button.OnPointerUp(null);
		Assert.Equal(0, pressed);
		button.OnPointerDown(null);

		Assert.Equal(1, pressed);
	}

	[Fact]
	public void OnButtonClickClicksWhenItsKeyGoesDown()
	{
		GameObject go = Make("Back");
		go.AddComponent<OnButtonClick>().key = KeyCode.Escape;
		int clicked = 0;
		go.GetComponent<Button>().onClick.AddListener(() => clicked++);
		go.SetActive(true);
		// This first step runs start-up with no key held, so a click here could only come from
		// activation.
		Host.Step();

		// Space is not the assigned key and must not click. Escape must click once, and the extra
		// step after it expects the key to count for that one frame only, leaving clicked at 1.
		Input.PressKey(KeyCode.Space);
		Host.Step();
		Input.PressKey(KeyCode.Escape);
		Host.Step();
		Host.Step();

		Assert.Equal(1, clicked);
	}

	[Theory]
	[InlineData(false, 2, 2)]
	[InlineData(true, 2, 0)]
	[InlineData(false, 0, 0)]
	public void TouchesAreSentToAnalyticsOutsideTheEditor(bool editor, int touches, int events)
	{
		Application.isEditor = editor;
		GameObject go = Make("Analytics");
		go.AddComponent<AnalyticsTouchs>().googleAnalytics = go.AddComponent<GoogleAnalyticsV4>();
		go.SetActive(true);
		// Take picks how many of the two positions become touches; the row with 0 expects no touch
		// lines at all.
		Input.SetTouches(new[] { new Vector2(540, 960), new Vector2(1080, 0) }.Take(touches).ToArray());
		Host.Step();

		string[] lines = log.ToString().Split('\n');
		// Against the default 1080x1920 screen, (540, 960) gives (0.5, 0.5) and (1080, 0) gives
		// (1.0, 0.0), so each expected line lists both touches normalised.
		Assert.Equal(events, lines.Count(l => l.Contains("touchs [(0.5, 0.5)(1.0, 0.0)]")));
		// Half the touch-line count: the row expecting 2 touch lines expects one GoogleAnalytics
		// event, and the editor row expects none.
		Assert.Equal(events / 2, lines.Count(l => l.StartsWith("GoogleAnalytics event: user, touch, ")));
	}

	[Fact]
	public void PlusShareCallbackReachesTheAttachedCallback()
	{
		GameObject go = Make("Share");
		go.AddComponent<AN_PlusShareListener>().AttachBuilderCallback(r => log.Write("shared " + r.IsSucceeded + ";"));

		// The string arguments "true" and "false" are expected to arrive as IsSucceeded True then
		// False, in the order they were sent.
		go.SendMessage("OnPlusShareCallback", "true");
		go.SendMessage("OnPlusShareCallback", "false");

		Assert.Contains("shared True;shared False;", log.ToString());
	}

	[Fact]
	public void DismissedPopupCompletesAsClosedAndIsDestroyed()
	{
		GameObject go = Make("Popup");
		BaseAndroidPopup popup = go.AddComponent<BaseAndroidPopup>();
		AndroidDialogResult? result = null;
		popup.ActionComplete += r => result = r;
		go.SetActive(true);

		go.SendMessage("onDismissed", string.Empty);

		Assert.Equal(AndroidDialogResult.CLOSED, result);
		// Relies on GameObject converting to false once destroyed, so this checks that the
		// dismissal destroyed the popup.
		Assert.False(go);
	}

	[Fact]
	public void AdTypeGivesEachValuesTextKey()
	{
		Assert.Equal(new[] { "default", "bonusCoinsPerLevel", "bonusDailyReward" },
			new[] { AdType.DEFAULT, AdType.BONUS_COINS_PER_LEVEL, AdType.BONUS_COINS_DAILY_REWARD }.Select(t => t.ToDescriptionString()));
	}
}
