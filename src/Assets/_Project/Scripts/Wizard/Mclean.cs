/*
 * Drives Master Mclean's quest chain as one state machine on D: four fetch quests, the airship
 * departure, the in-flight lines and the arrival talk, with each interaction showing one line and
 * naming the next state. StartQuest and EndQuest track the current fetch in the quest field. Each
 * hand-in state checks ActiveQuest, then swaps the airship build-stage objects, moves the main
 * worker and takes the delivered items. Yes/no prompts pass -99 as the next state and rely on
 * their button callbacks to overwrite it. Outside code moves the flight part forward through the
 * public On... methods and StartHillsTalk, while McleanController and the Airship singleton do the
 * travelling.
 */
using UnityEngine;

[AddComponentMenu("Dialogue/Mclean", 1)]
public class Mclean : QuestDialogue
{
	#region Objects

	public GameObject mainAirshipWorker;
	public GameObject[] otherAirshipWorkers;

	/// <summary>
	/// Build stages by index; the quest 3 hand-in turns off indices 0 to 3, so the array needs at
	/// least four entries.
	/// </summary>
	public GameObject[] airshipProgress;
	public GameObject woodStack;
	public GameObject airship;
	public GameObject airshipEngine;

	/// <summary>
	/// Kept disallowed from Awake until the engine quest is accepted in OnQuest4Buttons.
	/// </summary>
	public GiveItemNew engineItem;

	private McleanController controller;

	#endregion Objects

	#region References

	public static Mclean instance { get; private set; }
	protected override void Awake()
	{
		base.Awake();
		instance = this;
		// Sibling component fetched once; LeaveShip and the GoAirship invoke both go through it.
		controller = GetComponent<McleanController>();
		engineItem.allowed = false;
	}

	#endregion References

	#region Dialogue

