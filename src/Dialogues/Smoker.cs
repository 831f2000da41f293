/*
 * Runs the jam maker's branching conversation as a state machine on D. Each case shows one line
 * and passes the state the next interaction reads. Negative states are refusal, lie and threat
 * branches that meet at -6, which restarts the talk from 0. Yes/No prompts hand control to the
 * On...Buttons handlers, which choose the branch and set quest and the reward. Quest 1 is tied to
 * the ingredient flag, written into the active quest through HasFoundIngredient and
 * UpdateQuestValues. Quest 2 asks for 10 Glow Fruit. After both quests the talk settles into a
 * repeating jam sale at 4 coins per jar.
 */
using VelsaVel.EasyDialogue;
using UnityEngine;
using EasyInventory = VelsaVel.EasyInventory;

public class Smoker : QuestDialogue
{
	public static Smoker Instance { get; private set; }

	// ----- Meet and greet -----
	public DContent talk1D1 = new DContent("Hey, you wouldn’t happen to know the inventor of jubilee jam would you?", Speaker.Smoker);
	public DContent talk1D2 = new DContent("Uh, why do you ask?", Speaker.Tree);
	public DContent talk1D3 = new DContent("I have some, uh... Questions for him...", Speaker.Smoker);
	public DContent talk1D4 = new DContent("Do I know him?", Speaker.Tree);

	public DContent knowNo1D1 = new DContent("Sorry, I don’t know him.", Speaker.Tree);
	public DContent knowNo1D2 = new DContent("Figures, come on back if you learn anything.", Speaker.Smoker);
	public DContent knowLie1D1 = new DContent("Duh, everyone knows him.", Speaker.Tree);
	public DContent knowLie1D2 = new DContent("You seem too eager...", Speaker.Smoker);
	public DContent knowLie1D3 = new DContent("If you say you know him, then what’s his name?", Speaker.Smoker);
	public DContent knowLie1D4 = new DContent("Uh, it’s um uahch... Bob?", Speaker.Tree);
	public DContent knowLie1D5 = new DContent("WRONG! FLEE BEFORE MY WRATH DESCENDS UPON YOU!", Speaker.Smoker);
	public DContent knowYes1D1 = new DContent("Yes, I know him, and no, I don’t murder people for a living.", Speaker.Tree);
	public DContent knowYes1D2 = new DContent("Well, what about... Like close to a murder but not quite?", Speaker.Smoker);
	public DContent knowYes1D3 = new DContent("Well, let me hear the plan first.", Speaker.Tree);
	public DContent knowYes1D4 = new DContent("I need someone to find out what the secret ingredient for his jam is.", Speaker.Smoker);
	public DContent knowYes1D5 = new DContent("Using any means necessary...", Speaker.Smoker);
	public DContent knowYes1D6 = new DContent("You up for a job like this? I’m paying 60 gold coins.", Speaker.Smoker);
	public DContent knowYes1D7 = new DContent("Accept this quest?", Speaker.Tree);

	// ----- Quest 1A -----
	public DContent deny1AD1 = new DContent("I don’t beat up old people for money.", Speaker.Tree);
	public DContent deny1AD2 = new DContent("Fine, I’ll pay more idiot. 70 sound good?", Speaker.Smoker);

	// ----- Quest 1B -----
	public DContent deny1BD1 = new DContent("Sorry pal, I’m not going to stoop lower than a bum like you...", Speaker.Tree);
	public DContent deny1BD2 = new DContent("Well then, pretend I didn’t ask.", Speaker.Smoker);
	public DContent deny1BD3 = new DContent("What about if I tell the ranger?", Speaker.Tree);
	public DContent deny1BD4 = new DContent("WHAT ABOUT IF I KILL YOU!?", Speaker.Smoker);
	public DContent deny1BD5 = new DContent("Fine, just calm down before someone gets hurt...", Speaker.Tree);

