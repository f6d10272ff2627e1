/*
 * Base class for repeatable quests whose state is stored in PlayerPrefs under keys ending in
 * Key(). Subclasses supply the progress step, the reward and the target. OnLevelDone adds progress
 * and saves it. GetReward pays coins only when the quest is completed, then moves to the next
 * level, resets the amount and computes a new target.
 */
using UnityEngine;

[System.Serializable]
public abstract class Quest {

	const string LEVEL_KEY = "level_";
	const string CURRENT_AMOUNT_KEY = "currentAmount_";
	const string TARGET_AMOUNT_KEY = "targetAmount_";

	protected const int QUEST_DEFAULT_LEVEL = 1;

	protected int currentLevel = QUEST_DEFAULT_LEVEL;
	public int CurrentLevel { get { return currentLevel; } }
    
	protected int currentAmount;
	public int CurrentAmount { get { return currentAmount; } }

	protected int targetAmount;
	public int TargetAmount { get { return targetAmount; } }

	/// <summary>
	/// With targetAmount still 0, for example before Load, the quest reads as completed.
	/// </summary>
	public bool IsCompleted { get { return currentAmount >= targetAmount; } }

	public abstract string Key();
	public abstract string GetTitle();

	protected Quest() {

	}

	public virtual void OnLevelDone(Progress progress) {
		IncreaseData(progress);
		Save();
	}

	public virtual void GetReward() {
		if(IsCompleted) {
			Wallet.AddCoins(CalculateReward());
			currentLevel++;
			currentAmount = 0;
			// Runs after currentLevel++, so the new target is computed for the next level.
			targetAmount = CalculateTargetAmount();
			Save();
		}
	}

	public virtual void Load() {
		currentLevel = PlayerPrefs.GetInt(LEVEL_KEY + Key(), QUEST_DEFAULT_LEVEL);
		currentAmount = PlayerPrefs.GetInt(CURRENT_AMOUNT_KEY + Key(), 0);
		// The default target is computed only when none is saved, and it uses the level loaded on
		// the first line.
		targetAmount = PlayerPrefs.GetInt(TARGET_AMOUNT_KEY + Key(), CalculateTargetAmount());
	}

	protected virtual void Save() {
		PlayerPrefs.SetInt(LEVEL_KEY + Key(), CurrentLevel);
		PlayerPrefs.SetInt(CURRENT_AMOUNT_KEY + Key(), CurrentAmount);
		PlayerPrefs.SetInt(TARGET_AMOUNT_KEY + Key(), TargetAmount);
	}

	protected abstract void IncreaseData(Progress progress);
	public abstract int CalculateReward();
	protected abstract int CalculateTargetAmount();
}
