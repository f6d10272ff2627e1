/*
 * Animates one quest row. Update eases the shown count and fill bar toward targets set from
 * outside and writes "count/max" into the title format. It fires onQuestCompletedAnimationDone
 * once the count reaches maxCount. The buttons forward reward claims, and reward texts are built
 * through QuestManager using questIndex.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using SmartLocalization;

public class QuestActor : MonoBehaviour {
	[Space]
	public Text text;
	public Image progress;
	public UnityEvent onQuestCompletedAnimationDone;

	public string divider = "/";
	[Space]
	public QuestManager questManager;

	[Space]
	public float smooth = 2;

	[HideInInspector]
	public float targetFillAmount;
	[HideInInspector]
	public float count;
	[HideInInspector]
	public int maxCount;
	[HideInInspector]
	public int targetCount;
	[HideInInspector]
	public string title;
	public int questIndex;

	bool isSecondUpdate = false;
	bool onQuestCompletedInvoked = false;

	void Update() {
		// The first Update only sets the flag, so animation begins on the second frame.
		if(isSecondUpdate) {
			// Unscaled time keeps easing while timeScale is 0; at 60 fps with smooth 2, each frame
			// closes about 3.3% of the remaining gap.
			count = Mathf.Lerp(count, targetCount, Time.unscaledDeltaTime * smooth);
			text.text = string.Format(title, string.Empty + Mathf.RoundToInt(count) + divider + maxCount);
			progress.fillAmount = Mathf.Lerp(progress.fillAmount, targetFillAmount, Time.unscaledDeltaTime * smooth);

			// Lerp only approaches its target, hence the 0.01 tolerance. maxCount > 0 skips rows
			// with no target, and the flag is never reset, so this fires once.
			if(count >= maxCount - 0.01f && maxCount > 0 && onQuestCompletedAnimationDone != null && !onQuestCompletedInvoked) {
				onQuestCompletedAnimationDone.Invoke();
				onQuestCompletedInvoked = true;
			}
		}
		isSecondUpdate = true;
	}

	public void GetReward() {
		questManager.GetReward(questIndex);
	}

	public void SetButtonGetRewardText(Text text) {
		text.text = string.Format(LanguageManager.Instance.GetTextValue("UI_DIALOG_QUESTS_GET_REWARD"), questManager.GetActiveQuests()[questIndex].CalculateReward());
	}

	public void SetReceivedRewardText(Text text) {
		text.text = string.Format(LanguageManager.Instance.GetTextValue("UI_DIALOG_RECEIVED_COINS"), questManager.GetActiveQuests()[questIndex].CalculateReward());
	}
}
