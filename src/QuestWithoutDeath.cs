/*
 * Tracks a levelled quest that counts Progress reports with no deaths. Its target and reward scale
 * with CurrentLevel.
 */
using UnityEngine;
using SmartLocalization;

public class QuestWithoutDeath : Quest 
{
	public const string KEY = "Quest_Without_Death";

	const int FIRST_REWARD = 100;
	const int FIRST_TARGET_AMOUNT = 1;

	public QuestWithoutDeath()
	{
	}

	public override string Key ()
	{
		return KEY;
	}

	protected override void IncreaseData (Progress progress)
	{
		// Adds one only when countOfDeath is zero; a report with deaths adds nothing and does not
		// reset the count.
		currentAmount += progress.countOfDeath == 0 ? 1 : 0;
	}

	protected override int CalculateTargetAmount ()
	{
		// One deathless report is needed per level, so level 4 needs 4.
		return FIRST_TARGET_AMOUNT * CurrentLevel;
	}

	public override int CalculateReward ()
	{
		return FIRST_REWARD + 25 * (CurrentLevel-1);
	}

	#region implemented abstract members of Quest

	public override string GetTitle ()
	{
		return LanguageManager.Instance.GetTextValue ("UI_DIALOG_QUESTS_LEVELS_TITLE");
	}
	#endregion
}