	public DContent talk1D1 = new("Hello there. My name is Mclean-Master Mclean.", Speaker.Mclean);
	public DContent talk1D2 = new("I'm planning an attack on one of the Florps' Fortresses.", Speaker.Mclean);
	public DContent talk1D3 = new("But, I'm in need of quite a few supplies...", Speaker.Mclean);
	public DContent talk1D4 = new("Can you lend me a hand?", Speaker.Mclean);
	public DContent talk1D5 = new("Accept this series of quests?", Speaker.Tree);   //Tree
	public DContent denyQuest1D1 = new("Sorry, no. I've um, got stuff to do...", Speaker.Tree); //Tree
	public DContent denyQuest1D2 = new("That's okay.", Speaker.Mclean);
	public DContent denyQuest1D3 = new("I'll just wait here patiently for you to finish.", Speaker.Mclean);
	public DContent acceptQuest1D1 = new("Sure, I'll lend a hand, what do you need first?", Speaker.Tree); //Tree
	public DContent acceptQuest1D2 = new("Fantastic! The first thing I'll need is my bag of nails.", Speaker.Mclean);
	public DContent acceptQuest1D3 = new("I ordered it some time ago, but it never arrived.", Speaker.Mclean);
	public DContent acceptQuest1D4 = new("I'll need you to pick them up from the Mountain Shop.", Speaker.Mclean);
	public DContent acceptQuest1D5 = new("Where?", Speaker.Tree);  //Tree
	public DContent acceptQuest1D6 = new("Ah, but of course. The shop is Northeast from here.", Speaker.Mclean);
	public DContent acceptQuest1D7 = new("That means up and to the right by the way...", Speaker.Mclean);
	public DContent acceptQuest1D8 = new("Okay...", Speaker.Tree); //Tree
	public DContent acceptQuest1D9 = new("I'll be back with those nails soon.", Speaker.Tree); //Tree
	public DContent midquestQuest1D1 = new("Remember: Up and right...", Speaker.Mclean);
	public DContent completeQuest1D1 = new("Here is that bag 'o nails.", Speaker.Tree); //Tree
	public DContent completeQuest1D2 = new("Perfect! I know what I'll use these for!", Speaker.Mclean);
	public DContent completeQuest1D3 = new("Oh, you're probably waiting for a new chore, right?", Speaker.Mclean);
	public DContent completeQuest1D4 = new("No I-", Speaker.Tree);
	public DContent completeQuest1D5 = new("Well, wait no more! I've found a chore!", Speaker.Mclean);
	public DContent completeQuest1D6 = new("I need some soft fluffy cloth-for the balloon, of course.", Speaker.Mclean);
	public DContent completeQuest1D7 = new("Alright, I'm on it.", Speaker.Tree);
	public DContent midquestQuest2D1 = new("Do you have the cloth yet?", Speaker.Mclean);
	public DContent midquestQuest2D2 = new("Not yet, I'm still looking...", Speaker.Tree);
	public DContent midquestQuest2D3 = new("Well, I heard there was a cloth maker to the Wes-uh, left of here.", Speaker.Mclean);
	public DContent completeQuest2D1 = new("Okay, here's the cloth.", Speaker.Tree); //Tree
	public DContent completeQuest2D2 = new("Great work! I almost have everything I need!", Speaker.Mclean);
	public DContent completeQuest2D3 = new("The next thing I need is quite difficult though...", Speaker.Mclean);
	public DContent completeQuest2D4 = new("You'll have to take at least five steps to the left...", Speaker.Mclean);
	public DContent completeQuest2D5 = new("What is it?", Speaker.Tree);
	public DContent completeQuest2D6 = new("Iron from my mines!", Speaker.Mclean);
	public DContent completeQuest2D7 = new("Here's the the key, run along now.", Speaker.Mclean);
	public DContent midquestQuest3D1 = new("Have that Iron?", Speaker.Mclean);
	public DContent midquestQuest3D2 = new("No, I haven't got it yet.", Speaker.Tree);
	public DContent midquestQuest3D3 = new("Well, that Iron mine should be right outside-I don't remember moving it recently...", Speaker.Mclean);
	public DContent completeQuest3D1 = new("Alright, here's your Iron.", Speaker.Tree);   //Tree
	public DContent completeQuest3D2 = new("This is perfect! I-We, are ready to head out!", Speaker.Mclean);
	public DContent completeQuest3D3 = new("Go get your finest gear and meet me at the airship!", Speaker.Mclean);
	public DContent completeQuest3D5 = new("Okay, I'll be right over.", Speaker.Tree);
	public DContent talk2D1 = new("Crud...", Speaker.Mclean);
	public DContent talk2D2 = new("What?", Speaker.Tree);
	public DContent talk2D3 = new("I forget to bring the engine.", Speaker.Mclean);
	public DContent talk2D4 = new("Could you be a good Formonger and go grab it for me?", Speaker.Mclean);
	public DContent talk2D5 = new("Do the chore?", Speaker.Tree); //Tree
	public DContent midquestQuest4D1 = new("Don't doddle now, go get the engine from the house.", Speaker.Mclean);
	public DContent denyQuest4D1 = new("I'm afraid not, I'm not a good Formonger...", Speaker.Tree);  //Tree
	public DContent denyQuest4D2 = new("Well then, I guess I'll fetch it myself.", Speaker.Mclean);
	public DContent acceptQuest4D1 = new("You bet, I'll be right back.", Speaker.Tree);
	public DContent acceptQuest4D2 = new("Thank you, thank you.", Speaker.Mclean);
	public DContent completeQuest4D1 = new("And here's the engine.", Speaker.Tree); //Tree
	public DContent completeQuest4D2 = new("Oh, thank you.", Speaker.Mclean);
	public DContent completeQuest4D3 = new("The airship's ready to leave now, let me know when you're ready.", Speaker.Mclean);
	public DContent completeQuest4D4 = new("Alright, I'll just be a bit more.", Speaker.Tree);
	public DContent talk3D1 = new("Alright, let's go!", Speaker.Mclean);
	public DContent talk3D2 = new("But wait, are you ready?", Speaker.Mclean);
	public DContent talk3D3 = new("Ready to go?", Speaker.Tree);    //Tree
	public DContent notReadyD1 = new("Not yet.", Speaker.Tree); //Tree
	public DContent notReadyD2 = new("Alright, come tell me when you're ready.", Speaker.Mclean);
	public DContent readyD1 = new("Yeah, let's go!", Speaker.Tree);
	public DContent readyD2 = new("Okay! Up we go!", Speaker.Mclean);
	public DContent talk4D1 = new("Looks like you fell out back there...", Speaker.Mclean);
	public DContent talk4D2 = new("Yeah, I slipped...", Speaker.Tree);
	public DContent talk4D3 = new("Well, you better be more careful next time.", Speaker.Mclean);
	public DContent talk4D4 = new("Yeah, I will be.", Speaker.Tree);
	public DContent midflightLeaveD1 = new("You'd better do your bussiness quickly once we get back...", Speaker.Mclean);
	[Space(4)]
	[SerializeField] private DContent midFlightAndFight = new("Well don't just stand there. Go teach him a lesson...", Speaker.Mclean);
	[SerializeField] private DContent midFlightEndFight = new("Destroy that bugger's ship so we can continue.", Speaker.Mclean);
	public DContent talk5D1 = new("Ah, we've arrived!", Speaker.Mclean);
	public DContent talk5D2 = new("Now, it's time for you to go siege the Florps' fortress!", Speaker.Mclean);
	public DContent talk5D3 = new("Alone?", Speaker.Tree);
	public DContent talk5D4 = new("Yes... I don't see anyone else here...", Speaker.Mclean);
	public DContent talk5D5 = new("What about you?", Speaker.Tree);
	public DContent talk5D6 = new("I've got to stay here and guard the ship.", Speaker.Mclean);
	public DContent talk6D1 = new("Hurry along lad, go take the fortress.", Speaker.Mclean);
	public DContent talk6D2 = new("Okay, okay, I'm going...", Speaker.Tree);
	#endregion Dialogue

