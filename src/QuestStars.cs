/*
 * Tracks a levelled quest that totals the stars from each Progress report. Its target and reward
 * scale with CurrentLevel.
 */
using UnityEngine;
using SmartLocalization;

public class QuestStars : Quest 
{
	public const string KEY = "Quest_Stars";

	const int FIRST_REWARD = 100;
	const int FIRST_TARGET_AMOUNT = 3;

	public QuestStars()
	{
	}

	public override string Key ()
	{
		return KEY;
	}

	protected override void IncreaseData (Progress progress)
	{
		currentAmount += progress.CountOfStars();
	}

	protected override int CalculateTargetAmount ()
	{
		// Three stars are needed per level, so level 2 needs 6.
		return FIRST_TARGET_AMOUNT * CurrentLevel;
	}

	public override int CalculateReward ()
	{
		// Level 2 pays 100 plus 25 times 1, which is 125.
		return FIRST_REWARD + 25 * (CurrentLevel-1);
	}

	#region implemented abstract members of Quest

	public override string GetTitle ()
	{
		return LanguageManager.Instance.GetTextValue ("UI_DIALOG_QUESTS_STARS_TITLE");
	}

	#endregion
}
