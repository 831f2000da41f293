/*
 * Drives a quest-giving character through an integer dialogue state D. Each interaction runs
 * OnInteract, whose switch shows a line, starts or ends one of five numbered quests and picks the
 * next state. Negative states are used for the refusal and failure branches. Per-frame Update work
 * feeds quest progress, detects cheating on the mountain climb, and moves the chief and the
 * warriors when D reaches the walking states 48 and 55. The mountain guard sets climbedMountain,
 * and fast travel can set cheatedOnMountainClimb. The late states ride a minecart and run an
 * ending coroutine that saves the game.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class RokzinChief : QuestDialogue
{
	public static RokzinChief Instance { get; private set; }
	/// <summary>
	/// True from state 68 on; the ending coroutine later sets 69 and then 70, so it stays true
	/// through the ending. The Unity object check makes it false when no chief exists or the chief
	/// was destroyed.
	/// </summary>
	public static bool DefeatedFlorpGeneralTogether => Instance && Instance.D >= 68;

	public GameObject townHall;
	public GameObject townHallGear;
	public GameObject townHallDynamite;
	public GameObject florpGeneralCaged;

	[Space(4f)]
	[SerializeField] private Transform body;
	/// <summary>
	/// Restored by LoadDataCheck for states 0 to 45, before the chief leaves for the minecart.
	/// </summary>
	[SerializeField] private Vector3 defaultBodyPosition = new Vector3(1385f, 3.5f);

	[Space(4f)]
	public Rockzin[] warriors;

	public GameObject goodTownHall;
	public GameObject destroyedTownHall;

	public SpriteRenderer scene;

	/// <summary>
	/// Progress for quest 2. OnWormKilled raises it, OnPlayerTakeDamage resets it to 0, and
	/// UpdateQuestValues copies it into the active quest every frame.
	/// </summary>
	public int wormsKilledWithoutTakingDamage;
	/// <summary>
	/// Set by the mountain guard when it is reached without cheating. Cleared when a cheat is
	/// reported at state 33.
	/// </summary>
	public bool climbedMountain;
	/// <summary>
	/// Set by CheatCheck or by fast travel to the winter mountain. It blocks completion at state 33
	/// and is cleared only in state -34.
	/// </summary>
	public bool cheatedOnMountainClimb;

	#region Dialogues
	public DContent talk1D1 = new("Hello Formonger, what brings you here?", Speaker.RokzinChief);
	public DContent talk1D2 = new("I’d like to...", Speaker.Tree);
	public DContent leaveD1 = new("Ah, nevermind - I forgot what I was gonna say...", Speaker.Tree);

	public DContent allianceD1 = new("I’d like to make an alliance with your species against the invading Florps.", Speaker.Tree);
	public DContent allianceD2 = new("The Florps?! Those dreadful foes?!", Speaker.RokzinChief);
	public DContent allianceD3 = new("They ate all our food supplies! We will help fight!", Speaker.RokzinChief);
	public DContent allianceD4 = new("Awesome! When do we go?", Speaker.Tree);
	public DContent allianceD5 = new("Hold up, we are not ready to work together yet. You must first prove your loyalty.", Speaker.RokzinChief);
	public DContent allianceD6 = new("How?", Speaker.Tree);
	public DContent allianceD7 = new("You will have to complete the 4 challenges...", Speaker.RokzinChief);
	public DContent allianceD8 = new("What kind of challenges?", Speaker.Tree);
	public DContent allianceD9 = new("The challenges of Wealth, Endurance, Obedience and Strength", Speaker.RokzinChief);
	public DContent allianceD10 = new("Accept these challenges?", Speaker.Tree);

	public DContent denyWealthD1 = new("It sounds a bit too hard to me...", Speaker.Tree);
	public DContent denyWealthD2 = new("Well, to prove your loyalty it must be done.", Speaker.RokzinChief);

	public DContent acceptWealthD1 = new("Fine, what’s first?", Speaker.Tree);
	public DContent acceptWealthD2 = new("First you must show us your riches. Bring us 200 gold coins.", Speaker.RokzinChief);
	public DContent acceptWealthD3 = new("Okay, I’m on it! I’ll be back soon.", Speaker.Tree);
	public DContent midquestWealthD1 = new("Where is that money?", Speaker.RokzinChief);
	public DContent completeWealthD1 = new("Here is the money.", Speaker.Tree);
	public DContent completeWealthD2 = new("Splendid! You truly are a wealthy Formonger.", Speaker.RokzinChief);
	public DContent completeWealthD3 = new("You must now show us your Endurance.", Speaker.RokzinChief);
	public DContent completeWealthD4 = new("Hunt and kill 3 slimy worms without taking damage from them.", Speaker.RokzinChief);
	public DContent completeWealthD5 = new("If you take damage during the hunt, you will have to start over again. Now go!", Speaker.RokzinChief);
	public DContent completeWealthD6 = new("Alright, sounds hard, but I can do it!", Speaker.Tree);

	public DContent midquestEnduranceD1 = new("Go and kill 3 worms without taking damage from them.", Speaker.RokzinChief);
	public DContent completeEnduranceD1 = new("I’m done! The worms are dead.", Speaker.Tree);
	public DContent completeEnduranceD2 = new("Wow! I didn’t actually think you would be able to!", Speaker.RokzinChief);
	public DContent completeEnduranceD3 = new("Next you must show us that you are obedient.", Speaker.RokzinChief);
	public DContent completeEnduranceD4 = new("Travel from here to the top of the Frosty Mountain, but you may not bring any weapons with you.", Speaker.RokzinChief);
	public DContent completeEnduranceD5 = new("A fellow Rokzin will meet you at the top. Put all your weapons in the chests beside me.", Speaker.RokzinChief);
	public DContent completeEnduranceD6 = new("Wow, this could get tough. But I’ll give it my best shot!", Speaker.Tree);

	public DContent midquestObedienceD1 = new("Go climb the Frosty mountain! Make sure you leave your weapons behind.", Speaker.RokzinChief);
	public DContent failObedienceD1 = new("Looks like you tried to cheat on the test...", Speaker.RokzinChief);
	public DContent failObedienceD2 = new("Now you’ll have to restart it.", Speaker.RokzinChief);
	public DContent completeObedienceD1 = new("I did it! The Rokzin at the peak told me to return back to you.", Speaker.Tree);
	public DContent completeObedienceD2 = new("Good work my son, Your final test to prove your loyalty is the test of strength.", Speaker.RokzinChief);
	public DContent completeObedienceD3 = new("Are you prepared to show us your strength?.", Speaker.RokzinChief);
	public DContent completeObedienceD4 = new("Am I prepared?", Speaker.Tree);

	public DContent denyStrengthD1 = new("Not yet, what is the test?", Speaker.Tree);
	public DContent denyStrengthD2 = new("I cannot say. When you are ready, return to me.", Speaker.RokzinChief);
	public DContent acceptStrengthD1 = new("Yes! How can I show you my strength?", Speaker.Tree);
	public DContent acceptStrengthD2 = new("Patience my son, you will see.", Speaker.RokzinChief);
	public DContent completeStrengthD1 = new("Great work my son! Welcome to the Rokzin clan!", Speaker.RokzinChief);
	public DContent completeStrengthD2 = new("Now, let us discuss our attack plan against the Florps, Follow me!", Speaker.RokzinChief);

	public DContent battleTalkD1 = new("Ah, glad to see you made it!", Speaker.RokzinChief);
	public DContent battleTalkD2 = new("We are just about to go take back the village, join us!", Speaker.RokzinChief);
	public DContent battleTalkD3 = new("Okay, let's do this!", Speaker.Tree);

	public DContent dynamiteTalkD1 = new("Ahuh! We've done it!", Speaker.RokzinChief);
	public DContent dynamiteTalkD2 = new("Now all that's left is to take the Florp General captive!", Speaker.RokzinChief);
	public DContent dynamiteTalkD3 = new("But, like a coward, he's locked himself in the Town Hall.", Speaker.RokzinChief);
	public DContent dynamiteTalkD4 = new("So we'll blow him out of there!", Speaker.RokzinChief);
	public DContent dynamiteTalkD5 = new("We need you to go get us 5 explosives so we can end this!", Speaker.RokzinChief);
	public DContent dynamiteTalkD6 = new("Accept this quest?", Speaker.Tree);

	public DContent denyDynamiteD1 = new("Sorry, I can't right now...", Speaker.Tree);
	public DContent denyDynamiteD2 = new("Okay then, come back when you can.", Speaker.RokzinChief);
	public DContent acceptDynamiteD1 = new("Alrighty, I'll get you those explosives.", Speaker.Tree);
	public DContent acceptDynamiteD2 = new("Perfect! We'll be waiting here for you.", Speaker.RokzinChief);
	public DContent midquestDynamiteD1 = new("Be sure to check the Fishing Village, they sell explosives there.", Speaker.RokzinChief);
	public DContent completeDynamiteD1 = new("Here are those explosives.", Speaker.Tree);
	public DContent completeDynamiteD2 = new("Splendid! Now we can end this!", Speaker.RokzinChief);
	#endregion

	private Rockzin controller;
	private SpriteRenderer spriteRenderer;
	private Rigidbody2D rigidbody2d;

	/// <summary>
	/// Cooldown gate that lets JumpCheck jump at most once per second.
	/// </summary>
	private bool jumpCooled = true;
	[SerializeField] private Collider2D jumpCheck;
	public GameObject minecart;
	public AudioSource minecartAudio;
	public LayerMask ground;

	/// <summary>
	/// Collected in Awake from the minecart's parent, including inactive children, so wheels that
	/// are disabled at load are still driven.
	/// </summary>
	private WheelJoint2D[] minecartWheels;

	/// <summary>
	/// With SingletonBehavior.Abort, these handles stop a second copy of the same coroutine from
	/// starting while one is already running.
	/// </summary>
	private CoroutineHandle minecartHandle;
	private CoroutineHandle showEndingHandle;

	/// <summary>
	/// True during states 32 or 33 when the player has left the chief's scene area still carrying a
	/// weapon, before the guard has marked the climb done.
	/// </summary>
	private bool IsCheatingOnMountainClimb => D.EqualsAny(32, 33) && !PlayerIsInScene && !climbedMountain && PlayerInventory.ContainsAnyWeapons();
	private bool IsClimbMountainCompleted => climbedMountain && !cheatedOnMountainClimb;
	/// <summary>
	/// The Unity object check keeps a destroyed chief's quest index from counting. Either an active
	/// quest 3 or the two climb states counts as in progress.
	/// </summary>
	public bool IsMountainClimbQuestInProgress => (this && ActiveQuestIndex == 3) || D is 32 or 33;
	internal bool ShouldBodyLocationBeReset => D >= 0 && D <= 45;
	/// <summary>
	/// Uses the scene sprite's own z for the test point, so only the player's x and y decide
	/// containment.
	/// </summary>
	public bool PlayerIsInScene => scene.bounds.Contains(new Vector3(GameInfo.playerPos.x, GameInfo.playerPos.y, scene.transform.position.z));
	/// <summary>
	/// Blocks talking while the player is hostile to the Rokzin, while no Florp General exists, or
	/// once its health is 0 or less.
	/// </summary>
	protected override bool IsInteractable => Rockzin.playerState != State.Angry && FlorpGeneralHealth.instance && !(FlorpGeneralHealth.instance && FlorpGeneralHealth.instance.currentHealth <= 0) && base.IsInteractable;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;

		// The script sits on a child of the Rockzin object; movement, physics and sprite all come
		// from that parent.
		controller = transform.parent.GetComponent<Rockzin>();
		rigidbody2d = transform.parent.GetComponent<Rigidbody2D>();
		spriteRenderer = transform.parent.GetComponent<SpriteRenderer>();
		minecartWheels = minecart.transform.parent.GetComponentsInChildren<WheelJoint2D>(true);

		// Removed again in OnDestroy so that travel events never reach a destroyed chief.
		WorldMap.onMapTravel += OnFastTravel;
	}
	protected override void LoadDataCheck()
	{
		base.LoadDataCheck();

		if (body && ShouldBodyLocationBeReset)
		{
			body.position = defaultBodyPosition;
		}

		// States 48 and 49 mean the chief was walking to the minecart or sitting in it when saved,
		// so it boards again 2 seconds after loading.
		if (D is 48 or 49)
		{
			Invoke(nameof(EnterMinecart), 2f);
		}
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		WorldMap.onMapTravel -= OnFastTravel;
	}

	public void OnWormKilled()
	{
		// Counts only while quest 2 is active; kills before or after the quest are ignored.
		if (ActiveQuestIndex == 2)
		{
			wormsKilledWithoutTakingDamage++;
		}
	}
	public void OnPlayerTakeDamage()
	{
		// Example: two clean kills and then a hit leave the count at 0, so three kills in a row
		// without damage are needed.
		if (ActiveQuestIndex == 2)
		{
			wormsKilledWithoutTakingDamage = 0;
		}
	}
	private void OnFastTravel(Region from, Region to)
	{
		// Fast travel straight to the winter mountain skips the climb, so it counts as cheating.
		if (IsMountainClimbQuestInProgress && to == Region.WinterMountain)
		{
			cheatedOnMountainClimb = true;
		}
	}

	private void Update()
	{
		JumpCheck();
		RandomCheck();

		UpdateQuestValues();
		CheatCheck();
	}
	private void JumpCheck()
	{
		if (jumpCooled && jumpCheck.IsTouchingLayers(ground))
		{
			controller.Jump();
			Invoke(nameof(ResetJump), 1f);

			jumpCooled = false;
		}
	}
	private void ResetJump()
	{
		jumpCooled = true;
	}
	private void RandomCheck()
	{
		// From state 46 on, the quest 4 boss must not remain, so an undefeated one is destroyed.
		if (D >= 46 && !Rokzer.defeated)
		{
			Destroy(Rokzer.instance.gameObject);
		}

		// In state 48 the chief walks toward the minecart until OnTriggerEnter2D sees contact and
		// moves the state to 49.
		if (D == 48)
		{
			controller.Move(minecart);
		}

		// State 55 marches everyone to the town hall; any unit chasing a Florp keeps fighting
		// instead of walking.
		if (D == 55)
		{
			foreach (Rockzin r in warriors)
			{
				if (r)
				{
					// A warrior walks while it has no Florp target and the x component of
					// CMath.Diff to the town hall exceeds 5.
					if (!r.TargetFlorp && CMath.Diff(r.transform.position, townHall.transform.position).x > 5f)
					{
						r.Move(townHall);
					}
					else if (!controller.TargetFlorp)
					{
						r.randomlyWalk = false;
					}
				}
			}

			if (!controller.TargetFlorp && CMath.Diff(controller.transform.position, townHall.transform.position).x > 5f)
			{
				controller.Move(townHall);
			}
			else if (!controller.TargetFlorp)
			{
				// Once the chief has arrived with no target, it shows the gear, stops wandering,
				// turns around, and opens the dynamite talk by setting state 56.
				townHallGear.SetActiveSafe(true);

				controller.randomlyWalk = false;
				controller.Flip();

				D = 56;
			}
		}
	}
	private void UpdateQuestValues()
	{
		if (ActiveQuestIndex == 2)
		{
			// Progress is rewritten each frame from the fields. Quest 3 reports 0 or 1 for the
			// climb, and quest 4 reports 0 or 1 for whether the boss is defeated.
			ActiveQuest.SetValue(wormsKilledWithoutTakingDamage);
		}

		if (ActiveQuestIndex == 3)
		{
			ActiveQuest.SetValue(climbedMountain.ToInt());
		}

		if (ActiveQuestIndex == 4)
		{
			ActiveQuest.SetValue(Rokzer.defeated.ToInt());
		}
	}
	private void CheatCheck()
	{
		// The flag only ever latches on here; state -34 is what clears it.
		if (!cheatedOnMountainClimb && IsCheatingOnMountainClimb)
		{
			cheatedOnMountainClimb = true;
		}
	}

	protected override void OnInteract()
	{
		base.OnInteract();

		// Most cases show one line and pick the next D through ChangeDialogue. EnableBar is passed
		// a later state that has its own case or Update handling. For example, 17 passes 19 (the
		// wealth check), 47 passes 48 (the minecart walk) and 53 passes 55 (the march).
		switch (D)
		{
			case -63:
				// After the explosives are refused, the next talk resumes the dynamite
				// conversation at state 60.
				EnableBar(60);
				break;
			case -62:
				ChangeDialogue(-63, denyDynamiteD2);
				break;
			case 62:
				ChangeDialogue(63, acceptDynamiteD2);
				break;
			case 63:
				EnableBar(D + 2);
				break;
			case 65:
				// The five explosives are taken only when the quest reports complete. Otherwise
				// the state returns to 63, whose EnableBar points back to 65.
				if (ActiveQuest.IsComplete)
				{
					EndQuest();

					townHallDynamite.SetActiveSafe(true);

					ChangeDialogue(66, completeDynamiteD1);
					ChangeItems((int)VelsaVel.EasyInventory.ItemNameID.Explosive, -5);
				}
				else
				{
					ChangeDialogue(63, midquestDynamiteD1);
				}
				break;
			case 66:
				ChangeDialogue(67, completeDynamiteD2);
				break;
			case 67:
				// ShowEnding starts its own timed coroutine, while the bar change on the next line
				// happens at once.
				ShowEnding();
				EnableBar(D + 1);
				break;
			case -1:
				EnableBar(0);
				break;
			case 0:
				ChangeDialogue(1, talk1D1);
				break;
			case 1:
				// The two labels map to button indexes 0 and 1, which OnFirstOptionsButtons
				// handles.
				ChangeDialogue(2, talk1D2, new DialogueDisplay.ButtonGroup(OnFirstOptionsButtons, "Make an alliance", "Leave"));
				break;
			case 5:
				ChangeDialogue(6, allianceD2);
				break;
			case 6:
				ChangeDialogue(7, allianceD3);
				break;
			case 7:
				ChangeDialogue(8, allianceD4);
				break;
			case 8:
				ChangeDialogue(9, allianceD5);
				break;
			case 9:
				ChangeDialogue(10, allianceD6);
				break;
			case 10:
				ChangeDialogue(11, allianceD7);
				break;
			case 11:
				ChangeDialogue(12, allianceD8);
				break;
			case 12:
				ChangeDialogue(13, allianceD9);
				break;
			case 13:
				// The yes/no callback replaces the state with 15 or -15.
				ChangeDialogueYesNoButtons(14, allianceD10, OnWealthQuestButtons);
				break;
			case -15:
				// Refusing sends the state to -1, which later reopens the greeting at 0.
				ChangeDialogue(-1, denyWealthD2);
				break;
			case 15:
				StartQuest(1);
				ChangeDialogue(16, acceptWealthD2);
				break;
			case 16:
				ChangeDialogue(17, acceptWealthD3);
				break;
			case 17:
				EnableBar(D + 2);
				break;
			case 19:
				if (ActiveQuest.IsComplete)
				{
					EndQuest();
					ChangeDialogue(20, completeWealthD1);
					// The 200 coins are deducted only after the completed quest ends; an
					// unfinished quest sends the state back to 17.
					MoneyManager.Balance -= 200;
				}
				else
				{
					ChangeDialogue(17, midquestWealthD1);
				}
				break;
			case 20:
				ChangeDialogue(21, completeWealthD2);
				break;
			case 21:
				ChangeDialogue(22, completeWealthD3);
				break;
			case 22:
				ChangeDialogue(23, completeWealthD4);
				break;
			case 23:
				ChangeDialogue(24, completeWealthD5);
				break;
			case 24:
				StartQuest(2);
				ChangeDialogue(25, completeWealthD6);
				break;
			case 25:
				EnableBar(D + 1);
				break;
			case 26:
				if (ActiveQuest.IsComplete)
				{
					EndQuest();
					ChangeDialogue(27, completeEnduranceD1);
				}
				else
				{
					ChangeDialogue(25, midquestEnduranceD1);
				}
				break;
			case 27:
				ChangeDialogue(28, completeEnduranceD2);
				break;
			case 28:
				ChangeDialogue(29, completeEnduranceD3);
				break;
			case 29:
				ChangeDialogue(30, completeEnduranceD4);
				break;
			case 30:
				ChangeDialogue(31, completeEnduranceD5);
				break;
			case 31:
				StartQuest(3);
				ChangeDialogue(32, completeEnduranceD6);
				break;
			case 32:
				EnableBar(D + 1);
				break;
			case 33:
				// A finished climb is refused if cheating was detected. The cheat branch also
				// clears climbedMountain, so the climb must be repeated.
				if (ActiveQuest.IsComplete && !cheatedOnMountainClimb)
				{
					EndQuest();
					ChangeDialogue(34, completeObedienceD1);
				}
				else if (cheatedOnMountainClimb)
				{
					ChangeDialogue(-34, failObedienceD1);
					climbedMountain = false;
				}
				else
				{
					ChangeDialogue(32, midquestObedienceD1);
				}
				break;
			case -34:
				// Clearing the flag here and then going to 32 restarts the climb cleanly.
				cheatedOnMountainClimb = false;
				ChangeDialogue(32, failObedienceD2);
				break;
			case 34:
				ChangeDialogue(35, completeObedienceD2);
				break;
			case 35:
				ChangeDialogue(36, completeObedienceD3);
				break;
			case 36:
				ChangeDialogueYesNoButtons(37, completeObedienceD4, OnStrengthQuestButtons);
				break;
			case -40:
				ChangeDialogue(-41, denyStrengthD2);
				break;
			case -41:
				EnableBar(35);
				break;
			case 40:
				ChangeDialogue(41, acceptStrengthD2);
				break;
			case 41:
				// The boss appears 2 seconds later. Quest 4 tracks Rokzer.defeated, and state 45
				// checks it.
				Invoke(nameof(ActivateBoss), 2f);
				StartQuest(4);
				EnableBar(D + 4);
				break;
			case 45:
				// Without a defeated boss this case does nothing, and the state stays at 45.
				if (ActiveQuest.IsComplete)
				{
					EndQuest();
					ChangeDialogue(46, completeStrengthD1);
				}
				break;
			case 46:
				ChangeDialogue(47, completeStrengthD2);
				break;
			case 47:
				EnableBar(D + 1);
				break;
			case 50:
				ChangeDialogue(51, battleTalkD1);
				break;
			case 51:
				ChangeDialogue(52, battleTalkD2);
				break;
			case 52:
				ChangeDialogue(53, battleTalkD3);
				break;
			case 53:
				// Makes the chief and three warriors practically unkillable and speeds up their
				// walk before the march of state 55.
				StartTravelToHills();
				EnableBar(D + 2);
				break;
			case 56:
				ChangeDialogue(57, dynamiteTalkD1);
				break;
			case 57:
				ChangeDialogue(58, dynamiteTalkD2);
				break;
			case 58:
				ChangeDialogue(59, dynamiteTalkD3);
				break;
			case 59:
				ChangeDialogue(60, dynamiteTalkD4);
				break;
			case 60:
				ChangeDialogue(61, dynamiteTalkD5);
				break;
			case 61:
				// -99 has no case in this switch; the button callback then sets 62 or -62.
				ChangeDialogueYesNoButtons(-99, dynamiteTalkD6, OnDynamiteQuestButtons);
				break;
		}
	}
	private void OnFirstOptionsButtons(int pressedIndex)
	{
		// Button index 0 joins the alliance and 1 leaves; any other index leaves the state
		// unchanged.
		switch (pressedIndex)
		{
			case 0:
				ChangeDialogue(5, allianceD1);
				break;
			case 1:
				ChangeDialogue(-1, leaveD1);
				break;
		}
	}
	private void OnWealthQuestButtons(int pressedIndex)
	{
		// Any index other than 0 counts as a refusal, here and in the two callbacks below.
		switch (pressedIndex)
		{
			case 0:
				ChangeDialogue(15, acceptWealthD1);
				break;
			default:
				ChangeDialogue(-15, denyWealthD1);
				break;
		}
	}
	private void OnStrengthQuestButtons(int pressedIndex)
	{
		switch (pressedIndex)
		{
			case 0:
				ChangeDialogue(40, acceptStrengthD1);
				break;
			default:
				ChangeDialogue(-40, denyStrengthD1);
				break;
		}
	}
	private void OnDynamiteQuestButtons(int pressedIndex)
	{
		switch (pressedIndex)
		{
			case 0:
				// Quest 5 starts only on acceptance. Refusal leads to -62, then -63, and back to
				// state 60.
				StartQuest(5);
				ChangeDialogue(62, acceptDynamiteD1);
				break;
			default:
				ChangeDialogue(-62, denyDynamiteD1);
				break;
		}
	}
	private void StartQuest(int q)
	{
		// Stores the number in the inherited quest field; EndQuest sets it back to 0.
		quest = q;
	}
	private void EndQuest()
	{
		quest = 0;
	}
	private void ActivateBoss()
	{
		Rokzer.Activate();
	}
	private void StartTravelToHills()
	{
		// Fixed indexes: slots 0, 2 and 4 get the raised health, while slots 1 and 3 keep theirs.
		controller.health = 1000000;
		warriors[0].health = 1000000;
		warriors[2].health = 1000000;
		warriors[4].health = 1000000;

		foreach (Rockzin r in warriors)
		{
			if (r)
			{
				r.randomWalkSpeed = new Vector2(6f, 6.5f);
			}
		}

		controller.randomWalkSpeed = new Vector2(6f, 6.5f);
	}
	private void ShowEnding()
	{
		// The realtime segment runs on unscaled time, so the ending proceeds even when the game's
		// time scale changes.
		showEndingHandle = Timing.RunCoroutineSingleton(ShowEndingWork(), showEndingHandle, Segment.RealtimeUpdate, SingletonBehavior.Abort);
	}
	private IEnumerator<float> ShowEndingWork()
	{
		float elapsedTime = 0f;

		// Waits two unscaled seconds before switching to state 69 and starting the video.
		while (elapsedTime <= 2f)
		{
			elapsedTime += Time.unscaledDeltaTime;
			yield return Timing.WaitForOneFrame;
		}

		D = 69;
		VideoManager.PlayVideo("ending-3", true);

		elapsedTime = 0f;

		// Stops waiting after five seconds, or as soon as the video starts stopping, whichever
		// comes first.
		while (elapsedTime <= 5f && !VideoManager.isStopping)
		{
			elapsedTime += Time.unscaledDeltaTime;
			yield return Timing.WaitForOneFrame;
		}

		// Swaps the town hall for its destroyed form and shows the caged general. It then records
		// completion and saves, before the final state 70.
		townHallGear.SetActiveSafe(false);
		townHallDynamite.SetActiveSafe(false);
		florpGeneralCaged.SetActiveSafe(true);
		goodTownHall.SetActiveSafe(false);
		destroyedTownHall.SetActiveSafe(true);

		PlayerInventory.OnGameCompletedCheck();
		FlorpGeneralHealth.instance.DealWithFlorps(false);

		StatsAndAchievements.getInstance.capturedFlorpGeneral = true;
		GameData.instance.Save();

		D = 70;
	}

	protected override void OnTriggerEnter2D(Collider2D other)
	{
		base.OnTriggerEnter2D(other);

		// Only state 48, the walk to the cart, reacts to touching the minecart; moving to 49
		// prevents boarding twice.
		if (other.gameObject == minecart && D == 48)
		{
			controller.randomlyWalk = false;

			Invoke(nameof(EnterMinecart), 0.5f);
			D = 49;
		}
	}
	private void EnterMinecart()
	{
		spriteRenderer.sortingLayerName = "BackgroundLighting";

		// Physics is switched off before reparenting, so the body follows the cart's transform
		// instead of being simulated.
		rigidbody2d.isKinematic = true;
		rigidbody2d.simulated = false;

		if (!controller.facingRight)
		{
			controller.Flip();
		}

		// Reparents the Rockzin object, the parent of this component, under the minecart at a
		// fixed local offset.
		transform.parent.parent = minecart.transform;
		transform.parent.localPosition = new Vector2(0.026f, 0.56f);

		Drive();
	}
	private void Drive()
	{
		minecartHandle = Timing.RunCoroutineSingleton(DriveWork(), minecartHandle, Segment.Update, SingletonBehavior.Abort);
	}
	private IEnumerator<float> DriveWork()
	{
		yield return Timing.WaitForSeconds(1f);

		// The motors start at speed 0, so the ramp below begins from rest.
		foreach (WheelJoint2D w in minecartWheels)
		{
			if (w)
			{
				minecartAudio.gameObject.SetActiveSafe(true);

				var motor = w.motor;
				motor.motorSpeed = 0f;

				w.motor = motor;
				w.useMotor = true;
			}
		}

		// Each frame moves every motor deltaTime * 1.25 of the way toward -3000. At 60 fps that is
		// about 2.1%, so the first frame gives about -62.5. Wheel 0 passes -2999 after roughly 380
		// frames (about 6.4 seconds), and the loop then ends with the motors still running.
		while (minecartWheels[0].motor.motorSpeed >= -2999f)
		{
			foreach (WheelJoint2D w in minecartWheels)
			{
				if (w)
				{
					var motor = w.motor;
					motor.motorSpeed = Mathf.Lerp(motor.motorSpeed, -3000f, Time.deltaTime * 1.25f);

					w.motor = motor;
				}
			}

			yield return Timing.WaitForOneFrame;
		}
	}
}
