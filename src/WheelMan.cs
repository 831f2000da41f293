/*
 * Runs the wheel-of-fortune vendor as a dialogue state machine. OnInteract switches on the
 * inherited D, shows a line, and passes ChangeDialogue the state that the next interaction will
 * handle. Button callbacks choose branches, and UseTicket removes a ticket and starts the spin.
 * The static onSpinCompleted event lands in OnSpinCompleted, which sets D to an outcome state and
 * replays OnInteract through DoVirtualInteract. Reward states pay out, reroll the wheel values and
 * return to state 11, the ticket choice. The static instance lets other code drive interaction and
 * exiting without holding a reference.
 */
using VelsaVel.EasyInventory;
using UnityEngine;
public class WheelMan : BasicShop
{
	public static WheelMan instance;

	/// <summary>
	/// Prize entries searched by id against WheelOfFortuneMenu.CurrentDailyPrizeID; null slots are
	/// skipped.
	/// </summary>
	public PrizeItem[] prizes;

	/// <summary>
	/// Dialogue lines, each tagged with its speaker; the D states in OnInteract and the button
	/// handlers choose which one shows.
	/// </summary>
	public DContent talk1D1 = new DContent("Hello there! You looking to spin the wheel?", Speaker.WheelMan);

	public DContent talk1D2 = new DContent("I'd like to...", Speaker.Tree);

	public DContent buyTicketD1 = new DContent("I'd like to buy some tickets.", Speaker.Tree);

	public DContent buyTicketD2 = new DContent("Certainly, choose wisely...", Speaker.WheelMan);

	public DContent buyTicketD3 = new DContent("Come back soon!", Speaker.WheelMan);

	public DContent spinWheelWithoutD1 = new DContent("I’d like to spin the wheel, please.", Speaker.Tree);

	public DContent spinWheelWithoutD2 = new DContent("Well, you’ll have to buy some tickets first!", Speaker.WheelMan);

	public DContent spinWheelD1 = new DContent("I’d like to spin the wheel.", Speaker.Tree);

	public DContent spinWheelD2 = new DContent("Certainly! Step right up. What kind of ticket would you like to use?", Speaker.WheelMan);

	public DContent spinWheelD3 = new DContent("I’d like to use my…", Speaker.Tree);

	public DContent leaveD1 = new DContent("Sorry too busy today.", Speaker.Tree);

	public DContent leaveD2 = new DContent("Well, come back when you’re feeling lucky.", Speaker.WheelMan);

	public DContent loseVarient1 = new DContent("Aww. Looks like you lost, better luck next time!", Speaker.WheelMan);

	public DContent loseVarient2 = new DContent("Luck really isn’t in your favor today!", Speaker.WheelMan);

	public DContent loseVarient3 = new DContent("Yes! - I mean! Aww that's too bad...", Speaker.WheelMan);

	public DContent dailyWinningsVarient1 = new DContent("You’ve won the Daily winnings! Come back tomorrow to win more!", Speaker.WheelMan);

	public DContent dailyWinningsVarient2 = new DContent("Good job lad! You've won a little cash.", Speaker.WheelMan);

	public DContent dailyWinningsDone = new DContent("Congratulations! You’ve won a Lucky Ticket!", Speaker.WheelMan);

	public DContent dailyPrizeVarient1D1 = new DContent("Congratulations! You’ve won the Daily Prize!", Speaker.WheelMan);

	public DContent dailyPrizeVarient1D2 = new DContent("Come back tomorrow for an all new item!", Speaker.WheelMan);

	public DContent dailyPrizeVarient2 = new DContent("Here's your prize.", Speaker.WheelMan);

	public DContent dailyPrizeDone = new DContent("Congratulations! You’ve won a Premium Ticket!", Speaker.WheelMan);

	public DContent jackpotVarient1D1 = new DContent("You, um, won the jackpot.", Speaker.WheelMan);

	public DContent jackpotVarient1D2 = new DContent("Do you think I could have half?", Speaker.WheelMan);

	public DContent jackpotVarient1D3 = new DContent("Nah, that's okay. You've earned enough already...", Speaker.Tree);

	public DContent jackpotVarient1D4 = new DContent("Well, it was worth a shot...", Speaker.WheelMan);

	public DContent jackpotVarient2 = new DContent("Congratulations! You’ve won the jackpot! Enjoy your new fortune!", Speaker.WheelMan);

	public DContent nevermindD1 = new DContent("Um, actually, nevermind.", Speaker.Tree);

