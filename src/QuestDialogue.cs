/*
 * Adds a one-based active quest index to Dialogue, where 0 means no quest. Changing the index
 * deactivates the old quest and activates the new one, and quest and Quest are aliases for the
 * same index. Interacting also refocuses the active quest.
 */
using VelsaVel.EasyInventory;
using UnityEngine;


public class QuestDialogue : Dialogue
{
	private int activeQuestIndex;

	public int ActiveQuestIndex
	{
		get
		{
			return activeQuestIndex;
		}
		set
		{
			// Example: moving from 1 to 2 deactivates quests[0] and activates quests[1]; setting 0
			// or less only deactivates the current quest.
			if (value > 0)
			{
				if (activeQuestIndex > 0)
				{
					SetQuestActive(activeQuestIndex, value: false);
				}
				SetQuestActive(value, value: true);
			}
			else
			{
				SetQuestActive(activeQuestIndex, value: false);
			}
			activeQuestIndex = value;
		}
	}

	protected int quest
	{
		get
		{
			return ActiveQuestIndex;
		}
		set
		{
			ActiveQuestIndex = value;
		}
	}

	protected int Quest
	{
		get
		{
			return ActiveQuestIndex;
		}
		set
		{
			ActiveQuestIndex = value;
		}
	}

	protected override void OnInteract()
	{
		base.OnInteract();
		FocusActiveQuest();
	}

	protected void SetQuestActive(int quest, bool value)
	{
		// Converts the one-based index to an array slot, so indexes 0 or less, or past the end of
		// quests, are silently ignored.
		int num = quest - 1;
		if (num >= 0 && num < quests.Length)
		{
			quests[num].SetActive(value);
		}
	}

	public void FocusActiveQuest()
	{
		if (ActiveQuest != null)
		{
			QuestsManager.SetFocusedQuest(ActiveQuest);
		}
	}
}
