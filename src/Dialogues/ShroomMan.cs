/*
 * Runs the mushroom seller's conversation as a state machine on D. Each case in OnInteract shows
 * one line and passes the state that the next interaction reads. Yes/No prompts hand control to
 * OnQuest1Buttons, which picks the accept path (state 8, quest 1) or the deny path (-8).
 * Completion is checked at state 10 against ActiveQuest; after it the shrooms are taken, 50 coins
 * are added and the repeat offer starts at 15. Awake stores the object in Instance so other code
 * can reach it.
 */
using UnityEngine;
using EasyInventory = VelsaVel.EasyInventory;

public class ShroomMan : QuestDialogue
{
	public static ShroomMan Instance { get; private set; }

	public DContent talk1D1 = new DContent("Hello there! Can you help me with something?", Speaker.ShroomMan);
	public DContent talk1D2 = new DContent("As long as it doesn't involve my death...", Speaker.Tree);
	public DContent talk1D3 = new DContent("Well, you see, I'm working on some... Secret soup...", Speaker.ShroomMan);
	public DContent talk1D4 = new DContent("And all I need to finish the... Soup, is some Yellow Shrooms.", Speaker.ShroomMan);
	public DContent talk1D5 = new DContent("Bu-", Speaker.Tree);
	public DContent talk1D6 = new DContent("I know I already have some, but they just look so fine!", Speaker.ShroomMan);
	public DContent talk1D7 = new DContent("Get me 3 more and I'll pay you 50 gold coins.", Speaker.ShroomMan);
	public DContent talk1D8 = new DContent("Accept this quest?", Speaker.Tree);
	public DContent talk2D1 = new DContent("Hello again!", Speaker.ShroomMan);
	public DContent talk2D2 = new DContent("Grab me another 3 Yellow Shrooms, and you'll be 50 bucks richer!", Speaker.ShroomMan);
	public DContent talk2D3 = new DContent("Accept this quest?", Speaker.Tree);
	public DContent denyD1 = new DContent("That sounds a bit hard for me...", Speaker.Tree);
	public DContent denyD2 = new DContent("Well, I guess my... Soup, can wait", Speaker.ShroomMan);
	public DContent acceptD1 = new DContent("Sure, I'll be right back!", Speaker.Tree);
	public DContent acceptD2 = new DContent("Great! I'll be waiting!", Speaker.ShroomMan);
	public DContent midquestD1 = new DContent("Having a hard time finding the shrooms? Check in the caves...", Speaker.ShroomMan);
	public DContent completeD1 = new DContent("Alrighty, here are your shrooms.", Speaker.Tree);
	public DContent completeD2 = new DContent("Thanks! Here's your money.", Speaker.ShroomMan);

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	protected override void OnInteract()
	{
		base.OnInteract();
		switch (D)
		{
			// Quest 1 Talk 1
			case 0:
				ChangeDialogue(1, talk1D1);
				break;

			case 1:
				ChangeDialogue(2, talk1D2);
				break;

			case 2:
				ChangeDialogue(3, talk1D3);
				break;

			case 3:
				ChangeDialogue(4, talk1D4);
				break;

			case 4:
				ChangeDialogue(5, talk1D5);
				break;

			case 5:
				ChangeDialogue(6, talk1D6);
				break;

			case 6:
				ChangeDialogue(7, talk1D7);
				break;

			case 7:
				// State -99 has no case, so further interaction does nothing until a Yes/No button
				// moves the state on.
				ChangeDialogue(-99, talk1D8, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, "Yes", "No"));
				break;

			case -8:
				ChangeDialogue(-9, denyD2);
				break;

			case -9:
				// The deny path ends by parking at 0, so the next talk replays the whole
				// introduction from talk1D1.
				EnableBar(0, false);
				break;

			case 8:
				ChangeDialogue(9, acceptD2);
				break;

			case 9:
				// Parking at 10 makes the next talk run the completion check instead of repeating
				// the acceptance.
				EnableBar(10, false);
				break;

			case 10:
				if (ActiveQuest.IsComplete)
				{
					quest = 0;
					ChangeDialogue(11, completeD1);
					ChangeItems((int)EasyInventory.ItemNameID.YellowShroom, 3, Actions.Take);
				}
				else
				{
					// An incomplete quest goes back to 9, which parks at 10 again, so each visit
					// before finishing shows only the hint.
					ChangeDialogue(9, midquestD1);
				}
				break;

			case 11:
				ChangeDialogue(12, completeD2);
				// The money goes straight into MoneyManager.Balance, one interaction after the
				// shrooms are taken in state 10.
				MoneyManager.Balance += 50;
				break;

			case 12:
				// Parks at 15, where the shorter repeat offer starts.
				EnableBar(15, false);
				break;

			// Quest 2 Talk 1
			case 15:
				ChangeDialogue(16, talk2D1);
				break;

			case 16:
				ChangeDialogue(17, talk2D2);
				break;

			case 17:
				// The repeat offer reuses OnQuest1Buttons, so accepting sets quest 1 and rejoins
				// state 8. After completion, state 12 parks at 15 again and the offer repeats.
				ChangeDialogue(18, talk2D3, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, "Yes", "No"));
				break;
		}
	}

	/// <summary>
	/// Index 0 is the first label, "Yes"; any other index takes the deny path.
	/// </summary>
	void OnQuest1Buttons(int pressedIndex)
	{
		if (pressedIndex == 0)
		{
			quest = 1;
			ChangeDialogue(8, acceptD1);
		}
		else
		{
			ChangeDialogue(-8, denyD1);
		}
	}
}