	public DContent nevermindD2 = new DContent("Come back later, I’ll still be here!", Speaker.WheelMan);

	public DContent nevermindD3 = new DContent("I'll always be here!", Speaker.WheelMan);

	public DContent midSpinVarient1 = new DContent("I wonder what you're going to get...", Speaker.WheelMan);

	public DContent midSpinVarient2 = new DContent("That spin didn't seem very lucky...", Speaker.WheelMan);

	public DContent midSpinVarient3 = new DContent("I'm cheating on this one... Just kidding...", Speaker.WheelMan);

	public DContent midSpinVarient4 = new DContent("These tickets do work, I promise...", Speaker.WheelMan);

	public DContent midSpinVarient5 = new DContent("One time Santa spun, and he won!", Speaker.WheelMan);

	public DContent midSpinVarient6 = new DContent("My worst enemy once spun, and won the jackpot!", Speaker.WheelMan);

	public DContent midSpinVarient7 = new DContent("Are you praying for a win? Because you'd better be...", Speaker.WheelMan);

	public DContent midSpinVarient8 = new DContent("If you win, I'll be amazed.", Speaker.WheelMan);

	public DContent midSpinVarient9 = new DContent("That spin looked a little clunky...", Speaker.WheelMan);

	public DContent midSpinVarient10 = new DContent("People from spain win more often for some reason...", Speaker.WheelMan);

	public DContent midSpinVarient11 = new DContent("I'd bet my hat you lost this one.", Speaker.WheelMan);

	public DContent midSpinVarient12 = new DContent("This is not going to plan...", Speaker.WheelMan);

	public DContent midSpinVarient13 = new DContent("Maybe you'll win for a change?", Speaker.WheelMan);

	public DContent midSpinVarient14 = new DContent("Just remember, you can always try again.", Speaker.WheelMan);

	public DContent outOfTicketsD1 = new DContent("Looks like you're out of tickets!", Speaker.WheelMan);

	public DContent outOfTicketsD2 = new DContent("No worries though - my shop is <i>ALWAYS</i> open!", Speaker.WheelMan);

	/// <summary>
	/// Linear search for the prize whose id equals the current daily prize ID, returning its
	/// position in prizes. That position is reused as an index into
	/// ItemCollection.itemCollectionUnlocked, so both arrays must list prizes in the same order.
	/// </summary>
	private int currentPrizeIndex
	{
		get
		{
			for (int i = 0; i < prizes.Length; i++)
			{
				if (prizes[i] != null && prizes[i].id == WheelOfFortuneMenu.CurrentDailyPrizeID)
				{
					return i;
				}
			}
			// Sentinel for no match; callers compare against this exact value before indexing.
			return -1010101010;
		}
	}

	/// <summary>
	/// True when at least one of the four ticket kinds is held; it gates the ticket menu and the
	/// return from the shop.
	/// </summary>
	private bool InventoryContainsAnyTicket => PlayerInventory.ContainsAny(ItemNameID.UnluckyTicket, ItemNameID.RegularTicket, ItemNameID.LuckyTicket, ItemNameID.PremiumTicket);

	protected override void Awake()
	{
		// The most recently awakened WheelMan becomes the target of the static DoVirtualInteract
		// and ExitWheel.
		instance = this;
		base.Awake();
		// The event is static, so OnDestroy must unsubscribe or the delegate keeps pointing at a
		// destroyed object.
		WheelOfFortuneMenu.onSpinCompleted += OnSpinCompleted;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		WheelOfFortuneMenu.onSpinCompleted -= OnSpinCompleted;
	}

