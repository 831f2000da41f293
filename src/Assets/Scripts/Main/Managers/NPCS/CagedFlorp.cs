/*
 * Drives a caged creature's conversation through the step number D. One branch releases it for a
 * coin, another trades carrots for seven coins through a quest, and a third kills it when the
 * player carries weapons. Four behaviour components on the caged object are cached in Awake and
 * switched together through florpEnabled, and the cage stays shut until they are enabled. OpenDoor
 * runs a one-second MEC coroutine that slides and squashes the door, enabling those components
 * halfway through. A short delayed DoorCheck opens the door at startup if the components are
 * already enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using MEC;

public class CagedFlorp : QuestDialogue {
	/// <summary>
	/// Each DContent pairs a line of text with its speaker, so ChangeDialogue calls below need no
	/// separate Speaker argument.
	/// </summary>
	public DContent talk1D1 = new DContent( "Hey kid, I'll give you a buck if you let me out.", Speaker.Florp );
	public DContent talk1D2 = new DContent( "Let him out?", Speaker.Tree );
	public DContent accept1D1 = new DContent( "Sure, I could always use some cash...", Speaker.Tree );
	public DContent accept1D2 = new DContent( "Perfect! Here's the buck.", Speaker.Florp );
	public DContent deny1D1 = new DContent( "Yeah, I don't think so...", Speaker.Tree );
	public DContent deny1D2 = new DContent( "Wait, if you won't let me out, can you at least get me some food?", Speaker.Florp );
	public DContent deny1D3 = new DContent( "What's in it for me?", Speaker.Tree );
	public DContent deny1D4 = new DContent( "I'll give you 7 Gold Coins, it's all I got...", Speaker.Florp );
	public DContent deny1D5 = new DContent( "Accept this quest?", Speaker.Tree );

	public DContent accept2D1 = new DContent( "I guess I could get you a little something...", Speaker.Tree );
	public DContent accept2D2 = new DContent( "Okay, but make sure it's healthy, I'm on a diet...", Speaker.Florp );
	public DContent deny2D1 = new DContent( "If I won't let you out, why would I do chores for you?", Speaker.Tree );
	public DContent deny2D2 = new DContent( "Because you, um y-", Speaker.Florp );
	public DContent deny2D3 = new DContent( "No! Forget it!", Speaker.Tree );

	public DContent midquest1D1 = new DContent( "Please hurry, I'm so hungry!", Speaker.Florp );

	public DContent complete1D1 = new DContent( "Alright, I got your carro-", Speaker.Tree );
	public DContent complete1D2 = new DContent( "Food! Give it! Quick!", Speaker.Florp );
	public DContent complete1D3 = new DContent( "Hang on, not so fast. Where's the money?", Speaker.Tree );
	public DContent complete1D4 = new DContent( "Here, here, take it!", Speaker.Florp );
	public DContent complete1D5 = new DContent( "Okay, here are your carrots.", Speaker.Tree );
	public DContent complete1D6 = new DContent( "And calm down, you're way too eager to eat...", Speaker.Tree );
	public DContent doneD1 = new DContent( "Mmmm, that was tasty...", Speaker.Florp );

	AudioSource cageAudio;

	// Florp components
	FlorpController florpC;
	/// <summary>
	/// Each component may be missing; florpEnabled and Murder null-check them, and a missing
	/// FlorpHealth also hides the Murder option.
	/// </summary>
	FlorpHealth florpH;
	FlorpAttack florpA;
	MobCheck florpM;

	public GameObject cagedFlorp;
	public GameObject cageDoor;
	/// <summary>
	/// Kept so OpenDoor can tell whether the door coroutine is already running.
	/// </summary>
	CoroutineHandle openDoorHandle;

	public static CagedFlorp instance { get; private set; }

	/// <summary>
	/// Reads true if any present component is enabled, and writes the same value to every present
	/// one. With all four missing it reads false and a write does nothing.
	/// </summary>
	public bool florpEnabled {
		get {
			if ( florpC != null && florpC.enabled || florpH != null && florpH.enabled || 
				florpA != null && florpA.enabled || florpM != null && florpM.enabled ) {
				return true;
			}
			return false;
		}
		set {
			if ( florpC != null ) {
				florpC.enabled = value;
			}
			if ( florpH != null ) {
				florpH.enabled = value;
			}
			if ( florpA != null ) {
				florpA.enabled = value;
			}
			if ( florpM != null ) {
				florpM.enabled = value;
			}
		}
	}

	protected override void Awake() {
		base.Awake();
		instance = this;
		cageAudio = cageDoor.GetComponent<AudioSource>();
		florpC = cagedFlorp.GetComponent<FlorpController>();
		florpH = cagedFlorp.GetComponent<FlorpHealth>();
		florpA = cagedFlorp.GetComponent<FlorpAttack>();
		florpM = cagedFlorp.GetComponent<MobCheck>();
		// Delayed rather than called directly, so the door is checked after the components' state
		// is settled; if any is enabled by then, the cage opens to match.
		Invoke( "DoorCheck", 0.6f );
	}

	private void DoorCheck() {
		if ( florpEnabled ) {
			OpenDoor();   
		}
	}

	protected override void OnInteract() {
		base.OnInteract();

		switch ( D ) {
		case 0:
			ChangeDialogue( 1, talk1D1 );
			break;
		case 1:
			// A third "Murder" button appears only when the player holds a weapon and the creature
			// has a FlorpHealth to damage.
			string[] buttonText = PlayerInventory.ContainsAnyWeapons() && florpH != null ? 
				new string[] { "Yes", "No", "Murder" } : new string[] { "Yes", "No" };
			// -99 is passed while buttons are shown; OnLetFlorpOutButtons chooses the real next
			// step.
			ChangeDialogue( -99, talk1D2, new DialogueDisplay.ButtonGroup( OnLetFlorpOutButtons, buttonText ) );
			break;
		case -2: // accept
			ChangeDialogue( -3, accept1D2 );
			Dialogue.ChangeMoney( 1 );
			break;
		case -3:
			// Closes the bar and starts the door in the same interaction, so the release completes
			// without another talk.
			EnableBar( -4, false );
			OpenDoor();
			break;
		case 2: // deny
			ChangeDialogue( 3, deny1D2 );
			break;
		case 3:
		    ChangeDialogue( 4, deny1D3 );
			break;
		case 4:
		     ChangeDialogue( 5, deny1D4 );
			break;
		case 5:
			// Refusing to free it leads to the food offer, whose answer goes to OnQuest1Buttons.
			ChangeDialogue( -99, deny1D5, new DialogueDisplay.ButtonGroup( OnQuest1Buttons, "Yes", "No" ) );
			break;
		case -6:
			ChangeDialogue( -7, deny2D2 );
			break;
		case -7: // deny again
			ChangeDialogue( -8, deny2D3 );
			break;
		case -8:
			EnableBar( -9, false );
			break;
		case 6: // accept
			ChangeDialogue( 7, accept2D2 );
			break;
		case 7:  // accept
			EnableBar( 8, false );
			break;
		case 8: // quest 1 start/continue
			// quest is cleared as soon as the delivery is seen, before the payment and carrot
			// lines play out.
			if ( ActiveQuest.IsComplete ) {
				quest = 0;
				ChangeDialogue( 9, complete1D1 );
			} else {
				ChangeDialogue( 7, midquest1D1 );
			}
			break;
		case 9: // complete quest
			ChangeDialogue( 10, complete1D2 );
			break;
		case 10:
			ChangeDialogue( 11, complete1D3 );
			break;
		case 11:
			ChangeDialogue( 12, complete1D4 );
			// The seven coins are paid on this step, one interaction before the two carrots are
			// taken at step 12.
			Dialogue.ChangeMoney( 7 );
			break;
		case 12:
			ChangeDialogue( 13, complete1D5 );
			ChangeItems( ItemList.Carrot, 2, Actions.Take );
			break;
		case 13:
			ChangeDialogue( 14, complete1D6 );
			break;
		case 14:
			EnableBar( 15, false );
			break;
		case 15: // Done
			ChangeDialogue( 16, doneD1 );
			break;
		case 16:
			// Steps 15 and 16 loop: one line, then the bar closes and returns to 15.
			EnableBar( 15, false );
			break;
		}
	}

	private void OnLetFlorpOutButtons( int pressedIndex ) {
		switch ( pressedIndex ) {
		case 0:
			ChangeDialogue( -2, accept1D1 );
			break;
		case 1:
			ChangeDialogue( 2, deny1D1 );
			break;
		case 2:
			// Index 2 exists only when the Murder button was offered. The kill runs 0.5 s later,
			// after the bar has been closed.
			Invoke( "Murder", 0.5f );
			EnableBar( false );
			break;
		}
	}

	private void Murder() {
		if ( florpH != null ) {
			florpH.enabled = true;
			florpH.TakeDamage( 999 );
			// FlorpHealth is enabled first, presumably so TakeDamage acts even while the creature
			// is still caged; the coin spawn sits at a (1, 1) offset from this NPC.
			MoneyManager.InstantiateCoins( transform.position + new Vector3(1, 1), 40, 1 );
		}
	}

	private void OnQuest1Buttons( int pressedIndex ) {
		if ( pressedIndex == 0 ) {
			// Yes starts quest 1 and goes to step 6; No goes to the -6 refusal lines.
			quest = 1;
			ChangeDialogue( 6, accept2D1 );
		} else {
			ChangeDialogue( -6, deny2D1 );
		}
	}

	private void OpenDoor() {
		// With SingletonBehavior.Abort, a call while the door coroutine is still running does not
		// start a second one, so DoorCheck and the accept path cannot stack animations.
		openDoorHandle = Timing.RunCoroutineSingleton( OpenDoorWork(), openDoorHandle, Segment.Update, SingletonBehavior.Abort );
	}

	private IEnumerator<float> OpenDoorWork() {
		// The creak starts 0.2 s after the movement begins.
		cageAudio.PlayDelayed( 0.2f );
		var elapsedTime = 0f;
		while ( elapsedTime < 1f ) {
			// Both lerps use elapsedTime as t, so the door slides from x -0.89 to -1.34 while its
			// x scale shrinks from 1 to about 0.126. At t = 0.5 it sits at x -1.115 with scale
			// about 0.563.
			cageDoor.transform.localPosition = Vector2.Lerp( new Vector2( -0.89f, -1.1871f ), new Vector2( -1.34f, -1.1871f ), elapsedTime );
			cageDoor.transform.localScale = Vector3.Lerp( new Vector3( 1f, 1f, 1f ), new Vector3( 0.1259538f, 1f, 1f ), elapsedTime );
			// The creature is released once the door is half open, and only if none of its
			// components are enabled yet.
			if ( elapsedTime >= 0.5f && !florpEnabled ) {
				florpEnabled = true;
			}
			elapsedTime += Time.deltaTime;
			yield return Timing.WaitForOneFrame;
		}
		// elapsedTime exits the loop at or past 1 without a final lerp at 1, so the end pose is
		// set explicitly.
		cageDoor.transform.localPosition = new Vector2( -1.34f, -1.1871f );
		cageDoor.transform.localScale = new Vector3( 0.1259538f, 1f, 1f );
	}
}
