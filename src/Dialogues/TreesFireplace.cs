/*
 * Manages the player's fireplace: lighting it depends on a twig quest, and once lit the fire can
 * be used as a furnace or put out. OnInteract switches on the state, and the button handlers move
 * it between 0 (unlit), 5 and 6 (waiting for twigs) and 10 (lit). LoadDataCheck restores the
 * visuals and the active quest from a saved state.
 */
using System;
using System.Linq;
using VelsaVel.EasyDialogue;
using VelsaVel.EasyAudio;
using UnityEngine;
using EasyInventory = VelsaVel.EasyInventory;

public class TreesFireplace : QuestDialogue
{
	[SerializeField] GameObject fireplaceVisuals = null;
	[SerializeField] InteractableFurnace interactableFurnace = null;
	[SerializeField] string firstTalkD1 = "Light fire?";
	[SerializeField] string midQuestD1 = "I need more twigs...";
	[SerializeField] string secondTalkD1 = "I'll...";

	public static TreesFireplace Instance { get; private set; }

	protected override void Awake()
	{
		Instance = this;
		base.Awake();
		interactableFurnace.Allowed = false;
	}

	protected override void LoadDataCheck()
	{
		base.LoadDataCheck();
		// The visuals match the saved state and are shown only for 10 and above.
		fireplaceVisuals.SetActiveSafe(D >= 10);
		if (D.EqualsAny(5, 6))
		{
			// A saved 5 or 6 means the twig quest was running, so that quest is made active again.
			ActiveQuestIndex = 1;
		}
		if (D.Equals(15))
		{
			// State 15 has no case in OnInteract, so a saved 15 is moved back to the lit state 10.
			D = 10;
		}
	}

	protected override void OnInteract()
	{
		base.OnInteract();
		switch (d)
		{
			case 0:
				// State -1 has no case; the next state comes from OnLightFireButtons.
				ChangeDialogue(-1, firstTalkD1, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnLightFireButtons, "Yes", "No"));
				break;

			case 5:
				if (ActiveQuest.IsComplete)
				{
					LightFireWork();
				}
				else
				{
					ChangeDialogue(6, midQuestD1, Speaker.Tree);
				}
				break;

			case 6:
				EnableBar(5, false);
				break;

			case 10:
				// The choice menu is held back while any furnace is visible.
				if (!FurnacesManager.IsAnyVisible)
				{
					ChangeDialogue(-1, secondTalkD1, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnFireChoicesButton, "Use Fire", "Extinguish Fire", "Leave"));
				}
				break;
		}
	}

	void LightFireWork()
	{
		ActiveQuestIndex = 0;
		// Takes 6 twigs, shows the fire and parks at 10, the lit state.
		ChangeItems((int)EasyInventory.ItemNameID.Twig, 6, Actions.Take);
		fireplaceVisuals.SetActive(true);
		EnableBar(10, false);
	}

	void OnLightFireButtons(int pressedButtonIndex)
	{
		EnableBar(false);
		if (pressedButtonIndex == 0)
		{
			// The focused quest is remembered so that, if the twig quest is already complete and
			// the fire lights at once, focus goes back to it.
			var lastViewedQuest = QuestsManager.FocusedActiveQuest;
			ActiveQuestIndex = 1;
			if (ActiveQuest.IsComplete)
			{
				LightFireWork();
				QuestsManager.SetFocusedQuest(lastViewedQuest);
			}
			else
			{
				D = 5;
			}
		}
		else
		{
			D = 0;
		}
	}

	void OnFireChoicesButton(int pressedButtonIndex)
	{
		switch (pressedButtonIndex)
		{
			case 0:
				EnableBar(10, false);
				interactableFurnace.SetActive(true);
				break;

			case 1:
				EasyAudioCore.PlayClip("steam-puff-long", volume: .8f, range: 120, refDistance: 5, maxDistance: 25);
				interactableFurnace.DiscardAllItems();
				fireplaceVisuals.SetActive(false);
				// Putting the fire out empties the furnace and resets to 0, so lighting it again
				// starts over from the first prompt.
				EnableBar(0, false);
				break;

			case 2:
				EnableBar(10, false);
				break;
		}
	}
}
