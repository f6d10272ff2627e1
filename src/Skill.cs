/*
 * Base behaviour for a consumable timed power-up, with a charge count, a purchasable level and a
 * per-level duration table supplied by subclasses. Start loads the level and hides the object
 * unless the skill is available and has charges, or forceActive is set. Activate spends one charge
 * and sets an end time on the unscaled clock. Update then reports progress to OnInvoking each
 * frame and fires the deactivation events once time is up. BuyNextLevel spends Wallet coins,
 * raises the level and lets the subclass persist it.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;


public abstract class Skill : MonoBehaviour
{
	public Text counter;
	public Animator playerAnimator;

	public UnityEvent onActivate;

	public UnityEvent onDeactivate;
	public UnityEvent onDeactivateLast;

	[Space]
	public bool forceActive;

	public UnityEvent update;

	public UnityEvent onBuy;
	public UnityEvent onMaxLevel;

	private bool isActive;

	private float endTime;

	private bool tutorial;
	private float tutorialDuration;

	public int Count { get; set; }

	private int level = 1;

	public int Level {
		get {
			return level;
		}
	}

	public bool IsActive {
		get {
			return isActive;
		}
	}

	protected abstract void SaveLevel();
	protected abstract int LevelUpPrice();
	protected abstract float NextLevelDurationUpgrade();

	protected abstract int GetLevel_private();
	protected abstract bool IsAvailable_private();
	protected abstract List<float> GetDurations_private();

	protected virtual void Start()
	{
		if (GetAnimatorVariable() != null && playerAnimator == null)
			gameObject.LogError("Player Animator is null");

		level = GetLevel_private();

		// Count must already be set, for example through ReceiveMenuData, before Start runs;
		// otherwise a non-forced skill with no charges hides itself.
		gameObject.SetActive(IsAvailable_private() && Count > 0 || forceActive);

		UpdateUI();

		if (update != null)
			update.Invoke();

		// A negative price marks the top level, so a skill that is already maxed fires onMaxLevel
		// at startup.
		if (LevelUpPrice() < 0 && onMaxLevel != null)
			onMaxLevel.Invoke();
	}

	public void ActivateTutorial(float duration)
	{
		tutorial = true;
		tutorialDuration = duration;
	}

	/// <summary>
	/// The entry at Level - 1 is the current level's length, clamped to the last table entry, so with
	/// durations {1, 2} level 1 gives 1 second, level 2 gives 2 and level 5 still gives 2.
	/// </summary>
	protected float GetDuration()
	{
		if (tutorial)
			return tutorialDuration;

		List<float> durations = GetDurations_private();
		return durations[Mathf.Min(durations.Count - 1, Level - 1)];
	}

	public abstract void ReceiveMenuData(MenuDataReceiver receiver);

	protected virtual string GetAnimatorVariable()
	{
		return null;
	}

	protected virtual void OnActivated()
	{
	}

	protected virtual void OnInvoking(float percent)
	{
	}

	public virtual void BuyNextLevel()
	{
		int levelUpPrice = LevelUpPrice();

		// The level rises only when a price exists and the balance covers it; AddCoins with the
		// negated price debits the wallet.
		if (levelUpPrice >= 0 && Wallet.Coins >= levelUpPrice) {
			Wallet.AddCoins(-levelUpPrice);
			level++;

			SaveLevel();

			if (onBuy != null)
				onBuy.Invoke();

			if (update != null)
				update.Invoke();

			// Checked again after the increment, so buying the last level fires onMaxLevel
			// straight away.
			if (LevelUpPrice() < 0 && onMaxLevel != null)
				onMaxLevel.Invoke();
		}
	}

	public void SetLevelText(Text text)
	{
		text.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("UI_DIALOG_SHOP_SKILL_LEVEL"), Level);
	}

	public void SetLevelUpInfoText(Text text)
	{
		float duration = NextLevelDurationUpgrade();

		if (duration > 0)
			text.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("UI_DIALOG_SHOP_SKILL_UPDATE_INFO"), duration);
		else
			text.text = SmartLocalization.LanguageManager.Instance.GetTextValue("UI_DIALOG_SHOP_SKILL_MAX");
	}

	public void SetLevelUpPriceText(Text text)
	{
		int price = LevelUpPrice();

		if (price >= 0)
			text.text = TextUtils.Coins(price);
		else
			text.text =  SmartLocalization.LanguageManager.Instance.GetTextValue("UI_DIALOG_SHOP_SKILL_MAX");
	}

	public void SetReceivedText(Text text)
	{
		text.text =  string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("UI_DIALOG_RECEIVED_SKILL_UPDATE"), Level);
	}

	protected virtual void Update()
	{
		if (IsActive) {
			if (GetAnimatorVariable() != null && playerAnimator) {
				playerAnimator.SetFloat(
					GetAnimatorVariable(),
					endTime - Time.unscaledTime
				);
			}

			// Elapsed is the duration minus the remaining time, floored at 0. With duration 4 and
			// 3 s left, elapsed 1 gives percent 0.25. A zero elapsed value reports 1.
			float elapsed = Mathf.Max(0, GetDuration() - (endTime - Time.unscaledTime));
			float percent = elapsed == 0 ? 1.0f : elapsed / GetDuration();

			OnInvoking(percent);

			// OnInvoking has already run for this frame, so subclasses see elapsed reach the full
			// duration once before the skill goes inactive.
			if (endTime <= Time.unscaledTime) {
				isActive = false;

				if (onDeactivate != null)
					onDeactivate.Invoke();

				// Fires only when no charges remain as the run ends.
				if (Count <= 0 && onDeactivateLast != null)
					onDeactivateLast.Invoke();
			}
		}
	}

	public void UpdateUI()
	{
		if (counter)
			counter.text = string.Empty + Count;
	}

	public void Activate()
	{
		if (Count > 0 && IsActive == false) {
			isActive = true;
			// Unscaled time keeps the run in real seconds regardless of any game time scaling.
			endTime = Time.unscaledTime + GetDuration();
			Count--;

			UpdateUI();
			OnActivated();

			if (onActivate != null)
				onActivate.Invoke();
		}
	}
}
