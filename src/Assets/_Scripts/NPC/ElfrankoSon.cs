/*
 * Drives this character's conversation as a chain of numbered cases. Each interaction runs the
 * case matching D, shows one line and moves D on, and the button callbacks choose a branch when
 * the player answers. The chain runs through three fruit quests in order (apples, currant berries,
 * strawberries), then a repeat strawberry deal, then a corn-buying loop that never ends. Each
 * quest is started by setting Quest in a button callback, checked through ActiveQuest.IsComplete
 * on a later visit, and reset to 0 when handed in. A timed check moves a player who turned the
 * repeat deal down on to the buying loop.
 */
using UnityEngine;
public class ElfrankoSon : QuestDialogue
{
	public static ElfrankoSon instance { get; private set; }
	protected override void Awake()
	{
		base.Awake();
		instance = this;

		// This check runs once, 100 seconds after Awake. If D is then -41 or -42 (the
		// declined-deal cases), it moves D to the buying loop. Case -41 schedules a second check.
		Invoke("SkipStrawberryQuestCheck", 100f);
	}
	#region Quest dialogue

	//First talk to him
	public string firstTalkD1;
	/// <summary>
	/// firstTalkD1 to D6 are shown in order by cases 0 to 5. Like all of these public strings,
	/// their text comes from Unity's serialized fields.
	/// </summary>
	public string firstTalkD2;
	public string firstTalkD3;
	public string firstTalkD4;
	public string firstTalkD5;
	public string firstTalkD6;

	//Asking for apples quest
	public string acceptAppleD1;
	public string acceptAppleD2;

	public string denyAppleD1;
	public string denyAppleD2;

	/// <summary>
	/// Shown each time case 15 finds the apple quest not yet complete.
	/// </summary>
	public string midquestApple;
	public string completeAppleD1;
	public string completeAppleD2;

	//Asking for Currant Berry quest
	public string secondTalkD1;
	public string secondTalkD2;
	public string secondTalkD3;

	public string acceptCurrantBerryD1;
	public string acceptCurrantBerryD2;

	public string denyCurrantBerryD1;
	public string denyCurrantBerryD2;

	public string midquestCurrantBerry;
	public string completeCurrantBerryD1;
	public string completeCurrantBerryD2;

	//Asking for straw berry(1)
	public string thirdTalkD1;
	public string thirdTalkD2;
	public string thirdTalkD3;

	public string acceptStrawBerryD1;
	public string acceptStrawBerryD2;
	public string acceptStrawBerryD3;

	public string denyStrawBerryD1;
	public string denyStrawBerryD2;

	/// <summary>
	/// Also reused by case 57 as the reminder for the repeat strawberry deal.
	/// </summary>
	public string midquestStrawBerry;
	public string completeStrawBerryD1;
	public string completeStrawBerryD2;

	/// <summary>
	/// completeStrawBerryD3 to D7 carry the hand-in talk through cases 46 to 50, and D7 comes with
	/// the buttons for the repeat deal.
	/// </summary>
	public string completeStrawBerryD3;
	public string completeStrawBerryD4;
	public string completeStrawBerryD5;
	public string completeStrawBerryD6;
	public string completeStrawBerryD7;

	//Asking for strawberry (2)

	public string accpetNewStrawBerryD1;
	public string accpetNewStrawBerryD2;

	public string denyNewStrawBerryD1;
	public string denyNewStrawBerryD2;

	public string midquestNewStrawBerry;
	public string completeNewStrawBerryD1;
	public string completeNewStrawBerryD2;

	#endregion
	#region Buy Dialogue
	/// <summary>
	/// Lines for the buying loop, which starts at case 65.
	/// </summary>
	public string buyTalkD1;
	public string buyTalkD2;

	public string buyYesD1;
	public string buyYesD2;

	public string buyYesNoD1;
	public string buyYesNoD2;
	public string buyYesNoD3;

	public string buyNoD1;
	public string buyNoD2;
	public string buyNoD3;
	public string buyNoD4;
	#endregion

