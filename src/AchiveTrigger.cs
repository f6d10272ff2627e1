/*
 * Reports a Google Play Games achievement when the base animation trigger detects an object. Awake
 * activates the platform and may start sign-in. OnDetect reports progress or increments the
 * achievement, but only while the user is authenticated.
 */
using UnityEngine;
using GooglePlayGames;

public class AchiveTrigger : AnimationTrigger
{
	public bool tryLogin;
	public string achiveKey;
	public enum AchiveType{ReportProgress, IncrementAchievement, ReportScore}
	public AchiveType achiveType;
	public int increment;
	[Range(0,100)] public float progress = 100;
	public bool achiveOnce = true;

	private bool wasAchived = false;

	protected override void Awake() {
		base.Awake ();

		if (achiveKey == null || achiveKey.Length == 0) {
			Debug.LogError ("GameObject:"+ gameObject.name +", AchiveKey is empty");
		}
		PlayGamesPlatform.Activate();
		if (tryLogin) {
			Social.localUser.Authenticate ((bool success) => {
			});
		}
	}

	protected override void OnDetect (GameObject gObject)
	{
		if (achiveOnce && wasAchived) {
			return;
		}

		// This is set before the authentication check, so with achiveOnce a detection while signed
		// out still uses up the trigger.
		wasAchived = true;

		base.OnDetect (gObject);
		if (Social.localUser.authenticated) {
			if (achiveType == AchiveType.ReportProgress) {
				Social.ReportProgress (achiveKey, progress, (bool success) => {
				});
			}
			if (achiveType == AchiveType.IncrementAchievement) {
				PlayGamesPlatform.Instance.IncrementAchievement (achiveKey, increment, (bool success) => {
				});
			}
			// Stores progress plus increment locally, e.g. 100 + 0 = 100 with the defaults.
			PlayerPrefs.SetFloat(achiveKey, progress + increment);
		}
	}
}