	public DContent accept1D1 = new DContent("Fine, I’ll be right back with that secret ingredient.", Speaker.Tree);
	public DContent accept1D2 = new DContent("Good, good...", Speaker.Smoker);
	public DContent midquest1D1 = new DContent("Did you uh, figure it out yet?", Speaker.Smoker);
	public DContent midquest1D2 = new DContent("No, considering he’s standing in the middle of town. Too many witnesses!", Speaker.Tree);
	public DContent midquest1D3 = new DContent("Well, you’ll figure something out.", Speaker.Smoker);
	public DContent complete1D1 = new DContent("So, turns out the secret ingredient was a simple Glow Fruit.", Speaker.Tree);
	public DContent complete1D2 = new DContent("Great work! One question, is he still alive?", Speaker.Smoker);
	public DContent complete1D3 = new DContent("Yeah.", Speaker.Tree);
	public DContent complete1D4 = new DContent("Crud. Well at least I can start my own batch now.", Speaker.Smoker);
	public DContent complete1D5 = new DContent("Can you run and grab 10 of those glowy veggies for me?", Speaker.Smoker);
	public DContent complete1D6 = new DContent("I’ll give you 30 bucks.", Speaker.Smoker);
	public DContent complete1D7 = new DContent("Accept this quest?", Speaker.Tree);

	// ----- Quest 2 -----
	public DContent deny2D1 = new DContent("Sorry, you called em veggies, they are fruit. That’s a deal breaker.", Speaker.Tree);
	public DContent deny2D2 = new DContent("You are VERY PICKY! Come back later when you're in a better mood.", Speaker.Smoker);
	public DContent accept2D1 = new DContent("Sounds easy, I’ll do it right away.", Speaker.Tree);
	public DContent accept2D2 = new DContent("Great, see ya soon.", Speaker.Smoker);
	public DContent midquest2D1 = new DContent("What are you doing? GET THOSE VEGGIES!", Speaker.Smoker);
	public DContent complete2D1 = new DContent("Here are the glow fruits..", Speaker.Tree);
	public DContent complete2D2 = new DContent("You mean veggies? Cool, here is your pay.", Speaker.Smoker);

	// ----- Buy Jam -----
	public DContent jamTalkD1 = new DContent("Want to buy some of my world famous jam?", Speaker.Smoker);
	public DContent jamTalkD2 = new DContent("I only charge 4 bucks per jar.", Speaker.Smoker);
	public DContent jamTalkD3 = new DContent("Buy Jam?", Speaker.Tree);
	public DContent noJamD1 = new DContent("I feel sick when I look at it, eating it would be unwise.", Speaker.Tree);
	public DContent noJamD2 = new DContent("Whatever, come back later when you change your mind.", Speaker.Smoker);
	public DContent yesNoCashJamD1 = new DContent("I would but I have no cash.", Speaker.Tree);
	public DContent yesNoCashJamD2 = new DContent("That's gonna be a problem alright...", Speaker.Smoker);
	public DContent yesJamD1 = new DContent("Sure, It looks good!", Speaker.Tree);
	public DContent yesJamD2 = new DContent("Good, it's hard to make!", Speaker.Smoker);


	/// <summary>
	/// Written into the quest value by UpdateQuestValues whenever it changes and when quest 1 is
	/// accepted.
	/// </summary>
	private bool hasFoundIngredient;
	/// <summary>
	/// Reward paid at state 18. It is set to 60 or 70, depending on which offer the player
	/// accepted.
	/// </summary>
	public int findIngredientWorth = 60;

	/// <summary>
	/// The setter stores the flag and refreshes the quest value. Only when the value is true does
	/// it also focus the active quest; setting false just updates the value.
	/// </summary>
	public bool HasFoundIngredient
	{
		get => hasFoundIngredient;
		set
		{
			hasFoundIngredient = value;
			UpdateQuestValues();
			if (value)
			{
				FocusActiveQuest();
			}
		}
	}

	bool IsElfrankoSonKnownToPlayer => (ElfrankoSon.instance != null && ElfrankoSon.instance.D > 0);

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	/// <summary>
	/// Writes only while quest index 1 is active and present, so calls made at any other time
	/// change nothing.
	/// </summary>
	void UpdateQuestValues()
	{
		if (ActiveQuestIndex == 1 && ActiveQuest != null)
			ActiveQuest.SetValue(HasFoundIngredient.ToInt());
	}

