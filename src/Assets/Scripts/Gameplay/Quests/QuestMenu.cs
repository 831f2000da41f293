/*
 * Pages a fixed set of QuestDetailsElement rows over the list of active quests. The menu opens on
 * quest-menu input and scrolls with arrow buttons or the mouse wheel. A once-a-second SlowUpdate
 * refetches the list from QuestsManager and toggles the quest tab through StaticDisplay, and
 * opening the menu also refetches and redraws. VisibleQuestsIndex is the first quest shown, and
 * each paging step redraws every row and both arrows. Clicking a row focuses its quest in
 * QuestsManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem;
using VelsaVel.EasyDialogue;
using VelsaVel.EasyAudio;

public class QuestMenu : BasicUI
{
	public static QuestMenu Instance { get; private set; }

	[SerializeField]
	private GameObject container = null;
	[Space(4)]
	[SerializeField]
	private TextMeshProUGUI headerText = null;
	[Space(6)]
	[SerializeField]
	private Button previousButton = null;
	[SerializeField]
	private Button nextButton = null;

	private QuestDetailsElement[] visibleQuestElements;
	private List<IQuestDetails> activeQuests = new List<IQuestDetails>();
	private int visibleQuestsIndex;

	private int TotalVisibleQuestElements => visibleQuestElements.Length;

	public override bool IsVisible => container.activeSelf;

	/// <summary>
	/// The menu can open only when the base allows it, the player is not dreaming, and at least one
	/// quest is active.
	/// </summary>
	protected override bool IsAllowed => base.IsAllowed && !Player.IsDreaming && activeQuests.Count > 0;

	public int VisibleQuestsIndex
	{
		get
		{
			// Clamped on read too, since SlowUpdate can shrink the list after the index was
			// stored.
			return Mathf.Clamp(visibleQuestsIndex, 0, MaximumVisibleQuestIndex);
		}
		set
		{
			visibleQuestsIndex = Mathf.Clamp(value, 0, MaximumVisibleQuestIndex);
		}
	}

	private int MaximumVisibleQuestIndex
	{
		get
		{
			// The last start index that still fills every row: 5 quests and 3 rows give 2, which
			// shows quests 3 to 5, and fewer quests than rows give 0.
			return Mathf.Max(0, activeQuests.Count - visibleQuestElements.Length);
		}
	}

	protected override void Awake()
	{
		Instance = this;
		base.Awake();
		// Rows are collected once, so their count and order fix the page size.
		visibleQuestElements = GetComponentsInChildren<QuestDetailsElement>();
		SetActive(false);
		InvokeRepeating("SlowUpdate", 1f, 1f);
		InputManager.UI.Actions.QuestMenu.performed += OnQuestMenuInputDown;
		InputManager.Mouse.Actions.Scroll.performed += OnScrollInput;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		InputManager.UI.Actions.QuestMenu.performed -= OnQuestMenuInputDown;
		InputManager.Mouse.Actions.Scroll.performed -= OnScrollInput;
	}

	private void UpdateActiveQuests()
	{
		activeQuests = QuestsManager.GetActiveQuests();
	}

	protected override void OnValidExitInputDown()
	{
		base.OnValidExitInputDown();
		if (IsVisible)
		{
			SetActive(false);
			UseCurrentInputEvent();
		}
	}

	private void OnQuestMenuInputDown(InputAction.CallbackContext obj)
	{
		if (IsAllowed)
		{
			UseCurrentInputEvent();
			SetActive(!IsVisible);
		}
	}

	private void OnScrollInput(InputAction.CallbackContext obj)
	{
		if (IsVisible)
		{
			int scroll = InputManager.Mouse.Scroll;
			// Each scroll unit is one paging step: a positive value pages back and a negative
			// value pages forward.
			while (scroll != 0)
			{
				if (scroll > 0)
				{
					PreviousButton();
					scroll--;
				}
				else
				{
					NextButton();
					scroll++;
				}
			}
		}
	}

	public override void SetActive(bool value)
	{
		base.SetActive(value);
		if (value)
		{
			// Quests are refetched and drawn before the container is shown.
			UpdateActiveQuests();
			UpdateVisuals();
		}
		container.SetActiveSafe(value);
	}

	public void ToggleActiveStatus()
	{
		SetActive(!IsVisible);
	}

	private void SlowUpdate()
	{
		UpdateActiveQuests();
		TabActiveCheck();
	}

	private void TabActiveCheck()
	{
		StaticDisplay.SetQuestTabActive(IsAllowed);
	}

	public void PreviousButton()
	{
		VisibleQuestsIndex--;
		PlayArrowButtonAudioClip(previousButton);
		UpdateVisibleQuests();
	}

	public void NextButton()
	{
		VisibleQuestsIndex++;
		PlayArrowButtonAudioClip(nextButton);
		UpdateVisibleQuests();
	}

	public void SetFocusedQuest(QuestDetailsElement element)
	{
		if (element.IsValid)
		{
			PlayAudioClip(ClipType.Click);
			QuestsManager.SetFocusedQuest(element.ActiveQuest);
		}
		else
		{
			PlayAudioClip(ClipType.Error);
		}
	}

	private void UpdateVisuals()
	{
		headerText.text = "Active Quests (" + activeQuests.Count + ")";
		UpdateVisibleQuests();
		UpdateArrowButtonsStates();
	}

	private void UpdateVisibleQuests()
	{
		for (int i = 0; i < visibleQuestElements.Length; i++)
		{
			int num = VisibleQuestsIndex + i;
			// Rows past the end of the list get null and are blanked; the number shown is 1-based.
			IQuestDetails contract = ((num < activeQuests.Count) ? activeQuests[num] : null);
			visibleQuestElements[i].SetDetails(contract, num + 1);
		}
		UpdateArrowButtonsStates();
	}

	private void UpdateArrowButtonsStates()
	{
		SetArrowButtonActive(VisibleQuestsIndex > 0, previousButton);
		SetArrowButtonActive(VisibleQuestsIndex < MaximumVisibleQuestIndex, nextButton);
	}

	private void SetArrowButtonActive(bool active, params Button[] buttons)
	{
		foreach (Button button in buttons)
		{
			if (button != null && button.interactable != active)
			{
				button.interactable = active;
			}
		}
	}

	private void PlayArrowButtonAudioClip(Button button)
	{
		// The clip follows the button's interactable state as set by the last refresh, before this
		// step's redraw.
		PlayAudioClip((button.interactable) ? ClipType.SwitchPage : ClipType.CantSwitchPage);
	}

	private void PlayAudioClip(ClipType type)
	{
		switch (type)
		{
		case ClipType.Click:
			EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.ClickSmooth);
			break;
		case ClipType.Error:
			EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.Error0);
			break;
		}
	}
}
