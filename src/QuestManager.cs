/*
 * Loads the three quests once in Awake and pushes their state into the QuestActors. Refresh runs
 * on Start and after each reward, and it updates only the actors whose questManager is this
 * component, each from the quest at its questIndex.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the active quests and fills the QuestActors that point at it.
/// </summary>
public class QuestManager : MonoBehaviour
{
	List<Quest> quests;

	public static List<Quest> LoadQuests()
	{
		List<Quest> quests = new List<Quest>() { new QuestSeeds(), new QuestStars(), new QuestWithoutDeath() };
		foreach (Quest quest in quests)
		{
			quest.Load();
		}
		return quests;
	}

	void Awake()
	{
		quests = LoadQuests();
	}

	void Start()
	{
		Refresh();
	}

	public List<Quest> GetActiveQuests()
	{
		return quests;
	}

	public void GetReward(int index)
	{
		quests[index].GetReward();
		Refresh();
	}

	void Refresh()
	{
		foreach (QuestActor actor in FindObjectsOfType<QuestActor>())
		{
			if (actor.questManager != this)
			{
				continue;
			}

			Quest quest = quests[actor.questIndex];
			actor.title = quest.GetTitle();
			actor.maxCount = quest.TargetAmount;
			actor.targetCount = Mathf.Min(quest.CurrentAmount, quest.TargetAmount);
			// Progress is clamped to the target, so 5 of 3 shows 3 and a full bar. A target of 0
			// counts as a full bar instead of dividing by zero.
			actor.targetFillAmount = quest.TargetAmount > 0 ? actor.targetCount / (float)quest.TargetAmount : 1;
		}
	}
}