	protected override void OnInteract()
	{
		base.OnInteract();
		switch (D)
		{
			// --- Meet & Greet ---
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
				// State 4 has no case; the conversation waits for OnKnowHimButtons to pick the
				// next state.
				ChangeDialogueYesNoButtons(4, talk1D4, OnKnowHimButtons);
				break;

			case -5:
				ChangeDialogue(-6, knowNo1D2);
				break;

			case -6:
				// Every refusal, lie and threat path meets here and parks at 0, so the next talk
				// replays the introduction.
				EnableBar(0, false);
				break;

			case -100:
				ChangeDialogue(-101, knowLie1D2);
				break;

			case -101:
				ChangeDialogue(-102, knowLie1D3);
				break;

			case -102:
				ChangeDialogue(-103, knowLie1D4);
				break;

			case -103:
				// The lie path rejoins -6 and ends like a plain refusal.
				ChangeDialogue(-6, knowLie1D5);
				break;

			case 5:
				ChangeDialogue(6, knowYes1D2);
				break;

			case 6:
				ChangeDialogue(7, knowYes1D3);
				break;

			case 7:
				ChangeDialogue(8, knowYes1D4);
				break;

			case 8:
				ChangeDialogue(9, knowYes1D5);
				break;

			case 9:
				ChangeDialogue(10, knowYes1D6);
				break;

			case 10:
				// First offer: Yes goes through OnQuest1AButtons at 60 coins, and No moves to -12,
				// where the price is raised.
				ChangeDialogueYesNoButtons(11, knowYes1D7, OnQuest1AButtons);
				break;

			case -12:
				ChangeDialogue(-13, deny1AD2);
				break;

			case -13:
				// Second offer at 70 coins. Refusing again runs the threat lines -15 to -18 and
				// then ends at -6.
				ChangeDialogueYesNoButtons(-14, knowYes1D7, OnQuest1BButtons);
				break;

			case -15:
				ChangeDialogue(-16, deny1BD2);
				break;

			case -16:
				ChangeDialogue(-17, deny1BD3);
				break;

			case -17:
				ChangeDialogue(-18, deny1BD4);
				break;

			case -18:
				ChangeDialogue(-6, deny1BD5);
				break;

			case 12:
				ChangeDialogue(13, accept1D2);
				break;

			case 13:
				// Parks at 15 so later visits run the completion check.
				EnableBar(15, false);
				break;

			case 15:
				if (ActiveQuest.IsComplete)
				{
					quest = 0;
					ChangeDialogue(18, complete1D1);
				}
				else
				{
					ChangeDialogue(16, midquest1D1);
				}
				break;

			case 16:
				ChangeDialogue(17, midquest1D2);
				break;

			case 17:
				ChangeDialogue(13, midquest1D3);
				break;

			case 18:
				ChangeDialogue(19, complete1D2);
				// Pays whichever price was accepted: 60 on the first offer, or 70 if the player
				// refused once and took the raised offer.
				ChangeMoney(findIngredientWorth);
				break;

			case 19:
				ChangeDialogue(20, complete1D3);
				break;

			case 20:
				ChangeDialogue(21, complete1D4);
				break;

			case 21:
				ChangeDialogue(22, complete1D5);
				break;

			case 22:
				ChangeDialogue(23, complete1D6);
				break;

			case 23:
				// Quest 2 offer. Refusing ends by parking at 21, so the next visit repeats the
				// request for 10 fruit and asks again.
				ChangeDialogueYesNoButtons(24, complete1D7, OnQuest2Buttons);
				break;

			case -25:
				ChangeDialogue(-26, deny2D2);
				break;

			case -26:
				EnableBar(21, false);
				break;

			case 25:
				ChangeDialogue(26, accept2D2);
				break;

			case 26:
				// Parks at 27, where the Glow Fruit check runs.
				EnableBar(27, false);
				break;

			case 27:
				if (ActiveQuest.IsComplete)
				{
					quest = 0;
					ChangeDialogue(28, complete2D1);
					ChangeItems((int)EasyInventory.ItemNameID.GlowFruit, -10);
				}
				else
				{
					// An incomplete quest drops to 26, which parks at 27 again.
					ChangeDialogue(26, midquest2D1);
				}
				break;

			case 28:
				ChangeDialogue(29, complete2D2);
				ChangeMoney(30);
				break;

			case 29:
				// Every pass through 29 sets the achievement flag and parks at 30, so each jam
				// sale ends here and the next visit offers jam again.
				StatsAndAchievements.getInstance.MadeJamForBoth = true;
				EnableBar(30, false);
				break;

			case 30:
				ChangeDialogue(31, jamTalkD1);
				break;

			case 31:
				ChangeDialogue(32, jamTalkD2);
				break;

			case 32:
				// OnBuyJamButtons charges at the button press and sends a purchase to 35, where
				// the jar is given on the next interaction.
				ChangeDialogueYesNoButtons(33, jamTalkD3, OnBuyJamButtons);
				break;

			case -35:
				// All three jam outcomes return to 29, which parks at 30 for the next sale.
				ChangeDialogue(29, yesNoCashJamD2);
				break;

			case -36:
				ChangeDialogue(29, noJamD2);
				break;

			case 35:
				ChangeDialogue(29, yesJamD2);
				// One jar is added here, one interaction after the 4 coins were charged in
				// OnBuyJamButtons.
				ChangeItems((int)EasyInventory.ItemNameID.JubileeJam, 1);
				break;
		}
	}

