/*
 * Shows the focused active quest in a bar that hides its own GameObject whenever there is no such
 * quest or the player is dreaming. One MEC coroutine, started in Awake on the SlowUpdate segment,
 * polls QuestsManager on every pass and copies the description, icon and value text into the bar.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using MEC;
using VelsaVel.EasyDialogue;

public class QuestDisplayBar : MonoBehaviour
{
	protected static QuestDisplayBar instance;

	[SerializeField]
	protected TextMeshProUGUI detailsText = null;
	[SerializeField]
	protected Image iconImage = null;
	[SerializeField]
	protected TextMeshProUGUI valueText = null;

	protected CoroutineHandle customUpdateHandle;

	protected void Awake()
	{
		instance = this;
		customUpdateHandle = Timing.RunCoroutine(CustomUpdate(), Segment.SlowUpdate);
	}

	protected void OnDestroy()
	{
		Timing.KillCoroutines(customUpdateHandle);
	}

	protected IEnumerator<float> CustomUpdate()
	{
		while (true)
		{
			IQuestDetails activeQuest = QuestsManager.FocusedActiveQuest;
			// Dreaming hides the bar even when a quest is focused.
			if (Player.IsDreaming)
			{
				activeQuest = null;
			}
			SyncVisuals(activeQuest);
			SetActive(activeQuest != null);
			yield return Timing.WaitForOneFrame;
		}
	}

	protected void SyncVisuals(IQuestDetails value)
	{
		// Fields are written only when they differ; with null nothing changes, and the bar is only
		// hidden.
		if (value != null)
		{
			if (detailsText.text != value.GetDescription())
			{
				detailsText.text = value.GetDescription();
			}
			if (iconImage.sprite != value.GetIcon())
			{
				iconImage.sprite = value.GetIcon();
			}
			if (valueText.text != value.GetValueDisplay())
			{
				valueText.text = value.GetValueDisplay();
			}
		}
	}

	protected void SetActive(bool value)
	{
		if (gameObject.activeSelf != value)
		{
			gameObject.SetActive(value);
		}
	}
}