	protected override void OnInteract()
	{
		base.OnInteract();
		// Each case handles the current state; most call ChangeDialogue to show a line and store
		// the state for the next interaction.
		switch (D)
		{
		case 0:
			ChangeDialogue(1, talk1D1);
			break;
		case 1:
			// Three choices routed by index to OnFirstSetOfButtons: 0 buy, 1 spin, 2 leave.
			ChangeDialogue(1, talk1D2, new DialogueDisplay.ButtonGroup(OnFirstSetOfButtons, "Buy tickets", "Spin the wheel", "Leave"));
			break;
		case 5:
			ChangeDialogue(6, buyTicketD2);
			break;
		case 6:
			// State 6 opens the shop; closing it comes back through OnHideShop.
			OpenShop(6);
			break;
		case 7:
			// State 7 ends the conversation: progress is saved and the dialogue bar is turned off.
			GameData.instance.Save();
			EnableBar(0, enable: false);
			break;
		case -10:
			ChangeDialogue(7, spinWheelWithoutD2);
			break;
		case 10:
			ChangeDialogue(11, spinWheelD2);
			break;
		case 11:
			// With no ticket left, the wheel closes and the chain 13 then 6 sends the player back
			// to the shop.
			if (!InventoryContainsAnyTicket)
			{
				WheelOfFortuneMenu.Hide();
				ChangeDialogue(13, outOfTicketsD1);
				break;
			}
			{
				DialogueDisplay.ButtonGroup buttons = new DialogueDisplay.ButtonGroup(OnTicketButtons, "Nevermind");
				// Nevermind is wired while it is still the only button at index 0.
				buttons.buttons[0].onPressed += OnNevermindTicket;
				// Both values are passed unchanged to every ticket button.
				float num = 10f;
				float num2 = 1.6f;
				// Each owned ticket is inserted at index 0 and its handler is attached right away,
				// so later inserts push earlier ones to the right. When holding Regular and
				// Premium, the order becomes Regular, Premium, Nevermind.
				if (PlayerInventory.Contains(ItemNameID.PremiumTicket))
				{
					buttons.buttons.Insert(0, new DialogueDisplay.Button(ItemNameID.PremiumTicket, num, num2));
					buttons.buttons[0].onPressed += OnPremiumTicket;
				}
				if (PlayerInventory.Contains(ItemNameID.LuckyTicket))
				{
					buttons.buttons.Insert(0, new DialogueDisplay.Button(ItemNameID.LuckyTicket, num, num2));
					buttons.buttons[0].onPressed += OnLuckyTicket;
				}
				if (PlayerInventory.Contains(ItemNameID.RegularTicket))
				{
					buttons.buttons.Insert(0, new DialogueDisplay.Button(ItemNameID.RegularTicket, num, num2));
					buttons.buttons[0].onPressed += OnRegularTicket;
				}
				if (PlayerInventory.Contains(ItemNameID.UnluckyTicket))
				{
					buttons.buttons.Insert(0, new DialogueDisplay.Button(ItemNameID.UnluckyTicket, num, num2));
					buttons.buttons[0].onPressed += OnUnluckyTicket;
				}
				ChangeDialogue(12, spinWheelD3, buttons);
				WheelOfFortuneMenu.Show();
				break;
			}
		case 13:
			ChangeDialogue(6, outOfTicketsD2);
			break;
		case 15:
			// A loss picks one of three lines at random and returns to the ticket choice in state
			// 11.
			switch (CRandom.Range(0, 3))
			{
			case 0:
				ChangeDialogue(11, loseVarient1);
				break;
			case 1:
				ChangeDialogue(11, loseVarient2);
				break;
			case 2:
				ChangeDialogue(11, loseVarient3);
				break;
			}
			break;
		case 20:
			switch (CRandom.Range(0, 2))
			{
			case 0:
				ChangeDialogue(11, dailyWinningsVarient1);
				break;
			case 1:
				ChangeDialogue(11, dailyWinningsVarient2);
				break;
			}
			// Money comes from CurrentDailyWinningsValue before RandomizeValues is called for the
			// daily winnings outcome.
			Dialogue.ChangeMoney(WheelOfFortuneMenu.CurrentDailyWinningsValue);
			WheelOfFortuneMenu.RandomizeValues(FortuneOutcomeType.DailyWinnings);
			break;
		case 21:
			// State 21 is a repeat daily-winnings hit: it gives one item 244 instead of money.
			ChangeDialogue(11, dailyWinningsDone);
			ChangeItems(244, 1, Actions.Give);
			WheelOfFortuneMenu.RandomizeValues(FortuneOutcomeType.DailyWinnings);
			break;
		case 25:
			// Branch 0 delays the payout to state 26; branch 1 pays now. Both paths count the win,
			// give the current daily prize, mark its collection entry and save the collection.
			switch (CRandom.Range(0, 2))
			{
			case 0:
				ChangeDialogue(26, dailyPrizeVarient1D1);
				break;
			case 1:
				StatsAndAchievements.getInstance.dailyPrizesWon++;
				ChangeDialogue(11, dailyPrizeVarient2);
				ChangeItems(WheelOfFortuneMenu.CurrentDailyPrizeID, 1, Actions.Give);
				// currentPrizeIndex is searched again on each access; the sentinel check skips
				// unlocking when no prizes entry matches.
				if (currentPrizeIndex != -1010101010)
				{
					ItemCollection.itemCollectionUnlocked[currentPrizeIndex] = true;
				}
				ItemCollection.Save();
				WheelOfFortuneMenu.RandomizeValues(FortuneOutcomeType.DailyPrize);
				break;
			}
			break;
		case 26:
			StatsAndAchievements.getInstance.dailyPrizesWon++;
			ChangeDialogue(11, dailyPrizeVarient1D2);
			ChangeItems(WheelOfFortuneMenu.CurrentDailyPrizeID, 1, Actions.Give);
			if (currentPrizeIndex != -1010101010)
			{
				ItemCollection.itemCollectionUnlocked[currentPrizeIndex] = true;
			}
			ItemCollection.Save();
			WheelOfFortuneMenu.RandomizeValues(FortuneOutcomeType.DailyPrize);
			break;
		case 27:
			// A repeat daily-prize hit gives one item 245 instead of the current daily prize and
			// unlocks no collection entry.
			StatsAndAchievements.getInstance.dailyPrizesWon++;
			ChangeDialogue(11, dailyPrizeDone);
			ChangeItems(245, 1, Actions.Give);
			WheelOfFortuneMenu.RandomizeValues(FortuneOutcomeType.DailyPrize);
			break;
		case 30:
			// Branch 0 plays the three-line exchange through states 31 to 33 and pays in 33;
			// branch 1 pays at once. Either way, wonJackpot is set and the jackpot value is paid
			// before rerolling.
			switch (CRandom.Range(0, 2))
			{
			case 0:
				ChangeDialogue(31, jackpotVarient1D1);
				break;
			case 1:
				StatsAndAchievements.getInstance.wonJackpot = true;
				ChangeDialogue(11, jackpotVarient2);
				Dialogue.ChangeMoney(WheelOfFortuneMenu.CurrentJackpotValue);
				WheelOfFortuneMenu.RandomizeValues(FortuneOutcomeType.Jackpot);
				break;
			}
			break;
		case 31:
			ChangeDialogue(32, jackpotVarient1D2);
			break;
		case 32:
			ChangeDialogue(33, jackpotVarient1D3);
			break;
		case 33:
			StatsAndAchievements.getInstance.wonJackpot = true;
			ChangeDialogue(11, jackpotVarient1D4);
			Dialogue.ChangeMoney(WheelOfFortuneMenu.CurrentJackpotValue);
			WheelOfFortuneMenu.RandomizeValues(FortuneOutcomeType.Jackpot);
			break;
		case -30:
			// Backing out of the ticket choice goes -30, then -31, then 7, which saves and closes.
			ChangeDialogue(-31, nevermindD2);
			break;
		case -31:
			ChangeDialogue(7, nevermindD3);
			break;
		case 40:
			ChangeDialogue(7, leaveD2);
			break;
		case -5000:
			// UseTicket parks D at -5000, so interacting during a spin stops it; OnSpinCompleted
			// later replaces D with an outcome state.
			if (WheelOfFortuneMenu.IsSpinning)
			{
				WheelOfFortuneMenu.StopSpin();
			}
			break;
		}
	}