	/// <summary>
	/// Index 0 is "Yes". Yes leads to the quest path at 5 only when IsElfrankoSonKnownToPlayer is
	/// true; otherwise it takes the lie path at -100.
	/// </summary>
	void OnKnowHimButtons(int pressedIndex)
	{
		if (pressedIndex == 0)
		{
			if (IsElfrankoSonKnownToPlayer)
			{
				ChangeDialogue(5, knowYes1D1);
			}
			else
			{
				ChangeDialogue(-100, knowLie1D1);
			}
		}
		else
		{
			ChangeDialogue(-5, knowNo1D1);
		}
	}

	/// <summary>
	/// quest is set before UpdateQuestValues runs, so an ingredient already found is written into
	/// the quest if quest index 1 is active by then.
	/// </summary>
	void OnQuest1AButtons(int pressedIndex)
	{
		if (pressedIndex == 0)
		{
			quest = 1;
			UpdateQuestValues();
			findIngredientWorth = 60;
			ChangeDialogue(12, accept1D1);
		}
		else
		{
			ChangeDialogue(-12, deny1AD1);
		}
	}

	/// <summary>
	/// Same acceptance as OnQuest1AButtons but at the raised 70-coin price. A second No starts the
	/// threat branch at -15.
	/// </summary>
	void OnQuest1BButtons(int pressedIndex)
	{
		if (pressedIndex == 0)
		{
			quest = 1;
			UpdateQuestValues();
			findIngredientWorth = 70;
			ChangeDialogue(12, accept1D1);
		}
		else
		{
			ChangeDialogue(-15, deny1BD1);
		}
	}

	/// <summary>
	/// Yes starts quest 2 at state 25. No goes to -25, which ends by parking at 21.
	/// </summary>
	void OnQuest2Buttons(int pressedIndex)
	{
		if (pressedIndex == 0)
		{
			quest = 2;
			ChangeDialogue(25, accept2D1);
		}
		else
		{
			ChangeDialogue(-25, deny2D1);
		}
	}

	void OnBuyJamButtons(int pressedIndex)
	{
		if (pressedIndex == 0)
		{
			// Example: with Cash 4 the check passes and ChangeMoney(-4) is called; with Cash 3 the
			// player gets the no-cash reply and no charge.
			if (Cash >= 4)
			{
				ChangeDialogue(35, yesJamD1);
				ChangeMoney(-4);
			}
			else
			{
				ChangeDialogue(-35, yesNoCashJamD1);
			}
		}
		else
		{
			ChangeDialogue(-36, noJamD1);
		}
	}
}
