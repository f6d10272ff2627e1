/*
 * Tracks a levelled quest that adds up caught lights from each Progress report. Its target and
 * reward both grow with CurrentLevel.
 */
using UnityEngine;

public class QuestSeeds : Quest 
{
	public const string KEY = "Quest_Seeds";

	const int FIRST_REWARD = 100;
	const int FIRST_TARGET_AMOUNT = 5;

	public QuestSeeds()
	{
	}

	public override string Key ()
	{
		return KEY;
	}

	protected override void IncreaseData (Progress progress)
	{
		currentAmount += progress.countOfCatchedLights;
	}

	protected override int CalculateTargetAmount ()
	{
		// The target grows linearly, so level 3 needs 15.
		return FIRST_TARGET_AMOUNT * CurrentLevel;
	}

	public override int CalculateReward ()
	{
		// Level 1 pays 100 and each further level adds 25, so level 3 pays 150.
		return FIRST_REWARD + 25 * (CurrentLevel-1);
	}

	#region implemented abstract members of Quest

	public override string GetTitle ()
	{
		return SmartLocalization.LanguageManager.Instance.GetTextValue ("UI_DIALOG_QUESTS_SEEDS_TITLE");
	}


	#endregion
}