	/// <summary>
	/// Runs OnInteract as if the player had interacted; does nothing when no WheelMan has awakened.
	/// </summary>
	internal static void DoVirtualInteract()
	{
		if (instance != null)
		{
			instance.DoVirtualInteractInternal();
		}
	}

	private void DoVirtualInteractInternal()
	{
		OnInteract();
	}

	internal static void ExitWheel()
	{
		if (instance != null)
		{
			instance.ExitWheelInternal();
		}
	}

	private void ExitWheelInternal()
	{
		// In states 11 and 12, the ticket choice, exiting hides the wheel, closes the bar and
		// saves; in any other state it advances the dialogue one step instead.
		if (D.EqualsAny(11, 12))
		{
			WheelOfFortuneMenu.Hide();
			EnableBar(0, enable: false);
			GameData.instance.Save();
		}
		else
		{
			DoVirtualInteract();
		}
	}

	private void OnFirstSetOfButtons(int buttonIndex)
	{
		switch (buttonIndex)
		{
		case 0:
			ChangeDialogue(5, buyTicketD1);
			break;
		case 1:
			// Checks item IDs 242 to 245 directly, the same IDs UseTicket takes. With none held,
			// the spin branch goes to -10, which tells the player to buy tickets.
			if (InventoryContains(242) >= 1 || InventoryContains(243) >= 1 || InventoryContains(244) >= 1 || InventoryContains(245) >= 1)
			{
				ChangeDialogue(10, spinWheelD1);
			}
			else
			{
				ChangeDialogue(-10, spinWheelWithoutD1);
			}
			break;
		case 2:
			ChangeDialogue(40, leaveD1);
			break;
		}
	}