	/// <summary>
	/// Runs the case for the current D after the base handling. Positive cases follow the accepted
	/// path. Negative cases are declined branches that count down (-10 then -11) and then send D
	/// back to the start of the talk that led to the question. Prompts with buttons pass a case
	/// number that has no branch here (6, 24, 34, 51, 64), so interacting does nothing in this
	/// switch until a button callback picks the next case.
	/// </summary>
	protected override void OnInteract()
	{
		base.OnInteract();
		switch (D)
		{
			case 0:
				ChangeDialogue(firstTalkD1, Speaker.ElfrankoSon);
				D++;
				break;
			case 1:
				ChangeDialogue(firstTalkD2, Speaker.Tree);
				D++;
				break;
			case 2:
				ChangeDialogue(firstTalkD3, Speaker.ElfrankoSon);
				D++;
				break;
			case 3:
				ChangeDialogue(firstTalkD4, Speaker.ElfrankoSon);
				D++;
				break;
			case 4:
				ChangeDialogue(firstTalkD5, Speaker.ElfrankoSon);
				D++;
				break;
			case 5:
				// OnQuest1Buttons moves on from here, to 10 on Yes or -10 on No.
				ChangeDialogue(6, firstTalkD6, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, "Yes", "No"));
				break;
			case 10:
				ChangeDialogue(acceptAppleD2, Speaker.ElfrankoSon);
				D++;
				break;
			case 11:
				// Ends the exchange and parks D at 15, so the next visit checks the apple quest.
				EnableBar(false);
				D = 15;
				break;
			case -10:
				ChangeDialogue(denyAppleD2, Speaker.ElfrankoSon);
				D--;
				break;
			case -11:
				EnableBar(false);
				// Declining resets to case 0, so the whole first talk replays next time.
				D = 0;
				break;
			case 15:
				// When complete: clear Quest, take the 3 green apples and go on to payment at 20.
				// Otherwise show the reminder and go to 16, which parks back at 15, so every later
				// visit checks again.
				if(ActiveQuest.IsComplete)
				{
					Quest = 0;
					ChangeDialogue(completeAppleD1, Speaker.Tree);
					ChangeItems((int)ItemID.Green_Apple, 3, Actions.Take);
					D = 20;
					break;
				}
				else
				{
					EnableBar(true);
					ChangeDialogue(midquestApple, Speaker.ElfrankoSon);
					D = 16;
				}
				break;
			case 16:
				EnableBar(false);
				D = 15;
				break;
			case 20:
				ChangeDialogue(completeAppleD2, Speaker.ElfrankoSon);
				// Pays 25 for the apples.
				Dialogue.ChangeMoney(25);
				D = 21;
				break;
			case 21:
				EnableBar(true);
				ChangeDialogue(secondTalkD1, Speaker.ElfrankoSon);
				D++;
				break;
			case 22:
				ChangeDialogue(secondTalkD2, Speaker.ElfrankoSon);
				D++;
				break;
			case 23:
				// OnQuest2Buttons continues at 25 or -20.
				ChangeDialogue(24, secondTalkD3, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnQuest2Buttons, "Yes", "No"));
				break;
			case 25:
				ChangeDialogue(acceptCurrantBerryD2, Speaker.ElfrankoSon);
				D++;
				break;
			case 26:
				EnableBar(false);
				D = 27;
				break;
			case -20:
				ChangeDialogue(denyCurrantBerryD2, Speaker.ElfrankoSon);
				D--;
				break;
			case -21:
				EnableBar(false);
				D = 21;
				break;
			case 27:
				// Same pattern as case 15. 7 berries are taken on completion and 40 is paid at
				// case 30.
				if(ActiveQuest.IsComplete)
				{
					Quest = 0;
					ChangeDialogue(completeCurrantBerryD1, Speaker.Tree);
					ChangeItems((int)ItemID.Berry, 7, Actions.Take);
					D = 30;
					break;
				}
				else
				{
					ChangeDialogue(midquestCurrantBerry, Speaker.ElfrankoSon);
					D = 28;
				}
				break;
			case 28:
				EnableBar(false);
				D = 27;
				break;
			case 30:
				Dialogue.ChangeMoney(40);
				ChangeDialogue(completeCurrantBerryD2, Speaker.ElfrankoSon);
				D = 31;
				break;
			case 31:
				EnableBar(true);
				ChangeDialogue(thirdTalkD1, Speaker.ElfrankoSon);
				D++;
				break;
			case 32:
				ChangeDialogue(thirdTalkD2, Speaker.ElfrankoSon);
				D++;
				break;
			case 33:
				// OnQuest3Buttons continues at 35 or -30.
				ChangeDialogue(34, thirdTalkD3, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnQuest3Buttons, "Yes", "No"));
				break;
			case 35:
				ChangeDialogue(acceptStrawBerryD2, Speaker.ElfrankoSon);
				D++;
				break;
			case 36:
				ChangeDialogue(acceptStrawBerryD3, Speaker.Tree);
				D++;
				break;
			case 37:
				EnableBar(false);
				D = 40;
				break;
			case -30:
				ChangeDialogue(denyStrawBerryD2, Speaker.ElfrankoSon);
				D--;
				break;
			case -31:
				EnableBar(false);
				D = 31;
				break;
			case 40:
				// Completion clears Quest and runs the longer talk of cases 45 to 50, which ends
				// on the repeat-deal offer.
				if (ActiveQuest.IsComplete)
				{
					Quest = 0;
					ChangeDialogue(completeStrawBerryD1, Speaker.Tree);
					D = 45;
					break;
				}
				else
				{
					ChangeDialogue(midquestStrawBerry, Speaker.ElfrankoSon);
					D = 41;
				}
				break;
			case 41:
				EnableBar(false);
				D = 40;
				break;
			case 45:
				ChangeDialogue(completeStrawBerryD2, Speaker.ElfrankoSon);
				D = 46;
				break;
			case 46:
				ChangeDialogue(completeStrawBerryD3, Speaker.Tree);
				D = 47;
				break;
			case 47:
				ChangeDialogue(completeStrawBerryD4, Speaker.ElfrankoSon);
				D = 48;
				break;
			case 48:
				ChangeDialogue(completeStrawBerryD5, Speaker.Tree);
				D = 49;
				break;
			case 49:
				ChangeDialogue(completeStrawBerryD6, Speaker.ElfrankoSon);
				D = 50;
				break;
			case 50:
				// The first button accepts the repeat deal at 55, and the second declines at -40.
				ChangeDialogue(51, completeStrawBerryD7, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnQuest4Buttons, "Get another strawberry", "Forget the deal"));
				break;

			case 55:
				ChangeDialogue(accpetNewStrawBerryD2, Speaker.ElfrankoSon);
				D = 56;
				break;
			case 56:
				EnableBar(false);
				D = 57;
				break;
			case -40:
				ChangeDialogue(denyNewStrawBerryD2, Speaker.ElfrankoSon);
				D = -41;
				break;
			case -41:
				// Parks D at -42, which has no branch, so this switch does nothing until
				// SkipStrawberryQuestCheck runs 300 seconds later and moves D to 65.
				EnableBar(-42, false);
				Invoke("SkipStrawberryQuestCheck", 300f);
				break;
			case 57:
				if (ActiveQuest.IsComplete)
				{
					Quest = 0;
					ChangeDialogue(completeNewStrawBerryD1, Speaker.Tree);
					// Takes 4 strawberries; the 30 is paid at case 60.
					ChangeItems((int)ItemID.Strawberry, 4, Actions.Take);
					D = 60;
				}
				else
				{
					ChangeDialogue(midquestStrawBerry, Speaker.ElfrankoSon);
					D = 58;
				}
				break;
			case 58:
				EnableBar(false);
				D = 57;
				break;
			case 60:
				Dialogue.ChangeMoney(30);
				ChangeDialogue(completeNewStrawBerryD2, Speaker.ElfrankoSon);
				D = 61;
				break;
			case 61:
				// Sets the doneAllChefSonQuests flag, then parks D at 65, where the buying loop
				// begins.
				StatsAndAchievements.getInstance.doneAllChefSonQuests = true;
				EnableBar(false);
				D = 65;
				break;
			case 65:
				EnableBar(true);
				ChangeDialogue(buyTalkD1, Speaker.ElfrankoSon);
				D = 66;
				break;
			case 66:
				// OnBuyButtons picks 67, -100 or -55. Each of those branches ends back at 65, so
				// the offer repeats.
				ChangeDialogue(64, buyTalkD2, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnBuyButtons, "Yes", "No"));
				break;
			case 67:
				// The 5 cash was already taken in OnBuyButtons before this case hands over one
				// corn.
				ChangeItems((int)ItemID.corn, 1, Actions.Give);
				ChangeDialogue(buyYesD2, Speaker.ElfrankoSon);
				D = 68;
				break;
			case 68:
				EnableBar(false);
				D = 65;
				break;
			case -100:
				ChangeDialogue(buyYesNoD2, Speaker.ElfrankoSon);
				D = -101;
				break;
			case -101:
				ChangeDialogue(buyYesNoD3, Speaker.ElfrankoSon);
				D = -102;
				break;
			case -102:
				EnableBar(false);
				D = 65;
				break;
			case -55:
				ChangeDialogue(buyNoD2, Speaker.ElfrankoSon);
				D = -56;
				break;
			case -56:
				ChangeDialogue(buyNoD3, Speaker.Tree);
				D = -57;
				break;
			case -57:
				ChangeDialogue(buyNoD4, Speaker.ElfrankoSon);
				D = -58;
				break;
			case -58:
				EnableBar(false);
				D = 65;
				break;
		}
	}

	/// <summary>
	/// Acts only when D is -41 or -42, moving it to 65. Any other value is left alone.
	/// </summary>
	void SkipStrawberryQuestCheck()
	{
		if(D == -41 || D == -42)
		{
			D = 65;
		}
	}

	/// <summary>
	/// Answers case 5. Index 0 starts quest 1 and goes to 10, index 1 goes to -10, and any other
	/// index does nothing.
	/// </summary>
	void OnQuest1Buttons(int pressedButtonIndex)
	{
		switch (pressedButtonIndex)
		{
			case 0:
				Quest = 1;
				ChangeDialogue(10, acceptAppleD1, Speaker.Tree);
				break;
			case 1:
				ChangeDialogue(-10, denyAppleD1, Speaker.Tree);
				break;
		}
	}

	/// <summary>
	/// Index 0 starts quest 2 and goes to 25; index 1 goes to -20.
	/// </summary>
	void OnQuest2Buttons(int pressedButtonIndex)
	{
		switch (pressedButtonIndex)
		{
			case 0:
				Quest = 2;
				ChangeDialogue(25, acceptCurrantBerryD1, Speaker.Tree);
				break;
			case 1:
				ChangeDialogue(-20, denyCurrantBerryD1, Speaker.Tree);
				break;
		}
	}

	/// <summary>
	/// Index 0 starts quest 3 and goes to 35; index 1 goes to -30.
	/// </summary>
	void OnQuest3Buttons(int pressedButtonIndex)
	{
		switch (pressedButtonIndex)
		{
			case 0:
				Quest = 3;
				ChangeDialogue(35, acceptStrawBerryD1, Speaker.Tree);
				break;
			case 1:
				ChangeDialogue(-30, denyStrawBerryD1, Speaker.Tree);
				break;
		}
	}
	/// <summary>
	/// Index 0 starts quest 4 and goes to 55; index 1 goes to -40.
	/// </summary>
	void OnQuest4Buttons(int pressedButtonIndex)
	{
		switch (pressedButtonIndex)
		{
			case 0:
				Quest = 4;
				ChangeDialogue(55, accpetNewStrawBerryD1, Speaker.Tree);
				break;
			case 1:
				ChangeDialogue(-40, denyNewStrawBerryD1, Speaker.Tree);
				break;
		}
	}
	void OnBuyButtons(int pressedButtonIndex)
	{
		switch (pressedButtonIndex)
		{
			case 0:
				// A purchase needs at least 5 cash. With exactly 5 it goes through and leaves 0.
				// With 4, the refusal branch at -100 runs and nothing is charged.
				if(Dialogue.Cash >= 5)
				{
					Dialogue.ChangeMoney(-5);
					ChangeDialogue(67, buyYesD1, Speaker.Tree);
				}
				else
				{
					ChangeDialogue(-100, buyYesNoD1, Speaker.Tree);
				}
				break;
			case 1:
				ChangeDialogue(-55, buyNoD1, Speaker.Tree);
				break;
		}
	}

}
