/*
 * Sets up a level entry from its GameObject name. It validates the object, loads the level's
 * unlock time, and points the stars, name labels and scene trigger at that name. It then invokes
 * at most one of onLock, onTimeLock or onAvailable. Update counts down any time lock on the timer
 * label and invokes onUnlock when that lock expires. Open goes through the boosts dialog when one
 * is assigned, otherwise straight into the scene.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[ExecuteInEditMode]
public class Level : MonoBehaviour {
	public Text levelName;
	public TextMesh levelNameMesh;
	public Text levelLockTimer;

	[Space]
	public Dialog boostsDialog;
	public SceneChangeTrigger boostsSceneChanger;

	[Space]
	public Level previousLevel;
	public StarShower[] stars;

	public UnityEvent onAvailable;
	public UnityEvent onLock;
	public UnityEvent onTimeLock;
	public UnityEvent onUnlock;

	private DateTime unlockTime;
	private bool wasLocked;

	private void Awake() {
		string name = gameObject.name;
		ValidateUtils.Validate(gameObject, name);
		
		unlockTime = LevelLocker.GetUnlockTime(name);
		// Seeds the edge detection in Update, so onUnlock marks only a change from locked to
		// unlocked.
		wasLocked = IsLevelTimeLocked();
		

		foreach(var star in stars) {
			star.levelName = name;
            star.enabled = true;
			star.Refresh();
		}

		if(levelName != null) {
			levelName.text = name;
		}

		if(levelNameMesh != null) {
			levelNameMesh.text = name;
		}

		var sceneChanger = GetComponent<SceneChangeTrigger>();
		if(sceneChanger != null) {
			sceneChanger.sceneName = name;
		}

		// An unfinished previous level outranks a time lock, and a null previousLevel counts as
		// open.
		if(previousLevel != null && !previousLevel.IsDone()) {
			if(onLock != null) {
				onLock.Invoke();
			}

		} else if(IsLevelTimeLocked()) {
			if(onTimeLock != null) {
				onTimeLock.Invoke();
			}

		} else {
			if(onAvailable != null) {
				onAvailable.Invoke();
			}
		}
	}

	public void Open() {

		if(boostsDialog != null) {
			string name = gameObject.name;

			if(boostsSceneChanger != null) {
				boostsSceneChanger.sceneName = name;
			}

			boostsDialog.Open ();

		} else {
			SceneChangeTrigger sceneChanger = GetComponent<SceneChangeTrigger>();

			if(sceneChanger != null) {
				sceneChanger.Enter();

			} else {
				var message = "Can't open scene no assigned SceneChangeTrigger";
				gameObject.LogError(message);
				SuperAnalytics.AnalyticsLogError(gameObject, message);
			}
		}
	}

	private void OnValidate() {
		// Rerunning Awake on inspector edits keeps labels and stars current in edit mode.
		Awake();
	}

	private bool IsLevelTimeLocked() {
		return DateTime.Now < unlockTime;
	}

	private void Update() {
		if(levelLockTimer != null){
			if(IsLevelTimeLocked()) {
				levelLockTimer.gameObject.SetActive(true);
				var timeLeft = unlockTime - DateTime.Now;
				levelLockTimer.text = TextUtils.BonusLevelLockTimer(timeLeft);
				
			} else {
				// Fires only on the first frame after unlockTime passes, not for levels already
				// open at Awake.
				if(wasLocked){
					levelLockTimer.gameObject.SetActive(false);
					if(onUnlock != null) {
						onUnlock.Invoke();
					}
				}				
			}
			// Updated only when a timer label is assigned, so without one onUnlock never fires.
			wasLocked = IsLevelTimeLocked();
		}
	}

	public bool IsDone() {
		Progress progress = ProgressSaver.Load(gameObject.name);
		return progress.Done();
	}
}