	protected override void OnInteract()
	{
		base.OnInteract();
		switch (D)
		{
			case -151: EnableBar(-150, false); break;
			case -150: ChangeDialogue(-151, midflightLeaveD1); break;
			// Together with -100 below, the fell-out exchange runs -100→-101→-102→-103 and ends at
			// 57, which asks again whether the player is ready.
			case -101: ChangeDialogue(-102, talk4D2); break;
			case -102: ChangeDialogue(-103, talk4D3); break;
			case -103: ChangeDialogue(57, talk4D4); break;
			case -100: ChangeDialogue(-101, talk4D1); break;
			// Not ready: 51 closes the bar at 55, so the next talk restarts the departure lines.
			case -60: ChangeDialogue(51, notReadyD2); break;
			// Declining the engine quest makes the controller leave the ship, then closes the bar
			// at -50.
			case -46: controller.LeaveShip(); EnableBar(-50, false); break;
			case -45: ChangeDialogue(-46, denyQuest4D2); break;
			// The deny path for the whole series reopens at 0, so the intro replays on the next
			// talk.
			case -7: EnableBar(0, false); break;
			case -6: ChangeDialogue(-7, denyQuest1D3); break;
			case -5: ChangeDialogue(-6, denyQuest1D2); break;
			case 0: ChangeDialogue(1, talk1D1); break;
			case 1: ChangeDialogue(2, talk1D2); break;
			case 2: ChangeDialogue(3, talk1D3); break;
			case 3: ChangeDialogue(4, talk1D4); break;
			// -99 is only a placeholder; OnQuest1Buttons sets 5 or -5 when a button is pressed.
			case 4: ChangeDialogue(-99, talk1D5, new DialogueDisplay.ButtonGroup(OnQuest1Buttons, new[] { "Yes", "No" })); break;
			// Quest 1 starts on the talk after the yes button, not inside the callback itself.
			case 5: StartQuest(1); ChangeDialogue(6, acceptQuest1D2); break;
			case 6: ChangeDialogue(7, acceptQuest1D3); break;
			case 7: ChangeDialogue(8, acceptQuest1D4); break;
			case 8: ChangeDialogue(9, acceptQuest1D5); break;
			case 9: ChangeDialogue(10, acceptQuest1D6); break;
			case 10: ChangeDialogue(11, acceptQuest1D7); break;
			case 11: ChangeDialogue(12, acceptQuest1D8); break;
			case 12: ChangeDialogue(13, acceptQuest1D9); break;
			case 13: EnableBar(14, false); break;
			// Hand-in check for quest 1. Until the quest is complete, the reminder returns to 13,
			// which closes the bar at 14 so this check repeats on the next talk.
			case 14:
				if (ActiveQuest.IsComplete)
				{
					airshipProgress[1].SetActive(true);
					// Fixed local position for the worker at build stage 1; stage 2 uses a
					// different spot.
					mainAirshipWorker.transform.localPosition = new Vector2(-12.9f, -7.75f);
					ChangeDialogue(15, completeQuest1D1);
					ChangeItems(24, 1, Actions.Take);
					// EndQuest resets quest to 0 once the items are taken, so no fetch is active
					// during the follow-up lines.
					EndQuest();
				}
				else { ChangeDialogue(13, midquestQuest1D1); }
				break;
			case 15: ChangeDialogue(16, completeQuest1D2); break;
			case 16: ChangeDialogue(17, completeQuest1D3); break;
			case 17: ChangeDialogue(18, completeQuest1D4); break;
			case 18: ChangeDialogue(19, completeQuest1D5); break;
			case 19: ChangeDialogue(20, completeQuest1D6); break;
			// Quest 2 starts with this reply, and the state skips from 20 straight to 22.
			case 20: StartQuest(2); ChangeDialogue(22, completeQuest1D7); break;
			case 22: EnableBar(23, false); break;
			case 23:
				if (ActiveQuest.IsComplete)
				{
					// Stage 2 replaces stage 1, and the wood stack disappears in the same hand-in.
					woodStack.SetActive(false);
					airshipProgress[1].SetActive(false);
					airshipProgress[2].SetActive(true);
					mainAirshipWorker.transform.localPosition = new Vector2(-11.257f, -6.348f);
					ChangeDialogue(26, completeQuest2D1);
					// Ten units are taken here, compared with one for quest 1 and five for quest
					// 3.
					ChangeItems(72, 10, Actions.Take);
					EndQuest();
				}
				else { ChangeDialogue(24, midquestQuest2D1); }
				break;
			case 24: ChangeDialogue(25, midquestQuest2D2); break;
			case 25: ChangeDialogue(22, midquestQuest2D3); break;
			case 26: ChangeDialogue(27, completeQuest2D2); break;
			case 27: ChangeDialogue(28, completeQuest2D3); break;
			case 28: ChangeDialogue(29, completeQuest2D4); break;
			case 29: ChangeDialogue(30, completeQuest2D5); break;
			// Quest 3 starts here, and case 31 hands over an item with Actions.Give on the next
			// talk, before the bar closes at 33.
			case 30: StartQuest(3); ChangeDialogue(31, completeQuest2D6); break;
			case 31: ChangeItems(148, 1, Actions.Give); ChangeDialogue(32, completeQuest2D7); break;
			case 32: EnableBar(33, false); break;
			case 33:
				if (ActiveQuest.IsComplete)
				{
					// Finishing quest 3 sets the achievements flag for the whole chain, swaps
					// every build stage for the finished airship, and hides all workers through
					// Workers(false).
					StatsAndAchievements.getInstance.doneAllMcleanQuests = true;
					airship.SetActive(true);
					airshipProgress[0].SetActive(false);
					airshipProgress[1].SetActive(false);
					airshipProgress[2].SetActive(false);
					airshipProgress[3].SetActive(false);
					Workers(false);
					ChangeDialogue(36, completeQuest3D1);
					ChangeItems(147, 5, Actions.Take);
					EndQuest();
				}
				else { ChangeDialogue(34, midquestQuest3D1); }
				break;
			case 34: ChangeDialogue(35, midquestQuest3D2); break;
			case 35: ChangeDialogue(32, midquestQuest3D3); break;
			case 36: ChangeDialogue(37, completeQuest3D2); break;
			case 37: ChangeDialogue(38, completeQuest3D3); break;
			// Invoke finds GoAirship by its string name one second later, so the controller's
			// method name must stay in step with this string. No case here handles 39, so talks in
			// that state do nothing in this switch.
			case 38: controller.Invoke("GoAirship", 1); EnableBar(39, false); break;
			case 40: ChangeDialogue(41, talk2D1); break;
			case 41: ChangeDialogue(42, talk2D2); break;
			case 42: ChangeDialogue(43, talk2D3); break;
			case 43: ChangeDialogue(44, talk2D4); break;
			// Same placeholder pattern as the first prompt: OnQuest4Buttons chooses 45 or -45.
			case 44: ChangeDialogue(-99, talk2D5, new DialogueDisplay.ButtonGroup(OnQuest4Buttons, new[] { "Yes", "No" })); break;
			case 45: ChangeDialogue(46, acceptQuest4D2); break;
			case 46: EnableBar(47, false); break;
			// The engine hand-in mirrors the earlier ones: when complete, it activates
			// airshipEngine, takes one item and ends quest 4. Otherwise the reminder returns to
			// 46, which closes at 47.
			case 47:
				if (ActiveQuest.IsComplete)
				{
					airshipEngine.SetActive(true);
					ChangeDialogue(48, completeQuest4D1);
					ChangeItems(151, 1, Actions.Take);
					EndQuest();
				}
				else { ChangeDialogue(46, midquestQuest4D1); }
				break;
			case 48: ChangeDialogue(49, completeQuest4D2); break;
			case 49: ChangeDialogue(50, completeQuest4D3); break;
			case 50: ChangeDialogue(51, completeQuest4D4); break;
			// Closes at 55 so the next talk opens the departure prompt.
			case 51: EnableBar(55, false); break;
			case 55: ChangeDialogue(56, talk3D1); break;
			case 56: ChangeDialogue(57, talk3D2); break;
			case 57: ChangeDialogue(-99, talk3D3, new DialogueDisplay.ButtonGroup(OnReadyToLeaveButtons, new[] { "Yes", "No" })); break;
			case 60: ChangeDialogue(61, readyD2); break;
			case 61:
				// The checkpoint's save to disk is switched off before LeaveBuildingSite is
				// invoked by name one second later, and the bar closes at 65.
				Airship.instance.airshipCheckpoint.saveGameToDisk = false;
				Airship.instance.Invoke(nameof(Airship.LeaveBuildingSite), 1);
				EnableBar(65, false);
				break;
			// The third argument is true here and at 399. The fight lines loop 150↔151 and 160↔161
			// until outside code sets another state.
			case 150: ChangeDialogue(151, midFlightAndFight, true); break;
			case 151: EnableBar(150, false); break;
			case 160: ChangeDialogue(161, midFlightEndFight, true); break;
			case 161: EnableBar(160, false); break;
			case 200: ChangeDialogue(201, talk5D1); break;
			case 201: ChangeDialogue(202, talk5D2); break;
			case 202: ChangeDialogue(203, talk5D3); break;
			case 203: ChangeDialogue(204, talk5D4); break;
			case 204: ChangeDialogue(205, talk5D5); break;
			case 205: ChangeDialogue(206, talk5D6); break;
			// After the arrival talk, atPlayer is cleared and later talks loop 207→208→209→207.
			case 206: atPlayer = false; EnableBar(207, false); break;
			case 207: ChangeDialogue(208, talk6D1); break;
			case 208: ChangeDialogue(209, talk6D2); break;
			case 209: EnableBar(207, false); break;
		}
	}