	/// <summary>
	/// Group-level callback with no body; each ticket button's own onPressed handler does the work.
	/// </summary>
	private void OnTicketButtons(int buttonIndex)
	{
	}

	/// <summary>
	/// The four handlers pass 0 to 3, which UseTicket maps to item IDs 242 to 245 and casts to
	/// FortuneTicketType.
	/// </summary>
	private void OnUnluckyTicket()
	{
		UseTicket(0);
	}

	private void OnRegularTicket()
	{
		UseTicket(1);
	}

	private void OnLuckyTicket()
	{
		UseTicket(2);
	}

	private void OnPremiumTicket()
	{
		UseTicket(3);
	}

	private void OnNevermindTicket()
	{
		WheelOfFortuneMenu.Hide();
		ChangeDialogue(-30, nevermindD1);
	}

	public void UseTicket(int ticket)
	{
		// D is set first so any interaction during the spin reaches the stop case in OnInteract.
		D = -5000;
		switch (ticket)
		{
		case 0:
			ChangeItems(242, 1, Actions.Take);
			break;
		case 1:
			ChangeItems(243, 1, Actions.Take);
			break;
		case 2:
			ChangeItems(244, 1, Actions.Take);
			break;
		case 3:
			ChangeItems(245, 1, Actions.Take);
			break;
		}
		WheelOfFortuneMenu.StartSpin((FortuneTicketType)ticket);
		// Picks one of fourteen mid-spin lines; default repeats the first if Range returns
		// anything outside 0 to 13.
		switch (CRandom.Range(0, 14))
		{
		case 0:
			ChangeDialogue(midSpinVarient1);
			break;
		case 1:
			ChangeDialogue(midSpinVarient2);
			break;
		case 2:
			ChangeDialogue(midSpinVarient3);
			break;
		case 3:
			ChangeDialogue(midSpinVarient4);
			break;
		case 4:
			ChangeDialogue(midSpinVarient5);
			break;
		case 5:
			ChangeDialogue(midSpinVarient6);
			break;
		case 6:
			ChangeDialogue(midSpinVarient7);
			break;
		case 7:
			ChangeDialogue(midSpinVarient8);
			break;
		case 8:
			ChangeDialogue(midSpinVarient9);
			break;
		case 9:
			ChangeDialogue(midSpinVarient10);
			break;
		case 10:
			ChangeDialogue(midSpinVarient11);
			break;
		case 11:
			ChangeDialogue(midSpinVarient12);
			break;
		case 12:
			ChangeDialogue(midSpinVarient13);
			break;
		case 13:
			ChangeDialogue(midSpinVarient14);
			break;
		default:
			ChangeDialogue(midSpinVarient1);
			break;
		}
	}

	private void OnSpinCompleted(FortuneOutcomeType outcome)
	{
		switch (outcome)
		{
		case FortuneOutcomeType.Jackpot:
			D = 30;
			break;
		case FortuneOutcomeType.DailyPrize:
			// The first daily-prize hit goes to 25, and the flag then routes later hits to 27;
			// daily winnings work the same way with 20 and 21.
			D = (WheelOfFortuneMenu.DailyPrizeWon ? 27 : 25);
			WheelOfFortuneMenu.DailyPrizeWon = true;
			break;
		case FortuneOutcomeType.DailyWinnings:
			D = (WheelOfFortuneMenu.DailyWinningsWon ? 21 : 20);
			WheelOfFortuneMenu.DailyWinningsWon = true;
			break;
		case FortuneOutcomeType.Lose:
			D = 15;
			break;
		}
		// Replays OnInteract so the outcome state runs without player input.
		DoVirtualInteract();
	}

	protected override void OnHideShop()
	{
		// Leaving the shop without tickets says goodbye and ends via state 7; with tickets it
		// jumps straight to the ticket choice.
		if (!InventoryContainsAnyTicket)
		{
			ChangeDialogue(7, buyTicketD3);
		}
		else
		{
			D = 11;
			DoVirtualInteract();
		}
	}
}