	//Public
	public void OnPirateFightStart() { EnableBar(false, true); D = 150; }
	/// <summary>
	/// These setters, like OnPirateFightStart above, call EnableBar(false, true) and then set D
	/// directly without showing a line. 160 leads to the end-fight lines, while 165 has no case in
	/// this switch.
	/// </summary>
	public void OnPirateKilled() { EnableBar(false, true); D = 160; }
	public void OnFlightResumedAfterFight() { EnableBar(false, true); D = 165; }
	/// <summary>
	/// Shows talk5D1 directly and lands on 201, which skips case 200. It also sets atPlayer, which
	/// case 206 clears again.
	/// </summary>
	public void StartHillsTalk() { atPlayer = true; ChangeDialogue(201, talk5D1); }

	/// <summary>
	/// quest is not declared in this class; StartQuest sets the quest number, and EndQuest puts it
	/// back to 0.
	/// </summary>
	private void StartQuest(int startQuest) { quest = startQuest; }
	private void EndQuest() { quest = 0; }
	public void Workers(bool active)
	{
		// SetActiveSafe is used for the main worker and for every other worker alike.
		mainAirshipWorker.SetActiveSafe(active);
		foreach (var worker in otherAirshipWorkers) { worker.SetActiveSafe(active); }
	}

	//Button Callbacks
	private void OnQuest1Buttons(int pressedIndex)
	{
		if (pressedIndex == 0) { ChangeDialogue(5, acceptQuest1D1); }
		else { ChangeDialogue(-5, denyQuest1D1); }
	}
	private void OnQuest4Buttons(int pressedIndex)
	{
		// Accepting starts quest 4 and only then lets engineItem be given, undoing the false set
		// in Awake.
		if (pressedIndex == 0) { StartQuest(4); engineItem.allowed = true; ChangeDialogue(45, acceptQuest4D1); }
		else { ChangeDialogue(-45, denyQuest4D1); }
	}
	private void OnReadyToLeaveButtons(int pressedIndex)
	{
		// Ready goes to 60, which leads to the departure at 61; not ready goes to -60 and from
		// there back to 51.
		if (pressedIndex == 0) { ChangeDialogue(60, readyD1); }
		else { ChangeDialogue(-60, notReadyD1); }
	}
}
